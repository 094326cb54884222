/*
 * Mesh effect that colors a UI graphic's vertices as a vertical gradient between bottomColor and
 * topColor, then scales each vertex alpha by OverAllAlpha clamped to 0..1. A first pass finds the
 * vertex y range; a second pass writes the colors.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/TextGradient")]
public class TextGradient : BaseMeshEffect
{
	public Color32 topColor = Color.white;
	public Color32 bottomColor = Color.black;
	public float OverAllAlpha = 1.0f;

	/// <summary>
	/// Modifies the mesh.
	/// </summary>
	/// <param name="vh">Vh.</param>
	public override void ModifyMesh(VertexHelper vh)
	{
		float topY = -1;
		float bottomY = -1;
		for (int i = 0; i < vh.currentVertCount; i++) {
			UIVertex vertex = new UIVertex ();
			vh.PopulateUIVertex (ref vertex, i);

			if (topY == -1) {
				topY = vertex.position.y;
			}
			if (bottomY == -1) {
				bottomY = vertex.position.y ;
			}

			// Despite their names, bottomY ends as the largest y and topY as the smallest; the -1
			// sentinel is replaced by the first vertex's y.
			if (vertex.position.y > bottomY) {
				bottomY = vertex.position.y;
			} else if (vertex.position.y < topY) {
				topY = vertex.position.y;
			}
		}

		float uiElementHeight = bottomY - topY;
		for (int i = 0; i < vh.currentVertCount; i++) {
			UIVertex vertex = new UIVertex ();
			vh.PopulateUIVertex (ref vertex, i);
			// t is 0 at the lowest vertex (bottomColor) and 1 at the highest (topColor); e.g. with
			// a y range of 0..20, a vertex at 5 is a quarter of the way to topColor.
			Color32 color32 = Color32.Lerp (bottomColor, topColor, (vertex.position.y - topY) / uiElementHeight);
			
			// The clamp is written back into the public field.
			OverAllAlpha = (OverAllAlpha > 1.0f) ? 1.0f : OverAllAlpha;
			OverAllAlpha = (OverAllAlpha < 0.0f) ? 0.0f : OverAllAlpha;
			// E.g. alpha 255 with OverAllAlpha 0.5 gives 127.5, truncated to 127.
			color32 = new Color32(color32.r , color32.g , color32.b , (byte)(color32.a * OverAllAlpha));

			vertex.color = color32;
			vh.SetUIVertex (vertex, i);
		}
	}
}
