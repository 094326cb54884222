/*
 * Game-wide settings asset: functions held back from release, timing values, and per-rarity buff
 * thresholds. A function counts as enabled unless it is in the list. Each BuffLevel treats its
 * entries as amounts added into running totals. The plain methods use 1-based levels, while the
 * Alt methods use 0-based levels with -1 meaning none reached.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class OZGameSetting : ScriptableObject
{
    [SerializeField]
    [Header("未開放功能的設定.")]
    private List<FunctionVersionControl> _functionVerControlList = new List<FunctionVersionControl>();

    public enum FunctionVersionControl : int
    {
        None = 0,
        AdvancedSkill,
        FBVersus,
        HeroCostume,
        MonsterBook,
    }

    [Header("突破Max後是否進入給道具流程, 不勾選則會持續累計數量 Def = true.")]
    public bool isBuffTransformItemEnabled;

    [Header("等待回應的時間 Def = 10.0f.")]
    public float timeoutSetting;

    [Header("等待尋找對手的時間, 時間到會改要求AI對手 Def = 30.0f.")]
    public float waitSearchTimeSetting;

    [Header("公告頁網址 Def = https://notice.example/ .")]
    public string noticeWindowUrl;

    [Header("轉蛋活動頁網址 Def = https://gacha-info.example/ .")]
    public string gachaInfoUrl;

    /// <summary>
    /// GetBuff indexes this array and returns null outside its bounds.
    /// </summary>
    [Header("突破Level的設定.")]
    public BuffLevel[] rarityBuffLevelSetting = new BuffLevel[6];

    [Header("Google RAS Key.")]
    public string googleRSAKey;

    [Header("TapDB AppID")]
    public string tapDBAppID;

    public bool isFunctionEnabled(FunctionVersionControl fun)
    {
        // An empty list means every function is enabled, None included.
        return !_functionVerControlList.Contains(fun);
    }

    public bool isAdvancedSkillEnabled
    {
        get
        {
            return isFunctionEnabled(FunctionVersionControl.AdvancedSkill);
        }
    }

    public bool isFBVersusEnabled
    {
        get
        {
            return isFunctionEnabled(FunctionVersionControl.FBVersus);
        }
    }

    public bool isHeroCostumeEnabled
    {
        get { return isFunctionEnabled(FunctionVersionControl.HeroCostume); }
    }

    [System.Serializable]
    public class BuffLevel
    {
        public int[] LevelStart = new int[4];

        /// <summary>
        /// With LevelStart {1,2,3,4}, level 2 sums 1+2+3 = 6. Levels past the array add nothing, so
        /// level 10 gives 10, and a negative level gives 0.
        /// </summary>
        public int GetTotalRequiredCount(int _level)
        {
            int _count = 0;
            for (int i = 0; i <= _level; ++i )
            {
                if( i < LevelStart.Length )
                {
                    _count += LevelStart[i];
                }
            }
            return _count;
        }

        public int GetMaxCount()
        {
            int _count = 0;
            foreach (var iter in LevelStart)
            {
                _count += iter;
            }
            return _count;
        }

        /// <summary>
        /// This returns the first 1-based level whose running total reaches the count. With
        /// {1,2,3,4}, a count of 3 passes totals 1 and 3 and returns 2. A count of 0 or less
        /// returns 1, and a count above 10 returns the array length, 4.
        /// </summary>
        public int GetCurrentBuffLevel(int _totalCount)
        {
            int _totalCount2 = 0;
            for (int i = 0; i < LevelStart.Length; ++i)
            {
                _totalCount2 += LevelStart[i];
                if (_totalCount2 >= _totalCount)
                {
                    return i + 1; // proper level is "i + 1"
                }
            }
            return LevelStart.Length; // max level
        }

        /// <summary>
        /// This is the counterpart of GetCurrentBuffLevelAlt: level 1 with {1,2,3,4} needs 1+2 = 3,
        /// and -1 gives 0. Any negative level already gives 0 through the loop.
        /// </summary>
        public int GetTotalRequiredCountAlt(int _level)
        {
            if (_level == -1)
                return 0;

            int _count = 0;
            for (int i = 0; i <= _level; ++i)
            {
                if (i < LevelStart.Length)
                {
                    _count += LevelStart[i];
                }
            }
            return _count;
        }

        /// <summary>
        /// This returns the last 0-based level whose running total is at most the count. With
        /// {1,2,3,4}, a count of 0 returns -1, a count of 3 returns 1 (totals 1 and 3 are reached,
        /// 6 is not), and a count of 10 or more returns 3.
        /// </summary>
        public int GetCurrentBuffLevelAlt(int _totalCount)
        {
            int _level = -1;
            int _totalCount2 = 0;
            for (int i = 0; i < LevelStart.Length; ++i)
            {
                _totalCount2 += LevelStart[i];
                if (_totalCount < _totalCount2)
                {
                    return _level;
                }
                ++_level;
            }
            return _level;
        }
    }

    public BuffLevel GetBuff(int lvl)
    {
        if (lvl < 0 || rarityBuffLevelSetting.Length <= lvl)
            return null;        

        return rarityBuffLevelSetting[lvl];
    }
}
