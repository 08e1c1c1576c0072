/*
 * Tutorial step that counts allowed drops reported by _item's OnItemDrop event and succeeds once
 * at least _numItems have been counted.
 */
using UnityEngine;

public class WaitForItemDropTask : AbstractTask, ISkippableTask
{
	[SerializeField]
	private Item _item;

	[SerializeField]
	private DropZone _zone;

	[SerializeField]
	private int _numItems = 1;

	private int _droppedItems;

	public bool ShouldBeSkipped
	{
		get
		{
			return true;
		}
	}

	public void OnItemDrop(DropZone zone, Item item, bool allowed)
	{
		// Drops reported with allowed set to false are ignored.
		if (allowed)
		{
			this._droppedItems++;
		}
	}

	protected override void OnEnter()
	{
		base.OnEnter();
		// Counting restarts on every entry, and the handler stays subscribed until OnLeave.
		this._droppedItems = 0;
		this._item.OnItemDrop += this.OnItemDrop;
	}

	protected override void OnLeave()
	{
		base.OnLeave();
		this._item.OnItemDrop -= this.OnItemDrop;
	}

	protected override TaskResult OnUpdate()
	{
		if (this._droppedItems >= this._numItems)
		{
			return TaskResult.Success;
		}
		return TaskResult.Running;
	}
}
