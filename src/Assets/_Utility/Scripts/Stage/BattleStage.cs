/*
 * Runs one battle (single stage, bonus stage or versus) as a per-frame state machine. Update
 * dispatches on the phase stored in the stage data. Each phase method does its setup once, when
 * IsFirstTime reads true, then polls until it calls ChangePhase. ChangePhase never jumps straight
 * to its target: it parks the stage in Wait, and WaitPhaseUpdate reports the target to the other
 * side and enters it only when both sides match. Network and AI replies arrive through the battle
 * event callbacks, which only set fields that the phase methods read on later frames. Orb pairs
 * resolve in CheckSelectOrbs, and Release unhooks every callback before leaving for the lobby or
 * restarting.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EnumCollection;
using UnityEngine;

//--------------------------------
// 戰鬥關卡 (單機、獎勵關卡、對戰)
//--------------------------------
public class BattleStage : MonoBehaviour
{
    // 關卡管理
    private static BattleStage m_Instance;

    // 內部元件
    private UIManager m_UIManager;
    private ModelManager m_ModelManager;
    private AudioManager m_AudioManager;
    private StageManager m_StageManager;
    private SceneManager m_SceneManager;

    // 流程管理
    private EffectProcess m_EffProc;
    private BattleEventProcess m_BattleEventProc;
    private ScoreProcess m_ScoreProcess;

    // 內部參考
    private Camera m_SceneCamera;
    private Animator m_CamAnimator;
    private PlayerCharacter m_PlayerCharacter;
    private PlayerCharacter m_EnemyCharacter;
    private PlayerCharacter[] m_PlayerAry;
    private UIDiceShake m_UIDiceShake;
    private StageData m_StageData;

    // 等待變數
    private StagePhaseList m_NextPhase;
    /// <summary>
    /// The phase that SetOrbs or WaitEffect moves to when it finishes. It is set when a turn ends
    /// and put back to WaitChangeTurn after SetOrbs uses it.
    /// </summary>
    private StagePhaseList m_WaitNextPhase;
    /// <summary>
    /// The phase to return to once an item effect has finished.
    /// </summary>
    private StagePhaseList m_WaitItemPhase;
    /// <summary>
    /// The phase chosen during one PlayerTurnStart frame; Idle means stay in PlayerTurnStart.
    /// </summary>
    private StagePhaseList m_WaitGoToPhase;
    /// <summary>
    /// The last phase index the other side reported; WaitPhaseUpdate compares it with m_NextPhase.
    /// </summary>
    private StagePhaseList m_EnemyPhase;
    /// <summary>
    /// A cooldown of 0.1 s after an orb click, during which clicks are ignored; it counts down in
    /// PlayerTurnStart.
    /// </summary>
    private float m_DetectDelay;
    private float m_WaitPhaseTime;
    /// <summary>
    /// Set by the send-phase acknowledgement and cleared each time a phase is sent.
    /// </summary>
    private bool m_isSendPhaseOK;
    /// <summary>
    /// When true, the next arrival from Wait at its target also flips the turn.
    /// </summary>
    private bool m_isWaitChangeTurn;
    /// <summary>
    /// Set by the enemy's end-round message, or when the round timer runs out on the enemy's turn.
    /// </summary>
    private bool m_isEnemyRoundEnd;
    /// <summary>
    /// Set by PlayerCallPhaseEnd. The turn moves on to PlayerTurnEnd only once pending damage and
    /// orb syncs have cleared.
    /// </summary>
    private bool m_isWaitRoundEnd;
    /// <summary>
    /// Set when a dice reply arrives and cleared by the phase that consumes the roll.
    /// </summary>
    private bool m_isReceiveRandom;
    private bool m_isPlayLowHPMusic;
    private bool m_isTurnOrb;
    /// <summary>
    /// Starts true. False marks an end-round request that the next Wait phase must send.
    /// </summary>
    private bool m_isSendRoundEndOK = true;
    private bool m_isPlayerWin;
    /// <summary>
    /// A 0-based index into a side's dice points, from the latest dice reply.
    /// </summary>
    private int m_DiceRollID;
    /// <summary>
    /// Counts the shared random values received since WaitChangeTurn last reset it.
    /// </summary>
    private int m_ReceiveRandomCnt;
    /// <summary>
    /// Item1 is true once an item use is confirmed; Item2 tells whether it is the second (ad) item
    /// slot.
    /// </summary>
    private (bool, bool) m_isUseItemOK = (false, false);
    /// <summary>
    /// The orb id sent to the other side and still waiting for confirmation; -1 means none.
    /// </summary>
    private int m_SendDiscovedID = -1;
    /// <summary>
    /// Damage reported by the enemy's attack that has not been applied yet; -1 means none pending.
    /// </summary>
    private int m_SubHealth = -1;
    /// <summary>
    /// The orb id the enemy side reported as discovered; -1 means none.
    /// </summary>
    private int m_TurnOrbID = -1;
    /// <summary>
    /// The sub-step counters below drive the multi-frame sequences of their phases and are reset on
    /// each phase's first frame.
    /// </summary>
    private int m_DecideTurnStep;
    private int m_SetOrbsStep;
    private int m_ChangeTurnStep;
    private int m_ResultStep;

    // 先後攻的骰子面
    private int[] m_ReceiveDiceValueAry = new int[2];

    // 訊息等待步驟 (玩法說明關閉後設為2)
    public int m_WaitMessageStep = 0;

    /// <summary> 關卡單例管理 </summary>
    public static BattleStage Instance
    {
        get
        {
            return m_Instance;
        }
    }

    public OrbManager OrbManager
    {
        get
        {
            // Valid only after Start has set m_StageData.
            return m_StageData.GetOrbManager();
        }
    }

    /// <summary>
    /// Keeps the first BattleStage as the singleton. A later one destroys only this component and
    /// returns before hooking any events.
    /// </summary>
    void Start()
    {
        // 單例管理
        if (m_Instance == null)
            m_Instance = this;
        else
        {
            Destroy(this);
            return;
        }

        // Manager資料綁定
        m_UIManager = UIManager.Instance;
        m_AudioManager = AudioManager.Instance;
        m_SceneManager = SceneManager.Instance;
        m_ModelManager = ModelManager.Instance;
        m_StageManager = StageManager.Instance;

        // Makes Load run its first-time block; m_StageData is created next, before the first
        // Update reads its phase.
        IsFirstTime = true;
        m_StageData = m_StageManager.InitialStageData();

        // The default target after the first SetOrbs.
        m_WaitNextPhase = StagePhaseList.WaitChangeTurn;
        m_AudioManager.PlayBattleMusic(BattleMusicList.BGM_B_01, BattleMusicList.BGM_B_NONE);

        m_EffProc = m_StageManager.m_EffectProcess;
        m_BattleEventProc = m_StageManager.m_BattleEventProc;
        m_ScoreProcess = m_StageManager.m_ScoreProcess;

        // 資料委派
        m_BattleEventProc.OnRequestSendPhaseSuccess += ReceiveChangePhaseSuccess;
        // Every handler added here is removed again in ReleasePhaseUpdate, so a new one must be
        // added in both places.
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

        // Goes through Wait like any other change, so Load starts only after the send is
        // acknowledged and the other side's phase matches.
        ChangePhase(StagePhaseList.Load);
    }

    private void OnDestroy()
    {
        // Clears the singleton only if it points here, so a destroyed duplicate does not clear the
        // live stage.
        if (m_Instance == this) m_Instance = null;
    }

    /// <summary>
    /// Phases without a case, such as Idle after release, do nothing each frame.
    /// </summary>
    void Update()
    {
        switch (m_StageData.GetCurrentPhase())
        {
            case StagePhaseList.Load: LoadPhaseUpdate(); break;
            case StagePhaseList.Initial: InitialPhaseUpdate(); break;
            case StagePhaseList.Sync: SyncPhaseUpdate(); break;
            case StagePhaseList.WaitFadeOut: WaitFadeOutPhaseUpdate(); break;
            case StagePhaseList.CameraZoomIn: CameraZoomInPhaseUpdate(); break;
            case StagePhaseList.SetOrbs: SetOrbsPhaseUpdate(); break;
            case StagePhaseList.WaitDecideTurn: WaitDecideTurnPhaseUpdate(); break;
            case StagePhaseList.WaitChangeTurn: WaitChangeTurnPhaseUpdate(); break;
            case StagePhaseList.PlayerTurnStart: PlayerTurnStartPhaseUpdate(); break;
            case StagePhaseList.PlayerTurnEnd: PlayerTurnEndPhaseUpdate(); break;
            case StagePhaseList.GameOver: GameOverPhaseUpdate(); break;
            case StagePhaseList.Release: ReleasePhaseUpdate(); break;
            case StagePhaseList.Wait: WaitPhaseUpdate(); break;
            case StagePhaseList.WaitEffect: WaitEffectPhaseUpdate(); break;
            case StagePhaseList.WaitItemEffect: WaitItemEffectPhaseUpdate(); break;
        }
    }

    #region === Phase Update ===
    /// <summary>
    /// False while the stage waits for the scene reply and the player data; true once asset loading
    /// has been started.
    /// </summary>
    bool m_isLoadScene = false;

    // 戰鬥資源讀取
    void LoadPhaseUpdate()
    {
        // The requests go out only on the phase's first frame; later frames just poll.
        if (IsFirstTime)
        {
            m_StageData.LoadPlayerData();
            m_StageData.RequestScene();
            m_isLoadScene = false;
        }

        if (!m_isLoadScene)
        {
            // Both the scene reply and the player data must be in before any loading starts.
            if (!m_StageData.IsReceiveScene() || !m_StageData.m_isLoadPlayerDataComplete)
                return;

            m_isLoadScene = true;
            m_StageData.LoadEffect();
            m_StageData.LoadScene();
            m_SceneManager.LoadDiceScene();
            m_UIManager.LoadUI(UIManager.UIList.UIBattle, null);
        }
        else if (m_UIManager.IsUILoadComplete() && m_SceneManager.IsSceneLoadComplate() && m_ModelManager.IsModelLoadComplate() && m_AudioManager.IsLoadBattleComplete())
        {
            // Moves on only when the UI, scenes, models and battle audio have all finished
            // loading.
            ChangePhase(StagePhaseList.Initial);
        }
    }

    // 初始化
    void InitialPhaseUpdate()
    {
        if (IsFirstTime)
        {
            m_StageData.PlayerDataInitial();
            m_PlayerCharacter = m_StageData.GetPlayer();
            m_EnemyCharacter = m_StageData.GetEnemy();
            // Index 0 is the player and 1 the enemy; loops over both sides use this array.
            m_PlayerAry = new PlayerCharacter[] { m_PlayerCharacter, m_EnemyCharacter };
            m_SceneCamera = m_SceneManager.GetComponentInChildren<SceneRoot>().m_SceneCam;
            m_CamAnimator = m_SceneCamera.GetComponent<Animator>();
            m_UIDiceShake = m_SceneManager.m_DiceSceneObject.GetComponentInChildren<UIDiceShake>();
            // The player's custom dice goes to the shake UI's left slot and the enemy's to the
            // right.
            SetCustomDice(m_PlayerCharacter, true);
            SetCustomDice(m_EnemyCharacter, false);
            m_StageData.ResetStageTime();
        }

        // Waits on later frames for both sides' items to load; the setup above does not run again.
        if (m_PlayerCharacter.m_isLoadItemComplete && m_EnemyCharacter.m_isLoadItemComplete)
        {
            ChangePhase(StagePhaseList.Sync);
        }
    }

    // 自訂骰子: 骰子模型與骰子技能
    void SetCustomDice(PlayerCharacter player, bool isLeft)
    {
        // With no setting or no setting property, the player keeps the default dice and skill.
        DiceSkillMapping.DiceMappingData data = MonoSingleton<DataTable>.Instance.GetDiceSetting(player.m_DiceID);
        if (data == null || data.settingProperty == null)
            return;

        if (data.settingProperty.skillProperty != null)
        {
            // A copy is made, so changes to one player's skill object do not reach the shared
            // asset.
            player.customDice = Instantiate(data.settingProperty.skillProperty);
        }
        if (data.settingProperty.diceProperty != null)
        {
            Dice dice = Instantiate(data.settingProperty.diceProperty);
            dice.transform.localScale = Vector3.one;
            // The dice faces are set from the player's own dice points.
            dice.Setup(player.m_DicePoint.ToList(), 0);
            if (isLeft)
                m_UIDiceShake.m_LeftDice = dice.gameObject;
            else
                m_UIDiceShake.m_RightDice = dice.gameObject;
        }
    }

    // 同步等待
    void SyncPhaseUpdate()
    {
        if (IsFirstTime)
        {
            // Orbs are created once. The 1 s timer starts counting only after they finish loading.
            m_StageData.CreateOrbs();
            m_WaitPhaseTime = 1.0f;

            // Request足夠的亂數
            for (int i = 0; i < 50; i++)
            {
                // Requests 50 shared random values up front. Each reply is stored by
                // ReceiveRandomValue for GetRandomValue to use.
                m_BattleEventProc.RequestUseRatio(0, 100);
            }
        }

        if (OrbManager.IsLoadOrbComplete())
        {
            m_WaitPhaseTime -= Time.deltaTime;
            if (m_WaitPhaseTime < 0)
            {
                ChangePhase(StagePhaseList.WaitFadeOut);
            }
        }
    }

    // 等待淡出
    void WaitFadeOutPhaseUpdate()
    {
        // The loading overlay fades once; the camera zoom waits for the fade to complete.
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

    // 鏡頭推進, 雙方英雄進場 (第一關先顯示玩法說明)
    void CameraZoomInPhaseUpdate()
    {
        // IsExitGame switches straight to Release and bypasses the Wait sync.
        if (IsExitGame()) return;

        if (IsFirstTime)
        {
            m_CamAnimator.SetTrigger("BattleIn");
            m_StageData.SetHPBarActive(true);
            m_WaitMessageStep = 0;
        }

        // Heroes enter once the camera reaches Idle_M. Step 0 makes sure this happens only once.
        if (m_WaitMessageStep == 0 && m_CamAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle_M"))
        {
            m_ModelManager.m_CharacterModelList[0].GetComponentInChildren<Animator>().SetBool("Hero_In", true);
            m_ModelManager.m_CharacterModelList[5].GetComponentInChildren<Animator>().SetBool("Hero_In", true);
            m_AudioManager.PlayBattleSE(124);
            m_UIManager.m_UIBattle.ShowPauseBtn();
            if (m_StageManager.m_isVersus)
            {
                m_UIManager.m_UIBattle.HideScoreUI();
            }

            // Step 2 moves on. On the first stage, step 1 holds here until the how-to-play window
            // sets m_WaitMessageStep to 2 from outside, which is why the field is public.
            m_WaitMessageStep = 2;
            if (m_StageManager.GetFirstStage())
            {
                m_StageData.SetShowHow2Play(true);
                m_UIManager.m_UIBattle.m_UIHow2Play.ShowHowToPlay();
                m_WaitMessageStep = 1;
            }
        }

        if (m_WaitMessageStep == 2)
        {
            ChangePhase(StagePhaseList.WaitDecideTurn);
        }
    }

    // 等待決定先後攻: 雙方各擲一次骰子, 點數大的先攻 (同點重擲); 獎勵關卡只有玩家行動
    void WaitDecideTurnPhaseUpdate()
    {
        if (IsExitGame()) return;

        if (IsFirstTime)
        {
            // Every character runs its battle-start check before the first roll.
            m_DecideTurnStep = 0;
            foreach (PlayerCharacter player in m_PlayerAry)
            {
                foreach (Character character in player.m_OwnedCharacter)
                {
                    character.BattleStartCheck();
                }
            }

            // Bonus stages skip the roll: the turn is flipped once, and step 4 goes straight to
            // the camera turn.
            if (m_StageData.IsPlayBonusStage())
            {
                m_StageData.ChangeTurn();
                m_DecideTurnStep = 4;
            }
            else
            {
                m_BattleEventProc.RequestDice();
            }
        }

        // Step 0: the first dice reply is the player's face, so the enemy's roll is requested
        // next.
        if (m_DecideTurnStep == 0 && m_isReceiveRandom)
        {
            m_DecideTurnStep = 1;
            m_isReceiveRandom = false;
            m_ReceiveDiceValueAry[0] = m_DiceRollID;
            m_BattleEventProc.RequestDice();
        }

        if (m_DecideTurnStep == 1 && m_isReceiveRandom)
        {
            m_isReceiveRandom = false;
            m_ReceiveDiceValueAry[1] = m_DiceRollID;
            // Faces index into each side's own dice points, so custom dice can differ. For
            // example, with points {1,1,2,2,3,3} and face index 4, playerPoint is 3.
            int playerPoint = m_PlayerCharacter.m_DicePoint[m_ReceiveDiceValueAry[0]];
            int enemyPoint = m_EnemyCharacter.m_DicePoint[m_ReceiveDiceValueAry[1]];
            // A tie goes back to step 0 and rolls both sides again.
            if (playerPoint == enemyPoint)
            {
                m_DecideTurnStep = 0;
                m_BattleEventProc.RequestDice();
            }
            else
            {
                m_DecideTurnStep = 2;
                m_UIDiceShake.SetOnlyShakeDice(true);
                m_UIDiceShake.TurnDice(m_ReceiveDiceValueAry[0], true, m_PlayerCharacter);
                m_UIDiceShake.TurnDice(m_ReceiveDiceValueAry[1], false, m_EnemyCharacter);
                // Only a player win flips the turn here; an enemy win keeps the turn as it was.
                if (playerPoint > enemyPoint)
                {
                    m_StageData.ChangeTurn();
                }
            }
        }

        // Step 2 waits until both dice have finished shaking, then shows who starts for 1.5 s.
        if (m_DecideTurnStep == 2 && m_StageData.IsPlayerDiceShakeOK() && m_StageData.IsEnemyDiceShakeOK())
        {
            m_StageData.SetPlayerDiceShakeStatus(false);
            m_StageData.SetEnemyDiceShakeStatus(false);
            m_UIManager.m_UIBattle.PlayFirstPriortyMessage(m_StageData.IsPlayerTurn());
            m_WaitPhaseTime = 1.5f;
            m_DecideTurnStep = 3;
        }

        if (m_DecideTurnStep == 3)
        {
            m_WaitPhaseTime -= Time.deltaTime;
            if (m_WaitPhaseTime <= 0)
            {
                m_UIManager.m_UIBattle.StopFirstPriortyMessage();
                m_UIDiceShake.DisappearDice();
                m_DecideTurnStep = 4;
            }
        }

        // 鏡頭轉向先攻方
        if (m_DecideTurnStep == 4 && m_CamAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle_M"))
        {
            // Trigger L turns the camera to the player and R to the enemy.
            m_CamAnimator.SetTrigger(m_StageData.IsPlayerTurn() ? "L" : "R");
            m_DecideTurnStep = 5;
        }

        if (m_DecideTurnStep == 5)
        {
            AnimatorStateInfo animatorState = m_CamAnimator.GetCurrentAnimatorStateInfo(0);
            // Either side's resting camera state ends the decide-turn sequence.
            if (animatorState.IsName("Idle_M_L_2") || animatorState.IsName("Idle_M_R_2"))
            {
                ChangePhase(StagePhaseList.SetOrbs);
            }
        }
    }

    // 符石排列
    void SetOrbsPhaseUpdate()
    {
        if (IsExitGame()) return;

        if (IsFirstTime)
        {
            // Bonus2 lays the orbs out in its bonus layout; every other kind resets the normal
            // positions.
            if (m_StageData.GetStagePlayKind() == StagePlayKind.Bonus2)
                OrbManager.SetOrbBonusPosition();
            else
                OrbManager.ResetOrbPostion();
            m_SetOrbsStep = 0;
        }

        // Step 0 waits for all orbs to stop. Step 1 pauses 0.5 s and covers every orb. Step 2
        // gives the covering 0.8 s.
        if (m_SetOrbsStep == 0 && OrbManager.IsAllOrbStop())
        {
            m_SetOrbsStep = 1;
            m_WaitPhaseTime = 0.5f;
        }

        // 將所有符石重新蓋上
        if (m_SetOrbsStep == 1)
        {
            m_WaitPhaseTime -= Time.deltaTime;
            if (m_WaitPhaseTime <= 0)
            {
                m_SetOrbsStep = 2;
                m_WaitPhaseTime = 0.8f;
                OrbManager.AllOrbSetResetCovered();
            }
        }

        if (m_SetOrbsStep == 2)
        {
            m_WaitPhaseTime -= Time.deltaTime;
            if (m_WaitPhaseTime <= 0)
            {
                // Goes to the stored target, then resets it so a later SetOrbs defaults to
                // WaitChangeTurn.
                ChangePhase(m_WaitNextPhase);
                m_WaitNextPhase = StagePhaseList.WaitChangeTurn;
            }
        }
    }

    // 回合開始: 擲骰子得到行動點數
    void WaitChangeTurnPhaseUpdate()
    {
        if (IsExitGame()) return;

        // Read every frame, because the turn owner can change between phases.
        PlayerCharacter player = m_StageData.GetActivePlayer();
        if (IsFirstTime)
        {
            // Rolls the dice that sets this turn's action points.
            m_BattleEventProc.RequestDice();

            m_ReceiveRandomCnt = 0;
            // Another batch of shared random values each round. Step 1 waits until
            // GameSetting.REQUEST_RANDOM_COUNT replies have been counted from 0.
            for (int i = 0; i < GameSetting.REQUEST_RANDOM_COUNT; i++)
            {
                m_BattleEventProc.RequestUseRatio(0, 100);
            }

            // 增加回合數並結束道具回合
            m_StageData.AddRound();
            foreach (PlayerCharacter p in m_PlayerAry)
            {
                // Items of both sides get one round-end call per round.
                if (p.m_Item.Item1 != null) p.m_Item.Item1.RoundEnd();
                if (p.m_Item.Item2 != null) p.m_Item.Item2.RoundEnd();
            }
            m_StageData.ResetRoundTime();
            m_ChangeTurnStep = 0;
        }

        // 鏡頭轉向回合方
        if (m_ChangeTurnStep == 0)
        {
            // Step 0 turns the camera toward the side whose turn it is, or moves on if it already
            // faces that side.
            AnimatorStateInfo animatorState = m_CamAnimator.GetCurrentAnimatorStateInfo(0);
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
                m_ChangeTurnStep = 1;
            }
        }

        // Needs both the dice reply and every random reply before the dice face is shown.
        if (m_ChangeTurnStep == 1 && m_isReceiveRandom && m_ReceiveRandomCnt >= GameSetting.REQUEST_RANDOM_COUNT)
        {
            m_ChangeTurnStep = 2;
            m_ReceiveRandomCnt = 0;
            m_isReceiveRandom = false;
            m_UIDiceShake.SetOnlyShakeDice(false);

            // TurnDice returns a count that is added to the score only on the player's turn.
            int mutCount = m_UIDiceShake.TurnDice(m_DiceRollID, m_StageData.IsPlayerTurn(), player);
            if (m_StageData.IsPlayerTurn())
            {
                m_ScoreProcess.AddShakeSameDiceCount(mutCount);
            }
        }

        if (m_ChangeTurnStep == 2 && m_StageData.IsDiceShakeFinish())
        {
            m_StageData.SetDiceShakeStatus(false);

            // Pending bonus points are added before the RoundStart skills run.
            SkillAddActionPoint(player);
            m_isTurnOrb = false;
            CheckSkill(SkillActiveTiming.RoundStart, new SkillBase.CheckSkillData() { activePlayer = player });
            if (player.IsExclusiveDice())
            {
                player.m_OwnedCharacter[0].DiceSkillActive(new SkillBase.CheckSkillData() { activePlayer = player });
            }

            ChangePhase(StagePhaseList.PlayerTurnStart);
        }
    }

    // 回合進行: 玩家點選符石, 敵方由AI(或網路)翻開符石
    void PlayerTurnStartPhaseUpdate()
    {
        if (IsExitGame()) return;

        PlayerCharacter player = m_StageData.GetActivePlayer();
        if (IsFirstTime)
        {
            // Orbs can be turned from now on, until a turn end, a game over or an item use clears
            // this.
            m_StageData.SetTurnOrbFlag(true);
            // Picks up any m_NextActionPoint granted since the last call, for example by the
            // RoundStart skills.
            SkillAddActionPoint(player);
        }

        // Reset every frame; a later branch picks a phase to leave for.
        m_WaitGoToPhase = StagePhaseList.Idle;

        // Once the active side has an orb selected, the turn counts as having turned an orb, and
        // saved points are dropped.
        if (player.m_PlayerCurrentSelectOrb.Count > 0)
        {
            m_isTurnOrb = true;
            player.m_SaveActionPoint = 0;
        }

        if (m_DetectDelay > 0)
        {
            m_DetectDelay -= Time.deltaTime;
        }

        // 回合倒數 (暫停與道具演出時不計時)
        if (m_StageData.CanTurnOrbFlag() && !m_StageData.IsInPause() && !m_StageData.IsItemShow().Item1)
        {
            // The round timer runs only while orbs can be turned, the game is not paused and no
            // item is showing; TimeLimit stages also spend stage time.
            m_StageData.SubRoundTime(Time.deltaTime);
            if (m_StageData.GetStagePlayKind() == StagePlayKind.TimeLimit)
            {
                m_StageData.SubStageTime(Time.deltaTime);
                if (m_StageData.IsStageTimeEnd())
                {
                    m_StageData.SetGameOver(true);
                }
            }

            // When the round timer runs out, Bonus2 ends as a bonus game over and Bonus1 ends the
            // game. On the enemy's turn it also counts as the enemy's round end. The turn ends in
            // every case.
            if (m_StageData.GetRoundTime() <= 0)
            {
                if (m_StageData.GetStagePlayKind() == StagePlayKind.Bonus2)
                {
                    SetBonusGameOver();
                }
                else if (m_StageData.GetStagePlayKind() == StagePlayKind.Bonus1)
                {
                    m_StageData.SetGameOver(true);
                }
                if (m_StageData.IsEnemyTurn())
                {
                    m_isEnemyRoundEnd = true;
                }
                PlayerCallPhaseEnd();
            }
        }

        // A game over from any cause also ends the turn; the wait below still lets pending syncs
        // finish first.
        if (m_StageData.IsGameOver())
        {
            PlayerCallPhaseEnd();
        }

        // 使用道具 (UIItem / UIADItem / AI)
        if (m_StageData.IsItemShow().Item1 && m_isUseItemOK.Item1 && !m_isWaitRoundEnd)
        {
            // A confirmed item use during its show freezes orb turning and plays the item, then
            // returns to PlayerTurnStart.
            m_StageData.SetTurnOrbFlag(false);
            m_WaitItemPhase = StagePhaseList.PlayerTurnStart;
            m_WaitGoToPhase = StagePhaseList.WaitItemEffect;
        }
        else if (m_StageData.IsPlayerTurn())
        {
            if (m_StageData.IsChangeTurnClick())
            {
                PlayerCallPhaseEnd();
            }

            // 同步翻開的符石
            if (m_SendDiscovedID == -1)
            {
                // Sends one orb id at a time; m_SendDiscovedID holds it until its confirmation
                // clears it below.
                if (m_StageData.GetNowSendOrbID() != -1)
                {
                    m_SendDiscovedID = m_StageData.GetNowSendOrbID();
                    m_BattleEventProc.RequestDiscoverOrb(m_SendDiscovedID);
                }
            }
            else if (m_TurnOrbID != -1 && m_StageData.CheckReceiveSendOrb(m_TurnOrbID))
            {
                // An orb id reported back by the other side that matches a sent orb clears both
                // ids, which lets the next orb be sent.
                m_SendDiscovedID = -1;
                m_TurnOrbID = -1;
            }

            if (m_isWaitRoundEnd)
            {
                // The turn end waits until no enemy damage is pending and every sent orb has been
                // acknowledged.
                if (m_SubHealth == -1 && m_StageData.IsOrbReceiveComplete())
                {
                    m_isWaitRoundEnd = false;
                    m_WaitGoToPhase = StagePhaseList.PlayerTurnEnd;
                }
            }
            else if (m_DetectDelay <= 0 && m_StageData.CanTurnOrbFlag() && !m_StageData.IsInPause() && CanSelectOrb(player) && Input.GetMouseButtonDown(0))
            {
                // 選定符石
                RaycastHit hit;
                // A click selects the first collider hit, if it is tagged Orb.
                Ray ray = m_SceneCamera.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit) && hit.collider.tag == "Orb")
                {
                    OrbSE orb = hit.collider.gameObject.GetComponent<OrbSE>();
                    // Only covered orbs can be picked, and each pick starts the 0.1 s cooldown.
                    if (orb.CurrentState == OrbSE.OrbStateList.Covered)
                    {
                        m_DetectDelay = 0.1f;
                        m_StageData.AddSendOrb(orb.m_OrbID);
                        if (m_StageData.GetStagePlayKind() == StagePlayKind.Bonus2)
                            player.SelectBonusOrb(orb);
                        else
                            player.SelectOrb(orb);
                    }
                }
            }
        }
        else
        {
            // 敵方翻開符石
            if (m_TurnOrbID != -1 && m_StageData.CanTurnOrbFlag())
            {
                // An enemy orb id is used only while orbs can be turned. It is dropped without
                // effect if the enemy lacks points or the game is over.
                if (CanSelectOrb(m_EnemyCharacter) && !m_StageData.IsGameOver())
                {
                    m_EnemyCharacter.SelectOrb(OrbManager.m_OrbAry[m_TurnOrbID]);
                    // Confirms the enemy's orb back to the other side.
                    m_BattleEventProc.RequestDiscoverOrb(m_TurnOrbID);
                }
                m_TurnOrbID = -1;
            }

            // 對戰: 已結束指令還沒收到攻擊封包時, 先扣除血量
            if (!m_isTurnOrb && m_SubHealth >= 0)
            {
                // Damage the enemy reported is applied here only when it has not selected an orb
                // this turn. Its saved points are spent, and player HP falls without going below 0
                // (HP 30, damage 45 gives 0). m_isTurnOrb then stops a second application.
                m_EnemyCharacter.m_CurrentActionPoint -= m_EnemyCharacter.m_SaveActionPoint;
                m_PlayerCharacter.m_CurrentHealthPoint = Mathf.Max(0, m_PlayerCharacter.m_CurrentHealthPoint - m_SubHealth);
                m_SubHealth = -1;
                CheckGameOver();
                m_isTurnOrb = true;
            }

            // The enemy's round end starts the same turn-end wait as the player's.
            if (m_isEnemyRoundEnd)
            {
                PlayerCallPhaseEnd();
            }

            // On the enemy's turn, the wait ends as soon as no damage is pending.
            if (m_isWaitRoundEnd && m_SubHealth == -1)
            {
                m_isWaitRoundEnd = false;
                m_WaitGoToPhase = StagePhaseList.PlayerTurnEnd;
            }
        }

        // Checked every frame, because HP can change from either side.
        CheckLowHealthMusic();

        // At most one phase change per frame, to the last target set above.
        if (m_WaitGoToPhase != StagePhaseList.Idle)
        {
            ChangePhase(m_WaitGoToPhase);
        }
    }

    // 還有行動點數翻開符石 (第二顆只需1點, 第一顆要留1點給第二顆)
    bool CanSelectOrb(PlayerCharacter player)
    {
        // Bonus2 orbs cost no action points.
        if (m_StageData.GetStagePlayKind() == StagePlayKind.Bonus2)
            return true;
        if (player.m_PlayerCurrentSelectOrb.Count == 1)
            return player.m_CurrentActionPoint > 0;
        // A first orb needs more than 1 point so a second can follow. With 1 point and no orb
        // selected the pick is refused; with 1 point and one orb selected the second is allowed.
        return player.m_PlayerCurrentSelectOrb.Count == 0 && player.m_CurrentActionPoint > 1;
    }

    // 回合結束
    void PlayerTurnEndPhaseUpdate()
    {
        if (IsExitGame()) return;

        PlayerCharacter player = m_StageData.GetActivePlayer();
        // Orb turning stops before the RoundEnd skills run.
        m_StageData.SetTurnOrbFlag(false);
        CheckSkill(SkillActiveTiming.RoundEnd, new SkillBase.CheckSkillData() { activePlayer = player });
        foreach (PlayerCharacter p in m_PlayerAry)
        {
            foreach (Character character in p.m_OwnedCharacter)
            {
                // Every character of both sides runs its round-end skill step.
                character.SkillRoundEnd();
            }
        }

        // 將已選擇的符石蓋回
        foreach (OrbSE orb in player.m_PlayerCurrentSelectOrb)
        {
            // A single unpaired orb left selected is covered again.
            orb.SetCovered();
        }
        player.m_PlayerCurrentSelectOrb.Clear();

        // A game over clears the flag and leads to GameOver after the effects. An empty board
        // reshuffles through SetOrbs. Otherwise the next turn begins.
        if (m_StageData.IsGameOver())
        {
            m_StageData.SetGameOver(false);
            m_WaitNextPhase = StagePhaseList.GameOver;
        }
        else if (OrbManager.IsAllOrbDisabled())
        {
            m_WaitNextPhase = StagePhaseList.SetOrbs;
        }
        else
        {
            m_WaitNextPhase = StagePhaseList.WaitChangeTurn;
        }
        // WaitEffect waits for the effects, then moves on using m_WaitNextPhase.
        ChangePhase(StagePhaseList.WaitEffect);
    }

    // 遊戲結束: 勝負演出 → 結算面板 → 下一關/重來/返回
    void GameOverPhaseUpdate()
    {
        if (IsExitGame()) return;
        // Waits for effects before the result sequence starts.
        if (m_EffProc.IsEffectPlaying()) return;

        UIResult result = m_UIManager.m_UIBattle.m_UIResult;
        if (IsFirstTime)
        {
            m_UIManager.m_UIBattle.CloseIconInfo();
            m_StageData.SetTurnOrbFlag(false);
            // The player wins if the enemy is dead, and always in Bonus2. A timed-out or Bonus1
            // stage with the enemy alive is a loss.
            m_isPlayerWin = m_EnemyCharacter.IsDead || m_StageData.GetStagePlayKind() == StagePlayKind.Bonus2;
            m_WaitPhaseTime = 1.5f;
            m_ResultStep = 0;
        }

        // The timer counts down in every step. Step 0 plays the result after 1.5 s, and step 1
        // shows the result board after 2 s.
        m_WaitPhaseTime -= Time.deltaTime;
        if (m_ResultStep == 0 && m_WaitPhaseTime <= 0)
        {
            m_UIManager.m_UIBattle.PlayBattleUIInOut(false);
            m_UIManager.m_UIBattle.PlayResultUI(m_isPlayerWin);
            result.SetWinner(m_isPlayerWin);
            m_WaitPhaseTime = 2.0f;
            m_ResultStep = 1;
        }
        else if (m_ResultStep == 1 && m_WaitPhaseTime <= 0)
        {
            m_UIManager.m_UIBattle.CloseResultUI();
            result.PlayResultBoardUI(m_StageManager.m_isVersus);
            m_ResultStep = 2;
        }
        else if (m_ResultStep == 2 && (result.IsQuitWaitReceive() || (result.IsResultPlayEnd() && (m_StageData.IsGo2NextStage() || m_StageData.IsStageRestart()))))
        {
            // Step 2 waits for a quit, or for the finished board plus a choice of next stage or
            // restart; release follows 1 s later.
            result.PlayResultBoardButton(m_isPlayerWin, m_StageManager.m_isVersus);
            result.CloseResultBoard(m_StageManager.m_isVersus);
            m_WaitPhaseTime = 1.0f;
            m_ResultStep = 3;
        }
        else if (m_ResultStep == 3 && m_WaitPhaseTime <= 0)
        {
            ChangePhase(StagePhaseList.Release);
        }
    }

    // 內容釋放, 返回大廳或重新開始
    void ReleasePhaseUpdate()
    {
        if (IsFirstTime)
        {
            // Puts time scale back to 1, so the fade and the next stage run at normal speed.
            Time.timeScale = 1;
            m_UIManager.m_UILoading.BlackScreenFadeIn();
        }

        // Nothing is released until the screen is fully black.
        if (!m_UIManager.m_UILoading.IsBlackScreenFadeInComplete())
            return;

        m_PlayerCharacter.ReleaseCharacters();
        m_EnemyCharacter.ReleaseCharacters();
        m_EffProc.ReleaseAllEffecct();
        m_ModelManager.ReleaseAllModel();
        m_UIManager.Release();
        m_SceneManager.Release();
        m_AudioManager.Stop();

        // Unhooks every callback added in Start, so a released stage gets no further packet
        // events.
        m_BattleEventProc.OnRequestSendPhaseSuccess -= ReceiveChangePhaseSuccess;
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
        // Idle has no case in Update, so the release runs only once.
        m_StageData.SetCurrentPhase(StagePhaseList.Idle);
        m_UIManager.m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"));

        string stage = MonoSingleton<Player>.Instance.m_CurrentPlayingStage;
        // Versus battles and the stage with that one ID go back to team selection.
        if (m_StageManager.m_isVersus || stage == "0002")
        {
            m_StageManager.ChangeStageToLobbySelectTeam();
        }
        else if (m_StageData.IsStageRestart())
        {
            // 舊的戰鬥場景已無物件, 先卸載再重新讀取同名場景; 舊的AI在銷毀前不再更新
            m_StageManager.m_AIProcess.enabled = false;
            // The restart unloads the current battle scene and sets the current stage to None
            // before asking for a new SingleStage.
            UnityEngine.SceneManagement.SceneManager.UnloadScene(StageManager.StageList.BattleStage.ToString());
            m_StageManager.m_CurrentStage = StageManager.StageList.None;
            m_StageManager.ChangeStage(StageManager.StageList.SingleStage, true);
        }
        else
        {
            // Stage ids have four digits. A win passes the next id ("0105" becomes "0106"), a loss
            // the same id, and the first two digits name the map.
            int stageID = int.Parse(stage);
            m_StageManager.ChangeStageToLobbyBrowseMap(stage.Substring(0, 2), stage, (m_isPlayerWin ? stageID + 1 : stageID).ToString("0000"));
        }
    }

    // 等待雙方切換到同一Phase
    void WaitPhaseUpdate()
    {
        if (IsExitGame()) return;

        if (IsFirstTime)
        {
            m_isSendPhaseOK = false;
            // Tells the other side which phase this side is about to enter.
            m_BattleEventProc.RequestSendPhase((int)m_NextPhase);

            // A round end flagged in WaitEffect is sent once here, alongside the phase.
            if (m_isSendRoundEndOK == false)
            {
                m_isSendRoundEndOK = true;
                m_BattleEventProc.RequestEndRound();
            }
        }

        // Needs both our send acknowledged and the other side reporting the same phase.
        if (m_isSendPhaseOK && m_EnemyPhase == m_NextPhase)
        {
            ChangePhase(m_NextPhase);
        }
    }

    // 等待特效執行
    void WaitEffectPhaseUpdate()
    {
        if (IsExitGame()) return;
        if (m_EffProc.IsEffectPlaying()) return;

        m_UIManager.m_UIBattle.PlayBattleUIInOut(true);
        // ChangePhase only records m_WaitNextPhase as the Wait target here. The lines below set
        // m_isWaitChangeTurn, which flips the turn when that target is reached, and prepare
        // m_WaitNextPhase for a later SetOrbs.
        ChangePhase(m_WaitNextPhase);
        m_isWaitChangeTurn = false;

        PlayerCharacter player = m_StageData.GetActivePlayer();
        // On the enemy's turn, the turn flips only when the enemy has ended its round; otherwise
        // the enemy continues after SetOrbs.
        if (m_StageData.IsEnemyTurn())
        {
            if (m_isEnemyRoundEnd)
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
        // 符石清空後還有行動點數就繼續, 否則換對方
        else if (m_WaitNextPhase == StagePhaseList.SetOrbs && player.m_CurrentActionPoint + player.m_NextActionPoint > 1)
        {
            // After a reshuffle, a player with more than 1 point (current plus next) keeps the
            // turn: 1+1 continues and 1+0 passes it.
            m_WaitNextPhase = StagePhaseList.PlayerTurnStart;
        }
        else
        {
            // Otherwise the turn passes: it flips on arrival, and the round end is sent during the
            // Wait phase.
            m_isWaitChangeTurn = true;
            m_isSendRoundEndOK = false;
            m_WaitNextPhase = StagePhaseList.WaitChangeTurn;
        }
    }

    /// <summary>
    /// True while the reroll from a dice item is pending.
    /// </summary>
    bool m_isWaitDice = false;
    /// <summary>
    /// Together with m_isItemShow below, makes the item activate once and its show start once per
    /// WaitItemEffect.
    /// </summary>
    bool m_isItemActived = false;
    bool m_isItemShow = false;

    // 道具演出與發動
    void WaitItemEffectPhaseUpdate()
    {
        if (IsExitGame()) return;

        if (IsFirstTime)
        {
            m_isItemShow = false;
            m_isItemActived = false;
        }

        // Waits for running effects and for the item use to be confirmed.
        if (m_EffProc.IsEffectPlaying() || !m_isUseItemOK.Item1)
            return;

        PlayerCharacter player = m_StageData.GetActivePlayer();
        if (!m_isItemShow)
        {
            // Starts the show for the active side, marking the second (ad) slot if used.
            m_UIDiceShake.ItemShow(m_StageData.IsPlayerTurn(), m_isUseItemOK.Item2);
            m_isItemShow = true;
        }

        // The item activates once its show has ended. Item2 of the item status chooses the second
        // slot over the first.
        if (!m_isItemActived && m_StageData.IsItemShow().Item1 == false)
        {
            m_isItemActived = true;
            if (!m_StageData.IsItemShow().Item2)
                player.m_Item.Item1.Active(SkillTriggerTiming.PlayerActive);
            else
                player.m_Item.Item2.Active(SkillTriggerTiming.PlayerActive);

            if (player == m_PlayerCharacter)
            {
                m_ScoreProcess.AddUseItemScore();
            }
            // A dice item waits for a reroll; any other item clears the confirmation, keeps the
            // slot flag and returns.
            if (m_StageData.IsUseDiceItem())
            {
                m_StageData.SetUseDiceItem(false);
                m_isWaitDice = true;
                m_StageData.SetDiceShakeStatus(false);
                m_EffProc.PlayItemMessage(LanguageParser.GetText("ItemDice"), player, 1.0f);
            }
            else
            {
                m_isUseItemOK = (false, m_isUseItemOK.Item2);
                ChangePhase(m_WaitItemPhase);
            }
        }

        if (m_isWaitDice)
        {
            // 重擲骰子
            if (m_isReceiveRandom)
            {
                m_isReceiveRandom = false;
                // Maps the dice reply onto indices 2 to 5: index 0 gives 2, 2 gives 3 and 5 gives
                // 5, so a reroll never lands on indices 0 or 1.
                m_DiceRollID = Mathf.Clamp(2 + (int)System.Math.Floor(m_DiceRollID * 16.666666f / 25.0f), 0, 5);
                int mutCount = m_UIDiceShake.TurnDice(m_DiceRollID, m_StageData.IsPlayerTurn(), player, false);
                if (m_StageData.IsPlayerTurn())
                {
                    m_ScoreProcess.AddShakeSameDiceCount(mutCount);
                }
            }

            // When the reroll shake finishes, the item message stops and the stage returns to the
            // stored phase.
            if (m_StageData.IsDiceShakeFinish())
            {
                m_isWaitDice = false;
                m_StageData.SetDiceShakeStatus(false);
                m_EffProc.StopItemMessage(player);
                m_isUseItemOK = (false, m_isUseItemOK.Item2);
                ChangePhase(m_WaitItemPhase);
            }
        }
    }
    #endregion

    #region === Check Process ===
    // 技能檢查: 通知雙方角色的技能與Buff
    public void CheckSkill(SkillActiveTiming timing, SkillBase.CheckSkillData data = null)
    {
        // Missing data gets a fresh object, and a missing active player defaults to the side whose
        // turn it is.
        if (data == null)
        {
            data = new SkillBase.CheckSkillData();
        }
        if (data.activePlayer == null)
        {
            data.activePlayer = m_StageData.GetActivePlayer();
        }

        PlayerCharacter[] playerAry = new PlayerCharacter[] { m_StageData.GetPlayer(), m_StageData.GetEnemy() };
        // Every character of both sides checks its skills first, then that side's buffs trigger.
        foreach (PlayerCharacter player in playerAry)
        {
            foreach (Character character in player.m_OwnedCharacter)
            {
                character.SkillCheck(timing, data);
            }
            player.TriggerBuff(timing, data);
        }
    }

    // 任一方血量(扣除待扣血量)歸零且沒有復活效果時遊戲結束
    public void CheckGameOver()
    {
        // Only flags the game over; the phases act on it later.
        if (m_StageData.GetPlayer().IsDead || m_StageData.GetEnemy().IsDead)
        {
            m_StageData.SetGameOver(true);
        }
    }

    // 翻開兩顆符石: 同色配對攻擊 (清空場上為終結技), 不同色為英雄普通攻擊
    public void CheckSelectOrbs()
    {
        // Needs at least two selected orbs, since indexes 0 and 1 are read.
        PlayerCharacter player = m_StageData.GetActivePlayer();
        PlayerCharacter enemy = player == m_PlayerCharacter ? m_EnemyCharacter : m_PlayerCharacter;
        OrbSE[] orbs = new OrbSE[] { player.m_PlayerCurrentSelectOrb[0], player.m_PlayerCurrentSelectOrb[1] };
        TypeList orbType = orbs[0].OrbType;
        bool isLastAttack = false;
        // An index into m_OwnedCharacter: 0 is the hero (miss or last skill), and 1 + orb type is
        // the pet of a pair.
        int attacker = 0;

        if (orbType == orbs[1].OrbType)
        {
            orbs[0].SetDisabled();
            orbs[1].SetDisabled();
            // On the player's side, the action point UI is marked for the point returned below.
            if (player == m_PlayerCharacter) m_UIManager.m_UIBattle.m_UIActionPoint.SetActionAddFlag();

            // 配對成功返還行動點數
            player.m_CurrentActionPoint += 1;

            // If the pair leaves no enabled orbs, the hero's last skill fires instead of a pet
            // attack.
            if (OrbManager.CheckEnableOrbCount() == 0)
            {
                if (player == m_PlayerCharacter)
                {
                    m_ScoreProcess.AddLastAtkScore();
                }
                m_UIManager.m_UIBattle.PlayLastSkillUI(player);
                player.m_OwnedCharacter[0].LastSkillActive();
                isLastAttack = true;
            }
            else
            {
                // For example, a Soil (2) pair attacks with slot 3.
                attacker = 1 + (int)orbType;
                player.Attack(attacker);
            }

            if (player == m_PlayerCharacter)
            {
                m_ScoreProcess.AddPairScore();
            }
            // The AI forgets orbs that are now disabled.
            m_StageManager.m_AIProcess.RemoveSaveOrb(orbs[0].m_OrbID);
            m_StageManager.m_AIProcess.RemoveSaveOrb(orbs[1].m_OrbID);
            CheckSkill(SkillActiveTiming.AttackEnd);
        }
        else
        {
            if (player == m_PlayerCharacter)
            {
                m_ScoreProcess.ResetPairCount();
            }
            // A miss also resets the player's pair count, and the hero makes its normal attack.
            m_ScoreProcess.AddUsedActionPoint();
            player.m_OwnedCharacter[0].Attack();

            // 雙方(AI)都記住翻開過的符石
            m_StageManager.m_AIProcess.AddSaveOrb(orbs[0]);
            m_StageManager.m_AIProcess.AddSaveOrb(orbs[1]);
            // Mismatched orbs stay face up for 0.4 s before being covered again.
            StartCoroutine(WaitSetCover(orbs[0], orbs[1], 0.4f));
            CheckSkill(SkillActiveTiming.AttackMiss);
        }
        player.m_PlayerCurrentSelectOrb.Clear();

        // Skill-granted points are added unless the last skill fired.
        if (!isLastAttack)
        {
            SkillAddActionPoint(player);
        }

        // 計算傷害
        Character role = player.m_OwnedCharacter[attacker];
        // Bonus1 ignores the stage attack multiple.
        float stageMulti = m_StageData.GetStagePlayKind() == StagePlayKind.Bonus1 ? 1.0f : m_StageData.GetStageAttackMultiple();
        float multipleValue = 1.0f;
        // Multiplies the attacker's multipliers for every owned-character slot.
        for (int i = 0; i < player.m_OwnedCharacter.Length; i++)
        {
            multipleValue *= role.m_AtkMultipleAry[i];
        }
        // Example: attack 100, stage multiple 1.5 and a multiplier product of 1.2 give 180.
        int pointValue = (int)(role.m_AttackPointValue * stageMulti * multipleValue);
        // An enemy last skill scales by m_AtkMultiple plus up to m_AtkMultipleRange times a shared
        // random value over 100: 2 + 1 × 0.5 gives 2.5.
        if (isLastAttack && player == m_EnemyCharacter)
        {
            float atkMulti = role.m_AtkMultiple;
            if (role.m_AtkMultipleRange > 0)
            {
                atkMulti += role.m_AtkMultipleRange * Mathf.Clamp(0.01f * m_StageData.GetRandomValue(), 0.0f, 1.0f);
            }
            pointValue = (int)(pointValue * atkMulti);
        }
        pointValue += role.m_AddAtkPoint;
        // The target's defense multiple scales the damage, and any result at or below 0 becomes 1.
        int neededHP = (int)(pointValue * enemy.m_CalcPlayerInfo.defenseMultiple);
        if (neededHP <= 0)
        {
            neededHP = 1;
        }
        // 玩家的終結技一擊打倒對方
        if (isLastAttack && player == m_PlayerCharacter)
        {
            // The player's last skill is set to the enemy's current HP.
            neededHP = enemy.m_CurrentHealthPoint;
        }
        // Recorded as pending damage for that attacker slot; it is not subtracted here.
        enemy.m_NeedSubHealthAry[attacker] += neededHP;
        if (player == m_PlayerCharacter)
        {
            // Only the player's damage is sent to the other side.
            m_BattleEventProc.RequestAttackEnemy(neededHP);
        }

        CheckGameOver();

        // The turn ends on a game over or an empty board, or when the player has at most 1 point
        // (current plus next) and so cannot pick a pair.
        if (m_StageData.IsGameOver() || OrbManager.IsAllOrbDisabled()
            || (player == m_PlayerCharacter && player.m_CurrentActionPoint + player.m_NextActionPoint <= 1))
        {
            PlayerCallPhaseEnd();
        }
        // A game over on the player's hit adds the finishing score and records whether the last
        // skill did it.
        if (m_StageData.IsGameOver() && player == m_PlayerCharacter)
        {
            m_ScoreProcess.SetLastAttackFlag(isLastAttack);
            m_ScoreProcess.AddLastAttackEndGamePoint();
        }
    }

    IEnumerator WaitSetCover(OrbSE orb1, OrbSE orb2, float _DelayTime)
    {
        yield return new WaitForSeconds(_DelayTime);
        orb1.SetCovered();
        orb2.SetCovered();
    }

    // 獎勵關卡: 翻到一對相同的蛋
    public void CheckSelectBonusOrbs(int firstOrbID, int secondOrbID)
    {
        // The second orb's bonus id marks that reward as obtained, and both orbs are disabled.
        OrbSE[] orbAry = OrbManager.m_OrbAry;
        int bonusID = orbAry[secondOrbID].m_BonusID;

        orbAry[firstOrbID].SetDisabled();
        orbAry[secondOrbID].SetDisabled();

        m_StageData.m_GetBonusInfo[bonusID].isGet = true;
        MonoSingleton<UIManager>.Instance.m_UIBattle.PlayBonusStageGetUI(bonusID);
    }

    // 獎勵關卡: 翻到一對骷髏蛋, 關卡結束
    public void SetBonusGameOver()
    {
        // Stops orb turning at once and flags the game over, which ends the turn in
        // PlayerTurnStart.
        m_StageData.SetTurnOrbFlag(false);
        m_StageData.SetGameOver(true);
    }
    #endregion

    #region === Skill ===
    // 在數個未翻開的符石上設置以target為目標的陷阱
    public void SetUpLandMine(PlayerCharacter target, int amount)
    {
        // Mines go on up to amount random covered orbs, and on all of them if there are fewer.
        List<OrbSE> coveredOrbs = new List<OrbSE>();
        foreach (OrbSE orb in OrbManager.m_OrbAry)
        {
            if (orb.CurrentState == OrbSE.OrbStateList.Covered)
            {
                coveredOrbs.Add(orb);
            }
        }
        Shuffle(coveredOrbs);

        for (int i = 0; i < amount && i < coveredOrbs.Count; i++)
        {
            // An existing Landmine is reused and gets one more target.
            Landmine mine = coveredOrbs[i].GetComponent<Landmine>();
            if (mine == null)
            {
                mine = coveredOrbs[i].gameObject.AddComponent<Landmine>();
            }
            mine.AddTarget(target);
            mine.enabled = true;
        }
    }

    // 取得掛在關卡下的技能物件
    public T GetSkill<T>() where T : MonoBehaviour
    {
        // Finds the first active component of that type on the stage or its children, including
        // skills attached through AddSkill.
        return GetComponentInChildren<T>();
    }

    public void AddSkill(GameObject obj)
    {
        obj.transform.SetParent(transform);
    }
    #endregion

    /// <summary>
    /// Works in two steps. From any phase it records the target and enters Wait. From Wait it
    /// enters the recorded m_NextPhase, ignoring the argument, and flips the turn if
    /// m_isWaitChangeTurn is set.
    /// </summary>
    void ChangePhase(StagePhaseList _TgtPhase)
    {
        // 先切換到等待Phase, 雙方都到達後再進入目標Phase
        if (m_StageData.GetCurrentPhase() != StagePhaseList.Wait)
        {
            m_NextPhase = _TgtPhase;
            m_StageData.SetCurrentPhase(StagePhaseList.Wait);
        }
        else
        {
            m_StageData.SetCurrentPhase(m_NextPhase);
            if (m_isWaitChangeTurn)
            {
                m_StageData.ChangeTurn();
                m_isWaitChangeTurn = false;
                // A turn flip also frees the sent-orb slot for the new turn.
                m_SendDiscovedID = -1;
            }
        }

        // Every change makes the next phase run its first-time block.
        IsFirstTime = true;
    }

    void SkillAddActionPoint(PlayerCharacter player)
    {
        if (player.m_NextActionPoint > 0)
        {
            // Example: 4 current plus 3 next with a limit of 5 gives 5, and the next points go to
            // 0.
            player.m_CurrentActionPoint = Mathf.Min(player.m_CurrentActionPoint + player.m_NextActionPoint, GameSetting.ACTION_POINT_LIMIT);
            player.m_NextActionPoint = 0;
            m_EffProc.PlayItemMessage(LanguageParser.GetText("SkillAP"), player, 1.0f); // 技能行動點數訊息
        }
    }

    void PlayerCallPhaseEnd()
    {
        // Does not change phase itself. PlayerTurnStart moves to PlayerTurnEnd once the
        // m_isWaitRoundEnd conditions hold.
        m_StageData.SetChangeTurnFlag(false);
        m_StageData.SetTurnOrbFlag(false);
        m_isWaitRoundEnd = true;
    }

    void CheckLowHealthMusic()
    {
        // Low means either side is below 30% of its max HP; the pitch changes only when that state
        // flips.
        bool isLow = m_PlayerCharacter.m_CurrentHealthPoint < m_PlayerCharacter.m_CalcPlayerInfo.maxHealthPoint * 0.3f
            || m_EnemyCharacter.m_CurrentHealthPoint < m_EnemyCharacter.m_CalcPlayerInfo.maxHealthPoint * 0.3f;
        if (isLow != m_isPlayLowHPMusic)
        {
            m_isPlayLowHPMusic = isLow;
            if (isLow)
                m_AudioManager.AdjustMusicPitch();
            else
                m_AudioManager.RestoreMusicPitch();
        }
    }

    #region === 封包Event ===
    void ReceiveChangePhaseSuccess(object sender, System.EventArgs e)
    {
        if (m_UIDiceShake)
        {
            // Also sets the player's dice shake flag.
            m_UIDiceShake.SetPlayerShakeDice(true);
        }
        m_isSendPhaseOK = true;
    }

    void GetEnemyPhase(object sender, OnGetEnemyPhaseIndexArgs e)
    {
        // Index 20 sets the enemy's dice shake and 21 is ignored; any other value is the other
        // side's phase.
        if (e.PhaseIndex == 20)
        {
            m_UIDiceShake.SetEnemyShakeDice(true);
        }
        else if (e.PhaseIndex != 21)
        {
            m_EnemyPhase = (StagePhaseList)e.PhaseIndex;
        }
    }

    void GetEnemyUseItem(object sender, (OnGetEnemyUseItemArgs, bool) e)
    {
        // Starts the item show for the enemy and counts the use on the slot that Item2 names.
        m_StageData.SetItemStatus((true, e.Item2));
        if (e.Item2)
            m_EnemyCharacter.m_isItemUsed.Item2++;
        else
            m_EnemyCharacter.m_isItemUsed.Item1++;
        m_isUseItemOK = (true, e.Item2);
    }

    void ReceiveEnemyDiscoved(object sender, OnGetEnemyDiscoverOrbArgs e)
    {
        // PlayerTurnStart consumes this id on a later frame.
        m_TurnOrbID = e.m_OrbID;
    }

    void ReceiveEnemyRoundEnd(object sender, System.EventArgs e)
    {
        m_isEnemyRoundEnd = true;
    }

    void ReceiveRoundEndSuccess(object sender, System.EventArgs e)
    {
        m_isSendRoundEndOK = true;
    }

    void ReceiveAttackSuccess(object sender, System.EventArgs e)
    {
        // The other side acknowledged our attack, so no damage is pending.
        m_SubHealth = -1;
    }

    void ReceiveEnemyAttack(object sender, OnGetEnemyAttackArgs e)
    {
        m_SubHealth = e.m_AttackPoint;
    }

    void ReceiveDiceValue(object sender, OnGetDiceArgs e)
    {
        // Dice numbers arrive counting from 1 and are stored from 0, so 6 becomes 5.
        m_DiceRollID = e.m_DiceNum - 1;
        m_isReceiveRandom = true;
    }

    void ReceiveRandomValue(object sender, OnGetRatioResponseArgs e)
    {
        // Stored for GetRandomValue and counted for the WaitChangeTurn step.
        m_StageData.AddRandomAry(e.RatioNum);
        m_ReceiveRandomCnt++;
    }

    void ReceiveUseItemSuccess(object sender, bool _isADItem)
    {
        m_isUseItemOK = (true, _isADItem);
    }
    #endregion

    #region === Common ===
    public bool IsExitGame()
    {
        // Exiting jumps straight to Release without the Wait sync, and callers return at once when
        // this is true.
        bool isExit = m_StageData.IsExitGame();
        if (isExit)
        {
            m_StageData.SetCurrentPhase(StagePhaseList.Release);
            IsFirstTime = true;
        }
        return isExit;
    }

    bool _IsFirstTime = false;
    /// <summary>
    /// Reading returns the flag and clears it, so only the first read after a change sees true;
    /// each phase method reads it once per frame.
    /// </summary>
    bool IsFirstTime
    {
        get
        {
            bool isFirst = _IsFirstTime;
            _IsFirstTime = false;
            return isFirst;
        }
        set
        {
            _IsFirstTime = value;
        }
    }

    public static void Shuffle<T>(List<T> list)
    {
        // Fisher-Yates: each position from the end swaps with a random index at or below it.
        // Random.Range excludes its int maximum, hence i + 1.
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            T temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
    }

    // 雙方共用的亂數 (0~100)
    public int GetRandomValue()
    {
        // Reads the next of the values gathered by ReceiveRandomValue.
        return m_StageData.GetRandomValue();
    }
    #endregion
}
