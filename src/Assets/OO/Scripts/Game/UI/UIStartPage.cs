/*
 * Runs the title screen's tap-to-start sequence as a chain of coroutines and network callbacks
 * that ends in the lobby or tutorial stage. A tap goes through StartProcess, CheckConnectCoroutine
 * (proxy connect), CheckServerService (maintenance check), CheckVersion (game server address),
 * ConnectToGameServerAndCheckPatch, CheckPatch and NextProcessAfterPatch (resource, table and
 * service setup, then login), and finally ChangePhaseToMainMenuFromTitleReaction. Most network
 * steps arm the same 20-second InvokeTimeoutReset and cancel it in their callbacks. Failures
 * either reload the StartPage level or show a message whose close handler makes the title panel
 * tappable again through interactiveStart. Each step is stopped by name before it is started, so
 * only one copy of it runs.
 */
using System;
using System.Collections;
using Packet;
using Assets.OO.Scripts.Subscription;
using Assets.OO.Scripts.TapjoyPlacement.Enumerations;
using Assets.OO.Scripts.Advertisement;
using Assets.OO.Scripts.Analytics;
using Assets.OO.Scripts.Analytics.Models.Enumerations;
using Assets.OO.Scripts.RemoteConfig;
using UnityEngine;
using UnityEngine.UI;
using static SoftUpdatesData;

public class UIStartPage : MonoBehaviour {
	[SerializeField] private Animator _pageAnimator = null;

	[SerializeField]
	private UITitlePanel _startPage = null;

    [SerializeField]
    private LoadingPage _loadingPage = null;

	[TooltipAttribute("標題畫面音樂")]
	public FlowMusicList TitleBgm;

	[SerializeField] AudioSource _audioSourceBGM = null;

	[SerializeField] private int _debugDownloadNodeID = -1;

	[SerializeField] AudioSource m_StartButtonSound = null;

	#region Editor Param.
	[Header("Editor Param.")]
	public bool _skipLoginCheck;

	AndroidJavaObject activityContext = null;
	#endregion

	#region UnityFunc
	private void Awake()
	{
		// The panel starts non-interactive here; OnEnable, which Unity calls after Awake, switches
		// it on once the start handler is subscribed.
		DebugTool.enableTryCatch = true;
		DebugTool.TryCatch(() =>
		{
			_startPage.interactiveStart = false;
        },null);
	}

	void Start()
	{
		// Plays the entry animation, requests the MainMenu placement and drops any existing server
		// connection, so the start flow begins from a disconnected socket.
		_pageAnimator.SetTrigger("In_Start");

        MonoSingleton<Assets.OO.Scripts.TapjoyPlacement.TapjoyPlacementService>.Instance.RequestPlacement(
            Placement.MainMenu);

        MonoSingleton<SocketNetManager>.Instance.DisconnectFromServer();
    }

	void OnEnable()
	{
		// Paired with the unsubscribe in OnDisable, so disabling and re-enabling the page does not
		// attach StartProcess twice.
		_startPage.eventStart += StartProcess;
		_startPage.interactiveStart = true;

		DebugTool.TryCatch(() => 
		{
			MonoSingleton<UIManager>.Instance.m_UILoading.BlackScreenFadeOut();
			// The title music mute follows the player's saved music setting each time the page is
			// enabled.
			_audioSourceBGM.mute = !MonoSingleton<Player>.Instance.m_LocalData.m_IsMusicOn;
        },null);
	}

	void OnDisable()
	{
		_startPage.eventStart -= StartProcess;
		_startPage.interactiveStart = false;
	}

	void OnDestroy()
	{
		// Unsubscribes before the serialized references are cleared, so the panel keeps no handler
		// pointing at this destroyed component.
		_startPage.eventStart -= StartProcess;

        _startPage = null;
        _loadingPage = null;
	}

	/// <summary>
	/// Callbacks for the back-key dialog: yes hides it and quits the app, while no and close only
	/// hide it. Exceptions are swallowed so a missing UIManager cannot break input handling.
	/// </summary>
	private void CheckYesAction()
	{
		try {
            MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();
            Application.Quit();
        } catch {
			
		}
    }

	private void CheckNoAction()
	{
		try {
            MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();
        } catch {
			
		}
	}

	private void CheckCloseAction()
	{
		try {
            MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();
        }
		catch
        {
			
		}
	}

