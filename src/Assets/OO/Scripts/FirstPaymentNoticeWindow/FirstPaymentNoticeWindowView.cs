/*
 * Sets up and drives a window through its UIFirstPaymentNoticeWindow component. It places the
 * window's rect transform under a parent, wires the close and go-to buttons, and shows or hides
 * the window through the animator's InOut bool. Awake fills the ui field, so every other method
 * needs Awake to have run first.
 */
using Assets.OO.Scripts.Common;
using Assets.OO.Scripts.Common.Utilities;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.OO.Scripts.FirstPaymentNoticeWindow
{
    /// <summary>
    /// Guarantees that the component Awake looks up with GetComponent exists on the same object.
    /// </summary>
    [RequireComponent(typeof(UIFirstPaymentNoticeWindow))]
    public class FirstPaymentNoticeWindowView : MonoBehaviour , IWindowView
    {
        [Header("Runtime Ref.")]
        [SerializeField]
        private UIFirstPaymentNoticeWindow ui;

        private void Awake()
        {
            ui = GetComponent<UIFirstPaymentNoticeWindow>();
        }

        /// <summary>
        /// After reparenting, scale one, position zero and zero offsets make the window's edges sit
        /// on its anchors within the new parent.
        /// </summary>
        public void SetParent(RectTransform _parentTransform)
        {
            ui.rectTransform.SetParent(_parentTransform);
            SetLocalScale(Vector3.one);
            setLocalPorision(Vector3.zero);
            ResetOffset();
        }

        public void setLocalPorision(Vector3 _pos)
        {
            ui.rectTransform.localPosition = _pos;
        }

        public void SetLocalScale(Vector3 _scale)
        {
            ui.rectTransform.localScale = _scale;
        }

        public void ResetOffset()
        {
            ui.rectTransform.offsetMax = Vector2.zero;
            ui.rectTransform.offsetMin = Vector2.zero;
        }

        public void SetCloseButtonAction(UnityAction _action)
        {
            // Clearing first means a repeated call replaces the action instead of adding a second
            // one.
            ui.closeButton.onClick.RemoveAllListeners();
            ui.closeButton.onClick.AddListener(_action);
        }

        public void SetAniOutAction(UnityAction _action)
        {
            // If the animator has no StateMachineCallback behaviour, the null check makes this
            // call do nothing.
            ui.animator.GetBehaviour<StateMachineCallback>()?.SetOnStateMachineExitAction(_action);
        }

        public void SetShow(bool _value)
        {
            ui.animator.SetBool("InOut",_value);
        }

        public void SetGoToButtonActive(bool _value)
        {
            ui.goToButton.gameObject.SetActive(_value);
        }

        public void SetGoToButtonAction(UnityAction _action)
        {
            ui.goToButton.onClick.RemoveAllListeners();
            ui.goToButton.onClick.AddListener(_action);
        }
    }
}
