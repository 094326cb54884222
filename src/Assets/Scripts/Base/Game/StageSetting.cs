/*
 * Stage definitions are loaded per stage from an asset, then patched with pass bonuses read as
 * JSON from remote config. Load fills each matching stage's RemotePassBonus, and
 * GetMergedPassBonus adds that to the local PassBonus.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.OO.Scripts.RemoteConfig;
using Firebase.RemoteConfig;
using Assets.OO.Scripts.GameData;

[System.Serializable]
public class StageSettingData
{
	public string Name;
	[Range(0.1f, 100f)] public float AttackMultiple = 1f;
	[Range(1, 500)] public int AttackPoint;
	public string[] RoleID;
	public string ItemID;
	public string DiceID;
	public StagePlayKind PlayKind;
	public BattleSceneList Scene;
	public OrbAmountList OrbAmount;
	public int[] ScoreLevel;
	public StageBonus PassBonus;
	public StageBonus RemotePassBonus;
	public StageBonus PlayBonus;
	public string BonusStageGet;

	public StageSettingData(string _name)
	{
		this.Name = _name;
	}

	public StageBonus GetMergedPassBonus()
	{
		// Amounts add, and the left operand wins for Role, Item and Seed, so local strings take
		// precedence over remote ones.
		return PassBonus + RemotePassBonus;
	}
}

public class StageSetting : ScriptableObject
{
	public List<StageSettingData> StageList = new List<StageSettingData>();

	private StageSetting()
	{

	}

	public static StageSetting Load(string stage)
	{
		// For stage "3" the path is StageData/S3.asset.
		var stageSetting = MonoSingleton<ResourceManager>.Instance.LoadAsset("StageData/S" + stage + ".asset") as StageSetting;

		var configValue = MonoSingleton<RemoteConfigService>.Instance.GetConfig(ConfigKeys.StageRemotePassBonusSettings);

		// An empty remote string returns the stage data with no remote bonus applied.
		if(string.IsNullOrEmpty(configValue.StringValue))
		{
			return stageSetting;
		}

		var settings = JsonUtility.FromJson<StageRemotePassBonusSettings>(configValue.StringValue);

		if(settings == null)
		{
			return stageSetting;
		}

		foreach(var bonusSetting in settings.settings)
		{
			// Names must match exactly, and Find takes the first matching stage. Entries that name
			// no stage are ignored, and a later entry for the same stage overwrites an earlier
			// one.
			var s = stageSetting.StageList.Find(_set => string.Equals(_set.Name, bonusSetting.stageName));

			if(s != null)
			{
				s.RemotePassBonus = bonusSetting.remotePassBonus;
			}
		}

		return stageSetting;
	}
}
