/*
 * Adapts a UICheckWindow to the window-view interface. SetShow(true) opens it as a confirm dialog
 * showing the text already in its common text field, and SetShow(false) hides it. The confirm
 * callback reads m_CheckAction only when it runs, so SetCheckAction can replace the action while
 * the dialog is open.
 */
using Assets.OO.Scripts.Common;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.OO.Scripts.UI
{
    /// <summary>
    /// 確認視窗: 確認鍵由 UICheckWindow 產生, 點視窗本身 (背景) 為取消.
    /// </summary>
    [RequireComponent(typeof(UICheckWindow))]
    public class CheckWindowView : MonoBehaviour, IWindowView
    {
        [Header("Runtime Ref.")]
        [SerializeField] private UICheckWindow ui;

        private UnityAction m_CheckAction;

        private void Awake()
        {
            ui = GetComponent<UICheckWindow>();
        }

        public void SetCheckAction(UnityAction _action)
        {
            m_CheckAction = _action;
        }

        public void SetCancelAction(UnityAction _action)
        {
            Button cancelButton = GetComponent<Button>();
            if (cancelButton == null)
            {
                cancelButton = gameObject.AddComponent<Button>();
            }
            // Clears earlier listeners, so calling this again replaces the cancel action instead
            // of adding a second one.
            cancelButton.onClick.RemoveAllListeners();
            cancelButton.onClick.AddListener(_action);
        }

        public void SetShow(bool _value)
        {
            if (_value)
            {
                ui.ShowCheckWindow(ui.m_CommonTextComponent.text, false, string.Empty, UICheckWindow.CheckType.Confirm, () =>
                {
                    if (m_CheckAction != null)
                    {
                        m_CheckAction();
                    }
                });
            }
            else
            {
                ui.HideCheckWindow();
            }
        }
    }
}
