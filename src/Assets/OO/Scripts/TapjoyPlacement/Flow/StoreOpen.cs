// The store-open Tapjoy flow. The Tapjoy content it would show is not here, so starting it shows nothing.
namespace Assets.OO.Scripts.TapjoyPlacement.Flow
{
    public class StoreOpen
    {
        public void Start()
        {
        }
    }
}
