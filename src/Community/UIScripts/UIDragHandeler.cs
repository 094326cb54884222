/*
 * Lets a UI item be dragged with the pointer and snaps it back if no slot takes it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class UIDragHandeler : MonoBehaviour, IBeginDragHandler, IEventSystemHandler, IDragHandler, IEndDragHandler
{
	/// <summary>
	/// Static, so UIDragSlot.OnDrop can reach whichever item is being dragged.
	/// </summary>
	public static GameObject m_ItemBeingDragged;

	private Vector3 m_StartPosition;

	private Transform m_StartParent;

	public void OnBeginDrag(PointerEventData _EventData)
	{
		m_ItemBeingDragged = base.gameObject;
		m_StartPosition = base.transform.position;
		m_StartParent = base.transform.parent;
		// Turning off raycast blocking lets the slot under the pointer receive the drop instead of
		// the dragged item.
		GetComponent<CanvasGroup>().blocksRaycasts = false;
	}

	public void OnDrag(PointerEventData _EventData)
	{
		base.transform.position = Input.mousePosition;
	}

	public void OnEndDrag(PointerEventData _EventData)
	{
		m_ItemBeingDragged = null;
		GetComponent<CanvasGroup>().blocksRaycasts = true;
		// An unchanged parent means no slot accepted the drop, so the item returns to where the
		// drag began.
		if (base.transform.parent == m_StartParent)
		{
			base.transform.position = m_StartPosition;
		}
	}
}
