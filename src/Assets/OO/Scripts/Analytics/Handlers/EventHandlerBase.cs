/*
 * Base for one-shot analytics handlers: Initial stores the event arguments before Start, and Start
 * logs once and then removes the component.
 */
using UnityEngine;

namespace Assets.OO.Scripts.Analytics.Handlers
{
    public abstract class EventHandlerBase : MonoBehaviour
    {
        public virtual void Initial(params object[] _params)
        {
        }

        private void Start()
        {
            LogEvent();
            DestroyScriptInstance();
        }

        protected virtual void LogEvent()
        {
        }

        private void DestroyScriptInstance()
        {
            Destroy(this);
        }
    }
}
