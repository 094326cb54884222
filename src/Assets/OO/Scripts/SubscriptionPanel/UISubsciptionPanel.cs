/*
 * Editor-assigned animator, subscribe and close buttons, and currency and price texts that the
 * subscription panel View writes to.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.OO.Scripts.SubscriptionPanel
{
    public class UISubsciptionPanel : MonoBehaviour
    {
        [Header("Editor Ref.")]
        public Animator animator;
        public Button subcriptButton;
        public Button closeButton;
        public Text currencyText;
        public Text priceText;
    }
}
