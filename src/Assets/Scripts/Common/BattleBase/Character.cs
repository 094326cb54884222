/*
 * Holds a battle character's stats and skills, and applies bonuses on top of the base values: the
 * sum of the advancement entries up to the current advancement level is added to health and
 * attack, and per-skill attack additions are kept in dictionaries keyed by SkillID. Seal sources
 * are registered through SetSealStat, and the two seal properties check them on every read. Skill
 * and attack calls return early while skills are sealed, but battle-start, dice, last-skill and
 * round-end calls do not check the seal. The dice setting is created lazily from a serialized
 * template, kept under this object, and destroyed when it is replaced or when the object is
 * destroyed.
 */
using UnityEngine;
using System.Collections.Generic;
using EnumCollection;

[System.Serializable]
public class Character : MonoBehaviour
{
    /// <summary>
    /// Values are single bits, so one source can report Skill | Action (3), and each bit is tested
    /// separately with a bitwise AND.
    /// </summary>
    public enum SealState : int
    {
        None = 0,       // 沒有任何封鎖
        Skill = 0x1,    // 技能封鎖
        Action = 0x2    // 行動封鎖
    }

    /// <summary>
    /// 封鎖狀態接口
    /// </summary>
    public interface ISealState
    {
        /// <summary>
        /// 目前的封鎖狀態
        /// </summary>
        SealState sealState();

        /// <summary>
        /// 影響的角色列表
        /// </summary>
        List<Character> listTarget();
    }

    public string m_RoleName;       // 名稱
    public string m_ModelID;        // ModelID
    public string m_Speed;          // 移動速度

    /// <summary>
    /// 怪物生命點
    /// </summary>
    public int m_HealthPoint;

    /// <summary>
    /// 怪物攻擊點
    /// </summary>
    public int m_AttackPoint;

    /// <summary>
    /// Hidden in the inspector, so it is only set from code.
    /// </summary>
    [HideInInspector]
    public int m_ActionPoint;       // 行動回合數

    /// <summary>
    /// 怪物所要消耗的寶珠數
    /// </summary>
    public int m_CostPoint;

    /// <summary>
    /// 怪物耐心值
    /// </summary>
    public int m_PatiencePoint;

    public float m_AtkMultiple;             // 攻擊力倍數        
    public float m_AtkMultipleRange;        // 攻擊力隨機區間
    
    public int m_LastAtkPoint;    // 最後攻擊力扣除

    public int m_LastAtkPointRange;    // 最後攻擊力扣除隨機區間

    public MonsterAttackLevel m_AttackLevel;


    [HideInInspector]
    public float[] m_AtkMultipleAry = new float[5]; // 攻擊力倍數Ary

    public CharacterLevel m_StarLevel;


    #region Hero資料
    public UIRoleData.CharacterType CharacterType;     // 人物種類
    
    public HeroList m_MonsterForHero;       // 怪物對照Hero
    #endregion

    #region 技能
    public SkillBase m_Attack;              // 攻擊技
    public int m_DiceSkillPoint;            // 骰子技消耗點數
    #endregion

    #region New Skill Function

    public SkillBase[] m_NormalSkillAry;
    public SkillBase[] m_LastSkillAry;
    #endregion

    /// <summary>
    /// Sum of advancedSetting entries 0 through _advancedLvl, rebuilt by RefreshAdvancedAbility;
    /// null when no entry applies, in which case the bonuses below count as zero.
    /// </summary>
    private AbilitySetting _currentAbilitySetting;

    private int _advancedLvl;

    public int indexInRow;

    /// <summary>
    /// Base plus advancement bonus, e.g. m_HealthPoint 100 with a summed hp of 20 gives 120.
    /// </summary>
    public int healthPoint
    {
        get
        {
            return m_HealthPoint + (_currentAbilitySetting == null ? 0 : _currentAbilitySetting.hp);
        }
    }
    /// <summary>
    /// The setter writes only the base, so after setting 50 with a summed atk of 5 the getter
    /// returns 55.
    /// </summary>
    public int m_AttackPointValue
    {
        get
        {
            return m_AttackPoint + (_currentAbilitySetting == null ? 0 : _currentAbilitySetting.atk);

        }
        set
        {
            m_AttackPoint = value;
        }
    }


