/*
 * Drives part of the lobby's phase machine: per-frame update methods for the collect book, mail,
 * rank, option, subscription, quick battle, fade and release phases, plus the transition methods
 * that move between them. Most flows come in Load, main and End steps, and the End step moves on
 * to whatever m_NextPhase holds, so callers set m_NextPhase before calling ChangePhase.
 * Server-backed transitions share one pattern: show the small loading, arm a timeout method by
 * name with Invoke, send the request, and let the reaction act only if that timeout is still
 * pending. The shared state is m_NextPhase, m_NextStage, the m_ChangeUI and m_ChangeScene flags,
 * m_isFormEditor, the cached UI references and the waitSyncMapData buffer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.OO.Scripts.Advertisement;
using Assets.OO.Scripts.Advertisement.Models.Enumerations;
using Assets.OO.Scripts.Analytics;
using Assets.OO.Scripts.Analytics.Models.Enumerations;
using Assets.OO.Scripts.RemoteConfig;
using Assets.OO.Scripts.Subscription;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Assets.OO.Scripts.Tool;
using Packet;

public partial class LobbyStage : MonoBehaviour
{
    /// <summary>
    /// Setup happens only under IsFirstTime. The phase stays in CollectBookLoad until the async
    /// prefab load calls back, so ChangePhase to CollectBook is made inside the callback and not
    /// after it.
    /// </summary>
    private void CollectBookLoadUpdate()
    {  
        if (this.IsFirstTime)
        {
            m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"), null, null);
            MonoSingleton<ResourceManager>.Instance.LoadAssetAsyc("Prefab/UI/Lobby/WD_RoleBook", delegate (UnityEngine.Object _obj) {
                m_UILoading.HideSmallLoading();
                // The loaded prefab only holds a ResourceLink; the object actually instantiated is
                // its resource, and CollectBookView is added to it at runtime.
                var collectBookView = Instantiate((_obj as GameObject).GetComponent<ResourceLink>().resource).AddComponent<Assets.OO.Scripts.CollectBook.CollectBookView>();
                collectBookView.SetCloseButtonAction(() => { ChangePhaseToMainMenuFromCollectBook(); });
                // After parenting under the lobby window, position and scale are reset to zero and
                // one so the view keeps no offset from where it was instantiated.
                collectBookView.transform.SetParent(m_UILobby.windowTransform);
                collectBookView.transform.localPosition = UnityEngine.Vector3.zero;
                collectBookView.transform.localScale = UnityEngine.Vector3.one;
                collectBookView.ResetOffset();
                collectBookView.SetShow(true);
                collectBookView.SetPetIconClickAction(OpenPetInfo);
                // This stored reference is what CollectBookEndUpdate hides, waits on and destroys.
                m_UILobby.m_CollectBookPanel = collectBookView;
                this.ChangePhase(LobbyStage.PhaseList.CollectBook, false, false);
            }, null);
        }
    }

    private void OpenPetInfo(UIMonsterButton button)
    {
        // The character id is the last underscore-separated part of the icon's sprite name, so a
        // sprite named pet_icon_1021 gives 1021. Split always returns at least one element, so the
        // empty check only catches names that end in an underscore or are empty.
        string characterId = System.Linq.Enumerable.LastOrDefault(button.m_CharacterImageComponent.sprite.name.Split('_'));
        if (string.IsNullOrEmpty(characterId))
        {
            return;
        }
        m_UILobby.m_UIMonsterRoleDataPanel.OpenPage(characterId, null);
    }

    private void CollectBookUpdate()
    {
        // 回上一說
        if (MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
        {
            // Escape closes the role data page first when it is open, so one press backs out one
            // level. The page is closed only when its animator reports ready, so a press during
            // its animation is dropped rather than queued.
            if (m_UILobby.m_UIMonsterRoleDataPanel && m_UILobby.m_UIMonsterRoleDataPanel.IsOpenPage())
            {
                if (m_UILobby.m_UIMonsterRoleDataPanel.IsAnimatorStateReady() == true)
                {
                    m_UILobby.m_UIMonsterRoleDataPanel.ClosePage();
                }
            }
            else
            {
                // With no role data page open, escape leaves the collect book altogether.
                ChangePhaseToMainMenuFromCollectBook();
            }
        }        
    }

    private void CollectBookEndUpdate()
    {
        if (this.IsFirstTime)
        {
            // The panel is told to hide once; each later frame polls IsHide, and the object is
            // destroyed only after the hide has finished.
            m_UILobby.m_CollectBookPanel.SetShow(false);
        }
        if (m_UILobby.m_CollectBookPanel.IsHide())
        {
            Destroy(m_UILobby.m_CollectBookPanel.gameObject);
            // Clearing the reference keeps a later CollectBookLoadUpdate from seeing a destroyed
            // panel.
            m_UILobby.m_CollectBookPanel = null;
            this.ChangePhase(LobbyStage.PhaseList.MainMenuLoad, false, false);
        }
    }

    private void MailLoadPhaseUpdate()
    {
        if (this.IsFirstTime)
        {
            m_UILobby.m_UIMailWindow.Initial();
        }
        // No waiting here: the mail window is initialised and the phase moves to Mail in the same
        // update.
        this.ChangePhase(LobbyStage.PhaseList.Mail, false, false);
    }

    private void MailPhaseUpdate()
    {
        if (this.IsFirstTime)
        {
            m_UILobby.m_UIMailWindow.ShowWindow();
        }
        // Mail has no escape handling of its own; this only checks whether the lobby is being
        // forced back to the start page.
        CheckIsForcedToStartPage();
    }

    private void MailEndPhaseUpdate()
    {
        if (this.IsFirstTime)
        {
            m_UILobby.m_UIMailWindow.HideWindow();
        }
        // Hides the window once, then jumps straight to m_NextPhase without waiting for any hide
        // animation.
        this.ChangePhase(this.m_NextPhase, false, false);
    }

    private void RankLoadPhaseUpdate()
    {
        if (this.IsFirstTime)
        {
            // Two flags split the loading into stages across frames: m_isWaitFade holds the UI
            // load until the fade-in has covered the screen, and m_isLoadResource makes the
            // post-load setup run once.
            this.m_UILoading.LoadingScreenFadeIn();
            this.m_isLoadResource = true;
            this.m_isWaitFade = true;
        }
        if (this.m_isWaitFade)
        {
            if (!this.m_UIManager.m_UILoading.IsLoadingScreenFadeInComplete())
            {
                return;
            }
            // UIRank is loaded only after the fade-in completes, so the swap happens behind the
            // loading screen.
            this.m_UIManager.LoadUI(UIManager.UIList.UIRank, null);
            this.m_isWaitFade = false;
        }
        if (this.m_UIManager.IsUILoadComplete())
        {
            if (this.m_isLoadResource)
            {
                // Every cached reference is re-read from the managers after loading, so later
                // phases use the objects present once UIRank is in place.
                this.m_UILoading = this.m_UIManager.m_UILoading;
                this.m_UILobby = this.m_UIManager.m_UILobby;
                this.m_UIChangePageAnimator = this.m_UILobby.m_PageControlAnimator;
                this.m_SceneManager.m_LobbySceneRoot = this.m_UILobby.m_LobbySceneRoot;
                this.m_LobbySceneRoot = this.m_SceneManager.m_LobbySceneRoot;
                this.m_SceneChangePageAnimator = this.m_LobbySceneRoot.m_ChangePageAnimator;
                if (this.m_ChangeUI)
                {
                    this.m_UILobby.m_UIRankPanel.Initial();
                    this.m_UIChangePageAnimator.SetTrigger("In_Ranking");
                }
                if (this.m_ChangeScene)
                {
                    this.m_SceneChangePageAnimator.SetTrigger("In_Rank");
                }


                this.m_UILoading.LoadingScreenFadeOut();
                this.m_isLoadResource = false;
            }
            // The move to Rank happens only when both m_ChangeUI and m_ChangeScene are set;
            // otherwise this phase keeps running.
            if (this.m_ChangeUI && this.m_ChangeScene)
            {
                ChangePhase(PhaseList.Rank, true, true);
            }
        }
    }

    private void RankPhaseUpdate()
    {
        CheckIsForcedToStartPage();
    }

    private void RankEndPhaseUpdate()
    {
        if (this.IsFirstTime)
        {
            if (this.m_ChangeUI)
            {
                this.m_UIChangePageAnimator.SetTrigger("Out");
            }
            if (this.m_ChangeScene)
            {
                this.m_isWaitFade = true;
                this.m_SceneChangePageAnimator.SetTrigger("Out");
                // Only the scene branch schedules the return: it sets m_isWaitFade and starts
                // LoadLobbyResource aimed at MainMenuLoad. With m_ChangeScene false, nothing here
                // leaves the phase.
                base.StartCoroutine(this.LoadLobbyResource(PhaseList.MainMenuLoad));
            }
        }
    }

    private void OptionLoadPhaseUpdate()
    {
        if (this.IsFirstTime)
        {
            this.m_UILobby.m_UIOptionPanel.Initial();
        }
        this.ChangePhase(PhaseList.Option, false, false);
    }

    private void OptionPhaseUpdate()
    {
        if (this.IsFirstTime)
        {
            this.m_UILobby.m_UIOptionPanel.ShowPanel();
        }
        CheckIsForcedToStartPage();
    }

    private void OptionEndPhaseUpdate()
    {
        // The panel is hidden only if the UI is changing; either way, the phase waits until both
        // m_ChangeUI and m_ChangeScene read false before going to m_NextPhase.
        if (this.IsFirstTime && this.m_ChangeUI)
        {
            this.m_UILobby.m_UIOptionPanel.HidePanel();
        }
        if (this.m_ChangeUI == false && this.m_ChangeScene == false)
        {
            this.ChangePhase(this.m_NextPhase, false, false);
        }
    }


    private void SubscriptionLoadPhaseUpdate()
    {
        if (this.IsFirstTime)
        {
            // The panel is handed the same method that escape calls, so its close control and the
            // escape key leave the same way.
            this.m_UILobby.m_UISubsciptionPanel.Initial(new UnityAction(this.ChangePhaseToMainMenuFromSubsctiption));
        }
        this.ChangePhase(LobbyStage.PhaseList.Subscription, false, false);
    }

    private void SubscriptionPhaseUpdate()
    {
        if (this.IsFirstTime)
        {
            this.m_UILobby.m_UISubsciptionPanel.ShowPanel();
        }
        // 回上一說
        if (MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
        {
            ChangePhaseToMainMenuFromSubsctiption();
        }
        CheckIsForcedToStartPage();
    }

    private void SubscriptionEndPhaseUpdate()
    {
        if (this.IsFirstTime)
        {
            this.m_UILobby.m_UISubsciptionPanel.HidePanel();
        }
        // The Unity object bool check also fails for a destroyed panel, so the phase only advances
        // while the panel still exists and both change flags are clear.
        if (this.m_UILobby.m_UISubsciptionPanel == true && this.m_ChangeUI == false && this.m_ChangeScene == false)
        {
            ChangePhase(this.m_NextPhase, false, false);
        }
    }

    private void QuickBattleEndPhaseUpdate()
    {
        if (this.IsFirstTime)
        {
            if (this.m_ChangeUI)
            {
                this.m_UIChangePageAnimator.SetTrigger("Out");
            }
        }
        // With only the UI changing, the phase waits until layer 0 of the page animator is back in
        // Idle after the Out trigger. With neither flag set it moves on at once; with the scene
        // changing it does nothing here.
        if (this.m_ChangeUI && this.m_ChangeScene == false)
        {
            if (this.m_UIChangePageAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
            {
                this.ChangePhase(this.m_NextPhase, true, false);
            }
        }
        else if (this.m_ChangeUI == false && this.m_ChangeScene == false)
        {
            this.ChangePhase(this.m_NextPhase, false, false);
        }
    }

    private void WaitFadeInPhaseUpdate()
    {
        if (this.IsFirstTime)
        {
            // Marks the stage change as not complete before the fade-in starts; Release follows
            // once the loading screen is fully faded in.
            this.m_StageManager.m_IsChangeStageComplete = false;
            this.m_UIManager.m_UILoading.LoadingScreenFadeIn();
        }
        if (this.m_UIManager.m_UILoading.IsLoadingScreenFadeInComplete())
        {
            ChangePhase(PhaseList.Release, false, false);
        }
    }

    private void ReleasePhaseUpdate()
    {
        // The start-page path waits for the black screen fade and then tears down every manager,
        // the data table, audio and the server connection before loading the StartPage level. It
        // returns early on every frame, so ChangeStage to m_NextStage is never reached on this
        // path.
        if (this.m_isGoToStartPage)
        {
            if (this.m_UIManager.m_UILoading.IsBlackScreenFadeInComplete())
            {
                MonoSingleton<DataTable>.Instance.Release();
                this.m_AudioManager.Release();
                this.m_UIManager.Release();
                this.m_SceneManager.Release();
                this.m_ModelManager.ReleaseAllModel();
                this.m_SocketNetManager.DisconnectFromServer();
                this.m_StageManager.ChangeStage(StageManager.StageList.None, false);
                MonoSingleton<ResourceManager>.Instance.LoadLevelAsync("StartPage", false, null);
            }
            return;
        }
        if (this.IsFirstTime)
        {
            // The team edit and single or versus lobby targets release UI and models but keep the
            // scene; any other target also releases the scene.
            if (this.m_isGoToTeamEdit)
            {
                this.m_UIManager.Release();
                this.m_ModelManager.ReleaseAllModel();
            }
            else if (this.m_isGoToSingleLobby || this.m_isGoToVersusLobby)
            {
                this.m_UIManager.Release();
                this.m_ModelManager.ReleaseAllModel();
            }
            else
            {
                this.m_UIManager.Release();
                this.m_SceneManager.Release();
                this.m_ModelManager.ReleaseAllModel();
            }
        }
        this.m_StageManager.ChangeStage(this.m_NextStage, true);
    }


    // Title

    public void ChangePhaseToMainMenuFromTitle()
    {
        // Acts only in the Title phase, so repeated clicks or calls from other phases are ignored.
        if (this.m_CurrentPhase != LobbyStage.PhaseList.Title)
        {
            return;
        }
        // A player whose tutorial progress is at the battle step goes straight to the teach stage
        // without logging in.
        if (this.m_Player.m_TutorialProgress == TutorialProgress.TutorialProgressBattle)
        {
            this.ChangeStageToTeachStage();
            return;
        }
        this.m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"), null, null);
        // The timeout is armed before the request, so a reply can cancel it. The method name is a
        // string, so renaming ChangePhaseToMainMenuFromTitleTimeoutAction would silently stop both
        // the timeout and the reply check.
        base.Invoke("ChangePhaseToMainMenuFromTitleTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
        this.m_SocketNetManager.RequestLoginServer(new System.Action<Packet.UserLoginRes>(this.ChangePhaseToMainMenuFromTitleReaction), null);
    }

    private void ChangePhaseToMainMenuFromTitleReaction(UserLoginRes _RespPak)
    {
        // If the timeout has already run, IsInvoking is false and a late reply is ignored, so the
        // user never sees both the failure message and a phase change.
        if (base.IsInvoking("ChangePhaseToMainMenuFromTitleTimeoutAction"))
        {
            base.CancelInvoke("ChangePhaseToMainMenuFromTitleTimeoutAction");
            m_UILoading.HideSmallLoading();
            // Status 1 is success; m_SkipLoginCheck lets any status through to the main menu.
            if (_RespPak.status_code == 1 || m_SkipLoginCheck)
            {
                this.m_NextPhase = LobbyStage.PhaseList.MainMenuLoad;
                this.ChangePhase(LobbyStage.PhaseList.TitleEnd, true, true);
            }
            else
            {
                this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
            }
        }
    }

    /// <summary>
    /// Unlike the other timeout handlers here, this one does not disconnect from the server.
    /// </summary>
    private void ChangePhaseToMainMenuFromTitleTimeoutAction()
    {
        m_UILoading.HideSmallLoading();
        m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
    }


    //Functions

    private void LoginSuccessAction()
    {
        // Success, failure and timeout all take the same path: hide the loading and go to
        // WaitFadeOut.
        this.m_UILoading.HideSmallLoading();
        this.ChangePhaseToWaitFadeOutFromLogin();
    }

    private void LoginFailureAction()
    {
        this.m_UILoading.HideSmallLoading();
        this.ChangePhaseToWaitFadeOutFromLogin();
    }

    private void LoginTimeoutAction()
    {
        this.m_UILoading.HideSmallLoading();
        this.ChangePhaseToWaitFadeOutFromLogin();
    }

    private void ChangePhaseToWaitFadeOutFromLogin()
    {
        this.ChangePhase(LobbyStage.PhaseList.WaitFadeOut, false, false);
    }


    private IEnumerator FirstPhaseBroseMap()
    {
        // Each check waits at most one frame: if the animator is not yet in the named state, the
        // coroutine yields once and then fires the next trigger anyway.
        if (this.m_SceneChangePageAnimator.GetCurrentAnimatorStateInfo(0).IsName("Stay") == false)
        {
            yield return null;
        }
        this.m_LobbySceneRoot.m_StoryPanel.m_PanelAnimator.SetTrigger("In_Map");
        if (this.m_LobbySceneRoot.m_StoryPanel.m_PanelAnimator.GetCurrentAnimatorStateInfo(0).IsName("In") == false)
        {
            yield return null;
        }
        this.m_LobbySceneRoot.m_StoryPanel.m_PanelAnimator.SetTrigger("In_Map2");
    }

    public void ChangePhaseToStageDetailFromBrowseMap(int stageID)
    {
        if (this.m_CurrentPhase != LobbyStage.PhaseList.BrowseMap)
        {
            return;
        }
        this.m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"), null, null);
        base.Invoke("ChangePhaseToStageDetailFromBrowseMapTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
        UnityEngine.Debug.Log("StageID: " + stageID);
        // The reply carries the stage id back, and that id becomes the current playing stage, not
        // the stageID argument.
        this.m_SocketNetManager.RequestSingleStageRewardList(stageID,new System.Action<Packet.ReplySingleStageRewardList>(this.ChangePhaseToStageDetailFromBrowseMapReaction));
    }

    private void ChangePhaseToStageDetailFromBrowseMapReaction(ReplySingleStageRewardList respPak)
    {
        if (base.IsInvoking("ChangePhaseToStageDetailFromBrowseMapTimeoutAction"))
        {
            base.CancelInvoke("ChangePhaseToStageDetailFromBrowseMapTimeoutAction");
            m_UILoading.HideSmallLoading();
            if (respPak.status_code == 1)
            {
                // The numeric id from the server is converted to the string form that
                // m_CurrentPlayingStage holds.
                this.m_Player.m_CurrentPlayingStage = IDConverter.GetStringID(respPak.stage_id);
                this.m_NextPhase = LobbyStage.PhaseList.SelectTeamStoryLoad;
                // Goes through BrowseMapEnd with only the first change flag set, so the team
                // selection load follows with the scene kept.
                this.ChangePhase(LobbyStage.PhaseList.BrowseMapEnd, true, false);
            }
            else
            {
                // On failure, closing the message calls CheckBrowseMap, which replays the map page
                // trigger only when the map was reached from the team editor.
                this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), true, new System.Action(this.CheckBrowseMap), null);
            }
        }
    }

    private void ChangePhaseToStageDetailFromBrowseMapTimeoutAction()
    {
        this.m_UILoading.HideSmallLoading();
        this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), true, new System.Action(this.CheckBrowseMap), null);
        this.m_SocketNetManager.DisconnectFromServer();
    }
    private void CheckBrowseMap()
    {
        if (this.m_isFormEditor)
        {
            // m_isFormEditor is cleared once the trigger is replayed, so the replay happens only
            // once.
            this.m_UIChangePageAnimator.SetTrigger("In_StoryMap");
            this.m_isFormEditor = false;
        }
    }

    public void ChangePhaseToMainMenuFromBrowseMap()
    {
        this.m_NextPhase = LobbyStage.PhaseList.MainMenuLoad;
        this.ChangePhase(LobbyStage.PhaseList.BrowseMapEnd, true, true);
    }

    public void ChangePhaseToBrowseMapFromSingleStage()
    {
        this.ChangePhase(LobbyStage.PhaseList.BrowseMapLoad, true, true);
    }
    public void ChangePhaseToSelectTeamFromVersusStage()
    {
        this.ChangePhase(LobbyStage.PhaseList.SelectTeamLoad, true, true);
    }


    public void ChangePhaseToBrowseMapFromMainMenu()
    {
        if (this.m_CurrentPhase != LobbyStage.PhaseList.MainMenu)
        {
            return;
        }
        this.m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"), null, null);
        base.Invoke("ChangePhaseToBrowseMapTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
        // Opening the map takes two round trips: the single stage list, then the paged player map
        // data, with the small loading kept up between them.
        this.m_SocketNetManager.RequestSingleStageList(new System.Action<Packet.ReplySingleStageList>(this.ChangePhaseToBrowseMapReaction));
    }



    private void ChangePhaseToBrowseMapReaction(ReplySingleStageList _RespPak)
    {
        if (base.IsInvoking("ChangePhaseToBrowseMapTimeoutAction"))
        {
            base.CancelInvoke("ChangePhaseToBrowseMapTimeoutAction");
            m_UILoading.HideSmallLoading();

            if (_RespPak.status_code == 1)
            {
                // The analytics event is sent only after a successful reply, not on the click.
                MonoSingleton<AnalyticsService>.Instance.SendEvent(Assets.OO.Scripts.Analytics.Models.Enumerations.Event.OnGoToPageClicked, Page.Story);

                for (int i = 0; i < _RespPak.single_list.Count; i++)
                {
                    // Only the entry whose id matches the first id in stage_list sets the open and
                    // finish times. If none matches, the stored times are left as they were.
                    if (_RespPak.single_list[i].stage_id == _RespPak.stage_list[0])
                    {
                        DateTime ddd = DateTime.MaxValue;
                        // Dates arrive as numbers that must read as twelve digits of year, month,
                        // day, hour and minute. A parsed value is shifted back eight hours; if
                        // parsing fails, no shift is applied.
                        if (DateTime.TryParseExact(_RespPak.single_list[i].starting_date.ToString(), "yyyyMMddHHmm", null, System.Globalization.DateTimeStyles.None, out ddd))
                            ddd = ddd.AddHours(-8);
                        MonoSingleton<DataCenter>.Instance.m_SingleStageData.OpenTime = ddd;
                        ddd = DateTime.MaxValue;
                        if (DateTime.TryParseExact(_RespPak.single_list[i].expiry_date.ToString(), "yyyyMMddHHmm", null, System.Globalization.DateTimeStyles.None, out ddd))
                            ddd = ddd.AddHours(-8);
                        MonoSingleton<DataCenter>.Instance.m_SingleStageData.FinishTime = ddd;
                        break;
                    }
                }
                // Takes characters 2 and 3 of the first stage id, so 1203045 gives "03". An empty
                // stage_list or an id shorter than four digits throws here.
                string worldId = _RespPak.stage_list[0].ToString().Substring(2, 2); //虫洞编号
                MonoSingleton<DataCenter>.Instance.m_SingleStageData.WorldID = worldId;
                this.m_isFormEditor = false;

                m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"), null, null);
                // Paging starts at index 0; the map becomes visible only when
                // SyncPlayerMapDataReaction sees a final status.
                SyncPlayerMapData(0);
            }
            else
            {
                this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
            }
        }
    }

    private void ChangePhaseToBrowseMapTimeoutAction()
    {
        this.m_UILoading.HideSmallLoading();
        this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
        this.m_SocketNetManager.DisconnectFromServer();
    }
    private void SyncPlayerMapData(Int32 _Start)
    {
        // The buffer is emptied before every page request, including the follow-up requests made
        // from the reaction.
        waitSyncMapData.Clear();
        base.Invoke("SyncPlayerMapDataReactionTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
        // Asks for 100 entries from _Start to _Start plus 99, so a start of 0 covers 0 to 99.
        MonoSingleton<SocketNetManager>.Instance.RequestPlayerMapData(100, _Start, _Start + 100 - 1, new System.Action<ReplyUserMapStageData>(this.SyncPlayerMapDataReaction));
    }

    private void SyncPlayerMapDataReaction(ReplyUserMapStageData _RespData)
    {
        if (base.IsInvoking("SyncPlayerMapDataReactionTimeoutAction"))
        {
            base.CancelInvoke("SyncPlayerMapDataReactionTimeoutAction");
            waitSyncMapData.AddRange(_RespData.map_stage);
            // Status 2 means more data follows: the next request starts one past the end the
            // server reported, so an end of 99 gives 100 to 199.
            if (_RespData.header_base.status_code == 2)
            {
                SyncPlayerMapData(_RespData.header_base.end + 1);
            }
            else if (_RespData.header_base.status_code == 4 || _RespData.header_base.status_code == 1)
            {
                m_UILoading.HideSmallLoading();
                MonoSingleton<Player>.Instance.m_RemoteData.map_stage.Clear();
                MonoSingleton<Player>.Instance.m_RemoteData.map_stage.AddRange(waitSyncMapData);
                waitSyncMapData.Clear();
                MonoSingleton<Player>.Instance.m_RemoteAttData.account_gold = _RespData.attribute_data.account_gold;
                MonoSingleton<Player>.Instance.m_RemoteAttData.account_emerald = _RespData.attribute_data.account_emerald;
                MonoSingleton<Player>.Instance.m_RemoteAttData.official_emerald = _RespData.attribute_data.official_emerald;

                m_NextPhase = PhaseList.BrowseMapLoad;
                ChangePhase(PhaseList.MainMenuEnd, true, true);
            }
            else
            {
                // Any other status drops whatever was buffered and shows the connection failure.
                waitSyncMapData.Clear();
                m_UILoading.HideSmallLoading();
                m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
            }
        }
    }

    private void SyncPlayerMapDataReactionTimeoutAction()
    {
        waitSyncMapData.Clear();
        m_UILoading.HideSmallLoading();
        m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
        m_SocketNetManager.DisconnectFromServer();
    }


    public void ChangePhaseToSelectTeamStoryFromStageDetail()
    {
        this.m_NextPhase = LobbyStage.PhaseList.SelectTeamStoryLoad;
        // Only the first change flag is set, so the team selection is reached without a scene
        // change.
        this.ChangePhase(LobbyStage.PhaseList.BrowseStageDetailEnd, true, false);
    }

    public void ChangePhaseToBrowseMapFromStageDetail()
    {
        this.m_isFormEditor = false;
        this.m_NextPhase = LobbyStage.PhaseList.BrowseMapLoad;
        this.ChangePhase(LobbyStage.PhaseList.BrowseStageDetailEnd, true, false);
    }

    public void ChangePhaseToMainMenuFromStageDetail()
    {
        this.m_NextPhase = LobbyStage.PhaseList.MainMenuLoad;
        this.ChangePhase(LobbyStage.PhaseList.BrowseStageDetailEnd, true, true);
    }

    //ADS
    public void ChangeStageToSingleStage()
    {
        // Acts only in the SelectTeamStory phase.
        if (this.m_CurrentPhase != LobbyStage.PhaseList.SelectTeamStory)
        {
            return;
        }

        // The battle request and its timeout are wrapped so they run either at once or after the
        // ad finishes, depending on the checks below.
        Action afterADAction = () =>
        {
            base.Invoke("ChangeStageToSingleStageTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
            this.m_SocketNetManager.RequestSingleStage(IDConverter.GetNumericID(this.m_Player.m_CurrentPlayingStage), new Action<SinglePlayerStageRes>(this.ChangeStageToSingleStageReaction));
        };

        // The ad is skipped when the player is subscribed, when the remote config turns the
        // feature off, or when no map stage has a score of 5000 or more.
        if (MonoSingleton<SubscriptionService>.Instance.IsSubscribed()
            || MonoSingleton<RemoteConfigService>.Instance.GetConfig(ConfigKeys.GoToBattleAdvertisementFeatured).BooleanValue == false ||
            MonoSingleton<Player>.Instance.m_RemoteData.map_stage.Count(_mapStage => _mapStage.map_score >= 5000) <= 0)
        {
            afterADAction();
            return;
        }

        m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"), null, null);

        // The callback ignores _success, so the battle request goes out whether or not the ad was
        // watched.
        MonoSingleton<Service>.Instance.WatchAdvertisemant(UsageFlow.ChangePageBattle, _success =>
        {
            this.m_UILoading.HideSmallLoading();
            afterADAction();
        });
    }

    private void ChangeStageToSingleStageReaction(SinglePlayerStageRes _RespPak)
    {
        if (base.IsInvoking("ChangeStageToSingleStageTimeoutAction"))
        {
            base.CancelInvoke("ChangeStageToSingleStageTimeoutAction");
            this.m_UILoading.HideSmallLoading();
            // The black screen fades out on every reply that arrives before the timeout, success
            // or not.
            this.m_UILoading.BlackScreenFadeOut();
            if (_RespPak.status_code == 1)
            {
                // The room id from the reply is stored as the current game id before the stage
                // switch. WaitFadeIn then leads to Release and the single stage.
                this.m_SocketNetManager.m_CurrentGameID = _RespPak.room_id;
                this.m_NextStage = StageManager.StageList.SingleStage;
                this.ChangePhase(LobbyStage.PhaseList.WaitFadeIn, false, false);
            }
            else if (_RespPak.status_code == -44)
            {
                // Status -44 has its own message key; both failure messages return to the main
                // menu when closed.
                m_UILoading.ShowMsg(LanguageParser.GetText("StatusCode-22"), false, new System.Action(this.SingleCheckCloseAction), null);
            }
            else
            {
                this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, new System.Action(this.SingleCheckCloseAction), null);
            }
        }
    }

    private void SingleCheckCloseAction()
    {
        MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();
        this.ChangePhaseToMainMenuFromSelectTeamStory();
    }

    private void ChangeStageToSingleStageTimeoutAction()
    {
        this.m_UILoading.HideSmallLoading();
        this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
        this.m_SocketNetManager.DisconnectFromServer();
    }

    public void ChangeStageToTeachStage()
    {
        this.m_NextStage = StageManager.StageList.TeachStage;
        // Skips the server entirely: the stage target is set and the fade-in starts at once.
        this.ChangePhase(LobbyStage.PhaseList.WaitFadeIn, false, false);
    }

    public void ChangePhaseToStageDetailFromSelectTeamStory()
    {
        this.m_isFormEditor = false;
        this.m_NextPhase = LobbyStage.PhaseList.BrowseMapLoad;
        this.ChangePhase(LobbyStage.PhaseList.SelectTeamStoryEnd, true, false);
    }

    public void ChangePhaseToMainMenuFromSelectTeamStory()
    {
        this.m_NextPhase = LobbyStage.PhaseList.MainMenuLoad;
        this.ChangePhase(LobbyStage.PhaseList.SelectTeamStoryEnd, true, true);
    }

    public void ChangePhaseToTeamEditFromSelectTeamStory()
    {
        if (this.m_CurrentPhase == LobbyStage.PhaseList.SelectTeamStory)
        {
            // Setting m_isFormEditor lets a later failed stage-detail request replay the story map
            // trigger. m_TeamEditPrePhase records where team edit was entered from.
            this.m_isFormEditor = true;
            this.m_TeamEditPrePhase = LobbyStage.PhaseList.SelectTeamStory;
            this.m_NextPhase = LobbyStage.PhaseList.TeamEditLoad;
            this.ChangePhase(LobbyStage.PhaseList.SelectTeamStoryEnd, true, true);
        }
    }

    public void ChangePhaseToSelectTeamStoryFromTeamEdit()
    {
        // Despite its name, this returns from team edit to the map load, matching the
        // m_TeamEditPrePhase recorded on the way in.
        this.m_NextPhase = LobbyStage.PhaseList.BrowseMapLoad;
        this.ChangePhase(LobbyStage.PhaseList.TeamEditEnd, true, true);
    }

    public void ChangePhaseToShopFromSelectTeamStory()
    {
        if (this.m_SocketNetManager.m_IsLoggedIn == false && this.m_SocketNetManager.m_IsConnected == false)
        {
            return;
        }
    }

    private void ChangephaseTpShopAction()
    {
        if (this.m_CurrentPhase == LobbyStage.PhaseList.SelectTeamStory)
        {
            this.m_NextPhase = LobbyStage.PhaseList.TeamEditLoad;
            this.ChangePhase(LobbyStage.PhaseList.SelectTeamStoryEnd, true, true);
        }
    }

    private void ChangePhaseToShopFromSelectTeamStoryReaction()
    {

    }

    public void ChangePhaseToShopFromGachaShow()
    {
        m_NextPhase = PhaseList.ShopLoad;
        ChangePhase(PhaseList.GachaShowEndB, true, true);
    }

    public void ChangePhaseToMainMenuFromGachaShow()
    {
        // m_NextPhase is left as it stands, so GachaShowEndB continues to whatever phase was last
        // set.
        ChangePhase(PhaseList.GachaShowEndB, true, true);
    }

    public void ChangePhaseToShopFromGacha()
    {
        m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"), null, null);
        // One timeout name covers both requests: it is cancelled when the version reply arrives
        // and armed again before the product request.
        base.Invoke("ChangePhaseToShopFromGachaTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
        m_SocketNetManager.RequestShopVersion(new System.Action<Packet.ShoppingMallVersionRes>(this.ChangePhaseToShopFromGachaReactionA));
    }

    private void ChangePhaseToShopFromGachaReactionA(Packet.ShoppingMallVersionRes _RespPak)
    {
        if (base.IsInvoking("ChangePhaseToShopFromGachaTimeoutAction"))
        {
            base.CancelInvoke("ChangePhaseToShopFromGachaTimeoutAction");
            if (_RespPak.status_code == 1)
            {
                base.Invoke("ChangePhaseToShopFromGachaTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
                // The server version is recorded here but copied to the local version only after
                // the product list has loaded.
                m_DataCenter.m_ServerShopVersion = _RespPak.version_id;
                m_SocketNetManager.RequestShopData(new System.Action<ProductListRes>(ChangePhaseToShopFromGachaReactionB));
            }
            else
            {
                m_UILoading.HideSmallLoading();
                m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
            }
        }
    }

    private void ChangePhaseToShopFromGachaReactionB(Packet.ProductListRes _RespPak)
    {
        if (base.IsInvoking("ChangePhaseToShopFromGachaTimeoutAction"))
        {
            base.CancelInvoke("ChangePhaseToShopFromGachaTimeoutAction");
            m_UILoading.HideSmallLoading();
            if (_RespPak.status_code == 1)
            {
                // Building the list takes two passes. First, every product with belong 0 or less
                // becomes a main entry, ordered by sequence.
                this.m_DataCenter.m_ProductList.Clear();
                using (IEnumerator<Packet.product> enumerator = ((from x in _RespPak.product
                                                                  where x.belong <= 0
                                                                  orderby x.sequence
                                                                  select x).OrderBy((Packet.product y) => y.sequence)).GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        Packet.product _IncomeProductData = enumerator.Current;
                        this.m_DataCenter.m_ProductList.Add(new DataCenter.ProductData
                        {
                            m_MainProduct = _IncomeProductData
                        });
                    }
                }
                // Second, each product with a positive belong is added to every main entry whose
                // product_sid equals that value, so belong 7 attaches to main product 7. A product
                // whose belong matches no main entry is dropped.
                using (IEnumerator<Packet.product> enumerator2 = ((from x in _RespPak.product
                                                                   where x.belong > 0
                                                                   orderby x.sequence
                                                                   select x).OrderBy((Packet.product y) => y.sequence)).GetEnumerator())
                {
                    while (enumerator2.MoveNext())
                    {
                        Packet.product _IncomeProductData = enumerator2.Current;
                        (from x in this.m_DataCenter.m_ProductList
                         where x.m_MainProduct.product_sid == _IncomeProductData.belong
                         select x).ToList<DataCenter.ProductData>().ForEach(delegate (DataCenter.ProductData y) {
                             y.m_BelongProduct.Add(_IncomeProductData);
                         });
                    }
                }

                this.m_DataCenter.m_LocalShopVersion = this.m_DataCenter.m_ServerShopVersion;
                this.m_NextPhase = LobbyStage.PhaseList.ShopLoad;
                // Leaves the gacha through GachaEnd with only the first change flag set, heading
                // to ShopLoad.
                this.ChangePhase(LobbyStage.PhaseList.GachaEnd, true, false); ;
            }
            else
            {
                this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
            }
        }
    }

    private void ChangePhaseToShopFromGachaTimeoutAction()
    {
        // The timeout disconnects first, so a reply that arrives afterwards is ignored by both
        // reaction methods, since the timeout is no longer pending.
        this.m_SocketNetManager.DisconnectFromServer();
        this.m_UILoading.HideSmallLoading();
        this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, null, null);
    }
}
