// Stand-in for Unity IAP's listener and controller interfaces and the answers' enums.
namespace UnityEngine.Purchasing
{
	public enum InitializationFailureReason
	{
	}

	public enum PurchaseFailureReason
	{
		PaymentDeclined
	}

	/// <summary>
	/// Unity IAP also has Pending; this stub has only Complete.
	/// </summary>
	public enum PurchaseProcessingResult
	{
		Complete
	}

	public interface IExtensionProvider
	{
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(string _productId);
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController _controller, IExtensionProvider _extensions);
		void OnInitializeFailed(InitializationFailureReason _error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs _e);
		void OnPurchaseFailed(Product _product, PurchaseFailureReason _reason);
	}
}
