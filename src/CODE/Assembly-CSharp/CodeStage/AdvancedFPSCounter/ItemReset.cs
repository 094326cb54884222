/*
 * Item skill that, when it fires, sets the stage's skill-reset flag through
 * StageData.SetSkillReset and shows the reset item message. Triggering follows the same pattern as
 * the other items: Active handles a matching trigger and runs Check at once for an unapplied
 * RoundStart item, Check decides activation, and RoundEnd advances the round counters and
 * reevaluates validity.
 */
using System.Collections;
using UnityEngine;

public class ItemReset : SkillBase {
	void Start () {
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
        StartCoroutine(SkillWaitSeconds(m_DelayTime));

        m_ActivePlayer = gameObject.GetComponentInParent<PlayerCharacter>();

        if (timing == m_ActiveTiming) {
            m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);

            if (m_isValid) {
                m_isActive = IsActive(ref m_CountInRound);
            }
        }

        // Only a successful activation sets the flag; m_isActive is cleared so the flag is set
        // once per activation.
        if (m_isActive) {
            m_isActive = false;

            MonoSingleton<StageManager>.Instance.m_StageData.SetSkillReset(true);
            MonoSingleton<StageManager>.Instance.m_EffectProcess.PlayItemMessage(LanguageParser.GetText("ItemReset"), m_ActivePlayer, 1f);
        }
        base.Check(timing);
    }

    IEnumerator SkillWaitSeconds(float _DelayTime) {
        yield return new WaitForSeconds(_DelayTime);

    }

    public override void RoundEnd() {
        RoundEnd(ref m_ActiveRound, ref m_WaitActiveRound, ref m_AvailableRound, ref m_CountInRound);

        // With no rounds left, m_isApplied resets so the next RoundStart trigger checks
        // immediately.
        if (m_AvailableRound == 0) {
            m_isApplied = false;
        }

        //스킬 발동 유효화

        m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);
    }
}
