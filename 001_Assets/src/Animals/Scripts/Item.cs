/*
 * Represents one draggable item that is in one of four states: world, shelf, inventory or
 * dragging. Init must run first, because it caches the collider and model; Items.Awake calls it. A
 * drag runs as follows. OnGetFocus arms it. OnDragBegin remembers the current state and switches
 * to Dragging. OnDragMove tracks the finger. OnItemDropped applies the drop zone's rule, and
 * CancelDrag returns to the remembered state if no drop changed it. Only the world and shelf
 * states keep the GameObject active and positioned.
 */
using System;
using UnityEngine;

public class Item : ClickTarget
{
	public ItemTemplate template;

	/// <summary>
	/// Starts as an empty delegate so OnItemDropped can invoke it without a null check.
	/// </summary>
	public Action<DropZone, Item, bool> OnItemDrop = delegate(DropZone a, Item b, bool c)
	{
	};

	[HideInInspector]
	public Vector2 screenPos;

	private ItemState itemState = ItemState.WorldItem;

	/// <summary>
	/// The state before the current drag, restored by CancelDrag.
	/// </summary>
	private ItemState lastItemState = ItemState.WorldItem;

	private Vector3 shelfSpacePos;

	/// <summary>
	/// Set from the last scene raycast hit on World and Custom drops.
	/// </summary>
	private Vector3 worldSpacePos;

	private GameObject model;

	private Transform modelTrans;

	/// <summary>
	/// Set by OnGetFocus; OnDragBegin does nothing unless it is true.
	/// </summary>
	private bool dragStarted;

	private int zIndex;

	private Vector2 fingerPos;

	private MeshRenderer mesh;

	private Collider colliderComp;

	public bool SuccessfullDrop;

	/// <summary>
	/// When true, UpdatePosition does not reactivate an inactive model.
	/// </summary>
	[SerializeField]
	private bool _dontUpdateModel;

	private static Action<DropZone, Item, bool> pr;

	/// <summary>
	/// The collider and renderer lookups include inactive children. The model is the renderer's
	/// GameObject, and both stored positions start at its current position.
	/// </summary>
	public void Init()
	{
		this.colliderComp = base.GetComponentInChildren<Collider>(true);
		this.mesh = base.GetComponentInChildren<MeshRenderer>(true);
		this.model = this.mesh.gameObject;
		this.modelTrans = this.model.transform;
		this.worldSpacePos = this.modelTrans.position;
		this.shelfSpacePos = this.modelTrans.position;
		this.screenPos = Vector2.zero;
		this.EnableCollider(false);
	}

	public void LateUIUpdate()
	{
		this.UpdatePosition();
	}

	/// <summary>
	/// Only world and shelf items are moved; a position is written only when it differs.
	/// </summary>
	private void UpdatePosition()
	{
		if (this.Is3DItem())
		{
			Vector3 targetPos = Vector3.zero;
			if (this.itemState == ItemState.WorldItem)
			{
				targetPos = this.worldSpacePos;
			}
			else if (this.itemState == ItemState.ShelfItem)
			{
				targetPos = this.shelfSpacePos;
			}
			if (!this._dontUpdateModel && !this.model.activeInHierarchy)
			{
				FranksUtils.SetActiveRecursively(this.model, true);
			}
			if (this.modelTrans.position != targetPos)
			{
				this.modelTrans.position = targetPos;
			}
			this.screenPos = Vector2.zero;
		}
	}

	/// <summary>
	/// Reads the current finger position; width and height are 0, so there is no offset. For
	/// example, a finger at (120, 300) gives screenPos (120, 300).
	/// </summary>
	private void SetScreenPosFromFingerPos(Vector2 _fingerPos)
	{
		this.fingerPos = FranksUtils.GetFingerPos();
		Rect rect = new Rect(this.fingerPos.x, this.fingerPos.y, 0f, 0f);
		int width = 0;
		int height = 0;
		this.screenPos.x = rect.x - (float)(width / 2);
		this.screenPos.y = rect.y - (float)(height / 2);
	}

