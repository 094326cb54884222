/*
 * Subscription panel view that writes to the UISubsciptionPanel on the same GameObject. Button
 * bindings replace earlier listeners, Show and Hide set the animator's InOut bool, and SetPrice
 * writes the currency and the price into separate texts.
 */
using UnityEngine.Events;
using UnityEngine;
namespace Assets.OO.Scripts.SubscriptionPanel
{
    [RequireComponent(typeof(UISubsciptionPanel))]
    public class View : MonoBehaviour
    {
        [Header("Runtime Ref.")]
        public UISubsciptionPanel ui;

        private void Awake()
        {
            ui = GetComponent<UISubsciptionPanel>();
        }

        public void SetSubscriptionState(bool _isSubscribed)
        {
            // A subscribed user gets a disabled subscribe button, so no second purchase can be
            // started from this panel.
            ui.subcriptButton.interactable = !_isSubscribed;
        }

        public void SetSubscriptButtonAction(UnityAction _action)
        {
            ui.subcriptButton.onClick.RemoveAllListeners();
            ui.subcriptButton.onClick.AddListener(_action);
        }

        public void SetCloseButtonAction(UnityAction _action)
        {
            ui.closeButton.onClick.RemoveAllListeners();
            ui.closeButton.onClick.AddListener(_action);
        }

        public void Show()
        {
            ui.animator.SetBool("InOut", true);
        }

        public void Hide()
        {
            ui.animator.SetBool("InOut", false);
        }

        public void SetPrice(string _currency, string _price)
        {
            ui.currencyText.text = _currency;
            ui.priceText.text = _price;
        }
    }
}
