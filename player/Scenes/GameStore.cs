using Store;
using UnityEngine;
using UnityEngine.UI;
using static Player.Scenes.Build;

namespace Player.Scenes
{
	// The in-app store: the IngameStore object with its items and the store's screen (IngameStoreUI) on the canvas,
	// with its entries, selection, buy buttons and the confirm popup for coins.
	public static partial class GameScene
	{
		// the premium animal type's store id (its AnimalTypeInfo.iapID)
		public const string kPremiumAnimalStoreId = "goat";
		// the special offer, and the day it starts
		public const string kSpecialOfferStoreId = "noads";
		public const int kSpecialOfferDay = 2;

		static GameObject Store()
		{
			IngameStore store = Obj<IngameStore>(null, "IngameStore");
			IapItem animal = Iap(kPremiumAnimalStoreId, StoreCategories.Animals, 10, "GOAT");
			animal.displayPriority = 3;

			IapItem full = Iap("fullversion", StoreCategories.Bundles, 0, "STORE_FULLVERSION");
			full.type = IapType.bundle;
			full.bundleContent = new[] { kPremiumAnimalStoreId, SpecialIapType.fullVersionUpgrade.ToString() };
			full.displayPriority = 1;

			// an item that unlocks no ads, sold as the special offer from its day on, for two days
			IapItem offer = Iap(kSpecialOfferStoreId, StoreCategories.Bundles, 0, "STORE_NOADS");
			offer.bundleContent = new[] { SpecialIapType.adsFree.ToString() };
			offer.dayToTriggerSpecialOffer = kSpecialOfferDay;
			offer.specialOfferTimes = new[] { new SpecialOfferTime { hoursStart = 0, hoursEnd = 48 } };
			offer.SpecialOfferTitleLocaID = "OFFER_NOADS";
			offer.SpecialOfferDescriptionLocaID = "OFFER_NOADS_1";
			offer.SpecialOfferDescription2LocaID = "OFFER_NOADS_2";
			offer.displayPriority = 2;

			store.items = new[] { animal, full, offer };
			store.googleBillingFree = "standin-billing-key";
			return store.gameObject;
		}

		// an item as the scene saves it: its (hidden) state available, the state bundles get from the store
		static IapItem Iap(string _id, StoreCategories _category, int _coins, string _locaTitle)
		{
			return new IapItem { id = _id, type = IapType.item, state = IapState.available, Category = _category, coins = _coins, skuGoogle = "com.standin.meowcare." + _id,
				locaIdTitle = _locaTitle, locaIdDescription = _locaTitle + "_D", icon = Art(_id), screenshot = Art(_id + "_screenshot") };
		}

