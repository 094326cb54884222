/*
 * Each time the object is enabled, plays the flow sound effect named by SE_Name after DelaySec,
 * repeating every FrequencySec when that is positive; disabling cancels pending plays.
 */
using UnityEngine;

/// <summary>
/// 組下這個，可以在物件啟用後，播放管理器中的SE
/// </summary>
public class AwakePlaySE : MonoBehaviour {
	public string SE_Name = "";
	public float DelaySec = 0f;
	public float FrequencySec = -1f;

	void AutoPlay () {
		if(SE_Name == "" || SE_Name == "-1" || DelaySec < 0f)
		{
			return;
		}
		if(FrequencySec <= 0f)
		{
			Invoke("DelayPlaySE", DelaySec);
		}
		else
		{
			InvokeRepeating("DelayPlaySE", DelaySec, FrequencySec);
		}
	}

	void DelayPlaySE()
	{
		// SE_Name must be readable by Enum.Parse as a FlowSEList value, otherwise it throws.
		MonoSingleton<AudioManager>.Instance.PlayFlowSE((int)System.Enum.Parse(typeof(FlowSEList), SE_Name));
	}

	void OnDisable()
	{
		CancelInvoke();
	}

	void OnEnable()
	{
		AutoPlay();
	}
}
