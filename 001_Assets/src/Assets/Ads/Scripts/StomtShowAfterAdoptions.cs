using Stomt;
using System;
using UnityEngine;

public class StomtShowAfterAdoptions : MonoBehaviour
{
	public const string saveName = "StomtPopupShown";

	[SerializeField]
	private StomtPopup _stomtPopup = null;

	private StomtAPI _stomtAPI = null;

	[SerializeField]
	private int _day = 0;

	private void Start()
	{
		AnimalAdoption.AdoptionInstantSuccess += new Action<PopupRetval>(this.CheckDisplay);
		AnimalAdoption.AdoptionSuccessAfterFail += new Action<PopupRetval>(this.CheckDisplay);
		this._stomtAPI = this._stomtPopup.GetComponent<StomtAPI>();
	}

	private void OnDestroy()
	{
		AnimalAdoption.AdoptionInstantSuccess -= new Action<PopupRetval>(this.CheckDisplay);
		AnimalAdoption.AdoptionSuccessAfterFail -= new Action<PopupRetval>(this.CheckDisplay);
	}

	private void CheckDisplay(PopupRetval val)
	{
		if (PlayerPrefs.GetInt("StomtPopupShown", 0) != 0)
		{
			return;
		}
		if (Game.dayCycle.day < this._day)
		{
			return;
		}
		if (Game.dayCycle.CurrentSet.CompletedCount >= 3)
		{
			this.SetLabels();
			this._stomtPopup.ShowWidget();
			PlayerPrefs.SetInt("StomtPopupShown", 1);
		}
	}

	private void SetLabels()
	{
		if (this._stomtAPI == null)
		{
			this._stomtAPI = this._stomtPopup.GetComponent<StomtAPI>();
		}
		string text = "v" + Application.version;
		string text2 = "none";
		text2 = "google";
		string text3;
		if (Store.IngameStore.AnyIAPBought)
		{
			text3 = "paying";
		}
		else
		{
			text3 = "non-paying";
		}
		this._stomtAPI.Labels = new string[]
		{
			text,
			text2,
			text3
		};
		this._stomtAPI.AddCustomKeyValuePair("model", SystemInfo.deviceModel);
		this._stomtAPI.AddCustomKeyValuePair("language", LocalizationController.Instance.Language.ToString());
	}
}
