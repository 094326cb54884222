// Stands in for the Unity engine's audio: nothing is heard; a source plays its clip for the clip's length (real time, as Unity's audio).
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		// A clip without sound data lasts one second.
		public float length { get; set; } = 1f;
	}

	public sealed class AudioSource : Behaviour
	{
		float m_Left;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool isPlaying => m_Left > 0f;

		public void Play() { m_Left = clip != null ? clip.length : 0f; }

		public void Stop() { m_Left = 0f; }

		public void PlayOneShot(AudioClip clip, float volumeScale) { }

		internal override void EngineTick()
		{
			if (m_Left <= 0f)
				return;
			m_Left -= Time.unscaledDeltaTime * System.Math.Abs(pitch);
			if (m_Left <= 0f && loop && clip != null && clip.length > 0f)
				m_Left += clip.length;
		}
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}
}
