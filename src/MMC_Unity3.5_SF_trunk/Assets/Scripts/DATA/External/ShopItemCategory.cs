public enum ShopItemCategory
{
    CC
}
