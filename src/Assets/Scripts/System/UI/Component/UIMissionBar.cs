/*
 * Shows one mission row and lets the player claim its reward. Setup fills the texts, the progress
 * bar, the countdown target and an icon that loads asynchronously, and enables the claim button
 * once progress reaches the maximum. A click sends a MissionExecution request, and _reqForReward
 * blocks repeats until a response or a network failure arrives. RewardResponse is subscribed only
 * while the row is enabled and ignores other missions' ids. On success it removes the mission from
 * DataCenter's list, then WaitingForSyncData plays an effect, waits for the player data and
 * mission list to sync, and raises getRewardEvent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIMissionBar : MonoBehaviour
{
    /// <summary>
    /// Cast from the int missionType given to Setup; only Daily gets its own label and tag, and
    /// every other value is shown as an achievement.
    /// </summary>
    enum MISSIONTYPE
    {
        None,
        Daily,    //day
        Achievement, //event
        Achievement2
    }

    /// <summary>
    /// Cast from the int rewardType; it picks the icon path in GetRewardName and the effect trigger
    /// and sync request in WaitingForSyncData.
    /// </summary>
    enum REWARDTYPE
    {
        None,
        Role,
        Monster,
        Dice,
        Item,
        Orb,
        Gold,
        Emerald,
        Crop,
        Post
    }

    [SerializeField]
    private Slider _processSlider;
    [SerializeField]
    private Text _msg;
    [SerializeField]
    private Text _amount;
    [SerializeField]
    private Text _achieve;
    [SerializeField]
    private Text _rank;
    [SerializeField]
    private Text _timer;
    [SerializeField]
    private Text _achieveType;

    private Coroutine _coroutine;

    [SerializeField]
    private Button _btnForReward;

    [SerializeField]
    private Image rewardImg;

    [SerializeField]
    private GameObject _dailyTaskTag;
    [SerializeField]
    private GameObject _achievementTaskTag;

    
    [SerializeField]
    private Animator _rewardEffect;
    /// <summary>
    /// Assigning the same animator again does nothing, while a new non-null one has the Text on
    /// each of its direct children emptied; deeper Text components are left as they are.
    /// </summary>
    public Animator rewardEffectCache
    {
        get { return _rewardEffectCache; }
        set
        {
            if(_rewardEffectCache == value)
            {
                return;
            }

            _rewardEffectCache = value;

            if (_rewardEffectCache != null)
            {
                var allText = _rewardEffectCache.GetComponentsInChildren<Text>();

                for (int i = 0; i < _rewardEffectCache.gameObject.transform.childCount; i++)
                {
                    var child=_rewardEffectCache.gameObject.transform.GetChild(i);
                    var txt= child.GetComponent<UnityEngine.UI.Text>();
                    if(txt!=null)
                    {
                        txt.text = string.Empty;
                    }
                }
            }
        }
    }
    private Animator _rewardEffectCache;


    private GameObject _effectRoot;
    public GameObject effectRoot
    {
        get
        {
            return _effectRoot;
        }
        set
        {
            _effectRoot = value;
        }
    }


    private string _missionCode;
    private int _id;
    private int _currentProcess;
    private int _maxProcess;
    /// <summary>
    /// The raw ints from Setup are kept so RefreshText and WaitingForSyncData can switch on them
    /// later.
    /// </summary>
    private int _missionType;
    private int _rewardType;
    /// <summary>
    /// MinValue makes RefreshTimer hide the timer, and any time still in the future keeps it
    /// visible.
    /// </summary>
    private DateTime _targetTime = DateTime.MaxValue;
    /// <summary>
    /// The clamped progress fraction from Setup, kept so OnEnable can tell whether the slider is
    /// out of date.
    /// </summary>
    private float _targetRatio;
    /// <summary>
    /// True from sending a claim until its matching response or a network failure.
    /// </summary>
    private bool _reqForReward;

    /// <summary>
    /// Raised with the mission id and the server response, but only after both data syncs in
    /// WaitingForSyncData have ended.
    /// </summary>
    public event Action<int, Packet.MissionExecutionRes> getRewardEvent;

    private void Awake()
    {
        // The button stays disabled until Setup runs RefreshBtnStat.
        _btnForReward.interactable = false;
        _processSlider.value = 0f;
        // Subscribed in Awake and removed in OnDestroy, so the texts follow language changes even
        // while the row is disabled.
        LanguageParser.OnLanguageChanged += RefreshText;
    }

    private void OnDestroy()
    {
        LanguageParser.OnLanguageChanged -= RefreshText;
    }

    private void OnEnable()
    {
        // Removing the handler before adding it keeps a single subscription, so one response is
        // handled once.
        Packet.MissionExecutionRes.resultEvent -= RewardResponse;
        Packet.MissionExecutionRes.resultEvent += RewardResponse;

        _btnForReward.onClick.RemoveListener(RequestForReward);
        _btnForReward.onClick.AddListener(RequestForReward);
        // Runs RefreshTimer now and then every second until OnDisable cancels it.
        InvokeRepeating("RefreshTimer", 0f, 1f);
        // RefreshProcessbar returns early while the row is inactive, so a Setup made while hidden
        // leaves the slider stale; this check catches it up on enable.
        if (!Mathf.Approximately(_processSlider.value, _targetRatio))
        {
            if (_targetRatio <= 0f)
            {
                _processSlider.value = 0f;
            }
            else
            {
                RefreshProcessbar();
            }
        }
    }

    private void OnDisable()
    {
        CancelInvoke("RefreshTimer");
        _btnForReward.onClick.RemoveListener(RequestForReward);
        Packet.MissionExecutionRes.resultEvent -= RewardResponse;
    }

    public void RefreshProcessbar()
    {
        if (!gameObject.activeInHierarchy)
            return;

        if (_processSlider == null)
            return;

        // This ratio is not clamped: 5/10 gives 0.5, while 12/10 gives 1.2, which the Slider
        // clamps to its own range.
        var target = (float)_currentProcess / (float)_maxProcess;

        _processSlider.value = target;
    }

    private void RefreshTimer()
    {
        // Setup shifted _targetTime back 8 hours, so the two sides can be compared in UTC.
        var sub = _targetTime - DateTime.UtcNow;
        if (sub.TotalSeconds > 0)
        {
            if (!_timer.gameObject.activeSelf)
                _timer.gameObject.SetActive(true);

            // Only the Hours component is shown, so days are dropped: 1 day 3 hours 5 minutes left
            // shows "Time:03:05".
            _timer.text = $"Time:{sub.Hours:00}:{sub.Minutes:00}";
        }
        else
        {
            if (_timer.gameObject.activeSelf)
                _timer.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// targetTime holds a timestamp whose decimal digits follow the yyyyMMddHHmmss layout; zero or
    /// less means the row has no countdown.
    /// </summary>
    public void Setup(int id, string missionCode, int rank, int currentProcess, int maxProcess,int rewardType, int rewardID,  int amount,int missionType ,long targetTime)
    {
        _id = id;
        _missionCode = missionCode;

        LanguageParser.GetCurrentFont(_msg);
        _msg.text = LanguageParser.GetText($"AchievementTask{_missionCode}"); 

        LanguageParser.GetCurrentFont(_amount);
        _amount.text = amount.ToString();

        LanguageParser.GetCurrentFont(_achieve);
        // The shown count is clamped, so 15 of 10 reads "10/10", while _currentProcess keeps 15
        // for the button check.
        _achieve.text=$"{Mathf.Clamp(currentProcess,0,maxProcess)}/{maxProcess}";

        _currentProcess = currentProcess;
        _maxProcess = maxProcess;

        _missionType = missionType;
        _rewardType = rewardType;

        string format = "yyyyMMddHHmmss";
        DateTime refresh = DateTime.MaxValue;
        // For example, 3 of 10 gives 0.3, and 15 of 10 clamps to 1.
        _targetRatio = Mathf.Clamp((float)currentProcess / (float)maxProcess, 0f, 1f);

        //無期限的成就_istime=null
        //重刷的每日_istime=0
        //非重刷的日常_istime=123
        if (targetTime > 0)
        {
            // The digits are read as a time 8 hours ahead of UTC and shifted back; a number that
            // does not parse leaves MaxValue, so the timer stays shown.
            if (DateTime.TryParseExact(targetTime.ToString(), format, null, System.Globalization.DateTimeStyles.None, out refresh))
            {
                _targetTime = refresh.AddHours(-8);
            }
            else
            {
                _targetTime = DateTime.MaxValue;
            }
        }
        else
        {
            // No deadline, so the timer is hidden.
            _targetTime = DateTime.MinValue;
        }

        // Besides setting the button, this hides the small connect-loading indicator while the row
        // is active.
        RefreshBtnStat();

        _dailyTaskTag.SetActive(false);
        _achievementTaskTag.SetActive(false);

        switch ((MISSIONTYPE)_missionType)
        {
            case MISSIONTYPE.Daily:
                LanguageParser.GetCurrentFont(_achieveType);
                _achieveType.text=LanguageParser.GetText("DailyMissions");
                _dailyTaskTag.SetActive(true);
                break;
            case MISSIONTYPE.Achievement:
                LanguageParser.GetCurrentFont(_achieveType);
                _achieveType.text = LanguageParser.GetText("Achievement");
                _achievementTaskTag.SetActive(true);

                break;
            default:
                LanguageParser.GetCurrentFont(_achieveType);
                _achieveType.text = LanguageParser.GetText("Achievement");
                _achievementTaskTag.SetActive(true);
                break;
        }

        // An empty path, as returned for Post or unknown types, is only logged and no icon load is
        // started.
        var showItemPath = GetRewardName(rewardType, rewardID);
        if (string.IsNullOrEmpty(showItemPath))
        {
            Debug.Log($"設定成就icon錯誤:type={rewardType},id:{rewardID}");
        }
        else
        {
            // Only the sprite of the Image on the loaded prefab is copied; on any failure the
            // previous sprite stays.
            MonoSingleton<ResourceManager>.Instance.LoadAssetAsyc(showItemPath, (asset) =>
            {
                if (asset == null)
                {
                    Debug.LogWarning("無法讀取檔案:" + showItemPath);
                    return;
                }

                var img = ((GameObject)asset).GetComponent<Image>();
                if (img == null)
                {
                    Debug.LogWarning("無法讀取檔案:" + showItemPath);
                    return;
                }
                rewardImg.sprite = img.sprite;
            });
        }

        RefreshProcessbar();
    }

    private string GetRewardName(int rewardType, int rewardID)
    {
        string filepath = string.Empty;
        var curRewardType = (REWARDTYPE)rewardType;
        var iconFilePath = string.Empty;
        // Computed for every type, though Role builds its path from the numeric id instead.
        var strEleID = IDConverter.GetStringID(rewardID);

        switch (curRewardType)
        {
            case REWARDTYPE.Role:
                // The id is zero-padded to eight digits, so 123 becomes Icon_H00000123.
                iconFilePath = string.Format("UI/Character/Icon/Hero/Icon_H{0:00000000}", rewardID);
                break;
            case REWARDTYPE.Monster:
                iconFilePath = $"UI/Character/Icon/Monster/Icon_{strEleID}";
                break;
            case REWARDTYPE.Dice:
                iconFilePath = $"UI/Dice/Icon_{strEleID}";
                break;
            case REWARDTYPE.Item:
                iconFilePath = $"UI/Item/Icon_{strEleID}";
                break;
            case REWARDTYPE.Orb:
                iconFilePath = $"UI/Orb/Icon_{strEleID}";
                break;
            case REWARDTYPE.Gold:
                iconFilePath = $"UI/Other/Icon_Other_Coin";
                break;
            case REWARDTYPE.Emerald:
                iconFilePath = $"UI/Other/Icon_Other_Emerald";
                break;
            case REWARDTYPE.Crop:
                iconFilePath = $"UI/Crop/Icon_{strEleID}";
                break;
            case REWARDTYPE.Post://郵件不會有道具獎勵
                Debug.LogWarning("目前尚未設定貼圖品項!");
                break;
            default:
                break;
        }

        return iconFilePath;
    }

    private void RequestForReward()
    {
        // A claim is already in flight, so the click is ignored.
        if (_reqForReward)
        {
            return;
        }

        MonoSingleton<UIManager>.Instance.ShowConnectSmallLoading();

        // Disabled right away; it comes back only through RefreshBtnStat after a failed status or
        // a network failure.
        _btnForReward.interactable = false;

        Packet.MissionExecution web_pkt = new Packet.MissionExecution
        {
            account_sid = Player.Instance.m_RemoteData.account_sid,
            mission_id = _id,
        };

        _reqForReward = true;

        web_pkt.Send(
            onNetworkFail: () =>
            {
                Debug.Log("領獎逾時,恢復按鈕狀態!");
                // After the disconnect, the flag is reset and the button re-evaluated, so a
                // completed mission can be claimed again.
                MonoSingleton<SocketNetManager>.Instance.DisconnectFromServer();

                _reqForReward = false;
                RefreshBtnStat();
            });
    }

    private void RefreshBtnStat()
    {
        // Enabled only when progress reached a positive maximum: 10/10 is true, 9/10 is false and
        // 0/0 is false.
        _btnForReward.interactable = (_maxProcess > 0 && _currentProcess >= _maxProcess);

        if (gameObject.activeInHierarchy)
            MonoSingleton<UIManager>.Instance.HideConnectSmallLoading();
    }

    private void RewardResponse(Packet.MissionExecutionRes res)
    {
        // Every enabled row receives every response, so a response for another id only logs and
        // returns.
        if (res == null || res.mission_id != _id)
        {
            if (res == null)
            {
                UnityEngine.Debug.LogFormat("成就領獎回應 : res = null , 接收任務物件編號:{0}", this._id);
            }
            else
            {
                UnityEngine.Debug.LogFormat("成就領獎回應 : res.mission_id = {0}, 接收任務物件編號:{1}", res.mission_id, this._id);
            }

            return;
        }

        _reqForReward = false;

        // Only status 1 counts as success; any other status clears the flag and resets the button.
        if (res.status_code != 1)
        {
            Debug.LogFormat($"領取獎勵失敗! status_code:{res.status_code}");
            RefreshBtnStat();
            return;
        }

        Debug.Log("領取獎勵成功!");

        // The list is copied first so entries can be removed while looping, and every entry with
        // this id is removed.
        var missions = DataCenter.Instance.m_MissionList.ToArray();
        foreach (var mission in missions)
        {
            if (mission.mission_id == _id)
            {
                DataCenter.Instance.m_MissionList.Remove(mission);
            }
        }

        StartCoroutine(WaitingForSyncData(res));
    }

    private IEnumerator WaitingForSyncData(Packet.MissionExecutionRes res)
    {
        // Cleared either by the sync callback or by the 10-second timeout action, so the loop
        // cannot wait forever on a silent server.
        bool waiting = true;
        var timeOut = new Action(() =>
        {
            waiting = false;
        });

        // rewardEffectCache and _rewardEffect must both be set before a successful claim, since
        // the shared effect is moved onto this row's effect anchor here.
        rewardEffectCache.transform.position = _rewardEffect.transform.position;

        switch ((REWARDTYPE)_rewardType)
        {
            case REWARDTYPE.Role:
                rewardEffectCache.SetTrigger("Add_CapsuleBall-1");
                MonoSingleton<SocketNetManager>.Instance.RequestSyncPlayerHeroData(data => { waiting = false; }, timeout: 10, eventTimeout: timeOut);
                break;
            case REWARDTYPE.Monster:
                rewardEffectCache.SetTrigger("Add_CapsuleBall-2");
                MonoSingleton<SocketNetManager>.Instance.RequestSyncPlayerMonsterData(data => { waiting = false; }, timeout: 10, eventTimeout: timeOut);
                break;
            case REWARDTYPE.Dice:
            case REWARDTYPE.Item:
            case REWARDTYPE.Orb:
                rewardEffectCache.SetTrigger("Add_CapsuleBall-2");
                MonoSingleton<SocketNetManager>.Instance.RequestSyncPlayerPropData(data => { waiting = false; }, timeout: 10, eventTimeout: timeOut);
                break;
            case REWARDTYPE.Gold:
                rewardEffectCache.SetTrigger("Add_Coin");
                MonoSingleton<SocketNetManager>.Instance.RequestSyncPlayerPropData(data => { waiting = false; }, timeout: 10, eventTimeout: timeOut);
                break;
            case REWARDTYPE.Emerald:
                rewardEffectCache.SetTrigger("Add_Diamond");
                MonoSingleton<SocketNetManager>.Instance.RequestSyncPlayerPropData(data => { waiting = false; }, timeout: 10, eventTimeout: timeOut);
                break;
            // Crop, Post and unknown types play no effect and skip the sync.
            default:
                waiting = false;
                break;
        }

        while (waiting)
            yield return new WaitForSeconds(0.1f);

        waiting = true;
        // The mission list for type 1 is then requested, and either callback ends the wait.
        new Packet.MissionList { mission_type = 1 }.Send(resPack => { waiting = false; }, () => { waiting = false; }, true);
        while (waiting)
            yield return new WaitForSeconds(0.1f);

        // The loading indicator shown by RequestForReward is hidden only after both waits end.
        MonoSingleton<UIManager>.Instance.HideConnectSmallLoading();

        if (getRewardEvent != null)
            getRewardEvent(_id, res);
    }

    /// <summary>
    /// Each of 100 frames sets the slider to a running sum of one hundredth of the starting gap,
    /// then the target is set exactly; going from 0 to 0.5 adds 0.005 per frame.
    /// </summary>
    private IEnumerator RunProcessBar(float target)
    {
        float delta = 0.01f * (target - _processSlider.value);
        float sum = 0f;

        for (int i = 0; i < 100; i++)
        {
            sum += delta;

            _processSlider.value = sum;

            yield return null;
        }

        _processSlider.value = target;
    }

    /// <summary>
    /// Only the mission message and the type label are fetched again in the new language; the
    /// reward amount and the progress counts are left as they are.
    /// </summary>
    void RefreshText(System.Object _Sender, EventArgs _EventArg)
    {
        LanguageParser.GetCurrentFont(_msg);
        _msg.text = LanguageParser.GetText($"AchievementTask{_missionCode}");

        switch ((MISSIONTYPE)_missionType)
        {
            case MISSIONTYPE.Daily:
                LanguageParser.GetCurrentFont(_achieveType);
                _achieveType.text = LanguageParser.GetText("DailyMissions");
                break;
            default:
                LanguageParser.GetCurrentFont(_achieveType);
                _achieveType.text = LanguageParser.GetText("Achievement");
                break;
        }
    }
}
