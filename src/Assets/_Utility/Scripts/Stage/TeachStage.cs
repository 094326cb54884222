/*
 * Runs the scripted tutorial battle as a per-frame phase machine. Update dispatches on the stage
 * data's current phase, and each phase method runs its setup once through the IsFirstTime latch.
 * After that, each phase advances its own step counter on timers, camera animator states, mouse
 * clicks and flags set by the m_BattleEventProc callbacks registered in Start. Most phase changes
 * go through ChangePhase, which first parks the stage in Wait until the phase request is
 * acknowledged and the enemy reports the same phase, and it may flip the turn on the way out. On
 * top of the battle phases, m_TeachStep walks the tutorial script: it forces dice faces and the
 * orbs to pick, and shows guide messages, a cover and arrows, while CheckSelectOrbs turns a
 * two-orb pick into attacks and queued damage. The Release phase reports tutorial progress, with a
 * timeout and retry, then tears the battle down and loads the lobby or the start page.
 */
using Assets.OO.Scripts.Analytics;
using Assets.OO.Scripts.Analytics.Models.Enumerations;
using Packet;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Event = Assets.OO.Scripts.Analytics.Models.Enumerations.Event;
using System;
using EnumCollection;

//--------------------------------
// 教學關卡
//--------------------------------
public class TeachStage : MonoBehaviour
{
    /// <summary>
    /// Inspector entry pairing a dice ID with the dice prefab and skill setting used for that ID.
    /// Start copies these entries into m_DiceMap, and InitialPhaseUpdate instantiates them for
    /// whichever character carries a matching m_DiceID.
    /// </summary>
    [Serializable]
    public class DiceMappingData
    {
        public string id;

        public Data setting;

        /// <summary>
        /// Payload stored per ID. Either field may be left null, and InitialPhaseUpdate skips
        /// whichever one is missing.
        /// </summary>
        [Serializable]
        public class Data
        {
            public Dice dice;

            public CustomSkillSetting skill;
        }
    }

    /// <summary>
    /// Position in the tutorial script. The phase methods only ever move it to a higher value, and
    /// each value names what the tutorial waits for next. Most advances need a mouse click or a
    /// pick of one specific orb. The value is read by WaitDecideTurnPhaseUpdate,
    /// SetOrbsPhaseUpdate, WaitChangeTurnPhaseUpdate and PlayerTurnStartPhaseUpdate, so the same
    /// step can gate behaviour in several phases.
    /// </summary>
    public enum TeachStep
    {
        WaitFirstAttack = 0,
        WaitRememberOrbs = 1,
        WaitShakeDiceFirst = 2,
        WaitTurnOrbCount = 3,
        WaitTurnOrbOne = 4,
        WaitTurnOrbTwo = 5,
        WaitAddAction = 6,
        WaitRoleAttack = 7,
        WaitTurnOrbThree = 8,
        WaitTurnOrbFour = 9,
        WaitPlayerAttack = 10,
        WaitShowChangeTurnRule1 = 11,
        WaitShowChangeTurnRule2 = 12,
        WaitClickTurnButton1 = 13,
        WaitClickTurnButton2 = 14,
        WaitShakeDiceSecond = 15,
        WaitShakeDiceThrid = 16,
        WaitShowUseItem = 17,
        WaitUseItem = 18,
        WaitUseItemClick1 = 19,
        WaitUseItemClick2 = 20,
        WaitTurnOrbClear = 21,
        WaitTurnOrbLast = 22,
        WaitTeachEnd = 23,
    }

    // 關卡管理
    private static TeachStage m_Instance;

    // 內部元件 
    private UIManager m_UIManager;
    /// <summary>
    /// Manager singletons cached once in Start. The phase methods use these fields rather than
    /// looking the instances up each frame, except where MonoSingleton is called directly.
    /// </summary>
    private ModelManager m_ModelManager;
    private AudioManager m_AudioManager;
    private StageManager m_StageManager;
    private SceneManager m_SceneManager;

    // 流程管理
    private EffectProcess m_EffProc;
    /// <summary>
    /// Processes taken from StageManager in Start. m_BattleEventProc is both the sender of every
    /// battle request and the source of every callback subscribed in Start.
    /// </summary>
    private BattleEventProcess m_BattleEventProc;
    private ScoreProcess m_ScoreProcess;

    // 內部參考
    private Camera m_SceneCamera;
    /// <summary>
    /// Drives the camera moves. The phase methods poll its layer-0 state names (Idle_M, Idle_M_L_2,
    /// Idle_M_R_2) to know when a move has finished.
    /// </summary>
    private Animator m_CamAnimator;
    private PlayerCharacter m_PlayerCharacter;
    private PlayerCharacter m_EnemyCharacter;
    private OrbManager m_OrbManager;
    private UIDiceShake m_UIDiceShake;

    // 等待變數
    private StagePhaseList m_NextPhase;
    /// <summary>
    /// Phase to enter after the next WaitEffect or SetOrbs phase. It starts as WaitChangeTurn and
    /// is rewritten by PlayerTurnEndPhaseUpdate, WaitEffectPhaseUpdate and SetOrbsPhaseUpdate.
    /// </summary>
    private StagePhaseList m_WaitNextPhase;
    /// <summary>
    /// Phase that WaitItemEffectPhaseUpdate returns to once an item has finished.
    /// </summary>
    private StagePhaseList m_WaitItemPhase;
    /// <summary>
    /// Per-frame target for PlayerTurnStartPhaseUpdate. It is reset to Idle at the start of every
    /// frame, and any other value set during that frame is passed to ChangePhase at the end of the
    /// same frame.
    /// </summary>
    private StagePhaseList m_WaitGoToPhase;
    /// <summary>
    /// Seconds left before another orb click is accepted. Each accepted pick sets it to 0.1, so
    /// picks are at least 0.1 seconds apart.
    /// </summary>
    private float m_DetectDelay;
    /// <summary>
    /// Countdown shared by all the phase methods. Each phase resets it before use, and dialogue
    /// steps wait for it to run out before showing the skip prompt.
    /// </summary>
    private float m_WaitPhaseTime;
    /// <summary>
    /// Holds the m_SaveWaitTime value taken at the start of an enemy turn, so it can be copied back
    /// once the player uses the tutorial item.
    /// </summary>
    private float m_WaitLostTimeOut;
    /// <summary>
    /// Set by ReceiveChangePhaseSuccess. WaitPhaseUpdate clears it when it sends a phase, and waits
    /// for it before leaving Wait.
    /// </summary>
    private bool m_isSendPhaseOK;
    /// <summary>
    /// When true, the ChangePhase call that leaves Wait also calls m_StageData.ChangeTurn, and then
    /// clears this flag.
    /// </summary>
    private bool m_isWaitChangeTurn;
    /// <summary>
    /// Set by ReceiveEnemyRoundEnd. During an enemy turn it ends the turn, and in
    /// WaitEffectPhaseUpdate it schedules a turn change before being cleared.
    /// </summary>
    private bool m_isEnemyRoundEnd;
    /// <summary>
    /// Set by PlayerCallPhaseEnd. PlayerTurnStartPhaseUpdate turns it into a move to PlayerTurnEnd
    /// once no attack value or orb reply is pending.
    /// </summary>
    private bool m_isWaitRoundEnd;
    /// <summary>
    /// Set when a dice value arrives. Each consumer clears it, so one received value is used only
    /// once.
    /// </summary>
    private bool m_isReceiveRandom;
    /// <summary>
    /// Tracks whether the lowered pitch is active, so AdjustMusicPitch and RestoreMusicPitch are
    /// each called once per threshold crossing.
    /// </summary>
    private bool m_isPlayLowHPMusic;
    /// <summary>
    /// Cleared when a turn's dice have landed. It is set once the active side has a selected orb,
    /// or once a received attack value has been applied locally. While it is false, a pending enemy
    /// attack value is applied on the enemy turn.
    /// </summary>
    private bool m_isTurnOrb;
    /// <summary>
    /// False means an end-round request is still owed. WaitPhaseUpdate sends RequestEndRound on its
    /// first frame and sets this back to true.
    /// </summary>
    private bool m_isSendRoundEndOK = true;
    /// <summary>
    /// Zero-based dice face index. ReceiveDiceValue stores the received number minus one, and the
    /// scripted tutorial rolls may overwrite it with a fixed face.
    /// </summary>
    private int m_DiceRollID;
    /// <summary>
    /// Count of random values received since the last batch was requested.
    /// WaitChangeTurnPhaseUpdate waits for it to reach GameSetting.REQUEST_RANDOM_COUNT.
    /// </summary>
    private int m_ReceiveRandomCnt;
    /// <summary>
    /// Item1 turns true once an item use is confirmed for either side. Item2 is the bool that
    /// arrived with the confirmation and is passed to ItemShow. WaitItemEffectPhaseUpdate does
    /// nothing until Item1 is true.
    /// </summary>
    private (bool, bool) m_isUseItemOK = (false, false);
    /// <summary>
    /// Orb ID whose discover request is outstanding this turn, or -1 when none is. ChangePhase
    /// clears it on a turn change.
    /// </summary>
    private int m_SendDiscovedID = -1;
    /// <summary>
    /// Attack value received from the enemy, or -1 when none is pending. Turn ends wait for it to
    /// be -1 again.
    /// </summary>
    private int m_SubHealth = -1;
    /// <summary>
    /// Orb ID reported by ReceiveEnemyDiscoved, or -1. During an enemy turn the enemy character
    /// flips this orb.
    /// </summary>
    private int m_TurnOrbID = -1;
    /// <summary>
    /// Starts at WaitFirstAttack, the enum's default value, and is only moved forward by the phase
    /// methods.
    /// </summary>
    private TeachStep m_TeachStep;

    // 教學關卡圖示物件
    [SerializeField]
    private List<DiceMappingData> m_DiceList = new List<DiceMappingData>();

    // 隨機點數的int陣列(for骰子圖file)
    private int[] m_ReceiveDiceValueAry = new int[2];
    /// <summary>
    /// Lookup from dice ID to prefab data, filled in Start from m_DiceList. The first entry for an
    /// ID wins, and entries with an empty ID are dropped.
    /// </summary>
    private Dictionary<string, DiceMappingData.Data> m_DiceMap = new Dictionary<string, DiceMappingData.Data>();

    // 自訂骰子
    private Dice m_CustomDiceLeft;
    /// <summary>
    /// Left and right dice instances for the dice scene. Each stays null when the character's dice
    /// ID has no mapping or no dice prefab.
    /// </summary>
    private Dice m_CustomDiceRight;
    /// <summary>
    /// UI copies of the custom dice. They are moved to layer 5 and hidden right after creation.
    /// </summary>
    private Dice m_UICustomDiceLeft;
    private Dice m_UICustomDiceRight;

    // 場景控制陣列
    private PlayerCharacter[] m_PlayerAry;

    // 敵方符石指令
    private StagePhaseList m_EnemyPhase;

    // 提取出舞台資料
    private StageData m_StageData;

    // 畫面變數
    public UITeach m_TeachObj;
    public Animator m_ArrowAnimator;
    
    /// <summary>
    /// Sub-step counter for WaitChangeTurnPhaseUpdate: 0 turns the camera, 1 rolls the dice, 2
    /// waits for the shake, 3 holds a guide message. It is -1 before the first run.
    /// </summary>
    private int m_ChangeTurnStep = -1;
    /// <summary>
    /// Time value swapped with m_WaitLostTimeOut around enemy turns. It starts at (TIME_LIMIT + 8)
    /// * TIME_SCALE and is reset to that value when an enemy turn begins.
    /// </summary>
    private float m_SaveWaitTime = ((GameSetting.TIME_LIMIT + 8) * GameSetting.TIME_SCALE);
    /// <summary>
    /// Sub-step counter for GameOverPhaseUpdate, running from 0 to 5.
    /// </summary>
    private int m_ResultStep = -1;
    /// <summary>
    /// Countdown used only by GameOverPhaseUpdate between its result steps.
    /// </summary>
    private float m_GameOverPhaseUpdateDelay;

    /// <summary> 關卡單例管理 </summary>
    public static TeachStage Instance
    {
        get
        {
            return m_Instance;
        }
    }

    /// <summary>
    /// Orb manager read from the stage data in InitialPhaseUpdate. It is null before that phase has
    /// run.
    /// </summary>
    public OrbManager OrbManager
    {
        get
        {
            return m_OrbManager;
        }
    }


    /// <summary>
    /// Claims the single instance, caches managers and processes, subscribes twelve battle
    /// callbacks and builds the dice map, then asks for the Load phase. ReleasePhaseUpdate undoes
    /// the same subscriptions.
    /// </summary>
    void Start()
    {
        // 單例管理
        if (m_Instance == null)
            m_Instance = this;
        else
        {
            // A second TeachStage removes only this component. Returning here skips all the
            // wiring, so the callbacks are never registered twice.
            Destroy(this);
            return;
        }

        // Manager資料綁定
        m_UIManager = UIManager.Instance;
        m_AudioManager = AudioManager.Instance;
        m_SceneManager = SceneManager.Instance;
        m_ModelManager = ModelManager.Instance;
        m_StageManager = StageManager.Instance;

        // 初始化相關參數
        IsFirstTime = true;
        // Stage data is created here, and Update reads its phase every frame from then on.
        m_StageData = StageManager.Instance.InitialStageData();

        // Default follow-up phase for the first SetOrbs run. Turn-end logic rewrites it later.
        m_WaitNextPhase = StagePhaseList.WaitChangeTurn;
        m_AudioManager.PlayBattleMusic(BattleMusicList.BGM_B_01, BattleMusicList.BGM_B_NONE);

        // 內部元件參考綁定
        m_EffProc = m_StageManager.m_EffectProcess;
        m_BattleEventProc = m_StageManager.m_BattleEventProc;
        m_ScoreProcess = m_StageManager.m_ScoreProcess;

        // 資料委派
        m_BattleEventProc.OnRequestSendPhaseSuccess += ReceiveChangePhaseSuccess;
        m_BattleEventProc.OnRequestDiscoverOrbSuccess += ReceiveDiscovedSuccess;
        m_BattleEventProc.OnRequestEndRoundSuccess += ReceiveRoundEndSuccess;
        m_BattleEventProc.OnRequestUseItemSuccess += ReceiveUseItemSuccess;
        m_BattleEventProc.OnRequestAttackSuccess += ReceiveAttackSuccess;
        m_BattleEventProc.OnGetEnemyDiscoverOrb += ReceiveEnemyDiscoved;
        m_BattleEventProc.OnGetEnemyEndRound += ReceiveEnemyRoundEnd;
        m_BattleEventProc.OnGetRatioResponse += ReceiveRandomValue;
        m_BattleEventProc.OnGetEnemyAttack += ReceiveEnemyAttack;
        m_BattleEventProc.OnGetEnemyPhaseIndex += GetEnemyPhase;
        m_BattleEventProc.OnGetEnemyUseItem += GetEnemyUseItem;
        m_BattleEventProc.OnGetDice += ReceiveDiceValue;
        // Copies the inspector entries into the map, ignoring empty IDs and keeping the first of
        // any duplicate IDs. For example, two entries with the same id keep only the first one's
        // setting.
        foreach (var item in m_DiceList)
        {
            if (!string.IsNullOrEmpty(item.id) && !m_DiceMap.ContainsKey(item.id))
            {
                m_DiceMap.Add(item.id, item.setting);
            }
        }
        // The list is emptied once mapped, so m_DiceMap is the only lookup used afterwards.
        m_DiceList.Clear();

        // 等待讀取
        ChangePhase(StagePhaseList.Load);
    }


