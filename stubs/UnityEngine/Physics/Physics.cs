// Stands in for the Unity engine's physics queries. There is no geometry: a ray hits the object under the
// pointer (InputSimulation.Target) when it, a child or a parent carries an enabled collider.
namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit { collider = Under<Collider>() };
			return hitInfo.collider != null;
		}

		internal static T Under<T>() where T : Component
		{
			GameObject target = InputSimulation.Target;
			if (target == null || !target.activeInHierarchy)
				return null;
			foreach (T c in target.GetComponentsInChildren<T>())
				if (IsOn(c))
					return c;
			for (Transform t = target.transform.parent; t != null; t = t.parent)
				foreach (T c in t.gameObject.GetComponents<T>())
					if (IsOn(c))
						return c;
			return null;
		}

		static bool IsOn(Component c) => c is Collider col ? col.enabled : ((Behaviour)c).enabled;
	}

	public static class Physics2D
	{
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			return new RaycastHit2D { collider = Physics.Under<Collider2D>() };
		}
	}

	public static class LayerMask
	{
		static readonly string[] s_Layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

		public static int NameToLayer(string layerName) => System.Array.IndexOf(s_Layers, layerName);
	}
}
