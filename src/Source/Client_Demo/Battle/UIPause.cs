/*
 * Drives the battle pause panel. On start it resets time scale and volume, copies the AudioManager
 * music and sound state onto paired on/off toggles, and then hides itself until ShowPauseBtn shows
 * it again. Pausing and unpausing slide the panel with the animator's "InOut" bool and report the
 * pause state to the stage data. The audio handlers pass toggle choices to AudioManager only
 * during a battle stage.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPause : MonoBehaviour
{
    public GameObject m_PauseUI;
    public Toggle m_MusicOnToggle,m_MusicOffToggle,m_SoundOnToggle,m_SoundOffToggle;
    private Animator m_PauseUIAni;

    void Start()
    {
        // Resets global time and volume so the scene starts running and audible even if it was
        // entered from a paused state.
        Time.timeScale = 1;
        AudioListener.volume = 1;
        // Cached here for PauseGame and UnPause, so both expect Start to have run first.
        m_PauseUIAni = m_PauseUI.GetComponent<Animator>();
        if (MonoSingleton<AudioManager>.Instance.IsMusicON())
        {
            m_MusicOnToggle.isOn = true;
            m_MusicOffToggle.isOn = false;
        }
        else
        {
            m_MusicOnToggle.isOn = false;
            m_MusicOffToggle.isOn = true;
        }

        if (MonoSingleton<AudioManager>.Instance.IsSoundON())
        {
            m_SoundOnToggle.isOn = true;
            m_SoundOffToggle.isOn = false;
        }
        else
        {
            m_SoundOnToggle.isOn = false;
            m_SoundOffToggle.isOn = true;
        }

        gameObject.SetActive(false);
    }

    public void ShowPauseBtn()
    {
        gameObject.SetActive(true);
    }

    public void PauseGame()
    {
        // In versus mode time keeps running while the panel is open; otherwise the whole game
        // freezes.
        if(!MonoSingleton<StageManager>.Instance.m_isVersus)
            Time.timeScale = 0;

        m_PauseUIAni.SetBool("InOut", true);
        MonoSingleton<StageManager>.Instance.m_StageData.SetPauseState(true);
    }

    public void UnPause()
    {
        // Set back to 1 even in versus mode, where PauseGame never changed it.
        Time.timeScale = 1;
        m_PauseUIAni.SetBool("InOut", false);
        MonoSingleton<StageManager>.Instance.m_StageData.SetPauseState(false);
    }

    public void MusicON()
    {
        if (MonoSingleton<StageManager>.Instance.IsBattleStage())
        {
            MonoSingleton<AudioManager>.Instance.MusicOn();
        }
    }

    public void MusicOFF()
    {
        if (MonoSingleton<StageManager>.Instance.IsBattleStage())
        {
            MonoSingleton<AudioManager>.Instance.MusicOff();
        }
    }

    public void SoundON()
    {
        if (MonoSingleton<StageManager>.Instance.IsBattleStage())
        {
            MonoSingleton<AudioManager>.Instance.SoundOn();
        }
    }

    public void SoundOFF()
    {
        if (MonoSingleton<StageManager>.Instance.IsBattleStage())
        {
            MonoSingleton<AudioManager>.Instance.SoundOff();
        }
    }

    public void ExitGame()
    {
        MonoSingleton<StageManager>.Instance.m_StageData.SetExitGame(true);
        // Unfreezes time so that whatever handles the exit flag does not run at a zero time scale.
        Time.timeScale = 1;

    }
}
