using Store;
using UnityEngine;
using UnityEngine.UI;
using static Player.Scenes.Build;

namespace Player.Scenes
{
	// The in-app store: the IngameStore object with its items and the store's screen (IngameStoreUI) on the canvas.
	public static partial class GameScene
	{
		static GameObject Store()
		{
			IngameStore store = Obj<IngameStore>(null, "IngameStore");
			store.items = new[] { Iap("goat", StoreCategories.Animals, 150, "GOAT") };
			return store.gameObject;
		}

		static IapItem Iap(string _id, StoreCategories _category, int _coins, string _locaTitle)
		{
			return new IapItem { id = _id, type = IapType.item, Category = _category, coins = _coins, skuGoogle = "com.standin.meowcare." + _id, locaIdTitle = _locaTitle, icon = Art(_id), screenshot = Art(_id + "_screenshot") };
		}

		static void StoreUI(GameObject _ui)
		{
			IngameStoreUI store = Obj<IngameStoreUI>(_ui, "Store");
			GameObject go = store.gameObject;
			RuntimeAnimatorController controller = new RuntimeAnimatorController { name = "Store" };
			controller.AddState("hidden", 0f);
			controller.AddState("visible", 0f);
			controller.AddTransition("hidden", "visible", "show", true);
			controller.AddTransition("visible", "hidden", "show", false);
			store.animator = go.AddComponent<Animator>();
			store.animator.runtimeAnimatorController = controller;
			Set(store, "_animalCategoryButtonAnimator", Btn(go, "BtnAnimals", store.ShowCategoryAnimals).gameObject.AddComponent<Animator>());
			Set(store, "_bundleCategoryButtonAnimator", Btn(go, "BtnBundles", store.ShowCategoryBundles).gameObject.AddComponent<Animator>());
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
		}

		// a store entry: its button selects it (a prefab: the listener is the entry's own method)
		static GameObject Entry(GameObject _parent, string _name)
		{
			IngameStoreEntry entry = Obj<IngameStoreEntry>(_parent, _name);
			entry.button = Btn(entry.gameObject, "Button", entry.OnClick);
			entry.picture = Obj<Image>(entry.gameObject, "Picture");
			entry.description = Label(entry.gameObject, "Description", "");
			entry.timer = Obj(entry.gameObject, "Timer", typeof(Image));
			entry.bought = Obj(entry.gameObject, "Bought", typeof(Image));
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
