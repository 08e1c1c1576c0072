/*
 * Plays the built game end to end through PlayerRun. Each test writes a saved game with two dogs
 * and continues it through the start menus. It then sends text commands such as tap, click, drag,
 * key, wait, look and quit, aimed at scene paths, and asserts on what each command printed.
 * Results are picked by index, so every assert depends on the exact count and order of the
 * commands before it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Boxes, the shelf and the inventory, feeding, watering and cleaning, treats, touching.
public class AnimalCareTests
{
	const string Box0 = "Shelter/Boxes/Box0", Box1 = "Shelter/Boxes/Box1", Rex = Box0 + "/0_Rex", Bella = Box1 + "/1_Bella";
	const string Shelf = "Shelter/Shelf", Item = "Shelter/Shelf/Items/", Slot = "UI/Inventory/Slot", Leave = "click UI/Inventory/BtnLeave";
	/// <summary>
	/// These clicks lead from launch to the running game: the request prompt, the start menu, slot
	/// 0's continue button and the news popup. Run drops their output.
	/// </summary>
	static readonly string[] Continue = { "click UI/Request/BtnYes", "click UI/StartMenu/BtnStart", "click UI/Savegames/Slot0/BtnContinue", "click UI/Popups/Windows/News/BtnClose" };

	// a data folder whose slot 0 holds a game past the tutorial, Rex in Box0 and Bella in Box1, as the game writes it;
	// with the goat bought, Billy arrives in Box2 on start
	static string SavedGame(bool _goatBought = false)
	{
		return SavedGames.Write(1, _goatBought, s =>
		{
			s.maxAnimalId = 2;
			// maxAnimalId matches the two ids in use; Rex is saved with health 10 and Bella with
			// 0, and Dog leaves every fill value at 0.
			s.animalData = new[] { Dog(0, 4, 3, 5, 5, 10), Dog(1, 5, 4, 4, 6, 0) };
		});
	}

	static AnimalSaveData Dog(int _id, int _weight, int _furcare, int _activity, int _attitude, int _health)
	{
		Properties p = new Properties { animalType = AnimalType.Dog, weight = _weight, furcare = _furcare, activity = _activity, attitude = _attitude, health = _health };
		return new AnimalSaveData { prefabId = _id, id = _id, properties = p, fill = new int[11] };
	}

	// the saved game continued, then the commands; what each of them printed, in order
	static string[] Play(params string[] _commands)
	{
		return Run(SavedGame(), _commands);
	}

	static string[] Run(string _data, params string[] _commands)
	{
		// Output is split at each "\n> " prompt, and the leading newline lets a prompt at the very
		// start split too. Skipping 1 + 4 pieces drops what came before the first prompt and the
		// four Continue outputs, so result 0 belongs to the first of _commands.
		return ("\n" + PlayerRun.Run(_data, Continue.Concat(_commands).ToArray())).Split("\n> ").Skip(1 + Continue.Length).ToArray();
	}

	// the shelf's items _names into the inventory's slots 0.., then the box is entered
	static string[] Take(string _box, params string[] _names)
	{
		// Take(Box0, "Food") gives "tap Shelter/Shelf", "tap Shelter/Shelf/Items/Food/Collider",
		// the leave click and "tap Shelter/Boxes/Box0". With n names that makes n + 3 commands, so
		// the caller's own results start at index n + 3.
		return new[] { "tap " + Shelf }.Concat(_names.Select(n => "tap " + Item + n + "/Collider")).Concat(new[] { Leave, "tap " + _box }).ToArray();
	}

	[Fact]
	public void ABoxIsEnteredSwipedToItsNeighbourAndLeftByButtonSwipeDownOrBackKey()
	{
		string[] s = Play("tap " + Box0, "look", "look " + Rex + "/Collider",
			"drag " + Box0 + "/Targets/Clean " + Box0 + "/Targets/Food", "look " + Bella + "/Collider", "look " + Rex + "/Collider",
			"drag " + Box1 + "/Targets/Food " + Box1 + "/Targets/Clean", "look " + Rex + "/Collider",
			"drag " + Box0 + "/Targets/Pose " + Box0 + "/Targets/Touched", "look",
			"tap " + Box1, "key Escape", "look", "tap " + Box1, Leave, "look");
		Assert.Contains("UI state: inBox", s[1]);
		Assert.Contains("UI/Inventory/BtnLeave [button]", s[1]);
		Assert.Contains("enabled: true", s[2]);
		Assert.Contains("enabled: true", s[4]);
		// Only the box in focus has its animal's collider enabled: after the swipe to Box1, Rex's
		// collider is off, and the swipe back turns it on again.
		Assert.Contains("enabled: false", s[5]);
		Assert.Contains("enabled: true", s[7]);
		Assert.Contains("UI state: ingame", s[9]);
		Assert.Contains("UI state: ingame", s[12]);
		Assert.Contains("UI state: ingame", s[15]);
		Assert.DoesNotContain("BtnLeave", s[15]);
	}

	[Fact]
	public void ShelfItemsGoIntoTheInventorySwapAndGoBackAndDirtGoesIntoTheBin()
	{
		string[] s = Play("tap " + Shelf, "tap " + Item + "Food/Collider", "look", "drag " + Item + "Water/Collider " + Slot + "3",
			"drag " + Slot + "0 " + Slot + "3", "look " + Slot + "0/Item", "look " + Slot + "3/Item",
			"tap " + Slot + "3", "look " + Item + "Food", "tap " + Item + "Dirt/Collider", "drag " + Slot + "1 " + Shelf + "/Bin",
			Leave, "click UI/IngameUI/BtnAchievements", "look");
		Assert.Contains("UI state: shelf", s[2]);
		Assert.Contains("sprite: water", s[5]);
		Assert.Contains("sprite: food", s[6]);
		Assert.Contains(Item + "Food: active", s[8]);
		Assert.Contains("started playing PutInShelf", s[13]);
		// The dirt dropped in the bin counts towards the waste achievement, shown as 1 of 3.
		Assert.Contains("WASTE/Progress/Count \"1 / 3\"", s[13]);
	}

	[Fact]
	public void TheInventoryHoldsSixItemsAndTheShelfTakesBackOnlyItsOwn()
	{
		string[] s = Play("tap " + Shelf, "tap " + Item + "Dirt/Collider", "tap " + Item + "Food/Collider", "tap " + Item + "Water/Collider",
			"tap " + Item + "Sponge/Collider", "tap " + Item + "Treat/Collider", "tap " + Item + "Brush/Collider", "tap " + Item + "Ball/Collider",
			"look " + Item + "Ball", "tap " + Slot + "0", "look " + Slot + "0/Item", "look", Leave, "tap " + Item + "Ball/Collider");
		Assert.Contains(Item + "Ball: active", s[8]);
		Assert.Contains("UI/Inventory/Slot0/Item: active", s[10]);
		Assert.Contains("sprite: dirt", s[10]);
		// The dirt tapped in slot 0 is not one of the shelf's items, so it stays in the slot and
		// the refusal sound plays.
		Assert.Contains("started playing BuyItemFailed", s[11]);
		// After leaving, the shelf's colliders are inactive, so the ball can no longer be tapped.
		Assert.Contains("Ball/Collider is not active", s[13]);
	}

	[Fact]
	public void FoodWaterAndTheSpongeFillTheBowlsAndWithTheCheckupTheNewGoatIsCaredFor()
	{
		string box = "Shelter/Boxes/Box2";
		string[] s = Run(SavedGame(true), Take(box, "GoatFood", "Water", "Sponge").Concat(new[] {
			"drag " + Slot + "0 " + box, "drag " + Slot + "1 " + box, "drag " + Slot + "2 " + box,
			"look " + box + "/Targets/Food", "look " + Slot + "2/Item", "look Game/AnimalFactory",
			"tap " + box + "/Board", "look", "look Game/AnimalFactory" }).ToArray());
		// Take with three names makes six commands, so s[9] is the first look after the three
		// drops, and the goat's Food bowl holds 1.
		Assert.Contains("fill: 1", s[9]);
		// Slot 2, which held the sponge, shows dirt once the box has been cleaned.
		Assert.Contains("sprite: dirt", s[10]);
		Assert.Contains("animalsCaredFor: [0]", s[11]);
		Assert.Contains("started playing foodInBowl_01", s[13]);
		Assert.Contains("started playing waterInBowl_01", s[13]);
		Assert.Contains("started playing cleanFoodBowl", s[13]);
		Assert.Contains("UI/Clipboard/Weight [slider 0.8]", s[13]);
		// The factory's animalsCaredFor goes from [0] before the board tap to [1] with a Goat
		// entry after it.
		Assert.Contains("animalsCaredFor: [1] [Goat, 1]", s[14]);
	}

	[Fact]
	public void FullBowlsWrongSpeciesOtherBoxesAndAFullInventoryAreRefused()
	{
		string[] s = Play(Take(Box0, "Food", "Water", "GoatFood", "Sponge", "Treat", "Brush").Concat(new[] {
			"drag " + Slot + "3 " + Box0, "look", "click UI/Popups/Windows/SimpleText/BtnClose",
			"drag " + Slot + "2 " + Box0, "drag " + Slot + "1 " + Box0, "drag " + Slot + "1 " + Box0, "look",
			"drag " + Slot + "0 " + Box0, "drag " + Slot + "0 " + Box0, "drag " + Slot + "0 " + Box0, "drag " + Slot + "0 " + Box0, "look",
			"look " + Box0 + "/Targets/Food", "look " + Box0 + "/Targets/Drink", "look " + Box0 + "/Targets/Clean",
			"drag " + Slot + "0 " + Box1, "look " + Box1 + "/Targets/Food" }).ToArray());
		// With all six slots full, the sponge is refused with a call to make room first.
		Assert.Contains("Your inventory is full. Make room before you clean.", s[10]);
		Assert.Contains("started playing interactIntfFail", s[10]);
		Assert.Equal(2, s[15].Split("interactIntfFail").Length - 1);
		Assert.Contains("started playing waterInBowl_01", s[15]);
		Assert.Equal(3, s[20].Split("foodInBowl_01").Length - 1);
		Assert.Contains("interactIntfFail", s[20]);
		// Food was dropped four times and the fourth drop was refused, so the Food bowl stops at
		// 3. Water went in once and its second drop was refused, so Drink shows 1. Clean stays at
		// 0.
		Assert.Contains("fill: 3", s[21]);
		Assert.Contains("fill: 1", s[22]);
		Assert.Contains("fill: 0", s[23]);
		// Box1 is not in focus, so the drop is refused and its Food bowl stays at 0.
		Assert.Contains("cannot drop item in box which does not have the camera focus", s[24]);
		Assert.Contains("fill: 0", s[25]);
	}

	[Fact]
	public void ATreatDroppedOnThePosingAnimalTakesItToTheTreatSpot()
	{
		string[] s = Play(Take(Box0, "Treat").Concat(new[] { "wait 1", "drag " + Slot + "0 " + Rex + "/Collider", "look " + Rex,
			Leave, "click UI/IngameUI/BtnAchievements", "look" }).ToArray());
		Assert.Contains("m_target: SpecialFood", s[6]);
		Assert.Contains("TREATS/Progress/Count \"1 / 3\"", s[9]);
	}

	[Fact]
	public void TreatsAreForTheirSpeciesAndTheAnimalMustPose()
	{
		string[] s = Play(Take(Box0, "GoatTreat", "Treat").Concat(new[] { "wait 1",
			"drag " + Slot + "0 " + Rex + "/Collider", "look " + Rex, "look", "tap " + Rex + "/Collider", "drag " + Slot + "1 " + Rex + "/Collider",
			"look " + Rex, Leave, "click UI/IngameUI/BtnAchievements", "look" }).ToArray());
		Assert.Contains("m_target: Pose", s[7]);
		Assert.Contains("started playing BuyItemFailed", s[8]);
		Assert.DoesNotContain("m_target: SpecialFood", s[11]);
		// The goat treat is refused, and the dog treat comes after the tap has moved Rex from Pose
		// to Touched, so neither treat counts.
		Assert.Contains("TREATS/Progress/Count \"0 / 3\"", s[14]);
	}

	[Fact]
	public void TappedWhilePosingTheAnimalComesToTheTouchSpot()
	{
		string[] s = Play("tap " + Box0, "look " + Rex, "tap " + Rex + "/Collider", "look " + Rex);
		Assert.Contains("m_target: Pose", s[1]);
		Assert.Contains("m_target: Touched", s[3]);
	}

	[Fact]
	public void AnimalsBowlsAndTheInventoryLastAcrossARestart()
	{
		string data = SavedGame();
		Run(data, Take(Box0, "Food").Concat(new[] { "drag " + Slot + "0 " + Box0, "quit" }).ToArray());
		string[] s = Run(data, "look " + Box0 + "/Targets/Food", "look " + Slot + "0/Item", "look");
		Assert.Contains("fill: 1", s[0]);
		// The first run quits after one food drop; the second run on the same folder still finds
		// the filled bowl, the food in slot 0 and both names.
		Assert.Contains("sprite: food", s[1]);
		Assert.Contains("UI/Names/Label(Clone) \"Rex\"", s[2]);
		Assert.Contains("UI/Names/Label(Clone) \"Bella\"", s[2]);
	}
}
