/*
 * Acts as a window only through SetShow: showing it requests the main-menu placement, and hiding
 * it does nothing.
 */
using Assets.OO.Scripts.Common;
using Assets.OO.Scripts.TapjoyPlacement.Enumerations;

namespace Assets.OO.Scripts.TapjoyPlacement.Flow
{
    /// <summary>
    /// 主選單本身: 排在彈出視窗佇列最後, 輪到時送出主選單的 Tapjoy 版位.
    /// </summary>
    public class MainMenu : IWindowView
    {
        public void SetShow(bool _value)
        {
            if (_value)
            {
                MonoSingleton<TapjoyPlacementService>.Instance.RequestPlacement(Placement.MainMenu);
            }
        }
    }
}
