/*
 * Drives the lobby team-edit screen: it builds one info-panel list per owned team inside a
 * horizontal grid, slides that grid to the team being edited, and keeps the HP total, team title,
 * badge, and dice, orb and item buttons in step with that team. Paging by arrows, drag or scroll
 * goes through SetCurrentTeam. SetCurrentTeam flags a refresh that UpdateTeamGridPos carries out
 * once the grid has settled on the new team. The captain's 3D model is swapped by a coroutine that
 * waits on flags shared between ChangeCaptain, LoadCaptainModel and the change animator. Edits to
 * monsters write straight into the player's current team, and Update routes Escape to whichever
 * overlay window is open, or to QuitEdit.
 */
using Packet;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 隊伍編輯面板
/// </summary>
public class UITeamEditPanel : MonoBehaviour
{
    //Editor Ref.
    [Header("Editor Ref.")]
    public UISelectItemWindow m_UISelectItemWindow;
    public UISelectBadgeWindow m_UISelectBadgeWindow;
    public UISelectMonsterWindow m_UISelectMonsterWindow;
    public SkillIconMapping m_SkillIconMapping;
    public Text m_TeamTotalHPText;
    public Text m_TeamTitleText;
    public Image m_DiceIconImage;
    public Image m_OrbIconImage;
    public Image m_ItemIconImage;
    public Transform m_EquipItemIndicatorRoot;
    public Image m_BadgeButtonImage;
    public Animator m_ItemInOutAnimator;
    public Animator m_ItemChangeAnimator;
    public Animator m_DiceChangeAnimator;
    public Animator m_OrbChangeAnimator;
    public GameObject m_DiceButtonObj;
    public GameObject m_OrbButtonObj;
    public GameObject m_ItemButtonObj;
    public GridLayoutGroup m_InfoPanelGrid; //底板Grid
    public RectTransform m_InfoPanelGridTransform;
    public ScrollRect m_UIScrollRect;
    public GameObject m_TeamMonsterPrefab; //面板生成底板
    public GameObject m_LeftArrowObject;
    public GameObject m_RightArrowObject;
    public GameObject m_QuitButtonObject;
    public Sprite[] m_HeroIcon;

    //Runtime Ref.
    [Header("Runtime Ref.")]
    public Player m_Player;
    public LobbyStage m_LobbyStage;
    public LobbyStage.PhaseList m_PrePhase; //記錄前一階段
    public UITeamEditInfoPanel m_CurrentEditInfoPanel; //當前編輯物件
    public UITeamEditInfoPanelList m_CurrentEditInfoTeamList;//當前編輯隊伍
    /// <summary>
    /// Set from the player's current team in Initial, replaced by SetCurrentTeam, and cleared in
    /// OnDisable so the next Initial reloads it.
    /// </summary>
    private team _CurrentEditTeam;
    public team m_CurrentEditTeam  //當前編輯隊伍
    {
        get
        {
            return _CurrentEditTeam;
        }
        set
        {
            if (_CurrentEditTeam != value)
            {
                _CurrentEditTeam = value;
            }
        }
    }

    //Editor Param.
    [Header("Editor Param.")]
    [Tooltip("使用箭頭切換的速度(Default = 3000.0)")]
    public float m_CutoverSpeed; //使用箭頭切換的速度
    /// <summary>
    /// Not read anywhere in this class; only m_CutoverSpeed drives grid motion here.
    /// </summary>
    [Tooltip("拖動結束後定位的速度(Default = 500.0)")]
    public float m_RelocationSpeed;//拖動結束後定位的速度
    /// <summary>
    /// Holds the distance from the grid to its target, recorded every frame that the two differ.
    /// </summary>
    public float m_DistancePosition;//目標位置與現在位置的差距
    public float m_MoveSpeed;//面板移動的速度
    /// <summary>
    /// True while the grid must be pulled toward the current team's slot; UpdateTeamGridPos moves
    /// the grid only while this is set, and clears it on arrival.
    /// </summary>
    public bool m_isGoing;//是否正在前往
    public bool m_isDraging;//是否正在拖曳
    /// <summary>
    /// Guards OpenCurrentTeamButton so it runs once per arrival; cleared whenever the buttons are
    /// disabled.
    /// </summary>
    public bool m_isOpenCurrentTeamButton;//是否開啟隊伍按鈕
    /// <summary>
    /// Keyed by pet code; RefreshTotalHP reads each pet's health from here.
    /// </summary>
    public SortedDictionary<int, UICharacterParam> m_CharacterParamDic = new SortedDictionary<int, UICharacterParam>();//寵物屬性資料
    /// <summary>
    /// Keyed by item code, with key 0 holding the empty-slot icon; filled by LoadItemResource.
    /// </summary>
    public SortedDictionary<int, Sprite> m_ItemSpriteDic = new SortedDictionary<int, Sprite>();//道具圖片資料
    /// <summary>
    /// Pet codes listed here are removed from the player's new-character list when QuitEdit runs.
    /// </summary>
    public List<int> m_CheckPetList = new List<int>(); //確認新獲得的怪物
    /// <summary>
    /// Set by SetCurrentTeam; consumed by UpdateTeamGridPos once the grid reaches the new team, so
    /// HP, items, badge, title and model refresh only after the slide.
    /// </summary>
    bool m_isNeedRefreshItem;
    /// <summary>
    /// True between firing the "Change" trigger and the coroutine seeing it; while set,
    /// ChangeCaptain will not fire the trigger again.
    /// </summary>
    bool m_isPlayChangeAnimation;
    /// <summary>
    /// Gate for ChangeCharacterCoroutine: ChangeCaptain clears it, and LoadCaptainModel sets it to
    /// let the new model load.
    /// </summary>
    bool m_canLoadModel;//是否可讀取人物
    /// <summary>
    /// One entry per owned team, in the same order as m_OwnedTeam, so a team's index is also its
    /// grid slot.
    /// </summary>
    List<UITeamEditInfoPanelList> m_UITeamEditInfoList = new List<UITeamEditInfoPanelList>();//生成面板物件

