/*
 * Editor-assigned references used by LimitedPresentWindowView, including the preview panel array
 * that SetPresents indexes at 0 and 1.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.OO.Scripts.FirstPaymentNoticeWindow
{
    public class UILimitedPresentWindow : MonoBehaviour
    {
        #region Editor Ref.
        [Header("Editor Ref.")]
        public RectTransform rectTransform;

        public Animator animator;

        public Button closeButton;

        public UIPresentPreviewWindow[] uiPresentPreviewWindows;

        public Text contentText;
        #endregion
    }
}
