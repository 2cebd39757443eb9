using System.Collections.Generic;

// Stand-in for the in-app purchase store: the products on sale, made by PaymentManager from the server's NwProductIdList answer (null until then).

public class ProductDataManager
{
	public static List<ProductData> ProductDatas;
}
