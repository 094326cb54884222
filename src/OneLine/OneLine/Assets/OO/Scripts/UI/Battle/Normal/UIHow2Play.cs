/*
 * Dismisses a how-to-play panel on click: clears the stage's and the player's first-time flags,
 * sets the battle stage's wait step to 2, and sets the panel's "InOut" animator bool to false.
 */
using UnityEngine;

public class UIHow2Play : MonoBehaviour
{
    public Animator m_Animator;

    public void Click()
    {
        if (MonoSingleton<StageManager>.Instance.IsBattleStage())
        {
            MonoSingleton<StageManager>.Instance.m_StageData.SetShowHow2Play(false);
        }
        MonoSingleton<Player>.Instance.m_LocalData.m_IsFirstInGame = false;

        MonoSingleton<StageManager>.Instance.m_BattleStage.m_WaitMessageStep = 2;

        m_Animator.SetBool("InOut", false);
    }
}
