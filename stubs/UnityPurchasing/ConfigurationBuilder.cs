// Stand-in for Unity IAP's configuration: ConfigurationBuilder (the products to ask the store for), IDs,
// the Google Play configuration (SetPublicKey does nothing), StandardPurchasingModule and FakeStoreUIMode.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public interface IPurchasingModule
	{
	}

	public enum FakeStoreUIMode
	{
		Default
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		public FakeStoreUIMode useFakeStoreUIMode { get; set; }

		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}
	}

	public interface IGooglePlayConfiguration
	{
		void SetPublicKey(string _key);
	}

	// a product's id in each store: store name -> id
	public class IDs : IEnumerable
	{
		readonly Dictionary<string, string> m_Ids = new Dictionary<string, string>();

		public void Add(string _id, params string[] _stores)
		{
			foreach (string store in _stores)
			{
				m_Ids[store] = _id;
			}
		}

		public IEnumerator GetEnumerator()
		{
			return m_Ids.GetEnumerator();
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(IPurchasingModule _first, params IPurchasingModule[] _rest)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string _id, ProductType _type, IDs _storeIDs)
		{
			products.Add(new ProductDefinition(_id));
			return this;
		}

		public T Configure<T>()
		{
			return (T)(object)new GooglePlayConfiguration();
		}

		class GooglePlayConfiguration : IGooglePlayConfiguration
		{
			public void SetPublicKey(string _key)
			{
			}
		}
	}
}
