/*
 * Runs the in-game shop as a scene singleton that wraps Unity IAP and a coin balance. Awake loads
 * owned items and coins from PlayerPrefs, registers every configured item as a non-consumable
 * Google Play product and starts Unity IAP. OnInitialized turns the store products into
 * SkuDetails, marks products with receipts as owned and copies localized prices into the items.
 * Purchases go through OnBuy, either to BuyPerCoins at once or to the store, whose ProcessPurchase
 * or OnPurchaseFailed ends the static busy flag. After ownership changes the same sequence runs:
 * CountNewItems recomputes states and the available count, UpdateBundles rebuilds the
 * IngameStoreUI list, NotifyIAPs fires unlock events and Save writes PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using System.Diagnostics;
using UnityEngine.UI;
using UnityEngine.Purchasing;
namespace Store
{
	public class IngameStore : MonoBehaviour, IStoreListener
	{
		/// <summary>
		/// Set while a store purchase or query is in flight; OnBuy and Restore refuse to start
		/// while it is true, and IngameStoreButton disables itself while it is set.
		/// </summary>
		public static bool busy { get; protected set; }

		public static bool initialized { get; protected set; }

		/// <summary>
		/// Backed by SaveData.coins, so the balance is shared with anything else that writes
		/// SaveData.
		/// </summary>
		public static int coins { get { return SaveData.coins; } protected set { SaveData.coins = value; } }

		public static int numItemsAvailable { get; protected set; }

		/// <summary>
		/// Set in OnInitialized when any store product arrives with a receipt, and never cleared
		/// here.
		/// </summary>
		public static bool AnyIAPBought { get; protected set; }

		public static bool fullVersion { get; protected set; }

		/// <summary>
		/// Because of the Conditional attribute, calls to these three loggers, including the
		/// building of their message arguments, are removed unless DEBUG_STORE is defined.
		/// </summary>
		[Conditional("DEBUG_STORE")]
		public static void CustomLog(string message)
		{
			UnityEngine.Debug.Log(message);
		}

		[Conditional("DEBUG_STORE")]
		public static void CustomLogWarning(string message)
		{
			UnityEngine.Debug.LogWarning(message);
		}

		[Conditional("DEBUG_STORE")]
		public static void CustomLogError(string message)
		{
			UnityEngine.Debug.LogError(message);
		}

		private void Awake()
		{
			IngameStore.fullVersion = false;
			// Only the first store survives; later copies destroy their GameObject before touching
			// any state.
			if (IngameStore.instance != null)
			{
				UnityEngine.Object.Destroy(base.gameObject);
				return;
			}
			IngameStore.instance = this;
			IngameStore.instance._realPurchase = false;
			// Re-applies a localization callback set before any instance existed, so the setter
			// can now rewrite item titles and descriptions.
			if (IngameStore.locaCallback != null)
			{
				IngameStore.LocaCallback = IngameStore.locaCallback;
			}
			// Load runs before the store query, so owned items and coins from PlayerPrefs are in
			// place even if initialization fails.
			this.Load();
			StandardPurchasingModule standardPurchasingModule = StandardPurchasingModule.Instance();
			standardPurchasingModule.useFakeStoreUIMode = FakeStoreUIMode.Default;
			ConfigurationBuilder configurationBuilder = ConfigurationBuilder.Instance(standardPurchasingModule, new IPurchasingModule[0]);
			configurationBuilder.Configure<IGooglePlayConfiguration>().SetPublicKey(this.googleBillingFree);
			for (int i = 0; i < this.items.Length; i++)
			{
				// Items that are not Sellable start hidden but are still registered as products.
				if (!this.items[i].Sellable)
				{
					this.items[i].state = IapState.hidden;
				}
				string id = this.items[i].id;
				string storeName = "GooglePlay";
				string skuGoogle = this.items[i].skuGoogle;
				// Each item is registered as non-consumable under its id, mapped to its Google SKU
				// for the GooglePlay store.
				configurationBuilder.AddProduct(id, ProductType.NonConsumable, new IDs
				{
					{
						skuGoogle,
						new string[]
						{
							storeName
						}
					}
				});
			}
			// Initialization is asynchronous; Unity IAP answers with OnInitialized or
			// OnInitializeFailed.
			UnityPurchasing.Initialize(this, configurationBuilder);
		}

		/// <summary>
		/// Maps each store product to SkuDetails: a receipt means purchased, otherwise
		/// availableToPurchase means available, else undef. The result is merged into the items the
		/// same way as a successful inventory query.
		/// </summary>
		public void OnInitialized(IStoreController _controller, IExtensionProvider _extensions)
		{
			IngameStore.storeController = _controller;
			SkuDetails[] array = new SkuDetails[IngameStore.storeController.products.all.Length];
			for (int i = 0; i < array.Length; i++)
			{
				IapState undef = IapState.undef;
				if (IngameStore.storeController.products.all[i].receipt != null)
				{
					undef = IapState.purchased;
					IngameStore.AnyIAPBought = true;
				}
				else if (IngameStore.storeController.products.all[i].availableToPurchase)
				{
					undef = IapState.available;
				}
				array[i] = new SkuDetails(IngameStore.storeController.products.all[i].definition.id, IngameStore.storeController.products.all[i].metadata.localizedTitle, IngameStore.storeController.products.all[i].metadata.localizedDescription, IngameStore.storeController.products.all[i].metadata.localizedPriceString, IngameStore.storeController.products.all[i].metadata.localizedPrice, IngameStore.storeController.products.all[i].metadata.isoCurrencyCode, undef);
			}
			this.OnQueryInventorySucceededEvent(array);
		}

		public void OnInitializeFailed(InitializationFailureReason error)
		{
			// Clears busy so buttons become usable again; items keep the ownership loaded from
			// PlayerPrefs.
			IngameStore.busy = false;
		}

		private void OnDeferred(Product item)
		{
			IngameStore.CustomLog("IngameStore: OnDeferred: \n");
		}

		private void OnQueryInventory(bool success)
		{
			if (success)
			{
				SkuDetails[] array = IngameStore.GenerateDetails(IngameStore.storeController.products);
				this.OnQueryInventorySucceededEvent(array);
			}
			else
			{
				IngameStore.busy = false;
			}
		}

		/// <summary>
		/// Starts a purchase by item id. Returns true only when a store purchase was started or a
		/// coin purchase completed; unknown ids, owned items and calls while busy return false.
		/// </summary>
		public static bool OnBuy(string _id, bool _payWithCoins)
		{
			if (IngameStore.busy)
			{
				IngameStore.CustomLog("IngameStore: Buy already in progress");
				return false;
			}
			for (int i = 0; i < IngameStore.instance.items.Length; i++)
			{
				if (string.Equals(IngameStore.instance.items[i].id, _id))
				{
					// Marks the next purchase as user-initiated so PurchaseProduct fires
					// OnPurchaseTracking; PurchaseProduct and OnPurchaseFailed reset it.
					IngameStore.instance._realPurchase = true;
					if (IngameStore.instance.items[i].amount > 0)
					{
						IngameStore.CustomLogWarning("IngameStore: OnBuy failed because the item is already bought");
						return false;
					}
					if (_payWithCoins)
					{
						return IngameStore.BuyPerCoins(IngameStore.instance.items[i]);
					}
					// On the store path busy stays set until ProcessPurchase or OnPurchaseFailed
					// arrives.
					IngameStore.storeController.InitiatePurchase(_id);
					IngameStore.busy = true;
					IngameStore.CustomLog("IngameStore: Start purchasing IAP");
					return true;
				}
			}
			IngameStore.CustomLogWarning("IngameStore: OnBuy failed because the id was not found.");
			return false;
		}

		public static void Restore()
		{
			if (IngameStore.busy)
			{
				return;
			}
			IngameStore.busy = true;
			IngameStore.busy = false;
			IngameStore.CustomLog("IngameStore: Start restoring purchased items.");
		}

		/// <summary>
		/// Lists the ids of items with a positive amount, in array order.
		/// </summary>
		public static List<string> GetPurchasedIAPs()
		{
			List<string> list = new List<string>();
			for (int i = 0; i < IngameStore.instance.items.Length; i++)
			{
				if (IngameStore.instance.items[i].amount > 0)
				{
					list.Add(IngameStore.instance.items[i].id);
				}
			}
			return list;
		}

		/// <summary>
		/// Matches only the item id, not its Google SKU; an unknown id counts as not purchased.
		/// </summary>
		public static bool IsPurchased(string _id)
		{
			for (int i = 0; i < IngameStore.instance.items.Length; i++)
			{
				if (IngameStore.instance.items[i].id.Equals(_id))
				{
					return IngameStore.instance.items[i].amount > 0;
				}
			}
			IngameStore.CustomLogWarning("IapID " + _id + " not found. Please double check your id.");
			return false;
		}

		/// <summary>
		/// Looks up by id only and returns null when no item matches.
		/// </summary>
		public static IapItem GetItem(string _id)
		{
			for (int i = 0; i < IngameStore.instance.items.Length; i++)
			{
				if (IngameStore.instance.items[i].id.Equals(_id))
				{
					return IngameStore.instance.items[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Merges store results into the items: purchased products are matched by id and marked
		/// bought along with their bundle content, while available ones are matched by id or SKU
		/// and take the store's price value, currency and price string. States, the UI list and the
		/// save are then refreshed.
		/// </summary>
		public void OnQueryInventorySucceededEvent(SkuDetails[] _products)
		{
			string text = "IngameStore: OnQueryInventorySucceededEvent:\n";
			for (int i = 0; i < _products.Length; i++)
			{
				if (_products[i].state == IapState.purchased)
				{
					for (int j = 0; j < this.items.Length; j++)
					{
						if (this.items[j].id.Equals(_products[i].id))
						{
							IngameStore.SetBought(this.items[j]);
						}
					}
				}
				else if (_products[i].state == IapState.available)
				{
					for (int k = 0; k < this.items.Length; k++)
					{
						if (this.items[k].HasIdOrSku(_products[i].id))
						{
							this.items[k].priceValue = _products[i].priceValue;
							this.items[k].currency = _products[i].currency;
							this.items[k].price = _products[i].price;
							break;
						}
					}
				}
			}
			IngameStore.CustomLog(text);
			IngameStore.busy = false;
			this.CountNewItems(true);
			IngameStore.UpdateBundles(string.Empty, false);
			this.Save();
		}

		public void OnQueryInventoryFailedEvent(string _error)
		{
			IngameStore.busy = false;
			IngameStore.CustomLog("IngameStore: OnQueryInventoryFailedEvent: \n" + _error);
		}

		public void OnRestoreSucceededEvent()
		{
			IngameStore.busy = false;
			IngameStore.CustomLog("IngameStore: OnRestoreSucceededEvent: \n");
			IngameStore.UpdateBundles(string.Empty, false);
			this.Save();
		}

		/// <summary>
		/// Unity IAP callback for a completed purchase; returning Complete tells Unity IAP that
		/// processing is finished.
		/// </summary>
		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs _e)
		{
			this.PurchaseProduct(_e.purchasedProduct.definition.id);
			return PurchaseProcessingResult.Complete;
		}

		/// <summary>
		/// Grants the item whose id or Google SKU equals _id: sets its amount to 1, fires the
		/// purchase events and grants its bundle content, then refreshes states, UI and save and
		/// clears busy.
		/// </summary>
		public void PurchaseProduct(string _id)
		{
			bool flag = false;
			int num = 0;
			for (int i = 0; i < this.items.Length; i++)
			{
				flag = this.items[i].id.Equals(_id);
				if (!flag)
				{
					flag = this.items[i].skuGoogle.Equals(_id);
				}
				if (flag)
				{
					// num stays 0 when no item matches, so UpdateBundles is then given the first
					// item's id.
					num = i;
					this.items[i].amount = 1;
					this.TrackPurchaseAdjust(this.items[i], false);
					IngameStore.OnPurchase(this.items[i].GetSku(), this.items[i].currency, (float)this.items[i].priceValue);
					// Tracking fires only for purchases started by OnBuy.
					if (IngameStore.instance._realPurchase)
					{
						IngameStore.OnPurchaseTracking(this.items[i].id, false);
					}
					IngameStore.instance._realPurchase = false;
					if (this.items[i].bundleContent != null && this.items[i].bundleContent.Length > 0)
					{
						for (int j = 0; j < this.items[i].bundleContent.Length; j++)
						{
							// Content ids that match no item are handed to SpecialIapHandler and
							// announced through OnUnlockContent.
							if (!this.SetAmount(this.items[i].bundleContent[j], 1))
							{
								SpecialIapHandler.SetIap(this.items[i].bundleContent[j]);
								IngameStore.OnUnlockContent(this.items[i].bundleContent[j]);
							}
						}
					}
					break;
				}
			}
			// CountNewItems must run first because UpdateBundles filters on the states it sets.
			this.CountNewItems(true);
			IngameStore.UpdateBundles(this.items[num].id, true);
			IngameStore.NotifyIAPs(false);
			this.Save();
			IngameStore.busy = false;
		}

		/// <summary>
		/// Clears the user-purchase flag and busy; item states are not changed.
		/// </summary>
		public void OnPurchaseFailed(Product _item, PurchaseFailureReason _r)
		{
			IngameStore.instance._realPurchase = false;
			IngameStore.busy = false;
		}

		/// <summary>
		/// Setting the callback stores it statically and, if a store exists, replaces the title and
		/// description of each item that has a non-empty loca id with the callback's result.
		/// </summary>
		public static LocaDelegate LocaCallback
		{
			get
			{
				return IngameStore.locaCallback;
			}
			set
			{
				IngameStore.locaCallback = value;
				if (IngameStore.instance == null)
				{
					return;
				}
				for (int i = 0; i < IngameStore.instance.items.Length; i++)
				{
					if (!string.IsNullOrEmpty(IngameStore.instance.items[i].locaIdTitle))
					{
						IngameStore.instance.items[i].title = IngameStore.locaCallback(IngameStore.instance.items[i].locaIdTitle);
					}
					if (!string.IsNullOrEmpty(IngameStore.instance.items[i].locaIdDescription))
					{
						IngameStore.instance.items[i].description = IngameStore.locaCallback(IngameStore.instance.items[i].locaIdDescription);
					}
				}
			}
		}

		/// <summary>
		/// Fires OnUnlockContent for each owned item (amount at least 1) that is not yet notified,
		/// and marks it notified; with _all true, owned items are announced again.
		/// </summary>
		public static void NotifyIAPs(bool _all)
		{
			if (IngameStore.instance == null)
			{
				return;
			}
			for (int i = 0; i < IngameStore.instance.items.Length; i++)
			{
				if (!IngameStore.instance.items[i].notified || _all)
				{
					if (IngameStore.instance.items[i].amount >= 1)
					{
						IngameStore.OnUnlockContent(IngameStore.instance.items[i].id);
						IngameStore.instance.items[i].notified = true;
					}
				}
			}
		}

		/// <summary>
		/// Reads or creates the first-start time, zeroes all amounts, then rebuilds them from both
		/// save formats.
		/// </summary>
		private void Load()
		{
			if (PlayerPrefs.HasKey(IngameStore.savekeyFirstStart))
			{
				// Stored and parsed with the same fixed yyyy-MM-dd HH:mm:ss pattern; ParseExact
				// throws on any other text.
				this.timeFirstStart = DateTime.ParseExact(PlayerPrefs.GetString(IngameStore.savekeyFirstStart), "yyyy-MM-dd HH:mm:ss", null);
			}
			else
			{
				this.timeFirstStart = DateTime.UtcNow;
				PlayerPrefs.SetString(IngameStore.savekeyFirstStart, this.timeFirstStart.ToString("yyyy-MM-dd HH:mm:ss"));
			}
			for (int i = 0; i < this.items.Length; i++)
			{
				// Amounts are reset so that only saved data decides ownership before the store
				// answers.
				this.items[i].amount = 0;
			}
			if (PlayerPrefs.HasKey(IngameStore.savekeyNew))
			{
				// ItemStoreNew carries coins first; taking the max with the current balance, and
				// again for the older ItemStore key, means neither source can lower the coins.
				IngameStore.coins = Mathf.Max(IngameStore.coins, this.ParseSaveData(PlayerPrefs.GetString(IngameStore.savekeyNew), 1));
			}
			if (PlayerPrefs.HasKey(IngameStore.savekey))
			{
				IngameStore.coins = Mathf.Max(IngameStore.coins, this.ParseSaveData(PlayerPrefs.GetString(IngameStore.savekey), 0));
			}
			this.CountNewItems(false);
			IngameStore.OnCoinsUpdated(IngameStore.coins);
		}

		/// <summary>
		/// Reads alternating id;amount pairs starting at _offset and applies each through
		/// SetAmount. With offset 1 the first field is the coin count: "50;a;1;" splits to 50, a, 1
		/// and an empty tail, so i=0 reads a=1, i=1 stops because 4 &lt;= 4, and 50 is returned.
		/// With offset 0 no coins are read and 0 is returned. Non-numeric amounts throw from
		/// int.Parse.
		/// </summary>
		private int ParseSaveData(string _data, int _offset)
		{
			string[] array = _data.Split(new char[]
			{
				';'
			});
			// The 9999 cap only bounds the loop; the length check is what ends it.
			for (int i = 0; i < 9999; i++)
			{
				if (array.Length <= i * 2 + _offset + 1)
				{
					break;
				}
				string key = array[i * 2 + _offset];
				int value = int.Parse(array[i * 2 + _offset + 1]);
				this.SetAmount(key, value);
			}
			return (_offset <= 0) ? 0 : int.Parse(array[0]);
		}

		/// <summary>
		/// Writes the coins followed by id;amount pairs of owned items; for example, 120 coins with
		/// item x owned gives "120;x;1;". Only ItemStoreNew is written, and the older key stays as
		/// read.
		/// </summary>
		private void Save()
		{
			string text = IngameStore.coins + ";";
			for (int i = 0; i < this.items.Length; i++)
			{
				if (this.items[i].amount > 0)
				{
					text = string.Concat(new object[]
					{
						text,
						this.items[i].id,
						";",
						this.items[i].amount,
						";"
					});
				}
			}
			PlayerPrefs.SetString(IngameStore.savekeyNew, text);
			IngameStore.CustomLog("IngameStore: Save: " + text);
		}

		/// <summary>
		/// Recomputes states and returns how many entries are available. Plain items become
		/// purchased when owned and are otherwise counted. Other types are hidden when owned, or
		/// when offer-only without a running offer, unless dontHideBundle is set; otherwise they
		/// become available.
		/// </summary>
		private int CountNewItems(bool _updateDisplay)
		{
			int num = 0;
			for (int i = 0; i < this.items.Length; i++)
			{
				if (this.items[i].type == IapType.item)
				{
					if (this.items[i].amount > 0)
					{
						this.items[i].state = IapState.purchased;
					}
					else
					{
						num++;
					}
				}
			}
			// Must run after the first loop, since the bundle checks read the purchased states it
			// sets.
			for (int j = 0; j < IngameStore.instance.items.Length; j++)
			{
				if (this.items[j].type == IapType.item)
				{
					continue;
				}
				if (!this.items[j].dontHideBundle && (this.items[j].amount > 0 || (this.items[j].OnlyShowInOfferTime && IngameStore.GetSpecialOfferTime(this.items[j].id) <= TimeSpan.MinValue)))
				{
					this.items[j].state = IapState.hidden;
				}
				else
				{
					IngameStore.instance.items[j].state = IapState.available;
					// Sums the prices of unowned contained items. A 4.99 bundle with two unowned
					// 2.99 items sums to 5.98 and stays available; once one is owned the sum is
					// 2.99, which is below 4.99, so the bundle is hidden unless specialBundle is
					// set.
					decimal num3 = new decimal(0);
					for (int k = 0; k < this.items.Length; k++)
					{
						if (this.items[k].type == IapType.item)
						{
							if (this.items[j].Contains(IngameStore.instance.items[k].id))
							{
								// Any bought content hides the bundle when hideIfContentBought is
								// set.
								if (IngameStore.instance.items[k].state == IapState.purchased && IngameStore.instance.items[j].hideIfContentBought)
								{
									IngameStore.instance.items[j].state = IapState.hidden;
									break;
								}
								if (IngameStore.instance.items[k].state != IapState.purchased)
								{
									num3 += IngameStore.instance.items[k].priceValue;
								}
							}
						}
					}
					if (!IngameStore.instance.items[j].specialBundle && IngameStore.instance.items[j].state != IapState.hidden && num3 < IngameStore.instance.items[j].priceValue)
					{
						IngameStore.instance.items[j].state = IapState.hidden;
					}
					if (IngameStore.instance.items[j].state == IapState.available)
					{
						num++;
					}
				}
			}
			// Publishes the count through numItemsAvailable and OnNewItemsChanged.
			IngameStore.SetNewItemCount(num);
			return num;
		}

		/// <summary>
		/// Rebuilds the IngameStoreUI list. Without a sort id, or right after a purchase, it shows
		/// visible sellable items sorted by IapItem.Compare and selects the first available unowned
		/// one. With a sort id it lists the matching item, then items containing it, then the
		/// others, then the owned ones. The return value is always false.
		/// </summary>
		public static bool UpdateBundles(string _sortID, bool _freshBought)
		{
			IngameStoreUI.ClearList();
			if (string.IsNullOrEmpty(_sortID) || _freshBought)
			{
				List<IapItem> list = new List<IapItem>();
				for (int i = 0; i < IngameStore.instance.items.Length; i++)
				{
					if (IngameStore.instance.items[i].state != IapState.hidden && IngameStore.instance.items[i].Sellable)
					{
						// Offer-only items appear only while GetSpecialOfferTime reports a running
						// offer.
						if (!IngameStore.instance.items[i].OnlyShowInOfferTime || IngameStore.GetSpecialOfferTime(IngameStore.instance.items[i].id) != TimeSpan.MinValue)
						{
							list.Add(IngameStore.instance.items[i]);
						}
					}
				}
				list.Sort(new Comparison<IapItem>(IapItem.Compare));
				string firstAvailableId = string.Empty;
				for (int j = 0; j < list.Count; j++)
				{
					if (list[j].state == IapState.available)
					{
						TimeSpan specialOfferTime = IngameStore.GetSpecialOfferTime(list[j].id);
						// The timer flag is set only for a time strictly between MinValue and
						// MaxValue.
						IngameStoreUI.AddEntry(list[j].id, list[j].icon, list[j].title, list[j].amount > 0, specialOfferTime > TimeSpan.MinValue && specialOfferTime < TimeSpan.MaxValue, list[j].Category);
						if (string.IsNullOrEmpty(firstAvailableId) && list[j].amount <= 0)
						{
							firstAvailableId = list[j].id;
						}
					}
					else if (list[j].state == IapState.purchased)
					{
						IngameStoreUI.AddEntry(list[j].id, list[j].icon, list[j].title, list[j].amount > 0, false, list[j].Category);
					}
				}
				// After a purchase, selection is left to IngameStoreUI.OnPurchase.
				if (_freshBought)
				{
					IngameStoreUI.OnPurchase();
				}
				else if (string.IsNullOrEmpty(firstAvailableId))
				{
					IngameStoreUI.SetSelection(list[0].id, false);
				}
				else
				{
					IngameStoreUI.SetSelection(firstAvailableId, false);
				}
			}
			else
			{
				List<IapItem> matchingItems = new List<IapItem>();
				List<IapItem> containingItems = new List<IapItem>();
				List<IapItem> otherItems = new List<IapItem>();
				List<IapItem> ownedItems = new List<IapItem>();
				for (int k = 0; k < IngameStore.instance.items.Length; k++)
				{
					if (IngameStore.instance.items[k].state != IapState.hidden)
					{
						// Owned items go last whatever their id, and are not sorted.
						if (IngameStore.instance.items[k].amount > 0)
						{
							ownedItems.Add(IngameStore.instance.items[k]);
						}
						else if (IngameStore.instance.items[k].id.Equals(_sortID))
						{
							matchingItems.Add(IngameStore.instance.items[k]);
						}
						else if (IngameStore.instance.items[k].Contains(_sortID))
						{
							containingItems.Add(IngameStore.instance.items[k]);
						}
						else
						{
							otherItems.Add(IngameStore.instance.items[k]);
						}
					}
				}
				matchingItems.Sort(new Comparison<IapItem>(IapItem.Compare));
				containingItems.Sort(new Comparison<IapItem>(IapItem.Compare));
				otherItems.Sort(new Comparison<IapItem>(IapItem.Compare));
				for (int l = 0; l < matchingItems.Count; l++)
				{
					TimeSpan specialOfferTime = IngameStore.GetSpecialOfferTime(matchingItems[l].id);
					IngameStoreUI.AddEntry(matchingItems[l].id, matchingItems[l].icon, matchingItems[l].title, matchingItems[l].amount > 0, specialOfferTime > TimeSpan.MinValue && specialOfferTime < TimeSpan.MaxValue, matchingItems[l].Category);
				}
				for (int m = 0; m < containingItems.Count; m++)
				{
					TimeSpan specialOfferTime = IngameStore.GetSpecialOfferTime(containingItems[m].id);
					IngameStoreUI.AddEntry(containingItems[m].id, containingItems[m].icon, containingItems[m].title, containingItems[m].amount > 0, specialOfferTime > TimeSpan.MinValue && specialOfferTime < TimeSpan.MaxValue, containingItems[m].Category);
				}
				for (int n = 0; n < otherItems.Count; n++)
				{
					TimeSpan specialOfferTime = IngameStore.GetSpecialOfferTime(otherItems[n].id);
					IngameStoreUI.AddEntry(otherItems[n].id, otherItems[n].icon, otherItems[n].title, otherItems[n].amount > 0, specialOfferTime > TimeSpan.MinValue && specialOfferTime < TimeSpan.MaxValue, otherItems[n].Category);
				}
				for (int num = 0; num < ownedItems.Count; num++)
				{
					IngameStoreUI.AddEntry(ownedItems[num].id, ownedItems[num].icon, ownedItems[num].title, ownedItems[num].amount > 0, false, ownedItems[num].Category);
				}
				if (_freshBought)
				{
					IngameStoreUI.OnPurchase();
				}
				else
				{
					IngameStoreUI.SetSelection(_sortID, false);
				}
			}
			return false;
		}

		/// <summary>
		/// Pays with coins at once, without the store. It fails if the balance is below the item's
		/// coin price; otherwise it grants the item and its bundle content, deducts the coins and
		/// runs the same refresh as PurchaseProduct.
		/// </summary>
		public static bool BuyPerCoins(IapItem _item)
		{
			if (SaveData.coins < _item.coins)
			{
				IngameStore.CustomLog("IngameStore: You have not enough coins for " + _item.id);
				return false;
			}
			IngameStore.CustomLog("IngameStore: Buying with coins " + _item.id);
			_item.amount = 1;
			// Coin purchases report an empty currency and the coin count as the price.
			IngameStore.OnPurchase(_item.GetSku(), string.Empty, (float)_item.coins);
			IngameStore.OnPurchaseTracking(_item.id, true);
			if (_item.bundleContent != null && _item.bundleContent.Length > 0)
			{
				for (int i = 0; i < _item.bundleContent.Length; i++)
				{
					if (!IngameStore.instance.SetAmount(_item.bundleContent[i], 1))
					{
						SpecialIapHandler.SetIap(_item.bundleContent[i]);
						IngameStore.OnUnlockContent(_item.bundleContent[i]);
					}
				}
			}
			IngameStore.instance.TrackPurchaseAdjust(_item, true);
			// AddCoins also saves and fires OnCoinsUpdated; Save runs again below, after the
			// states change.
			IngameStore.AddCoins(-_item.coins);
			IngameStore.instance.CountNewItems(true);
			IngameStore.UpdateBundles(_item.id, true);
			IngameStore.NotifyIAPs(false);
			IngameStore.instance.Save();
			IngameStore.busy = false;
			return true;
		}

		/// <summary>
		/// Sets the amount of every item whose id or Google SKU equals _id and returns whether any
		/// matched. A matched bundle also sets each content entry to 1 recursively, passing unknown
		/// ones to SpecialIapHandler and OnUnlockContent.
		/// </summary>
		private bool SetAmount(string _id, int _amount)
		{
			bool result = false;
			for (int i = 0; i < this.items.Length; i++)
			{
				bool flag = _id.Equals(this.items[i].id);
				if (!flag)
				{
					flag = _id.Equals(this.items[i].skuGoogle);
				}
				if (flag)
				{
					this.items[i].amount = _amount;
					result = true;
					if (this.items[i].type == IapType.bundle)
					{
						string[] bundleContent = this.items[i].bundleContent;
						for (int j = 0; j < bundleContent.Length; j++)
						{
							if (!this.SetAmount(bundleContent[j], 1))
							{
								SpecialIapHandler.SetIap(bundleContent[j]);
								IngameStore.OnUnlockContent(bundleContent[j]);
							}
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Rejects a negative change that would drop the balance below zero: with 30 coins, -50
		/// fails because -30 &gt; -50, while -30 passes and leaves 0.
		/// </summary>
		public static bool AddCoins(int _value)
		{
			if (_value < 0 && -SaveData.coins > _value)
			{
				IngameStore.CustomLog("IngameStore: AddCoins: not enough coins: " + SaveData.coins + " + " + _value);
				return false;
			}
			return IngameStore.SetCoins(SaveData.coins + _value);
		}

		/// <summary>
		/// Refuses negative values; otherwise it stores the balance, saves and fires
		/// OnCoinsUpdated. An existing instance is needed for Save.
		/// </summary>
		public static bool SetCoins(int _value)
		{
			if (_value < 0)
			{
				IngameStore.CustomLogWarning("IngameStore: SetCoins: Invalid Values");
				return false;
			}
			SaveData.coins = _value;
			if (SaveData.coins < 0)
			{
				SaveData.coins = 0;
			}
			IngameStore.instance.Save();
			IngameStore.OnCoinsUpdated(IngameStore.coins);
			return true;
		}

		/// <summary>
		/// Builds SkuDetails the same way as OnInitialized, reading from the controller's products,
		/// without touching AnyIAPBought.
		/// </summary>
		public static SkuDetails[] GenerateDetails(ProductCollection _products)
		{
			SkuDetails[] array = new SkuDetails[_products.all.Length];
			for (int i = 0; i < array.Length; i++)
			{
				IapState undef = IapState.undef;
				if (IngameStore.storeController.products.all[i].receipt != null)
				{
					undef = IapState.purchased;
				}
				else if (IngameStore.storeController.products.all[i].availableToPurchase)
				{
					undef = IapState.available;
				}
				array[i] = new SkuDetails(IngameStore.storeController.products.all[i].definition.id, IngameStore.storeController.products.all[i].metadata.localizedTitle, IngameStore.storeController.products.all[i].metadata.localizedDescription, IngameStore.storeController.products.all[i].metadata.localizedPriceString, IngameStore.storeController.products.all[i].metadata.localizedPrice, IngameStore.storeController.products.all[i].metadata.isoCurrencyCode, undef);
			}
			return array;
		}

		private void TrackPurchaseAdjust(IapItem _item, bool _payedWithCoins)
		{
		}

		/// <summary>
		/// Time left on a running special offer, or TimeSpan.MinValue when there is none; an empty
		/// id searches all items.
		/// </summary>
		public static TimeSpan GetSpecialOfferTime(string _id = "")
		{
			IapItem item;
			return IngameStore.GetSpecialOfferTime(out item, _id);
		}

		/// <summary>
		/// Scans items in array order, skipping owned ones and, when _id is given, ones with a
		/// different id. Each start time is read from the SpecialOfferStartTime key plus the item's
		/// array index, so reordering items moves start times to other items. The first item whose
		/// GetTimeLeft result lies strictly between MinValue and MaxValue is returned in
		/// currentItem together with that time.
		/// </summary>
		public static TimeSpan GetSpecialOfferTime(out IapItem currentItem, string _id = "")
		{
			currentItem = null;
			if (IngameStore.instance == null)
			{
				return TimeSpan.MinValue;
			}
			for (int i = 0; i < IngameStore.instance.items.Length; i++)
			{
				if (_id != string.Empty && IngameStore.instance.items[i].id != _id)
				{
					continue;
				}
				if (IngameStore.instance.items[i].amount > 0)
				{
					continue;
				}
				string text = PlayerPrefs.GetString(IngameStore.savekeySpecialOfferStartTime + i, string.Empty);
				DateTime dateTime;
				try
				{
					// Parsed as UTC with the invariant culture, matching how StartSpecialOffer
					// writes it.
					dateTime = DateTime.Parse(text, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
				}
				catch
				{
					// A missing or unparsable start time means no offer for that item.
					continue;
				}
				TimeSpan t = DateTime.UtcNow - dateTime;
				TimeSpan timeLeft = IngameStore.instance.items[i].GetTimeLeft(t);
				if (timeLeft > TimeSpan.MinValue && timeLeft < TimeSpan.MaxValue)
				{
					currentItem = IngameStore.instance.items[i];
					return timeLeft;
				}
			}
			return TimeSpan.MinValue;
		}

		/// <summary>
		/// Finds the item's index by reference and starts its offer only if the item is in the list
		/// and unowned.
		/// </summary>
		public static void StartSpecialOffer(IapItem item)
		{
			if (IngameStore.instance == null)
			{
				return;
			}
			int itemIndex = -1;
			for (int i = 0; i < IngameStore.instance.items.Length; i++)
			{
				if (item == IngameStore.instance.items[i])
				{
					itemIndex = i;
				}
			}
			if (itemIndex == -1 || IngameStore.instance.items[itemIndex] == null || IngameStore.instance.items[itemIndex].amount != 0)
			{
				return;
			}
			IngameStore.StartSpecialOffer(itemIndex);
		}

		public static void StartSpecialOffer(int itemIndex)
		{
			if (itemIndex < 0 || itemIndex >= IngameStore.instance.items.Length || IngameStore.instance.items[itemIndex] == null || IngameStore.instance.items[itemIndex].amount != 0)
			{
				return;
			}
			// Records the start as UTC in invariant format and makes the item available at once.
			PlayerPrefs.SetString(IngameStore.savekeySpecialOfferStartTime + itemIndex, DateTime.UtcNow.ToString(DateTimeFormatInfo.InvariantInfo));
			IngameStore.instance.items[itemIndex].state = IapState.available;
		}

		/// <summary>
		/// Starts at most one new offer, and only when none is running: the first unowned item
		/// whose trigger day equals the current game day, with bundles started only when
		/// CheckBundleShouldBeSold agrees.
		/// </summary>
		public static void CheckForSpecialOffers()
		{
			IapItem specialOfferItem = IngameStore.GetSpecialOfferItem();
			if (specialOfferItem != null)
			{
				return;
			}
			for (int i = 0; i < IngameStore.instance.items.Length; i++)
			{
				IapItem iapItem = IngameStore.instance.items[i];
				if (iapItem != null)
				{
					if (iapItem.dayToTriggerSpecialOffer == Game.dayCycle.day && iapItem.amount == 0 && specialOfferItem != iapItem)
					{
						if (iapItem.type != IapType.bundle || IngameStore.CheckBundleShouldBeSold(iapItem))
						{
							IngameStore.StartSpecialOffer(i);
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// True only when the bundle has content, no bought content item blocks it through
		/// hideIfContentBought, and the summed price of unowned content is strictly above the
		/// bundle price; unlike CountNewItems, equal prices give false.
		/// </summary>
		public static bool CheckBundleShouldBeSold(IapItem item)
		{
			decimal num = new decimal(0);
			if (item.bundleContent != null && item.bundleContent.Length > 0)
			{
				for (int i = 0; i < IngameStore.instance.items.Length; i++)
				{
					if (IngameStore.instance.items[i].type == IapType.item)
					{
						if (item.Contains(IngameStore.instance.items[i].id))
						{
							if (IngameStore.instance.items[i].state == IapState.purchased && item.hideIfContentBought)
							{
								return false;
							}
							if (IngameStore.instance.items[i].state != IapState.purchased)
							{
								num += IngameStore.instance.items[i].priceValue;
							}
						}
					}
				}
				if (num > item.priceValue)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Shows the special offer popup only when this call changed the running offer, so an offer
		/// that is already running does not pop up again.
		/// </summary>
		public static void TryDisplayingSpecialOffer()
		{
			IapItem previousOfferItem = IngameStore.GetSpecialOfferItem();
			IngameStore.CheckForSpecialOffers();
			IapItem currentOfferItem = IngameStore.GetSpecialOfferItem();
			if (currentOfferItem != null && IngameStore.GetSpecialOfferTime(currentOfferItem.id) != TimeSpan.MinValue && previousOfferItem != currentOfferItem)
			{
				if (currentOfferItem.type == IapType.item || IngameStore.CheckBundleShouldBeSold(currentOfferItem))
				{
					UISystem.ShowPopup(PopupType.specialOffer, string.Empty, null);
				}
			}
		}

		/// <summary>
		/// Fills the ref outputs for a matching id and returns true; when no item matches they are
		/// left untouched and false is returned.
		/// </summary>
		public static bool GetIapInfos(string _id, ref Sprite _screenshot, ref string _price, ref int _coins, ref string _description, ref TimeSpan _time, ref int _amount)
		{
			for (int i = 0; i < IngameStore.instance.items.Length; i++)
			{
				if (_id.Equals(IngameStore.instance.items[i].id))
				{
					_screenshot = IngameStore.instance.items[i].screenshot;
					_price = IngameStore.instance.items[i].price;
					_coins = IngameStore.instance.items[i].coins;
					_description = IngameStore.instance.items[i].description;
					_amount = IngameStore.instance.items[i].amount;
					_time = IngameStore.GetSpecialOfferTime(_id);
					return true;
				}
			}
			return false;
		}

		public static void StartSpecialOfferTimer()
		{
			IngameStore.instance.CountNewItems(true);
		}

		public static IapItem GetSpecialOfferItem()
		{
			if (IngameStore.instance == null)
			{
				return null;
			}
			IapItem result;
			IngameStore.GetSpecialOfferTime(out result, string.Empty);
			return result;
		}

		/// <summary>
		/// -1 signals that no store or item list exists.
		/// </summary>
		public static int GetNumberOfItems()
		{
			if (IngameStore.instance == null || IngameStore.instance.items == null)
			{
				return -1;
			}
			return IngameStore.instance.items.Length;
		}

		/// <summary>
		/// Marks an item owned from a store receipt: sets its amount, and that of content items
		/// matched by id, to 1, hands unmatched content to SpecialIapHandler, and hides available
		/// bundles with hideIfContentBought that contain it. Unlike SetAmount, no OnUnlockContent
		/// fires here.
		/// </summary>
		private static void SetBought(IapItem _item)
		{
			_item.amount = 1;
			if (_item.bundleContent != null && _item.bundleContent.Length > 0)
			{
				for (int i = 0; i < _item.bundleContent.Length; i++)
				{
					bool flag = false;
					for (int j = 0; j < IngameStore.instance.items.Length; j++)
					{
						if (IngameStore.instance.items[j].id.Equals(_item.bundleContent[i]))
						{
							IngameStore.instance.items[j].amount = 1;
							flag = true;
						}
					}
					if (!flag)
					{
						SpecialIapHandler.SetIap(_item.bundleContent[i]);
					}
				}
			}
			for (int k = 0; k < IngameStore.instance.items.Length; k++)
			{
				if (IngameStore.instance.items[k].hideIfContentBought && IngameStore.instance.items[k].state == IapState.available && IngameStore.instance.items[k].bundleContent != null && IngameStore.instance.items[k].bundleContent.Length > 0 && IngameStore.instance.items[k].Contains(_item.id))
				{
					IngameStore.instance.items[k].state = IapState.hidden;
				}
			}
		}

		public static void SetNewItemCount(int _num)
		{
			IngameStore.numItemsAvailable = _num;
			IngameStore.OnNewItemsChanged(_num);
		}

		/// <summary>
		/// Set in OnInitialized; null until Unity IAP has initialized.
		/// </summary>
		private static IStoreController storeController;

		/// <summary>
		/// ItemStoreNew holds coins plus id;amount pairs; ItemStore is an older pairs-only format
		/// that is only read.
		/// </summary>
		public const string savekeyNew = "ItemStoreNew";

		public const string savekey = "ItemStore";

		public const string savekeyFirstStart = "FirstStart";

		/// <summary>
		/// The item's array index is appended to this prefix for each offer.
		/// </summary>
		public const string savekeySpecialOfferStartTime = "SpecialOfferStartTime";

		public IapEditorPlatform editorPlatform = IapEditorPlatform.google;

		public IapItem[] items;

		[TextArea(13, 10)]
		public string googleBillingFree;

		[TextArea(13, 10)]
		public string googleBillingFull;

		private static LocaDelegate locaCallback;

		/// <summary>
		/// The surviving singleton from Awake; the static methods reach the items through it.
		/// </summary>
		private static IngameStore instance;

		/// <summary>
		/// These events start as empty delegates so they can be invoked without null checks.
		/// </summary>
		public static Action<int> OnNewItemsChanged = delegate(int a)
		{
		};

		public static Action<int> OnCoinsUpdated = delegate(int a)
		{
		};

		public static Action<string, string, float> OnPurchase = delegate(string a, string b, float c)
		{
		};

		public static Action<string, bool> OnPurchaseTracking = delegate(string a, bool b)
		{
		};

		public static Action<string> OnUnlockContent = delegate(string a)
		{
		};

		private DateTime timeFirstStart;

		/// <summary>
		/// True between OnBuy and the next purchase result.
		/// </summary>
		private bool _realPurchase;
	}
}
