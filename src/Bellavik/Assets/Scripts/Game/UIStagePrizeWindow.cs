/*
 * Shows a window listing the pass prizes for one difficulty's block of 15 stages. OpenWindow
 * starts a coroutine that shows a small loading indicator, waits half a second and rebuilds the
 * prize icons under the grid, then hides the indicator and sets the animator's "InOut" bool to
 * open the window. CloseWindow clears that bool, and IsShowWindow reads it back. Built icons are
 * kept in a list so that ClearIcon can destroy them before the next rebuild.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Packet;

public class UIStagePrizeWindow : MonoBehaviour
{
    #region Runtime Parameter
    [Header("Editor Ref.")]
    public Animator m_WindowAnimator;                // 視窗動畫

    public Text m_TitleText;                        // 章節標題的 TMP

    public Transform m_PrizeGrid;                    // 獎項格子群

    public GameObject m_PrizePrefab;                 // 獎項預製物

    [Space(10f)]

    [Header("Runtime Ref.")]
    // 由 SelectMap 傳過來的關卡資料
    public StageSetting m_StageSetting;

    List<UIPrizeIcon> m_UIPrizeIconList = new List<UIPrizeIcon>();      // 獎項 UI 列表

    [Header("Runtime Value.")]
    public int difficulty = -1;                         // 章節難度 (Ex: 一般, 英雄)
    public int m_PassStage;             // 通關的關卡
    #endregion

    #region Main Logic

    // Start is called before the first frame update
    void Start()
    {
        m_UIPrizeIconList.Clear();
        LanguageParser.GetCurrentFont(m_TitleText);
        m_TitleText.text = LanguageParser.GetText("StagePrizeTitle");
    }

    /// <summary>
    /// 檢查 Animator 是否已經到 Idle State 了
    /// </summary>
    /// <returns></returns>
    public bool IsAnimatorStateReady()
    {
        // A normalizedTime above 1 means the current state on layer 0 has played through at least
        // once, and the transition check keeps a blend in progress from counting as ready.
        if (m_WindowAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1 && !m_WindowAnimator.IsInTransition(0))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 檢查視窗是否存在
    /// </summary>
    /// <returns></returns>
    public bool IsShowWindow()
    {
        // 如果找到 Animator ，且狀態為ShowUI
        if (m_WindowAnimator.GetBool("InOut"))
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// 生成獎項 Icon
    /// </summary>
    public void OpenWindow(int _difficulty)
    {
        StartCoroutine(LoadStagePrize(_difficulty));
    }
    private IEnumerator LoadStagePrize(int _difficulty)
    {
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"));
        yield return new WaitForSeconds(.5f);

        // The difficulty field starts at -1, so the first call with a real difficulty always
        // builds. A repeat call with the same difficulty keeps the existing icons and only reopens
        // the window.
        if (m_StageSetting != null && difficulty != _difficulty)
        {
            difficulty = _difficulty;
            ClearIcon();

            (int StageStart, int StageEnd) StageIdx = new ValueTuple<int, int>(_difficulty * 15, _difficulty * 15 + 15);

            for (int i = StageIdx.StageStart; i < StageIdx.StageEnd; i++)
            {
                // 區域常數
                StageBonus _StagePrized = m_StageSetting.StageList[i].GetMergedPassBonus();

                // 生成並取得 Icon
                UIPrizeIcon _UIPrizeIcon = Instantiate(m_PrizePrefab).GetComponent<UIPrizeIcon>();

                // 設定獎項種類與數量
                if (_StagePrized.Money > 0)
                {
                    _UIPrizeIcon.m_CoinObj.SetActive(true);
                    _UIPrizeIcon.m_CoinAmountText.text = "x " + _StagePrized.Money;

                }
                if (_StagePrized.Diamond > 0)
                {
                    _UIPrizeIcon.m_DiamondObj.SetActive(true);
                    _UIPrizeIcon.m_DiamondAmountText.text = "x " + _StagePrized.Diamond;
                    _UIPrizeIcon.m_DiamondAmountText.gameObject.SetActive(true);
                }

                // 設定關卡名稱並將生成後的 prefab 加入 m_UIPrizeIconList 裡面
                int _StageNumber = i + 1;
                // The number comes from the two characters at offset 3 of the stage name, then the
                // block offset is removed. For example, a parsed 17 at difficulty 1 displays as
                // "Stage 02".
                int.TryParse(m_StageSetting.StageList[i].Name.Substring(3, 2), out _StageNumber);
                _StageNumber = _StageNumber - (_difficulty * 15);
                _UIPrizeIcon.m_StageNoText.text = "Stage " + _StageNumber.ToString("00");

                // Stages whose 1-based number is below m_PassStage get the clear mark, so a value
                // of 5 marks indices 0 to 3.
                if ((i + 1) < m_PassStage)
                {
                    _UIPrizeIcon.m_ClearObj.SetActive(true);
                }

                _UIPrizeIcon.transform.SetParent(m_PrizeGrid);
                // Scale is reset after reparenting into the grid so each icon keeps unit scale.
                _UIPrizeIcon.transform.localScale = Vector3.one;
                m_UIPrizeIconList.Add(_UIPrizeIcon);
            }
        }

        // This runs even when the rebuild was skipped, so the loading indicator never stays up.
        MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
        m_WindowAnimator.SetBool("InOut", true);
    }

    /// <summary>
    /// 關閉 Window
    /// </summary>
    public void CloseWindow()
    {
        m_WindowAnimator.SetBool("InOut", false);
    }
    #endregion

    #region Func

    /// <summary>
    /// 清除 ICON
    /// </summary>
    private void ClearIcon()
    {
        foreach (UIPrizeIcon _UIPrizeIcon in m_UIPrizeIconList)
        {
            Destroy(_UIPrizeIcon.gameObject);
        }

        // The list is emptied after destroying so that later clears don't touch destroyed icons.
        m_UIPrizeIconList.Clear();
    }
    #endregion
}
