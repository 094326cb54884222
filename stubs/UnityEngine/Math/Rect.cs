// Stands in for the Unity engine's Rect.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public float xMin => Math.Min(x, x + width);
		public float yMin => Math.Min(y, y + height);
		public float xMax => Math.Max(x, x + width);
		public float yMax => Math.Max(y, y + height);

		public bool Contains(Vector2 point) => point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
	}
}
