/*
 * Drives the subscription panel. On Start it copies status and price from the SubscriptionService
 * singleton into the View. The subscribe button shows a loading indicator, buys, refreshes the
 * status and then updates the button. Close only invokes the action supplied through Initial.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Assets.OO.Scripts.Subscription;
using Assets.OO.Scripts.Analytics;
namespace Assets.OO.Scripts.SubscriptionPanel
{
    [RequireComponent(typeof(View))]
    public class Controller : MonoBehaviour
    {
        [Header("Runtime Ref.")]
        [SerializeField] private SubscriptionService service;

        [SerializeField] private View view;

        [SerializeField] private UnityAction closeAction;

        private void Awake()
        {
            view = GetComponent<View>();
            service = MonoSingleton<SubscriptionService>.Instance;
        }

        public void Initial(UnityAction _closeAction)
        {
            closeAction = _closeAction;
        }

        private void Start()
        {
            view.SetCloseButtonAction(Close);
            view.SetSubscriptButtonAction(Subscript);
            // Status and price are read once here, so they reflect whatever the service's model
            // held when the panel started.
            view.SetSubscriptionState(service.IsSubscribed());
            view.SetPrice(
                service.GetPrice().Item1, 
                service.GetPrice().Item2
                );
        }

        public void ShowPanel()
        {
            view.Show();
        }

        public void HidePanel()
        {
            view.Hide();
        }

        private void Subscript()
        {
            MonoSingleton<UIManager>
                .Instance
                .m_UILoading
                .ShowSmallLoading(
                LanguageParser.GetText("SmallLoading01"),
                default,
                default);

            // The refresh runs inside the Subscribe callback, which fires even after a failed
            // purchase. The loading indicator is hidden and the button state is reread only after
            // the refresh completes.
            service.Subscribe(delegate
            {
                service.RefreshStatus(delegate
                {
                    MonoSingleton<UIManager>
                    .Instance
                    .m_UILoading
                    .HideSmallLoading();

                    view.SetSubscriptionState(service.IsSubscribed());
                });
            });
        }

        private void Close()
        {
            // Does nothing if Initial was never called.
            closeAction?.Invoke();
        }
    }
}
