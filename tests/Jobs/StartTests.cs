/*
 * Runs the player through PlayerRun.Run on a fresh data folder and checks the printed transcript.
 * A second run on the same folder starts from what the first one left there: the answered request
 * and the written savegame.
 */
using Xunit;

// Start the game, begin a new one, options, quit saves.
public class StartTests
{
	[Fact]
	public void FirstStartAsksThenShowsTheMenuAndALaterStartGoesStraightThere()
	{
		string data = PlayerRun.NewDataDir();
		// The comma value is rejected with a message, and the commands after it still run, as the
		// menu checks below show.
		string first = PlayerRun.Run(data, "look", "wait 1,5", "click UI/Request/BtnYes", "look");
		Assert.Contains("UI/Request/BtnYes [button]", first);
		Assert.Contains("not a number of seconds: 1,5", first);
		// Only the text from the click on is searched, so the checks see the menu that the answer
		// brought.
		string menu = first.Substring(first.IndexOf("> click"));
		Assert.Contains("UI/StartMenu/BtnStart [button]", menu);
		Assert.Contains("UI/StartMenu/BtnCrosspromo/Label \"News\"", menu);
		Assert.Contains("started playing theme on Music", menu);

		string later = PlayerRun.Run(data, "look");
		Assert.DoesNotContain("UI/Request", later);
		Assert.Contains("UI/StartMenu/BtnStart [button]", later);
	}

	[Fact]
	public void NewGameShowsTheHudAndStartsTheTutorialAndQuitSavesIt()
	{
		string data = PlayerRun.NewDataDir();
		string game = PlayerRun.Run(data, "click UI/Request/BtnYes", "click UI/StartMenu/BtnStart", "look", "quit");
		Assert.Contains("UI state: ingame", game);
		Assert.Contains("IngameUI/Coins/Count \"0\"", game);
		Assert.Contains("DayCounter/Number \"1\"", game);
		Assert.Contains("Welcome to the animal shelter!", game);
		Assert.True(System.IO.File.Exists(System.IO.Path.Combine(data, "savegame0.save")));

		string again = PlayerRun.Run(data, "click UI/StartMenu/BtnStart", "look", "click UI/Savegames/Slot0/BtnContinue", "look");
		Assert.Contains("UI state: savegames", again);
		// Only the output after the continue click is searched, so the ingame state found is the
		// one that continuing slot 0 brought.
		Assert.Contains("UI state: ingame", again.Substring(again.IndexOf("BtnContinue\n")));
	}
}
