// Stand-in for Unity IAP's products: Product, ProductDefinition, ProductMetadata, ProductCollection,
// ProductType and PurchaseEventArgs. Every product has the same plain metadata: its id as title, a fixed price.
namespace UnityEngine.Purchasing
{
	/// <summary>
	/// Products here are plain values fixed when they are built, with nothing fetched from a store;
	/// this enum offers only NonConsumable, unlike Unity IAP's ProductType, which also has
	/// Consumable and Subscription.
	/// </summary>
	public enum ProductType
	{
		NonConsumable
	}

	public class ProductDefinition
	{
		public string id { get; private set; }

		public ProductDefinition(string _id)
		{
			id = _id;
		}
	}

	public class ProductMetadata
	{
		public string localizedTitle { get; private set; }
		public string localizedDescription { get; private set; }
		public string localizedPriceString { get; private set; }
		public decimal localizedPrice { get; private set; }
		public string isoCurrencyCode { get; private set; }

		internal ProductMetadata(string _title, string _description, decimal _price, string _priceString, string _currency)
		{
			localizedTitle = _title;
			localizedDescription = _description;
			localizedPrice = _price;
			localizedPriceString = _priceString;
			isoCurrencyCode = _currency;
		}
	}

	public class Product
	{
		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }
		public bool availableToPurchase { get; private set; }
		// null until the product is paid
		public string receipt { get; internal set; }

		internal Product(ProductDefinition _definition)
		{
			definition = _definition;
			metadata = new ProductMetadata(_definition.id, _definition.id, 0.99m, "$0.99", "USD");
			availableToPurchase = true;
		}
	}

	public class ProductCollection
	{
		public Product[] all { get; private set; }

		internal ProductCollection(Product[] _all)
		{
			all = _all;
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }

		internal PurchaseEventArgs(Product _product)
		{
			purchasedProduct = _product;
		}
	}
}
