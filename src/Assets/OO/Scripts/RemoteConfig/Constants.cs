/*
 * MonoBehaviour that holds no state and whose Start and Update callbacks have empty bodies.
 */
using UnityEngine;
using Firebase.RemoteConfig;
namespace Assets.OO.Scripts.RemoteConfig
{
    public class Constants : MonoBehaviour
    {
        void Start()
        {
        }

        void Update()
        {
        }
    }
}
