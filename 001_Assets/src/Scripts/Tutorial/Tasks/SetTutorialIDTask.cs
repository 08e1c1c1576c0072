/*
 * Tutorial step that passes _newID to the tutorial's UpdateQuestID on entry, then succeeds
 * immediately.
 */
using UnityEngine;

public class SetTutorialIDTask : AbstractTask
{
	[SerializeField]
	private int _newID;

	[SerializeField]
	private NWOTutorial _tutorial;

	protected override void OnEnter()
	{
		base.OnEnter();
		this._tutorial.UpdateQuestID(this._newID);
	}

	protected override TaskResult OnUpdate()
	{
		return TaskResult.Success;
	}
}
