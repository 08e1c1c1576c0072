/*
 * Fills the details panel for one store item. SetData reads the item's sprite, prices,
 * description, offer time and owned count from IngameStore, scales the panel insets to the screen
 * ratio, and picks which texts and buy buttons show. While an id is set, Update refreshes the
 * special-offer countdown about once a second. OnBuy either buys directly or opens the shared
 * coins popup, whose answer returns through OnPopup. OnPurchase switches the panel to its bought
 * state.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Store
{
	public class IngameStoreSelection: MonoBehaviour
	{
		public RectTransform transformMask;
		public Image screenshot;
		public GameObject bought;
		public GameObject countdown;
		public Text textCountdown, textStandard, textWithCountdown;
		public Text textBtnBuy;
		public IngameStoreButton btnBuy;
        public Text textBtnBuyCoins;
        public IngameStoreButton btnBuyCoins;

		string id;
		float counter = 0;
        int priceInCoins = 0;
		/// <summary>
		/// Horizontal inset read from offsetMin.x on the first successful SetData; -1 means not yet
		/// read, so later calls scale the original inset instead of an already scaled one.
		/// </summary>
		float border = -1;



		// - Public Methods -

		public void SetData(string _id)
		{
			Sprite sprite = null;
			string description = string.Empty, price = string.Empty;
			priceInCoins = 0;
			TimeSpan specialOfferTime = TimeSpan.MinValue;
			int amountOwned = 0;

			bool res = IngameStore.GetIapInfos(_id, ref sprite, ref price, ref priceInCoins, ref description, ref specialOfferTime, ref amountOwned);
			
			if(!res)
			{
				Debug.LogError("InagmeStore id not found: " + _id);
				return;
			}

			id = _id;

			RectTransform trans = (RectTransform)transform;

			if(border < 0)
			{
				border = trans.offsetMin.x;
			}
			
			// Screen aspect relative to 4:3. For example, 1920x1080 gives 1920/1440 ≈ 1.33, which
			// is widened by 1.25 to about 1.67, so both insets become border times 1.67.
			float ratio = Screen.width / (Screen.height * 1.3334f);

			if(ratio > 1)
			{
				ratio *= 1.25f;
			}

			trans.offsetMin = new Vector2(border * ratio, trans.offsetMin.y);
			trans.offsetMax = new Vector2(-border * ratio, trans.offsetMax.y);
            IngameStoreUI.SetScrollOffset(border * ratio);

            Vector2 size = new Vector2(Mathf.Abs(transformMask.rect.width), Mathf.Abs(transformMask.rect.height));
			screenshot.sprite = sprite;

			// Makes the screenshot square using the larger side of the mask, so it covers the mask
			// in both directions.
			if(size.x > size.y)
			{
				screenshot.rectTransform.sizeDelta = new Vector2(size.x, size.x);
			}
			else
			{
				screenshot.rectTransform.sizeDelta = new Vector2(size.y, size.y);
			}

			counter = 0;

			// MinValue and MaxValue both mean there is no running offer. Otherwise the countdown
			// shows total hours, which can exceed 24, then minutes and seconds; 26h 5m 3s gives
			// 26:05:03.
			if(specialOfferTime != TimeSpan.MinValue && specialOfferTime != TimeSpan.MaxValue)
			{
				textStandard.gameObject.SetActive(false);
				textWithCountdown.gameObject.SetActive(true);

				textStandard.text = description;
				textWithCountdown.text = description;

				textCountdown.text = Mathf.FloorToInt((float)specialOfferTime.TotalHours).ToString("D2") + ":" + specialOfferTime.Minutes.ToString("D2") + ":" + specialOfferTime.Seconds.ToString("D2");
				
				countdown.SetActive(true);
			}
			else
			{
				textStandard.gameObject.SetActive(true);
				textStandard.text = description;
				textWithCountdown.text = description;

				textWithCountdown.gameObject.SetActive(false);
				countdown.SetActive(false);
			}

			btnBuy.SetData(_id, price, priceInCoins);
            btnBuyCoins.SetData(_id, price, priceInCoins);

            // The coin button needs a positive coin price and no owned copies; the regular buy
            // button only needs no owned copies.
            btnBuyCoins.gameObject.SetActive(priceInCoins > 0 && amountOwned <= 0);
            btnBuy.gameObject.SetActive(amountOwned <= 0);

			bought.gameObject.SetActive(amountOwned > 0);
		}

		void Update()
		{
			if(string.IsNullOrEmpty(id))
			{
				return;
			}

			counter += Time.deltaTime;

            // update countdown text once a second
			if(counter < 1)
			{
				return;
			}

			// Subtracting one instead of zeroing keeps the leftover fraction, so the once-a-second
			// refresh does not drift.
			counter--;

			TimeSpan specialOfferTime = IngameStore.GetSpecialOfferTime(id);

			if(specialOfferTime != TimeSpan.MinValue && specialOfferTime != TimeSpan.MaxValue)
			{
				textCountdown.text = Mathf.FloorToInt((float)specialOfferTime.TotalHours).ToString("D2") + ":" + specialOfferTime.Minutes.ToString("D2") + ":" + specialOfferTime.Seconds.ToString("D2");
			}
		}

        /// <summary>Buy button press callback.</summary>
        /// <param name="_coins">If set to <c>true</c> player uses coins for the purchase.</param>
		public void OnBuy(bool _coins)
		{
            // if player uses coins, show confirmation popup first
			if(_coins)
			{
				IngameStoreUI.CoinsPopup.Show(SaveData.coins, priceInCoins, OnPopup);
			}
			else
			{
				IngameStore.OnBuy(id, _coins);
			}

			IngameStoreUI.OnClickSound();
        }

		/// <summary>Callback for confirmation popup.</summary>
		public void OnPopup(bool _confirmed)
		{
            // if player confirmed, buy with coins
			if(_confirmed)
			{
				IngameStore.OnBuy(id, true);
			}
        }

		public void OnPurchase()
		{
			if(IngameStore.IsPurchased(id))
			{
				textStandard.gameObject.SetActive(true);
				textWithCountdown.gameObject.SetActive(false);
				countdown.SetActive(false);

				btnBuy.gameObject.SetActive(false);
                btnBuyCoins.gameObject.SetActive(false);

                bought.gameObject.SetActive(true);
			}
		}
	}
}
