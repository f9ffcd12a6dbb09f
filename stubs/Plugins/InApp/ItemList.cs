// Stand-in for the in-app billing SDK (C2SInAppPlugin): one market item as the item list reports it.
public class ItemList
{
    public string productID = string.Empty;
    public string formattedString = string.Empty;
    public string localizedTitle = string.Empty;
    public string localizedDescription = string.Empty;
}
