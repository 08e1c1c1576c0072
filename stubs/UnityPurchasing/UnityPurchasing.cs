// Stand-in for Unity IAP's UnityPurchasing and its store: Initialize answers OnInitialized on the next frame
// with one product per configured id, none paid; InitiatePurchase answers OnPurchaseFailed on the next frame.
// Only a test's own call to MarkPaidForTest makes a product paid (receipt, and ProcessPurchase on purchase).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public static class UnityPurchasing
	{
		static readonly HashSet<string> s_Paid = new HashSet<string>();
		static StoreController s_Store;

		public static void Initialize(IStoreListener _listener, ConfigurationBuilder _builder)
		{
			StoreController store = new StoreController(_listener, _builder.products);
			s_Store = store;
			StoreAnswers.Later(() => _listener.OnInitialized(store, store));
		}

		// test hook: the product gets a receipt and its next purchases are paid
		public static void MarkPaidForTest(string _productId)
		{
			s_Paid.Add(_productId);
			if (s_Store != null)
			{
				s_Store.UpdateReceipts();
			}
		}

		// test hook: forget every paid product (a fresh account)
		public static void ClearPaidForTest()
		{
			s_Paid.Clear();
			if (s_Store != null)
			{
				s_Store.UpdateReceipts();
			}
		}

		class StoreController : IStoreController, IExtensionProvider
		{
			readonly IStoreListener m_Listener;

			public ProductCollection products { get; private set; }

			public StoreController(IStoreListener _listener, List<ProductDefinition> _definitions)
			{
				m_Listener = _listener;
				Product[] all = new Product[_definitions.Count];
				for (int i = 0; i < all.Length; i++)
				{
					all[i] = new Product(_definitions[i]);
				}
				products = new ProductCollection(all);
				UpdateReceipts();
			}

			public void UpdateReceipts()
			{
				foreach (Product product in products.all)
				{
					product.receipt = s_Paid.Contains(product.definition.id) ? "{\"Store\":\"StandIn\",\"TransactionID\":\"test-" + product.definition.id + "\"}" : null;
				}
			}

			public void InitiatePurchase(string _productId)
			{
				Product product = Array.Find(products.all, p => p.definition.id == _productId);
				if (product != null && s_Paid.Contains(_productId))
				{
					Debug.Log("[UnityPurchasing] purchase " + _productId + ": paid (test)");
					StoreAnswers.Later(() => m_Listener.ProcessPurchase(new PurchaseEventArgs(product)));
				}
				else
				{
					Debug.Log("[UnityPurchasing] purchase " + _productId + ": payment declined");
					StoreAnswers.Later(() => m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined));
				}
			}
		}

		// the hidden object the store answers from, one frame after the call
		class StoreAnswers : MonoBehaviour
		{
			static StoreAnswers s_Instance;

			public static void Later(Action _answer)
			{
				if (s_Instance == null)
				{
					GameObject go = new GameObject("UnityPurchasing");
					Object.DontDestroyOnLoad(go);
					s_Instance = go.AddComponent<StoreAnswers>();
				}
				s_Instance.StartCoroutine(Answer(_answer));
			}

			static IEnumerator Answer(Action _answer)
			{
				yield return null;
				_answer();
			}
		}
	}
}
