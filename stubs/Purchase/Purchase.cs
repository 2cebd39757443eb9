// Stand-in for the in-app purchase front: receives the store's notices (IPurchaseNotify) and passes them to the game's callbacks.

public class Purchase : IPurchaseNotify
{
	private static Purchase _instance;

	public static Purchase Instance
	{
		get
		{
			if (_instance == null) {
				_instance = new Purchase();
			}
			return _instance;
		}
	}

	private DefaultCallback _cb_initialize;
	private System.Action<string> _cb_purchase;

	// store start-up and product list; cb when done
	public void initialize(DefaultCallback cb)
	{
		_cb_initialize = cb;
		PaymentManager.Instance.initialize();
	}

	// called when a purchase went through (the server accepted the receipt)
	public void setPurchaseCallBack(System.Action<string> cb)
	{
		_cb_purchase = cb;
	}

	public void onPurchaseSuccess(string productId)
	{
		IndicatorManager.instance.release();
		if (_cb_purchase != null) {
			_cb_purchase(productId);
		}
	}

	public void onPurchaseFailed()
	{
		IndicatorManager.instance.release();
	}

	public void onPurchaseCancel()
	{
		IndicatorManager.instance.release();
	}

	public void onInitializeSuccess()
	{
	}

	public void onInitializeSuccess_NoCosumedPurchaseExisted()
	{
	}

	public void onInitializeFailed_NoConsumedPurchaseExecute(string errorMessage)
	{
	}

	public void onCheckProductListSuccess()
	{
		if (_cb_initialize != null) {
			_cb_initialize();
		}
	}

	public void onCheckProductListFailed(string error)
	{
	}

	public void queryInventorySucceeded()
	{
	}

	public void queryInventorySucceededNothing()
	{
	}
}
