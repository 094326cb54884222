/*
 * Lobby scene flow control for gacha draws, the leaderboard screen, option and subscription
 * screens, and the main menu's per-frame update. Gacha and rank requests arm a named Invoke
 * timeout before sending; each reply handler acts only while that timeout is still pending, so a
 * late reply after a timeout is ignored. A successful draw runs a chain of server syncs: paged
 * monster data, then props, then a delayed phase change. ChangePhase only records the target phase
 * and UI/scene flags and raises IsFirstTime; the per-phase update methods read these to do their
 * setup. rankDataHandler sends the three leaderboard replies to per-board reaction objects that
 * share one completion callback.
 */
using System.Collections.Generic;
using System.Linq;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Firebase;
using Firebase.RemoteConfig;
using Assets.OO.Scripts.Common;
using Assets.OO.Scripts.FirstPaymentNoticeWindow;
using Assets.OO.Scripts.QuickGuide;
using Assets.OO.Scripts.Subscription;
using UnityEngine.UI;



/// <summary>
/// Leaderboard reaction for the friend board: it binds the base class to the friend ranking lists
/// and UI index mappings held in DataCenter, and keeps the player's own place in mineIndexOfFriend.
/// </summary>
public class friendReaction : rankDataReaction {
    public friendReaction(LobbyStage lobbyStageRef) {
        // init() runs before the storage fields are assigned, so whatever it sets up is in place
        // before the friend lists are bound.
        init();
        rangedDataStorage = MonoSingleton<DataCenter>.Instance.m_Data.m_rangedFriendRankingList;
        rangedIndexPlaceMapping = MonoSingleton<DataCenter>.Instance.m_Data.rangedFriendRankUIIndexPlaceMapping;
        mineDataStorage = MonoSingleton<DataCenter>.Instance.m_Data.m_mineFriendRanking;
        mineIndexPlaceMapping = MonoSingleton<DataCenter>.Instance.m_Data.mineFriendRankUIIndexPlaceMapping;
        this.lobbyStageRef = lobbyStageRef;
    }

    public override void process(Packet.AskLeaderboardRankingRes _RespPak) {
        base.process(_RespPak);
    }

    protected override void updateDataStorage(Packet.AskLeaderboardRankingRes _RespPak) {
        // The lobby loading mask is cleared only after the base class has stored the reply, so the
        // UI is released once the friend data is in place.
        base.updateDataStorage(_RespPak);
        cancelLobbyLoadingMask();
    }

    protected override void cancelLobbyLoadingMask() {
        base.cancelLobbyLoadingMask();
    }

    protected override void setUserIndex(int place) {
        // The player's own place on the friend board goes into a DataCenter field; getUserIndex
        // reads the same field back, so the two must stay paired.
        dataCenter.m_Data.mineIndexOfFriend = place;
    }

    protected override long getUserIndex() {
        return dataCenter.m_Data.mineIndexOfFriend;
    }
}

/// <summary>
/// Sends the three leaderboard replies (world cycle, world integral, friend) to their own reaction
/// objects. Every reaction raises the same eventReceive, so the caller is notified once per board
/// that finishes.
/// </summary>
public class rankDataHandler {
    rankDataReaction worldCycle;
    rankDataReaction worldIntegral;
    rankDataReaction friend;
    private LobbyStage lobbyStageRef;

    public rankDataHandler(LobbyStage lobbyStageRef, System.Action eventReceive) {
        this.lobbyStageRef = lobbyStageRef;
        worldCycle = new worldCycleReaction(lobbyStageRef);
        worldIntegral = new worldIntegralReaction(lobbyStageRef);
        friend = new friendReaction(lobbyStageRef);
        // A null callback leaves all three reactions without a subscriber; the boards are still
        // processed and stored.
        if (eventReceive != null) {
            worldCycle.eventReceive += eventReceive;
            worldIntegral.eventReceive += eventReceive;
            friend.eventReceive += eventReceive;
        }
    }

    /// <summary>
    /// These methods are passed as reply callbacks to AskLeaderboardRanking, one per board type.
    /// </summary>
    public void worldCycleReaction(Packet.AskLeaderboardRankingRes _RespPak) {
        worldCycle.process(_RespPak);
    }

    public void worldIntegralReaction(Packet.AskLeaderboardRankingRes _RespPak) {
        worldIntegral.process(_RespPak);
    }

