/*
 * Owns all game audio in one persistent singleton: Initial creates four music AudioSources, one
 * source shared by one-shot effects and voice, and one source for a looping effect. Slots 0 and 1
 * carry background music, and slots 2 and 3 carry a second, independent music layer. The Load
 * methods fill the clip lists from AudioDataSource prefabs through ResourceManager, and the
 * Release methods clear them. The Play methods start the first slot of a pair at volume 0 and fade
 * it in with SoundFade, using the per-clip Volume, Loop and FadeTime from AudioSetting. Update
 * then starts the pair's queued follow-up clip once the first one stops. Initial must run before
 * any play, volume or mute call, because those calls index the sources and settings it creates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pairs a music source with the index of the clip it holds, so the volume methods can look up that
/// clip's AudioSetting entry later.
/// </summary>
[Serializable]
public class AudioMusic
{
	public AudioSource audioSource;

	public int id;
}

public partial class AudioManager : MonoSingleton<AudioManager>
{
	/// <summary>
	/// The load flags start true, Initial sets them to false, and each Load method sets its own
	/// flag back to true. IsLoadBattleComplete and IsLoadFlowComplete read these flags.
	/// </summary>
	private bool m_IsLoadBattleMusicComplete = true;

	private bool m_IsLoadFlowMusicComplete = true;

	private bool m_IsLoadSEBattleComplete = true;

	private bool m_IsLoadSEFlowComplete = true;

	private bool m_IsLoadVoiceComplete = true;

	public AudioListener m_AudioListener;

	private List<AudioClip> m_BattleMusic = new List<AudioClip>();

	private List<AudioClip> m_BattleSEList = new List<AudioClip>();

	private List<AudioClip> m_FlowMusic = new List<AudioClip>();

	private List<AudioClip> m_FlowSEList = new List<AudioClip>();

	private List<AudioClip> m_Voice = new List<AudioClip>();

	/// <summary>
	/// Filled by Initial with four slots in this order: background music first clip, background
	/// follow-up, last-music first clip, last-music follow-up.
	/// </summary>
	private List<AudioMusic> m_AudioMusicList = new List<AudioMusic>();

	/// <summary>
	/// Every PlayOneShot call for battle effects, flow effects and voice goes through this one
	/// source, so those sounds overlap instead of cutting each other off.
	/// </summary>
	private AudioSource m_OtherAudioSource;

	private AudioSource m_LoopAudioEffect;

	private AudioSetting m_AudioSetting;

	private bool m_isMusicOn = true;

	private bool m_isSoundOn = true;

	private bool m_isPlayBGM;

	private bool m_isPlayLast;

	/// <summary>
	/// Set by the Play methods and cleared by Update once the queued follow-up clip has been
	/// started, or by the Stop methods.
	/// </summary>
	private bool m_isWaitPlayBGM;

	private bool m_isWaitPlayLast;

	private bool m_isInitial;

	private void Start()
	{
		// Keeps the manager and every source it adds alive across scene loads. A listener is added
		// only if none was assigned in the inspector.
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		m_isInitial = false;
		if (m_AudioListener == null)
		{
			m_AudioListener = base.gameObject.AddComponent<AudioListener>();
		}
		m_AudioListener.enabled = true;
	}

	private void Update()
	{
		// Hands off from the first clip to its follow-up once slot 0 stops. If slot 0 loops, it
		// keeps playing and the follow-up waits. For example, a non-looping intro in slot 0 ends,
		// and the loop queued in slot 1 begins on the next frame.
		if (m_isWaitPlayBGM && !m_AudioMusicList[0].audioSource.isPlaying && !m_AudioMusicList[1].audioSource.isPlaying)
		{
			m_AudioMusicList[1].audioSource.Play();
			m_isWaitPlayBGM = false;
		}
		// Does the same hand-off for the last-music pair, starting slot 3 once slot 2 is no longer
		// playing.
		if (m_isWaitPlayLast && !m_AudioMusicList[2].audioSource.isPlaying && !m_AudioMusicList[2].audioSource.isPlaying)
		{
			m_AudioMusicList[3].audioSource.Play();
			m_isWaitPlayLast = false;
		}
	}

	public void Initial()
	{
		try
		{
			// This guard stops repeated calls from adding extra sources. An exception is caught
			// and discarded, which leaves m_isInitial false.
			if (!m_isInitial)
			{
				for (int i = 0; i < 4; i++)
				{
					AudioMusic audioMusic = new AudioMusic();
					audioMusic.audioSource = base.gameObject.AddComponent<AudioSource>();
					audioMusic.id = 0;
					// Slots 2 and 3 have playOnAwake turned off, while slots 0 and 1 keep the
					// AudioSource default.
					if (i == 2 || i == 3)
					{
						audioMusic.audioSource.playOnAwake = false;
					}
					m_AudioMusicList.Add(audioMusic);
				}
				m_OtherAudioSource = base.gameObject.AddComponent<AudioSource>();
				m_LoopAudioEffect = base.gameObject.AddComponent<AudioSource>();
				m_OtherAudioSource.playOnAwake = false;
				m_LoopAudioEffect.playOnAwake = false;
				m_AudioSetting = AudioSetting.Load();
				m_IsLoadBattleMusicComplete = false;
				m_IsLoadFlowMusicComplete = false;
				m_IsLoadSEBattleComplete = false;
				m_IsLoadSEFlowComplete = false;
				m_IsLoadVoiceComplete = false;
				// The saved mute preferences from Player local data are applied here. This has to
				// come after the sources are created, because MusicOn/MusicOff loop over the four
				// music slots and SoundOn/SoundOff touch the two effect sources.
				if (MonoSingleton<Player>.Instance.m_LocalData.m_IsMusicOn)
				{
					MusicOn();
				}
				else
				{
					MusicOff();
				}
				if (MonoSingleton<Player>.Instance.m_LocalData.m_IsSoundOn)
				{
					SoundOn();
				}
				else
				{
					SoundOff();
				}
				m_isInitial = true;
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Loads the prefab synchronously and passes it straight to the finish handler. Clips are
	/// appended, so loading again without ReleaseFlowAudio leaves every clip in the list twice.
	/// </summary>
	public void LoadFlowMusic()
	{
		UnityEngine.Object @object = MonoSingleton<ResourceManager>.Instance.LoadAsset("Audio/AudioFlowMusic.prefab");
		LoadFlowMusicFinish(@object);
	}

	private void LoadFlowMusicFinish(UnityEngine.Object _Obj)
	{
		// Expects the asset to be a GameObject with an AudioDataSource. Each clip's position in
		// m_SoundSourceList becomes the index used by the play methods and by the matching
		// AudioSetting table.
		AudioDataSource component = ((GameObject)_Obj).GetComponent<AudioDataSource>();
		int count = component.m_SoundSourceList.Count;
		for (int i = 0; i < count; i++)
		{
			AudioClip item = component.m_SoundSourceList[i];
			m_FlowMusic.Add(item);
		}
		m_IsLoadFlowMusicComplete = true;
	}

	public void LoadBattleMusic()
	{
		UnityEngine.Object @object = MonoSingleton<ResourceManager>.Instance.LoadAsset("Audio/AudioBattleMusic.prefab");
		LoadBattleMusicFinish(@object);
	}

	private void LoadBattleMusicFinish(UnityEngine.Object _Obj)
	{
		AudioDataSource component = ((GameObject)_Obj).GetComponent<AudioDataSource>();
		int count = component.m_SoundSourceList.Count;
		for (int i = 0; i < count; i++)
		{
			AudioClip item = component.m_SoundSourceList[i];
			m_BattleMusic.Add(item);
		}
		m_IsLoadBattleMusicComplete = true;
	}

	public void LoadFlowEffect()
	{
		UnityEngine.Object @object = MonoSingleton<ResourceManager>.Instance.LoadAsset("Audio/AudioFlowEffect.prefab");
		LoadFlowEffectFinish(@object);
	}

	private void LoadFlowEffectFinish(UnityEngine.Object _Obj)
	{
		AudioDataSource component = ((GameObject)_Obj).GetComponent<AudioDataSource>();
		int count = component.m_SoundSourceList.Count;
		for (int i = 0; i < count; i++)
		{
			AudioClip item = component.m_SoundSourceList[i];
			m_FlowSEList.Add(item);
		}
		m_IsLoadSEFlowComplete = true;
	}

	public void LoadBattleEffect()
	{
		UnityEngine.Object @object = MonoSingleton<ResourceManager>.Instance.LoadAsset("Audio/AudioBattleEffect.prefab");
		LoadBattleEffectFinish(@object);
	}

	private void LoadBattleEffectFinish(UnityEngine.Object _Obj)
	{
		AudioDataSource component = ((GameObject)_Obj).GetComponent<AudioDataSource>();
		int count = component.m_SoundSourceList.Count;
		for (int i = 0; i < count; i++)
		{
			AudioClip item = component.m_SoundSourceList[i];
			m_BattleSEList.Add(item);
		}
		m_IsLoadSEBattleComplete = true;
	}

	public void LoadVoice()
	{
		UnityEngine.Object @object = MonoSingleton<ResourceManager>.Instance.LoadAsset("Audio/AudioVoice.prefab");
		LoadVoiceFinish(@object);
	}

	private void LoadVoiceFinish(UnityEngine.Object _Obj)
	{
		AudioDataSource component = ((GameObject)_Obj).GetComponent<AudioDataSource>();
		int count = component.m_SoundSourceList.Count;
		for (int i = 0; i < count; i++)
		{
			AudioClip item = component.m_SoundSourceList[i];
			m_Voice.Add(item);
		}
		m_IsLoadVoiceComplete = true;
	}

	/// <summary>
	/// Voice is released along with the battle music and effects, matching IsLoadBattleComplete,
	/// which also waits on voice.
	/// </summary>
	public void ReleaseBattleAudio()
	{
		m_IsLoadBattleMusicComplete = false;
		m_IsLoadSEBattleComplete = false;
		m_IsLoadVoiceComplete = false;
		m_BattleMusic.Clear();
		m_BattleSEList.Clear();
		m_Voice.Clear();
	}

	public void ReleaseFlowAudio()
	{
		m_IsLoadFlowMusicComplete = false;
		m_IsLoadSEFlowComplete = false;
		m_FlowMusic.Clear();
		m_FlowSEList.Clear();
	}

	/// <summary>
	/// Stops and destroys every source Initial created, and resets m_isInitial so a later Initial
	/// builds fresh sources. Until then, the play, volume and mute methods would index an empty
	/// slot list.
	/// </summary>
	public void Release()
	{
		m_isPlayBGM = false;
		m_isPlayLast = false;
		m_isWaitPlayBGM = false;
		m_isWaitPlayLast = false;
		ReleaseBattleAudio();
		ReleaseFlowAudio();
		for (int i = 0; i < m_AudioMusicList.Count; i++)
		{
			// Unity's bool conversion skips sources that have already been destroyed.
			if ((bool)m_AudioMusicList[i].audioSource)
			{
				m_AudioMusicList[i].audioSource.Stop();
				UnityEngine.Object.Destroy(m_AudioMusicList[i].audioSource);
			}
		}
		m_AudioMusicList.Clear();
		if ((bool)m_OtherAudioSource)
		{
			m_OtherAudioSource.Stop();
			UnityEngine.Object.Destroy(m_OtherAudioSource);
		}
		if ((bool)m_LoopAudioEffect)
		{
			m_LoopAudioEffect.Stop();
			UnityEngine.Object.Destroy(m_LoopAudioEffect);
		}
		m_AudioSetting = null;
		m_isInitial = false;
	}

	/// <summary>
	/// Only the background pair (slots 0 and 1) is sped up. Stop and StopMusic set the pitch back
	/// to 1.
	/// </summary>
	public void AdjustMusicPitch()
	{
		m_AudioMusicList[0].audioSource.pitch = 1.15f;
		m_AudioMusicList[1].audioSource.pitch = 1.15f;
	}

	public void RestoreMusicPitch()
	{
		m_AudioMusicList[0].audioSource.pitch = 1f;
		m_AudioMusicList[1].audioSource.pitch = 1f;
	}

	/// <summary>
	/// Each enum value is cast to an index into m_BattleMusic and AudioSetting.BGMBattle. Slot 0
	/// fades from 0 up to its configured Volume, while slot 1 is loaded at its full Volume but not
	/// played; Update starts it when slot 0 stops. With BGM_B_NONE, slot 1 gets a null clip, and
	/// its id is set to that enum's value.
	/// </summary>
	public void PlayBattleMusic(BattleMusicList idx1, BattleMusicList idx2 = BattleMusicList.BGM_B_NONE)
	{
		if ((bool)m_AudioMusicList[0].audioSource)
		{
			m_AudioMusicList[0].audioSource.Stop();
		}
		if ((bool)m_AudioMusicList[1].audioSource)
		{
			m_AudioMusicList[1].audioSource.Stop();
		}
		// If battle music has not been loaded, both slots stay stopped and the playing flags keep
		// their old values.
		if (m_BattleMusic.Count != 0)
		{
			m_AudioMusicList[0].audioSource.clip = m_BattleMusic[(int)idx1];
			m_AudioMusicList[0].audioSource.volume = 0f;
			m_AudioMusicList[0].audioSource.loop = m_AudioSetting.BGMBattle[(int)idx1].Loop;
			m_AudioMusicList[0].audioSource.Play();
			m_AudioMusicList[0].id = (int)idx1;
			if (idx2 == BattleMusicList.BGM_B_NONE)
			{
				m_AudioMusicList[1].audioSource.clip = null;
				m_AudioMusicList[1].audioSource.volume = 0f;
				m_AudioMusicList[1].audioSource.loop = false;
			}
			else
			{
				m_AudioMusicList[1].audioSource.clip = m_BattleMusic[(int)idx2];
				m_AudioMusicList[1].audioSource.volume = m_AudioSetting.BGMBattle[(int)idx2].Volume;
				m_AudioMusicList[1].audioSource.loop = m_AudioSetting.BGMBattle[(int)idx2].Loop;
			}
			m_AudioMusicList[1].id = (int)idx2;
			m_isWaitPlayBGM = true;
			m_isPlayBGM = true;
			StartCoroutine(SoundFade(m_AudioMusicList[0].audioSource, m_AudioSetting.BGMBattle[(int)idx1].FadeTime, m_AudioSetting.BGMBattle[(int)idx1].Volume));
		}
	}

	public void PlayFlowMusic(FlowMusicList idx)
	{
		if ((bool)m_AudioMusicList[0].audioSource)
		{
			// Returns without restarting when slot 0 is already playing a clip whose asset name
			// equals the enum member's name. This depends on the clip names matching FlowMusicList
			// member names.
			if (m_AudioMusicList[0].audioSource.isPlaying && m_AudioMusicList[0].audioSource.clip.name == idx.ToString())
			{
				return;
			}
			m_AudioMusicList[0].audioSource.Stop();
		}
		if ((bool)m_AudioMusicList[1].audioSource)
		{
			m_AudioMusicList[1].audioSource.Stop();
		}
		if (m_FlowMusic.Count != 0)
		{
			m_AudioMusicList[0].audioSource.clip = m_FlowMusic[(int)idx];
			m_AudioMusicList[0].audioSource.volume = 0f;
			m_AudioMusicList[0].audioSource.loop = m_AudioSetting.BGMFlow[(int)idx].Loop;
			m_AudioMusicList[0].audioSource.Play();
			m_AudioMusicList[0].id = (int)idx;
			m_AudioMusicList[1].audioSource.clip = null;
			m_AudioMusicList[1].audioSource.volume = 0f;
			m_AudioMusicList[1].audioSource.loop = false;
			// An id of -1 marks the follow-up slot as empty.
			m_AudioMusicList[1].id = -1;
			m_isWaitPlayBGM = true;
			m_isPlayBGM = true;
			StartCoroutine(SoundFade(m_AudioMusicList[0].audioSource, m_AudioSetting.BGMFlow[(int)idx].FadeTime, m_AudioSetting.BGMFlow[(int)idx].Volume));
		}
	}

	/// <summary>
	/// Fades slot 0 to silence only while it is playing. Slot 1 is faded if it is playing; if it is
	/// only queued, its volume is zeroed directly so it starts silent when Update plays it. Stored
	/// ids are looked up in BGMFlow, so use this only while flow music occupies the slots.
	/// </summary>
	public void BGMFlowVolumeSub()
	{
		if ((bool)m_AudioMusicList[0].audioSource.clip && m_AudioMusicList[0].audioSource.isPlaying)
		{
			StartCoroutine(SoundFade(m_AudioMusicList[0].audioSource, m_AudioSetting.BGMFlow[m_AudioMusicList[0].id].FadeTime, 0f));
		}
		if ((bool)m_AudioMusicList[1].audioSource.clip)
		{
			if (m_AudioMusicList[1].audioSource.isPlaying)
			{
				StartCoroutine(SoundFade(m_AudioMusicList[1].audioSource, m_AudioSetting.BGMFlow[m_AudioMusicList[1].id].FadeTime, 0f));
			}
			else
			{
				m_AudioMusicList[1].audioSource.volume = 0f;
			}
		}
	}

	/// <summary>
	/// Reverses BGMFlowVolumeSub, bringing each slot back to the Volume configured for its stored
	/// clip id.
	/// </summary>
	public void BGMFlowVolumeUp()
	{
		if ((bool)m_AudioMusicList[0].audioSource.clip && m_AudioMusicList[0].audioSource.isPlaying)
		{
			StartCoroutine(SoundFade(m_AudioMusicList[0].audioSource, m_AudioSetting.BGMFlow[m_AudioMusicList[0].id].FadeTime, m_AudioSetting.BGMFlow[m_AudioMusicList[0].id].Volume));
		}
		if ((bool)m_AudioMusicList[1].audioSource.clip)
		{
			if (m_AudioMusicList[1].audioSource.isPlaying)
			{
				StartCoroutine(SoundFade(m_AudioMusicList[1].audioSource, m_AudioSetting.BGMFlow[m_AudioMusicList[1].id].FadeTime, m_AudioSetting.BGMFlow[m_AudioMusicList[1].id].Volume));
			}
			else
			{
				m_AudioMusicList[1].audioSource.volume = m_AudioSetting.BGMFlow[m_AudioMusicList[1].id].Volume;
			}
		}
	}

	/// <summary>
	/// Works like the flow version, but reads fade times from BGMBattle. Call it only while battle
	/// music occupies the slots.
	/// </summary>
	public void BGMBattleVolumeSub()
	{
		if ((bool)m_AudioMusicList[0].audioSource.clip && m_AudioMusicList[0].audioSource.isPlaying)
		{
			StartCoroutine(SoundFade(m_AudioMusicList[0].audioSource, m_AudioSetting.BGMBattle[m_AudioMusicList[0].id].FadeTime, 0f));
		}
		if ((bool)m_AudioMusicList[1].audioSource.clip)
		{
			if (m_AudioMusicList[1].audioSource.isPlaying)
			{
				StartCoroutine(SoundFade(m_AudioMusicList[1].audioSource, m_AudioSetting.BGMBattle[m_AudioMusicList[1].id].FadeTime, 0f));
			}
			else
			{
				m_AudioMusicList[1].audioSource.volume = 0f;
			}
		}
	}

	public void BGMBattleVolumeUp()
	{
		if ((bool)m_AudioMusicList[0].audioSource.clip && m_AudioMusicList[0].audioSource.isPlaying)
		{
			StartCoroutine(SoundFade(m_AudioMusicList[0].audioSource, m_AudioSetting.BGMBattle[m_AudioMusicList[0].id].FadeTime, m_AudioSetting.BGMBattle[m_AudioMusicList[0].id].Volume));
		}
		if ((bool)m_AudioMusicList[1].audioSource.clip)
		{
			if (m_AudioMusicList[1].audioSource.isPlaying)
			{
				StartCoroutine(SoundFade(m_AudioMusicList[1].audioSource, m_AudioSetting.BGMBattle[m_AudioMusicList[1].id].FadeTime, m_AudioSetting.BGMBattle[m_AudioMusicList[1].id].Volume));
			}
			else
			{
				m_AudioMusicList[1].audioSource.volume = m_AudioSetting.BGMBattle[m_AudioMusicList[1].id].Volume;
			}
		}
	}

	/// <summary>
	/// Plays a second music layer on slots 2 and 3, independent of the background pair, so both
	/// layers can sound together. Both slots are stopped before validation. For example, with 5
	/// battle clips, PlayLastMusic(2) plays clip 2 with an empty follow-up, while PlayLastMusic(5)
	/// just stops and returns.
	/// </summary>
	public void PlayLastMusic(int id1, int id2 = -1)
	{
		m_AudioMusicList[2].audioSource.Stop();
		m_AudioMusicList[3].audioSource.Stop();
		if (m_BattleMusic.Count == 0 || id1 < 0 || id1 >= m_BattleMusic.Count || id2 >= m_BattleMusic.Count)
		{
			return;
		}
		m_AudioMusicList[2].audioSource.clip = m_BattleMusic[id1];
		m_AudioMusicList[2].audioSource.volume = 0f;
		m_AudioMusicList[2].audioSource.loop = m_AudioSetting.BGMBattle[id1].Loop;
		m_AudioMusicList[2].audioSource.Play();
		m_AudioMusicList[2].id = id1;
		if (id2 == -1)
		{
			m_AudioMusicList[3].audioSource.clip = null;
			m_AudioMusicList[3].audioSource.volume = 0f;
			m_AudioMusicList[3].audioSource.loop = false;
		}
		else
		{
			m_AudioMusicList[3].audioSource.clip = m_BattleMusic[id2];
			m_AudioMusicList[3].audioSource.volume = m_AudioSetting.BGMBattle[id2].Volume;
			m_AudioMusicList[3].audioSource.loop = m_AudioSetting.BGMBattle[id2].Loop;
		}
		m_AudioMusicList[3].id = id2;
		m_isWaitPlayLast = true;
		m_isPlayLast = true;
		StartCoroutine(SoundFade(m_AudioMusicList[2].audioSource, m_AudioSetting.BGMBattle[id1].FadeTime, m_AudioSetting.BGMBattle[id1].Volume));
	}

	/// <summary>
	/// Fades the layer out instead of stopping it. The flags are cleared at once, so
	/// IsLastMusicPlaying reports false while the fade is still running.
	/// </summary>
	public void StopLastMusic()
	{
		if ((bool)m_AudioMusicList[2].audioSource.clip && m_AudioMusicList[2].audioSource.isPlaying)
		{
			StartCoroutine(SoundFade(m_AudioMusicList[2].audioSource, m_AudioSetting.BGMBattle[m_AudioMusicList[2].id].FadeTime, 0f));
		}
		if ((bool)m_AudioMusicList[3].audioSource.clip)
		{
			if (m_AudioMusicList[3].audioSource.isPlaying)
			{
				StartCoroutine(SoundFade(m_AudioMusicList[3].audioSource, m_AudioSetting.BGMBattle[m_AudioMusicList[3].id].FadeTime, 0f));
			}
			else
			{
				m_AudioMusicList[3].audioSource.volume = 0f;
			}
		}
		m_isWaitPlayLast = false;
		m_isPlayLast = false;
	}

	/// <summary>
	/// A linear fade coroutine that advances one step per frame, where the step is the total
	/// distance divided by fadeTime and multiplied by deltaTime. For example, going from 0 to 0.8
	/// with fadeTime 2 rises by 0.4 per second and takes about 2 seconds. The last assignment snaps
	/// the volume to the exact target, removing any overshoot from the final step. If the volume
	/// already equals the target, nothing happens.
	/// </summary>
	public static IEnumerator SoundFade(AudioSource audioSource, float fadeTime, float vol)
	{
		float targetVolume = vol;
		float tmp = 0f;
		if (audioSource.volume > vol)
		{
			tmp = audioSource.volume - vol;
			while (audioSource.volume > vol)
			{
				audioSource.volume -= tmp / fadeTime * Time.deltaTime;
				yield return null;
			}
			audioSource.volume = targetVolume;
		}
		else if (audioSource.volume < vol)
		{
			tmp = vol - audioSource.volume;
			while (audioSource.volume < vol)
			{
				audioSource.volume += tmp / fadeTime * Time.deltaTime;
				yield return null;
			}
			audioSource.volume = targetVolume;
		}
	}

	/// <summary>
	/// The id is bounds-checked against the loaded list, and the playback volume comes from
	/// SEBattle at the same index.
	/// </summary>
	public void PlayBattleSE(int id)
	{
		if (m_BattleSEList.Count != 0 && id >= 0 && id < m_BattleSEList.Count)
		{
			m_OtherAudioSource.PlayOneShot(m_BattleSEList[id], m_AudioSetting.SEBattle[id].Volume);
		}
	}

	public void PlayFlowSE(int id)
	{
		if (m_FlowSEList.Count != 0 && id >= 0 && id < m_FlowSEList.Count)
		{
			m_OtherAudioSource.PlayOneShot(m_FlowSEList[id], m_AudioSetting.SEFlow[id].Volume);
		}
	}

	public bool IsPlaySEFinish()
	{
		return m_OtherAudioSource.isPlaying;
	}

	/// <summary>
	/// Only one looping effect can play at a time, and a new call replaces the current clip. An
	/// out-of-range id returns early and leaves the current loop playing.
	/// </summary>
	public void PlayLoopEffect(int id, bool isBattle)
	{
		if (isBattle)
		{
			if (m_BattleSEList.Count == 0 || id < 0 || id >= m_BattleSEList.Count)
			{
				return;
			}
			m_LoopAudioEffect.clip = m_BattleSEList[id];
			m_LoopAudioEffect.volume = m_AudioSetting.SEBattle[id].Volume;
		}
		else
		{
			if (m_FlowSEList.Count == 0 || id < 0 || id >= m_FlowSEList.Count)
			{
				return;
			}
			m_LoopAudioEffect.clip = m_FlowSEList[id];
			m_LoopAudioEffect.volume = m_AudioSetting.SEFlow[id].Volume;
		}
		m_LoopAudioEffect.loop = true;
		m_LoopAudioEffect.Play();
	}

	public void StopLoopSE()
	{
		m_LoopAudioEffect.Stop();
	}

	public void PlayVoice(int _id)
	{
		if (m_Voice.Count != 0 && _id >= 0 && _id < m_Voice.Count)
		{
			m_OtherAudioSource.PlayOneShot(m_Voice[_id], m_AudioSetting.Voice[_id].Volume);
		}
	}

	/// <summary>
	/// Unlike StopMusic, this also halts one-shot effects, voice and the looping effect. Neither
	/// method touches the loaded clips or the mute state.
	/// </summary>
	public void Stop()
	{
		for (int i = 0; i < m_AudioMusicList.Count; i++)
		{
			m_AudioMusicList[i].audioSource.Stop();
		}
		m_OtherAudioSource.Stop();
		m_LoopAudioEffect.Stop();
		m_isWaitPlayBGM = false;
		m_isWaitPlayLast = false;
		m_isPlayBGM = false;
		m_isPlayLast = false;
		RestoreMusicPitch();
	}

	public void StopMusic()
	{
		for (int i = 0; i < m_AudioMusicList.Count; i++)
		{
			m_AudioMusicList[i].audioSource.Stop();
		}
		m_isWaitPlayBGM = false;
		m_isWaitPlayLast = false;
		m_isPlayBGM = false;
		m_isPlayLast = false;
		RestoreMusicPitch();
	}

	/// <summary>
	/// Battle loading counts as complete only after battle music, voice and battle effects have all
	/// loaded. Flow loading needs only flow music and flow effects.
	/// </summary>
	public bool IsLoadBattleComplete()
	{
		if (m_IsLoadBattleMusicComplete && m_IsLoadVoiceComplete && m_IsLoadSEBattleComplete)
		{
			return true;
		}
		return false;
	}

	public bool IsLoadFlowComplete()
	{
		if (m_IsLoadFlowMusicComplete && m_IsLoadSEFlowComplete)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// This is the requested state rather than the source state. The Play methods set it, and only
	/// Stop, StopMusic and Release clear it, so it stays true after a non-looping clip ends.
	/// </summary>
	public bool IsBGMusicPlaying()
	{
		return m_isPlayBGM;
	}

	public bool IsLastMusicPlaying()
	{
		return m_isPlayLast;
	}

	public void MusicOn()
	{
		// Only the four music slots are muted or unmuted here; effects are handled by
		// SoundOn/SoundOff. Muting does not stop playback, so muted tracks keep advancing.
		for (int i = 0; i < m_AudioMusicList.Count; i++)
		{
			m_AudioMusicList[i].audioSource.mute = false;
		}
		m_isMusicOn = true;
	}

	public void MusicOff()
	{
		for (int i = 0; i < m_AudioMusicList.Count; i++)
		{
			m_AudioMusicList[i].audioSource.mute = true;
		}
		m_isMusicOn = false;
	}

	public void SoundOn()
	{
		m_OtherAudioSource.mute = false;
		m_LoopAudioEffect.mute = false;
		m_isSoundOn = true;
	}

	public void SoundOff()
	{
		m_OtherAudioSource.mute = true;
		m_LoopAudioEffect.mute = true;
		m_isSoundOn = false;
	}

	public bool IsMusicON()
	{
		return m_isMusicOn;
	}

	public bool IsSoundON()
	{
		return m_isSoundOn;
	}
}
