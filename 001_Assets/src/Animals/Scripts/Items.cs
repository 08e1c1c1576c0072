/*
 * Scene-wide registry of items. Awake stores the instance, collects every Item under itemsObject
 * and calls Init on each. The static helpers all loop over that array, which starts empty, so
 * calling them before Awake does nothing. SetShelfsEnabled is the exception: it needs the
 * instance.
 */
using UnityEngine;

public class Items : ClickTarget
{
	public GameObject itemsObject;

	private static Items instance;

	private static Item[] items = new Item[0];

	private float lastOverviewFactor;

	public string locaID;

	public void Awake()
	{
		Items.instance = this;
		Items.items = this.itemsObject.GetComponentsInChildren<Item>();
		for (int i = 0; i < Items.items.Length; i++)
		{
			Items.items[i].Init();
		}
	}

	public void Start()
	{
		Names.Add(base.transform, 3f, this.locaID);
	}

	/// <summary>
	/// Puts every item back on the shelf.
	/// </summary>
	public static void Cleanup()
	{
		for (int i = 0; i < Items.items.Length; i++)
		{
			Items.items[i].SetItemState(ItemState.ShelfItem);
		}
	}

	/// <summary>
	/// With true, the tutorial filter is turned off for every item.
	/// </summary>
	public static void EnableItems(bool _all)
	{
		for (int i = 0; i < Items.items.Length; i++)
		{
			Items.items[i].SetTutorial(!_all);
		}
	}

	public void ApplyItemPos(Item _item)
	{
	}

	/// <summary>
	/// Counts the items in the inventory state.
	/// </summary>
	public static int GetVisibleItemCount()
	{
		int count = 0;
		for (int i = 0; i < Items.items.Length; i++)
		{
			if (Items.items[i].GetItemState() == ItemState.InventoryItem)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Returns the first item in child order whose target type and animal type match, or null.
	/// </summary>
	public static Item FindItem(AnimalTargetType _type, AnimalType _animal)
	{
		if (Items.instance == null || Items.items == null)
		{
			Debug.LogError("Inventory - FindItem: instance or items == null");
			return null;
		}
		for (int i = 0; i < Items.items.Length; i++)
		{
			if (Items.items[i].template.targetType == _type)
			{
				if (Items.items[i].IsForAnimalType(_animal))
				{
					return Items.items[i];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Negative IDs return null without a warning.
	/// </summary>
	public static Item GetItemByID(int _id)
	{
		if (_id < 0)
		{
			return null;
		}
		for (int i = 0; i < Items.items.Length; i++)
		{
			if (Items.items[i].template.id == _id)
			{
				return Items.items[i];
			}
		}
		Debug.LogWarning("Inventory - GetItemByID: id " + _id.ToString() + " not found!");
		return null;
	}

	/// <summary>
	/// Always returns true; the box UI opens only when the base click succeeds.
	/// </summary>
	public override bool OnClick(IClickable _clickable)
	{
		if (base.OnClick(_clickable))
		{
			UISystem.SetState(UIStateID.box, UIStateStyle.standard);
		}
		return true;
	}

	public override void OnEnter()
	{
		base.OnEnter();
	}

	public override void OnLeave(IClickTarget _new)
	{
		base.OnLeave(_new);
	}

	/// <summary>
	/// GetComponentsInChildren skips inactive objects by default, so BoxColliders on inactive
	/// children are not toggled.
	/// </summary>
	public static void SetShelfsEnabled(bool _enabled)
	{
		Collider[] componentsInChildren = Items.instance.transform.GetComponentsInChildren<BoxCollider>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			componentsInChildren[i].enabled = _enabled;
		}
	}

	public static void EnableItemColliders(bool _enabled)
	{
		for (int i = 0; i < Items.items.Length; i++)
		{
			Items.items[i].EnableCollider(_enabled);
		}
	}
}
