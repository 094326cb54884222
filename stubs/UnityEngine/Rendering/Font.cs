// Stands in for the Unity engine's Font (no glyphs are rendered).
namespace UnityEngine
{
	public sealed class Font : Object
	{
		public CharacterInfo[] characterInfo { get; set; }

		public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }
	}

	public struct CharacterInfo
	{
	}

	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
}
