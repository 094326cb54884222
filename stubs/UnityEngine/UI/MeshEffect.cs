// Stands in for the Unity engine's UI mesh effects: BaseMeshEffect, VertexHelper and UIVertex.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class BaseMeshEffect : UIBehaviour
	{
		public abstract void ModifyMesh(VertexHelper vh);
	}

	/// <summary>
	/// Nothing in this stub adds vertices, unlike Unity's AddVert, so the count stays zero.
	/// </summary>
	public class VertexHelper
	{
		readonly List<UIVertex> m_Vertices = new List<UIVertex>();

		public int currentVertCount => m_Vertices.Count;

		public void PopulateUIVertex(ref UIVertex vertex, int i) { vertex = m_Vertices[i]; }

		public void SetUIVertex(UIVertex vertex, int i) { m_Vertices[i] = vertex; }
	}
}

namespace UnityEngine
{
	public struct UIVertex
	{
		public Vector3 position;
		public Color32 color;
	}
}
