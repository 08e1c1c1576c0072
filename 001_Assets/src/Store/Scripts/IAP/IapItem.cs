/*
 * Serializable store item definitions. Their fields are set in the inspector, and further fields
 * hidden from the inspector hold runtime values such as state and store price text. Contains
 * matches the item's own id or, for bundles, any id in the bundle. HasIdOrSku matches the id or
 * the Google SKU. Compare sorts items by display priority, highest first. GetTimeLeft reports the
 * time remaining in the item's daily special-offer window.
 */
using System;
using UnityEngine;

namespace Store
{
    /// <summary>
    /// Hour range of one daily offer window, where the start is inclusive and the end exclusive, as
    /// read by GetTimeLeft. With both values at 0 the window is empty and never matches.
    /// </summary>
    [Serializable]
    public class SpecialOfferTime
    {
        public int hoursStart = 00;
        public int hoursEnd = 00;
    }

    [Serializable]
    public class IapItem
    {
        public string id;
        public Sprite icon;
        public Sprite banner;
        public Sprite screenshot;

        public StoreCategories Category;

        public IapType type;

        /// <summary>
        /// HideInInspector only hides these public fields in the editor; Unity still serializes
        /// them.
        /// </summary>
        [HideInInspector]
        public IapState state;

        [HideInInspector]
        public int amount;

        [HideInInspector]
        public bool notified;

        [HideInInspector]
        public string price;

        [HideInInspector]
        public decimal priceValue;

        [HideInInspector]
        public string currency;

        [HideInInspector]
        public string title;

        [HideInInspector]
        public string description;

        
        public string[] bundleContent;
        public SpecialOfferTime[] specialOfferTimes;
        public bool OnlyShowInOfferTime = false;
        public Sprite SpecialOfferSprite;
        public string SpecialOfferTitleLocaID;
        public string SpecialOfferDescriptionLocaID;
        public string SpecialOfferDescription2LocaID;

        public int coins;
        public int displayPriority;
        public bool includedInFullVersion = true;
        public bool Sellable = true;

        public string locaIdTitle;
        public string locaIdDescription;

        public string trackingApple;
        public string trackingAmazon;
        public string trackingGoogle;
        public string trackingWindows;

        public string trackingAppleCoins;
        public string trackingAmazonCoins;
        public string trackingGoogleCoins;
        public string trackingWindowsCoins;

        public string skuApple;
        public string skuAmazon;
        public string skuGoogle;
        public string skuWindows;

        public bool dontHideBundle;
        public bool specialBundle;
        public bool restoreInEditor = true;

        public bool hideIfContentBought = true;

        public int dayToTriggerSpecialOffer = -1;

        public bool Contains(string _id)
        {
            // Check if input string is null => invalid returnvalue
            if (String.IsNullOrEmpty(_id))
            {
                return false;
            }

            if (id.Equals(_id))
            {
                return true;
            }

            // Check if item is bundle and search its content
            if (type == IapType.bundle && bundleContent != null)
            {
                // Bundle contents are searched only when the type is bundle and the array is set.
                for (int i = 0; i < bundleContent.Length; i++)
                {
                    if (bundleContent[i].Equals(_id))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public bool HasIdOrSku(string _id)
        {
            if (String.IsNullOrEmpty(_id))
            {
                return false;
            }

            // Calling Equals on _id, which is already known to be non-empty, means a null id or
            // skuGoogle simply fails to match.
            if (_id.Equals(id))
            {
                return true;
            }

            // Of the platform SKUs, only the Google one is compared.
            if (_id.Equals(skuGoogle))
            {
                return true;
            }

            return false;
        }

        public string GetSku()
        {
            // Returns the Google SKU no matter which platform is running.
            return skuGoogle;
        }

        #region IComperable Members

        /// <summary>
        /// Sorts in descending order: priorities 5 and 2 give -1, so the item with priority 5 comes
        /// first. Equal priorities return 0.
        /// </summary>
        public static int Compare(IapItem _a, IapItem _b)
        {
            if (_a.displayPriority == _b.displayPriority)
            {
                return 0;
            }

            return ((_a.displayPriority < _b.displayPriority) ? 1 : -1);
        }

        #endregion

        /// <summary>
        /// No windows at all gives MaxValue. Windows that exist but do not match _time give
        /// MinValue. The first matching window wins.
        /// </summary>
        public TimeSpan GetTimeLeft(TimeSpan _time)
        {
            if (specialOfferTimes == null || specialOfferTimes.Length < 1)
            {
                return TimeSpan.MaxValue;
            }

            for (int i = 0; i < specialOfferTimes.Length; i++)
            {
                // Whole hours only. A window that crosses midnight, such as 22 to 2, can never
                // match because start is greater than end.
                TimeSpan start = new TimeSpan(specialOfferTimes[i].hoursStart, 0, 0);
                TimeSpan end = new TimeSpan(specialOfferTimes[i].hoursEnd, 0, 0);

                if (_time >= start && _time < end)
                {
                    // For example, a window of 18 to 21 with _time at 19:30 leaves 1:30.
                    var time_left = end - _time;
                    return time_left;
                }
            }

            return TimeSpan.MinValue;
        }
    }
}
