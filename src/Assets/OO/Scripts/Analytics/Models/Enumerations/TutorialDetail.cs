namespace Assets.OO.Scripts.Analytics.Models.Enumerations
{
    // Steps of the Tutorial event; the other steps are sent as plain numbers (1-15).
    public enum TutorialDetail
    {
        TouchTeamSetPage = 12,
        SwipeVersusTeamSelectPage = 16,
    }
}
