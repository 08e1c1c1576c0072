using Stomt;
using UnityEngine;
using UnityEngine.UI;
using static Player.Scenes.Build;

namespace Player.Scenes
{
	// Visitors and the end of the day: the NpcManager's visitors, the day's end values, the daily present, the seasonal
	// gifts, the rate-app and Stomt feedback objects; on the canvas the adoption screen and the popups of these jobs.
	public static partial class GameScene
	{
		static void Visitors(Game _game, GameObject _shelter)
		{
			// visitors wanting the free dog, the premium goat, either, and a second dog
			_game.GetComponentInChildren<NpcManager>(true).npcs = new[]
			{
				Visitor(0, "Anna", AnimalType.Dog),
				Visitor(1, "Ben", AnimalType.Goat),
				Visitor(2, "Clara", AnimalType.Dog, AnimalType.Goat),
				Visitor(3, "David", AnimalType.Dog),
			};

			// what a night does to every animal
			_game.GetComponentInChildren<DayCycle>(true).dayEndProperties = new Properties { weight = -2, furcare = -2, activity = -2, attitude = -1 };

			PresentManager present = Obj(_shelter, "Present", typeof(PresentManager)).GetComponent<PresentManager>();
			present.transform.position = new Vector3(-2f, 0f, -2f);
			present.clickTargetType = ClickTargetType.gift;
			present.present = Tappable(present.gameObject, "Box", present);

			GameObject gifts = Obj(_shelter, "Gifts");
			Gift(gifts, 0, GiftTime.xmas, new Vector3(-4f, 0f, 0f));
			Gift(gifts, 1, GiftTime.xmas, new Vector3(4f, 0f, 0f));
			Gift(gifts, 2, GiftTime.easter, new Vector3(0f, 0f, -4f));

			Obj(null, "RateMyApp", typeof(RateMyApp), typeof(RateWrapper)).GetComponent<RateMyApp>().appIdFreeGoogle = "com.standin.meowcare";
			GameObject stomt = Obj(null, "Stomt", typeof(StomtPopup), typeof(StomtAPI), typeof(StomtShowAfterAdoptions));
			Set(stomt.GetComponent<StomtShowAfterAdoptions>(), "_stomtPopup", stomt.GetComponent<StomtPopup>());
			Set(stomt.GetComponent<StomtShowAfterAdoptions>(), "_day", 2);
		}

		// a visitor: its story is NPC_STORY<id>
		static Npc Visitor(int _id, string _name, params AnimalType[] _wanted)
		{
			return new Npc { id = _id, name = _name, age = 30 + _id, image = Art("npc" + _id), wantedAnimals = _wanted };
		}

		// a seasonal gift: its normal model takes the taps, the collected one shows once it is taken
		static void Gift(GameObject _parent, int _id, GiftTime _time, Vector3 _pos)
		{
			Gift gift = Obj<Gift>(_parent, "Gift" + _id);
			gift.transform.position = _pos;
			gift.id = _id;
			gift.giftTime = _time;
			gift.stars = 3;
			gift.clickTargetType = ClickTargetType.gift;
			gift.modelNormal = Tappable(gift.gameObject, "Normal", gift).transform;
			gift.modelCollected = Obj(gift.gameObject, "Collected").transform;
		}

		// a child with a clickable collider on layer 8 whose taps go to _target
		static GameObject Tappable(GameObject _parent, string _name, ClickTarget _target)
		{
			GameObject go = Obj(_parent, _name, typeof(BoxCollider), typeof(Clickable));
			go.layer = SceneInput.layerClickable;
			go.GetComponent<Clickable>().target = _target;
			return go;
		}

		// the adoption screen: the visitor (browse, deny) and the animal picked by tapping a box (accept)
		static AnimalAdoption Adoption(GameObject _ui)
		{
			AnimalAdoption adoption = Group<AnimalAdoption>(_ui, "Adoption");
			GameObject go = adoption.gameObject;
			adoption.objNpc = Obj(go, "Visitor");
			adoption.imgNpc = Obj<Image>(adoption.objNpc, "Image");
			adoption.txtNpcInfo = Loca(adoption.objNpc, "Info", "ADOPTION_VISITOR");
			adoption.txtNpcDescription = Label(adoption.objNpc, "Story", "");
			adoption.Previous = Btn(adoption.objNpc, "BtnPrevious", adoption.PreviousNPC);
			adoption.Next = Btn(adoption.objNpc, "BtnNext", adoption.NextNPC);
			Btn(adoption.objNpc, "BtnDeny", () => adoption.OnButton("deny"));
			adoption.objAnimal = Obj(go, "Animal");
			adoption.imgAnimal = Obj<Image>(adoption.objAnimal, "Image");
			adoption.txtAnimalInfo = Label(adoption.objAnimal, "Info", "");
			adoption.sliderAnimal = Obj<Slider>(adoption.objAnimal, "Condition");
			Btn(adoption.objAnimal, "BtnAccept", () => adoption.OnButton("accept"));
			Btn(go, "BtnClose", () => adoption.OnButton("close"));
			return adoption;
		}

		static Popup MatchSuccess(PopupManager _manager)
		{
			Popup popup = Window<Popup>(_manager, "MatchSuccess", PopupType.matchSuccess, 1, 2, false);
			popup.texts[0].gameObject.AddComponent<LocaText>().id = "ADOPTION_SUCCESS";
			return popup;
		}

		static Popup Clockout(PopupManager _manager)
		{
			Popup popup = Window<Popup>(_manager, "Clockout", PopupType.clockout, 1, 0, false);
			popup.texts[0].gameObject.AddComponent<LocaText>().id = "CLOCKOUT";
			return popup;
		}

		static Popup DayReport(PopupManager _manager)
		{
			PopupDayReport report = Window<PopupDayReport>(_manager, "DayReport", PopupType.dayReport, 0, 0, false);
			GameObject go = report.gameObject;
			Loca(go, "Title", "DAYREPORT_TITLE");
			report.txtAnimals = Label(go, "Animals", "");
			report.txtInventory = Label(go, "Inventory", "");
			report.txtDirt = Label(go, "Dirt", "");
			report.txtBoxes = Label(go, "Boxes", "");
			report.txtMatches = Label(go, "Matches", "");
			report.txtFailures = Label(go, "Failures", "");
			return report;
		}

		// the rating question: its text, then the labels of its no and yes buttons (RateWrapper's order)
		static Popup Rating(PopupManager _manager)
		{
			Popup popup = Window<Popup>(_manager, "Rating", PopupType.rating, 1, 0, true);
			popup.texts = new[] { popup.texts[0], popup.btnNo.GetComponentInChildren<Text>(), popup.btnYes.GetComponentInChildren<Text>() };
			return popup;
		}
	}
}
