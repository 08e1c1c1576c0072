using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using static Player.Scenes.Build;

namespace Player.Scenes
{
	// The first day's tutorial as the Unity scene holds it: NWOTutorial with a quest sequencer (one TutorialSequenceTask
	// per quest id, each starting with SetTutorialIDTask), a setup and a cleanup sequencer, the hint label and the
	// button highlight. It is built last, over the shelter's objects its steps point at (GameScene.Build calls it).
	// Texts in Localization.txt: TUT_START_nn (the professor's popups), TUT_HINT_nn (the hint), TUT_PRAISE_n, Q16_FINISHED.
	public static class GameTutorial
	{
		// the quest ids where clicks open up (NWOTutorial and Game.IsClickTargetAllowed read them); 17 ends the day
		const int kBoxEnabled = 2, kClickEnabled = 3, kProfEnabled = 11, kAllItemsEnabled = 16, kEndDay = 17;

		static NWOTutorial s_Tutorial;
		static GameObject s_Quests;
		static Text s_Hint;
		static Image s_Highlight;
		static Sprite s_Icon;

		public static void Build(Game _game)
		{
			NWOTutorial tut = s_Tutorial = _game.GetComponentInChildren<NWOTutorial>(true);
			s_Icon = _game.professor.icon;
			tut.questIDBoxEnabled = kBoxEnabled;
			tut.questIdClickEnabled = kClickEnabled;
			tut.questIdProfEnabled = kProfEnabled;
			tut.questIdAllItemsEnabled = kAllItemsEnabled;
			tut.questIdEndDayEnabled = kEndDay;

			// what the steps point at: the arriving animal's box with its clipboard, the shelf and its items, the
			// professor, the exit, the HUD's and the inventory's buttons, a visitor for the animal, the tutorial's deco
			AnimalFactory factory = _game.GetComponentInChildren<AnimalFactory>(true);
			AnimalType type = AnimalType.Dog;
			int lucky = TutorialAnimal(factory, type);
			AnimalBox box = factory.boxes.First(b => b.type == type);
			IClickable boxClick = ClickableOf(box);
			IClickable board = ClickableOf(box.GetComponentInChildren<InspectionBoard>(true));
			IClickable shelf = ClickableOf(Find<Shelf>());
			Item food = Find<Item>(i => i.template.targetType == AnimalTargetType.Food && i.IsForAnimalType(type));
			Item water = Find<Item>(i => i.template.targetType == AnimalTargetType.Drink && i.IsForAnimalType(type));
			// until quest kAllItemsEnabled the shelf holds only these two
			foreach (Item item in food.transform.parent.GetComponentsInChildren<Item>(true))
				item.template.activeInTutorial = item == food || item == water;
			IClickable prof = ClickableOf(_game.professor);
			IClickable exit = ClickableOf(_game.GetComponentInChildren<DayCycle>(true).endDayTrigger);
			IngameUI hud = Find<IngameUI>();
			Button btnDeco = hud.transform.Find("BtnDeco").GetComponent<Button>();
			Button btnClockout = hud.transform.Find("BtnClockout").GetComponent<Button>();
			global::Inventory inventory = Find<global::Inventory>();
			int npc = Find<NpcManager>().npcs.First(n => n.wantedAnimals.Contains(type)).id;
			// the hint label on the canvas, above the UI groups; the highlight ring (GameMenus.cs)
			GameObject ui = hud.transform.parent.gameObject;
			s_Hint = hud.txtTutorial = Off(Label(ui, "TutorialHint", ""));
			s_Highlight = ui.transform.Find("TutorialHighlight").GetComponent<Image>();

			SequencerWithStartIndex quests = Obj<SequencerWithStartIndex>(tut.gameObject, "Quests");
			Sequencer setup = Obj<Sequencer>(tut.gameObject, "Setup");
			Sequencer cleanup = Obj<Sequencer>(tut.gameObject, "Cleanup");
			Set(tut, "_sequencer", quests);
			Set(tut, "_setupSequencer", setup);
			Set(tut, "_cleanupSequencer", cleanup);
			Set(tut, "_buttonReferences", new[] { hud.btnStore, btnClockout });
			s_Quests = quests.gameObject;

			// setup: the store and the HUD's clockout stay shut until the end (the deco shop sells only the tutorial's deco meanwhile)
			Task<SetButtonInteractableTask>(setup.gameObject, "StoreOff", "_button", hud.btnStore, "_interactable", false);
			Task<SetButtonInteractableTask>(setup.gameObject, "ClockoutOff", "_button", btnClockout, "_interactable", false);

			// 0: the professor welcomes the player
			GameObject q = Quest(0);
			Allow(q, null);
			HintOff(q);
			Popup(q, 0);

			// 1: an animal arrives
			q = Quest(1);
			Allow(q, null);
			Task<SpawnAnimalTask>(q, "Spawn", "prefabId", lucky);
			Task<WaitForTimeTask>(q, "Wait", "_duration", 0.5f);
			ShowTutorialPopupTask arrived = Task<ShowTutorialPopupTask>(q, "Popup", "_popupType", PopupType.iconText, "LocaID", "TUT_START_01", "IconProfessor", s_Icon);
			Task<WaitForAwaitableTaskTask>(q, "WaitPopup", "_task", arrived);

			// 2: tap its box
			q = Quest(2);
			Allow(q, box);
			Arrow(q, box.gameObject);
			Hint(q, 2);
			Task<WaitForTapOnObject>(q, "WaitTap", "_clickable", boxClick.gameObject);

			// 3: it is hungry: to the shelf
			q = Quest(3);
			Allow(q, null);
			HintOff(q);
			Popup(q, 3);
			Allow(q, shelf.target);
			HighlightButtonTask leave = Highlight(q, inventory.btnLeave);
			Arrow(q, shelf.gameObject);
			Hint(q, 3);
			WaitState(q, UIStateID.shelf);
			Unhighlight(q, leave);

			// 4: take food and water
			q = Quest(4);
			Allow(q, shelf.target);
			Hint(q, 4);
			GameObject both = Obj<ParallelTask>(q, "WaitItems").gameObject;
			Task<WaitForItemInInventoryTask>(both, "Food", "_item", food);
			Task<WaitForItemInInventoryTask>(both, "Water", "_item", water);

			// 5: back to the box
			q = Quest(5);
			Allow(q, box);
			leave = Highlight(q, inventory.btnLeave);
			Arrow(q, box.gameObject);
			Hint(q, 5);
			WaitState(q, UIStateID.inBox);
			Unhighlight(q, leave);

			// 6: feed it, and the professor praises
			q = Quest(6);
			InBox(q, box, boxClick);
			Task<SetTutorialAllowedItemTask>(q, "AllowFood", "_itemType", AnimalTargetType.Food, "_tutorial", s_Tutorial);
			Hint(q, 6);
			Task<WaitForItemDropTask>(q, "WaitFeed", "_item", food);
			HintOff(q);
			GameObject praise = Obj<RandomTask>(q, "Praise").gameObject;
			for (int i = 0; i < 2; i++)
				Popup(Obj<SequenceTask>(praise, "Praise" + i).gameObject, "TUT_PRAISE_" + i);

			// 7: give it water
			q = Quest(7);
			InBox(q, box, boxClick);
			Task<SetTutorialAllowedItemTask>(q, "AllowWater", "_itemType", AnimalTargetType.Drink, "_tutorial", s_Tutorial);
			Hint(q, 7);
			Task<WaitForItemDropTask>(q, "WaitWater", "_item", water);

			// 8: look at its clipboard
			q = Quest(8);
			InBox(q, box, boxClick);
			Allow(q, board.target);
			Hint(q, 8);
			WaitState(q, UIStateID.clipboard);

			// 9: it is ill: the check-up heals it
			q = Quest(9);
			InBox(q, box, boxClick);
			Allow(q, board.target);
			Task<UseClickableTask>(q, "OpenBoard", "_target", board);
			Hint(q, 9);
			Task<WaitForAnimalHealedTask>(q, "WaitHealed", "box", box);

			// 10: stroke it
			q = Quest(10);
			InBox(q, box, boxClick);
			Task<SetTutorialAllowedItemTask>(q, "AllowStroke", "_itemType", AnimalTargetType.Stroke, "_tutorial", s_Tutorial);
			HighlightButtonTask stroke = Highlight(q, inventory.btnStroke);
			Hint(q, 10);
			Task<WaitForAnimalBrushedTask>(q, "WaitStroked", "_box", box, "strokeWithItem", false);
			Unhighlight(q, stroke);

			// 11: the professor gives tips
			q = Quest(11);
			Allow(q, prof.target);
			leave = Highlight(q, inventory.btnLeave);
			Arrow(q, prof.gameObject);
			Hint(q, 11);
			Task<WaitForTapOnObject>(q, "WaitTap", "_clickable", prof.gameObject);
			Arrow(q, null);
			Unhighlight(q, leave);

			// 12: a visitor comes for the animal
			q = Quest(12);
			Allow(q, null);
			HintOff(q);
			Task<SpawnNPCTask>(q, "Visitor", "_npcId", npc);
			Popup(q, 12);

			// 13: the visitor adopts it
			q = Quest(13);
			Allow(q, box);
			HighlightButtonTask visitors = Highlight(q, hud.VisitorLogButton);
			Hint(q, 13);
			Task<WaitForButtonClick>(q, "WaitVisitors", "_clickable", hud.VisitorLogButton);
			Unhighlight(q, visitors);
			Task<WaitForAdoptionTask>(q, "WaitAdoption");

			// 14: the coins buy decorations: open the deco shop
			q = Quest(14);
			Allow(q, null);
			HintOff(q);
			Popup(q, 14);
			leave = Highlight(q, inventory.btnLeave);
			Hint(q, 14);
			WaitState(q, UIStateID.ingame);
			HighlightButtonTask deco = Highlight(q, btnDeco);
			WaitState(q, UIStateID.decoShop);
			Unhighlight(q, deco);

			// 15: buy the tutorial's deco
			q = Quest(15);
			Hint(q, 15);
			Task<WaitForDecoPosessionTask>(q, "WaitDeco", "_id", tut.BuyableDecoID);

			// 16: every item is on the shelf from now on: put the food back
			q = Quest(16);
			Allow(q, null);
			HintOff(q);
			Popup(q, 16);
			Allow(q, shelf.target);
			Task<AllowTutorialShelfDrop>(q, "AllowShelfDrop", "_tutorial", s_Tutorial);
			Arrow(q, shelf.gameObject);
			Hint(q, 16);
			Task<WaitForItemDropTask>(q, "WaitFoodBack", "_item", food);
			HintOff(q);
			Popup(q, "Q16_FINISHED");

			// 17: end the day; the tutorial ends and the store opens
			q = Quest(17);
			Allow(q, exit.target);
			Arrow(q, exit.gameObject);
			Hint(q, 17);
			Task<WaitForTapOnObject>(q, "WaitExit", "_clickable", exit.gameObject);
			Arrow(q, null);
			HintOff(q);
			Task<SetGameObjectActiveTask>(q, "StoreButton", "_target", hud.btnStore.gameObject, "_active", true);
			Task<SetTutorialIDTask>(q, "SetIdDone", "_newID", 999, "_tutorial", s_Tutorial);
			Task<SetTutorialInactiveTask>(q, "Finish", "_tutorial", s_Tutorial);

			// cleanup: the hint and the arrow off, each kind of resettable task the quests use undone (one of a kind undoes them all), and the setup's
			HintOff(cleanup.gameObject);
			Arrow(cleanup.gameObject, null);
			IEnumerable<ResettableTask> used = quests.GetComponentsInChildren<ResettableTask>(true).GroupBy(t => t.GetType()).Select(g => g.First());
			foreach (ResettableTask task in used.Concat(setup.GetComponentsInChildren<ResettableTask>(true)))
				Task<ResetResettableTask>(cleanup.gameObject, "Reset" + task.name, "_task", task);
		}