    /// <summary>
    /// Sums the flat additions of every skill ID and returns 0 when none are stored; the ratio
    /// additions are not included.
    /// </summary>
    [HideInInspector]
    public int m_AddAtkPoint
    {
        get
        {
            int iAtk = 0;
            foreach (var add in _addAtkPoints)
            {
                iAtk += add.Value;
            }
            return iAtk;
        }
    }

    public AbilitySetting currentAbilitySetting { get { return _currentAbilitySetting; } }

    public int advancedLvl
    {

        get { return _advancedLvl; }
        // Every assignment recomputes the summed advancement bonus, so healthPoint and
        // m_AttackPointValue change at once.
        set
        {
            _advancedLvl = value;
		    Debug.LogFormat("設定{0}突破等級{1}", m_RoleName, _advancedLvl);
            RefreshAdvancedAbility();
        }
    }

    public List<AbilitySetting> advancedSetting
    {
        get { return _advancedSetting; }
    }

    public bool isActionSealed
    {
        get
        {
            // Linear scan on each read; an empty source list means not sealed.
            foreach (var seal in m_SealSourceList)
            {
                if ((seal.sealState() & SealState.Action) == SealState.Action)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public bool isSkillSealed
    {
        get
        {
            foreach (var seal in m_SealSourceList)
            {
                if ((seal.sealState() & SealState.Skill) == SealState.Skill)
                {
                    return true;
                }
            }
            return false;
        }
    }


    /// <summary>
    /// Removing before adding keeps each source in the list at most once; passing false only
    /// removes it, so the seal lifts once no remaining source reports the bit.
    /// </summary>
    public void SetSealStat(ISealState skill, bool seal)
    {
        if (m_SealSourceList.Contains(skill))
        {
            m_SealSourceList.Remove(skill);
        }
        if(!seal)
            return;

        m_SealSourceList.Add(skill);
    }


    /// <summary>
    /// Keyed by SkillID, so each skill keeps its own addition and can clear it without touching the
    /// others.
    /// </summary>
    private Dictionary<SkillID, int> _addAtkPoints = new Dictionary<SkillID, int>();
    private Dictionary<SkillID, int> _addRatioAtkPoints = new Dictionary<SkillID, int>();
    [SerializeField]
    private List<AbilitySetting> _advancedSetting = new List<AbilitySetting>();
    private List<ISealState> m_SealSourceList = new List<ISealState>();

    [SerializeField]
    private CustomSkillSetting m_DiceSetting;
    private CustomSkillSetting m_CustomDiceSettingCache;
    /// <summary>
    /// The first read clones the serialized template and parents the copy under this object, so
    /// later changes to the copy do not alter the template; the result is null when no template is
    /// assigned.
    /// </summary>
    public CustomSkillSetting m_CustomDice
    {
        get
        {
            if (m_CustomDiceSettingCache == null && m_DiceSetting != null)
            {
                m_CustomDiceSettingCache = Instantiate(m_DiceSetting);
                m_CustomDiceSettingCache.gameObject.transform.SetParent(this.gameObject.transform);
            }
            return m_CustomDiceSettingCache;
        }
        set
        {
            // Reassigning the current instance is a no-op, so it is not destroyed.
            if (m_CustomDiceSettingCache == value)
                return;

            if (m_CustomDiceSettingCache != null)
            {
                Destroy(m_CustomDiceSettingCache);
            }
            m_CustomDiceSettingCache = value;
            if (m_CustomDiceSettingCache != null)
            {
                m_CustomDiceSettingCache.gameObject.transform.SetParent(this.gameObject.transform);
            }
           
        }

    }

    /// <summary>
    /// 銷毀物件
    /// </summary>
    void OnDestroy()
    {
        // Goes through the setter, which destroys the cached dice setting.
        m_CustomDice = null;
    }

    #region New Skill
    /// <summary>
    /// 戰鬥開始時
    /// </summary>
    public void BattleStartCheck()
    {
        foreach (var item in m_NormalSkillAry)
        {
            // Unity's bool conversion skips empty or destroyed slots; battle-start triggers run
            // even while skills are sealed.
            if (item)
                item.Active(SkillTriggerTiming.BattleStart);
        }
    }

    /// <summary>
    /// 一般技能檢查
    /// </summary>
    public void NormalSkillActive(SkillBase.CheckSkillData data)
    {
        if (isSkillSealed)
            return;

        foreach (var item in m_NormalSkillAry)
        {
            if (item)
                item.Active(SkillTriggerTiming.Attacking , data);
        }
    }

    /// <summary>
    /// 骰子技能檢查
    /// </summary>
    public void DiceSkillActive(SkillBase.CheckSkillData data)
    {
        // Reading the property can create the dice instance here; this path does not check the
        // skill seal.
        if (m_CustomDice == null)
            return;
        m_CustomDice.Active(SkillTriggerTiming.PlayerActive, data);
    }

    /// <summary>
    /// 最後攻擊技能發動檢查
    /// </summary>
    public void LastSkillActive()
    {
        // No seal check here, unlike NormalSkillActive and Attack.
        foreach (var item in m_LastSkillAry)
        {
            if (item)
                item.Active(SkillTriggerTiming.Attacking);
        }
    }

    public void ClearLandmineSkill()
    {
        foreach (var item in m_LastSkillAry)
        {
            // Exact type comparison, so subclasses of SkillLandmine are not reset.
            if (item && item.GetType() == typeof(SkillLandmine))
            {
                item.Reset();
            }
        }
    }

    /// <summary>
    /// 技能檢查
    /// </summary>
    /// <param name="timing">檢查時機</param>
    public void SkillCheck(SkillActiveTiming timing , SkillBase.CheckSkillData data)
    {
        // A skill seal suppresses every check below, including the dice setting.
        if (isSkillSealed)
            return;

        // Checks run in a fixed order: attack skill, normal skills, last skills, then dice.
        if (m_Attack)
            m_Attack.Check(timing , data);

        foreach (var item in m_NormalSkillAry)
        {
            if (item)
                item.Check(timing, data);
        }
        foreach (var item in m_LastSkillAry)
        {
            if (item)
                item.Check(timing, data);
        }
        if (m_CustomDice != null)
            m_CustomDice.Check(timing, data);
    }

    /// <summary>
    /// 每回合結束檢查
    /// </summary>
    public void SkillRoundEnd()
    {
        // Round-end runs even while sealed; the attack skill gets no RoundEnd call here.
        foreach (var item in m_NormalSkillAry)
        {
            if (item)
                item.RoundEnd();
        }
        foreach (var item in m_LastSkillAry)
        {
            if (item)
                item.RoundEnd();
        }

        if (m_CustomDice != null)
            m_CustomDice.RoundEnd();
    }
    #endregion


    /// <summary>
    /// 攻擊技能發動
    /// </summary>
    public void Attack()
    {
        if (isSkillSealed)
            return;

        if (m_Attack)
            m_Attack.Active(SkillTriggerTiming.Attacking);
    }

    /// <summary>
    /// 攻擊技能檢查
    /// </summary>
    /// <param name="timing">檢查時機</param>
    public void AttackCheck(SkillActiveTiming timing)
    {
        if (isSkillSealed)
            return;

        if (m_Attack)
            m_Attack.Check(timing);
    }

    public void RefreshAdvancedAbility()
    {
        // Cleared first, so a lower level or a shorter list never keeps stale bonuses.
        _currentAbilitySetting = null;

        if (_advancedLvl >= 0)
        {
            var tempAbility = new List<AbilitySetting>();
            // Inclusive of the level and clamped to the list, e.g. level 2 with 5 entries sums
            // entries 0, 1 and 2, and level 7 with 3 entries sums all 3.
            for (var i = 0; i <= _advancedLvl && i < advancedSetting.Count; i++)
            {
                tempAbility.Add(advancedSetting[i]);
            }

            foreach (var ability in tempAbility)
            {
                if (_currentAbilitySetting == null)
                {
                    // Accumulation starts from a new AbilitySetting rather than from one of the
                    // list entries.
                    _currentAbilitySetting = new AbilitySetting();
                }

                _currentAbilitySetting += ability;
            }
        }

        // Reached when the level is negative or the list is empty.
        if (_currentAbilitySetting == null)
        {
            Debug.LogFormat(
                "無法設定突破能力 , 該突破等級資料為空! => 突破等級 = {0} , 突破資料數 = {1}",
                _advancedLvl,
                advancedSetting.Count);
            return;
        }

        Debug.LogFormat(
            "{0} => 完成突破能力設定 , 突破等級 = {1}",
            m_RoleName,
            _advancedLvl);
    }

    /// <summary>
    /// 怪物新攻擊值
    /// </summary>
    /// <param name="id">技能ID</param>
    /// <param name="additionalAtk">新Atk</param>
    /// <param name="reset">是否重設</param>
    public void AddAdditionalAtk(SkillID id, int additionalAtk, bool reset = false)
    {
        // Reset replaces the stored value and otherwise accumulates, e.g. adding 5 then 3 stores
        // 8, and then adding 2 with reset stores 2; an unknown ID is inserted as given either way.
        if (_addAtkPoints.ContainsKey(id))
        {
            if (reset)
            {
                _addAtkPoints[id] = additionalAtk;
            }
            else
            {
                _addAtkPoints[id] += additionalAtk;

            }

        }
        else
        {
            _addAtkPoints.Add(id, additionalAtk);
        }
    }

    /// <summary>
    /// 怪物比率複攻擊值
    /// </summary>
    /// <param name="id">技能ID</param>
    /// <param name="additionalRatioAtk">新Atk</param>
    /// <param name="reset">是否重設</param>
    public void AddRatioAdditionalAtk(SkillID id, int additionalRatioAtk, bool reset = false)
    {
        // Same accumulate-or-replace rule as AddAdditionalAtk, kept in the separate ratio
        // dictionary.
        if (_addRatioAtkPoints.ContainsKey(id))
        {
            if (reset)
            {
                _addRatioAtkPoints[id] = additionalRatioAtk;
            }
            else
            {
                _addRatioAtkPoints[id] += additionalRatioAtk;

            }

        }
        else
        {
            _addRatioAtkPoints.Add(id, additionalRatioAtk);
        }
    }
    /// <summary>
    /// 取得怪物額外攻擊值
    /// </summary>
    /// <param name="id">技能ID</param>
    public int GetAdditionalAtk(SkillID id)
    {
        // A missing ID reads as 0 rather than throwing.
        if (!_addAtkPoints.ContainsKey(id))
        {
            return 0;
        }

        return _addAtkPoints[id];
    }

    /// <summary>
    /// 取得比率怪物額外攻擊值
    /// </summary>
    /// <param name="id">技能ID</param>
    public int GetRatioAdditionalAtk(SkillID id)
    {
        if (!_addRatioAtkPoints.ContainsKey(id))
        {
            return 0;
        }

        return _addRatioAtkPoints[id];
    }

    /// <summary>
    /// 重設怪物額外攻擊值
    /// </summary>
    /// <param name="id">技能ID</param>
    public void ResetAdditionalAtk(SkillID id)
    {
        // Removing the key drops that skill's share from m_AddAtkPoint.
        if (!_addAtkPoints.ContainsKey(id))
            return;

        _addAtkPoints.Remove(id);
    }

    /// <summary>
    /// 重設比率怪物額外攻擊值
    /// </summary>
    /// <param name="id">技能ID</param>
    public void ResetAdditionalRatioAtk(SkillID id)
    {
        if (!_addRatioAtkPoints.ContainsKey(id))
            return;

        _addRatioAtkPoints.Remove(id);
    }

    /// <summary>
    /// 重設所有怪物額外攻擊值
    /// </summary>
    public void ResetAllAdditionalAtk()
    {
        _addAtkPoints.Clear();
    }

    /// <summary>
    /// 重設所有比率怪物額外攻擊值
    /// </summary>
    public void ResetRatioAllAdditionalAtk()
    {
        _addRatioAtkPoints.Clear();

    }
}