    public void friendReaction(Packet.AskLeaderboardRankingRes _RespPak) {
        friend.process(_RespPak);
    }
}

public partial class LobbyStage : MonoBehaviour {
    public enum PhaseList {
        /// <summary> unity 的 enum 預設就是 0，這個 0 值通常是 invalid </summary>
        None = 0, Load, Initial, WaitFadeOut,
        TitleLoad, Title, TitleEnd,
        TutorialLoad, Tutorial, TutorialEnd,
        MainMenuLoad, MainMenu, MainMenuEnd,
        TeamEditLoad, TeamEdit, TeamEditEnd,
        GachaCheck, GachaLoad, Gacha, GachaEnd,
        GachaShowLoad, GachaShowA, GachaShowB, GachaShowEndA, GachaShowEndB,
        ShopLoad, Shop, ShopEnd,
        BrowseMapLoad, BrowseMap, BrowseMapEnd,
        BrowseStageDetail, BrowseStageDetailEnd,
        SelectMatchMode, SelectMatchModeEnd,
        BrowseGameList, BrowseGameListEnd,
        MatchRoom, MatchRoomEnd,
        StoryLoad, Story, StoryEnd,
        SelectTeamLoad, SelectTeam, SelectTeamEnd,
        SelectTeamStoryLoad, SelectTeamStory, SelectTeamStoryEnd,
        OptionLoad, Option, OptionEnd,
        SubscriptionLoad, Subscription, SubsctiptionEnd,
        CommunityLoad, Community, CommunityEnd,
        CollectBookLoad, CollectBook, CollectBookEnd,
        RankLoad, Rank, RankEnd, MailLoad, Mail, MailEnd, QuickBattle,
        QuickBattleEnd,
        WaitFadeIn, Release
    };

    /// <summary>
    /// Starts as Release rather than None; None = 0 is the invalid default.
    /// </summary>
    private PhaseList m_TeamEditPrePhase = PhaseList.Release;
    /// <summary>
    /// Initial value -1 is used as an unset marker.
    /// </summary>
    private long m_SingleEndTime = -1;
    private List<Packet.MapStage> waitSyncMapData = new List<Packet.MapStage>();
    private TutorialProgress m_SendTutorialProgress = TutorialProgress.TutorialProgressComplete;

    #region GashaponFunc

    /// <summary>
    /// Handles the reply to a gacha draw. It acts only while RequestGachaTimeoutAction is still
    /// pending; if the timeout has already fired, the reply is dropped.
    /// </summary>
    private void RequestGachaReaction(Packet.GashaponMachine _GachaData,
        Packet.GashaponResponses _GachaResp) {
        if (IsInvoking("RequestGachaTimeoutAction")) {
            CancelInvoke("RequestGachaTimeoutAction");
            // The pending draw data and count are cleared as soon as a reply is accepted, whether
            // or not it succeeded.
            m_GachaData = null;
            m_GachaCount = 0;

            if (StatusCode.SUCCESS == (StatusCode)_GachaResp.status_code) {
                // The machine type comes from the high digits of machine_code. For example, 400001
                // / 100000 = 4, minus 1 gives index 3; 100001 gives index 0.
                m_LobbySceneRoot.m_GachaShowPanel.m_LastGachaType =
                    (UIGacha.GachaTypeList)(_GachaData.machine_code / 100000 - 1);
                m_UILobby.m_UIGetMultipleCharacterWindow.lastGachaResultList = _GachaResp.gashapon_responses;
                m_LobbySceneRoot.m_GachaShowPanel.lastGachaResultList = _GachaResp.gashapon_responses;
                // During the gacha tutorial, the first drawn character is remembered for the
                // tutorial steps that follow.
                if (m_Player.m_TutorialProgress == TutorialProgress.TutorialProgressGachaStart)
                    m_Player.m_TutorialGachaCharacter = _GachaResp.gashapon_responses[0].gashapon_code;

                // Every listed currency starts the sync chain at record 0. FREE and AD also flag
                // the result window so it can show that kind of draw. A currency value not listed
                // here starts no sync.
                switch (_GachaData.machine_currency) {
                    case (int)MoneyType.GOLDEN:
                        SyncFundAndMonster(0);
                        break;
                    case (int)MoneyType.DIAMOND:
                        SyncFundAndMonster(0);
                        break;
                    case (int)MoneyType.FREE: {
                        SyncFundAndMonster(0);
                        m_UIManager.m_UILobby.m_UIGetMultipleCharacterWindow.m_isFreeGacha = true;
                        break;
                    }
                    case (int)MoneyType.AD: {
                        SyncFundAndMonster(0);
                        m_UIManager.m_UILobby.m_UIGetMultipleCharacterWindow.m_isADGacha = true;
                        break;
                    }
                }

                // The server's tutorial phase is applied only if it lies between 0 and
                // TutorialProgressComplete inclusive. A negative value leaves the local progress
                // unchanged.
                if (_GachaResp.new_tutorial_phase >= 0 &&
                    _GachaResp.new_tutorial_phase <= (int)TutorialProgress.TutorialProgressComplete)
                    m_Player.m_TutorialProgress = (TutorialProgress)_GachaResp.new_tutorial_phase;

                // Any unfinished tutorial marks the player as in the gacha tutorial.
                if (m_Player.m_TutorialProgress != TutorialProgress.TutorialProgressComplete)
                    m_Player.m_GachaTutorial = true;
            }
            else {
                // On a failed status the timeout action is scheduled 1 second later, which
                // disconnects and shows the connection-fail message.
                Invoke("RequestGachaTimeoutAction", 1f);
            }
        }
    }

