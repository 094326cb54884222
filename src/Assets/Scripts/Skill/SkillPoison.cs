/*
 * A skill that, once applied and active, adds poison through the stage data. The amount is
 * m_SubHealth plus any poison attack bonus from the owning character's ability setting. Active,
 * Check and RoundEnd advance the SkillBase round counters, and each ends with RefreshEffect, so
 * the stage's poison display follows IsApplied. OnEnable and OnDisable toggle the active player's
 * own poison effect flag.
 */
using UnityEngine;
using System.Collections;

public class SkillPoison : SkillBase
{

    public int m_SubHealth;

    /// <summary>
    /// Passed unchanged to AddPoisonSkill on each activation.
    /// </summary>
    [SerializeField]
    private bool _stack = false;

    private SkillPoison()
    {
        // Marks the skill as acting on the opposite side.
        m_ActiveSide = SkillBase.SideID.OppositeSide;
        m_ID = SkillID.Poision;
    }

    private void OnEnable()
    {
        base.OnEnable();
        // Skipped until Active, Check or RefreshEffect has resolved the player.
        if (m_ActivePlayer != null)
        {
            m_ActivePlayer.m_PoisonSkill.isEffShow = true;
        }
    }

    private void OnDisable()
    {
        base.OnDisable();
        if (m_ActivePlayer != null)
        {
            m_ActivePlayer.m_PoisonSkill.isEffShow = false;
        }
    }

    public override void Active(SkillTriggerTiming timing)
    {
        if (timing == m_TriggerTiming)
        {
            SkillActive(ref m_AvailableRound, ref m_CountInRound, ref m_WaitActiveRound, ref m_ActiveRound, m_isApplied);

            m_isApplied = true;

            // The player is resolved after the counter update, so the display and message below go
            // to the current parent player.
            m_ActivePlayer = m_OwnedCharacter.GetComponentInParent<PlayerCharacter>();
            StageManager.Instance.m_StageData.SetPoisonEffectShow(m_ActivePlayer, true);
            StageManager.Instance.m_EffectProcess.PlayItemMsgWithTag("SkillPoison", m_ActivePlayer);
        }

        base.Active(timing);
        // Runs for every timing, not only the trigger timing, which keeps the poison display in
        // step with IsApplied.
        RefreshEffect();
    }

    public override void Check(SkillActiveTiming timing)
    {
        m_ActivePlayer = m_OwnedCharacter.GetComponentInParent<PlayerCharacter>();

        if (timing == m_ActiveTiming)
        {
            m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);
            if (m_isValid)
            {
                m_isActive = IsActive(ref m_CountInRound);
                if (m_SuperpositionKind == SkillSuperpositionKind.Yes &&
                    m_CountInRound == 0 &&
                    m_WaitActiveRound == 0 &&
                    m_AvailableRound == 0.5f)
                {
                    m_isApplied = false;
                }
            }
        }
        if (m_isActive)
        {
            m_isActive = false;
            var success = false;
            // Example: m_SubHealth 3 and poisionAtk 2 pass 5 to AddPoisonSkill. Without an ability
            // setting, 3 is passed.
            if (m_OwnedCharacter.currentAbilitySetting != null)
                success = StageManager.Instance.m_StageData.AddPoisonSkill(m_ActivePlayer, m_OwnedCharacter, m_SubHealth + m_OwnedCharacter.currentAbilitySetting.poisionAtk, _stack);
            else
                success = StageManager.Instance.m_StageData.AddPoisonSkill(m_ActivePlayer, m_OwnedCharacter, m_SubHealth, _stack);

            // Effects play only when AddPoisonSkill reports success.
            if (success)
            {
                foreach (EffectContain item in FXPrefab)
                {
                    if (item.effectObj)
                        StageManager.Instance.m_EffectProcess.PlayEffect(item, m_OwnedCharacter);
                }
            }
        }

        base.Check(timing);
        RefreshEffect();
    }

    IEnumerator SkillWaitSeconds(float _DelayTime)
    {
        yield return new WaitForSeconds(_DelayTime);
    }

    public override void RoundEnd()
    {

        RoundEnd(ref m_ActiveRound, ref m_WaitActiveRound, ref m_AvailableRound, ref m_CountInRound);    //Value update

        // With no available rounds left, the skill is unapplied, and RefreshEffect below then
        // hides the poison display.
        if (m_AvailableRound == 0)
        {
            m_isApplied = false;
        }

        RefreshEffect();
    }

    void RefreshEffect()
    {
        // RoundEnd can get here before any Active or Check has set the player, so the player is
        // looked up on demand.
        if (m_ActivePlayer == null)
        {
            m_ActivePlayer = m_OwnedCharacter.GetComponentInParent<PlayerCharacter>();
        }

        StageManager.Instance.m_StageData.SetPoisonEffectShow(m_ActivePlayer, IsApplied());
    }
}
