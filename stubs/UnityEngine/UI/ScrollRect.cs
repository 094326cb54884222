// Stands in for the Unity engine's UI ScrollRect (no scrolling motion).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public enum MovementType { Unrestricted, Elastic, Clamped }

		RectTransform m_Content;

		// The editor's scroll view comes with a content object: where none was set, a child "Content" serves.
		public RectTransform content
		{
			get { return m_Content != null ? m_Content : (m_Content = (RectTransform)transform.Find("Content") ?? UIChild.Make("Content", transform)); }
			set { m_Content = value; }
		}

		public Scrollbar verticalScrollbar;
		public MovementType movementType = MovementType.Elastic;

		/// <summary>
		/// Drags scroll nothing here, unlike Unity's ScrollRect.
		/// </summary>
		public virtual void OnBeginDrag(PointerEventData eventData) { }
		public virtual void OnDrag(PointerEventData eventData) { }
		public virtual void OnEndDrag(PointerEventData eventData) { }

		public void StopMovement() { }
	}
}
