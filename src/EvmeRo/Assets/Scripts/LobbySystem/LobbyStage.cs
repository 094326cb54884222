/*
 * Runs the lobby's per-phase handlers for the story map, stage detail, team select, match mode,
 * game list, match room and team edit pages, plus two tutorial coroutines. Each handler does its
 * setup once under IsFirstTime and on later calls polls animator states or load completion until
 * it can call ChangePhase with flags for UI and scene change. The handlers share state:
 * m_ChangeUI, m_ChangeScene and m_NextPhase pick the branch, m_isWaitFade and m_isLoadResource
 * order the fade, load and rebind steps, and cached references such as m_UILobby and both page
 * animators are reassigned once a new UI finishes loading. End handlers either wait for the UI
 * animator to reach Idle or hand m_NextPhase to the LoadLobbyResource coroutine when the scene
 * changes.
 */
using System.Linq;
using Assets.OO.Scripts.Analytics;
using Assets.OO.Scripts.Analytics.Models.Enumerations;
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.OO.Scripts;
using Assets.OO.Scripts.Common.Utilities;
using Assets.OO.Scripts.Enumerations;
using Assets.OO.Scripts.Tool;
using Assets.OO.Scripts.UI;
using Packet;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using Event = Assets.OO.Scripts.Analytics.Models.Enumerations.Event;

public partial class LobbyStage : MonoBehaviour
{
    /// <summary>
    /// Versus tutorial step started from SelectTeamUpdate: three key-man messages, each advanced by
    /// a fresh mouse-down, then a progress report whose completion flag must come back before
    /// analytics is sent and the transparent cover is removed.
    /// </summary>
    IEnumerator MultiPlayTutorial_2()
    {      
        CheckTeachObject();
        // The transparent cover stays active for the whole coroutine and is turned off only at the
        // very end, after the server round trip.
        m_UILobby.m_UITeachPanel.m_CoverTransparentObject.SetActive(true);
        yield return new WaitForSeconds(1.5f);

        // Centre the cover at unit scale before CoverAll, since TeamEditTutorial_1 leaves it moved
        // onto a button and scaled by 2.2.
        m_UILobby.m_UITeachPanel.m_CoverObject.transform.localPosition = Vector3.zero;
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().localScale = Vector2.one;
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverAll", true);


        m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = m_UILoading.GetTeachText("LobbyTeachMessage16");
        // The message text takes the font of the current language so the teach text renders in
        // that language.
        m_UILobby.m_UITeachPanel.m_KeyManMsgText.font = MonoSingleton<UIManager>.Instance.m_CurrentLangFont;
        m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", true);
        // The key-man action runs as its own coroutine, so this one carries on without waiting for
        // it.
        StartCoroutine(WaitShowKeyManAction("Rouse", 0.1f));
        m_AudioManager.PlayFlowSE(Assets.OO.Scripts.AudioSequence.Lobby.BLASE16);
        // Clicks during this one-second wait are not seen, because GetMouseButtonDown is only
        // polled inside the loop that follows.
        yield return new WaitForSeconds(1.0f);

        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", true);
        bool isSkip = false;
        // GetMouseButtonDown is true only in the frame the button went down, so the loop needs a
        // new press after the skip indicator shows; the yield after setting isSkip still lets one
        // more frame pass.
        while (!isSkip)
        {
            if (Input.GetMouseButtonDown(0))
            {
                isSkip = true;
            }
            yield return null;
        }

        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", false);
        m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = m_UILoading.GetTeachText("LobbyTeachMessage17");
        StartCoroutine(WaitShowKeyManAction("Instruct", 0.1f));

        yield return new WaitForSeconds(1.0f);
        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", true);
        // isSkip is reused, so it must be cleared before each wait loop or the loop would exit at
        // once.
        isSkip = false;
        while (!isSkip)
        {
            if (Input.GetMouseButtonDown(0))
            {
                isSkip = true;
            }
            yield return null;
        }
        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", false);

        m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = m_UILoading.GetTeachText("LobbyTeachMessage18");
        m_AudioManager.PlayFlowSE(Assets.OO.Scripts.AudioSequence.Lobby.BLASE18);
        StartCoroutine(WaitShowKeyManAction("Happy", 0.1f));
        yield return new WaitForSeconds(1.0f);
        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", true);
        isSkip = false;
        while (!isSkip)
        {
            if (Input.GetMouseButtonDown(0))
            {
                isSkip = true;
            }
            yield return null;
        }
        // Short pause after the last tap before the key man, skip indicator and cover animate out.
        yield return new WaitForSeconds(0.1f);

        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", false);
        m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", false);
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverAll", false);

        // The loop below polls m_isSendTutorialProgressEnd, so the analytics event and the cover
        // removal wait until that flag turns true; while it stays false the coroutine keeps
        // yielding.
        ReguestTutorialProgress(TutorialProgress.TutorialProgressVersus);
        while (!m_isSendTutorialProgressEnd)
        {
            yield return null;
        }
        yield return new WaitForSeconds(0.1f);
        // The tutorial detail enum is sent as its integer value.
        MonoSingleton<AnalyticsService>.Instance.SendEvent(Event.Tutorial, (int)TutorialDetail.SwipeVersusTeamSelectPage);
        m_UILobby.m_UITeachPanel.m_CoverTransparentObject.SetActive(false);
    }

