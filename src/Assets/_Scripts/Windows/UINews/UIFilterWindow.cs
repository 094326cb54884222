/*
 * Keeps a row of sort toggles in step with the player's saved sort type and passes new choices to
 * the monster selection window. On enable it clears every toggle and turns on the saved one. While
 * that runs, a flag stops SwitchSortType from forwarding anything.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 選單式的Filter
/// </summary>
public class UIFilterWindow : MonoBehaviour
{
    public Toggle[] m_TypeToggleAry;
    [Header("Editor Ref.")]
    public UISelectMonsterWindow UISelectMonsterWindow;
    [Header("Runtime Ref.")]
    private bool m_isInStart;

    public enum SortTypeEnumList
    {
        ObtainDate = 0,
        Rarity = 1,
        HP = 2,
        AtkPoint = 3,
        SpdPoint = 4
    }

    void Start()
    {
        m_isInStart = false;
    }

    void OnEnable()
    {
        m_isInStart = true;
        for (int i = 0; i < m_TypeToggleAry.Length; i++)
        {
            m_TypeToggleAry[i].isOn = false;
        }
        int m_NumericSortType = (int)MonoSingleton<Player>.Instance.m_LocalData.m_SortType;
        // Saved values outside 0 to 4 fall back to the first toggle, ObtainDate. For example, a
        // saved 7 selects toggle 0.
        if (m_NumericSortType >= 0 && m_NumericSortType <= 4)
        {
            m_TypeToggleAry[m_NumericSortType].isOn = true;
        }
        else
        {
            m_TypeToggleAry[0].isOn = true;
        }
        m_isInStart = false;
    }

    public void SwitchSortType(int NumericSortType)
    {
        // Picking the sort type that is already saved does nothing.
        if (NumericSortType == (int)MonoSingleton<Player>.Instance.m_LocalData.m_SortType)
        {
            return;
        }
        if (m_isInStart == false)
        {
            // The toggle index is cast straight to the enum, so toggle i must match enum value i.
            UISelectMonsterWindow.SwitchSortType((SortTypeEnumList)NumericSortType);
        }
    }
}
