/*
 * Editor state that takes FirebaseApp.DefaultInstance, passes it to the analytics and remote
 * config services, then has the controller load the next scene.
 */
using Firebase;
using Assets.OO.Scripts.Analytics;
using Assets.OO.Scripts.RemoteConfig;

namespace Assets.OO.Scripts.FirebaseCheck.State
{
    public class Editor : IState
    {
        void Start()
        {
            var app = FirebaseApp.DefaultInstance;
            AnalyticsService.Instance.Initial(app);

            RemoteConfigService.Instance.Initial(app);

            controller.ChangeScene();
        }
    }
}
