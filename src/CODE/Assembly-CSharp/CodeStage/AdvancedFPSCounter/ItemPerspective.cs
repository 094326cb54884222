/*
 * Reveals a random set of covered orbs to the item's owner for a limited time. Check collects
 * covered orbs that are not already transparent, shuffles them and takes up to m_Amount; for the
 * stage's player they turn transparent, otherwise they are handed to the AI process. Revealed orbs
 * are kept in m_PrespectiveList. Update counts m_TimeCount down and restores them at zero, and
 * RoundEnd also restores them once the skill stops being valid during the owner's turn. With an
 * m_ActiveTime of -1, only RoundEnd restores them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemPerspective : SkillBase {
    private List<OrbSE> m_OrbList = new List<OrbSE>();

    public int m_Amount;        // 투시 수량.
    public float m_ActiveTime;

    /// <summary>
    /// Orbs revealed by this item that still need restoring; emptied whenever they are restored.
    /// </summary>
    private List<OrbSE> m_PrespectiveList = new List<OrbSE>();
    private float m_TimeCount;       // 남은 시간. -1일 시 무한.
    private bool m_isPerspective;

    void Start() {
        m_ActivePlayer = gameObject.GetComponentInParent<PlayerCharacter>();

        m_ActiveRound = MonoSingleton<StageManager>.Instance.m_StageData.GetNowRound();
        m_AvailableRound = 0;
        m_CountInRound = 0;
        m_WaitActiveRound = 0;
        m_TimeCount = 0;

        m_isValid = false;
        m_isApplied = false;
        m_isActive = false;
        m_isPerspective = false;
    }

    void Update() {
        // An m_ActiveTime of -1 disables the countdown and leaves restoration to RoundEnd.
        if (m_ActiveTime != -1) {
            if (m_TimeCount > 0) {
                m_TimeCount -= Time.deltaTime;
            }
            else {
                // The flag makes the restore below run once per activation after the timer
                // expires, not on every frame.
                if (!m_isPerspective) {
                    return;
                }

                for (int i = 0; i < m_PrespectiveList.Count; ++i) {
                    if (!m_PrespectiveList[i]) {
                        continue;
                    }

                    // Orbs that were flipped open in the meantime are left as they are; only
                    // still-covered ones are restored.
                    if (m_PrespectiveList[i].CurrentState != OrbSE.OrbStateList.Covered) {
                        continue;
                    }

                    // A reveal made for the human player is undone on the orb itself; one made for
                    // the AI is cleared in the AI process.
                    if (m_ActivePlayer == MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer()) {
                        m_PrespectiveList[i].BeUnTransparent();
                    }
                    else if (MonoSingleton<StageManager>.Instance.m_AIProcess) {
                        MonoSingleton<StageManager>.Instance.m_AIProcess.ClearPerspectiveOrb();
                    }
                }

                m_PrespectiveList.Clear();
                m_isPerspective = false;
            }
        }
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

        // Set after the check is decided, so only the first trigger of an applied span runs Check
        // right away; RoundEnd clears it when m_AvailableRound reaches 0.
        m_isApplied = true;

        if (check) {
            Check(SkillActiveTiming.RoundStart);
        }
    }

    public override void Check(SkillActiveTiming timing) {
        StartCoroutine(ActiveSkillInSeconds(m_DelayTime));

        m_ActivePlayer = gameObject.GetComponentInParent<PlayerCharacter>();

        if (timing == m_ActiveTiming) {
            m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);

            if (m_isValid) {
                m_isActive = IsActive(ref m_CountInRound);
            }
        }

        if (m_isActive) {
            m_isActive = false;

            //시전자가 플레이어인지, AI인지를 구분한 뒤 적용.
            MonoSingleton<StageManager>.Instance.m_EffectProcess.PlayItemMessage(LanguageParser.GetText("ItemPerspective"), m_ActivePlayer, 1f);
            
            OrbSE[] ary = MonoSingleton<StageManager>.Instance.m_StageData.GetOrbManager().m_OrbAry;

            m_OrbList.Clear();

            foreach (OrbSE orb in ary) {
                if (orb.CurrentState == OrbSE.OrbStateList.Covered) {
                    if (!orb.IsTransparent()) {
                        m_OrbList.Add(orb);
                    }
                }
            }

            int amount = m_Amount;

            // With no eligible orbs, the method returns at once and nothing is revealed or timed.
            if (m_OrbList.Count == 0) {
                return;
            }
            else if (m_OrbList.Count < m_Amount) {
                // Clamps to the available orbs: m_Amount 3 with 2 eligible orbs reveals 2.
                amount = m_OrbList.Count;
            }

            // Fisher–Yates shuffle: Random.Range with int bounds excludes the upper bound, so
            // position i swaps with one of i..Count-1, and the first amount entries become a
            // random pick.
            for (int i = 0; i < m_OrbList.Count; ++i) {
                var temp = m_OrbList[i];
                var rand = Random.Range(i, m_OrbList.Count);
                m_OrbList[i] = m_OrbList[rand];
                m_OrbList[rand] = temp;
            }

            // Starting the timer here makes Update begin counting down on the next frame.
            m_TimeCount = m_ActiveTime;
            m_isPerspective = true;

            for (int i = 0; i < amount; ++i) {

                if (m_ActivePlayer == MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer()) {
                    m_OrbList[i].BeTransparent();
                }
                else if (MonoSingleton<StageManager>.Instance.m_AIProcess) {
                    MonoSingleton<StageManager>.Instance.m_AIProcess.SetPerspectiveOrb(m_OrbList[i]);
                }
                // Appended rather than replaced, so orbs still revealed from an earlier activation
                // are restored together with these.
                m_PrespectiveList.Add(m_OrbList[i]);
            }
        }
        base.Check(timing);
    }

    private IEnumerator ActiveSkillInSeconds(float _DelayTime) {
        yield return new WaitForSeconds(_DelayTime);
    }

    public override void RoundEnd() {
        RoundEnd(ref m_ActiveRound, ref m_WaitActiveRound, ref m_AvailableRound, ref m_CountInRound);

        if (m_AvailableRound == 0) {
            m_isApplied = false;
        }

        //스킬 발동 유효화

        m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);

        // 유효 종료 후 처리.
        if (!m_isValid) {
            // The item message stops as soon as the skill becomes invalid, even when the orbs are
            // not restored below.
            MonoSingleton<StageManager>.Instance.m_EffectProcess.StopItemMessage(m_ActivePlayer);
            if (m_isPerspective) {
                // Restoration happens only on the owner's own turn: the player's reveal on the
                // player's turn, the enemy's on the enemy's turn. Otherwise the orbs stay revealed
                // until a later RoundEnd or the timer restores them.
                if ((m_ActivePlayer == MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer() && MonoSingleton<StageManager>.Instance.m_StageData.IsPlayerTurn())
                    || (m_ActivePlayer == MonoSingleton<StageManager>.Instance.m_StageData.GetEnemy() && MonoSingleton<StageManager>.Instance.m_StageData.IsEnemyTurn())) {
                    for (int i = 0; i < m_PrespectiveList.Count; ++i) {
                        if (!m_PrespectiveList[i]) {
                            continue;
                        }

                        if (m_PrespectiveList[i].CurrentState != OrbSE.OrbStateList.Covered) {
                            continue;
                        }

                        if (m_ActivePlayer == MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer()) {
                            m_PrespectiveList[i].BeUnTransparent();
    }
                        else if (MonoSingleton<StageManager>.Instance.m_AIProcess) {
                            MonoSingleton<StageManager>.Instance.m_AIProcess.ClearPerspectiveOrb();
                        }
                    }

                    m_PrespectiveList.Clear();
                    m_isPerspective = false;
                }
            }
        }
    }
}
