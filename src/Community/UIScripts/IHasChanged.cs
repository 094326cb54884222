using UnityEngine.EventSystems;

/// <summary>
/// 拖放格子內容改變時通知上層.
/// </summary>
public interface IHasChanged : IEventSystemHandler
{
	void HasChanged();
}
