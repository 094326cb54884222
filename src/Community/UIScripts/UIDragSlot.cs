/*
 * A drop target that holds at most one item, its first child.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIDragSlot : MonoBehaviour, IDropHandler, IEventSystemHandler
{
	public GameObject m_Item
	{
		get
		{
			if (base.transform.childCount > 0)
			{
				return base.transform.GetChild(0).gameObject;
			}
			return null;
		}
	}

	public void OnDrop(PointerEventData eventData)
	{
		// Only an empty slot accepts the drop. It reparents the dragged item and then notifies the
		// nearest IHasChanged in its hierarchy.
		if (!m_Item)
		{
			UIDragHandeler.m_ItemBeingDragged.transform.SetParent(base.transform);
			// ExecuteHierarchy walks up from this slot and runs HasChanged on the first object
			// implementing IHasChanged.
			ExecuteEvents.ExecuteHierarchy(base.gameObject, null, delegate(IHasChanged x, BaseEventData y)
			{
				x.HasChanged();
			});
		}
	}
}
