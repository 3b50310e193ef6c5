// Stand-in for Unibill's PurchasableItem (Unibill billing package, not available here): a product by its id.
public class PurchasableItem
{
	public string Id;
	public string name;

	public PurchasableItem(string id)
	{
		Id = id;
		name = id;
	}
}
