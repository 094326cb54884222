/*
 * Wraps UICollectBook to show or hide the collection book through its animator, wire the close
 * button and reset layout offsets. SetShow drives the InOut bool, and IsHide and IsShow read the
 * current state name on layer 0. SetPetIconClickAction binds every UIMonsterButton under the pet
 * grid at call time.
 */
using Assets.OO.Scripts.Common;
using Assets.OO.Scripts.Common.Utilities;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.OO.Scripts.CollectBook
{
    [RequireComponent(typeof(UICollectBook))]
    public class CollectBookView : MonoBehaviour
    {
        #region Runtime Ref.
        [Header("Runtime Ref.")]
        [SerializeField]
        private UICollectBook ui;
        #endregion

        private void Awake()
        {
            // Fetched in Awake, so the other methods rely on Awake having run.
            ui = GetComponent<UICollectBook>();
        }

        public void SetCloseButtonAction(UnityAction _action)
        {
            // Removing listeners first keeps repeated calls from stacking handlers.
            ui.closeButton.onClick.RemoveAllListeners();
            ui.closeButton.onClick.AddListener(_action);
        }

        public void SetShow(bool _value)
        {
            ui.animator.SetBool("InOut", _value);
        }

        public bool IsHide()
        {
            // Any state other than Idle and In makes both IsHide and IsShow return false.
            return ui.animator.GetCurrentAnimatorStateInfo(0).IsName("Idle");
        }

        public bool IsShow()
        {
            return ui.animator.GetCurrentAnimatorStateInfo(0).IsName("In");
        }

        public void ResetOffset()
        {
            ui.rectTransform.offsetMin = Vector2.zero;
            ui.rectTransform.offsetMax = Vector2.zero;
        }

        public void SetPetIconClickAction(UnityAction<UIMonsterButton> _action)
        {
            // Buttons added after this call get no handler, so call it again after the grid
            // changes.
            var petButtons = ui.petIconGrid.GetComponentsInChildren<UIMonsterButton>();
            for (var i = 0; i < petButtons.Length; i++)
            {
                var btn = petButtons[i];
                btn.m_ButtonComponent.enabled = true;
                btn.m_ButtonComponent.animator.enabled = true;
                btn.m_ButtonComponent.onClick.RemoveAllListeners();
                // btn is declared inside the loop, so each closure passes its own button.
                btn.m_ButtonComponent.onClick.AddListener(() => { _action(btn); });
            }
        }
    }
}
