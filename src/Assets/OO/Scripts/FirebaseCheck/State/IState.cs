/*
 * Base of the check flow's state components. Initial hands each state the controller it keeps;
 * until then the field is unset unless the inspector set it.
 */
using UnityEngine;

namespace Assets.OO.Scripts.FirebaseCheck.State
{
    public abstract class IState : MonoBehaviour
    {
        [Header("Runtime Ref.")]
        [SerializeField]
        protected FirebaseCheckController controller;

        public void Initial(FirebaseCheckController _controller)
        {
            controller = _controller;
        }
    }
}