	private bool Is3DItem()
	{
		return this.itemState == ItemState.ShelfItem || this.itemState == ItemState.WorldItem;
	}

	public ItemState GetItemState()
	{
		return this.itemState;
	}

	/// <summary>
	/// Setting the same state again does nothing. Inventory and dragging both deactivate the
	/// GameObject.
	/// </summary>
	public void SetItemState(ItemState _state)
	{
		if (_state == this.itemState)
		{
			return;
		}
		this.itemState = _state;
		base.gameObject.SetActive(this.Is3DItem());
	}

	public Vector3 GetWorldSpacePos()
	{
		return this.worldSpacePos;
	}

	public GameObject GetModel()
	{
		return this.model;
	}

	/// <summary>
	/// Active only in a 3D state, and in the tutorial only if the template allows it.
	/// </summary>
	public void SetTutorial(bool _tutorial)
	{
		base.gameObject.SetActive((!_tutorial || this.template.activeInTutorial) && this.Is3DItem());
	}

	public void OnFingerDown(int _fingerIndex, Vector2 _fingerPos)
	{
		bool isInInventory = this.itemState == ItemState.InventoryItem;
		if (isInInventory)
		{
			return;
		}
		bool isModelDragged = SceneInput.draggedClickable == this.model && this.itemState != ItemState.InventoryItem;
		if (isModelDragged)
		{
		}
	}

	/// <summary>
	/// Counts a water fetch when a drink item is focused while it sits on the shelf.
	/// </summary>
	public void OnGetFocus()
	{
		this.dragStarted = true;
		if (this.template.targetType == AnimalTargetType.Drink && this.itemState == ItemState.ShelfItem)
		{
			SaveData.currentData.achievementData.numFetchedWater++;
			Achievements.OnEvent(AchievementType.fetchedWater, 1);
		}
	}

	/// <summary>
	/// A finger-0 release outside a drag disarms dragStarted.
	/// </summary>
	public void OnFingerUp(int _fingerIndex, Vector2 _fingerPos, float _timeHeldDown)
	{
		if (_fingerIndex != 0)
		{
			return;
		}
		if (this.itemState != ItemState.Dragging)
		{
			this.CancelDrag();
		}
	}

	public void OnDragBegin(int _fingerIndex, Vector2 _fingerPos, Vector2 _startPos)
	{
		if (_fingerIndex != 0)
		{
			return;
		}
		if (this.dragStarted)
		{
			this.lastItemState = this.itemState;
			this.SetItemState(ItemState.Dragging);
			// Plays the pick-up sound when the item comes from the world or shelf, and the buy
			// sound otherwise.
			if (this.lastItemState == ItemState.WorldItem || this.lastItemState == ItemState.ShelfItem)
			{
				SoundPlayer.Instance.Play(ESound.PickedItem, "");
			}
			else
			{
				SoundPlayer.Instance.Play(ESound.BuyItem, "");
			}
			Vector2 currentFingerPos = FranksUtils.GetFingerPos();
			this.SetScreenPosFromFingerPos(currentFingerPos);
		}
	}

	public void OnDragMove(int _fingerIndex, Vector2 _fingerPos, Vector2 _delta)
	{
		if (_fingerIndex != 0)
		{
			return;
		}
		if (this.itemState == ItemState.Dragging)
		{
			Vector2 currentFingerPos = FranksUtils.GetFingerPos();
			this.SetScreenPosFromFingerPos(currentFingerPos);
		}
	}

	/// <summary>
	/// Restores the pre-drag state only if no drop has already moved the item out of Dragging.
	/// </summary>
	public void OnDragEnd(int _fingerIndex, Vector2 _fingerPos)
	{
		if (_fingerIndex != 0)
		{
			return;
		}
		if (this.itemState != ItemState.Dragging)
		{
			return;
		}
		this.CancelDrag();
	}

	public void CancelDrag()
	{
		if (this.dragStarted)
		{
			this.dragStarted = false;
			if (this.itemState == ItemState.Dragging)
			{
				this.SetItemState(this.lastItemState);
			}
		}
	}

