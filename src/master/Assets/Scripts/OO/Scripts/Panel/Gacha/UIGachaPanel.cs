/*
 * Builds and runs the gacha list screen. Initial filters DataCenter's machine list by tutorial
 * progress, free-draw status and start time. It then creates one UIGacha card for each remaining
 * machine under the layout grid and records it in gachas. Update turns each escape press into
 * closing one layer: the role data page first, then an open collection book, then the panel
 * itself. OnDisable destroys the cards and clears the shared machine list, so the list must be
 * filled again before the next Initial.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityDebug = UnityEngine.Debug;

public class UIGachaPanel : MonoBehaviour
{
    [Header("Runtime Param.")]
    public bool m_isInGachaFlow;
    [Header("Editor Ref.")]
    public Text m_GoldTextComponent;

    public Text m_EmeraldTextComponent;
    public HorizontalLayoutGroup m_GachaListGrid;
    public Transform m_HomeButtonTransform;

    [Space(10f)] public UIGacha m_GoldGachaPrefab;
    public UIGacha m_EmeraldGachaPrefab;
    public UIGacha m_EventGachaPrefab;
    public UIGacha m_FreeGachaPrefab;

    public UIGacha m_AdGachaPrefab;

    [Header("Editor Param.")]
    [Tooltip("使用箭頭切換的速度(Default = 3000.0)")]
    public float m_CutoverSpeed;
    [Tooltip("拖動結束後定位的速度(Default = 500.0)")]
    public float m_RelocationSpeed;

    [Header("Runtime Ref.")]
    public List<UIGacha> gachas = new List<UIGacha>();

    /// <summary>
    /// Limits each Initial to at most one free-machine card.
    /// </summary>
    private bool m_isExistFreeGacha = false;

    /// <summary>
    /// Starts true so escape is ignored until Initial runs. GachaPanelEnd sets it again so that
    /// repeated presses do not request the phase change twice.
    /// </summary>
    private bool m_isBackToLobby = true;

    #region Framework function

    private void OnEnable()
    {
        m_isInGachaFlow = false;
    }

    // Use this for initialization
    private void Start()
    {
        // Any exception from this lookup chain is ignored, so a missing window does not stop
        // Start.
        try
        {
            // 關閉扭蛋廣告的 Button ，避免玩家在廣告播放的時候按扭蛋機來播放別的
            MonoSingleton<UIManager>.Instance.m_UILobby.m_UIGetMultipleCharacterWindow.m_WindowAnimatorComponent.SetBool("Btn", false);
        }
        catch
        {
        }
    }

    private void Update()
    {
        // Escape is handled only after the lobby page transition has finished.
        if (MonoSingleton<StageManager>.Instance.IsLobbyPageUIChangeComplete())
        {
            // The three checks run in this order, so one press closes only the top layer. With a
            // book and the role page both open, the first press closes the page, the next releases
            // the book, and only then does a press end the panel.
            if (!m_isInGachaFlow && !m_isBackToLobby && MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
            {
                if (gachas.All(_gacha => _gacha.collecbook == null))
                {
                    if (MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMonsterRoleDataPanel == null
                        || MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMonsterRoleDataPanel.IsOpenPage() == false)
                        GachaPanelEnd();
                }
            }

            if (MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
            {
                if (gachas.Any(_gacha => _gacha.collecbook != null))
                {
                    if (MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMonsterRoleDataPanel == null
                        || MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMonsterRoleDataPanel.IsOpenPage() == false)
                        gachas.First(_gacha => _gacha.collecbook != null).ReleaseCollectBook();
                } 
            }

            if (MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
            {
                if (MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMonsterRoleDataPanel && MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMonsterRoleDataPanel.IsOpenPage())
                {
                    MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMonsterRoleDataPanel.ClosePage();
                }
            }
        }
    }

    private void OnDisable()
    {
        // After this, the next Initial starts from whatever list DataCenter holds at that time.
        ReleaseGachaList();

        if (MonoSingleton<DataCenter>.Instance.m_GachaDataList != null)
        {
            MonoSingleton<DataCenter>.Instance.m_GachaDataList.Clear();
        }
    }

    #endregion Framework function

    #region Gacha function

    public void Initial()
    {
        // Resetting these flags turns escape handling back on and allows one new free card.
        m_isBackToLobby = false;
        m_isExistFreeGacha = false;

        m_GoldTextComponent.text = MonoSingleton<Player>.Instance.m_RemoteAttData.account_gold.ToString();
        // The emerald label shows both balances added, the same sum UIGacha.CheckPlayerResource
        // checks against.
        m_EmeraldTextComponent.text = (MonoSingleton<Player>.Instance.m_RemoteAttData.account_emerald + MonoSingleton<Player>.Instance.m_RemoteAttData.official_emerald).ToString();

        // Only the list is cleared here; old card objects are destroyed in OnDisable.
        gachas.Clear();
        foreach (var item in MonoSingleton<DataCenter>.Instance.m_GachaDataList)
        {
            if (MonoSingleton<Player>.Instance.m_TutorialProgress != TutorialProgress.TutorialProgressComplete)
            {
                //第一次進入只看新手招募
                if (item.machine_code != 300001)
                    continue;
            }
            else
            {
                // While the player has free draws left, the free machine 400001 is the only one
                // listed; otherwise it is left out.
                if (MonoSingleton<Player>.Instance.m_FreeGachaStatus > 0 &&
                    MonoSingleton<Player>.Instance.m_FreeGachaRemainTimes > 0)
                {
                    if (item.machine_code != 400001)
                        continue;
                }
                else if (item.machine_code == 400001)
                {
                    continue;
                }
            }

            var nowTime = System.DateTime.UtcNow;

            var startingDate = System.DateTime.MinValue;

            //由於GS傳送來的運算是使用GS台灣時間生成的 但是Client端使用的時區是協調世界時UTC+0 故做相差8小時的時間校正
            if (item.starting_date == 0)
            {
                // A zero starting_date makes the machine available from the start.
                startingDate = System.DateTime.MinValue;
                startingDate = System.DateTime.SpecifyKind(startingDate, System.DateTimeKind.Utc); //強制設定Kind才可以轉換時區...
            }
            else if (System.DateTime.TryParseExact(item.starting_date.ToString(), "yyyyMMddHHmm", null, System.Globalization.DateTimeStyles.None, out startingDate))
            {
                // Parsed yyyyMMddHHmm values get the same 8-hour shift as UIGacha's expiry.
                startingDate = System.DateTime.SpecifyKind(startingDate, System.DateTimeKind.Utc);
                startingDate = startingDate.AddHours(-8);
            }
            else
            {
                // An unparsable date becomes MaxValue, so the machine is never listed.
                startingDate = System.DateTime.MaxValue;
                startingDate = System.DateTime.SpecifyKind(startingDate, System.DateTimeKind.Utc); //強制設定Kind才可以轉換時區...
            }

            // The machine must have strictly passed its start; codes outside the five cases create
            // no card.
            if (nowTime > startingDate)
            {
                UIGacha gacha = null;
                switch (item.machine_code)
                {
                    case 100001:

                        gacha = Instantiate(m_EmeraldGachaPrefab);
                        gacha.m_GachaData = item;
                        // Initial runs before parenting and before Unity calls the card's Start,
                        // so expireTime is ready when Start reads it. Scale is reset to one
                        // because SetParent keeps world scale.
                        gacha.Initial();
                        gacha.transform.SetParent(m_GachaListGrid.transform);
                        gacha.transform.localPosition = Vector3.zero;
                        gacha.transform.localScale = Vector3.one;

                        break;

                    case 200001:

                        gacha = Instantiate(m_GoldGachaPrefab);
                        gacha.m_GachaData = item;
                        gacha.Initial();
                        gacha.transform.SetParent(m_GachaListGrid.transform);
                        gacha.transform.localPosition = Vector3.zero;
                        gacha.transform.localScale = Vector3.one;

                        break;

                    case 300001:

                        gacha = Instantiate(m_EventGachaPrefab);
                        gacha.m_GachaData = item;
                        gacha.Initial();
                        gacha.transform.SetParent(m_GachaListGrid.transform);
                        gacha.transform.localPosition = Vector3.zero;
                        gacha.transform.localScale = Vector3.one;

                        break;

                    case 400001:

                        // A second free-machine entry in the list is skipped.
                        if (m_isExistFreeGacha == false)
                        {
                            gacha = Instantiate(m_FreeGachaPrefab);
                            gacha.m_GachaData = item;
                            gacha.Initial();
                            gacha.transform.SetParent(m_GachaListGrid.transform);
                            gacha.transform.localPosition = Vector3.zero;
                            gacha.transform.localScale = Vector3.one;
                            m_isExistFreeGacha = true;
                        }

                        break;

                    case 500001:

                        gacha = Instantiate(m_AdGachaPrefab);
                        gacha.m_GachaData = item;
                        gacha.Initial();
                        gacha.transform.SetParent(m_GachaListGrid.transform);
                        gacha.transform.localPosition = Vector3.zero;
                        gacha.transform.localScale = Vector3.one;

                        break;
                }
                if (gacha != null) gachas.Add(gacha);
            }
        }
    }

    #endregion Gacha function

    #region Delegate function

    public void GachaPanelEnd()
    {
        m_isBackToLobby = true;
        MonoSingleton<StageManager>.Instance.m_LobbyStage.ChangePhaseToMainMenuFromGacha();
    }

    #endregion Delegate function

    private void Release()
    {
        ReleaseGachaList();

        if (MonoSingleton<DataCenter>.Instance.m_GachaDataList != null)
        {
            MonoSingleton<DataCenter>.Instance.m_GachaDataList.Clear();
        }
    }

    private void ReleaseGachaList()
    {
        // Destroy is deferred to the end of the frame, so destroying children inside the loop does
        // not change what is being iterated.
        foreach (Transform item in m_GachaListGrid.transform)
        {
            Destroy(item.gameObject);
        }
    }

    public void PlayFlowSE(FlowSEList _FlowSE)
    {
        // The enum value is passed to the audio manager as its int.
        MonoSingleton<AudioManager>.Instance.PlayFlowSE((int)_FlowSE);
    }

    public void GoToNextCacha()
    {
    }

    public void GoToPreviousGacha()
    {
    }
}
