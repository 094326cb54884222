// Stands in for the Unity engine: UnityEngine.Component and Behaviour.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		GameObject m_GameObject;

		internal virtual void Attach(GameObject go) { m_GameObject = go; }

		/// <summary>
		/// A destroyed component still returns its GameObject here, unlike Unity, which throws
		/// MissingReferenceException.
		/// </summary>
		public GameObject gameObject { get { return m_GameObject; } }

		public Transform transform { get { return m_GameObject.transform; } }

		public override string name
		{
			get { return m_GameObject.name; }
			set { m_GameObject.name = value; }
		}

		public string tag
		{
			get { return m_GameObject.tag; }
			set { m_GameObject.tag = value; }
		}

		public bool CompareTag(string tag) { return m_GameObject.CompareTag(tag); }

		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }


		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }

		public T GetComponentInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }

		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

		public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;
		internal bool m_Awoken;
		internal bool m_OnEnableCalled;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				if (gameObject.isLive)
				{
					if (value)
						Engine.AwakeAndEnable(this);
					else
						Engine.Disable(this);
				}
			}
		}

		public bool isActiveAndEnabled { get { return m_Enabled && gameObject.isLive; } }

		// Called every frame on each active and enabled Behaviour that is not a MonoBehaviour.
		internal virtual void EngineTick() { }
	}
}
