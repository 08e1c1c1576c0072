using System;
using System.Text;
using Renvefen.Framework;
using UnityEngine;
using UnityEngine.StandIn;

// Saved games written and read in this process as the game on the desktop does (SaveData's json through
// SaveManagerStandalone), for job tests that start past the tutorial or look at what a run saved.
public static class SavedGames
{
	// a data folder whose slot 0 holds a game past the tutorial on _day; _setup fills in the rest; with the goat
	// bought (the store's coins and purchases, kept outside the slots) its goat arrives in its box on start
	public static string Write(int _day, bool _goatBought, Action<SaveData> _setup)
	{
		string data = PlayerRun.NewDataDir();
		string old = Application.persistentDataPath;
		// Pointing the data path at the new folder makes the save land there. The old path comes
		// back before returning, since other tests rely on it.
		PlayerLoop.SetDataPath(data);
		SaveData.Create(0);
		SaveData save = SaveData.currentData;
		save.day = _day;
		save.tutorialQuestId = 999;
		_setup(save);
		// The save is written as json through the desktop save manager, the same way the game
		// writes it.
		new SaveManagerStandalone().Save(SaveData.GetSaveFileName(0), Encoding.UTF8.GetBytes(JsonUtility.ToJson(save)));
		if (_goatBought)
			PlayerPrefs.SetString(Store.IngameStore.savekeyNew, "0;goat;1;");
		PlayerLoop.SetDataPath(old);
		return data;
	}

	// the game saved in the data folder's slot, null when there is none
	public static SaveData Read(string _data, int _slot = 0)
	{
		string old = Application.persistentDataPath;
		PlayerLoop.SetDataPath(_data);
		// Load gives null when the slot has no file, and the path is restored before decoding.
		byte[] bytes = new SaveManagerStandalone().Load(SaveData.GetSaveFileName(_slot));
		PlayerLoop.SetDataPath(old);
		return bytes == null ? null : JsonUtility.FromJson<SaveData>(Encoding.UTF8.GetString(bytes));
	}
}
