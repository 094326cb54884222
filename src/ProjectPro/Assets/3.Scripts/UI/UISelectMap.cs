using Assets.OO.Scripts.RemoteConfig;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UISelectMap : MonoBehaviour
{
    [Header("Runtime Ref")]
    public Player m_Player;
    public LobbyStage m_LobbyStage;
    public SocketNetManager m_SocketNetManeger;
    public DataCenter m_DataCenter;
    public LobbySceneRoot m_LobbySceneRoot;
    public GameObject WorldUIRoot;
    public GameObject WorldSceneUIRoot;
    public UIWorldRoot m_UIWorldRoot;
    public GameObject m_StoryShowObj;

    [Header("Runtime 參數")]
    public string m_WorldID;

    public int difficulty;

    public long m_FinfishTime = -1;

    public bool m_PlayGoToNextWorld;

    [Header("Editor Ref")]
    public Transform m_ScrollMapDummy;
    public Camera m_UILobbyCam;
    public UIFBIcon PlayerIconPrefab;
    public GameObject m_StroyShowDummy;
    public UIStagePrizeWindow m_UIStagePrizeWindow;
    public Text m_RemainTimeText;

    [SerializeField]
    private List<Toggle> difficultyToggles;

    [Header("Editor Param.")]
    [Tooltip("是否開啟所有關卡 Default = False")]
    public bool m_EnableAllStage;

    [HideInInspector]
    public StageSetting m_StageSetting;

    private DateTime m_TargetDateCache = DateTime.MaxValue; 
    private DateTime m_TargetDate { 
        get => m_TargetDateCache; 
        set => m_TargetDateCache = value; 
    }
    private bool m_isInStoryAnim = false;
    private Vector3 m_DummyPosition = Vector3.zero;

    private GameObject m_MapObj = null;

    private string m_StageSettingWorldID = null;

    void Awake()
    {
        m_Player = MonoSingleton<Player>.Instance;
        m_SocketNetManeger = MonoSingleton<SocketNetManager>.Instance;
        m_LobbySceneRoot = MonoSingleton<SceneManager>.Instance.m_LobbySceneRoot;
        m_LobbyStage = MonoSingleton<StageManager>.Instance.m_LobbyStage;
        // Loaded with the world ID as it is at Awake. CheckStageSetting reloads if the ID changes
        // later.
        m_StageSetting = StageSetting.Load(m_WorldID);
        m_StageSettingWorldID = m_WorldID;
    }
    private void OnEnable()
    {
        // 跟Story有關
        m_isInStoryAnim = false;
        m_UIStagePrizeWindow.m_StageSetting = m_StageSetting;
        int i_WorldID = int.Parse(m_WorldID);

        // The world is added to the opened list at once, so enabling again does not replay the
        // story. int.Parse throws if m_WorldID is not numeric.
        if (!m_Player.m_LocalData.m_OpenedWorldList.Contains(i_WorldID))
        {
            m_isInStoryAnim = true;
            StartCoroutine(WaitStoryPlay());
            m_Player.m_LocalData.m_OpenedWorldList.Add(i_WorldID);
        }
    }

    void Start()
    {
        RefreshSceneDifficultyAnimator();
    }

    private IEnumerator WaitStoryPlay()
    {
        yield return new WaitForSeconds(0.7f);

        // For world "2" this gives "Chapter/Chapter02/StoryImage_02". The "0" is always prefixed.
        var _AssetName = "Chapter/Chapter0" + m_WorldID + "/StoryImage_0" + m_WorldID;
        m_StoryShowObj = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset(_AssetName)) as GameObject;
        var _RectTransform = m_StoryShowObj.GetComponent<RectTransform>();
        m_StoryShowObj.transform.SetParent(m_StroyShowDummy.transform);
        m_StoryShowObj.gameObject.SetActive(true);
        Animator _PlayeringAnimator = m_StoryShowObj.GetComponent<Animator>(); ;
        _RectTransform.localScale = Vector3.one;
        _RectTransform.localPosition = new Vector3(0f, 0f, -100f);
        _RectTransform.offsetMax = Vector2.zero;
        _RectTransform.offsetMin = Vector2.zero;
        MonoSingleton<AudioManager>.Instance.BGMFlowVolumeSub();
        MonoSingleton<UIManager>.Instance.m_UILoading.LoadingScreenFadeOut();

        AudioSource _AudioSource = m_StoryShowObj.GetComponent<AudioSource>();
        if (m_Player.m_LocalData.m_IsMusicOn)
        {
            _AudioSource.volume = 1f;
        }
        else
        {
            _AudioSource.volume = 0f;
        }
        // Waits until the animator leaves its "Story" state on layer 0.
        while (_PlayeringAnimator.GetCurrentAnimatorStateInfo(0).IsName("Story") == true)
        {
            yield return null;
        }
        m_StoryShowObj.gameObject.SetActive(false);
        MonoSingleton<AudioManager>.Instance.BGMFlowVolumeUp();
        m_isInStoryAnim = false;
    }

    public bool IsInStroyAnim()
    {
        return m_isInStoryAnim;
    }

    void Update()
    {
        m_RemainTimeText.text = GetTimeSpan();

        // Escape is handled only once the lobby page change is done and the phase is BrowseMap. A
        // press first skips the story, then closes the prize window, and otherwise goes to the
        // main menu.
        if (MonoSingleton<StageManager>.Instance.IsLobbyPageUIChangeComplete()
        && (MonoSingleton<StageManager>.Instance.m_LobbyStage.m_CurrentPhase == LobbyStage.PhaseList.BrowseMap))
        {
            if (m_isInStoryAnim)
            {
                if (MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
                {
                    // Does the same as the end of WaitStoryPlay, so the BGM volume goes back up.
                    m_StoryShowObj.gameObject.SetActive(false);
                    MonoSingleton<AudioManager>.Instance.BGMFlowVolumeUp();
                    m_isInStoryAnim = false;
                }
            }
            else if (m_UIStagePrizeWindow.IsShowWindow())
            {
                if (m_UIStagePrizeWindow.IsAnimatorStateReady() && MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
                {
                    m_UIStagePrizeWindow.CloseWindow();
                }
            }
            else
            {
                if (MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
                {
                    GoToMainMenu();
                }
            }
        }
    }

    public string GetTimeSpan()
    {
        // FinishTime is compared with UtcNow, so it needs to be a UTC time. The default MaxValue
        // gives a very large day count.
        TimeSpan _TimeSpan = m_TargetDate - DateTime.UtcNow;

        if (_TimeSpan.TotalSeconds > 0)
        {
            // Only the largest unit is shown: 1 day 3 hours shows days, 2 hours 10 minutes shows
            // hours, and 45 seconds shows 0 minutes.
            if (_TimeSpan.Days > 0)
            {
                return $"{LanguageParser.GetText("Remain")} {_TimeSpan.Days}{LanguageParser.GetText("Day")}";
            }
            else if (_TimeSpan.Hours > 0)
            {
                return $"{LanguageParser.GetText("Remain")} {_TimeSpan.Hours}{LanguageParser.GetText("Hour")}";
            }
            else
            {
                return $"{LanguageParser.GetText("Remain")} {_TimeSpan.Minutes}{LanguageParser.GetText("Minute")}";
            }
        }
        else
        {
            // Reached when the target time has passed.
            return $"{LanguageParser.GetText("Remain")} 0{LanguageParser.GetText("Minute")}";
        }
    }

    public void Initial()
    {
        //先加載地圖資料
        Debug.Log($"{m_WorldID}");
        var _prefab = "Chapter/Chapter0" + m_WorldID + "/StoryMap_0" + m_WorldID;
        m_MapObj = Instantiate<GameObject>(MonoSingleton<ResourceManager>.Instance.LoadAsset<GameObject>(_prefab));
        // The map prefab must keep its world UI as child 0 and its scene UI as child 1.
        WorldUIRoot = m_MapObj.transform.GetChild(0).gameObject;
        WorldSceneUIRoot = m_MapObj.transform.GetChild(1).gameObject;
        m_Player = MonoSingleton<Player>.Instance;
        m_SocketNetManeger = MonoSingleton<SocketNetManager>.Instance;
        m_LobbyStage = MonoSingleton<StageManager>.Instance.m_LobbyStage;
        m_DataCenter = MonoSingleton<DataCenter>.Instance;

        m_UIWorldRoot = WorldUIRoot.GetComponent<UIWorldRoot>();

        if (m_LobbySceneRoot == null)
        {
            m_LobbySceneRoot = MonoSingleton<SceneManager>.Instance.m_LobbySceneRoot;
        }

        WorldUIRoot.transform.SetParent(m_ScrollMapDummy.transform);
        WorldUIRoot.transform.localScale = Vector3.one;
        WorldUIRoot.transform.localPosition = Vector3.zero;

        // 場景特效ui掛到大廳場景下
        WorldSceneUIRoot.transform.SetParent(MonoSingleton<SceneManager>.Instance.m_LobbySceneRoot.m_StoryPanel.m_MapRootTransform);
        WorldSceneUIRoot.transform.localPosition = Vector3.zero;
        WorldSceneUIRoot.transform.localScale = Vector3.one;

        IniPlayerIcon(true);

        RefreshBounsStageStatus();

        RefreshDifficultyToggleInteractive();

        // The countdown shown in Update reads this value.
        m_TargetDate = MonoSingleton<DataCenter>.Instance.m_SingleStageData.FinishTime;
    }

    private void IniPlayerIcon(bool isInitial = false)
    {
        if (WorldUIRoot == null)
        {
            return;
        }

        UIWorldRoot _WorldUIRoot = WorldUIRoot.GetComponent<UIWorldRoot>();

        int worldIDAsNumber = int.Parse(m_WorldID);

        // map_id packs world and slot as 1100000 + world*1000 + slot, so 1102017 is world 2, slot
        // 17. Each difficulty owns 15 slots, e.g. difficulty 1 covers slots 16 to 30.
        var stageListBelongWorld = m_Player.m_RemoteData.map_stage.FindAll(x => (x.map_id - 1100000) / 1000 == worldIDAsNumber);

        (int rangeMin, int rangeMax) slotRange = (difficulty * 15 + 1, difficulty * 15 + 15);


        stageListBelongWorld = stageListBelongWorld.FindAll(_mapStage => _mapStage.map_id % 1000 >= slotRange.rangeMin && _mapStage.map_id % 1000 <= slotRange.rangeMax);

        // A score of 5000 or more counts as cleared. This counts clears plus one, not which stages
        // were cleared, so buttons unlock from the first one onwards.
        int passStage = stageListBelongWorld.Where(_mapStage => _mapStage.map_score >= 5000).Count() + 1;

        // The window gets the unclamped value, which can be 16 once all 15 stages are cleared.
        m_UIStagePrizeWindow.m_PassStage = passStage;

        // The clamp keeps the focus index on one of buttons 1 to 15.
        passStage = Mathf.Min(passStage, 15);

        // Buttons 1 to 15 are the regular slots of the current difficulty. Button 16 is left to
        // RefreshBounsStageStatus.
        for (int i = 1; i <= 15; ++i)
        {
            var _Button = _WorldUIRoot.m_StageButtonAry[i].m_ButtonComponent;

            _Button.interactable = i <= passStage;

            _WorldUIRoot.m_StageButtonAry[i].DisableFocus();

            int StageNumID = IDConverter.GetNumericID(_WorldUIRoot.m_StageButtonAry[i].m_StageID);

            var _playerStageData = stageListBelongWorld.Find(x => x.map_id == StageNumID);
            _WorldUIRoot.m_StageButtonAry[i].m_PlayerStageData = _playerStageData;

            { // 獎勵提示部分
                bool showReward = false;
                int diamond = 0;
                // This only reloads when the world ID differs from the one the cached setting was
                // loaded for.
                CheckStageSetting();
                // StageList is zero-based while slots are one-based, hence the -2. For difficulty
                // 1 and button 1 this is index 15, the 16th entry. A shorter list gives null and
                // no tip.
                StageSettingData stageSettingData = m_StageSetting.StageList.ElementAtOrDefault(slotRange.rangeMin + i - 2);
                if (stageSettingData != null)
                {
                    diamond = stageSettingData.GetMergedPassBonus().Diamond;
                    // A tip shows only for rewards of at least 5 diamonds on stages with no record
                    // or a score below 5000.
                    showReward = diamond >= 5 && (_playerStageData == null || _playerStageData.map_score < 5000);
                }
                _WorldUIRoot.m_StageButtonAry[i].SetRewardTip(showReward, diamond);
            }
        }

        // This must come after the loop, which turns focus off on every button.
        _WorldUIRoot.m_StageButtonAry[passStage].EnableFocus();

        if(isInitial)
        {
            // The first call places the buttons on their scene markers so the button position read
            // below is current. The second call follows the dummy to its new spot.
            MoveSceneMapUI(Vector2.zero);
            m_ScrollMapDummy.transform.localPosition = -1 * _WorldUIRoot.m_StageButtonAry[passStage].m_RectTransform.localPosition;
            MoveSceneMapUI(Vector2.zero);
        }
    }

    private void CheckStageSetting()
    {
        if(m_StageSetting != null && m_StageSettingWorldID == m_WorldID)
        {
            return;
        }

        m_StageSetting = StageSetting.Load(m_WorldID);
        m_StageSettingWorldID = m_WorldID;
        m_UIStagePrizeWindow.m_StageSetting = m_StageSetting;
    }

    public void MoveScrollDummy()
    {
        ScrollRectMoveTypeElastic();
    }

    void ScrollRectMoveTypeElastic()
    {
        GetComponent<ScrollRect>().movementType = ScrollRect.MovementType.Elastic;

        m_isMoveDummyComplete = false;

        // Methods are called by name string, so renaming them breaks the chain with no compile
        // error. Completion stays false for about 1.3 seconds, from this call until
        // ScrollRectMoveEnd.
        Invoke("ScrollRectMoveTypeClamped", 1f);

    }

    void ScrollRectMoveTypeClamped()
    {
        GetComponent<ScrollRect>().movementType = ScrollRect.MovementType.Clamped;

        // The position is saved before zeroing and restored 0.3 seconds later.
        m_DummyPosition = m_ScrollMapDummy.transform.localPosition;

        m_ScrollMapDummy.transform.localPosition = Vector3.zero;

        Invoke("ScrollRectMoveEnd", 0.3f);
    }

    void ScrollRectMoveEnd()
    {
        m_ScrollMapDummy.transform.localPosition = m_DummyPosition;

        m_isMoveDummyComplete = true;
    }

    public bool IsMoveScrollComplete()
    {
        return m_isMoveDummyComplete;
    }

    bool m_isMoveDummyComplete = false;

    public void ReleaseMapResources()
    {
        //文字要先釋放
        foreach (Transform item in m_ScrollMapDummy)
        {
            Destroy(item.gameObject);
        }

        // Destroy is deferred to the end of the frame, so the fields are nulled here to stop later
        // calls seeing the old objects.
        if (WorldUIRoot)
        {
            Destroy(WorldUIRoot);
            WorldUIRoot = null;
        }

        if (WorldSceneUIRoot)
        {
            Destroy(WorldSceneUIRoot);
            WorldSceneUIRoot = null;
        }

        if (m_MapObj)
        {
            Destroy(m_MapObj);
            m_MapObj = null;
        }

        m_ScrollMapDummy.transform.localPosition = Vector3.zero;


        // The scene name comes from the map panel's world ID, not from this component's m_WorldID.
        if (UnityEngine.SceneManagement.SceneManager.GetSceneByName("World" + MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMapPanel.m_WorldID).isLoaded)
        {
            UnityEngine.SceneManagement.SceneManager.UnloadScene("World" + MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMapPanel.m_WorldID);
        }

    }

    public void GoToMainMenu()
    {
        MonoSingleton<AudioManager>.Instance.PlayFlowSE((int)AudioManager.eSE_List.BackButton);
        m_LobbyStage.ChangePhaseToMainMenuFromBrowseMap();
    }

    public void OpenPrizeWindow()
    {
        m_UIStagePrizeWindow.OpenWindow(difficulty);
        MonoSingleton<AudioManager>.Instance.PlayFlowSE((int)AudioManager.eSE_List.GlobalMessageButton);
    }

    public void ChangeDifficulty(int _difficulty)
    {
        // Icons always refresh. The animator and focus refresh only when the difficulty really
        // changes.
        var boundChange = difficulty != _difficulty;

        difficulty = _difficulty;

        // Stores the choice in local data.
        MonoSingleton<Player>.Instance.m_LocalData.lastSelectSingleStageDifficulty = _difficulty;

        IniPlayerIcon(isInitial: false);

        if (boundChange)
        {
            RefreshSceneDifficultyAnimator();
            RefreshStageIconFocus();
        }
    }

    public void RefreshStageIconFocus()
    {
        if (WorldUIRoot == null)
        {
            return;
        }

        UIWorldRoot _WorldUIRoot = WorldUIRoot.GetComponent<UIWorldRoot>();

        for (int i = 1; i <= 15; ++i)
        {
            _WorldUIRoot.m_StageButtonAry[i].RefresFocus();
        }
    }

    public void RefreshDifficultyToggle()
    {
        foreach (var item in difficultyToggles)
        {
            // The toggle's list index is the difficulty value it stands for.
            item.isOn = difficultyToggles.IndexOf(item) == difficulty;
            item.GetComponent<ToggleFalse>()?.OnToggleValueChanged(item.isOn);
        }
    }

    public void RefreshDifficultyToggleInteractive()
    {
        int worldIDAsNumber = int.Parse(m_WorldID);

        var stageListBelongWorld = m_Player.m_RemoteData.map_stage.Where(_mapStage => (_mapStage.map_id - 1100000) / 1000 == worldIDAsNumber && _mapStage.map_score >= 5000).ToList();

        int clearedStageCount = stageListBelongWorld.Count;

        RefreshDifficultyToggleInteractive(clearedStageCount);
    }

    public void RefreshDifficultyToggleInteractive(int _clearedStageCount)
    {
        foreach (var item in difficultyToggles)
        {
            int difficulty = difficultyToggles.IndexOf(item);

            // Toggle index d needs d*15 clears in this world, counted over all slots. Difficulty 0
            // is always open, 1 needs 15 and 2 needs 30.
            item.interactable = _clearedStageCount >= difficulty * 15;
        }
    }

    public void RefreshSceneDifficultyAnimator()
    {
        if (!m_UIWorldRoot)
        {
            return;
        }

        if (!m_UIWorldRoot.sceneAnimator)
        {
            return;
        }

        // The trigger name is the enum member's name, so Animator trigger names must match those
        // members.
        m_UIWorldRoot.sceneAnimator.SetTrigger(((UIWorldRoot.SceneAnimatorDifficultyTrigger)difficulty).ToString());
    }

    public void MoveSceneMapUI(Vector2 _Position)
    {
        // 用scrollview的dummy作為UIMap的移動Marker
        Vector3 _DummyWorldPosition = m_ScrollMapDummy.transform.position;

        // dummy的世界座標轉換為loby相機空間螢幕座標
        Vector3 _DummyScreenPos = m_UILobbyCam.WorldToScreenPoint(_DummyWorldPosition);

        // 地圖場景相機空間 反推 螢幕座標
        Vector3 _ScenePosition = m_LobbySceneRoot.m_SceneCamera.ScreenToWorldPoint(new Vector3(_DummyScreenPos.x, _DummyScreenPos.y - 40f, 18f));

        // 地圖場景角色位移
        m_LobbySceneRoot.m_StoryPanel.m_MapRootTransform.position = _ScenePosition;

        // 該場景ID有設定關卡按鈕路線

        if (m_UIWorldRoot == null)
        {
            return;
        }

        // 設置進入場景移動路線 I=1
        for (int i = 1; i <= 16; ++i)
        {
            // 路徑轉Ary ,取不到位置點的關卡直接略過
            Transform _Transform = m_UIWorldRoot.m_StageBtnPosMarkerAry.ElementAtOrDefault(i);

            // ElementAtOrDefault returns null past the end of the marker array, so indexes up to
            // 16 are safe.
            if (_Transform)
            {
                // 遊戲場景世界座標 轉換為 場景相機空間螢幕座標
                Vector3 _ScreenPos = m_LobbySceneRoot.m_SceneCamera.WorldToScreenPoint(_Transform.position);

                // 螢幕座標 反推 按鈕物件的世界座標
                m_UIWorldRoot.m_StageButtonAry[i].m_RectTransform.position = m_UILobbyCam.ScreenToWorldPoint(_ScreenPos);
            }
        }
    }

    private void RefreshBounsStageStatus()
    {
        if (WorldUIRoot == null)
        {
            return;
        }

        UIWorldRoot _WorldUIRoot = WorldUIRoot.GetComponent<UIWorldRoot>();
        long clear_interval = MonoSingleton<RemoteConfigService>.Instance.GetConfig(ConfigKeys.BonusStageInterval).LongValue;
        if (MonoSingleton<Player>.Instance.m_LocalData.bonusAccumulation >= clear_interval)
        {
            // Button 16 is the bonus stage. It unlocks once the local accumulation reaches the
            // remotely configured interval.
            _WorldUIRoot.m_StageButtonAry[16].m_ButtonComponent.interactable = true;
            _WorldUIRoot.m_StageButtonAry[16].highLightFXRoot?.gameObject.SetActive(true);

            _WorldUIRoot.m_StageButtonAry[16].DisableFocus();

            int StageNumID = IDConverter.GetNumericID(_WorldUIRoot.m_StageButtonAry[16].m_StageID);
        }
    }
}
