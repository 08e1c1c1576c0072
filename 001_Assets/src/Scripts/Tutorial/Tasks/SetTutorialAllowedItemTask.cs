/*
 * Tutorial step that restricts the tutorial to one AnimalTargetType on entry; Reset puts back
 * AnimalTargetType.undef.
 */
using UnityEngine;

public class SetTutorialAllowedItemTask : ResettableTask
{
	[SerializeField]
	private AnimalTargetType _itemType;

	[SerializeField]
	private NWOTutorial _tutorial;

	protected override void OnEnter()
	{
		base.OnEnter();
		this._tutorial.AllowedItemType = this._itemType;
	}

	protected override TaskResult OnUpdate()
	{
		return TaskResult.Success;
	}

	public override void Reset()
	{
		this._tutorial.AllowedItemType = AnimalTargetType.undef;
	}
}
