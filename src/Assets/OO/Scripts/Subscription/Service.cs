/*
 * Singleton front for subscription state. It finds the Controller that RequireComponent puts on
 * the same GameObject and forwards each call to it. Status and price are read from whichever
 * platform model the Controller chose in Awake. Subscribe and RefreshStatus pass their completion
 * action through unchanged.
 */
using System;
using Prime31;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.OO.Scripts.Subscription
{
    [RequireComponent(typeof(Controller))]
    public class SubscriptionService : MonoSingleton<SubscriptionService>
    {
        [Header("Runtime Ref.")]
        [SerializeField] private Controller controller;

        private void Awake()
        {
            controller = GetComponent<Controller>();
        }

        public void Initial()
        {
            controller.Initial();
        }

        public bool IsSubscribed()
        {
            return controller.GetModel().IsSubscribed();
        }

        public (string, string, long) GetPrice()
        {
            return controller.GetModel().GetPrice();
        }

        public void Subscribe(UnityAction _finAction)
        {
            controller.Subscribe(_finAction);
        }

        public void RefreshStatus(UnityAction _finAction)
        {
            controller.Refresh(_finAction);
        }
    }
}
