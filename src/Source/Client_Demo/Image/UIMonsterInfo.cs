/*
 * Shows both sides' supporting characters as rows of icons. RefreshInfo maps icon slot i to owned
 * character i + 1, skipping index 0, and writes each slot's model icon, attack, speed and first
 * normal skill. In bonus modes the slots get a fixed monster model and disabled buttons instead.
 * The click handlers keep at most one "Info_Monster" panel open per side, and the attack and buff
 * methods trigger animations on the slot that matches a character or an index. RefreshInfo caches
 * the stage manager and both sides' characters, and the click and attack methods rely on it having
 * run.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMonsterInfo : MonoBehaviour
{

    public UIIconInfo[]     m_PlayerIcon;
    public UIIconInfo[]     m_EnemyIcon;
    private StageManager m_StageManager;

    private PlayerCharacter m_Player;
    /// <summary>
    /// Assigned only when RefreshInfo runs in a battle stage, together with m_Player.
    /// </summary>
    private PlayerCharacter m_Enemy;

    public void RefreshInfo()
    {
        m_StageManager = MonoSingleton<StageManager>.Instance;

        if (m_StageManager.IsBattleStage())
        {
            m_Player = m_StageManager.m_StageData.GetPlayer();
            m_Enemy = m_StageManager.m_StageData.GetEnemy();

            // In Bonus2, every player slot shows the fixed model "M00001001" and its button is
            // disabled.
            if (m_StageManager.m_StageData.GetStagePlayKind() == StagePlayKind.Bonus2)
            {
                for (int i = 0; i < m_PlayerIcon.Length; ++i)
                {
                    m_PlayerIcon[i].SetIconImage("M00001001");
                    m_PlayerIcon[i].m_MonsterIconButton.enabled = false;
                }
            }
            else
            {
                for (int i = 0; i < m_PlayerIcon.Length; ++i)
                {
                    // Needs m_OwnedCharacter to hold at least one more entry than there are icons.
                    m_PlayerIcon[i].SetIconImage(m_Player.m_OwnedCharacter[i + 1].m_ModelID);
                    m_PlayerIcon[i].m_AttackText.text = m_Player.m_OwnedCharacter[i + 1].m_AttackPointValue.ToString();
                    m_PlayerIcon[i].m_SpeedText.text = m_Player.m_OwnedCharacter[i + 1].m_Speed;
                    // The skill icon comes from the first normal skill; an empty array or a
                    // missing first entry hides it.
                    if (m_Player.m_OwnedCharacter[i + 1].m_NormalSkillAry.Length != 0 && m_Player.m_OwnedCharacter[i + 1].m_NormalSkillAry[0])
                    {
                        SkillID skillID = m_Player.m_OwnedCharacter[i + 1].m_NormalSkillAry[0].m_ID;
                        m_PlayerIcon[i].m_SkillImage.sprite = MonoSingleton<DataTable>.Instance.GetSkillIconFileName(skillID);
                    }
                    else
                    {
                        m_PlayerIcon[i].m_SkillImage.enabled = false;
                    }
                }
            }



            // Bonus stages fill the enemy row the same way and skip the enemy stats.
            if (m_StageManager.m_StageData.IsPlayBonusStage())
            {
                for (int i = 0; i < m_EnemyIcon.Length; ++i)
                {
                    m_EnemyIcon[i].SetIconImage("M00001001");
                    m_EnemyIcon[i].m_MonsterIconButton.enabled = false;
                }
                return;
            }

            for (int i = 0; i < m_EnemyIcon.Length; ++i)
            {
                m_EnemyIcon[i].SetIconImage(m_Enemy.m_OwnedCharacter[i + 1].m_ModelID);
                m_EnemyIcon[i].m_AttackText.text = m_Enemy.m_OwnedCharacter[i + 1].m_AttackPointValue.ToString();
                m_EnemyIcon[i].m_SpeedText.text = m_Enemy.m_OwnedCharacter[i + 1].m_Speed;
                if (m_Enemy.m_OwnedCharacter[i + 1].m_NormalSkillAry.Length != 0 && m_Enemy.m_OwnedCharacter[i + 1].m_NormalSkillAry[0])
                {
                    SkillID skillID = m_Enemy.m_OwnedCharacter[i + 1].m_NormalSkillAry[0].m_ID;
                    m_EnemyIcon[i].m_SkillImage.sprite = MonoSingleton<DataTable>.Instance.GetSkillIconFileName(skillID);
                }
                else
                {
                    m_EnemyIcon[i].m_SkillImage.enabled = false;
                }
            }
        }
    }

    public void PlayIconAttack(Character role)
    {
        // Index i in the owned list maps back to icon i - 1; for example, index 2 triggers
        // m_PlayerIcon[1]. The player side is searched first, and the method stops at the first
        // match.
        for (int i = 0; i < m_Player.m_OwnedCharacter.Length; i++)
        {
            if(role == m_Player.m_OwnedCharacter[i])
            {
                m_PlayerIcon[i - 1].m_IconAnimator.SetTrigger("Atk");
                return;
            }
        }

        for(int i = 0; i < m_Enemy.m_OwnedCharacter.Length; i++)
        {
            if(role == m_Enemy.m_OwnedCharacter[i])
            {
                m_EnemyIcon[i - 1].m_IconAnimator.SetTrigger("Atk");
                return;
            }
        }
    }

    public void ClickPlayerIcon(UIIconInfo active)
    {
        if (m_StageManager.IsBattleStage() && m_StageManager.m_StageData.GetStagePlayKind() == StagePlayKind.Bonus2)
            return;

        for (int i = 0; i < m_PlayerIcon.Length; i++)
        {
            // Closes any other open panel on this side before toggling the clicked one, so at most
            // one stays open.
            if (m_PlayerIcon[i] != active && m_PlayerIcon[i].m_IconAnimator.GetBool("Info_Monster"))
            {
                m_PlayerIcon[i].m_IconAnimator.SetBool("Info_Monster", false);
            }
        }

        if (active.m_IconAnimator.GetBool("Info_Monster"))
        {
            active.m_IconAnimator.SetBool("Info_Monster", false);
        }
        else
        {
            active.m_IconAnimator.SetBool("Info_Monster", true);
        }
    }

    public void ClickEnemyIcon(UIIconInfo active)
    {
        if (m_StageManager.IsBattleStage() && m_StageManager.m_StageData.GetStagePlayKind() == StagePlayKind.Bonus2)
            return;

        for (int i = 0; i < m_EnemyIcon.Length; i++)
        {
            if (m_EnemyIcon[i] != active && m_EnemyIcon[i].m_IconAnimator.GetBool("Info_Monster"))
            {
                m_EnemyIcon[i].m_IconAnimator.SetBool("Info_Monster", false);
            }
        }

        if (active.m_IconAnimator.GetBool("Info_Monster"))
        {
            active.m_IconAnimator.SetBool("Info_Monster", false);
        }
        else
        {
            active.m_IconAnimator.SetBool("Info_Monster", true);
        }
    }

    public void CloseAllIconInfo()
    {
        for (int i = 0; i < m_PlayerIcon.Length; i++)
        {
            if (m_PlayerIcon[i].m_IconAnimator.GetBool("Info_Monster"))
            {
                m_PlayerIcon[i].m_IconAnimator.SetBool("Info_Monster", false);
            }
            // Also disables the buttons so the panels cannot be opened again.
            m_PlayerIcon[i].m_MonsterIconButton.enabled = false;

        }
        for (int i = 0; i < m_EnemyIcon.Length; i++)
        {
            if (m_EnemyIcon[i].m_IconAnimator.GetBool("Info_Monster"))
            {
                m_EnemyIcon[i].m_IconAnimator.SetBool("Info_Monster", false);
            }
            m_EnemyIcon[i].m_MonsterIconButton.enabled = false;
        }
    }

    public void SetBuffAnim(int idx, string anim , bool isPlayer = true)
    {

        UIIconInfo[] varIcons = null;

        if (isPlayer)
            varIcons = m_PlayerIcon;
        else
            varIcons = m_EnemyIcon;

        // An index past the end of the row is ignored.
        if (idx >= varIcons.Length)
            return;

        varIcons[idx].m_BuffAnimator.SetTrigger(anim);

     }
}
