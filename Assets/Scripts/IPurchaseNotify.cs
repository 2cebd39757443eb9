/// <summary>
/// Receives ten void callbacks about purchase, initialization, product-list and inventory results;
/// three of them take a string, either a product id or error text.
/// </summary>
public interface IPurchaseNotify
{
	void onPurchaseSuccess(string productId);
	
	void onPurchaseFailed();

	void onPurchaseCancel();

	void onInitializeSuccess();

	void onInitializeSuccess_NoCosumedPurchaseExisted();

	void onInitializeFailed_NoConsumedPurchaseExecute (string errorMessage);

	void onCheckProductListSuccess();

	void onCheckProductListFailed(string error);

	void queryInventorySucceeded();

	void queryInventorySucceededNothing();
}
