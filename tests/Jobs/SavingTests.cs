using System.IO;
using System.Linq;
using System.Text;
using Xunit;

// Saving and continuing a game, several slots, the news remover. (The framework's SaveManager:
// Framework/SaveManagerTests.cs; the boot popup shown only on the first start: StartTests.)
public class SavingTests
{
	const string Offer = "click UI/Popups/Windows/SpecialOffer/BtnClose", Close = "click UI/Popups/Windows/IconText/BtnClose";
	const string Leave = "click UI/Inventory/BtnLeave", Box0 = "Shelter/Boxes/Box0", Box1 = "Shelter/Boxes/Box1";
	static readonly string[] Start = { "click UI/Request/BtnYes", "click UI/StartMenu/BtnStart" };

	// a dog (prefab 0 Rex, 1 Bella) with its properties, placed in the next free dog box
	static AnimalSaveData Dog(int _prefabId, int _furcare, int _health)
	{
		Properties p = new Properties { animalType = AnimalType.Dog, weight = 5, furcare = _furcare, activity = _furcare, attitude = 8, health = _health };
		// id equals the prefab id, so Rex is id 0 and Bella id 1; all seven fill values start at
		// zero.
		return new AnimalSaveData { prefabId = _prefabId, id = _prefabId, properties = p, fill = new int[7] };
	}

	static string[] Looks(string _run)
	{
		// the text before the first look is dropped, so index 0 holds the first look's output.
		return _run.Split("> look").Skip(1).ToArray();
	}

	// day 2 at Christmas: Rex (ill) in Box0 fed, water kept in the inventory, the professor's achievement collected, the
	// lamp bought, the Christmas gift collected, Bella given to the first of three visitors; quit; continued
	[Fact]
	public void ContinuingTheSlotBringsBackTheDayPlayedBeforeQuitting()
	{
		string data = SavedGames.Write(2, false, s =>
		{
			s.npcsEnabled = true;
			s.npcSet = new NPCSetSaveData { NPCs = new[] { 0, 3, 2 }, Indices = new[] { 0, 1, 2 } };
			s.animalData = new[] { Dog(0, 4, 0), Dog(1, 8, 10) };
			// ids 0 and 1 are taken, so the next animal gets id 2; the last assert checks that
			// Bella comes back with it.
			s.maxAnimalId = 2;
		});
		// both runs use the same clock, so the gift collected in the first run is seen as
		// collected in the second.
		const string christmas = "2019-12-24 10:00:00";
		PlayerRun.RunOn(christmas, data, Start.Concat(new[] { "click UI/Savegames/Slot0/BtnContinue", Offer, "click UI/Popups/Windows/News/BtnClose", Offer,
			"tap Shelter/Gifts/Gift0/Normal", "wait 3", "tap Shelter/Professor", Close, "click UI/IngameUI/BtnAchievements",
			"click UI/Achievements/Scroll/List/PROF/BtnRedeem", "wait 3", "click UI/Achievements/BtnClose",
			"click UI/IngameUI/BtnDeco", "click UI/DecoShop/Scroll/Grid/lamp/Buy", "click UI/Popups/Windows/BuyDeco/BtnYes", "click UI/DecoShop/BtnClose",
			"tap Shelter/Shelf", "tap Shelter/Shelf/Items/Food/Collider", "tap Shelter/Shelf/Items/Water/Collider", Leave,
			"tap " + Box0, "wait 1", "drag UI/Inventory/Slot0 " + Box0, Leave,
			"click UI/IngameUI/BtnVisitors", "wait 1", "tap " + Box1, "wait 1", "click UI/Adoption/Animal/BtnAccept", "wait 3",
			"click UI/Popups/Windows/MatchSuccess/BtnClose", Leave, "quit" }).ToArray());

		// no BtnYes here: the first-start request was answered in the run above and is not asked
		// again.
		string run = PlayerRun.RunOn(christmas, data, "click UI/StartMenu/BtnStart", "click UI/Savegames/Slot0/BtnContinue", Offer, "look",
			"look " + Box0 + "/Targets/Food", "look UI/Inventory/Slot1/Item", "look Game/DecoContainer/Lamp", "look Shelter/Gifts/Gift0/Collected",
			"tap " + Box0, "tap " + Box0 + "/Board", "look", "click UI/Clipboard/BtnClose", Leave, "click UI/IngameUI/BtnAchievements", "look",
			"click UI/Achievements/BtnClose", "click UI/IngameUI/BtnVisitors", "wait 1", "click UI/Adoption/Visitor/BtnDeny", "click UI/Adoption/Visitor/BtnDeny",
			"wait 1", "click UI/IngameUI/BtnClockout", "click UI/Popups/Windows/Clockout/BtnClose", "look", "click UI/Popups/Windows/DayReport/BtnClose",
			"look " + Box0 + "/0_Rex", "look " + Box1 + "/1_Bella");
		string[] l = Looks(run);
		Assert.Contains("DayCounter/Number \"2\"", l[0]);
		// of three visitors the first took Bella, which leaves two; both are denied below.
		Assert.Contains("BtnVisitors/Count \"2\"", l[0]);
		Assert.Contains("IngameUI/Coins/Count \"6\"", l[0]);  // 3 for the gift, 10 collected, 8 for the lamp, 1 for Bella
		Assert.Contains("UI/IngameUI/BtnClockout [button]", l[0]);  // the tutorial stays done
		Assert.DoesNotContain("TutorialHint", l[0]);
		Assert.Contains("fill: 1", l[1]);
		// the food left slot 0 for Rex's box, so the water is still in slot 1.
		Assert.Contains("sprite: water", l[2]);
		Assert.Contains("Lamp: active", l[3]);
		Assert.Contains("Collected: active", l[4]);
		Assert.Contains("Clipboard/Name \"Name: Rex\"", l[5]);
		Assert.Contains("Clipboard/Weight [slider 0.8]", l[5]);
		Assert.Contains("Clipboard/Health [slider 0]", l[5]);
		Assert.Contains("PROF/Redeemed \"Done\"", l[6]);
		Assert.Contains("DECO/BtnRedeem [button]", l[6]);
		Assert.Contains("MATCH/BtnRedeem [button]", l[6]);
		Assert.Contains("STREAK/Progress/Count \"1 / 3\"", l[6]);
		Assert.Contains("DayReport/Matches \"Animals adopted: 1\"", l[7]);
		// day 3: Bella is back as a new animal, with an id Rex has not
		Assert.Contains("props: {id=0, prefabId=0", l[8]);
		Assert.Contains("props: {id=2, prefabId=1", l[9]);
	}

