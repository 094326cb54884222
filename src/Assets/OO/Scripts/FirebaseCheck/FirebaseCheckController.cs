/*
 * Startup controller that requests the MainMenu Tapjoy placement and adds a platform state
 * component: State.Editor in the editors, State.Mobile on Android and iOS. That state later calls
 * ChangeScene to load GameInitializer. Other platforms throw.
 */
using Firebase;
using UnityEngine;
using UnityEngine.SceneManagement;
using Assets.OO.Scripts.TapjoyPlacement;
using Assets.OO.Scripts.TapjoyPlacement.Enumerations;

namespace Assets.OO.Scripts.FirebaseCheck
{
    public class FirebaseCheckController : MonoBehaviour
    {
        void Start() 
        {
            TapjoyPlacementService.Instance.RequestPlacement(Placement.MainMenu);
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
            {
                gameObject.AddComponent<State.Editor>().Initial(this);
            }
            else if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                gameObject.AddComponent<State.Mobile>().Initial(this);
            }
            else
            {
                throw new System.NotImplementedException();
            }
        }

        public void ChangeScene()
        {
            // The placement is requested again just before the scene load, as well as in Start.
            TapjoyPlacementService.Instance.RequestPlacement(Placement.MainMenu);
            UnityEngine.SceneManagement.SceneManager.LoadScene("GameInitializer");
        }
    }
}
