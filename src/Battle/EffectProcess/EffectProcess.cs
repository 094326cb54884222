/*
 * Drives timed battle effects: each loaded effect is a hidden instance of a prefab under a pool
 * object, paired by list position with a runtime state record. The PlayEffect overloads arm a
 * record with a start delay and a play duration. In battle stages only, Update counts the delay
 * down, shows the object, counts the duration down and hides it. Attack- and hit-timed effects
 * first wait for a role's flag in ModelManager's role check list, which Update latches and then
 * clears for all roles. Update also times each side's item message and icon and toggles burn and
 * poison effects from stage data.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EffectContain
{
    public GameObject effectObj;
    public Vector3 scale;    
    public Vector3 position;
    public float delayTime;
    public float playTime;
    public EffTarget target;
    public EffActiveTiming activeTiming;
}

[System.Serializable]
public class EffectCheck
{
    public int index;
    public float effDelay;
    public float play;
    public bool isPlay;
    public bool isActive;
    public bool isAtkFlag;
    public bool isHitFlag;
    public bool isExitFlag;  
    public EffKind kind;
    }

public class EffectProcess : MonoBehaviour {

    /// <summary>
    /// These two lists are parallel: entry i of each describes the same effect, so they must grow
    /// together as LoadEfffect does.
    /// </summary>
    public List<EffectContain> m_EffectList = new List<EffectContain>();
    public List<EffectCheck> m_EffectCheckList = new List<EffectCheck>();

    private GameObject m_EffectPool;
    private int m_LoadCompleteCount;
    private int m_LoadCount;

    // Timer
    // 0:My Player , 1:Enemy Player
    private float[] m_ItemMsgTimeAry = new float[2];
    private float[] m_ItemIconTimeAry = new float[2];

    public bool m_isPlaying;
    /// <summary>
    /// One-shot request, set by SetCheckPoison, to re-evaluate poison effects on the next Update
    /// even when orbs cannot turn.
    /// </summary>
    private bool m_isCheckPoison;

    // Use this for initialization
    void Start ()
    {
        // The pool is created here, so LoadEfffect and AddEffectInPool need Start to have run
        // before they are called.
        m_EffectPool = new GameObject();
        m_EffectPool.name = "Effect Pool";
    }

    // Update is called once per frame
    void Update ()
    {
        if (MonoSingleton<StageManager>.Instance.IsBattleStage())
        {
            // 道具訊息
            for (int i = 0; i < 2; i++)
            {
                if (m_ItemMsgTimeAry[i] != -1 && m_ItemMsgTimeAry[i] > 0)
                {
                    // Example: a 1 second message at 0.016 s per frame reaches 0 after about 63
                    // frames, is clamped to 0 and hidden. It then stays idle until a new Play call
                    // sets a time.
                    m_ItemMsgTimeAry[i] -= Time.deltaTime;
                    if (m_ItemMsgTimeAry[i] <= 0)
                    {
                        m_ItemMsgTimeAry[i] = 0;
                        if (i == 0)
                            StopItemMessage(MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer());
                        else
                            StopItemMessage(MonoSingleton<StageManager>.Instance.m_StageData.GetEnemy());
                    }
                }
                // 道具icon
                if (m_ItemIconTimeAry[i] != -1 && m_ItemIconTimeAry[i] > 0)
                {
                    m_ItemIconTimeAry[i] -= Time.deltaTime;
                    if (m_ItemIconTimeAry[i] <= 0)
                    {
                        m_ItemIconTimeAry[i] = 0;
                        if (i == 0)
                            StopItemIcon(MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer());
                        else
                            StopItemIcon(MonoSingleton<StageManager>.Instance.m_StageData.GetEnemy());
                    }
                }
            }

            //火域屬性聯動紅色火圈都要特效
            if (MonoSingleton<StageManager>.Instance.m_StageData.GetStagePlayKind() == StagePlayKind.HellFire)
            {
                // A HellFire stage shows the burn effect every frame. Otherwise the effect changes
                // only while orbs can turn, and keeps its last state when they cannot.
                PlaySiteBurnEffect();
            }
            else if (MonoSingleton<StageManager>.Instance.m_StageData.CanTurnOrbFlag())
            {
                //若有轉動過光球需檢查
                if (MonoSingleton<StageManager>.Instance.m_StageData.IsBurnEffectShow())
                {
                    PlaySiteBurnEffect();
                }
                else
                {
                    StopSiteBurnEffct();
                }
            }

            if (MonoSingleton<StageManager>.Instance.m_StageData.CanTurnOrbFlag() || m_isCheckPoison)
            {
                PlayerCharacter player = MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer();
                PlayerCharacter enemy = MonoSingleton<StageManager>.Instance.m_StageData.GetEnemy();
                // Poison shown for the player's state is drawn on the enemy, and poison for the
                // enemy's state is drawn on the player.
                if (MonoSingleton<StageManager>.Instance.m_StageData.IsPoisonEffectShow(player))
                {
                    PlayPoisonEffect(enemy);
                }
                else
                {
                    StopPoisonEffct(enemy);
                }

                if (MonoSingleton<StageManager>.Instance.m_StageData.IsPoisonEffectShow(enemy))
                {
                    PlayPoisonEffect(player);
                }
                else
                {
                    StopPoisonEffct(player);
                }
                // The request is consumed once checked, so SetCheckPoison(true) forces only one
                // evaluation.
                m_isCheckPoison = false;
            }

            // Recomputed each frame: true if any effect is armed, which IsEffectPlaying reports.
            m_isPlaying = false;
            for (int i = 0; i < m_EffectList.Count; i++)
            {
                EffectContain effectContain = m_EffectList[i];
                EffectCheck effectCheck = m_EffectCheckList[i];
                if (effectCheck.isPlay)
                {
                    m_isPlaying = true;
                    // Flags are latched only while false, so a one-frame pulse from the role list
                    // survives the reset at the end of Update and keeps the countdown going over
                    // later frames. The role entry is read for every armed effect, even Assign
                    // ones that never use the flags.
                    if (!effectCheck.isAtkFlag)
                    {
                        effectCheck.isAtkFlag = MonoSingleton<ModelManager>.Instance.m_RoleCheckList[effectCheck.index].isAtkFlag;
                    }
                    if (!effectCheck.isHitFlag)
                    {
                        effectCheck.isHitFlag = MonoSingleton<ModelManager>.Instance.m_RoleCheckList[effectCheck.index].isHitFlag;
                    }
                    if (!effectCheck.isExitFlag)
                    {
                        effectCheck.isExitFlag = MonoSingleton<ModelManager>.Instance.m_RoleCheckList[effectCheck.index].isExitFlag;
                    }
                    if (effectCheck.kind == EffKind.Attack)
                    {
                        if (effectCheck.isAtkFlag)
                        {
                            // The 0.01 added when arming keeps effDelay above 0 even for a zero
                            // delay. With delayTime 0 it starts at 0.01, and one 0.016 s frame
                            // takes it to -0.006, so the object shows in the same frame the flag
                            // is seen. A start value of exactly 0 would never pass this check.
                            if (effectCheck.effDelay > 0)
                            {
                                effectCheck.effDelay -= Time.deltaTime;
                                //若為0秒直接播放
                                if (effectCheck.effDelay <= 0)
                                {
                                    effectCheck.effDelay = 0;
                                    effectContain.effectObj.SetActive(true);
                                    effectCheck.isActive = true;
                                    effectCheck.isAtkFlag = false;
                                }
                            }
                        }
                    }
                    else if (effectCheck.kind == EffKind.Hit)
                    {
                        if (effectCheck.isHitFlag)
                        {
                            if (effectCheck.effDelay > 0)
                            {
                                effectCheck.effDelay -= Time.deltaTime;
                                //若為0秒直接播放
                                if (effectCheck.effDelay <= 0)
                                {
                                    effectCheck.effDelay = 0;
                                    effectContain.effectObj.SetActive(true);
                                    effectCheck.isActive = true;
                                    effectCheck.isHitFlag = false;
                                }
                            }
                        }
                    }
                    else if (effectCheck.kind == EffKind.Assign)
                    {
                        // Assign effects ignore the role flags and start counting at once.
                        if (effectCheck.effDelay > 0)
                        {
                            effectCheck.effDelay -= Time.deltaTime;
                            //若為0秒直接播放
                            if (effectCheck.effDelay <= 0)
                            {
                                effectCheck.effDelay = 0;
                                effectContain.effectObj.SetActive(true);
                                effectCheck.isActive = true;
                                effectCheck.isHitFlag = false;
                            }
                        }
                    }
                    // Play time counts only after the object is shown; at 0 every flag is reset,
                    // so the record can be armed again.
                    if (effectCheck.isActive && effectCheck.play > 0)
                    {
                        effectCheck.play -= Time.deltaTime;
                        if (effectCheck.play <= 0)
                        {
                            effectCheck.play = 0;
                            effectContain.effectObj.SetActive(false);
                            effectCheck.isActive = false;
                            effectCheck.isPlay = false;
                            effectCheck.isAtkFlag = false;
                            effectCheck.isHitFlag = false;
                            effectCheck.isExitFlag = false;
                        }
                    }
                }
            }

            // Runs after the loop so every effect has had its chance to latch this frame's flags;
            // moving it earlier would lose one-frame pulses.
            foreach (int index in MonoSingleton<ModelManager>.Instance.m_RoleCheckList.Keys)
            {
                MonoSingleton<ModelManager>.Instance.m_RoleCheckList[index].isAtkFlag = false;
                MonoSingleton<ModelManager>.Instance.m_RoleCheckList[index].isHitFlag = false;
                MonoSingleton<ModelManager>.Instance.m_RoleCheckList[index].isExitFlag = false;
            }
        }
	}

    public void LoadEfffect(EffectContain effcontain)
    {
        m_LoadCount++;
        EffectCheck effectCheck = new EffectCheck();
        // The EffectContain now points at the instance instead of the prefab, so callers holding
        // it reach the live object.
        effcontain.effectObj = GameObject.Instantiate(effcontain.effectObj);
        effcontain.effectObj.transform.parent = m_EffectPool.transform;
        effcontain.effectObj.SetActive(false);
        // The new record starts unarmed with kind None, and Update skips it until a PlayEffect
        // call sets isPlay.
        effectCheck.effDelay = 0;
        effectCheck.play = 0;
        effectCheck.kind = EffKind.None;
        m_EffectList.Add(effcontain);
        m_EffectCheckList.Add(effectCheck);
        // Both counters rise in the same call, so they stay equal after each load.
        m_LoadCompleteCount++;
    }

    public bool IsLoadComplate()
    {
        if(m_LoadCompleteCount == m_LoadCount)
        {
            return true;
        }
        return false;
    }

    public void ReleaseAllEffecct()
    {
        m_LoadCompleteCount = 0;
        foreach(EffectContain effectContain in m_EffectList)
        {
            Destroy(effectContain.effectObj);
        }
        m_EffectList.Clear();
        // Destroying the pool also destroys anything still parented to it, including objects added
        // through AddEffectInPool.
        Destroy(m_EffectPool);
    }

    public void PlayEffect(EffKind kind, Vector3 pos)
    {
        // The enum value itself is the list index, so effects must be loaded in the enum's order
        // for a kind to find its effect.
        int effIndex = (int)kind;
        if ((int)kind >= 0 && (int)kind <= (int)EffKind.Assign)
        {
            //當指定特效目前已播放時另找一個備用特效
            if ((int)kind == (int)EffKind.Attack && m_EffectCheckList[effIndex].play > 0)
            {
                effIndex++;
            }

            m_EffectCheckList[effIndex].effDelay = m_EffectList[effIndex].delayTime + 0.01f;
            m_EffectCheckList[effIndex].play = m_EffectList[effIndex].playTime + 0.01f;
            // Arming as Assign makes Update run the timers without waiting for any role flag.
            m_EffectCheckList[effIndex].kind = EffKind.Assign;
            m_EffectCheckList[effIndex].isActive = false;
            m_EffectCheckList[effIndex].isPlay = true;
            m_EffectList[effIndex].effectObj.transform.position = pos;
            // The two steps give pos plus the effect's offset; for example, pos (2,0,0) with
            // offset (0,1,0) ends at (2,1,0).
            m_EffectList[effIndex].effectObj.transform.position =
                m_EffectList[effIndex].effectObj.transform.position + m_EffectList[effIndex].position;
        }
    }

    /// <summary>
    /// 播放特效
    /// </summary>
    /// <param name="eff">EffectContain</param>
    /// <param name="pos">位置</param>
    public void PlayEffect(EffectContain eff, Vector3 pos)
    {
        if (eff == null)
        {
            return;
        }

        // IndexOf finds the instance passed to LoadEfffect. EffectContain has no Equals override,
        // so a copy with equal fields is not found and the call returns silently.
        int effIndex = m_EffectList.IndexOf(eff);

        if (effIndex < 0 || effIndex >= m_EffectCheckList.Count)
        {
            return;
        }

        // 準備播放
        EffectCheck check = m_EffectCheckList[effIndex];
        check.effDelay = eff.delayTime + 0.01f;
        check.play = eff.playTime + 0.01f;
        check.kind = EffKind.Assign;
        check.isActive = false;
        check.isPlay = true;
        eff.effectObj.transform.position = pos;
        eff.effectObj.transform.position = eff.effectObj.transform.position + eff.position;
    }

    //role 要播放特效之施放者
    public void PlayEffect(EffectContain eff, Character role)
    {
        int effIndex = m_EffectList.IndexOf(eff);

        if (effIndex > -1)
        {
            // Unlike the pos overload, this one applies eff.scale and derives kind and position
            // from the effect's settings.
            m_EffectCheckList[effIndex].effDelay = eff.delayTime + 0.01f;
            m_EffectCheckList[effIndex].play = eff.playTime + 0.01f;
            m_EffectCheckList[effIndex].isActive = false;
            m_EffectCheckList[effIndex].isPlay = true;
            eff.effectObj.transform.localScale = eff.scale;

            // enemy starts as the local player and is passed by ref, so GetAttackerAndIndex may
            // replace it. The returned role index drives both flag latching and the Monster
            // position.
            PlayerCharacter enemy = MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer();
            m_EffectCheckList[effIndex].index = MonoSingleton<StageManager>.Instance.m_StageData.GetAttackerAndIndex(role, ref enemy);
            m_EffectCheckList[effIndex].kind = EffKind.Assign;

            // Attack or Hit timing makes Update wait for that role's flag; any other timing plays
            // on the timers alone.
            if (eff.activeTiming == EffActiveTiming.Attack)
            {
                m_EffectCheckList[effIndex].kind = EffKind.Attack;
            }
            else if (eff.activeTiming == EffActiveTiming.Hit)
            {
                m_EffectCheckList[effIndex].kind = EffKind.Hit;
            }

            //設置特效位置
            if (eff.target == EffTarget.Player)
            {
                eff.effectObj.transform.position = MonoSingleton<StageManager>.Instance.m_ActionProcess.GetPlayerPosition(enemy);
            }
            else if (eff.target == EffTarget.Enemy)
            {
                eff.effectObj.transform.position = MonoSingleton<StageManager>.Instance.m_ActionProcess.GetEnemyPosition(enemy);
            }
            else if (eff.target == EffTarget.Monster)
            {
                eff.effectObj.transform.position = MonoSingleton<StageManager>.Instance.m_ActionProcess.GetRolePosition(m_EffectCheckList[effIndex].index);
            }
            eff.effectObj.transform.position = eff.effectObj.transform.position + eff.position;

            // 判斷是否為對手方,需根據該角色的方向決定Local座標位置
            if (enemy.m_isEnemy)
            {
                eff.effectObj.transform.rotation = Quaternion.Euler(0, 180f, 0);
                eff.effectObj.transform.position = eff.effectObj.transform.position - (new Vector3(eff.position.x * 2, 0, 0));
            }
        }
    }

    public void PlayPoisonEffect(PlayerCharacter player)
    {
        // PoisonA is used for anyone who is not the stage's enemy.
        int index = (int)EffKind.PoisonA;
        // 是敵方
        if (player == MonoSingleton<StageManager>.Instance.m_StageData.GetEnemy())
        {
            index = (int)EffKind.PoisonB;
        }

        // The count check and the Unity object test skip drawing before loading and after an
        // instance is destroyed.
        if (m_EffectList.Count > 0 && m_EffectList[index].effectObj)
        {
            m_EffectList[index].effectObj.transform.localScale = new Vector3(1, 1, 1);
            if (player == MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer())
            {
                // The player is placed at role position 0 and anyone else at 5.
                m_EffectList[index].effectObj.transform.position = MonoSingleton<StageManager>.Instance.m_ActionProcess.GetRolePosition(0);
            }
            else
            {
                m_EffectList[index].effectObj.transform.position = MonoSingleton<StageManager>.Instance.m_ActionProcess.GetRolePosition(5);
            }
            m_EffectList[index].effectObj.transform.position += m_EffectList[index].position;

            // 判斷是否為對手方,需根據該角色的方向決定Local座標位置
            if (player.m_isEnemy)
            {
                m_EffectList[index].effectObj.transform.rotation = Quaternion.Euler(0, 180f, 0);
                m_EffectList[index].effectObj.transform.position = m_EffectList[index].effectObj.transform.position - (new Vector3(m_EffectList[index].position.x * 2, 0, 0));
            }
            m_EffectList[index].effectObj.SetActive(true);
        }
    }

    public void StopPoisonEffct(PlayerCharacter player)
    {
        int index = (int)EffKind.PoisonA;
        // 是敵方
        if (player == MonoSingleton<StageManager>.Instance.m_StageData.GetEnemy())
        {
            index = (int)EffKind.PoisonB;
        }

        if (m_EffectList.Count > 0 && m_EffectList[index].effectObj)
        {
            m_EffectList[index].effectObj.SetActive(false);
        }
    }

    //場地被燃燒特效
    public void PlaySiteBurnEffect()
    {
        int index = (int)EffKind.SiteBurn;
        if (m_EffectList.Count > 0 && m_EffectList[index].effectObj)
        {
            m_EffectList[index].effectObj.transform.localScale = new Vector3(1, 1, 1);

            //場地位置暫時固定
            m_EffectList[index].effectObj.transform.position = new Vector3(0, 0, 0);
            // The burn effect sits at the world origin plus its offset; Update calls this every
            // frame in HellFire stages.
            m_EffectList[index].effectObj.transform.position += m_EffectList[index].position;

            m_EffectList[index].effectObj.SetActive(true);
        }
    }

    public void StopSiteBurnEffct()
    {
        int index = (int)EffKind.SiteBurn;
        if (m_EffectList.Count > 0 && m_EffectList[index].effectObj)
        {
            m_EffectList[index].effectObj.SetActive(false);
        }
    }

    public void PlayMessageEffect(string strMessage)
    {

    }

    // 播放道具提示
    public void PlayItemMsgWithTag(string tag, PlayerCharacter player, float time = 1f)
    {
        string str = LanguageParser.GetText(tag);
        // A tag with no text comes back as "NULL", and the shown message then carries the tag name
        // so it is visible in play.
        if(str == "NULL")
            str = "小華漏填標籤 = " + tag;

        PlayItemMessage(str, player, time);
    }
    public void PlayItemMessage(string strMsg, PlayerCharacter player, float time = 1f)
    {
        // Clearing the side's message first, then setting the timer, lets a new message replace an
        // old one and restart the countdown.
        StopItemMessage(player);
        // Any character that is not the stage's player is treated as the enemy side.
        if (player == MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer())
        {
            m_ItemMsgTimeAry[0] = time;
            MonoSingleton<UIManager>.Instance.m_UIBattle.PlayItemMessage(strMsg, true, true);
        }
        else
        {
            m_ItemMsgTimeAry[1] = time;
            MonoSingleton<UIManager>.Instance.m_UIBattle.PlayItemMessage(strMsg, false, true);
        }
    }

    public void StopItemMessage(PlayerCharacter player)
    {
        if (player == MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer())
        {
            // Hiding passes an empty text with the show flag false; the timer is not reset here.
            MonoSingleton<UIManager>.Instance.m_UIBattle.PlayItemMessage("", true, false);
        }
        else
        {
            MonoSingleton<UIManager>.Instance.m_UIBattle.PlayItemMessage("", false, false);
        }
    }

    public void PlayItemIcon(PlayerCharacter player, float time)
    {
        if (player == MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer())
        {
            // Unlike messages, icons are not stopped first; setting the time restarts the
            // countdown in Update.
            m_ItemIconTimeAry[0] = time;
            MonoSingleton<UIManager>.Instance.m_UIBattle.PlayItemIcon(true, true);
        }
        else
        {
            m_ItemIconTimeAry[1] = time;
            MonoSingleton<UIManager>.Instance.m_UIBattle.PlayItemIcon(false, true);
        }
    }

    public void StopItemIcon(PlayerCharacter player)
    {
        if (player == MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer())
        {
            MonoSingleton<UIManager>.Instance.m_UIBattle.PlayItemIcon(true, false);
        }
        else
        {
            MonoSingleton<UIManager>.Instance.m_UIBattle.PlayItemIcon(false, false);
        }
    }

    public void SetCheckPoison(bool isCheck)
    {
        m_isCheckPoison = isCheck;
    }

    public bool IsEffectPlaying()
    {
        // Reflects the last Update, so it lags a PlayEffect call by up to one frame.
        return m_isPlaying;
    }

    /// <summary>
    /// 添加特效到Pool裡
    /// </summary>
    /// <param name="obj"></param>
    public void AddEffectInPool(GameObject obj)
    {
        // Parenting under the pool means ReleaseAllEffecct's Destroy of the pool also removes this
        // object.
        obj.transform.SetParent(m_EffectPool.transform);
    }
}
