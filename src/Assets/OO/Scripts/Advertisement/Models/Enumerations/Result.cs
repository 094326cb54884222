/*
 * Outcome passed to an ad callback; Finished is its only value.
 */
namespace Assets.OO.Scripts.Advertisement.Models.Enumerations
{
    public enum Result
    {
        Finished,
    }
}
