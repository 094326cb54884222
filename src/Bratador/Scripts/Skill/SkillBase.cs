/*
 * Runs round-limited battle skills. A trigger timing arms a skill through Active, which picks a
 * target player and enables the component when IsApplied allows it. Enabling subscribes the
 * battle-state icon refresh and adds a buff to the target. Disabling removes the buff and
 * refreshes the icon two seconds later. Subclasses call SkillActive to set counters when
 * triggered, RoundEnd each round to drain them, and Check at active timings, where IsValid,
 * IsApplied and IsActive decide whether the effect fires; round values are floats that move in
 * half steps.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class SkillBase : MonoBehaviour
{
    public enum SideID
    {
        MySide = 0,
        OppositeSide,
        Both,
    }

    //技能發動顯示設定
    public class CheckSkillData
    {
        public SkillID skillID;
        public PlayerCharacter activePlayer;
        public PlayerCharacter targetPlayer;
        public int AffectValue;
        public int Damage;
        /// <summary>
        /// Orbs involved in the event; the coin and landmine skills read them and do nothing when
        /// the list is empty.
        /// </summary>
        public List<OrbSE> orbList = new List<OrbSE>();
    }

    [System.Serializable]
    public class Setting
    {
        public enum AffectType
        {
            Once = 0,
            Accumulation = 1,
        }
        [HideInInspector]
        public SkillBase skill;
        public AffectType affectType;
        public Character ownedCharacter;
        //特效
        public List<GameObject> effects = new List<GameObject>();
        public string attachBoneRootName = "Bip001";
        //效果值
        public List<float> affectValues = new List<float>();
        public bool affectValuesIsRatio;
        //Buff相關
        public List<SkillID> skillIdList = new List<SkillID>();
    }

    //技能ID
    public SkillID m_ID;

    //技能觸發時機點
    public SkillTriggerTiming m_TriggerTiming;

    //技能發動時機點
    public SkillActiveTiming m_ActiveTiming;

    //技能發動條件
    public SKillValidRound m_ValidRound;

    //技能發動次數
    public SkillActiveCount m_ActiveCountInRound;

    //技能發動回合
    public SkillActiveRoundTime m_ActiveRoundTime;

    //技能疊加
    public SkillSuperpositionKind m_SuperpositionKind;

    [SerializeField]
    protected SkillBase.SideID m_ActiveSide;

    [SerializeField]
    protected SkillBase.SideID m_AffectSide;

    [HideInInspector]
    public Character m_OwnedCharacter
    {
        get
        {
            // Finds the nearest Character on this object or its parents and caches it; a null
            // result is searched again on the next read.
            if (m_OwnedCharacterCache == null) {
                m_OwnedCharacterCache = gameObject.GetComponentInParent<Character>();
            }
            return m_OwnedCharacterCache;
        }

        set
        {
            m_OwnedCharacterCache = value;
        }
    }

    private Character m_OwnedCharacterCache;

    public bool m_isMyTurnActive;


    [HideInInspector]
    public PlayerCharacter m_ActivePlayer
    {
        get
        {
            // With an owning character the player is searched from that character upward,
            // otherwise from this object upward; the result stays cached until set.
            if (m_ActivePlayerCache == null) {
                if (m_OwnedCharacter != null) {
                    m_ActivePlayerCache =
                        gameObject.GetComponentInParent<Character>().GetComponentInParent<PlayerCharacter>();
                } else {
                    m_ActivePlayerCache = gameObject.GetComponentInParent<PlayerCharacter>();
                }
            }
            return m_ActivePlayerCache;
        }

        set
        {
            m_ActivePlayerCache = value;
        }
    }

    /// <summary>
    /// Returns the stage enemy when the active player is the stage player, and the stage player in
    /// every other case.
    /// </summary>
    protected PlayerCharacter _oppositePlayer
    {
        get
        {
            return
                m_ActivePlayer == StageManager.Instance.m_StageData.GetPlayer()
                ? StageManager.Instance.m_StageData.GetEnemy()
                : StageManager.Instance.m_StageData.GetPlayer();
        }
    }
    
    protected BuffBase _buff;

    private PlayerCharacter m_ActivePlayerCache;

    /// <summary>
    /// Round at which the counters were last updated; RoundEnd compares it with the current round
    /// to get the elapsed time.
    /// </summary>
    [HideInInspector]
    public float m_ActiveRound;

    /// <summary>
    /// Time still to wait before the skill takes effect; RoundEnd drains it before
    /// m_AvailableRound.
    /// </summary>
    [HideInInspector]
    public float m_WaitActiveRound;

    /// <summary>
    /// Remaining duration; IsValid treats -1 as unlimited, and exactly 0 means expired.
    /// </summary>
    [HideInInspector]
    public float m_AvailableRound;

    /// <summary>
    /// Uses left this round; IsActive treats -1 as unlimited, and RoundEnd refills it from
    /// m_ActiveCountInRound.
    /// </summary>
    [HideInInspector]
    public int m_CountInRound;

    [HideInInspector]
    public bool m_isValid;

    [HideInInspector]
    public bool m_isApplied;

    [HideInInspector]
    public bool m_isActive;

    [SerializeField]
    protected Setting m_Setting = new Setting();

    //技能特效預置物
    public EffectContain[] FXPrefab;

    //效果延遲
    public float m_DelayTime;

    public int m_TriggerChance;

    protected PlayerCharacter _targetPlayer;

    public virtual void Active(SkillTriggerTiming timing)
    {
        if (timing == m_TriggerTiming) {
            //檢查發動對象
            if (m_AffectSide == SideID.MySide) {
                _targetPlayer = m_ActivePlayer;
            } else {
                var player = StageManager.Instance.m_StageData.GetPlayer();
                var enemy = StageManager.Instance.m_StageData.GetEnemy();
                _targetPlayer = m_ActivePlayer == player ? enemy : player;
            }

            //前置檢查
            enabled = this.IsApplied();
            if (enabled) {
                Check(SkillActiveTiming.ActiveSkill);
            }
        }
    }

    /// <summary>
    /// The data argument is dropped here; subclasses that need it override this overload.
    /// </summary>
    public virtual void Active(SkillTriggerTiming timing, CheckSkillData data)
    {
        this.Active(timing);
    }

    /// <summary>
    /// The base check only re-evaluates enabled from IsApplied; subclasses run their effect first
    /// and then call it.
    /// </summary>
    public virtual void Check(SkillActiveTiming timing)
    {
        //前置檢查
        enabled = this.IsApplied();
    }

    /// <summary>
    /// True only when the component is enabled and the current turn matches m_ActiveSide.
    /// </summary>
    public bool availableForCheck
    {
        get
        {
            return enabled && this.isActiveTurn;
        }
    }

    /// <summary>
    /// Gates on availableForCheck and then falls through to the single-argument Check, which
    /// subclasses usually override.
    /// </summary>
    public virtual void Check(SkillActiveTiming timing, CheckSkillData data)
    {
        if (!availableForCheck) {
            return;
        }
        Check(timing);
    }

    public virtual void RoundEnd()
    {
    }

    public SideID activeSide
    {
        get
        {
            return m_ActiveSide;
        }
    }

    private void Awake()
    {
        // Starts disabled; Active, Check and RoundEnd turn it on through IsApplied.
        enabled = false;
        m_Setting.ownedCharacter = m_OwnedCharacter;
    }

    private void OnDestroy()
    {
        // The UI manager may already be gone during teardown, so it is null-checked before
        // unsubscribing; the queued refresh is cancelled and the buff removed.
        if (MonoSingleton<UIManager>.Instance != null) {
            MonoSingleton<UIManager>.Instance.m_EventLoadUIBattle -= RefreshIcon;
        }
        CancelInvoke("DelayDisable");
        RemoveBuff();
    }

    protected virtual void OnEnable()
    {
        // Cancels a refresh queued by a recent OnDisable, so the icon is not redrawn as disabled
        // after re-enabling.
        CancelInvoke("DelayDisable");
        RefreshIcon();
        // Removing before adding keeps a single subscription if OnEnable runs more than once.
        MonoSingleton<UIManager>.Instance.m_EventLoadUIBattle -= RefreshIcon;
        MonoSingleton<UIManager>.Instance.m_EventLoadUIBattle += RefreshIcon;

        // The buff is only added once Active has chosen a target; an enable before any Active adds
        // nothing.
        if (_targetPlayer != null) {
            m_Setting.skill = this;
            AssignBuff();
        } 
    }

    protected virtual void OnDisable()
    {
        // Refreshes the icon again two seconds later; OnEnable cancels this if the skill is
        // re-enabled first.
        Invoke("DelayDisable", 2f);
        if (MonoSingleton<UIManager>.Instance != null) {
            MonoSingleton<UIManager>.Instance.m_EventLoadUIBattle -= RefreshIcon;
        }
        RemoveBuff();
    }

    private void DelayDisable()
    {
        RefreshIcon();
    }

    private void RefreshIcon(UIBattle ui = null)
    {
        // When called without a UI, it falls back to the manager's battle UI; it returns quietly
        // outside play mode or when the UI, icon manager or stage manager is missing.
        if (!Application.isPlaying) {
            return;
        }
        if (ui == null && MonoSingleton<UIManager>.Instance != null) {
            ui = MonoSingleton<UIManager>.Instance.m_UIBattle;
        }
        if (ui == null ||
            ui.BattleStateIconManager == null ||
            MonoSingleton<StageManager>.Instance == null) {
            return;
        }
        // Any side other than MySide counts as the other side. Example: an enemy-owned skill with
        // OppositeSide gives !(false), which is true, so its icon goes to the player's side.
        var isForPlayer =
            m_AffectSide == SideID.MySide ? (
                (MonoSingleton<StageManager>.Instance.m_StageData.BelongToPlayer(m_OwnedCharacter) ||
                m_ActivePlayer == MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer())
            ) : (
                !(MonoSingleton<StageManager>.Instance.m_StageData.BelongToPlayer(m_OwnedCharacter) ||
                m_ActivePlayer == MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer())
            );
        // Passes the current enabled state, so the icon is shown or hidden to match.
        ui.BattleStateIconManager.EnableIcon(m_ID, this, isForPlayer, enabled);
    }

    /// <summary>
    /// Callers pass m_AvailableRound as activeCount. A fresh application or the Reset kind restarts
    /// from the current round. The Yes kind, while applied, adds to the existing values, and a -1
    /// (unlimited) value is replaced instead of added to. Other kinds leave duration and count
    /// unchanged when already applied.
    /// </summary>
    public void SkillActive(ref float activeCount, ref int countRound, ref float waitRound, ref float activeRound, bool isApplied)
    {
        if (!isApplied || m_SuperpositionKind == SkillSuperpositionKind.Reset) {
            activeRound = StageManager.Instance.m_StageData.GetNowRound();
            if (m_ValidRound != SKillValidRound.Round_Every) {
                // Limits other than Round_Every are halved into round units: an enum value of 3
                // gives 1.5. Round_Every keeps its raw value.
                activeCount = (int)m_ValidRound / 2.0f;
            } else {
                activeCount = (int)m_ValidRound;
            }
            countRound = (int)m_ActiveCountInRound;
        } else if (m_SuperpositionKind == SkillSuperpositionKind.Yes) {
            if (activeCount != -1) {
                activeCount = activeCount + (int)m_ValidRound / 2.0f;
            } else {
                activeCount = (int)m_ValidRound;
            }
            if (countRound != -1) {
                countRound = countRound + (int)m_ActiveCountInRound;
            } else {
                countRound = (int)m_ActiveCountInRound;
            }
        }
        // The wait is set only on first application, so stacking keeps any wait already running;
        // timings not listed leave it at 0.
        if (!isApplied) {
            waitRound = 0;
            if (m_ActiveRoundTime == SkillActiveRoundTime.NextEnemy) {
                waitRound = 0.5f;
            } else if (m_ActiveRoundTime == SkillActiveRoundTime.Next) {
                waitRound = 1f;
            } else if (m_ActiveRoundTime == SkillActiveRoundTime.AfterNextEnemy) {
                waitRound = 1.5f;
            } else if (m_ActiveRoundTime == SkillActiveRoundTime.AfterNext) {
                waitRound = 2f;
            }
        }
    }

    public void RoundEnd(ref float activeRound, ref float waitRound, ref float availableRound, ref int availableCountInRound)
    {
        // Runs only once the stage round has passed activeRound. Elapsed time drains the wait
        // first and only then the duration. Example: activeRound 3, now 3.5, wait 1 gives wait 0.5
        // and leaves the duration unchanged.
        if (StageManager.Instance.m_StageData.GetNowRound() > activeRound) {
            var delta = StageManager.Instance.m_StageData.GetNowRound() - activeRound;
            activeRound = StageManager.Instance.m_StageData.GetNowRound();
            if (waitRound > 0) {
                waitRound -= delta;
            } else if (availableRound > 0) {
                availableRound -= delta;
            }
            availableCountInRound = (int)m_ActiveCountInRound;
        }

        // These lines read the fields, not the ref parameters; subclasses pass their own fields,
        // so the two agree.
        if (m_AvailableRound == 0) {
            m_isApplied = false;
        }
        m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);
        enabled = this.IsApplied();
    }

    public bool IsValid(float waitRound, float roundLimit)
    {
        if (waitRound == 0 && (roundLimit == -1 || roundLimit > 0))
            return true;
        return false;
    }

    /// <summary>
    /// False while waiting or once the duration is exactly 0, and also when at most half a round
    /// remains with no uses left; a -1 duration passes the first test but fails the second when the
    /// count is 0.
    /// </summary>
    protected bool IsApplied()
    {
        if (m_WaitActiveRound > 0 || m_AvailableRound == 0) {
            return false;
        }
        if (m_AvailableRound <= 0.5f && m_CountInRound == 0) {
            return false;
        }
        return true;
    }


    /// <summary>
    /// MySide when the side whose turn it is on the stage is m_ActivePlayer, otherwise
    /// OppositeSide; it never returns Both.
    /// </summary>
    protected SkillBase.SideID m_IsWhoseTurn
    {
        get
        {
            if (StageManager.Instance.m_StageData.IsPlayerTurn()) {
                if (m_ActivePlayer == StageManager.Instance.m_StageData.GetPlayer()) {
                    return SkillBase.SideID.MySide;
                } else {
                    return SkillBase.SideID.OppositeSide;
                }
            } else {
                if (m_ActivePlayer == StageManager.Instance.m_StageData.GetEnemy()) {
                    return SkillBase.SideID.MySide;
                } else {
                    return SkillBase.SideID.OppositeSide;
                }
            }
        }
    }

    public bool isActiveTurn
    {
        get
        {
            // Both matches any turn.
            if (m_ActiveSide != SideID.Both && m_ActiveSide != m_IsWhoseTurn) {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Works only at the skill's own active timing. IsActive runs even when IsApplied is false, so
    /// a matching turn still consumes one use.
    /// </summary>
    protected bool CountActiveAndRefreshApplied(SkillActiveTiming timing)
    {
        if (timing != m_ActiveTiming) {
            return false;
        }
        //檢查有效輪數
        m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);
        if (false == m_isValid) {
            return false;
        }
        m_isApplied = this.IsApplied();
        //被動技能的發動次數限制
        m_isActive = IsActive(ref m_CountInRound);

        return m_isApplied && m_isActive;
    }

    /// <summary>
    /// Decrements a positive count and succeeds; -1 succeeds without change; 0 or any other
    /// negative value fails. Example: 2 becomes 1 and returns true.
    /// </summary>
    public bool IsActive(ref int countRound)
    {
        if (this.isActiveTurn == false) {
            return false;
        }
        bool result = false;
        if (countRound > 0) {
            countRound = countRound - 1;
            result = true;
        } else if (countRound == -1) {
            result = true;
        }
        return result;
    }


    protected virtual void AssignBuff()
    {
        if (_targetPlayer == null) {
            return;
        }
        // The buff receives m_Setting, whose skill field OnEnable has pointed back at this skill.
        _buff = _targetPlayer.AddBuff<BuffBase>(m_ActiveTiming, m_Setting);
    }

    protected virtual void RemoveBuff()
    {
        if (_targetPlayer == null) {
            return;
        }
        // Removal is by skill, and _buff is cleared so the old reference is not reused.
        _targetPlayer.RemoveBuff(this);
        _buff = null;
    }

    /// <summary>
    /// Clears all counters and flags and disables the component, which runs OnDisable and removes
    /// the buff.
    /// </summary>
    public void Reset()
    {
        m_ActiveRound = 0;
        m_AvailableRound = 0;
        m_CountInRound = 0;
        m_WaitActiveRound = 0;
        m_isValid = false;
        m_isApplied = false;
        m_isActive = false;
        enabled = false;
    }
}
