/*
 * Checks and fixes Firebase dependencies asynchronously. If they are available, it initializes
 * analytics and then remote config with the default app and calls ChangeScene on controller.
 * Otherwise it logs the status as an error.
 */
using System.Threading.Tasks;
using Firebase;
using UnityEngine;
using Assets.OO.Scripts.Analytics;
using Assets.OO.Scripts.RemoteConfig;

namespace Assets.OO.Scripts.FirebaseCheck.State
{
    public class Mobile : IState
    {
        void Start()
        {
            var app = FirebaseApp.DefaultInstance;
            // The continuation is scheduled on the calling synchronization context, so its work
            // runs there rather than on a thread-pool thread.
            FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task=> 
            {
                if (task.Result == DependencyStatus.Available)
                {
                    AnalyticsService.Instance.Initial(app);

                    RemoteConfigService.Instance.Initial(app);
                    
                    controller.ChangeScene();
                }
                else
                {
                    Debug.LogError("Could not resolve all Firebase dependencies: " + task.Result);
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
    }
}
