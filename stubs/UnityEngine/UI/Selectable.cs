// Stands in for the Unity engine's UI Selectable, Button, Toggle, Slider and Scrollbar.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		public bool interactable = true;

		public Animator animator => GetComponent<Animator>();
		public Image image { get => m_Image ?? (m_Image = GetComponent<Image>()); set => m_Image = value; }
		Image m_Image;

		internal bool IsInteractable() => interactable && isActiveAndEnabled;
	}

	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		/// <summary>
		/// Any pointer button clicks in this stub; Unity's Button takes only the left one.
		/// </summary>
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (IsInteractable())
				onClick.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		public class ToggleEvent : UnityEvent<bool> { }

		public ToggleEvent onValueChanged = new ToggleEvent();
		bool m_IsOn;

		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value)
					return;
				m_IsOn = value;
				onValueChanged.Invoke(value);
			}
		}

		/// <summary>
		/// Likewise any button toggles here, unlike Unity.
		/// </summary>
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (IsInteractable())
				isOn = !isOn;
		}
	}

	public class Slider : Selectable
	{
		public float value;
	}

	public class Scrollbar : Selectable
	{
		public float value;
	}
}
