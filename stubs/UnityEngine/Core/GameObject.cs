// Stands in for the Unity engine: UnityEngine.GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_IsAsset;
		internal string m_Scene;
		Transform m_Transform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, new Type[0]) { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			// Every object gets a RectTransform in this stub, where Unity gives a plain Transform
			// unless a UI component asks for a RectTransform.
			m_Transform = new RectTransform();
			m_Transform.Attach(this);
			m_Components.Add(m_Transform);
			m_Scene = Engine.ActiveSceneName;
			Engine.AddRoot(this);
			foreach (Type t in components)
				AddComponent(t);
		}

		internal GameObject(string name, bool asset) : this(name)
		{
			if (asset)
			{
				m_IsAsset = true;
				Engine.RemoveRoot(this);
			}
		}

		public Transform transform { get { return m_Transform; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
					if (!t.gameObject.m_ActiveSelf)
						return false;
				return true;
			}
		}

		// Active in a scene: a Resources template is active in its own hierarchy but never live.
		internal bool isLive { get { return activeInHierarchy && !m_Transform.root.gameObject.m_IsAsset; } }

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value)
				return;
			bool was = isLive;
			m_ActiveSelf = value;
			if (was != isLive)
				Engine.HierarchyActiveChanged(this, !was);
		}

		/// <summary>
		/// Any string is accepted as a tag here, where Unity throws on setting a tag that is not
		/// defined in the project's tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public int layer { get; set; }

		public bool CompareTag(string tag) { return this.tag == tag; }

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject root in Engine.RootObjects)
					if (root.name == parts[0] && root.activeInHierarchy)
					{
						Transform t = parts.Length > 1 ? root.transform.Find(parts[1]) : root.transform;
						if (t != null && t.gameObject.activeInHierarchy)
							return t.gameObject;
					}
				return null;
			}
			foreach (GameObject go in Engine.AllGameObjects())
				if (go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform) || componentType == typeof(RectTransform))
				return m_Transform;
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (typeof(Component).IsAssignableFrom(r.m_Type0) && GetComponent(r.m_Type0) == null)
					AddComponent(r.m_Type0);
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.Attach(this);
			m_Components.Add(c);
			if (c is Behaviour b && isLive)
				Engine.AwakeAndEnable(b);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c) && !c.m_Destroyed)
					return c;
			return null;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_Components)
				if (c is T t && !c.m_Destroyed)
					list.Add(t);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.activeInHierarchy)
				return;
			list.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transform.m_Children.ToArray())
				Collect(child.gameObject, includeInactive, list);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
				if (t.gameObject.activeInHierarchy)
				{
					T c = t.gameObject.GetComponent<T>();
					if (c != null)
						return c;
				}
			return default(T);
		}
	}
}