	void Update()
	{
		// The quit dialog appears only while the panel accepts input. Once StartProcess sets
		// interactiveStart to false, the back key is ignored until a failure path turns it back
		// on.
		if (MonoSingleton<UIManager>.Instance != null &&
		    MonoSingleton<UIManager>.Instance.m_UILoading != null &&
		    MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape() &&
		    _startPage != null &&
		    _startPage.interactiveStart)
		{
            MonoSingleton<UIManager>.Instance.m_UILoading.ShowCheckMsg(
	                LanguageParser.GetText("StatusCode-20"),
					false, CheckYesAction, CheckNoAction,
					null, CheckCloseAction,
					false, "Yes", "No");
		}
	}
    #endregion

	#region Inner Func
	public void StartProcess()
	{
		// Fetched remote config is applied only after the service reports isComplete.
		if (MonoSingleton<RemoteConfigService>.Instance.isComplete)
		{
            MonoSingleton<RemoteConfigService>.Instance.ActivateFetched();
		}
			
		MonoSingleton<AnalyticsService>.Instance.SendEvent(
            Assets.OO.Scripts.Analytics.Models.Enumerations.Event.OnStartClicked, DateTime.Now);
        
		MonoSingleton<Assets.OO.Scripts.TapjoyPlacement.TapjoyPlacementService>.Instance.RequestPlacement(
            Placement.MainMenu);

		// The button sound respects the player's sound setting.
		if (MonoSingleton<Player>.Instance.m_LocalData.m_IsSoundOn == true)
		{
            m_StartButtonSound.Play();
		}
		// Locks the panel so a second tap or the back key cannot restart the flow. Failure paths
		// that stay on this page set interactiveStart back to true, and the others reload
		// StartPage.
		_startPage.interactiveStart = false;

        // StopCoroutine with a string only stops coroutines started with the same string, which is
        // why every step here is started by name. Stopping first keeps a single
        // CheckConnectCoroutine running.
        StopCoroutine("CheckConnectCoroutine");
		StartCoroutine("CheckConnectCoroutine");
	}

    /// <summary>
    /// Invoked 20 seconds after a step arms it, unless that step's callback cancels it first. It
    /// drops the connection and stops every coroutine on this component, so no waiting loop keeps
    /// running. It then shows the connection-failure message, whose callback restores the title
    /// panel for another tap.
    /// </summary>
    private void InvokeTimeoutReset()
    {
        MonoSingleton<SocketNetManager>.Instance.DisconnectFromServer();
        MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
        StopAllCoroutines();
        MonoSingleton<UIManager>.Instance.m_UILoading.BlackScreenFadeIn();
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowSmallLoading(LanguageParser.GetText("ConnectFail01"), string.Empty,
            () =>
            {
                MonoSingleton<UIManager>.Instance.m_UILoading.BlackScreenFadeOut();
                MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
                _startPage.interactiveStart = true;
                _startPage.Restart();
            });
    }