    /// <summary>
    /// End phase of the main menu. The first call starts the out animations and clears the boat
    /// models; later calls wait for the animators to return to Idle before moving to m_NextPhase.
    /// With neither UI nor scene changing, the phase changes on the first call.
    /// </summary>
    void MainMenuEndPhaseUpdate()
    {
        if (IsFirstTime)
        {
            if(m_ChangeUI)
            {
                // Page-end sound and UI Out trigger fire only on the first call of this phase.
                m_AudioManager.PlayFlowSE(Assets.OO.Scripts.AudioSequence.Lobby.MAINPAGE_Automatic_Motion__page_end_one_piece);                              
                m_UIChangePageAnimator.SetTrigger("Out");
            }

            if (m_ChangeScene)
            {
                // Model manager coroutines are stopped before the boat models under it are
                // destroyed.
                m_ModelManager.StopAllCoroutines();
                m_SceneChangePageAnimator.SetTrigger("Out");
                //clear current boat
                foreach (Transform trans in m_LobbySceneRoot.m_MainPanel.m_BoatTransform)
                {
                    foreach (Transform obj in trans)
                    {
                        Destroy(obj.gameObject);
                    }
                }
            }
        }

        if (m_ChangeUI && m_ChangeScene)
        {
            // The UI page animator is checked on layer 0 and the scene animator on layer 1; both
            // must read Idle on the same call.
            if (m_UIChangePageAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
            {
                if (m_SceneChangePageAnimator.GetCurrentAnimatorStateInfo(1).IsName("Idle"))
                {
                    // Scroll content, camera root and button root are reset to zero and identity
                    // before leaving, so the next entry to the main panel starts unrotated and
                    // unscrolled.
                    m_UILobby.m_UIMainPanel.m_ScrollRect.content.position = Vector2.zero;
                    m_LobbySceneRoot.m_MainPanel.m_CamRotRoot.rotation = Quaternion.identity;
                    m_UILobby.m_UIMainPanel.m_MainPanelBtnRotTransform.rotation = Quaternion.identity;
                    ChangePhase(m_NextPhase, true, true);
                }
            }
        }
        else if(m_ChangeUI && !m_ChangeScene)
        {
            // UI-only change waits just for the UI animator, because no scene animation was
            // started.
            if (m_UIChangePageAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
            {
                ChangePhase(m_NextPhase, true, false);
            }
        }
        else if(!m_ChangeUI && !m_ChangeScene)
        {
            ChangePhase(m_NextPhase, false, false);
        }
    }

    /// <summary>
    /// Load phase for the story map. On a scene change it fades in the loading screen, loads the
    /// single-and-versus UI, rebinds cached references, sets up map and team panels and then enters
    /// BrowseMap; a UI-only change enters BrowseMap at once.
    /// </summary>
    void BrowseMapLoadUpdate()
    {
        if (IsFirstTime)
        {
            // Flags are cleared on entry so values left by an earlier phase cannot skip the fade
            // wait or the rebind.
            m_isWaitFade = false;
            m_isLoadResource = false;
            m_isWaitFade = false;

            if (m_ChangeUI && m_ChangeScene)
            {
                m_isBattleToLobby = false;
                // Coming back from a single stage whose id is anything but "0002" counts as a
                // return from battle: no fade-in is started and m_PreStage is set back to
                // LobbyStage so the check does not repeat.
                if (m_PreStage == StageManager.StageList.SingleStage &&
                    m_Player.m_CurrentPlayingStage != "0002")
                {
                    m_isBattleToLobby = true;
                    m_PreStage = StageManager.StageList.LobbyStage;
                }

                if (!m_isBattleToLobby)
                {
                    m_UIManager.m_UILoading.LoadingScreenFadeIn();
                }
                // m_isWaitFade is set in both cases, so LoadUI below is still gated on
                // IsLoadingScreenFadeInComplete.
                m_isWaitFade = true;
            }
        }

        if (m_isWaitFade)
        {
            if (!m_UIManager.m_UILoading.IsLoadingScreenFadeInComplete())
            {
                return;
            }
            // LoadUI is requested once; clearing m_isWaitFade stops it from being issued again on
            // later calls.
            m_UIManager.LoadUI(UIManager.UIList.UISingleAndVersus, null);        
            m_isWaitFade = false;
        }

        if (m_ChangeUI)
        {
            if (m_ChangeScene)
            {
                if (m_UIManager.IsUILoadComplete())
                {
                    // The loaded UI replaces the old objects, so every cached UI and scene
                    // reference is rebound here; m_isLoadResource makes this run once per entry.
                    if (!m_isLoadResource)
                    {
                        m_UILoading = m_UIManager.m_UILoading;
                        m_UILobby = m_UIManager.m_UILobby;
                        m_UIChangePageAnimator = m_UILobby.m_PageControlAnimator;
                        m_SceneManager.m_LobbySceneRoot = m_UILobby.m_LobbySceneRoot;
                        m_LobbySceneRoot = m_SceneManager.m_LobbySceneRoot;
                        m_SceneChangePageAnimator = m_LobbySceneRoot.m_ChangePageAnimator;
                        // World id comes from the single stage data and difficulty from the
                        // player's last saved choice; the difficulty toggle is refreshed after the
                        // value is set.
                        m_UILobby.m_UIMapPanel.m_WorldID = DataCenter.Instance.m_SingleStageData.WorldID;
                        Debug.Log("m_UILobby.m_UIMapPanel.m_WorldID = DataCenter.Instance.m_SingleStageData.WorldID");
                        m_UILobby.m_UIMapPanel.difficulty = Player.Instance.m_LocalData.lastSelectSingleStageDifficulty;
                        m_UILobby.m_UIMapPanel.RefreshDifficultyToggle();
                        m_isLoadResource = true;
                        m_UILobby.m_UISelectTeamPanel.Initial();
                    }
                    // Map panel Initial and ChangePhase run on the same call that sees the UI load
                    // complete.
                    m_UILobby.m_UIMapPanel.Initial();
                    ChangePhase(PhaseList.BrowseMap, true, true);
                }
            }
            else
            {
                // Without a scene change no UI load is needed, so the phase changes straight away.
                ChangePhase(PhaseList.BrowseMap, true, false);
            }
        }
        
    }

    /// <summary>
    /// Shows the story map. A scene change plays the 3D In_Story animation and defers the UI
    /// trigger to ChangeToBrowseMapCoroutine; a UI-only change triggers the UI animation directly.
    /// BGM_F_03 starts on every entry.
    /// </summary>
    void BrowseMapUpdate()
    {
        if (IsFirstTime)
        {
            if (m_ChangeUI)
            {
                if (m_ChangeScene)
                {
                    m_SceneChangePageAnimator.SetTrigger("In_Story");
                    StartCoroutine(ChangeToBrowseMapCoroutine());
                    m_isWaitFade = true;
                }
                else
                {
                    m_UIChangePageAnimator.SetTrigger("In_StoryMap");
                }
            }
            m_AudioManager.PlayFlowMusic(FlowMusicList.BGM_F_03);
        }

        CheckIsForcedToStartPage();
    }

    /// <summary>
    /// Chains the map's entry: waits for the scene animation, then slides the UI and scroll in,
    /// then the map panel, and finally fades out the loading screen and, depending on
    /// m_isFormEditor, jumps to stage detail or checks the gacha prompt.
    /// </summary>
    IEnumerator ChangeToBrowseMapCoroutine()
    {
        //Wait For 3D Scene Finish InAnimation
        while (m_SceneChangePageAnimator.GetCurrentAnimatorStateInfo(1).normalizedTime <= 1.0f || m_SceneChangePageAnimator.IsInTransition(1) ||
               !m_LobbySceneRoot.m_StoryPanel.m_PanelAnimator.isInitialized)
        {
            // normalizedTime above 1.0 means the current state on layer 1 has played past its full
            // length; the loop also waits out transitions and the story panel animator's
            // initialisation.
            yield return null;
        }

        m_UIChangePageAnimator.SetTrigger("In_StoryMap");
        m_UILobby.m_UIMapPanel.MoveScrollDummy();
        // Second wait: the dummy scroll must finish and the story panel's layer 0 state must have
        // played through once with no transition running.
        while (!m_UILobby.m_UIMapPanel.IsMoveScrollComplete() ||
            m_LobbySceneRoot.m_StoryPanel.m_PanelAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime <= 1.0f ||
            m_LobbySceneRoot.m_StoryPanel.m_PanelAnimator.IsInTransition(0))
        {
            yield return null;
        }

        m_LobbySceneRoot.m_StoryPanel.m_PanelAnimator.SetTrigger("In_Map");
        
        if (m_isFormEditor)
        {
            // From the editor the UI page is sent Out here, which is why BrowseMapEndUpdate skips
            // that trigger when m_isFormEditor is set.
            m_UIChangePageAnimator.SetTrigger("Out");            
        }

        
        // int.Parse throws a FormatException if WorldID is not a whole number.
        var currentWorldId = int.Parse(DataCenter.Instance.m_SingleStageData.WorldID);
        // Fade-out is started only for an opened world that is not playing its story animation;
        // otherwise this coroutine starts none.
        if (m_Player.m_LocalData.m_OpenedWorldList.Contains(currentWorldId) && !m_UILobby.m_UIMapPanel.IsInStroyAnim())   //story cg乾淨進入
        {
            yield return new WaitForSeconds(0.7f);
            MonoSingleton<UIManager>.Instance.m_UILoading.LoadingScreenFadeOut();
        }
        // This loop ends only once IsLoadingScreenFadeOutComplete returns true, whichever code
        // started the fade-out.
        while (m_UILoading.IsLoadingScreenFadeOutComplete() == false)
        {            
            yield return null;
        }
        if (m_isFormEditor)
        {
            // Editor path jumps to the detail page of the current playing stage, using its numeric
            // id.
            MonoSingleton<StageManager>.Instance.m_LobbyStage.ChangePhaseToStageDetailFromBrowseMap(
                IDConverter.GetNumericID(MonoSingleton<Player>.Instance.m_CurrentPlayingStage));
        }

        
        if (!m_isFormEditor)
            CheckShowGoToGachaWindow();
    }

    /// <summary>
    /// Offers the gacha window only when the player has at least 5 emeralds and owns no pet whose
    /// take status is EmeraldGacha. For example, 4 emeralds returns at once; 5 emeralds with no
    /// such pet shows the window.
    /// </summary>
    void CheckShowGoToGachaWindow()
    {   
        if (m_Player.m_RemoteAttData.account_emerald < 5)
        {
            return;
        }
        var hasGachaPet = m_Player.m_RemoteData.user_pet.Any(_pet => _pet.take_status.ToUserPetTakeStatus() == UserPetTakeStatus.EmeraldGacha);
        if (hasGachaPet)
        {
            return;
        }
        ShowGoToGachaWindow();
    }

    /// <summary>
    /// Builds the gacha prompt from a prefab under the lobby's window transform and adds a
    /// CheckWindowView to the new instance; both buttons destroy the window, and the confirm button
    /// first changes phase to gacha.
    /// </summary>
    void ShowGoToGachaWindow()
    {
        var window = ResourceLink.Load<UICheckWindow>("UI/Prefabs/Lobby/WD_GoGacha");
        // AddComponent runs on the fresh instance, so every call creates a new window with its own
        // CheckWindowView.
        var goToGachaWindow = Instantiate(window, m_UILobby.windowTransform).gameObject.AddComponent<CheckWindowView>();
        goToGachaWindow.transform.Reset();
        // The cancel and confirm lambdas capture this instance, so each destroys only the window
        // it belongs to.
        goToGachaWindow.SetCancelAction(() =>
        {          
            Destroy(goToGachaWindow.gameObject);
        });
        goToGachaWindow.SetCheckAction(() =>
        {
            ChangePhaseToGachaFromSelectMap();
            Destroy(goToGachaWindow.gameObject);
        });

        goToGachaWindow.SetShow(true);
    }

    /// <summary>
    /// Ends the story map page. A scene change triggers Out on UI, scene and story panel and passes
    /// m_NextPhase to LoadLobbyResource; a UI-only change waits for the UI animator's Idle state
    /// and then changes phase.
    /// </summary>
    void BrowseMapEndUpdate()
    {
        if (IsFirstTime)
        {
            if (m_ChangeUI && m_ChangeScene)
            {
                m_UIChangePageAnimator.SetTrigger("Out");
                m_SceneChangePageAnimator.SetTrigger("Out");
                m_LobbySceneRoot.m_StoryPanel.m_PanelAnimator.SetTrigger("Out");
                StartCoroutine(LoadLobbyResource(m_NextPhase));
            }
            else if (m_ChangeUI && !m_ChangeScene && !m_isFormEditor)
            {
                m_UIChangePageAnimator.SetTrigger("Out");
            }
        }

        // The scene-changing path calls no ChangePhase here; the next phase goes to the
        // LoadLobbyResource coroutine instead.
        if(m_ChangeUI && !m_ChangeScene)
        {
            if (m_UIChangePageAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
            {
                ChangePhase(m_NextPhase, true, false);
            }
        }
    }

    /// <summary>
    /// Stage detail page: the UI entry trigger fires once, and the forced-return check runs on
    /// every call.
    /// </summary>
    void BrowseStageDetailPhaseUpdate()
    {
        if(IsFirstTime)
        {
            if (m_ChangeUI)
            {
                m_UIChangePageAnimator.SetTrigger("In_StageMsg");
            }
        }

        CheckIsForcedToStartPage();
    }

    /// <summary>
    /// Ends the stage detail page. UI and scene Out triggers are independent, and map resources are
    /// released only when both UI and scene change.
    /// </summary>
    void BrowseStageDetailEndPhaseUpdate()
    {

        if (IsFirstTime)
        {
            if (m_ChangeUI)
            {
                m_UIChangePageAnimator.SetTrigger("Out");
            }

            if(m_ChangeScene)
            {
                m_SceneChangePageAnimator.SetTrigger("Out");
                StartCoroutine(LoadLobbyResource(m_NextPhase));
            }

            if(m_ChangeScene && m_ChangeUI)
            {
                // Map resources are released only when leaving both the map UI and the scene.
                m_UILobby.m_UIMapPanel.ReleaseMapResources();
            }
        }

        if(m_ChangeUI && !m_ChangeScene)
        {
            if (m_UIChangePageAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
            {
                ChangePhase(m_NextPhase, true, false);
            }
        }
    }

    /// <summary>
    /// Load phase for the story team select. The panel is initialised on a scene change, and once
    /// its loading completes PanelDataInitial(true) runs once, guarded by m_isTeamInitial, before
    /// entering SelectTeamStory.
    /// </summary>
    void SelectTeamStoryLoadUpdate()
    {
        if(IsFirstTime)
        {
            m_isWaitLoad = false;
            if (m_ChangeScene)
            {
                m_UILobby.m_UISelectTeamPanel.Initial();
            }
            // m_isTeamInitial is cleared on entry so PanelDataInitial runs again for each new
            // visit.
            m_isTeamInitial = false;
        }

        if(m_isWaitLoad)
        {
            return;
        }

        // Nothing happens until the panel reports loading complete and a UI change is requested.
        if (m_UILobby.m_UISelectTeamPanel.IsLoadingComplete() && m_ChangeUI)
        {            
            if (!m_isTeamInitial)
            {
                m_isTeamInitial = true;
                m_UILobby.m_UISelectTeamPanel.PanelDataInitial(true);
            }

            if (m_ChangeScene)
            {
                // Map panel Initial runs only on the scene-changing path, just before the phase
                // change.
                m_UILobby.m_UIMapPanel.Initial();
                ChangePhase(PhaseList.SelectTeamStory, true, true);
            }
            else if(!m_ChangeScene)
            {
                ChangePhase(PhaseList.SelectTeamStory, true, false);
            }

        }
    }

    /// <summary>
    /// Story team page: the UI entry trigger fires once; the forced-return check runs every call.
    /// </summary>
    void SelectTeamStoryPhaseUpdate()
    {
        if (IsFirstTime)
        {
            if (m_ChangeUI)
            {
                m_UIChangePageAnimator.SetTrigger("In_StoryTeam");
            }   
        }

        CheckIsForcedToStartPage();
    }

    /// <summary>
    /// Ends the story team page in the same way as the stage detail end phase: independent Out
    /// triggers, LoadLobbyResource on a scene change, map resources released when both change.
    /// </summary>
    void SelectTeamStoryEndUpdate()
    {
        if (IsFirstTime)
        {
            if (m_ChangeUI)
            {
                m_UIChangePageAnimator.SetTrigger("Out");
            }
            if (m_ChangeScene)
            {
                m_SceneChangePageAnimator.SetTrigger("Out");
                StartCoroutine(LoadLobbyResource(m_NextPhase));
            }

            if (m_ChangeScene && m_ChangeUI)
            {
                m_UILobby.m_UIMapPanel.ReleaseMapResources();
            }
        }
        if(m_ChangeUI && !m_ChangeScene)
        {
            if (m_UIChangePageAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
            {
                ChangePhase(m_NextPhase, true, false);
            }
        }
    }

    /// <summary>
    /// Load phase for the versus team select. A scene change fades in, loads the single-and-versus
    /// UI, rebinds references once and enters SelectTeam with a fade-out; a UI-only change skips
    /// the load and rebind.
    /// </summary>
    void SelectTeamLoadUpdate()
    {
        if(IsFirstTime)
        {
            if (m_ChangeUI)
            {
                if (m_ChangeScene)
                {
                    m_isBattleToLobby = false;
                    // A return from the versus stage skips the fade-in, resets m_PreStage so the
                    // check does not repeat, and starts BGM_F_02 straight away.
                    if (m_PreStage == StageManager.StageList.VersusStage)
                    {
                        m_isBattleToLobby = true;
                        m_PreStage = StageManager.StageList.LobbyStage;
                        m_AudioManager.PlayFlowMusic(FlowMusicList.BGM_F_02);                        
                    }

                    if (!m_isBattleToLobby)
                    {
                        m_UIManager.m_UILoading.LoadingScreenFadeIn();
                    }
                    m_isWaitFade = true;
                    m_isLoadResource = true;
                }
                else
                {
                    // UI-only entry clears both flags so the fade wait and the rebind below are
                    // skipped.
                    m_isWaitFade = false;
                    m_isLoadResource = false;
                }
            }
        }

        if (m_isWaitFade)
        {
            if (!m_UIManager.m_UILoading.IsLoadingScreenFadeInComplete())
            {
                return;
            }
            // LoadUI is issued once, after the fade-in completes, and m_isWaitFade is cleared to
            // stop repeats.
            m_UIManager.LoadUI(UIManager.UIList.UISingleAndVersus, null);
            m_isWaitFade = false;
        }

        if (m_UIManager.IsUILoadComplete())
        {
            // The same rebind as in BrowseMapLoadUpdate, run once; here m_isLoadResource is
            // cleared after use instead of set.
            if (m_isLoadResource)
            {
                m_UILoading = m_UIManager.m_UILoading;
                m_UILobby = m_UIManager.m_UILobby;
                m_UIChangePageAnimator = m_UILobby.m_PageControlAnimator;
                m_SceneManager.m_LobbySceneRoot = m_UILobby.m_LobbySceneRoot;
                m_LobbySceneRoot = m_SceneManager.m_LobbySceneRoot;
                m_SceneChangePageAnimator = m_LobbySceneRoot.m_ChangePageAnimator;
                m_UILobby.m_UISelectTeamPanel.Initial();
                m_isLoadResource = false;
            }

            if (m_UILobby.m_UISelectTeamPanel.IsLoadingComplete() && m_ChangeUI)
            {
                // PanelDataInitial(false) runs on the call that also changes phase; the false
                // argument sets this apart from the story path's true.
                m_UILobby.m_UISelectTeamPanel.PanelDataInitial(false);
                if (m_ChangeScene)
                {
                    ChangePhase(PhaseList.SelectTeam, true, true);
                    // The loading screen fades out only on the scene-changing path, which is the
                    // only path that faded it in.
                    m_UIManager.m_UILoading.LoadingScreenFadeOut();
                }
                else if (!m_ChangeScene)
                {
                    ChangePhase(PhaseList.SelectTeam, true, false);
                }
            }
        }
    }

    /// <summary>
    /// Versus team page: entry triggers fire once, and the versus tutorial starts here when the
    /// player's progress is TutorialProgressVersus.
    /// </summary>
    void SelectTeamUpdate()
    {
        if(IsFirstTime)
        {
            if (m_ChangeUI)
            {
                m_UIChangePageAnimator.SetTrigger("In_BattleTeam");
            }               
            if (m_ChangeScene)
            {
                m_SceneChangePageAnimator.SetTrigger("In_Battle");
            }
            if (m_Player.m_TutorialProgress == TutorialProgress.TutorialProgressVersus)
            {

                // Started inside IsFirstTime, so the tutorial coroutine starts once per entry to
                // this phase.
                StartCoroutine(MultiPlayTutorial_2());
            }                      
        }

        CheckIsForcedToStartPage();
    }

    /// <summary>
    /// Ends the versus team page: Out triggers, LoadLobbyResource on a scene change, otherwise wait
    /// for UI Idle.
    /// </summary>
    void SelectTeamEndUpdate()
    {
        if(IsFirstTime)
        {
            if (m_ChangeUI)
            {
                m_UIChangePageAnimator.SetTrigger("Out");
            }
            if (m_ChangeScene)
            {
                m_SceneChangePageAnimator.SetTrigger("Out");
                StartCoroutine(LoadLobbyResource(m_NextPhase));
            }
        }
        if(m_ChangeUI && !m_ChangeScene)
        {
            if (m_UIChangePageAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
            {
                ChangePhase(m_NextPhase, true, false);
            }
        }
    }

    /// <summary>
    /// Match mode page: entry triggers fire once, and enemy info and the game info list are cleared
    /// on each entry so data from a previous match is not shown.
    /// </summary>
    void SelectMatchModePhaseUpdate()
    {
        if (IsFirstTime)
        {
            if (m_ChangeUI)
            {
                m_UIChangePageAnimator.SetTrigger("In_BattleNet");
            }
            if (m_ChangeScene)
            {
                m_SceneChangePageAnimator.SetTrigger("In_Battle");
            }

            m_SocketNetManager.ClearEnemyInfomation();
            DataCenter.Instance.m_GameInfoDataList.Clear();
        }

        CheckIsForcedToStartPage();
    }
   
    /// <summary>
    /// Ends the match mode page; unlike the other end phases, it also changes phase at once when
    /// neither UI nor scene changes.
    /// </summary>
    void SelectMatchModeEndPhaseUpdate()
    {
        if (IsFirstTime)
        {
            if (m_ChangeUI)
            {
                m_UIChangePageAnimator.SetTrigger("Out");
            }
            if (m_ChangeScene)
            {
                m_SceneChangePageAnimator.SetTrigger("Out");
                StartCoroutine(LoadLobbyResource(m_NextPhase));
            }
        }
        if(m_ChangeUI && !m_ChangeScene)
        {
            if (m_UIChangePageAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
            {
                ChangePhase(m_NextPhase, true, false);
            }
        }
        else if(!m_ChangeUI && !m_ChangeScene)
        {
            ChangePhase(m_NextPhase, false, false);
        }
    }

    /// <summary>
    /// Game list page: the list panel is initialised just before its UI entry trigger, and only
    /// when the UI changes.
    /// </summary>
    void BrowseGameListPhaseUpdate()
    {
        if (IsFirstTime)
        {
            if (m_ChangeUI)
            {
                m_UILobby.m_UIGameListPanel.Initial();
                m_UIChangePageAnimator.SetTrigger("In_BattleRoom");
            }
        }
        CheckIsForcedToStartPage();
    }

    /// <summary>
    /// Ends the game list page with the same Out, LoadLobbyResource and Idle-wait pattern.
    /// </summary>
    void BrowseGameListEndPhaseUpdate()
    {
        if (IsFirstTime)
        {
            if (m_ChangeUI)
            {
                m_UIChangePageAnimator.SetTrigger("Out");
            }
            if (m_ChangeScene)
            {
                m_SceneChangePageAnimator.SetTrigger("Out");
                StartCoroutine(LoadLobbyResource(m_NextPhase));
            }
        }
        if(m_ChangeUI && !m_ChangeScene)
        {
            if (m_UIChangePageAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
            {
                ChangePhase(m_NextPhase, true, false);
            }
        }
    }

    /// <summary>
    /// Match room page: the UI entry trigger fires once; the forced-return check runs every call.
    /// </summary>
    void MatchRoomPhaseUpdate()
    {
        if (IsFirstTime)
        {
            if (m_ChangeUI)
            {
                m_UIChangePageAnimator.SetTrigger("In_BattleMatch");
            }
        }
        CheckIsForcedToStartPage();
    }

    /// <summary>
    /// Ends the match room page with the same Out, LoadLobbyResource and Idle-wait pattern.
    /// </summary>
    void MatchRoomEndPhaseUpdate()
    {
        if (IsFirstTime)
        {
            if (m_ChangeUI)
            {
                m_UIChangePageAnimator.SetTrigger("Out");
            }
            if (m_ChangeScene)
            {
                m_SceneChangePageAnimator.SetTrigger("Out");
                StartCoroutine(LoadLobbyResource(m_NextPhase));
            }
        }

        if(m_ChangeUI && !m_ChangeScene)
        {
            if (m_UIChangePageAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
            {
                ChangePhase(m_NextPhase, true, false);
            }
        }
    }

    /// <summary>
    /// Load phase for team edit. It always fades in, loads the team edit UI, rebinds references
    /// once, starts entry animations and fades out; when both UI and scene change and the info
    /// panel is ready, it plays the team animation and enters TeamEdit.
    /// </summary>
    void TeamEditLoadPhaseUpdate()
    {
        if(IsFirstTime)
        {
            // The fade-in is started through the cached m_UILoading but checked through
            // m_UIManager.m_UILoading.
            m_UILoading.LoadingScreenFadeIn();
            m_isLoadResource = true;
            m_isWaitFade = true;
        }

        if(m_isWaitFade)
        {
            if(!m_UIManager.m_UILoading.IsLoadingScreenFadeInComplete())
            {
                return;
            }
            // LoadUI is issued once after the fade-in completes; m_isWaitFade is cleared to stop
            // repeats.
            m_UIManager.LoadUI(UIManager.UIList.UITeamEdit, null);
            m_isWaitFade = false;
        }

        if (m_UIManager.IsUILoadComplete())
        {
            if (m_isLoadResource)
            {
                m_UILoading = m_UIManager.m_UILoading;
                m_UILobby = m_UIManager.m_UILobby;
                // The team edit panel receives m_TeamEditPrePhase as soon as the new m_UILobby is
                // bound, ahead of Initial.
                m_UILobby.m_UITeamEditPanel.m_PrePhase = m_TeamEditPrePhase;
                m_UIChangePageAnimator = m_UILobby.m_PageControlAnimator;
                m_SceneManager.m_LobbySceneRoot = m_UILobby.m_LobbySceneRoot;
                m_LobbySceneRoot = m_SceneManager.m_LobbySceneRoot;
                m_SceneChangePageAnimator = m_LobbySceneRoot.m_ChangePageAnimator;

                if (m_ChangeUI)
                {
                    //Start Scroll Rect InAnimation
                    m_UILobby.m_UITeamEditPanel.Initial();
                    m_UIChangePageAnimator.SetTrigger("In_Team");
                }

                //Start UnScroll rect inAnimation
                if (m_ChangeScene)
                {
                    m_SceneChangePageAnimator.SetTrigger("In_Team");
                }
                // Fade-out begins in the same call that starts the entry animations, and
                // m_isLoadResource is cleared so this block runs once.
                m_UILoading.LoadingScreenFadeOut();
                m_isLoadResource = false;
            }

            // Checked on every call after the load, so the phase changes on the first call where
            // IsTeamEditInfoPanelReady returns true.
            if (m_ChangeUI && m_ChangeScene && m_UILobby.m_UITeamEditPanel.IsTeamEditInfoPanelReady())
            {
                // Update All infomation With Animation
                m_UILobby.m_UITeamEditPanel.PlayTeamInAnimation();
                ChangePhase(PhaseList.TeamEdit, true, true);
                // The second team-edit tutorial starts only alongside the phase change, when
                // progress is TutorialProgressTeamEdit.
                if (m_Player.m_TutorialProgress == TutorialProgress.TutorialProgressTeamEdit)
                {                       
                    StartCoroutine(TeamEditTutorial_2());
                }
            }
        }

        
       
    }

    /// <summary>
    /// First team-edit tutorial step: a full-screen message waits for a tap, then a side cover and
    /// a down arrow point at the main panel's team build button, whose cover button must be pressed
    /// to record analytics and move to team edit.
    /// </summary>
    IEnumerator TeamEditTutorial_1()
    {
        CheckTeachObject();
        // Transparent cover is turned on first; this coroutine never turns it off.
        m_UILobby.m_UITeachPanel.m_CoverTransparentObject.SetActive(true);
        yield return new WaitForSeconds(1.5f);

        m_UILobby.m_UITeachPanel.m_CoverObject.transform.localPosition = Vector3.zero;
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().localScale = Vector2.one;
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverAll", true);


        m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = m_UILoading.GetTeachText("LobbyTeachMessage04");
        m_UILobby.m_UITeachPanel.m_KeyManMsgText.font = MonoSingleton<UIManager>.Instance.m_CurrentLangFont;
        m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", true);
        StartCoroutine(WaitShowKeyManAction("Rouse", 0.1f));
        m_AudioManager.PlayFlowSE(Assets.OO.Scripts.AudioSequence.Lobby.BLASE04);
        yield return new WaitForSeconds(1.0f);

        // Skip indicator appears only after the one-second wait, and the loop waits for a new
        // mouse-down.
        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut",true);
        bool isSkip = false;
        while(!isSkip)
        {
            if(Input.GetMouseButtonDown(0))
            {
                isSkip = true;
            }
            yield return null;
        }   
       
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverAll", false);
        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", false);
        m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", false);

        // The cover first takes the button's world position, then is shifted 35 units in x in
        // anchored space and scaled by 2.2, so the offset is relative to the button.
        m_UILobby.m_UITeachPanel.m_CoverObject.transform.position = m_UILobby.m_UIMainPanel.m_TeamBuildBtnTrans.position;
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().anchoredPosition += new Vector2(35f,0);
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().localScale = Vector2.one * 2.2f;
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", true);

        // The arrow is placed the same way, offset by (35, 192) above the button, with rotation
        // reset to zero before the Down animation.
        m_UILobby.m_UITeachPanel.m_ArrowObject.transform.position = m_UILobby.m_UIMainPanel.m_TeamBuildBtnTrans.position;
        m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform>().anchoredPosition += new Vector2(35f, 192f);
        m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool("Down", true);

        // Needs the cover object to have this first-child-of-first-child chain with a Button on
        // it.
        Button Btn = m_UILobby.m_UITeachPanel.m_CoverObject.transform.GetChild(0).GetChild(0).gameObject.GetComponent<Button>();
        // RemoveAllListeners clears only listeners added from script, so earlier tutorial handlers
        // cannot fire on this press.
        Btn.onClick.RemoveAllListeners();
        bool isPress = false;
        // The lambda sets the local isPress, which the loop below polls once per frame.
        Btn.onClick.AddListener(() => {
            isPress = true;
        });
        while (!isPress)
        {
            yield return null;
        }
        yield return new WaitForSeconds(0.1f);
        MonoSingleton<AnalyticsService>.Instance.SendEvent(Event.Tutorial, (int)TutorialDetail.TouchTeamSetPage);
        // Listeners are cleared again after the press so later clicks on this shared button do
        // nothing here.
        Btn.onClick.RemoveAllListeners();

        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", false);
        m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool("Down", false);

        // The phase change to team edit happens only after the cover and arrow have been told to
        // hide.
        ChangePhaseToTeamEditFromMainMenu();
    }
}
