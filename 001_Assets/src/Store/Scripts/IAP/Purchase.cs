/*
 * Data holders for a store purchase record and for a product's details as reported by the store.
 */
namespace Store
{
    public class Purchase
    {
        public string ItemType;
        public string OrderId;
        public string PackageName;
        public string Sku;
        public long PurchaseTime;
        public int PurchaseState;
        public string DeveloperPayload;
        public string Token;
        public string OriginalJson;
        public string Signature;

        // IOS spezific
        public string AppstoreName;
        public string Receipt;


        public Purchase(string _param)
        {

        }
    }

    /// <summary>
    /// Its constructor copies all seven arguments, state included, into the matching fields.
    /// </summary>
    public class SkuDetails
    {
        public string id;
        public string title;
        public string description;
        public string price;
        public string currency;
        public decimal priceValue;
        public IapState state;

        public SkuDetails(string _id, string _title, string _description, string _price, decimal _priceValue, string _currency, IapState _state)
        {
            id = _id;
            title = _title;
            description = _description;
            price = _price;
            priceValue = _priceValue;
            currency = _currency;
            state = _state;
        }
    }
}
