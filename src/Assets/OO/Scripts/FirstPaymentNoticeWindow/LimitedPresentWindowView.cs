/*
 * Drives the limited-present window. It fills two preview panels from a flow model, parents the
 * window rect and resets it, wires the close button and the animator exit callback, and toggles
 * the show animation. Showing the window also sends an OnSpecialOfferPoped analytics event. Awake
 * fetches the UI component, so it must run before any other call.
 */
using Assets.OO.Scripts.Analytics;
using Assets.OO.Scripts.Analytics.Models.Enumerations;
using Assets.OO.Scripts.Common;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Event = Assets.OO.Scripts.Analytics.Models.Enumerations.Event;

namespace Assets.OO.Scripts.FirstPaymentNoticeWindow
{
    [RequireComponent(typeof(UILimitedPresentWindow))]
    public class LimitedPresentWindowView : MonoBehaviour, IWindowView
    {
        #region Runtime Ref.
        [Header("Runtime Ref.")]
        [SerializeField]
        private UILimitedPresentWindow ui;
        #endregion

        private void Awake()
        {
            ui = GetComponent<UILimitedPresentWindow>();
        }

        /// <summary>
        /// Requires exactly two groups. In each group the first element's price is shown as the
        /// original and the second's as the special price, and confirming passes the second
        /// element.
        /// </summary>
        public void SetPresents(UIMainPage.OpenLimitedPresetWindowFlowModel _flowModel, UnityAction<DataCenter.ProductData> _confirmAction)
        {
            if (_flowModel.groups.Count != 2)
            {
                throw new ArgumentException();
            }

            {
                var group = _flowModel.groups[0];
                // Panels 0 and 1 are indexed directly, so uiPresentPreviewWindows needs at least
                // two entries; priceDic must hold both products of each group.
                ui.uiPresentPreviewWindows[0].InitialWindow(group.ElementAt(0), () => { _confirmAction?.Invoke(group.ElementAt(1)); });
                ui.uiPresentPreviewWindows[0].SetOriginalPrice(_flowModel.priceDic[group.ElementAt(0)]);
                ui.uiPresentPreviewWindows[0].SetSpecialPrice(_flowModel.priceDic[group.ElementAt(1)]);
            }

            {
                var group = _flowModel.groups[1];
                ui.uiPresentPreviewWindows[1].InitialWindow(group.ElementAt(1), () => { _confirmAction?.Invoke(group.ElementAt(1)); });
                ui.uiPresentPreviewWindows[1].SetOriginalPrice(_flowModel.priceDic[group.ElementAt(0)]);
                ui.uiPresentPreviewWindows[1].SetSpecialPrice(_flowModel.priceDic[group.ElementAt(1)]);
            }
        }

        /// <summary>
        /// Reparents the rect, then resets scale, position and offsets so the window fills the new
        /// parent whatever its earlier transform.
        /// </summary>
        public void SetParent(RectTransform _parentTransform)
        {
            ui.rectTransform.SetParent(_parentTransform);
            SetLocalScale(Vector3.one);
            setLocalPorision(Vector3.zero);
            ResetOffset();
        }

        public void SetContent(string _content)
        {
            ui.contentText.text = _content;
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
        #region Set View
        public void SetCloseButtonAction(UnityAction _action)
        {
            ui.closeButton.onClick.RemoveAllListeners();
            ui.closeButton.onClick.AddListener(_action);
        }

        public void SetAniOutAction(UnityAction _action)
        {
            // Sets the exit action on the animator's StateMachineCallback; if there is none,
            // nothing is set.
            ui.animator.GetBehaviour<Common.Utilities.StateMachineCallback>()?.SetOnStateMachineExitAction(_action);
        }

        public void SetShow(bool _value)
        {
            if (_value)
            {
                // Only showing sends the event; hiding sends nothing.
                AnalyticsService.Instance.SendEvent(Event.OnSpecialOfferPoped);
            }
            ui.animator.SetBool("InOut", _value);
        }
        #endregion
    }
}
