/*
 * Toggle for one language. Awake turns the toggle on when that language is already current.
 * SwitchLanguage plays a sound only on an actual change, then stores the language, its font and
 * the last selection before asking the parser and UI manager to switch.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILanguageButton : MonoBehaviour
{
    [Header("Runtime Ref.")]
    public UIManager m_UIManager;

    [Header("Editor Reg.")]
    public Toggle m_ToggleComponent;

    [Header("Editor Param.")]
    public SystemLanguage m_PresentLang;
    public Font m_LangUseFont;

    void Awake()
    {
        m_UIManager = MonoSingleton<UIManager>.Instance;

        if (m_UIManager.m_CurrentLanguage == m_PresentLang)
        {
            m_ToggleComponent.isOn = true;
        }
    }

    public void SwitchLanguage()
    {
        if (MonoSingleton<UIManager>.Instance.m_CurrentLanguage != m_PresentLang)
        {
            MonoSingleton<AudioManager>.Instance.PlayFlowSE(15);
        }
        MonoSingleton<UIManager>.Instance.m_CurrentLanguage = m_PresentLang;
        MonoSingleton<UIManager>.Instance.m_CurrentLangFont = m_LangUseFont;
        MonoSingleton<Player>.Instance.m_LocalData.m_LastSelectLanguage = m_PresentLang;

        // Uses the manager reference cached in Awake, so Awake must have run before this call.
        m_UIManager.m_LanguageParser.SwitchLanguage();
        m_UIManager.ChangeLanguage(m_PresentLang);
    }
}
