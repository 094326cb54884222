/*
 * Window view for the quick guide that forwards placement, show-state and close-button calls to
 * the UIQuickGuide on the same GameObject. RequireComponent guarantees that component, and Awake
 * fetches it.
 */
using UnityEngine.Events;
using UnityEngine;

using Common = Assets.OO.Scripts.Common;

namespace Assets.OO.Scripts.QuickGuide
{
    [RequireComponent(typeof(UIQuickGuide))]
    public class QuickGuideView : MonoBehaviour, Common.IWindowView
    {
        [Header("Runtime Ref.")]
        [SerializeField] private UIQuickGuide ui;

        private void Awake()
        {
            ui = GetComponent<UIQuickGuide>();
        }

        public void SetParent(RectTransform _parent)
        {
            ui.rectTransform.SetParent(_parent);
        }

        public void SetLocalScale(Vector3 _scale)
        {
            ui.rectTransform.localScale = _scale;
        }

        public void SetLocalPosition(Vector3 _pos)
        {
            ui.rectTransform.localPosition = _pos;
        }

        public void ResetOffset()
        {
            // Zero offsets make the rect's edges sit exactly on its anchors.
            ui.rectTransform.offsetMin = Vector2.zero;
            ui.rectTransform.offsetMax = Vector2.zero;
        }

        public void SetCloseButtonAction(UnityAction _action)
        {
            // Existing listeners are cleared first, so only the latest action runs on a click.
            ui.closeButton.onClick.RemoveAllListeners();
            ui.closeButton.onClick.AddListener(_action);
        }

        public void SetShow(bool _value)
        {
            // The animator controller needs a bool parameter named InOut, and this value drives
            // the show and hide transition.
            ui.animator.SetBool("InOut", _value);
        }
    }
}
