// 音效/音樂編號: 列舉名稱 = AudioClip 名稱, 值 = AudioDataSource 清單中的索引.

public enum FlowMusicList
{
	BGM_F_01,
	BGM_F_02,
	BGM_F_03,
	BGM_F_04,
	BGM_F_05
}

public enum BattleMusicList
{
	/// <summary>
	/// With NONE at -1, BGM_B_01 gets 0 and BGM_B_02 gets 1, the same value BattleUltimateSkill
	/// takes.
	/// </summary>
	BGM_B_NONE = -1,
	BGM_B_01,
	BGM_B_02
}

public enum BGMList
{
	BattleUltimateSkill = BattleMusicList.BGM_B_02
}

public enum FlowSEList
{
	/// <summary>
	/// The explicit values skip numbers, so list indices between them, such as 7 to 13, have no
	/// name here.
	/// </summary>
	UI_006 = 6,
	UI_014 = 14,
	UI_015 = 15,
	UI_017 = 17,
	UI_024 = 24,
	UI_030 = 30,
	UI_043 = 43,
	UI_045 = 45
}

public enum BattleSEList
{
}

public enum VoiceList
{
}

public enum SoundType
{
	NoticeCheer = FlowSEList.UI_006
}

public static class Ref
{
	public static class SEKind
	{
		public const int UI_POSITIVE = (int)FlowSEList.UI_015;
		public const int UI_NEGATIVE = (int)FlowSEList.UI_024;
	}
}
