using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.Analytics;

public class AnalyticsHelper : MonoBehaviour
{
	public enum PetCareTimes
	{
		NPCsCompleted,
		DayEnd
	}

	private static int _daysThisSession = 0;

	private static int _rewardedVideosShown = 0;

	private static bool _sentNPCsCompleted = false;

	private static DateTime _pauseTime = default(DateTime);

	private static List<AnimalType> _playedToday = null;

	private static Dictionary<string, object> _saveGameData = null;

	private void Awake()
	{
		AnalyticsHelper._playedToday = new List<AnimalType>();
	}

	private void Start()
	{
		Store.IngameStore.OnPurchaseTracking += new Action<string, bool>(AnalyticsHelper.OnPurchaseHandler);
		IronSourceEvents.onRewardedVideoAdRewardedEvent += new Action<IronSourcePlacement>(AnalyticsHelper.OnRewardedVideoHandler);
		IronSourceEvents.onInterstitialAdOpenedEvent += new Action(AnalyticsHelper.OnInterstitialHandler);
	}

	private void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			AnalyticsHelper._pauseTime = DateTime.UtcNow;
		}
		else if (DateTime.UtcNow.Ticks - AnalyticsHelper._pauseTime.Ticks > 18000000000L)
		{
			AnalyticsHelper.TrackSessionEnd();
			PlayerPrefs.SetInt("session", PlayerPrefs.GetInt("session", 1) + 1);
			AnalyticsHelper._rewardedVideosShown = 0;
			AnalyticsHelper._daysThisSession = 0;
		}
	}

	private void OnApplicationQuit()
	{
		AnalyticsHelper.TrackSessionEnd();
		PlayerPrefs.SetInt("session", PlayerPrefs.GetInt("session", 1) + 1);
	}

	[Conditional("DEBUG_ANALYTICS")]
	private static void CustomLog(string message)
	{
		UnityEngine.Debug.Log(message);
	}

	[Conditional("DEBUG_ANALYTICS")]
	private static void CustomLog(AnalyticsResult result)
	{
	}

	private static void SendTrackingEvent(string name, Dictionary<string, object> data = null)
	{
		if (data == null)
		{
			AnalyticsHelper.CustomLog("Analytics>: " + name);
		}
		else
		{
			AnalyticsHelper.CustomLog(string.Concat(new object[]
			{
				"Analytics>: ",
				name,
				" -> ",
				data
			}));
		}
	}

	public static void OnPurchaseHandler(string name, bool bougtWithCoins)
	{
		int @int = PlayerPrefs.GetInt("session", 1);
		Dictionary<string, object> dictionary = new Dictionary<string, object>
		{
			{
				"name",
				name
			},
			{
				"session",
				@int
			}
		};
		AnalyticsHelper.AddDayToTrackingData(ref dictionary);
		AnalyticsHelper.AddSessionTimeToTrackingData(ref dictionary);
		if (!bougtWithCoins)
		{
			AnalyticsHelper.SendTrackingEvent("shop_bundle_timing", dictionary);
		}
		else
		{
			AnalyticsHelper.SendTrackingEvent("shop_deco_timing", dictionary);
		}
	}

	private static void OnRewardedVideoHandler(IronSourcePlacement placement)
	{
		AnalyticsHelper._rewardedVideosShown++;
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		AnalyticsHelper.AddDayToTrackingData(ref dictionary);
		AnalyticsHelper.SendTrackingEvent("video_reward_usage", dictionary);
	}

	private static void OnInterstitialHandler()
	{
	}

	private static void AddUserTypeToTrackingData(ref Dictionary<string, object> data)
	{
		string value = "free";
		if (Store.IngameStore.AnyIAPBought)
		{
			value = "paying";
		}
		if (data == null)
		{
			data = new Dictionary<string, object>();
		}
		data.Add("User", value);
	}

	private static void AddSessionTimeToTrackingData(ref Dictionary<string, object> data)
	{
		data.Add("session_length", Time.time);
	}

	private static void AddDayToTrackingData(ref Dictionary<string, object> data)
	{
		data.Add("level", Game.dayCycle.day);
	}

	private static void TrackAnimalPlayedWith()
	{
		List<AnimalType> allowedAnimalTypes = Game.animalFactory.GetAllowedAnimalTypes();
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		bool flag = false;
		foreach (AnimalType animalType in allowedAnimalTypes)
		{
			if (animalType == AnimalType.Cat || animalType == AnimalType.Dog || animalType == AnimalType.Foal)
			{
				bool flag2 = AnalyticsHelper._playedToday.Contains(animalType);
				dictionary.Add(animalType.ToString(), flag2);
				flag = (flag || flag2);
			}
		}
		if (dictionary.Count == 0)
		{
			return;
		}
		dictionary.Add("Any", flag);
		AnalyticsHelper.SendTrackingEvent("pet_play_data", dictionary);
		AnalyticsHelper._playedToday = new List<AnimalType>();
	}

	public static void TrackSessionEnd()
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>
		{
			{
				"level_progress",
				AnalyticsHelper._daysThisSession
			},
			{
				"shop_coins",
				Store.IngameStore.coins
			}
		};
		AnalyticsHelper.AddSessionTimeToTrackingData(ref dictionary);
		if (PlayerPrefs.GetInt("session", 1) == 1)
		{
			AnalyticsHelper.SendTrackingEvent("session_1_end", dictionary);
		}
		else
		{
			AnalyticsHelper.SendTrackingEvent("session_end", dictionary);
		}
		AnalyticsHelper.TrackAnimalPlayedWith();
	}

	public static void TrackDayCompleted(int day)
	{
		AnalyticsHelper._daysThisSession++;
		AnalyticsHelper._sentNPCsCompleted = false;
		AnalyticsHelper.TrackAnimalsCaredStatus(AnalyticsHelper.PetCareTimes.DayEnd);
	}

	public static void TrackTutorialStep(int step)
	{
		Dictionary<string, object> eventData = new Dictionary<string, object>
		{
			{
				"Step",
				"Step_" + step
			}
		};
		AnalyticsHelper.SendTrackingEvent("gameplay_tut_step_", eventData);
	}

	public static void TrackPetToys(Animal animal, string item, string interactionType)
	{
		Dictionary<string, object> eventData = new Dictionary<string, object>
		{
			{
				"Pet",
				animal.props.properties.animalType.ToString()
			},
			{
				"Item",
				item
			}
		};
		if (!AnalyticsHelper._playedToday.Contains(animal.props.properties.animalType))
		{
			AnalyticsHelper._playedToday.Add(animal.props.properties.animalType);
		}
		AnalyticsHelper.SendTrackingEvent("gameplay_toy_usage", eventData);
	}

	public static void TrackPetAdoption(object petType, bool succeeded)
	{
	}

	public static void TrackShopButtonPress(string button)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>
		{
			{
				"location",
				button
			}
		};
		AnalyticsHelper.AddSessionTimeToTrackingData(ref dictionary);
		AnalyticsHelper.SendTrackingEvent("shop_button", dictionary);
	}

	public static void TrackCrosspromoButtonPress()
	{
		AnalyticsHelper.SendTrackingEvent("xPromo_overview", null);
	}

	public static void TrackAdoptionDeny(Npc npc)
	{
		Dictionary<string, object> eventData = new Dictionary<string, object>
		{
			{
				"NPC",
				npc.ToString()
			}
		};
		AnalyticsHelper.SendTrackingEvent("gameplay_request_denied", eventData);
	}

	public static void TrackAnimalsCaredStatus(AnalyticsHelper.PetCareTimes time)
	{
		if (time == AnalyticsHelper.PetCareTimes.NPCsCompleted && AnalyticsHelper._sentNPCsCompleted)
		{
			return;
		}
		if (time == AnalyticsHelper.PetCareTimes.NPCsCompleted)
		{
			AnalyticsHelper._sentNPCsCompleted = true;
		}
		int num;
		Game.animalFactory.animalsNotCaredFor.TryGetValue(AnimalType.Bunny, out num);
		int value;
		Game.animalFactory.animalsNotCaredFor.TryGetValue(AnimalType.Hamster, out value);
		int num2;
		Game.animalFactory.animalsNotCaredFor.TryGetValue(AnimalType.GuineaPig, out num2);
		int num3;
		Game.animalFactory.animalsNotCaredFor.TryGetValue(AnimalType.Cat, out num3);
		int num4;
		Game.animalFactory.animalsNotCaredFor.TryGetValue(AnimalType.Dog, out num4);
		int num5;
		Game.animalFactory.animalsNotCaredFor.TryGetValue(AnimalType.Foal, out num5);
		int num6;
		Game.animalFactory.animalsNotCaredFor.TryGetValue(AnimalType.Bird, out num6);
		int num7;
		Game.animalFactory.animalsNotCaredFor.TryGetValue(AnimalType.Reptile, out num7);
		int num8;
		Game.animalFactory.animalsNotCaredFor.TryGetValue(AnimalType.Turtle, out num8);
		int num9;
		Game.animalFactory.animalsNotCaredFor.TryGetValue(AnimalType.Pig, out num9);
		int num10;
		Game.animalFactory.animalsNotCaredFor.TryGetValue(AnimalType.Squirrel, out num10);
		int num11;
		Game.animalFactory.animalsNotCaredFor.TryGetValue(AnimalType.Sheep, out num11);
		int num12;
		Game.animalFactory.animalsNotCaredFor.TryGetValue(AnimalType.Goat, out num12);
		int num13;
		Game.animalFactory.animalsNotCaredFor.TryGetValue(AnimalType.Reindeer, out num13);
		Dictionary<string, object> dictionary = new Dictionary<string, object>
		{
			{
				"bunny",
				num
			},
			{
				"guineapig",
				num2
			},
			{
				"hamster",
				value
			}
		};
		if (Game.animalFactory.IsTypeAllowed(AnimalType.Dog))
		{
			dictionary.Add("dog", num4);
		}
		if (Game.animalFactory.IsTypeAllowed(AnimalType.Cat))
		{
			dictionary.Add("cat", num3);
		}
		if (Game.animalFactory.IsTypeAllowed(AnimalType.Bird))
		{
			dictionary.Add("bird", num6);
		}
		if (Game.animalFactory.IsTypeAllowed(AnimalType.Reptile))
		{
			dictionary.Add("reptile", num7);
		}
		if (Game.animalFactory.IsTypeAllowed(AnimalType.Squirrel))
		{
			dictionary.Add("squirrel", num10);
		}
		if (Game.animalFactory.IsTypeAllowed(AnimalType.Foal))
		{
			dictionary.Add("foal", num5);
		}
		Dictionary<string, object> dictionary2 = new Dictionary<string, object>();
		if (Game.animalFactory.IsTypeAllowed(AnimalType.Goat))
		{
			dictionary2.Add("goat", num12);
		}
		if (Game.animalFactory.IsTypeAllowed(AnimalType.Sheep))
		{
			dictionary2.Add("sheep", num11);
		}
		if (Game.animalFactory.IsTypeAllowed(AnimalType.Pig))
		{
			dictionary2.Add("pig", num9);
		}
		if (Game.animalFactory.IsTypeAllowed(AnimalType.Reindeer))
		{
			dictionary2.Add("reindeer", num13);
		}
		AnalyticsHelper.SendTrackingEvent("pets_no_care_" + time, dictionary);
		if (dictionary2.Count > 0)
		{
			AnalyticsHelper.SendTrackingEvent("pets_no_care_" + time, dictionary2);
		}
		Game.animalFactory.animalsCaredFor.TryGetValue(AnimalType.Bunny, out num);
		Game.animalFactory.animalsCaredFor.TryGetValue(AnimalType.Hamster, out value);
		Game.animalFactory.animalsCaredFor.TryGetValue(AnimalType.GuineaPig, out num2);
		Game.animalFactory.animalsCaredFor.TryGetValue(AnimalType.Cat, out num3);
		Game.animalFactory.animalsCaredFor.TryGetValue(AnimalType.Dog, out num4);
		Game.animalFactory.animalsCaredFor.TryGetValue(AnimalType.Foal, out num5);
		Game.animalFactory.animalsCaredFor.TryGetValue(AnimalType.Bird, out num6);
		Game.animalFactory.animalsCaredFor.TryGetValue(AnimalType.Reptile, out num7);
		Game.animalFactory.animalsCaredFor.TryGetValue(AnimalType.Turtle, out num8);
		Game.animalFactory.animalsCaredFor.TryGetValue(AnimalType.Pig, out num9);
		Game.animalFactory.animalsCaredFor.TryGetValue(AnimalType.Squirrel, out num10);
		Game.animalFactory.animalsCaredFor.TryGetValue(AnimalType.Sheep, out num11);
		Game.animalFactory.animalsCaredFor.TryGetValue(AnimalType.Goat, out num12);
		Game.animalFactory.animalsCaredFor.TryGetValue(AnimalType.Reindeer, out num13);
		dictionary = new Dictionary<string, object>
		{
			{
				"bunny",
				num
			},
			{
				"guineapig",
				num2
			},
			{
				"hamster",
				value
			}
		};
		if (Game.animalFactory.IsTypeAllowed(AnimalType.Dog))
		{
			dictionary.Add("dog", num4);
		}
		if (Game.animalFactory.IsTypeAllowed(AnimalType.Cat))
		{
			dictionary.Add("cat", num3);
		}
		if (Game.animalFactory.IsTypeAllowed(AnimalType.Bird))
		{
			dictionary.Add("bird", num6);
		}
		if (Game.animalFactory.IsTypeAllowed(AnimalType.Reptile))
		{
			dictionary.Add("reptile", num7);
		}
		if (Game.animalFactory.IsTypeAllowed(AnimalType.Squirrel))
		{
			dictionary.Add("squirrel", num10);
		}
		if (Game.animalFactory.IsTypeAllowed(AnimalType.Foal))
		{
			dictionary.Add("foal", num5);
		}
		dictionary2 = new Dictionary<string, object>();
		if (Game.animalFactory.IsTypeAllowed(AnimalType.Goat))
		{
			dictionary2.Add("goat", num12);
		}
		if (Game.animalFactory.IsTypeAllowed(AnimalType.Sheep))
		{
			dictionary2.Add("sheep", num11);
		}
		if (Game.animalFactory.IsTypeAllowed(AnimalType.Pig))
		{
			dictionary2.Add("pig", num9);
		}
		if (Game.animalFactory.IsTypeAllowed(AnimalType.Reindeer))
		{
			dictionary2.Add("reindeer", num13);
		}
		AnalyticsHelper.SendTrackingEvent("pets_care_" + time, dictionary);
		if (dictionary2.Count > 0)
		{
			AnalyticsHelper.SendTrackingEvent("pets_care_" + time, dictionary2);
		}
		Game.animalFactory.animalsCaredFor.Clear();
	}

	public static void AddSaveGameData(int index, SaveData data)
	{
		if (AnalyticsHelper._saveGameData == null)
		{
			AnalyticsHelper._saveGameData = new Dictionary<string, object>
			{
				{
					"count",
					0
				}
			};
		}
		string text = "save_" + index;
		if (AnalyticsHelper._saveGameData.ContainsKey(text))
		{
			AnalyticsHelper._saveGameData[text] = data.day;
		}
		else
		{
			AnalyticsHelper._saveGameData.Add(text, data.day);
			AnalyticsHelper._saveGameData["count"] = (int)AnalyticsHelper._saveGameData["count"] + 1;
		}
	}

	public static void TrackSaveGameExistance()
	{
		if (AnalyticsHelper._saveGameData == null)
		{
			return;
		}
		AnalyticsHelper.SendTrackingEvent("save_game_data", AnalyticsHelper._saveGameData);
	}
}
