/*
 * Runs the decoration shop: each DecoItemInfo ties a configured item to its DecoObject in the
 * scene and to an entry in the shop grid. DecoShop.Init links the items, follows coin changes and
 * loads default states. SetSaveData restores purchases from either an old bitmask or a list of
 * saved items, builds the entries and resizes the grid. Selecting an entry previews the decoration
 * through the preview camera and asks to buy; confirming charges the price. States are recomputed
 * from the coin count on show and on coin changes, and new flags are cleared once the shop has
 * hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

[System.Serializable]
public class DecoItemInfo
{
	public string id;
	public string locaID;
	public int price;
	[System.NonSerialized]
	public DecoObject obj;
	public Sprite icon;
    public int prio;
    public bool Sellable = true;
    /// <summary>
    /// Bit index in the old purchase bitmask; a negative value means the item has no bit there.
    /// </summary>
    public int idOld = -1;

	[HideInInspector]
	public DecoState state;
	[HideInInspector]
	public bool isNew;
	[HideInInspector]
	public DecoShopEntry shopEntry;

	/// <summary>
	/// Saves purchased as a flag, and shown as the inverse of isNew.
	/// </summary>
	public DecoItemSavedata GetSaveData()
	{
		DecoItemSavedata result = new DecoItemSavedata();
        result.SetData(id, (state == DecoState.purchased), !isNew);
		return result;
	}

	/// <summary>
	/// Must run before CreateEntry or SetState, which both use obj.
	/// </summary>
	public void Init()
	{
		obj = Game.decoContainer.FindDeco(id);
		if (obj == null)
		{
			Debug.LogError("Deco "+  id + " not found!");
		}
		else
			obj.Init();
	}

	/// <summary>
	/// Instantiates the entry only on the first call; later calls reuse it and just re-initialize
	/// it, so SetSaveData can run again without duplicating grid cells.
	/// </summary>
	public DecoShopEntry CreateEntry(GameObject _prefab, Transform _parent, DecoState _state)
	{
		if (shopEntry == null) // needs to be created first
		{
			GameObject entryObject = GameObject.Instantiate(_prefab);
			entryObject.SetActive(true);
			entryObject.transform.SetParent(_parent, false);
			entryObject.name = id;
			entryObject.transform.localScale = Vector3.one;

			this.shopEntry = entryObject.GetComponent<DecoShopEntry>();
		}

		// (re-) initialize (updates state)
		shopEntry.Init(this);
		this.obj.SetState(_state);

		return shopEntry;
	}

	public void SetState(DecoState _state)
	{
		// Keeps the current isNew value.
		SetState(_state, this.isNew);
	}

	public void SetState(DecoState _state, bool _isNew)
	{
		state = _state;
		isNew = _isNew;

		this.obj.SetState(_state);
		if (shopEntry != null)
		{
			shopEntry.SetState(_state, _isNew);
		}
	}

    /// <summary>
    /// Hiding schedules the particles to stop later rather than stopping them at once.
    /// </summary>
    public void OnShow(bool _show)
    {
        if (!_show)
            this.obj.StopParticlesDelayed();
    }
}


public class DecoShop : UIGroup
{
	/// <summary>
	/// Starts with an empty handler so it can be invoked without a null check; it receives the
	/// number of new items.
	/// </summary>
	public static Action<int> onNewItems = ((int a) => {});

	public static DecoShop instance { get; protected set; }

	public DecoItemInfo[] items;
	public GameObject entryPrefab;
	public Transform entryParent;

    public Text txtCoins;

	DecoItemInfo selectedItem;

    public override void Init()
    {
        instance = this;
        
        entryPrefab.SetActive(false);
        for(int i=0;i<instance.items.Length;i++)
        {
            instance.items[i].Init();
        }

        txtCoins.text = SaveData.coins.ToString();
        SaveData.OnCoinsUpdated += OnCoinsUpdated;

        // With no data, SetSaveData applies the new-game defaults: every item standard and flagged
        // new.
        SetSaveData (null, 0);

        base.Init();
    }

	public override void Reset ()
	{
		base.Reset ();
	}

	public static void SetSaveData(DecoItemSavedata[] _data, int _oldData)
	{
		// 1.a) compatiblity
        if (_oldData != 0)
		{
			// build item list
			for(int i=0;i<instance.items.Length;i++)
			{
				instance.items[i].state = ((instance.items[i].idOld >= 0 && ((_oldData & (1 << instance.items[i].idOld)) != 0))  ? DecoState.purchased : DecoState.standard);
			}
		}
		// 1.b) new system
		else if (_data != null) 
		{			
			// build item list
			for(int i=0;i<instance.items.Length;i++)
			{
				bool found = false;
				for (int j = 0; j < _data.Length; j++)
				{
					// Ids must match exactly; an item missing from the save becomes standard and
					// not new.
					if (instance.items[i].id.Equals(_data[j].id)) // deco in item list found in savedata
					{
						instance.items[i].SetState((_data[j].purchased ? DecoState.purchased : DecoState.standard), !_data[j].shown);
						found = true;
						break;
					}
				}

				// deco in item list not found in savedata
				if (!found)
				{
					instance.items[i].SetState(DecoState.standard, false);
				}
			}
		}
		// 2. default (new game)
		else
		{
			// build item list
			for(int i=0;i<instance.items.Length;i++)
			{
				instance.items[i].SetState(DecoState.standard, true);
			}
		}

		// create entries
		for (int i = 0; i < instance.items.Length; i++)
		{
            // Only sellable items get a grid entry, but every item's scene object receives its
            // state.
            if (instance.items[i].Sellable)
    			instance.items[i].CreateEntry(instance.entryPrefab, instance.entryParent, instance.items[i].state);
			// also apply state to deco in preview
			instance.items[i].obj.SetState(instance.items[i].state);
		}
		onNewItems( GetNumNewItems());

        var grid = instance.GetComponentInChildren<GridLayoutGroup>(true);
        var rect = grid.GetComponent<RectTransform>();
        // The grid height is fitted to the sellable items in three columns: 7 sellable items give
        // ceil(7/3) = 3 rows, so the height is top and bottom padding plus 3 cell heights plus 2
        // spacings.
        var columns = 3;
        var rows = Mathf.CeilToInt(Array.FindAll(instance.items, item => item.Sellable).Length / (float)columns);
        var height = grid.padding.top + grid.padding.bottom +
                     rows * grid.cellSize.y +
                     (rows - 1) * grid.spacing.y;
        rect.sizeDelta = new Vector2(rect.sizeDelta.x, height);
	}

	public static int GetNumNewItems()
	{
		// Returns 0 before Init has set the instance.
		if (instance == null)
		{
			return 0;
		}
		int result = 0;
		for (int i = 0; i < instance.items.Length; i++)
		{
			if (instance.items[i].isNew)
			{
				result++;
			}
		}
		return result;
	}

	/// <summary>
	/// One entry for each configured item, in items order.
	/// </summary>
	public static DecoItemSavedata[] GetSaveData()
	{
		DecoItemSavedata[] result = new DecoItemSavedata[instance.items.Length];
		for (int i = 0; i < instance.items.Length; i++)
		{
			result[i] = instance.items[i].GetSaveData();
		}
		return result;
	}

	public static DecoItemInfo GetItem(string _id)
	{
		for (int i = 0; i < instance.items.Length; i++)
		{
			if (instance.items[i].id.Equals(_id))
				return instance.items[i];
		}

		return null;
	}

    public void OnClose()
	{
		SoundPlayer.Instance.Play(ESound.buttonClick);
        UISystem.RevertAdditiveState( UIStateID.decoShop, false);
	}

    /// <summary>
    /// Finds the item whose entry was clicked, previews it through the preview camera and opens the
    /// buy popup with its localized name and price; OnConfirmed receives the reply.
    /// </summary>
    public void OnItem(DecoShopEntry _entry)
    {
        // find the corresponding item
        selectedItem = null;
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].shopEntry == _entry)
            {
                selectedItem = items[i];
                break;
            }
        }

        // preview the corresponding deco
        selectedItem.SetState(DecoState.preview);
        Game.previewCamera.gameObject.SetActive(true);
        selectedItem.obj.camTarget.Apply(Game.previewCamera);

        // show popup
        UISystem.ShowPopup(PopupType.buyDeco, new string[] { LocalizationController.Instance.GetLocalizedValue("DECOD_" + selectedItem.locaID), selectedItem.price.ToString() }, selectedItem.icon, OnConfirmed);

		SoundPlayer.Instance.Play(ESound.buttonSelect);
    }

    public void OnConfirmed(PopupRetval _retval)
    {
        // byebye camera
        Game.previewCamera.gameObject.SetActive(false);

        // Any reply other than yes returns the item to standard, which ends the preview.
        selectedItem.SetState(_retval == PopupRetval.yes ? DecoState.purchased : DecoState.standard);

        if (_retval == PopupRetval.yes)
        {
			// The price is taken off by adding its negative.
			SaveData.AddCoins(-selectedItem.price);

			SoundPlayer.Instance.Play(ESound.buyDeco);
	    	Achievements.OnEvent(AchievementType.decoBought);
			AnalyticsHelper.OnPurchaseHandler(selectedItem.id, true);
		}
    }


    public override void Show(bool _show, UIStateID _newState, UIStateID _lastState, bool _instant)
    {
        if (_show)
        {
            // States are recomputed first because the sorting passes below read them.
            CalculateStates(SaveData.coins);

            for (int i = 0; i < items.Length; i++)
            {
                items[i].OnShow(_show);
            }

            // The later passes move standard, then lowCoins, then purchased entries to the end, so
            // the grid ends grouped in that order, each group in items order; a new item stays at
            // the front only if no later pass moves it.
            for (int i = 0; i < items.Length; i++)
            {
				if (items[i].isNew && items[i].Sellable)
                {
                    items[i].shopEntry.transform.SetAsFirstSibling();
                }
            }

            for (int i = 0; i < items.Length; i++)
            {
                if (items[i].state == DecoState.standard && items[i].Sellable)
                {
                    items[i].shopEntry.transform.SetAsLastSibling();
                }
            }

            for (int i = 0; i < items.Length; i++)
            {
                if (items[i].state == DecoState.lowCoins && items[i].Sellable)
                {
                    items[i].shopEntry.transform.SetAsLastSibling();
                }
            }

            for (int i = 0; i < items.Length; i++)
            {
                if (items[i].state == DecoState.purchased && items[i].Sellable)
                {
                    items[i].shopEntry.transform.SetAsLastSibling();
                }
            }
        }
        else
        {
            for (int i = 0; i < items.Length; i++)
            {
                items[i].OnShow(_show);
            }
        }
        // The preview camera is switched off on both show and hide.
        Game.previewCamera.gameObject.SetActive(false);
        base.Show(_show, _newState, _lastState, _instant);

        // OnShow setting scroll to top with fixed inspector values does not work.
        if (_show) 
        {
            // The scroll is reset after the base show, and its velocity is cleared as well so
            // leftover scrolling does not carry it away from the top.
            var scroll = GetComponentInChildren<ScrollRect>(true);
            if (scroll != null)
            {
                scroll.verticalNormalizedPosition = 1;
                scroll.velocity = Vector2.zero;
            }
        }
	}

    public void OnCoinsUpdated(int _coins)
    {
        txtCoins.text = _coins.ToString();

        if(this.active)
            CalculateStates(_coins);
    }

    /// <summary>
    /// Purchased items keep their state. During the tutorial, only the item matching BuyableDecoID
    /// is standard and every other item is lowCoins. Otherwise an item is lowCoins when its price
    /// exceeds the coins: a price of 50 is lowCoins with 49 coins and standard with 50.
    /// </summary>
    void CalculateStates(int _coins)
    {
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].state == DecoState.purchased)
            {
                items[i].SetState(DecoState.purchased, items[i].isNew);
            }
            else if (Game.tutorial.IsActive)
            {
                items[i].SetState( Game.tutorial.BuyableDecoID == items[i].id ? 
									DecoState.standard : DecoState.lowCoins, items[i].isNew);
            }
            else
            {
                items[i].SetState(items[i].price > _coins ? DecoState.lowCoins : DecoState.standard, items[i].isNew);
            }
        }
    }

    public override bool OnBack()
    {
        if (animator.GetBool("show"))
        {
            OnClose();
            return true;
        }
        else
        	return false;
    }

	public override void OnAnimEvent(UIAnimEventType _type)
	{
		// New flags are cleared only after the hide animation has finished, and listeners are told
		// that no new items remain.
		if (_type == UIAnimEventType.hidden)
		{
			for (int i = 0; i < items.Length; i++)
			{
				items[i].isNew = false;
			}
			onNewItems(0);
		}
		base.OnAnimEvent(_type);
	}
}
