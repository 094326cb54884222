/*
 * Applies burn damage. Each trigger sets or stacks the round counters and switches on the stage
 * burn effect. At the active timing, if a use is available, it registers burn damage from the
 * owner with the stage data and plays effects when the stage reports it should. Round end drains
 * the counters and keeps the burn effect shown while still valid.
 */
using UnityEngine;
using System.Collections;

public class SkillBurn : SkillBase
{
    public int m_SubHealth;

    private SkillBurn()
    {
        this.m_ID = SkillID.Burn;
    }

    public override void Active(SkillTriggerTiming timing)
    {
        //開始時，回合數計算使用
        if (timing == m_TriggerTiming) {
            // Passing m_isApplied lets a repeat trigger stack according to m_SuperpositionKind.
            SkillActive(ref this.m_AvailableRound, ref this.m_CountInRound, ref this.m_WaitActiveRound, ref this.m_ActiveRound, this.m_isApplied);
            m_isApplied = true;
            StageManager.Instance.m_StageData.SetBurnEffectShow(true);
        }

        base.Active(timing);
    }

    public override void Check(SkillActiveTiming timing)
    {
        StartCoroutine(SkillWaitSeconds(m_DelayTime));
        m_ActivePlayer = m_OwnedCharacter.GetComponentInParent<PlayerCharacter>();
        if (timing == m_ActiveTiming) {
            //檢查有效輪數
            m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);
            if (m_isValid == true) {
                //被動技能的發動次數限制
                m_isActive = IsActive(ref m_CountInRound);
                if (m_SuperpositionKind == SkillSuperpositionKind.Yes && m_CountInRound == 0 && m_WaitActiveRound == 0 && m_AvailableRound == 0.5f) {
                    m_isApplied = false;
                }
            }
        }

        if (m_isActive) {
            m_isActive = false;
            bool isFXPlay = false;
            //calculate damage
            if (m_OwnedCharacter.currentAbilitySetting != null) {
                isFXPlay = StageManager.Instance.m_StageData.AddBurnSkill(m_ActivePlayer, m_OwnedCharacter,
                m_SubHealth + m_OwnedCharacter.currentAbilitySetting.burnAtk);
            } else {
                isFXPlay = StageManager.Instance.m_StageData.AddBurnSkill(m_ActivePlayer, m_OwnedCharacter, m_SubHealth);
            }

            // Effects play only when AddBurnSkill returns true.
            if (isFXPlay) {
                foreach (EffectContain obj in FXPrefab) {
                    if (obj.effectObj) {
                        StageManager.Instance.m_EffectProcess.PlayEffect(obj, m_OwnedCharacter);
                    }
                }
            }
        }
        base.Check(timing);
    }

    IEnumerator SkillWaitSeconds(float _DelayTime)
    {
		yield return new WaitForSeconds (_DelayTime);
	}

    public override void RoundEnd()
    {
        this.RoundEnd(ref m_ActiveRound, ref m_WaitActiveRound, ref m_AvailableRound, ref m_CountInRound);
        if (m_AvailableRound == 0) {
            m_isApplied = false;
        }
        m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);

        // Only switches the effect on; this method never switches it off.
        if (m_isValid) {
            StageManager.Instance.m_StageData.SetBurnEffectShow(true);
        }
    }
}
