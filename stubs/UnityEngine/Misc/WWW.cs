// Stands in for the Unity engine's WWW and WWWForm. There is no network: every request is done after one frame
// and fails with the error "no network".
namespace UnityEngine
{
	public sealed class WWW : CustomYieldInstruction, System.IDisposable
	{
		readonly int m_Frame;

		public WWW(string url) { m_Frame = Time.frameCount; }

		public WWW(string url, WWWForm form) : this(url) { }

		public bool isDone => Time.frameCount > m_Frame;
		public override bool keepWaiting => !isDone;
		public float progress => isDone ? 1f : 0f;
		public string error => isDone ? "no network" : null;
		public string text => "";
		public byte[] bytes => new byte[0];
		public Texture2D texture => null;
		public Texture2D textureNonReadable => null;
		public AssetBundle assetBundle => null;

		public AudioClip GetAudioClip() => null;

		public void Dispose() { }
	}

	public sealed class WWWForm
	{
		public void AddField(string fieldName, string value) { }
	}

	public sealed class AssetBundle : Object
	{
	}
}