    /// <summary>
    /// Starts true so Escape does nothing until Initial clears it; QuitEdit sets it again so
    /// repeated Escape presses don't quit twice.
    /// </summary>
    bool m_isQuitTeamEdit = true;//退出隊伍編輯
    /// <summary>
    /// False from the start of a captain change until the new model's "Monster_In" is set; while
    /// false, no new "Change" animation is fired.
    /// </summary>
    bool m_isRoleInComplete = true;
    /// <summary>
    /// False while a change coroutine has not yet passed the m_canLoadModel gate; a further
    /// ChangeCaptain then starts no coroutine, because the waiting one will load whatever captain
    /// is current when it resumes.
    /// </summary>
    bool m_isLoadModelComplete = true;

    #region Unity內建方法
    void Awake()
    {
        m_Player = MonoSingleton<Player>.Instance;
        m_LobbyStage = MonoSingleton<StageManager>.Instance.m_LobbyStage;
        m_isGoing = false;
    }

    /// <summary>
    /// Called every frame: positions the grid, then handles Escape.
    /// </summary>
    void Update()
    {
        //檢查底板位置
        UpdateTeamGridPos();
        //退出鍵的功能
        if (MonoSingleton<StageManager>.Instance.IsLobbyPageUIChangeComplete())
        {
            if (MonoSingleton<UIManager>.Instance.m_UILobby.m_UIHeroRoleDataPanel.IsOpenPage())
            {
                if (MonoSingleton<UIManager>.Instance.m_UILobby.m_UIHeroRoleDataPanel.IsAnimatorStateReady())
                {
                    if (MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
                    {
                        MonoSingleton<UIManager>.Instance.m_UILobby.m_UIHeroRoleDataPanel.ClosePage();
                    }
                }
            }
            else if (MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMonsterRoleDataPanel.IsOpenPage())
            {
                if (MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMonsterRoleDataPanel.IsAnimatorStateReady())
                {
                    if (MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
                    {
                        MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMonsterRoleDataPanel.ClosePage();
                    }
                }
            }
            else if (m_UISelectMonsterWindow.IsOpenSortWindow())
            {
                // normalizedTime above 1 with no transition means the window's open animation has
                // finished; until then Escape is ignored, so a window cannot be closed while it is
                // still opening.
                if (m_UISelectMonsterWindow.m_SortWindowAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f &&
                    !m_UISelectMonsterWindow.m_SortWindowAnimator.IsInTransition(0))
                {
                    if (MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
                    {
                        m_UISelectMonsterWindow.CloseSortWindow();
                    }
                }
            }
            else if (m_UISelectBadgeWindow.IsOpenWindow())
            {
                if (m_UISelectBadgeWindow.m_WindowAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f &&
                    !m_UISelectBadgeWindow.m_WindowAnimator.IsInTransition(0))
                {
                    if (MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
                    {
                        m_UISelectBadgeWindow.CloseWindow();
                    }
                }
            }
            else if (MonoSingleton<UIManager>.Instance.m_UILobby.m_UIItemPreviewWindow && MonoSingleton<UIManager>.Instance.m_UILobby.m_UIItemPreviewWindow.IsShowWindow())
            {
                if (MonoSingleton<UIManager>.Instance.m_UILobby.m_UIItemPreviewWindow.IsAnimatorStateReady())
                {
                    if (MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
                    {
                        MonoSingleton<UIManager>.Instance.m_UILobby.m_UIItemPreviewWindow.HideWindow();
                    }
                }
            }
            else if (m_UISelectItemWindow.IsShowWindow())
            {
                if (m_UISelectItemWindow.m_WindowAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f &&
                    !m_UISelectItemWindow.m_WindowAnimator.IsInTransition(0))
                {
                    if (MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
                    {
                        m_UISelectItemWindow.HideWindow();
                    }
                }
            }
            else if (m_UISelectMonsterWindow.IsOpenWindow())
            {
                if (m_UISelectMonsterWindow.m_WindowAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f &&
                    !m_UISelectMonsterWindow.m_WindowAnimator.IsInTransition(0))
                {
                    if (MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
                    {
                        m_UISelectMonsterWindow.QuitSelectMonster();
                    }
                }
            }
            else
            {
                // With no overlay open, Escape leaves the team editor, but only once per Initial.
                if (!m_isQuitTeamEdit)
                {
                    if (MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
                    {
                        QuitEdit();
                    }
                }
            }
        }
    }
    #endregion

    #region 初始化
    /// <summary>
    /// Must run before the panel is used. The edit team has to be known before LoadTeamInfoPanel,
    /// which reads it to place the grid and fill HP and items. LoadItemResource runs first because
    /// those item refreshes read m_ItemSpriteDic.
    /// </summary>
    public void Initial()
    {
        m_isQuitTeamEdit = false;
        //嘗試初始化
        if (m_LobbyStage == null)
        {
            m_LobbyStage = MonoSingleton<StageManager>.Instance.m_LobbyStage;
        }
        if (m_Player == null)
        {
            m_Player = MonoSingleton<Player>.Instance;
        }

        //初次進遊戲教學
        if (m_Player.m_TutorialProgress == TutorialProgress.TutorialProgressTeamEdit)
        {
            PlayerInitialData tPlayerData = (PlayerInitialData)Resources.Load("PlayerData/000000003", typeof(PlayerInitialData));
            for (int i = 0; i < m_Player.m_LocalData.m_OwnedTeam.Count; i++)
            {
                if (i < tPlayerData.IniTeamList.Count)
                {
                    // Find returns null when the player owns no pet with that code, and that null
                    // is stored in the slot.
                    m_Player.m_LocalData.m_OwnedTeam[i].pet_list[0] = m_Player.m_RemoteData.user_pet.Find(x => x.pet_code == IDConverter.GetNumericID(tPlayerData.IniTeamList[i].m_CharacterIDAry[1]));
                    m_Player.m_LocalData.m_OwnedTeam[i].pet_list[1] = m_Player.m_RemoteData.user_pet.Find(x => x.pet_code == IDConverter.GetNumericID(tPlayerData.IniTeamList[i].m_CharacterIDAry[2]));
                    m_Player.m_LocalData.m_OwnedTeam[i].pet_list[2] = m_Player.m_RemoteData.user_pet.Find(x => x.pet_code == IDConverter.GetNumericID(tPlayerData.IniTeamList[i].m_CharacterIDAry[3]));
                    m_Player.m_LocalData.m_OwnedTeam[i].pet_list[3] = m_Player.m_RemoteData.user_pet.Find(x => x.pet_code == IDConverter.GetNumericID(tPlayerData.IniTeamList[i].m_CharacterIDAry[4]));
                    m_Player.m_LocalData.m_OwnedTeam[i].dice_code = IDConverter.GetNumericID(tPlayerData.IniTeamList[i].m_DiceID);
                    m_Player.m_LocalData.m_OwnedTeam[i].item_code = string.IsNullOrEmpty(tPlayerData.IniTeamList[i].m_ItemID) ? 0 : IDConverter.GetNumericID(tPlayerData.IniTeamList[i].m_ItemID);
                    m_Player.m_LocalData.m_OwnedTeam[i].bead_code = IDConverter.GetNumericID(tPlayerData.IniTeamList[i].m_OrbID);
                }
            }
            m_Player.m_LocalData.m_CurrentTeam = m_Player.m_LocalData.m_OwnedTeam[0];
        }
        // Kept if already set, so a re-Initial without OnDisable stays on the same team.
        if (m_CurrentEditTeam == null)
        {
            m_CurrentEditTeam = m_Player.m_LocalData.m_CurrentTeam;
        }
        LoadItemResource();
        LoadTeamInfoPanel();
        m_UISelectBadgeWindow.Initial();
        RefreshBadgeImage();

        m_CheckPetList.Clear();
    }

    /// <summary>
    /// Builds the code-to-sprite table. An item's code divided by 100000 picks the icon folder: 3
    /// for Dice, 4 for Item, 5 for Orb; codes in other ranges get no sprite. Each code must appear
    /// once, since SortedDictionary.Add throws on a duplicate key.
    /// </summary>
    void LoadItemResource()
    {
        m_ItemSpriteDic.Clear();
        GameObject tGameObject = null;

        foreach (var tItem in m_Player.m_RemoteData.user_item)
        {
            // Integer division keeps only the leading digits; for example 412345 / 100000 = 4,
            // which selects the Item folder.
            if (tItem.item_code / 100000 == 3)
            {
                tGameObject = MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Dice/" + "Icon_" + IDConverter.GetStringID(tItem.item_code)) as GameObject;
                m_ItemSpriteDic.Add(tItem.item_code, tGameObject.GetComponent<Image>().sprite);
            }
            if (tItem.item_code / 100000 == 4)
            {
                tGameObject = MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Item/" + "Icon_" + IDConverter.GetStringID(tItem.item_code)) as GameObject;
                m_ItemSpriteDic.Add(tItem.item_code, tGameObject.GetComponent<Image>().sprite);
            }
            if (tItem.item_code / 100000 == 5)
            {
                tGameObject = MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Orb/" + "Icon_" + IDConverter.GetStringID(tItem.item_code)) as GameObject;
                m_ItemSpriteDic.Add(tItem.item_code, tGameObject.GetComponent<Image>().sprite);
            }
        }
        tGameObject = MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Item/Icon_Null") as GameObject;
        // Code 0 is the "nothing equipped" value written by the tutorial path, so it maps to the
        // empty icon.
        m_ItemSpriteDic.Add(0, tGameObject.GetComponent<Image>().sprite); //NULL item
    }

    //載入隊伍資訊
    void LoadTeamInfoPanel()
    {
        // Rebuilds all team panels from scratch. Old panel objects are destroyed first so repeated
        // Initial calls don't stack duplicates.
        m_CharacterParamDic.Clear();
        for (int i = 0; i < m_UITeamEditInfoList.Count; i++)
        {
            Destroy(m_UITeamEditInfoList[i].gameObject);
        }
        m_UITeamEditInfoList.Clear();
        foreach (var tTeam in m_Player.m_LocalData.m_OwnedTeam)
        {
            // Each panel is parented under the grid with a zero position and unit scale, so the
            // GridLayoutGroup alone decides where it sits.
            UITeamEditInfoPanelList tPanelList = Instantiate<GameObject>(m_TeamMonsterPrefab).GetComponent<UITeamEditInfoPanelList>();
            tPanelList.transform.SetParent(m_InfoPanelGridTransform);
            tPanelList.transform.localPosition = Vector3.zero;
            tPanelList.transform.localScale = Vector3.one;
            tPanelList.m_UITeamEditPanel = this;
            tPanelList.m_PresentTeam = tTeam;
            tPanelList.Initial();
            m_UITeamEditInfoList.Add(tPanelList);
        }
        m_UISelectItemWindow.Initial();

        // The grid jumps straight to the edit team's slot with no slide. The offset is the team
        // index times the cell width plus spacing, negated so later teams move the grid left. For
        // example, index 2 with 600 width and 40 spacing gives -1280. An index of -1, for a team
        // not in the list, gives +640.
        m_UIScrollRect.StopMovement();
        m_UIScrollRect.enabled = true;
        float tX = m_Player.m_LocalData.m_OwnedTeam.IndexOf(m_CurrentEditTeam) * (m_InfoPanelGrid.cellSize.x + m_InfoPanelGrid.spacing.x) * -1;
        m_InfoPanelGridTransform.anchoredPosition = new Vector2(tX, m_InfoPanelGridTransform.anchoredPosition.y);
        RefreshTotalHP();
        RefeshAllItemImage();
        RefeshTeamTitle();
        // All panel buttons start disabled; UpdateTeamGridPos enables the current team's buttons
        // once it sees the grid in place.
        DisableAllTeamButton();
        m_isOpenCurrentTeamButton = false;
    }
    #endregion

    #region 動畫
    /// <summary>
    /// Reports only whether the grid object is active in the hierarchy, not whether any animation
    /// has finished.
    /// </summary>
    public bool IsTeamEditInfoPanelReady()
    {
        if(m_InfoPanelGridTransform.gameObject.activeInHierarchy == true)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Plays "In" on every team panel, then calls ChangeCaptain and LoadCaptainModel back to back,
    /// so the model loads without waiting for a grid slide.
    /// </summary>
    public void PlayTeamInAnimation()
    {
        for(int i=0; i<m_UITeamEditInfoList.Count; i++)
        {
            m_UITeamEditInfoList[i].m_PanelAnimator.SetTrigger("In");
        }
        ChangeCaptain();
        LoadCaptainModel();
    }
    #endregion

    #region 人物模組相關
    /// <summary>
    /// Opens the gate that ChangeCharacterCoroutine waits on. This is called once the grid has
    /// landed, or right after ChangeCaptain when there is no slide to wait for.
    /// </summary>
    void LoadCaptainModel()
    {
        m_canLoadModel = true;
    }
    /// <summary>
    /// Starts a captain swap. It fires the scene's "Change" animation only if the previous model
    /// finished its entrance. It starts a new coroutine only if the previous one has passed its
    /// load gate; otherwise the coroutine already waiting will load the captain that is current
    /// when the gate opens.
    /// </summary>
    void ChangeCaptain()
    {
        m_canLoadModel = false;
        if (m_isRoleInComplete && !m_isPlayChangeAnimation)
        {
            m_isPlayChangeAnimation = true;
            MonoSingleton<SceneManager>.Instance.m_LobbySceneRoot.m_TeamEditPanel.m_ChangeRoleAnimator.SetTrigger("Change");
        }
        if (m_isLoadModelComplete)
        {
            m_isRoleInComplete = false;
            m_isLoadModelComplete = false;
            // StopAllCoroutines stops every coroutine on this component, not only earlier change
            // coroutines.
            StopAllCoroutines();
            StartCoroutine(ChangeCharacterCoroutine());
        }
    }
    /// <summary>
    /// Steps the model swap: wait for the animator's "CheckPoint" state if a change animation was
    /// fired, destroy the old model, wait for LoadCaptainModel, load the current captain, wait for
    /// it to become active and for the animator to return to "Idle", then start its entrance.
    /// </summary>
    IEnumerator ChangeCharacterCoroutine()
    {
        if (m_isPlayChangeAnimation)
        {
            m_isPlayChangeAnimation = false;
            while (!MonoSingleton<SceneManager>.Instance.m_LobbySceneRoot.m_TeamEditPanel.m_ChangeRoleAnimator.GetCurrentAnimatorStateInfo(0).IsName("CheckPoint"))
            {
                yield return null;
            }
        }

        //destroy previous model
        foreach (Transform tChild in MonoSingleton<SceneManager>.Instance.m_LobbySceneRoot.m_TeamEditPanel.m_CaptainTranform)
        {
            Destroy(tChild.gameObject);
        }
        //wait for checkpoint
        while (!m_canLoadModel)
        {
            yield return null;
        }
        // Set before loading so that a ChangeCaptain arriving during the remaining waits can start
        // a fresh coroutine.
        m_isLoadModelComplete = true;
        //load role model
        GameObject tModelObj = MonoSingleton<ModelManager>.Instance.LoadModelAndSetPositionAndAndSetScaleAndRotate
            (IDConverter.GetStringID(m_CurrentEditTeam.captain), MonoSingleton<SceneManager>.Instance.m_LobbySceneRoot.m_TeamEditPanel.m_CaptainTranform, Vector3.one, Vector3.zero); 
        //wait for model chage over
        while (!tModelObj.activeInHierarchy)
        {
            yield return null;
        }
        //wait for animation play over
        while (!MonoSingleton<SceneManager>.Instance.m_LobbySceneRoot.m_TeamEditPanel.m_ChangeRoleAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
        {
            yield return null;
        }
        //play role in animation
        tModelObj.GetComponentInChildren<Animator>().SetBool("Monster_In", true);
        m_isRoleInComplete = true;
    }
    #endregion

    #region 更新資訊
    /// <summary>
    /// Team HP is the captain's base health, plus battle_rank minus battle_rank / ADV_RANK_BASE in
    /// integer math, plus the health of pet slots 0 to 3. For example, if ADV_RANK_BASE were 10, a
    /// rank of 25 would add 25 - 2 = 23. Each of the four pet codes must be a key in
    /// m_CharacterParamDic, or the indexer throws.
    /// </summary>
    public void RefreshTotalHP()
    {
        int playerHPBonus = MonoSingleton<Player>.Instance.m_RemoteAttData.battle_rank;
        int tTotalHP = MonoSingleton<DataCenter>.Instance.GetCharacterParam(IDConverter.GetStringID(m_CurrentEditTeam.captain)).m_HealthPoint + 
            (playerHPBonus - (playerHPBonus / GameSetting.ADV_RANK_BASE));
        for (int i = 0; i < 4; i++)
        {
            tTotalHP += m_CharacterParamDic[m_CurrentEditTeam.pet_list[i].pet_code].m_HealthPoint;
        }
        m_TeamTotalHPText.text = tTotalHP.ToString();
    }
    /// <summary>
    /// The language key is "TeamName" plus the characters at positions 3 and 4 of the captain's
    /// string ID; for example, characters "07" give "TeamName07". The font is applied before the
    /// text.
    /// </summary>
    public void RefeshTeamTitle()
    {
        string tStringID = IDConverter.GetStringID(m_CurrentEditTeam.captain);
        string tLangID = "TeamName" + tStringID.Substring(3, 2);
        LanguageParser.GetCurrentFont(m_TeamTitleText);
        m_TeamTitleText.text = LanguageParser.GetText(tLangID);
    }
    #endregion

    #region 隊伍底板滾動
    /// <summary>
    /// Runs every frame from Update. The target x is the same slot offset used in
    /// LoadTeamInfoPanel. The grid moves only while m_isGoing is set, so during a drag it follows
    /// the ScrollRect instead.
    /// </summary>
    void UpdateTeamGridPos()
    {
        float tX = m_Player.m_LocalData.m_OwnedTeam.IndexOf(m_CurrentEditTeam) * (m_InfoPanelGrid.cellSize.x + m_InfoPanelGrid.spacing.x) * -1;
        Vector2 tMovePos = new Vector2(tX, m_InfoPanelGridTransform.anchoredPosition.y);

        // This compares the floats exactly. A grid within 1 unit but not exactly on target stays
        // in this branch, where the arrival work still happens.
        if (m_InfoPanelGridTransform.anchoredPosition.x != tX)
        {
            m_DistancePosition = Vector2.Distance(m_InfoPanelGridTransform.anchoredPosition, tMovePos);
            if (m_isGoing)
            {
                // Speed is scaled by frame time, so motion is frame-rate independent; at 3000 and
                // 60 fps the grid moves 50 units per frame.
                m_MoveSpeed = m_CutoverSpeed * Time.deltaTime;
                m_InfoPanelGridTransform.anchoredPosition = Vector2.MoveTowards(m_InfoPanelGridTransform.anchoredPosition, tMovePos, m_MoveSpeed);
            }
            // Counts as arrived within 1 unit, which triggers the team refresh deferred by
            // SetCurrentTeam and reopens the model gate.
            if (Mathf.Abs(m_InfoPanelGridTransform.anchoredPosition.x - tX) <= 1)
            {
                if (m_isNeedRefreshItem)
                {
                    m_isNeedRefreshItem = false;
                    RefreshTotalHP();
                    RefreshItemByChangeTeam();
                    RefreshBadgeImage();
                    RefeshTeamTitle();
                    LoadCaptainModel();
                }
                if (m_isOpenCurrentTeamButton == false)
                {
                    OpenCurrentTeamButton();
                    m_isOpenCurrentTeamButton = true;
                }
            }
        }
        else
        {
            // On exact arrival, sliding stops and the ScrollRect is re-enabled (SetCurrentTeam
            // disabled it), unless a drag is still in progress.
            m_isGoing = false;
            if (!m_isDraging)
            {
                m_UIScrollRect.enabled = true;
            }
            if (m_isOpenCurrentTeamButton == false)
            {
                OpenCurrentTeamButton();
                m_isOpenCurrentTeamButton = true;
            }
        }
    }

    /// <summary>
    /// 開啟目前隊伍的按鈕
    /// </summary>
    public void OpenCurrentTeamButton()
    {
        //set current team button
        for (int i = 0; i < m_UITeamEditInfoList.Count; i++)
        {
            if (m_UITeamEditInfoList[i].m_PresentTeam == m_CurrentEditTeam)
            {
                for (int j = 0; j < m_UITeamEditInfoList[i].m_UITeamEditInfoPanelAry.Length; j++)
                {
                    m_UITeamEditInfoList[i].m_UITeamEditInfoPanelAry[j].m_PanelButton.enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// 關閉所有隊伍的按鈕
    /// </summary>
    public void DisableAllTeamButton()
    {
        //set all team button
        for (int i = 0; i < m_UITeamEditInfoList.Count; i++)
        {
            for (int j = 0; j < m_UITeamEditInfoList[i].m_UITeamEditInfoPanelAry.Length; j++)
            {
                m_UITeamEditInfoList[i].m_UITeamEditInfoPanelAry[j].m_PanelButton.enabled = false;
            }
        }
    }
    #endregion

    #region 隊伍底板滾動API
    /// <summary>
    /// Treats _Position.x as a 0..1 fraction across the teams. For example, with 5 teams, x = 0.6
    /// rounds 2.4 to index 2. Overscroll values such as x = -0.2 round to -1 and are rejected by
    /// the bounds check. Ignored while sliding, so the auto-move doesn't reselect teams.
    /// </summary>
    public void OnScrollMove(Vector2 _Position)
    {
        if(m_isGoing)
        {
            return;
        }
        int tMoveIndex = Mathf.RoundToInt(_Position.x * (m_Player.m_LocalData.m_OwnedTeam.Count - 1));
        if (tMoveIndex >= 0 && tMoveIndex < m_Player.m_LocalData.m_OwnedTeam.Count)
        {
            SetCurrentTeam(m_Player.m_LocalData.m_OwnedTeam[tMoveIndex]);
        }
    }
    /// <summary>
    /// Does nothing when _Team equals the current edit team. Otherwise it writes the player's
    /// current team, hides the item buttons, and starts the captain swap. It then locks input by
    /// disabling buttons and the ScrollRect and starts the slide; the rest of the refresh waits for
    /// arrival.
    /// </summary>
    public void SetCurrentTeam(team _Team)
    {
        if(!_Team.Equals(m_CurrentEditTeam))
        {
            m_Player.m_LocalData.m_CurrentTeam = _Team;
            m_CurrentEditTeam = _Team;
            m_isNeedRefreshItem = true;
            m_ItemInOutAnimator.SetBool("ItemChange_InOut", true);
            ChangeCaptain();

            // Sound effect ID passed unchanged to the audio manager.
            MonoSingleton<AudioManager>.Instance.PlayFlowSE(24);

            DisableAllTeamButton();
            m_isOpenCurrentTeamButton = false;
            m_isGoing = true;
            m_UIScrollRect.enabled = false;
        }
    }
    #endregion

    #region 道具寵物長相更新
    /// <summary>
    /// 更換隊伍時刷新道具圖片
    /// 由設置隊伍時使用，並關閉動畫
    /// </summary>
    void RefreshItemByChangeTeam()
    {
        if (m_ItemSpriteDic.Count > 0)
        {
            if (m_ItemSpriteDic.ContainsKey(m_CurrentEditTeam.item_code))
            {
                UISelectItemButton tUISelectItemButton = m_ItemButtonObj.GetComponent<UISelectItemButton>();
                tUISelectItemButton.m_ItemImageComponent.sprite = m_ItemSpriteDic[m_CurrentEditTeam.item_code];
                tUISelectItemButton.m_ItemCode = m_CurrentEditTeam.item_code;
            }
            if (m_ItemSpriteDic.ContainsKey(m_CurrentEditTeam.dice_code))
            {
                UISelectItemButton tUISelectItemButton = m_DiceButtonObj.GetComponent<UISelectItemButton>();
                tUISelectItemButton.m_ItemImageComponent.sprite = m_ItemSpriteDic[m_CurrentEditTeam.dice_code];
                tUISelectItemButton.m_ItemCode = m_CurrentEditTeam.dice_code;
            }
            if (m_ItemSpriteDic.ContainsKey(m_CurrentEditTeam.bead_code))
            {
                UISelectItemButton tUISelectItemButton = m_OrbButtonObj.GetComponent<UISelectItemButton>();
                tUISelectItemButton.m_ItemImageComponent.sprite = m_ItemSpriteDic[m_CurrentEditTeam.bead_code];
                tUISelectItemButton.m_ItemCode = m_CurrentEditTeam.bead_code;
            }
        }
        m_ItemInOutAnimator.SetBool("ItemChange_InOut", false);
    }

    /// <summary>
    /// Used after the dice is changed from the selection window. It plays the button's change
    /// animation and sound only when the new code has a sprite; otherwise nothing happens.
    /// </summary>
    public void RefreshDiceImage()
    {
        if (m_ItemSpriteDic.Count > 0 && m_ItemSpriteDic.ContainsKey(m_CurrentEditTeam.dice_code))
        {
            UISelectItemButton tUISelectItemButton = m_DiceButtonObj.GetComponent<UISelectItemButton>();
            tUISelectItemButton.m_ItemImageComponent.sprite = m_ItemSpriteDic[m_CurrentEditTeam.dice_code];
            tUISelectItemButton.m_ItemCode = m_CurrentEditTeam.dice_code;
            m_DiceChangeAnimator.SetTrigger("Btn_Change");
            MonoSingleton<AudioManager>.Instance.PlayFlowSE(14);
        }
    }
    public void RefreshOrbImage()
    {
        if (m_ItemSpriteDic.Count > 0 && m_ItemSpriteDic.ContainsKey(m_CurrentEditTeam.bead_code))
        {
            UISelectItemButton tUISelectItemButton = m_OrbButtonObj.GetComponent<UISelectItemButton>();
            tUISelectItemButton.m_ItemImageComponent.sprite = m_ItemSpriteDic[m_CurrentEditTeam.bead_code];
            tUISelectItemButton.m_ItemCode = m_CurrentEditTeam.bead_code;
            m_OrbChangeAnimator.SetTrigger("Btn_Change");
            MonoSingleton<AudioManager>.Instance.PlayFlowSE(14);
        }
    }
    public void RefreshItemImage()
    {
        // Besides the animation and sound, this advances the team-edit tutorial while that
        // tutorial is active. The indicator below is refreshed even when the code has no sprite.
        if (m_ItemSpriteDic.Count > 0 && m_ItemSpriteDic.ContainsKey(m_CurrentEditTeam.item_code))
        {
            UISelectItemButton tUISelectItemButton = m_ItemButtonObj.GetComponent<UISelectItemButton>();
            tUISelectItemButton.m_ItemImageComponent.sprite = m_ItemSpriteDic[m_CurrentEditTeam.item_code];
            tUISelectItemButton.m_ItemCode = m_CurrentEditTeam.item_code;
            m_ItemChangeAnimator.SetTrigger("Btn_Change");
            MonoSingleton<AudioManager>.Instance.PlayFlowSE(14);
            
            if (m_Player.m_TutorialProgress == TutorialProgress.TutorialProgressTeamEdit)
            {
                StartCoroutine(m_LobbyStage.TeamEditTutorial_4());
            }
        }
        RefreshEquipItemIndicator();
    }

    /// <summary>
    /// Shows the indicator only when no usable item is equipped and the player holds some item in
    /// the 4xxxxx range with a positive amount. "No usable item" means code 0, or an owned entry
    /// with amount 0. A code absent from user_item makes Find return null, and null == 0 is false,
    /// so that item counts as equipped.
    /// </summary>
    public void RefreshEquipItemIndicator()
    {
        int equipped = m_CurrentEditTeam.item_code;
        bool isNoItemEquipped = (equipped == 0 || m_Player.m_RemoteData.user_item.Find(x => x.item_code == equipped)?.item_amount == 0);
        bool hasItemNotEquipped = (m_Player.m_RemoteData.user_item.Any(_item => _item.item_code / 100000 == 4 && _item.item_amount > 0));

        m_EquipItemIndicatorRoot?.gameObject.SetActive(isNoItemEquipped && hasItemNotEquipped);
    }

    /// <summary>
    /// Same updates as RefreshItemByChangeTeam but without touching the in/out animator; used when
    /// the panels are first built.
    /// </summary>
    void RefeshAllItemImage()
    {
        if (m_ItemSpriteDic.Count > 0)
        {
            if (m_ItemSpriteDic.ContainsKey(m_CurrentEditTeam.dice_code))
            {
                UISelectItemButton tUISelectItemButton = m_DiceButtonObj.GetComponent<UISelectItemButton>();
                tUISelectItemButton.m_ItemImageComponent.sprite = m_ItemSpriteDic[m_CurrentEditTeam.dice_code];
                tUISelectItemButton.m_ItemCode = m_CurrentEditTeam.dice_code;
            }
            if (m_ItemSpriteDic.ContainsKey(m_CurrentEditTeam.bead_code))
            {
                UISelectItemButton tUISelectItemButton = m_OrbButtonObj.GetComponent<UISelectItemButton>();
                tUISelectItemButton.m_ItemImageComponent.sprite = m_ItemSpriteDic[m_CurrentEditTeam.bead_code];
                tUISelectItemButton.m_ItemCode = m_CurrentEditTeam.bead_code;
            }
            if (m_ItemSpriteDic.ContainsKey(m_CurrentEditTeam.item_code))
            {
                UISelectItemButton tUISelectItemButton = m_ItemButtonObj.GetComponent<UISelectItemButton>();
                tUISelectItemButton.m_ItemImageComponent.sprite = m_ItemSpriteDic[m_CurrentEditTeam.item_code];
                tUISelectItemButton.m_ItemCode = m_CurrentEditTeam.item_code;
            }
        }
        RefreshEquipItemIndicator();
    }

    /// <summary>
    /// The badge sprite index comes from the same two ID characters as the team title; for example,
    /// "07" selects m_HeroIcon[7]. The value must fall within the array.
    /// </summary>
    public void RefreshBadgeImage()
    {
        string tStringID = IDConverter.GetStringID(m_CurrentEditTeam.captain);
        m_BadgeButtonImage.sprite = m_HeroIcon[int.Parse(tStringID.Substring(3, 2))];
    }
    #endregion

    #region 關閉介面
    /// <summary>
    /// Clearing the edit team here makes the next Initial start from the player's saved current
    /// team.
    /// </summary>
    void OnDisable()
    {
        m_UISelectMonsterWindow.ReleasePanel();
        m_CurrentEditTeam = null;
    }
    #endregion

    #region 按鈕呼叫事件
    public void ScrollRectBeginDrag()
    {
        m_isDraging = true;
    }
    /// <summary>
    /// Ending a drag lets UpdateTeamGridPos pull the grid onto the slot of the current edit team.
    /// OnScrollMove may already have changed that team during the drag.
    /// </summary>
    public void ScrollRectEndDrag()
    {
        m_isGoing = true;
        m_isDraging = false;
    }
    public void GoToPreviousTeam()
    {
        // Set even at the first team, where no switch happens, so a grid left partway by a drag is
        // still pulled back to its slot.
        m_isGoing = true;
        int tMoveIndex = m_Player.m_LocalData.m_OwnedTeam.IndexOf(m_CurrentEditTeam) - 1;
        if (tMoveIndex >= 0)
        {
            SetCurrentTeam(m_Player.m_LocalData.m_OwnedTeam[tMoveIndex]);
        }
    }
    public void GoToNextTeam()
    {
        m_isGoing = true;
        int tMoveIndex = m_Player.m_LocalData.m_OwnedTeam.IndexOf(m_CurrentEditTeam) + 1;
        if (tMoveIndex < m_Player.m_LocalData.m_OwnedTeam.Count)
        {
            SetCurrentTeam(m_Player.m_LocalData.m_OwnedTeam[tMoveIndex]);
        }
    }
    /// <summary>
    /// 開啟更換道具視窗
    /// </summary>
    public void OpenChangeItemWindow()
    {
        m_UISelectItemWindow.ShowItemWindow();
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(15);
    }
    /// <summary>
    /// 開啟更換骰子視窗
    /// </summary>
    public void OpenChangeDiceWindow()
    {
        m_UISelectItemWindow.ShowDiceWindow();
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(15);
    }
    /// <summary>
    /// 開啟更換Orb視窗
    /// </summary>
    public void OpenChangeOrbWindow()
    {
        m_UISelectItemWindow.ShowOrbWindow();
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(15);
    }
    /// <summary>
    /// 點擊離開選隊介面
    /// </summary>
    public void QuitEdit()
    {
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(24);
        foreach (Transform tChild in MonoSingleton<SceneManager>.Instance.m_LobbySceneRoot.m_TeamEditPanel.m_CaptainTranform)
        {
            tChild.gameObject.GetComponentInChildren<Animator>().SetBool("Hero_In", false);
        }
        for(int i=0; i<m_UITeamEditInfoList.Count; i++)
        {
            m_UITeamEditInfoList[i].m_PanelAnimator.SetTrigger("Out");
        }
        m_isQuitTeamEdit = true;
        if (m_Player.m_LocalData.m_NewCharacterIDList != null)
        {
            for (int i = 0; i < m_CheckPetList.Count; i++)
            {
                // List.Remove drops only the first matching entry, so a pet listed twice keeps one
                // entry.
                if (m_Player.m_LocalData.m_NewCharacterIDList.Exists(x => x == m_CheckPetList[i]))
                {
                    m_Player.m_LocalData.m_NewCharacterIDList.Remove(m_CheckPetList[i]);
                }
            }
        }
        //回復上一階段
        switch (m_PrePhase)
        {
            case LobbyStage.PhaseList.MainMenu:
                m_LobbyStage.ChangePhaseToMainMenuFromTeamEdit();
                break;
            case LobbyStage.PhaseList.SelectTeam:
                m_LobbyStage.ChangePhaseToSelectTeamFromTeamEdit();
                break;
            case LobbyStage.PhaseList.SelectTeamStory:
                m_LobbyStage.ChangePhaseToSelectTeamStoryFromTeamEdit();
                break;
        }
    }
    /// <summary>
    /// 怪物swap操作
    /// </summary>
    public void SwapMonsterAction(int _PetIdx1, int _PetIdx2)
    {
        UITeamEditInfoPanel tPanel1 = m_CurrentEditInfoTeamList.m_UITeamEditInfoPanelAry[_PetIdx1];
        UITeamEditInfoPanel tPanel2 = m_CurrentEditInfoTeamList.m_UITeamEditInfoPanelAry[_PetIdx2];

        // Pet codes are captured before the data writes below, so each slot receives the other's
        // original pet.
        int tPetCode1 = tPanel1.m_PresentTeam.pet_list[_PetIdx1].pet_code;
        Image tImage1 = Instantiate<Image>(tPanel1.m_RoleImage);
        int tPetCode2 = tPanel1.m_PresentTeam.pet_list[_PetIdx2].pet_code;
        Image tImage2 = Instantiate<Image>(tPanel2.m_RoleImage);

        tPanel1.RefreshCharacterInfo(tPanel2.m_PresentTeam.pet_list[_PetIdx2].pet_code, tImage2);
        tPanel2.RefreshCharacterInfo(tPanel1.m_PresentTeam.pet_list[_PetIdx1].pet_code, tImage1);

        //update player data
        m_Player.m_LocalData.m_CurrentTeam.pet_list[_PetIdx1] = m_Player.m_RemoteData.user_pet.Find(x => x.pet_code == tPetCode2);
        m_Player.m_LocalData.m_CurrentTeam.pet_list[_PetIdx2] = m_Player.m_RemoteData.user_pet.Find(x => x.pet_code == tPetCode1);
        //update team total hp
        RefreshTotalHP();
        //play effect
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(14);

        Destroy(tImage1.gameObject);
        Destroy(tImage2.gameObject);
    }
    /// <summary>
    /// 改變怪物
    /// </summary>
    public void ChangeMonsterAction(int _PetCode, Image _Image, int _Idx)
    {
        m_CurrentEditInfoPanel.RefreshCharacterInfo(_PetCode, _Image);
        m_Player.m_LocalData.m_CurrentTeam.pet_list[_Idx] = m_Player.m_RemoteData.user_pet.Find(x => x.pet_code == _PetCode);
        RefreshTotalHP();
        
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(14);
    }
    /// <summary>
    /// 開啟更換隊長視窗
    /// </summary>
    public void OpenCaptainWindow()
    {
        m_UISelectBadgeWindow.ShowWindow();
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(15);
    }
    /// <summary>
    /// 點開角色圖騰
    /// </summary>
    public void OpenRoleBookWindow(int _PetIdx)
    {
        m_UISelectMonsterWindow.ShowWindow(_PetIdx);
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(15);
    }
    /// <summary>
    /// 顯示英雄數值面板
    /// </summary>
    public void ShowHeroInfo()
    {
        // Opens the hero data page for the captain's UserRole. Its callback calls ChangeCaptain
        // and LoadCaptainModel together, so the model reloads at once with no slide to wait for,
        // and resets the model's rotation.
        MonoSingleton<UIManager>.Instance.m_UILobby.m_UIHeroRoleDataPanel.OpenPage(
            m_Player.m_RemoteData.user_role.Find(x => x.role_code == m_CurrentEditTeam.captain),
            (UserRole _role) =>
            {
                ChangeCaptain();
                LoadCaptainModel();
                MonoSingleton<SceneManager>.Instance.m_LobbySceneRoot.m_TeamEditPanel.m_CaptainTranform.localRotation = Quaternion.identity;
            });

        MonoSingleton<AudioManager>.Instance.PlayFlowSE(15);
    }
    #endregion
}