    /// <summary>
    /// Clears the singleton only when this object owns it, so destroying a duplicate leaves the
    /// live instance in place. It then drops the dice reference held by the battle UI.
    /// </summary>
    private void OnDestroy()
    {
        if (m_Instance == this) m_Instance = null;

        // 清除骰子參考
        if (m_UIManager != null && m_UIManager.m_UIBattle != null && m_UIManager.m_UIBattle.m_UIDice != null)
        {
            m_UIManager.m_UIBattle.m_UIDice.dice = null;
        }
    }


    // Update is called once per frame
    void Update()
    {
        // Dispatches on the stage data's phase. Phases with no case here, such as Idle, leave
        // Update doing nothing, which is what stops ReleasePhaseUpdate from repeating after
        // teardown.
        switch (m_StageData.GetCurrentPhase())
        {
            case StagePhaseList.Load:
                LoadPhaseUpdate();
                break;
            case StagePhaseList.Initial:
                InitialPhaseUpdate();
                break;
            case StagePhaseList.Sync:
                SyncPhaseUpdate();
                break;
            case StagePhaseList.WaitFadeOut:
                WaitFadeOutPhaseUpdate();
                break;
            case StagePhaseList.CameraZoomIn:
                CameraZoomInPhaseUpdate();
                break;
            case StagePhaseList.SetOrbs:
                SetOrbsPhaseUpdate();
                break;
            case StagePhaseList.WaitDecideTurn:
                WaitDecideTurnPhaseUpdate();
                break;
            case StagePhaseList.WaitChangeTurn:
                WaitChangeTurnPhaseUpdate();
                break;
            case StagePhaseList.PlayerTurnStart:
                PlayerTurnStartPhaseUpdate();
                break;
            case StagePhaseList.PlayerTurnEnd:
                PlayerTurnEndPhaseUpdate();
                break;
            case StagePhaseList.GameOver:
                GameOverPhaseUpdate();
                break;
            case StagePhaseList.Release:
                ReleasePhaseUpdate();
                break;
            case StagePhaseList.Wait:
                WaitPhaseUpdate();
                break;
            case StagePhaseList.WaitEffect:
                WaitEffectPhaseUpdate();
                break;
            case StagePhaseList.WaitItemEffect:
                WaitItemEffectPhaseUpdate();
                break;
        }
    }

    #region === Phase Update ===

    /// <summary>
    /// Load-phase latches. m_isReceiveScene stays true once the scene reply has been seen, and
    /// m_isLoadScene makes the asset loads start only once.
    /// </summary>
    bool m_isLoadScene = false;
    bool m_isReceiveScene = false;

    // 戰鬥資源讀取
    void LoadPhaseUpdate()
    {
        // First frame only: starts player data loading and the scene request, and clears both
        // latches.
        if (IsFirstTime)
        {
            m_StageData.LoadPlayerData();
            m_StageData.RequestScene();
            m_isLoadScene = false;
            m_isReceiveScene = false;
        }

        if (m_StageData.IsReceiveScene())
        {
            m_isReceiveScene = true;
        }

        if (m_isReceiveScene)
        {
            if (!m_isLoadScene)
            {
                // Asset loading waits for both the scene reply and the finished player data.
                if (m_StageData.m_isLoadPlayerDataComplete)
                {
                    m_isLoadScene = true;
                    // 啟動讀取特效/場景/美術資源
                    m_StageData.LoadEffect();
                    m_StageData.LoadScene();
                    m_SceneManager.LoadDiceScene();
                    m_UIManager.LoadUI(UIManager.UIList.UIBattle, null);
                }
            }
            else
            {
                // 如果資源都讀取結束，就進入下一個Phase
                if (m_UIManager.IsUILoadComplete() && m_SceneManager.IsSceneLoadComplate() && m_ModelManager.IsModelLoadComplate() && m_AudioManager.IsLoadBattleComplete())
                {
                    // 顯示教學UI
                    m_UIManager.m_UILoading.LoadTeachResource(true);

                    // 顯示UI
                    m_TeachObj = Instantiate(m_UIManager.m_UILoading.m_TeachObj);
                    // The teach UI copy is parented under the battle UI's m_TeachDummy, then reset
                    // to the local origin and unit scale.
                    m_TeachObj.transform.SetParent(MonoSingleton<UIManager>.Instance.m_UIBattle.m_TeachDummy.transform);
                    m_TeachObj.transform.localPosition = Vector3.zero;
                    m_TeachObj.transform.localScale = Vector3.one;

                    // 顯示UIArrow
                    m_ArrowAnimator = m_UIManager.m_UILoading.m_TeachArrowAnimator;
                    // The arrow animator is moved, not copied, from the loading UI to the same
                    // dummy. From here on it is the arrow used to point at orbs.
                    m_ArrowAnimator.transform.SetParent(m_UIManager.m_UIBattle.m_TeachDummy.transform);
                    m_ArrowAnimator.transform.localPosition = Vector3.zero;
                    m_ArrowAnimator.transform.localScale = Vector3.one;

                    // 進入下一個Phase
                    ChangePhase(StagePhaseList.Initial);
                }
            }
        }
    }

    // 初始化
    void InitialPhaseUpdate()
    {
        // First frame: binds the characters, camera, orb manager and dice shake, turns off the
        // tutorial change-turn and item prompts, and builds any custom dice.
        if (IsFirstTime)
        {
            // 取得關卡物件
            m_StageData.PlayerDataInitial();
            m_PlayerCharacter = m_StageData.GetPlayer();
            m_EnemyCharacter = m_StageData.GetEnemy();
            m_PlayerAry = new PlayerCharacter[] { m_PlayerCharacter, m_EnemyCharacter };
            m_SceneCamera = m_SceneManager.GetComponentInChildren<SceneRoot>().m_SceneCam;
            m_CamAnimator = m_SceneManager.GetComponentInChildren<SceneRoot>().m_SceneCam.GetComponent<Animator>();
            m_OrbManager = m_StageData.GetOrbManager();
            m_UIDiceShake = m_SceneManager.m_DiceSceneObject.GetComponentInChildren<UIDiceShake>();
            m_StageData.SetTeachChangeTurn(false);
            m_StageData.SetTeachUseItem(false);

            // 設置玩家骰子
            if (!string.IsNullOrEmpty(m_PlayerCharacter.m_DiceID) && m_DiceMap.ContainsKey(m_PlayerCharacter.m_DiceID))
            {
                // When the player's dice ID is in the map, the skill setting is copied onto the
                // character and the dice prefab is spawned as the left dice in the dice scene.
                var customData = m_DiceMap[m_PlayerCharacter.m_DiceID];
                if (customData.skill != null)
                {
                    m_PlayerCharacter.customDice = Instantiate(customData.skill);
                }
                if (customData.dice != null)
                {
                    m_CustomDiceLeft = Instantiate(customData.dice).GetComponent<Dice>();
                }
                if (m_CustomDiceLeft != null)
                {
                    m_CustomDiceLeft.gameObject.transform.localScale = Vector3.one;
                    // Setup receives the character's face points as a list, so the dice shows the
                    // same values the turn logic searches in m_DicePoint.
                    m_CustomDiceLeft.Setup(m_PlayerCharacter.m_DicePoint.ToList(), 0);
                    m_UIDiceShake.m_LeftDice = m_CustomDiceLeft.gameObject;

                    // A second copy is made for the UI, moved to layer 5 and hidden until the UI
                    // shows it.
                    m_UICustomDiceLeft = Instantiate(m_CustomDiceLeft.gameObject)
                        .GetComponent<Dice>();
                    m_UICustomDiceLeft.gameObject.SetLayerRecursively(5);
                    m_UICustomDiceLeft.gameObject.transform.localScale = Vector3.one;
                    m_UICustomDiceLeft.gameObject.SetActive(false);
                }
            }

            // 設置敵方骰子
            if (!string.IsNullOrEmpty(m_EnemyCharacter.m_DiceID) && m_DiceMap.ContainsKey(m_EnemyCharacter.m_DiceID))
            {
                // The same steps run for the enemy, whose dice becomes the right dice.
                var customData = m_DiceMap[m_EnemyCharacter.m_DiceID];
                if (customData.skill != null)
                {
                    m_EnemyCharacter.customDice = Instantiate(customData.skill);
                }
                if (customData.dice != null)
                {
                    m_CustomDiceRight = Instantiate(customData.dice).GetComponent<Dice>();
                }
                if (m_CustomDiceRight != null)
                {
                    m_CustomDiceRight.gameObject.transform.localScale = Vector3.one;
                    m_CustomDiceRight.Setup(m_EnemyCharacter.m_DicePoint.ToList(), 0);
                    m_UIDiceShake.m_RightDice = m_CustomDiceRight.gameObject;

                    m_UICustomDiceRight = Instantiate(m_CustomDiceRight.gameObject)
                        .GetComponent<Dice>();
                    m_UICustomDiceRight.gameObject.SetLayerRecursively(5);
                    m_UICustomDiceRight.gameObject.transform.localScale = Vector3.one;
                    m_UICustomDiceRight.gameObject.SetActive(false);
                }
            }
        }

        // 等待其他物件載入
        if (m_PlayerCharacter.m_isLoadItemComplete && m_EnemyCharacter.m_isLoadItemComplete)
        {
            // Stays in Initial until both characters report their items loaded. The setup above
            // isn't repeated meanwhile, because IsFirstTime has already been spent.
            ChangePhase(StagePhaseList.Sync);
        }
    }

    // 同步等待
    void SyncPhaseUpdate()
    {
        // First frame: creates the orbs, arms a one-second delay and requests 50 random values in
        // the 0 to 100 range for later draws.
        if (IsFirstTime)
        {
            m_StageData.CreateOrbs();

            // 設置時間相關參數
            m_WaitPhaseTime = 1.0f;

            // Request足夠的亂數
            for (int i = 0; i < 50; i++)
            {
                m_BattleEventProc.RequestUseRatio(0, 100);
            }
        }

        // The delay counts down only after the orbs have loaded, so the fade starts about one
        // second after loading ends. Clamping the timer to 0 stops this block from running again.
        if ((m_OrbManager.IsLoadOrbComplete()) && m_WaitPhaseTime > 0)
        {
            m_WaitPhaseTime -= Time.deltaTime;
            if (m_WaitPhaseTime < 0)
            {
                m_WaitPhaseTime = 0;
                ChangePhase(StagePhaseList.WaitFadeOut);
            }
        }
    }

    // 等待淡出
    void WaitFadeOutPhaseUpdate()
    {
        // First frame hides the small loading indicator and starts the loading-screen fade. The
        // phase ends when the fade reports complete.
        if (IsFirstTime)
        {
            m_UIManager.m_UILoading.HideSmallLoading();
            m_UIManager.m_UILoading.LoadingScreenFadeOut();
        }

        if (m_UIManager.m_UILoading.IsLoadingScreenFadeOutComplete())
        {
            ChangePhase(StagePhaseList.CameraZoomIn);
        }
    }

