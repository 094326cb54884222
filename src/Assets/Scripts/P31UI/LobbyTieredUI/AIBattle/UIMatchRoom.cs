/*
 * Versus waiting room that shows the player's and opponent's name, rank, portrait and flag, plus
 * the game ID. OnEnable resets the countdown and refreshes every section. In quick battle Update
 * does nothing. Otherwise it ticks the countdown, sets the panel animator's bools, returns to mode
 * selection when the socket drops, and handles Escape. When the countdown runs out, StartGame
 * marks the start, and only the host moves to the versus stage.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Packet;

public class UIMatchRoom : MonoBehaviour
{
    [Header("Runtime Ref")]
    public Player m_Player;
    public UILobby m_UILobby;
    public LobbyStage m_LobbyStage;
    public SocketNetManager m_SocketNetManager;

    [Header("Runtime Param")]
    public float m_CountDown;
    public bool m_IsStartingGame;

    [Header("Editor Ref")]
    public Text m_PlayerNameTextComponent;
    public Image m_PlayerImageComponent;
    public Image m_PlayerCountryImageComponent;
    public Text m_PlayerRankTextComponent;
    [Space(10)]
    public Text m_EnemyNameTextComponent;
    public Image m_EnemyImageComponent;
    public Image m_EnemyCountryImageComponent;
    public Text m_EnemyRankTextComponent;
    [Space(10)]
    public Text m_GameIDTextComponent;
    public Text m_CountDownTextCompnent;
    public Text m_WaitMsgTextCompnent;
    public Animator m_PanelAnimatorComponent;
    public GameObject m_BackButtonObject;
    public GameObject m_HomeButtonObject;
    public UIMessageWindow m_MessageWindowAnimator;
    [Header("Editor Param")]
    public int m_CountDownMaxValue;
    [Space(10)]
    public System.Collections.Generic.List<Sprite> m_CountryFlagSpriteList = new System.Collections.Generic.List<Sprite>();

    /// <summary>
    /// Same role as the back flag in the game list: Update ignores Escape while this is true,
    /// OnEnable clears it, and BackToSelectNetMode sets it.
    /// </summary>
    bool m_isBacTokPrePhase = true;

    /// <summary>
    /// Caches the singletons that OnEnable's refresh calls read, so Awake must run before the panel
    /// is first enabled.
    /// </summary>
    private void Awake()
    {
        m_Player = MonoSingleton<Player>.Instance;
        m_UILobby = MonoSingleton<UIManager>.Instance.m_UILobby;
        m_LobbyStage = MonoSingleton<StageManager>.Instance.m_LobbyStage;
        m_SocketNetManager = MonoSingleton<SocketNetManager>.Instance;
    }
    private void OnEnable()
    {
        m_isBacTokPrePhase = false;
        m_CountDown = m_CountDownMaxValue;
        m_IsStartingGame = false;
        RefreshFunctionBtn();
        RefreshPlayerInfo();
        RefreshEnemyInfo();
        RefreshGameInfo();
    }
    void RefreshFunctionBtn()
    {
        // Quick battle hides both the back and home buttons; Update also skips its whole body in
        // that mode.
        if (m_SocketNetManager.IsQuickBattle)
        {
            m_BackButtonObject.SetActive(false);
            m_HomeButtonObject.SetActive(false);
        }
        else
        {
            m_BackButtonObject.SetActive(true);
            m_HomeButtonObject.SetActive(true);
        }
    }
    private void Update()
    {
        if (!m_SocketNetManager.IsQuickBattle)
        {
            CountDownUpdate();
            GameInfoUpdate();

            CheckNetworkState();
            if (MonoSingleton<StageManager>.Instance.IsLobbyPageUIChangeComplete())
            {
                if (!m_isBacTokPrePhase)
                {
                    if (MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
                    {
                        BackToSelectNetMode();
                    }
                }
            }
        }
    }
    void CheckNetworkState()
    {
        // Only acts while the lobby is actually in the MatchRoom phase; a lost connection sends it
        // back to mode selection with the ConnectFail01 message.
        if (m_LobbyStage.m_CurrentPhase == LobbyStage.PhaseList.MatchRoom)
        {
            if (m_SocketNetManager.m_IsConnected == false)
            {
                m_LobbyStage.ChangePhaseToSelectMatchModeFromMatchRoom();
                MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false);
            }
        }
    }
    /// <summary>
    /// Counts down only while an opponent name is present (neither empty nor "No Name") and no
    /// start is pending. Otherwise the timer is parked at max + 2: with max 10 it restarts at 12,
    /// so GameInfoUpdate's "below max" test keeps the timer hidden for the first two seconds.
    /// </summary>
    void CountDownUpdate()
    {
        if (m_EnemyNameTextComponent.text != "" &&
            !m_IsStartingGame &&
            m_EnemyNameTextComponent.text != "No Name"
            )
        {
            m_CountDown -= Time.deltaTime;
            if (m_CountDown <= 0)
            {
                // After StartGame sets m_IsStartingGame, the next frame takes the else branch,
                // which refills the timer and clears the flag again.
                StartGame();
            }
        }
        else
        {
            m_CountDown = m_CountDownMaxValue + 2;
            m_IsStartingGame = false;
        }
    }
    void GameInfoUpdate()
    {
        // The cast truncates toward zero, so 0.7 seconds left displays as "0".
        m_CountDownTextCompnent.text = ((int)m_CountDown).ToString();

        // The timer shows only below the maximum; the host then sees the start-game button and the
        // guest sees the message. In every other state both roles get the same result: timer and
        // button hidden, message shown.
        if (m_CountDown < m_CountDownMaxValue && !m_IsStartingGame)
        {
            m_PanelAnimatorComponent.SetBool("Time", true);
            if (m_SocketNetManager.IsGameHost)
            {
                m_PanelAnimatorComponent.SetBool("Msg", false);
                m_PanelAnimatorComponent.SetBool("Btn_StartGame", true);
            }
            else
            {
                m_PanelAnimatorComponent.SetBool("Btn_StartGame", false);
                m_PanelAnimatorComponent.SetBool("Msg", true);
            }
        }
        else
        {
            if (m_SocketNetManager.IsGameHost)
            {
                m_PanelAnimatorComponent.SetBool("Btn_StartGame", false);
                m_PanelAnimatorComponent.SetBool("Time", false);
                m_PanelAnimatorComponent.SetBool("Msg", true);
            }
            else
            {
                m_PanelAnimatorComponent.SetBool("Btn_StartGame", false);
                m_PanelAnimatorComponent.SetBool("Time", false);
                m_PanelAnimatorComponent.SetBool("Msg", true);
            }
        }
    }

    void RefreshPlayerInfo()
    {
        m_PlayerNameTextComponent.text = m_Player.GetPlayerName();
        m_PlayerRankTextComponent.text = m_Player.m_RemoteAttData.battle_rank.ToString();

        RefreshPlayerImage();

        // Flags are matched by sprite name "Flag-" plus the country value; an unknown country
        // falls back to the first sprite, so the list must not be empty.
        if (m_CountryFlagSpriteList.Find(x => x.name == "Flag-" + m_SocketNetManager.m_PlayerCurrentCountry) != null)
        {
            m_PlayerCountryImageComponent.sprite = m_CountryFlagSpriteList.Find(x => x.name == "Flag-" + m_SocketNetManager.m_PlayerCurrentCountry);
        }
        else
        {
            m_PlayerCountryImageComponent.sprite = m_CountryFlagSpriteList[0];
        }
    }
    void RefreshPlayerImage()
    {
        // A bound account uses m_FacebookImage; otherwise the captain's hero icon asset is loaded
        // and its Image sprite is copied.
        if (m_Player.m_LocalData.m_IsBind)
        {
            m_PlayerImageComponent.sprite = m_Player.m_FacebookImage;
        }
        else
        {
            var LoadObj = MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Character/Icon/Hero/Icon_" + IDConverter.GetStringID(m_Player.m_LocalData.m_CurrentTeam.captain));
            RefreshPlayerImageFinAction(LoadObj);
        }
    }
    void RefreshPlayerImageFinAction(UnityEngine.Object _Obj)
    {
        // The loaded asset is cast to GameObject and must carry an Image component.
        m_PlayerImageComponent.sprite = ((GameObject)_Obj).GetComponent<Image>().sprite;
    }

    void RefreshGameInfo()
    {
        m_GameIDTextComponent.text = m_SocketNetManager.m_CurrentGameID.ToString();
    }
    public void RefreshEnemyInfo()
    {
        if (m_SocketNetManager == null)
        {
            m_SocketNetManager = MonoSingleton<SocketNetManager>.Instance;
        }

        m_EnemyNameTextComponent.text = m_SocketNetManager.m_EnemyName;
        m_EnemyRankTextComponent.text = m_SocketNetManager.m_EnemyRank.ToString();
        RefreshEnemyImage();

        // Same flag lookup as for the player, done once and stored instead of calling Find twice.
        var tryFindFlag = m_CountryFlagSpriteList.Find(x => x.name == "Flag-" + m_SocketNetManager.m_EnemyCountry);

        if (tryFindFlag != null)
        {
            m_EnemyCountryImageComponent.sprite = tryFindFlag;
        }
        else
        {
            m_EnemyCountryImageComponent.sprite = m_CountryFlagSpriteList[0];
        }

        // With no opponent name, the countdown is reset to its maximum; CountDownUpdate then keeps
        // it parked until a name arrives.
        if (string.IsNullOrEmpty(m_SocketNetManager.m_EnemyName))
        {
            m_CountDown = m_CountDownMaxValue;
        }
    }
    void RefreshEnemyImage()
    {
        if (m_SocketNetManager == null)
        {
            m_SocketNetManager = MonoSingleton<SocketNetManager>.Instance;
        }
        // A null SNS ID shows "?" as the rank and the default photo; any other value uses the
        // image already stored on the socket manager.
        if (m_SocketNetManager.m_EnemySNSID == null)
        {
            m_EnemyRankTextComponent.text = "?";
            var LoadObj = MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Player/Photo_None");
            RefreshEnemyImageFinAction(LoadObj);
        }
        else if (m_SocketNetManager.m_EnemySNSID == "-")
        {
            m_EnemyImageComponent.sprite = m_SocketNetManager.m_EnemyImage;
        }
        else
        {
            m_EnemyImageComponent.sprite = m_SocketNetManager.m_EnemyImage;
        }
    }
    void RefreshEnemyImageFinAction(UnityEngine.Object _Obj)
    {
        m_EnemyImageComponent.sprite = ((GameObject)_Obj).GetComponent<Image>().sprite;
        // Writes the default photo back into the socket manager, so later refreshes read it from
        // m_EnemyImage.
        m_SocketNetManager.m_EnemyImage = m_EnemyImageComponent.sprite;
    }

    public void BackToSelectNetMode()
    {
        // Set before the phase change so Escape is not handled again while the transition runs.
        m_isBacTokPrePhase = true;
        m_LobbyStage.ChangePhaseToSelectMatchModeFromMatchRoom();
    }
    public void StartGame()
    {
        m_IsStartingGame = true;
        // Guests only set the flag here; only the host calls the stage change.
        if (m_SocketNetManager.IsGameHost)
        {
            m_LobbyStage.ChangeStageToVersusStage();
        }
    }
    public void BackToMainMenu()
    {
        m_LobbyStage.ChangePhaseToMainMenuFromMatchRoom();
    }

    void ShowWaitMsg()
    {

    }
    public void OpenMessageWindow()
    {
        m_MessageWindowAnimator.ShowWindow();
    }
}
