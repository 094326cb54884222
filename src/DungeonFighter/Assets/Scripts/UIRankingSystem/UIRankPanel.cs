/*
 * Controls the ranking panel. It keeps one of three rank controllers as current, holds that
 * controller's place-keyed rows and row prefab, and serves them to the leaderboard scroll view
 * through getRankingData and getPrefabForItem. Tab toggles and range toggles swap the data first
 * and then reset the leaderboard at the user's index, because resetAll rebuilds rows from that
 * data. A repeating timer shows the time left to the next ranking update, and Update leaves the
 * panel when escape is reported in the lobby.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/** 
 * this is rank panel instan object control.
 * */
public class UIRankPanel : MonoBehaviour
{
    [SerializeField]
    double _updateDuration = 10;// friend update time (s)
    DateTime _lastWorldUpdateTime = DateTime.MinValue;
    DateTime _lastFriendUpdateTime = DateTime.MinValue;

    [SerializeField]
    private Text _timer;
    [SerializeField]
    private Text _timerTitle;
    [SerializeField]
    private GameObject _time;

    bool isFirstRefreshWorldIntegralRank = true;
    bool isFirstRefreshFriendlRank = true;
    /// <summary>
    /// Row prefab of the current tab; null until a tab is clicked, and in that case
    /// getPrefabForItem falls back to defaultPrefab.
    /// </summary>
    private UIIconRank prefabItem;

    [SerializeField]
    private rankTypeController worldCycleController;
    [SerializeField]
    private rankTypeController worldIntegralController;
    [SerializeField]
    private rankTypeController friendController;
    /// <summary>
    /// Which rank tab is on; changeTheCurrentDataSource uses it to pick the controller after a
    /// range change.
    /// </summary>
    private Dictionary<rankType, bool> rankTypeToggleFlags = new Dictionary<rankType, bool>();
    public rangeTypeController defaultRangeTypeController;
    private enum rankType
    {
        worldCycle,
        worldIntegral,
        friend
    }
    private enum rangeType
    {
        //original
        ranged,
        //mine
        mine,
        
    }
    public GameObject infoBTN;
    public VerticalInfiniteScroll leaderboard;

    /// <summary>
    /// Rows keyed by place, as returned by the current controller.
    /// </summary>
    private Dictionary<long, global::DataCenter.RankingData> DataSource;
    private rankTypeController currentController;
    public UIIconRank defaultPrefab;

    /// <summary>
    /// Set when leaving is requested so Update calls leaveRankPanel only once; init clears it.
    /// </summary>
    private bool m_isBackToLobby = true;
    /// <summary>
    /// Returns null when the user's index is negative or the user's place has no row.
    /// </summary>
    public DataCenter.RankingData getPlayerRankingData()
    {
        int index = currentController.getUserIndex();
        return getRankingData(index);
    }

    /// <summary>
    /// Maps a scroll-view index to a place through the current controller, then looks that place
    /// up. E.g. index 0 gives getPlace(0); if DataSource has no entry for that place, or the index
    /// is -1, the result is null, which stops the scroll view from adding or recycling rows there.
    /// </summary>
    public DataCenter.RankingData getRankingData(int index)
    {
        if (index < 0)
        {
            return null;
        }
        long place = currentController.getPlace(index);
        if (DataSource.ContainsKey(place))
        {
            return DataSource[place];
        }
        else
        {
            return null;
        }
    }
    public void Initial()
    {
    }
    // Use this for initialization
    void Awake()
    {
        init();
    }
    private void OnEnable()
    {
        // Cancelling first keeps a re-enable from stacking a second repeating timer; UpdateTimer
        // then runs at once and every second.
        CancelInvoke("UpdateTimer");
        InvokeRepeating("UpdateTimer", 0, 1);
        updateTimerTitle();
    }
    /// <summary>
    /// Order matters: the default range controller installs factories and prefabs on all three
    /// controllers before the world-cycle data is read.
    /// </summary>
    public void init()
    {
        m_isBackToLobby = false;
        defaultRangeTypeController.changeDataSource();
        currentController = worldCycleController;
        DataSource = currentController.getDataSource();
        initToggleFlags();
    }
    /// <summary>
    /// Dictionary.Add throws on an existing key, so a second init call on the same panel fails
    /// here; world cycle starts as the selected tab.
    /// </summary>
    private void initToggleFlags()
    {
        rankTypeToggleFlags.Add(rankType.worldCycle, true);
        rankTypeToggleFlags.Add(rankType.worldIntegral, false);
        rankTypeToggleFlags.Add(rankType.friend, false);
    }

