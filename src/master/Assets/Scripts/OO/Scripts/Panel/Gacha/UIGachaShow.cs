/*
 * Runs the screen shown during a draw. The player drags a scrollbar to move the banana in the
 * lobby scene's gacha-show panel, and reaching the end fires the Banana animation once. Escape or
 * GoToGachashowEndA fires it too if it has not fired yet, then asks the lobby stage to move on.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGachaShow : MonoBehaviour
{
    [Header("Editor Ref.")]
    public Animator SlideScreenAnimator;

    public Scrollbar m_BananaScrollBar;

    [Header("Runtime Ref.")]
    public LobbySceneRoot m_LobbySceneRoot;

    [Header("Runtime Param.")]
    public bool m_IsTriggered;

    /// <summary>
    /// Blocks escape once the phase change has been requested; it is cleared each time the object
    /// is enabled.
    /// </summary>
    private bool m_isSkipPhase = true;

    #region Framework function

    private void Awake()
    {
        // Cached once here; OnBananaSlide and GoToGachashowEndA both read the gacha-show panel
        // through it.
        m_LobbySceneRoot = MonoSingleton<SceneManager>.Instance.m_LobbySceneRoot;
    }

    private void OnEnable()
    {
        m_isSkipPhase = false;
    }

    private void Update()
    {
        if (MonoSingleton<StageManager>.Instance.IsLobbyPageUIChangeComplete() && !m_isSkipPhase)
        {
            if (MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
            {
                GoToGachashowEndA();
            }
        }
    }

    #endregion Framework function

    public void OnBananaSlide(float _Value)
    {
        // A slider value of 1 fires the trigger and hides the message, and m_IsTriggered stops
        // this from happening twice.
        if (_Value >= 1 && m_IsTriggered == false)
        {
            m_LobbySceneRoot.m_GachaShowPanel.m_PanelAnimator.SetTrigger("Banana");
            SlideScreenAnimator.SetBool("Msg", false);
            m_IsTriggered = true;
        }
        // Until then the banana follows the slider at x = value*2 - 5, so 0 gives -5, 0.5 gives -4
        // and 1 gives -3.
        if (m_IsTriggered == false)
            m_LobbySceneRoot.m_GachaShowPanel.m_Banana.transform.position = new Vector3((_Value * 2) - 5, -2.5f, -1);
    }

    #region Delegate function

    public void GoToGachashowEndA()
    {
        if (m_IsTriggered == false)
        {
            m_LobbySceneRoot.m_GachaShowPanel.m_PanelAnimator.SetTrigger("Banana");
            SlideScreenAnimator.SetBool("Msg", false);
            m_IsTriggered = true;
        }

        // Set before the phase change so that Update ignores further escape presses.
        m_isSkipPhase = true;
        MonoSingleton<StageManager>.Instance.m_LobbyStage.ChangePhaseToGachaShowEndAFromGachaShowB();
    }

    #endregion Delegate function
}
