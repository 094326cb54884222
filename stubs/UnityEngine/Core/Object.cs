// Stands in for the Unity engine: UnityEngine.Object.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextID;

		internal bool m_Destroyed;
		int m_InstanceID = ++s_NextID;
		string m_Name = "";

		public virtual string name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		public int GetInstanceID() { return m_InstanceID; }

		internal Object Copy()
		{
			Object copy = (Object)MemberwiseClone();
			copy.m_InstanceID = ++s_NextID;
			return copy;
		}

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		internal static bool IsAlive(Object o) { return !ReferenceEquals(o, null) && !o.m_Destroyed; }

		public static implicit operator bool(Object o) { return IsAlive(o); }

		public static bool operator ==(Object a, Object b)
		{
			bool aliveA = IsAlive(a), aliveB = IsAlive(b);
			if (!aliveA || !aliveB)
				return aliveA == aliveB;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && !IsAlive(this); }

		public override int GetHashCode() { return m_InstanceID; }

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, false, null); }

		public static Object Instantiate(Object original, Transform parent) { return Cloner.Clone(original, parent, false, null); }

		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Cloner.Clone(original, parent, instantiateInWorldSpace, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, null, true, t => { t.position = position; t.rotation = rotation; }); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Cloner.Clone(original, parent, true, t => { t.position = position; t.rotation = rotation; }); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (IsAlive(obj))
				Engine.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (IsAlive(obj))
				Engine.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (IsAlive(go))
				go.transform.root.gameObject.m_Scene = Engine.DontDestroyScene;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.AllGameObjects())
				if (go.activeInHierarchy)
				{
					Component c = go.GetComponent(type);
					if (c != null)
						return c;
				}
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
	}
}
