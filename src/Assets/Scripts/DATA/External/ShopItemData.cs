/// <summary>
/// Plain record of one shop item: id, price, category and special flag.
/// </summary>
public class ShopItemData
{
    public string itemId;
    public float price;
    public ShopItemCategory category;
    public bool isSpecial;
}
