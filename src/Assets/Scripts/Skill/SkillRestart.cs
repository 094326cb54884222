/*
 * A skill that may set the stage's restart flag at its active timing. Three conditions must hold:
 * the check data holds at least two orbs whose first two types differ, the owner's player has an
 * action point, and a random roll does not exceed m_TriggerChance. When they do, a message plays
 * and SetRestartSkill(true) is called.
 */
using System.Collections;
using UnityEngine;

public class SkillRestart : SkillBase
{
    private SkillRestart()
    {
        m_ID = SkillID.Restart;
    }

    void Start()
    {
    }

    public override void Active(SkillTriggerTiming timing)
    {
        if (timing == m_TriggerTiming)
        {
            SkillActive(ref m_AvailableRound, ref m_CountInRound, ref m_WaitActiveRound, ref m_ActiveRound, m_isApplied);

            m_isApplied = true;
        }

        base.Active(timing);
    }

    public override void Check(SkillActiveTiming timing, CheckSkillData data)
    {
        // Missing data, fewer than two orbs, or matching first two types end the check early,
        // before both the counter logic and base.Check.
        if (data == null || data.orbList == null ||  data.orbList.Count < 2 || data.orbList[0].OrbType == data.orbList[1].OrbType)
            return;

        if (timing == m_ActiveTiming)
        {
            m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);
            if (m_isValid)
            {
                m_isActive = IsActive(ref m_CountInRound);
                m_ActivePlayer = m_OwnedCharacter.GetComponentInParent<PlayerCharacter>();
                // With no action point left, the skill stays inactive for this check, even though
                // IsActive has already run.
                if (m_ActivePlayer.m_CurrentActionPoint < 1)
                    m_isActive = false;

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
            // The comparison is inclusive, so a roll exactly equal to m_TriggerChance still
            // triggers the restart.
            if (StageManager.Instance.m_StageData.GetRandomValue() <= m_TriggerChance)
            {
                StageManager.Instance.m_EffectProcess.PlayItemMessage(LanguageParser.GetText("SkillRestart"), m_ActivePlayer);
                StageManager.Instance.m_StageData.SetRestartSkill(true);
            }
        }

        base.Check(timing);
    }

    IEnumerator SkillWaitSeconds(float _DelayTime)
    {
        yield return new WaitForSeconds(_DelayTime);
    }

    public override void RoundEnd()
    {
        RoundEnd(ref m_ActiveRound, ref m_WaitActiveRound, ref m_AvailableRound, ref m_CountInRound);    //Value update

        if (m_AvailableRound == 0)
        {
            m_isApplied = false;
        }

        m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);
    }
}
