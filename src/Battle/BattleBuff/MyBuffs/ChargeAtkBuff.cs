/*
 * Each time it fires, adds extra attack to each setting's owned character, capped per setting, and
 * resets that bonus when the buff is disabled.
 */
using UnityEngine;

public class ChargeAtkBuff : BuffBase
{
    private void OnDisable()
    {
        base.OnDisable();
        foreach (var data in _dataDict.Values)
        {
            data.ownedCharacter.ResetAdditionalAtk(SkillID.ChargeAtk);
        }
    }

    protected override void ExecOnce(SkillBase.CheckSkillData data)
    {
        if (_setting == null)
            return;
        foreach (var setting in _dataDict.Values)
        {
            if (setting.affectValues.Count < 2)
            {
                Debug.LogWarning("蓄力技沒有設定增加值 !");
                continue;
            }

            int value = (int)Mathf.Abs(setting.affectValues[0]);
            // The cap is affectValues[1] plus the owner's chargeAtkLimit. With values 5 and 20 and
            // a limit of 10, max is 30, so a total of 28 plus 5 exceeds it and the cap call is
            // made with 30.
            int max = (int)Mathf.Abs(setting.affectValues[1]) + _owner.abilitySetting.chargeAtkLimit;
            setting.ownedCharacter.AddAdditionalAtk(SkillID.ChargeAtk, value, false);
            if (setting.ownedCharacter.GetAdditionalAtk(SkillID.ChargeAtk) > max)
            {
                setting.ownedCharacter.AddAdditionalAtk(SkillID.ChargeAtk, max, true);
            }
        }

        ShowMessage("SkillCharge");
    }
}
