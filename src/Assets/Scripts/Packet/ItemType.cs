namespace Packet
{
    /// <summary>
    /// product.item_type as a product's contents show it (the same numbers as Product.ProductItemType)
    /// </summary>
    public static class ItemType
    {
        public const int dice = Product.ProductItemType.ITupo;
        public const int item = Product.ProductItemType.IItem;
        public const int orb = Product.ProductItemType.IStone;
        public const int gold = Product.ProductItemType.ITiTokenList;
        public const int dia = Product.ProductItemType.IDisplayRechargeReward;
        public const int other = 13;
        public const int Fragment = Product.ProductItemType.IPackageItems;
    }
}