		// the animal that arrives, Lucky: a hungry dog with an allergy, a prefab after the factory's others (no random
		// arrival picks it) on their dog's model; fed, watered, healed and stroked it is fit for adoption. Its prefab id.
		static int TutorialAnimal(AnimalFactory _factory, AnimalType _type)
		{
			AnimalVariation lucky = PlayerLoop.CreatePrefab("Lucky").AddComponent<AnimalVariation>();
			lucky.basePrefab = _factory.GetPrefab(0).basePrefab;
			lucky.icon = Art("lucky");
			lucky.nameLocaId = "NAME_LUCKY";
			lucky.age = 1;
			lucky.illness = AnimalIllness.allergy;
			lucky.properties = new Properties { animalType = _type, weight = 2, furcare = 6, activity = 6, attitude = 6, health = 0 };
			FieldInfo field = typeof(AnimalFactory).GetField("animalPrefabs", BindingFlags.Instance | BindingFlags.NonPublic);
			AnimalVariation[] prefabs = (AnimalVariation[])field.GetValue(_factory);
			Set(_factory, "animalPrefabs", prefabs.Concat(new[] { lucky }).ToArray());
			return prefabs.Length;
		}

		// a quest: its id saved first (the id a later start resumes at), then its step tracked
		static GameObject Quest(int _id)
		{
			TutorialSequenceTask quest = Obj<TutorialSequenceTask>(s_Quests, "Quest" + _id);
			Set(quest, "_tutorial", s_Tutorial);
			Task<SetTutorialIDTask>(quest.gameObject, "SetId", "_newID", _id, "_tutorial", s_Tutorial);
			Task<TrackTutorialStepTask>(quest.gameObject, "Track", "_step", _id);
			return quest.gameObject;
		}

