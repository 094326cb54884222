/*
 * Raises defense. While the component is enabled, the owning player's defense multiplier is
 * lowered by m_defense percent, with a message and effects on enable. Disabling sets the
 * multiplier back to 1. Active arms the skill through the base class and then sets or stacks the
 * counters.
 */
using UnityEngine;

public class SkillDefense : SkillBase
{
    public int m_defense;

    private SkillDefense()
    {
        this.m_ID = SkillID.DefenceUpSmall;
    }

    public override void Active(SkillTriggerTiming timing)
    {
        // base.Active runs first, so its enable decision sees the counters from before this
        // trigger; RoundEnd re-evaluates enabled with the new ones.
        base.Active(timing);
        if (timing == m_TriggerTiming) {
            SkillActive(ref this.m_AvailableRound, ref this.m_CountInRound, ref this.m_WaitActiveRound, ref this.m_ActiveRound, this.m_isApplied);
            this.m_isApplied = true;
        }
    }

    private void OnEnable()
    {
        base.OnEnable();
        m_ActivePlayer = m_OwnedCharacter.GetComponentInParent<PlayerCharacter>();
        if (m_ActivePlayer != null) {
            // Example: m_defense 20 gives a multiplier of 0.8.
            m_ActivePlayer.m_CalcPlayerInfo.defenseMultiple = 1.0f - (float)m_defense / 100;
        }
        StageManager.Instance.m_EffectProcess.PlayItemMessage(LanguageParser.GetText("SkillDefense"), m_ActivePlayer, 1.0f);
        foreach (EffectContain obj in FXPrefab) {
            if (obj.effectObj) {
                StageManager.Instance.m_EffectProcess.PlayEffect(obj, m_OwnedCharacter);
            }
        }
    }

    private void OnDisable()
    {
        base.OnDisable();
        m_ActivePlayer = m_OwnedCharacter.GetComponentInParent<PlayerCharacter>();
        if (m_ActivePlayer != null) {
            m_ActivePlayer.m_CalcPlayerInfo.defenseMultiple = 1.0f;
        }
    }

    public override void Check(SkillActiveTiming timing)
    {
        base.Check(timing);
    }

    public override void RoundEnd()
    {
        this.RoundEnd(ref m_ActiveRound, ref m_WaitActiveRound, ref m_AvailableRound, ref m_CountInRound);
    }
}
