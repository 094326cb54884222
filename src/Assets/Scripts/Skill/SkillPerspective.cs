/*
 * A skill that briefly reveals a random set of covered orbs to the side that owns it. When Check
 * finds the skill active, it gathers the covered orbs that are not yet transparent from the orb
 * manager, shuffles them, and handles the first m_Amount of them. For the stage's player side it
 * makes them transparent; for the other side it passes them to the AI process. The revealed orbs
 * are kept in m_PrespectiveList while m_isPerspective is set. Update undoes the reveal when
 * m_TimeCount runs out, and RoundEnd undoes it when the skill stops being valid on the owner's
 * turn.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class SkillPerspective : SkillBase
{
    public int m_Amount;
    /// <summary>
    /// Seconds the reveal lasts. A value of -1 turns off the timed undo in Update, so only RoundEnd
    /// can end the reveal.
    /// </summary>
    public float m_ActiveTime;

    /// <summary>
    /// Remaining reveal time. It is set from m_ActiveTime when orbs are revealed and reduced by
    /// each frame's deltaTime.
    /// </summary>
    private float m_TimeCount;
    /// <summary>
    /// True while the orbs in m_PrespectiveList are revealed. Both undo paths check it and then
    /// clear it, so a reveal is undone only once.
    /// </summary>
    private bool m_isPerspective;
    private List<OrbSE> m_OrbList = new List<OrbSE>();
    private List<OrbSE> m_PrespectiveList = new List<OrbSE>();

    private SkillPerspective()
    {
        m_ID = SkillID.Perspective;
    }

    void Start()
    {
        m_OwnedCharacter = this.gameObject.GetComponentInParent<Character>();
        m_ActivePlayer = m_OwnedCharacter.GetComponentInParent<PlayerCharacter>();
        m_ActiveRound = 0;
        m_AvailableRound = 0;
        m_CountInRound = 0;
        m_WaitActiveRound = 0;
        m_TimeCount = 0;
        m_isValid = false;
        m_isApplied = false;
        m_isActive = false;
        m_isPerspective = false;
    }

    void Update()
    {
        if (m_ActiveTime != -1)
        {
            if (m_TimeCount > 0)
            {
                m_TimeCount -= Time.deltaTime;
            }
            else if (m_isPerspective)
            {
                foreach (OrbSE obj in m_PrespectiveList)
                {
                    // Null entries and orbs that have left the Covered state are skipped.
                    if (obj != null && obj.CurrentState == OrbSE.OrbStateList.Covered)
                    {
                        // The player side gets its orbs made opaque again one by one. For the
                        // other side, the AI process is told to clear once for each remaining orb.
                        if (m_ActivePlayer == StageManager.Instance.m_StageData.GetPlayer())
                            obj.BeUnTransparent();
                        else if (StageManager.Instance.m_AIProcess != null)
                            StageManager.Instance.m_AIProcess.ClearPerspectiveOrb();
                    }
                    
                }
                m_PrespectiveList.Clear();
                m_isPerspective = false;
            }
        }
    }

    public override void Active(SkillTriggerTiming timing)
    {
        if (timing == m_TriggerTiming)
        {
            SkillActive(ref m_AvailableRound, ref m_CountInRound, ref m_WaitActiveRound, ref m_ActiveRound, m_isApplied);

            // On the first application with a RoundStart active timing, the skill fires at once by
            // calling Check itself, instead of waiting for the next round-start check.
            bool _usedOnRoundStart = false;
            if (!m_isApplied &&
                m_ActiveTiming == SkillActiveTiming.RoundStart)
            {
                _usedOnRoundStart = true;
            }

            // The flag is read into _usedOnRoundStart before this assignment, because afterwards
            // the first-application case could no longer be told apart.
            m_isApplied = true;

            if (_usedOnRoundStart) Check(SkillActiveTiming.RoundStart);
        }

        base.Active(timing);
    }

    public override void Check(SkillActiveTiming timing)
    {
        StartCoroutine(ActiveSkillInSeconds(m_DelayTime));

        m_ActivePlayer = m_OwnedCharacter.GetComponentInParent<PlayerCharacter>();

        if (timing == m_ActiveTiming)
        {
            m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);
            if (m_isValid)
            {
                m_isActive = IsActive(ref m_CountInRound);
                // When stacking is allowed and the counters reach this end state, the skill is
                // marked unapplied so that a later Active can apply it again.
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
            OrbSE[] orbs = StageManager.Instance.m_StageData.GetOrbManager().m_OrbAry;
            m_OrbList.Clear();

            if (orbs.Length != 0)
            {
                foreach (OrbSE orb in orbs)
                {
                    // Orbs that are already transparent are left out, so orbs revealed by an
                    // earlier activation are not picked again.
                    if (orb.CurrentState == OrbSE.OrbStateList.Covered && orb.IsTransparent() == false)
                        m_OrbList.Add(orb);
                }
            }

            // The message and effects play before the empty check below, so they show even when no
            // orb can be revealed.
            StageManager.Instance.m_EffectProcess.PlayItemMessage(LanguageParser.GetText("SkillPerspective"), m_ActivePlayer);

            foreach (EffectContain item in FXPrefab)
            {
                if(item.effectObj)
                    StageManager.Instance.m_EffectProcess.PlayEffect(item, m_OwnedCharacter);
            }

            // The reveal count is capped by the number of candidates. With m_Amount 3 and 2
            // candidates, 2 orbs are revealed. With no candidates, the method returns before
            // base.Check.
            int count = m_Amount;
            if (m_OrbList.Count == 0) return;
            else if (m_OrbList.Count < m_Amount) count = m_OrbList.Count;

            //Shuffle
            for (int i = 0; i < m_OrbList.Count; i++)
            {
                OrbSE temp = m_OrbList[i];
                // Random.Range with int bounds excludes the maximum, so each slot swaps with
                // itself or a later slot (a Fisher-Yates shuffle). The first count entries are
                // then a uniform random pick.
                int randomIndex = UnityEngine.Random.Range(i, m_OrbList.Count);
                m_OrbList[i] = m_OrbList[randomIndex];
                m_OrbList[randomIndex] = temp;
            }

            // The timer has to be set here: left at 0, it would make Update undo the reveal on the
            // very next frame.
            m_TimeCount = m_ActiveTime;
            m_isPerspective = true;

            for (int i = 0; i < count; i++)
            {
                if (m_ActivePlayer == StageManager.Instance.m_StageData.GetPlayer())
                    m_OrbList[i].BeTransparent();
                else if (StageManager.Instance.m_AIProcess != null)
                    StageManager.Instance.m_AIProcess.SetPerspectiveOrb(m_OrbList[i]);
                // Orbs are appended without clearing the list first, so a second activation during
                // a reveal adds to the same undo set.
                m_PrespectiveList.Add(m_OrbList[i]);
            }
        }

        base.Check(timing);
    }

    IEnumerator ActiveSkillInSeconds(float _DelayTime)
    {
        yield return new WaitForSeconds(_DelayTime);
    }

    public override void RoundEnd()
    {
        RoundEnd(ref m_ActiveRound, ref m_WaitActiveRound, ref m_AvailableRound, ref m_CountInRound);    //Value update

        // Once no available rounds remain, a later Active can apply the skill again.
        if (m_AvailableRound == 0)
        {
            m_isApplied = false;
        }

        m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);
        // The value is updated in round end step
        // After A round, but set effect for next round
        if (!m_isValid && m_isPerspective)
        {
            // && binds tighter than ||, so the undo runs only on the owner's own turn: a
            // player-owned skill on the player's turn, or an enemy-owned skill on the enemy's
            // turn. Otherwise the reveal stays until the timer or a later RoundEnd ends it.
            if (m_ActivePlayer == StageManager.Instance.m_StageData.GetPlayer() && StageManager.Instance.m_StageData.IsPlayerTurn() ||
                m_ActivePlayer == StageManager.Instance.m_StageData.GetEnemy() && StageManager.Instance.m_StageData.IsEnemyTurn())
            {
                foreach (OrbSE obj in m_PrespectiveList)
                {
                    if (obj != null && obj.CurrentState == OrbSE.OrbStateList.Covered)
                    {
                        if (m_ActivePlayer == StageManager.Instance.m_StageData.GetPlayer())
                            obj.BeUnTransparent();
                        else if (StageManager.Instance.m_AIProcess != null)
                            StageManager.Instance.m_AIProcess.ClearPerspectiveOrb();
                    }

                }
                m_PrespectiveList.Clear();
                m_isPerspective = false;
            }
        }
    }
}
