/*
 * Requests the store placement when Start is called. It is a plain class, so the engine never
 * calls Start on its own.
 */
using Assets.OO.Scripts.TapjoyPlacement.Enumerations;

namespace Assets.OO.Scripts.TapjoyPlacement.Flow
{
    /// <summary>
    /// 商店開啟: 送出商店的 Tapjoy 版位.
    /// </summary>
    public class StoreOpen
    {
        public void Start()
        {
            MonoSingleton<TapjoyPlacementService>.Instance.RequestPlacement(Placement.StoreOpen);
        }
    }
}
