// Stand-in for the in-app purchase store: a product, filled from the server's NwProductIdList answer.

public class ProductData
{
	public string productId;
	public string title;
	public string price;
	public string priceString;
	public int num;		// coins it gives
}
