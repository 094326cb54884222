/*
 * Grants an attack bonus while the owner's health ratio is below a configured threshold. ExecOnce
 * compares current over max health against each skill setting and adds a flat or ratio bonus under
 * this buff's ID. OnDisable removes whichever kind of bonus each setting uses.
 */
using UnityEngine;

public class AddAtkAtLowHpBuff : BuffBase
{
    protected override void Active(SkillBase.Setting setting)
    {
    }

    protected override void Deactive(SkillBase skill)
    {
    }

    void OnDisable()
    {
        base.OnDisable();

        foreach (SkillBase.Setting itemSetting in _dataDict.Values)
        {
            if (itemSetting.affectValuesIsRatio)
                itemSetting.ownedCharacter.ResetAdditionalRatioAtk(_id);
            else
                itemSetting.ownedCharacter.ResetAdditionalAtk(_id);
        }
    }

    protected override void ExecOnce(SkillBase.CheckSkillData data)
    {
        bool isSkillCharge = false;

        // Health as a fraction of max: 300 of 1000 gives 0.3, which triggers a setting whose
        // threshold is 0.5.
        float hpPercent = (float)_owner.m_CurrentHealthPoint / (float)_owner.m_GamePlayerInfo.maxHealthPoint;

        foreach (SkillBase.Setting itemSetting in _dataDict.Values)
        {
            // affectValues[0] is the threshold fraction and affectValues[1] is the bonus amount; a
            // setting with fewer than two values is skipped with a warning.
            if (itemSetting.affectValues.Count < 2)
            {
                Debug.LogWarning("增加攻擊力技能沒有設定值 !");
                continue;
            }

            float triggerHp = itemSetting.affectValues[0];
            // The amount is made positive and truncated, so -12.7 becomes 12.
            int changdeValue = (int)Mathf.Abs(itemSetting.affectValues[1]);

            if (hpPercent < triggerHp)
            {
                if (itemSetting.affectValuesIsRatio)
                {
                    // The bonus is added only while none is held under this ID, so repeated calls
                    // at low health do not stack it. The message shows only when a bonus is newly
                    // added.
                    if (itemSetting.ownedCharacter.GetRatioAdditionalAtk(_id) <= 0)
                    {
                        isSkillCharge = true;
                        itemSetting.ownedCharacter.AddRatioAdditionalAtk(_id, changdeValue, true);
                    }
                }
                else
                {
                    if (itemSetting.ownedCharacter.GetAdditionalAtk(_id) <= 0)
                    {
                        isSkillCharge = true;
                        itemSetting.ownedCharacter.AddAdditionalAtk(_id, changdeValue, true);
                    }
                }
            }
            else
            {
                // Above the threshold only the skill is reset; in this class the bonus itself is
                // removed only in OnDisable.
                itemSetting.skill.Reset();
            }
        }

        if (isSkillCharge)
        {
            ShowMessage("SkillCharge", false);
        }
    }
}
