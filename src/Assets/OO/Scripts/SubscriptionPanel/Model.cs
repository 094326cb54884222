/*
 * MonoBehaviour with no fields and empty Start and Update callbacks.
 */
using Prime31;
using UnityEngine;
namespace Assets.OO.Scripts.SubscriptionPanel
{
    public class Model : MonoBehaviour
    {
        private void Start()
        {
        }

        private void Update()
        {
        }
    }
}
