/*
 * View for the first-payment tip, driving the UIFirstPaymentTip on the same GameObject. It writes
 * a rarity number into the text and binds one action to the info button, replacing any earlier
 * listener.
 */
using UnityEngine;
using UnityEngine.Events;
namespace Assets.OO.Scripts.Shop
{
    [RequireComponent(typeof(UIFirstPaymentTip))]
    public class FirstPaymentTipView : MonoBehaviour
    {
        [Header("Runtime Ref.")]
        [SerializeField] private UIFirstPaymentTip ui;

        private void Awake()
        {
            ui = GetComponent<UIFirstPaymentTip>();
        }

        public void SetInfoButtonAction(UnityAction _action)
        {
            ui.infoButton.onClick.RemoveAllListeners();
            ui.infoButton.onClick.AddListener(_action);
        }

        public void SetRarity(int _rarity)
        {
            ui.rarityText.text = _rarity.ToString();
        }
    }
}
