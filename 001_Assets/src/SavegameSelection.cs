using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// the savegames state: continue a saved slot or start a new game in a slot
/// </summary>
public class SavegameSelection : UIGroup
{
	public const int numSlots = 3;

	// one per slot, shown when the slot holds a game
	public Button[] btnContinue;

	public static bool SavegameAvailable()
	{
		for (int i = 0; i < numSlots; i++)
		{
			if (SaveData.Read(i) != null)
				return true;
		}
		return false;
	}

	public override void Show(bool _show, UIStateID _newState, UIStateID _lastState, bool _instant)
	{
		if (_show)
		{
			for (int i = 0; i < btnContinue.Length; i++)
			{
				SaveData data = SaveData.Read(i);
				btnContinue[i].gameObject.SetActive(data != null);
				if (data != null)
					AnalyticsHelper.AddSaveGameData(i, data);
			}
		}
		base.Show(_show, _newState, _lastState, _instant);
	}

	// "continue0".."continue2", "new0".."new2", "close"
	public override void OnButton(string _id)
	{
		base.OnButton(_id);

		if (_id.StartsWith("continue"))
		{
			if (SaveData.Load(int.Parse(_id.Substring("continue".Length))))
				Game.StartPlaying(false);
		}
		else if (_id.StartsWith("new"))
		{
			SaveData.Create(int.Parse(_id.Substring("new".Length)));
			Game.StartPlaying(false);
		}
		else if (_id.Equals("close"))
		{
			UISystem.RevertAdditiveState(UIStateID.savegames);
		}
	}
}
