/*
 * Singleton component that starts a TapDB session on Start, tags the device with an MD5 hash of
 * the Unity device identifier for TapDB and Tapjoy, and passes pause, resume and quit to TapDB.
 * SendEvent routes each Event by name. It looks up a handler class in the Handlers namespace whose
 * name equals the enum member, attaches it to this GameObject and passes the arguments to its
 * Initial. The handler logs on its own Start and then removes itself. An enum member with no
 * matching class is only written to the console.
 */
using Assets.OO.Scripts.Advertisement;
using Assets.OO.Scripts.Analytics.Handlers;
using Assets.OO.Scripts.Analytics.Models.Enumerations;
using Firebase;
using UnityEngine;
using Event = Assets.OO.Scripts.Analytics.Models.Enumerations.Event;

namespace Assets.OO.Scripts.Analytics
{
    public class AnalyticsService : MonoSingleton<AnalyticsService>
    {
        /// <summary>
        /// Joined with Event.ToString() in SendEvent, so an Event member named LoginSuccess
        /// resolves to Handlers.LoginSuccess; the trailing dot is what separates namespace from
        /// class.
        /// </summary>
        const string handlerNamespace = "Assets.OO.Scripts.Analytics.Handlers.";
        #region Runtime Ref.
        [Header("Runtime Ref.")]
        [SerializeField]
        private FirebaseApp firebaseApp;
        #endregion

        /// <summary>
        /// Stores the app and returns this instance so the call can be chained after Instance.
        /// </summary>
        public AnalyticsService Initial(FirebaseApp _firebaseApp)
        {
            firebaseApp = _firebaseApp;
            return this;
        }

        private void Start()
        {
            InitialTapDB();
        }

        private void InitialTapDB()
        {
            // The TapDB app ID comes from the OZGameSetting asset loaded from Resources under
            // Tables.
            TapDB.onStart(Resources.Load<OZGameSetting>("Tables/OZGameSetting").tapDBAppID, "", "", true);
            // All three listed platforms run the same code; any other platform throws, so a new
            // build target must be added here.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                var Userid = GetDeviceIdForTapDB();
                SetUserData(Userid);
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                var Userid = GetDeviceIdForTapDB();
                SetUserData(Userid);
            }
            else if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                var Userid = GetDeviceIdForTapDB();
                SetUserData(Userid);
            }
            else
            {
                throw new System.NotImplementedException();
            }
        }

        public void SetUserData(string userId)
        {
            TapDB.setUser(userId, TGTUserType.TGTTypeRegistered, TGTUserSex.TGTSexUnknown, 0, "");
            TapjoyUnity.Tapjoy.SetUserID(userId);
        }

        public void SendEvent(Event _event ,params object[] _params)
        {
            Debug.Log("SendEvent: " + _event.ToString());
            // Type.GetType with a namespace-qualified name searches only the calling assembly and
            // mscorlib, so handler classes must sit in the same assembly as this service.
            var eventHandlerType = System.Type.GetType(handlerNamespace + _event.ToString());
            if (eventHandlerType == null)
            {
                // Unknown events are dropped after the debug log above.
                return;
            }

            (gameObject.AddComponent(eventHandlerType) as EventHandlerBase)?.Initial(_params);
        }

        /// <summary>
        /// Unity passes true when the app goes to the background, which stops TapDB; false on
        /// return resumes it.
        /// </summary>
        void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus == false)
            {
                TapDB.onResume();
            }
            else
            {
                TapDB.onStop();
            }
        }

        void OnApplicationQuit()
        {
            TapDB.onStop();
        }

        public string GetDeviceIdForTapDB()
        {
            // Hashing the Unity device identifier gives a stable per-device ID without sending the
            // raw identifier.
            return GoogleMobileHandler.Md5Sum(SystemInfo.deviceUniqueIdentifier);
        }

    }
}
