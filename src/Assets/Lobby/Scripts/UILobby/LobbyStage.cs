/*
 * Drives the lobby's page-to-page transitions: each public entry point checks the current phase,
 * sets where to go next and then calls ChangePhase with an "End" phase so the outgoing page can
 * close first. Most transitions that need the server follow the same pattern: show a small loading
 * indicator, send a request through the socket manager with a reaction callback, and schedule a
 * named timeout with Invoke. Each reaction only acts while that timeout is still pending,
 * cancelling it first, so a reply that arrives after the timeout has fired is ignored. The quick
 * battle flow adds a second timer that asks the server for an AI opponent if no player is found,
 * and LoadLobbyResource is the coroutine that reloads the lobby UI before the main menu phase
 * starts.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Assets.OO.Scripts.Analytics;
using Assets.OO.Scripts.Analytics.Models.Enumerations;
using Assets.OO.Scripts.Advertisement;
using Assets.OO.Scripts.Advertisement.Models.Enumerations;
using Assets.OO.Scripts.RemoteConfig;
using Assets.OO.Scripts.Subscription;

public partial class LobbyStage : MonoBehaviour
{
    /// <summary>
    /// Moves from the main menu to team editing, optionally after a rewarded advertisement; calls
    /// made in any phase other than MainMenu are ignored.
    /// </summary>
    public void ChangePhaseToTeamEditFromMainMenu()
    {
        if (this.m_CurrentPhase != PhaseList.MainMenu)
        {
            return;
        }

        // The real transition is wrapped in a delegate so it can run either at once or from the
        // advertisement callback. It records MainMenu as the phase to return to after editing and
        // queues TeamEditLoad behind MainMenuEnd.
        var afterADAction = new System.Action(() =>
        {
            AnalyticsService.Instance.SendEvent(Assets.OO.Scripts.Analytics.Models.Enumerations.Event.OnGoToPageClicked, Page.Team);
            this.m_TeamEditPrePhase = PhaseList.MainMenu;
            this.m_NextPhase = PhaseList.TeamEditLoad;
            ChangePhase(PhaseList.MainMenuEnd, true, true);
        });

        var isSubscribed = SubscriptionService.Instance.IsSubscribed();
        var isRewardedEditTeam = RemoteConfigService.Instance.GetConfig(ConfigKeys.GoToEditTeamAdvertisementFeatured).BooleanValue;

        // The advertisement is skipped for subscribers, and also when the remote config flag for
        // the edit-team advertisement is off.
        if (isSubscribed || !isRewardedEditTeam)
        {
            afterADAction();
        }
        else
        {
            m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"));
            // The callback's result is not checked, so the transition goes ahead once the
            // advertisement flow reports back, whatever the outcome.
            Service.Instance.WatchAdvertisemant(UsageFlow.ChangePageEditTeam, _result =>
            {
                m_UILoading.HideSmallLoading();
                afterADAction();
            });
        }
    }
    /// <summary>
    /// Shows the loading indicator and requests the quick game bet data, reusing the select-team
    /// reaction and timeout. On success this therefore lands on SelectMatchMode through
    /// SelectTeamEnd, not on the main menu.
    /// </summary>
    public void ChangePhaseToMainMenuFromTeamEditTutorial()
    {
        m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"));
        m_SocketNetManager.RequestQuickGameBetData(ChangePhaseToSelectMatchModeFromSelectTeamReaction);
        base.Invoke("ChangePhaseToSelectMatchModeFromSelectTeamTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
    }
    public void ChangePhaseToMainMenuFromTeamEdit()
    {
        // Leaving team edit always queues MainMenuLoad, which makes LoadLobbyResource reload the
        // lobby UI.
        this.m_NextPhase = PhaseList.MainMenuLoad;
        ChangePhase(PhaseList.TeamEditEnd, true, true);
    }
    /// <summary>
    /// Goes from the main menu to team selection. An existing login lets it change phase at once;
    /// otherwise it logs in first, with a timeout.
    /// </summary>
    public void ChangePhaseToSelectTeamFromMainMenu()
    {
        if (this.m_CurrentPhase != PhaseList.MainMenu)
        {
            return;
        }
        if (m_SocketNetManager.m_IsLoggedIn)
        {
            m_NextPhase = PhaseList.SelectTeamLoad;
            ChangePhase(PhaseList.MainMenuEnd, true, true);
            return;
        }
        m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"));
        // The timeout is scheduled before the login request is sent, so the reaction can rely on
        // IsInvoking to tell whether the reply came in time.
        base.Invoke("ChangePhaseToSelectTeamFromMainMenuTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
        this.m_SocketNetManager.RequestLoginServer(this.ChangePhaseToSelectTeamFromMainMenuReaction);
    }
    /// <summary>
    /// Handles the login reply. If the timeout has already fired, the reply is dropped. Status 1
    /// counts as success and moves on to SelectTeamLoad.
    /// </summary>
    private void ChangePhaseToSelectTeamFromMainMenuReaction(Packet.UserLoginRes _RespPak)
    {
        if (base.IsInvoking("ChangePhaseToSelectTeamFromMainMenuTimeoutAction"))
        {
            base.CancelInvoke("ChangePhaseToSelectTeamFromMainMenuTimeoutAction");
            if (_RespPak.status_code == 1)
            {
                AnalyticsService.Instance.SendEvent(Assets.OO.Scripts.Analytics.Models.Enumerations.Event.SelectVersusStage);
                this.m_UILoading.HideSmallLoading();
                this.m_NextPhase = PhaseList.SelectTeamLoad;
                ChangePhase(PhaseList.MainMenuEnd, true, true);
                return;
            }
            // On a failed status the timeout is scheduled again for one second, so the failure is
            // reported through the timeout path: disconnect and a connection error message.
            base.Invoke("ChangePhaseToSelectTeamFromMainMenuTimeoutAction", 1f);
        }
    }
    /// <summary>
    /// Runs when login took too long or failed. It disconnects and shows the connection error.
    /// During the versus tutorial, closing the message returns the player to the start page;
    /// otherwise the player stays on the main menu.
    /// </summary>
    private void ChangePhaseToSelectTeamFromMainMenuTimeoutAction()
    {
        this.m_SocketNetManager.DisconnectFromServer();
        this.m_UILoading.HideSmallLoading();
        if (this.m_Player.m_TutorialProgress == TutorialProgress.TutorialProgressVersus)
        {
            this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, new System.Action(this.GoToStartPage), null);
            return;
        }
        this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
    }
    /// <summary>
    /// Only valid from SelectTeam. Fetches the bet data that the match mode page needs before it
    /// can open.
    /// </summary>
    public void ChangePhaseToSelectMatchModeFromSelectTeam()
    {
        if (this.m_CurrentPhase != PhaseList.SelectTeam)
        {
            return;
        }
        this.m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"));
        this.m_SocketNetManager.RequestQuickGameBetData(this.ChangePhaseToSelectMatchModeFromSelectTeamReaction);
        base.Invoke("ChangePhaseToSelectMatchModeFromSelectTeamTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
    }
    /// <summary>
    /// Handles the bet data reply. On status 1 it stores the tariff list as m_RankDataList, which
    /// ChangePhaseToQuickBattleFromSelectMatchMode later indexes by battle rank.
    /// </summary>
    private void ChangePhaseToSelectMatchModeFromSelectTeamReaction(Packet.ReplyQuickRankTariffList _RespPak)
    {
        if (base.IsInvoking("ChangePhaseToSelectMatchModeFromSelectTeamTimeoutAction"))
        {
            base.CancelInvoke("ChangePhaseToSelectMatchModeFromSelectTeamTimeoutAction");
            this.m_UILoading.HideSmallLoading();
            if (_RespPak.status_code == 1)
            {
                this.m_DataCenter.m_RankDataList = _RespPak.tariff_list;
                this.m_NextPhase = PhaseList.SelectMatchMode;
                ChangePhase(PhaseList.SelectTeamEnd, true, false);
                return;
            }
            this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
        }
    }
    /// <summary>
    /// Called when the bet data request times out. It closes the loading indicator, disconnects and
    /// shows the connection error.
    /// </summary>
    private void ChangePhaseToSelectMatchModeFromSelectTeamTimeoutAction()
    {
        this.m_UILoading.HideSmallLoading();
        this.m_SocketNetManager.DisconnectFromServer();
        this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
    }
    public void ChangePhaseToMainMenuFromSelectTeam()
    {
        // m_PrePhase records that the main menu was reached from SelectTeam.
        this.m_PrePhase = PhaseList.SelectTeam;
        this.m_NextPhase = PhaseList.MainMenuLoad;
        ChangePhase(PhaseList.SelectTeamEnd, true, true);
    }
    /// <summary>
    /// Coroutine that runs the queued phase after an "End" phase. For MainMenuLoad it covers the
    /// screen, reloads the lobby UI and rebinds every cached reference to the new UI objects before
    /// uncovering. Any other phase only saves local player data before ChangePhase.
    /// </summary>
    private IEnumerator LoadLobbyResource(LobbyStage.PhaseList nextPhase)
    {
        if (nextPhase == PhaseList.MainMenuLoad)
        {
            // Going back to the main menu clears the phase that team editing should return to.
            this.m_TeamEditPrePhase = LobbyStage.PhaseList.Release;
            // Set to false by the LoadUI callback; the loop below yields one frame at a time until
            // that happens.
            bool waiting = true;
            this.m_UIManager.m_UILoading.LoadingScreenFadeIn();
            while (this.m_UIManager.m_UILoading.IsLoadingScreenFadeInComplete() == false)
            {
                yield return 0;
            }
            // Player data is saved while the loading screen fully covers the view.
            this.m_Player.SavePlayerLocalSaveData();
            if (this.m_CurrentPhase == PhaseList.BrowseMapEnd)
            {
                // Map resources are released only when the phase being left is BrowseMapEnd.
                this.m_UILobby.m_UIMapPanel.ReleaseMapResources();
            }
            this.m_UIManager.LoadUI(UIManager.UIList.UILobby, delegate ()
            {
                waiting = false;
            });
            while (waiting)
            {
                yield return 0;
            }
            // After LoadUI the cached UI, animator and scene root references could point to the
            // previous objects, so all of them are read again from the managers.
            this.m_UILoading = this.m_UIManager.m_UILoading;
            this.m_UILobby = this.m_UIManager.m_UILobby;
            this.m_UIChangePageAnimator = this.m_UILobby.m_PageControlAnimator;
            this.m_SceneManager.m_LobbySceneRoot = this.m_UILobby.m_LobbySceneRoot;
            this.m_LobbySceneRoot = this.m_SceneManager.m_LobbySceneRoot;
            this.m_SceneChangePageAnimator = this.m_LobbySceneRoot.m_ChangePageAnimator;
            // Waits until the new scene's page animator reports it is initialized, so the fade-out
            // never reveals a scene that is not ready.
            while (this.m_SceneChangePageAnimator.isInitialized == false)
            {
                yield return 0;
            }
            this.m_UIManager.m_UILoading.LoadingScreenFadeOut();
        }
        else
        {
            this.m_Player.SavePlayerLocalSaveData();
        }
        ChangePhase(nextPhase, true, true);
        yield break;
    }
    /// <summary>
    /// Opens team editing from SelectTeam and records SelectTeam as the phase to return to; calls
    /// from any other phase do nothing.
    /// </summary>
    public void ChangePhaseToTeamEditFromSelectTeam()
    {
        if (this.m_CurrentPhase == PhaseList.SelectTeam)
        {
            this.m_TeamEditPrePhase = PhaseList.SelectTeam;
            this.m_NextPhase = PhaseList.TeamEditLoad;
            ChangePhase(PhaseList.SelectTeamEnd, true, true);
        }
    }
    public void ChangePhaseToSelectTeamFromTeamEdit()
    {
        this.m_PrePhase = PhaseList.TeamEdit;
        this.m_NextPhase = PhaseList.SelectTeamLoad;
        ChangePhase(PhaseList.TeamEditEnd, true, true);
    }
    /// <summary>
    /// Shows loading and sends the bonus stage request after a one second delay through
    /// RequestBonusStage.
    /// </summary>
    public void ChangePhaseToBonusStageFromSelectMatchMode()
    {
        this.m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"));
        base.Invoke("RequestBonusStage", 1f);
    }
    /// <summary>
    /// Sends a tutorial progress update to the server. The progress is stored so
    /// TutorialSendProgress can resend the same value after a timeout, and the end flag stays false
    /// until a valid reply arrives.
    /// </summary>
    public void ReguestTutorialProgress(TutorialProgress _Progress)
    {
        this.m_isSendTutorialProgressEnd = false;
        this.m_SendTutorialProgress = _Progress;
        this.m_SocketNetManager.RequestTutorialProgress(_Progress, this.RequestTutorialProgressReaction);
        base.Invoke("RequestTutorialProgressTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
        UIManager.Instance.m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"));
        // A cover mask is shown along with the loading indicator while the request is pending.
        UIManager.Instance.m_UILoading.ShowCoverMask();
    }
    /// <summary>
    /// Handles the tutorial progress reply. The mask and loading indicator are closed before the
    /// timeout check, so a late reply still clears them.
    /// </summary>
    private void RequestTutorialProgressReaction(Packet.AdvanceTutorialProgressRes _RespPak)
    {
        UIManager.Instance.m_UILoading.CloseCoverMask();
        UIManager.Instance.m_UILoading.HideSmallLoading();
        if (base.IsInvoking("RequestTutorialProgressTimeoutAction"))
        {
            base.CancelInvoke("RequestTutorialProgressTimeoutAction");
            // The new phase must be within 0 to 5 before it is cast to TutorialProgress. For
            // example, status 1 with phase 3 is accepted, while phase 6 or any status other than 1
            // shows the error and sends the player to the start page.
            if (_RespPak.status_code == 1 && _RespPak.new_tutorial_phase >= 0 && _RespPak.new_tutorial_phase <= 5)
            {
                Player.Instance.m_TutorialProgress = (TutorialProgress)_RespPak.new_tutorial_phase;
                m_isSendTutorialProgressEnd = true;
                return;
            }
            UIManager.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("StatusCode-21"), false, new System.Action(this.TutorialGoToStartPageAction), null);
        }
    }
    /// <summary>
    /// On timeout the player chooses between resending the same progress ("Yes") and returning to
    /// the start page ("No").
    /// </summary>
    private void RequestTutorialProgressTimeoutAction()
    {
        UIManager.Instance.m_UILoading.HideSmallLoading();
        UIManager.Instance.m_UILoading.CloseCoverMask();
        UIManager.Instance.m_UILoading.ShowCheckMsg(LanguageParser.GetText("StatusCode-18"), false, new System.Action(this.TutorialSendProgress), new System.Action(this.TutorialGoToStartPageAction), null, null, true, "Yes", "No");
    }
    private void TutorialSendProgress()
    {
        UIManager.Instance.m_UILoading.HideCheckMsg();
        ReguestTutorialProgress(m_SendTutorialProgress);
    }
    /// <summary>
    /// Releases the data table, audio, UI, scene and model managers, disconnects, marks the
    /// tutorial as complete and loads the StartPage level asynchronously.
    /// </summary>
    private void TutorialGoToStartPageAction()
    {
        UIManager.Instance.m_UILoading.HideCheckMsg();
        MonoSingleton<DataTable>.Instance.Release();
        this.m_AudioManager.Release();
        this.m_UIManager.Release();
        this.m_SceneManager.Release();
        this.m_ModelManager.ReleaseAllModel();
        this.m_SocketNetManager.DisconnectFromServer();
        this.m_Player.m_TutorialProgress = TutorialProgress.TutorialProgressComplete;
        this.m_StageManager.ChangeStage(StageManager.StageList.None, false);
        ResourceManager.Instance.LoadLevelAsync("StartPage", false, null);
    }
    /// <summary>
    /// Sends the bonus stage request and schedules its timeout; it is reached through the delayed
    /// Invoke in ChangePhaseToBonusStageFromSelectMatchMode.
    /// </summary>
    private void RequestBonusStage()
    {
        this.m_SocketNetManager.RequestBonusStage(new System.Action<Packet.StartBonusStageRes>(this.RequestBonusStageReaction));
        base.Invoke("RequestBonusStageTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
    }
    /// <summary>
    /// On status 1 it copies the bonus opening info into Player, replaces the bonus reward list
    /// with the packet's rewards, stores the game ID and sets SingleStage as the next stage before
    /// WaitFadeIn.
    /// </summary>
    private void RequestBonusStageReaction(Packet.StartBonusStageRes _RespPak)
    {
        if (base.IsInvoking("RequestBonusStageTimeoutAction"))
        {
            base.CancelInvoke("RequestBonusStageTimeoutAction");
            this.m_UILoading.HideSmallLoading();
            if (_RespPak.status_code == 1)
            {
                Player.Instance.m_isOpenBonusStage = _RespPak.bonus_stage_opening_info.isOpenBonusStage;
                Player.Instance.m_VersusWinTimes = _RespPak.bonus_stage_opening_info.player_win_times;
                Player.Instance.m_BonusWinBaseTimes = _RespPak.bonus_stage_opening_info.required_win_times;
                Player.Instance.m_BonusStageID = _RespPak.stage_info.bonus_stage_id;
                // The reward list is cleared first so rewards from an earlier bonus stage do not
                // build up.
                DataCenter.Instance.m_BonusStageRewardList.Clear();
                foreach (Packet.UserReward current in _RespPak.stage_info.rewards_list)
                {
                    DataCenter.Instance.m_BonusStageRewardList.Add(current);
                }
                this.m_SocketNetManager.m_CurrentGameID = _RespPak.bonus_stage_id;
                Player.Instance.m_CurrentPlayingStage = "0002";
                this.m_NextStage = StageManager.StageList.SingleStage;
                ChangePhase(PhaseList.WaitFadeIn, false, false);
                return;
            }
            this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
        }
    }
    /// <summary>
    /// On timeout the error is shown and the flow returns through QuickBattleEnd to
    /// SelectMatchMode. The late reply is then ignored because its timeout is no longer pending.
    /// </summary>
    private void RequestBonusStageTimeoutAction()
    {
        this.m_UILoading.HideSmallLoading();
        this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
        this.m_NextPhase = PhaseList.SelectMatchMode;
        ChangePhase(PhaseList.QuickBattleEnd, false, false);
    }
    /// <summary>
    /// Starts matchmaking only when the player's gold covers the ticket cost for their rank.
    /// Otherwise it offers two choices: asking friends for gold, or opening the shop.
    /// </summary>
    public void ChangePhaseToQuickBattleFromSelectMatchMode()
    {
        // Battle ranks start at 1, so rank 1 reads m_RankDataList[0]. For example, 500 gold
        // against a 300 ticket cost passes the check. The list must already hold an entry for the
        // player's rank.
        if (this.m_Player.m_RemoteAttData.account_gold >= this.m_DataCenter.m_RankDataList[this.m_Player.m_RemoteAttData.battle_rank - 1].tickets)
        {
            this.m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"));
            // The phase moves to QuickBattle at once, while the request itself is sent two seconds
            // later by RequestQuickBattle.
            base.Invoke("RequestQuickBattle", 2f);
            ChangePhase(PhaseList.QuickBattle, false, false);
            return;
        }
        this.m_UILoading.ShowCheckMsg(LanguageParser.GetText("NotenoughGold"), false, delegate
        {
            // Asking friends works only when the account is bound; otherwise the choice box is
            // hidden and a message saying a connection is needed is shown.
            if (Player.Instance.m_LocalData.m_IsBind)
            {
                SocketNetManager.Instance.m_FacebookAgent.OpenAskGoldWindow();
                return;
            }
            UIManager.Instance.m_UILoading.HideCheckMsg();
            UIManager.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("NeedConnectFB"), false, null, null);
        }, new System.Action(this.ChangePhaseToShopFromSelectMatchMode), null, null, false, LanguageParser.GetText("FromFriends"), LanguageParser.GetText("ToShop"));
    }
    /// <summary>
    /// Sends the matchmaking request with its timeout. The host and quick-battle flags are reset
    /// here and set again by whichever reply arrives.
    /// </summary>
    private void RequestQuickBattle()
    {
        this.m_SocketNetManager.RequestQuickBattle(new System.Action<Packet.QuickBattleRes, Packet.QuickBattleStart>(this.RequestQuickBattleReaction));
        base.Invoke("RequestQuickBattleTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
        this.m_SocketNetManager.IsGameHost = false;
        this.m_SocketNetManager.IsQuickBattle = false;
    }
    /// <summary>
    /// Handles both matchmaking replies. A QuickBattleStart packet means an opponent or AI team was
    /// assigned. A QuickBattleRes with status 1 means this client opened a room and is waiting; any
    /// other status counts as a failure.
    /// </summary>
    private void RequestQuickBattleReaction(Packet.QuickBattleRes _RespPak = null, Packet.QuickBattleStart _StartRespPak = null)
    {
        // A reply is accepted while the timeout is pending, or afterwards for a start packet whose
        // room_id matches m_CurrentGameID. The second case covers a host whose timeout was
        // cancelled when the room was opened.
        if (!base.IsInvoking("RequestQuickBattleTimeoutAction") && _StartRespPak.room_id != this.m_SocketNetManager.m_CurrentGameID)
        {
            return;
        }
        base.CancelInvoke("RequestQuickBattleTimeoutAction");
        this.m_UILoading.HideSmallLoading();
        if (_StartRespPak != null)
        {
            if (base.IsInvoking("RequestAIEnemy"))
            {
                base.CancelInvoke("RequestAIEnemy");
            }
            // The socket callback is cleared so later matchmaking packets no longer reach this
            // method.
            this.m_SocketNetManager.RequestQuickBattleReaction = null;
            // Status code 2 on the start packet marks the opponent as AI.
            this.m_SocketNetManager.m_EnemyIsAI = (_StartRespPak.status_code == 2);
            this.m_SocketNetManager.m_EnemyTeam = _StartRespPak.team_data;
            this.m_SocketNetManager.m_CurrentGameID = _StartRespPak.room_id;
            this.m_SocketNetManager.m_EnemyName = _StartRespPak.player_name;
            this.m_SocketNetManager.SetEnemySNSID(_StartRespPak.sns_id);
            this.m_SocketNetManager.m_EnemyCountry = _StartRespPak.country;
            this.m_SocketNetManager.m_QuickGameOrbCount = _StartRespPak.bead_num;
            this.m_Player.m_RemoteAttData.account_gold = _StartRespPak.attribute_data.account_gold;
            this.m_Player.m_RemoteAttData = _StartRespPak.attribute_data;
            this.m_SocketNetManager.m_EnemyCountry = _StartRespPak.country;
            this.m_SocketNetManager.m_EnemyRank = _StartRespPak.standing_data.battle_rank;
            this.m_Player.m_RemoteData.standing_data = _StartRespPak.standing_data;
            this.m_SocketNetManager.RequestSyncPlayerPropData();
            this.m_SocketNetManager.IsQuickBattle = true;
            // The host gets start order 1 and the joining player gets 0.
            this.m_SocketNetManager.m_StartOrder = (this.m_SocketNetManager.IsGameHost ? 1 : 0);
            ChangePhaseToMatchRoomFromQuickBattle();
        }
        else if (_RespPak.status_code == 1)
        {
            this.m_UILoading.ShowSmallLoading(LanguageParser.GetText("WorldplaySearch"), "取消搜尋", new System.Action(this.CancelQuickBattleAction));
            this.m_SocketNetManager.m_CurrentGameID = _RespPak.room_id;
            this.m_SocketNetManager.IsGameHost = true;
            // If no start packet arrives within waitSearchTimeSetting, RequestAIEnemy asks the
            // server for an opponent team for this room. The resulting start packet comes back
            // through this same method.
            base.Invoke("RequestAIEnemy", MonoSingleton<DataTable>.Instance.GetOZGameSetting().waitSearchTimeSetting);
        }
        else
        {
            RequestQuickBattleFailureAction();
            if (base.IsInvoking("RequestAIEnemy"))
            {
                base.CancelInvoke("RequestAIEnemy");
            }
        }
        // Runs for every accepted reply, so the remaining gold display reflects the latest
        // attribute data or the value already stored.
        this.m_UILobby.m_UINetworkMatchPanel.m_PlayerRemainGoldTextComponent.text = this.m_Player.m_RemoteAttData.account_gold.ToString();
    }
    /// <summary>
    /// Asks the server for an opponent team for the current room; the request is sent without a
    /// callback of its own.
    /// </summary>
    private void RequestAIEnemy()
    {
        var request = new Packet.AskQuickBattleTeam();
        request.room_id = SocketNetManager.Instance.m_CurrentGameID;
        SocketNetManager.Instance.RequestSendPak<Packet.AskQuickBattleTeam>(request);
    }
    /// <summary>
    /// Called when matchmaking fails. It detaches the callback, disconnects, shows the error and
    /// returns to SelectMatchMode through QuickBattleEnd.
    /// </summary>
    private void RequestQuickBattleFailureAction()
    {
        this.m_SocketNetManager.RequestQuickBattleReaction = null;
        this.m_SocketNetManager.DisconnectFromServer();
        this.m_UILoading.HideSmallLoading();
        this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
        this.m_NextPhase = PhaseList.SelectMatchMode;
        ChangePhase(PhaseList.QuickBattleEnd, false, false);
    }
    private void RequestQuickBattleTimeoutAction()
    {
        this.m_SocketNetManager.RequestQuickBattleReaction = null;
        this.m_SocketNetManager.DisconnectFromServer();
        this.m_UILoading.HideSmallLoading();
        this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
        this.m_NextPhase = PhaseList.SelectMatchMode;
        ChangePhase(PhaseList.QuickBattleEnd, false, false);
    }
    /// <summary>
    /// After the match room opens, the start animation is triggered at three seconds and the switch
    /// to the versus stage happens at five, so the animation plays before the fade.
    /// </summary>
    private void ChangePhaseToMatchRoomFromQuickBattle()
    {
        this.m_UILoading.HideSmallLoading();
        this.m_NextPhase = PhaseList.MatchRoom;
        ChangePhase(PhaseList.QuickBattleEnd, true, false);
        base.Invoke("TriggerGameStartAnimation", 3f);
        base.Invoke("ChangeStageToBattleFromQuick", 5f);
    }
    private void TriggerGameStartAnimation()
    {
        this.m_UIChangePageAnimator.SetTrigger("Out");
        this.m_LobbySceneRoot.m_VersusPanel.m_PanelAnimator.SetTrigger("Play");
        AudioManager.Instance.BGMBattleVolumeSub();
    }
    /// <summary>
    /// Sets VersusStage as the next stage and enters WaitFadeIn.
    /// </summary>
    private void ChangeStageToBattleFromQuick()
    {
        this.m_NextStage = StageManager.StageList.VersusStage;
        ChangePhase(PhaseList.WaitFadeIn, false, false);
    }
    /// <summary>
    /// Cancel button handler for the search indicator. It stops the pending AI request, asks the
    /// server to close the room, clears the callback, host and quick-battle flags and the game ID,
    /// then returns to SelectMatchMode.
    /// </summary>
    private void CancelQuickBattleAction()
    {
        if (base.IsInvoking("RequestAIEnemy"))
        {
            base.CancelInvoke("RequestAIEnemy");
        }
        this.m_SocketNetManager.RequestCloseQuickBattle(null);
        this.m_SocketNetManager.RequestQuickBattleReaction = null;
        this.m_SocketNetManager.IsGameHost = false;
        this.m_SocketNetManager.IsQuickBattle = false;
        this.m_SocketNetManager.m_CurrentGameID = 0;
        this.m_UILoading.HideSmallLoading();
        this.m_NextPhase = PhaseList.SelectMatchMode;
        ChangePhase(PhaseList.QuickBattleEnd, false, false);
    }
    public void ChangePhaseToMatchRoomFromSelectMatchMode()
    {
    }
    /// <summary>
    /// Opens the shop in two server steps: first the shop version, then the product list. One
    /// timeout name guards both steps.
    /// </summary>
    public void ChangePhaseToShopFromSelectMatchMode()
    {
        UIManager.Instance.m_UILoading.HideCheckMsg();
        base.Invoke("ChangePhaseToShopFromSelectMatchModeTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
        this.m_SocketNetManager.RequestShopVersion(new System.Action<Packet.ShoppingMallVersionRes>(this.ChangePhaseToShopFromSelectMatchModeVerReaction));
    }
    private void ChangePhaseToShopFromSelectMatchModeVerReaction(Packet.ShoppingMallVersionRes _RespPak)
    {
        if (base.IsInvoking("ChangePhaseToShopFromSelectMatchModeTimeoutAction"))
        {
            base.CancelInvoke("ChangePhaseToShopFromSelectMatchModeTimeoutAction");
            if (_RespPak.status_code == 1)
            {
                // The same timeout is scheduled again for the product list request, so each of the
                // two steps gets the full timeout.
                base.Invoke("ChangePhaseToShopFromSelectMatchModeTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
                this.m_DataCenter.m_ServerShopVersion = _RespPak.version_id;
                this.m_SocketNetManager.RequestShopData(new System.Action<Packet.ProductListRes>(this.ChangePhaseToShopFromSelectMatchModeReaction));
                return;
            }
            this.m_UILoading.HideSmallLoading();
            this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
        }
    }
    /// <summary>
    /// Builds m_ProductList from the product reply and then moves to ShopLoad.
    /// </summary>
    private void ChangePhaseToShopFromSelectMatchModeReaction(Packet.ProductListRes _RespPak)
    {
        if (base.IsInvoking("ChangePhaseToShopFromSelectMatchModeTimeoutAction"))
        {
            base.CancelInvoke("ChangePhaseToShopFromSelectMatchModeTimeoutAction");
            this.m_UILoading.HideSmallLoading();
            if (_RespPak.status_code == 1)
            {
                this.m_DataCenter.m_ProductList.Clear();
                // Products with belong of 0 or less become top-level entries, ordered by sequence.
                foreach (Packet.product current in from x in _RespPak.product
                                                   where x.belong <= 0
                                                   orderby x.sequence
                                                   select x)
                {
                    this.m_DataCenter.m_ProductList.Add(new DataCenter.ProductData
                    {
                        m_MainProduct = current
                    });
                }
                // Products with belong greater than 0 are attached, in sequence order, to every
                // top-level entry whose product_sid equals belong. For example, a product with
                // belong 7 is added to the entry whose main product has product_sid 7, and it is
                // dropped if no such entry exists.
                foreach (Packet.product _IncomeProductData in from x in _RespPak.product
                                                              where x.belong > 0
                                                              orderby x.sequence
                                                              select x)
                {
                    (from x in this.m_DataCenter.m_ProductList
                     where x.m_MainProduct.product_sid == _IncomeProductData.belong
                     select x).ToList<DataCenter.ProductData>().ForEach(delegate (DataCenter.ProductData y)
                     {
                         y.m_BelongProduct.Add(_IncomeProductData);
                     });
                }
                // The local shop version is updated only after the list has been built
                // successfully.
                this.m_DataCenter.m_LocalShopVersion = this.m_DataCenter.m_ServerShopVersion;
                MonoSingleton<StageManager>.Instance.m_ShopIndex = 4;
                this.m_NextPhase = PhaseList.ShopLoad;
                ChangePhase(PhaseList.SelectMatchModeEnd, true, true);
                return;
            }
            this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
        }
    }
    /// <summary>
    /// Runs when either shop request times out. It disconnects, hides loading and shows the
    /// connection error.
    /// </summary>
    private void ChangePhaseToShopFromSelectMatchModeTimeoutAction()
    {
        this.m_SocketNetManager.DisconnectFromServer();
        this.m_UILoading.HideSmallLoading();
        this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
    }
    /// <summary>
    /// Location callback for creating a room. Only status 3 goes on to send the create-game request
    /// with the coordinates; any other status shows ConnectFail02.
    /// </summary>
    private void GetLocationAction(int _Status, float _Latitude, float _Longitude)
    {
        this.m_UILoading.HideSmallLoading();
        if (_Status == 3)
        {
            this.m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"));
            this.m_SocketNetManager.RequestCreateGame(_Latitude, _Longitude, new System.Action<Packet.RoomOpenRes>(this.RequestCreateGameReaction));
            base.Invoke("RequestCreateGameTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
            return;
        }
        this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail02"), false, null, null);
    }
    /// <summary>
    /// On status 1 this client becomes host of a non-quick battle room, stores the room_id narrowed
    /// to int, and moves to MatchRoom through SelectMatchModeEnd.
    /// </summary>
    private void RequestCreateGameReaction(Packet.RoomOpenRes _CreateGameRespPak)
    {
        if (base.IsInvoking("RequestCreateGameTimeoutAction"))
        {
            base.CancelInvoke("RequestCreateGameTimeoutAction");
            this.m_UILoading.HideSmallLoading();
            if (_CreateGameRespPak.status_code == 1)
            {
                this.m_SocketNetManager.IsQuickBattle = false;
                this.m_SocketNetManager.IsGameHost = true;
                this.m_SocketNetManager.m_CurrentGameID = (int)_CreateGameRespPak.room_id;
                this.m_NextPhase = PhaseList.MatchRoom;
                ChangePhase(PhaseList.SelectMatchModeEnd, true, false);
                return;
            }
            this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
        }
    }
    private void RequestCreateGameTimeoutAction()
    {
        this.m_UILoading.HideSmallLoading();
        this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
    }
    public void ChangePhaseToBrowseGameListFromSelectMatchMode()
    {
    }
    /// <summary>
    /// Location callback for listing rooms. As with room creation, only status 3 sends the request;
    /// any other status shows ConnectFail02.
    /// </summary>
    private void GetGPSAction(int _Status, float _Latitude, float _Longitude)
    {
        this.m_UILoading.HideSmallLoading();
        if (_Status == 3)
        {
            this.m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"));
            this.m_SocketNetManager.RequestGameList(_Latitude, _Longitude, new System.Action<Packet.RoomListRes>(this.RequestGameListReaction));
            base.Invoke("RequestGameListTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
            return;
        }
        this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail02"), false, null, null);
    }
    /// <summary>
    /// Handles the room list reply. Status 1 stores the rooms and opens BrowseGameList. Statuses
    /// -13 and 0 show the connection error, and any other status only hides the loading indicator.
    /// </summary>
    private void RequestGameListReaction(Packet.RoomListRes _RespPak)
    {
        if (base.IsInvoking("RequestGameListTimeoutAction"))
        {
            base.CancelInvoke("RequestGameListTimeoutAction");
            this.m_UILoading.HideSmallLoading();
            if (_RespPak.status_code == 1)
            {
                // The old list is cleared before the field is pointed at the list from the packet.
                this.m_DataCenter.m_GameInfoDataList.Clear();
                this.m_DataCenter.m_GameInfoDataList = _RespPak.room_data;
                this.m_NextPhase = PhaseList.BrowseGameList;
                ChangePhase(PhaseList.SelectMatchModeEnd, true, false);
                return;
            }
            if (_RespPak.status_code == -13)
            {
                this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
                return;
            }
            if (_RespPak.status_code == 0)
            {
                this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
            }
        }
    }
    private void RequestGameListTimeoutAction()
    {
        this.m_UILoading.HideSmallLoading();
        this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
    }
    /// <summary>
    /// Goes back to team selection, recording SelectMatchMode as the previous phase.
    /// </summary>
    public void ChangePhaseToSelectTeamFromSelectMatchMode()
    {
        this.m_PrePhase = PhaseList.SelectMatchMode;
        this.m_NextPhase = PhaseList.SelectTeamLoad;
        ChangePhase(PhaseList.SelectMatchModeEnd, true, false);
    }
    public void ChangePhaseToMainMenuFromSelectMatchMode()
    {
        this.m_NextPhase = PhaseList.MainMenuLoad;
        ChangePhase(PhaseList.SelectMatchModeEnd, true, true);
    }
    /// <summary>
    /// Joins a listed room. The join timeout is scheduled before the request is sent, following the
    /// same timeout-guard pattern as the other requests.
    /// </summary>
    public void ChangePhaseToMatchRoomFromBrowseGameList(Packet.room _GameInfoData)
    {
        this.m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"));
        base.Invoke("JoinGameTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
        this.m_SocketNetManager.RequestJoinGame(_GameInfoData, new System.Action<Packet.RoomJoinRes, Packet.room>(this.GetJoinGameRespAction));
    }
}
