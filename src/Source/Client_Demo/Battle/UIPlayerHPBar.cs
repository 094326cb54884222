/*
 * Animates one side's HP bar in battle, and the side is chosen by the parent object's name: "Left"
 * reads the player and "Right" reads the enemy. When the stage reports the bar active, it counts
 * the number and slider up from zero to the maximum over about two seconds, then snaps to full.
 * From then on it reads the current HP every frame through the OnHPChanged event. Each read moves
 * the slider at once and lets a background trail image catch up after a delay. When the value
 * changed since the last frame, it also plays up/down text, icon animations and a sound.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIPlayerHPBar : MonoBehaviour
{
    public Animator     m_HPChangeInfoAnimator;
    public Text         m_MoveText; // HP增減文字
    public Text         m_HPInfo;   // 實際數字
    public Slider       m_Slider;   // HP滑動
    public Image        m_BGImage;  // 尾巴BG
    public Image        m_CoverImage; // 尾巴精靈
    public Animator     m_BGShowAnimator;

    public event EventHandler       OnUIInitialB;
    public event EventHandler<OnHPChangedArgs>      OnHPChanged;


    /// <summary>
    /// Turns true once the fill-up has finished; after that, every battle frame goes to
    /// UpdateHPBar.
    /// </summary>
    public bool     m_isInitialReady;
    private bool    m_isStartInitial;
    /// <summary>
    /// Copied from the stage data at the end of each Update, so the fill-up starts one frame after
    /// the bar becomes active.
    /// </summary>
    private bool    m_isPhaseReady;
    private int     m_MaximumHealth;

    private int     m_CurrentHealth;
    private int     m_PreviousHealth;

    private float   m_Interval;
    private float   m_InitialTime;
    /// <summary>
    /// Float accumulator for the fill-up, so fractional per-frame gains are not lost when the value
    /// is truncated to int.
    /// </summary>
    private float   m_ConvertHealth;

    /// <summary>
    /// The trail drains at this value divided by 0.5 per second; a negative value means no drain is
    /// running.
    /// </summary>
    private float   m_SubInterval;
    private float   m_WaitSubTime;


    void Start()
    {
        m_isInitialReady = false;
        m_isStartInitial = false;
        m_isPhaseReady = false;
        m_Slider.value = 0;

        m_CurrentHealth = 0;
        m_PreviousHealth = 0;
        m_ConvertHealth = 0;

        m_Interval = 0;
        m_InitialTime = 2.0f;
        m_SubInterval = -1.0f;
        m_WaitSubTime = 0.0f;
    }

	void Update()
    {
        if (MonoSingleton<StageManager>.Instance.IsBattleStage())
        {
            if(m_Slider.value < 1.0f && m_InitialTime > 0.0f)
            {
                if(!m_isStartInitial)
                {
                    if (m_isPhaseReady)
                    {
                        m_isStartInitial = true;
                        // Subscribed and raised only once, guarded by m_isStartInitial.
                        OnUIInitialB += IniHPBar;
                        OnUIInitialB.Invoke(this, EventArgs.Empty);
                    }

                }
                else
                {
                    m_InitialTime -= Time.deltaTime;
                    // Example: a maximum of 1000 over 2 s gives 500 HP per second, so a 0.02 s
                    // frame adds 10.
                    m_ConvertHealth += Time.deltaTime * m_Interval;
                    m_CurrentHealth = (int)m_ConvertHealth;

                    if (m_CurrentHealth > m_MaximumHealth)
                        m_CurrentHealth = m_MaximumHealth;

                    m_Slider.value = (float)m_CurrentHealth / (float)m_MaximumHealth;
                    m_HPInfo.text = m_CurrentHealth.ToString();
                }

            }
            else if(!m_isInitialReady)
            {

                // Ends the fill-up by snapping everything to full, so truncation during the
                // count-up cannot leave the bar short.
                m_isInitialReady = true;

                OnHPChanged += UpdateHPBar;

                m_CurrentHealth = m_MaximumHealth;
                m_PreviousHealth = m_CurrentHealth;
                m_Slider.value = 1.0f;

                m_BGImage.fillAmount = 1.0f;
                m_CoverImage.fillAmount = 1.0f;
                m_InitialTime = 0.0f;
                m_HPInfo.text = m_CurrentHealth.ToString();
            }
            else
            {
                OnHPChangedArgs args = new OnHPChangedArgs();
                // Raised every frame, so UpdateHPBar works as a per-frame poll rather than a
                // reaction to a change.
                OnHPChanged(this, args);
            }
        }

        if (MonoSingleton<StageManager>.Instance.IsBattleStage() && MonoSingleton<StageManager>.Instance.m_StageData.IsHPBarActive())
        {
            m_isPhaseReady = true;
        }
        else
        {
            m_isPhaseReady = false;
        }
	}

    void IniHPBar(object sender, EventArgs e)
    {
        if (MonoSingleton<StageManager>.Instance.IsBattleStage())
        {
            if (transform.parent.name == "Left")
                m_MaximumHealth = MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer().m_CalcPlayerInfo.maxHealthPoint;
            else if (transform.parent.name == "Right")
                m_MaximumHealth = MonoSingleton<StageManager>.Instance.m_StageData.GetEnemy().m_CalcPlayerInfo.maxHealthPoint;

        }
        // If the parent is named neither "Left" nor "Right", the maximum is never read here and
        // the rate follows whatever it already holds.
        m_Interval = m_MaximumHealth / m_InitialTime;
    }

    void UpdateHPBar(object sender, OnHPChangedArgs e)
    {
       if(MonoSingleton<StageManager>.Instance.IsBattleStage())
        {
            if (transform.parent.name == "Left")
                m_CurrentHealth = 
                    MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer().m_CurrentHealthPoint;
            else if (transform.parent.name == "Right")
                 m_CurrentHealth = MonoSingleton<StageManager>.Instance.m_StageData.GetEnemy().m_CurrentHealthPoint;
        }



        m_Slider.value = (float)m_CurrentHealth / (float)m_MaximumHealth;

        const float varInterval = 0.5f;
        // Health is below the trail, so the background image drains toward the slider.
        if(m_BGImage.fillAmount > m_Slider.value)
        {
            if (m_SubInterval < 0)
            {
                // On the first drop, the gap is stored and the drain waits 0.3 s.
                m_SubInterval = (m_BGImage.fillAmount - m_Slider.value) / 1.0f;
                m_WaitSubTime = 0.3f;
            }

            // The cover still shows last frame's value, which means health changed again this
            // frame; the gap is measured again so the drain rate fits the new target.
            if (m_CoverImage.fillAmount != m_Slider.value)
            {
                m_SubInterval = (m_BGImage.fillAmount - m_Slider.value) / 1.0f;
            }

            if (m_WaitSubTime > 0.0f)
            {
                m_WaitSubTime -= Time.deltaTime;
            }
            else
            {
                // Closes the gap in 0.5 s. Example: a trail of 1.0 and a slider of 0.6 give a gap
                // of 0.4 and a rate of 0.8 per second, so the trail reaches 0.6 after the 0.3 s
                // wait plus 0.5 s.
                m_BGImage.fillAmount -= (m_SubInterval / varInterval) * Time.deltaTime;
                if(m_BGImage.fillAmount <= m_Slider.value)
                {
                    m_SubInterval = -1;
                    m_BGImage.fillAmount = m_Slider.value;
                }
            }
        }
        else
        {
            // Health rose or held, so the trail jumps straight to the slider and any pending drain
            // is cancelled.
            m_SubInterval = -1;
            m_WaitSubTime = 0.0f;
            m_BGImage.fillAmount = m_Slider.value;
        }

        // Set after the trail check, so next frame's comparison with the slider can detect a new
        // change.
        m_CoverImage.fillAmount = m_Slider.value;
        bool isVibrate = false;
        if ((m_CurrentHealth - m_PreviousHealth) > 0)
        {
            m_MoveText.text = (m_CurrentHealth - m_PreviousHealth).ToString();
            m_HPChangeInfoAnimator.SetTrigger("HP_Up");
            if (transform.parent.name == "Left")
                MonoSingleton<UIManager>.Instance.m_UIBattle.m_UIPlayerInfo.PlayIconHPUp();
            else if (transform.parent.name == "Right")
                MonoSingleton<UIManager>.Instance.m_UIBattle.m_UIEnemyInfo.PlayIconHPUp();

            MonoSingleton<AudioManager>.Instance.PlayBattleSE(37);
            isVibrate = true;
        }
        else if ((m_CurrentHealth - m_PreviousHealth) < 0) 
        {
            m_MoveText.text = (m_CurrentHealth - m_PreviousHealth).ToString();
            m_HPChangeInfoAnimator.SetTrigger("HP_Down");
            if (transform.parent.name == "Left")
                MonoSingleton<UIManager>.Instance.m_UIBattle.m_UIPlayerInfo.PlayIconHPDown();
            else if (transform.parent.name == "Right")
                MonoSingleton<UIManager>.Instance.m_UIBattle.m_UIEnemyInfo.PlayIconHPDown();
            MonoSingleton<AudioManager>.Instance.PlayBattleSE(1);
            isVibrate = true;
        }

        if(m_BGShowAnimator)
        {
            // Fires every frame while the phase is GameOver, as long as this animator is assigned.
            if (MonoSingleton<StageManager>.Instance.m_StageData.GetCurrentPhase() == StagePhaseList.GameOver)
            {
                m_BGShowAnimator.SetTrigger("RedSide_Idle");
            }
        }

        // Stored so the next poll reports only the change since this frame.
        m_PreviousHealth = m_CurrentHealth;
        m_HPInfo.text = m_CurrentHealth.ToString();
    }


}
