/*
 * Placement kinds. RequestAllLobbyPlacement loops over every value here.
 */
namespace Assets.OO.Scripts.TapjoyPlacement.Enumerations
{
    public enum Placement
    {
        MainMenu,
        StoreOpen,
    }
}
