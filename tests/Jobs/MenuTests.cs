/*
 * These tests run the player on a data folder with a list of typed commands and check the printed
 * transcript, in which each command is echoed as "> command". After and Looks cut that transcript
 * at the echoes, so each assertion sees only the output of one step. Several tests start a second
 * run on the same folder to check that choices, sign-in and shown news carry over between starts.
 * RunWith adds a locale and command-line options such as --version, --offline or --debug.
 */
using System.Linq;
using Xunit;

// Menus, options, services and the small UI components.
public class MenuTests
{
	/// <summary>
	/// Path prefix of the options window; kLoggedIn is the sign-in mark under its services button.
	/// </summary>
	const string kOptions = "UI/Popups/Windows/Options/";
	const string kLoggedIn = kOptions + "Buttons/BtnServices/LoggedIn";

	// the output from the command's echo on
	static string After(string _run, string _command)
	{
		// Takes the text from the first echo of _command to the end, so later commands' output is
		// included. If the echo is missing, IndexOf gives -1 and Substring throws.
		return _run.Substring(_run.IndexOf("> " + _command + "\n"));
	}

	// what each look (or look PATH) printed, [1] the first
	static string[] Looks(string _run)
	{
		// Element 0 holds everything before the first look. Each later piece is cut at the next
		// echoed prompt, so it holds one look's output. For example, "x\n> look\nA\n> click b\n>
		// look\nB" gives "x\n", "\nA" and "\nB".
		string[] looks = _run.Split("> look");
		for (int i = 1; i < looks.Length; i++)
			looks[i] = looks[i].Split("\n> ")[0];
		return looks;
	}

	[Fact]
	public void OptionsSwitchMusicAndSoundKeepTheChoiceAndOpenCreditsPolicyAndContact()
	{
		// A fresh folder makes this the first start, which shows the request popup answered below.
		string data = PlayerRun.NewDataDir();
		string run = PlayerRun.Run(data, "click UI/Request/BtnYes", "click UI/StartMenu/BtnOptions",
			"click " + kOptions + "Buttons/BtnMusicOff", "wait 2", "look Audio/Music", "look",
			"click " + kOptions + "Buttons/BtnMusicOn", "look",
			"click " + kOptions + "Buttons/BtnSoundOff", "click " + kOptions + "Buttons/BtnMusicOff", "look",
			"click " + kOptions + "Buttons/BtnCredits", "look", "click " + kOptions + "Credits/BtnBack",
			"click " + kOptions + "Buttons/BtnPolicy", "click " + kOptions + "Buttons/BtnContact", "click " + kOptions + "BtnClose", "look");
		string[] looks = Looks(run);
		// With music off, the track's time is still 0 after two seconds of waiting.
		Assert.Contains("time: 0\n", looks[1]);
		Assert.Contains("Buttons/BtnMusicOn [button]", looks[2]);
		Assert.DoesNotContain("BtnMusicOff", looks[2]);
		Assert.Contains("started playing theme on Music", looks[3]);
		Assert.Contains("Buttons/BtnSoundOn [button]", looks[4]);
		// With sound off, no sound line is printed.
		Assert.DoesNotContain("sound:", looks[4]);
		Assert.Contains("Credits/Text \"MeowCare", looks[5]);
		Assert.Contains("Credits/Version \"1.0.0\"", looks[5]);
		// The credits replace the option buttons while they are shown.
		Assert.DoesNotContain("Buttons/BtnPolicy [button]", looks[5]);
		// The policy and contact buttons print their links before the close, so the whole run is
		// searched for them.
		Assert.Contains("[OpenURL] http://www.app-publisher.example/en/company/privacy-policy/", run);
		Assert.Contains("[OpenURL] mailto:support@petworld.example?subject=Petworld", run);
		Assert.DoesNotContain("Options/BtnClose", looks[6]);

		// The second start on the same folder shows no request popup, so the run begins at the
		// start menu.
		string next = PlayerRun.Run(data, "click UI/StartMenu/BtnOptions", "look");
		// No theme starts, so the music-off choice was kept.
		Assert.DoesNotContain("theme", next);
		Assert.Contains("Buttons/BtnMusicOn [button]", next);
		Assert.Contains("Buttons/BtnSoundOn [button]", next);
	}

