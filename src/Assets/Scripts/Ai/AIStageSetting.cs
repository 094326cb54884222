/*
 * Serializable AI tuning values, one AISettingData per stage, kept in a ScriptableObject that
 * loads from either a single-play asset or a versus asset.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AISettingData
{
	[Range(0, 16)] public uint OrbAmount;
	[Range(0, 1)] public float ForgetMultiple;
	[Range(0, 100)] public uint CheatRate;
	[Range(0, 100)] public uint[] RememberRate;
	[Range(0, 30)] public uint[] RememberTime;
}

public class AISetting : ScriptableObject
{
	public List<AISettingData> StageAIList = new List<AISettingData>();

	private AISetting()
	{

	}

	/// <summary>
	/// Both loaders return the same type; the as cast gives null if the loaded object is not an
	/// AISetting.
	/// </summary>
	public static AISetting SingleLoad()
	{
		return MonoSingleton<ResourceManager>.Instance.LoadAsset("AI/AISingleSetting.asset") as AISetting;
	}
	
	public static AISetting VersusLoad()
	{
		return MonoSingleton<ResourceManager>.Instance.LoadAsset("AI/AIVersusSetting.asset") as AISetting;
	}
}