    // 鏡頭推進
    int m_WaitMessageStep = 0;
    /// <summary>
    /// Plays the opening dialogue once the camera's BattleIn move has finished. m_WaitMessageStep
    /// runs from 1 to 12, and each step waits one second, shows the skip prompt and moves on with a
    /// click. Every step resets m_WaitPhaseTime to 1.0, so the click taken by one step can't also
    /// satisfy the next step checked in the same frame; that step first needs the timer to run out
    /// again.
    /// </summary>
    void CameraZoomInPhaseUpdate()
    {
        if (IsExitGame()) return;

        if (IsFirstTime)
        {
            // First frame starts the camera move, shows the HP bars and arms step 1. The dialogue
            // itself waits for the camera to reach Idle_M.
            m_CamAnimator.SetTrigger("BattleIn");
            m_StageData.SetHPBarActive(true);
            m_WaitMessageStep = 1;
        }

        if (m_CamAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle_M"))
        {
            if (m_WaitMessageStep == 1)
            {
                // Model list entry 0 plays its entrance here, and step 4 does the same for entry
                // 5.
                var animator = m_ModelManager.m_CharacterModelList[0].GetComponentInChildren<Animator>();
                animator.SetBool("Hero_In", true);
                m_AudioManager.PlayBattleSE(124);

                // 時間設置
                m_WaitPhaseTime = 1.0f;

                m_WaitMessageStep = 2;
            }

            if (m_WaitMessageStep == 2)
            {
                m_WaitPhaseTime -= Time.deltaTime;
                if (m_WaitPhaseTime <= 0)
                {
                    m_TeachObj.m_PlayerMsgText.text = m_UIManager.m_UILoading.GetTeachText("TeachMessage01");
                    m_TeachObj.m_PlayerMsgAnimator.SetBool("InOut", true);
                    // The message bubble's first child is given a fixed local offset each time the
                    // bubble is shown.
                    m_TeachObj.m_PlayerMsgObject.transform.GetChild(0).localPosition = new Vector3(75.52f, 0.0f, 0.0f);
                    AnalyticsService.Instance.SendEvent(Event.Tutorial, 2);

                    // 時間設置
                    m_WaitPhaseTime = 1.0f;
                    m_WaitMessageStep = 3;
                }
            }

            if (m_WaitMessageStep == 3)
            {
                m_WaitPhaseTime -= Time.deltaTime;
                if (m_WaitPhaseTime <= 0)
                {
                    // 顯示跳過動畫
                    m_TeachObj.m_PlayerSkipAnimator.SetBool("InOut", true);

                    // Click handling only starts once the timer has run out and the skip prompt is
                    // visible.
                    if (Input.GetMouseButtonDown(0))
                    {
                        m_TeachObj.m_PlayerMsgText.text = "";
                        m_TeachObj.m_PlayerMsgAnimator.SetBool("InOut", false);
                        m_TeachObj.m_PlayerSkipAnimator.SetBool("InOut", false);
                        m_TeachObj.m_KeyManMsgText.text = m_UIManager.m_UILoading.GetTeachText("TeachMessage02");
                        m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", true);

                        // Key man animation triggers go through WaitShowKeyManAction, firing 0.1
                        // seconds after the message panel is told to come in.
                        StartCoroutine(WaitShowKeyManAction("Rouse", 0.1f));

                        m_AudioManager.PlayBattleSE(132);

                        // 時間設置
                        m_WaitPhaseTime = 1.0f;
                        m_WaitMessageStep = 4;
                    }
                }
            }

            if (m_WaitMessageStep == 4)
            {
                m_WaitPhaseTime -= Time.deltaTime;
                if (m_WaitPhaseTime <= 0)
                {
                    // 顯示跳過動畫
                    m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", true);

                    if (Input.GetMouseButtonDown(0))
                    {
                        m_TeachObj.m_KeyManMsgText.text = "";
                        m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", false);
                        m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", false);

                        var animator = m_ModelManager.m_CharacterModelList[5].GetComponentInChildren<Animator>();
                        animator.SetBool("Hero_In", true);

                        m_AudioManager.PlayBattleSE(124);

                        // 時間設置
                        m_WaitPhaseTime = 1.0f;
                        m_WaitMessageStep = 5;
                    }
                }
            }

            // Step 5 needs no click: after one second it shows TeachMessage03 in the enemy bubble.
            if (m_WaitMessageStep == 5)
            {
                m_WaitPhaseTime -= Time.deltaTime;
                if (m_WaitPhaseTime <= 0)
                {
                    m_TeachObj.m_EnemyMsgText.text = m_UIManager.m_UILoading.GetTeachText("TeachMessage03");
                    m_TeachObj.m_EnemyMsgAnimator.SetBool("InOut", true);
                    m_TeachObj.m_EnemyMsgObject.transform.GetChild(0).localPosition = new Vector3(-87.8f, 0.0f, 0.0f);

                    // 時間設置
                    m_WaitPhaseTime = 1.0f;
                    m_WaitMessageStep = 6;
                }
            }

            if (m_WaitMessageStep == 6)
            {
                m_WaitPhaseTime -= Time.deltaTime;
                if (m_WaitPhaseTime <= 0)
                {
                    // 顯示跳過動畫
                    m_TeachObj.m_EnemySkipAnimator.SetBool("InOut", true);

                    if (Input.GetMouseButtonDown(0))
                    {
                        m_TeachObj.m_EnemyMsgText.text = "";
                        m_TeachObj.m_EnemyMsgAnimator.SetBool("InOut", false);
                        m_TeachObj.m_EnemySkipAnimator.SetBool("InOut", false);
                        m_TeachObj.m_PlayerMsgText.text = m_UIManager.m_UILoading.GetTeachText("TeachMessage04");
                        m_TeachObj.m_PlayerMsgAnimator.SetBool("InOut", true);

                        // 時間設置
                        m_WaitPhaseTime = 1.0f;
                        m_WaitMessageStep = 7;
                    }
                }
            }

            if (m_WaitMessageStep == 7)
            {
                m_WaitPhaseTime -= Time.deltaTime;
                if (m_WaitPhaseTime <= 0)
                {
                    // 顯示跳過動畫
                    m_TeachObj.m_PlayerSkipAnimator.SetBool("InOut", true);

                    if (Input.GetMouseButtonDown(0))
                    {
                        m_TeachObj.m_PlayerMsgText.text = "";
                        m_TeachObj.m_PlayerMsgAnimator.SetBool("InOut", false);
                        m_TeachObj.m_PlayerSkipAnimator.SetBool("InOut", false);
                        m_TeachObj.m_KeyManMsgText.text = m_UIManager.m_UILoading.GetTeachText("TeachMessage05");
                        m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", true);

                        StartCoroutine(WaitShowKeyManAction("Angry", 0.1f));

                        // 時間設置
                        m_WaitPhaseTime = 1.0f;
                        m_WaitMessageStep = 8;
                    }
                }
            }

            if (m_WaitMessageStep == 8)
            {
                m_WaitPhaseTime -= Time.deltaTime;
                if (m_WaitPhaseTime <= 0)
                {
                    // 顯示跳過動畫
                    m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", true);

                    if (Input.GetMouseButtonDown(0))
                    {
                        m_TeachObj.m_KeyManMsgText.text = "";
                        m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", false);
                        m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", false);
                        m_TeachObj.m_EnemyMsgText.text = m_UIManager.m_UILoading.GetTeachText("TeachMessage06");
                        m_TeachObj.m_EnemyMsgAnimator.SetBool("InOut", true);

                        // 時間設置
                        m_WaitPhaseTime = 1.0f;
                        m_WaitMessageStep = 9;
                    }
                }
            }

            if (m_WaitMessageStep == 9)
            {
                m_WaitPhaseTime -= Time.deltaTime;
                if (m_WaitPhaseTime <= 0)
                {
                    // 顯示跳過動畫
                    m_TeachObj.m_EnemySkipAnimator.SetBool("InOut", true);

                    if (Input.GetMouseButtonDown(0))
                    {
                        // Step 9 brings in the key man before clearing the enemy bubble. Steps 10
                        // and 11 swap his text in place without hiding the panel.
                        m_TeachObj.m_KeyManMsgText.text = m_UIManager.m_UILoading.GetTeachText("TeachMessage07");
                        m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", true);

                        StartCoroutine(WaitShowKeyManAction("Call", 0.1f));
                        m_TeachObj.m_EnemyMsgText.text = "";
                        m_TeachObj.m_EnemyMsgAnimator.SetBool("InOut", false);
                        m_TeachObj.m_EnemySkipAnimator.SetBool("InOut", false);

                        m_AudioManager.PlayBattleSE(135);

                        // 時間設置
                        m_WaitPhaseTime = 1.0f;
                        m_WaitMessageStep = 10;
                    }
                }
            }

            if (m_WaitMessageStep == 10)
            {
                m_WaitPhaseTime -= Time.deltaTime;
                if (m_WaitPhaseTime <= 0)
                {
                    // 顯示跳過動畫
                    m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", true);

                    if (Input.GetMouseButtonDown(0))
                    {
                        m_TeachObj.m_KeyManMsgText.text = m_UIManager.m_UILoading.GetTeachText("TeachMessage08");
                        m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", true);
                        m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", false);

                        StartCoroutine(WaitShowKeyManAction("Call", 0.1f));

                        // 時間設置
                        m_WaitPhaseTime = 1.0f;
                        m_WaitMessageStep = 11;
                    }
                }
            }

            if (m_WaitMessageStep == 11)
            {
                m_WaitPhaseTime -= Time.deltaTime;
                if (m_WaitPhaseTime <= 0)
                {
                    // 顯示跳過動畫
                    m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", true);

                    if (Input.GetMouseButtonDown(0))
                    {
                        m_TeachObj.m_KeyManMsgText.text = m_UIManager.m_UILoading.GetTeachText("TeachMessage09");
                        m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", true);
                        m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", false);

                        StartCoroutine(WaitShowKeyManAction("Call", 0.1f));

                        // 時間設置
                        m_WaitPhaseTime = 1.0f;
                        m_WaitMessageStep = 12;
                    }
                }
            }

            if (m_WaitMessageStep == 12)
            {
                m_WaitPhaseTime -= Time.deltaTime;
                if (m_WaitPhaseTime <= 0)
                {
                    // 顯示跳過動畫
                    m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", true);

                    if (Input.GetMouseButtonDown(0))
                    {
                        // The final click hides the skip prompt and moves on to deciding the turn
                        // order.
                        m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", false);
                        ChangePhase(StagePhaseList.WaitDecideTurn);
                    }
                }
            }
        }
    }

    // 等待決定先後攻
    int m_DecideTurnStep = 0;
    /// <summary>
    /// Decides who starts. It requests two dice values, shows a message, and turns the player's
    /// dice to its highest face and the enemy's to its lowest, then flips the turn. It then shows
    /// the first-priority message and turns the camera toward the starting side before SetOrbs.
    /// m_DecideTurnStep tracks steps 0 to 8 and is reset to 0 when the phase ends.
    /// </summary>
    void WaitDecideTurnPhaseUpdate()
    {
        if (IsExitGame()) return;
        // The first request is sent on entry, and the second only when the first value arrives, so
        // the two values land in array slots 0 and 1 in order.
        if (IsFirstTime) m_BattleEventProc.RequestDice();
        if (m_DecideTurnStep == 0 && m_isReceiveRandom)
        {
            // 操作順序
            m_DecideTurnStep = 1;
            m_isReceiveRandom = false;

            m_ReceiveDiceValueAry[0] = m_DiceRollID;
            m_BattleEventProc.RequestDice();
        }

        if (m_DecideTurnStep == 1 && m_isReceiveRandom)
        {
            m_DecideTurnStep = 2;
            m_isReceiveRandom = false;
            m_ReceiveDiceValueAry[1] = m_DiceRollID;

            // 時間設置
            m_WaitPhaseTime = 1.0f;

            m_TeachObj.m_KeyManMsgText.text = m_UIManager.m_UILoading.GetTeachText("TeachMessage10");
            m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", true);
            StartCoroutine(WaitShowKeyManAction("Instruct", 0.1f));

            m_AudioManager.PlayBattleSE(138);
        }

        if (m_DecideTurnStep == 2)
        {
            m_WaitPhaseTime -= Time.deltaTime;
            if (m_WaitPhaseTime <= 0)
            {
                // 顯示跳過動畫
                m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", true);

                if (Input.GetMouseButtonDown(0))
                {
                    // 時間設置
                    m_WaitPhaseTime = 0.0f;
                    m_DecideTurnStep = 3;
                    m_TeachObj.m_KeyManMsgText.text = "";
                    m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", false);
                    m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", false);
                }
            }
        }

        if (m_DecideTurnStep == 3)
        {
            // Step 3 moves straight on to 4, so the dice are only turned once.
            m_DecideTurnStep = 4;

            m_UIDiceShake.SetOnlyShakeDice(true);

            // Searches for the player's highest face. The strict comparison keeps the first of
            // equal maxima; for example, points {1,3,6,6,2,4} give index 2.
            int index = 0;
            int p_Point = 0;
            for (int i = 0; i < m_PlayerCharacter.m_DicePoint.Length; i++)
            {
                if (m_PlayerCharacter.m_DicePoint[i] > p_Point)
                {
                    p_Point = m_PlayerCharacter.m_DicePoint[i];
                    index = i;
                }
            }
            m_UIDiceShake.TurnDice(index, true, m_PlayerCharacter);

            // 設定敵人骰子
            index = 0;
            // Starts at 7 so that any face below 7 can win, then keeps the lowest. For example,
            // points {4,2,5,2,6,3} give index 1.
            p_Point = 7;
            for (int i = 0; i < m_EnemyCharacter.m_DicePoint.Length; i++)
            {
                if (m_EnemyCharacter.m_DicePoint[i] < p_Point)
                {
                    p_Point = m_EnemyCharacter.m_DicePoint[i];
                    index = i;
                }
            }
            m_UIDiceShake.TurnDice(index, false, m_EnemyCharacter);

            // 執行先後攻
            m_StageData.ChangeTurn();
        }

        if (m_DecideTurnStep == 4 && m_StageData.IsPlayerDiceShakeOK() && m_StageData.IsEnemyDiceShakeOK())
        {
            // Waits until both dice report their shake done, then clears both flags so later
            // shakes start from false.
            AnalyticsService.Instance.SendEvent(Event.Tutorial, 3);

            m_StageData.SetPlayerDiceShakeStatus(false);
            m_StageData.SetEnemyDiceShakeStatus(false);
            // Only the first pass through the tutorial shows TeachMessage11 and waits for a click
            // (step 5). Otherwise the first-priority message shows at once (step 6).
            if (m_TeachStep == TeachStep.WaitFirstAttack)
            {
                m_TeachObj.m_KeyManMsgText.text = m_UIManager.m_UILoading.GetTeachText("TeachMessage11");
                m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", true);
                StartCoroutine(WaitShowKeyManAction("Instruct", 0.1f));
                m_TeachStep = TeachStep.WaitRememberOrbs;
                m_WaitPhaseTime = 1.5f;
                m_DecideTurnStep = 5;
            }
            else
            {
                m_UIManager.m_UIBattle.PlayFirstPriortyMessage(m_StageData.IsPlayerTurn());
                m_WaitPhaseTime = 1.5f;
                m_DecideTurnStep = 6;
            }
        }

        if (m_DecideTurnStep == 5)
        {
            m_WaitPhaseTime -= Time.deltaTime;
            if (m_WaitPhaseTime <= 0)
            {
                // 顯示跳過動畫
                m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", true);

                if (Input.GetMouseButtonDown(0))
                {
                    m_TeachObj.m_KeyManMsgText.text = "";
                    m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", false);
                    m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", false);
                    m_UIManager.m_UIBattle.PlayFirstPriortyMessage(m_StageData.IsPlayerTurn());
                    m_WaitPhaseTime = 1.5f;
                    m_DecideTurnStep = 6;
                }
            }
        }

        if (m_DecideTurnStep == 6)
        {
            m_WaitPhaseTime -= Time.deltaTime;
            if (m_WaitPhaseTime <= 0)
            {
                // After 1.5 seconds of the priority message the dice leave. Setting the timer to 0
                // lets step 7 pass its timer check in the same frame and go straight to the camera
                // check.
                m_DecideTurnStep = 7;
                m_WaitPhaseTime = 0.0f;
                m_UIManager.m_UIBattle.StopFirstPriortyMessage();

                // 骰子衝鴨去
                m_UIDiceShake.DisappearDice();
            }
        }

        if (m_DecideTurnStep == 7)
        {
            m_WaitPhaseTime -= Time.deltaTime;
            if (m_WaitPhaseTime < 0)
            {
                // 當相機處於idle狀態時，才關閉骰子
                if (m_CamAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle_M"))
                {
                    // Turns the camera toward the side whose turn it is. Step 8 then waits for it
                    // to settle on Idle_M_L_2 or Idle_M_R_2.
                    if (m_StageData.IsPlayerTurn())
                    {
                        m_CamAnimator.SetTrigger("L");
                    }
                    else
                    {
                        m_CamAnimator.SetTrigger("R");
                    }
                    m_DecideTurnStep = 8;
                }
            }
        }

        if (m_DecideTurnStep == 8)
        {
            AnimatorStateInfo animatorState = m_CamAnimator.GetCurrentAnimatorStateInfo(0);
            // 當相機處於idle狀態時，才結束
            if (animatorState.IsName("Idle_M_L_2") || animatorState.IsName("Idle_M_R_2"))
            {
                m_DecideTurnStep = 0;
                ChangePhase(StagePhaseList.SetOrbs);
            }
        }
    }

    // 等待符文排列
    int m_SetOrbsStep = 0;
    /// <summary>
    /// Lays out the orbs and covers them before play: round 0 uses the tutorial layout, and later
    /// rounds reset the positions. Once all orbs stop, the tutorial's WaitRememberOrbs step shows
    /// TeachMessage12 and waits for a click. Then, after 0.5 seconds, all orbs are covered, and 0.8
    /// seconds after that the phase hands over to m_WaitNextPhase.
    /// </summary>
    void SetOrbsPhaseUpdate()
    {
        if (IsExitGame()) return;

        if (IsFirstTime)
        {
            if (m_StageData.GetNowRound() == 0)
            {
                // 開場，要將印章擺出設定中的模樣
                m_OrbManager.TeachOrbReset();
            }
            else
            {
                // 要設定顯示狀態
                m_OrbManager.ResetOrbPostion();
            }
            m_SetOrbsStep = 0;
        }

        if (m_SetOrbsStep == 0 && m_OrbManager.IsAllOrbStop())
        {
            // Moves the tutorial to WaitShakeDiceFirst, so the next player roll is the scripted
            // one.
            if (m_TeachStep == TeachStep.WaitRememberOrbs)
            {
                m_SetOrbsStep = 1;
                m_WaitPhaseTime = 1.0f;
                m_TeachStep = TeachStep.WaitShakeDiceFirst;
                m_TeachObj.m_KeyManMsgText.text = m_UIManager.m_UILoading.GetTeachText("TeachMessage12");
                m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", true);
                StartCoroutine(WaitShowKeyManAction("Instruct", 0.1f));
            }
            else
            {
                m_SetOrbsStep = 2;
                m_WaitPhaseTime = 0.5f;
            }
        }

        if (m_SetOrbsStep == 1)
        {
            m_WaitPhaseTime -= Time.deltaTime;
            if (m_WaitPhaseTime <= 0)
            {
                // 顯示跳過動畫
                m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", true);

                if (Input.GetMouseButtonDown(0))
                {
                    m_SetOrbsStep = 2;
                    m_WaitPhaseTime = 0.5f;
                    m_TeachObj.m_KeyManMsgText.text = "";
                    m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", false);
                    m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", false);
                }
            }
        }

        // 將所有印章重新蓋上
        if (m_SetOrbsStep == 2)
        {
            m_WaitPhaseTime -= Time.deltaTime;
            if (m_WaitPhaseTime <= 0)
            {
                m_SetOrbsStep = 3;
                m_WaitPhaseTime = 0.8f;
                m_OrbManager.AllOrbSetResetCovered();
            }
        }

        if (m_SetOrbsStep == 3)
        {
            m_WaitPhaseTime -= Time.deltaTime;
            if (m_WaitPhaseTime <= 0)
            {
                m_SetOrbsStep = 0;
                m_WaitPhaseTime = 0;
                // ChangePhase copies m_WaitNextPhase into the pending phase first. Resetting it to
                // WaitChangeTurn afterwards therefore only affects later SetOrbs runs.
                ChangePhase(m_WaitNextPhase);
                m_WaitNextPhase = StagePhaseList.WaitChangeTurn;
            }
        }
    }
    
    // 判定更換指令(或是Round開始)
    void WaitChangeTurnPhaseUpdate()
    {
        // Starts a turn. It asks for a dice value and a batch of random values, advances the round
        // and ends the round for every held item. It then moves the camera to the active side,
        // turns the active dice to its face and, once the shake ends, adds stored action points
        // before PlayerTurnStart. m_ChangeTurnStep holds the progress.
        if (IsExitGame()) return;

        PlayerCharacter player = m_StageData.GetActivePlayer();
        // First-frame setup. The random counter is reset before the requests, so the wait below
        // counts only this batch.
        if (IsFirstTime)
        {
            // 骰子設定
            m_BattleEventProc.RequestDice();

            // 開始亂數判斷
            m_ReceiveRandomCnt = 0;
            for (int i = 0; i < GameSetting.REQUEST_RANDOM_COUNT; i++)
            {
                m_BattleEventProc.RequestUseRatio(0, 100);
            }

            // 增加回合數並結束道具回合
            m_StageData.AddRound();
            // Each character holds up to two items, and RoundEnd is called on every one that is
            // present.
            if (m_PlayerCharacter.m_Item.Item1 != null)
            {
                m_PlayerCharacter.m_Item.Item1.RoundEnd();
            }
            if (m_PlayerCharacter.m_Item.Item2 != null)
            {
                m_PlayerCharacter.m_Item.Item2.RoundEnd();
            }
            if (m_EnemyCharacter.m_Item.Item1 != null)
            {
                m_EnemyCharacter.m_Item.Item1.RoundEnd();
            }
            if (m_EnemyCharacter.m_Item.Item2 != null)
            {
                m_EnemyCharacter.m_Item.Item2.RoundEnd();
            }
            m_StageData.ResetRoundTime();

            m_ChangeTurnStep = 0;
        }


        // 等待鏡頭轉換
        if (m_ChangeTurnStep == 0)
        {
            // If the camera faces the other side, it is triggered across. If it already faces the
            // active side, step 1 starts at once. In any other state, such as mid-move, it keeps
            // waiting.
            AnimatorStateInfo animatorState = m_CamAnimator.GetCurrentAnimatorStateInfo(0);
            // 依目前回合方轉換鏡頭
            if (m_StageData.IsPlayerTurn() && animatorState.IsName("Idle_M_R_2"))
            {
                m_CamAnimator.SetTrigger("L");
                m_ChangeTurnStep = 1;
            }
            else if (m_StageData.IsEnemyTurn() && animatorState.IsName("Idle_M_L_2"))
            {
                m_CamAnimator.SetTrigger("R");
                m_ChangeTurnStep = 1;
            }
            else if ((m_StageData.IsPlayerTurn() && animatorState.IsName("Idle_M_L_2")) || (m_StageData.IsEnemyTurn() && animatorState.IsName("Idle_M_R_2")))
            {
                // 拿亂數
                m_ChangeTurnStep = 1;
            }
        }

        // 執行骰子擲落，並顯示是哪個骰子被選中
        if (m_ChangeTurnStep == 1 && m_isReceiveRandom && m_ReceiveRandomCnt >= GameSetting.REQUEST_RANDOM_COUNT)
        {
            // 設置目前暫存相關參數 & 關閉舊的骰子(如果有的話)
            m_ChangeTurnStep = 2;
            // Clears the counter and the dice flag so the next turn's values are counted from
            // zero.
            m_ReceiveRandomCnt = 0;
            m_isReceiveRandom = false;
            m_UIDiceShake.SetOnlyShakeDice(false);

            // 提取骰子ID
            if (m_StageData.IsPlayerTurn())
            {
                // These checks run from the latest step backwards, so a step advanced by one check
                // isn't matched again by the next check in the same call. For example,
                // WaitShakeDiceSecond becomes WaitShakeDiceThrid, not WaitShowUseItem.
                if (m_TeachStep == TeachStep.WaitShakeDiceThrid)
                {
                    m_TeachStep = TeachStep.WaitShowUseItem;
                }

                if (m_TeachStep == TeachStep.WaitShakeDiceSecond)
                {
                    m_TeachStep = TeachStep.WaitShakeDiceThrid;
                }

                if (m_TeachStep == TeachStep.WaitShakeDiceFirst)
                {
                    m_TeachStep = TeachStep.WaitTurnOrbCount;
                }

                // Scripted player rolls. In round 0.5 the first face showing 5 replaces the
                // received value, and in rounds 1.5 and 2.5 the first face showing 2 does. In
                // other rounds, or when no face matches, m_DiceRollID keeps what ReceiveDiceValue
                // stored.
                for (int i = 0; i < m_PlayerCharacter.m_DicePoint.Count(); i++)
                {
                    if (m_StageData.GetNowRound() == 0.5f)
                    {
                        if (m_PlayerCharacter.m_DicePoint[i] == 5)
                        {
                            m_DiceRollID = i;
                            break;
                        }
                    }
                    else if (m_StageData.GetNowRound() == 1.5f)
                    {
                        if (m_PlayerCharacter.m_DicePoint[i] == 2)
                        {
                            m_DiceRollID = i;
                            break;
                        }

                    }
                    else if (m_StageData.GetNowRound() == 2.5f)
                    {
                        if (m_PlayerCharacter.m_DicePoint[i] == 2)
                        {
                            m_DiceRollID = i;
                            break;
                        }
                    }
                }
            }
            else
            {
                // Enemy rolls are scripted the same way: face 2 in round 1 and face 3 in round 2.
                for (int i = 0; i < m_EnemyCharacter.m_DicePoint.Count(); i++)
                {
                    if (m_StageData.GetNowRound() == 1.0f)
                    {
                        if (m_EnemyCharacter.m_DicePoint[i] == 2)
                        {
                            m_DiceRollID = i;
                            break;
                        }
                    }
                    else if (m_StageData.GetNowRound() == 2)
                    {
                        if (m_EnemyCharacter.m_DicePoint[i] == 3)
                        {
                            m_DiceRollID = i;
                            break;
                        }
                    }
                }
                    
            }

            // TurnDice returns a count that is added to the score only on the player's turn.
            int mutCount = m_UIDiceShake.TurnDice(m_DiceRollID, m_StageData.IsPlayerTurn(), player);
            if (m_StageData.IsPlayerTurn())
            {
                m_ScoreProcess.AddShakeSameDiceCount(mutCount);
            }
        }

        if (m_ChangeTurnStep == 2 && m_StageData.IsDiceShakeFinish())
        {
            // Tutorial analytics markers fire once the dice for rounds 1.5 and 2.5 have landed.
            if (m_StageData.GetNowRound() == 1.5f)
            {
                AnalyticsService.Instance.SendEvent(Event.Tutorial, 6);
            }
            if (m_StageData.GetNowRound() == 2.5f)
            {
                AnalyticsService.Instance.SendEvent(Event.Tutorial, 7);
            }
            m_StageData.SetDiceShakeStatus(false);

            // 執行額外行動點數技能
            SkillAddActionPoint(player);
            // Cleared here so PlayerTurnStart can tell whether anything has been picked this turn.
            m_isTurnOrb = false;

            // During WaitTurnOrbCount, TeachMessage13 is shown and needs a click (step 3) before
            // the turn starts.
            if (m_TeachStep == TeachStep.WaitTurnOrbCount)
            {
                m_ChangeTurnStep = 3;
                m_WaitPhaseTime = 1.0f;
                m_TeachStep = TeachStep.WaitTurnOrbOne;
                m_TeachObj.m_KeyManMsgText.text = m_UIManager.m_UILoading.GetTeachText("TeachMessage13");
                m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", true);
                StartCoroutine(WaitShowKeyManAction("Instruct", 0.1f));
            }
            else
            {
                // At any other tutorial step the turn starts right away.
                ChangePhase(StagePhaseList.PlayerTurnStart);
            }
            
        }

        if (m_ChangeTurnStep == 3)
        {
            m_WaitPhaseTime -= Time.deltaTime;
            if (m_WaitPhaseTime <= 0)
            {
                // 顯示跳過動畫
                m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", true);

                if (Input.GetMouseButtonDown(0))
                {
                    m_TeachObj.m_KeyManMsgText.text = "";
                    m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", false);
                    m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", false);

                    ChangePhase(StagePhaseList.PlayerTurnStart);
                }
            }
        }
    }

    // 玩家回合開始
    void PlayerTurnStartPhaseUpdate()
    {
        // Runs the active side's turn every frame. After the first-frame setup, a positive
        // m_WaitPhaseTime only counts down. Otherwise one of three things runs: the tutorial item
        // steps, the scripted player steps with orb picking, or, on the enemy side, handling of
        // discovered orbs and attack values. A move to another phase is collected in
        // m_WaitGoToPhase and applied at the end of the frame.
        if (IsExitGame()) return;

        var player = m_StageData.GetActivePlayer();

        // 這邊拿ref來做改變
        if (IsFirstTime)
        {
            // First frame: allows orb turning and adds any stored action points.
            m_StageData.SetTurnOrbFlag(true);
            SkillAddActionPoint(player);

            if (m_StageData.IsEnemyTurn())
            {
                // On an enemy turn, the current m_SaveWaitTime is kept in m_WaitLostTimeOut and
                // the field is reset to its starting value.
                m_WaitLostTimeOut = m_SaveWaitTime;
                m_SaveWaitTime = (GameSetting.TIME_LIMIT + 8) * GameSetting.TIME_SCALE;
            }
        }

        m_WaitGoToPhase = StagePhaseList.Idle;

        // Any selected orb marks the turn as having picked, and zeroes the stored action point
        // value.
        if (player.m_PlayerCurrentSelectOrb.Count > 0)
        {
            m_isTurnOrb = true;
            player.m_SaveActionPoint = 0;
        }

        if (m_WaitPhaseTime > 0)
        {
            m_WaitPhaseTime -= Time.deltaTime;
        }
        else
        {
            // 教學關引導點一道具
            if (m_TeachStep == TeachStep.WaitShowUseItem)
            {
                // Item tutorial. First TeachMessage19 is shown. A click then brings
                // TeachMessage20, with the white cover placed over the item button at 0.8 scale.
                // Another click drops the arrow 63 units above the item button.
                m_TeachStep = TeachStep.WaitUseItem;
                m_WaitPhaseTime = 1.0f;
                m_TeachObj.m_KeyManMsgText.text = m_UIManager.m_UILoading.GetTeachText("TeachMessage19");
                m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", true);
                StartCoroutine(WaitShowKeyManAction("Instruct", 0.1f));
                m_AudioManager.PlayBattleSE(140);
                m_StageData.SetTeachChangeTurn(false);
            }
            else if (m_TeachStep == TeachStep.WaitUseItem)
            {
                // 顯示跳過動畫
                m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", true);

                if (Input.GetMouseButtonDown(0))
                {
                    m_TeachStep = TeachStep.WaitUseItemClick1;
                    m_WaitPhaseTime = 1.0f;
                    m_TeachObj.m_KeyManMsgText.text = m_UIManager.m_UILoading.GetTeachText("TeachMessage20");
                    m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", true);
                    m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", false);
                    StartCoroutine(WaitShowKeyManAction("Instruct2", 0.1f));

                    // 顯示白色圈圈
                    m_StageData.SetTeachUseItem(true);

                    m_TeachObj.m_CoverAnimator.SetBool("CoverSide", true);
                    m_TeachObj.m_CoverObject.GetComponent<RectTransform>().localScale = new Vector3(0.8f, 0.8f, 0.8f);
                    m_TeachObj.m_CoverAnimator.transform.position = m_UIManager.m_UIBattle.m_ItemBtnObject.transform.position;
                }
            }
            else if (m_TeachStep == TeachStep.WaitUseItemClick1)
            {
                // 顯示跳過動畫
                m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", true);

                if (Input.GetMouseButtonDown(0))
                {
                    // The arrow is only set up if it isn't already down. Either way, the step
                    // moves on to waiting for the item panel to show.
                    if (!m_TeachObj.m_ArrowAnimator.GetBool("Down"))
                    {
                        m_TeachObj.m_KeyManMsgText.text = "";
                        m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", false);
                        m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", false);

                        m_TeachObj.m_CoverObject.transform.GetChild(0).GetChild(0).GetComponent<Image>().raycastTarget = false;
                        m_TeachObj.m_ArrowAnimator.SetBool("Down", true);

                        // 設置旗標特效位置
                        Vector3 newPos = new Vector3(0.0f, 63.0f, 0.0f);
                        m_TeachObj.m_ArrowObject.transform.position = m_UIManager.m_UIBattle.m_ItemBtnObject.transform.position;
                        m_TeachObj.m_ArrowObject.transform.localPosition += newPos;
                        m_TeachObj.m_KeyManMsgText.text = "";
                        m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", false);
                    }
                    m_TeachStep = TeachStep.WaitUseItemClick2;

                }
            }
            else if (m_TeachStep == TeachStep.WaitUseItemClick2)
            {
                // When the item panel shows, the tutorial moves to the clear-all step and the
                // phase goes to WaitItemEffect, which comes back here through m_WaitItemPhase. The
                // cover and arrow are reset, and m_SaveWaitTime is restored.
                if (m_WaitGoToPhase == StagePhaseList.Idle && m_StageData.IsItemShow().Item1)
                {
                    AnalyticsService.Instance.SendEvent(Event.Tutorial, 8);
                    // Orb turning stays off while the item plays.
                    m_StageData.SetTurnOrbFlag(false);
                    m_TeachStep = TeachStep.WaitTurnOrbClear;
                    m_WaitItemPhase = StagePhaseList.PlayerTurnStart;
                    m_WaitGoToPhase = StagePhaseList.WaitItemEffect;

                    m_SaveWaitTime = m_WaitLostTimeOut;

                    m_TeachObj.m_CoverObject.transform.GetChild(0).GetChild(0).GetComponent<Image>().raycastTarget = true;
                    m_TeachObj.m_CoverAnimator.SetBool("CoverSide", false);
                    m_TeachObj.m_ArrowAnimator.SetBool("Down", false);
                    m_TeachObj.m_ArrowObject.GetComponent<RectTransform>().localPosition = new Vector3(0.0f, 0.0f);
                }
            }
            else
            {
                // 減少延遲
                if (m_DetectDelay > 0)
                {
                    // Counts down the 0.1-second gap between accepted orb picks.
                    m_DetectDelay -= Time.deltaTime;
                }

                if (m_StageData.IsPlayerTurn())
                {
                    // 教學關
                    if (m_TeachObj.m_KeyManInOutAnimator.GetBool("InOut"))
                    {
                        // Any key man message still on screen can be dismissed by a click here.
                        // The same click can also satisfy a scripted step below in this frame.
                        m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", true);
                        if (Input.GetMouseButtonDown(0))
                        {
                            m_TeachObj.m_KeyManMsgText.text = "";
                            m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", false);
                            m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", false);
                        }
                    }

                    // Scripted chain: WaitAddAction shows TeachMessage15. WaitRoleAttack and
                    // WaitPlayerAttack call CheckTeachOrb after their two scripted picks.
                    // WaitTurnOrbLast ends the script at WaitTeachEnd.
                    if (m_TeachStep == TeachStep.WaitAddAction)
                    {
                        // 顯示跳過動畫
                        m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", true);

                        if (Input.GetMouseButtonDown(0))
                        {
                            m_TeachStep = TeachStep.WaitRoleAttack;
                            m_WaitPhaseTime = 1.0f;

                            m_TeachObj.m_KeyManMsgText.text = m_UIManager.m_UILoading.GetTeachText("TeachMessage15");
                            m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", true);
                            m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", false);

                            m_AudioManager.PlayBattleSE(133);

                            StartCoroutine(WaitShowKeyManAction("Happy", 0.1f));
                        }
                    }
                    else if (m_TeachStep == TeachStep.WaitRoleAttack)
                    {
                        // 顯示跳過動畫
                        m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", true);

                        if (Input.GetMouseButtonDown(0))
                        {
                            m_TeachStep = TeachStep.WaitTurnOrbThree;
                            // A three-second pause follows before the next scripted pick is
                            // offered.
                            m_WaitPhaseTime = 3.0f;
                            m_PlayerCharacter.CheckTeachOrb();
                            m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", false);
                        }
                    }
                    else if (m_TeachStep == TeachStep.WaitPlayerAttack)
                    {
                        // 顯示跳過動畫
                        m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", true);

                        if (Input.GetMouseButtonDown(0))
                        {
                            m_TeachStep = TeachStep.WaitShowChangeTurnRule1;
                            m_PlayerCharacter.CheckTeachOrb();
                            m_WaitPhaseTime = 2.0f;
                            m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", false);
                        }
                    }
                    else if (m_TeachStep == TeachStep.WaitTurnOrbLast)
                    {
                        // 顯示跳過動畫
                        m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", true);

                        if (Input.GetMouseButtonDown(0))
                        {
                            m_TeachStep = TeachStep.WaitTeachEnd;
                            m_PlayerCharacter.CheckTeachOrb();
                            m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", false);
                        }
                    }
                    else if (m_TeachStep == TeachStep.WaitShowChangeTurnRule1)
                    {
                        // The rule steps put the cover over the player point display, shifted by a
                        // fixed offset and scaled to 1.2, then show TeachMessage17 and
                        // TeachMessage18.
                        m_TeachObj.m_CoverAnimator.SetBool("CoverSide", true);
                        Vector3 pos = new Vector3(2f, -5.5165f, 0.0f);
                        m_TeachObj.m_CoverAnimator.transform.position = m_UIManager.m_UIBattle.m_PlayerPointObject.transform.position;
                        m_TeachObj.m_CoverAnimator.transform.localPosition += pos;
                        m_TeachObj.m_CoverObject.GetComponent<RectTransform>().localScale = new Vector3(1.2f, 1.2f, 1.2f);

                        m_TeachStep = TeachStep.WaitShowChangeTurnRule2;
                        m_WaitPhaseTime = 1.0f;
                        m_TeachObj.m_KeyManMsgText.text = m_UIManager.m_UILoading.GetTeachText("TeachMessage17");
                        m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", true);
                        StartCoroutine(WaitShowKeyManAction("Instruct", 0.1f));
                    }
                    else if (m_TeachStep == TeachStep.WaitShowChangeTurnRule2)
                    {
                        // 顯示跳過動畫
                        m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", true);

                        if (Input.GetMouseButtonDown(0))
                        {
                            m_TeachStep = TeachStep.WaitClickTurnButton1;
                            m_WaitPhaseTime = 1.0f;
                            m_TeachObj.m_KeyManMsgText.text = m_UIManager.m_UILoading.GetTeachText("TeachMessage18");
                            m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", true);
                            m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", false);
                            StartCoroutine(WaitShowKeyManAction("Instruct2", 0.1f));
                        }
                    }
                    else if (m_TeachStep == TeachStep.WaitClickTurnButton1)
                    {
                        if (Input.GetMouseButtonDown(0))
                        {
                            if (!m_TeachObj.m_ArrowAnimator.GetBool("Up"))
                            {
                                // Turning off raycasts on the cover image stops it from blocking
                                // clicks. The arrow is placed by the player point display and
                                // rotated 55 degrees, and SetTeachChangeTurn(true) turns on the
                                // tutorial change-turn prompt.
                                m_TeachObj.m_CoverObject.transform.GetChild(0).GetChild(0).GetComponent<Image>().raycastTarget = false;
                                m_TeachObj.m_ArrowAnimator.SetBool("Up", true);

                                // 設置旗標特效位置
                                Vector3 newPos = new Vector3(92.1f, -69.2f, 0.0f);
                                m_TeachObj.m_ArrowObject.transform.position = m_UIManager.m_UIBattle.m_PlayerPointObject.transform.position;
                                m_TeachObj.m_ArrowObject.transform.localPosition += newPos;
                                m_TeachObj.m_ArrowObject.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0.0f, 0.0f, 55f);
                                m_StageData.SetTeachChangeTurn(true);
                            }
                            m_TeachStep = TeachStep.WaitClickTurnButton2;
                        }
                    }
                    else if (m_TeachStep == TeachStep.WaitClickTurnButton2)
                    {
                        // Clicking change turn ends this turn through PlayerCallPhaseEnd, then
                        // resets the cover and arrow.
                        if (m_StageData.IsChangeTurnClick())
                        {
                            AnalyticsService.Instance.SendEvent(Event.Tutorial, 5);
                            m_TeachStep = TeachStep.WaitShakeDiceSecond;
                            PlayerCallPhaseEnd();
                            m_TeachObj.m_CoverObject.transform.GetChild(0).GetChild(0).GetComponent<Image>().raycastTarget = true;
                            m_TeachObj.m_CoverAnimator.SetBool("CoverSide", false);
                            m_TeachObj.m_ArrowAnimator.SetBool("Up", false);

                            RectTransform rect = m_TeachObj.m_ArrowObject.GetComponent<RectTransform>();
                            rect.localPosition = new Vector3(0.0f, 10.0f);
                            rect.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
                        }
                    }
                    else
                    {
                        // 啟動技能的按鈕檢查
                        if (m_StageData.IsChangeTurnClick())
                        {
                            // Outside the scripted steps, the change-turn button ends the turn
                            // directly.
                            PlayerCallPhaseEnd();
                        }

                        // Keeps one discover request in flight. A new orb ID is sent only when
                        // none is pending, and the pending ID is cleared once m_TurnOrbID is set
                        // and CheckReceiveSendOrb accepts it.
                        if (m_SendDiscovedID == -1)
                        {
                            if (m_StageData.GetNowSendOrbID() != -1)
                            {
                                m_SendDiscovedID = m_StageData.GetNowSendOrbID();
                                m_BattleEventProc.RequestDiscoverOrb(m_SendDiscovedID);
                            }
                        }
                        else if (m_TurnOrbID != -1 && (m_StageData.CheckReceiveSendOrb(m_TurnOrbID) == true))
                        {
                            m_SendDiscovedID = -1;
                            m_TurnOrbID = -1;
                        }

                        // 確定已經發送封包，切換Phase
                        if (m_isWaitRoundEnd)
                        {
                            // The turn only moves to PlayerTurnEnd once no attack value is
                            // pending, every orb reply is in, and no other phase move has been
                            // queued this frame.
                            if (m_SubHealth == -1 && m_StageData.IsOrbReceiveComplete() && m_WaitGoToPhase == StagePhaseList.Idle)
                            {
                                m_isWaitRoundEnd = false;
                                m_WaitGoToPhase = StagePhaseList.PlayerTurnEnd;
                            }
                        }
                        else
                        {
                            // A pick needs the pick gap to have elapsed, no item panel showing,
                            // orb turning allowed, no pause, and fewer than two orbs already
                            // selected.
                            if (m_DetectDelay <= 0 && m_StageData.IsItemShow().Item1 == false && m_StageData.CanTurnOrbFlag() && !m_StageData.IsInPause() && m_PlayerCharacter.m_PlayerCurrentSelectOrb.Count < 2)
                            {
                                int checkID = -1;
                                if (m_TeachStep == TeachStep.WaitTurnOrbOne)
                                {
                                    // The arrow points at the fixed orb for each scripted step:
                                    // index 4, then 5, then 2, then 6.
                                    m_ArrowAnimator.transform.position = m_OrbManager.m_OrbAry[4].transform.position;
                                    m_ArrowAnimator.transform.localScale = new Vector3(40.0f, 40.0f, 40.0f);
                                    m_ArrowAnimator.SetBool("InOut", true);
                                }
                                else if (m_TeachStep == TeachStep.WaitTurnOrbTwo)
                                {
                                    m_ArrowAnimator.transform.position = m_OrbManager.m_OrbAry[5].transform.position;
                                    m_ArrowAnimator.transform.localScale = new Vector3(40.0f, 40.0f, 40.0f);
                                    m_ArrowAnimator.SetBool("InOut", true);
                                }
                                else if (m_TeachStep == TeachStep.WaitTurnOrbThree)
                                {
                                    m_ArrowAnimator.transform.position = m_OrbManager.m_OrbAry[2].transform.position;
                                    m_ArrowAnimator.transform.localScale = new Vector3(40.0f, 40.0f, 40.0f);
                                    m_ArrowAnimator.SetBool("InOut", true);
                                }
                                else if (m_TeachStep == TeachStep.WaitTurnOrbFour)
                                {
                                    m_ArrowAnimator.transform.position = m_OrbManager.m_OrbAry[6].transform.position;
                                    m_ArrowAnimator.transform.localScale = new Vector3(40.0f, 40.0f, 40.0f);
                                    m_ArrowAnimator.SetBool("InOut", true);
                                }
                                else if (m_TeachStep == TeachStep.WaitTurnOrbClear)
                                {
                                    // Hint for the clear step. With nothing selected it is the
                                    // first covered orb in array order; with one selected it is
                                    // the first covered orb of the same type. checkID stays -1
                                    // when none fits, and then no arrow is shown.
                                    if (m_PlayerCharacter.m_PlayerCurrentSelectOrb.Count == 0)
                                    {
                                        for (int i = 0; i < m_OrbManager.m_OrbAry.Length; i++)
                                        {
                                            if (m_OrbManager.m_OrbAry[i].CurrentState == OrbSE.OrbStateList.Covered)
                                            {
                                                checkID = m_OrbManager.m_OrbAry[i].m_OrbID;
                                                break;
                                            }
                                        }
                                    }

                                    if (m_PlayerCharacter.m_PlayerCurrentSelectOrb.Count == 1)
                                    {
                                        for (int i = 0; i < m_OrbManager.m_OrbAry.Length; i++)
                                        {
                                            if (m_OrbManager.m_OrbAry[i].CurrentState == OrbSE.OrbStateList.Covered)
                                            {
                                                if (m_OrbManager.m_OrbAry[i].OrbType == m_PlayerCharacter.m_PlayerCurrentSelectOrb[0].OrbType)
                                                {
                                                    checkID = m_OrbManager.m_OrbAry[i].m_OrbID;
                                                    break;
                                                }
                                            }
                                        }
                                    }

                                    if (checkID != -1)
                                    {
                                        m_ArrowAnimator.transform.position = m_OrbManager.m_OrbAry[checkID].transform.position;
                                        m_ArrowAnimator.transform.localScale = new Vector3(40.0f, 40.0f, 40.0f);
                                        m_ArrowAnimator.SetBool("InOut", true);
                                    }
                                }

                                // 選定 Orb
                                RaycastHit hit;
                                if (Input.GetMouseButtonDown(0))
                                {
                                    // A click casts a ray from the scene camera. Only a hit on an
                                    // Orb-tagged collider whose orb is still covered counts.
                                    Ray ray = m_SceneCamera.ScreenPointToRay(Input.mousePosition);
                                    if (Physics.Raycast(ray, out hit) && hit.collider.tag == "Orb")
                                    {
                                        // 有清除才能按
                                        var objectOrb = hit.collider.gameObject.GetComponent<OrbSE>();
                                        if (objectOrb.CurrentState == OrbSE.OrbStateList.Covered)
                                        {
                                            if (m_TeachStep == TeachStep.WaitTurnOrbOne)
                                            {
                                                // A scripted step accepts only its own orb ID, so
                                                // clicking any other covered orb does nothing. Each
                                                // accepted pick selects the orb, queues it with
                                                // AddSendOrb and hides the arrow.
                                                if (objectOrb.m_OrbID == 4)
                                                {
                                                    m_TeachStep = TeachStep.WaitTurnOrbTwo;
                                                    m_DetectDelay = 0.1f;
                                                    m_PlayerCharacter.TeachSelectOrb(objectOrb);
                                                    m_StageData.AddSendOrb(objectOrb.m_OrbID);
                                                    m_ArrowAnimator.SetBool("InOut", false);
                                                    AnalyticsService.Instance.SendEvent(Event.Tutorial, 4);
                                                }
                                            }
                                            else if (m_TeachStep == TeachStep.WaitTurnOrbTwo)
                                            {
                                                if (objectOrb.m_OrbID == 5)
                                                {
                                                    m_TeachStep = TeachStep.WaitAddAction;
                                                    m_DetectDelay = 0.1f;
                                                    m_WaitPhaseTime = 1.0f;
                                                    m_PlayerCharacter.TeachSelectOrb(objectOrb);
                                                    m_StageData.AddSendOrb(objectOrb.m_OrbID);
                                                    m_TeachObj.m_KeyManMsgText.text = m_UIManager.m_UILoading.GetTeachText("TeachMessage14");
                                                    m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", true);
                                                    StartCoroutine(WaitShowKeyManAction("Instruct", 0.1f));

                                                    m_AudioManager.PlayBattleSE(139);
                                                    m_ArrowAnimator.SetBool("InOut", false);

                                                }
                                            }
                                            else if (m_TeachStep == TeachStep.WaitTurnOrbThree)
                                            {
                                                if (objectOrb.m_OrbID == 2)
                                                {
                                                    m_TeachStep = TeachStep.WaitTurnOrbFour;
                                                    m_DetectDelay = 0.1f;
                                                    m_PlayerCharacter.TeachSelectOrb(objectOrb);
                                                    m_StageData.AddSendOrb(objectOrb.m_OrbID);
                                                    m_ArrowAnimator.SetBool("InOut", false);
                                                }
                                            }
                                            else if (m_TeachStep == TeachStep.WaitTurnOrbFour)
                                            {
                                                if (objectOrb.m_OrbID == 6)
                                                {
                                                    m_TeachStep = TeachStep.WaitPlayerAttack;
                                                    m_DetectDelay = 0.1f;
                                                    m_WaitPhaseTime = 1.0f;
                                                    m_PlayerCharacter.TeachSelectOrb(objectOrb);
                                                    m_StageData.AddSendOrb(objectOrb.m_OrbID);
                                                    m_TeachObj.m_KeyManMsgText.text = m_UIManager.m_UILoading.GetTeachText("TeachMessage16");
                                                    m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", true);
                                                    StartCoroutine(WaitShowKeyManAction("Instruct2", 0.1f));
                                                    m_ArrowAnimator.SetBool("InOut", false);
                                                }
                                            }
                                            else if (m_TeachStep == TeachStep.WaitTurnOrbClear)
                                            {
                                                // The hint search is repeated here, so the click is
                                                // checked against the same orb the arrow shows.
                                                if (m_PlayerCharacter.m_PlayerCurrentSelectOrb.Count == 0)
                                                {
                                                    for (int i = 0; i < m_OrbManager.m_OrbAry.Length; i++)
                                                    {
                                                        if (m_OrbManager.m_OrbAry[i].CurrentState == OrbSE.OrbStateList.Covered)
                                                        {
                                                            checkID = m_OrbManager.m_OrbAry[i].m_OrbID;
                                                            break;
                                                        }
                                                    }
                                                }

                                                if (m_PlayerCharacter.m_PlayerCurrentSelectOrb.Count == 1)
                                                {
                                                    for (int i = 0; i < m_OrbManager.m_OrbAry.Length; i++)
                                                    {
                                                        if (m_OrbManager.m_OrbAry[i].CurrentState == OrbSE.OrbStateList.Covered)
                                                        {
                                                            if (m_OrbManager.m_OrbAry[i].OrbType == m_PlayerCharacter.m_PlayerCurrentSelectOrb[0].OrbType)
                                                            {
                                                                checkID = m_OrbManager.m_OrbAry[i].m_OrbID;
                                                                break;
                                                            }
                                                        }
                                                    }
                                                }

                                                if (checkID != -1 && objectOrb.m_OrbID == checkID)
                                                {
                                                    m_DetectDelay = 0.1f;

                                                    // When exactly one covered orb is left, only the
                                                    // selection is made. Otherwise CheckTeachOrb follows
                                                    // the selection.
                                                    if (m_OrbManager.CheckCoverdOrbCount() == 1)
                                                    {
                                                        m_PlayerCharacter.TeachSelectOrb(objectOrb);
                                                    }
                                                    else
                                                    {
                                                        m_PlayerCharacter.TeachSelectOrb(objectOrb);
                                                        m_PlayerCharacter.CheckTeachOrb();
                                                    }
                                                    
                                                    m_StageData.AddSendOrb(objectOrb.m_OrbID);
                                                    m_ArrowAnimator.SetBool("InOut", false);
                                                }

                                                // Once no covered orb is left, the script moves to
                                                // WaitTurnOrbLast and shows TeachMessage21.
                                                if (m_OrbManager.CheckCoverdOrbCount() == 0)
                                                {
                                                    m_TeachStep = TeachStep.WaitTurnOrbLast;
                                                    m_WaitPhaseTime = 1.0f;

                                                    m_TeachObj.m_KeyManMsgText.text = m_UIManager.m_UILoading.GetTeachText("TeachMessage21");
                                                    m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", true);
                                                    m_AudioManager.PlayBattleSE(131);
                                                    StartCoroutine(WaitShowKeyManAction("Happy", 0.1f));
                                                    AnalyticsService.Instance.SendEvent(Event.Tutorial, 9);
                                                }
                                            }
                                            else
                                            {
                                                // Steps without a script, such as WaitTeachEnd,
                                                // accept any covered orb.
                                                m_DetectDelay = 0.1f;
                                                m_PlayerCharacter.TeachSelectOrb(objectOrb);
                                                m_PlayerCharacter.CheckTeachOrb();
                                                m_StageData.AddSendOrb(objectOrb.m_OrbID);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // 如果敵方有發送表示意思，則不檢查get就扣血
                    if (m_TurnOrbID != -1 && m_StageData.CanTurnOrbFlag())
                    {
                        // Enemy turn: a reported orb is flipped only when the enemy can afford it.
                        // That means more than 0 action points with one orb already selected, or
                        // more than 1 with none. For example, 1 point and an empty selection is
                        // refused.
                        bool isCanAttack = false;

                        if (m_EnemyCharacter.m_PlayerCurrentSelectOrb.Count == 1)
                        {
                            if (m_EnemyCharacter.m_CurrentActionPoint > 0)
                            {
                                isCanAttack = true;
                            }
                        }
                        else if (m_EnemyCharacter.m_PlayerCurrentSelectOrb.Count == 0)
                        {
                            if (m_EnemyCharacter.m_CurrentActionPoint > 1)
                            {
                                isCanAttack = true;
                            }
                        }

                        if (isCanAttack && !m_StageData.IsGameOver())
                        {
                            // The orb is flipped locally, the discover request is sent and the ID
                            // is cleared, so each reported orb is handled once.
                            m_EnemyCharacter.TeachSelectOrb(m_OrbManager.m_OrbAry[m_TurnOrbID]);
                            m_EnemyCharacter.CheckTeachOrb();
                            m_BattleEventProc.RequestDiscoverOrb(m_TurnOrbID);
                            m_TurnOrbID = -1;
                            m_UIManager.m_UIBattle.SetThinkingMessage("", true, false);
                        }
                    }

                    // 如果已經將指令結束掉了還沒收到封包時，先預設扣除血量
                    if (!m_isTurnOrb && m_SubHealth >= 0)
                    {
                        // Applies the pending attack value to the enemy character. It removes
                        // m_SaveActionPoint action points and m_SubHealth health, with health
                        // clamped at 0, then sets m_SubHealth to -1 and m_isTurnOrb to true so
                        // this runs once.
                        m_EnemyCharacter.m_CurrentActionPoint -= m_EnemyCharacter.m_SaveActionPoint;
                        m_EnemyCharacter.m_CurrentHealthPoint -= m_SubHealth;
                        if (m_EnemyCharacter.m_CurrentHealthPoint < 0)
                        {
                            m_EnemyCharacter.m_CurrentHealthPoint = 0;
                        }
                        m_SubHealth = -1;
                        CheckGameOver();

                        // 讓程式可以進行而不會被卡住
                        m_isTurnOrb = true;
                    }

                    // A round end from the enemy ends this turn. The move to PlayerTurnEnd still
                    // waits for the attack value to be cleared.
                    if (m_isEnemyRoundEnd)
                    {
                        PlayerCallPhaseEnd();
                    }

                    if (m_isWaitRoundEnd && m_SubHealth == -1 && m_WaitGoToPhase == StagePhaseList.Idle)
                    {
                        m_isWaitRoundEnd = false;
                        m_WaitGoToPhase = StagePhaseList.PlayerTurnEnd;
                    }
                }
            }
        }

        // 檢視血量來設定低血量音樂（這是雙方的）
        CheckLowHealthMusic();

        // 等待切換時間到後才跳出phase
        if (m_WaitGoToPhase != StagePhaseList.Idle)
        {
            // Applied once, at the end of the frame, so only the last target set during this frame
            // is used.
            ChangePhase(m_WaitGoToPhase);
        }
    }

    // 玩家回合結束
    void PlayerTurnEndPhaseUpdate()
    {
        // Ends a turn within a single frame. It covers and clears the active side's selection,
        // chooses GameOver, SetOrbs or WaitChangeTurn as m_WaitNextPhase, and goes to WaitEffect,
        // which enters that phase once effects stop.
        if (IsExitGame()) return;

        var player = m_StageData.GetActivePlayer();
        if (IsFirstTime)
        {
            m_StageData.SetTurnOrbFlag(false);
        }

        // 將已選擇的印章選項設為空
        foreach (OrbSE i in player.m_PlayerCurrentSelectOrb)
        {
            i.SetCovered();
        }
        player.m_PlayerCurrentSelectOrb.Clear();

        // 檢查遊戲有沒有結束
        if (m_StageData.IsGameOver())
        {
            // The game-over flag is cleared here, and the choice is carried on by m_WaitNextPhase
            // instead.
            m_StageData.SetGameOver(false);
            m_WaitNextPhase = StagePhaseList.GameOver;
        }
        // 如果所有的印章都消除乾淨了重覆進入抽卡片
        else if (m_OrbManager.IsAllOrbDisabled())
        {
            // When every orb is disabled, play goes back to SetOrbs, which resets and covers the
            // orbs.
            m_WaitNextPhase = StagePhaseList.SetOrbs;
        }
        // 結束後進行切換回合階段
        else
        {
            m_WaitNextPhase = StagePhaseList.WaitChangeTurn;
        }
        ChangePhase(StagePhaseList.WaitEffect);
    }

    // 遊戲結束
    void GameOverPhaseUpdate()
    {
        // Plays the ending once effects stop. The sequence is: wait 1.5 s, hide the battle UI,
        // wait 2 s, start the camera shake loop with a looping sound, wait 2 s, show
        // TeachMessage22 from the enemy. The player then clicks through TeachMessage23 from the
        // key man before Release.
        if (IsExitGame()) return;

        if (m_EffProc.IsEffectPlaying() == false)
        {
            // IsFirstTime is only read once effects stop, so the setup runs on that frame even if
            // the phase began while effects were still playing.
            if (IsFirstTime)
            {
                m_UIManager.m_UIBattle.CloseIconInfo();
                m_StageData.SetTurnOrbFlag(false);
                m_GameOverPhaseUpdateDelay = 1.5f;
                m_ResultStep = 0;
            }

            if (m_ResultStep == 0)
            {
                m_GameOverPhaseUpdateDelay -= Time.deltaTime;
                if (m_GameOverPhaseUpdateDelay <= 0)
                {
                    m_ResultStep = 1;
                    m_GameOverPhaseUpdateDelay = 2.0f;
                    m_UIManager.m_UIBattle.PlayBattleUIInOut(false);
                }
            }

            if (m_ResultStep == 1)
            {
                m_GameOverPhaseUpdateDelay -= Time.deltaTime;
                if (m_GameOverPhaseUpdateDelay <= 0)
                {
                    m_ResultStep = 2;
                    m_GameOverPhaseUpdateDelay = 2.0f;
                    // Sound 40 is started in looping mode alongside the camera's Shock_Loop
                    // trigger.
                    m_CamAnimator.SetTrigger("Shock_Loop");
                    m_AudioManager.PlayLoopEffect(40, true);
                }
            }

            if (m_ResultStep == 2)
            {
                m_GameOverPhaseUpdateDelay -= Time.deltaTime;
                if (m_GameOverPhaseUpdateDelay <= 0)
                {
                    m_ResultStep = 3;
                    m_GameOverPhaseUpdateDelay = 1.0f;
                    m_TeachObj.m_EnemyMsgText.text = m_UIManager.m_UILoading.GetTeachText("TeachMessage22");
                    m_TeachObj.m_EnemyMsgAnimator.SetBool("InOut", true);
                    m_TeachObj.m_EnemyMsgObject.transform.GetChild(0).localPosition = new Vector3(-35.6f, 0.0f, 0.0f);
                }
            }

            if (m_ResultStep == 3)
            {
                m_GameOverPhaseUpdateDelay -= Time.deltaTime;
                if (m_GameOverPhaseUpdateDelay <= 0)
                {
                    // 顯示跳過動畫
                    m_TeachObj.m_EnemySkipAnimator.SetBool("InOut", true);

                    if (Input.GetMouseButtonDown(0))
                    {
                        m_ResultStep = 4;
                        m_GameOverPhaseUpdateDelay = 1.0f;
                        m_TeachObj.m_EnemyMsgText.text = "";
                        m_TeachObj.m_EnemyMsgAnimator.SetBool("InOut", false);
                        m_TeachObj.m_KeyManMsgText.text = m_UIManager.m_UILoading.GetTeachText("TeachMessage23");
                        m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", true);
                        m_TeachObj.m_EnemySkipAnimator.SetBool("InOut", false);

                        m_AudioManager.PlayBattleSE(134);

                        StartCoroutine(WaitShowKeyManAction("Scare", 0.1f));
                    }
                }

            }

            if (m_ResultStep == 4)
            {
                m_GameOverPhaseUpdateDelay -= Time.deltaTime;
                if (m_GameOverPhaseUpdateDelay <= 0)
                {
                    // 顯示跳過動畫
                    m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", true);

                    if (Input.GetMouseButtonDown(0))
                    {
                        m_ResultStep = 5;
                        m_GameOverPhaseUpdateDelay = 1.0f;
                        m_TeachObj.m_KeyManMsgText.text = "";
                        m_TeachObj.m_KeyManInOutAnimator.SetBool("InOut", false);
                        m_TeachObj.m_KeyManSkipAnimator.SetBool("InOut", false);
                        ChangePhase(StagePhaseList.Release);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fires the named trigger on the key man animator after _DelayTime seconds. Every caller here
    /// passes 0.1.
    /// </summary>
    IEnumerator WaitShowKeyManAction(string action, float _DelayTime)
    {
        yield return new WaitForSeconds(_DelayTime);
        m_TeachObj.m_KeyManAnimator.SetTrigger(action);
    }

    // 內容釋放
    bool m_isEndTeachBattle = false;
    /// <summary>
    /// m_isEndTeachBattle starts the black fade once, and m_isReturnStartPage chooses the start
    /// page over the lobby.
    /// </summary>
    bool m_isReturnStartPage = false;
    void ReleasePhaseUpdate()
    {
        // First frame: sends the tutorial-progress request and arms a timeout with Invoke.
        // Whichever of the reply or the timeout acts decides how the battle ends.
        if (IsFirstTime)
        {
            AnalyticsService.Instance.SendEvent(Event.TutorialComplete);
            // 通知server教學戰鬥進度
            m_isReturnStartPage = false;
            m_isEndTeachBattle = false;
            MonoSingleton<SocketNetManager>.Instance.RequestTutorialProgress(TutorialProgress.TutorialProgressBattle, RequestTutorialProgressReaction);
            Invoke("RequestTutorialProgressTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
            MonoSingleton<UIManager>.Instance.m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"));
            MonoSingleton<UIManager>.Instance.m_UILoading.ShowCoverMask();
        }

        // 進入轉場畫面
        if (m_isEndTeachBattle)
        {
            // The flag is cleared right away, so the fade is started only once.
            m_UIManager.m_UILoading.BlackScreenFadeIn();

            m_isEndTeachBattle = false;
        }

        // Teardown runs once the fade is complete. Switching to Idle then stops Update from
        // calling this method again.
        if (m_UIManager.m_UILoading.IsBlackScreenFadeInComplete())
        {
            // 釋放相關物件
            m_PlayerCharacter.ReleaseCharacters();
            m_EnemyCharacter.ReleaseCharacters();

            m_EffProc.ReleaseAllEffecct();
            m_ModelManager.ReleaseAllModel();
            m_UIManager.Release();
            m_SceneManager.Release();
            m_AudioManager.Stop();

            // Removes the same twelve handlers added in Start, then releases all events on the
            // process.
            m_BattleEventProc.OnRequestSendPhaseSuccess -= ReceiveChangePhaseSuccess;
            m_BattleEventProc.OnRequestDiscoverOrbSuccess -= ReceiveDiscovedSuccess;
            m_BattleEventProc.OnRequestEndRoundSuccess -= ReceiveRoundEndSuccess;
            m_BattleEventProc.OnRequestUseItemSuccess -= ReceiveUseItemSuccess;
            m_BattleEventProc.OnRequestAttackSuccess -= ReceiveAttackSuccess;
            m_BattleEventProc.OnGetEnemyDiscoverOrb -= ReceiveEnemyDiscoved;
            m_BattleEventProc.OnGetEnemyEndRound -= ReceiveEnemyRoundEnd;
            m_BattleEventProc.OnGetRatioResponse -= ReceiveRandomValue;
            m_BattleEventProc.OnGetEnemyAttack -= ReceiveEnemyAttack;
            m_BattleEventProc.OnGetEnemyPhaseIndex -= GetEnemyPhase;
            m_BattleEventProc.OnGetEnemyUseItem -= GetEnemyUseItem;
            m_BattleEventProc.OnGetDice -= ReceiveDiceValue;
            m_BattleEventProc.ReleaseAllEvent();
            // The start-page route also releases the data tables and audio, disconnects the socket
            // and loads the StartPage level. Otherwise the stage changes to the lobby.
            if (m_isReturnStartPage == true)
            {
                m_StageData.SetCurrentPhase(StagePhaseList.Idle);
                MonoSingleton<DataTable>.Instance.Release();
                m_AudioManager.Release();
                MonoSingleton<SocketNetManager>.Instance.DisconnectFromServer();

                m_StageManager.ChangeStage(StageManager.StageList.None, false);
                MonoSingleton<ResourceManager>.Instance.LoadLevelAsync("StartPage",false, null);
            }
            else
            {
                m_StageManager.ChangeStage(StageManager.StageList.LobbyStage, true);
                m_StageData.SetCurrentPhase(StagePhaseList.Idle);
                m_UIManager.m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"));
            }
        }
    }

    // 教學進度回應CallBack
    void RequestTutorialProgressReaction(AdvanceTutorialProgressRes _RespPak)
    {
        // Hides the loading UI, then acts only if the timeout is still pending, which means the
        // reply arrived first. A reply after the timeout has fired changes nothing more.
        MonoSingleton<UIManager>.Instance.m_UILoading.CloseCoverMask();
        MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
        // 取消timeout重試
        if (IsInvoking("RequestTutorialProgressTimeoutAction"))
        {
            CancelInvoke("RequestTutorialProgressTimeoutAction");
            // 進行新進度修改
            if (_RespPak.status_code == 1 && _RespPak.new_tutorial_phase >= 0 && _RespPak.new_tutorial_phase <= 5)
            {
                // Accepted when status_code is 1 and new_tutorial_phase is between 0 and 5; for
                // example, phase 3 is stored as the player's progress and the battle ends toward
                // the lobby. Any other reply shows an error message, and closing it ends toward
                // the start page.
                MonoSingleton<Player>.Instance.m_TutorialProgress = (TutorialProgress)_RespPak.new_tutorial_phase;
                m_isEndTeachBattle = true;
                m_isReturnStartPage = false;
                m_isEndTeachBattle = true;
            }
            else
            {
                // 顯示錯誤訊息
                MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("StatusCode-21"), false, CheckCloseAction);
            }
        }
    }

    // Timeout 機制 : 如果n秒還沒收到回應，就打通知問使用者要不要進行 RequestTutorialProgress 再試一次
    void RequestTutorialProgressTimeoutAction()
    {
        // Runs if no reply arrives within timeoutSetting seconds. It hides the loading UI and asks
        // whether to retry.
        MonoSingleton<UIManager>.Instance.m_UILoading.HideSmallLoading();
        MonoSingleton<UIManager>.Instance.m_UILoading.CloseCoverMask();
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowCheckMsg(LanguageParser.GetText("StatusCode-18"), false, CheckYesAction, CheckNoAction, null, null, true, "Yes", "No");
    }

    // 要請Server再試一次
    void CheckYesAction()
    {
        // A retry repeats the request and re-arms the timeout, just as the first Release frame
        // does.
        MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();
        m_isReturnStartPage = false;
        m_isEndTeachBattle = false;
        MonoSingleton<SocketNetManager>.Instance.RequestTutorialProgress(TutorialProgress.TutorialProgressBattle, RequestTutorialProgressReaction);
        Invoke("RequestTutorialProgressTimeoutAction", MonoSingleton<DataTable>.Instance.GetOZGameSetting().timeoutSetting);
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"));
        MonoSingleton<UIManager>.Instance.m_UILoading.ShowCoverMask();
    }

    // 結束戰鬥回首頁
    void CheckNoAction()
    {
        // Declining ends the battle and returns to the start page.
        MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();
        m_isEndTeachBattle = true;
        m_isReturnStartPage = true;
    }

    /// <summary>
    /// Closing the error message also ends the battle toward the start page.
    /// </summary>
    void CheckCloseAction()
    {
        MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();
        m_isEndTeachBattle = true;
        m_isReturnStartPage = true;
    }


    // 等待封包切換Phase
    void WaitPhaseUpdate()
    {
        // Hosts the Wait phase that ChangePhase passes through. The first frame sends the target
        // phase index and, if one is owed, the end-round request. The target phase is entered only
        // after the send is acknowledged and the enemy's reported phase equals the target.
        if (IsExitGame()) return;
        // 確認是否有收到封包
        if (IsFirstTime)
        {
            m_isSendPhaseOK = false;
            m_BattleEventProc.RequestSendPhase((int)m_NextPhase);

            if (m_isSendRoundEndOK == false)
            {
                m_isSendRoundEndOK = true;
                m_BattleEventProc.RequestEndRound();
            }
        }

        if (m_isSendPhaseOK && m_EnemyPhase == m_NextPhase)
        {
            ChangePhase(m_NextPhase);
        }
    }

    // 等待特效執行
    void WaitEffectPhaseUpdate()
    {
        // Once effects stop, brings the battle UI back and requests m_WaitNextPhase, then sets
        // m_WaitNextPhase and m_isWaitChangeTurn for what follows. Because ChangePhase only parks
        // in Wait at this point, the m_isWaitChangeTurn value set below is read when Wait ends and
        // decides whether the turn flips on entry.
        if (IsExitGame()) return;

        if (m_EffProc.IsEffectPlaying() == false)
        {
            m_UIManager.m_UIBattle.PlayBattleUIInOut(true);
            ChangePhase(m_WaitNextPhase);
            m_isWaitChangeTurn = false;

            PlayerCharacter player = m_StageData.GetActivePlayer();
            // 判斷是否指向遊戲結束(敵方結束回合)
            if (m_StageData.IsEnemyTurn())
            {
                // Enemy turn: an enemy round end flips the turn and leads to WaitChangeTurn next.
                // Otherwise the enemy continues with PlayerTurnStart.
                if (m_isEnemyRoundEnd == true)
                {
                    m_isEnemyRoundEnd = false;
                    m_isWaitChangeTurn = true;
                    m_WaitNextPhase = StagePhaseList.WaitChangeTurn;
                }
                else
                {
                    m_WaitNextPhase = StagePhaseList.PlayerTurnStart;
                }
            }
            // 判斷此回合有沒有行動點數，沒有就直接跳過
            else
            {
                // Player turn: after new orbs are laid out, the turn continues only with more than
                // one point, counting current plus next. For example, 1 + 1 = 2 continues, while 1
                // + 0 flips the turn and owes an end-round request.
                int availPoint = player.m_CurrentActionPoint + player.m_NextActionPoint;
                if (m_WaitNextPhase == StagePhaseList.SetOrbs && availPoint > 1)
                {
                    m_WaitNextPhase = StagePhaseList.PlayerTurnStart;
                }
                else
                {
                    m_isWaitChangeTurn = true;
                    m_isSendRoundEndOK = false;
                    m_WaitNextPhase = StagePhaseList.WaitChangeTurn;
                }
            }
        }
    }

    /// <summary>
    /// Item effect state. m_isWaitDice waits for a dice item's roll, m_isItemActived makes the item
    /// activate once, and m_isItemShow makes ItemShow run once.
    /// </summary>
    bool m_isWaitDice = false;
    bool m_isItemActived = false;
    bool m_isItemShow = false;

    /// <summary>
    /// Plays a used item. After effects stop and a use has been confirmed, it shows the item once
    /// and activates the first or second item when the panel closes. A dice item also rolls the
    /// dice before the phase returns to m_WaitItemPhase.
    /// </summary>
    void WaitItemEffectPhaseUpdate()
    {
        if (IsExitGame()) return;

        if (IsFirstTime)
        {
            m_isItemShow = false;
            m_isItemActived = false;
        }

        if (m_EffProc.IsEffectPlaying() == false && m_isUseItemOK.Item1)
        {
            PlayerCharacter player = m_StageData.GetActivePlayer();

            // 檢核道具顯示
            if (!m_isItemShow)
            {
                // Item2 of the confirmation is handed to ItemShow.
                m_UIDiceShake.ItemShow(m_StageData.IsPlayerTurn(), m_isUseItemOK.Item2);
                m_isItemShow = true;
            }

            // 檢核道具發動
            if (!m_isItemActived && m_StageData.IsItemShow().Item1 == false)
            {
                m_isItemActived = true;
                // IsItemShow().Item2 chooses which of the two items is activated.
                if (!m_StageData.IsItemShow().Item2)
                {
                    player.m_Item.Item1.Active(SkillTriggerTiming.PlayerActive);
                }
                else
                {
                    player.m_Item.Item2.Active(SkillTriggerTiming.PlayerActive);
                }
                // A dice item clears the shake status and waits for a dice value. Only the
                // player's uses add item score.
                if (m_StageData.IsUseDiceItem())
                {
                    m_StageData.SetUseDiceItem(false);
                    m_isWaitDice = true;
                    m_StageData.SetDiceShakeStatus(false);
                    m_EffProc.PlayItemMessage(LanguageParser.GetText("ItemDice"), player, 1.0f); // 道具訊息
                    if (player == m_StageData.GetPlayer())
                    {
                        m_ScoreProcess.AddUseItemScore();
                    }
                }
                else
                {
                    // Non-dice items return right away, and m_isItemActived is cleared for the
                    // next use.
                    m_isItemActived = false;
                    ChangePhase(m_WaitItemPhase);
                }
            }

            if (m_isWaitDice)
            {
                // 執行骰子動畫
                if (m_isReceiveRandom)
                {
                    m_isReceiveRandom = false;

                    // On the player's turn the dice index is fixed at 1 before mapping. Enemy
                    // turns use the received value.
                    if (m_StageData.IsPlayerTurn())
                    {
                        m_DiceRollID = 1;
                    }

                    // Maps the index with 2 + floor(n * 16.666666 / 25), clamped to 0..5. For
                    // example, n = 1 gives 2 + floor(0.67) = 2, and n = 5 gives 2 + floor(3.33) =
                    // 5.
                    m_DiceRollID = Mathf.Clamp((2 + (int)Math.Floor(m_DiceRollID * 16.666666f / 25.0f)), 0, 5);
                    int mutCount = m_UIDiceShake.TurnDice(m_DiceRollID, m_StageData.IsPlayerTurn(), player, false);
                    if (m_StageData.IsPlayerTurn())
                    {
                        m_ScoreProcess.AddShakeSameDiceCount(mutCount);
                    }
                }

                if (m_StageData.IsDiceShakeFinish())
                {
                    m_isWaitDice = false;
                    m_StageData.SetDiceShakeStatus(false);
                    m_isItemActived = false;
                    m_EffProc.StopItemMessage(player);
                    // Only Item1 is cleared; Item2 keeps its last value.
                    m_isUseItemOK = (false, m_isUseItemOK.Item2);

                    ChangePhase(m_WaitItemPhase);
                }
            }
        }
    }
    #endregion

    #region === Check Process ===
    /// <summary>
    /// Resolves the active side's two selected orbs, so m_PlayerCurrentSelectOrb must hold at least
    /// two entries. Matching types disable both orbs, add an action point and attack with the
    /// type's character, or with character 0's last skill when no enabled orb remains. Differing
    /// types make character 0 attack, and both orbs are covered again after 0.4 s. The damage is
    /// then added to the target's m_NeedSubHealthAry, game over is checked, and the turn ends when
    /// needed.
    /// </summary>
    public void CheckSelectOrbs()
    {
        int checkStep = -1;
        PlayerCharacter player = m_PlayerCharacter;
        PlayerCharacter enermy = m_EnemyCharacter;

        // On an enemy turn the roles swap, so player is always the acting side and enermy the
        // target.
        if (m_StageData.IsEnemyTurn())
        {
            player = m_EnemyCharacter;
            enermy = m_PlayerCharacter;
        }

        // 取得類型
        TypeList[] orbTypeAry = new TypeList[] { player.m_PlayerCurrentSelectOrb[0].OrbType, player.m_PlayerCurrentSelectOrb[1].OrbType };

        // 執行攻擊
        if (orbTypeAry[0] == orbTypeAry[1])
        {
            // 成功配對消除符石
            player.m_PlayerCurrentSelectOrb[0].SetDisabled();
            player.m_PlayerCurrentSelectOrb[1].SetDisabled();
            if (m_StageData.IsPlayerTurn()) m_UIManager.m_UIBattle.m_UIActionPoint.SetActionAddFlag();

            // 增加行動點數
            player.m_CurrentActionPoint += 1;

            // 判斷是不是最後一次攻擊
            if (m_OrbManager.CheckEnableOrbCount() == 0)
            {
                if (player == m_StageData.GetPlayer())
                {
                    m_ScoreProcess.AddLastAtkScore();
                }

                // 最後一次攻擊執行終結技
                m_UIManager.m_UIBattle.PlayLastSkillUI(m_StageData.GetActivePlayer());
                player.m_OwnedCharacter[0].LastSkillActive();
                checkStep = 1;
            }
            else
            {
                // 執行攻擊
                player.m_OwnedCharacter[1 + (int)orbTypeAry[0]].Attack();
                // The character index is one past the type's enum value; for example, type value 2
                // attacks with m_OwnedCharacter[3]. Index 0 is used for the last skill and for
                // plain attacks.
                checkStep = 2;
            }

            if (player == m_StageData.GetPlayer())
            {
                m_ScoreProcess.AddPairScore();
            }

            // 移除掉紀錄中的符石ID
            MonoSingleton<StageManager>.Instance.m_AIProcess.RemoveSaveOrb(player.m_PlayerCurrentSelectOrb[0].m_OrbID);
            // Both matched orb IDs are dropped from the AI process's saved orbs before the
            // selection is cleared.
            MonoSingleton<StageManager>.Instance.m_AIProcess.RemoveSaveOrb(player.m_PlayerCurrentSelectOrb[1].m_OrbID);

            player.m_PlayerCurrentSelectOrb.Clear();
        }
        else
        {
            if (player == m_StageData.GetPlayer())
            {
                m_ScoreProcess.ResetPairCount();
            }

            // The used-action-point count is added for either side, while the pair-count reset
            // applies only to the player.
            m_ScoreProcess.AddUsedActionPoint();

            // 進行普通攻擊
            player.m_OwnedCharacter[0].Attack();

            // 顯示與設定結束
            StartCoroutine(WaitSetCover(player.m_PlayerCurrentSelectOrb[0], player.m_PlayerCurrentSelectOrb[1], 0.4f));

            // The coroutine already holds both orbs, so clearing the list now doesn't stop their
            // delayed covering.
            player.m_PlayerCurrentSelectOrb.Clear();
            checkStep = 3;
        }

        // 執行擴大攻擊力
        int mutiStep = 0;
        int pointValue = 0;
        int neededHP = 0;
        // mutiStep picks the character whose stats scale the damage: 0 for the last skill and for
        // mismatches, 1 + type for a pair. Pairs and mismatches also add stored action points; the
        // last skill does not.
        if (checkStep == 1)
        {
            mutiStep = 0;
        }
        else if (checkStep == 2)
        {
            mutiStep = 1 + (int)orbTypeAry[0];

            // 增加額外行動點數
            SkillAddActionPoint(player);
        }
        else if (checkStep == 3)
        {
            mutiStep = 0;

            // 增加額外行動點數
            SkillAddActionPoint(player);
        }

        if (checkStep != -1)
        {
            // multipleValue is the product of that character's m_AtkMultipleAry entries, one per
            // owned character; for example, {1.0, 1.2, 1.5} gives 1.8. The stage multiplier is
            // ignored on Bonus1 stages.
            float stageMulti = m_StageData.GetStageAttackMultiple();
            float multipleValue = 1.0f;
            for (int i = 0; i < player.m_OwnedCharacter.Length; i++)
            {
                multipleValue *= player.m_OwnedCharacter[mutiStep].m_AtkMultipleAry[i];
            }

            if (m_StageData.GetStagePlayKind() == StagePlayKind.Bonus1)
            {
                stageMulti = 1.0f;
            }
            
            if (player == m_EnemyCharacter)
            {
                // Enemy damage is base × stage × multiple, truncated. A last skill then scales it
                // by m_AtkMultiple plus m_AtkMultipleRange × (random draw / 100), with the
                // fraction clamped to 0..1; a draw of 40 gives 2.0 + 0.5 × 0.4 = 2.2. The flat
                // bonus is added, then the target's defenseMultiple is applied.
                pointValue = (int)(player.m_OwnedCharacter[mutiStep].m_AttackPointValue * stageMulti * multipleValue);
                if (checkStep == 1)
                {
                    float atkMulti = player.m_OwnedCharacter[0].m_AtkMultiple;

                    float atkMultyRange = player.m_OwnedCharacter[0].m_AtkMultipleRange;
                    if (atkMultyRange > 0)
                    {
                        int randomValue = m_StageData.GetRandomValue();
                        atkMulti += atkMultyRange * Mathf.Clamp((0.01f * randomValue), 0.0f, 1.0f);
                    }
                    pointValue = (int)(pointValue * atkMulti);
                }
                pointValue += player.m_OwnedCharacter[mutiStep].m_AddAtkPoint;
                neededHP = (int)((float)pointValue * enermy.m_CalcPlayerInfo.defenseMultiple);
            }
            else
            {
                // Player damage is base × stage × multiple, truncated, plus the flat bonus. A
                // result of exactly 1 skips the defense multiplier: 17 with defense 0.8 becomes
                // 13, but 1 stays 1.
                pointValue = (int)(player.m_OwnedCharacter[mutiStep].m_AttackPointValue * stageMulti * multipleValue);
                pointValue += player.m_OwnedCharacter[mutiStep].m_AddAtkPoint;
                if (pointValue != 1)
                {
                    neededHP = (int)(pointValue * enermy.m_CalcPlayerInfo.defenseMultiple);
                }
                else
                {
                    neededHP = pointValue;
                }
            }


            // Every hit removes at least 1 health.
            if (neededHP <= 0)
            {
                neededHP = 1;
            }

            // A player's last skill queues the enemy's whole current health. Every other hit
            // queues neededHP in the slot for mutiStep.
            if (checkStep == 1 && enermy == m_EnemyCharacter)
            {
                enermy.m_NeedSubHealthAry[mutiStep] += m_EnemyCharacter.m_CurrentHealthPoint;
            }
            else
            {
                enermy.m_NeedSubHealthAry[mutiStep] += neededHP;
            }

            // 判斷玩家有沒有死掉
            CheckGameOver();

            // The player's turn ends when one point or fewer remains (current plus next), when no
            // orb is enabled, or when the game is over. The enemy's turn ends only on the last two
            // conditions.
            if (m_StageData.IsPlayerTurn())
            {
                if ((player.m_CurrentActionPoint + player.m_NextActionPoint) <= 1
                    || m_OrbManager.IsAllOrbDisabled()
                    || m_StageData.IsGameOver())
                {
                    PlayerCallPhaseEnd();
                }

                if (m_StageData.IsGameOver())
                {
                    m_ScoreProcess.AddLastAttackEndGamePoint();
                }

            }
            else
            {
                if (m_OrbManager.IsAllOrbDisabled() || m_StageData.IsGameOver())
                {
                    PlayerCallPhaseEnd();
                }
            }
        }
    }

    /// <summary>
    /// Covers both orbs after _DelayTime seconds, so a mismatched pair stays visible briefly.
    /// </summary>
    IEnumerator WaitSetCover(OrbSE orb1, OrbSE orb2, float _DelayTime)
    {
        yield return new WaitForSeconds(_DelayTime);
        orb1.SetCovered();
        orb2.SetCovered();
    }
    #endregion

    /// <summary>
    /// Two-stage phase switch. From any phase other than Wait, it records the target and enters
    /// Wait, where WaitPhaseUpdate syncs it. Called from Wait, it enters the recorded target, and
    /// when m_isWaitChangeTurn is set it also flips the turn and clears m_SendDiscovedID. Both
    /// paths re-arm IsFirstTime so the entered phase runs its setup.
    /// </summary>
    void ChangePhase(StagePhaseList _TgtPhase)
    {
        // 當目前的Phase不是等待的，先切換等待Phase
        if (m_StageData.GetCurrentPhase() != StagePhaseList.Wait)
        {
            m_NextPhase = _TgtPhase;
            m_StageData.SetCurrentPhase(StagePhaseList.Wait);
        }
        else
        {

            // 判斷有沒有要切換Round
            if (m_isWaitChangeTurn)
            {
                m_StageData.SetCurrentPhase(m_NextPhase);
                m_StageData.ChangeTurn();
                m_isWaitChangeTurn = false;
                m_SendDiscovedID = -1;
            }
            else
            {
                m_StageData.SetCurrentPhase(m_NextPhase);
            }
        }

        // 環境初始化
        IsFirstTime = true;
    }

    /// <summary>
    /// Moves m_NextActionPoint into m_CurrentActionPoint, capped at GameSetting.ACTION_POINT_LIMIT,
    /// zeroes the next value and shows the skill message. For example, 3 current and 2 next under a
    /// limit of 4 gives 4. Nothing happens when next is 0 or less.
    /// </summary>
    void SkillAddActionPoint(PlayerCharacter player)
    {
        // 增加額外發動次數
        if (player.m_NextActionPoint > 0)
        {
            if ((player.m_CurrentActionPoint + player.m_NextActionPoint) > GameSetting.ACTION_POINT_LIMIT)
            {
                player.m_CurrentActionPoint = GameSetting.ACTION_POINT_LIMIT;
            }
            else
            {
                player.m_CurrentActionPoint += player.m_NextActionPoint;
            }
            player.m_NextActionPoint = 0;
            MonoSingleton<StageManager>.Instance.m_EffectProcess.PlayItemMessage(LanguageParser.GetText("SkillAP"), player, 1.0f); // 技能行動點數訊息
        }
    }

    /// <summary>
    /// Only disables the change-turn and orb-turn flags and marks the turn as ending.
    /// PlayerTurnStartPhaseUpdate makes the actual move to PlayerTurnEnd.
    /// </summary>
    void PlayerCallPhaseEnd()
    {
        m_StageData.SetChangeTurnFlag(false);
        m_StageData.SetTurnOrbFlag(false);

        // 標記等待結束此回合
        if (!m_isWaitRoundEnd)
        {
            m_isWaitRoundEnd = true;
        }
    }

    /// <summary>
    /// Sets game over when any character's health minus the sum of its queued damage is 0 or less;
    /// for example, 20 health with {5, 15} queued. A character with m_isReliveSkill clears the flag
    /// again. Because the loop follows m_PlayerAry order, the enemy's entry can clear a game over
    /// set for the player.
    /// </summary>
    public void CheckGameOver()
    {
        foreach (PlayerCharacter controlPlayer in m_PlayerAry)
        {
            // 減掉血量
            int needHealth = 0;
            foreach (int index in controlPlayer.m_NeedSubHealthAry)
            {
                needHealth += index;
            }

            if ((controlPlayer.m_CurrentHealthPoint - needHealth) <= 0 || controlPlayer.m_CurrentHealthPoint <= 0)
            {
                m_StageData.SetGameOver(true);
            }

            if (controlPlayer.m_isReliveSkill)
            {
                m_StageData.SetGameOver(false);
            }
        }
    }

    /// <summary>
    /// Lowers or restores the music pitch when either side crosses 30% of its max health, for
    /// example dropping below 60 of 200. The flag makes each call happen once per crossing.
    /// </summary>
    void CheckLowHealthMusic()
    {
        if (m_PlayerCharacter.m_CurrentHealthPoint < (m_PlayerCharacter.m_CalcPlayerInfo.maxHealthPoint * 0.3f)
            || m_EnemyCharacter.m_CurrentHealthPoint < (m_EnemyCharacter.m_CalcPlayerInfo.maxHealthPoint * 0.3f))
        {
            if (!m_isPlayLowHPMusic)
            {
                m_isPlayLowHPMusic = true;
                m_AudioManager.AdjustMusicPitch();
            }
        }
        else
        {
            if (m_isPlayLowHPMusic)
            {
                m_isPlayLowHPMusic = false;
                m_AudioManager.RestoreMusicPitch();
            }
        }
    }

    #region === 封包Event ===

    /// <summary>
    /// Phase request acknowledged: lets the player's dice shake and unblocks WaitPhaseUpdate.
    /// </summary>
    void ReceiveChangePhaseSuccess(object sender, System.EventArgs e)
    {
        // 骰子衝鴨去
        if (m_UIDiceShake)
        {
            m_UIDiceShake.SetPlayerShakeDice(true);
        }
        m_isSendPhaseOK = true;
    }

    /// <summary>
    /// Index 20 starts the enemy dice shake and 21 is ignored. Any other index is stored as the
    /// enemy's current phase for WaitPhaseUpdate to compare.
    /// </summary>
    void GetEnemyPhase(object sender, OnGetEnemyPhaseIndexArgs e)
    {
        if (e.PhaseIndex == 20)
        {
            m_UIDiceShake.SetEnemyShakeDice(true);
        }
        else if (e.PhaseIndex == 21)
        {
            // 自定義骰子選擇的Phase 什麼都不要做
        }
        else
        {
            m_EnemyPhase = (StagePhaseList)e.PhaseIndex;
        }
    }

    /// <summary>
    /// Enemy item use: sets the item status, counts the use against item 1 or item 2 according to
    /// the bool, and marks the use confirmed for WaitItemEffectPhaseUpdate.
    /// </summary>
    void GetEnemyUseItem(object sender, (OnGetEnemyUseItemArgs, bool) e)
    {
        m_StageData.SetItemStatus((true, e.Item2));

        if (!e.Item2)
        {
            m_EnemyCharacter.m_isItemUsed.Item1++;
        }

        if (e.Item2)
        {
            m_EnemyCharacter.m_isItemUsed.Item2++;
        }

        m_isUseItemOK = (true, e.Item2);
    }

    void ReceiveDiscovedSuccess(object sender, System.EventArgs e)
    {
    }

    /// <summary>
    /// Stores the orb the enemy discovered, which the enemy-turn code then flips.
    /// </summary>
    void ReceiveEnemyDiscoved(object sender, OnGetEnemyDiscoverOrbArgs e)
    {
        m_TurnOrbID = e.m_OrbID;
    }

    void ReceiveEnemyRoundEnd(object sender, System.EventArgs e)
    {
        m_isEnemyRoundEnd = true;
    }

    /// <summary>
    /// Marks the owed end-round request as answered.
    /// </summary>
    void ReceiveRoundEndSuccess(object sender, System.EventArgs e)
    {
        m_isSendRoundEndOK = true;
    }

    /// <summary>
    /// Clears the pending attack value, which lets turn ends proceed.
    /// </summary>
    void ReceiveAttackSuccess(object sender, System.EventArgs e)
    {
        m_SubHealth = -1;
    }

    /// <summary>
    /// Stores the enemy's attack value. While m_isTurnOrb is false, the enemy-turn code applies it
    /// locally.
    /// </summary>
    void ReceiveEnemyAttack(object sender, OnGetEnemyAttackArgs e)
    {
        m_SubHealth = e.m_AttackPoint;
    }

    /// <summary>
    /// Dice numbers arrive one-based, so 3 becomes index 2.
    /// </summary>
    void ReceiveDiceValue(object sender, OnGetDiceArgs e)
    {
        m_DiceRollID = e.m_DiceNum - 1;
        m_isReceiveRandom = true;
    }

    /// <summary>
    /// Appends each random value to the stage data pool and counts it toward the batch
    /// WaitChangeTurnPhaseUpdate waits for.
    /// </summary>
    void ReceiveRandomValue(object sender, OnGetRatioResponseArgs e)
    {
        m_StageData.AddRandomAry(e.RatioNum);
        m_ReceiveRandomCnt++;
    }

    /// <summary>
    /// Confirms the player's own item use; the bool becomes Item2.
    /// </summary>
    void ReceiveUseItemSuccess(object sender, bool _isADItem)
    {
        m_isUseItemOK = (true, _isADItem);
    }

    #endregion

    #region === Common ===
    /// <summary>
    /// When the stage data reports an exit, jumps straight to Release and re-arms IsFirstTime.
    /// Callers return at once when this is true.
    /// </summary>
    public bool IsExitGame()
    {
        bool isExit = m_StageData.IsExitGame();
        if (isExit)
        {
            m_StageData.SetCurrentPhase(StagePhaseList.Release);
            IsFirstTime = true;
        }

        return isExit;
    }

    /// <summary>
    /// Backing flag for IsFirstTime.
    /// </summary>
    bool _IsFirstTime = false;
    /// <summary>
    /// One-shot latch. Setting it true makes the next read return true and reset the flag, and
    /// every later read returns false until it is set again. Each phase method must therefore read
    /// it only once per frame, at the point where its setup should run.
    /// </summary>
    bool IsFirstTime
    {
        get
        {
            if (_IsFirstTime)
            {
                _IsFirstTime = false;
                return !_IsFirstTime;
            }
            else
            {
                return _IsFirstTime;
            }
        }

        set
        {
            _IsFirstTime = value;
        }
    }
    #endregion
}