		// a task object with its serialized fields, given as name/value pairs
		static T Task<T>(GameObject _parent, string _name, params object[] _fields) where T : AbstractTask
		{
			T task = Obj<T>(_parent, _name);
			for (int i = 0; i + 1 < _fields.Length; i += 2)
				Set(task, (string)_fields[i], _fields[i + 1]);
			return task;
		}

		// only _target may be clicked; none when null
		static void Allow(GameObject _quest, IClickTarget _target)
		{
			Task<SetTutorialAllowedClickTargetTask>(_quest, "Allow" + (_target != null ? _target.name : "None"), "_target", _target, "_tutorial", s_Tutorial, "_disallowAll", _target == null);
		}

		// the camera goes into the box (a resumed quest starts there too)
		static void InBox(GameObject _quest, AnimalBox _box, IClickable _click)
		{
			Allow(_quest, _box);
			ZoomToClickTargetTask zoom = Task<ZoomToClickTargetTask>(_quest, "ZoomToBox", "_target", _click);
			Task<WaitForZoomToTargetTask>(_quest, "WaitZoom", "_task", zoom);
		}

		static void Popup(GameObject _quest, int _id)
		{
			Popup(_quest, string.Format("TUT_START_{0:00}", _id));
		}

		// the professor's popup, and waiting until it is closed
		static void Popup(GameObject _parent, string _locaId)
		{
			ShowTutorialPopupTask popup = Task<ShowTutorialPopupTask>(_parent, "Popup", "_popupType", PopupType.iconText, "LocaID", _locaId, "IconProfessor", s_Icon);
			Task<WaitForPopupCloseTask>(_parent, "WaitPopup", "_showTutorialPopupTask", popup);
		}

