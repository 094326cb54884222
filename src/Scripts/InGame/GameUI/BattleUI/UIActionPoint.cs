/*
 * Shows one side's action points as a number and a slider, choosing the player or enemy side from
 * the GameObject's name. Each frame it reads that side's current points. A rise resets the round
 * maximum and fills the slider, and a drop sets the slider target to current over maximum. The
 * slider eases toward that target at 0.5 per second. SetActionAddFlag defers the player's next
 * rise by half a second through a coroutine, and UpdateActionPoint forces an immediate refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIActionPoint : MonoBehaviour
{
	public Animator m_Animator;
	public Text m_Text;
	public Text m_PlayerRoundText;
	public Text m_EnemyRoundText;
	public Slider m_Slider;

	private int m_PreviousPoint;
	private int m_PlayerPoint;
	private int m_EnemyPoint;
	private int m_MaxPointInRound;
	private float m_SilderValue;

	private bool m_isDownUp;
	private bool m_isAddCheck;

	void Start ()
	{
		m_PreviousPoint = 0;
		m_MaxPointInRound = 0;
		m_SilderValue = 0;
		m_PlayerPoint = 0;
		m_EnemyPoint = 0;
		m_isDownUp = false;
		m_isAddCheck = false;

		if (MonoSingleton<StageManager>.Instance.IsBattleStage ())
        {
			if (transform.name == "OpenTimes_Player")
            {
				m_PreviousPoint = MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer()
					.m_CurrentActionPoint;
				m_MaxPointInRound = m_PreviousPoint;
			}
			else if (transform.name == "OpenTimes_Enemy")
            {
				m_PreviousPoint = MonoSingleton<StageManager>.Instance.m_StageData.GetEnemy()
					.m_CurrentActionPoint;
				m_MaxPointInRound = m_PreviousPoint;
			}
			LanguageParser.GetCurrentFont (m_PlayerRoundText);
			m_PlayerRoundText.text = LanguageParser.GetText ("PlayerTurn");
			LanguageParser.GetCurrentFont (m_EnemyRoundText);
			m_EnemyRoundText.text = LanguageParser.GetText ("EnemyTurn");
			// In bonus stages the label shows an infinity sign, and Update never overwrites it
			// there.
			if (MonoSingleton<StageManager>.Instance.m_StageData.IsPlayBonusStage ()) 
			{
				m_Text.text = "∞";
			}
		}
	}

	void Update () {

        if (MonoSingleton<StageManager>.Instance.IsBattleStage())
        {
            // The slider moves 0.5 per second toward m_SilderValue and is clamped so it cannot
            // pass it; going from 1 to 0.75 takes half a second.
            if (m_Slider.value != m_SilderValue)
            {
                if (m_Slider.value > m_SilderValue)
                {
                    m_Slider.value = m_Slider.value - 0.5f * Time.deltaTime;

                    if (m_Slider.value < m_SilderValue)
                    {
                        m_Slider.value = m_SilderValue;
                    }
                }
                else if (m_Slider.value < m_SilderValue)
                {
                    m_Slider.value = m_Slider.value + 0.5f * Time.deltaTime;

                    if (m_Slider.value > m_SilderValue)
                    {
                        m_Slider.value = m_SilderValue;
                    }
                }
            }

            if (transform.name == "OpenTimes_Player")
            {
                m_PlayerPoint = MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer().m_CurrentActionPoint;

                // While the add flag is set, only the first rise starts the delayed update and
                // drops are ignored; that rise does not reset m_MaxPointInRound, so with a maximum
                // of 4 and points going from 2 to 3 the target becomes 0.75, not 1.
                if (m_isDownUp == true)
                {
                    if (m_PlayerPoint > m_PreviousPoint)
                    {
                        if (m_isAddCheck == true)
                        {
                            m_isAddCheck = false;
                            StartCoroutine(WaitSeconds(0.5f));
                        }
                    }
                }
                else if (m_PlayerPoint > m_PreviousPoint)
                {
                    m_PreviousPoint = m_PlayerPoint;
                    m_MaxPointInRound = m_PreviousPoint;
                    m_SilderValue = 1;

                    if (!MonoSingleton<StageManager>.Instance.m_StageData.IsPlayBonusStage())
                    {
                        MonoSingleton<AudioManager>.Instance.PlayBattleSE(126);
                    }
                }
                else if (m_PlayerPoint < m_PreviousPoint)
                {
                    m_PreviousPoint = m_PlayerPoint;
                    m_SilderValue = (float)m_PreviousPoint / (float)m_MaxPointInRound;
                }
            }
            else if (transform.name == "OpenTimes_Enemy")
            {
                m_EnemyPoint = MonoSingleton<StageManager>.Instance.m_StageData.GetEnemy().m_CurrentActionPoint;

                if (m_EnemyPoint > m_PreviousPoint)
                {
                    m_PreviousPoint = m_EnemyPoint;
                    m_MaxPointInRound = m_PreviousPoint;
                    m_SilderValue = 1;

                    if (!MonoSingleton<StageManager>.Instance.m_StageData.IsPlayBonusStage())
                    {
                        MonoSingleton<AudioManager>.Instance.PlayBattleSE(126);
                    }
                }
                else if (m_EnemyPoint < m_PreviousPoint)
                {
                    m_PreviousPoint = m_EnemyPoint;
                    m_SilderValue = (float)m_PreviousPoint / (float)m_MaxPointInRound;
                }
            }

            // The number is only rewritten while the animator's base layer is in neither its Up
            // nor its Down state, so the label keeps its old value during those animations.
            if (!m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Up") && !m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Down"))
            {
                if (!MonoSingleton<StageManager>.Instance.m_StageData.IsPlayBonusStage())
                {
                    m_Text.text = m_PreviousPoint.ToString();
                }
            }
        }
	}

	/// <summary>
	/// After the delay, applies the stored player points against the unchanged round maximum,
	/// clears the add flag and calls Update so the label and slider react at once.
	/// </summary>
	IEnumerator WaitSeconds(float _DelayTime)
	{
		yield return new WaitForSeconds(_DelayTime);
		m_PreviousPoint = m_PlayerPoint;
		m_SilderValue = (float)m_PreviousPoint / (float)m_MaxPointInRound;
		m_isDownUp = false;
		Update();
	}

	public void UpdateActionPoint()
    {
		Update();
	}

	public void SetActionAddFlag()
    {
		m_isDownUp = true;
		m_isAddCheck = true;
	}
}
