/*
 * A ScriptableObject holding a list of AIChanegeRound entries, fetched through ResourceManager
 * from a fixed asset path.
 */
using UnityEngine;
using System.Collections.Generic;

public class AIRoundSetting : ScriptableObject
{
	public List<AIChanegeRound> RoundSettingList = new List<AIChanegeRound>();
	
	private AIRoundSetting()
	{

	}

	public static AIRoundSetting Load()
	{
		return MonoSingleton<ResourceManager>.Instance.LoadAsset("AI/AIRoundSetting.asset") as AIRoundSetting;
	}
}
