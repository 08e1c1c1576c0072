/*
 * Drives a two-step rating prompt shown after each instant adoption success. The first popup asks
 * whether the player likes the app. A yes hands over to RateMyApp's review popup. Any other answer
 * is recorded with RateMyApp and opens a second popup asking for feedback, where a yes opens a
 * mail draft to support.
 */
using System;
using UnityEngine;

public class RateWrapper : MonoBehaviour
{
	private const string _supportEmail = "support@petworld.example";

	private const string _supportSubject = "Petworld";

	private const string _idNo = "BUTTON_NO";

	private const string _idYes = "BUTTON_YES";

	private const string _idLike = "RATE_MY_APP_LIKE";

	private const string _idFeedback = "RATE_MY_APP_FEEDBACK";

	private void Start()
	{
		// Subscribed once in Start, so the popup appears each time AnimalAdoption raises
		// AdoptionInstantSuccess.
		AnimalAdoption.AdoptionInstantSuccess += this.ShowRatingPopup;
	}

	public void ShowRatingPopup(PopupRetval val)
	{
		string[] localizedStrings = this.GetLocalizedStrings(_idLike);
		UISystem.ShowPopup(PopupType.rating, localizedStrings, new Sprite[0], RatingPopupResult);
	}

	/// <summary>
	/// Popup strings in order: the body text for bodyID, then the No and Yes button labels.
	/// </summary>
	private string[] GetLocalizedStrings(string bodyID)
	{
		return new string[]
		{
			LocalizationController.Instance.GetLocalizedValue(bodyID),
			LocalizationController.Instance.GetLocalizedValue(_idNo),
			LocalizationController.Instance.GetLocalizedValue(_idYes)
		};
	}

	private void RatingPopupResult(PopupRetval val)
	{
		if (val == PopupRetval.yes)
		{
			RateMyApp.Instance.ShowReviewPopup(RateMyApp.Instance.gameObject.name);
			return;
		}
		// The answer is passed to RateMyApp as its integer enum value.
		RateMyApp.Instance.SetPopupResult((int)val);
		string[] localizedStrings = this.GetLocalizedStrings(_idFeedback);
		UISystem.ShowPopup(PopupType.rating, localizedStrings, new Sprite[0], new Action<PopupRetval>(this.PopupFeedbackResult));
	}

	private void PopupFeedbackResult(PopupRetval val)
	{
		if (val == PopupRetval.yes)
		{
			// Opens the device's mail client with the support address and subject already filled
			// in.
			Application.OpenURL("mailto:support@petworld.example?subject=Petworld");
		}
	}
}
