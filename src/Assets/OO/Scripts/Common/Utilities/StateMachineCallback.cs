/*
 * Animator state machine behaviour that runs an optional action when its state machine is entered
 * or exited. Views fetch it with Animator.GetBehaviour and set the actions; each setter replaces
 * the previous action. The animator that raised the last callback is kept.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Assets.OO.Scripts.Common.Utilities
{
    public class StateMachineCallback : StateMachineBehaviour
    {
        #region Runtime Ref.
        [Header("Runtime Ref.")]
        [SerializeField]
        private Animator animator;

        [SerializeField]
        private UnityAction stateMachineEnterAction;

        [SerializeField]
        private UnityAction stateMachineExitAction;
        #endregion

        public override void OnStateMachineEnter(Animator _animator, int _stateMachinePathHash)
        {
            Debug.Log("OnStateMachineEnter");
            animator = _animator;

            // A null action is skipped, so the callback can fire before anything is registered.
            if (stateMachineEnterAction != null)
            {
                stateMachineEnterAction();
            }
        }

        public void SetOnStateMachineEnterAction(UnityAction _action)
        {
            Debug.Log("SetOnStateMachineExitAction");
            stateMachineEnterAction = _action;
        }

        public void SetOnStateMachineExitAction(UnityAction _action)
        {
            Debug.Log("SetOnStateMachineExitAction");
            stateMachineExitAction = _action;
        }

        public override void OnStateMachineExit(Animator _animator, int _stateMachinePathHash)
        {
            Debug.Log("OnStateMachineExit");
            animator = _animator;

            if (stateMachineExitAction != null)
            {
                stateMachineExitAction();
            }
        }
    }
}
