using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 音效 prefab (Audio/Audio*.prefab) 上的 AudioClip 清單.
/// </summary>
public class AudioDataSource : MonoBehaviour
{
	public List<AudioClip> m_SoundSourceList = new List<AudioClip>();
}
