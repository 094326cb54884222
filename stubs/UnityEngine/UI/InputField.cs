// Stands in for the Unity engine's UI InputField.
namespace UnityEngine.UI
{
	public class InputField : Selectable
	{
		Text m_TextComponent;

		// The editor's input field comes with a text object: where none was set, a child "Text" serves.
		public Text textComponent
		{
			get { return m_TextComponent != null ? m_TextComponent : (m_TextComponent = UIChild.Make("Text", transform).gameObject.AddComponent<Text>()); }
			set { m_TextComponent = value; }
		}
	}

	static class UIChild
	{
		internal static RectTransform Make(string name, Transform parent)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(parent, false);
			return (RectTransform)go.transform;
		}
	}
}
