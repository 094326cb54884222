namespace Assets.OO.Scripts.Enumerations
{
    /// <summary>
    /// UserPet.take_status: how the pet was taken
    /// </summary>
    public enum UserPetTakeStatus
    {
        None = 0,
        EmeraldGacha = 1
    }
}