	[Fact]
	public void GameServicesSignInAndOutFromTheOptionsTheMarkFollowsAndReachedAchievementsAreReported()
	{
		string data = PlayerRun.NewDataDir();
		string run = PlayerRun.Run(data, "click UI/Request/BtnNo", "click UI/StartMenu/BtnOptions", "look " + kLoggedIn,
			"click " + kOptions + "Buttons/BtnServices", "look " + kLoggedIn);
		// This output starts at the first look, taken before signing in, which prints inactive.
		Assert.Contains(kLoggedIn + ": inactive", After(run, "look " + kLoggedIn));
		// This output starts at the click, so it holds only the second look, which prints active.
		Assert.Contains(kLoggedIn + ": active", After(run, "click " + kOptions + "Buttons/BtnServices"));

		// signed in at the next start; signing out hides the mark at once
		string next = PlayerRun.Run(data, "click UI/StartMenu/BtnOptions", "look " + kLoggedIn,
			"click " + kOptions + "Buttons/BtnServices", "look " + kLoggedIn, "click " + kOptions + "Buttons/BtnAchievements");
		Assert.Contains(kLoggedIn + ": active", After(next, "look " + kLoggedIn));
		Assert.Contains(kLoggedIn + ": inactive", After(next, "click " + kOptions + "Buttons/BtnServices"));
		Assert.Contains("[GooglePlayGames] would open the achievements UI", next);

		// past the tutorial, the professor's achievement is reported only once signed in
		string game = PlayerRun.Run(ShopTests.SavedGame(1), "click UI/Request/BtnNo", "click UI/StartMenu/BtnStart", "click UI/Savegames/Slot0/BtnContinue",
			"key Escape", "tap Shelter/Professor", "key Escape", "click UI/IngameUI/BtnHome", "click " + kOptions + "Buttons/BtnServices", "key Escape", "tap Shelter/Professor");
		// No report appears in the output before signing in.
		Assert.DoesNotContain("ReportProgress", game.Substring(0, game.IndexOf("> click UI/IngameUI/BtnHome")));
		// Only the output from the last professor tap onward is searched.
		Assert.Contains("[Social] ReportProgress YOUR_ACHIEVEMENT_ID_QUESTION_MASTER 100", game.Substring(game.LastIndexOf("> tap Shelter/Professor")));
	}

	[Fact]
	public void PopupsQueueTheBackKeyClosesFirstTheButtonsAnswerTheCallersAndANoticeClosesItself()
	{
		// the options wait behind the tutorial's welcome; the back key closes the welcome, the tutorial hears it and
		// its next popup waits behind the options
		string run = PlayerRun.Run(PlayerRun.NewDataDir(), "click UI/Request/BtnYes", "click UI/StartMenu/BtnStart",
			"click UI/IngameUI/BtnHome", "look", "key Escape", "look", "key Escape", "look");
		// looks[1] shows the welcome alone; after the first Escape, looks[2] shows the options;
		// after the second, looks[3] shows the tutorial's next popup.
		string[] looks = Looks(run);
		Assert.Contains("IconText/Text0 \"Welcome", looks[1]);
		Assert.DoesNotContain("Options/BtnClose", looks[1]);
		Assert.Contains("Options/BtnClose [button]", looks[2]);
		Assert.DoesNotContain("IconText/Text0", looks[2]);
		Assert.Contains("IconText/Text0 \"Look, a new dog has arrived!", looks[3]);

		// past the tutorial: the helper's question (no keeps the helper, yes plays the video); a full inventory's notice
		AnimalSaveData dog = new AnimalSaveData { prefabId = 0, properties = new Properties { animalType = AnimalType.Dog, health = 10 }, fill = new int[7] };
		string game = PlayerRun.Run(ShopTests.SavedGame(1, dog), "click UI/Request/BtnYes", "click UI/StartMenu/BtnStart", "click UI/Savegames/Slot0/BtnContinue", "key Escape",
			"click UI/IngameUI/BtnHelper", "click UI/Popups/Windows/SimpleRequest/BtnNo", "look",
			"click UI/IngameUI/BtnHelper", "click UI/Popups/Windows/SimpleRequest/BtnYes", "look",
			"tap Shelter/Shelf", "drag Shelter/Shelf/Items/Food/Collider UI/Inventory/Slot0", "drag Shelter/Shelf/Items/Water/Collider UI/Inventory/Slot1",
			"drag Shelter/Shelf/Items/Treat/Collider UI/Inventory/Slot2", "drag Shelter/Shelf/Items/Brush/Collider UI/Inventory/Slot3",
			"drag Shelter/Shelf/Items/Ball/Collider UI/Inventory/Slot4", "drag Shelter/Shelf/Items/Sponge/Collider UI/Inventory/Slot5",
			"click UI/Inventory/BtnLeave", "tap Shelter/Boxes/Box0", "drag UI/Inventory/Slot5 Shelter/Boxes/Box0/Targets/Clean", "look", "wait 3", "look");
		looks = Looks(game);
		Assert.Contains("UI/IngameUI/BtnHelper [button]", looks[1]);
		// Between the answer no and the next look, no video is played.
		Assert.DoesNotContain("[IronSource]", After(game, "click UI/Popups/Windows/SimpleRequest/BtnNo").Split("> look")[0]);
		Assert.Contains("[IronSource] rewarded video", After(game, "click UI/Popups/Windows/SimpleRequest/BtnYes"));
		// After the video the helper button is gone.
		Assert.DoesNotContain("BtnHelper [button]", looks[2]);
		Assert.Contains("SimpleText/Text0 \"Your inventory is full.", looks[3]);
		// Three seconds later the notice has closed without any input.
		Assert.DoesNotContain("SimpleText", looks[4]);
	}

