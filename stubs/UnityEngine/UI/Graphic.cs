// Stands in for the Unity engine's UI Graphic, MaskableGraphic, Text and Image (nothing is drawn).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;

		public RectTransform rectTransform => (RectTransform)transform;
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Text : MaskableGraphic
	{
		public string text = "";
		public Font font;
		public int fontSize = 14;
		public FontStyle fontStyle;
		public bool resizeTextForBestFit;

		// No font metrics here: half an em per character, one line per line break.
		public float preferredWidth
		{
			get
			{
				int longest = 0;
				foreach (string line in (text ?? "").Split('\n'))
					longest = System.Math.Max(longest, line.Length);
				return longest * fontSize * 0.5f;
			}
		}

		public float preferredHeight => (text ?? "").Split('\n').Length * fontSize;

		public void FontTextureChanged() { }
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}
}
