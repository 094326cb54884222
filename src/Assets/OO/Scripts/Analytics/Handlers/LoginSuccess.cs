/*
 * Logs Firebase's standard login event and takes no arguments.
 */
using Firebase.Analytics;

namespace Assets.OO.Scripts.Analytics.Handlers
{
    public class LoginSuccess : EventHandlerBase
    {
        protected override void LogEvent()
        {
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLogin);
        }
    }
}
