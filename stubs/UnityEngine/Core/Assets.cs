// Stands in for the Unity engine: ScriptableObject and TextAsset.
using System;
using System.Text;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			Engine.CallMagic(so, "Awake");
			Engine.CallMagic(so, "OnEnable");
			return so;
		}

		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}

	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;

		public TextAsset() : this(new byte[0]) { }

		public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text)) { }

		internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

		public string text { get { return Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF'); } }

		public byte[] bytes { get { return m_Bytes; } }
	}
}
