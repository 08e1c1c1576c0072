/*
 * These tests cover coins, shop, achievements, store, rewarded videos and the special offer. Each
 * runs the player on a data folder that SavedGame writes with slot 0 past the tutorial. Runs are
 * built from fixed command arrays, Continue to enter the game and EarnTen for ten coins, joined by
 * Concat. Each transcript is split at every "> look" echo, so looks[1] is the first look's output.
 * One test drives Player.Program directly and resets the player loop and data path in finally.
 * Others read the saved game back with SavedGames.Read to check what was stored.
 */
using Player.Scenes;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.StandIn;
using Xunit;

// Coins, the deco shop, achievements, the store, rewarded videos and the special offer.
public class ShopTests
{
	// the first start, continuing slot 0; the version's news (shown once) closed
	static readonly string[] Continue = { "click UI/Request/BtnYes", "click UI/StartMenu/BtnStart", "click UI/Savegames/Slot0/BtnContinue", News };
	/// <summary>
	/// As a const, News already has its value when the static array above is initialised, even
	/// though it is declared later.
	/// </summary>
	const string News = "click UI/Popups/Windows/News/BtnClose";
	// the professor's achievement (ask once) pays 10 coins
	static readonly string[] EarnTen = { "tap Shelter/Professor", "click UI/Popups/Windows/IconText/BtnClose", "click UI/IngameUI/BtnAchievements",
		"click UI/Achievements/Scroll/List/PROF/BtnRedeem", "wait 3", "click UI/Achievements/BtnClose" };
	/// <summary>
	/// Path prefix of the deco shop's entries; each entry's name follows it.
	/// </summary>
	const string Grid = "UI/DecoShop/Scroll/Grid/";

	// a data folder whose slot 0 holds a game past the tutorial on _day with _animals, written as the game writes it
	internal static string SavedGame(int _day, params AnimalSaveData[] _animals)
	{
		// Without animals, _animals is an empty array and the saved game holds no animals. Other
		// test classes also build their data folders with this method.
		return SavedGames.Write(_day, false, s => s.animalData = _animals);
	}

	static string Run(string _data, string[] _first, params string[] _then)
	{
		// _first runs before _then, in order, as one command list.
		return PlayerRun.Run(_data, Concat(_first, _then));
	}

