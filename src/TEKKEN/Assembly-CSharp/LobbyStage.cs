/*
 * Runs the lobby as a per-frame phase machine. Update reads m_CurrentPhase and calls that phase's
 * handler, and handlers move on by calling ChangePhase. Handlers use the one-shot IsFirstTime flag
 * to do their setup once, then poll until loads or fades finish. Startup goes Load, Initial,
 * WaitFadeOut, and then to the main menu or match-mode selection, depending on m_PreStage. The
 * tutorial coroutines script overlay steps on the main menu and coordinate through shared flags.
 * m_isTutorialRotateFinish is set by RotCoroutine, and m_isSendTutorialProgressEnd is polled while
 * a progress request completes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class LobbyStage : MonoBehaviour
{
	/// <summary>
	/// Manager singletons, filled in Awake so that the other methods can use them without looking
	/// them up again.
	/// </summary>
	[Header("Runtime Ref.")]
	public Player m_Player;
	public UIManager m_UIManager;
	public SceneManager m_SceneManager;
	public AudioManager m_AudioManager;
	public StageManager m_StageManager;
	public ModelManager m_ModelManager;
	public DataCenter m_DataCenter;
	public SocketNetManager m_SocketNetManager;
	[Space(10f)]
	public UILobby m_UILobby;
	public UILoading m_UILoading;
	public LobbySceneRoot m_LobbySceneRoot;
	public Animator m_SceneChangePageAnimator;
	public Animator m_UIChangePageAnimator;
	[Header("Runtime Param.")]
	public LobbyStage.PhaseList m_PrePhase;
	private LobbyStage.PhaseList m_CurrentPhaseCache;
	private LobbyStage.PhaseList m_NextPhaseCache;
	public StageManager.StageList m_PreStage;
	public StageManager.StageList m_NextStage;
	/// <summary>
	/// ForcedToStartPage clears this flag once it has started the return to the start page.
	/// </summary>
	public bool isForcedToStartPage;
	[Header("Editor Param.")]
	public bool m_SkipLoginCheck;
	[HideInInspector]
	public bool m_isFormEditor;
	[HideInInspector]
	public bool m_isBattleToLobby;
	/// <summary>
	/// Navigation intents, each cleared on entry to MainMenuLoad so that a stale choice from an
	/// earlier visit can't carry over.
	/// </summary>
	private bool m_isGoToStartPage;
	private bool m_isGoToTeamEdit;
	private bool m_isGoToSingleLobby;
	private bool m_isGoToVersusLobby;
	/// <summary>
	/// Backing flag for IsFirstTime. Reading that property consumes it.
	/// </summary>
	private bool _IsFirstTime;
	/// <summary>
	/// Paired flags telling phase transitions whether to change the UI page, the 3D scene, or both.
	/// Title and menu phases wait for both to be true.
	/// </summary>
	private bool m_ChangeUI;
	private bool m_ChangeScene;
	/// <summary>
	/// Shared by RotCoroutine, which sets it, and the tutorial coroutines, which wait on it.
	/// RotCoroutine resets it to false before its first yield, so a caller that loops on it right
	/// after StartCoroutine never sees an old true.
	/// </summary>
	private bool m_isTutorialRotateFinish;
	private bool m_isWaitLoad;
	private bool m_isWaitFade;
	private bool m_isLoadResource;
	private bool m_isTeamInitial;
	/// <summary>
	/// Polled by GetCoinTreeTutorial after it requests a tutorial-progress update. That coroutine
	/// doesn't set it itself.
	/// </summary>
	private bool m_isSendTutorialProgressEnd;
	public Packet.GashaponMachine m_GachaData;
	public int m_GachaCount;
	
	/// <summary>
	/// Plain pass-through to m_CurrentPhaseCache. Update switches on this value every frame.
	/// </summary>
	public LobbyStage.PhaseList m_CurrentPhase
	{
		get
		{
			return this.m_CurrentPhaseCache;
		}
		set
		{
			this.m_CurrentPhaseCache = value;
		}
	}

	public LobbyStage.PhaseList m_NextPhase
	{
		get
		{
			return this.m_NextPhaseCache;
		}
		set
		{
			this.m_NextPhaseCache = value;
		}
	}

	private bool IsFirstTime
	{
		// Reading consumes the flag. The first read after it is set to true returns true and
		// clears it, and every later read returns false. Handlers read it once per frame to run
		// entry setup a single time, so a second read in the same frame would get false.
		get
		{
			if (this._IsFirstTime)
			{
				this._IsFirstTime = false;
				return !this._IsFirstTime;
			}
			return this._IsFirstTime;
		}
		set
		{
			this._IsFirstTime = value;
		}
	}

	private void Awake()
	{
		// Caches every manager singleton before Start or the first Update runs.
		this.m_Player = MonoSingleton<Player>.Instance;
		this.m_UIManager = MonoSingleton<UIManager>.Instance;
		this.m_SceneManager = MonoSingleton<SceneManager>.Instance;
		this.m_AudioManager = MonoSingleton<AudioManager>.Instance;
		this.m_StageManager = MonoSingleton<StageManager>.Instance;
		this.m_ModelManager = MonoSingleton<ModelManager>.Instance;
		this.m_DataCenter = MonoSingleton<DataCenter>.Instance;
		this.m_SocketNetManager = MonoSingleton<SocketNetManager>.Instance;
		// None has no case in Update, so nothing runs until something else sets a phase.
		this.m_CurrentPhase = LobbyStage.PhaseList.None;
	}

	private void Start()
	{
		// Arms the first-entry flag and asks for both the UI and the scene to change on the first
		// transition.
		this.IsFirstTime = true;
		this.m_ChangeUI = true;
		this.m_ChangeScene = true;
	}

	private void Update()
	{
		// The outer switch handles the quick-battle, tutorial, story and gacha-check phases. The
		// tutorial, story and gacha-check phases do nothing per frame here. Every other phase
		// falls to the inner switch, and a phase with no case there does nothing.
		switch (this.m_CurrentPhase)
		{
		case LobbyStage.PhaseList.QuickBattle:
			this.CheckIsForcedToStartPage();
			return;
		case LobbyStage.PhaseList.TutorialLoad:
		case LobbyStage.PhaseList.Tutorial:
		case LobbyStage.PhaseList.TutorialEnd:
		case LobbyStage.PhaseList.GachaCheck:
		case LobbyStage.PhaseList.StoryLoad:
		case LobbyStage.PhaseList.Story:
		case LobbyStage.PhaseList.StoryEnd:
			break;
		case LobbyStage.PhaseList.QuickBattleEnd:
			this.QuickBattleEndPhaseUpdate();
			return;
		default:
			switch (this.m_CurrentPhase)
			{
			case LobbyStage.PhaseList.Load:
				this.LoadPhaseUpdate();
				return;
			case LobbyStage.PhaseList.Initial:
				this.InitialPhaseUpdate();
				return;
			case LobbyStage.PhaseList.WaitFadeOut:
				this.WaitFadeOutPhaseUpdate();
				return;
			case LobbyStage.PhaseList.TitleLoad:
				this.TitleLoadPhaseUpdate();
				return;
			case LobbyStage.PhaseList.Title:
				this.TitlePhaseUpdate();
				return;
			case LobbyStage.PhaseList.TitleEnd:
				this.TitleEndPhaseUpdate();
				return;
			case LobbyStage.PhaseList.MainMenuLoad:
				this.MainMenuLoadPhaseUpdate();
				return;
			case LobbyStage.PhaseList.MainMenu:
				this.MainMenuPhaseUpdate();
				return;
			case LobbyStage.PhaseList.MainMenuEnd:
				this.MainMenuEndPhaseUpdate();
				return;
			case LobbyStage.PhaseList.TeamEditLoad:
				this.TeamEditLoadPhaseUpdate();
				return;
			case LobbyStage.PhaseList.TeamEdit:
				this.TeamEditPhaseUpdate();
				return;
			case LobbyStage.PhaseList.TeamEditEnd:
				this.TeamEditEndPhaseUpdate();
				return;
			case LobbyStage.PhaseList.BrowseMapLoad:
				this.BrowseMapLoadUpdate();
				return;
			case LobbyStage.PhaseList.BrowseMap:
				this.BrowseMapUpdate();
				return;
			case LobbyStage.PhaseList.BrowseMapEnd:
				this.BrowseMapEndUpdate();
				return;
			case LobbyStage.PhaseList.SelectMatchMode:
				this.SelectMatchModePhaseUpdate();
				return;
			case LobbyStage.PhaseList.SelectMatchModeEnd:
				this.SelectMatchModeEndPhaseUpdate();
				return;
			case LobbyStage.PhaseList.BrowseGameList:
				this.BrowseGameListPhaseUpdate();
				return;
			case LobbyStage.PhaseList.BrowseGameListEnd:
				this.BrowseGameListEndPhaseUpdate();
				return;
			case LobbyStage.PhaseList.MatchRoom:
				this.MatchRoomPhaseUpdate();
				return;
			case LobbyStage.PhaseList.MatchRoomEnd:
				this.MatchRoomEndPhaseUpdate();
				return;
			case LobbyStage.PhaseList.WaitFadeIn:
				this.WaitFadeInPhaseUpdate();
				return;
			case LobbyStage.PhaseList.Release:
				this.ReleasePhaseUpdate();
				return;
			case LobbyStage.PhaseList.SelectTeamLoad:
				this.SelectTeamLoadUpdate();
				return;
			case LobbyStage.PhaseList.SelectTeam:
				this.SelectTeamUpdate();
				return;
			case LobbyStage.PhaseList.SelectTeamEnd:
				this.SelectTeamEndUpdate();
				return;
			case LobbyStage.PhaseList.SelectTeamStoryLoad:
				this.SelectTeamStoryLoadUpdate();
				return;
			case LobbyStage.PhaseList.SelectTeamStory:
				this.SelectTeamStoryPhaseUpdate();
				return;
			case LobbyStage.PhaseList.SelectTeamStoryEnd:
				this.SelectTeamStoryEndUpdate();
				return;
			case LobbyStage.PhaseList.OptionLoad:
				this.OptionLoadPhaseUpdate();
				return;
			case LobbyStage.PhaseList.Option:
				this.OptionPhaseUpdate();
				return;
			case LobbyStage.PhaseList.OptionEnd:
				this.OptionEndPhaseUpdate();
				return;
			case LobbyStage.PhaseList.SubscriptionLoad:
				this.SubscriptionLoadPhaseUpdate();
				return;
			case LobbyStage.PhaseList.Subscription:
				this.SubscriptionPhaseUpdate();
				return;
			case LobbyStage.PhaseList.SubsctiptionEnd:
				this.SubscriptionEndPhaseUpdate();
				return;
			case LobbyStage.PhaseList.CommunityLoad:
				this.CommunityLoadPhaseUpdate();
				return;
			case LobbyStage.PhaseList.Community:
				this.CommunityPhaseUpdate();
				return;
			case LobbyStage.PhaseList.CommunityEnd:
				this.CommunityEndPhaseUpdate();
				return;
			case LobbyStage.PhaseList.CollectBookLoad:
				this.CollectBookLoadUpdate();
				return;
			case LobbyStage.PhaseList.CollectBook:
				this.CollectBookUpdate();
				return;
			case LobbyStage.PhaseList.CollectBookEnd:
				this.CollectBookEndUpdate();
				return;
			case LobbyStage.PhaseList.BrowseStageDetail:
				this.BrowseStageDetailPhaseUpdate();
				return;
			case LobbyStage.PhaseList.BrowseStageDetailEnd:
				this.BrowseStageDetailEndPhaseUpdate();
				return;
			case LobbyStage.PhaseList.ShopLoad:
				this.ShopLoadPhaseUpdate();
				return;
			case LobbyStage.PhaseList.Shop:
				this.ShopPhaseUpdate();
				return;
			case LobbyStage.PhaseList.ShopEnd:
				this.ShopEndPhaseUpdate();
				return;
			case LobbyStage.PhaseList.GachaLoad:
				this.GachaLoadPhaseUpdate();
				return;
			case LobbyStage.PhaseList.Gacha:
				this.GachaPhaseUpdate();
				return;
			case LobbyStage.PhaseList.GachaEnd:
				this.GachaEndPhaseUpdate();
				return;
			case LobbyStage.PhaseList.GachaShowLoad:
				this.GachaShowLoadPhaseUpdate();
				return;
			case LobbyStage.PhaseList.GachaShowA:
				this.GachaShowAPhaseUpdate();
				return;
			case LobbyStage.PhaseList.GachaShowB:
				this.GachaShowBPhaseUpdate();
				return;
			case LobbyStage.PhaseList.GachaShowEndA:
				this.GachaShowEndAPhaseUpdate();
				return;
			case LobbyStage.PhaseList.GachaShowEndB:
				this.GachaShowEndBPhaseUpdate();
				return;
			case LobbyStage.PhaseList.RankLoad:
				this.RankLoadPhaseUpdate();
				return;
			case LobbyStage.PhaseList.Rank:
				this.RankPhaseUpdate();
				return;
			case LobbyStage.PhaseList.RankEnd:
				this.RankEndPhaseUpdate();
				return;
			case LobbyStage.PhaseList.MailLoad:
				this.MailLoadPhaseUpdate();
				return;
			case LobbyStage.PhaseList.Mail:
				this.MailPhaseUpdate();
				return;
			case LobbyStage.PhaseList.MailEnd:
				this.MailEndPhaseUpdate();
				return;
			}
			break;
		}
	}

	private void LoadPhaseUpdate()
	{
		// On the first frame, starts the asynchronous lobby UI load and asks for the lobby ad
		// placements. Every later frame only polls.
		if (this.IsFirstTime)
		{
			this.m_UIManager.LoadUI(UIManager.UIList.UILobby, null);
			MonoSingleton<Assets.OO.Scripts.TapjoyPlacement.TapjoyPlacementService>.Instance.RequestAllLobbyPlacement();
		}
		// Waits for the UI, audio flow and model loads to all report complete before moving to
		// Initial.
		if (this.m_UIManager.IsUILoadComplete() && this.m_AudioManager.IsLoadFlowComplete() && this.m_ModelManager.IsModelLoadComplate())
		{
			this.ChangePhase(LobbyStage.PhaseList.Initial, false, false);
		}
	}

	private void InitialPhaseUpdate()
	{
		if (this.IsFirstTime)
		{
			// Order matters: m_UILobby must be set before its page animator and scene root are
			// read. The scene root is stored in SceneManager and then read back from there.
			this.m_UILoading = this.m_UIManager.m_UILoading;
			this.m_UILobby = this.m_UIManager.m_UILobby;
			this.m_UIChangePageAnimator = this.m_UILobby.m_PageControlAnimator;
			this.m_SceneManager.m_LobbySceneRoot = this.m_UILobby.m_LobbySceneRoot;
			this.m_LobbySceneRoot = this.m_SceneManager.m_LobbySceneRoot;
			this.m_SceneChangePageAnimator = this.m_LobbySceneRoot.m_ChangePageAnimator;
			// A player coming back from the teaching stage is sent to WaitFadeOut from inside the
			// first-frame block. The checks below send every other m_PreStage, None included, to
			// WaitFadeOut as well.
			if (this.m_PreStage == StageManager.StageList.TeachStage)
			{
				this.ChangePhase(LobbyStage.PhaseList.WaitFadeOut, false, false);
			}
		}
		if (this.m_PreStage == StageManager.StageList.None)
		{
			this.ChangePhase(LobbyStage.PhaseList.WaitFadeOut, false, false);
			return;
		}
		if (this.m_PreStage != StageManager.StageList.TeachStage)
		{
			this.ChangePhase(LobbyStage.PhaseList.WaitFadeOut, false, false);
		}
	}

	private void TryLoginAction(Packet.UserLoginRes _LoginResPak)
	{
		// A status_code of 1 continues to the fade-out. Any other code disconnects, shows a
		// connection-failure message, and sends the player to the start page once the message is
		// dismissed.
		if (_LoginResPak.status_code == 1)
		{
			this.ChangePhase(LobbyStage.PhaseList.WaitFadeOut, false, false);
			return;
		}
		this.m_SocketNetManager.DisconnectFromServer();
		this.m_UILoading.HideSmallLoading();
		this.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, delegate
		{
			this.GoToStartPage();
		}, null);
	}

	private void WaitFadeOutPhaseUpdate()
	{
		// The fades start once on entry. The phase then waits on the black-screen fade only; the
		// loading-screen fade isn't checked.
		if (this.IsFirstTime)
		{
			this.m_UIManager.m_UILoading.BlackScreenFadeOut();
			MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
			MonoSingleton<UIManager>.Instance.m_UILoading.LoadingScreenFadeOut();
		}
		if (this.m_UIManager.m_UILoading.IsBlackScreenFadeOutComplete())
		{
			// After the single-player stage, the m_CurrentPlayingStage value "0002" goes straight
			// to match-mode selection. All other cases reach the main menu through MainMenuLoad.
			if (this.m_PreStage == StageManager.StageList.SingleStage)
			{
				if (this.m_Player.m_CurrentPlayingStage == "0002")
				{
					this.ChangePhase(LobbyStage.PhaseList.SelectMatchMode, true, true);
					return;
				}
				this.ChangePhase(LobbyStage.PhaseList.MainMenuLoad, true, true);
				return;
			}
			else if (this.m_PreStage == StageManager.StageList.VersusStage)
			{
				this.ChangePhase(LobbyStage.PhaseList.MainMenuLoad, true, true);
				return;
			}
			else if (this.m_PreStage == StageManager.StageList.TeachStage)
			{
				this.ChangePhase(LobbyStage.PhaseList.MainMenuLoad, true, true);
				return;
			}
			else
			{
				this.ChangePhase(LobbyStage.PhaseList.MainMenuLoad, true, true);
			}
		}
	}

	private void TitleLoadPhaseUpdate()
	{
		// Clears the first-entry flag on every frame, so the title phases never run entry setup
		// from it.
		this.IsFirstTime = false;
		if (this.m_ChangeUI && this.m_ChangeScene)
		{
			this.ChangePhase(LobbyStage.PhaseList.Title, true, true);
		}
	}

	private void TitlePhaseUpdate()
	{
		this.IsFirstTime = false;
	}

	private void TitleEndPhaseUpdate()
	{
		this.IsFirstTime = false;
		if (this.m_ChangeUI && this.m_ChangeScene)
		{
			// Leaves the title for whatever phase was stored in m_NextPhase beforehand.
			this.ChangePhase(this.m_NextPhase, true, true);
		}
	}

	private void MainMenuLoadPhaseUpdate()
	{
		// On entry, clears all navigation intents and re-initialises only the parts that will
		// change: the UI main panel if m_ChangeUI is set, and the scene main panel if
		// m_ChangeScene is set.
		if (this.IsFirstTime)
		{
			this.m_isGoToStartPage = false;
			this.m_isGoToTeamEdit = false;
			this.m_isGoToSingleLobby = false;
			this.m_isGoToVersusLobby = false;
			if (this.m_ChangeUI)
			{
				this.m_UILobby.m_UIMainPanel.Initial();
			}
			if (this.m_ChangeScene)
			{
				this.m_LobbySceneRoot.m_MainPanel.Initial();
			}
		}
		// The four branches hand the current (m_ChangeUI, m_ChangeScene) pair to ChangePhase
		// unchanged. For example, true/false becomes ChangePhase(MainMenu, true, false).
		if (this.m_ChangeUI && this.m_ChangeScene)
		{
			this.ChangePhase(LobbyStage.PhaseList.MainMenu, true, true);
			return;
		}
		if (this.m_ChangeUI && !this.m_ChangeScene)
		{
			this.ChangePhase(LobbyStage.PhaseList.MainMenu, true, false);
			return;
		}
		if (!this.m_ChangeUI && this.m_ChangeScene)
		{
			this.ChangePhase(LobbyStage.PhaseList.MainMenu, false, true);
			return;
		}
		this.ChangePhase(LobbyStage.PhaseList.MainMenu, false, false);
	}

	private void CheckYesAction()
	{
		// Same steps as GoToStartPage, plus a save of the player's local data once the fade-in has
		// started.
		this.m_isGoToStartPage = true;
		this.m_NextPhase = LobbyStage.PhaseList.Release;
		MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();
		this.ChangePhase(LobbyStage.PhaseList.MainMenuEnd, true, true);
		MonoSingleton<UIManager>.Instance.m_UILoading.BlackScreenFadeIn();
		this.m_Player.SavePlayerLocalSaveData();
	}

	public void GoToStartPage()
	{
		this.m_isGoToStartPage = true;
		// Records Release as the destination, then leaves through MainMenuEnd with a black-screen
		// fade-in.
		this.m_NextPhase = LobbyStage.PhaseList.Release;
		MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();
		this.ChangePhase(LobbyStage.PhaseList.MainMenuEnd, true, true);
		MonoSingleton<UIManager>.Instance.m_UILoading.BlackScreenFadeIn();
	}

	private void ForcedToStartPage()
	{
		this.m_SocketNetManager.DisconnectFromServer();
		this.isForcedToStartPage = false;
		this.m_isGoToStartPage = true;
		this.m_NextPhase = LobbyStage.PhaseList.Release;
		// Leaves through the enum value that follows the current phase. This relies on that next
		// value being the current phase's exit phase, with m_NextPhase already set to Release.
		this.ChangePhase(this.m_CurrentPhase + 1, true, true);
		MonoSingleton<UIManager>.Instance.m_UILoading.BlackScreenFadeIn();
	}

	private void CheckNoAction()
	{
		MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();
	}

	private void CheckCloseAction()
	{
		MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();
	}

	private void CheckTeachObject()
	{
		// Creates the tutorial overlay lazily, once. Later calls reuse the existing panel.
		if (this.m_UILobby.m_UITeachPanel == null)
		{
			this.m_UILobby.m_UITeachPanel = UnityEngine.Object.Instantiate<UITeach>(this.m_UILoading.m_TeachObj);
			this.m_UILobby.m_UITeachPanel.transform.SetParent(this.m_UILobby.transform);
			// The z of -1000 and unit scale place the new overlay in front of the lobby UI under
			// its new parent.
			this.m_UILobby.m_UITeachPanel.transform.localPosition = new Vector3(0f, 0f, -1000f);
			this.m_UILobby.m_UITeachPanel.transform.localScale = Vector3.one;
			Transform child = this.m_UILobby.m_UITeachPanel.m_CoverObject.transform.GetChild(0).GetChild(0);
			// Moves the first four children of the cover's grandchild up one level. Re-parenting
			// removes child 0 each time, so the next child becomes index 0; this needs at least
			// four children.
			for (int i = 0; i < 4; i++)
			{
				child.GetChild(0).SetParent(this.m_UILobby.m_UITeachPanel.m_CoverObject.transform.GetChild(0));
			}
		}
	}

	private IEnumerator WaitShowKeyManAction(string action, float _DelayTime = 0.1f)
	{
		// The short delay gives the InOut animation time to start before the character's trigger
		// fires.
		yield return new WaitForSeconds(_DelayTime);
		this.m_UILobby.m_UITeachPanel.m_KeyManAnimator.SetTrigger(action);
		yield break;
	}

	private IEnumerator GetCoinTreeTutorial()
	{
		this.CheckTeachObject();
		// The transparent cover is switched on before the first wait so that the lobby behind it
		// stays covered.
		this.m_UILobby.m_UITeachPanel.m_CoverTransparentObject.SetActive(true);
		yield return new WaitForSeconds(1.5f);
		this.m_UILobby.m_UITeachPanel.m_KeyManInOutObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(300f, -100f);
		this.m_UILobby.m_UITeachPanel.m_CoverObject.transform.localPosition = Vector3.zero;
		this.m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().localScale = Vector2.one;
		this.m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverAll", true);
		this.m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = this.m_UILoading.GetTeachText("LobbyTeachMessage12");
		this.m_UILobby.m_UITeachPanel.m_KeyManMsgText.font = MonoSingleton<UIManager>.Instance.m_CurrentLangFont;
		this.m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", true);
		base.StartCoroutine(this.WaitShowKeyManAction("Rouse", 0.1f));
		yield return new WaitForSeconds(1f);
		this.m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", true);
		bool _isSkip = false;
		// Waits for any left click or tap, polling once per frame.
		while (!_isSkip)
		{
			if (Input.GetMouseButtonDown(0))
			{
				_isSkip = true;
			}
			yield return null;
		}
		this.m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", false);
		this.m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", false);
		this.m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverAll", false);
		// The cover's inner button is the click target for the steps that follow. Its listeners
		// are cleared so that no handler from an earlier step fires.
		Button _CoverBtn = this.m_UILobby.m_UITeachPanel.m_CoverObject.transform.GetChild(0).GetChild(0).gameObject.GetComponent<Button>();
		_CoverBtn.onClick.RemoveAllListeners();
		base.StartCoroutine(this.RotCoroutine(new Vector2(300f, -360f)));
		// RotCoroutine sets this flag to false before its first yield. The loop therefore waits
		// for the new scroll to finish rather than passing on a true left from an earlier one.
		while (!this.m_isTutorialRotateFinish)
		{
			yield return null;
		}
		this.m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = this.m_UILoading.GetTeachText("LobbyTeachMessage13");
		this.m_UILobby.m_UITeachPanel.m_KeyManInOutObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(300f, -100f);
		this.m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", true);
		base.StartCoroutine(this.WaitShowKeyManAction("Instruct", 0.1f));
		this.m_UILobby.m_UITeachPanel.m_CoverObject.transform.position = this.m_UILobby.m_UIMainPanel.m_CoinTree1BtnTrans.position;
		// Stretches the side cover vertically by 1.77 around the first coin-tree button.
		this.m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().localScale = new Vector3(1f, 1.77f, 1f);
		this.m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", true);
		yield return new WaitForSeconds(1f);
		this.m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", true);
		_isSkip = false;
		while (!_isSkip)
		{
			if (Input.GetMouseButtonDown(0))
			{
				_isSkip = true;
			}
			yield return null;
		}
		this.m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", false);
		this.m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", false);
		this.m_UILobby.m_UITeachPanel.m_ArrowObject.transform.position = this.m_UILobby.m_UIMainPanel.m_CoinTree1BtnTrans.position;
		// Lifts the arrow 170 units above the button so that it points down at it.
		this.m_UILobby.m_UITeachPanel.m_ArrowObject.transform.localPosition += new Vector3(0f, 170f, 0f);
		this.m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool("Down", true);
		yield return new WaitForSeconds(0.3f);
		bool _IsPress = false;
		_CoverBtn.onClick.RemoveAllListeners();
		// Two listeners are added: one ends the wait below and one forwards the press to the first
		// coin tree. A single tap does both.
		_CoverBtn.onClick.AddListener(delegate()
		{
			_IsPress = true;
		});
		_CoverBtn.onClick.AddListener(delegate()
		{
			this.m_LobbySceneRoot.coinTreeAry[0].OnPointUpTutorial();
		});
		while (!_IsPress)
		{
			yield return null;
		}
		yield return new WaitForSeconds(0.1f);
		// The next loop waits until the progress request reports it is done. The analytics event
		// and the local save happen only after that.
		this.ReguestTutorialProgress(TutorialProgress.TutorialProgressCoinTree);
		while (!this.m_isSendTutorialProgressEnd)
		{
			yield return null;
		}
		yield return new WaitForSeconds(0.1f);
		MonoSingleton<Assets.OO.Scripts.Analytics.AnalyticsService>.Instance.SendEvent(Assets.OO.Scripts.Analytics.Models.Enumerations.Event.Tutorial, new object[]
		{
			6
		});
		this.m_Player.SavePlayerLocalSaveData();
		yield return new WaitForSeconds(1f);
		this.m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", false);
		this.m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool("Down", false);
		yield return new WaitForSeconds(0.2f);
		this.m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().localScale = Vector2.one;
		this.m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
		this.m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverAll", true);
		this.m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = this.m_UILoading.GetTeachText("LobbyTeachMessage14");
		this.m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", true);
		this.m_AudioManager.PlayFlowSE(43);
		base.StartCoroutine(this.WaitShowKeyManAction("Happy", 0.1f));
		_CoverBtn.onClick.RemoveAllListeners();
		yield return new WaitForSeconds(1f);
		this.m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", true);
		_isSkip = false;
		while (!_isSkip)
		{
			if (Input.GetMouseButtonDown(0))
			{
				_isSkip = true;
			}
			yield return null;
		}
		this.m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverAll", false);
		this.m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", false);
		this.m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", false);
		// Scrolls the menu back to x = 0 before the multiplayer step starts.
		base.StartCoroutine(this.RotCoroutine(new Vector2(0f, -360f)));
		while (!this.m_isTutorialRotateFinish)
		{
			yield return null;
		}
		// Chains straight into the next tutorial step as a separate coroutine.
		base.StartCoroutine(this.MultiPlayTutorial());
		yield break;
	}

	private IEnumerator MultiPlayTutorial()
	{
		this.CheckTeachObject();
		yield return new WaitForSeconds(1.3f);
		this.m_UILobby.m_UITeachPanel.m_KeyManMsgText.text = this.m_UILoading.GetTeachText("LobbyTeachMessage15");
		this.m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", true);
		base.StartCoroutine(this.WaitShowKeyManAction("Instruct", 0.1f));
		this.m_UILobby.m_UITeachPanel.m_CoverObject.transform.position = this.m_UILobby.m_UIMainPanel.m_VersusBtnTrans.position;
		// The cover is scaled 2.8 times around the versus button.
		this.m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().localScale = Vector2.one * 2.8f;
		this.m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", true);
		yield return new WaitForSeconds(1f);
		this.m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", true);
		bool _isSkip = false;
		while (!_isSkip)
		{
			if (Input.GetMouseButtonDown(0))
			{
				_isSkip = true;
			}
			yield return null;
		}
		this.m_UILobby.m_UITeachPanel.m_KeyManSkipAnimator.SetBool("InOut", false);
		this.m_UILobby.m_UITeachPanel.m_KeyManInOutAnimator.SetBool("InOut", false);
		this.m_UILobby.m_UITeachPanel.m_ArrowObject.transform.position = this.m_UILobby.m_UIMainPanel.m_VersusBtnTrans.position;
		// Same arrow placement as the coin-tree step, but 230 units above the versus button.
		this.m_UILobby.m_UITeachPanel.m_ArrowObject.transform.localPosition += new Vector3(0f, 230f, 0f);
		this.m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool("Down", true);
		Button _CoverBtn = this.m_UILobby.m_UITeachPanel.m_CoverObject.transform.GetChild(0).GetChild(0).gameObject.GetComponent<Button>();
		_CoverBtn.onClick.RemoveAllListeners();
		yield return new WaitForSeconds(0.3f);
		bool _IsPress = false;
		_CoverBtn.onClick.AddListener(delegate()
		{
			_IsPress = true;
		});
		while (!_IsPress)
		{
			yield return null;
		}
		yield return new WaitForSeconds(0.1f);
		MonoSingleton<Assets.OO.Scripts.Analytics.AnalyticsService>.Instance.SendEvent(Assets.OO.Scripts.Analytics.Models.Enumerations.Event.Tutorial, new object[]
		{
			7
		});
		// Clears the listeners and resets the cover before going to team selection, so that later
		// clicks on the cover do nothing.
		_CoverBtn.onClick.RemoveAllListeners();
		this.m_UILobby.m_UITeachPanel.m_ArrowAnimator.SetBool("Down", false);
		this.m_UILobby.m_UITeachPanel.m_CoverAnimator.SetBool("CoverSide", false);
		this.m_UILobby.m_UITeachPanel.m_CoverObject.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
		this.ChangePhaseToSelectTeamFromMainMenu();
		yield break;
	}

	private IEnumerator RotCoroutine(Vector2 _TgtPos)
	{
		this.m_isTutorialRotateFinish = false;
		yield return new WaitForSeconds(0.3f);
		// Moves the menu scroll view's content rectangle to the target position.
		RectTransform _DummyTrans = this.m_UILobby.m_UIMainPanel.m_ScrollRect.content;
		Vector2 TargetPos = _TgtPos;
		float _DuringTime = 0f;
		while (_DuringTime < 2f)
		{
			// Lerps from the current position with t equal to elapsed time divided by 2. Each
			// frame closes a growing share of the remaining gap; for example, at 1 s elapsed a
			// frame covers half of what is left. t reaches 1, and so the target, at 2 s.
			_DummyTrans.anchoredPosition = Vector2.Lerp(_DummyTrans.anchoredPosition, TargetPos, _DuringTime / 2f);
			_DuringTime += Time.deltaTime;
			// Reports done as soon as the content is within 1 unit of the target, even though
			// movement goes on until the 2 s loop ends.
			if (!this.m_isTutorialRotateFinish && Vector2.Distance(_DummyTrans.anchoredPosition, TargetPos) < 1f)
			{
				this.m_isTutorialRotateFinish = true;
			}
			yield return null;
		}
		// Ensures the flag ends true even if the 1-unit check never passed.
		this.m_isTutorialRotateFinish = true;
		yield break;
	}
}