	// slot 0 holds a game on day 2 with Rex, slot 2 a damaged file; a new game in slot 1; each slot continues its own
	[Fact]
	public void ANewGameInAnotherSlotLeavesTheFirstAsItWas()
	{
		string data = SavedGames.Write(2, false, s => s.animalData = new[] { Dog(0, 4, 10) });
		// not in a save's format: the menu must offer no Continue for slot 2, and the runs must go
		// on.
		File.WriteAllText(Path.Combine(data, "savegame2.save"), "damaged");
		// the two closes are the welcome and Lucky's arrival; Lucky goes into Box0 of slot 1 while
		// Rex keeps Box0 of slot 0.
		string first = PlayerRun.Run(data, Start.Concat(new[] { "look", "click UI/Savegames/Slot1/BtnNew", Close, Close, "tap " + Box0, "look", "quit" }).ToArray());
		string zero = PlayerRun.Run(data, "click UI/StartMenu/BtnStart", "look", "click UI/Savegames/Slot0/BtnContinue", Offer, "look");
		string one = PlayerRun.Run(data, "click UI/StartMenu/BtnStart", "click UI/Savegames/Slot1/BtnContinue", "look");

		string[] l = Looks(first);
		Assert.Contains("Slot0/BtnContinue [button]", l[0]);
		// slot 1 is empty before this run; its Continue only appears once quit has saved it, which
		// the second run checks.
		Assert.DoesNotContain("Slot1/BtnContinue", l[0]);
		Assert.DoesNotContain("Slot2/BtnContinue", l[0]);
		Assert.Contains("IconText/Text0 \"Lucky is hungry and thirsty.", l[1]);
		l = Looks(zero);
		Assert.Contains("Slot1/BtnContinue [button]", l[0]);
		Assert.DoesNotContain("Slot2/BtnContinue", l[0]);
		Assert.Contains("DayCounter/Number \"2\"", l[1]);
		Assert.Contains("Names/Label(Clone) \"Rex\"", l[1]);
		Assert.DoesNotContain("Lucky", l[1]);
		Assert.DoesNotContain("IconText", l[1]);
		l = Looks(one);
		Assert.Contains("DayCounter/Number \"1\"", l[0]);
		Assert.Contains("Names/Label(Clone) \"Lucky\"", l[0]);
		Assert.DoesNotContain("Rex", l[0]);
	}

	// an old version's news file (UTF-16, its fifth section listing banner files) is deleted with the banners it lists
	[Fact]
	public void TheOldNewsFileGoesWithTheBannersItLists()
	{
		string data = PlayerRun.NewDataDir();
		// the sections are split by '*'; in the fifth, lines with a file name in the fourth '|'
		// field name a banner, and the comment line and the short line are passed over without
		// ending the list.
		File.WriteAllText(Path.Combine(data, "news.sv"), "news*1*2*3*banner\n// old banners\n0|a|b|banner0.png\nshort|line\n1|a|b|banner1.png\n", Encoding.Unicode);
		foreach (string name in new[] { "banner0.png", "banner1.png", "other.png" })
			File.WriteAllText(Path.Combine(data, name), "png");
		PlayerRun.Run(data, "look");
		// exactly these two: news.sv and both listed banners are gone, and the unlisted file
		// stays.
		Assert.Equal(new[] { "other.png", "playerprefs.json" }, Directory.GetFiles(data).Select(Path.GetFileName).OrderBy(n => n));
	}
}
