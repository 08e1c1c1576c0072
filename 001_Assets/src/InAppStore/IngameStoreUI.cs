using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Store
{
	/// <summary>In-App Store implementation.</summary>
    public class IngameStoreUI : MonoBehaviour
    {
        [SerializeField]
        private Animator _animalCategoryButtonAnimator;

        [SerializeField]
        private Animator _bundleCategoryButtonAnimator;

        public enum OnlineState { undef = 0, offline, busy, online }; ///<summary>Different states of the shop.</summary>
		public GameObject entryPrefab;
		public IngameStoreEntry specialEntry;
		public Text textCoins;
		public Animator animator;
		public IngameStorePopup popup;
		public IngameStoreSelection selection;
		public RectTransform panel;
		public GameObject btnClose, btnRestore;
		public GameObject header, background;
		public float sizeEntries = 190;
		public float busySpeed = 1.2f;
		public float hideDelay = 1f;
		public string offlineString = "---";
		public ScrollRect scrollRectEntries; //Scroll Rect used for Ingame Store

		StoreCategories _currentCategory = StoreCategories.Animals;
		float busyCounter = 0;
		/// <summary>
		/// Set in Awake. Only Show(bool, bool) checks it for null; the other static members need
		/// Awake to have run.
		/// </summary>
		static IngameStoreUI instance = null;
		public static bool show { get; protected set; }
		/// <summary>
		/// Busy indicator frames; busyIndex cycles through them while the store is busy.
		/// </summary>
		static string[] busyStrings = new string[]{ string.Empty, ".", "..", "..." };
		static int busyIndex = 0;
		List<IngameStoreEntry> listEntries;
		string idToBuy;

		/// <summary>
		/// Defaults to an empty action, so callers can invoke it without a null check.
		/// </summary>
		public static Action OnClickSound = () => {
		};

		// - Monobehaviour Callbacks -

		void Awake()
		{
			instance = this;
			listEntries = new List<IngameStoreEntry>();
			// The template stays hidden; AddEntry sets each clone's active state itself.
			instance.entryPrefab.SetActive(false);

			if(instance.textCoins != null)
			{
				instance.textCoins.text = IngameStore.coins.ToString();
			}
			// Keeps the coin label in step with coin changes reported by IngameStore.
			IngameStore.OnCoinsUpdated += OnCoinsUpdate;
		}

		void Start()
		{
			btnRestore.SetActive(false);

			_currentCategory = StoreCategories.Animals;
		}

		void Update()
		{
			if(IngameStore.busy)
			{
				// The counter advances busySpeed frames per second: at 1.2 with four strings, a
				// full cycle takes about 3.3 s.
				instance.busyCounter += instance.busySpeed * Time.deltaTime;
				
				// Wrapping keeps busyIndex within busyStrings.
				if(instance.busyCounter >= busyStrings.Length)
				{
					instance.busyCounter = 0;
				}
				
				busyIndex = (int)instance.busyCounter;
			}

		
		}

        #region PRIVATE METHODS
        /// <summary>
        /// Animator parameters are applied only once a controller is assigned and the object is
        /// active, so this polls once per frame for both buttons.
        /// </summary>
        private IEnumerator SetCategoryButtonsDelayed(StoreCategories category)
        {
            while (_bundleCategoryButtonAnimator.runtimeAnimatorController == null || !_bundleCategoryButtonAnimator.gameObject.activeInHierarchy)
            {
                yield return new WaitForEndOfFrame();
            }

            while (_animalCategoryButtonAnimator.runtimeAnimatorController == null || !_animalCategoryButtonAnimator.gameObject.activeInHierarchy)
            {
                yield return new WaitForEndOfFrame();
            }

            switch (category)
            {
                case StoreCategories.Animals:
                    _bundleCategoryButtonAnimator.SetBool("Selected", false);
                    _animalCategoryButtonAnimator.SetBool("Selected", true);
                    yield break;
                case StoreCategories.Bundles:
                    _bundleCategoryButtonAnimator.SetBool("Selected", true);
                    _animalCategoryButtonAnimator.SetBool("Selected", false);
                    yield break;
                // None and any other value deselect both category buttons.
                default:
                    _bundleCategoryButtonAnimator.SetBool("Selected", false);
                    _animalCategoryButtonAnimator.SetBool("Selected", false);
                    yield break;
            }
        }

        private void ResetCategories()
        {
            _bundleCategoryButtonAnimator.SetBool("Selected", false);
            _animalCategoryButtonAnimator.SetBool("Selected", false);
        }
        #endregion

        #region PUBLIC METHODS
        /// <summary>
        /// Shows only the entries of the category, selects the first of them and sizes the scroll
        /// area to their count.
        /// </summary>
        public void ShowCategory(StoreCategories category)
        {
            _currentCategory = category;

            StartCoroutine(SetCategoryButtonsDelayed(category));
            // Passing the store's own object matches neither close nor restore, so this only
            // dismisses the popup and plays the click sound.
            OnClick(base.gameObject); //hides any popups

            bool found = false;
            int count = 0;

			// activate all entries in selected category
			foreach(IngameStoreEntry entry in listEntries)
			{
				bool active = entry.Category == category;

                //Select the first listed Animal as highligted/Selected
                if (active)
                {
                    count++;
                    if (!found)
                    {
                        // false means SetSelection also marks the entry as selected.
                        SetSelection (entry.id, false);
                        found = true;
                    }
                }

				entry.gameObject.SetActive(active);
			}

			// A count of 0 makes SetScrollSize fall back to the full list count.
			SetScrollSize(count);
        }

        public void ShowCategoryAnimals()
        {
            ShowCategory(StoreCategories.Animals);
        }
        public void ShowCategoryBundles()
        {
            ShowCategory(StoreCategories.Bundles);
        }

		/// <summary>Callback for buttons within the store.</summary>
		/// <param name="_obj">Object that was pressed.</param>
		public void OnClick(GameObject _obj)
		{
			if(_obj == null)
			{
				return;
			}

			if(_obj == btnClose)
			{
				Close();
			}
            else if (_obj == btnRestore)
            {
                IngameStore.Restore();
            }

			// Every handled click also answers an open coin popup with "no".
			popup.OnClick("no");
			OnClickSound();
		}

		/// <summary>Closes the store.</summary>
		public void OnClose()
		{
			Close();
			OnClickSound();
		}

        /// <summary>Adds an entry of specific category to the store and adjusts the width of the scroll view.</summary>
        /// <returns>The new entry.</returns>
        /// <param name="_id">Product ID of the item.</param>
        /// <param name="_sprite">Screenshot of the item.</param>
        /// <param name="_title">Title of the product.</param>
        /// <param name="_bought">Indicates if the purchase is active.</param>
        /// <param name="_timer">Special Offer: Indicates if the time based discount is running.</param>
        public static IngameStoreEntry AddEntry(string _id, Sprite _sprite, string _title, bool _bought, bool _timer, StoreCategories category)
        {
            if (instance.entryPrefab == null)
            {
                return null;
            }

            var instantiated = Instantiate(instance.entryPrefab);
            // Entries outside the current category are created hidden.
            instantiated.SetActive(category == instance._currentCategory);
            // false keeps the clone's local layout values instead of its world position.
            instantiated.transform.SetParent(instance.panel, false);

            IngameStoreEntry entry = instantiated.GetComponent<IngameStoreEntry>();
            entry.Init(_id, _sprite, _title, _bought, _timer, category);
            instance.listEntries.Add(entry);
            // The width is recomputed from the current category's entries after each add.
            instance.SetScrollSize(instance.listEntries.FindAll(e => e.Category == instance._currentCategory).Count);

            return entry;
        }

		/// <summary>Clears the list. Call this before updating the content.</summary>
		public static void ClearList()
		{
			instance.specialEntry.gameObject.SetActive(false);

            foreach (IngameStoreEntry entry in instance.listEntries)
            {
                // Destroy takes effect at the end of the frame; the list is then replaced rather
                // than cleared.
                Destroy(entry.gameObject);
            }

			instance.listEntries = new List<IngameStoreEntry>();
        }

        /// <summary>Removes the entry with the id.</summary>
        /// <param name="_id">Identifier.</param>
        public static void RemoveEntry(string _id)
        {
            // Removes only the first entry with this id from the list.
            for (int i = 0; i < instance.listEntries.Count; i++)
            {
                if (instance.listEntries[i].id.Equals(_id))
                {
                    instance.listEntries.RemoveAt(i);
                    break;
                }
			}
        }

		/// <summary>Returns the status string if shop is busy.</summary>
		/// <returns>Status string if shop is busy.</returns>
		public static string GetBusyString()
		{
			// busyIndex only changes in Update while IngameStore.busy is set.
			return busyStrings[busyIndex];
		}

		/// <summary>Returns the offline string.</summary>
		/// <returns>Offline string.</returns>
		public static string GetOfflineString()
		{
			return instance.offlineString;
		}
		
		/// <summary>Shows the shop. Starts loading all product details.</summary>
		public static void Show()
		{

			IngameStore.UpdateBundles(string.Empty, false);
			// Passing true for the header flag always hides the special entry.
			Show(true, true);
        }

        public static void Show(string _item)
        {
			IapItem item = IngameStore.GetItem(_item);

			// Opens on the item's category; unknown ids keep the current category.
			if(item != null && item.Category != instance._currentCategory)
			{
				instance._currentCategory = item.Category;
			}

            // The special entry is hidden only when UpdateBundles returns false.
            Show(true, !IngameStore.UpdateBundles(_item, false));
		}

		/// <summary>Closes the store.</summary>
		public static void Close()
		{
			Show(false, false);
			// Closing resets the new-item count to 0.
			IngameStore.SetNewItemCount(0);
		}

		/// <summary>Opens or closes the store.</summary>
		/// <param name="_show">Store visibility.</param>
		/// <param name="_activateHeader">Determines if the special offers entry is active.</param>
		protected static void Show(bool _show, bool _activateHeader)
		{
			if(instance == null)
			{
				return;
			}

			// Repeated calls with the same state return early, so ShowCategory runs only on a real
			// change.
			if(show == _show)
			{
				return;
			}

            // show still holds the old state here. Opening shows the current category; closing
            // clears the category buttons.
            if (!show)
            {
                instance.ShowCategory(instance._currentCategory);
            }
            else
            {
                instance.ResetCategories();
            }

			// true deactivates the special entry.
			if(_activateHeader)
			{
				instance.specialEntry.gameObject.SetActive(false);
			}

			instance.animator.SetBool("show", _show);

			if(_show)
			{
				// Each opening scrolls back to the start.
				instance.scrollRectEntries.horizontalNormalizedPosition = 0;
            }

			// Updated last, so the checks above compare against the previous state.
			show = _show;
		}

		/// <summary>Called at the end of the hiding animation. Deactivates the in-app-store.</summary>
		public static void DeactivateAnimator()
		{
		}

		/// <summary>Callback for state change of the fading visibility of the store.</summary>
		/// <param name="_visible">Visibility state.</param>
		public static void OnFaded(bool _visible)
		{
		}

		/// <summary>Updates the coins visualization.</summary>
		/// <param name="_coins">Coins.</param>
		public void OnCoinsUpdate(int _coins)
		{
			if(textCoins != null)
			{
				textCoins.text = _coins.ToString();
			}
		}

		/// <summary>
		/// Requires the instance set in Awake.
		/// </summary>
		public static IngameStorePopup CoinsPopup
		{
			get
			{
				return instance.popup;
			}
		}

        #endregion
        #region HELPER
        /// <summary>
        /// Width = (cell width + spacing) × cells + left padding. E.g. 190 + 10 spacing, 5 cells
        /// and padding 20 gives 1020. A count of 0 falls back to the full list count.
        /// </summary>
        void SetScrollSize(int activeCells = 0)
        {
			if(activeCells == 0)
			{
				activeCells = listEntries.Count;
			}

            GridLayoutGroup grid = panel.GetComponent<GridLayoutGroup>();
            if (grid != null)
            {
                Vector2 size = panel.sizeDelta;
                panel.sizeDelta = new Vector2((grid.cellSize.x + grid.spacing.x) * activeCells + grid.padding.left, size.y);
            }
		}

        /// <summary>Updates the selection.</summary>
        /// <param name="_id">The Publisher Specific Product ID</param>
        /// <param name="_byButton">If set to <c>true</c> then the event originated from the button  pressed by the player so no Update is Required.</param>
	    public static void SetSelection(string _id, bool _byButton)
		{
			// Null or empty ids are ignored.
			if(string.IsNullOrEmpty(_id))
			{
				return;
			}
	
			// While the store is busy, the detail panel keeps showing its previous item.
			if(!IngameStore.busy)
			{
				instance.selection.SetData(_id);
			}
		
			if(_byButton)
			{
				// don't search for id list, if that function has just been called
				OnClickSound();
			}
			else
			{
				// select the entry with the id
				for(int i = 0; i < instance.listEntries.Count; i++)
				{
					if(instance.listEntries[i].id.Equals(_id))
					{
						instance.listEntries[i].Select();
						// Stops at the first matching entry.
						return;
					}
				}
			}
		}

		public static void OnPurchase()
		{
			instance.selection.OnPurchase();
		}

        /// <summary>Sets the x-offset of the store horizontal layout.</summary>
        /// <param name="_offset">Offset value.</param>
        public static void SetScrollOffset(float _offset)
        {
            GridLayoutGroup grid = instance.panel.GetComponent<GridLayoutGroup>();

            if (grid == null)
            {
                return;
            }

            // Left padding follows the selection border, less 2 and rounded; e.g. an offset of
            // 30.6 gives 29.
            grid.padding = new RectOffset(Mathf.RoundToInt(_offset - 2), grid.padding.right, grid.padding.top, grid.padding.bottom);
        }

        #endregion
    }
}
