/// <summary>
/// Enumerates shop item categories; CC is its only member.
/// </summary>
public enum ShopItemCategory
{
    CC
}
