/*
 * Drives the lobby's team-edit, gacha, shop and community pages through per-phase update methods
 * and tutorial coroutines on a partial LobbyStage. The load phases fade in a loading screen and
 * load a UI set through UIManager. They then re-read the UI and scene references from UIManager,
 * initialise the page and call ChangePhase into that page's main phase. Most main phases fire
 * their page-in animator triggers on their first call, and the leaving phases fire "Out" and
 * either start LoadLobbyResource or wait for "Idle" before changing to m_NextPhase. The tutorial
 * coroutines share the teach panel's cover, arrow and KeyMan animators and poll for clicks once
 * per frame, while m_isWaitFade and m_isLoadResource carry load state between update calls.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Assets.OO.Scripts.Analytics;
using Assets.OO.Scripts.Analytics.Models.Enumerations;
using Event = Assets.OO.Scripts.Analytics.Models.Enumerations.Event;

public partial class LobbyStage : MonoBehaviour
{

    // --- プライベート関数 ---
    /// <summary>
    /// チーム編集チュートリアル_4を実行するコルーチン
    /// </summary>
    /// <returns>コルーチン</returns>
    public IEnumerator TeamEditTutorial_4()
    {
        //Firebase計測 
        MonoSingleton<AnalyticsService>.Instance.SendEvent(Event.Tutorial, 14);

        // Turns on the item-select window's close button before the cover and arrow appear. This
        // coroutine is public and dereferences the team-edit panel at once, so that panel must
        // already be present in m_UILobby when the coroutine is started.
        Button returnButton = m_UILobby.m_UITeamEditPanel.m_UISelectItemWindow.m_CloseButtonComponent;
        returnButton.gameObject.SetActive(true);

        m_UILobby.m_UITeachPanel.m_CoverTransparentObject.SetActive(true);
        
        yield return new WaitForSeconds(1f);
        // Centres the cover on the quit button and resets it to unit scale. The gacha tutorials
        // set the scale to 2 or to (2, 1, 1), so without this reset the highlight would keep one
        // of those sizes.
        m_UILobby.m_UITeachPanel.m_CoverObject.transform.position = m_UILobby.m_UITeamEditPanel.m_QuitButtonObject.transform.position;
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().localScale = Vector3.one;
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", true);

        m_UILobby.m_UITeachPanel.m_ArrowObject.transform.position = m_UILobby.m_UITeamEditPanel.m_QuitButtonObject.transform.position;
        // After the arrow snaps to the quit button, it is moved 70 units left and 70 units down in
        // anchored space and tilted -50 degrees about Z. This leaves it off the button's
        // lower-left corner rather than on top of it.
        m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform>().anchoredPosition += new Vector2(-70, -70);
        m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, -50);
        m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool("Up", true);

        // The clickable element is the cover's first grandchild (child 0 of child 0), so this line
        // depends on that hierarchy. RemoveAllListeners clears only listeners added from code, so
        // a delegate left by an earlier tutorial does not also fire on this click; listeners
        // assigned in the Inspector are kept.
        Button Btn = m_UILobby.m_UITeachPanel.m_CoverObject.transform.GetChild(0).GetChild(0).gameObject.GetComponent<Button>();
        Btn.onClick.RemoveAllListeners();
        bool isPress = false;

        // The delegate only sets the captured local isPress to true. The coroutine sees the change
        // on its next frame through the polling loop below.
        Btn.onClick.AddListener(delegate()
        {
            isPress = true;
        });

        // Polls once per frame with no time limit, so the tutorial stays here until the
        // highlighted button is pressed.
        while (!isPress)
        {
            yield return null;
        }

        // After a 0.1 s pause, the cover, the arrow and the transparent cover are all released in
        // the same frame.
        yield return new WaitForSeconds(0.1f);
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", false);
        m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool("Up", false);
        m_UILobby.m_UITeachPanel.m_CoverTransparentObject.SetActive(false);

        yield return new WaitForSeconds(0.1f);

        // Progress is requested only after the cover is gone. The loop below then polls
        // m_isSendTutorialProgressEnd every frame with no time limit, so the local clean-up and
        // QuitEdit run only once that flag reads true.
        ReguestTutorialProgress(TutorialProgress.TutorialProgressTeamEdit);

        //セーブするまで待つ
        while (true)
        {
            if (m_isSendTutorialProgressEnd)
            {
                break;
            }
            yield return null;
        }

        //少し待つ
        yield return new WaitForSeconds(0.1f);
        
        //Firebase計測 
        MonoSingleton<AnalyticsService>.Instance.SendEvent(Event.Tutorial, 15);

        //新規キャラのリストの参照を消す ガチャチュートリアルで獲得したキャラの参照を消す
        m_Player.m_LocalData.m_NewCharacterIDList.Clear();
        // Clears the new-character list and resets the tutorial gacha character to 0.
        // SavePlayerLocalSaveData then writes that state, so it is stored before QuitEdit hides
        // the team-edit panel.
        m_Player.m_TutorialGachaCharacter = 0;
        m_Player.SavePlayerLocalSaveData();

        //チーム編集パネルを非表示にする
        MonoSingleton<UIManager>.Instance.m_UILobby.m_UITeamEditPanel.QuitEdit();
    }
    // -----
    // 形態別

    // チーム編集 ---
    /// <summary>
    /// チーム編集形態のアップデートメソッド
    /// </summary>
    private void TeamEditPhaseUpdate()
    {
        // Team edit plays no entry animation here; each call only runs CheckIsForcedToStartPage.
        CheckIsForcedToStartPage();
    }

    /// <summary>
    /// チーム編集終了形態のアップデートメソッド
    /// </summary>
    private void TeamEditEndPhaseUpdate()
    {
        //アニメーションさせる
        if (IsFirstTime)
        {
            // On the first call, the UI page and the scene page each play "Out" when their side is
            // changing. A scene change also sets m_isWaitFade and starts LoadLobbyResource for
            // m_NextPhase as a parallel coroutine.
            if (m_ChangeUI)
            {
                m_UIChangePageAnimator.SetTrigger("Out");
            }
            if (m_ChangeScene)
            {
                m_isWaitFade = true;
                m_SceneChangePageAnimator.SetTrigger("Out");
                StartCoroutine(LoadLobbyResource(m_NextPhase));
            }
        }

        //アニメーション終了待て
        if (m_ChangeUI && m_ChangeScene && m_isWaitFade)
        {
            // The wait is armed only when both the UI and the scene change. Once the loading UI
            // reports that the black-screen fade-in is complete, the flag is cleared so that
            // ReleaseAllModel runs a single time.
            if (m_UIManager.m_UILoading.IsBlackScreenFadeInComplete())
            {
                m_isWaitFade = false;
                m_ModelManager.ReleaseAllModel();
            }
        }
    }

    // ガチャロード ---
    /// <summary>
    /// ガチャロード形態のアップデートメソッド
    /// </summary>
    private void GachaLoadPhaseUpdate()
    {
        //リソースロード（UI）
        if (IsFirstTime)
        {
            // A combined UI and scene change fades the loading screen in and arms both flags. A
            // UI-only change clears both flags, so there is no fade and no reload, and the panel
            // is only re-initialised. For example, m_ChangeUI true with m_ChangeScene false leaves
            // both flags false, so the fade block is skipped and ChangePhase can run on this same
            // call once IsUILoadComplete is true.
            if (m_ChangeUI)
            {
                if (m_ChangeScene)
                {
                    m_UILoading.LoadingScreenFadeIn();
                    m_isLoadResource = true;
                    m_isWaitFade = true;
                }
                else
                {
                    m_isLoadResource = false;
                    m_isWaitFade = false;
                }
            }
            //次ページ配置
        }
        // While the fade-in is still running, each call returns early. LoadUI for UICapsule is
        // issued on the first call that sees the fade complete, and the flag is cleared right
        // after so that call is not repeated.
        if(m_isWaitFade)
        {
            if(!m_UIManager.m_UILoading.IsLoadingScreenFadeInComplete())
            {
                return;
            }
            m_UIManager.LoadUI(UIManager.UIList.UICapsule);
            m_isWaitFade = false;
        }
        // Until IsUILoadComplete returns true, nothing further happens, so the check is simply
        // repeated on later calls.
        if(m_UIManager.IsUILoadComplete())
        {
            if(m_isLoadResource)
            {
                // The cached references are refreshed from UIManager after the load, and their
                // order matters. The scene manager's root is taken from the new UILobby before
                // m_LobbySceneRoot and its page animator are read from it; otherwise both would
                // still refer to the earlier root.
                m_UILoading = m_UIManager.m_UILoading;
                m_UILobby = m_UIManager.m_UILobby;
                m_UIChangePageAnimator = m_UILobby.m_PageControlAnimator;
                m_SceneManager.m_LobbySceneRoot = m_UILobby.m_LobbySceneRoot;
                m_LobbySceneRoot = m_SceneManager.m_LobbySceneRoot;
                m_SceneChangePageAnimator = m_LobbySceneRoot.m_ChangePageAnimator;
                m_UILobby.m_UIGachaPanel.Initial();
                m_UILoading.LoadingScreenFadeOut();
                m_isLoadResource = false;
            }
            else
            {
                m_UILobby.m_UIGachaPanel.Initial();
            }
            ChangePhase(PhaseList.Gacha, true, true);
        }
    }

    /// <summary>
    /// ガチャ形態のアップデートメソッド
    /// </summary>
    private void GachaPhaseUpdate()
    {
        //アニメーションさせる
        if (IsFirstTime)
        {
            if (m_ChangeUI)
            {
                // Each side fires "In_CapsuleBuy" only when that side is changing.
                m_UIChangePageAnimator.SetTrigger("In_CapsuleBuy");
            }
            if (m_ChangeScene)
            {
                m_SceneChangePageAnimator.SetTrigger("In_CapsuleBuy");
            }

            //チュートリアル進行度判定
            Debug.Log("m_Player.m_TutorialProgress" + m_Player.m_TutorialProgress);
            Debug.Log("m_Player.m_TutorialProgress" + MonoSingleton<Player>.Instance.m_TutorialProgress);

            // At TutorialProgressGachaStart, the gacha introduction runs. Otherwise, while the
            // tutorial is unfinished and m_GachaTutorial is set, that flag is cleared before
            // GachaTutorial_3 starts, so a later entry into this phase does not start it again.
            // Because of the else-if, a player at GachaStart who also has m_GachaTutorial set gets
            // only GachaTutorial_2 on this entry.
            if (m_Player.m_TutorialProgress == TutorialProgress.TutorialProgressGachaStart)
            {
                StartCoroutine(GachaTutorial_2());
            }
            else if (m_Player.m_TutorialProgress != TutorialProgress.TutorialProgressComplete && m_Player.m_GachaTutorial)
            {
                m_Player.m_GachaTutorial = false;
                StartCoroutine(GachaTutorial_3());
            }
        }

        // Runs on every call after the entry block, including calls made while a tutorial
        // coroutine is still in progress.
        CheckIsForcedToStartPage();
    }

    /// <summary>
    /// ガチャチュートリアル_1を実行するコルーチン
    /// </summary>
    /// <returns>コルーチン</returns>
    private IEnumerator GachaTutorial_1()
    {
        // CheckTeachObject runs before any teach-panel field is used. The transparent cover goes
        // on at once, while the visible cover and KeyMan appear only after the 1.5 s wait.
        CheckTeachObject();

        m_UILobby.m_UITeachPanel.m_CoverTransparentObject.SetActive(true);
        
        yield return new WaitForSeconds(1.5f);
        m_UILobby.m_UITeachPanel.m_CoverObject.transform.localPosition = Vector3.zero;
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().localScale = Vector2.one;
        // The cover sits at the local origin with unit scale and in the "CoverAll" state for the
        // KeyMan message steps, before it is later moved onto a target button.
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverAll", true);
        m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = m_UILoading.GetTeachText("LobbyTeachMessage01");
        // The message font is set from UIManager's current language font, so the text from
        // GetTeachText is drawn in that font for all later messages in this coroutine.
        m_UILobby.m_UITeachPanel.m_KeyManMsgText.font = MonoSingleton<UIManager>.Instance.m_CurrentLangFont;
        m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", true);
        m_AudioManager.PlayFlowSE(48);   // 小鹿「驚き」

        // WaitShowKeyManAction is started rather than yielded, so it runs alongside this
        // coroutine; the 1 s wait that follows is what delays the skip prompt.
        StartCoroutine(WaitShowKeyManAction("Despair", 0.1f));

        yield return new WaitForSeconds(1f);
        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", true);

        //プレイヤーが押すまで待つ
        bool isSkip = false;
        // Input.GetMouseButtonDown(0) is true only in the frame the button goes down, and it is
        // first checked after the 1 s wait. A click made while the message is appearing therefore
        // does not advance, and a click anywhere on screen does, not only one on the prompt.
        while (true)
        {
            if (Input.GetMouseButtonDown(0))
            {
                isSkip = true;
            }
            if (isSkip)
            {
                break;
            }
            yield return null;
        }

        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", false);

        m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = m_UILoading.GetTeachText("LobbyTeachMessage02");

        StartCoroutine(WaitShowKeyManAction("Rouse", 0.1f));

        yield return new WaitForSeconds(1f);
        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", true);

        //プレイヤーが押すまで待つ
        isSkip = false;
        while (true)
        {
            if (Input.GetMouseButtonDown(0))
            {
                isSkip = true;
            }
            if (isSkip)
            {
                break;
            }
            yield return null;
        }

        // To leave the message steps, "CoverAll" is cleared. After 0.2 s, the cover is scaled to 2
        // and placed on the main panel's gacha button before "CoverSide" is set, so the side state
        // opens at that button.
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverAll", false);
        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", false);

        yield return new WaitForSeconds(0.2f);

        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().localScale = Vector3.one * 2;
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().position = m_UILobby.m_UIMainPanel.m_GachaBtnTrans.position;
        
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", true);
        m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = m_UILoading.GetTeachText("LobbyTeachMessage03");
        
        StartCoroutine(WaitShowKeyManAction("Instruct2", 0.1f));

        yield return new WaitForSeconds(1f);
        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", true);

        //プレイヤーが押すまで待つ
        isSkip = false;
        while (true)
        {
            if (Input.GetMouseButtonDown(0))
            {
                isSkip = true;
            }
            if (isSkip)
            {
                break;
            }
            yield return null;
        }

        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", false);
        m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", false);

        yield return new WaitForSeconds(0.3f);

        // The arrow uses the fixed anchored position (314, 250) rather than being copied from
        // m_GachaBtnTrans. If the gacha button moves in the layout, this value has to change with
        // it.
        m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(314, 250);
        m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool("Down", true);
        
        Button Btn = m_UILobby.m_UITeachPanel.m_CoverObject.transform.GetChild(0).GetChild(0).gameObject.GetComponent<Button>();
        Btn.onClick.RemoveAllListeners();

        //プレイヤーが押すまで待つ
        bool isPress = false;
        Btn.onClick.AddListener(delegate ()
        {
            isPress = true;
        });
        // The analytics event is sent in the frame the press is seen, immediately before break, so
        // it is sent once per run of this step.
        while (true)
        {
            if (isPress)
            {
                //Firebase計測 
                MonoSingleton<AnalyticsService>.Instance.SendEvent(Event.Tutorial, 10);

                break;
            }
            yield return null;
        }

        yield return new WaitForSeconds(0.1f);

        // The listener is removed after the click so this step's delegate cannot fire when later
        // steps reuse the same button.
        Btn.onClick.RemoveAllListeners();

        m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool("Down", false);
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", false);

        // Hands over through ChangePhaseToGachaFromMainMenu. On entry, GachaPhaseUpdate chooses
        // the follow-up tutorial from the player's tutorial progress.
        ChangePhaseToGachaFromMainMenu();
    }

    /// <summary>
    /// ガチャチュートリアル_1-2を実行する
    /// ガチャビギナー演出
    /// </summary>
    /// <returns>なし</returns>
    private IEnumerator GachaTutorial_2()
    {
        //チュートリアルはこれ
        //ガチャ紹介

        CheckTeachObject();
        // Opens the same way as GachaTutorial_1: the transparent cover first, then after 1.5 s the
        // centred "CoverAll" cover with KeyMan.
        m_UILobby.m_UITeachPanel.m_CoverTransparentObject.SetActive(true);

        yield return new WaitForSeconds(1.5f);
        m_UILobby.m_UITeachPanel.m_CoverObject.transform.localPosition = Vector3.zero;
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().localScale = Vector2.one;
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverAll", true);
        m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = m_UILoading.GetTeachText("LobbyTeachMessage23");
        m_UILobby.m_UITeachPanel.m_KeyManMsgText.font = MonoSingleton<UIManager>.Instance.m_CurrentLangFont;
        m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", true);
        StartCoroutine(WaitShowKeyManAction("Rouse", 0.1f));

        yield return new WaitForSeconds(1f);
        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", true);

        //プレイヤーが押すまで待つ
        bool isSkip = false;
        while (true)
        {
            if (Input.GetMouseButtonDown(0))
            {
                isSkip = true;
            }
            if (isSkip)
            {
                break;
            }
            yield return null;
        }
        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", false);
        m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", false);

        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverAll", false);
        yield return new WaitForSeconds(0.2f);
        // The target is the first child of m_GachaListGrid, so this step highlights the one-shot
        // button of whichever gacha entry is listed first. GetChild(0) requires the grid to have
        // at least one child that carries a UIGacha component.
        m_UILobby.m_UITeachPanel.m_CoverObject.transform.position = m_UILobby.m_UIGachaPanel.m_GachaListGrid.transform.GetChild(0).GetComponent<UIGacha>().m_GachaOneButtonTransform.position;
        //X軸方向は動かさないように
        m_UILobby.m_UITeachPanel.m_CoverObject.transform.localPosition = new Vector3(m_UILobby.m_UITeachPanel.m_CoverObject.transform.localPosition.x, m_UILobby.m_UITeachPanel.m_CoverObject.transform.localPosition.y, 0);

        m_UILobby.m_UITeachPanel.m_ArrowObject.transform.position = m_UILobby.m_UIGachaPanel.m_GachaListGrid.transform.GetChild(0).GetComponent<UIGacha>().m_GachaOneButtonTransform.position;
        // After copying the button's world position, the arrow is raised 90 local units so it sits
        // above the button while "Down" plays.
        m_UILobby.m_UITeachPanel.m_ArrowObject.transform.localPosition += new Vector3(0, 90, 0);

        // Scale (2, 1, 1) widens the cover only horizontally around the button. GachaTutorial_3
        // and TeamEditTutorial_4 later set the scale back to 1.
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().localScale = new Vector3(2, 1, 1);
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", true);

        m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool("Down", true);
        
        Button Btn = m_UILobby.m_UITeachPanel.m_CoverObject.transform.GetChild(0).GetChild(0).GetComponent<Button>();
        Btn.onClick.RemoveAllListeners();
        // The listener is attached only after this 0.3 s wait, so a click during the wait does not
        // advance the step.
        yield return new WaitForSeconds(0.3f);

        //プレイヤーが押すまで待つ
        bool isPress = false;
        Btn.onClick.AddListener(delegate ()
        {
            isPress = true;
        });
        while (true)
        {
            if (isPress)
            {
                break;
            }
            yield return null;
        }

        yield return new WaitForSeconds(0.1f);

        Btn.onClick.RemoveAllListeners();

        m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool("Down", false);
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", false);
        // Resets the cover's anchored position to zero before ChangePhaseToGachaShowFromGacha. The
        // transparent cover stays on into the gacha show, where GachaShowBPhaseUpdate turns it off
        // while the tutorial is unfinished.
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

        ChangePhaseToGachaShowFromGacha();
    }

    /// <summary>
    /// ガチャチュートリアル_3を実行する
    /// 将軍演出
    /// </summary>
    /// <returns>なし</returns>
    private IEnumerator GachaTutorial_3()
    {
        // GachaPhaseUpdate starts this coroutine only after clearing m_GachaTutorial, so it plays
        // once for each time that flag is set.
        CheckTeachObject();
        m_UILobby.m_UITeachPanel.m_CoverTransparentObject.SetActive(true);

        yield return new WaitForSeconds(1.5f);
        m_UILobby.m_UITeachPanel.m_CoverObject.transform.localPosition = Vector3.zero;
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().localScale = Vector2.one;
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverAll", true);
        m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = m_UILoading.GetTeachText("LobbyTeachMessage24");
        m_UILobby.m_UITeachPanel.m_KeyManMsgText.font = MonoSingleton<UIManager>.Instance.m_CurrentLangFont;
        m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", true);
        m_AudioManager.PlayFlowSE(45);   // 小鹿「ワクワク」

        StartCoroutine(WaitShowKeyManAction("Happy", 0.1f));

        yield return new WaitForSeconds(1f);
        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", true);

        //プレイヤーが押すまで待つ
        bool isSkip = false;
        while (true)
        {
            if (Input.GetMouseButtonDown(0))
            {
                isSkip = true;
            }
            if (isSkip)
            {
                break;
            }
            yield return null;
        }

        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", false);

        m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = m_UILoading.GetTeachText("LobbyTeachMessage25");

        // KeyMan's "InOut" is set to true again for the second message. After the first message
        // only the skip prompt was cleared, not KeyMan.
        m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", true);
        StartCoroutine(WaitShowKeyManAction("Instruct2", 0.1f));

        yield return new WaitForSeconds(1f);
        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", true);

        //プレイヤーが押すまで待つ
        isSkip = false;
        while (true)
        {
            if (Input.GetMouseButtonDown(0))
            {
                isSkip = true;
            }
            if (isSkip)
            {
                break;
            }
            yield return null;
        }

        m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", false);
        m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", false);

        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverAll", false);

        yield return new WaitForSeconds(0.2f);

        // Moves the cover onto the gacha panel's home button at unit scale, replacing the (2, 1,
        // 1) width from GachaTutorial_2. The next line then sets z to 0 while keeping the local x
        // and y.
        m_UILobby.m_UITeachPanel.m_CoverObject.transform.position = m_UILobby.m_UIGachaPanel.m_HomeButtonTransform.position;
        //X軸方向は動かさないように
        m_UILobby.m_UITeachPanel.m_CoverObject.transform.localPosition = new Vector3(m_UILobby.m_UITeachPanel.m_CoverObject.transform.localPosition.x, m_UILobby.m_UITeachPanel.m_CoverObject.transform.localPosition.y, 0);
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", true);

        m_UILobby.m_UITeachPanel.m_ArrowObject.transform.position = m_UILobby.m_UIGachaPanel.m_HomeButtonTransform.position;
        // The arrow is placed the same way as for the team-edit quit button: snapped to the
        // target, shifted by (-70, -70), tilted -50 degrees, then "Up" is played.
        m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform>().anchoredPosition += new Vector2(-70, -70);
        m_UILobby.m_UITeachPanel.m_ArrowObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, -50);
        m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool("Up", true);

        Button Btn = m_UILobby.m_UITeachPanel.m_CoverObject.transform.GetChild(0).GetChild(0).GetComponent<Button>();
        Btn.onClick.RemoveAllListeners();
        // As in GachaTutorial_2, the 0.3 s wait comes before the listener is attached, so a click
        // made earlier is ignored.
        yield return new WaitForSeconds(0.3f);

        //プレイヤーが押すまで待つ
        bool isPress = false;
        Btn.onClick.AddListener(delegate ()
        {
            isPress = true;
        });
        while (!isPress)
        {
            yield return null;
        }

        // The analytics event is sent only after the 0.1 s pause that follows a press, so it is
        // sent once per completed step.
        yield return new WaitForSeconds(0.1f);

        //Firebase計測 
        MonoSingleton<AnalyticsService>.Instance.SendEvent(Event.Tutorial, 11);

        Btn.onClick.RemoveAllListeners();

        m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool("Up", false);
        m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", false);
        yield return new WaitForSeconds(0.1f);
        // The cover is re-centred 0.1 s after its animators are switched off, and then
        // ChangePhaseToMainMenuFromGacha leaves the gacha page.
        m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        ChangePhaseToMainMenuFromGacha();
    }
    // -----

    /// <summary>
    /// ガチャ終了形態のアップデートメソッド
    /// </summary>
    private void GachaEndPhaseUpdate()
    {
        //アニメーションさせる
        if (IsFirstTime)
        {
            // On the first call, "Out" plays on each changing side, and a scene change also starts
            // LoadLobbyResource for m_NextPhase. The closing sound plays whatever the flags are.
            if (m_ChangeUI)
            {
                m_UIChangePageAnimator.SetTrigger("Out");
            }
            if (m_ChangeScene)
            {
                m_SceneChangePageAnimator.SetTrigger("Out");
                StartCoroutine(LoadLobbyResource(m_NextPhase));
            }

            m_AudioManager.PlayFlowSE(24);   // ボタン「閉じる」
        }

        //アニメーション終了待て
        if(m_ChangeUI && !m_ChangeScene)
        {
            // Only a UI-only exit is completed here: the phase changes once UI animator layer 0 is
            // back in "Idle", with false passed as the scene argument. When the scene also
            // changes, this method does not call ChangePhase itself.
            if (m_UIChangePageAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
            {
                ChangePhase(m_NextPhase, true, false);
            }
        }
    }

    // ガチャ演出 ---
    /// <summary>
    /// ガチャ演出ロード形態のアップデートメソッド
    /// </summary>
    private void GachaShowLoadPhaseUpdate()
    {
        //演出始まる前に全キャラ表示OFF
        if (IsFirstTime)
        {
            if (m_ChangeUI)
            {
                // Resets the show panel, the scroll bar value and m_IsTriggered only when the UI
                // changes. It then always moves on to GachaShowA in the same call, so this phase
                // lasts a single update.
                m_LobbySceneRoot.m_GachaShowPanel.Initial();
                m_UILobby.m_UIGachaShow.m_BananaScrollBar.value = 0;
                m_UILobby.m_UIGachaShow.m_IsTriggered = false;
            }
        }
        ChangePhase(PhaseList.GachaShowA, true, true);
    }

    /// <summary>
    /// ガチャ演出A形態のアップデートメソッド
    /// </summary>
    private void GachaShowAPhaseUpdate()
    {
        //アニメーションさせる
        if (IsFirstTime)
        {
            if (m_ChangeUI)
            {
                // The capsule controller is assigned only when it exists and is not already set,
                // because assigning runtimeAnimatorController rebinds the Animator and resets its
                // state. The trigger is set after the swap, so it reaches the capsule controller.
                if (m_UILobby.pageCapsuleController != null && m_UIChangePageAnimator.runtimeAnimatorController != m_UILobby.pageCapsuleController)
                {
                    m_UIChangePageAnimator.runtimeAnimatorController = m_UILobby.pageCapsuleController;
                }

                m_UIChangePageAnimator.SetTrigger("In_Capsule");
            }
            if (m_ChangeScene)
            {
                // The scene animator gets the same guarded swap before its "In_Capsule" trigger.
                if (m_LobbySceneRoot.pageCapsuleController != null && m_SceneChangePageAnimator.runtimeAnimatorController != m_LobbySceneRoot.pageCapsuleController)
                {
                    m_SceneChangePageAnimator.runtimeAnimatorController = m_LobbySceneRoot.pageCapsuleController;
                }

                m_SceneChangePageAnimator.SetTrigger("In_Capsule");
            }
        }

        //アニメーション終了待て
        if (m_UIChangePageAnimator.GetCurrentAnimatorStateInfo(0).IsName("Capsule_In"))
        {
            if (m_SceneChangePageAnimator.GetCurrentAnimatorStateInfo(1).IsName("Capsule"))
            {
                ChangePhase(PhaseList.GachaShowB, true, true);
            }
        }
    }

    /// <summary>
    /// ガチャ演出B形態のアップデートメソッド
    /// </summary>
    private void GachaShowBPhaseUpdate()
    {

        //アニメーションさせる
        if (IsFirstTime)
        {
            // GachaTutorial_2 turns the transparent cover on and enters the gacha show with it
            // still on. This block turns it off while the tutorial is unfinished and
            // m_GachaTutorial is set.
            if (m_Player.m_TutorialProgress != TutorialProgress.TutorialProgressComplete
            && m_Player.m_GachaTutorial
            && m_UILobby.m_UITeachPanel != null
            )
            {
                m_UILobby.m_UITeachPanel.m_CoverTransparentObject.SetActive(false);
            }

            m_LobbySceneRoot.m_GachaShowPanel.TriggerAnimation();
            m_AudioManager.PlayFlowMusic(FlowMusicList.BGM_F_05);  // BGM_F_05号外
        }

        //アニメーション終了待て
        if (m_LobbySceneRoot.m_GachaShowPanel.m_PanelAnimator.GetCurrentAnimatorStateInfo(5).IsName("CheckPoint")
          ||m_LobbySceneRoot.m_GachaShowPanel.m_PanelAnimator.GetCurrentAnimatorStateInfo(5).IsName("CheckPointX10"))
        {
            // The show counts as finished when layer 5 of the panel animator reaches "CheckPoint"
            // or "CheckPointX10". The move to GachaShowEndA passes false as the scene argument.
            ChangePhase(PhaseList.GachaShowEndA, true, false);
        }
    }
    
    /// <summary>
    /// ガチャ演出終了A形態のアップデートメソッド
    /// </summary>
    private void GachaShowEndAPhaseUpdate()
    {
        if(IsFirstTime)
        {
            // This phase has no wait branch: on the first call it shows the window and returns the
            // capsule, and it never changes phase here.
            m_UILobby.m_UIGetMultipleCharacterWindow.ShowWindow();

            //獲得キャラ返却
            m_LobbySceneRoot.m_GachaShowPanel.ReleaseCapsule();
        }
    }

    /// <summary>
    /// ガチャ演出終了B形態のアップデートメソッド
    /// </summary>
    private void GachaShowEndBPhaseUpdate()
    {
        //アニメーションさせる
        if (IsFirstTime)
        {
            if (m_ChangeUI)
            {
                // Clears the show's "Msg" slide state before the UI page plays "Out".
                m_UILobby.m_UIGachaShow.SlideScreenAnimator.SetBool("Msg", false);
                m_UIChangePageAnimator.SetTrigger("Out");
            }
            if (m_ChangeScene)
            {
                m_SceneChangePageAnimator.SetTrigger("Out");

                // Only a return to MainMenuLoad starts LoadLobbyResource; any other next phase is
                // reached through the "Idle" wait below.
                if (m_NextPhase == PhaseList.MainMenuLoad)
                {
                    StartCoroutine(LoadLobbyResource(m_NextPhase));
                }
            }

            m_AudioManager.PlayFlowMusic(FlowMusicList.BGM_F_02);   // BGM_F_02
        }

        //アニメーション終了待て
        if (m_ChangeUI && m_ChangeScene && m_NextPhase != PhaseList.MainMenuLoad)
        {
            if (m_UIChangePageAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
            {
                if (m_SceneChangePageAnimator.GetCurrentAnimatorStateInfo(1).IsName("Idle"))
                {
                    ChangePhase(m_NextPhase, true, false);
                }
            }
        }
    }
    // -----

    // ショップロード ---
    /// <summary>
    /// ショップロード形態のアップデートメソッド
    /// </summary>
    private void ShopLoadPhaseUpdate()
    {
        //リソースロード（UI）
        if (IsFirstTime)
        {
            // Follows the same load sequence as GachaLoadPhaseUpdate, but initialises the shop
            // panel; the UI set requested is again UICapsule.
            if (m_ChangeUI)
            {
                if (m_ChangeScene)
                {
                    m_UILoading.LoadingScreenFadeIn();
                    m_isLoadResource = true;
                    m_isWaitFade = true;
                }
                else
                {
                    m_isLoadResource = false;
                    m_isWaitFade = false;
                }
            }
            //次ページ配置
        }
        if (m_isWaitFade)
        {
            if (!m_UIManager.m_UILoading.IsLoadingScreenFadeInComplete())
            {
                return;
            }
            m_UIManager.LoadUI(UIManager.UIList.UICapsule);
            m_isWaitFade = false;
        }
        if (m_UIManager.IsUILoadComplete())
        {
            if (m_isLoadResource)
            {
                m_UILoading = m_UIManager.m_UILoading;
                m_UILobby = m_UIManager.m_UILobby;
                m_UIChangePageAnimator = m_UILobby.m_PageControlAnimator;
                m_SceneManager.m_LobbySceneRoot = m_UILobby.m_LobbySceneRoot;
                // The order matters here as in the gacha load: m_LobbySceneRoot and its animator
                // are read only after the scene manager's root has been updated.
                m_LobbySceneRoot = m_SceneManager.m_LobbySceneRoot;
                m_SceneChangePageAnimator = m_LobbySceneRoot.m_ChangePageAnimator;
                m_UILobby.m_UIShopPanel.Initial();
                m_UILoading.LoadingScreenFadeOut();
                m_isLoadResource = false;
            }
            else
            {
                m_UILobby.m_UIShopPanel.Initial();
            }
            ChangePhase(PhaseList.Shop, true, true);
        }
    }

    /// <summary>
    /// ショップ形態のアップデートメソッド
    /// </summary>
    private void ShopPhaseUpdate()
    {
        //アニメーションさせる
        if (IsFirstTime)
        {
            if (m_ChangeUI)
            {
                m_UIChangePageAnimator.SetTrigger("In_Shop");
            }
            if (m_ChangeScene)
            {
                m_SceneChangePageAnimator.SetTrigger("In_Shop");
            }
        }

        CheckIsForcedToStartPage();
    }

    /// <summary>
    /// ショップ終了形態のアップデートメソッド
    /// </summary>
    private void ShopEndPhaseUpdate()
    {
        //アニメーションさせる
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
            // The shop panel is released on the first call whatever the flags are. Unlike
            // GachaEndPhaseUpdate, no "Idle" wait follows.
            m_UILobby.m_UIShopPanel.Release();

            m_AudioManager.PlayFlowSE(24);   // ボタン「閉じる」
        }
    }
    // -----

    // フレンドロード ---
    /// <summary>
    /// フレンドロード形態のアップデートメソッド
    /// </summary>
    private void CommunityLoadPhaseUpdate()
    {
        //ロードさせる
        if (IsFirstTime)
        {
            // Unlike the gacha and shop loads, the fade and the reload are armed by m_ChangeUI
            // alone, and UIFriends is the UI set loaded.
            if (m_ChangeUI)
            {
                m_UIManager.m_UILoading.LoadingScreenFadeIn();
                m_isWaitFade = true;
                m_isLoadResource = true;
            }
        }

        if (m_isWaitFade)
        {
            if (!m_UIManager.m_UILoading.IsLoadingScreenFadeInComplete())
            {
                return;
            }
            m_UIManager.LoadUI(UIManager.UIList.UIFriends);
            m_isWaitFade = false;
        }

        if (m_UIManager.IsUILoadComplete())
        {
            if (m_isLoadResource)
            {
                m_UILoading = m_UIManager.m_UILoading;
                m_UILobby = m_UIManager.m_UILobby;
                m_UIChangePageAnimator = m_UILobby.m_PageControlAnimator;
                m_SceneManager.m_LobbySceneRoot = m_UILobby.m_LobbySceneRoot;
                m_LobbySceneRoot = m_SceneManager.m_LobbySceneRoot;
                m_SceneChangePageAnimator = m_LobbySceneRoot.m_ChangePageAnimator;
                // The community panel uses InitialPanel, which is called only after the references
                // have been refreshed.
                m_UILobby.m_UICommunityPanel.InitialPanel();
                m_isLoadResource = false;
            }
            // ChangePhase runs before the loading-screen fade-out starts, and only when m_ChangeUI
            // is set. When it is not set, this method does not change phase.
            if (m_ChangeUI)
            {
                ChangePhase(PhaseList.Community, true, true);
                m_UIManager.m_UILoading.LoadingScreenFadeOut();
            }
        }
    }

    /// <summary>
    /// フレンド形態のアップデートメソッド
    /// </summary>
    private void CommunityPhaseUpdate()
    {
        //アニメーションさせる
        if (IsFirstTime)
        {
            if (m_ChangeUI)
            {
                m_UIChangePageAnimator.SetTrigger("In_Friends");
            }
            //シーン侶も同時にチーム編集を表示する
            if (m_ChangeScene)
            {
                m_SceneChangePageAnimator.SetTrigger("In_Team");
            }
        }
        CheckIsForcedToStartPage();
    }

    /// <summary>
    /// フレンド終了形態のアップデートメソッド
    /// </summary>
    private void CommunityEndPhaseUpdate()
    {
        //アニメーションさせる
        if (IsFirstTime)
        {
            // Plays the "Out" triggers and, when the scene changes, starts LoadLobbyResource. Like
            // ShopEndPhaseUpdate, it has no wait or ChangePhase of its own.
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
    }
    // -----
}
