/*
 * Raises attack. Each trigger restarts the round counters, and at the active timing a random roll
 * picks one of four attack bonuses for the owning character, with a message and effects. At round
 * end it sets the owner's multiplier slot back to 1 on every character of the player and clears
 * the bonus.
 */
using UnityEngine;

public class SkillBigAttack : SkillBase
{
    //技能發動後會有隨機機率得到不同攻擊力提升
    public int[] m_AddAttackAry;
    /// <summary>
    /// Ascending cumulative thresholds compared with the stage's random value; needs three entries,
    /// while m_AddAttackAry needs four.
    /// </summary>
    public int[] m_ChanceAry;

    private SkillBigAttack()
    {
        this.m_ID = SkillID.AttackUpLarge;
    }

    // Use this for initialization
    private void Start()
    {
        // Sets owner and player explicitly and zeroes all counters before any trigger.
        m_OwnedCharacter = gameObject.GetComponentInParent<Character>();
        m_ActivePlayer = m_OwnedCharacter.GetComponentInParent<PlayerCharacter>();
        m_ActiveRound = 0;
        m_AvailableRound = 0;
        m_CountInRound = 0;
        m_WaitActiveRound = 0;
        m_isValid = false;
        m_isApplied = false;
        m_isActive = false;
    }

    /// <summary>
    /// Hides the base Reset: it only clears this skill's extra attack on the owner and leaves
    /// counters and enabled untouched.
    /// </summary>
    private void Reset()
    {
        m_OwnedCharacter.ResetAdditionalAtk(this.m_ID);
    }

    public override void Active(SkillTriggerTiming timing)
    {
        //檢查是否本人登場
        if (timing == m_TriggerTiming) {
            // Clears the previous roll and passes false, so each trigger restarts the counters
            // instead of stacking.
            Reset();
            SkillActive(ref this.m_AvailableRound, ref this.m_CountInRound, ref this.m_WaitActiveRound, ref this.m_ActiveRound, false);
            m_isApplied = true;
        }
        base.Active(timing);
    }

    public override void Check(SkillActiveTiming timing)
    {
        m_ActivePlayer = m_OwnedCharacter.GetComponentInParent<PlayerCharacter>();
        if (timing == m_ActiveTiming) {
            //檢查有效輪數
            m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);
            if (m_isValid == true) {
                //被動技能的發動次數限制
                m_isActive = IsActive(ref m_CountInRound);
                // With stacking, the last half round with no uses left marks the skill unapplied.
                if (m_SuperpositionKind == SkillSuperpositionKind.Yes && m_CountInRound == 0 && m_WaitActiveRound == 0 && m_AvailableRound == 0.5f) {
                    m_isApplied = false;
                }
            }
        }

        if (m_isActive) {
            m_isActive = false;

            //發動複數機率攻撃力提升結果
            var Rate = StageManager.Instance.m_StageData.GetRandomValue();
            int AddChange = 0;
            // Example: thresholds 50, 80 and 95 with a roll of 60 pick bonus [1]; a roll above 95
            // picks [3].
            if (Rate <= m_ChanceAry[0]) {
                AddChange = m_AddAttackAry[0];
            } else if (Rate > m_ChanceAry[0] && Rate <= m_ChanceAry[1]) {
                AddChange = m_AddAttackAry[1];
            } else if (Rate > m_ChanceAry[1] && Rate <= m_ChanceAry[2]) {
                AddChange = m_AddAttackAry[2];
            } else {
                AddChange = m_AddAttackAry[3]; 
            }

            m_OwnedCharacter.AddAdditionalAtk(this.m_ID, AddChange, true);
            StageManager.Instance.m_EffectProcess.PlayItemMessage(LanguageParser.GetText("SkillBigAttack"), m_ActivePlayer, 1.0f);

            foreach (EffectContain obj in FXPrefab) {
                if (obj.effectObj) {
                    StageManager.Instance.m_EffectProcess.PlayEffect(obj, m_OwnedCharacter);
                }
            }
        }
        base.Check(timing);
    }

    public override void RoundEnd()
    {
        this.RoundEnd(ref m_ActiveRound, ref m_WaitActiveRound, ref m_AvailableRound, ref m_CountInRound);
        if (m_AvailableRound == 0) {
            m_isApplied = false;
        }
        int index = GetActiveRoleIndex();
        // The index is the owner's position, so the same slot is reset on every character of the
        // player.
        for (int i = 0; i < m_ActivePlayer.m_OwnedCharacter.Length; i++) {
            m_ActivePlayer.m_OwnedCharacter[i].m_AtkMultipleAry[index] = 1.0f;
        }

        Reset();
        m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);
    }

    /// <summary>
    /// Position of the owner in the player's character array; 0 when it is first or not found.
    /// </summary>
    public int GetActiveRoleIndex()
    {
        int index = 0;
        for (int i = 1; i < m_ActivePlayer.m_OwnedCharacter.Length; i++) {
            if (m_OwnedCharacter == m_ActivePlayer.m_OwnedCharacter[i]) {
                index = i;
                break;
            }
        }

        return index;
    }
}
