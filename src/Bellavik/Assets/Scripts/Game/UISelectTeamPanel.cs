/*
 * Drives the lobby's team-selection screen. It builds one team bar per owned team inside a
 * horizontal grid, keeps the grid scrolled so the player's current team sits at the anchored
 * origin, and shows that team's equipped item, its count and a reminder to equip one. Initial must
 * run first: it resolves the player and lobby references and rebuilds the bars and the
 * item-code-to-sprite dictionary when they are stale. PanelDataInitial then places the grid and
 * fills the chapter and difficulty labels. Scroll events, arrow buttons and drag end all lead into
 * SetCurrentTeam, while Update animates the grid toward the current team and routes Escape to
 * closing a window or leaving the phase; m_isGoing, m_isDraging and m_isLeaving keep those paths
 * from fighting each other.
 */
using Packet;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UISelectTeamPanel : MonoBehaviour
{
    #region Runtime Parameter
    [Header("Runtime Ref.")]
    public Player m_Player = null;                                                      // 本地端玩家資料

    public LobbyStage m_LobbyStage = null;                                              // 大廳 Stage

    /// <summary>
    /// Kept in the same order as m_OwnedTeam, so an index from m_OwnedTeam.IndexOf selects the
    /// matching bar.
    /// </summary>
    List<UITeam> m_UITeamList = new List<UITeam>();                                     // 隊伍列表

    [Header("Runtime Param.")]
    public bool m_isLeaving;                                                            // 是否正在離開升分系統

    /// <summary>
    /// Distance from the grid's anchored position to the current team's target, recomputed every
    /// frame by UpdateTeamGridPos.
    /// </summary>
    public float m_DistancePosition;

    /// <summary>
    /// Per-frame step while snapping, m_CutoverSpeed times the frame time; e.g. 3000 at 0.02 s
    /// moves 60 units that frame.
    /// </summary>
    public float m_MoveSpeed;

    /// <summary>
    /// True while the grid animates to the current team. SetCurrentTeam, the arrow buttons and drag
    /// end set it, and UpdateTeamGridPos clears it once the grid is exactly in place. While it is
    /// true, OnScrollMove ignores scroll events so the snap cannot re-select teams.
    /// </summary>
    public bool m_isGoing;

    /// <summary>
    /// Set between drag begin and drag end; while true, UpdateTeamGridPos will not re-enable the
    /// ScrollRect.
    /// </summary>
    public bool m_isDraging;

    /// <summary>
    /// Starts true, so Escape is ignored until PanelDataInitial clears it; the leave methods set it
    /// again so one press cannot start a second phase change.
    /// </summary>
    bool m_isBackToPrePhase = true;                                                     // 是否該跳轉前一個階段

    bool m_isLoadItemImageComplete = true;                                              // 道具圖片是否已載入完成

    /// <summary>
    /// Keyed by item code in ascending order, with key 0 holding the empty-slot icon; the Refresh
    /// methods index it directly, so a code missing here throws KeyNotFoundException.
    /// </summary>
    public SortedDictionary<int, Sprite> m_ItemSpriteDic = new SortedDictionary<int, Sprite>();     // 道具圖片 Dictionary
    #endregion

    #region Editor Parameter
    [Header("Editor Ref")]
    public GridLayoutGroup m_TeamPanelGrid;

    public RectTransform m_TeamPanelGridRecTransform;

    [Space(10f)]
    public UITeam m_TeamBarPrefab;                                                      // 隊伍列表組件樣板

    public GameObject m_BackBtnObject;                                                  // 箭頭切換隊伍按鈕

    public UITeamIndicator m_UITeamIndicator;                                           // 箭頭切換隊伍套

    public Animator m_ItemButtonAnimator;                                               // 道具組件按鈕的 Animator

    public Image m_ItemButtonImageComponent;                                            // 道具組件按鈕的道具圖片

    public Transform m_SetItemIndicatorRoot;                                            // 道具更換提示

    public Button m_ItemButtonComponent;                                                // 道具組件按鈕

    public UISelectItemWindow m_UISelectItemWindow;                                     // 道具選擇視窗

    public GameObject m_AddItemIconGameObject;                                          // 將道具欄位滿版顯示的游標

    public Text m_ItemCountTextComponent;                                               // 道具數量 Text Component

    public Text m_ChapterText;                                                          // 章節顯示文字

    public Text m_StageKindText;                                                        // 章節難度顯示文字

    public UISelectMap m_UISelectMap;                                                   // 選擇地圖介面

    #region 2018 / 07 / 17

    public GameObject m_UIItemLoadingObj;

    public ScrollRect m_UIScrollRect;

    public GameObject m_ItemDisableObj;

    public Text m_ItemDisableText;
    #endregion

    [Header("Editor Param.")]
    [Tooltip("使用箭頭切換的速度( Default = 3000.0 )")]
    public float m_CutoverSpeed;

    [Tooltip("拖動結束後定位的速度( Default = 500.0 )")]
    public float m_RelocationSpeed;

    #endregion

    #region Interface
    /// <summary>
    /// 設定初始化
    /// </summary>
    public void Initial()
    {
        if (m_Player == null)
        {
            // Fallback for when Awake has not filled the reference yet.
            m_Player = MonoSingleton<Player>.Instance;
        }

        if (m_LobbyStage == null)
        {
            m_LobbyStage = MonoSingleton<StageManager>.Instance.m_LobbyStage;
        }

        // 確認隊伍組件與隊伍數量是否一致
        // 不一致則清除隊伍欄位
        if (m_TeamPanelGrid.transform.childCount != m_Player.m_LocalData.m_OwnedTeam.Count)
        {
            // Destroys the bars and empties m_UITeamList and the sprite dictionary, so the check
            // below reloads everything.
            ReleasePanel();
        }
        else
        {
            // Counts match, so the existing bars are reused in order and only given their team
            // again; this relies on m_UITeamList holding one bar per child.
            int index = 0;

            // 更新隊伍資料
            foreach (team _Team in m_Player.m_LocalData.m_OwnedTeam)
            {
                m_UITeamList[index].m_PresentTeam = _Team;
                m_UITeamList[index].Initial();
                ++index;
            }
        }

        // 如果隊伍元件已經被清除
        if (m_UITeamList.Count == 0)
        {
            // The list is empty only on the first call or after ReleasePanel, and in those cases
            // sprites and bars are rebuilt.
            LoadItemResource();
        }
    }

    private void LoadItemResource()
    {
        // Stays false until the end of the method, so IsLoadingComplete reports not ready during
        // the rebuild.
        m_isLoadItemImageComplete = false;

        m_ItemSpriteDic.Clear();
        List<UserItem> _ItemList = new List<UserItem>();

        // Sorted ascending by code; the loop adds sprites in that order.
        _ItemList = m_Player.m_RemoteData.user_item.OrderBy((UserItem x) => x.item_code).ToList();

        GameObject _ItemImage = null;

        // The code's hundred-thousands part picks the icon folder, e.g. 412345 / 100000 = 4 loads
        // from UI/Item. Codes with other leading values get no sprite. Dictionary.Add throws
        // ArgumentException if the same code appears twice in user_item.
        foreach (UserItem _Item in _ItemList)
        {
            // 如果是骰子道具
            if ((_Item.item_code / 100000) == 3)
            {
                //圖片加到 m_ItemSpriteDic 裡面
                _ItemImage = MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Dice/Icon_" + IDConverter.GetStringID(_Item.item_code)) as GameObject;
                m_ItemSpriteDic.Add(_Item.item_code, _ItemImage.GetComponent<Image>().sprite);
            }

            if ((_Item.item_code / 100000) == 4)
            {
                //圖片加到 m_ItemSpriteDic 裡面
                _ItemImage = MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Item/Icon_" + IDConverter.GetStringID(_Item.item_code)) as GameObject;
                m_ItemSpriteDic.Add(_Item.item_code, _ItemImage.GetComponent<Image>().sprite);
            }

            if ((_Item.item_code / 100000) == 5)
            {
                //圖片加到 m_ItemSpriteDic 裡面
                _ItemImage = MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Orb/Icon_" + IDConverter.GetStringID(_Item.item_code)) as GameObject;
                m_ItemSpriteDic.Add(_Item.item_code, _ItemImage.GetComponent<Image>().sprite);
            }
        }


        // "無道具"圖片加到 m_ItemSpriteDic 裡面
        _ItemImage = MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Item/Icon_Null") as GameObject;
        // Key 0 cannot collide with a loaded code, because codes below 300000 are skipped above.
        m_ItemSpriteDic.Add(0, _ItemImage.GetComponent<Image>().sprite);

        // 依照玩家擁有的隊伍數生成隊伍組件
        foreach (team _Team in m_Player.m_LocalData.m_OwnedTeam)
        {
            // With no prefab assigned, no bars are created and m_UITeamList stays empty.
            if (m_TeamBarPrefab != null)
            {
                // 實例化隊伍組件
                UITeam _TeamBar = Instantiate(m_TeamBarPrefab);

                // 為隊伍組件設定父物件
                _TeamBar.transform.SetParent(m_TeamPanelGridRecTransform);

                // SetParent keeps world placement by default, so position and scale are reset to
                // let the grid layout place the bar.
                _TeamBar.transform.localPosition = Vector3.zero;

                _TeamBar.transform.localScale = Vector3.one;

                _TeamBar.m_UISelectTeamPanel = this;

                // 為隊伍組件設定玩家隊伍資料
                _TeamBar.m_PresentTeam = _Team;

                // 隊伍組件初始化
                _TeamBar.Initial();

                // 將生成的隊伍組件加入列表中
                m_UITeamList.Add(_TeamBar);
            }
        }

        // Runs only after the dictionary and the bars exist.
        m_UISelectItemWindow.Initial();

        m_isLoadItemImageComplete = true;
    }


    /// <summary>
    /// 面板資料初始化
    /// </summary>
    public void PanelDataInitial(bool isShowBackBtn)
    {
        m_isLeaving = false;

        m_isBackToPrePhase = false;

        m_BackBtnObject.SetActive(isShowBackBtn);

        // Stops inertia and disables the ScrollRect so the jump below is not overwritten;
        // UpdateTeamGridPos re-enables it once the grid sits exactly on target.
        m_UIScrollRect.StopMovement();

        m_UIScrollRect.enabled = false;

        // 讓隊伍列表滾動到玩家當前隊伍的位置
        int _index = m_Player.m_LocalData.m_OwnedTeam.IndexOf(m_Player.m_LocalData.m_CurrentTeam);

        // Each team takes one cell plus spacing, so the grid shifts left by that much per index;
        // e.g. cell 600 and spacing 40 at index 2 give -1280.
        float _Count = _index * (m_TeamPanelGrid.cellSize.x + m_TeamPanelGrid.spacing.x) * -1f;

        m_TeamPanelGridRecTransform.anchoredPosition = new Vector2(_Count, m_TeamPanelGridRecTransform.anchoredPosition.y);

        // 生成箭頭切表隊伍按鈕
        m_UITeamIndicator.Initial(m_Player.m_LocalData.m_OwnedTeam.Count, _index);

        // 更新箭頭切表隊伍按鈕表示
        m_UITeamIndicator.SetOn(m_Player.m_LocalData.m_OwnedTeam.IndexOf(m_Player.m_LocalData.m_CurrentTeam));

        RefreshItemImage();

        RefreshEquipItemIndicator();

        // 章節顯示
        if (MonoSingleton<Player>.Instance.m_CurrentPlayingStage != "" && MonoSingleton<Player>.Instance.m_CurrentPlayingStage != null
            && m_UISelectMap.m_StageSetting != null && m_UISelectMap.m_WorldID != "" && m_UISelectMap.m_WorldID != null)
        {
            // Characters 2 and 3 of the stage string form the chapter label; e.g. "120305" gives
            // "03".
            string _Chapter = MonoSingleton<Player>.Instance.m_CurrentPlayingStage.Substring(2, 2);
            m_ChapterText.text = _Chapter;

            // The last two decimal digits select the 1-based stage entry: "120305" parses to
            // 120305, % 100 = 5, so StageList[4] is read. A non-numeric string makes int.Parse
            // throw.
            int _Difficulty = int.Parse(MonoSingleton<Player>.Instance.m_CurrentPlayingStage) % 100;
            StagePlayKind _StageKind = m_UISelectMap.m_StageSetting.StageList[_Difficulty - 1].PlayKind;

            // Applies the current language's font before any title text is assigned.
            LanguageParser.GetCurrentFont(m_StageKindText);
            // Each listed play kind maps to its own title key; any other kind falls back to the
            // normal title.
            if (_StageKind == StagePlayKind.SuperArmor)
            {
                m_StageKindText.text = LanguageParser.GetText("PlayKindSuperArmorTitle");
            }
            else if (_StageKind == StagePlayKind.HellFire)
            {
                m_StageKindText.text = LanguageParser.GetText("PlayKindHellFireTitle");
            }
            else if (_StageKind == StagePlayKind.Blind)
            {
                m_StageKindText.text = LanguageParser.GetText("PlayKindBlindTitle");
            }
            else if (_StageKind == StagePlayKind.ExtremePower)
            {
                m_StageKindText.text = LanguageParser.GetText("PlayKindExtremePowerTitle");
            }
            else if (_StageKind == StagePlayKind.TimeLimit)
            {
                m_StageKindText.text = LanguageParser.GetText("PlayKindTimeLimitTitle");
            }
            else if (_StageKind == StagePlayKind.SeeThrough)
            {
                m_StageKindText.text = LanguageParser.GetText("PlayKindSeeThroughTitle");
            }
            else if (_StageKind == StagePlayKind.LowClass)
            {
                m_StageKindText.text = LanguageParser.GetText("PlayKindLowClassTitle");
            }
            else if (_StageKind == StagePlayKind.Poison)
            {
                m_StageKindText.text = LanguageParser.GetText("PlayKindPoisonTitle");
            }
            else if (_StageKind == StagePlayKind.Disorder)
            {
                m_StageKindText.text = LanguageParser.GetText("PlayKindDisorderTitle");
            }
            else if (_StageKind == StagePlayKind.Bonus1)
            {
                m_StageKindText.text = LanguageParser.GetText("PlayKindBonusStage1Title");
            }
            else
            {
                m_StageKindText.text = LanguageParser.GetText("PlayKindNormalTitle");
            }
        }
    }
    #endregion

    #region Main Logic
    /// <summary>
    /// Awake
    /// </summary>
    private void Awake()
    {
        // Resolves references when the component is created; Initial repeats this only if they are
        // still null.
        m_Player = MonoSingleton<Player>.Instance;

        m_LobbyStage = MonoSingleton<StageManager>.Instance.m_LobbyStage;

        m_isGoing = false;
    }

    /// <summary>
    /// Update
    /// </summary>
    private void Update()
    {
        // Runs every frame, whatever the lobby phase, before any Escape handling.
        UpdateTeamGridPos();

        // Escape is ignored while the lobby page transition is still running.
        if (MonoSingleton<StageManager>.Instance.IsLobbyPageUIChangeComplete())
        {
            // 如果目前在此畫面下
            if (m_LobbyStage.m_CurrentPhase == LobbyStage.PhaseList.SelectTeam || m_LobbyStage.m_CurrentPhase == LobbyStage.PhaseList.SelectTeamStory)
            {
                // 檢查道具預覽視窗是否存在，存在的話是否打開
                if (MonoSingleton<UIManager>.Instance.m_UILobby.m_UIItemPreviewWindow
                    && MonoSingleton<UIManager>.Instance.m_UILobby.m_UIItemPreviewWindow.IsShowWindow())
                {
                    // 檢查按鈕點擊率
                    if (MonoSingleton<UIManager>.Instance.m_UILobby.m_UIItemPreviewWindow.IsAnimatorStateReady()
                        && MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
                    {
                        // 關掉預覽視窗
                        MonoSingleton<UIManager>.Instance.m_UILobby.m_UIItemPreviewWindow.HideWindow();
                    }
                    // 檢查道具選擇視窗是否存在，存在的話是否打開
                }

                else if (m_UISelectItemWindow.IsShowWindow())
                {
                    // 檢查按鈕點擊率
                    if (m_UISelectItemWindow.IsAnimatorStateReady()
                        && MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
                    {
                        // 關掉道具選擇視窗
                        m_UISelectItemWindow.HideWindow();
                    }
                }

                // 檢查當前是否有在切換畫面，ESC 點擊率是否 OK
                else if (!m_isBackToPrePhase)
                {
                    // Escape reaches here only when neither the preview window nor the item window
                    // is open, so one press closes the topmost window before it can leave the
                    // phase. In the story phase it returns to map detail; otherwise it goes to the
                    // main menu.
                    if (MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
                    {
                        // 如果當前主畫面是選擇隊伍
                        if (m_LobbyStage.m_CurrentPhase == LobbyStage.PhaseList.SelectTeam)
                        {
                            GoToMainMenu();
                        }
                        else if (m_LobbyStage.m_CurrentPhase == LobbyStage.PhaseList.SelectTeamStory)
                        {
                            BackToMapDetail();
                        }
                    }
                }
            }
        }
    }

    private void OnDisable()
    {
    }

    /// <summary>
    /// 更新隊伍位置
    /// </summary>
    private void UpdateTeamGridPos()
    {
        // 拖曳到定位
        int _index = m_Player.m_LocalData.m_OwnedTeam.IndexOf(m_Player.m_LocalData.m_CurrentTeam);
        float _Count = _index * (m_TeamPanelGrid.cellSize.x + m_TeamPanelGrid.spacing.x) * -1f;
        Vector2 _targetPos = new Vector2(_Count, m_TeamPanelGridRecTransform.anchoredPosition.y);
        // Only this distance is stored; the comparison below checks the x axis alone.
        m_DistancePosition = Vector2.Distance(m_TeamPanelGridRecTransform.anchoredPosition, _targetPos);

        // Compares floats exactly; MoveTowards lands on the target without overshooting, so the
        // else branch is reached at the end of a snap.
        if (m_TeamPanelGridRecTransform.anchoredPosition.x != (_index * (m_TeamPanelGrid.cellSize.x + m_TeamPanelGrid.spacing.x) * -1f))
        {
            // Outside a snap, the grid stays wherever the ScrollRect or a drag left it.
            if (m_isGoing)
            {
                m_MoveSpeed = m_CutoverSpeed * Time.deltaTime;
                m_TeamPanelGridRecTransform.anchoredPosition = Vector2.MoveTowards(m_TeamPanelGridRecTransform.anchoredPosition, _targetPos, m_MoveSpeed);
            }
        }
        else
        {
            // Once aligned, the snap ends and scrolling goes back to the ScrollRect unless a drag
            // is in progress.
            m_isGoing = false;

            if (!m_isDraging)
            {
                m_UIScrollRect.enabled = true;
            }
        }
    }

    /// <summary>
    /// 設定當前隊伍
    /// </summary>
    /// <param name="_Team"></param>
    private void SetCurrentTeam(team _Team)
    {
        // Re-selecting the current team does nothing, so repeated scroll events for the same index
        // cause no refresh or snap.
        if (!_Team.Equals(m_Player.m_LocalData.m_CurrentTeam))
        {
            m_Player.m_LocalData.m_CurrentTeam = _Team;

            m_UITeamIndicator.SetOn(m_Player.m_LocalData.m_OwnedTeam.IndexOf(_Team));

            RefreshItemImage();

            RefreshEquipItemIndicator();

            // Starts the snap and disables the ScrollRect so its own movement cannot pull the grid
            // away mid-animation.
            m_isGoing = true;
            m_UIScrollRect.enabled = false;
        }
    }

    /// <summary>
    /// 更新骰子圖片
    /// </summary>
    public void RefreshDiceImage()
    {
        // Finds the current team's bar through the shared ordering; the dice code must already be
        // a key in m_ItemSpriteDic.
        int _index = m_Player.m_LocalData.m_OwnedTeam.IndexOf(m_Player.m_LocalData.m_CurrentTeam);

        m_UITeamList[_index].m_DiceImageComponent.sprite = m_ItemSpriteDic[m_Player.m_LocalData.m_CurrentTeam.dice_code];
    }

    /// <summary>
    /// 更新星球圖片
    /// </summary>
    public void RefreshOrbImage()
    {
        // Same lookup as RefreshDiceImage, using the team's bead code.
        int _index = m_Player.m_LocalData.m_OwnedTeam.IndexOf(m_Player.m_LocalData.m_CurrentTeam);

        m_UITeamList[_index].m_OrbImageComponent.sprite = m_ItemSpriteDic[m_Player.m_LocalData.m_CurrentTeam.bead_code];
    }

    /// <summary>
    /// 更新隊伍裡的道具圖片
    /// </summary>
    public void RefreshItemImage()
    {
        // Code 0 shows the empty-slot icon stored under key 0.
        m_ItemButtonImageComponent.sprite = m_ItemSpriteDic[m_Player.m_LocalData.m_CurrentTeam.item_code];
        m_ItemDisableObj.SetActive(false);
        // For a real item, the held amount comes from the remote item list. At zero or below, the
        // disabled overlay appears with blank text and the count badge is hidden.
        if (m_Player.m_LocalData.m_CurrentTeam.item_code != 0)
        {
            int count = m_Player.m_RemoteData.user_item
                 .Find(x => x.item_code == m_Player.m_LocalData.m_CurrentTeam.item_code).item_amount;
            if (count <= 0)
            {
                m_ItemDisableText.text = "";
                m_ItemDisableObj.SetActive(true);
            }

            m_ItemCountTextComponent.text = count.ToString();
            // Toggles the badge's parent object, not only the text.
            m_ItemCountTextComponent.transform.parent.gameObject.SetActive(count > 0);
        }
    }

    /// <summary>
    /// 更新裝備道具提示
    /// </summary>
    public void RefreshEquipItemIndicator()
    {
        int equipped = m_Player.m_LocalData.m_CurrentTeam.item_code;
        // The slot counts as empty when nothing is equipped or the equipped code has exactly zero
        // left; if the code is missing from user_item, the comparison is null == 0, which is
        // false.
        var emptyCurrentSlot = equipped == 0 || (m_Player.m_RemoteData.user_item.Find(_item => _item.item_code == equipped)?.item_amount == 0);
        // True if any held item in the 400000 range has a positive amount.
        var hasUnequippedItem = m_Player.m_RemoteData.user_item.Any(_item => _item.item_code / 100000 == 4 && _item.item_amount > 0);
        m_SetItemIndicatorRoot?.gameObject.SetActive(emptyCurrentSlot && hasUnequippedItem);
    }

    /// <summary>
    /// 清除整個面板
    /// </summary>
    private void ReleasePanel()
    {
        m_UITeamIndicator.Reset();
        m_UIScrollRect.enabled = false;

        // Unity defers Destroy to the end of the frame, so childCount still counts these bars
        // until then.
        foreach (Transform child in m_TeamPanelGrid.transform)
        {
            Destroy(child.gameObject);
        }

        // An empty list makes the next Initial rebuild through LoadItemResource.
        m_UITeamList.Clear();

        m_UISelectItemWindow.ReleaseAllItemButton();
        m_ItemSpriteDic.Clear();
    }
    #endregion

    #region Button Event

    /// <summary>
    /// 當 Scroll Rect 滾動事件
    /// </summary>
    public void OnScrollMove(Vector2 _Position)
    {
        // Scroll events raised while snapping or leaving are ignored, so they cannot change the
        // selected team.
        if (m_isGoing)
        {
            return;
        }
        if (m_isLeaving)
        {
            return;
        }

        // Maps the normalized horizontal position onto a child index, capped at the last team;
        // e.g. 4 bars at x = 0.6 give round(1.8) = 2. A result below zero is dropped by the check
        // below.
        int _index = Mathf.Min(Mathf.RoundToInt(_Position.x * (m_TeamPanelGrid.transform.childCount - 1)), m_Player.m_LocalData.m_OwnedTeam.Count - 1);

        if (_index >= 0)
        {
            SetCurrentTeam(m_Player.m_LocalData.m_OwnedTeam[_index]);
        }
    }

    /// <summary>
    /// 點擊後，前往隊伍編輯
    /// </summary>
    public void GoToTeamEdit()
    {
        // Picks the transition by the phase this panel was opened from.
        if (m_LobbyStage.m_CurrentPhase == LobbyStage.PhaseList.SelectTeam)
        {
            m_LobbyStage.ChangePhaseToTeamEditFromSelectTeam();
        }

        else if (m_LobbyStage.m_CurrentPhase == LobbyStage.PhaseList.SelectTeamStory)
        {
            m_LobbyStage.ChangePhaseToTeamEditFromSelectTeamStory();
        }

        MonoSingleton<AudioManager>.Instance.PlayFlowSE(24);
        // Leaving releases the panel, so returning later runs Initial into a full rebuild.
        m_isLeaving = true;

        ReleasePanel();
    }

    public void LobbyChangeToNextPhase()
    {
        if (m_LobbyStage.m_CurrentPhase == LobbyStage.PhaseList.SelectTeam)
        {
            m_LobbyStage.ChangePhaseToSelectMatchModeFromSelectTeam();
        }

        else if (m_LobbyStage.m_CurrentPhase == LobbyStage.PhaseList.SelectTeamStory)
        {
            m_LobbyStage.ChangeStageToSingleStage();
        }

        // Marks leaving without releasing the bars: scroll events stop, but the same bars are
        // reused if the counts still match next time.
        m_isLeaving = true;
    }

    public void BackToMapDetail()
    {
        // Set before the transition so Update's Escape branch cannot fire again.
        m_isBackToPrePhase = true;
        m_isLeaving = true;

        if (m_LobbyStage.m_CurrentPhase == LobbyStage.PhaseList.SelectTeamStory)
        {
            m_LobbyStage.ChangePhaseToStageDetailFromSelectTeamStory();
        }
    }

    /// <summary>
    /// 離開選擇隊伍畫面，回到升分系統
    /// </summary>
    public void GoToMainMenu()
    {
        // Same guard as BackToMapDetail, set before the phase change.
        m_isBackToPrePhase = true;
        m_isLeaving = true;

        if (m_LobbyStage.m_CurrentPhase == LobbyStage.PhaseList.SelectTeam)
        {
            m_LobbyStage.ChangePhaseToMainMenuFromSelectTeam();
        }

        else if (m_LobbyStage.m_CurrentPhase == LobbyStage.PhaseList.SelectTeamStory)
        {
            m_LobbyStage.ChangePhaseToMainMenuFromSelectTeamStory();
        }
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(24);
    }

    /// <summary>
    /// 顯示道具選擇視窗
    /// </summary>
    public void ChangeItem()
    {
        m_UISelectItemWindow.ShowItemWindow();
    }
    /// <summary>
    /// Dice and orb selection go through the same window as items, each opened in its own mode.
    /// </summary>
    public void ChangeDice()
    {
        m_UISelectItemWindow.ShowDiceWindow();
    }

    public void ChangeOrb()
    {
        m_UISelectItemWindow.ShowOrbWindow();
    }



    #endregion

    #region TEST

    public void ScrollRectBeginDrag()
    {
        m_isDraging = true;
    }

    public void ScrollRectEndDrag()
    {
        // Starts a snap so the grid settles on whichever team the scroll events selected during
        // the drag.
        m_isGoing = true;
        m_isDraging = false;
    }

    public void GoToNextTeam()
    {
        // Set even at the last team; if the grid is already aligned, UpdateTeamGridPos clears it
        // on the next frame.
        m_isGoing = true;
        int _index = m_Player.m_LocalData.m_OwnedTeam.IndexOf(m_Player.m_LocalData.m_CurrentTeam);
        if ((_index + 1) < m_Player.m_LocalData.m_OwnedTeam.Count)
        {
            SetCurrentTeam(m_Player.m_LocalData.m_OwnedTeam[_index + 1]);
        }
    }

    public void GoToPreviousTeam()
    {
        m_isGoing = true;
        // Mirror of GoToNextTeam; at the first team, only the flag changes.
        int _index = m_Player.m_LocalData.m_OwnedTeam.IndexOf(m_Player.m_LocalData.m_CurrentTeam);
        if ((_index - 1) >= 0)
        {
            SetCurrentTeam(m_Player.m_LocalData.m_OwnedTeam[_index - 1]);
        }
    }
    #endregion


    #region Func

    /// <summary>
    /// 跑圖片記載進度
    /// </summary>
    /// <returns></returns>
    public bool IsLoadingComplete()
    {
        // False during LoadItemResource and until every bar reports ready; with no bars, it is
        // true once images are loaded.
        if (!m_isLoadItemImageComplete)
        {
            return false;
        }
        for (int i = 0; i < m_UITeamList.Count; i++)
        {
            if (!m_UITeamList[i].IsLoadingComplete())
            {
                return false;
            }
        }

        return true;
    }

    #endregion
}
