/*
 * Heals the owning player when the shared SkillBase round bookkeeping lets the item fire. Active
 * handles triggers of the matching timing and, for a RoundStart item not yet applied, runs Check
 * at once. Check recomputes validity and activation, then adds a flat or percentage heal capped at
 * max health. RoundEnd advances the round counters and reevaluates validity for the next round.
 */
using System.Collections;
using UnityEngine;

public class ItemAddHP : SkillBase {
    public bool m_isPercentage;
    public int m_AddHealth;

    void Start() {
        m_ActivePlayer = gameObject.GetComponentInParent<PlayerCharacter>();

        m_ActiveRound = MonoSingleton<StageManager>.Instance.m_StageData.GetNowRound();
        m_AvailableRound = 0;
        m_CountInRound = 0;
        m_WaitActiveRound = 0;

        m_isValid = false;
        m_isApplied = false;
        m_isActive = false;
    }

    public override void Active(SkillTriggerTiming timing) {
        if (timing != m_TriggerTiming) {
            return;
        }

        SkillActive(ref m_AvailableRound, ref m_CountInRound, ref m_WaitActiveRound, ref m_ActiveRound, m_isApplied);

        var check = false;
        if (m_isApplied == false && m_ActiveTiming == SkillActiveTiming.RoundStart) {
            check = true;
        }

        if (check) {
            Check(SkillActiveTiming.RoundStart);
        }
    }

    public override void Check(SkillActiveTiming timing) {
        // The coroutine only waits and does nothing afterwards, so the rest of Check runs
        // immediately rather than after m_DelayTime.
        StartCoroutine(SkillWaitSeconds(m_DelayTime));

        m_ActivePlayer = gameObject.GetComponentInParent<PlayerCharacter>();

        if (timing == m_ActiveTiming) {
            m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);

            if (m_isValid) {
                m_isActive = IsActive(ref m_CountInRound);
            }
        }

        if (m_isActive) {
            // Cleared first so the heal is applied once per successful activation.
            m_isActive = false;

            MonoSingleton<StageManager>.Instance.m_EffectProcess.PlayItemMessage(LanguageParser.GetText("ItemHP"), m_ActivePlayer, 1f);

            if (m_isPercentage) {
                // Percentage of max health, truncated: maxHealthPoint 333 with m_AddHealth 15 adds
                // (int)49.95 = 49.
                m_ActivePlayer.m_CurrentHealthPoint += (int)((float)m_ActivePlayer.m_GamePlayerInfo.maxHealthPoint * ((float)m_AddHealth / 100f));
            }
            else {
                m_ActivePlayer.m_CurrentHealthPoint += m_AddHealth;
            }

            if (m_ActivePlayer.m_CurrentHealthPoint > m_ActivePlayer.m_GamePlayerInfo.maxHealthPoint) {
                m_ActivePlayer.m_CurrentHealthPoint = m_ActivePlayer.m_GamePlayerInfo.maxHealthPoint;
            }
        }
        base.Check(timing);
    }

    IEnumerator SkillWaitSeconds(float _DelayTime) {
        yield return new WaitForSeconds(_DelayTime);

    }

    public override void RoundEnd() {
        RoundEnd(ref m_ActiveRound, ref m_WaitActiveRound, ref m_AvailableRound, ref m_CountInRound);

        // Once no rounds remain, m_isApplied is cleared so a later RoundStart trigger runs Check
        // immediately again.
        if (m_AvailableRound == 0) {
            m_isApplied = false;
        }

        //스킬 발동 유효화
        m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);
    }
}