    /// <summary>
    /// Asks for 10 monster records in the inclusive range _DataStart to _DataStart+9. For example,
    /// 0 asks for 0..9.
    /// </summary>
    private void SyncFundAndMonster(int _DataStart) {
        m_SocketNetManager.RequestPlayerMonsterData(10, _DataStart, _DataStart + 9,
            SyncFundAndMonsterReaction);
    }

    /// <summary>
    /// Pages through monster data. A CONTINUTE reply asks for the next range starting at end+1:
    /// with end = 9, the next request covers 10..19. SUCCESS or NO_CONTINUE ends paging and applies
    /// the reply.
    /// </summary>
    private void SyncFundAndMonsterReaction(Packet.ReplyUserPetData _RespPak) {
        if (StatusCode.CONTINUTE == (StatusCode)_RespPak.header_base.status_code)
            SyncFundAndMonster(_RespPak.header_base.end + 1);
        else if (StatusCode.SUCCESS == (StatusCode)_RespPak.header_base.status_code ||
                 StatusCode.NO_CONTINUE == (StatusCode)_RespPak.header_base.status_code) {
            // The free-gacha values are refreshed only when the player already has a free-gacha
            // status above 0.
            if (m_Player.m_FreeGachaStatus > 0) {
                int _freeGachaStatus = 0;
                int _freeGachaRemainTimes = 0;

                // entertain_days packs two values. The low 16 bits are the free-gacha status and
                // the upper bits are the remaining times. For example, 0x00030001 gives status 1
                // and 3 remaining.
                int _Data = _RespPak.attribute_data.entertain_days;
                _freeGachaStatus = _Data & 0xffff;
                _freeGachaRemainTimes = _Data >> 16;

                m_Player.m_FreeGachaStatus = _freeGachaStatus;
                m_Player.m_FreeGachaRemainTimes = _freeGachaRemainTimes;

                foreach (Transform _transform in m_UILobby.m_UIGachaPanel.m_GachaListGrid.transform)
                {
                    UIGacha _uIGacha = _transform.GetComponent<UIGacha>();
                    // Only the gacha entry whose machine code is 400001 gets its remaining-times
                    // label updated; the loop stops at the first match.
                    if (_uIGacha.m_GachaData.machine_code == 400001)
                    {
                        _uIGacha.GachaRemainTimeTextComponent.text = m_Player.m_FreeGachaRemainTimes.ToString();
                        break;
                    }
                }
            }

            // Keeps a copy of the pet list before it is replaced, so new pets can be found by
            // comparing pet_code against it.
            List<Packet.UserPet> user_pet_record = new List<Packet.UserPet>();
            for (int i = 0; i < m_Player.m_RemoteData.user_pet.Count; i++) {
                user_pet_record.Add(m_Player.m_RemoteData.user_pet[i]);
            }

            m_Player.m_RemoteData.user_pet.Clear();
            m_Player.m_RemoteData.user_pet.AddRange(_RespPak.user_pet);

            for (int i = 0; i < m_Player.m_RemoteData.user_pet.Count; i++) {
                // A pet whose code was not in the old list counts as newly obtained. It is added
                // to the new-character list only if that list exists and does not already hold the
                // code, so the list gets no duplicates.
                if (!(user_pet_record.Exists(x => x.pet_code == m_Player.m_RemoteData.user_pet[i].pet_code))) {
                    if (m_Player.m_LocalData.m_NewCharacterIDList != null &&
                        !m_Player.m_LocalData.m_NewCharacterIDList.Exists(x =>
                            x == m_Player.m_RemoteData.user_pet[i].pet_code)) {
                        m_Player.m_LocalData.m_NewCharacterIDList.Add(m_Player.m_RemoteData.user_pet[i].pet_code);
                    }
                }
            }

            m_Player.CheckUserPets();

            // Props are synced only after the monster sync has succeeded.
            SyncFundAndProp();
        }
        else {
            Invoke("RequestGachaTimeoutAction", 1f);
        }
    }

