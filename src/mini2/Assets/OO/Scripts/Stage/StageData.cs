/*
 * Holds the state of one battle stage: it loads both sides' teams, skills, models and effects,
 * sets up their health, dice points and items, and then serves the battle loop as a store of turn,
 * timer, dice, pause and flow flags. The stage string in Player.m_CurrentPlayingStage drives it:
 * its first two characters pick the StageSetting, and its number modulo 100 is a one-based index
 * into StageList, so "0107" gives 7 and reads StageList[6]. The expected order is Start, then
 * LoadPlayerData (which ends in LoadModelResource), then LoadEffect, then PlayerDataInitial, which
 * also fetches the OrbManager that CreateOrbs and ActiveLandmineSkill use. Random values and orb
 * IDs arrive through two FIFO queues that other code fills and this class drains. Poison state
 * lives on each PlayerCharacter, burn state is one shared record, and AddRound clears both on
 * every half round.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// ====================================================

public class StageData : MonoBehaviour {

    // 角色
    private PlayerCharacter m_PlayerCharacter;
    /// <summary>
    /// Opponent side, also a PlayerCharacter; LoadPlayerData sets m_isEnemy to true on it, and most
    /// damage methods choose their target by comparing against these two references.
    /// </summary>
    private PlayerCharacter m_EnemyCharacter;
    // 轉珠
    private OrbManager m_OrbManager;
    // 當前回合數
    private float m_NowRound;
    // 回合倒數時間
    private float m_RoundTimeLimit;
    // 關卡倒數時間
    private float m_StageTimeLimit;
    // 遊戲狀態
    private bool m_isPause;
    /// <summary>
    /// Written by SetBurnEffectShow and cleared by ResetBurnSkill on every AddRound.
    /// </summary>
    private bool m_isShowBurn;
    private bool m_canTurnOrb;
    private bool m_isDiceItem;
    private bool m_isGameOver;
    private bool m_isExitGame;
    private bool m_isNextStage;
    /// <summary>
    /// Starts false, so GetActivePlayer returns the enemy side until the first ChangeTurn flips it.
    /// </summary>
    private bool m_isPlayerTurn;
    private bool m_isHPBarActive;
    private bool m_isWaitRestart;
    private bool m_isRestartSkill;
    private bool m_isHow2PlayShow;
    /// <summary>
    /// Tutorial gates start open (true) and are closed step by step through SetTeachChangeTurn and
    /// SetTeachUseItem.
    /// </summary>
    private bool m_isTeachChangeTurn = true;
    private bool m_isTeachUseItem = true;
    private bool m_isDiceShakeFinish;
    private bool m_isClickChangeTurn;
    private bool m_canEnemyShakeDice;
    /// <summary>
    /// The enemy and player dice readiness flags are set separately, so each side can report its
    /// own shake result.
    /// </summary>
    private bool m_isEnemyDiceShakeOK;
    private bool m_isPlayerDiceShakeOK;
    private bool m_isSkillResetRound;
    private bool m_isHowToPlay;
    public bool hasContinued;
    public bool isInADPause;
    /// <summary>
    /// isShow and isADItem are stored together; SetItemStatus(bool) changes only isShow and keeps
    /// isADItem.
    /// </summary>
    private (bool isShow, bool isADItem) m_isInItemShow = (false, false);
    // 斷線相關
    private (int count, bool isADItem) m_isDisConnectUseItem = (0, false);
    // 種子
    private Queue<int> m_RandomBuf;
    // 寶珠同步佇列
    private Queue<int> m_SendOrbQueue;
    // 關卡階段
    private StagePhaseList m_CurrentPhase;
    /// <summary>
    /// Built in LoadModelResource as { player, enemy }. PlayerDataInitial, LoadEffectResource and
    /// ResetPoisonSkill all loop over it, so those calls and AddRound need LoadPlayerData to have
    /// run first.
    /// </summary>
    private PlayerCharacter[] m_PlayerAry;
    // 收集獎勵資訊
    public CBonusStageInfo[] m_GetBonusInfo;
    /// <summary>
    /// One burn record shared by both sides, unlike poison, which each PlayerCharacter keeps in its
    /// own m_PoisonSkill.
    /// </summary>
    private CNoneSuperpositionSkill m_BurnSkill = new CNoneSuperpositionSkill();
    private StageSetting m_StageSetting;
    private StagePlayKind m_StageplayKind;
    private int m_LoadResorceCount;
    /// <summary>
    /// Set false when LoadPlayerData starts and true only at the end of LoadModelResource, after
    /// every character and model request has been made.
    /// </summary>
    public bool m_isLoadPlayerDataComplete;
    // =====================================

    void Start () {
        // Both queues exist only after Start, so AddRandomAry, AddSendOrb and the scene and orb
        // checks must not run before it.
        m_RandomBuf = new Queue<int>();
        m_SendOrbQueue = new Queue<int>();

        // Every slot starts not collected, not shown, with type Dead and empty content;
        // SetStageBonus later overwrites only the slots it has gifts for.
        m_GetBonusInfo = new CBonusStageInfo[GameSetting.BONUS_STAGE_COUNT];
        for ( int i = 0; i < m_GetBonusInfo.Length; i++ )
        {
            m_GetBonusInfo[i] = new CBonusStageInfo();
            m_GetBonusInfo[i].id = i;
            m_GetBonusInfo[i].isGet = false;
            m_GetBonusInfo[i].needShow = false;
            m_GetBonusInfo[i].type = BonusType.Dead ;
            m_GetBonusInfo[i].content = "";
        }
        // Gives the round timer a first value. ResetRoundTime picks the Bonus1 limit or the
        // general limit from whatever m_StageplayKind holds at this point.
        ResetRoundTime();
        // Placeholder kind until LoadPlayerData reads the real one from the stage list.
        m_StageplayKind = StagePlayKind.Noraml;
        // Cached so the load callbacks below can strip skills and pick fixed teams without asking
        // StageManager each time.
        m_isHowToPlay = MonoSingleton<StageManager>.Instance.IsHow2Play();
    }

    void OnDisable()
    {
    }

    #region Load Resource

    // 完成後續動作
    void LoadPlayerFinish(Object _Obj, int idx)
    {
        // Instantiates the loaded prefab into slot idx and stores the slot on the Character. The
        // caller must already have sized m_OwnedCharacterObj and m_OwnedCharacter.
        m_PlayerCharacter.m_OwnedCharacterObj[idx] = Instantiate( _Obj ) as GameObject;
        m_PlayerCharacter.m_OwnedCharacter[idx] = m_PlayerCharacter.m_OwnedCharacterObj[idx].GetComponent<Character>();
        m_PlayerCharacter.m_OwnedCharacter[idx].indexInRow = idx;
        // 將技能歸零
        if (IsPlayBonusStage() || m_isHowToPlay)
        {
            for (int i = 0; i < m_PlayerCharacter.m_OwnedCharacter[idx].m_NormalSkillAry.Length; i++)
            {
                m_PlayerCharacter.m_OwnedCharacter[idx].m_NormalSkillAry[i] = null;
            }
            for (int i = 1; i < m_PlayerCharacter.m_OwnedCharacter[idx].m_LastSkillAry.Length; i++)
            {
                m_PlayerCharacter.m_OwnedCharacter[idx].m_LastSkillAry[i] = null;
            }
        }
    }

    // 完成後續動作
    void LoadEnemyFinish(Object _Obj, int idx)
    {
        // Same steps as LoadPlayerFinish, for the enemy side.
        m_EnemyCharacter.m_OwnedCharacterObj[idx] = Instantiate(_Obj) as GameObject;
        m_EnemyCharacter.m_OwnedCharacter[idx] = m_EnemyCharacter.m_OwnedCharacterObj[idx].GetComponent<Character>();
        m_EnemyCharacter.m_OwnedCharacter[idx].indexInRow = idx;
        // 將技能歸零
        if (IsPlayBonusStage() || m_isHowToPlay)
        {
            for (int i = 0; i < m_EnemyCharacter.m_OwnedCharacter[idx].m_NormalSkillAry.Length; i++)
            {
                m_EnemyCharacter.m_OwnedCharacter[idx].m_NormalSkillAry[i] = null;
            }
            for (int i = 1; i < m_EnemyCharacter.m_OwnedCharacter[idx].m_LastSkillAry.Length; i++)
            {
                m_EnemyCharacter.m_OwnedCharacter[idx].m_LastSkillAry[i] = null;
            }
        }
    }
    
    // 紀錄player角色、item與設定
    public void LoadPlayerData()
    {
        // Builds both sides synchronously: stage settings and play kind, then the player team, the
        // enemy team, the special-stage skills, and finally the models.
        m_isLoadPlayerDataComplete = false;
        m_LoadResorceCount = 0;
        // 讀取該闖關目標的資料
        string stageKey = MonoSingleton<Player>.Instance.m_CurrentPlayingStage.Substring(0, 2);
        m_StageSetting = StageSetting.Load(stageKey);
        
        // buff類型由關卡決定自身類型
        if (MonoSingleton<Player>.Instance.m_CurrentPlayingStage == "0002" )
        {
            m_StageplayKind = StagePlayKind.Bonus2;
        }
        else
        {
            int idx = int.Parse(MonoSingleton<Player>.Instance.m_CurrentPlayingStage) % 100;
            m_StageplayKind = m_StageSetting.StageList[idx - 1].PlayKind;
        }
        // Must follow StageSetting.Load, because SetStageBonus reads the same list entry.
        SetStageBonus();


        // 讀取角色
        m_PlayerCharacter = new GameObject("PlayerCharacter").AddComponent<PlayerCharacter>();
        m_PlayerCharacter.m_isEnemy = false;
        // 從玩家紀錄的資料設置輪盤
        if ( IsPlayBonusStage() || m_isHowToPlay )
        {
            // Bonus and tutorial play ignore the player's own dice and use a fixed dice ID.
            m_PlayerCharacter.m_DiceID = "D00001";
        }
        else
        {
            m_PlayerCharacter.m_DiceID = IDConverter.GetStringID(MonoSingleton<Player>.Instance.m_LocalData.m_CurrentTeam.dice_code);
        }

        // 使用教學
        if (m_isHowToPlay)
        {
            // The tutorial rewrites the current stage to "0001", so every later idx calculation in
            // this class uses 1, while m_StageSetting stays the one already loaded from the
            // earlier key.
            MonoSingleton<Player>.Instance.m_CurrentPlayingStage = "0001";
            m_PlayerCharacter.m_OwnedCharacterIndex = new string[] { "H00061001", "M00211001", "M00221001", "M00231001", "M00241001" };
        }
        else
        {
            // 從玩家紀錄的資料提取角色ID
            Packet.team playerTeam = MonoSingleton<Player>.Instance.m_LocalData.m_CurrentTeam;
            // The team is the captain followed by the first four pets in order, so pet_list needs
            // at least four entries.
            m_PlayerCharacter.m_OwnedCharacterIndex = new string[] { IDConverter.GetStringID(playerTeam.captain),
                                                                 IDConverter.GetStringID(playerTeam.pet_list[0].pet_code),
                                                                 IDConverter.GetStringID(playerTeam.pet_list[1].pet_code),
                                                                 IDConverter.GetStringID(playerTeam.pet_list[2].pet_code),
                                                                 IDConverter.GetStringID(playerTeam.pet_list[3].pet_code) };
        }

        // 讀取角色資料
        GameObject characterObj;
        // In Bonus2 the player fields only the captain: a one-element array that later loops and
        // LoadModelResource respect.
        if (m_StageplayKind == StagePlayKind.Bonus2)
        {
            m_PlayerCharacter.m_OwnedCharacter = new Character[1]; // 每個角色的index初始值為下標
            characterObj = MonoSingleton<ResourceManager>.Instance.LoadAsset("Character/" + m_PlayerCharacter.m_OwnedCharacterIndex[0] + ".prefab") as GameObject;
            LoadPlayerFinish(characterObj, 0);
        }
        else
        {
            m_PlayerCharacter.m_OwnedCharacter = new Character[5]; // 每個角色的index初始值為下標
            for (int i = 0; i < m_PlayerCharacter.m_OwnedCharacter.Length; i++)
            {
                characterObj = MonoSingleton<ResourceManager>.Instance.LoadAsset("Character/" + m_PlayerCharacter.m_OwnedCharacterIndex[i] + ".prefab") as GameObject;
                LoadPlayerFinish(characterObj, i);
            }
        }
        // 讀取對方資料
        m_EnemyCharacter = new GameObject("EnemyCharacter").AddComponent<PlayerCharacter>();
        m_EnemyCharacter.m_isEnemy = true;
        // 聯網狀態改為從聯網對象的team中提取，提取順序不變
        if (!MonoSingleton<StageManager>.Instance.m_isVersus)
        {   // 單機
            m_EnemyCharacter.m_OwnedCharacterIndex = GetSingleStageEnemyCharacterIndex();
            m_EnemyCharacter.m_DiceID = GetSingleStageDiceID();
        }
        else
        {   // 聯網
            m_EnemyCharacter.m_OwnedCharacterIndex = new string[] { IDConverter.GetStringID(MonoSingleton<SocketNetManager>.Instance.m_EnemyTeam.captain),
                                                                  IDConverter.GetStringID(MonoSingleton<SocketNetManager>.Instance.m_EnemyTeam.pet_list[0].pet_code),
                                                                  IDConverter.GetStringID(MonoSingleton<SocketNetManager>.Instance.m_EnemyTeam.pet_list[1].pet_code),
                                                                  IDConverter.GetStringID(MonoSingleton<SocketNetManager>.Instance.m_EnemyTeam.pet_list[2].pet_code),
                                                                  IDConverter.GetStringID(MonoSingleton<SocketNetManager>.Instance.m_EnemyTeam.pet_list[3].pet_code) };
            m_EnemyCharacter.m_DiceID = IDConverter.GetStringID(MonoSingleton<SocketNetManager>.Instance.m_EnemyTeam.dice_code);
        }

        // This uses IsPlayBonusStage (Bonus1 or Bonus2), while the player side checked only
        // Bonus2. In a Bonus1 stage the player loads five characters and the enemy loads one.
        if (IsPlayBonusStage())
        {   
            // 加成前置作業
            m_EnemyCharacter.m_OwnedCharacter = new Character[1]; // 每個角色的index初始值為下標
            characterObj = MonoSingleton<ResourceManager>.Instance.LoadAsset("Character/" + m_EnemyCharacter.m_OwnedCharacterIndex[0] + ".prefab") as GameObject;
            LoadEnemyFinish(characterObj, 0);
        }
        else
        {   // 非加成前置作業    
            m_EnemyCharacter.m_OwnedCharacter = new Character[5]; // 每個角色的index初始值為下標
            for (int i = 0; i < m_EnemyCharacter.m_OwnedCharacter.Length; i++)
            {
                characterObj = MonoSingleton<ResourceManager>.Instance.LoadAsset("Character/" + m_EnemyCharacter.m_OwnedCharacterIndex[i] + ".prefab") as GameObject;
                // 載入角色成功，進行角色設置
                LoadEnemyFinish(characterObj, i);
            }
        }

        // 設定特殊關卡的角色專屬技能
        GameObject hprefab;
        // Each special kind appends one extra normal skill to the first character of each side.
        // The prefab is loaded and instantiated once per side, so each side owns its own skill
        // object.
        if (m_StageplayKind == StagePlayKind.HellFire)
        {
            hprefab = MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/SkillBurn.prefab") as GameObject;
            LoadPlayerSpecialPlayFinish(hprefab, "SkillBurn");
            
            hprefab = MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/SkillBurn.prefab") as GameObject;
            LoadEnemySpecialPlayFinish(hprefab, "SkillBurn");
        }
        else if (m_StageplayKind == StagePlayKind.Poison)
        {
            hprefab = MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/SkillPoison.prefab") as GameObject;
            LoadPlayerSpecialPlayFinish(hprefab, "SkillPoison");

            hprefab = MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/SkillPoison.prefab") as GameObject;
            LoadEnemySpecialPlayFinish(hprefab, "SkillPoison");
        }
        else if (m_StageplayKind == StagePlayKind.Disorder)
        {
            hprefab = MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/SkillConfusion.prefab") as GameObject;
            LoadPlayerSpecialPlayFinish(hprefab, "SkillConfusion");

            hprefab = MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/SkillConfusion.prefab") as GameObject;
            LoadEnemySpecialPlayFinish(hprefab, "SkillConfusion");
        }

        // 讀取模型資料
        LoadModelResource();
    }

    /// <summary>
    /// Instantiates the skill prefab under the player's first character and grows its
    /// m_NormalSkillAry by one, putting the new component at the end. For example, 3 skills become
    /// 4 with the new one at index 3. "SkillBurn" and "SkillPoison" pick their own component types,
    /// and any other name takes SkillSetting.
    /// </summary>
    void LoadPlayerSpecialPlayFinish(Object _Obj, string playKind)
    {
        GameObject skillObj = Instantiate(_Obj) as GameObject;
        skillObj.transform.SetParent(m_PlayerCharacter.m_OwnedCharacter[0].transform);
        int count = m_PlayerCharacter.m_OwnedCharacter[0].m_NormalSkillAry.Length;
        SkillBase[] skillAry = new SkillBase[count + 1];
        for (int i = 0; i < count; i++)
        {
            skillAry[i] = m_PlayerCharacter.m_OwnedCharacter[0].m_NormalSkillAry[i];
        }
        
        if (playKind == "SkillBurn")
        {
            skillAry[count] = skillObj.GetComponent<SkillBurn>();
        }
        else if (playKind == "SkillPoison")
        {
            skillAry[count] = skillObj.GetComponent<SkillPoison>();
        }
        else
        {
            skillAry[count] = skillObj.GetComponent<SkillSetting>();
        }
        // A new array of the same length is copied again from skillAry, so the character ends up
        // with an array holding exactly the old skills plus the appended one.
        m_PlayerCharacter.m_OwnedCharacter[0].m_NormalSkillAry = new SkillBase[count + 1];
        for (int i = 0; i < m_PlayerCharacter.m_OwnedCharacter[0].m_NormalSkillAry.Length; i++)
        {
            m_PlayerCharacter.m_OwnedCharacter[0].m_NormalSkillAry[i] = skillAry[i];
        }
    }
    
    /// <summary>
    /// Mirror of LoadPlayerSpecialPlayFinish for the enemy's first character.
    /// </summary>
    void LoadEnemySpecialPlayFinish(Object _Obj, string playKind)
    {
        GameObject skillObj = Instantiate(_Obj) as GameObject;
        skillObj.transform.SetParent(m_EnemyCharacter.m_OwnedCharacter[0].transform);
        int count = m_EnemyCharacter.m_OwnedCharacter[0].m_NormalSkillAry.Length;
        SkillBase[] skillAry = new SkillBase[count + 1];
        for (int i = 0; i < count; i++)
        {
            skillAry[i] = m_EnemyCharacter.m_OwnedCharacter[0].m_NormalSkillAry[i];
        }

        if (playKind == "SkillBurn")
        {
            skillAry[count] = skillObj.GetComponent<SkillBurn>();
        }
        else if (playKind == "SkillPoison")
        {
            skillAry[count] = skillObj.GetComponent<SkillPoison>();
        }
        else
        {
            skillAry[count] = skillObj.GetComponent<SkillSetting>();
        }
        m_EnemyCharacter.m_OwnedCharacter[0].m_NormalSkillAry = new SkillBase[count + 1];
        for (int i = 0; i < m_EnemyCharacter.m_OwnedCharacter[0].m_NormalSkillAry.Length; i++)
        {
            m_EnemyCharacter.m_OwnedCharacter[0].m_NormalSkillAry[i] = skillAry[i];
        }
    }

    /// <summary>
    /// Reports the player captain's ID as a UseRole analytics event, builds m_PlayerAry, and asks
    /// ModelManager for one model per loaded character. The first argument is 0 for the player and
    /// 1 for the enemy, and the third is the slot index.
    /// </summary>
    void LoadModelResource()
    {
        // 統計數據上報
        MonoSingleton<Assets.OO.Scripts.Analytics.AnalyticsService>.Instance.SendEvent(Assets.OO.Scripts.Analytics.Models.Enumerations.Event.UseRole, m_PlayerCharacter.m_OwnedCharacterIndex[0]);

        m_PlayerAry = new PlayerCharacter[] { m_PlayerCharacter, m_EnemyCharacter };
        MonoSingleton<ModelManager>.Instance.LoadModel(0, 0, 0, m_PlayerCharacter.m_OwnedCharacter[0].m_ModelID);
        // The slot checks match the array sizes set in LoadPlayerData: the player skips slots 1–4
        // only in Bonus2, and the enemy skips them in any bonus play.
        if (m_StageplayKind != StagePlayKind.Bonus2)
        {
            MonoSingleton<ModelManager>.Instance.LoadModel(0, 0, 1, m_PlayerCharacter.m_OwnedCharacter[1].m_ModelID);
            MonoSingleton<ModelManager>.Instance.LoadModel(0, 0, 2, m_PlayerCharacter.m_OwnedCharacter[2].m_ModelID);
            MonoSingleton<ModelManager>.Instance.LoadModel(0, 0, 3, m_PlayerCharacter.m_OwnedCharacter[3].m_ModelID);
            MonoSingleton<ModelManager>.Instance.LoadModel(0, 0, 4, m_PlayerCharacter.m_OwnedCharacter[4].m_ModelID);
        }

        MonoSingleton<ModelManager>.Instance.LoadModel(1, 0, 0, m_EnemyCharacter.m_OwnedCharacter[0].m_ModelID);
        if (!IsPlayBonusStage())
        {
            MonoSingleton<ModelManager>.Instance.LoadModel(1, 0, 1, m_EnemyCharacter.m_OwnedCharacter[1].m_ModelID);
            MonoSingleton<ModelManager>.Instance.LoadModel(1, 0, 2, m_EnemyCharacter.m_OwnedCharacter[2].m_ModelID);
            MonoSingleton<ModelManager>.Instance.LoadModel(1, 0, 3, m_EnemyCharacter.m_OwnedCharacter[3].m_ModelID);
            MonoSingleton<ModelManager>.Instance.LoadModel(1, 0, 4, m_EnemyCharacter.m_OwnedCharacter[4].m_ModelID);
        }
        // 圖片貼圖設置完成
        m_isLoadPlayerDataComplete = true;
    }

    // ====================================================
    #region effect & inoutEffect
    // 讀取進出場特效
    public void LoadEffect()
    {
        // Loads the shared in/out effect container prefab and hands it on; the chain goes on to
        // LoadEffectResource.
        Object _Obj = MonoSingleton<ResourceManager>.Instance.LoadAsset("FX/InOutEffect");
        LoadInOutEffectFinish( _Obj );
    }

    /// <summary>
    /// Pools the container instance, then registers its first four in/out effects in every stage
    /// and the rest only outside bonus play. m_InOutEffect therefore needs at least four entries.
    /// </summary>
    void LoadInOutEffectFinish(Object _Obj)
    {
        GameObject _Inst = Instantiate(_Obj) as GameObject;
        MonoSingleton<StageManager>.Instance.m_EffectProcess.AddEffectInPool(_Inst);
        AssignEffect _AssignEffect = _Inst.GetComponent<AssignEffect>();

        for (int i = 0; i < 4; i++)
        {
            MonoSingleton<StageManager>.Instance.m_EffectProcess.LoadEfffect(_AssignEffect.m_InOutEffect[i]);
        }
        if (!IsPlayBonusStage())
        {
            for (int i = 4; i < _AssignEffect.m_InOutEffect.Count; i++)
            {
                MonoSingleton<StageManager>.Instance.m_EffectProcess.LoadEfffect(_AssignEffect.m_InOutEffect[i]);
            }
        }

        // Follows the in/out effects, so one LoadEffect call preloads both sets.
        LoadEffectResource();
    }

    /// <summary>
    /// Puts the instance at the world origin with unit scale, activates it, and pools it with
    /// EffectProcess.
    /// </summary>
    void LoadPositionFinish(Object _Obj)
    {
        GameObject eff = Instantiate(_Obj) as GameObject;
        eff.transform.localScale = new Vector3(1, 1, 1);
        eff.transform.position = new Vector3(0, 0, 0);
        eff.SetActive(true);
        MonoSingleton<StageManager>.Instance.m_EffectProcess.AddEffectInPool(eff);
    }

    /// <summary>
    /// Preloads through EffectProcess every effect prefab the characters' attacks and skills refer
    /// to, skipping null skills and empty effect slots.
    /// </summary>
    public void LoadEffectResource()
    {
        EffectProcess ep = MonoSingleton<StageManager>.Instance.m_EffectProcess;
        // Bonus play loads the player's attack and last-skill effects and only the enemy first
        // character's last-skill effects, then returns early. Poison fog and the enemy's attack
        // effects are not loaded there.
        if (IsPlayBonusStage())
        {
            // 加成前置作業
            foreach (var character in m_PlayerCharacter.m_OwnedCharacter)
            {
                // Uses Unity's object-to-bool test, so a missing or destroyed attack component is
                // skipped.
                if (character.m_Attack)
                {
                    foreach (EffectContain temp in character.m_Attack.FXPrefab)
                    {
                        if (temp.effectObj != null)
                        {
                            ep.LoadEfffect(temp);
                        }
                    }
                }
                foreach (SkillBase s in character.m_LastSkillAry)
                {
                    if (s != null)
                    {
                        foreach (EffectContain temp in s.FXPrefab)
                        {
                            if (temp.effectObj != null)
                            {
                                ep.LoadEfffect(temp);
                            }
                        }
                    }
                }
            }
            foreach (SkillBase s in m_EnemyCharacter.m_OwnedCharacter[0].m_LastSkillAry)
            {
                if (s != null)
                {
                    foreach (EffectContain temp in s.FXPrefab)
                    {
                        if (temp.effectObj != null)
                        {
                            ep.LoadEfffect(temp);
                        }
                    }
                }
            }

            // end 
            return;
        }

        // special
        if (m_StageplayKind == StagePlayKind.Poison)
        {
            // The poison stage also places two ambient poison effects at the origin through
            // LoadPositionFinish.
            Object _Obj = MonoSingleton<ResourceManager>.Instance.LoadAsset("FX/FX_Posion_Bubble.prefab");
            LoadPositionFinish(_Obj);

            _Obj = MonoSingleton<ResourceManager>.Instance.LoadAsset("FX/FX_Posion_Fog.prefab");
            LoadPositionFinish(_Obj);
        }

        // Outside bonus play, attack, normal-skill and last-skill effects of every character on
        // both sides are loaded.
        foreach( PlayerCharacter player in m_PlayerAry )
        {
            foreach (var character in player.m_OwnedCharacter)
            {
                if (character.m_Attack)
                {
                    foreach (EffectContain temp in character.m_Attack.FXPrefab)
                    {
                        if (temp.effectObj != null)
                        {
                            ep.LoadEfffect( temp );
                        }
                    }
                }
                foreach (SkillBase s in character.m_NormalSkillAry)
                {
                    if (s != null)
                    {
                        foreach (EffectContain temp in s.FXPrefab)
                        {
                            if (temp.effectObj != null)
                            {
                                ep.LoadEfffect( temp );
                            }
                        }
                    }
                }
                foreach (SkillBase s in character.m_LastSkillAry)
                {
                    if (s != null)
                    {
                        foreach (EffectContain temp in s.FXPrefab)
                        {
                            if (temp.effectObj != null)
                            {
                                ep.LoadEfffect( temp );
                            }
                        }
                    }
                }
            }
        }
    }
    #endregion
    #endregion

    #region PlayerData
    // 設定玩家資料
    public void PlayerDataInitial()
    {
        // Sets each side's starting stats. It needs m_PlayerAry from LoadModelResource and, at its
        // end, a loaded scene that holds a SceneRoot.
        foreach( PlayerCharacter player in m_PlayerAry )
        {
            // Initial runs first and the stat fields are zeroed after it, so whatever Initial sets
            // for these fields is replaced by these starting values.
            player.Initial();         
            player.m_GamePlayerInfo.maxHealthPoint = 0;
            player.m_GamePlayerInfo.attackPoint = 0;
            player.m_GamePlayerInfo.speedPoint = 0;
            player.m_GamePlayerInfo.patiencePoint = 0;
            player.m_GamePlayerInfo.defenseMultiple = 1.0f;
            player.m_CurrentActionPoint = 0;
            // 額外機率爆擊
            if ( player == m_PlayerCharacter && IsPlayBonusStage() )
            {
                // In bonus play the player starts with 99 action points instead of 0.
                m_PlayerCharacter.m_CurrentActionPoint = 99;
            }
            player.m_NextActionPoint = 0;

            // 合計血量、速度
            if (player == m_EnemyCharacter && IsPlayBonusStage())
            {
                // In bonus play the enemy's max health is taken from the stage entry's AttackPoint
                // field, and Bonus2 replaces it with a flat 100.
                int idx = int.Parse(MonoSingleton<Player>.Instance.m_CurrentPlayingStage) % 100;
                m_EnemyCharacter.m_CalcPlayerInfo.maxHealthPoint = m_StageSetting.StageList[idx - 1].AttackPoint;
                if (m_StageplayKind == StagePlayKind.Bonus2)
                {
                    m_EnemyCharacter.m_CalcPlayerInfo.maxHealthPoint = (int)100;
                }
            }
            else
            {
                // The player uses its own battle_rank. The enemy uses the opponent's rank in
                // versus play and 0 in single play.
                int rank = MonoSingleton<Player>.Instance.m_RemoteAttData.battle_rank;
                if (player == m_EnemyCharacter)
                {
                    if (MonoSingleton<StageManager>.Instance.m_isVersus)
                        rank = MonoSingleton<SocketNetManager>.Instance.m_EnemyRank;
                    else
                        rank = 0;
                }
                player.m_Rank = rank;
                // Max health is the captain's health plus rank - rank / ADV_RANK_BASE with integer
                // division. For rank 25 and a base of 10 this adds 25 - 2 = 23 before the other
                // characters' health is summed.
                player.m_CalcPlayerInfo.maxHealthPoint = player.m_OwnedCharacter[0].healthPoint + (rank - (rank / GameSetting.ADV_RANK_BASE));

                for (int i = 1; i < player.m_OwnedCharacter.Length; i++)
                {
                    player.m_CalcPlayerInfo.maxHealthPoint += player.m_OwnedCharacter[i].healthPoint;
                }
                // In Bonus2 the player's health is fixed at 100 whatever the team adds up to.
                if (player == m_PlayerCharacter && m_StageplayKind == StagePlayKind.Bonus2)
                {
                    m_PlayerCharacter.m_CalcPlayerInfo.maxHealthPoint = (int)100;
                }
                // The tutorial opponent always gets 60 health.
                if (m_isHowToPlay && player == m_EnemyCharacter)
                {
                    player.m_CalcPlayerInfo.maxHealthPoint = (int)60;
                }
            }

            // Dice points 1..n-1 come from the non-captain characters' speed strings; a string
            // that fails to parse gives 0. With a one-character team this loop does not run.
            for (int i = 1; i < player.m_OwnedCharacter.Length; i++)
            {
                int speed = 0;
                int.TryParse(player.m_OwnedCharacter[i].m_Speed, out speed);
                player.m_DicePoint[i] = speed;
            }
            
            // Checks StageManager directly rather than the cached m_isHowToPlay. It overwrites the
            // captain's speed string and the four members' attack values with fixed tutorial
            // numbers for each side.
            if (MonoSingleton<StageManager>.Instance.IsHow2Play())
            {
                if (player == m_PlayerCharacter)
                {
                    player.m_OwnedCharacter[0].m_Speed = "2,5";
                    player.m_OwnedCharacter[1].m_AttackPointValue = 6;
                    player.m_OwnedCharacter[2].m_AttackPointValue = 6;
                    player.m_OwnedCharacter[3].m_AttackPointValue = 17;
                    player.m_OwnedCharacter[4].m_AttackPointValue = 7;
                }
                else
                { 
                    player.m_OwnedCharacter[0].m_Speed = "2,3";
                    player.m_OwnedCharacter[1].m_AttackPointValue = 14;
                    player.m_OwnedCharacter[2].m_AttackPointValue = 6;
                    player.m_OwnedCharacter[3].m_AttackPointValue = 9;
                    player.m_OwnedCharacter[4].m_AttackPointValue = 22;
                }
            }

            // 加入速度            
            string[] spitedString = player.m_OwnedCharacter[0].m_Speed.Split(',');
            player.m_DicePoint[0] = int.Parse(spitedString[0]);
            player.m_DicePoint[5] = int.Parse(spitedString[1]);
            
            // The calculated values are copied into the in-game info, and current health starts at
            // the new maximum.
            player.m_CalcPlayerInfo.defenseMultiple = player.m_GamePlayerInfo.defenseMultiple;
            player.m_GamePlayerInfo.maxHealthPoint = player.m_CalcPlayerInfo.maxHealthPoint;
            player.m_GamePlayerInfo.speedPoint = player.m_CalcPlayerInfo.speedPoint;
            player.m_CurrentHealthPoint = player.m_GamePlayerInfo.maxHealthPoint;
            player.m_CalcPlayerInfo.attackPoint = 0;
            // 初始化普通技能、角色的攻擊倍率
            for (int i = 0; i < player.m_OwnedCharacter.Length; i++)
            {
                // Resets five attack multipliers per character to 1.0.
                for (int j = 0; j < 5; j++)
                {
                    player.m_OwnedCharacter[i].m_AtkMultipleAry[j] = 1.0f;
                }
            }
        }

        /////////////////////
        if (m_StageplayKind == StagePlayKind.ExtremePower)
        {
            // In ExtremePower stages the enemy captain's attack value comes from the stage entry's
            // AttackPoint, if the entry exists.
            int idx = int.Parse(MonoSingleton<Player>.Instance.m_CurrentPlayingStage) % 100;
            if (m_StageSetting.StageList.Count >= idx)
                m_EnemyCharacter.m_OwnedCharacter[0].m_AttackPointValue = m_StageSetting.StageList[idx - 1].AttackPoint;
        }

        // 我方道具選擇
        string pickItemID = IDConverter.GetStringID(MonoSingleton<Player>.Instance.m_LocalData.m_CurrentTeam.item_code);
        // Bonus play gives both sides no item and the tutorial gives the player a fixed item.
        // Otherwise the player's selected item is kept only if the remote inventory shows an
        // amount above 0, and the enemy item comes from the stage entry or the opponent team.
        if ( IsPlayBonusStage() )
        {
            pickItemID = "";
            m_PlayerCharacter.SetItem(pickItemID);
            m_EnemyCharacter.SetItem(pickItemID);
        }
        else if (m_isHowToPlay)
        {
            m_PlayerCharacter.SetItem("I04001");
            m_EnemyCharacter.SetItem("");
        } 
        else
        {
            if (pickItemID != null && pickItemID != "")
            {
                int itemNumId = IDConverter.GetNumericID(pickItemID);
                Packet.UserItem nowItemInfo = MonoSingleton<Player>.Instance.m_RemoteData.user_item.Find(x => x.item_code == itemNumId);
                if (nowItemInfo.item_amount <= 0)
                    pickItemID = "";
            }
            m_PlayerCharacter.SetItem(pickItemID);
            // 敵方道具選擇
            if ( !MonoSingleton<StageManager>.Instance.m_isVersus )
            {
                pickItemID = GetSingleStageUseItem();
            }
            else
            {   // 聯網狀態改為從聯網對象的team中提取
                pickItemID = IDConverter.GetStringID(MonoSingleton<SocketNetManager>.Instance.m_EnemyTeam.item_code);
            }   
            m_EnemyCharacter.SetItem(pickItemID);
        }
        // Starts the disconnect item count at 0 for the new battle and keeps the AD flag.
        m_isDisConnectUseItem = (0, m_isDisConnectUseItem.isADItem);
        MonoSingleton<UIManager>.Instance.m_UIBattle.SetPlayerIcon();
        MonoSingleton<UIManager>.Instance.m_UIBattle.SetPlayerName();
        MonoSingleton<UIManager>.Instance.m_UIBattle.m_UIMonsterInfo.RefreshInfo();
        MonoSingleton<ModelManager>.Instance.ResetPos(true);
        // m_OrbManager is only available after this point, so CreateOrbs and GetOrbManager must
        // not be used earlier.
        m_OrbManager = MonoSingleton<SceneManager>.Instance.GetComponentInChildren<SceneRoot>().m_OrbManager;
    }
    #endregion
    // ====================================================

    public void RequestScene()
    {
        // In single play, after a lost connection, or as host, this side requests a random value
        // between 0 and 100. A versus guest requests nothing and waits until IsReceiveScene sees a
        // queued value.
        if(!MonoSingleton<StageManager>.Instance.m_isVersus || MonoSingleton<StageManager>.Instance.IsLostConnect() || MonoSingleton<SocketNetManager>.Instance.IsGameHost)
            MonoSingleton<StageManager>.Instance.m_BattleEventProc.RequestUseRatio(0, 100);
    }

    /// <summary>
    /// Picks and loads the battle scene. Versus play consumes the head of m_RandomBuf, so
    /// IsReceiveScene must be true first; single play reads the stage entry.
    /// </summary>
    public void LoadScene()
    {
        int sceneNum = 0;
        if ( MonoSingleton<StageManager>.Instance.m_isVersus )
        {
            // 先解資料
            sceneNum = m_RandomBuf.Dequeue() % 11;
            switch ( sceneNum )
            {
                case (int)BattleSceneList.Scene03:
                case (int)BattleSceneList.Scene09:
                case (int)BattleSceneList.Scene10:
                case (int)BattleSceneList.Scene11:
                    sceneNum = (int)BattleSceneList.Scene01;
                    break;
                default:
                    break;
            }
            MonoSingleton<SceneManager>.Instance.LoadScene((BattleSceneList)sceneNum);
        }
        else
        {
            int idx = int.Parse(MonoSingleton<Player>.Instance.m_CurrentPlayingStage) % 100;
            // In single play Scene_Max becomes Scene05; if idx is past the list, no scene is
            // loaded at all.
            if (m_StageSetting.StageList.Count >= idx)
            {
                BattleSceneList sceneSetting = m_StageSetting.StageList[idx - 1].Scene;
                if ( m_StageSetting.StageList[idx - 1].Scene == BattleSceneList.Scene_Max )
                {
                    sceneSetting = BattleSceneList.Scene05;
                }
                MonoSingleton<SceneManager>.Instance.LoadScene(sceneSetting);
            } 
        }
    }

    /// <summary>
    /// True once at least one value is queued, which is the condition LoadScene's versus branch
    /// needs.
    /// </summary>
    public bool IsReceiveScene()
    {
        if ( m_RandomBuf.Count > 0 )
            return true;

        return false;
    }

    // 生成本回合寶石
    public void CreateOrbs()
    {
        // Versus always uses the fixed B2_G2_R2_Y2 distribution. Single play uses CreateBonusOrbs
        // for Bonus2 and otherwise the stage entry's OrbAmount, and creates nothing if idx is past
        // the list.
        if ( MonoSingleton<StageManager>.Instance.m_isVersus )
        {
            // 聯網固定水珠佔比
            m_OrbManager.CreateOrbs( OrbAmountList.B2_G2_R2_Y2 );
        }
        else
        {
            int idx = int.Parse(MonoSingleton<Player>.Instance.m_CurrentPlayingStage) % 100;
            if (m_StageSetting.StageList.Count >= idx)
            {
                if (m_StageplayKind == StagePlayKind.Bonus2)
                {
                    m_OrbManager.CreateBonusOrbs();
                }
                else
                {
                    OrbAmountList amount = m_StageSetting.StageList[idx - 1].OrbAmount;
                    m_OrbManager.CreateOrbs( amount );
                }
            }
        }
    }

    /// <summary>
    /// Reads gifts only from Bonus2 entries and places them in m_GetBonusInfo in two passes: every
    /// entry containing "I" as Item first, then every entry containing "E" as Diamond, up to
    /// BONUS_STAGE_COUNT. "I1,E2,I3" fills slot 0 with I1, slot 1 with I3 and slot 2 with E2. An
    /// entry containing both letters is placed twice, and one with neither is skipped.
    /// </summary>
    public void SetStageBonus()
    {
        int giftCount = 0;
        int idx = int.Parse(MonoSingleton<Player>.Instance.m_CurrentPlayingStage) % 100;
        string giftString = "";
        if ( m_StageSetting.StageList[idx - 1].PlayKind == StagePlayKind.Bonus2 )
        {
            giftString = m_StageSetting.StageList[idx - 1].BonusStageGet;
        }
        if ( giftString != "" && giftString != null)
        {
            string[] getGiftAry = giftString.Split( ',' );
            if (getGiftAry.Length > 0)
            {
                for (int i = 0; i < getGiftAry.Length; i++)
                {
                    if (giftCount >= GameSetting.BONUS_STAGE_COUNT)
                        break;
                    if ( getGiftAry[i].Contains("I") )
                    {
                        m_GetBonusInfo[giftCount].id = giftCount;
                        m_GetBonusInfo[giftCount].type = BonusType.Item;
                        m_GetBonusInfo[giftCount].content = getGiftAry[i];
                        ++giftCount;
                    }
                }
                for (int i = 0; i < getGiftAry.Length; i++)
                {
                    if (giftCount >= GameSetting.BONUS_STAGE_COUNT)
                        break;
                    if ( getGiftAry[i].Contains("E") )
                    {
                        m_GetBonusInfo[giftCount].id = giftCount;
                        m_GetBonusInfo[giftCount].type = BonusType.Diamond;
                        m_GetBonusInfo[giftCount].content = getGiftAry[i];
                        ++giftCount;
                    }
                }
            }
        }
    }

    // ====================================================

    // 取得寶珠管理器
    public OrbManager GetOrbManager()
    {
        return m_OrbManager;
    }
    // 取得玩家
    public PlayerCharacter GetPlayer()
    {
        return m_PlayerCharacter;
    }
    // 取得敵人
    public PlayerCharacter GetEnemy()
    {
        return m_EnemyCharacter;
    }
    // 取得當前回合玩家
    public PlayerCharacter GetActivePlayer()
    {
        // The side whose turn it is, decided only by m_isPlayerTurn.
        return m_isPlayerTurn ? m_PlayerCharacter : m_EnemyCharacter;
    }

    // ====================================================

    // 取得回合數
    public float GetNowRound()
    {
        return m_NowRound;
    }

    // 回合數進位
    public void AddRound()
    {
        // Each turn adds half a round, so two calls make one full round. Every call also clears
        // poison and burn, so both effects last at most one turn.
        m_NowRound += 0.5f;
        ResetPoisonSkill();
        ResetBurnSkill();
    }

    /// <summary>
    /// Only TimeLimit stages set a stage timer: the entry's AttackPoint field times TIME_SCALE.
    /// Other kinds leave the field as it is.
    /// </summary>
    public void ResetStageTime()
    {
        if (m_StageplayKind == StagePlayKind.TimeLimit)
        {
            int idx = int.Parse(MonoSingleton<Player>.Instance.m_CurrentPlayingStage) % 100;
            if (m_StageSetting.StageList.Count >= idx)
            {
                m_StageTimeLimit = m_StageSetting.StageList[idx - 1].AttackPoint * GameSetting.TIME_SCALE;
            }
        }
    }

    /// <summary>
    /// Subtracts only while time is left, so the value can end slightly below zero (0.3 - 0.5 =
    /// -0.2) and then stays there.
    /// </summary>
    public void SubStageTime(float time)
    {
        if (m_StageTimeLimit > 0)
        {
            m_StageTimeLimit -= time;
        }
    }

    /// <summary>
    /// Zero counts as ended, so a stage whose timer was never set reports the end at once.
    /// </summary>
    public bool IsStageTimeEnd()
    {
        if (m_StageTimeLimit <= 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Bonus1 stages take the round limit from the entry's AttackMultiple field times TIME_SCALE,
    /// and every other kind uses GameSetting.TIME_LIMIT times TIME_SCALE.
    /// </summary>
    public void ResetRoundTime()
    {
        if (m_StageplayKind == StagePlayKind.Bonus1)
        {
            int idx = int.Parse(MonoSingleton<Player>.Instance.m_CurrentPlayingStage) % 100;
            if (m_StageSetting.StageList.Count >= idx)
            {
                m_RoundTimeLimit = m_StageSetting.StageList[idx - 1].AttackMultiple * GameSetting.TIME_SCALE;
            }
        }
        else
        {
            m_RoundTimeLimit = GameSetting.TIME_LIMIT * GameSetting.TIME_SCALE;
        }
    }

    public float GetRoundTime()
    {
        return m_RoundTimeLimit;
    }

    /// <summary>
    /// Same floor behaviour as SubStageTime: it stops subtracting once the value is at or below
    /// zero.
    /// </summary>
    public void SubRoundTime(float time)
    {
        if (m_RoundTimeLimit > 0)
        {
            m_RoundTimeLimit -= time;
        }
    }
    
    // 增加關卡剩餘時間
    public void BonusStageAddRoundTime(float time)
    {
        // Adds with no cap and works even after the timer has run out.
        m_RoundTimeLimit += time;
    }
    
    // 切換回合
    public void ChangeTurn()
    {
        // A flip, not a set, so an extra call reverses the turn again.
        m_isPlayerTurn = !m_isPlayerTurn;
    }

    // 是否為玩家回合
    public bool IsPlayerTurn()
    {
        return m_isPlayerTurn;
    }

    public bool IsEnemyTurn()
    {
        return !m_isPlayerTurn;
    }

    public void SetEnemyDiceShakeStatus( bool isReady )
    {
        m_isEnemyDiceShakeOK = isReady;
    }

    public bool IsEnemyDiceShakeOK()
    {
        return m_isEnemyDiceShakeOK;
    }

    public void SetPlayerDiceShakeStatus( bool isReady )
    {
        m_isPlayerDiceShakeOK = isReady;
    }

    public bool IsPlayerDiceShakeOK()
    {
        return m_isPlayerDiceShakeOK;
    }

    public void SetDiceShakeStatus( bool isFinish )
    {
        m_isDiceShakeFinish = isFinish;
    }

    public bool IsDiceShakeFinish()
    {
        return m_isDiceShakeFinish;
    }

    /// <summary>
    /// The tuple overload sets both the show flag and the AD-item flag at once.
    /// </summary>
    public void SetItemStatus( (bool, bool) isActive )
    {
        m_isInItemShow = isActive;
    }
    /// <summary>
    /// Changes only isShow and keeps the AD-item flag.
    /// </summary>
    public void SetItemStatus( bool isActive )
    {
        m_isInItemShow.isShow = isActive;
    }

    public (bool,bool) IsItemShow()
    {
        return m_isInItemShow;
    }
    
    public void SetChangeTurnFlag( bool isChange )
    {
        m_isClickChangeTurn = isChange;
    }

    public bool IsChangeTurnClick()
    {
        return m_isClickChangeTurn;
    }

    public void SetRestartSkill(bool isRestart)
    {
        m_isRestartSkill = isRestart;
    }

    public bool IsRestartSkill()
    {
        return m_isRestartSkill;
    }

    public void SetUseDiceItem( bool isUse )
    {
        m_isDiceItem = isUse;
    }

    public bool IsUseDiceItem()
    {
        return m_isDiceItem;
    }

    public void SetSkillReset( bool isReset )
    {
        m_isSkillResetRound = isReset;
    }

    public bool IsSkillResetActive()
    {
        return m_isSkillResetRound;
    }

    public void SetShowHow2Play( bool isShow )
    {
        m_isHow2PlayShow = isShow;
    }

    public bool IsHow2PlayShow()
    {
        return m_isHow2PlayShow;
    }

    // 暫停狀態
    public void SetPauseState( bool isPause )
    {
        m_isPause = isPause;
    }

    public bool IsInPause()
    {
        return m_isPause;
    }

    // 轉珠時可以轉
    public void SetTurnOrbFlag( bool isON )
    {
        m_canTurnOrb = isON;
    }

    public bool CanTurnOrbFlag()
    {
        return m_canTurnOrb;
    }

    public void SetTeachChangeTurn(bool canTurn)
    {
        //New Step 無換人
        m_isTeachChangeTurn = canTurn;
    }

    public bool IsTeachChangeTurn()
    {
        return m_isTeachChangeTurn;
    }

    public void SetTeachUseItem(bool canUse)
    {
        //New Step 無道具
        m_isTeachUseItem = canUse;
    }

    public bool IsTeachUseItem()
    {
        return m_isTeachUseItem;
    }

    public void SetEnemyShakeDiceFlag( bool canShake )
    {
        m_canEnemyShakeDice = canShake;
    }

    public bool CanEnemyShakeDiceFlag()
    {
        return m_canEnemyShakeDice;
    }

    // go to next stage
    public void Go2NextStage( bool isTrue )
    {
        // Next stage and restart cannot both be pending: a true request is ignored while a restart
        // waits, and false always clears the flag.
        if ( isTrue )
        {
            if ( !m_isWaitRestart )
            {
                m_isNextStage = true;
            }
        }
        else
            m_isNextStage = false;
    }

    public bool IsGo2NextStage()
    {
        return m_isNextStage;
    }

    // 設定是否正在進行重新開始
    public void SetStageRestart(bool isRestart)
    {
        // Mirror of Go2NextStage. Whichever of the two flags is set first wins until it is cleared
        // with false.
        if (isRestart)
        {
            if (!m_isNextStage)
            {
                m_isWaitRestart = true;
            }
        }
        else
            m_isWaitRestart = false;
    }

    public bool IsStageRestart()
    {
        return m_isWaitRestart;
    }

    // 關卡回合設置
    public void SetCurrentPhase( StagePhaseList phase )
    {
        m_CurrentPhase = phase;
    }
    public StagePhaseList GetCurrentPhase()
    {
        return m_CurrentPhase;
    }

    // 緩存隨機數值
    public void AddRandomAry(int value)
    {
        m_RandomBuf.Enqueue( value );
    }
    /// <summary>
    /// Hands out queued random values in arrival order. When the queue is empty it requests five
    /// more values and returns 100 for this call.
    /// </summary>
    public int GetRandomValue()
    {
        if (m_RandomBuf.Count == 0)
        {
            for (int i = 0; i < 5; i++)
            {
                MonoSingleton<StageManager>.Instance.m_BattleEventProc.RequestUseRatio(0, 100);
            }
            return 100;
        }
        return m_RandomBuf.Dequeue();
    }

    // 燃燒
    public void SetBurnEffectShow(bool isShow)
    {
        m_isShowBurn = isShow;
    }

    public bool IsBurnEffectShow()
    {
        return m_isShowBurn;
    }

    // =============================
    public void SetPoisonEffectShow(PlayerCharacter player, bool isShow )
    {
        player.m_PoisonSkill.isEffShow = isShow;
    }
    public bool IsPoisonEffectShow(PlayerCharacter player)
    {
        return player.m_PoisonSkill.isEffShow;
    }

    // =============================
    // 中毒
    public bool AddPoisonSkill(PlayerCharacter player, Character role, int value, bool stack = false)
    {
        // The first call of a turn claims this side's poison record with player and role. stack
        // appends value to values; otherwise the larger of the stored and new value is kept.
        // Poison is applied and true returned only when role matches the claimed role, and
        // applying it resets the record.
        if (!player.m_PoisonSkill.isActive)
        {
            player.m_PoisonSkill.player = player;
            player.m_PoisonSkill.role = role;
            player.m_PoisonSkill.isActive = true;
            if (stack)
            {
                player.m_PoisonSkill.values.Add(value);
            }
            else
            {
                player.m_PoisonSkill.value = player.m_PoisonSkill.value > value ? player.m_PoisonSkill.value : value;
            }
        }

        if ( player.m_PoisonSkill.role == role )
        {
            ActivePoisonSkill( player );
            return true;
        }
        return false;
    }

    /// <summary>
    /// Damages the opposite side. Poison stages use the entry's AttackPoint; otherwise totalValue
    /// goes through AdjustDmg. Poison cannot kill while the game is not over: HP 5 hit for 8 drops
    /// to 0 or below and is then set to 1. In single play, damage dealt by the player is capped at
    /// the target's HP and added to the score.
    /// </summary>
    private void ActivePoisonSkill(PlayerCharacter player)
    {
        if (player.m_PoisonSkill.isActive)
        {
            PlayerCharacter targetPlayer = m_EnemyCharacter;
            
            if ( player == m_EnemyCharacter )
                targetPlayer = m_PlayerCharacter;

            if (m_StageplayKind == StagePlayKind.Poison)
            {
                int idx = int.Parse(MonoSingleton<Player>.Instance.m_CurrentPlayingStage) % 100;
                if (m_StageSetting.StageList.Count >= idx)
                {
                    targetPlayer.m_CurrentHealthPoint -= targetPlayer.AdjustDmg(SkillID.Poision, m_StageSetting.StageList[idx - 1].AttackPoint);
                }
            }
            else
            {
                int adjdmg = targetPlayer.AdjustDmg(SkillID.Poision, player.m_PoisonSkill.totalValue);
                if (player == m_PlayerCharacter)
                {
                    if (adjdmg > targetPlayer.m_CurrentHealthPoint)
                        adjdmg = targetPlayer.m_CurrentHealthPoint;
                    if(!MonoSingleton<StageManager>.Instance.m_isVersus)
                        MonoSingleton<StageManager>.Instance.m_ScoreProcess.AddSkillScore(adjdmg);
                }
               
                targetPlayer.m_CurrentHealthPoint -= adjdmg;
            }

            // 可造成重傷
            if ( !m_isGameOver && targetPlayer.m_CurrentHealthPoint <= 0 )
            {
                targetPlayer.m_CurrentHealthPoint = 1;
            }
            // Runs after the HP clamp, so skill-damage reactions see the clamped health, and it
            // runs before the record is cleared.
            targetPlayer.CheckSkill(SkillActiveTiming.SkillDamage, new SkillBase.CheckSkillData() { skillID = SkillID.Poision, targetPlayer = targetPlayer });

            ResetPoisonSkill();
        }
    }

    /// <summary>
    /// Clears the poison records of both sides, not only the one that fired.
    /// </summary>
    private void ResetPoisonSkill()
    {
        for (int i = 0; i < m_PlayerAry.Length; i++)
        {
            m_PlayerAry[i].m_PoisonSkill.player = null;
            m_PlayerAry[i].m_PoisonSkill.role = null;
            m_PlayerAry[i].m_PoisonSkill.value = 0;
            m_PlayerAry[i].m_PoisonSkill.isActive = false;
            m_PlayerAry[i].m_PoisonSkill.isEffShow = false;
            m_PlayerAry[i].m_PoisonSkill.values.Clear();
            SetPoisonEffectShow(m_PlayerAry[i], false);
        }
    }

    // =============================
    // 燃燒
    public bool AddBurnSkill( PlayerCharacter player, Character role, int value )
    {
        // One shared record: the first call claims it. The burn message is shown only outside
        // HellFire stages, where burn comes from the stage itself.
        if ( !m_BurnSkill.isActive )
        {
            m_BurnSkill.player = player;
            m_BurnSkill.role = role;
            m_BurnSkill.value = value;            
            m_BurnSkill.isActive = true;

            if ( m_StageplayKind != StagePlayKind.HellFire)
            {
                MonoSingleton<StageManager>.Instance.m_EffectProcess.PlayItemMessage(LanguageParser.GetText("SkillBurn"), player, 1f);
            }
        }

        // Burn does not reset itself after firing, so it stays active until the next AddRound. A
        // later call with the same role applies the stored value again, and any other role returns
        // false.
        if ( m_BurnSkill.role == role )
        {
            ActiveBurnSkill();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Damages the side opposite to the burn's owner, chosen by m_isEnemy. HellFire uses the stage
    /// entry's AttackPoint. Otherwise AdjustDmg(value) is used, capped at the target's HP for
    /// single-play scoring when the player caused it.
    /// </summary>
    private void ActiveBurnSkill()
    {
        if (m_BurnSkill.isActive)
        {
            PlayerCharacter targetPlayer = m_EnemyCharacter;
            if ( m_BurnSkill.player.m_isEnemy )
                targetPlayer = m_PlayerCharacter;

            if (m_StageplayKind == StagePlayKind.HellFire)
            {
                int idx = int.Parse(MonoSingleton<Player>.Instance.m_CurrentPlayingStage) % 100;
                if (m_StageSetting.StageList.Count >= idx)
                {
                    targetPlayer.m_CurrentHealthPoint -= targetPlayer.AdjustDmg(SkillID.Burn, m_StageSetting.StageList[idx - 1].AttackPoint);
                }
            }
            else
            {
                int adjdmg = targetPlayer.AdjustDmg(SkillID.Burn, m_BurnSkill.value);
                if ( m_BurnSkill.player == m_PlayerCharacter )
                {
                    if (adjdmg > targetPlayer.m_CurrentHealthPoint)
                        adjdmg = targetPlayer.m_CurrentHealthPoint;
                    if(!MonoSingleton<StageManager>.Instance.m_isVersus)
                        MonoSingleton<StageManager>.Instance.m_ScoreProcess.AddSkillScore(adjdmg);
                }
                    
                targetPlayer.m_CurrentHealthPoint -= adjdmg;
            }

            // Health is floored at 0 before CheckSkill, so reactions see 0 on a lethal burn. Only
            // afterwards is it raised to 1 while the game is not over.
            targetPlayer.m_CurrentHealthPoint = targetPlayer.m_CurrentHealthPoint < 0 ? 0 : targetPlayer.m_CurrentHealthPoint;
            targetPlayer.CheckSkill(SkillActiveTiming.SkillDamage, new SkillBase.CheckSkillData() { skillID = SkillID.Burn, targetPlayer = targetPlayer });
            // 可造成重傷
            if ( !m_isGameOver && targetPlayer.m_CurrentHealthPoint <= 0 )
            {
                targetPlayer.m_CurrentHealthPoint = 1;
            }
        }
    }

    /// <summary>
    /// Frees the shared burn record and hides its effect; AddRound calls this on every half round.
    /// </summary>
    private void ResetBurnSkill()
    {
        m_BurnSkill.player = null;
        m_BurnSkill.role = null;
        m_BurnSkill.value = 0;
        m_BurnSkill.isActive = false;
        SetBurnEffectShow(false);
    }

    /// <summary>
    /// Collects every orb in the Covered state and marks up to amount distinct ones at random as
    /// landmines owned by the caller's side, each with the given HP. If fewer orbs are covered than
    /// amount, all of them are marked.
    /// </summary>
    public void ActiveLandmineSkill(PlayerCharacter player, int amount, int health)
    {
        OrbSE[] allOrbs = MonoSingleton<StageManager>.Instance.m_StageData.GetOrbManager().m_OrbAry;
        List<OrbSE> normalOrbs = new List<OrbSE>();
        OrbSE.OrbLandmineState landmineState = OrbSE.OrbLandmineState.Player;

        if ( player == m_EnemyCharacter )
            landmineState = OrbSE.OrbLandmineState.Enemy;

        for (int i = 0; i < allOrbs.Length; i++)
        {
            if ( allOrbs[i].CurrentState == OrbSE.OrbStateList.Covered )
            {
                normalOrbs.Add( allOrbs[i] );
            }
        }

        for ( int i = 0; i < amount && normalOrbs.Count > 0; i++ )
        {
            // Unity's Random is reseeded from a new GUID hash before each pick.
            Random.seed = System.Guid.NewGuid().GetHashCode();
            int j = Random.Range( 0, normalOrbs.Count );
            normalOrbs[j].m_LandmineState = landmineState;
            normalOrbs[j].m_LandmineHP = health;
            normalOrbs.RemoveAt( j );
        }

    }

    /// <summary>
    /// Position of the first orb the side has selected, or the origin when none is selected.
    /// </summary>
    public Vector3 GetPlayerSelectOrbPosition( PlayerCharacter player )
    {
        Vector3 vPos = new Vector3( 0, 0, 0);
        if ( player.m_PlayerCurrentSelectOrb.Count > 0 )
        {
            vPos = player.m_PlayerCurrentSelectOrb[0].transform.position;
        }
        return vPos;
    }

    /// <summary>
    /// Compares by reference against the player's loaded characters only.
    /// </summary>
    public bool BelongToPlayer( Character role )
    {
        for ( int i = 0; i < m_PlayerCharacter.m_OwnedCharacter.Length; i++ )
        {
            if ( role == m_PlayerCharacter.m_OwnedCharacter[i] )
            {
                return true;
            }
        }
        return false;
    }

    // 取得攻擊者
    public int GetAttackerAndIndex( Character role, ref PlayerCharacter activePlayer )
    {
        // Player slots return 0–4 and enemy slots return 5 + i, so enemy slot 2 gives 7. An
        // unknown role returns -1 and leaves activePlayer unchanged.
        for ( int i = 0; i < m_PlayerCharacter.m_OwnedCharacter.Length; i++ )
        {
            if ( role == m_PlayerCharacter.m_OwnedCharacter[i] )
            {
                activePlayer = m_PlayerCharacter;
                return i;
            }
        }
        for (int i = 0; i < m_EnemyCharacter.m_OwnedCharacter.Length; i++)
        {
            if ( role == m_EnemyCharacter.m_OwnedCharacter[i] )
            {
                activePlayer = m_EnemyCharacter;
                return 5 + i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Falls back to 1 when the stage index lies past the list.
    /// </summary>
    public float GetStageAttackMultiple()
    {
        int idx = int.Parse(MonoSingleton<Player>.Instance.m_CurrentPlayingStage) % 100;
        if ( m_StageSetting.StageList.Count >= idx )
        {
            return m_StageSetting.StageList[idx - 1].AttackMultiple;
        }
        return 1;
    }

    /// <summary>
    /// These stage-entry helpers return null when the index lies past the list.
    /// </summary>
    private string[] GetSingleStageEnemyCharacterIndex()
    {        
        int idx = int.Parse(MonoSingleton<Player>.Instance.m_CurrentPlayingStage) % 100;
        if (m_StageSetting.StageList.Count >= idx)
        {
            return m_StageSetting.StageList[idx - 1].RoleID;
        }
        return null;
    }

    // 單機物品ID
    private string GetSingleStageUseItem()
    {
        int idx = int.Parse(MonoSingleton<Player>.Instance.m_CurrentPlayingStage) % 100;
        if (m_StageSetting.StageList.Count >= idx)
        {
            return m_StageSetting.StageList[idx - 1].ItemID;
        }
        return null;
    }

    private string GetSingleStageDiceID()
    {
        int idx = int.Parse(MonoSingleton<Player>.Instance.m_CurrentPlayingStage) % 100;
        if (m_StageSetting.StageList.Count >= idx)
        {
            return m_StageSetting.StageList[idx - 1].DiceID;
        }
        return null;
    }

    /// <summary>
    /// Only stages whose number modulo 100 is 15 count as boss stages, such as "0215".
    /// </summary>
    public bool IsBossStage()
    {
        int stageIdx = int.Parse(MonoSingleton<Player>.Instance.m_CurrentPlayingStage) % 100;
        if (stageIdx == 15)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Decided by stage number (6, 11, or the string "0002"), not by play kind as in
    /// IsPlayBonusStage. The two can disagree for a stage whose kind does not match its number.
    /// </summary>
    public bool IsBonusStage()
    {
        switch (int.Parse(MonoSingleton<Player>.Instance.m_CurrentPlayingStage) % 100)
        {
            case 6:
            case 11:
                return true;
            default:
                if (MonoSingleton<Player>.Instance.m_CurrentPlayingStage == "0002")
                    return true;
                break;
        }
        return false;
    }

    public bool IsPlayBonusStage()
    {
        if ( m_StageplayKind == StagePlayKind.Bonus1 || m_StageplayKind == StagePlayKind.Bonus2)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The flag always ends equal to isOver.
    /// </summary>
    public void SetGameOver(bool isOver)
    {
        if ( isOver )
        {
            m_isGameOver = true;
        }
        m_isGameOver = isOver;
    }

    public bool IsGameOver()
    {
        return m_isGameOver;
    }

    public StagePlayKind GetStagePlayKind()
    {
        return m_StageplayKind;
    }

    public StageSetting GetStageSetting()
    {
        return m_StageSetting;
    }

    // 加入要接收的寶珠
    public void AddSendOrb(int orbID)
    {
        // Orb IDs queue in the order they must be received.
        m_SendOrbQueue.Enqueue(orbID);
    }
    // 確認是否需要接收寶珠，並將該寶珠的ID從佇列提出
    public bool CheckReceiveSendOrb( int orbID )
    {
        // Only the head of the queue can match, so an out-of-order ID returns false and stays
        // queued. Queue.Peek throws on an empty queue, so callers check IsOrbReceiveComplete
        // first.
        if (m_SendOrbQueue.Peek() == orbID)
        {
            m_SendOrbQueue.Dequeue();
            return true;
        }
        return false;
    }


    public bool IsOrbReceiveComplete()
    {
        if ( m_SendOrbQueue.Count == 0 )
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// -1 signals that no orb is pending.
    /// </summary>
    public int GetNowSendOrbID()
    {
        if (m_SendOrbQueue.Count > 0)
        {
            return m_SendOrbQueue.Peek();
        }
        return -1;
    }

    // 離開遊戲
    public void SetExitGame( bool isExit )
    {
        m_isExitGame = isExit;
    }
    public bool IsExitGame()
    {
        return m_isExitGame;
    }

    public void SetHPBarActive( bool isActive )
    {
        m_isHPBarActive = isActive;
    }

    public bool IsHPBarActive()
    {
        return m_isHPBarActive;
    }

    /// <summary>
    /// Returns the entry's PassBonus when the result screen reports a passed stage, and PlayBonus
    /// otherwise.
    /// </summary>
    public StageBonus GetStageBonus()
    {
        bool isPass = MonoSingleton<UIManager>.Instance.m_UIBattle.m_UIResult.IsPassStage();
        int idx = int.Parse(MonoSingleton<Player>.Instance.m_CurrentPlayingStage) % 100;
        StageBonus _stageBonus = m_StageSetting.StageList[idx - 1].PlayBonus;
        if (isPass)
        {
            _stageBonus = m_StageSetting.StageList[idx - 1].PassBonus;
        }
        return _stageBonus;
    }

    // 離線使用道具 ++1
    public void SetDisconnectUseItem( bool _isADItem )
    {
        // A normal item raises the count and an AD item does not, but either one overwrites the
        // flag. Normal, AD, normal gives (2, false).
        if (!_isADItem)
            m_isDisConnectUseItem.count++;
        m_isDisConnectUseItem.isADItem = _isADItem;
    }
    public (int, bool) IsDisconnectUseItem()
    {
        return m_isDisConnectUseItem;
    }
}