	[Fact]
	public void TheNewsShowAfterTheTutorialOncePerVersionAndTheCrossPromoButtonShowsItsBanners()
	{
		// During the tutorial the news stay hidden, while the cross-promo button still shows its
		// banners.
		string tutorial = PlayerRun.Run(PlayerRun.NewDataDir(), "click UI/Request/BtnYes", "click UI/StartMenu/BtnCrosspromo", "click UI/StartMenu/BtnStart", "look");
		Assert.Contains("[CrossPromo] Show", tutorial);
		Assert.Contains("IconText/Text0 \"Welcome", tutorial);
		Assert.DoesNotContain("News/", tutorial);

		string data = ShopTests.SavedGame(1);
		string[] continued = { "click UI/StartMenu/BtnStart", "click UI/Savegames/Slot0/BtnContinue", "look" };
		// The first start past the tutorial shows this version's news, the next start on the same
		// data does not, and a start with another version shows them again.
		Assert.Contains("News/Text0 \"New in this version", PlayerRun.Run(data, new[] { "click UI/Request/BtnYes" }.Concat(continued).ToArray()));
		Assert.DoesNotContain("News/", PlayerRun.Run(data, continued));
		Assert.Contains("News/Text0 \"New in this version", PlayerRun.RunWith(data, "en_US.UTF-8", new[] { "--version", "1.1" }, continued));
	}

	[Fact]
	public void LabelsTakeTheTextsAndTheLanguagesFontsAndThePolicyFollowsTheLanguage()
	{
		// The English locale with version 2.3 checks the label's text and font, the counter's own
		// font and the English policy link.
		string english = PlayerRun.RunWith(PlayerRun.NewDataDir(), "en_US.UTF-8", new[] { "--version", "2.3" }, "click UI/Request/BtnYes",
			"look", "look OptionsMenu/BtnPolicy/Label", "look UI/StartMenu/BtnStore/Notifier/Count", "click OptionsMenu/BtnPolicy");
		Assert.Contains("OptionsMenu/BtnPolicy/Label \"Privacy\"", english);
		Assert.Contains("OptionsMenu/Version \"v2.3\"", english);
		Assert.Contains("font: English", After(english, "look OptionsMenu/BtnPolicy/Label"));
		Assert.Contains("font: Fonts/counter", After(english, "look UI/StartMenu/BtnStore/Notifier/Count"));
		Assert.Contains("[OpenURL] http://www.app-publisher.example/en/company/privacy-policy/", english);

		// Under the German locale the same label takes the German font and the policy opens the
		// German link.
		string german = PlayerRun.RunWith(PlayerRun.NewDataDir(), "de_DE.UTF-8", new string[0], "click UI/Request/BtnYes",
			"look OptionsMenu/BtnPolicy/Label", "click OptionsMenu/BtnPolicy");
		Assert.Contains("font: German", german);
		Assert.Contains("[OpenURL] http://www.app-publisher.example/de/unternehmen/datenschutz/", german);
	}

