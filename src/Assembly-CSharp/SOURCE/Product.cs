/// <summary>
/// Values of the fields of Packet.product
/// </summary>
public static class Product
{
    /// <summary>
    /// product.product_type
    /// </summary>
    public static class ProductType
    {
        public const int Emerald = (int)DataCenter.dsProductType.pdtCash;
        public const int LimitationProduct = (int)DataCenter.dsProductType.pdtMember;
    }

    /// <summary>
    /// product.currency
    /// </summary>
    public static class ProductCurrencyType
    {
        public const int Gold = 1;
        public const int Emerald = 2;
        public const int USD = 3;
        public const int TWD = 4;
    }

    /// <summary>
    /// product.item_type: the kind of product.item_code (item_code / 100000)
    /// </summary>
    public static class ProductItemType
    {
        public const int InOrder = 1;
        public const int IMonster = 2;
        public const int ITupo = 3;
        public const int IItem = 4;
        public const int IStone = 5;
        public const int ITiTokenList = 6;
        public const int IDisplayRechargeReward = 7;
        public const int IPackageItems = 14;
        public const int IGachaPanel = 16;
    }
}
