/*
 * Grants the skill's player one bounse gold when a check at its active timing lists at least one
 * orb for that player, playing a tagged message and effects at the first orb. Active arms it at
 * the trigger timing, and RoundEnd updates the round counters.
 */
using UnityEngine;

public class SkillGrabBounseCoin : SkillBase
{
    private SkillGrabBounseCoin()
    {
        this.m_ID = SkillID.BounseCoin;
    }

    public override void Active(SkillTriggerTiming timing)
    {
        if (timing == m_TriggerTiming) {
            // m_isApplied is read before being set true, so only the first matching call passes
            // false.
            SkillActive(ref this.m_AvailableRound, ref this.m_CountInRound, ref this.m_WaitActiveRound, ref this.m_ActiveRound, this.m_isApplied);
            this.m_isApplied = true;
        }

        base.Active(timing);
    }

    void TriggerEffect(OrbSE orb)
    {
        m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);
        // Runs before the orb null check, so the ref count can change even when nothing is
        // granted.
        m_isActive = IsActive(ref m_CountInRound);
        if (orb == null || m_isActive == false || m_isValid == false) {
            return;
        }

        // Adds one per triggering check, whatever the orb count.
        m_ActivePlayer.m_BounseGold++;
        StageManager.Instance.m_EffectProcess.PlayItemMsgWithTag("SkillGrabCoin", m_ActivePlayer, 1.0f);
        foreach (EffectContain obj in FXPrefab) {
            // Entries without an effect object are skipped.
            if (obj.effectObj) {
                StageManager.Instance.m_EffectProcess.PlayEffect(obj, orb.transform.position);
            }
        }
    }

    public override void Check(SkillActiveTiming timing, CheckSkillData data)
    {
        if (timing != m_ActiveTiming ||
            data.activePlayer != m_ActivePlayer) {
            return;
        }
        if (data.orbList.Count <= 0) {
            return;
        }

        // Only the first orb sets where effects play.
        TriggerEffect(data.orbList[0]);
    }

    public override void RoundEnd()
    {
        this.RoundEnd(ref m_ActiveRound, ref m_WaitActiveRound, ref m_AvailableRound, ref m_CountInRound);
        m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);
    }
}
