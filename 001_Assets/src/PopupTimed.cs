/*
 * Popup that closes itself after a configured number of seconds by sending "close" to the manager,
 * as if the close button had been pressed.
 */
using UnityEngine;
using System.Collections;

public class PopupTimed : Popup {

	[SerializeField] private float _showDuration;
	[SerializeField] private PopupManager _manager;
	Coroutine _coroutine;

	public override void OnShow()
	{
		base.OnShow();
		// Started on the manager rather than on this popup; OnClose stops it so that a manual
		// close is not followed by a second one.
		_coroutine = _manager.StartCoroutine(TimedClose(_showDuration));
	}

	public override void OnClose()
	{
		base.OnClose();
		if (_coroutine != null)
		{
			_manager.StopCoroutine(_coroutine);
		}
		_coroutine = null;

	}

	public IEnumerator TimedClose(float duration)
	{
		yield return new WaitForSeconds(duration);
		_manager.OnButton("close");
	}
}