	[Fact]
	public void OfflineHidesTheCrossPromoShowsTheNoteAndTurnsOffTheStoresMoneyButton()
	{
		// The same commands run online and then with --offline, so only the network state differs.
		string[] commands = { "click UI/Request/BtnYes", "click UI/StartMenu/BtnStore", "look" };
		string online = PlayerRun.Run(PlayerRun.NewDataDir(), commands);
		Assert.Contains("UI/StartMenu/BtnCrosspromo [button]", online);
		Assert.DoesNotContain("UI/StartMenu/Offline", online);
		Assert.Contains("Selection/BtnBuy/Button [button]", online);

		string offline = PlayerRun.RunWith(PlayerRun.NewDataDir(), "en_US.UTF-8", new[] { "--offline" }, commands);
		Assert.DoesNotContain("BtnCrosspromo", offline);
		Assert.Contains("UI/StartMenu/Offline \"You are offline.", offline);
		// Offline, the money purchase is not interactable and shows "---" as its price, while
		// buying with coins still works.
		Assert.Contains("Selection/BtnBuy/Button [button, not interactable]", offline);
		Assert.Contains("Selection/BtnBuy/Button/Price \"---\"", offline);
		Assert.Contains("Selection/BtnBuyCoins/Button [button]", offline);
	}

	[Fact]
	public void TheStateChangesBehindTheOverlayAndTheTutorialHighlightTurns()
	{
		string run = PlayerRun.Run(ShopTests.SavedGame(1), "click UI/Request/BtnYes", "click UI/StartMenu/BtnStart", "click UI/Savegames/Slot0/BtnContinue", "key Escape",
			"tap Shelter/Shelf", "look UI/Overlay/Standard", "look", "wait 1", "look UI/Overlay/Standard", "look");
		string[] looks = Looks(run);
		Assert.Contains("UI/Overlay/Standard: active", looks[1]);
		// Right after the tap, the overlay is up while the state is changing to shelf.
		Assert.Contains("UI state: ingame, changing to shelf", looks[2]);
		Assert.Contains("UI/Overlay/Standard: inactive", looks[3]);
		// One second later the overlay is off and the state line ends at shelf, with no change
		// pending.
		Assert.Contains("UI state: shelf\n", looks[4]);

		// the tutorial points at the inventory's leave button
		const string highlight = "look UI/Inventory/BtnLeave/TutorialHighlight";
		string tutorial = PlayerRun.Run(PlayerRun.NewDataDir(), "click UI/Request/BtnYes", "click UI/StartMenu/BtnStart", "key Escape", "key Escape",
			"tap Shelter/Boxes/Box0", "key Escape", highlight, "wait 1", highlight);
		looks = Looks(tutorial);
		// The first highlight look must print a numeric angle. The whole match is then looked for
		// in the second look.
		string angle = System.Text.RegularExpressions.Regex.Match(looks[1], "material: TutorialHighlight \\{_CurrentAngle=[0-9.]+\\}").Value;
		// Without a match, Value would be empty and the check below would not test the angle.
		Assert.NotEqual("", angle);
		// The exact first angle is absent a second later while an angle is still printed, so the
		// highlight has turned.
		Assert.DoesNotContain(angle, looks[2]);
		Assert.Contains("material: TutorialHighlight {_CurrentAngle=", looks[2]);
	}

	[Fact]
	public void TheStartScreenShowsTheOptionsMenuAndADevelopmentBuildItsOverlay()
	{
		string debug = PlayerRun.RunWith(PlayerRun.NewDataDir(), "en_US.UTF-8", new[] { "--debug" }, "click UI/Request/BtnYes", "look",
			"look UI/StartMenu/FullVersionHint", "click UI/StartMenu/BtnStart", "look");
		// Only a bare look echoes as "> look" followed by a newline, so this output starts at the
		// start screen's look.
		string start = After(debug, "look");
		Assert.Contains("OptionsMenu/BtnPolicy [button]", start);
		// The development overlay shows the platform, an FPS count in brackets and a memory
		// figure.
		Assert.Matches("DevOverlay/Text \"LinuxPlayer, .*\\(\\d+ FPS\\).*Mem: ", start);
		Assert.Contains("UI/StartMenu/FullVersionHint: inactive", debug);
		string game = After(debug, "click UI/StartMenu/BtnStart");
		// In the game the options menu is gone, but the overlay stays.
		Assert.DoesNotContain("OptionsMenu/", game);
		Assert.Contains("DevOverlay/Text", game);

		string release = PlayerRun.Run(PlayerRun.NewDataDir(), "click UI/Request/BtnYes", "look");
		// Without --debug, no overlay appears.
		Assert.DoesNotContain("DevOverlay", release);
	}
}
