/*
 * Runs once: when the skill's active player is the target, sets that player's HP to a configured
 * value plus the largest reviveHealing among the owned characters, then clears its skills.
 */
using UnityEngine;

public class ReliveBuff : BuffBase
{
    private bool _finished = false;

    public override bool CheckStatus(SkillBase.CheckSkillData data)
    {
        if (data == null || data.targetPlayer != _setting.skill.m_ActivePlayer)
            return false;
        return true;
    }

    protected override void ExecOnce(SkillBase.CheckSkillData data)
    {
        if (_finished || _setting == null || !CheckStatus(data))
            return;

        PlayerCharacter player = _setting.skill.m_ActivePlayer;
        var healthPoint = 0;
        if (_setting.affectValues.Count > 0)
        {
            healthPoint = (int)_setting.affectValues[0];
        }
        else
        {
            healthPoint = 1;
            Debug.LogWarning("不死沒有設定數值!");
        }

        // The largest value is taken, not the sum. A base of 10 with reviveHealing values of 3 and
        // 5 gives 15.
        int extra = 0;
        foreach (var skillBase in _dataDict.Keys)
        {
            if (skillBase.m_OwnedCharacter.currentAbilitySetting == null)
                continue;
            if (extra < skillBase.m_OwnedCharacter.currentAbilitySetting.reviveHealing)
                extra = skillBase.m_OwnedCharacter.currentAbilitySetting.reviveHealing;
        }

        healthPoint += extra;
        // HP is set rather than added, so the player's earlier health is replaced.
        player.m_CurrentHealthPoint = healthPoint;
        StageManager.Instance.m_EffectProcess.PlayItemMessage(LanguageParser.GetText("SkillRelive"), player, 1f);
        // _finished blocks any later trigger on this component.
        _finished = true;
        ClearAllSkill();
    }

}
