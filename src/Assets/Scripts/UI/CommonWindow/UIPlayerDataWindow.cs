/*
 * Drives the lobby player-profile window: it slides in and out through the animator's "InOut"
 * bool, fills name, avatar, rank and play statistics from the Player singleton, and switches among
 * three tab pages. While enabled it listens to DataCenter's mission-list event. OnEnable loads the
 * mission bar prefab if needed, draws the cached list, then asks the server for a fresh one, and
 * the reply comes back through that event into RefreshMission. Mission bars are kept as children
 * of the grid and reused by index, and every refresh recounts completed missions for the lobby
 * badge.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using Packet;
using Assets.OO.Scripts.Analytics;
using Object = UnityEngine.Object;
using Event = Assets.OO.Scripts.Analytics.Models.Enumerations.Event;

public class UIPlayerDataWindow : MonoBehaviour
{
	/// <summary>
	/// Tab order matters: SwitchGrid casts its int straight to this enum, so 0, 1 and 2 map to
	/// Achievement, Item and Record.
	/// </summary>
	public enum DataEnumList
	{
		Achievement,
		Item,
		Record,
	}
		
	[Header("Runtime Ref.")]
	public Sprite	playerSprite;

	[Header("Runtime Param.")]
	public DataEnumList currentDisplayData;

	[Header("Editor Ref.")]
	public UILobby			m_UILobby;
	public Animator			m_WindowAnimator;

	public GameObject		m_MissionGrid;

	[Space(10)]
	public Text 			m_PlayerNameTextComponent;
	public Image 			m_PlayerImageComponent;
	public Text				m_PlayerRankTextComponent;

	[Space(10)]
	public GameObject		achievementPageGameObject;
	public GameObject		itemPageGameObject;
	public GameObject		recordPageGameObject;

	/// <summary>
	/// Reward effect animator handed to every mission bar that RefreshMission sets up.
	/// </summary>
	[SerializeField] private Animator				_missionGetEff;

	[Space(10)]
	public Text 			playedDaysTextComponent;			// 遊玩天數
	public Text 			battleTimesTextComponent;			// 對戰次數
	public Text 			winTimesTextComponent;				// 獲勝次數
	public Text 			winRateTextComponent;				// 勝率
	public Slider 			winRateSliderComponent;				// 勝率滑條

	#region Private Param
	/// <summary>
	/// Mission bar prefab, loaded on the first OnEnable and kept for later refreshes;
	/// RefreshMission instantiates from it when the grid has fewer children than missions.
	/// </summary>
	private Object 							_missionBatPrefab;
	/// <summary>
	/// Bars keyed by mission_id: AddNewItem fills it, MissionExcResponse removes claimed ids and
	/// DestroyMissionList empties it.
	/// </summary>
	private Dictionary<int, UIMissionBar>	_missionDict = new Dictionary<int, UIMissionBar>();
	#endregion

	#region Assist
	private Coroutine addNewItemCoroutine;
	#endregion

	private void Awake()
	{
	}

	private void Start() {
	}

	private void OnEnable() 
	{
        // Removing before adding means the handler is attached once, not twice, however often the
        // window is enabled.
        MonoSingleton<DataCenter>.Instance.refreshMissionListEvent -= RefreshMission;
        MonoSingleton<DataCenter>.Instance.refreshMissionListEvent += RefreshMission;
	    // Draws whatever list DataCenter already holds, then requests type 1 missions; the answer
	    // arrives later through refreshMissionListEvent.
	    void GetMission()
	    {
            RefreshMission(null);
            new MissionList
            {
                mission_type = 1,
            }.Send();
	    }
	    // A bar can't be instantiated until the prefab exists, so the first enable waits for the
	    // asynchronous load before drawing.
	    if (_missionBatPrefab == null)
	    {
            MonoSingleton<ResourceManager>.Instance.LoadAssetAsyc("Prefab/UI/Lobby/PlayerData_MissionBar/PlayerData_MissionBar", prefab =>
            {
                _missionBatPrefab = prefab;
                GetMission();
            });
        }
	    else
	    {
            GetMission();
        }
    }

	private void OnDisable()
	{
		// 註銷更新事件
		if (MonoSingleton<DataCenter>.Instance != null)
		{
			// The null check covers the case where DataCenter is already gone when this window is
			// disabled.
			MonoSingleton<DataCenter>.Instance.refreshMissionListEvent -= RefreshMission;
		}
	}

	private void OnDestroy()
	{
		// Destroying the window also destroys every bar in the grid and clears the id lookup.
		DestroyMissionList ();
	}

	/// <summary>
	/// Copies the avatar from the lobby main panel, so that image must already be set; then it
	/// opens the window and refreshes the record statistics.
	/// </summary>
	public void ShowWindow()
	{
		// update ui
		m_PlayerImageComponent.sprite = m_UILobby.m_UIMainPanel.m_PlayerImage.sprite;
		m_PlayerNameTextComponent.text = MonoSingleton<Player>.Instance.GetPlayerName();
		m_PlayerRankTextComponent.text = MonoSingleton<Player>.Instance.m_RemoteAttData.battle_rank.ToString ();

		// 顯示
		m_WindowAnimator.SetBool("InOut", true);

		// 記錄頁面
		RefreshRecord ();
		MonoSingleton<AnalyticsService>.Instance.SendEvent(Event.SelectPlayerTask);
	}

	public void HideWindow()
	{
		// 隱藏
		m_WindowAnimator.SetBool("InOut", false);
	}

	private void RefreshRecord()
	{
		// 創建日期/現在日期
		DateTime creDate;
		// create_date is read as a yyyyMMddHHmmss number and treated as UTC; a value that fails to
		// parse falls back to DateTime.MaxValue.
		if (DateTime.TryParseExact(MonoSingleton<Player>.Instance.m_RemoteAttData.create_date.ToString(), "yyyyMMddHHmmss", null, System.Globalization.DateTimeStyles.None, out creDate))
		{
            creDate = DateTime.SpecifyKind(creDate, DateTimeKind.Utc);
        }
		else
		{
			creDate = DateTime.MaxValue;
		}
		DateTime nowDate = DateTime.UtcNow;
        nowDate = DateTime.SpecifyKind(nowDate, DateTimeKind.Utc);
        nowDate.AddHours(-8);
		TimeSpan _days = nowDate.Date - creDate.Date;

		// Adding 1 counts the creation day itself: an account created today has a difference of 0
		// days and shows 1.
		playedDaysTextComponent.text = (_days.TotalDays + 1).ToString();

		// 對戰次數/獲勝次數
		double _timers = MonoSingleton<Player> .Instance.m_RemoteData.standing_data.total_timers;
		double _wins = MonoSingleton<Player> .Instance.m_RemoteData.standing_data.win_timers;

		battleTimesTextComponent.text = MonoSingleton<Player> .Instance.m_RemoteData.standing_data.total_timers.ToString ();
		winTimesTextComponent.text = MonoSingleton<Player> .Instance.m_RemoteData.standing_data.win_timers.ToString ();

		// 計算勝率
		float _rate = (float)(_wins / _timers);
		_rate = float.IsNaN (_rate) ? 0 : _rate;
		_rate = float.IsInfinity (_rate) ? 1 : _rate;

		winRateTextComponent.text = _rate.ToString ("#0.0%");
		winRateSliderComponent.value = _rate;
	}

	/// <summary>
	/// Puts completed missions (reach_times at or above mission_times) ahead of unfinished ones,
	/// each group in ascending sequence. Ready sequences {5, 2} and unfinished {1} come out as 2,
	/// 5, 1. A null or empty input returns null, which RefreshMission treats as nothing to draw.
	/// </summary>
	private List<mission> SortMissionList(List<mission> missionList)
	{
		if (missionList == null || missionList.Count <= 0)
			return null;
		
		var readyList = new List<mission>();
		var normalList = new List<mission>();
		foreach (var item in missionList)
		{
			if (item.reach_times < item.mission_times)
				normalList.Add (item);
			else
				readyList.Add (item);
		}
		
		readyList.Sort((a, b) => { return a.sequence < b.sequence ? -1 : 1; });
		normalList.Sort((a, b) => { return a.sequence < b.sequence ? -1 : 1; });
		
		List<mission> resultList = new List<mission>();
		resultList.AddRange(readyList);
		resultList.AddRange(normalList);
		return resultList;
	}

	/// <summary>
	/// 更新任務列表
	/// </summary>
	private void RefreshMission(List<mission> missionList = null)
	{
		// Runs inside DebugTool.TryCatch. A null argument falls back to DataCenter's cached list,
		// which is how OnEnable redraws before the server replies.
		DebugTool.TryCatch(() =>
		{
            // The badge count is updated first, so it changes even when the list turns out empty.
            RefreshNewNumber();
			if (missionList == null)
			{
				missionList = MonoSingleton<DataCenter>.Instance.m_MissionList;
			}

			// 檢查null
			missionList = SortMissionList(missionList);
			if (missionList == null)
			{
				return;
			}

			for (int i = 0; i < missionList.Count; i++)
			{
				// miss obj
				var missionData = missionList[i];

				// 找子元件 & 實體化 & parent
				Transform _missItemTrans = null;
				// Children are reused by position: row i takes child i if it exists, otherwise a
				// new bar is instantiated and parented to the grid.
				if (i < m_MissionGrid.transform.childCount)
				{
					_missItemTrans = m_MissionGrid.transform.GetChild(i);
				}

				GameObject _missItmObj = null;
				if (_missItemTrans == null)
				{
					_missItmObj = Instantiate(_missionBatPrefab) as GameObject;
					_missItmObj.transform.localScale = Vector3.one;
					// Scale is set again after SetParent because reparenting keeps the world scale
					// by adjusting the local scale.
					_missItmObj.transform.SetParent(m_MissionGrid.transform);
					_missItmObj.transform.localScale = Vector3.one;
				}
				else
				{
					_missItmObj = _missItemTrans.gameObject;
				}

				_missItmObj.SetActive(true);
				var missItem = _missItmObj.GetComponent<UIMissionBar>();
				// A reused bar already carries the handler from an earlier refresh, so it is
				// removed before being added again to avoid duplicate callbacks.
				missItem.getRewardEvent -= MissionExcResponse;
				missItem.getRewardEvent += MissionExcResponse;
				missItem.rewardEffectCache = _missionGetEff;
				// 初始化
				missItem.Setup(missionData.mission_id, missionData.mission_code,
					MonoSingleton<Player>.Instance.m_RemoteData.account_level, missionData.reach_times,
					missionData.mission_times, missionData.mission_reward.reward_type, missionData.mission_reward.reward_code,
					missionData.mission_reward.reward_amount, missionData.mission_type, missionData.termination_time);
			}

			// Children past the current list length are hidden, not destroyed, so a longer list
			// later can reuse them.
			for (int i = missionList.Count; i < m_MissionGrid.transform.childCount; i++)
			{
				m_MissionGrid.transform.GetChild(i).gameObject.SetActive(false);
			}
		});
	}

    /// <summary>
    /// Counts missions whose progress has reached the goal, meaning rewards ready to claim, and
    /// writes that count to the lobby's newMsgCount when a lobby exists.
    /// </summary>
    public void RefreshNewNumber()
    {
        var missionCount = 0;
        foreach (var item in MonoSingleton<DataCenter>.Instance.m_MissionList)
        {
            if (item.reach_times >= item.mission_times)
            {
                missionCount++;
            }
        }
        if (MonoSingleton<UIManager>.Instance.m_UILobby != null)
        {
            MonoSingleton<UIManager>.Instance.m_UILobby.newMsgCount = missionCount;
        }
    }

    /// <summary>
    /// Tracks bars by mission_id instead of grid position. It loads the prefab itself and logs and
    /// stops if nothing loads. Bars already in _missionDict get their data updated; new ids get a
    /// bar that is created, registered, subscribed and set up.
    /// </summary>
    IEnumerator AddNewItem(List<mission> missionList)
    {
        if (missionList == null) yield break;

        Object missionPrefab = null;
        yield return MonoSingleton<ResourceManager>.Instance.LoadAssetAsyc("Prefab/UI/Lobby/PlayerData_MissionBar/PlayerData_MissionBar", (prefab =>
        {
            missionPrefab = prefab;
        }));

        if (missionPrefab == null) 
        { 
            Debug.Log("無法讀取成就prefab! => 無法新增成就欄位"); 
            yield break; 
        }

        foreach (var item in missionList)
        {
            if (_missionDict.ContainsKey(item.mission_id))
            {
                _missionDict[item.mission_id].Setup(item.mission_id, item.mission_code,
                    MonoSingleton<Player>.Instance.m_RemoteData.account_level,
                    item.reach_times,
                    item.mission_times,
                    item.mission_reward.reward_type,
                    item.mission_reward.reward_code,
                    item.mission_reward.reward_amount,
                    item.mission_type,
                    item.termination_time);
            }
            else
            {
                GameObject eachMMission = null;
                eachMMission = Instantiate(missionPrefab) as GameObject;
                eachMMission.transform.localScale = Vector3.one;
                eachMMission.transform.SetParent(m_MissionGrid.transform);
                eachMMission.transform.localScale = Vector3.one;

                // add dict
                _missionDict.Add(item.mission_id, eachMMission.GetComponent<UIMissionBar>());

                var missionBar = eachMMission.GetComponent<UIMissionBar>();
                missionBar.getRewardEvent += MissionExcResponse;
                missionBar.Setup(item.mission_id, item.mission_code,
                    MonoSingleton<Player>.Instance.m_RemoteData.account_level,
                    item.reach_times,
                    item.mission_times,
                    item.mission_reward.reward_type,
                    item.mission_reward.reward_code,
                    item.mission_reward.reward_amount,
                    item.mission_type,
                    item.termination_time);
            }
        }
    }

    #region event
    /// <summary>
    /// Handles a bar's reward response. A response that is null or belongs to another mission is
    /// ignored; otherwise the id leaves _missionDict and the ready count is recomputed.
    /// </summary>
    private void MissionExcResponse(int id, MissionExecutionRes res)
    {
        if (res == null) return;
        if (id != res.mission_id) return;

        if (_missionDict.ContainsKey(id)) { _missionDict.Remove(id); }

        RefreshNewNumber();
    }
    #endregion

    #region Set
    private void DestroyMissionList()
    {
        DebugTool.TryCatch(() =>
        {
            _missionDict.Clear(); // temp dict

            Transform gridParent = m_MissionGrid.transform;
            // Destroy takes effect at the end of the frame, so childCount stays fixed while this
            // loop walks the children.
            for (int i = 0; i < gridParent.childCount; i++)
            {
                Destroy(gridParent.GetChild(i).gameObject);
            }
        });
    }
    #endregion

    #region Switch
    /// <summary>
    /// Switches only when the requested tab differs from the current one; values outside 0 to 2
    /// match no case and change nothing.
    /// </summary>
    public void SwitchGrid(int _GridIndex)
	{
		var _dataEnum = (DataEnumList)_GridIndex;
		if (currentDisplayData != _dataEnum)
		{
			switch (_dataEnum)
			{
			case DataEnumList.Achievement:
				SwitchToAchievement ();
				break;
			case DataEnumList.Item:
				SwitchToItem ();
				break;
			case DataEnumList.Record:
				SwitchToRecord ();
				break;
			}
		}
	}

	/// <summary>
    /// 切換到成就
    /// </summary>
    private void SwitchToAchievement()
	{
		// Each switch method follows the same order: sound, record the tab, hide the other two
		// pages, show this one, then report the selection to analytics.
		MonoSingleton<AudioManager>.Instance.PlayFlowSE (17);

		currentDisplayData = DataEnumList.Achievement;

		// 關閉其他頁面
		itemPageGameObject.SetActive (false);
		recordPageGameObject.SetActive (false);

		// 打開成就頁面
		achievementPageGameObject.SetActive (true);
		MonoSingleton<AnalyticsService>.Instance.SendEvent(Event.SelectPlayerTask);
	}

	/// <summary>
	/// 切換到道具
	/// </summary>
	private void SwitchToItem()
	{
		MonoSingleton<AudioManager>.Instance.PlayFlowSE (17);

		currentDisplayData = DataEnumList.Item;

		// 關閉其他頁面
		achievementPageGameObject.SetActive (false);
		recordPageGameObject.SetActive (false);

		// 打開道具頁面
		itemPageGameObject.SetActive (true);
		MonoSingleton<AnalyticsService>.Instance.SendEvent(Event.SelectPlayerItemBag);
	}

    /// <summary>
    /// 切換到紀錄
    /// </summary>
    private void SwitchToRecord()
	{
		MonoSingleton<AudioManager>.Instance.PlayFlowSE (17);

		currentDisplayData = DataEnumList.Record;

		// 關閉其他頁面
		achievementPageGameObject.SetActive (false);
		itemPageGameObject.SetActive (false);

		// 打開紀錄頁面
		recordPageGameObject.SetActive (true);
		MonoSingleton<AnalyticsService>.Instance.SendEvent(Event.SelectPlayerRecoed);
	}
	#endregion

	#region 狀態
	/// <summary>
	/// 動畫狀態是否準備 (播放完成)
	/// </summary>
	public bool IsAnimatorStateReady()
	{
		// True once layer 0's current state has played at least one full cycle (normalizedTime
		// above 1) and no transition is running, so a caller can wait for the open or close
		// animation to finish.
		return m_WindowAnimator.GetCurrentAnimatorStateInfo (0).normalizedTime > 1f && !m_WindowAnimator.IsInTransition (0);
	}

	/// <summary>
	/// 此視窗是否已經打開
	/// </summary>
	public bool IsShowWindow()
	{
		// Reads back the flag that ShowWindow sets and HideWindow clears, so it gives the
		// requested state even while the animation is still playing.
		return m_WindowAnimator.GetBool ("InOut");
	}
	#endregion
}
