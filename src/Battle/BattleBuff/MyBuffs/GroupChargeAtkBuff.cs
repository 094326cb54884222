/*
 * Builds a shared attack bonus for all of the owner's characters. The bonus grows each time the
 * buff fires and is reset to zero when the buff is disabled.
 */
using UnityEngine;

public class GroupChargeAtkBuff : BuffBase
{
    private int _atkSum;

    private void OnDisable()
    {
        base.OnDisable();
        foreach (var chara in _owner.m_OwnedCharacter)
        {
            chara.ResetAdditionalAtk(SkillID.ChainHit);
        }
        _atkSum = 0;
    }

    protected override void ExecOnce(SkillBase.CheckSkillData data)
    {
        if (_setting == null)
            return;
        ShowMessage("SkillCharge");
        if (_setting.affectValues.Count < 2)
        {
            Debug.LogWarning("群體蓄力技沒有設定增加值 !");
            return;
        }

        int value = (int)Mathf.Abs(_setting.affectValues[0]);
        int max = (int)Mathf.Abs(_setting.affectValues[1]);
        // The running total is clamped to max: with 5 and 12 it goes 5, 10, 12, 12.
        _atkSum = Mathf.Clamp(_atkSum + value, 0, max);

        foreach (var chara in _owner.m_OwnedCharacter)
        {
            chara.AddAdditionalAtk(SkillID.ChainHit, _atkSum, true);
        }
    }
}
