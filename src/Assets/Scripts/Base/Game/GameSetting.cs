/*
 * Global game constants kept as static readonly fields, plus a reward bundle type whose plus
 * operator merges two bonuses.
 */
using UnityEngine;

public class GameSetting : MonoBehaviour
{
	public static readonly int COST_LIMIT = 10;		//cost上限
	public static readonly float TIME_SCALE = 1.5f;	//time魔石比例
	public static readonly float TIME_LIMIT = 15f;	//time魔石秒數
	public static readonly int ACTION_POINT_LIMIT = 99;	//跳板上限
	public static readonly int DICE_FACE = 6;			//骰子面數

	public static readonly int REQUEST_RANDOM_COUNT = 4;			//訂單難度隨機次數

	public static readonly int BONUS_STAGE_COUNT = 8;		//特別關卡cool time設定

	public static readonly int ADV_RANK_BASE = 5;    //進階角	
}

[System.Serializable]
public class StageBonus
{
	[Range(0, 1000)] public int Money;
	[Range(0, 1000)] public int Diamond;
	public string Role;
	public string Item;
	public string Seed;
	
	/// <summary>
	/// Money and Diamond are summed with no clamp to the 1000 inspector range. Role, Item and Seed
	/// take the left value unless it is null or empty. Example: {Money 100, Role ""} + {Money 50,
	/// Role "A"} gives Money 150, Role "A".
	/// </summary>
	public static StageBonus operator +(StageBonus _bonus1, StageBonus _bonus2)
	{
		return new StageBonus
		{
			Money = _bonus1.Money + _bonus2.Money,
			Diamond = _bonus1.Diamond + _bonus2.Diamond,
			Role = !string.IsNullOrEmpty(_bonus1.Role) ? _bonus1.Role : _bonus2.Role,
			Item = !string.IsNullOrEmpty(_bonus1.Item) ? _bonus1.Item : _bonus2.Item,
			Seed = !string.IsNullOrEmpty(_bonus1.Seed) ? _bonus1.Seed : _bonus2.Seed
		};
	}
}
