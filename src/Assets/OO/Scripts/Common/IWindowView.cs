/*
 * Lets a window be shown or hidden through a single call, SetShow.
 */
namespace Assets.OO.Scripts.Common
{
    public interface IWindowView
    {
        void SetShow(bool _value);
    }
}
