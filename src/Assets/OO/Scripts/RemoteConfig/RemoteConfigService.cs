/*
 * Sets up Firebase Remote Config for the game. On Start it registers in-app defaults for the
 * config keys listed here, then starts a fetch from the server. Fetched values stay inactive until
 * ActivateFetched is called, so GetConfig returns the defaults until then. isComplete lets callers
 * know the fetch succeeded before they activate it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

//NOTE: RemoteConfig
using Firebase;
using Firebase.RemoteConfig;

//NOTE: DataTable
using Assets.OO.Scripts.Advertisement.Models.Tables;
using Assets.OO.Scripts.GameData;


namespace Assets.OO.Scripts.RemoteConfig
{
    public class RemoteConfigService : MonoSingleton<RemoteConfigService>
    {
        [Header("Runtime Ref.")]
        [SerializeField] private FirebaseApp firebaseApp;

        [Header("Runtime Value")]
        public bool isComplete;

        public RemoteConfigService Initial(FirebaseApp _firebaseApp)
        {
            firebaseApp = _firebaseApp;
            return this;
        }

        void Start()
        {
            SetDefaults();
            Fetch();
        }

        private void SetDefaults()
        {

            // The defaults mix booleans, integers, doubles and JSON strings. The stage bonus entry
            // serializes a fresh StageRemotePassBonusSettings with its initial field values.
            IDictionary<string, object> dictionary =
                new Dictionary<string, object>
                {
                    { ConfigKeys.EnableLimitedPresentNotice.ToString(), true },

                    { ConfigKeys.EnableFirstPaymentNotice.ToString(), true },

                    { ConfigKeys.PlayerInitialEmerald.ToString(), 0 },

                    { ConfigKeys.GoToBattleAdvertisementFeatured.ToString(), false },
                    { ConfigKeys.GoToEditTeamAdvertisementFeatured.ToString(), false },
                    { ConfigKeys.GoToGashaAdvertisementFeatured.ToString(), false },
                    { ConfigKeys.GoToShopAdvertisementFeatured.ToString(), false },

                    { ConfigKeys.GainItemInbattleMaxtimes.ToString(), 1 },

                    { ConfigKeys.FirstPaymentRewardRarity.ToString(), 4 },
                    { ConfigKeys.FirstGashaBaseRarity.ToString(), 1 },

                    { ConfigKeys.StageRemotePassBonusSettings.ToString(),
                    JsonUtility.ToJson(new StageRemotePassBonusSettings()) },

                    { ConfigKeys.FirstPaymentPopLimitTimes.ToString(), 1 },
                    { ConfigKeys.SpecialOfferPopLimitTimes.ToString(), 1 },

                    { ConfigKeys.AICheatRateScaling.ToString(), 1d },
                    { ConfigKeys.AIForgetMultipleScaling.ToString(), 1d },
                    { ConfigKeys.AIOrbAmountScaling.ToString(), 1d },

                    { ConfigKeys.BonusStageInterval.ToString(), 3 },
                    { ConfigKeys.BattleStageSpeed.ToString(), 1.1 },
                    { ConfigKeys.PlayerAPBaseCount.ToString(), 2 },
                };


            IDSettingsTable table = Resources
                .Load("Tables/AdvertisementIDSettingsTable") as IDSettingsTable;

            // The Unity object test is false both when the load fails and when the asset has
            // another type. An empty instance still gives AdvertisementSetting a JSON default.
            if (!table)
            {
                table = ScriptableObject.CreateInstance<IDSettingsTable>();
            }

            dictionary.Add(
                    ConfigKeys.AdvertisementSetting.ToString(),
                    JsonUtility.ToJson(table)
                );

            FirebaseRemoteConfig
                .SetDefaults(dictionary);
        }

        private void Fetch()
        {
            // A zero cache expiration asks the server for fresh values on every fetch instead of
            // reusing cached ones.
            FirebaseRemoteConfig
                .FetchAsync(System.TimeSpan.Zero)
                .ContinueWith((Task _task) =>
                {
                    // On cancel or failure, isComplete stays false. With no scheduler argument,
                    // this continuation runs on the thread pool rather than on Unity's main
                    // thread, and it only logs and sets a flag.
                    if (_task.IsCanceled || _task.IsFaulted)
                    {
                        Debug.Log("Fail");
                        return;
                    }

                    Debug.Log("Completed");
                    isComplete = true;
                });
        }

        public void ActivateFetched()
        {
            FirebaseRemoteConfig
                .ActivateFetched();
        }

        /// <summary>
        /// Keys are the enum member names, which match the strings registered in SetDefaults.
        /// </summary>
        public ConfigValue GetConfig(ConfigKeys _key)
        {
            return FirebaseRemoteConfig.GetValue(_key.ToString());
        }
    }
}
