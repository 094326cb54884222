/*
 * Opens or closes a character icon's info popup once a press or release has lasted 0.1 seconds, by
 * driving the "Info_Monster" animator bool from Update. The press handlers set m_isOpen and zero
 * the close timer. The release handlers clear m_isOpen and zero the open timer, so each timer only
 * counts while its own state holds. In battle stages, player-icon input is ignored during Bonus2
 * play, and enemy-icon input is ignored during any bonus stage. SetIconImage loads a monster icon
 * asset by role name and copies its sprite.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIIconInfo : MonoBehaviour
{
    public Animator m_IconAnimator;
    public Image m_IconImage;
    public Image m_SkillImage;
    public Text m_AttackText;
    public Text m_SpeedText;
    public Text m_LevelText;

    public Button m_MonsterIconButton;

    public Image m_PlayerIconButton;

    public Animator m_BuffAnimator;

    private float m_OpenTime;
    private float m_CloseTime;
    private bool m_isOpen;

    /// <summary>
    /// The active timer adds deltaTime until it reaches 0.1 s, and from then on the bool is set
    /// every frame. A tap released before 0.1 s never opens the popup, because the release resets
    /// m_OpenTime to 0.
    /// </summary>
    private void Update()
    {
        if (m_isOpen)
        {
            if (m_OpenTime >= 0.1f)
            {
                m_IconAnimator.SetBool("Info_Monster", true);
            }
            else
            {
                m_OpenTime += Time.deltaTime;
            }
        }
        else
        {
            if (m_CloseTime >= 0.1f)
            {
                m_IconAnimator.SetBool("Info_Monster", false);
            }
            else
            {
                m_CloseTime += Time.deltaTime;
            }
        }
    }

    public void SetIconImage(string strRole)
    {
        UnityEngine.Object obj = MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Character/Icon/Monster/Icon_" + strRole);
        InitImageFinAction (obj);
    }

    private void InitImageFinAction(UnityEngine.Object _Obj)
    {
        GameObject role = _Obj as GameObject;

        // If the loaded asset is not a GameObject, the null-conditional chain gives null, so the
        // icon's sprite is cleared.
        m_IconImage.sprite = role?.GetComponent<Image>().sprite;
    }

    public void PressPlayerIcon()
    {
        // The player-icon handlers check only for Bonus2. The enemy-icon handlers block every
        // bonus stage.
        if (MonoSingleton<StageManager>.Instance.IsBattleStage())
        {
            if (MonoSingleton<StageManager>.Instance.m_StageData.GetStagePlayKind() == StagePlayKind.Bonus2)
            {
                return;
            }
        }

        m_isOpen = true;
        m_CloseTime = 0f;
    }

    public void ReleasePlayerIcon()
    {
        if (MonoSingleton<StageManager>.Instance.IsBattleStage())
        {
            if (MonoSingleton<StageManager>.Instance.m_StageData.GetStagePlayKind() == StagePlayKind.Bonus2)
            {
                return;
            }
        }

        m_isOpen = false;
        m_OpenTime = 0f;
    }

    public void PressEnemyIcon()
    {
        if (MonoSingleton<StageManager>.Instance.IsBattleStage())
        {
            if (MonoSingleton<StageManager>.Instance.m_StageData.IsPlayBonusStage())
            {
                return;
            }
        }

        m_isOpen = true;
        m_CloseTime = 0f;
    }

    public void ReleaseEnemyIcon()
    {
        if (MonoSingleton<StageManager>.Instance.IsBattleStage())
        {
            if (MonoSingleton<StageManager>.Instance.m_StageData.IsPlayBonusStage())
            {
                return;
            }
        }

        m_isOpen = false;
        m_OpenTime = 0f;
    }
}
