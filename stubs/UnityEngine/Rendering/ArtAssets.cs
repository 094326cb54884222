// Stands in for the Unity engine's art assets; every one is a blank placeholder with a name.
namespace UnityEngine
{
	public class Material : Object
	{
	}

	public sealed class Mesh : Object
	{
	}

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public sealed class Texture2D : Texture
	{
	}

	public sealed class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { name = texture != null ? texture.name : "" };
		}
	}

	public sealed class Light : Behaviour
	{
	}

	public sealed class ParticleSystem : Component
	{
		public void Play() { }
		public void Stop() { }
	}
}
