/*
 * Plays the tutorial as command scripts through PlayerRun.Run and checks each look's output by its
 * position. One test instead builds a quest chain in-process on a running game. Looks splits a run
 * at every "> look", which also matches a look with a path, and drops the text before the first
 * one. So l[i] holds the (i+1)-th look's output together with everything the commands print up to
 * the next look. The in-process test starts the game with Player.Program.Start, feeds commands
 * through Execute, and restores the player loop and data path in a finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// The first day's tutorial (NWOTutorial) and the quest system (QuestHandler, PetworldTutorial).
public class TutorialTests
{
	/// <summary>
	/// Close shuts the icon-text popup and Leave presses the inventory's leave button. Each use of
	/// Stroke is one drag from the box's Board object onto the dog's collider.
	/// </summary>
	const string Close = "click UI/Popups/Windows/IconText/BtnClose", Leave = "click UI/Inventory/BtnLeave", Box = "Shelter/Boxes/Box0";
	const string Stroke = "drag " + Box + "/Board " + Box + "/3_Lucky/Collider";
	const string Shelf = "tap Shelter/Shelf", Wait = "wait 1", Arrow = "look UI/IngameUI/TutorialArea/Frame/Arrow", Continue = "click UI/Savegames/Slot0/BtnContinue";
	static readonly string[] NewGame = { "click UI/Request/BtnYes", "click UI/StartMenu/BtnStart" };
	// to quest 4, at the shelf: the welcome, Lucky's arrival, his box, the popup there, then the shelf
	static readonly string[] ToTheShelf = NewGame.Concat(new[] { Close, Close, "tap " + Box, Close, Leave, Shelf, Wait }).ToArray();

	static string[] Looks(string _run)
	{
		// Each element starts right after "> look", so it begins with that look's path, if any,
		// and then its output; element 0, the text before the first look, is dropped.
		return _run.Split("> look").Skip(1).ToArray();
	}

	[Fact]
	public void TheTutorialGuidesTheFirstDayStepByStepAllowingOnlyWhatEachStepAsks()
	{
		// One run over the whole first day. The asserts below index its looks, so adding or
		// removing any look command, with or without a path, shifts every later index.
		string run = PlayerRun.Run(PlayerRun.NewDataDir(), NewGame.Concat(new[] {
			"look", Close, "look", Close, "look", Arrow, "look Shelter/Shelf/Items/Brush",
			"tap Shelter/Professor", "tap Shelter/EndDay", Shelf, Wait, "look",
			"tap " + Box, "look", Close, "look UI/Inventory/BtnLeave/TutorialHighlight", Leave, Shelf, Wait, "look",
			"tap Shelter/Shelf/Items/Food/Collider", "tap Shelter/Shelf/Items/Water/Collider", "look", Leave, "tap " + Box, Wait,
			"drag UI/Inventory/Slot1 " + Box, "look " + Box + "/Targets/Drink", "drag UI/Inventory/Slot0 " + Box, "look", Close,
			"drag UI/Inventory/Slot1 " + Box, "look", "tap " + Box + "/Board", "look", "click UI/Clipboard/BtnCheckup", "click UI/Clipboard/Quiz/BtnAnswer2", "look", Close,
			"click UI/Inventory/BtnStroke", "drag Shelter/Professor " + Box + "/3_Lucky/Collider", Stroke, Stroke, Stroke, Stroke, Stroke, "look", Leave, "tap Shelter/Professor", "look", Close, "look", Close,
			"click UI/IngameUI/BtnVisitors", Wait, "tap " + Box, "click UI/Adoption/Animal/BtnAccept", "click UI/Popups/Windows/MatchSuccess/BtnClose",
			"click UI/Popups/Windows/Rating/BtnClose", "click UI/Popups/Windows/Rating/BtnClose", "look", Close, Leave, "look UI/IngameUI/BtnDeco/TutorialHighlight", "click UI/IngameUI/BtnDeco", "look",
			"click UI/DecoShop/Scroll/Grid/plant/Buy", "click UI/Popups/Windows/BuyDeco/BtnYes", "click UI/DecoShop/BtnClose", "look", Close,
			Shelf, Wait, "tap UI/Inventory/Slot0", "look", Close, Leave, "look", "look Shelter/Shelf/Items/Brush", "tap Shelter/EndDay", "look" }).ToArray());
		string[] l = Looks(run);
		Assert.Contains("IconText/Text0 \"Welcome to the animal shelter!", l[0]);
		Assert.Contains("UI/IngameUI/BtnStore [button, not interactable]", l[0]);
		Assert.Contains("Text0 \"Look, a new dog has arrived! His name is Lucky", l[1]);
		Assert.Contains("UI/TutorialHint \"Tap Lucky's box.\"", l[2]);
		Assert.DoesNotContain("IconText", l[2]);
		// l[3] is the look at the arrow and l[4] the look at the brush. The brush is hidden at
		// this step and shown by the end of the run, as l[24] checks.
		Assert.Contains("Arrow: active", l[3]);
		Assert.Contains("Brush: inactive", l[4]);
		// the professor, the exit and the shelf are not what this step asks for
		Assert.Contains("UI state: ingame", l[5]);
		Assert.DoesNotContain("IconText", l[5]);
		Assert.DoesNotContain("Clockout/Text0", l[5]);
		Assert.Contains("UI state: inBox", l[6]);
		Assert.Contains("Text0 \"Lucky is hungry and thirsty.", l[6]);
		Assert.Contains("TutorialHighlight: active", l[7]);
		Assert.Contains("UI state: shelf", l[8]);
		Assert.Contains("TutorialHint \"Tap the food and the water", l[8]);
		// l[9] follows taking both items from the shelf, so the hint has moved on to the box.
		Assert.Contains("TutorialHint \"Tap Leave, then tap Lucky's box.\"", l[9]);
		// feeding is asked for: the water is refused
		Assert.Contains("fill: 0", l[10]);
		// The sound may be printed by any command between this look and the next, since l[11]
		// covers them all.
		Assert.Contains("started playing interactIntfFail", l[11]);
		// Either of the two finish texts is accepted.
		Assert.Matches("Text0 \"(Well done! Look how happy he is.|Great! He was really hungry.)\"", l[11]);
		Assert.Contains("TutorialHint \"Tap the clipboard", l[12]);
		Assert.Contains("TutorialHint \"Lucky is ill. Tap Check-up", l[13]);
		Assert.Contains("TutorialHint \"Tap the hand, then stroke Lucky", l[14]);
		// Checked on the whole run rather than on one look, because the message belongs to the
		// drag that starts on the professor.
		Assert.Contains("Shelter/Professor is not on screen: it is behind the camera", run);  // five strokes over Lucky fill the meter
		Assert.Contains("TutorialHint \"Tap Leave, then tap me.", l[15]);
		Assert.Contains("IconText/Text0 \"", l[16]);
		Assert.Contains("Text0 \"A visitor has come to the shelter!", l[17]);
		Assert.Contains("Text0 \"You earned coins for the adoption.", l[18]);
		Assert.Contains("TutorialHighlight: active", l[19]);
		Assert.Contains("TutorialHint \"Choose the plant and buy it.\"", l[20]);
		Assert.Contains("Text0 \"From now on you find all items on the shelf.", l[21]);
		Assert.Contains("Text0 \"Well done! Your inventory has room again.\"", l[22]);
		Assert.Contains("TutorialHint \"Tap the exit to end your first day.\"", l[23]);
		Assert.Contains("Brush: active", l[24]);
		// l[25] is the run's last look, taken after the final tap on the exit: the day-end popup
		// is up and no hint is left.
		Assert.Contains("Clockout/Text0", l[25]);
		Assert.DoesNotContain("TutorialHint", l[25]);
	}

	[Fact]
	public void QuittingMidwayAndContinuingResumesAtTheSavedQuest()
	{
		string data = PlayerRun.NewDataDir();
		// The run quits after taking only the food, midway through quest 4.
		PlayerRun.Run(data, ToTheShelf.Concat(new[] { "tap Shelter/Shelf/Items/Food/Collider", "quit" }).ToArray());
		Assert.Equal(4, SavedGames.Read(data).tutorialQuestId);

		// Continuing resumes quest 4 without its start popup and with the food still in slot 0, so
		// taking the water alone finishes the step.
		string again = PlayerRun.Run(data, "click UI/StartMenu/BtnStart", Continue, Wait, "look", "look Game/Tutorial/Quests/Quest4",
			"look UI/Inventory/Slot0/Item", Shelf, Wait, "tap Shelter/Shelf/Items/Water/Collider", "look");
		string[] l = Looks(again);
		Assert.Contains("TutorialHint \"Tap the food and the water to put them in your inventory.\"", l[0]);
		Assert.DoesNotContain("IconText", l[0]);
		Assert.Contains("Quest4: active", l[1]);
		Assert.Contains("sprite: food", l[2]);
		Assert.Contains("TutorialHint \"Tap Leave, then tap Lucky's box.\"", l[3]);
	}

	[Fact]
	public void TheEndUnlocksTheGameAndALaterStartDoesNotRunItAgain()
	{
		// A save on day 1 already at quest 17. As SavedGame in VisitorTests uses it, the first two
		// arguments are the day and whether the goat was bought.
		string data = SavedGames.Write(1, false, _save => _save.tutorialQuestId = 17);
		// At quest 17 only the exit counts. Tapping the professor opens no popup (l[1]), while
		// ending the day unlocks the HUD buttons and turns the arrow off. After the closing popup,
		// the counter reads day 2.
		string run = PlayerRun.Run(data, "click UI/Request/BtnYes", "click UI/StartMenu/BtnStart", Continue, Wait, "look", "tap Shelter/Professor", "look", Arrow,
			"tap Shelter/EndDay", "wait 2", "look", Arrow, "click UI/Popups/Windows/Clockout/BtnClose", "look", "click UI/Popups/Windows/DayReport/BtnClose",
			"click UI/IngameUI/BtnAchievements", "look UI/Achievements/Scroll/List/TUTORIAL/BtnRedeem");
		string[] l = Looks(run);
		Assert.Contains("TutorialHint \"Tap the exit to end your first day.\"", l[0]);
		Assert.Contains("UI/IngameUI/BtnStore [button, not interactable]", l[0]);
		Assert.Contains("UI/IngameUI/BtnClockout [button, not interactable]", l[0]);
		Assert.DoesNotContain("IconText", l[1]);
		Assert.Contains("Arrow: active", l[2]);
		Assert.Contains("UI/IngameUI/BtnStore [button]", l[3]);
		Assert.Contains("UI/IngameUI/BtnClockout [button]", l[3]);
		Assert.Contains("UI/IngameUI/BtnHelper [button]", l[3]);
		Assert.Contains("UI/IngameUI/BtnDoctor [button]", l[3]);
		Assert.Contains("Clockout/Text0", l[3]);
		Assert.Contains("Arrow: inactive", l[4]);
		Assert.Contains("DayCounter/Number \"2\"", l[5]);
		Assert.Contains("TUTORIAL/BtnRedeem: active", l[6]);
		Assert.Equal(999, SavedGames.Read(data).tutorialQuestId);

		// The second run starts from the save holding 999: it shows no hint and no popup, and
		// every HUD button is usable.
		string again = PlayerRun.Run(data, "click UI/StartMenu/BtnStart", Continue, "click UI/Popups/Windows/News/BtnClose", Wait, "look",
			"tap Shelter/Professor", "look");
		l = Looks(again);
		Assert.DoesNotContain("TutorialHint", l[0]);
		Assert.DoesNotContain("IconText", l[0]);
		Assert.Contains("UI/IngameUI/BtnDeco [button]", l[0]);
		Assert.Contains("UI/IngameUI/BtnClockout [button]", l[0]);
		// With the tutorial over, the professor answers with a popup of any non-empty text.
		Assert.Matches("IconText/Text0 \"[^\"]+\"", l[1]);
	}

	// what the player printed while _commands ran in this process
	static string Execute(params string[] _commands)
	{
		// Console output goes to a StringWriter while the commands run. The finally puts the
		// previous writer back even when a command throws, so later output in this process is not
		// swallowed.
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			foreach (string command in _commands)
				Player.Program.Execute(command);
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	// a quest under the (inactive) chain: it wakes when the handler activates it
	static Quest Part<T>(GameObject _chain, string _name) where T : Quest
	{
		// Each quest gets its own child object of the chain; the other Part overload adds that
		// quest's conditions and actions to this same object.
		GameObject go = new GameObject(_name);
		go.transform.SetParent(_chain.transform);
		return go.AddComponent<T>();
	}

	static T Part<T>(Quest _quest, QuestExecutionType _when = QuestExecutionType.OnQuestStart) where T : Component
	{
		T part = _quest.gameObject.AddComponent<T>();
		// Only QuestAction parts take _when, so a condition ignores it. Actions default to running
		// as their quest starts.
		if (part is QuestAction action)
			action.executionType = _when;
		return part;
	}

	[Fact]
	public void AQuestChainInTheGameSceneRunsOnTheGamesOwnEventsOnceSetQuestActiveIsCalled()
	{
		// A day-1 save as Write makes it; continuing it shows the news popup, which is closed
		// before the chain is built.
		string data = SavedGames.Write(1, false, _save => { });
		// Read before the game starts so the finally can put it back.
		string old = Application.persistentDataPath;
		try
		{
			Player.Program.Start(data);
			Execute("click UI/Request/BtnYes", "click UI/StartMenu/BtnStart", Continue, "click UI/Popups/Windows/News/BtnClose");
			LocalizationController loca = LocalizationController.Instance;

			// the chain as a scene holds it (its parts set while it is off): quest 16, done when its start popup is read, brings
			// Rex; quest 3, done when food is in the inventory, points at the shelf and enables visitors; quest 5; then none is left
			GameObject chain = new GameObject("Quests");
			chain.SetActive(false);
			PetworldTutorial handler = chain.AddComponent<PetworldTutorial>();
			Quest first = Part<Quest>(chain, "Quest16");
			Quest second = Part<Quest>(chain, "Quest3");
			first.id = 16;
			first.nextId = 3;
			Part<ConditionShowStartPopup>(first);
			// Prefab 0 shows up as 0_Rex in box 0, looked at after quest 16 starts.
			Part<ActionSpawnAnimal>(first).prefabId = 0;
			second.id = 3;
			second.nextId = 5;
			second.target = GameObject.Find("Shelter/Shelf");
			// Taking the food from the shelf satisfies this condition, which finishes quest 3 in
			// the run below.
			Part<ConditionItemInInventory>(second).itemTemplateId = 0;
			// Runs as quest 3 finishes; its effect shows in the save as npcsEnabled and
			// specialNpcId 0.
			Part<ActionNpc>(second, QuestExecutionType.OnQuestFinished).npcId = 0;
			// quest 5 is done before it starts (the food is in the inventory): skipped, its popup and actions too
			Quest third = Part<Quest>(chain, "Quest5");
			third.id = 5;
			// 99 names no quest in the chain, so finishing quest 5 ends the chain with 99 as the
			// saved quest id.
			third.nextId = 99;
			Part<ConditionItemInInventory>(third).itemTemplateId = 0;
			Part<ActionSpawnAnimal>(third).prefabId = 1;
			List<string> hints = new List<string>();
			// Every progress report of the handler is collected; the asserts compare the non-empty
			// ones and the last one.
			handler.onProgress = hints.Add;
			chain.SetActive(true);

			// Starts the chain at quest 16; from here the game's own commands drive it.
			handler.SetQuestActive(16, QuestState.None);
			// Closing quest 16's start popup finishes that quest and shows its finish popup. The
			// next run closes that one, which starts quest 3, and then takes the food from the
			// shelf.
			string start = Execute(Wait, "look", "look " + Box + "/0_Rex", Close, "look");
			string next = Execute(Close, "look", Arrow, Close, Shelf, Wait, "tap Shelter/Shelf/Items/Food/Collider", "look", "look Shelter/Boxes/Box1/1_Bella");
			string[] l = Looks(start);
			Assert.Contains("IconText/Text0 \"" + loca.GetLocalizedValue("TUT_START_16") + "\"", l[0]);
			Assert.Contains("started playing tutorialStart", l[0]);
			Assert.Contains("0_Rex: active", l[1]);
			Assert.Contains("IconText/Text0 \"" + loca.GetLocalizedValue("Q16_FINISHED") + "\"", l[2]);
			Assert.Contains("started playing fanfare", l[2]);
			l = Looks(next);
			Assert.Contains("IconText/Text0 \"" + loca.GetLocalizedValue("TUT_START_03") + "\"", l[0]);
			Assert.Contains("Arrow: active", l[1]);
			Assert.DoesNotContain("IconText", l[2]);
			Assert.Contains("no object Shelter/Boxes/Box1/1_Bella", next);
			// the last quests done, the chain ends: no finish text for quest 3, so no popup; its action ran; the tutorial is over
			Assert.Equal(new[] { loca.GetLocalizedValue("TUT_HINT_16"), loca.GetLocalizedValue("TUT_HINT_03") }, hints.Where(h => h != ""));
			Assert.Equal("", hints.Last());
			Assert.Equal(99, SaveData.currentData.tutorialQuestId);
			Assert.True(SaveData.currentData.npcsEnabled);
			Assert.Equal(0, SaveData.currentData.specialNpcId);
			// The file in the folder holds 99 too, although no quit was sent, so the chain's end
			// is written as it happens.
			Assert.Equal(99, SavedGames.Read(data).tutorialQuestId);
			Assert.False(handler.enabled);
			Assert.Contains("TUTORIAL/BtnRedeem: active", Execute("click UI/IngameUI/BtnAchievements", "look UI/Achievements/Scroll/List/TUTORIAL/BtnRedeem"));
		}
		finally
		{
			// nothing of this game stays for the next test in this process
			Game.StopPlaying();
			PlayerLoop.Reset();
			PlayerLoop.SetDataPath(old);
		}
	}
}
