/*
 * Audio configuration: serializable entries for background music and sound effects, grouped into
 * battle, flow and voice lists inside one ScriptableObject loaded from a fixed path.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AudioData
{
	public string Name;
	[Range(0.01f, 10f)] public float FadeTime = 1f;
	[Range(0f, 1f)] public float Volume = 1f;
	public bool Loop;

	/// <summary>
	/// Only Name is set here; FadeTime and Volume keep their initializer value of 1 and Loop stays
	/// false.
	/// </summary>
	public AudioData(string _name)
	{
		this.Name = _name;
	}
}

[System.Serializable]
public class SoundEffectData
{
	public string Name;
	[Range(0f, 1f)] public float Volume = 1f;

	public SoundEffectData(string _name)
	{
		this.Name = _name;
	}
}

public class AudioSetting : ScriptableObject
{
	public List<AudioData> BGMBattle = new List<AudioData>();
	public List<AudioData> BGMFlow = new List<AudioData>();
	public List<SoundEffectData> SEBattle = new List<SoundEffectData>();
	public List<SoundEffectData> SEFlow = new List<SoundEffectData>();
	public List<SoundEffectData> Voice = new List<SoundEffectData>();

	private AudioSetting()
	{

	}

	public static AudioSetting Load()
	{
		// The as cast gives null if the loaded object is not an AudioSetting.
		return MonoSingleton<ResourceManager>.Instance.LoadAsset("Audio/AudioSetting") as AudioSetting;
	}
}
