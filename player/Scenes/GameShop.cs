using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Player.Scenes.Build;

namespace Player.Scenes
{
	// The shop side of the game scene: the decos in the shelter (DecoContainer) with the deco shop's items and entry,
	// the achievements with their entry, and the ads and analytics services.
	public static partial class GameScene
	{
		// the deco the tutorial lets the player buy (NWOTutorial.BuyableDecoID)
		public const string kTutorialDeco = "plant";

		// the ads SDK wrapper and analytics, the decos in the shelter and the tutorial's deco
		static void Shop(Game _game)
		{
			Obj<IronSourceWrapper>(null, "IronSource").keyGoogle = "standin-ironsource-key";
			Obj(null, "Analytics", typeof(AnalyticsHelper));

			DecoContainer decos = _game.GetComponentInChildren<DecoContainer>(true);
			Deco(decos.gameObject, "Plant", kTutorialDeco, new Vector3(-2f, 0f, 7f));
			Deco(decos.gameObject, "Lamp", "lamp", new Vector3(2f, 0f, 7f));
			// the music decos (radio, gramophone: GameCare.cs)
			MusicDecos(decos);
			_game.GetComponentInChildren<NWOTutorial>(true).BuyableDecoID = kTutorialDeco;
		}

		// a deco in the shelter with its preview camera target and its particles
		static DecoObject Deco(GameObject _container, string _name, string _id, Vector3 _pos)
		{
			DecoObject deco = Obj<DecoObject>(_container, _name);
			deco.id = _id;
			deco.transform.position = _pos;
			Transform cam = Obj(deco.gameObject, "decoCam", typeof(Camera), typeof(CameraTarget)).transform;
			cam.position = _pos + new Vector3(0f, 2f, -4f);
			cam.rotation = Quaternion.Euler(20f, 0f, 0f);
			Obj(deco.gameObject, "decoParticles", typeof(ParticleSystem));
			return deco;
		}

		static DecoItemInfo[] DecoItems()
		{
			return new[]
			{
				new DecoItemInfo { id = kTutorialDeco, locaID = "PLANT", price = 5, icon = Art("deco_plant"), prio = 3 },
				new DecoItemInfo { id = "lamp", locaID = "LAMP", price = 8, icon = Art("deco_lamp"), prio = 2 },
				new DecoItemInfo { id = "radio", locaID = "RADIO", price = 20, icon = Art("deco_radio"), prio = 1 },
				new DecoItemInfo { id = "gramophone", locaID = "GRAMOPHONE", price = 30, icon = Art("deco_gramophone"), prio = 0 },
			};
		}

		// the deco shop's entry prefab: its buy button (shown while the deco can be bought) calls DecoShop.OnItem(entry)
		static GameObject DecoEntry(GameObject _parent)
		{
			DecoShopEntry entry = Obj(_parent, "Entry", typeof(Image), typeof(DecoShopEntry)).GetComponent<DecoShopEntry>();
			GameObject go = entry.gameObject;
			entry.icon = Obj<Image>(go, "Icon");
			entry.txtName = Label(go, "Name", "");
			Button buy = Btn(go, "Buy", Bound<DecoShopEntry>(OnDecoEntry, entry));
			entry.txtPriceOK = Label(buy.gameObject, "Price", "");
			GameObject low = Obj(go, "LowCoins", typeof(Image));
			entry.txtPriceLow = Label(low, "Price", "");
			GameObject bought = Loca(go, "Bought", "DECO_BOUGHT").gameObject;
			entry.conditionalElements = new[]
			{
				new ConditionalElement { obj = buy.gameObject, standard = true },
				new ConditionalElement { obj = low, lowCoins = true },
				new ConditionalElement { obj = bought, purchased = true },
			};
			entry.indicatorMusic = Obj(go, "Music", typeof(Image));
			entry.indicatorNew = Loca(go, "New", "DECO_NEW").gameObject;
			return go;
		}

		static void OnDecoEntry(DecoShopEntry _entry)
		{
			global::DecoShop.instance.OnItem(_entry);
		}

