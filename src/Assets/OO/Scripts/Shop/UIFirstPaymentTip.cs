/*
 * Editor-assigned rect transform, rarity text and info button that FirstPaymentTipView reads.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Assets.OO.Scripts.Shop
{
    public class UIFirstPaymentTip : MonoBehaviour
    {
        [Header("Editor Ref.")]
        public RectTransform rectTransform;
        public Text rarityText;
        public Button infoButton;
    }
}
