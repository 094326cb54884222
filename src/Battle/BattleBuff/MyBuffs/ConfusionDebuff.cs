/*
 * When its owner attacks, a random roll may make the owner also take that attack's damage, never
 * dropping below 1 HP.
 */
using UnityEngine;

public class ConfusionDebuff : BuffBase
{
    protected override void ExecOnce(SkillBase.CheckSkillData data)
    {
        if (_setting == null || data == null || data.activePlayer != _owner)
            return;
        if (_setting.affectValues.Count <= 0)
            return;
        int atkValue = BattleStage.Instance.GetRandomValue();
        // Applies when the roll times 0.01 is at most affectValues[0]. With 0.3, a roll of 25
        // applies and a roll of 40 doesn't.
        if (0.01f * atkValue > _setting.affectValues[0])
            return;

        _owner.m_CurrentHealthPoint -= data.Damage;
        _owner.m_CurrentHealthPoint = Mathf.Clamp(_owner.m_CurrentHealthPoint, 1, int.MaxValue);
    }

    private void InvokeClose()
    {
        _effect(1).SetActive(false);
    }
}
