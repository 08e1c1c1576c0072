/*
 * Continues saved days in the shelter through PlayerRun.Run, or RunOn with the clock set to a
 * given moment, and checks the transcript. Most tests split it at each "> look" and keep the
 * leading text, so looks[i] is the i-th look's output plus everything printed up to the next look.
 * Each save comes from SavedGame, which turns visitors on before the test's own setup. Steps
 * flattens single commands and command arrays into one list, and After cuts a transcript at a
 * command.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Visitors and adoptions, the end of the day, the daily present, seasonal gifts, rating and feedback.
public class VisitorTests
{
	const string Offer = "click UI/Popups/Windows/SpecialOffer/BtnClose";
	// continues the saved game; the news and the special offer, where they show, are closed
	static readonly string[] Continue = { "click UI/Request/BtnYes", "click UI/StartMenu/BtnStart", "click UI/Savegames/Slot0/BtnContinue", Offer, "click UI/Popups/Windows/News/BtnClose", Offer };
	// the adoption screen, the animal in a box picked for the visitor shown, accepted (each step crossfades)
	static string[] Give(string _box)
	{
		// The animal goes to whichever visitor the log opens on.
		return Steps(VisitorLog, "tap Shelter/Boxes/" + _box, "wait 1", "click UI/Adoption/Animal/BtnAccept", "wait 1");
	}
	static readonly string[] VisitorLog = { "click UI/IngameUI/BtnVisitors", "wait 1" };
	static readonly string[] Leave = { "click UI/Inventory/BtnLeave", "wait 1" };
	// the achievements: the matching streak's progress, the first match's reward to collect
	static readonly string[] Matches = { "click UI/IngameUI/BtnAchievements", "look UI/Achievements/Scroll/List/STREAK/Progress/Count",
		"look UI/Achievements/Scroll/List/MATCH/BtnRedeem", "click UI/Achievements/BtnClose" };

	// a data folder whose slot 0 holds a game past the tutorial with visitors, on _day, as the game writes it;
	// _setup fills in the rest; with the goat bought its goat (Billy, condition 0.7) arrives in its box on start
	static string SavedGame(int _day, bool _goatBought, Action<SaveData> _setup)
	{
		return SavedGames.Write(_day, _goatBought, s => { s.npcsEnabled = true; _setup(s); });
	}

	// today's visitors by id, the first ones already handled
	static NPCSetSaveData Visitors(int _handled, params int[] _ids)
	{
		// Indices lists the positions of the visitors still to come. Visitors(1, 0) gives NPCs {0}
		// and no index, so no visitor is left; Visitors(2, 0, 3, 2) leaves only index 2, visitor
		// id 2.
		return new NPCSetSaveData { NPCs = _ids, Indices = Enumerable.Range(_handled, _ids.Length - _handled).ToArray() };
	}

	// a dog (prefab 0 Rex, 1 Bella) in the next dog box, with its bowls' fill by target id
	static AnimalSaveData Dog(int _prefabId, Properties _properties, params int[] _fill)
	{
		_properties.animalType = AnimalType.Dog;
		// Seven fill slots, one per target id, start at 0, and the given values fill the first
		// ones. Dog(0, p, 0, 0, 1, 0, 1) fills targets 2 and 4; more than seven values make CopyTo
		// throw.
		int[] fill = new int[7];
		_fill.CopyTo(fill, 0);
		return new AnimalSaveData { prefabId = _prefabId, id = _prefabId, properties = _properties, fill = fill };
	}

	/// <summary>
	/// In these runs a Good dog is accepted for a fitting visitor, while a Poor one is refused as
	/// needing more care.
	/// </summary>
	static Properties Good()
	{
		return new Properties { weight = 5, furcare = 8, activity = 8, attitude = 8, health = 10 };
	}

	static Properties Poor()
	{
		return new Properties { weight = 5, furcare = 4, activity = 4, attitude = 6, health = 0 };
	}

	static string[] Steps(params object[] _parts)
	{
		// Each part is either a string array, spliced in, or a single command; anything else fails
		// the cast.
		return _parts.SelectMany(p => p as string[] ?? new[] { (string)p }).ToArray();
	}

	static string After(string _run, string _command)
	{
		// Returns the text right after the command's own line. The 3 covers "> " and the newline,
		// and only the first occurrence of the command counts.
		return _run.Substring(_run.IndexOf("> " + _command + "\n") + 3 + _command.Length);
	}

	[Fact]
	public void AdoptionPaysForAGoodMatchRefusesAWrongOrPoorAnimalAndDenySendsVisitorsAway()
	{
		// Three visitors, ids 0, 3 and 2, none of them handled yet. A good dog is in box 0, a poor
		// one in box 1, and the bought goat in box 2.
		string data = SavedGame(2, true, s =>
		{
			s.npcSet = Visitors(0, 0, 3, 2);
			s.animalData = new[] { Dog(0, Good()), Dog(1, Poor()) };
			s.maxAnimalId = 2;
		});
		string run = PlayerRun.Run(data, Steps(Continue, "look", "click UI/IngameUI/BtnClockout", "look",
			VisitorLog, "look", "click UI/Adoption/Visitor/BtnNext", "look", "click UI/Adoption/Visitor/BtnPrevious",
			"tap Shelter/Boxes/Box2", "wait 1", "look", "click UI/Adoption/Animal/BtnAccept", "wait 1", "look", "click UI/Popups/Windows/IconText/BtnClose", Leave,
			Give("Box1"), "look", "click UI/Popups/Windows/IconText/BtnClose", Leave,
			Give("Box0"), "look", "look UI/Popups/Windows/MatchSuccess/Icon1", "wait 3", "click UI/Popups/Windows/MatchSuccess/BtnClose", Leave, "look", Matches,
			Give("Box1"), "click UI/Popups/Windows/IconText/BtnClose", Leave, Matches,
			VisitorLog, "click UI/Adoption/Visitor/BtnDeny", "look", "click UI/Adoption/Visitor/BtnDeny", "wait 1", "look",
			"click UI/IngameUI/BtnVisitors", "look"));
		// Unlike Looks in TutorialTests, the text before the first look is kept as looks[0], so
		// looks[1] is the first look.
		string[] looks = run.Split("> look");

		Assert.Contains("UI/IngameUI/BtnVisitors/Count \"3\"", looks[1]);
		Assert.DoesNotContain("Windows/Clockout", looks[2]);  // visitors wait: the day does not end yet
		Assert.Contains("UI state: adoption", looks[3]);
		Assert.Contains("Visitor/Story \"Anna goes jogging", looks[3]);
		Assert.DoesNotContain("BtnPrevious", looks[3]);
		Assert.DoesNotContain("Adoption/Animal", looks[3]);
		Assert.Contains("Visitor/Story \"David is retired", looks[4]);
		Assert.Contains("Visitor/BtnPrevious [button]", looks[4]);
		// looks[5] follows the tap on box 2, the goat, while the first visitor is shown again
		// after Previous.
		Assert.Contains("UI state: adoptionInBox", looks[5]);
		Assert.Contains("Adoption/Animal/Info \"Billy\\nAge: 4\"", looks[5]);
		Assert.Contains("Adoption/Animal/Condition [slider 0.7]", looks[5]);
		Assert.Contains("IconText/Text0 \"This visitor is looking for a different kind of animal.\"", looks[6]);
		Assert.Contains("started playing noAdoption", looks[6]);
		Assert.Contains("IconText/Text0 \"This animal needs more care before it can go to a new home.\"", looks[7]);

		// Rex goes to Anna: the match popup with both pictures, a coin flies to the counter, the visitor and Rex leave
		Assert.Contains("MatchSuccess/Text0 \"Wonderful! The animal has found a new home.\"", looks[8]);
		Assert.Contains("started playing adopt", looks[8]);
		Assert.Contains("sprite: npc0", looks[9]);
		Assert.Contains("UI/IngameUI/Coins/Count \"1\"", looks[10]);
		Assert.Contains("UI/IngameUI/BtnVisitors/Count \"2\"", looks[10]);
		Assert.DoesNotContain("\"Rex\"", looks[10]);
		Assert.DoesNotContain("Rating", looks[10]);  // Anna was refused before: no rating question
		// looks[11] and [12] come from the first Matches sequence, looks[13] and [14] from the
		// second.
		Assert.Contains("text: \"1 / 3\"", looks[11]);
		Assert.Contains("MATCH/BtnRedeem: active", looks[12]);
		Assert.Contains("text: \"0 / 3\"", looks[13]);  // Bella refused: the streak starts anew

		// The second Deny sends away the last visitor. With none left, the visitors button leads
		// to ending the day, as looks[17] shows after clicking it.
		Assert.Contains("UI state: adoption", looks[15]);
		Assert.Contains("Visitor/Story \"Clara has room", looks[15]);  // David denied: the last visitor
		Assert.Contains("UI state: ingame", looks[16]);
		Assert.DoesNotContain("BtnVisitors/Count", looks[16]);
		Assert.Contains("Names/Label(Clone) \"End the day\"", looks[16]);
		Assert.Contains("Clockout/Text0 \"Closing time: the day is over.\"", looks[17]);
	}

	[Fact]
	public void EndOfTheDayAsksReportsTidiesUpBringsAnimalsVisitorsAPresentAndTheAdAndSaves()
	{
		// Every visitor of the day is handled, so the exit ends the day. The two counters feed the
		// report's adoption lines, and the item in slot 0 leaves five of six slots free.
		string data = SavedGame(2, false, s =>
		{
			s.npcSet = Visitors(1, 0);
			s.dailyNpcMatchSuccess = 1;
			s.dailyNpcMatchFailed = 2;
			s.itemSlots[0] = 1;
			s.animalData = new[] { Dog(0, new Properties { weight = 4, furcare = 3, activity = 5, attitude = 5, health = 10 }, 0, 0, 1, 0, 1) };
			s.maxAnimalId = 1;
		});
		string run = PlayerRun.Run(data, Steps(Continue, "look Shelter/Boxes/Box0/Targets/Food", "look UI/Inventory/Slot0/Item",
			"tap Shelter/EndDay", "look", "click UI/Popups/Windows/Clockout/BtnClose", "look", "click UI/Popups/Windows/DayReport/BtnClose", Offer,
			"look", "look Shelter/Boxes/Box0/Targets/Food", "look UI/Inventory/Slot0/Item", "look Shelter/Present/Box"));
		string[] looks = run.Split("> look");

		Assert.Contains("fill: 1", looks[1]);
		Assert.Contains("Item: active", looks[2]);
		Assert.Contains("Clockout/Text0 \"Closing time: the day is over.\"", looks[3]);
		// No interstitial is logged before the closing popup is closed; After searches only the
		// text that follows that click.
		Assert.DoesNotContain("interstitial", run.Substring(0, run.IndexOf("> click UI/Popups/Windows/Clockout/BtnClose")));
		Assert.Contains("[IronSource] interstitial DefaultInterstitial", After(run, "click UI/Popups/Windows/Clockout/BtnClose"));
		string report = looks[4];
		Assert.Contains("DayReport/Animals \"Condition of the animals: 62%\"", report);
		Assert.Contains("DayReport/Inventory \"Free inventory slots: 5/6\"", report);
		Assert.Contains("DayReport/Dirt \"The dirt is in the bin.\"", report);
		Assert.Contains("DayReport/Boxes \"All boxes are clean.\"", report);
		Assert.Contains("DayReport/Matches \"Animals adopted: 1\"", report);
		Assert.Contains("DayReport/Failures \"Failed adoptions: 2\"", report);

		// day 3: Bella arrives in the free dog box, no goat (not bought), new visitors, the bowl is empty, the water back, a present
		Assert.Contains("DayCounter/Number \"3\"", looks[5]);
		Assert.Contains("Names/Label(Clone) \"Bella\"", looks[5]);
		Assert.DoesNotContain("Billy", looks[5]);
		Assert.Contains("BtnVisitors/Count \"3\"", looks[5]);
		Assert.Contains("fill: 0", looks[6]);
		Assert.Contains("Item: inactive", looks[7]);
		Assert.Contains("Box: active", looks[8]);

		// A new run on the same folder still shows day 3 with the new dog, so the day's end was
		// saved.
		string again = PlayerRun.Run(data, Steps(Continue, "look"));
		Assert.Contains("DayCounter/Number \"3\"", again);
		Assert.Contains("Names/Label(Clone) \"Bella\"", again);
	}

	[Fact]
	public void ThePresentOffersAVideoWhoseCoinsArriveAndStaysWhenDeclined()
	{
		// Day 1 with its only visitor handled, so the visitors button ends the day, and the
		// present appears afterwards.
		string data = SavedGame(1, false, s => s.npcSet = Visitors(1, 0));
		string run = PlayerRun.Run(data, Steps(Continue, "look Shelter/Present/Box",
			"click UI/IngameUI/BtnVisitors", "click UI/Popups/Windows/Clockout/BtnClose", "click UI/Popups/Windows/DayReport/BtnClose", Offer,
			"tap Shelter/Present/Box", "look", "click UI/Popups/Windows/SimpleRequest/BtnNo", "wait 3", "look", "look Shelter/Present/Box",
			"tap Shelter/Present/Box", "click UI/Popups/Windows/SimpleRequest/BtnClose", "wait 3", "look", "look Shelter/Present/Box"));
		string[] looks = run.Split("> look");

		Assert.Contains("Box: inactive", looks[1]);
		Assert.DoesNotContain("interstitial", run);  // only from the third day on
		Assert.Contains("SimpleRequest/Text0 \"Watch a video to earn coins?\"", looks[2]);
		// Declining keeps the coins at 0 and leaves the present in place for another try.
		Assert.Contains("Coins/Count \"0\"", looks[3]);
		Assert.Contains("Box: active", looks[4]);
		Assert.Contains("[IronSource] rewarded video RewardPopUpCoins", run);
		Assert.Contains("Coins/Count \"5\"", looks[5]);
		Assert.Contains("Box: inactive", looks[6]);  // closing the question played the video too: paid once, the present is gone
	}

	[Fact]
	public void SeasonalGiftsShowOnTheirDatesAndStayCollectedForTheSeason()
	{
		// An empty setup, so the gifts depend only on the moment each run is set to and on the
		// collecting in the second run.
		string data = SavedGame(2, false, s => { });
		string[] look = { "look Shelter/Gifts/Gift0", "look Shelter/Gifts/Gift2", "look Shelter/Gifts/Gift0/Collected", "look Shelter/Gifts/Gift1/Collected" };
		// Four runs on the same folder. What the second run collects is still seen by the third,
		// two days later, but not by the fourth, a year after the second.
		string easter = PlayerRun.RunOn("2019-04-21 10:00:00", data, Steps(Continue, look));
		string christmas = PlayerRun.RunOn("2019-12-24 10:00:00", data, Steps(Continue, look, "tap Shelter/Gifts/Gift0/Normal", "wait 3", "look", look));
		string later = PlayerRun.RunOn("2019-12-26 10:00:00", data, Steps(Continue, look));
		string nextYear = PlayerRun.RunOn("2020-12-24 10:00:00", data, Steps(Continue, look));

		Assert.Contains("Gift0: inactive\n", easter);
		Assert.Contains("Gift2: active\n", easter);
		// collected is the text after the tap on Gift0, and before is everything up to and
		// including that tap's line. The same looks can then be checked before and after
		// collecting.
		string collected = After(christmas, "tap Shelter/Gifts/Gift0/Normal");
		string before = christmas.Substring(0, christmas.Length - collected.Length);
		Assert.Contains("Gift0: active\n", before);
		Assert.Contains("Gift2: inactive\n", before);
		Assert.Contains("Gift0/Collected: inactive\n", before);
		Assert.Contains("Coins/Count \"3\"", collected);
		Assert.Contains("Gift0/Collected: active\n", collected);
		Assert.Contains("Gift0/Collected: active\n", later);
		// Gift1's mark stays off, so collecting one gift does not mark another.
		Assert.Contains("Gift1/Collected: inactive\n", later);
		Assert.Contains("Gift0: active\n", nextYear);
		Assert.Contains("Gift0/Collected: inactive\n", nextYear);
	}

	[Fact]
	public void AnInstantAdoptionAsksForARatingAndTheThirdOneOpensStomtOnce()
	{
		string data = SavedGame(2, true, s =>
		{
			// Three visitors and three good animals, the two dogs and the bought goat, each given
			// to the visitor the log opens on.
			s.npcSet = Visitors(0, 0, 3, 2);
			s.animalData = new[] { Dog(0, Good()), Dog(1, Good()) };
			s.maxAnimalId = 2;
		});
		// After the first match, No to the rating question leads to a second question, and Yes to
		// that one opens the mail link. The second match's rating popups are closed, and the third
		// match is looked at before its popup closes.
		string run = PlayerRun.Run(data, Steps(Continue,
			Give("Box0"), "click UI/Popups/Windows/MatchSuccess/BtnClose", "look", "click UI/Popups/Windows/Rating/BtnNo", "look",
			"click UI/Popups/Windows/Rating/BtnYes", Leave,
			Give("Box1"), "click UI/Popups/Windows/MatchSuccess/BtnClose", "click UI/Popups/Windows/Rating/BtnClose", "click UI/Popups/Windows/Rating/BtnClose", Leave,
			Give("Box2"), "look", "click UI/Popups/Windows/MatchSuccess/BtnClose", "look"));
		string[] looks = run.Split("> look");

		Assert.Contains("Rating/Text0 \"Do you like the game?\"", looks[1]);
		Assert.Contains("Rating/BtnNo/Label \"No\"", looks[1]);
		Assert.Contains("Rating/Text0 \"Would you tell us what we can do better?\"", looks[2]);
		Assert.Contains("[OpenURL] mailto:support@petworld.example?subject=Petworld", looks[2]);
		// the widget opens as the third match popup closes, and only then
		string third = After(run, "tap Shelter/Boxes/Box2");
		Assert.DoesNotContain("[Stomt]", run.Substring(0, run.Length - third.Length));
		Assert.True(third.IndexOf("[Stomt] feedback widget shown") > third.IndexOf("> click UI/Popups/Windows/MatchSuccess/BtnClose"));
		Assert.Single(run.Split('\n'), l => l.Contains("[Stomt] feedback widget shown"));
		// looks[4] comes after the third match popup has closed, and the rating question appears
		// again.
		Assert.Contains("Rating/Text0 \"Do you like the game?\"", looks[4]);
	}

	[Fact]
	public void StomtWaitsForItsDay()
	{
		string data = SavedGame(1, false, s =>
		{
			// Only visitor 2 remains, with one good dog in box 0, so a single match is made on day
			// 1.
			s.npcSet = Visitors(2, 0, 3, 2);
			s.animalData = new[] { Dog(0, Good()) };
			s.maxAnimalId = 1;
		});
		string run = PlayerRun.Run(data, Steps(Continue, Give("Box0"), "click UI/Popups/Windows/MatchSuccess/BtnClose", "look"));
		Assert.Contains("Rating/Text0 \"Do you like the game?\"", run);
		Assert.DoesNotContain("[Stomt]", run);
	}
}