    private IEnumerator CheckConnectCoroutine()
    {
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"), null);
        // Waits one frame so the loading indicator is shown before the connect request goes out.
        yield return null;

        // Arms the shared timeout. The proxy callback cancels it first, whatever code comes back.
        Invoke("InvokeTimeoutReset", 20);
        MonoSingleton<SocketNetManager>.Instance.ConnectToProxy(resCode =>
            {
                CancelInvoke("InvokeTimeoutReset");

                // A result of 1 continues the flow and 2 opens the update prompt. Any other value,
                // such as 0 or -1, shows the retry message.
                switch (resCode)
                {
                    case 1:
                        GoodToEat();
                        break;
                    case 2:
                        //檢查更新
                        MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
                        // Update prompt: the yes and no slots are null. The next two actions open
                        // the app's store page and reload the StartPage level.
                        MonoSingleton<UIManager>.Instance.m_UILoading.ShowCheckMsg(LanguageParser.GetText("ConnectFail03"),
                                                                                    false, 
                                                                                    null, 
                                                                                    null, 
                                                                                    () =>
                                    {
                                        if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseTraditional)
                                        {
                                            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
                                        }
                                        else
                                        {
                                            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
                                        }
                                    }, 
                                    () =>
                                    {
                                        MonoSingleton<ResourceManager>.Instance.LoadLevelAsync("StartPage", false);
                                    }, 
                                    false,
                                    "Yes",
                                    "No"
                                    );
                        break;
                    default:
                        // Retry path: the message callback fades the black screen out, hides the
                        // loader and re-arms the panel through Restart.
                        MonoSingleton<UIManager>.Instance.m_UILoading.BlackScreenFadeIn();
                        MonoSingleton<UIManager>.Instance.m_UILoading.ShowSmallLoading(LanguageParser.GetText("ConnectFail01"), string.Empty,
                            () =>
                            {
                                MonoSingleton<UIManager>.Instance.m_UILoading.BlackScreenFadeOut();
                                MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
                                _startPage.interactiveStart = true;
                                _startPage.Restart();
                            });
                        break;
                }
            }
        );
    }

    private void NotGoodToEat()
    {
        MonoSingleton<UIManager>.Instance.m_UILoading.BlackScreenFadeIn();
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowSmallLoading(LanguageParser.GetText("InvalidKeystore") , string.Empty, ()=>{ Application.Quit(); });
    }    

    #region GoodToEat
    void GoodToEat()
    {
        // Restarts the maintenance check by name, so repeated proxy successes cannot run two
        // checks at once.
        StopCoroutine("CheckServerService");
        StartCoroutine("CheckServerService");
    }

    private IEnumerator CheckVersion()
    {
        // waiting is cleared either by the address reply or by the packet timeout, and whichever
        // comes first decides the path.
        bool waiting = true;
        // Registers a timeout of 20 for the AskServerPathRespons packet. When it expires, it stops
        // this coroutine by name and reloads StartPage, so the connect step below is never
        // reached.
        MonoSingleton<SocketNetManager>.Instance.AddTimeoutInfo(PacketType.AskServerPathRespons, () =>
        {
            waiting = false;
            StopCoroutine("CheckVersion");
            MonoSingleton<ResourceManager>.Instance.LoadLevelAsync("StartPage", false);
        }, null, 20);

        // Stays -1 unless the reply callback overwrites it.
        int ResponseCode = -1;
        MonoSingleton<SocketNetManager>.Instance.RequestGameServerAddress(resCode =>
        {
            ResponseCode = resCode;
            waiting = false;
        });

        // Polls every 0.1 seconds until one of the two callbacks clears waiting.
        while (waiting)
        {
            yield return new WaitForSeconds(0.1f);
        }

        // The proxy connection is closed once the address reply arrives, before
        // ConnectToGameServerAndCheckPatch opens the game server connection.
        MonoSingleton<SocketNetManager>.Instance.DisconnectFromServer();

        // Code 2 shows the same update prompt as CheckConnectCoroutine. Any other code goes on to
        // the game server connection after a short pause.
        if (ResponseCode == 2)
        {
            waiting = true;
            //檢查更新
            MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
            MonoSingleton<UIManager>.Instance.m_UILoading.ShowCheckMsg(LanguageParser.GetText("ConnectFail03"),
                                                                        false, 
                                                                        null, 
                                                                        null, 
                                                                        () =>
                        {
                            if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseTraditional)
                            {
                                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
                            }
                            else
                            {
                                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
                            }
                        }, 
                        () =>
                        {
                            MonoSingleton<ResourceManager>.Instance.LoadLevelAsync("StartPage", false);
                        }, 
                        false,
                        "Yes",
                        "No"
                        );

            while (waiting)
            {
                yield return new WaitForSeconds(0.1f);
            }
        }

        yield return new WaitForSeconds(0.1f);
        ConnectToGameServerAndCheckPatch();
    }

    private IEnumerator CheckPatch()
    {
        // Only restarts NextProcessAfterPatch by name and ends at once.
        StopCoroutine("NextProcessAfterPatch");
        StartCoroutine("NextProcessAfterPatch");
        yield break;
    }
    #endregion

    private IEnumerator CheckServerService()
    {
        bool waiting = true;
        Packet.AskServerMaintenanceRequest AskServerMaintenance = new Packet.AskServerMaintenanceRequest();
        // Sends the maintenance query. A status_code other than 1 shows a message with a reload
        // action and an action that opens the fan page. It also leaves waiting true, so
        // CheckVersion is not started. The second callback reloads StartPage.
        AskServerMaintenance.Send(
                (Packet.AskServerMaintenanceRespons res) =>
                {
                    if (res.status_code != 1)
                    {
                        MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("StatusCode-4"),
                                                                        true,
                                                                        () =>
                                                                        {
                                                                            MonoSingleton<ResourceManager>.Instance.LoadLevelAsync("StartPage", false);
                                                                        },
                                                                        () =>
                                                                        {
                                                                            Application.OpenURL("https://www.facebook.com/example.fanpage");
                                                                        }
                                                                        );
                    }
                    else
                    {	//  連線成功(可以繼續往下执行)
                        waiting = false;
                    }
                },
                () =>
                {
                    MonoSingleton<ResourceManager>.Instance.LoadLevelAsync("StartPage", false);
                },
                null
                );

        while (waiting)
        {
            yield return new WaitForSeconds(0.1f);
        }

        // Reached only after a status_code of 1. CheckVersion is started by name, so its own
        // timeout can stop it.
        StopCoroutine("CheckVersion");
        StartCoroutine("CheckVersion");
    }

    void ConnectToGameServerAndCheckPatch()
    {
        // Same 20-second timeout pattern. The socket manager's gameServerIP and gameServerPort are
        // passed as a two-element string array.
        Invoke("InvokeTimeoutReset", 20);
        MonoSingleton<SocketNetManager>.Instance.ConnectToServer(resCode =>
        {
            CancelInvoke("InvokeTimeoutReset");

            // Only code 1 proceeds to CheckPatch. Every other code shows the retry message that
            // re-arms the title panel.
            if (resCode == 1)
            {
                StopCoroutine("CheckPatch");
                StartCoroutine("CheckPatch");
            }
            else
            {
                MonoSingleton<UIManager>.Instance.m_UILoading.BlackScreenFadeIn();
                MonoSingleton<UIManager>.Instance.m_UILoading.ShowSmallLoading(LanguageParser.GetText("ConnectFail01"), string.Empty,
                    () =>
                    {
                        MonoSingleton<UIManager>.Instance.m_UILoading.BlackScreenFadeOut();
                        MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();

                        _startPage.interactiveStart = true;
                        _startPage.Restart();
                    });    
            }
        },
        new string[] {MonoSingleton<SocketNetManager>.Instance.gameServerIP, MonoSingleton<SocketNetManager>.Instance.gameServerPort});
    }

    /// <summary>
    /// Shows the message for each error code in list order and waits for each one to close before
    /// showing the next. MemoryFail01 and RequestFileFail map to localized texts, and other codes
    /// show their enum name. After the last message, or at once for an empty list, the screen fades
    /// back and StartPage reloads.
    /// </summary>
    private IEnumerator ErrorProcess(System.Collections.Generic.List<ErrorCode> errorCodeList)
    {
        MonoSingleton<UIManager>.Instance.m_UILoading.BlackScreenFadeIn();
        bool waiting = true;
        Action finishEvent = () =>
            {
                waiting = false;
            };

        foreach (ErrorCode errorCode in errorCodeList)
        {
            // finishEvent is shared by all messages, so the flag is re-armed before each one.
            waiting = true;

            switch (errorCode)
            {
                case ErrorCode.MemoryFail01:
                    MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("MemoryFail01"), false, finishEvent);
                    break;
                case ErrorCode.RequestFileFail:
                    MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, finishEvent);
                    break;
                default:

                    MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(errorCode.ToString(), false, finishEvent);
                    break;
            }

            while (waiting)
            {
                yield return new WaitForSeconds(0.1f);
            }
        }

        MonoSingleton<UIManager>.Instance.m_UILoading.BlackScreenFadeOut();
        MonoSingleton<ResourceManager>.Instance.LoadLevelAsync("StartPage", false);
    }

    private IEnumerator NextProcessAfterPatch()
    {
        _loadingPage.gameObject.SetActive(false);

        // UIManager or its loading UI may not exist yet, so this polls every 0.1 seconds until
        // both are available before any fade or loader call.
        while (MonoSingleton<UIManager>.Instance == null ||
               MonoSingleton<UIManager>.Instance.m_UILoading == null)
        {
            yield return new WaitForSeconds(0.1f);
        }

        MonoSingleton<UIManager>.Instance.m_UILoading.BlackScreenFadeIn();
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"), null);
        // Resource initialisation and the language switch are started together. The loop below
        // holds everything else until ResourceManager reports IsReady.
        MonoSingleton<ResourceManager>.Instance.Initial();
        MonoSingleton<UIManager>.Instance.SwitchLanguage();

        while (!MonoSingleton<ResourceManager>.Instance.IsReady)
        {
            yield return new WaitForSeconds(0.1f);
        }

        // The table is initialised only after resources are ready. This happens before the
        // advertisement service, which is handed the table instance.
        MonoSingleton<DataTable>.Instance.Initial();

        MonoSingleton<Assets.OO.Scripts.Advertisement.Service>.Instance.Initial(
            MonoSingleton<DataTable>.Instance);

        MonoSingleton<SubscriptionService>.Instance.Initial();
        MonoSingleton<SubscriptionService>.Instance.RefreshStatus(null);
        
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"), null);

        // Only bound accounts ask for the user name. The flow waits for the reply, and when no
        // name comes back the stored m_FacebookName is left as it was.
        if (Player.Instance.m_LocalData.m_IsBind == true)
        {
            bool waiting = true;
            MonoSingleton<SocketNetManager>.Instance.m_FacebookAgent.RequestUserName((hasName, fbName) =>
            {
                if (hasName == true)
                {
                    Player.Instance.m_LocalData.m_FacebookName = fbName;
                }
                waiting = false;
            });

            while (waiting)
            {
                yield return new WaitForSeconds(0.1f);
            }
        }

        MonoSingleton<Player>.Instance.m_FreeGachaStatus = -1;

        // Covers the login request. Both the success handler and the error handler cancel this
        // timeout.
        Invoke("InvokeTimeoutReset", 20);
        MonoSingleton<SocketNetManager>.Instance.RequestLoginServer(ChangePhaseToMainMenuFromTitleReaction,
                                                                    (errorID) =>
                                                                    {
                                                                        CancelInvoke("InvokeTimeoutReset");

                                                                        // Login error: closing the message hides the loader,
                                                                        // fades out and re-enables the buttons and start
                                                                        // tap, but only if the panel still exists.
                                                                        MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(
                                                                        LanguageParser.GetText("ConnectFail01"),
                                                                        false,
                                                                        () =>
                                                                        {
                                                                            MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
                                                                            MonoSingleton<UIManager>.Instance.m_UILoading.BlackScreenFadeOut();

                                                                            if (_startPage != null)
                                                                            {
                                                                                _startPage.enableBtns = true;
                                                                                _startPage.interactiveStart = true;
                                                                            }
                                                                        },
                                                                        null);
                                                                    });
    }

    //  連線失敗
    private void ChangePhaseToMainMenuFromTitleTimeoutAction()
    {
        // Cancels the timeout, clears the socket manager's RequestLoginReaction, drops the
        // connection and reloads StartPage once the failure message closes.
        CancelInvoke("InvokeTimeoutReset");

        MonoSingleton<SocketNetManager>.Instance.RequestLoginReaction = null;
        MonoSingleton<SocketNetManager>.Instance.DisconnectFromServer();

        MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(
            LanguageParser.GetText("ConnectFail01") ,  false ,
            () =>
            {
                MonoSingleton<ResourceManager>.Instance.LoadLevelAsync("StartPage" , false);
            });                                     
    }

    private void ChangePhaseToMainMenuFromTitleReaction(Packet.UserLoginRes _RespPak)
    {
        // The reply arrived, so the pending 20-second reset must not fire during the stage change.
        CancelInvoke("InvokeTimeoutReset");

        // A status_code of 1 is success, and _skipLoginCheck forces the success branch regardless.
        if (_RespPak.status_code == 1 || _skipLoginCheck)
        {
            MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
            MonoSingleton<UIManager>.Instance.m_UILoading.LoadingScreenFadeIn();
            MonoSingleton<AudioManager>.Instance.Initial();

            // Players whose tutorial progress is still TutorialProgressBattle go to TeachStage,
            // and everyone else goes to LobbyStage.
            if (MonoSingleton<Player>.Instance.m_TutorialProgress == TutorialProgress.TutorialProgressBattle)
            {
                MonoSingleton<StageManager>.Instance.ChangeStage(StageManager.StageList.TeachStage, false);
            }
            else
            {
                MonoSingleton<StageManager>.Instance.ChangeStage(StageManager.StageList.LobbyStage, false);
            }
        }
        else
        {
            // A rejected login keeps the player on the title screen and restores the buttons and
            // start tap once the message closes.
            MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
            MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, () =>
            {
                MonoSingleton<UIManager>.Instance.m_UILoading.BlackScreenFadeOut();
                _startPage.enableBtns = true;
                _startPage.interactiveStart = true;
            });
        }
    }
    #endregion
}