    // Update is called once per frame
    void Update()
    {
        // All three conditions must hold; m_isBackToLobby keeps repeated escape results from
        // triggering the phase change every frame.
        if(MonoSingleton<StageManager>.Instance.IsLobbyPageUIChangeComplete() 
            && !m_isBackToLobby 
            && MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
        {
            leaveRankPanel();
        }
    }
    private void leaveRankPanel()
    {
        m_isBackToLobby = true;
        MonoSingleton<StageManager>.Instance.m_LobbyStage.ChangePhaseToMainMenuFromRank();
    }

    /// <summary>
    /// Toggle callback. When switched on, it makes world cycle current and swaps in its data and
    /// prefab before resetAll rebuilds rows from them, then shows the timer; when off, it only
    /// clears the flag.
    /// </summary>
    public void clickOnWorkCycleRankTab(bool sw)
    {
        if (sw == true)
        {
            AudioManager.Instance.PlayFlowSE((int)AudioManager.FlowSoundID.MENU_SWITCH);
            updateTimerTitle();
            currentController = worldCycleController;
            rankTypeToggleFlags[rankType.worldCycle] = true;
            changeDataSource(worldCycleController.getDataSource(), worldCycleController.getPrefabItem());
            activeTimerUI();
            leaderboard.resetAll(worldCycleController.getUserIndex());
        }
        else
        {
            rankTypeToggleFlags[rankType.worldCycle] = false;
        }
    }
    /// <summary>
    /// Same flow as the world-cycle tab, but the timer UI is hidden for the integral ranking.
    /// </summary>
    public void clickOnWorldIntegralRankTab(bool sw)
    {
        if (sw == true)
        {
            AudioManager.Instance.PlayFlowSE((int)AudioManager.FlowSoundID.MENU_SWITCH);
            updateTimerTitle();
            currentController = worldIntegralController;
            rankTypeToggleFlags[rankType.worldIntegral] = true;
            changeDataSource(worldIntegralController.getDataSource(), worldIntegralController.getPrefabItem());
            deactiveTimerUI();
            leaderboard.resetAll(worldIntegralController.getUserIndex());
        }
        else
        {
            rankTypeToggleFlags[rankType.worldIntegral] = false;
        }
    }
    /// <summary>
    /// Same flow for friends, with the timer shown.
    /// </summary>
    public void clickOnFriendRankTab(bool sw)
    {
        if (sw == true)
        {
            AudioManager.Instance.PlayFlowSE((int)AudioManager.FlowSoundID.MENU_SWITCH);
            updateTimerTitle();
            currentController = friendController;
            rankTypeToggleFlags[rankType.friend] = true;
            changeDataSource(friendController.getDataSource(), friendController.getPrefabItem());
            activeTimerUI();
            leaderboard.resetAll(friendController.getUserIndex());
        }
        else
        {
            rankTypeToggleFlags[rankType.friend] = false;
        }
    }
    /// <summary>
    /// Hides the timer box by disabling its Image and deactivating each child; activeTimerUI
    /// reverses both.
    /// </summary>
    private void deactiveTimerUI()
    {
        _time.GetComponent<Image>().enabled = false;
        foreach (Transform child in _time.GetComponent<Transform>())
        {
            child.gameObject.SetActive(false);
        }
    }
    private void activeTimerUI()
    {
        _time.GetComponent<Image>().enabled = true;
        foreach (Transform child in _time.GetComponent<Transform>())
        {
            child.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Only swaps the references; callers reset the leaderboard afterwards so rows are rebuilt.
    /// </summary>
    private void changeDataSource(Dictionary<long, DataCenter.RankingData> newDataSource, UIIconRank prefab)
    {
        DataSource = newDataSource;
        prefabItem = prefab;
    }

    /// <summary>
    /// Splits a range such as "11~20" into {11, 20}; text without "~" or with non-numeric parts
    /// throws.
    /// </summary>
    private int[] getTheRangeIndex(string range)
    {
        string[] sep =
        {
            "~"
        };
        string[] arr = range.Split(sep,0);
        return new int[2]
        {
            int.Parse(arr[0]),
            int.Parse(arr[1])
        };
    }

    /// <summary>
    /// Acts only when the toggle turns on. The toggle's own rangeTypeController re-points the three
    /// rank controllers' factories and prefabs, and the current tab's data is then re-read.
    /// </summary>
    public void changeRangeType(GameObject toggleGameObject)
    {
        if (toggleGameObject.GetComponent<Toggle>().isOn)
        {
            //toggle sound.
            AudioManager.Instance.PlayFlowSE((int)AudioManager.FlowSoundID.MENU_SWITCH);
            toggleGameObject.GetComponent<rangeTypeController>().changeDataSource();
            changeTheCurrentDataSource();
        }
    }
    /// <summary>
    /// Checks flags in the order world cycle, world integral, friend and takes the first one set;
    /// if none is set, the current controller stays, but the leaderboard is still reset.
    /// </summary>
    private void changeTheCurrentDataSource()
    {
        if (rankTypeToggleFlags[rankType.worldCycle])
        {
            DataSource = worldCycleController.getDataSource();
            currentController = worldCycleController;
            worldCycleController.getFirstPlace();
        }
        else if (rankTypeToggleFlags[rankType.worldIntegral])
        {
            DataSource = worldIntegralController.getDataSource();
            currentController = worldIntegralController;
            worldIntegralController.getFirstPlace();
        }
        else if (rankTypeToggleFlags[rankType.friend])
        {
            DataSource = friendController.getDataSource();
            currentController = friendController;
            friendController.getFirstPlace();
        }
        leaderboard.resetAll(currentController.getUserIndex());
    }
    private void updateTimerTitle()
    {
        _timerTitle.text = UITextMultiLanguageRepository.getLocalizeString("TimeLeft");
    }
    /// <summary>
    /// Shows only the largest whole unit left: 1 day 5 h shows 1 day, 3 h 20 min shows 3 hours, and
    /// 45 min shows 45 minutes. Once the update time has passed, a negative Minutes part gives
    /// empty text, while a Minutes part of 0 still shows 0 minutes.
    /// </summary>
    private void UpdateTimer()
    {
        TimeSpan remainTimeSpan = DataCenter.Instance.m_Data.m_NextRankingUpdateTime.Subtract(DateTime.Now);

        string remainTime = "";
        if (remainTimeSpan.Days > 0)
        {
            remainTime = string.Format("{0}{1}",
                                        remainTimeSpan.Days,
                                        UITextMultiLanguageRepository.getLocalizeString("Day"));
        }
        else if (remainTimeSpan.Hours > 0)
        {
            remainTime = string.Format("{0}{1}",
                                        remainTimeSpan.Hours,
                                         UITextMultiLanguageRepository.getLocalizeString("Hour"));
        }
        else if (remainTimeSpan.Minutes >= 0)
        {
            remainTime = string.Format("{0}{1}",
                                        remainTimeSpan.Minutes,
                                        UITextMultiLanguageRepository.getLocalizeString("Minute"));

        }
        _timer.text = remainTime;
    }
    public void showBTNInfo()
    {
        Debug.Log("show rank(leaderboard) prize messagebox");
    }
    //getprefabAPI
    public GameObject getPrefabForItem()
    {
        if (prefabItem != null)
        {
            return prefabItem.gameObject;
        }
        return defaultPrefab.gameObject;
    }
    //getprefabAPI
    public GameObject getUserPrefabForItem()
    {
        return getPrefabForItem();
    }
    public void GoToMainMenu()
    {
        MonoSingleton<AudioManager>.Instance.PlayFlowSE((int)AudioManager.FlowSoundID.USER_MENU_READY);
        MonoSingleton<StageManager>.Instance.m_LobbyStage.ChangePhaseToMainMenuFromRank();
    }
    /// <summary>
    /// Builds one line per leaderboard prize, with its rank section and three reward IDs and
    /// quantities, and shows them in the loading UI's message box.
    /// </summary>
    public void showPrize(int rankType)
    {
        string message = "";
        foreach (Packet.LeaderboardPrize p in MonoSingleton<DataCenter>.Instance.m_Data.leaderboardPrizes)
        {
            message += string.Format("排行區間[{0}~{1}] 獎勵ID_1:{2},獎勵數量_1:{3},獎勵ID_2:{4},獎勵數量_2:{5},獎勵ID_3:{6},獎勵數量_3:{7}\n",
                p.rank_section_lower, p.rank_section_upper, p.reward_1, p.quantity_1, p.reward_2, p.quantity_2, p.reward_3, p.quantity_3);

        }
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(String.Format("類型的排行榜\n" + message, rankType));
    }
}