		// an entry for each type the game counts, and a hidden one
		static AchievementInfo[] AchievementInfos()
		{
			return new[]
			{
				Achievement("PROF", AchievementType.clickedProf, 1, 10),
				Achievement("DECO", AchievementType.decoBought, 1, 5),
				Achievement("DAYS", AchievementType.playedDays, 3, 10, 7, 20),
				Achievement("TREATS", AchievementType.treatsGiven, 3, 10),
				Achievement("WATER", AchievementType.fetchedWater, 3, 10),
				Achievement("WASTE", AchievementType.wasteToBin, 3, 10),
				Achievement("HEALED", AchievementType.healedAnimals, 1, 10),
				Achievement("STROKE", AchievementType.StrokeMeter, 10, 10),
				Achievement("OUTSIDE", AchievementType.playedOutside, 1, 10),
				Achievement("MATCH", AchievementType.npcMatch, 1, 10, 5, 20),
				Achievement("STREAK", AchievementType.npcMatchingStreak, 3, 15),
				Achievement("CLEANUP", AchievementType.perfectCleanupDays, 1, 10),
				Achievement("CARED", AchievementType.perfectCaredDays, 1, 10),
				Achievement("TUTORIAL", AchievementType.tutorialFinish, 1, 10),
				Achievement("CHILD", AchievementType.childNpcMatching, 1, 20, true),
			};
		}

		// steps as target, reward pairs
		static AchievementInfo Achievement(string _locaID, AchievementType _type, params int[] _steps)
		{
			AchievementStep[] steps = new AchievementStep[_steps.Length / 2];
			for (int i = 0; i < steps.Length; i++)
				steps[i] = new AchievementStep { target = _steps[i * 2], rewards = _steps[i * 2 + 1] };
			return new AchievementInfo { locaID = _locaID, type = _type, animal = AnimalType.None, steps = steps };
		}

		static AchievementInfo Achievement(string _locaID, AchievementType _type, int _target, int _reward, bool _hidden)
		{
			AchievementInfo info = Achievement(_locaID, _type, _target, _reward);
			info.hidden = _hidden;
			return info;
		}

		// the achievements' entry prefab: progress, the reward to collect (its button calls Achievements.OnAchievement(entry)), done
		static GameObject AchievementEntryPrefab(GameObject _parent)
		{
			AchievementEntry entry = Obj(_parent, "Entry", typeof(Image), typeof(AchievementEntry)).GetComponent<AchievementEntry>();
			GameObject go = entry.gameObject;
			entry.cupSprites = new[] { Art("cup_bronze"), Art("cup_silver"), Art("cup_gold") };
			entry.imgCup = Obj<Image>(go, "Cup");
			entry.txtTitle = Label(go, "Title", "");
			entry.txtDescription = Label(go, "Description", "");
			GameObject progress = Obj(go, "Progress");
			entry.progressBar = Obj<Slider>(progress, "Bar");
			entry.txtProgress = Label(progress, "Count", "");
			GameObject reward = Obj(go, "Reward");
			entry.imgCoin = Obj<Image>(reward, "Coin");
			entry.txtReward = Label(reward, "Coins", "");
			GameObject redeem = Btn(go, "BtnRedeem", Bound<AchievementEntry>(OnAchievementEntry, entry)).gameObject;
			Loca(redeem, "Label", "AC_REDEEM");
			GameObject done = Loca(go, "Redeemed", "AC_REDEEMED").gameObject;
			entry.conditionalObjects = new[] { progress, reward, redeem, done };
			entry.progressObjects = new[] { progress, reward };
			entry.completeObjects = new[] { reward, redeem };
			entry.redeemedObjects = new[] { done };
			return go;
		}

		static void OnAchievementEntry(AchievementEntry _entry)
		{
			global::Achievements.instance.OnAchievement(_entry);
		}

		// a Unity persistent call with an object argument from inside a prefab (OnItem(entry)): the listener is bound to
		// the argument, so that a clone of the prefab passes its own (Instantiate points such listeners at the clone)
		static UnityAction Bound<T>(Action<T> _static, T _argument) where T : UnityEngine.Object
		{
			return (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), _argument, _static.Method);
		}
	}
}
