// Stand-in for Unibill's PurchasableItem: one product of the store's inventory.
public class PurchasableItem
{
	public PurchasableItem(string id)
	{
		Id = id;
		name = id.Substring(id.LastIndexOf('.') + 1);
	}

	public string Id { get; private set; }
	public string name { get; private set; }
	public string localizedTitle { get { return name; } }
	public string localizedDescription { get { return ""; } }
	public string localizedPriceString { get { return ""; } }
}
