/*
 * Runs the six-slot item inventory and moves items between its slots, the 3D scene, shelves and
 * drop zones. The static methods act on the instance that Init stores, so Init must run before any
 * of them. Show subscribes to scene drag and tap events while visible and unsubscribes when
 * hidden. A drag lifts an item into dragItem, SetDragItem mirrors it in the UI, and OnDragEnd3D
 * places it in a slot, a drop zone, back where it came from, or on a shelf.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;
using UnityEngine.EventSystems;


public class Inventory : UIGroup
{
	public const int numSlots = 6;
	/// <summary>
	/// slotObjects, slotImages and slots share indices, so the two arrays need at least numSlots
	/// entries for the static slot methods.
	/// </summary>
	public GameObject[] slotObjects;
	public Image[] slotImages;
	public Button btnToggle;
	public Button btnLeave;
	public Button btnStroke;
	public Button btnBrush;

	public static System.Action onLeave = () => { };

	private Item[] slots = new Item[numSlots];

	private Item dragItem;
	/// <summary>
	/// Slot the current drag started from, or -1 when the item came from the scene or no drag is
	/// active.
	/// </summary>
	private int dragSlot;

	/// <summary>
	/// True while the stroke buttons are set up for a posed animal; CheckStrokeButtons uses it to
	/// recompute their visibility only when the pose starts or ends.
	/// </summary>
	private bool strokeButtonsActive;

	private bool allowDrag;

	public static Inventory instance
	{
		get;
		protected set;
	}

	//------------------------------------------------------------
	public override void Init()
	{
		instance = this;

		Reset();

		base.Init();
	}

	public override void Reset()
	{
		SetDragItem(null, Vector2.zero, -1);

		strokeButtonsActive = false;

		instance.btnStroke.gameObject.SetActive(false);
		instance.btnBrush.gameObject.SetActive(false);

		base.Reset();
	}

	void Update()
	{
		CheckStrokeButtons();
	}

	//------------------------------------------------------------
	// Click Callbacks
	//------------------------------------------------------------

	public void OnButton(Button _btn)
	{
		OnButton(string.Empty);

		if (_btn == btnToggle)
		{
			animator.SetBool("full", !animator.GetBool("full"));
		}
		else if (_btn == btnLeave)
		{
			OnClose();
		}
		else if (_btn == btnStroke)
		{
			if (AnimalBox.selected != null && Game.tutorial.IsItemTypeAllowed(AnimalTargetType.Stroke))
				AnimalBox.selected.StartStroke((null));
		}
		else if (_btn == btnBrush)
		{
			if (AnimalBox.selected != null)
			{
				Item item = Items.FindItem(AnimalTargetType.StrokeBrush, AnimalBox.selected.type);

				if (!Game.tutorial.IsItemTypeAllowed(item.template.targetType))
					return;

				AnimalBox.selected.StartStroke(item);
			}
		}
	}

	public static void OnClose()
	{
		// Leaving is refused while the tutorial forbids it or a UI transition runs; otherwise
		// onLeave fires after switching back to the ingame state.
		if (!Game.tutorial.CanLeaveBox())
			return;

		if (UISystem.IsTransitionActive())
			return;

		UISystem.SetState(UIStateID.ingame);
		onLeave();
		CamControl.SetFreeMode(false);
	}

	//------------------------------------------------------------
	// UIGroup Callbacks
	//------------------------------------------------------------

	public override void Show(bool _show, UIStateID _newState, UIStateID _lastState, bool _instant)
	{
		if (_show)
		{
			if (!this.active)
			{
				// Subscribed only when the group becomes active, so repeated Show calls add no
				// duplicate handlers; onTap is also removed first for the same reason.
				SceneInput.onDragBegin += OnDragBegin3D;
				SceneInput.onDrag += OnDrag;
				SceneInput.onDragEnd += OnDragEnd3D;
				SceneInput.onTap -= OnTap;
				SceneInput.onTap += OnTap;
			}

			switch (_newState)
			{
				case UIStateID.box:
				case UIStateID.inBox:
				case UIStateID.clipboard:
				case UIStateID.shelf:
				case UIStateID.play:
					instance.btnLeave.gameObject.SetActive(true);
					break;

				case UIStateID.ingame:
					instance.btnLeave.gameObject.SetActive(false);
					break;
				default:
					instance.btnLeave.gameObject.SetActive(false);
					break;

			}

		}
		else
		{
			SceneInput.onDragBegin -= OnDragBegin3D;
			SceneInput.onDrag -= OnDrag;
			SceneInput.onDragEnd -= OnDragEnd3D;
			SceneInput.onTap -= OnTap;

			instance.btnLeave.gameObject.SetActive(false);
		}

		base.Show(_show, _newState, _lastState, _instant);
	}
	//------------------------------------------------------------
	// Slot Data
	//------------------------------------------------------------

	public static void Cleanup()
	{
		for (int i = 0; i < numSlots; i++)
		{
			SetItem(null, i);
		}
	}

	public static void SetItem(Item _item, int _slot)
	{
		if (_slot < 0 || _slot >= instance.slots.Length)
			return;

		instance.slots[_slot] = _item;

		// Clearing a slot only hides its image; the item that was there keeps whatever state it
		// had.
		instance.slotImages[_slot].gameObject.SetActive(_item != null);
		if (instance.slots[_slot] != null)
		{
			instance.slotImages[_slot].sprite = instance.slots[_slot].template.image;
			instance.slots[_slot].SetItemState(ItemState.InventoryItem);
		}
	}

	public static void SetSaveData(int[] _ids)
	{
		for (int i = 0; i < numSlots; i++)
		{
			// A null or short saved array leaves the remaining slots empty; e.g. two ids fill
			// slots 0 and 1 and clear slots 2 to 5.
			SetItem(_ids != null && i < _ids.Length ? Items.GetItemByID(_ids[i]) : null, i);
		}
	}

	public static int[] GetSaveData()
	{
		int[] result = new int[numSlots];

		for (int i = 0; i < instance.slots.Length; i++)
		{
			result[i] = instance.slots[i] != null ? instance.slots[i].template.id : -1;
		}
		return result;
	}

	public static int GetFreeSlotIndex()
	{
		for (int i = 0; i < instance.slots.Length; i++)
		{
			if (instance.slots[i] == null)
				return i;
		}
		return -1;
	}

	public static int GetFreeSlotsCount()
	{
		int ret = 0;
		for (int i = 0; i < instance.slots.Length; i++)
		{
			if (instance.slots[i] == null)
				ret++;
		}
		return ret;
	}

	public static int GetItemSlot(int _id)
	{
		for (int i = 0; i < instance.slots.Length; i++)
		{
			if (instance.slots[i] != null && instance.slots[i].template.id == _id)
				return i;
		}
		return -1;
	}

	//------------------------------------------------------------
	// Inventory Behaviour
	//------------------------------------------------------------

	public static bool AddItem(Item _item)
	{
		for (int i = 0; i < instance.slots.Length; i++)
		{
			// An item already in a slot counts as added and is not stored twice; false means every
			// slot is full.
			if (instance.slots[i] == _item)
				return true;
		}

		int nextFree = GetFreeSlotIndex();

		if (nextFree < 0)
			return false;

		SetItem(_item, nextFree);

		return true;
	}

	public void OnItemTap(int _index)
	{
		// A tap drops the item straight onto the selected shelf's DropZone; the slot is emptied
		// only if the item accepted the drop.
		if (Shelf.currentSelected != null && allowDrag && slots[_index] != null)
		{
			bool dropped = false;
			DropZone dropZone = Shelf.currentSelected.gameObject.GetComponent<DropZone>();
			if (dropZone != null)
				dropped = slots[_index].OnItemDropped(dropZone);

			if (!dropped)
				return;

			slotImages[_index].gameObject.SetActive(false);
			slots[_index].SetItemState(ItemState.ShelfItem);
			SetDragItem(null, Vector3.zero, -1);
			slots[_index] = null;
		}
	}

	public void OnItemDragBegin(int _index)
	{
		if (!allowDrag)
			return;

		if (dragItem != null)
			return;

		// The item leaves its slot as soon as the drag begins; dragSlot remembers where to return
		// it.
		SetDragItem(slots[_index], slotImages[_index].rectTransform.position, _index);
		instance.slotImages[_index].gameObject.SetActive(false);
		slots[_index] = null;
	}

	public void OnItemDrag(BaseEventData _data)
	{
		if (dragItem == null)
			return;

		PointerEventData eventData = (PointerEventData)_data;

		OnDrag(eventData.position, eventData.position - eventData.delta, null);
	}

	public void OnItemDragEnd(BaseEventData _data)
	{
		if (dragItem == null)
			return;

		PointerEventData eventData = (PointerEventData)_data;

		// The release point is raycast into the scene, so the drop-zone logic in OnDragEnd3D also
		// handles drags that started in a slot.
		OnDragEnd3D(eventData.position, SceneInput.RaycastItemDrop(eventData.position.x, eventData.position.y), null);
	}

	public void OnTap(GameObject obj)
	{
		IClickable clickable = obj != null ? obj.GetComponent<IClickable>() : null;

		if (clickable == null || clickable.target == null)
			return;

		Item item = clickable.target as Item;

		if (item == null)
			return;

		for (int i = 0; i < slots.Length; i++)
		{
			if (slots[i] == null)
			{
				SetItem(item, i);
				break;
			}
		}
	}

	public void OnDragBegin3D(Vector2 _pos, Vector2 _posPrev, IClickable _clickable)
	{
		// Only targets whose exact type is Item can start a drag, and none while another drag is
		// active.
		Item dragItem = null;
		if (_clickable != null && _clickable.target != null)
			if (_clickable.target.GetType() == typeof(Item))
				dragItem = (Item)_clickable.target;

		if (dragItem != null && this.dragItem == null)
			SetDragItem(dragItem, _pos, -1);
	}

	public void OnDrag(Vector2 _pos, Vector2 _posPrev, IClickable _dragObj)
	{
		if (dragItem != null)
			UISystem.ShowDragItem(true, _pos);
	}

	public void OnDragEnd3D(Vector2 _pos, GameObject _targetObj, IClickable _dragObj)
	{
		if (dragItem != null)
		{
			var ped = new PointerEventData(EventSystem.current)
			{
				pointerId = -1
			};

			ped.position = Input.mousePosition;

			List<RaycastResult> uiHits = new List<RaycastResult>();
			EventSystem.current.RaycastAll(ped, uiHits);

			// slots
			for (int i = 0; i < instance.slots.Length; i++)
			{
				for (int j = 0; j < uiHits.Count; j++)
				{
					if (uiHits[j].gameObject == slotObjects[i])
					{
						// An empty slot takes the item; the water achievement fires only for drink
						// items brought in from the scene, not for ones moved between slots.
						if (slots[i] == null)
						{
							//first time item was put in inventory
							if (dragItem.template.targetType == AnimalTargetType.Drink && dragSlot < 0)
								Achievements.OnEvent(AchievementType.fetchedWater);

							SetItem(dragItem, i);
						}
						else if (dragSlot >= 0 && slots[dragSlot] == null)
						{
							// Dropping onto a filled slot swaps the items when the drag came from
							// a slot, which stays empty during the drag; e.g. slot 1 dragged onto
							// a filled slot 4 moves slot 4's item into slot 1.
							Item temp = slots[i];
							SetItem(dragItem, i);
							SetItem(temp, dragSlot);
						}
						else
						{
							//coudln't drop
							dragItem.SetItemState(ItemState.ShelfItem);
						}

						SetDragItem(null, Vector3.zero, -1);
						break;
					}
				}
				// Once a slot has taken the item, the outer loop stops and the drop-zone stage
				// below is skipped.
				if (dragItem == null)
					break;
			}

			// drop zones (only if there was no ui hit target)
			if (dragItem != null && _targetObj != null)
			{
				Clickable targetClickable = _targetObj.GetComponent<Clickable>();
				if (targetClickable != null && targetClickable.target != null && (ClickTarget)targetClickable.target != null)
				{
					// The click target's own dropzone is preferred; the DropZone component on its
					// game object is the fallback.
					DropZone dropZone = ((ClickTarget)targetClickable.target).dropzone;
					if (dropZone == null)
						dropZone = targetClickable.target.gameObject.GetComponent<DropZone>();

					if (dropZone != null)
					{
						bool dropped = dragItem.OnItemDropped(dropZone);
						if (dropped)
						{
							// Only shelf and world zones end the drag here; other zone types leave
							// dragItem set, so the fallback below decides.
							switch (dropZone.dropZoneType)
							{
								case DropZoneType.Shelf:
									dragItem.SetItemState(ItemState.ShelfItem);
									SetDragItem(null, Vector3.zero, -1);
									break;
								case DropZoneType.World:
									dragItem.SetItemState(ItemState.WorldItem);
									SetDragItem(null, Vector3.zero, -1);
									break;
								default:
									break;
							}
						}
					}
				}
			}

			if (dragItem != null)
			{
				// If the origin slot was refilled meanwhile, the item takes any free slot. An
				// empty origin slot gets it back; otherwise, including scene drags, it becomes a
				// shelf item. E.g. dragging from slot 2 and releasing over nothing returns it to
				// slot 2.
				if (dragSlot >= 0 && slots[dragSlot] != null && GetFreeSlotIndex() >= 0)
				{
					SetItem(dragItem, GetFreeSlotIndex());
				}
				else if (dragSlot >= 0 && slots[dragSlot] == null)
				{
					SetItem(dragItem, dragSlot);
				}
				else
				{
					//coudln't drop
					dragItem.SetItemState(ItemState.ShelfItem);
				}

				SetDragItem(null, Vector3.zero, -1);
			}
		}
	}

	private void SetDragItem(Item _item, Vector3 _pos, int _dragSlot)
	{
		// Callers pass null and -1 to end a drag, which also hides the UI drag visual.
		dragSlot = _dragSlot;

		dragItem = _item;

		if (_item != null)
			_item.SetItemState(ItemState.Dragging);

		if (_item != null)
			UISystem.SetDragItemData(_item.template.image, LocalizationController.Instance.GetLocalizedValue(_item.template.loca));

		UISystem.ShowDragItem(_item != null, _pos);
	}

	//------------------------------------------------------------
	// Public Getter
	//------------------------------------------------------------

	public static Item FindItem(AnimalTargetType _type, AnimalType _animal)
	{
		for (int i = 0; i < instance.slots.Length; i++)
		{
			if (instance.slots[i] == null || instance.slots[i].template.targetType != _type)
				continue;

			if (instance.slots[i].IsForAnimalType(_animal))
				return instance.slots[i];
		}
		return null;
	}

	//------------------------------------------------------------
	// Backhandling
	//------------------------------------------------------------
	public override bool OnBack()
	{
		OnClose();
		return true;
	}

	//------------------------------------------------------------
	// Strokebuttons update
	//------------------------------------------------------------
	void CheckStrokeButtons()
	{
		if (strokeButtonsActive)
		{
			// The buttons hide as soon as no box or animal is selected or the animal's follower
			// target is no longer Pose.
			if (AnimalBox.selected == null || AnimalBox.selected.animal == null || AnimalBox.selected.animal.GetFollowerTarget() != AnimalTargetType.Pose)
			{
				instance.btnStroke.gameObject.SetActive(false);
				instance.btnBrush.gameObject.SetActive(false);
				strokeButtonsActive = false;
			}
		}
		if (!strokeButtonsActive)
		{
			if (AnimalBox.selected != null && AnimalBox.selected.animal != null && AnimalBox.selected.animal.GetFollowerTarget() == AnimalTargetType.Pose)
			{
				strokeButtonsActive = true;
				// Visibility is decided once per pose: stroke needs a stroke camera target on the
				// box, and brush needs a brush item for the animal's type.
				instance.btnStroke.gameObject.SetActive(AnimalBox.selected.camTargetStroke != null);
				instance.btnBrush.gameObject.SetActive(Items.FindItem(AnimalTargetType.StrokeBrush, AnimalBox.selected.animal.props.properties.animalType) != null);
			}
		}
	}

	//------------------------------------------------------------ Tutorial functions
	public static void SetAllowDrag(bool _allow)
	{
		// Drag is always allowed when the UI is heading into the box state, whatever was
		// requested; the animator's full flag follows the result.
		if (UISystem.nextState.id == UIStateID.box)
		{
			_allow = true;
		}

		instance.allowDrag = _allow;
		instance.animator.SetBool("full", _allow);
	}
}
