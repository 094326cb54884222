/*
 * When its owner is hit by a listed skill, or by any skill if AllSkill is listed, replays the
 * defence effect and shows the SkillDefense message.
 */
using UnityEngine;

public class DefenceUpBuff : ResistAbnormalBuff
{
    protected override void ExecOnce(SkillBase.CheckSkillData data)
    {
        if (!this.enabled || _setting.skillIdList == null || data.targetPlayer != _owner)
            return;
        if (!_setting.skillIdList.Contains(SkillID.AllSkill) && !_setting.skillIdList.Contains(data.skillID))
            return;
        if (_effect(1) != null)
        {
            // Switching off then on restarts the effect even if it is still active.
            _effect(1).SetActive(false);
            _effect(1).SetActive(true);
        }
        StageManager.Instance.m_EffectProcess.PlayItemMsgWithTag("SkillDefense", _owner, 1f);
    }
}
