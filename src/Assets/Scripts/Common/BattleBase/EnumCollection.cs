namespace EnumCollection
{
    // 屬性 (寵物位置為 1 + 屬性)
    public enum TypeList
    {
        Fire = 0,
        Wood = 1,
        Soil = 2,
        Aqua = 3,
    }

    // 種族
    public enum Race
    {
    }

    // 稀有度
    public enum Rarity
    {
    }
}
