/*
 * Editor-assigned references for the first-payment notice window: its rect transform, animator,
 * close button and go-to button.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.OO.Scripts.FirstPaymentNoticeWindow
{
    public class UIFirstPaymentNoticeWindow : MonoBehaviour
    {
        #region Editor Ref.
        [Header("Editor Ref.")]
        public RectTransform rectTransform;

        public Animator animator;

        public Button closeButton;

        public Button goToButton;
        #endregion
    }
}