    private void SyncFundAndProp() {
        m_SocketNetManager.RequestSyncPlayerPropData(SyncFundAndPropReaction);
    }

    /// <summary>
    /// Last step of the draw sync chain. On success it sets the phase to load after the end phase
    /// to GachaShowLoad, then ends the current phase 1 second later.
    /// </summary>
    private void SyncFundAndPropReaction(Packet.ReplyUserItemData _respPak) {
        if (_respPak.header_base.status_code == (int)StatusCode.SUCCESS) {
            m_NextPhase = PhaseList.GachaShowLoad;

            // From Gacha the flow goes through GachaEnd; from GachaShowEndA it goes through
            // GachaShowEndB. In any other phase nothing is scheduled, though m_NextPhase is still
            // set.
            if (m_CurrentPhase == PhaseList.Gacha)
                Invoke("ChangePhaseToGachaEnd", 1f);
            else if (m_CurrentPhase == PhaseList.GachaShowEndA) Invoke("ChangePhaseToGachaEndB", 1f);
        }
        else {
            Invoke("RequestGachaTimeoutAction", 1f);
        }
    }

    /// <summary>
    /// Shared failure path for the draw and sync chain. It drops the connection, hides the small
    /// loading, shows a message and leaves the gacha flow.
    /// </summary>
    private void RequestGachaTimeoutAction() {
        // 斷線
        m_SocketNetManager.DisconnectFromServer();

        m_UILoading.HideSmallLoading();
        // In the gacha tutorial, confirming the message sends the player back to the start page;
        // otherwise the message has no callback.
        if (m_Player.m_TutorialProgress == TutorialProgress.TutorialProgressGachaStart)
            m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), true, TutorialGoToStartPageAction, null);
        else
            m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), true, null, null);
        m_UIManager.m_UILobby.m_UIGachaPanel.m_isInGachaFlow = false;
    }

    public void ChangePhaseToGachaShowEndAFromGachaShowB() {
        // Ignored unless the current phase is GachaShowB, so repeated calls cannot trigger the
        // change twice.
        if (m_CurrentPhase == PhaseList.GachaShowB)
            ChangePhase(PhaseList.GachaShowEndA, true, false);
    }

    public void GachaShowEnd() {
        ChangePhaseToGachaFromGachaShow();
    }

    /// <summary>
    /// Leaves the gacha result show by fetching a fresh machine list. The timeout armed here is
    /// what RefreshGachaListReaction checks for before it acts.
    /// </summary>
    public void ChangePhaseToGachaFromGachaShow() {
        m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"), null, null);
        Invoke("ChangePhaseToGachaFromGachaShowTimeoutAction",
            MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);

        m_SocketNetManager.RequestGachaList(RefreshGachaListReaction);
    }

    private void RefreshGachaListReaction(Packet.GashaponMachineListRes _GachaListRespPak) {
        // A reply arriving after the timeout has run is ignored, because the timeout already moved
        // the flow toward the main menu.
        if (IsInvoking("ChangePhaseToGachaFromGachaShowTimeoutAction")) {
            CancelInvoke("ChangePhaseToGachaFromGachaShowTimeoutAction");
            m_UILoading.HideSmallLoading();

            if (StatusCode.SUCCESS == (StatusCode)_GachaListRespPak.status_code) {
                m_DataCenter.m_GachaDataList = _GachaListRespPak.gashapon_machine;
                m_NextPhase = PhaseList.GachaLoad;
                // Both outcomes leave through GachaShowEndB. Success goes on to GachaLoad with the
                // new list; failure shows a message and goes to the main menu.
                ChangePhase(PhaseList.GachaShowEndB, true, true);
            }
            else {
                m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
                m_NextPhase = PhaseList.MainMenuLoad;
                ChangePhase(PhaseList.GachaShowEndB, true, true);
            }
        }
    }

    /// <summary>
    /// Timeout for the list refresh: it plays the UI "Out" animation and returns to the main menu
    /// through GachaShowEndB.
    /// </summary>
    private void ChangePhaseToGachaFromGachaShowTimeoutAction() {
        m_UIChangePageAnimator.SetTrigger("Out");
        m_UILoading.HideSmallLoading();
        m_NextPhase = PhaseList.MainMenuLoad;
        ChangePhase(PhaseList.GachaShowEndB, true, true);
    }

    /// <summary>
    /// Draws again from the result screen. The count is stored for RequestGachaAgain, which runs 1
    /// second after the loading indicator appears.
    /// </summary>
    public void ChangePhaseToGachaShowFromGachaShow(int _GachaCount) {
        m_GachaCount = _GachaCount;
        m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"), null, null);
        Invoke("RequestGachaAgain", 1f);
    }

    /// <summary>
    /// Arms the timeout that the reply handler checks, then sends the draw using the machine held
    /// in WaitGachaData and the stored count.
    /// </summary>
    public void RequestGachaAgain() {
        Invoke("ChangePhaseToGachaShowFromGachaShowTimeoutAction",
            MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);

        // 再抽一次
        m_SocketNetManager.RequestGacha(m_SocketNetManager.WaitGachaData, m_GachaCount,
            ChangePhaseToGachaShowFromGachaShowReaction);
    }

    public void ChangePhaseToGachaShowFromGachaShowReaction(Packet.GashaponMachine _GachaData,
        Packet.GashaponResponses _GachaResp) {
        // Acts only while the timeout is pending; a late reply after the timeout has fired is
        // dropped.
        if (IsInvoking("ChangePhaseToGachaShowFromGachaShowTimeoutAction")) {
            CancelInvoke("ChangePhaseToGachaShowFromGachaShowTimeoutAction");
            m_GachaCount = 0;

            if (StatusCode.SUCCESS == (StatusCode)_GachaResp.status_code) {
                m_LobbySceneRoot.m_GachaShowPanel.m_LastGachaType =
                    (UIGacha.GachaTypeList)(_GachaData.machine_code / 100000 - 1);
                m_LobbySceneRoot.m_GachaShowPanel.lastGachaResultList.Clear();
                // Only GOLDEN and DIAMOND draws start the sync chain here.
                switch (_GachaData.machine_currency) {
                    case (int)MoneyType.GOLDEN:
                        SyncFundAndMonster(0);
                        break;
                    case (int)MoneyType.DIAMOND:
                        SyncFundAndMonster(0);
                        break;
                }
            }
            else {
                // On failure the timeout action is rescheduled for 1 second later. It disconnects
                // and offers a return to the main page.
                Invoke("ChangePhaseToGachaShowFromGachaShowTimeoutAction", 1f);
            }
        }
    }

    public void ChangePhaseToGachaShowFromGachaShowTimeoutAction() {
        m_UILoading.HideSmallLoading();
        m_SocketNetManager.DisconnectFromServer();
        m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), true, GoToMainPage, null);
    }

    /// <summary>
    /// Callback for the connection-fail message: it leaves the result show for the main menu.
    /// </summary>
    private void GoToMainPage() {
        m_NextPhase = PhaseList.MainMenuLoad;
        ChangePhase(PhaseList.GachaShowEndB, true, true);
    }

    public void ChangePhaseToGachaEnd() {
        // Hides the small loading that stayed visible through the draw and sync requests.
        m_UILoading.HideSmallLoading();

        ChangePhase(PhaseList.GachaEnd, true, true);
    }

    public void ChangePhaseToGachaEndB() {
        m_UILoading.HideSmallLoading();

        ChangePhase(PhaseList.GachaShowEndB, true, true);
    }

    public void ChangePhaseToMainManuFromGacha() {
        m_NextPhase = PhaseList.MainMenuLoad;
        ChangePhase(PhaseList.GachaEnd, true, true);
    }

    #endregion

    /// <summary>
    /// Opens the leaderboard. The request is made only from MainMenu. When logged in it asks for
    /// the three boards; otherwise it logs in first and then calls itself again.
    /// </summary>
    public void ChangePhaseToRankFromMainMenu() {
        if (m_CurrentPhase != PhaseList.MainMenu) {
            return;
        }

        m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"), null, null);
        if (m_SocketNetManager.m_IsLoggedIn) {
            // Any earlier timeout entry for this packet type is removed first, so only one is
            // registered.
            m_SocketNetManager.RemoveTimeoutInfo(PacketType.AskLeaderboardRankingRes);
            m_SocketNetManager.AddTimeoutInfo(PacketType.AskLeaderboardRankingRes,
                () => {
                    m_UILoading.HideSmallLoading();
                }, () => {
                    // This callback also drops the connection and clears the queued leaderboard
                    // reply handlers, so stale replies are not handled later.
                    m_UILoading.HideSmallLoading();
                    // 斷線
                    MonoSingleton<SocketNetManager>.Instance.DisconnectFromServer();
                    MonoSingleton<SocketNetManager>.Instance.AskLeaderboardRankingReaction.Clear();
                },
                (int)MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);


            // The three boards finish independently and each raises the shared callback. This
            // flag, captured by the closure, lets only the first one change phase; the later calls
            // return early.
            var changedScene = false;
            var eventReceive = new rankDataHandler(this, () => {
                if (changedScene) {
                    return;
                }
                m_UILoading.HideSmallLoading();

                m_NextPhase = PhaseList.RankLoad;
                ChangePhase(PhaseList.MainMenuEnd, true, true);
                changedScene = true;
            });
            // The first argument picks the board: 1 goes to world cycle, 2 to world integral and 3
            // to friend, matching the handler methods passed in.
            m_SocketNetManager.AskLeaderboardRanking(1, 1, 100, eventReceive.worldCycleReaction);
            m_SocketNetManager.AskLeaderboardRanking(2, 1, 100, eventReceive.worldIntegralReaction);
            m_SocketNetManager.AskLeaderboardRanking(3, 1, 100, eventReceive.friendReaction);
        }
        else {
            // Login path. The timeout is armed before the request, and the login callback acts
            // only while it is still pending.
            Invoke("RequestRankTimeoutAction",
                MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
            m_SocketNetManager.RequestLoginServer(res => {
                if (IsInvoking("RequestRankTimeoutAction")) {
                    CancelInvoke("RequestRankTimeoutAction");
                    if (StatusCode.SUCCESS == (StatusCode)res.status_code) {
                        // After a successful login this method runs again, which now takes the
                        // logged-in branch, shows the loading again and requests the boards.
                        ChangePhaseToRankFromMainMenu();
                    }
                    else {
                        // A failed login runs the timeout action at once rather than waiting for
                        // the timer.
                        RequestRankTimeoutAction();
                    }
                }
            }, null);
        }
    }

    /// <summary>
    /// Failure path for the rank request: it hides the loading, disconnects and shows a message
    /// with no callback.
    /// </summary>
    private void RequestRankTimeoutAction() {
        m_UILoading.HideSmallLoading();
        // 斷線
        MonoSingleton<SocketNetManager>.Instance.DisconnectFromServer();


        m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
    }

    public void ChangePhaseToMainMenuFromRank() {
        m_NextPhase = PhaseList.MainMenuLoad;
        ChangePhase(PhaseList.RankEnd, true, true);
    }

    public void ChangePhaseToOptionFromMainMenu() {
        if (m_CurrentPhase == PhaseList.MainMenu) {
            m_NextPhase = PhaseList.OptionLoad;
            // Option screen changes pass false for both UI and scene changes, so
            // MainMenuPhaseUpdate plays no transition animation when returning.
            ChangePhase(PhaseList.MainMenuEnd, false, false);
        }
    }

    public void ChangePhaseToMainMenuFromOption() {
        m_NextPhase = PhaseList.MainMenuLoad;
        ChangePhase(PhaseList.OptionEnd, false, false);
    }

    public void ChangePhaseToSubsctiptionFromMainMenu() {
        if (m_CurrentPhase == PhaseList.MainMenu) {
            m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"), null, null);

            // The phase changes only after the subscription status refresh calls back, so the
            // subscription screen opens with current data.
            MonoSingleton<SubscriptionService>.Instance.RefreshStatus(() => {
                m_UILoading.HideSmallLoading();

                m_NextPhase = PhaseList.SubscriptionLoad;
                ChangePhase(PhaseList.MainMenuEnd, false, false);
            });
        }
    }

    public void ChangePhaseToMainMenuFromSubsctiption() {
        m_NextPhase = PhaseList.MainMenuLoad;
        ChangePhase(PhaseList.SubsctiptionEnd, false, false);
    }

    /// <summary>
    /// Records the requested phase without running it. The previous phase is saved before
    /// m_CurrentPhase is overwritten, and IsFirstTime tells the target phase's update to do its
    /// one-time setup. The caller sets m_NextPhase beforehand when the target is an End phase.
    /// </summary>
    public void ChangePhase(PhaseList _TgtPhase, bool _ChangeUI, bool _ChangeScene) {
        m_PrePhase = m_CurrentPhase;
        m_ChangeUI = _ChangeUI;
        m_ChangeScene = _ChangeScene;
        m_CurrentPhase = _TgtPhase;
        IsFirstTime = true;
    }

    /// <summary>
    /// Runs every main-menu frame. When the forced-return flag is set and no loading is showing, it
    /// closes any open check, message or purchase window. It then shows a single message whose
    /// confirm runs ForcedToStartPage.
    /// </summary>
    private void CheckIsForcedToStartPage() {
        if (isForcedToStartPage && !m_UILoading.IsShowLoading) {
            if (m_UILoading.IsShowCheckWindow) {
                m_UILoading.HideCheckMsg();
            }

            if (m_UILoading.IsShowMsgWindow) {
                m_UILoading.HideMsg();
            }

            if (m_UILoading.IsShowPurchaseWindow) {
                m_UILoading.HidePurchaseMsg();
            }

            // The flag is cleared before the message is shown, so the message appears only once
            // per request.
            isForcedToStartPage = false;
            m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail04"), true, ForcedToStartPage, null);
        }
    }

    /// <summary>
    /// Per-frame update for the MainMenu phase: one-time entry animations and tutorial start, then
    /// handling of the escape key, then the forced-start-page check.
    /// </summary>
    private void MainMenuPhaseUpdate() {
        if (IsFirstTime) {
            // The UI/scene flags chosen in ChangePhase decide which entry animations play. Both
            // true also starts the lobby music. Each branch clears both flags afterward.
            if (m_ChangeUI && m_ChangeScene) {
                m_AudioManager.PlayFlowMusic(FlowMusicList.BGM_F_02);
                m_SceneChangePageAnimator.SetTrigger("In_Lobby");
                m_UIChangePageAnimator.SetTrigger("In_Lobby");
                m_ChangeUI = false;
                m_ChangeScene = false;
            }
            else if (m_ChangeUI && !m_ChangeScene) {
                m_UIChangePageAnimator.SetTrigger("In_Lobby");
                m_ChangeUI = false;
                m_ChangeScene = false;
            }
            else if (!m_ChangeUI && m_ChangeScene) {
                m_SceneChangePageAnimator.SetTrigger("In_Lobby");
                m_ChangeUI = false;
                m_ChangeScene = false;
            }

            // At most one tutorial coroutine starts, chosen by the player's current tutorial
            // progress.
            if (m_Player.m_TutorialProgress == TutorialProgress.TutorialProgressGachaStart) {
                StartCoroutine(GachaTutorial_1());
            }
            else if (m_Player.m_TutorialProgress == TutorialProgress.TutorialProgressTeamEdit) {
                StartCoroutine(TeamEditTutorial_1());
            }
            else if (m_Player.m_TutorialProgress == TutorialProgress.TutorialProgressCoinTree) {
                StartCoroutine(GetCoinTreeTutorial());
            }
            else if (m_Player.m_TutorialProgress == TutorialProgress.TutorialProgressVersus) {
                StartCoroutine(MultiPlayTutorial());
            }
        }

        if (MonoSingleton<StageManager>.Instance.IsLobbyPageUIChangeComplete()) {
            // Escape is handled only after the scene transition animation has passed its end
            // (normalizedTime above 1) and is no longer blending.
            if (m_SceneChangePageAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1f &&
                !m_SceneChangePageAnimator.IsInTransition(0)) {
                // Escape closes only the topmost window, checked in this order. The announcement
                // window takes escape with no action. If no popup is found, escape asks to confirm
                // leaving.
                if (MonoSingleton<UIManager>.Instance.m_UILobby.m_UIPlayerDataWindow.IsShowWindow()) {
                    if (MonoSingleton<UIManager>.Instance.m_UILobby.m_UIPlayerDataWindow.IsAnimatorStateReady() &&
                        MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
                        MonoSingleton<UIManager>.Instance.m_UILobby.m_UIPlayerDataWindow.HideWindow();
                }
                else if (GameObject.Find("WD_Announcement(Clone)")) {
                }
                else if (GameObject.Find("WD_HowToPlay(Clone)")) {
                    if (MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape()) {
                        QuickGuideView quickGuideView = GameObject.Find("WD_HowToPlay(Clone)").GetComponent<QuickGuideView>();
                        // If the popup lacks its view component, the object is destroyed and the
                        // method returns, which also skips the forced-start-page check for this
                        // frame.
                        if (!quickGuideView) {
                            Destroy(GameObject.Find("WD_HowToPlay(Clone)"));
                            return;
                        }
                        quickGuideView.SetShow(false);
                        // The closed popup is removed from the main panel's queue and the next
                        // queued page, if any, is shown, so popups appear one after another.
                        m_UILobby.m_UIMainPanel.pagesToShow.Remove(quickGuideView as IWindowView);
                        Destroy(quickGuideView.gameObject);
                        var nextView = m_UILobby.m_UIMainPanel.pagesToShow.FirstOrDefault();
                        nextView?.SetShow(true);
                    }
                }
                else if (GameObject.Find("WD_FirstTopup-1(Clone)")) {
                    if (MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape()) {
                        var uiView = GameObject.Find("WD_FirstTopup-1(Clone)")
                            .GetComponent<FirstPaymentNoticeWindowView>();
                        if (!uiView) {
                            Destroy(GameObject.Find("WD_FirstTopup-1(Clone)"));
                            return;
                        }
                        uiView.SetShow(false);
                        m_UILobby.m_UIMainPanel.pagesToShow.Remove(uiView as IWindowView);
                        Destroy(uiView.gameObject);
                        var nextView = m_UILobby.m_UIMainPanel.pagesToShow.FirstOrDefault();
                        nextView?.SetShow(true);
                    }
                }
                else if (GameObject.Find("WD_FirstTopup-2(Clone)")) {
                    if (MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape()) {
                        var uiView = GameObject.Find("WD_FirstTopup-2(Clone)")
                            .GetComponent<FirstPaymentNoticeWindowView>();
                        if (!uiView) {
                            Destroy(GameObject.Find("WD_FirstTopup-2(Clone)"));
                            return;
                        }
                        uiView.SetShow(false);
                        m_UILobby.m_UIMainPanel.pagesToShow.Remove(uiView as IWindowView);
                        Destroy(uiView.gameObject);
                        var nextView = m_UILobby.m_UIMainPanel.pagesToShow.FirstOrDefault();
                        nextView?.SetShow(true);
                    }
                }
                else if (GameObject.Find("WD_PresentDetail_Two(Clone)")) {
                    if (MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape()) {
                        var uiView = GameObject.Find("WD_PresentDetail_Two(Clone)").GetComponent<LimitedPresentWindowView>();
                        if (!uiView) {
                            Destroy(GameObject.Find("WD_PresentDetail_Two(Clone)"));
                            return;
                        }
                        uiView.SetShow(false);
                        m_UILobby.m_UIMainPanel.pagesToShow.Remove(uiView as IWindowView);
                        Destroy(uiView.gameObject);
                        var nextView = m_UILobby.m_UIMainPanel.pagesToShow.FirstOrDefault();
                        nextView?.SetShow(true);
                    }
                }
                else if (m_UILoading.IsLoadingScreenFadeOutComplete()) {
                    // With no popup open and the loading fade finished, escape shows the quit
                    // confirmation; CheckYesAction and CheckNoAction handle the two answers.
                    if (MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
                        MonoSingleton<UIManager>.Instance.m_UILoading.ShowCheckMsg(
                            LanguageParser.GetText("StatusCode-19"), false, CheckYesAction, CheckNoAction, null, null,
                            true, "Yes", "No");
                }
            }
        }

        CheckIsForcedToStartPage();
    }
}
