/*
 * Keeps a store buy button in step with the store each frame: disabled with a busy text while
 * IngameStore is busy, disabled with an offline text for non-coin buttons when offline, and
 * otherwise enabled and showing its price.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Store
{
	public class IngameStoreButton : MonoBehaviour
	{
		private void Awake()
		{
		}

		private void OnDestroy()
		{
		}

		private void Update()
		{
			if (IngameStore.busy)
			{
				this.button.interactable = false;
				this.text.text = IngameStoreUI.GetBusyString();
			}
			else if (!OnlineTester.online && !this.coinButton)
			{
				this.button.interactable = false;
				this.text.text = IngameStoreUI.GetOfflineString();
			}
			else
			{
				this.button.interactable = true;
				this.text.text = this.price;
			}
		}

		/// <summary>
		/// A coin button shows the coin count instead of the price and hides itself when the item
		/// has no coin price.
		/// </summary>
		public void SetData(string _id, string _price, int _coins)
		{
			this.id = _id;
			this.coins = _coins;
			this.price = ((!this.coinButton) ? _price : _coins.ToString());
			this.text.text = this.price;
			base.gameObject.SetActive(!this.coinButton || this.coins > 0);
		}

		public Text text;

		public Button button;

		public bool coinButton;

		[HideInInspector]
		public string id;

		private string price;

		private int coins;
	}
}