	/// <summary>
	/// A null zone counts as Unknown and leaves the state unchanged. Only an allowed shelf drop or
	/// a world drop reports success; inventory, animal and custom drops report false even though
	/// they act. OnItemDrop fires with the result every time.
	/// </summary>
	public bool OnItemDropped(DropZone _dropZone)
	{
		this.SuccessfullDrop = false;
		switch ((!(_dropZone != null)) ? DropZoneType.Unknown : _dropZone.dropZoneType)
		{
		case DropZoneType.Unknown:
			break;
		case DropZoneType.Inventory:
			this.SetItemState(ItemState.InventoryItem);
			SoundPlayer.Instance.Play(ESound.BuyItem, "");
			break;
		case DropZoneType.Shelf:
			// Needs both tutorial permission and a target type that the zone accepts.
			if (Game.tutorial.CanDropOnShelf && this.IsTypeAllowed(_dropZone))
			{
				this.SetItemState(ItemState.ShelfItem);
				this.SuccessfullDrop = true;
				if (this.template.targetType == AnimalTargetType.Dirt)
				{
					SoundPlayer.Instance.Play(ESound.PutInShelf, _dropZone.transform.position);
					SaveData.currentData.achievementData.numPutWasteToBin++;
					Achievements.OnEvent(AchievementType.wasteToBin, 1);
				}
				else
				{
					SoundPlayer.Instance.Play(ESound.PickedItem, "");
				}
			}
			else
			{
				SoundPlayer.Instance.Play(ESound.BuyItemFailed, "");
			}
			break;
		case DropZoneType.World:
			this.SetItemState(ItemState.WorldItem);
			this.worldSpacePos = this.CalculateWorldSpacePos();
			this.SuccessfullDrop = true;
			break;
		case DropZoneType.Animal:
			// Fails if the type is not allowed, no box is selected, or the item does not suit the
			// selected animal.
			if (!this.IsTypeAllowed(_dropZone) || AnimalBox.selected == null || !this.IsForAnimalType(AnimalBox.selected.type))
			{
				SoundPlayer.Instance.Play(ESound.BuyItemFailed, "");
			}
			else
			{
				AnimalDropHandler component = _dropZone.GetComponent<AnimalDropHandler>();
				if (component != null)
				{
					component.OnItemDropped(this);
				}
				SoundPlayer.Instance.Play(ESound.PickedItem, "");
			}
			break;
		case DropZoneType.Custom:
			this.SetItemState(ItemState.WorldItem);
			this.worldSpacePos = this.CalculateWorldSpacePos();
			// RequireReceiver makes Unity log an error if nothing on the zone handles
			// OnItemDropped.
			_dropZone.gameObject.SendMessage("OnItemDropped", this, SendMessageOptions.RequireReceiver);
			break;
		}
		this.OnItemDrop(_dropZone, this, this.SuccessfullDrop);
		return this.SuccessfullDrop;
	}

	/// <summary>
	/// Relies on the most recent SceneInput raycast hit.
	/// </summary>
	private Vector3 CalculateWorldSpacePos()
	{
		return SceneInput.hitInfo.point;
	}

	/// <summary>
	/// A zone with an empty allowedTypes array accepts nothing.
	/// </summary>
	private bool IsTypeAllowed(DropZone _dropZone)
	{
		for (int i = 0; i < _dropZone.allowedTypes.Length; i++)
		{
			if (this.template.targetType == _dropZone.allowedTypes[i])
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Matches if either side is All, if the types are equal, or if the type is among the
	/// alternates. For example, a Dog item with alternates [Cat] matches Cat.
	/// </summary>
	public bool IsForAnimalType(AnimalType _type)
	{
		return this.template.properties.animalType == AnimalType.All || _type == AnimalType.All || _type == this.template.properties.animalType || this.template.IsForAnimal(_type);
	}

	public override bool OnClick(IClickable _clickable)
	{
		return base.OnClick(_clickable);
	}


	/// <summary>
	/// Toggles the collider's whole GameObject, not just the component.
	/// </summary>
	public void EnableCollider(bool _enabled)
	{
		this.colliderComp.gameObject.SetActive(_enabled);
	}
}
