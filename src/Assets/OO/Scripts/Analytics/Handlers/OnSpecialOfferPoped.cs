/*
 * Sends a TapDB SpecialOfferPoped event with no properties; LimitedPresentWindowView raises it
 * when its window is shown.
 */
using Assets.OO.Scripts.Analytics.Models.Enumerations;

namespace Assets.OO.Scripts.Analytics.Handlers
{
    public class OnSpecialOfferPoped : EventHandlerBase
    {
        public override void Initial(params object[] _params)
        {
        }

        protected override void LogEvent()
        {
            TapDB.onEvent(TapDBEvent.SpecialOfferPoped.ToString(), null);
        }
    }
}
