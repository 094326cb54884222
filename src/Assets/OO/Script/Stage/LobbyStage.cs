/*
 * Lobby navigation: each public entry point sets m_NextPhase and then calls ChangePhase with the
 * matching "End" phase of the current page. Transitions that need server data share one pattern.
 * The code shows the small loading indicator, Invokes a named timeout method after timeoutSetting
 * seconds, and sends a request with a reaction callback. The reaction acts only while that timeout
 * is still pending (IsInvoking), so whichever of reply or timeout comes first wins. It then
 * cancels the timer and either moves on or shows ConnectFail01, and most timeouts also disconnect
 * from the server. The Community and Shop flows chain several requests, and the Shop and Gacha
 * flows may first play an advertisement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.OO.Scripts.Advertisement;
using Assets.OO.Scripts.Analytics;
using Assets.OO.Scripts.Analytics.Models.Enumerations;
using Assets.OO.Scripts.RemoteConfig;
using Assets.OO.Scripts.Subscription;
using Assets.OO.Scripts.TapjoyPlacement;
using Assets.OO.Scripts.TapjoyPlacement.Enumerations;
using Assets.OO.Scripts.Advertisement.Models.Enumerations;
using Event = Assets.OO.Scripts.Analytics.Models.Enumerations.Event;

public partial class LobbyStage : MonoBehaviour
{
    /// <summary>
    /// Handles the room-join reply. A reply arriving after JoinGameTimeoutAction has already fired
    /// is ignored, because the timer is no longer pending. On status 1 the joined room's host data
    /// becomes the enemy identity and team in the socket manager, and the lobby moves on to
    /// MatchRoom through BrowseGameListEnd.
    /// </summary>
    private void GetJoinGameRespAction(Packet.RoomJoinRes _JoinRespPak, Packet.room _GameInfoData)
    {
        if (IsInvoking("JoinGameTimeoutAction"))
        {
            CancelInvoke("JoinGameTimeoutAction");
            m_UILoading.HideSmallLoading();
            if (_JoinRespPak.status_code == 1)
            {
                // A joiner is never host, so ChangeStageToVersusStage later skips the start-game
                // request and only plays the transition.
                m_SocketNetManager.IsGameHost = false;
                m_SocketNetManager.m_CurrentGameID = _GameInfoData.id;
                // The enemy team is rebuilt from the joined room's captain, pets, item, bead and
                // dice codes rather than updated in place.
                m_SocketNetManager.m_EnemyTeam = new Packet.team();
                m_SocketNetManager.m_EnemyTeam.captain = _GameInfoData.captain;
                m_SocketNetManager.m_EnemyTeam.pet_list.AddRange(_GameInfoData.pet_list);
                m_SocketNetManager.m_EnemyTeam.item_code = _GameInfoData.item_code;
                m_SocketNetManager.m_EnemyTeam.bead_code = _GameInfoData.bead_type;
                m_SocketNetManager.m_EnemyTeam.dice_code = _GameInfoData.dice_code;
                m_SocketNetManager.m_EnemyName = _GameInfoData.name;
                m_SocketNetManager.SetEnemySNSID(_GameInfoData.sns_id);
                m_SocketNetManager.m_EnemyCountry = _GameInfoData.country;
                // The destination is stored before ChangePhase so the BrowseGameListEnd phase
                // knows where to continue; every navigation method below follows this same
                // two-step order.
                m_NextPhase = PhaseList.MatchRoom;
                ChangePhase(PhaseList.BrowseGameListEnd, true, false);
            }
            else
            {
                m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
            }
        }
    }

    /// <summary>
    /// Fires only when no join reply cancelled it in time; this timeout keeps the connection open
    /// and leaves the phase unchanged.
    /// </summary>
    private void JoinGameTimeoutAction()
    {
        m_UILoading.HideSmallLoading();
        m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
    }

    public void ChangePhaseToSelectMatchModeFromBrowseGameList()
    {
        m_NextPhase = PhaseList.SelectMatchMode;
        ChangePhase(PhaseList.BrowseGameListEnd, true, false);
    }

    public void ChangePhaseToMainMenuFromBrowseGameList()
    {
        m_NextPhase = PhaseList.MainMenuLoad;
        ChangePhase(PhaseList.BrowseGameListEnd, true, true);
    }

    /// <summary>
    /// Acts only in MatchRoom. The host must get the server's consent before starting. A joiner
    /// goes straight to the versus transition and loads VersusStage after 2 seconds. Both roles
    /// trigger the same page-out and versus animations and lower the battle BGM.
    /// </summary>
    public void ChangeStageToVersusStage()
    {
        if (m_CurrentPhase != LobbyStage.PhaseList.MatchRoom) return;
        if (m_SocketNetManager.IsGameHost)
        {
            m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"), null, null);
            // The timer is armed before the request is sent, so a reply that arrives quickly still
            // finds it pending and is not discarded.
            Invoke("RequestStartGameTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
            m_SocketNetManager.RequestStartGame(new Action<Packet.GameStartRes>(RequestStartGameReaction));
        }
        else
        {
            Invoke("GoToVersusStage", 2f);
            m_UIChangePageAnimator.SetTrigger("Out");
            m_LobbySceneRoot.m_VersusPanel.m_PanelAnimator.SetTrigger("Play");
            MonoSingleton<AudioManager>.Instance.BGMBattleVolumeSub();
        }
    }

    /// <summary>
    /// Handles the host's start-game reply. On status 1 it stores random_value as m_StartOrder,
    /// plays the shared transition and loads versus after 2 seconds. On any other status it shows
    /// the error and returns to SelectMatchMode through MatchRoomEnd.
    /// </summary>
    private void RequestStartGameReaction(Packet.GameStartRes _RespPak)
    {
        if (IsInvoking("RequestStartGameTimeoutAction"))
        {
            CancelInvoke("RequestStartGameTimeoutAction");
            m_UILoading.HideSmallLoading();
            if (_RespPak.status_code == 1)
            {
                m_UIChangePageAnimator.SetTrigger("Out");
                m_LobbySceneRoot.m_VersusPanel.m_PanelAnimator.SetTrigger("Play");
                MonoSingleton<AudioManager>.Instance.BGMBattleVolumeSub();
                m_SocketNetManager.m_StartOrder = _RespPak.random_value;
                Invoke("GoToVersusStage", 2f);
            }
            else
            {
                m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
                m_NextPhase = PhaseList.SelectMatchMode;
                ChangePhase(PhaseList.MatchRoomEnd, true, false);
            }
        }
    }

    /// <summary>
    /// Records VersusStage as the next stage and leaves the actual stage switch to the WaitFadeIn
    /// phase.
    /// </summary>
    private void GoToVersusStage()
    {
        m_NextStage = StageManager.StageList.VersusStage;
        ChangePhase(PhaseList.WaitFadeIn, false, false);
    }

    /// <summary>
    /// Host start timeout: drops the connection and sends the player back to match mode selection.
    /// </summary>
    private void RequestStartGameTimeoutAction()
    {
        m_UILoading.HideSmallLoading();
        m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
        m_SocketNetManager.DisconnectFromServer();
        m_NextPhase = PhaseList.SelectMatchMode;
        ChangePhase(PhaseList.MatchRoomEnd, true, false);
    }

    /// <summary>
    /// The leave request is sent without a callback, so the phase change does not wait for the
    /// server.
    /// </summary>
    public void ChangePhaseToSelectMatchModeFromMatchRoom()
    {
        m_SocketNetManager.RequestLeaveGame();
        m_NextPhase = PhaseList.SelectMatchMode;
        ChangePhase(PhaseList.MatchRoomEnd, true, false);
    }

    public void ChangePhaseToMainMenuFromMatchRoom()
    {
        m_SocketNetManager.RequestLeaveGame();
        m_NextPhase = PhaseList.MainMenuLoad;
        ChangePhase(PhaseList.MatchRoomEnd, true, true);
    }

    /// <summary>
    /// Only valid from MainMenu; it fetches the mail list before opening the mail page.
    /// </summary>
    public void ChangePhaseToMailFromMainMenu()
    {
        if (m_CurrentPhase != PhaseList.MainMenu) return;
        m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"), null, null);
        Invoke("RequestMailListTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
        m_SocketNetManager.RequestMailList(new Action<Packet.MessageListRes>(RequestMailListReaction));
    }

    private void RequestMailListReaction(Packet.MessageListRes _RespPak)
    {
        if (IsInvoking("RequestMailListTimeoutAction"))
        {
            CancelInvoke("RequestMailListTimeoutAction");
            m_UILoading.HideSmallLoading();
            // Status -21 is treated like success and the received message list is stored. Any
            // other status still opens the mail page with whatever m_MailDataList held before, and
            // shows the error on top.
            if (_RespPak.status_code == 1 || _RespPak.status_code == -21)
            {
                m_DataCenter.m_Data.m_MailDataList = _RespPak.message;
                m_NextPhase = PhaseList.MailLoad;
                ChangePhase(PhaseList.MainMenuEnd, false, false);
            }
            else
            {
                m_NextPhase = PhaseList.MailLoad;
                ChangePhase(PhaseList.MainMenuEnd, false, false);
                m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
            }
            // The mail sound plays for both reply branches but not on timeout.
            m_AudioManager.PlayFlowSE((int)AudioManager.FlowSE.SE_Mail);
        }
    }

    /// <summary>
    /// Even after a timeout and disconnect the mail page still opens, using the previously stored
    /// list.
    /// </summary>
    private void RequestMailListTimeoutAction()
    {
        m_UILoading.HideSmallLoading();
        m_SocketNetManager.DisconnectFromServer();
        m_NextPhase = PhaseList.MailLoad;
        ChangePhase(PhaseList.MainMenuEnd, false, false);
        m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
    }

    public void ChangePhaseToMainMenuFromMail()
    {
        m_NextPhase = PhaseList.MainMenuLoad;
        ChangePhase(PhaseList.MailEnd, false, false);
    }

    /// <summary>
    /// Requires a Facebook-bound account; otherwise the player is offered to bind, and Yes runs
    /// BindFacebook. Bound accounts start a chain: fetch Facebook friends, append them on the
    /// server, sync server data for them, then request friend rewards.
    /// </summary>
    public void ChangePhaseToCommunityFromMainMenu()
    {
        if (m_CurrentPhase != LobbyStage.PhaseList.MainMenu) return;
        if (m_Player.m_LocalData.m_IsBind)
        {
            m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"), null, null);
            // One timer name covers the first three steps. Each reaction cancels it and, before
            // sending the next request, schedules it again, so every step gets a full timeout
            // window of its own.
            Invoke("ChangePhaseToCommunityFromMainMenuFailureOrTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
            m_SocketNetManager.m_FacebookAgent.RequestUserFriends(new Action<bool, List<DataCenter.FriendData>>(RequestFacebookDataReaction));
        }
        else m_UILoading.ShowCheckMsg(LanguageParser.GetText("NoFBMessage"), false, null, null, new Action(BindFacebook), null, false, "Yes", "No");
    }

    private void RequestFacebookDataReaction(bool _IsSuccess, List<DataCenter.FriendData> _FriendData)
    {
        if (IsInvoking("ChangePhaseToCommunityFromMainMenuFailureOrTimeoutAction"))
        {
            CancelInvoke("ChangePhaseToCommunityFromMainMenuFailureOrTimeoutAction");
            if (_IsSuccess)
            {
                // The timer is re-armed before the append request so a fast reply still passes the
                // IsInvoking check.
                Invoke("ChangePhaseToCommunityFromMainMenuFailureOrTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
                // The Facebook friend list is cached first because RequestFriendDataReaction
                // matches server records against it.
                m_DataCenter.m_FriendDataList = _FriendData;
                m_SocketNetManager.RequestAppendFriends(_FriendData, new Action<Packet.AppendFriendsRes>(RequestAppendFriendDataReaction));
            }
            else ChangePhaseToCommunityFromMainMenuFailureOrTimeoutAction();
        }
    }

    private void RequestAppendFriendDataReaction(Packet.AppendFriendsRes _REspPak)
    {
        if (IsInvoking("ChangePhaseToCommunityFromMainMenuFailureOrTimeoutAction"))
        {
            CancelInvoke("ChangePhaseToCommunityFromMainMenuFailureOrTimeoutAction");
            if (_REspPak.status_code == 1)
            {
                MonoSingleton<AnalyticsService>.Instance.SendEvent(Event.SelectFriend);
                // With zero friends the sync step is skipped and the reward request, which has its
                // own timer, is made directly.
                if (m_DataCenter.m_FriendDataList.Count > 0)
                {
                    Invoke("ChangePhaseToCommunityFromMainMenuFailureOrTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
                    m_SocketNetManager.RequestSyncPlayerFriendData(new Action<Packet.ReplyUserFriendData>(RequestFriendDataReaction));
                }
                else RequestFriendRewardData();
            }
            else ChangePhaseToCommunityFromMainMenuFailureOrTimeoutAction();
        }
    }

    /// <summary>
    /// Attaches each server friend record to the cached Facebook friend with the same SNS ID, then
    /// continues to the reward request.
    /// </summary>
    private void RequestFriendDataReaction(Packet.ReplyUserFriendData _RespPak)
    {
        if (IsInvoking("ChangePhaseToCommunityFromMainMenuFailureOrTimeoutAction"))
        {
            CancelInvoke("ChangePhaseToCommunityFromMainMenuFailureOrTimeoutAction");
            if (_RespPak.header_base.status_code == 1)
            {
                foreach (Packet.UserFriend _FriendData in _RespPak.user_friend)
                {
                    // Find returns only the first local friend whose m_SNSID equals
                    // friend_access_id. Server records with no local match are skipped.
                    DataCenter.FriendData _Data = MonoSingleton<DataCenter>.Instance.m_FriendDataList.Find((DataCenter.FriendData x) => { return x.m_SNSID == _FriendData.friend_access_id; });
                    if (_Data != null) _Data.m_BindOZServerData = _FriendData;
                }
                RequestFriendRewardData();
            }
            else
            {
                // A failed sync status hides the loading indicator and shows the error without
                // disconnecting.
                m_UILoading.HideSmallLoading();
                m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
            }
        }
    }

    /// <summary>
    /// Used both as the timer callback and as the direct failure handler for the community chain;
    /// it first cancels any pending copy of itself so it cannot fire again after a direct call.
    /// </summary>
    private void ChangePhaseToCommunityFromMainMenuFailureOrTimeoutAction()
    {
        if (IsInvoking("ChangePhaseToCommunityFromMainMenuFailureOrTimeoutAction")) CancelInvoke("ChangePhaseToCommunityFromMainMenuFailureOrTimeoutAction");
        m_SocketNetManager.DisconnectFromServer();
        m_UILoading.HideSmallLoading();
        m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
    }

    /// <summary>
    /// Last step of the community chain. The loading indicator shown at the start is still up and
    /// is hidden by this step's reaction or timeout.
    /// </summary>
    private void RequestFriendRewardData()
    {
        Invoke("RequestFriendRewardDataTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
        Packet.TakeFriendClaimRewardRequest _ComRequest = new Packet.TakeFriendClaimRewardRequest();
        _ComRequest.user_sid = m_SocketNetManager.m_PlayerID;
        // Sent through the generic sender with an untyped callback; the reaction has to cast the
        // reply itself.
        m_SocketNetManager.RequestSendPak<Packet.TakeFriendClaimRewardRequest>(_ComRequest, new Action<System.Object>(RequestFriendRewardDataReaction), false);
    }

    private void RequestFriendRewardDataReaction(System.Object _RespPakObj)
    {
        if (IsInvoking("RequestFriendRewardDataTimeoutAction"))
        {
            CancelInvoke("RequestFriendRewardDataTimeoutAction");
            m_UILoading.HideSmallLoading();
            Packet.TakeFriendClaimRewardResponses _TakeFriendClaimRewardResponses;
            // An "as" cast yields null instead of throwing for a reply of another type; the null
            // check below sends that case to the error branch.
            try { _TakeFriendClaimRewardResponses = _RespPakObj as Packet.TakeFriendClaimRewardResponses; }
            catch { _TakeFriendClaimRewardResponses = new Packet.TakeFriendClaimRewardResponses(); _TakeFriendClaimRewardResponses.status_code = 0; }
            if (_TakeFriendClaimRewardResponses != null && _TakeFriendClaimRewardResponses.status_code == 1)
            {
                // The reward response is cached for the community page before the transition, so
                // the page can read it once loaded.
                m_DataCenter.TakeFriendClaimRewardResponsesCache = _TakeFriendClaimRewardResponses;
                m_NextPhase = PhaseList.CommunityLoad;
                ChangePhase(PhaseList.MainMenuEnd, true, true);
            }
            else
            {
                m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
            }
        }
    }
    /// <summary>
    /// Reward timeout disconnects and shows the error; the phase stays on the main menu.
    /// </summary>
    private void RequestFriendRewardDataTimeoutAction()
    {
        m_UILoading.HideSmallLoading();
        m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
        m_SocketNetManager.DisconnectFromServer();
    }

    /// <summary>
    /// Facebook bind flow: close the prompt, log in, fetch the user name, then send the bind
    /// request with the login's user ID and regen ID.
    /// </summary>
    private void BindFacebook()
    {
        m_UILoading.HideCheckMsg();
        m_SocketNetManager.m_FacebookAgent.LoginFacebook(new Action<bool>(RequestLoginReaction));
    }

    private void RequestLoginReaction(bool _IsSuccess)
    {
        if (_IsSuccess)
        {
            m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"), null, null);
            m_SocketNetManager.m_FacebookAgent.RequestUserName(new Action<bool, string>(RequestUserNameReaction));
        }
        else m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
    }

    private void RequestUserNameReaction(bool _IsSuccess, string _NameString)
    {
        if (_IsSuccess)
        {
            // The timeout covers only the bind request; the login and name steps are not timed
            // here.
            Invoke("BindFacebookTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
            m_SocketNetManager.RequestBindSNS(1, m_SocketNetManager.m_FacebookAgent.m_UserID, m_SocketNetManager.m_FacebookAgent.m_UserRegenID, _NameString, new Action<Packet.UserAccessBindRes>(BindSNSReaction));
        }
        else
        {
            m_UILoading.HideSmallLoading();
            m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
        }
    }

    private void BindSNSReaction(Packet.UserAccessBindRes _RespPak)
    {
        if (IsInvoking("BindFacebookTimeoutAction"))
        {
            CancelInvoke("BindFacebookTimeoutAction");
            m_UILoading.HideSmallLoading();
            // Status 1 stores the bind flags and IDs locally, saves, reports FBBindingSuccess and
            // shows a prompt whose buttons both go to the start page. Status -37 asks the player
            // to confirm, with Yes running AgreeBindAction. Any other status only hides the
            // loading indicator.
            if (_RespPak.status_code == 1)
            {
                m_Player.m_LocalData.m_IsBind = true;
                m_Player.m_LocalData.m_FacebookMail = m_SocketNetManager.m_FacebookAgent.m_UserRegenID;
                m_Player.m_LocalData.m_FacebookID = m_SocketNetManager.m_FacebookAgent.m_UserID;
                MonoSingleton<Player>.Instance.SavePlayerLocalSaveData();
                MonoSingleton<AnalyticsService>.Instance.SendEvent(Event.FBBindingSuccess);
                m_UILoading.ShowCheckMsg(LanguageParser.GetText("FBConnectSuccess"), false, null, null, new Action(MonoSingleton<StageManager>.Instance.m_LobbyStage.GoToStartPage), new Action(MonoSingleton<StageManager>.Instance.m_LobbyStage.GoToStartPage), false, "Yes", "No");
            }
            else if (_RespPak.status_code == -37)
            {
                m_UILoading.ShowCheckMsg(LanguageParser.GetText("FBConnectCheck"), true, null, null, new Action(AgreeBindAction), null, false, "Yes", "No");
            }

        }
    }

    /// <summary>
    /// After confirmation the local save is reset before the bind data is written. As a result,
    /// everything else in the local save is cleared, then the new save is stored. The connection is
    /// then dropped and the success prompt leads to the start page.
    /// </summary>
    private void AgreeBindAction()
    {
        m_UILoading.HideCheckMsg();
        m_Player.ResetPlayerLocalSaveData();
        m_Player.m_LocalData.m_IsBind = true;
        m_Player.m_LocalData.m_FacebookMail = m_SocketNetManager.m_FacebookAgent.m_UserRegenID;
        m_Player.m_LocalData.m_FacebookID = m_SocketNetManager.m_FacebookAgent.m_UserID;
        MonoSingleton<Player>.Instance.SavePlayerLocalSaveData();
        m_SocketNetManager.DisconnectFromServer();
        m_UILoading.ShowCheckMsg(LanguageParser.GetText("FBConnectSuccess"), false, null, null, new Action(MonoSingleton<StageManager>.Instance.m_LobbyStage.GoToStartPage), null, false, "Yes", "No");
    }

    /// <summary>
    /// Bind timeout shows the error and disconnects; the local bind flag stays unchanged.
    /// </summary>
    private void BindFacebookTimeoutAction()
    {
        m_UILoading.HideSmallLoading();
        m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
        m_SocketNetManager.DisconnectFromServer();
    }

    public void ChangePhaseToMainMenuFromCommunity()
    {
        m_NextPhase = PhaseList.MainMenuLoad;
        ChangePhase(PhaseList.CommunityEnd, true, true);
    }

    /// <summary>
    /// Subscribers, or any session where the remote config flag for the shop advertisement is off,
    /// go straight to the shop requests. Otherwise an advertisement is watched under loading, and
    /// its callback continues whatever _result is.
    /// </summary>
    public void ChangePhaseToShopFromMainMenu()
    {
        System.Action afterADAction = () =>
        {
            // The shop needs two requests in turn, version then product data, each guarded by its
            // own timer.
            Invoke("RequestShopVersionTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
            m_SocketNetManager.RequestShopVersion(new Action<Packet.ShoppingMallVersionRes>(RequestShopVerReaction));
        };

        if (MonoSingleton<SubscriptionService>.Instance.IsSubscribed() || !MonoSingleton<RemoteConfigService>.Instance.GetConfig(ConfigKeys.GoToShopAdvertisementFeatured).BooleanValue)
        {
            afterADAction();
            return;
        }

        m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"), null, null);
        MonoSingleton<Service>.Instance.WatchAdvertisemant(UsageFlow.ChangePageShop, _result =>
        {
            m_UILoading.HideSmallLoading();
            afterADAction();
        });
    }


    private void RequestShopVerReaction(Packet.ShoppingMallVersionRes _RespPak)
    {
        if (IsInvoking("RequestShopVersionTimeoutAction"))
        {
            CancelInvoke("RequestShopVersionTimeoutAction");
            if (_RespPak.status_code == 1)
            {
                Invoke("RequestShopDataTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
                // The server version is kept now but copied to m_LocalShopVersion only after the
                // product data succeeds, so a failed download leaves the local version at its
                // previous value.
                m_DataCenter.m_ServerShopVersion = _RespPak.version_id;
                m_SocketNetManager.RequestShopData(new Action<Packet.ProductListRes>(RequestShopDataReaction));
            }
            else
            {
                m_UILoading.HideSmallLoading();
                m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
            }
        }
    }

    /// <summary>
    /// Hides loading and shows the error without disconnecting.
    /// </summary>
    private void RequestShopVersionFailureAction()
    {
        m_UILoading.HideSmallLoading();
        m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
    }

    private void RequestShopVersionTimeoutAction()
    {
        m_SocketNetManager.DisconnectFromServer();
        m_UILoading.HideSmallLoading();
        m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
    }

    private void RequestShopDataReaction(Packet.ProductListRes _RespPak)
    {
        if (IsInvoking("RequestShopDataTimeoutAction"))
        {
            CancelInvoke("RequestShopDataTimeoutAction");
            m_UILoading.HideSmallLoading();
            if (_RespPak.status_code == 1)
            {
                // The product list is rebuilt. Main products (belong <= 0) come first, sorted by
                // sequence. Each sub-product (belong > 0) is then attached to the main product
                // whose product_sid equals its belong. For example, A(sid 5, belong 0, seq 2),
                // B(belong 0, seq 1) and C(belong 5) give the list [B, A] with C under A. Main
                // products must be added first or no sub-product would find its parent.
                m_DataCenter.m_ProductList.Clear();
                foreach (Packet.product _MainProductData in _RespPak.product.Where(x => x.belong <= 0).OrderBy(y => y.sequence)) { m_DataCenter.m_ProductList.Add(new DataCenter.ProductData() { m_MainProduct = _MainProductData }); }
                foreach (Packet.product _IncomeProductData in _RespPak.product.Where(x => x.belong > 0).OrderBy(y => y.sequence))
                {
                    // A sub-product is added to every main product with a matching sid; one whose
                    // belong matches none is left out of the list.
                    m_DataCenter.m_ProductList.Where(x => x.m_MainProduct.product_sid == _IncomeProductData.belong).ToList().ForEach(y => { y.m_BelongProduct.Add(_IncomeProductData); });
                }
                MonoSingleton<TapjoyPlacementService>.Instance.RequestPlacement(Placement.StoreOpen);

                // Marks the local shop data as matching the server version just fetched.
                m_DataCenter.m_LocalShopVersion = m_DataCenter.m_ServerShopVersion;
                m_NextPhase = PhaseList.ShopLoad;
                ChangePhase(PhaseList.MainMenuEnd, true, true);
            }
            else
            {
                m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
            }
        }
    }

    private void RequestShopDataTimeoutAction()
    {
        m_SocketNetManager.DisconnectFromServer();
        m_UILoading.HideSmallLoading();
        m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
    }

    public void ChangePhaseToMainMenuFromShop()
    {
        m_NextPhase = PhaseList.MainMenuLoad;
        ChangePhase(PhaseList.ShopEnd, true, true);
    }

    public void ChangePhaseToGachaShowFromShop()
    {
        m_NextPhase = PhaseList.GachaShowLoad;
        ChangePhase(PhaseList.ShopEnd, true, true);
    }

    public void ChangePhaseToGachaShowFromMainMenu()
    {
        m_NextPhase = PhaseList.GachaShowLoad;
        ChangePhase(PhaseList.MainMenuEnd, true, true);
    }

    public void ChangePhaseToCollectBookFromMainMenu()
    {
        if (m_CurrentPhase != PhaseList.MainMenu) return;
        m_NextPhase = PhaseList.CollectBookLoad;
        ChangePhase(PhaseList.MainMenuEnd, false, false);
    }

    public void ChangePhaseToMainMenuFromCollectBook()
    {
        if (m_CurrentPhase != PhaseList.CollectBook) return;
        m_NextPhase = PhaseList.MainMenuLoad;
        ChangePhase(PhaseList.CollectBookEnd, false, false);
    }

    /// <summary>
    /// Same advertisement gate as the shop, using the gacha config key, before fetching the gacha
    /// machine list.
    /// </summary>
    public void ChangePhaseToGachaFromMainMenu()
    {
        System.Action afterADAction = () =>
        {
            m_SocketNetManager.RequestGachaList(new Action<Packet.GashaponMachineListRes>(RequestGachaListReaction));
            Invoke("RequestGachaListTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
        };

        if (MonoSingleton<SubscriptionService>.Instance.IsSubscribed() || !MonoSingleton<RemoteConfigService>.Instance.GetConfig(ConfigKeys.GoToGashaAdvertisementFeatured).BooleanValue)
        {
            afterADAction();
            return;
        }

        m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"), null, null);
        MonoSingleton<Service>.Instance.WatchAdvertisemant(UsageFlow.ChangePageGasha, _result =>
        {
            m_UILoading.HideSmallLoading();
            afterADAction();
        });
    }

    /// <summary>
    /// Entry from map browsing; this path sends the request without a timer or loading indicator
    /// and handles whatever reply arrives. On status 1 it caches the machines and opens Gacha
    /// through BrowseMapEnd.
    /// </summary>
    public void ChangePhaseToGachaFromSelectMap()
    {
        m_SocketNetManager.RequestGachaList(_resp =>
        {
            if (_resp.status_code != 1)
            {
                m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
                return;
            }
            m_DataCenter.m_GachaDataList = _resp.gashapon_machine;
            m_NextPhase = PhaseList.GachaLoad;
            ChangePhase(PhaseList.BrowseMapEnd, true, true);
        });
    }

    private void RequestGachaListReaction(Packet.GashaponMachineListRes _GachaListRespPak)
    {
        if (IsInvoking("RequestGachaListTimeoutAction"))
        {
            CancelInvoke("RequestGachaListTimeoutAction");
            m_UILoading.HideSmallLoading();
            if (_GachaListRespPak.status_code == 1)
            {
                // Reports the gacha page visit and caches the machine list the Gacha page is built
                // from.
                MonoSingleton<AnalyticsService>.Instance.SendEvent(Event.OnGoToPageClicked, Page.Gacha);
                m_DataCenter.m_GachaDataList = _GachaListRespPak.gashapon_machine;
                m_NextPhase = PhaseList.GachaLoad;
                ChangePhase(PhaseList.MainMenuEnd, true, true);
            }
            else
            {
                // During the gacha tutorial step a failure also disconnects and the message's
                // callback returns to the start page; at other times only the error is shown.
                if (MonoSingleton<Player>.Instance.m_TutorialProgress == TutorialProgress.TutorialProgressGachaStart)
                {
                    m_SocketNetManager.DisconnectFromServer();
                    m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, new Action(GoToStartPage), null);
                }
                else
                {
                    m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
                }
            }
        }
    }

    /// <summary>
    /// Timeout mirrors the failure branch: it always disconnects, and in the gacha tutorial step it
    /// also routes back to the start page.
    /// </summary>
    private void RequestGachaListTimeoutAction()
    {
        m_SocketNetManager.DisconnectFromServer();
        m_UILoading.HideSmallLoading();
        if (MonoSingleton<Player>.Instance.m_TutorialProgress == TutorialProgress.TutorialProgressGachaStart)
        {
            m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, new Action(GoToStartPage), null);
        }
        else
        {
            m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
        }
    }

    /// <summary>
    /// Stores the chosen machine and count in fields read by RequestGachaStart, which runs 1 second
    /// later through Invoke while the loading indicator stays visible. Called with no arguments, it
    /// leaves null and 0 for the default draw.
    /// </summary>
    public void ChangePhaseToGachaShowFromGacha(Packet.GashaponMachine _GachaData = null, int _GachaCount = 0)
    {
        m_GachaData = _GachaData;
        m_GachaCount = _GachaCount;

        m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"), null, null);
        Invoke("RequestGachaStart", 1f);
    }

    public void ChangePhaseToMainMenuFromGacha()
    {
        m_NextPhase = PhaseList.MainMenuLoad;
        ChangePhase(PhaseList.GachaEnd, true, true);
    }

    public void RequestGachaStart()
    {
        // The timer is armed before the gacha request so the reply can find it pending.
        Invoke("RequestGachaTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);

        // The default draw applies only when both fields hold their no-argument values: one pull
        // from the first machine in m_GachaDataList, which therefore must not be empty.
        if (m_GachaData == null && m_GachaCount == 0)
            m_SocketNetManager.RequestGacha(MonoSingleton<DataCenter>.Instance.m_GachaDataList[0], 1, new Action<Packet.GashaponMachine, Packet.GashaponResponses>(RequestGachaReaction));

        else
            m_SocketNetManager.RequestGacha(m_GachaData, m_GachaCount, new Action<Packet.GashaponMachine, Packet.GashaponResponses>(RequestGachaReaction));
    }
}
