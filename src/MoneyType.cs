/// <summary>
/// GashaponMachine.machine_currency as the lobby reads it (the same numbers as ItemType)
/// </summary>
public enum MoneyType
{
    GOLDEN = 1,
    DIAMOND = 2,
    FREE = 3,
    AD = 4
}
