/*
 * A one-shot revive. When a Check at the active timing carries data aimed at the owner's player,
 * it sets that player's health to a configured value, shows a message, and then shuts itself off
 * for good. _finished makes Active, Check and RoundEnd return at once afterwards. Each time the
 * component is enabled, its effects replay on the owner.
 */
using System.Collections;
using UnityEngine;

public class SkillRelive : SkillBase
{
    /// <summary>
    /// Set once the revive has happened and never cleared in this class.
    /// </summary>
    bool _finished;

    private SkillRelive()
    {
        m_ID = SkillID.Revive;
    }

    void Start()
    {
        m_OwnedCharacter = this.gameObject.GetComponentInParent<Character>();
        m_ActivePlayer = m_OwnedCharacter.GetComponentInParent<PlayerCharacter>();
    }

    void OnEnable()
    {
        base.OnEnable();
        // We only use this for effect in the following codes
        m_ActivePlayer = m_OwnedCharacter.GetComponentInParent<PlayerCharacter>();

        foreach (EffectContain item in FXPrefab)
        {
            if (item.effectObj)
                StageManager.Instance.m_EffectProcess.PlayEffect(item, m_OwnedCharacter);
        }
    }

    void OnDisable()
    {
        base.OnDisable();
        m_ActivePlayer = m_OwnedCharacter.GetComponentInParent<PlayerCharacter>();
    }

    public override void Active(SkillTriggerTiming timing)
    {
        // finished
        if (_finished) return;

        // Here base.Active runs before the counter update, unlike in the sibling skills.
        base.Active(timing);

        if (timing == m_TriggerTiming)
        {
            SkillActive(ref m_AvailableRound, ref m_CountInRound, ref m_WaitActiveRound, ref m_ActiveRound, m_isApplied);

            m_isApplied = true;
        }
    }

    public override void Check(SkillActiveTiming timing, CheckSkillData data)
    {
        // finished
        if (_finished) return;

        // Checks are ignored while the component is disabled, at other timings, or when they are
        // aimed at the other player.
        if (data == null || enabled == false || timing != m_ActiveTiming || data.targetPlayer != m_ActivePlayer) return;
        
        var val = 0;
        if (m_Setting.affectValues.Count > 0)
            val = (int)m_Setting.affectValues[0];
        else
        {
            // Falls back to 1 health and logs a warning when no value is configured.
            val = 1;
            Debug.LogWarning("不死沒有設定數值!");
        }

        if (m_OwnedCharacter.currentAbilitySetting != null)
        {
            val += m_OwnedCharacter.currentAbilitySetting.reviveHealing;
        }
        // Health is assigned, not added. For example, affectValues[0] of 30.7 with reviveHealing
        // 10 sets it to 40, whatever it was before.
        m_ActivePlayer.m_CurrentHealthPoint = val;

        StageManager.Instance.m_EffectProcess.PlayItemMessage(LanguageParser.GetText("SkillRelive"), m_ActivePlayer);

        CountActiveAndRefreshApplied(timing);
        base.Check(timing);

        // mark finished
        _finished = true;
        // _finished still blocks direct calls, which reach a component even after it is disabled.
        enabled = false;
    }

    IEnumerator ActiveSkillInSeconds(float _DelayTime)
    {
        yield return new WaitForSeconds(_DelayTime);
    }

    public override void RoundEnd()
    {
        // finished
        if (_finished) return;

        RoundEnd(ref m_ActiveRound, ref m_WaitActiveRound, ref m_AvailableRound, ref m_CountInRound);    //Value update
    }
}
