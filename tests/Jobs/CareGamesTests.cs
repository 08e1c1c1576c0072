/*
 * Continues a game saved with two dogs, the radio and the gramophone, sends commands through
 * PlayerRun and asserts on each command's output at fixed indices. Tests that end with quit then
 * read the data folder back with SavedGames.Read to check what the game stored.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Stroke and brush, the clipboard and illnesses, the door and the ball game outdoors, the music
// decos and the professor.
public class CareGamesTests
{
	const string Box0 = "Shelter/Boxes/Box0", Box1 = "Shelter/Boxes/Box1", Rex = Box0 + "/0_Rex", Slot = "UI/Inventory/Slot";
	const string Leave = "click UI/Inventory/BtnLeave", Stroke = "drag " + Box0 + "/Board " + Rex + "/Collider", Quiz = "UI/Clipboard/Quiz/";
	static readonly string[] Continue = { "click UI/Request/BtnYes", "click UI/StartMenu/BtnStart", "click UI/Savegames/Slot0/BtnContinue",
		"click UI/Popups/Windows/News/BtnClose" };

	// a data folder whose slot 0 holds a game past the tutorial: Rex in Box0 (the box with the door), Bella (ill with
	// an allergy) in Box1, the radio and the gramophone bought; written as the game writes it
	static string SavedGame()
	{
		return SavedGames.Write(1, false, s =>
		{
			s.maxAnimalId = 2;
			s.animalData = new[] { Animal(0, 4, 3, 5, 5, 10), Animal(1, 5, 4, 4, 6, 0) };
			// Each deco is stored by id through SetData with both flags set.
			s.decoItems = new[] { "radio", "gramophone" }.Select(id => { DecoItemSavedata d = new DecoItemSavedata(); d.SetData(id, true, true); return d; }).ToArray();
		});
	}

	static AnimalSaveData Animal(int _id, int _weight, int _furcare, int _activity, int _attitude, int _health)
	{
		Properties p = new Properties { animalType = AnimalType.Dog, weight = _weight, furcare = _furcare, activity = _activity, attitude = _attitude, health = _health };
		return new AnimalSaveData { prefabId = _id, id = _id, properties = p, fill = new int[11] };
	}

	// the saved game continued, then the commands (a string[] stands for its commands); what each printed, in order
	static string[] Play(string _data, params object[] _commands)
	{
		// Each argument is either one command or a string[] spliced in place. Play(d, "tap X",
		// Times(2, "s"), "look") sends tap X, s, s, look, so Times(5, ...) takes up five result
		// indices.
		string[] commands = _commands.SelectMany(c => c as string[] ?? new[] { (string)c }).ToArray();
		return ("\n" + PlayerRun.Run(_data, Continue.Concat(commands).ToArray())).Split("\n> ").Skip(1 + Continue.Length).ToArray();
	}

	static string[] Times(int _n, string _command)
	{
		return Enumerable.Repeat(_command, _n).ToArray();
	}

	[Fact]
	public void StrokingAndBrushingFillTheMeterAndRaiseAttitudeAndFurCare()
	{
		string[] s = Play(SavedGame(), "tap " + Box0, "click UI/Inventory/BtnStroke", "look", Times(5, Stroke), "look",
			"click UI/Inventory/BtnBrush", "look", Times(5, Stroke), "tap " + Box0 + "/Board", "look",
			"click UI/Clipboard/BtnClose", Leave, "click UI/IngameUI/BtnAchievements", "look");
		Assert.Contains("UI state: stroke", s[2]);
		Assert.Contains("UI/AnimalAction/Progress/StrokeMeter [slider 0]", s[2]);
		Assert.DoesNotContain("UI/Inventory", s[2]);
		// Five strokes fill the meter and end stroke mode, so the state is back to box and no
		// meter shows.
		Assert.Contains("UI state: box", s[8]);
		Assert.Contains("started playing StrokeHearts", s[8]);
		Assert.DoesNotContain("Progress/", s[8]);
		Assert.Contains("UI/AnimalAction/Progress/BrushMeter [slider 0]", s[10]);
		Assert.Contains("UI/Clipboard/Attitude [slider 0.7]", s[17]);
		// Rex was saved with attitude 5 and fur care 3; after the strokes and brushes the
		// clipboard shows 0.7 and 0.6.
		Assert.Contains("UI/Clipboard/FurCare/Slider [slider 0.6]", s[17]);
		Assert.Matches("STROKE/Progress/Count \"[1-9]", s[21]);
	}

	[Fact]
	public void StrokesBesideTheAnimalCountNothingAndOtherBoxesWait()
	{
		string[] s = Play(SavedGame(), "tap " + Box0, "click UI/Inventory/BtnStroke", "drag " + Rex + "/Collider " + Box0 + "/Board", "tap " + Box1, "look");
		Assert.Contains("UI state: stroke", s[4]);
		// A drag that starts on the animal and ends on the board leaves the meter at 0, and
		// tapping Box1 does not leave stroke mode.
		Assert.Contains("UI/AnimalAction/Progress/StrokeMeter [slider 0]", s[4]);
	}

	[Fact]
	public void TheClipboardShowsAnIllAnimalAndItsQuizHealsItWithTheRightAnswer()
	{
		string data = SavedGame();
		string[] s = Play(data, "tap " + Box1, "tap " + Box1 + "/Board", "look", "click UI/Clipboard/BtnCheckup", "look",
			"click " + Quiz + "BtnAnswer1", "look", "click UI/Popups/Windows/IconText/BtnClose", "click " + Quiz + "BtnAnswer2", "look",
			"click UI/Popups/Windows/IconText/BtnClose", "click UI/Clipboard/BtnClose", Leave, "click UI/IngameUI/BtnAchievements", "look", "quit");
		Assert.Contains("UI state: clipboard", s[2]);
		Assert.Contains("UI/Clipboard/Name \"Name: Bella\"", s[2]);
		Assert.Contains("UI/Clipboard/Status \"Not checked yet\"", s[2]);
		Assert.Contains("UI/Clipboard/BtnCheckup [button]", s[2]);
		Assert.DoesNotContain("Quiz", s[2]);
		Assert.Contains(Quiz + "Question \"The animal sneezes and scratches itself. Its eyes are red. What helps?\"", s[4]);
		Assert.Contains(Quiz + "BtnAnswer2/Label \"Medicine against the allergy\"", s[4]);
		Assert.Contains("Not quite. Have another look and try again.", s[6]);
		Assert.Contains("started playing oops", s[6]);
		Assert.Contains(Quiz + "BtnAnswer2 [button]", s[6]);
		Assert.Contains("Well done! That is the right treatment.", s[9]);
		Assert.Contains("UI/Clipboard/Status \"Health: Allergy (being treated)\"", s[9]);
		// Bella, saved with health 0, shows 0.5 once the right answer starts her treatment.
		Assert.Contains("UI/Clipboard/Health [slider 0.5]", s[9]);
		Assert.DoesNotContain("BtnCheckup", s[9]);
		Assert.DoesNotContain("Quiz", s[9]);
		Assert.Contains("HEALED/BtnRedeem [button]", s[14]);
		// The run ended with quit, so the save read back records Bella, at index 1, as checked
		// today.
		Assert.True(SavedGames.Read(data).animalData[1].checkedToday);
	}

	[Fact]
	public void AHealthyAnimalHasNoCheckupTheBackKeyClosesQuizThenClipboardAndABoardNeedsItsBox()
	{
		string[] s = Play(SavedGame(), "tap " + Box0 + "/Board", "look", "tap " + Box0, "tap " + Box0 + "/Board", "look", Leave,
			"tap " + Box1, "tap " + Box1 + "/Board", "click UI/Clipboard/BtnCheckup", "key Escape", "look", "key Escape", "look");
		// Tapping a board from the overview does nothing; the box has to be entered first.
		Assert.Contains("UI state: ingame", s[1]);
		Assert.Contains("UI/Clipboard/Status \"Health: Healed\"", s[4]);
		// Rex was saved with health 10, so he shows Healed and has no checkup button.
		Assert.DoesNotContain("BtnCheckup", s[4]);
		Assert.Contains("UI state: clipboard", s[10]);
		Assert.DoesNotContain("Quiz", s[10]);
		// The first Escape closes only the quiz, and the second closes the clipboard and goes back
		// to the box.
		Assert.Contains("UI state: box", s[12]);
	}

	[Fact]
	public void TheOpenDoorLetsTheDogOutAndTheBallGameOutdoorsEndsWithItPlayedWith()
	{
		string data = SavedGame();
		string[] s = Play(data, "tap Shelter/Shelf", "tap Shelter/Shelf/Items/Ball/Collider", Leave, "tap " + Box0 + "/Door", "look", "wait 8", "look " + Rex,
			"tap Shelter/Outdoor", "look", "drag " + Slot + "0 Shelter/Outdoor", "look Minigame_PlayOutdoor", "look " + Slot + "0/Item",
			Leave, "click UI/IngameUI/BtnAchievements", "look", "quit");
		Assert.Contains("started playing doorOpen", s[4]);
		Assert.Contains("m_target: Outdoor", s[6]);
		Assert.Contains("UI state: play", s[8]);
		// Dropping the ball with Rex outside starts the minigame, and by this look it has already
		// ended.
		Assert.Contains("no object Minigame_PlayOutdoor", s[10]);
		// The ball is still in slot 0 after the game.
		Assert.Contains("sprite: ball", s[11]);
		Assert.Contains("OUTSIDE/BtnRedeem [button]", s[14]);
		Assert.True(SavedGames.Read(data).animalData[0].hasPlayedToday);
	}

	[Fact]
	public void TheBallGameNeedsTheDogOutsideAndAPlayItem()
	{
		string[] s = Play(SavedGame(), "tap Shelter/Shelf", "tap Shelter/Shelf/Items/Ball/Collider", "tap Shelter/Shelf/Items/Food/Collider", Leave,
			"tap Shelter/Outdoor", "drag " + Slot + "0 Shelter/Outdoor", "look", "look " + Slot + "0/Item", Leave,
			"tap " + Box0 + "/Door", "wait 8", "tap Shelter/Outdoor", "drag " + Slot + "1 Shelter/Outdoor", "look", "look Minigame_PlayOutdoor");
		// Rex is still indoors, so the ball drop finds no animal and is refused.
		Assert.Contains("cannot start minigame (no animal found)", s[5]);
		Assert.Contains("started playing interactIntfFail", s[6]);
		Assert.Contains("sprite: ball", s[7]);
		// With Rex outside, the food in slot 1 is refused as not a play item, and no minigame
		// appears.
		Assert.Contains("this is not a play item", s[12]);
		Assert.Contains("no object Minigame_PlayOutdoor", s[14]);
	}

	[Fact]
	public void AMusicDecoPlaysAndSilencesTheOtherAndTheProfessorGivesAHintAndCounts()
	{
		const string Decos = "Game/DecoContainer/";
		string[] s = Play(SavedGame(), "tap " + Decos + "Radio", "look", "look " + Decos + "Radio/NotesOn", "tap " + Decos + "Gramophone", "look",
			"look " + Decos + "Radio/NotesOn", "look " + Decos + "Gramophone/NotesOn", "tap " + Decos + "Gramophone", "look " + Decos + "Gramophone/NotesOn",
			"tap Shelter/Professor", "look", "click UI/Popups/Windows/IconText/BtnClose", "click UI/IngameUI/BtnAchievements", "look");
		Assert.Contains("started playing radio_tune on Radio", s[1]);
		Assert.Contains("NotesOn: active", s[2]);
		Assert.Contains("started playing gramophone_tune on Gramophone", s[4]);
		// Starting the gramophone stops the radio, and tapping the gramophone again turns its
		// notes off.
		Assert.Contains("Radio/NotesOn: inactive", s[5]);
		Assert.Contains("Gramophone/NotesOn: active", s[6]);
		Assert.Contains("Gramophone/NotesOn: inactive", s[8]);
		string[] hints = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "001_Assets/src/Resources/Localization.txt"))
			.Where(l => l.StartsWith("PROF_")).Select(l => "IconText/Text0 \"" + l.Substring(l.IndexOf('=') + 1) + "\"").ToArray();
		Assert.Equal(17, hints.Length);
		Assert.Contains(hints, h => s[10].Contains(h));
		Assert.Contains("PROF/BtnRedeem [button]", s[13]);
	}
}
