/*
 * Collects gameplay, shop, ad and session figures into string-keyed dictionaries and passes them
 * to SendTrackingEvent, which only writes them to the Unity log through CustomLog when the
 * DEBUG_ANALYTICS symbol is defined. All state is static, so every instance and every static
 * caller share the day counter, the played-today list and the save summary. Session boundaries
 * come from Unity's pause and quit callbacks plus a PlayerPrefs "session" counter. Game code calls
 * the public Track methods, while Start wires purchase and ad callbacks to the private handlers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.Analytics;

public class AnalyticsHelper : MonoBehaviour
{
	/// <summary>
	/// Moment a care report is taken; its name becomes the suffix of the pets_no_care_ and
	/// pets_care_ event names, e.g. pets_care_DayEnd.
	/// </summary>
	public enum PetCareTimes
	{
		NPCsCompleted,
		DayEnd
	}

	/// <summary>
	/// Days finished since the current session began; TrackDayCompleted raises it, it is reported
	/// as level_progress, and it is reset when a long pause starts a new session.
	/// </summary>
	private static int _daysThisSession = 0;

	/// <summary>
	/// Rewarded videos granted in this session; reset together with the day counter after a long
	/// pause.
	/// </summary>
	private static int _rewardedVideosShown = 0;

	/// <summary>
	/// Limits the NPCsCompleted care report to one per day; TrackDayCompleted clears it.
	/// </summary>
	private static bool _sentNPCsCompleted = false;

	/// <summary>
	/// UTC time of the last pause; until a pause happens it holds the default value with zero
	/// ticks.
	/// </summary>
	private static DateTime _pauseTime = default(DateTime);

	/// <summary>
	/// Animal types the player used a toy with since the last pet_play_data report; it is null
	/// until Awake runs, so TrackPetToys and TrackSessionEnd need an awakened instance first.
	/// </summary>
	private static List<AnimalType> _playedToday = null;

	/// <summary>
	/// Summary of reported save slots, created on the first AddSaveGameData call; null means no
	/// slot has been reported yet.
	/// </summary>
	private static Dictionary<string, object> _saveGameData = null;

	private void Awake()
	{
		AnalyticsHelper._playedToday = new List<AnimalType>();
	}

	private void Start()
	{
		// The handlers are static, so events raised by the store and IronSource feed the shared
		// counters whichever instance subscribed.
		Store.IngameStore.OnPurchaseTracking += new Action<string, bool>(AnalyticsHelper.OnPurchaseHandler);
		IronSourceEvents.onRewardedVideoAdRewardedEvent += new Action<IronSourcePlacement>(AnalyticsHelper.OnRewardedVideoHandler);
		IronSourceEvents.onInterstitialAdOpenedEvent += new Action(AnalyticsHelper.OnInterstitialHandler);
	}

	/// <summary>
	/// A resume after a pause longer than 18,000,000,000 ticks (1,800 seconds, i.e. 30 minutes at
	/// 100 ns per tick) ends the old session and starts a new one; shorter pauses continue the same
	/// session. With no recorded pause the stored ticks are zero, so a resume takes the new-session
	/// branch.
	/// </summary>
	private void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			AnalyticsHelper._pauseTime = DateTime.UtcNow;
		}
		else if (DateTime.UtcNow.Ticks - AnalyticsHelper._pauseTime.Ticks > 18000000000L)
		{
			// The end is reported before the counter moves, so session_1_end still fires for the
			// first session.
			AnalyticsHelper.TrackSessionEnd();
			// The counter defaults to 1 when absent, so the first rollover stores 2.
			PlayerPrefs.SetInt("session", PlayerPrefs.GetInt("session", 1) + 1);
			AnalyticsHelper._rewardedVideosShown = 0;
			AnalyticsHelper._daysThisSession = 0;
		}
	}

	/// <summary>
	/// Same end-of-session report and counter bump as a long pause; the per-session counters are
	/// not reset because the process is ending.
	/// </summary>
	private void OnApplicationQuit()
	{
		AnalyticsHelper.TrackSessionEnd();
		PlayerPrefs.SetInt("session", PlayerPrefs.GetInt("session", 1) + 1);
	}

	/// <summary>
	/// Calls to a method marked Conditional are removed at compile time unless DEBUG_ANALYTICS is
	/// defined, and their argument expressions go with them.
	/// </summary>
	[Conditional("DEBUG_ANALYTICS")]
	private static void CustomLog(string message)
	{
		UnityEngine.Debug.Log(message);
	}

	[Conditional("DEBUG_ANALYTICS")]
	private static void CustomLog(AnalyticsResult result)
	{
	}

	/// <summary>
	/// Every event in this class goes through here; the name and payload reach the log only in
	/// DEBUG_ANALYTICS builds, and null data logs just the name.
	/// </summary>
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

	/// <summary>
	/// Tags a store purchase with the session number, current day and seconds since startup, then
	/// picks the event by payment type: real-money bundles go to shop_bundle_timing, coin purchases
	/// to shop_deco_timing.
	/// </summary>
	public static void OnPurchaseHandler(string name, bool bougtWithCoins)
	{
		int session = PlayerPrefs.GetInt("session", 1);
		Dictionary<string, object> dictionary = new Dictionary<string, object>
		{
			{
				"name",
				name
			},
			{
				"session",
				session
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

	/// <summary>
	/// Counts the granted video for the session and logs the day it happened on.
	/// </summary>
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

	/// <summary>
	/// Takes the dictionary by ref so a null one can be replaced with a new dictionary the caller
	/// then sees. Dictionary.Add throws if "User" is already present, so call it once per payload.
	/// </summary>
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

	/// <summary>
	/// Time.time is seconds since the app started, so after a long pause starts a new session the
	/// value keeps counting from the earlier one. Needs a non-null dictionary without a
	/// session_length key.
	/// </summary>
	private static void AddSessionTimeToTrackingData(ref Dictionary<string, object> data)
	{
		data.Add("session_length", Time.time);
	}

	/// <summary>
	/// Reports the current in-game day under the key level; the dictionary must be non-null and
	/// must not already have that key.
	/// </summary>
	private static void AddDayToTrackingData(ref Dictionary<string, object> data)
	{
		data.Add("level", Game.dayCycle.day);
	}

	/// <summary>
	/// Reports, for each allowed Cat, Dog and Foal type, whether a toy was used with it, plus Any.
	/// With Cat and Dog allowed and only Dog played with, the payload is Cat=false, Dog=true,
	/// Any=true. If none of the three is allowed it sends nothing and keeps the list; after sending
	/// it starts a fresh list.
	/// </summary>
	private static void TrackAnimalPlayedWith()
	{
		List<AnimalType> allowedAnimalTypes = Game.animalFactory.GetAllowedAnimalTypes();
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		bool playedAny = false;
		foreach (AnimalType animalType in allowedAnimalTypes)
		{
			if (animalType == AnimalType.Cat || animalType == AnimalType.Dog || animalType == AnimalType.Foal)
			{
				bool played = AnalyticsHelper._playedToday.Contains(animalType);
				dictionary.Add(animalType.ToString(), played);
				playedAny = (playedAny || played);
			}
		}
		if (dictionary.Count == 0)
		{
			return;
		}
		dictionary.Add("Any", playedAny);
		AnalyticsHelper.SendTrackingEvent("pet_play_data", dictionary);
		AnalyticsHelper._playedToday = new List<AnimalType>();
	}

	/// <summary>
	/// Sends the session summary (days completed, current coin balance, seconds since startup) as
	/// session_1_end for the first session and session_end after that, then flushes the pet play
	/// report.
	/// </summary>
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
		// Clearing the flag lets the next day's NPCsCompleted report go out once; the DayEnd
		// report is then sent unconditionally.
		AnalyticsHelper._daysThisSession++;
		AnalyticsHelper._sentNPCsCompleted = false;
		AnalyticsHelper.TrackAnimalsCaredStatus(AnalyticsHelper.PetCareTimes.DayEnd);
	}

	public static void TrackTutorialStep(int step)
	{
		// Step 3 yields Step=Step_3 under the event gameplay_tut_step_.
		Dictionary<string, object> eventData = new Dictionary<string, object>
		{
			{
				"Step",
				"Step_" + step
			}
		};
		AnalyticsHelper.SendTrackingEvent("gameplay_tut_step_", eventData);
	}

	/// <summary>
	/// Logs the toy and the pet type, and records the type once in the played-today list that
	/// TrackAnimalPlayedWith later reads.
	/// </summary>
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

	/// <summary>
	/// The NPC is identified by its ToString text.
	/// </summary>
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

	/// <summary>
	/// Sends two reports, uncared-for counts and then cared-for counts. Each goes out as a payload
	/// of companion types and, when any farm type is allowed, a second payload of goat, sheep, pig
	/// and reindeer under the same event name. NPCsCompleted reports go out at most once per day;
	/// DayEnd reports always do.
	/// </summary>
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
		int bunnies;
		// TryGetValue sets the out value to 0 when the type has no entry, so absent types report
		// 0.
		Game.animalFactory.animalsNotCaredFor.TryGetValue(AnimalType.Bunny, out bunnies);
		int hamsters;
		Game.animalFactory.animalsNotCaredFor.TryGetValue(AnimalType.Hamster, out hamsters);
		int guineaPigs;
		Game.animalFactory.animalsNotCaredFor.TryGetValue(AnimalType.GuineaPig, out guineaPigs);
		int cats;
		Game.animalFactory.animalsNotCaredFor.TryGetValue(AnimalType.Cat, out cats);
		int dogs;
		Game.animalFactory.animalsNotCaredFor.TryGetValue(AnimalType.Dog, out dogs);
		int foals;
		Game.animalFactory.animalsNotCaredFor.TryGetValue(AnimalType.Foal, out foals);
		int birds;
		Game.animalFactory.animalsNotCaredFor.TryGetValue(AnimalType.Bird, out birds);
		int reptiles;
		Game.animalFactory.animalsNotCaredFor.TryGetValue(AnimalType.Reptile, out reptiles);
		int turtles;
		Game.animalFactory.animalsNotCaredFor.TryGetValue(AnimalType.Turtle, out turtles);
		int pigs;
		Game.animalFactory.animalsNotCaredFor.TryGetValue(AnimalType.Pig, out pigs);
		int squirrels;
		Game.animalFactory.animalsNotCaredFor.TryGetValue(AnimalType.Squirrel, out squirrels);
		int sheep;
		Game.animalFactory.animalsNotCaredFor.TryGetValue(AnimalType.Sheep, out sheep);
		int goats;
		Game.animalFactory.animalsNotCaredFor.TryGetValue(AnimalType.Goat, out goats);
		int reindeer;
		Game.animalFactory.animalsNotCaredFor.TryGetValue(AnimalType.Reindeer, out reindeer);
		// Bunny, guinea pig and hamster are always included; the other types only when the animal
		// factory allows them.
		Dictionary<string, object> dictionary = new Dictionary<string, object>
		{
			{
				"bunny",
				bunnies
			},
			{
				"guineapig",
				guineaPigs
			},
			{
				"hamster",
				hamsters
			}
		};
		if (Game.animalFactory.IsTypeAllowed(AnimalType.Dog))
		{
			dictionary.Add("dog", dogs);
		}
		if (Game.animalFactory.IsTypeAllowed(AnimalType.Cat))
		{
			dictionary.Add("cat", cats);
		}
		if (Game.animalFactory.IsTypeAllowed(AnimalType.Bird))
		{
			dictionary.Add("bird", birds);
		}
		if (Game.animalFactory.IsTypeAllowed(AnimalType.Reptile))
		{
			dictionary.Add("reptile", reptiles);
		}
		if (Game.animalFactory.IsTypeAllowed(AnimalType.Squirrel))
		{
			dictionary.Add("squirrel", squirrels);
		}
		if (Game.animalFactory.IsTypeAllowed(AnimalType.Foal))
		{
			dictionary.Add("foal", foals);
		}
		Dictionary<string, object> dictionary2 = new Dictionary<string, object>();
		if (Game.animalFactory.IsTypeAllowed(AnimalType.Goat))
		{
			dictionary2.Add("goat", goats);
		}
		if (Game.animalFactory.IsTypeAllowed(AnimalType.Sheep))
		{
			dictionary2.Add("sheep", sheep);
		}
		if (Game.animalFactory.IsTypeAllowed(AnimalType.Pig))
		{
			dictionary2.Add("pig", pigs);
		}
		if (Game.animalFactory.IsTypeAllowed(AnimalType.Reindeer))
		{
			dictionary2.Add("reindeer", reindeer);
		}
		// The enum name is appended, e.g. pets_no_care_NPCsCompleted.
		AnalyticsHelper.SendTrackingEvent("pets_no_care_" + time, dictionary);
		if (dictionary2.Count > 0)
		{
			AnalyticsHelper.SendTrackingEvent("pets_no_care_" + time, dictionary2);
		}
		// Each TryGetValue overwrites its variable, with 0 on a miss, so no uncared-for count
		// carries into this pass.
		Game.animalFactory.animalsCaredFor.TryGetValue(AnimalType.Bunny, out bunnies);
		Game.animalFactory.animalsCaredFor.TryGetValue(AnimalType.Hamster, out hamsters);
		Game.animalFactory.animalsCaredFor.TryGetValue(AnimalType.GuineaPig, out guineaPigs);
		Game.animalFactory.animalsCaredFor.TryGetValue(AnimalType.Cat, out cats);
		Game.animalFactory.animalsCaredFor.TryGetValue(AnimalType.Dog, out dogs);
		Game.animalFactory.animalsCaredFor.TryGetValue(AnimalType.Foal, out foals);
		Game.animalFactory.animalsCaredFor.TryGetValue(AnimalType.Bird, out birds);
		Game.animalFactory.animalsCaredFor.TryGetValue(AnimalType.Reptile, out reptiles);
		Game.animalFactory.animalsCaredFor.TryGetValue(AnimalType.Turtle, out turtles);
		Game.animalFactory.animalsCaredFor.TryGetValue(AnimalType.Pig, out pigs);
		Game.animalFactory.animalsCaredFor.TryGetValue(AnimalType.Squirrel, out squirrels);
		Game.animalFactory.animalsCaredFor.TryGetValue(AnimalType.Sheep, out sheep);
		Game.animalFactory.animalsCaredFor.TryGetValue(AnimalType.Goat, out goats);
		Game.animalFactory.animalsCaredFor.TryGetValue(AnimalType.Reindeer, out reindeer);
		dictionary = new Dictionary<string, object>
		{
			{
				"bunny",
				bunnies
			},
			{
				"guineapig",
				guineaPigs
			},
			{
				"hamster",
				hamsters
			}
		};
		if (Game.animalFactory.IsTypeAllowed(AnimalType.Dog))
		{
			dictionary.Add("dog", dogs);
		}
		if (Game.animalFactory.IsTypeAllowed(AnimalType.Cat))
		{
			dictionary.Add("cat", cats);
		}
		if (Game.animalFactory.IsTypeAllowed(AnimalType.Bird))
		{
			dictionary.Add("bird", birds);
		}
		if (Game.animalFactory.IsTypeAllowed(AnimalType.Reptile))
		{
			dictionary.Add("reptile", reptiles);
		}
		if (Game.animalFactory.IsTypeAllowed(AnimalType.Squirrel))
		{
			dictionary.Add("squirrel", squirrels);
		}
		if (Game.animalFactory.IsTypeAllowed(AnimalType.Foal))
		{
			dictionary.Add("foal", foals);
		}
		dictionary2 = new Dictionary<string, object>();
		if (Game.animalFactory.IsTypeAllowed(AnimalType.Goat))
		{
			dictionary2.Add("goat", goats);
		}
		if (Game.animalFactory.IsTypeAllowed(AnimalType.Sheep))
		{
			dictionary2.Add("sheep", sheep);
		}
		if (Game.animalFactory.IsTypeAllowed(AnimalType.Pig))
		{
			dictionary2.Add("pig", pigs);
		}
		if (Game.animalFactory.IsTypeAllowed(AnimalType.Reindeer))
		{
			dictionary2.Add("reindeer", reindeer);
		}
		AnalyticsHelper.SendTrackingEvent("pets_care_" + time, dictionary);
		if (dictionary2.Count > 0)
		{
			AnalyticsHelper.SendTrackingEvent("pets_care_" + time, dictionary2);
		}
		// Only the cared-for tallies are reset, so the next report counts care from here on; the
		// uncared-for map is left as is.
		Game.animalFactory.animalsCaredFor.Clear();
	}

	/// <summary>
	/// Keeps one entry per slot holding that slot's day, and count holds the number of distinct
	/// slots. Adding slots 0, 1 and then 0 again gives count 2, with save_0 holding the last day
	/// given.
	/// </summary>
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
		string saveKey = "save_" + index;
		if (AnalyticsHelper._saveGameData.ContainsKey(saveKey))
		{
			AnalyticsHelper._saveGameData[saveKey] = data.day;
		}
		else
		{
			AnalyticsHelper._saveGameData.Add(saveKey, data.day);
			// count is stored boxed as object, so it is unboxed to int before one is added.
			AnalyticsHelper._saveGameData["count"] = (int)AnalyticsHelper._saveGameData["count"] + 1;
		}
	}

	/// <summary>
	/// Sends nothing until AddSaveGameData has run at least once.
	/// </summary>
	public static void TrackSaveGameExistance()
	{
		if (AnalyticsHelper._saveGameData == null)
		{
			return;
		}
		AnalyticsHelper.SendTrackingEvent("save_game_data", AnalyticsHelper._saveGameData);
	}
}
