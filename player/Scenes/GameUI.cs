/*
 * Builds the game scene's canvas and its UI states: UI creates each UI group as a child of the
 * canvas, then fills UISystem.states, so that each UIStateID lists the groups visible in it.
 * Children of the canvas draw in the order they are created, so the input catcher, made first,
 * lies under every group, while the drag item and the name labels, made last, lie over them. The
 * HUD buttons are named objects, and GameTutorial later finds "BtnDeco" and "BtnClockout" on the
 * HUD by name, so renaming them breaks that lookup.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Player.Scenes.Build;

namespace Player.Scenes
{
	// The game scene's UI: the canvas with the UISystem, its states and UI groups, the input catcher feeding
	// SceneInput, the drag item and the name labels.
	public static partial class GameScene
	{
		static void UI(Game _game)
		{
			GameObject ui = Obj(null, "UI", typeof(Canvas), typeof(UISystem));
			UISystem system = ui.GetComponent<UISystem>();

			// the input catcher: taps and drags on the 3D scene, behind the other UI
			GameObject catcher = Obj(ui, "InputCatcher", typeof(Image), typeof(SceneInput));
			// SceneInput gets every tap and drag that no group above the catcher takes, and it
			// needs the canvas set here.
			SceneInput input = catcher.GetComponent<SceneInput>();
			input.canvas = ui.GetComponent<Canvas>();
			On(catcher, EventTriggerType.PointerClick, input.OnTap);
			On(catcher, EventTriggerType.BeginDrag, input.OnDragBegin);
			On(catcher, EventTriggerType.Drag, input.OnDrag);
			On(catcher, EventTriggerType.EndDrag, input.OnDragEnd);

			// The order of these calls is the order the groups are drawn on screen: a group made
			// later is drawn over the ones before it.
			StartMenu start = StartMenu(ui);
			SavegameSelection saves = Savegames(ui);
			IngameUI ingame = Ingame(ui);
			AnimalAdoption adoption = Adoption(ui);
			Inventory inventory = Inventory(ui);
			DayCounterUI day = Group<DayCounterUI>(ui, "DayCounter");
			Set(day, "_txtDayNumber", Label(day.gameObject, "Number", ""));
			UICoins coins = Obj<UICoins>(ui, "FlyingCoins");
			coins.prefab = Obj(coins.gameObject, "Coin", typeof(Image));
			DecoShop deco = DecoShop(ui);
			Achievements achievements = Achievements(ui);
			Overlay(ui);
			// The popup manager has to be set before Menus runs, because Menus is given
			// system.popupManager as an argument.
			system.popupManager = Popups(ui);
			StoreUI(ui);
			Menus(_game, ui, start, system.popupManager);

			// Both are created after every group, so a dragged item and the name labels draw over
			// all of them; both start inactive.
			system.dragItemImage = Off(Obj<Image>(ui, "DragItem"));
			system.dragItemText = Label(system.dragItemImage.gameObject, "Text", "");
			Names names = Obj<Names>(ui, "Names");
			names.label = Off(Label(names.gameObject, "Label", ""));

			// the start menu has no state id of its own: it is the start state, undef
			system.startState = UIStateID.undef;
			// A group can be visible in several states: the inventory shows in ingame, box, inBox,
			// clipboard, shelf and play. A state lists only the groups visible in it, so stroke,
			// which lists none, shows no group.
			system.states = new[]
			{
				State("start menu", UIStateID.undef, start),
				State("savegames", UIStateID.savegames, saves),
				State("ingame", UIStateID.ingame, ingame, inventory, day),
				State("box", UIStateID.box, inventory),
				State("inBox", UIStateID.inBox, inventory),
				State("clipboard", UIStateID.clipboard, inventory),
				State("shelf", UIStateID.shelf, inventory),
				State("adoption", UIStateID.adoption, adoption),
				State("adoptionInBox", UIStateID.adoptionInBox, adoption),
				State("stroke", UIStateID.stroke),
				State("play", UIStateID.play, inventory),
				State("decoShop", UIStateID.decoShop, deco),
				State("achievements", UIStateID.achievements, achievements),
			};
			// CareUI receives the finished states array, so it has to run after the assignment
			// above.
			CareUI(ui, system.states);
		}

		static UIStateData State(string _editorID, UIStateID _id, params UIGroup[] _groups)
		{
			return new UIStateData { editorID = _editorID, id = _id, visibleGroups = _groups };
		}

		// a UI group with the group animator controller
		static T Group<T>(GameObject _parent, string _name) where T : UIGroup
		{
			T group = Obj<T>(_parent, _name);
			GroupAnimator(group);
			return group;
		}

		// a count badge on a button
		static Notifier Badge(Component _parent)
		{
			// The badge starts inactive, and its count label uses the counter font.
			Notifier notifier = Off(Obj<Notifier>(_parent.gameObject, "Notifier"));
			notifier.text = Label(notifier.gameObject, "Count", "");
			notifier.text.gameObject.AddComponent<IText>().fontType = FontType.counter;
			return notifier;
		}

		static StartMenu StartMenu(GameObject _ui)
		{
			StartMenu menu = Group<StartMenu>(_ui, "StartMenu");
			GameObject go = menu.gameObject;

			ScreenFitAndFill splash = Obj<ScreenFitAndFill>(go, "Splash");
			Set(splash, "imgLeft", Obj<Image>(splash.gameObject, "Left"));
			Set(splash, "imgCenterAndroid", Obj<Image>(splash.gameObject, "CenterAndroid"));
			Set(splash, "imgCenterIOS", Obj<Image>(splash.gameObject, "CenterIOS"));
			Set(splash, "imgRight", Obj<Image>(splash.gameObject, "Right"));
			menu.splashScreen = splash;

			Btn(go, "BtnStart", () => menu.OnButton("start"));
			Btn(go, "BtnOptions", () => menu.OnButton("options"));
			menu.btnStore = Btn(go, "BtnStore", () => menu.OnButton("store"));
			// The store button gets HighlightBadge, while the crosspromo button gets the count
			// Badge.
			menu.notifierStore = HighlightBadge(menu.btnStore);
			menu.btnCrosspromo = Btn(go, "BtnCrosspromo", () => menu.OnButton("crosspromo"));
			menu.txtCrosspromoButton = Label(menu.btnCrosspromo.gameObject, "Label", "");
			menu.notifierCrosspromo = Badge(menu.btnCrosspromo);
			return menu;
		}

		static SavegameSelection Savegames(GameObject _ui)
		{
			SavegameSelection saves = Group<SavegameSelection>(_ui, "Savegames");
			saves.btnContinue = new Button[SavegameSelection.numSlots];
			for (int i = 0; i < SavegameSelection.numSlots; i++)
			{
				// Each pass of the loop gets its own copy of the index, because C# shares a for
				// loop's variable across all passes. If the lambdas captured i, every button would
				// send numSlots, for example "continue3" when there are three slots. With the
				// copy, slot 1's buttons send "continue1" and "new1".
				string slot = i.ToString();
				GameObject go = Obj(saves.gameObject, "Slot" + slot);
				saves.btnContinue[i] = Btn(go, "BtnContinue", () => saves.OnButton("continue" + slot));
				// Only the continue buttons are kept in btnContinue; the new buttons are reached
				// only through their listeners.
				Btn(go, "BtnNew", () => saves.OnButton("new" + slot));
			}
			Btn(saves.gameObject, "BtnClose", () => saves.OnButton("close"));
			return saves;
		}

		// the in-game HUD
		static IngameUI Ingame(GameObject _ui)
		{
			IngameUI hud = Group<IngameUI>(_ui, "IngameUI");
			GameObject go = hud.gameObject;

			Btn(go, "BtnHome", () => hud.OnButton("home"));
			hud.notifierDecoShop = Badge(Btn(go, "BtnDeco", () => hud.OnButton("deco")));
			hud.notifierAchievements = Badge(Btn(go, "BtnAchievements", () => hud.OnButton("achievements")));
			hud.btnStore = Btn(go, "BtnStore", () => hud.OnButton("store"));
			hud.notifierStore = Badge(hud.btnStore);
			hud.btnHelper = Btn(go, "BtnHelper", () => hud.OnButton("helper"));
			hud.btnDoctor = Btn(go, "BtnDoctor", () => hud.OnButton("doctor"));
			// Clockout is not stored on the HUD; the tutorial finds it by this name.
			Btn(go, "BtnClockout", () => hud.OnButton("clockout"));
			hud.VisitorLogButton = Btn(go, "BtnVisitors", () => hud.OnButton("npc"));
			hud.VisitorLogButton.image.sprite = Art("visitorlog");
			hud.VisitorLogText = Label(hud.VisitorLogButton.gameObject, "Count", "");
			Set(hud, "_visitorLogSpriteComplete", Art("visitorlog_complete"));
			// The visitor log's text is white by default and light green (0.5, 1, 0.5) when
			// complete.
			Set(hud, "_visitorLogColorDefault", new Color(1f, 1f, 1f, 1f));
			Set(hud, "_visitorLogColorComplete", new Color(0.5f, 1f, 0.5f, 1f));
			// The special offer button starts inactive and sends "store", the same as BtnStore.
			Button offer = Off(Btn(go, "BtnSpecialOffer", () => hud.OnButton("store")));
			Set(hud, "_specialOfferButton", offer);
			Set(hud, "_specialOfferText", Label(offer.gameObject, "Time", ""));

			GameObject coins = Obj(go, "Coins");
			hud.imgCoin = Obj<Image>(coins, "Icon");
			hud.txtCoins = Label(coins, "Count", "");
			// the tutorial arrow keeps to its frame inside the HUD's area
			GameObject frame = Obj(Obj(go, "TutorialArea"), "Frame");
			hud.imgTutorialDirection = Off(Obj<Image>(frame, "Arrow"));
			return hud;
		}

		static Inventory Inventory(GameObject _ui)
		{
			Inventory inventory = Group<Inventory>(_ui, "Inventory");
			GameObject go = inventory.gameObject;
			// global:: names the type, because inside this method the name Inventory also refers
			// to the method itself.
			inventory.slotObjects = new GameObject[global::Inventory.numSlots];
			inventory.slotImages = new Image[global::Inventory.numSlots];
			for (int i = 0; i < global::Inventory.numSlots; i++)
			{
				// This is the same per-pass copy as in Savegames, so each slot's tap and
				// begin-drag handlers pass their own index. The drag and end-drag handlers take
				// the event data directly.
				int slot = i;
				GameObject slotObject = Obj(go, "Slot" + i, typeof(Image));
				inventory.slotObjects[i] = slotObject;
				inventory.slotImages[i] = Obj<Image>(slotObject, "Item");
				On(slotObject, EventTriggerType.PointerClick, _data => inventory.OnItemTap(slot));
				On(slotObject, EventTriggerType.BeginDrag, _data => inventory.OnItemDragBegin(slot));
				On(slotObject, EventTriggerType.Drag, inventory.OnItemDrag);
				On(slotObject, EventTriggerType.EndDrag, inventory.OnItemDragEnd);
			}
			// The lambda reads inventory.btnToggle when the button is clicked, and by then Btn's
			// result has been stored in that field.
			inventory.btnToggle = Btn(go, "BtnToggle", () => inventory.OnButton(inventory.btnToggle));
			inventory.btnLeave = Btn(go, "BtnLeave", () => inventory.OnButton(inventory.btnLeave));
			inventory.btnStroke = Btn(go, "BtnStroke", () => inventory.OnButton(inventory.btnStroke));
			inventory.btnBrush = Btn(go, "BtnBrush", () => inventory.OnButton(inventory.btnBrush));
			return inventory;
		}

		static DecoShop DecoShop(GameObject _ui)
		{
			DecoShop shop = Group<DecoShop>(_ui, "DecoShop");
			GameObject go = shop.gameObject;
			shop.txtCoins = Label(go, "Coins", "");
			GameObject scroll = Obj(go, "Scroll", typeof(ScrollRect));
			// Deco entries are laid out by the grid inside the scroll view, and entryPrefab is the
			// template for each of them.
			shop.entryParent = Obj(scroll, "Grid", typeof(GridLayoutGroup)).transform;
			shop.entryPrefab = DecoEntry(go);
			shop.items = DecoItems();
			Btn(go, "BtnClose", shop.OnClose);
			return shop;
		}

		static Achievements Achievements(GameObject _ui)
		{
			Achievements achievements = Group<Achievements>(_ui, "Achievements");
			GameObject go = achievements.gameObject;
			achievements.txtCoins = Label(go, "Coins", "");
			GameObject scroll = Obj(go, "Scroll", typeof(ScrollRect));
			achievements.bgScroll = Obj(scroll, "Background", typeof(Image)).transform;
			achievements.entryParent = Obj(scroll, "List").transform;
			// off as saved: with no banners to show it would warn every frame
			CrossPromoSingleBanner banner = Off(Obj<CrossPromoSingleBanner>(achievements.entryParent.gameObject, "Banner"));
			banner.visibleObject = Obj(banner.gameObject, "Visible");
			banner.imgBanner = Obj<Image>(banner.visibleObject, "Image");
			achievements.banner = banner;
			achievements.entryPrefab = AchievementEntryPrefab(go);
			achievements.achievements = AchievementInfos();
			Btn(go, "BtnClose", achievements.OnClose);
			return achievements;
		}
	}
}
