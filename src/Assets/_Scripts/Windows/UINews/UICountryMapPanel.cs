/*
 * Drives the community panel: it lists up to 50 randomly chosen bound friends, lets the player
 * claim friend emerald rewards and send gold gifts, and keeps counters and buttons in step with
 * server replies. InitialPanel must run first, since it clears m_isBackToLobby so Update starts
 * handling escape; OnDisable tears the list down again. Each socket request sent here follows one
 * pattern: show the small loading overlay, schedule a named timeout eight seconds out, then send.
 * The reply handler acts only while that timeout is still pending, so a reply that arrives after
 * the timeout is ignored. Sending gold chains a Facebook gift, a mail request, an attribute sync
 * and a paged friend sync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Packet;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

/// <summary>
/// 社群功能介面
/// </summary>
public class UICommunityPanel : MonoBehaviour
{
    /// <summary>
    /// Filled in Awake and again in InitialPanel from the singletons, so any values set in the
    /// inspector are replaced.
    /// </summary>
    [Header("Runtime Ref")]
    public DataCenter m_DataCenter;
    public SocketNetManager m_SocketNetManager;

    /// <summary>
    /// 待獲得的好友鑽石數量
    /// </summary>
    [Header("Runtime Param.")]
    public int waitRcvEmeraldCount = 0;
    [Header("Editor Ref")]
    [Space(10)]
    public RectTransform panelRectTransform;
    public Animator m_PanelBGAnimator;
    public Button m_ReceiveEmeraldButtonComponent;
    [Space(10)]
    public Text m_GridCountTextComponent;
    [Space(10)]
    public GridLayoutGroup m_FriendGrid;
    public UIFacebookFriendButton m_FriendButtonPrefab;
    [Space(10)]
    public GridLayoutGroup m_InvitableFriendGrid;
    public UIFacebookInvitableFriendButton m_InvitableFriendButtonPrefab;
    public UIRcvEmeraldInfo rcvEmeraldInfoPrefab;
    [Space(10)]
    public GameObject m_SendGoldBtn;
    public Button sendGoldButtonComponent;
    public Text sendGoldButtonCountTextComponent;
    public GameObject m_SendInviteBtn;

    /// <summary>
    /// m_SendGoldAmount below goes into each gift mail's item_amount and into its content text; for
    /// example, 100 gives the content "100Gold".
    /// </summary>
    [Header("Editor Param.")]
    [Tooltip("送金幣是送多少, Default = 100")]
    public int m_SendGoldAmount;

    /// <summary>
    /// Friends picked for a gold gift. SendGoldToFriends checks their count against the present
    /// limit. The list is emptied after a successful send and whenever the panel is disabled.
    /// </summary>
    public List<DataCenter.FriendData> m_SendGoldFriendList = new List<DataCenter.FriendData>();
    /// <summary>
    /// Starts true so Update ignores escape until InitialPanel clears it; GoToMainMenu sets it
    /// again.
    /// </summary>
    bool m_isBackToLobby = true;
    /// <summary>
    /// Collects friend pages across SyncFriendsData calls until the final page arrives; every
    /// ending path clears it.
    /// </summary>
    List<Packet.UserFriend> _FriendDataCache = new List<Packet.UserFriend>();

    /// <summary>
    /// Caches the two singletons before any other method here uses them.
    /// </summary>
    private void Awake()
    {
        m_DataCenter = MonoSingleton<DataCenter>.Instance;
        m_SocketNetManager = MonoSingleton<SocketNetManager>.Instance;
    }

    /// <summary>
    /// Destroys the friend buttons and drops the gold selection so the next InitialPanel builds a
    /// fresh list; the emerald button stays hidden until CheckReceiveEmeraldButton shows it again.
    /// </summary>
    private void OnDisable()
    {
        ClearFriendList();
        m_ReceiveEmeraldButtonComponent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Escape returns to the main menu only when three things hold: the lobby UI change is
    /// complete, the panel has been initialised and not yet left, and no object with the clone name
    /// below exists in the scene.
    /// </summary>
    void Update()
    {
        //phase檢查
        if (!MonoSingleton<StageManager>.Instance.IsLobbyPageUIChangeComplete())
            return;

        if (m_isBackToLobby)
            return;

        if (MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
        {
            GameObject _count = GameObject.Find("Infomation_GetDiamond(Clone)");
            if (!_count)
            {
                GoToMainMenu();
            }
        }
    }

    /// <summary>
    /// 切換領鑽按鈕的顯示狀態
    /// </summary>
    void CheckReceiveEmeraldButton()
    {
        // The button is shown while claims remain; for example, limit 5 and number 3 shows it. It
        // is clickable only if some friend's SNS ID is not yet among the claimed friend_access_id
        // values.
        int invited_limit = m_DataCenter.TakeFriendClaimRewardResponsesCache.invited_limit;
        int invited_number = m_DataCenter.TakeFriendClaimRewardResponsesCache.invited_number;
        List<DataCenter.FriendData> _leftFriendDatas = m_DataCenter.m_FriendDataList.Where(x => !m_DataCenter.TakeFriendClaimRewardResponsesCache.friend_data.Select(y => y.friend_access_id).ToList().Contains(x.m_SNSID)).ToList();

        m_ReceiveEmeraldButtonComponent.gameObject.SetActive(invited_number < invited_limit);
        m_ReceiveEmeraldButtonComponent.interactable = _leftFriendDatas.Count > 0;
    }

    /// <summary>
    /// 請求領取好友的鑽石
    /// </summary>
    public void RequestRcvEmerald()
    {
        int invited_limit = m_DataCenter.TakeFriendClaimRewardResponsesCache.invited_limit;
        int invited_number = m_DataCenter.TakeFriendClaimRewardResponsesCache.invited_number;
        // Remaining claims; for example, limit 5 minus number 3 gives 2.
        int rcvEmeraldCount = invited_limit - invited_number;
        int _leftFriendDatasCount = m_DataCenter.m_FriendDataList.Where(x => !m_DataCenter.TakeFriendClaimRewardResponsesCache.friend_data.Select(y => y.friend_access_id).ToList().Contains(x.m_SNSID)).ToList().Count;
        // Caps the unclaimed friends at the remaining claims. With 4 unclaimed and 2 remaining,
        // the dialog text ends "(2/2)"; with 1 unclaimed, it ends "(1/2)".
        if (_leftFriendDatasCount > rcvEmeraldCount)
        {
            _leftFriendDatasCount = rcvEmeraldCount;
        }

        MonoSingleton<AudioManager>.Instance.PlayFlowSE(17);

        // Turns on the loading UI's raycaster for the dialog parented under it; UIRcvEmeraldInfo
        // turns it off again when it closes.
        MonoSingleton<UIManager>.Instance.m_UILoading.m_GraphicRaycaster.enabled = true;
        UIRcvEmeraldInfo _UIRcvEmeraldInfo = Instantiate(rcvEmeraldInfoPrefab);
        _UIRcvEmeraldInfo.Initial(LanguageParser.GetText("GetEmeraldTips") + "(" + _leftFriendDatasCount + "/" + rcvEmeraldCount + ")", RequestRcvEmeraldB);
        _UIRcvEmeraldInfo.rectTransform.SetParent(MonoSingleton<UIManager>.Instance.m_UILoading.transform);
        _UIRcvEmeraldInfo.rectTransform.localScale = Vector3.one;
        // These offsets stretch the dialog 640 units past each horizontal side of its anchors.
        _UIRcvEmeraldInfo.rectTransform.offsetMax = new Vector2(640, 0);
        _UIRcvEmeraldInfo.rectTransform.offsetMin = new Vector2(-640, 0);
    }

    /// <summary>
    /// Runs only after the player confirms the dialog. It sends the bound server data of the first
    /// limit-minus-number unclaimed friends, in m_FriendDataList order, and records how many were
    /// sent in waitRcvEmeraldCount.
    /// </summary>
    private void RequestRcvEmeraldB()
    {
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"), null, null);
        // If no reply cancels this within 8 seconds, the timeout hides the overlay, shows a
        // failure message and disconnects.
        Invoke("RequestRcvEmeraldTimeoutAction", 8);
        Packet.FriendInvitedClaimRewardRequest _Pak = new FriendInvitedClaimRewardRequest();
        _Pak.user_sid = m_SocketNetManager.m_PlayerID;
        int invited_limit = m_DataCenter.TakeFriendClaimRewardResponsesCache.invited_limit;
        int invited_number = m_DataCenter.TakeFriendClaimRewardResponsesCache.invited_number;
        List<DataCenter.FriendData> _leftFriendDatas = m_DataCenter.m_FriendDataList.Where(x => !m_DataCenter.TakeFriendClaimRewardResponsesCache.friend_data.Select(y => y.friend_access_id).ToList().Contains(x.m_SNSID)).ToList();
        _Pak.friend_data.AddRange(_leftFriendDatas.Take(invited_limit - invited_number).Select(x => x.m_BindOZServerData).ToList());
        waitRcvEmeraldCount = _Pak.friend_data.Count;
        m_SocketNetManager.RequestSendPak<Packet.FriendInvitedClaimRewardRequest>(_Pak, RequestRcvEmeraldReaction, false);
    }

    /// <summary>
    /// Handles the claim reply only while its timeout is pending, so a reply arriving after the
    /// timeout has fired is dropped.
    /// </summary>
    void RequestRcvEmeraldReaction(object _RespPakObj)
    {
        if (IsInvoking("RequestRcvEmeraldTimeoutAction"))
        {
            CancelInvoke("RequestRcvEmeraldTimeoutAction");
            MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
            Packet.FriendInvitedClaimRewardResponses _RespPak;
            try
            {
                _RespPak = _RespPakObj as Packet.FriendInvitedClaimRewardResponses;
            }
            catch
            {
                _RespPak = new Packet.FriendInvitedClaimRewardResponses();
                _RespPak.status_code = 0;
            }

            if (_RespPak.status_code == 1)
            {

                m_ReceiveEmeraldButtonComponent.interactable = false;
                m_ReceiveEmeraldButtonComponent.gameObject.SetActive(m_DataCenter.TakeFriendClaimRewardResponsesCache.invited_number + waitRcvEmeraldCount >= m_DataCenter.TakeFriendClaimRewardResponsesCache.invited_number);
                waitRcvEmeraldCount = 0;
                //dataReplacer
                foreach (var item in _RespPak.friend_data)
                {
                    // Each returned record replaces the bound server data of the friend whose SNS
                    // ID matches its friend_access_id; records that match no friend are skipped.
                    DataCenter.FriendData _friendData = MonoSingleton<DataCenter>.Instance.m_FriendDataList.Find(x => x.m_SNSID == item.friend_access_id);

                    if (_friendData != null)
                        _friendData.m_BindOZServerData = item;

                }
                // The reply's attribute data replaces the player's remote attributes.
                MonoSingleton<Player>.Instance.m_RemoteAttData = _RespPak.attribute_data;
            }
            else
            {
                MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
            }
        }
    }

    /// <summary>
    /// Fires 8 seconds after RequestRcvEmeraldB unless the reply has cancelled it.
    /// </summary>
    void RequestRcvEmeraldTimeoutAction()
    {
        //連線超時,直接斷線,送alertMsg
        MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
        m_SocketNetManager.DisconnectFromServer();
    }

    /// <summary>
    /// 初始化社群好友面板
    /// </summary>
    public void InitialPanel()
    {
        // Lets Update handle escape again after an earlier GoToMainMenu.
        m_isBackToLobby = false;
        m_SocketNetManager = MonoSingleton<SocketNetManager>.Instance;
        m_DataCenter = MonoSingleton<DataCenter>.Instance;

        // Only a bound player gets friend buttons; otherwise no friend buttons are added here.
        if (MonoSingleton<Player>.Instance.m_LocalData.m_IsBind)
        {
            InitialFriendList();
        }

        // Counts the active children of both grids together and writes the same number on both
        // sides of the slash; for example, 12 active buttons shows "12/12".
        int _Count = 0;

        foreach (Transform obj in m_FriendGrid.transform)
        {
            if (obj.gameObject.activeInHierarchy)
            {
                ++_Count;
            }
        }

        foreach (Transform obj in m_InvitableFriendGrid.transform)
        {
            if (obj.gameObject.activeInHierarchy)
            {
                ++_Count;
            }
        }

        m_GridCountTextComponent.text = _Count.ToString() + "/" + _Count.ToString();

        CheckReceiveEmeraldButton();
        RefreshSendGoldBtnState();
    }

    /// <summary>
    /// Shows presents used against the limit, such as "3/10", and disables the send button once
    /// present_amount reaches present_limit.
    /// </summary>
    void RefreshSendGoldBtnState()
    {
        sendGoldButtonCountTextComponent.text = MonoSingleton<Player>.Instance.m_RemoteAttData.present_amount + "/" + MonoSingleton<Player>.Instance.m_RemoteAttData.present_limit;
        sendGoldButtonComponent.interactable = MonoSingleton<Player>.Instance.m_RemoteAttData.present_amount < MonoSingleton<Player>.Instance.m_RemoteAttData.present_limit;
    }

    /// <summary>
    /// Picks up to 50 friends that have bound server data, shuffled by sorting on a random key. It
    /// adds one button per friend to the grid, each with a back reference to this panel.
    /// </summary>
    void InitialFriendList()
    {
        System.Random rng = new System.Random();
        List<DataCenter.FriendData> _friendList = m_DataCenter.m_FriendDataList.Where(x => x.m_BindOZServerData != null).OrderBy(x => rng.Next()).Take(50).ToList();
        foreach (var item in _friendList)
        {
            UIFacebookFriendButton _UIFacebookFriendButton = Instantiate(m_FriendButtonPrefab);
            _UIFacebookFriendButton.transform.SetParent(m_FriendGrid.transform);
            _UIFacebookFriendButton.transform.localPosition = Vector3.zero;
            _UIFacebookFriendButton.transform.localScale = Vector3.one;
            _UIFacebookFriendButton.m_Friend = item;
            _UIFacebookFriendButton.m_UICommunityPanel = this;
        }
    }

    /// <summary>
    /// Destroy removes the buttons after the current frame's update, not at once.
    /// </summary>
    void ClearFriendList()
    {
        m_SendGoldFriendList.Clear();

        foreach (Transform item in m_FriendGrid.transform)
        {
            Destroy(item.gameObject);
        }

    }

    /// <summary>
    /// Plays the click sound even when nothing is selected.
    /// </summary>
    public void SendGoldToFriends()
    {
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(17);

        if (m_SendGoldFriendList.Count == 0)
        {
            return;
        }

        // Rejects a send that would pass the limit; for example, 8 sent with limit 10 and 3
        // selected gives 11 > 10. A send that lands exactly on the limit goes ahead.
        if (MonoSingleton<Player>.Instance.m_RemoteAttData.present_amount + m_SendGoldFriendList.Count > MonoSingleton<Player>.Instance.m_RemoteAttData.present_limit)
        {
            MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("SendGoldExceeded"), false, null, null);
            return;
        }

        // The Facebook gift request comes first; SendGift sends the mails only when it reports
        // success.
        m_SocketNetManager.m_FacebookAgent.RequestSendGift(m_SendGoldFriendList, SendGift);
    }

    /// <summary>
    /// Builds one system mail per selected friend, carrying m_SendGoldAmount gold and addressed by
    /// SNS ID, and sends them all in one request. On failure nothing is shown and the selection
    /// stays.
    /// </summary>
    void SendGift(bool _isSuccess)
    {
        if (_isSuccess)
        {
            MonoSingleton<UIManager>.Instance.m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"), null, null);
            Invoke("SendGoldToFriendsTimeoutAction", 8);

            List<message> _messageList = new List<message>();

            foreach (DataCenter.FriendData item in m_SendGoldFriendList)
            {
                message _message = new message();
                _message.message_sid = 0;
                _message.message_type = MailType.System.floatValue();
                _message.sender_access_id = m_SocketNetManager.m_FacebookAgent.m_UserID;
                _message.reciver_access_id = item.m_SNSID;
                _message.content = m_SendGoldAmount + "Gold";
                _message.item_type = MailContentType.MONEY.floatValue();
                _message.item_sid = (long)MoneyType.GOLDEN;
                _message.item_amount = m_SendGoldAmount;
                _message.status = MailStatusType.UNREAD.floatValue();
                // Stored as a UTC Windows file time.
                _message.create_date = System.DateTime.UtcNow.ToFileTime();
                _messageList.Add(_message);
            }

            m_SocketNetManager.RequestSendMail(_messageList, SendGoldToFriendsReaction);
        }
    }

    /// <summary>
    /// On success, clears the selection and chains SyncAttData so the present counters and friend
    /// states are fetched again. On failure, the selection is kept.
    /// </summary>
    void SendGoldToFriendsReaction(Packet.MessageSendRes _RespPak)
    {
        if (IsInvoking("SendGoldToFriendsTimeoutAction"))
        {
            CancelInvoke("SendGoldToFriendsTimeoutAction");
            MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();

            if (_RespPak.status_code == 1)
            {
                m_SendGoldFriendList.Clear();
                SyncAttData();

            }
            else
            {
                MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
            }
        }
    }

    void SyncAttData()
    {
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"), null, null);
        Invoke("SyncAttDataTimeoutAction", 8);
        m_SocketNetManager.RequestPlayerAttributeData(SyncAttDataReaction);
    }

    /// <summary>
    /// On success, stores the new attributes, starts friend paging from index 0 with an empty
    /// cache, and refreshes the send button at once, before paging ends.
    /// </summary>
    void SyncAttDataReaction(Packet.ReplyUserAttributeUnit _RespPak)
    {
        if (IsInvoking("SyncAttDataTimeoutAction"))
        {
            CancelInvoke("SyncAttDataTimeoutAction");
            MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();

            if (_RespPak.status_code == 1)
            {
                MonoSingleton<Player>.Instance.m_RemoteAttData = _RespPak.user_attribute;
                _FriendDataCache.Clear();
                SyncFriendsData(0);
                RefreshSendGoldBtnState();
            }
            else
            {
                MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
            }
        }
    }

    void SyncAttDataTimeoutAction()
    {
        m_SocketNetManager.DisconnectFromServer();
        MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
    }

    /// <summary>
    /// Asks for 10 friends covering indexes begin to begin+9 (for example, 0 to 9), with its own
    /// 8-second timeout.
    /// </summary>
    void SyncFriendsData(int _DataBegin)
    {
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"), null, null);
        Invoke("SyncFriendDataTimeoutaction", 8.0f);
        m_SocketNetManager.RequestPlayerFriendData(10, _DataBegin, _DataBegin + 9, SyncFriendDataReaction);
    }

    /// <summary>
    /// Status 2 is handled as "more pages": the page is cached and the next request starts at the
    /// reply's end + 1, so end 9 gives 10. Status 1 or 4 ends paging. Any other status clears the
    /// cache and disconnects.
    /// </summary>
    void SyncFriendDataReaction(ReplyUserFriendData _RespPak)
    {
        if (IsInvoking("SyncFriendDataTimeoutaction"))
        {
            CancelInvoke("SyncFriendDataTimeoutaction");
            MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();

            if (_RespPak.header_base.status_code == 2)
            {
                _FriendDataCache.AddRange(_RespPak.user_friend);
                SyncFriendsData(_RespPak.header_base.end + 1);
            }
            else if (_RespPak.header_base.status_code == 1 || _RespPak.header_base.status_code == 4)
            {
                _FriendDataCache.AddRange(_RespPak.user_friend);
                // Applies all cached pages at once, matching friends by SNS ID as the claim reply
                // does, then lets each friend button redraw.
                foreach (var item in _FriendDataCache)
                {
                    DataCenter.FriendData _friendData = MonoSingleton<DataCenter>.Instance.m_FriendDataList.Find(x => x.m_SNSID == item.friend_access_id);

                    if (_friendData != null)
                        _friendData.m_BindOZServerData = item;

                }
                MonoSingleton<Player>.Instance.m_RemoteAttData = _RespPak.attribute_data;
                _FriendDataCache.Clear();
                RefreshFriendBtnState();
            }
            else
            {
                SyncFriendDataFailureaction();
            }
        }
    }

    /// <summary>
    /// Clears the partial pages so a later sync does not mix them with new ones.
    /// </summary>
    void SyncFriendDataTimeoutaction()
    {
        _FriendDataCache.Clear();
        m_SocketNetManager.DisconnectFromServer();
        MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
    }

    void SyncFriendDataFailureaction()
    {
        _FriendDataCache.Clear();
        m_SocketNetManager.DisconnectFromServer();
        MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
    }

    /// <summary>
    /// Calls RefreshBtnStates on each active friend button under the grid.
    /// </summary>
    void RefreshFriendBtnState()
    {
        foreach (var item in m_FriendGrid.GetComponentsInChildren<UIFacebookFriendButton>())
        {
            item.RefreshBtnStates();
        }
    }

    void SendGoldToFriendsTimeoutAction()
    {
        m_SocketNetManager.DisconnectFromServer();
        MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
    }

    /// <summary>
    /// Switches to the friend grid, shows the send-gold button and sets the count text from the
    /// friend grid's active buttons only.
    /// </summary>
    public void DisplayFriendListGrid()
    {
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(17);
        m_InvitableFriendGrid.transform.parent.gameObject.SetActive(false);
        m_FriendGrid.transform.parent.gameObject.SetActive(true);

        m_SendGoldBtn.SetActive(true);
        m_SendInviteBtn.SetActive(false);

        int _Count = 0;

        foreach (Transform obj in m_FriendGrid.transform)
        {
            if (obj.gameObject.activeInHierarchy)
            {
                ++_Count;
            }
        }

        m_GridCountTextComponent.text = _Count.ToString() + "/" + _Count.ToString();
    }

    /// <summary>
    /// Does the same for the invitable grid, showing the invite button instead; unlike
    /// DisplayFriendListGrid, it plays no sound.
    /// </summary>
    public void DisplayInvitableFriendListGrid()
    {
        m_FriendGrid.transform.parent.gameObject.SetActive(false);
        m_InvitableFriendGrid.transform.parent.gameObject.SetActive(true);

        m_SendGoldBtn.SetActive(false);
        m_SendInviteBtn.SetActive(true);

        int _Count = 0;

        foreach (Transform obj in m_InvitableFriendGrid.transform)
        {
            if (obj.gameObject.activeInHierarchy)
            {
                ++_Count;
            }
        }

        m_GridCountTextComponent.text = _Count.ToString() + "/" + _Count.ToString();
    }

    public void OpenInviteWindow()
    {
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(17);
        m_SocketNetManager.m_FacebookAgent.OpenInviteWindow();
    }

    /// <summary>
    /// Sets m_isBackToLobby so Update stops handling escape until the next InitialPanel.
    /// </summary>
    public void GoToMainMenu()
    {
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(24);
        m_isBackToLobby = true;
        MonoSingleton<StageManager>.Instance.m_LobbyStage.ChangePhaseToMainMenuFromCommunity();
    }
}
