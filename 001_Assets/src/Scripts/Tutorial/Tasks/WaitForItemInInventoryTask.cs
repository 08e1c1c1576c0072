/*
 * Tutorial step that waits until Inventory.GetItemSlot returns a slot index of zero or more for
 * _item's template id.
 */
using UnityEngine;

public class WaitForItemInInventoryTask : AbstractTask, ISkippableTask
{
	[SerializeField]
	private Item _item;

	public bool ShouldBeSkipped
	{
		get
		{
			return true;
		}
	}

	protected override TaskResult OnUpdate()
	{
		if (Inventory.GetItemSlot(this._item.template.id) >= 0)
		{
			return TaskResult.Success;
		}
		return TaskResult.Running;
	}
}
