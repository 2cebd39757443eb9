using System.Collections.Generic;

// Stand-in for the in-app purchase store: there is no billing service, so every purchase is answered as not paid (cancelled).
// Only a test may change that, by setting is_test_paid itself; even then coins come only from the server's answer to the
// receipt (NwReceiptSend). The products are the server's NwProductIdList answer.

public class PaymentManager
{
	// set by tests only: while true, purchases count as paid at the store
	public static bool is_test_paid;

	private static PaymentManager _instance;

	public static PaymentManager Instance
	{
		get
		{
			if (_instance == null) {
				_instance = new PaymentManager();
			}
			return _instance;
		}
	}

	// coins owned / added by the last purchase (both from the server)
	public int cur_coin;
	public int added_coin;

	// receiver of the store's notices
	private IPurchaseNotify _notify { get { return Purchase.Instance; } }

	// store start-up (no unconsumed purchase) and the product list from the server
	public void initialize()
	{
		_notify.onInitializeSuccess_NoCosumedPurchaseExisted();

		NwProductIdList cmd = NetworkManager.instance.getNwProductList();
		cmd.setCallBack(
			() => {
				List<ProductData> list = new List<ProductData>();
				NwSProductIdListData[] datas = cmd.getData();
				if (datas != null) {
					foreach (NwSProductIdListData data in datas) {
						ProductData product = new ProductData();
						product.productId = data.product_id;
						product.title = data.name;
						product.price = data.price;
						product.priceString = data.price;
						product.num = int.Parse(data.coin);
						list.Add(product);
					}
				}
				ProductDataManager.ProductDatas = list;
				cur_coin = cmd.getViewerData().coin;
				_notify.onCheckProductListSuccess();
			},
			(NetworkManager.NetworkError err) => {
				_notify.onCheckProductListFailed(err.ToString());
			}
		);
		cmd.execCmd();
	}

	// reconnects to the store (nothing to do here)
	public void reInitialize()
	{
	}

	// unconsumed purchases: the store has none
	public void queryInventory(DefaultCallback cb)
	{
		_notify.queryInventorySucceededNothing();
		if (cb != null) {
			cb();
		}
	}

	public void purchase(ProductData productData, string payload)
	{
		if (!is_test_paid) {
			_notify.onPurchaseCancel();
			return;
		}

		// paid: the server checks the receipt (here the product id)
		NwReceiptSend cmd = NetworkManager.instance.getNwReceiptSend();
		cmd.setCallBack(
			() => {
				cur_coin = cmd.getViewer().coin;
				added_coin = cmd.getData().added_coin;
				_notify.onPurchaseSuccess(productData.productId);
			},
			(NetworkManager.NetworkError err) => {
				_notify.onPurchaseFailed();
			}
		);
		cmd.execCmd(productData.productId);
	}
}
