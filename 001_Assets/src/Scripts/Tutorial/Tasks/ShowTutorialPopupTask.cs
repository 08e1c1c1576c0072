/*
 * Awaitable tutorial step that opens a popup with the localized LocaID text and the professor icon
 * on entry. HasCompleted turns true once the popup's callback reports dismissal, whatever value it
 * returns.
 */
using System;
using UnityEngine;

public class ShowTutorialPopupTask : AwaitableTask
{
	[SerializeField]
	private PopupType _popupType = PopupType.iconText;

	[SerializeField]
	private string LocaID;

	[SerializeField]
	private Sprite IconProfessor;

	private bool completed;

	public override bool HasCompleted
	{
		get
		{
			return this.completed;
		}
	}

	private void PopupDismissed(PopupRetval returnValue)
	{
		this.completed = true;
	}

	protected override void OnEnter()
	{
		base.OnEnter();
		// Cleared before the popup opens, so a re-entered step waits for the new popup.
		this.completed = false;
		UISystem.ShowPopup(this._popupType, LocalizationController.Instance.GetLocalizedValue(this.LocaID), this.IconProfessor, new Action<PopupRetval>(this.PopupDismissed));
	}

	protected override TaskResult OnUpdate()
	{
		return TaskResult.Success;
	}
}
