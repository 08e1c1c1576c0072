using UnityEngine;

/// <summary>
/// the item shelf: entered like a box, its items can be picked up and put back
/// </summary>
public class Shelf : ClickTarget
{
	public Items items;

	public static Shelf currentSelected { get; protected set; }

	public override void OnEnter()
	{
		if (currentSelected == this)
			return;

		currentSelected = this;
		Inventory.onLeave += OnLeave;

		UISystem.SetState(UIStateID.shelf, UIStateStyle.crossfade);
		Inventory.SetAllowDrag(true);
		Items.EnableItemColliders(true);
	}

	void LateUpdate()
	{
		// keep the 3D items at their shelf or world positions
		Item[] list = items.itemsObject.GetComponentsInChildren<Item>();
		for (int i = 0; i < list.Length; i++)
		{
			list[i].LateUIUpdate();
		}
	}

	public override void OnLeave(IClickTarget _new)
	{
		if (currentSelected == this)
			OnLeave();
	}

	public void OnLeave()
	{
		Inventory.onLeave -= OnLeave;

		if (currentSelected == this)
			currentSelected = null;

		Items.EnableItemColliders(false);
		Inventory.SetAllowDrag(false);
	}

	public static void ResetSelected()
	{
		if (currentSelected != null)
			currentSelected.OnLeave();
	}
}