		static void Hint(GameObject _quest, int _id)
		{
			Task<SetTextTask>(_quest, "Hint", "Text", s_Hint, "LocaID", string.Format("TUT_HINT_{0:00}", _id));
		}

		static void HintOff(GameObject _quest)
		{
			Task<SetGameObjectActiveTask>(_quest, "HintOff", "_target", s_Hint.gameObject, "_active", false);
		}

		// the HUD's arrow points at _target (none when null)
		static void Arrow(GameObject _quest, GameObject _target)
		{
			Task<SetTutorialHighlightTarget>(_quest, "Arrow", "_target", _target);
		}

		static HighlightButtonTask Highlight(GameObject _quest, Button _button)
		{
			return Task<HighlightButtonTask>(_quest, "Highlight" + _button.name, "_button", _button, "_highlight", s_Highlight);
		}

		static void Unhighlight(GameObject _quest, HighlightButtonTask _task)
		{
			Task<ResetResettableTask>(_quest, "Unhighlight", "_task", _task);
		}

		static void WaitState(GameObject _quest, UIStateID _state)
		{
			WaitForUIState wait = Obj<WaitForUIState>(_quest, "Wait" + _state);
			Set(wait, "states", new List<UIStateID> { _state });
		}

		// the scene's clickable that selects _target
		static IClickable ClickableOf(IClickTarget _target)
		{
			return _target.GetComponentsInChildren<Clickable>(true).First(c => c.target == _target || (c.target == null && c.GetComponent<IClickTarget>() == _target));
		}

		static T Find<T>(Func<T, bool> _match = null) where T : Component
		{
			return PlayerLoop.GetRootObjects().SelectMany(r => r.GetComponentsInChildren<T>(true)).First(c => _match == null || _match(c));
		}
	}
}
