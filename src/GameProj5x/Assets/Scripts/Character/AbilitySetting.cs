/*
 * Holds a character's ability values as a serialized list of ID/value pairs. GetSetting finds
 * entries by a linear search, and both the per-stat read-only properties and the + and - operators
 * use it. An ID with no entry reads as 0, and the id property ORs the IDs of all entries into one
 * flags mask. The operators combine two settings ID by ID into a new instance and leave both
 * operands unchanged.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class AbilitySetting
{
    /// <summary>
    /// One list entry: the ability it sets and its integer amount.
    /// </summary>
    [Serializable]
    public class AbilitySettingData
    {
        public AbilityID id;
        public int value;
    }

    /// <summary>
    /// Each ID other than None is a distinct power of two, so IDs can be OR-ed together into the
    /// mask that the id property returns.
    /// </summary>
    public enum AbilityID : int
    {
        None            = 0,
        [Tooltip("血量")]          HP                      = (1 << 0),
        [Tooltip("攻擊力")]        ATK                     = (1 << 1),
        [Tooltip("一般中毒傷害")]  POISION_ATK             = (1 << 2),
        [Tooltip("一般燃燒傷害")]  BURN_ATK                = (1 << 3),
        [Tooltip("蓄力上限傷害")]  CHARGE_ATK_LIMIT        = (1 << 4),
        [Tooltip("治療倍率")]      HEALING                 = (1 << 5), // 基準 100% 
        [Tooltip("復活治療倍率")]  REVIVING_HEALING        = (1 << 6), // 基準 100%
    }

    [SerializeField]
    private List<AbilitySettingData> valuesList = new List<AbilitySettingData>();

    /// <summary>
    /// Mask of every ID present in the list: entries for HP and ATK give 1 | 2 = 3. An empty list
    /// gives None.
    /// </summary>
    public AbilityID id
    {
        get
        {
            var ret = AbilityID.None;
            foreach (var item in valuesList)
                ret |= item.id;

            ret ^= AbilityID.None;

            return ret;
        }
    }

    /// <summary>
    /// Returns the first entry whose ID matches, so a duplicate ID later in the list is never read.
    /// With create set, a missing ID gets a new entry appended to the list; otherwise the result is
    /// null.
    /// </summary>
    private AbilitySettingData GetSetting(AbilityID id, bool create = false)
    {
        foreach (var item in valuesList)
            if (item.id == id)
                return item;

        if (create)
        {
            var newOne = new AbilitySettingData() { id = this.id };
            valuesList.Add(newOne);

            return newOne;
        }

        return null;
    }
    /// <summary>
    /// Each stat property reads its entry's value through GetSetting and falls back to 0 when the
    /// ID has no entry.
    /// </summary>
    public int hp
    {
        get
        {
            AbilitySettingData setting = GetSetting(AbilityID.HP);
            if (setting != null)
                return setting.value;

            return 0;
        }
    }

    public int atk
    {
        get
        {
            AbilitySettingData setting = GetSetting(AbilityID.ATK);
            if (setting != null)
                return setting.value;

            return 0;
        }
    }

    public int poisionAtk
    {
        get
        {
            AbilitySettingData setting = GetSetting(AbilityID.POISION_ATK);
            if (setting != null)
                return setting.value;

            return 0;
        }
    }

    public int burnAtk
    {
        get
        {
            AbilitySettingData setting = GetSetting(AbilityID.BURN_ATK);
            if (setting != null)
                return setting.value;

            return 0;
        }
    }

    public int chargeAtkLimit
    {
        get
        {
            AbilitySettingData setting = GetSetting(AbilityID.CHARGE_ATK_LIMIT);
            if (setting != null)
                return setting.value;

            return 0;
        }
    }

    public int healing
    {
        get
        {
            AbilitySettingData setting = GetSetting(AbilityID.HEALING);
            if (setting != null)
                return setting.value;

            return 0;
        }
    }

    public int reviveHealing
    {
        get
        {
            AbilitySettingData setting = GetSetting(AbilityID.REVIVING_HEALING);
            if (setting != null)
                return setting.value;

            return 0;
        }
    }

    /// <summary>
    /// Builds a result with an entry for each ID found in either operand, with an absent side
    /// counting as 0. For example, A {HP 100} + B {HP 20, ATK 5} gives {HP 120, ATK 5}. IDs absent
    /// from both operands get no entry, and both operands must be non-null.
    /// </summary>
    public static AbilitySetting operator +(AbilitySetting _abilityA, AbilitySetting _abilityB)
    {
        AbilitySetting abilitySetting = new AbilitySetting();
        foreach (AbilityID value in Enum.GetValues(typeof(AbilityID)))
        {
            if (value == AbilityID.None)
                continue;

            AbilitySettingData settingA = _abilityA.GetSetting(value);
            AbilitySettingData settingB = _abilityB.GetSetting(value);

            if (settingA == null && settingB == null)
                continue;
            else
            {
                AbilitySettingData setting = abilitySetting.GetSetting(value, true);
                    // Sets the entry's ID to the current loop value right after GetSetting creates
                    // it.
                    setting.id    = value;
                    setting.value = (settingA == null ? 0 : settingA.value) + (settingB == null ? 0 : settingB.value);
            }
        }

        return abilitySetting;
    }

    /// <summary>
    /// Same walk as the + operator, but subtracts B from A. For example, A {HP 100} - B {ATK 5}
    /// gives {HP 100, ATK -5}, so results can go negative.
    /// </summary>
    public static AbilitySetting operator -(AbilitySetting _abilityA, AbilitySetting _abilityB)
    {
        AbilitySetting abilitySetting = new AbilitySetting();
        foreach (AbilityID value in Enum.GetValues(typeof(AbilityID)))
        {
            if (value == AbilityID.None)
                continue;

            AbilitySettingData settingA = _abilityA.GetSetting(value);
            AbilitySettingData settingB = _abilityB.GetSetting(value);

            if (settingA == null && settingB == null)
                continue;
            else
            {
                AbilitySettingData setting = abilitySetting.GetSetting(value, true);
                    setting.id    = value;
                    setting.value = (settingA == null ? 0 : settingA.value) - (settingB == null ? 0 : settingB.value);
            }
        }

        return abilitySetting;
    }
}