		static void StoreUI(GameObject _ui)
		{
			IngameStoreUI store = Obj<IngameStoreUI>(_ui, "Store");
			GameObject go = store.gameObject;
			store.animator = StoreAnimator(go);
			GameObject animals = Btn(go, "BtnAnimals", store.ShowCategoryAnimals).gameObject;
			Loca(animals, "Label", "STORE_ANIMALS");
			Set(store, "_animalCategoryButtonAnimator", Toggle(animals, "Selected", "normal", "selected"));
			GameObject bundles = Btn(go, "BtnBundles", store.ShowCategoryBundles).gameObject;
			Loca(bundles, "Label", "STORE_BUNDLES");
			Set(store, "_bundleCategoryButtonAnimator", Toggle(bundles, "Selected", "normal", "selected"));
			store.textCoins = Label(go, "Coins", "");
			store.btnClose = Btn(go, "BtnClose", store.OnClose).gameObject;
			store.btnRestore = Btn(go, "BtnRestore", () => store.OnClick(store.btnRestore)).gameObject;

			store.scrollRectEntries = Obj<ScrollRect>(go, "Scroll");
			store.panel = (RectTransform)Obj(store.scrollRectEntries.gameObject, "Panel", typeof(GridLayoutGroup)).transform;
			store.entryPrefab = Entry(go, "Entry");
			store.specialEntry = Entry(go, "SpecialEntry").GetComponent<IngameStoreEntry>();

			IngameStoreSelection selection = Obj<IngameStoreSelection>(go, "Selection");
			GameObject sel = selection.gameObject;
			selection.transformMask = (RectTransform)Obj(sel, "Mask").transform;
			selection.screenshot = Obj<Image>(selection.transformMask.gameObject, "Screenshot");
			selection.bought = Obj(sel, "Bought", typeof(Image));
			selection.countdown = Obj(sel, "Countdown");
			selection.textCountdown = Label(selection.countdown, "Time", "");
			selection.textStandard = Label(sel, "Title", "");
			selection.textWithCountdown = Label(sel, "TitleWithCountdown", "");
			selection.btnBuy = BuyButton(selection, "BtnBuy", false);
			selection.textBtnBuy = selection.btnBuy.text;
			selection.btnBuyCoins = BuyButton(selection, "BtnBuyCoins", true);
			selection.textBtnBuyCoins = selection.btnBuyCoins.text;
			store.selection = selection;

			// the confirm popup for buying with coins: yes and no, or OK when the coins don't suffice
			IngameStorePopup popup = Obj<IngameStorePopup>(go, "Confirm");
			GameObject pop = popup.gameObject;
			popup.animator = PopupAnimator(pop);
			popup.message = Label(pop, "Message", "");
			popup.btnYes = Btn(pop, "BtnYes", () => popup.OnClick("yes")).gameObject;
			Loca(popup.btnYes, "Label", "BUTTON_YES");
			popup.btnNo = Btn(pop, "BtnNo", () => popup.OnClick("no")).gameObject;
			Loca(popup.btnNo, "Label", "BUTTON_NO");
			popup.btnOK = Btn(pop, "BtnOK", () => popup.OnClick("ok")).gameObject;
			Loca(popup.btnOK, "Label", "BUTTON_OK");
			store.popup = popup;
		}

		// an Animator switching between two states on a bool (the store's and its popup's show/hide, a category
		// button's selection); the first state is where it starts
		static Animator Toggle(GameObject _go, string _bool, string _off, string _on)
		{
			RuntimeAnimatorController controller = new RuntimeAnimatorController { name = _go.name };
			controller.AddState(_off, 0f);
			controller.AddState(_on, 0f);
			controller.AddTransition(_off, _on, _bool, true);
			controller.AddTransition(_on, _off, _bool, false);
			Animator animator = _go.AddComponent<Animator>();
			animator.runtimeAnimatorController = controller;
			return animator;
		}

		// a store entry: its button selects it (a prefab: the listener is the entry's own method)
		static GameObject Entry(GameObject _parent, string _name)
		{
			IngameStoreEntry entry = Obj<IngameStoreEntry>(_parent, _name);
			entry.button = Btn(entry.gameObject, "Button", entry.OnClick);
			entry.picture = Obj<Image>(entry.gameObject, "Picture");
			entry.description = Label(entry.gameObject, "Description", "");
			entry.timer = Obj(entry.gameObject, "Timer", typeof(Image));
			Loca(entry.timer, "Text", "STORE_OFFER");
			entry.bought = Obj(entry.gameObject, "Bought", typeof(Image));
			Loca(entry.bought, "Text", "STORE_BOUGHT");
			entry.spriteNormal = Art("store_entry");
			entry.spriteHighlight = Art("store_entry_selected");
			return entry.gameObject;
		}

		static IngameStoreButton BuyButton(IngameStoreSelection _selection, string _name, bool _coins)
		{
			IngameStoreButton buy = Obj<IngameStoreButton>(_selection.gameObject, _name);
			buy.button = Btn(buy.gameObject, "Button", () => _selection.OnBuy(_coins));
			buy.text = Label(buy.button.gameObject, "Price", "");
			buy.coinButton = _coins;
			return buy;
		}
	}
}