	static string[] Concat(params string[][] _parts)
	{
		// Joins the arrays in order: {a, b} and {c} give {a, b, c}.
		return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.SelectMany(_parts, p => p));
	}

	[Fact]
	public void RedeemedCoinsFlyToTheCounterAndCountOnArrival()
	{
		string run = Run(SavedGame(1), Continue, "tap Shelter/Professor", "click UI/Popups/Windows/IconText/BtnClose", "click UI/IngameUI/BtnAchievements",
			"click UI/Achievements/Scroll/List/PROF/BtnRedeem", "look", "look UI/FlyingCoins", "wait 3", "look", "look UI/FlyingCoins");
		string[] looks = run.Split("> look");
		// Right after redeeming, the counter still shows 0 while the ten coins are in flight.
		Assert.Contains("UI/IngameUI/Coins/Count \"0\"", looks[1]);
		Assert.Contains("coins: [10]", looks[2]);
		// After three seconds the coins have arrived: the counter shows 10 and the arrival sound
		// plays.
		Assert.Contains("UI/IngameUI/Coins/Count \"10\"", looks[3]);
		Assert.Contains("UI/Achievements/Coins \"10\"", looks[3]);
		Assert.Contains("started playing coinsReceived", looks[3]);
		Assert.Contains("coins: [0]", looks[4]);
		Assert.DoesNotContain("SpecialOffer", run);
	}

	[Fact]
	public void TheDecoShopPreviewsBuysAndKeepsADeco()
	{
		string data = SavedGame(1);
		// With ten coins earned, the lamp costs 8. Opening its buy popup shows the lamp in the
		// shelter as a preview, and closing the popup hides it again. Buying it leaves 2 coins.
		string run = Run(data, Continue, Concat(EarnTen, new[] { "click UI/IngameUI/BtnDeco", "look", "click " + Grid + "lamp/Buy", "look", "look Game/DecoContainer/Lamp",
			"click UI/Popups/Windows/BuyDeco/BtnClose", "look Game/DecoContainer/Lamp", "click " + Grid + "lamp/Buy", "click UI/Popups/Windows/BuyDeco/BtnYes", "look",
			"click UI/DecoShop/BtnClose", "click UI/IngameUI/BtnAchievements", "look", "quit" }));
		string[] looks = run.Split("> look");
		Assert.Contains(Grid + "plant/Buy/Price \"5\"", looks[1]);
		Assert.Contains(Grid + "lamp/Buy/Price \"8\"", looks[1]);
		Assert.Contains(Grid + "radio/LowCoins/Price \"20\"", looks[1]);
		Assert.Contains("BuyDeco/Text0 \"A cosy lamp for the shelter. Buy it?\"", looks[2]);
		Assert.Contains("BuyDeco/Text1 \"8\"", looks[2]);
		Assert.Contains("Game/DecoContainer/Lamp: active", looks[3]);
		Assert.Contains("Game/DecoContainer/Lamp: inactive", looks[4]);
		Assert.Contains("UI/IngameUI/Coins/Count \"2\"", looks[5]);
		Assert.Contains(Grid + "lamp/Bought \"In your shelter\"", looks[5]);
		// With 2 coins left, the plant's price of 5 is now shown as too expensive.
		Assert.Contains(Grid + "plant/LowCoins/Price \"5\"", looks[5]);
		// Buying a deco makes the deco achievement redeemable.
		Assert.Contains("List/DECO/BtnRedeem [button]", looks[6]);

		// A second start on the same data shows the lamp still placed and marked bought.
		string again = PlayerRun.Run(data, "click UI/StartMenu/BtnStart", "click UI/Savegames/Slot0/BtnContinue", "look Game/DecoContainer/Lamp", "click UI/IngameUI/BtnDeco", "look");
		Assert.Contains("Game/DecoContainer/Lamp: active", again);
		Assert.Contains(Grid + "lamp/Bought", again);
	}

	[Fact]
	public void WhileTheTutorialRunsOnlyItsDecoCanBeBought()
	{
		// With 0 coins, the tutorial's plant can still be bought while the lamp is shown as too
		// expensive. The IconText close answers a tutorial popup before the purchase is confirmed.
		string run = PlayerRun.Run(PlayerRun.NewDataDir(), "click UI/Request/BtnYes", "click UI/StartMenu/BtnStart", "click UI/IngameUI/BtnDeco", "look",
			"click " + Grid + "plant/Buy", "click UI/Popups/Windows/IconText/BtnClose", "click UI/Popups/Windows/BuyDeco/BtnYes", "look");
		string[] looks = run.Split("> look");
		Assert.Contains("UI/IngameUI/Coins/Count \"0\"", looks[1]);
		Assert.Contains(Grid + "plant/Buy [button]", looks[1]);
		Assert.Contains(Grid + "lamp/LowCoins/Price \"8\"", looks[1]);
		Assert.DoesNotContain(Grid + "lamp/Buy", looks[1]);
		Assert.Contains(Grid + "plant/Bought", looks[2]);
	}

	[Fact]
	public void GameEventsMoveAchievementsWhichShowProgressCompletionAndRedemption()
	{
		// A day-3 save: binning one dirt item moves the waste achievement to 1 of 3, and asking
		// the professor once completes his achievement.
		string run = Run(SavedGame(3), Continue, "tap Shelter/Shelf", "tap Shelter/Shelf/Items/Dirt/Collider", "drag UI/Inventory/Slot0 Shelter/Shelf/Bin",
			"click UI/Inventory/BtnLeave", "tap Shelter/Professor", "click UI/Popups/Windows/IconText/BtnClose", "click UI/IngameUI/BtnAchievements", "look",
			"click UI/Achievements/Scroll/List/PROF/BtnRedeem", "wait 3", "look");
		string[] looks = run.Split("> look");
		Assert.Contains("List/DAYS/Progress/Count \"2 / 3\"", looks[1]);
		Assert.Contains("List/WASTE/Progress/Count \"1 / 3\"", looks[1]);
		Assert.Contains("List/PROF/BtnRedeem [button]", looks[1]);
		Assert.Contains("List/PROF/Reward/Coins \"10\"", looks[1]);
		// The notifier counts achievements that are waiting to be redeemed.
		Assert.Contains("BtnAchievements/Notifier/Count \"1\"", looks[1]);
		Assert.DoesNotContain("List/CHILD", looks[1]);
		Assert.Contains("List/PROF/Redeemed \"Done\"", looks[2]);
		Assert.Contains("UI/IngameUI/Coins/Count \"10\"", looks[2]);
	}

	[Fact]
	public void TheStoreSellsTheGoatForCoinsAndDeclinesMoney()
	{
		string data = SavedGame(1);
		// The store is first opened from the start menu, where the bundles lack the goat. Tapping
		// Box2 in the game opens the goat's entry. With 0 coins the coin purchase is refused, and
		// the money purchase is declined. After earning ten coins the goat is bought with coins.
		string run = Run(data, new[] { "click UI/Request/BtnYes", "click UI/StartMenu/BtnStore", "click UI/Store/BtnBundles", "look", "click UI/Store/BtnClose",
			"click UI/StartMenu/BtnStart", "click UI/Savegames/Slot0/BtnContinue", News, "tap Shelter/Boxes/Box2", "look",
			"click UI/Store/Selection/BtnBuyCoins/Button", "look", "click UI/Store/Confirm/BtnOK",
			"click UI/Store/Selection/BtnBuy/Button", "look", "click UI/Store/BtnClose", "click UI/Inventory/BtnLeave" },
			Concat(EarnTen, new[] { "click UI/IngameUI/BtnStore", "click UI/Store/Selection/BtnBuyCoins/Button", "look", "click UI/Store/BtnBundles", "look",
				"click UI/Store/BtnAnimals", "click UI/Store/Selection/BtnBuyCoins/Button", "click UI/Store/Confirm/BtnYes", "look", "quit" }));
		string[] looks = run.Split("> look");
		Assert.Contains("Entry(Clone)/Description \"Full version\"", looks[1]);
		Assert.Contains("Entry(Clone)/Description \"No ads\"", looks[1]);
		Assert.DoesNotContain("\"Goat\"", looks[1]);
		Assert.Contains("Entry(Clone)/Description \"Goat\"", looks[2]);
		Assert.Contains("Selection/Title \"A goat moves into your shelter.\"", looks[2]);
		// With too few coins, the only answer is OK.
		Assert.Contains("Confirm/Message \"This costs 10 coins, but you have only 0.\"", looks[3]);
		Assert.Contains("Confirm/BtnOK [button]", looks[3]);
		Assert.DoesNotContain("Confirm/BtnYes", looks[3]);
		// The decline may print on either side of this look, so both outputs are searched.
		Assert.Contains("purchase goat: payment declined", looks[3] + looks[4]);
		Assert.Contains("Selection/BtnBuy/Button [button]", looks[4]);
		Assert.Contains("Confirm/Message \"Buy this for 10 coins?\"", looks[5]);
		Assert.Contains("Confirm/BtnNo [button]", looks[5]);
		// another category answers the coin question no: it can't buy a bundle sold for money only
		Assert.DoesNotContain("Confirm/Message", looks[6]);
		Assert.Contains("Entry(Clone)/Bought/Text \"Bought\"", looks[7]);
		Assert.Contains("UI/Store/Coins \"0\"", looks[7]);
		Assert.Contains("UI/IngameUI/Coins/Count \"0\"", looks[7]);
		Assert.DoesNotContain("Selection/BtnBuyCoins", looks[7]);
		// The goat is in the saved game's animal data after the quit.
		Assert.Contains(SavedGames.Read(data).animalData, a => a.properties.animalType == AnimalType.Goat);

		// The store opened from the start menu of a later start still shows the goat as bought and
		// 0 coins.
		string again = PlayerRun.Run(data, "click UI/StartMenu/BtnStore", "look");
		Assert.Contains("Entry(Clone)/Bought/Text \"Bought\"", again);
		Assert.Contains("UI/Store/Coins \"0\"", again);
	}

	[Fact]
	public void TheHelperVideoCleansEveryBoxAndTheDoctorHealsEveryAnimal()
	{
		// Health 0 makes the dog sick, so the doctor has an animal to heal.
		AnimalSaveData sick = new AnimalSaveData { prefabId = 1, properties = new Properties { animalType = AnimalType.Dog, health = 0 }, fill = new int[7] };
		string data = SavedGame(1, sick);
		string run = Run(data, Continue, "wait 1", "look", "click UI/IngameUI/BtnHelper", "click UI/Popups/Windows/SimpleRequest/BtnNo", "look Shelter/Boxes/Box0/Targets/Clean",
			"click UI/IngameUI/BtnHelper", "look", "click UI/Popups/Windows/SimpleRequest/BtnYes", "look", "look Shelter/Boxes/Box0/Targets/Clean",
			"look Shelter/Boxes/Box2/Targets/Clean", "click UI/IngameUI/BtnDoctor", "click UI/Popups/Windows/SimpleRequest/BtnYes", "quit");
		string[] looks = run.Split("> look");
		Assert.Contains("UI/IngameUI/BtnHelper [button]", looks[1]);
		Assert.Contains("UI/IngameUI/BtnDoctor [button]", looks[1]);
		// After the helper is refused, the box's cleanliness target is still at 0.
		Assert.Contains("fill: 0", looks[2]);
		Assert.Contains("Text0 \"Watch a video and a helper cleans all boxes?\"", looks[3]);
		// The video line may print on either side of this look, so both outputs are searched.
		Assert.Contains("[IronSource] rewarded video DefaultRewardedVideo", looks[3] + looks[4]);
		Assert.DoesNotContain("BtnHelper", looks[4]);
		Assert.Contains("started playing cleanup on Game", looks[4]);
		Assert.Contains("fill: 1", looks[5]);
		// One video cleans every box: Box0 and Box2 both show fill 1.
		Assert.Contains("fill: 1", looks[6]);
		Assert.Contains("[IronSource] rewarded video RewardedVideoDoctor", run);
		// After the doctor's video and the quit, the saved dog's health is set to
		// Properties.healthChecked.
		Assert.Equal(Properties.healthChecked, SavedGames.Read(data).animalData[0].properties.health);
	}

	[Fact]
	public void WithAdsFreeOwnedTheHelperCostsTwoCoinsInsteadOfAVideo()
	{
		string data = SavedGame(1);
		// the test's own purchase: the billing stand-in reports the no-ads item paid when the store starts (a restore)
		string old = Application.persistentDataPath;
		// The no-ads item is marked paid before the start, so the store reports it as already
		// bought when it starts.
		UnityPurchasing.MarkPaidForTest(GameScene.kSpecialOfferStoreId);
		try
		{
			Player.Program.Start(data);
			Player.Program.Execute("click UI/Request/BtnYes");
			Player.Program.Execute("quit");
		}
		finally
		{
			// Clearing the paid mark and resetting the loop keeps this purchase and the running
			// player out of later runs.
			UnityPurchasing.ClearPaidForTest();
			PlayerLoop.Reset();
			PlayerLoop.SetDataPath(old);
		}

		// The run starts without the request popup, since the start above was the first.
		string run = Run(data, new[] { "click UI/StartMenu/BtnStart", "click UI/Savegames/Slot0/BtnContinue", News },
			Concat(EarnTen, new[] { "click UI/IngameUI/BtnHelper", "look", "click UI/Popups/Windows/SimpleRequest/BtnYes", "look" }));
		string[] looks = run.Split("> look");
		Assert.Contains("Text0 \"Let a helper clean all boxes for 2 coins?\"", looks[1]);
		// Ten earned coins minus the helper's two leave 8, and no video plays.
		Assert.Contains("UI/IngameUI/Coins/Count \"8\"", looks[2]);
		Assert.Contains("started playing cleanup on Game", looks[2]);
		Assert.DoesNotContain("[IronSource] rewarded video", run);
	}

	[Fact]
	public void TheSpecialOfferStartsOnItsDayWithPopupCountdownAndUnpaidBilling()
	{
		// A save on the offer day shows the offer popup on continuing; buying it is declined.
		string data = SavedGame(GameScene.kSpecialOfferDay);
		string run = PlayerRun.Run(data, "click UI/Request/BtnYes", "click UI/StartMenu/BtnStart", "click UI/Savegames/Slot0/BtnContinue", "look",
			"click UI/Popups/Windows/SpecialOffer/BtnBuy", "click UI/Popups/Windows/SpecialOffer/BtnClose", News, "wait 30", "look",
			"click UI/IngameUI/BtnSpecialOffer", "click UI/Store/BtnBundles", "look");
		string[] looks = run.Split("> look");
		Assert.Contains("SpecialOffer/Title \"Special offer: no ads!\"", looks[1]);
		Assert.Contains("SpecialOffer/Point2 \"Helper and doctor for 2 coins\"", looks[1]);
		Assert.Contains("SpecialOffer/BtnBuy [button]", looks[1]);
		Assert.Contains("purchase noads: payment declined", looks[1]);
		// After 30 seconds the button's hours:minutes countdown must read between 47:50 and 47:59.
		Assert.Matches("BtnSpecialOffer/Time \"47:5\\d\"", looks[2]);
		Assert.Contains("Timer/Text \"Offer\"", looks[3]);
		// The store's countdown adds seconds to the same reading.
		Assert.Matches("Countdown/Time \"47:5\\d:\\d\\d\"", looks[3]);

		// the offer runs on: the next start shows no popup for it
		string again = PlayerRun.Run(data, "click UI/StartMenu/BtnStart", "click UI/Savegames/Slot0/BtnContinue", "look");
		Assert.Contains("UI state: ingame", again);
		Assert.DoesNotContain("SpecialOffer/Title", again);
	}
}
