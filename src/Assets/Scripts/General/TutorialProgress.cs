/// <summary>
/// UserData.tutorial_progress: the lobby tutorial the player is at, in the order they are played
/// </summary>
public enum TutorialProgress
{
    TutorialProgressBattle = 0,
    TutorialProgressGachaStart = 1,
    TutorialProgressTeamEdit = 2,
    TutorialProgressCoinTree = 3,
    TutorialProgressVersus = 4,
    TutorialProgressComplete = 5
}
