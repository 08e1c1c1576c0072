/*
 * Shows a feedback popup once per install, right after a successful adoption, when the current day
 * has reached the configured _day and the current set has at least three completed entries. A
 * PlayerPrefs flag written after the popup opens stops later adoptions from showing it again;
 * until then each adoption rechecks the conditions. SetLabels tags the feedback with app version,
 * store, paying status, device model and language before the widget is shown.
 */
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
		// A new delegate over the same instance and method compares equal, so this removes the
		// handlers added in Start.
		AnimalAdoption.AdoptionInstantSuccess -= new Action<PopupRetval>(this.CheckDisplay);
		AnimalAdoption.AdoptionSuccessAfterFail -= new Action<PopupRetval>(this.CheckDisplay);
	}

	private void CheckDisplay(PopupRetval val)
	{
		if (PlayerPrefs.GetInt(saveName, 0) != 0)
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
			PlayerPrefs.SetInt(saveName, 1);
		}
	}

	private void SetLabels()
	{
		// Covers a CheckDisplay call that arrives before Start has cached the component.
		if (this._stomtAPI == null)
		{
			this._stomtAPI = this._stomtPopup.GetComponent<StomtAPI>();
		}
		string versionLabel = "v" + Application.version;
		string storeLabel = "none";
		storeLabel = "google";
		string userTypeLabel;
		if (Store.IngameStore.AnyIAPBought)
		{
			userTypeLabel = "paying";
		}
		else
		{
			userTypeLabel = "non-paying";
		}
		this._stomtAPI.Labels = new string[]
		{
			versionLabel,
			storeLabel,
			userTypeLabel
		};
		this._stomtAPI.AddCustomKeyValuePair("model", SystemInfo.deviceModel);
		this._stomtAPI.AddCustomKeyValuePair("language", LocalizationController.Instance.Language.ToString());
	}
}
