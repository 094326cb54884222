/*
 * Routes battle actions for one side either to the socket manager (network play) or to the local
 * AI process, and relays the callbacks of whichever source is active as this component's own
 * events, with this component as sender. Callers subscribe only here, so switching source through
 * SetUseNetwork is invisible to them. SetUseNetwork unsubscribes from the old source, flips the
 * mode flag and subscribes to the new one. That order matters because subscribing and
 * unsubscribing both pick their source from the current flag, and each Request method branches on
 * the same flag.
 */
using UnityEngine;

public class BattleEventProcess : MonoBehaviour
{
    // ------私有參數
    // AI Process
    private AIProcess m_AIProcess;
    // Socket manager
    private SocketNetManager m_SocketManager;
    // 是否使用網路
    private bool m_isUseNetwork;
    // 是否初始化完成
    private bool m_isInitial;

#region Events

    // 敵人回合
    public event System.EventHandler<OnGetEnemyDiscoverOrbArgs> OnGetEnemyDiscoverOrb;
    public event System.EventHandler<OnGetEnemyPhaseIndexArgs> OnGetEnemyPhaseIndex;
    public event System.EventHandler<OnGetRatioResponseArgs> OnGetRatioResponse;
    /// <summary>
    /// The payload is a tuple of the enemy item arguments and a bool, and it is passed through
    /// unchanged.
    /// </summary>
    public event System.EventHandler<(OnGetEnemyUseItemArgs, bool)> OnGetEnemyUseItem;
    public event System.EventHandler<OnGetEnemyAttackArgs> OnGetEnemyAttack;
    public event System.EventHandler<OnGetDiceArgs> OnGetDice;

    // Send成功
    public event System.EventHandler OnRequestDiscoverOrbSuccess;
    public event System.EventHandler OnRequestSendPhaseSuccess;
    public event System.EventHandler OnRequestEndRoundSuccess;
    public event System.EventHandler OnSendActionPointSuccess;
    public event System.EventHandler<bool> OnRequestUseItemSuccess;
    public event System.EventHandler OnRequestAttackSuccess;
    public event System.EventHandler OnGetEnemyEndRound;
#endregion

    // Use this for initialization
    void Awake()
    {
        // Both sources are fetched from their singletons here, so StageManager must already hold
        // its AI process when this component wakes; nothing is subscribed yet.
        m_AIProcess = MonoSingleton<StageManager>.Instance.m_AIProcess;
        m_SocketManager = MonoSingleton<SocketNetManager>.Instance;

        // Starts in local mode, and no handler is attached until AddBattleEvent or SetUseNetwork
        // runs.
        m_isUseNetwork = false;
        m_isInitial = false;
    }

    void Start()
    {

    }
#region Events
    // 新增事件
    public void AddBattleEvent()
    {
        // The source is chosen by the flag at call time; calling this twice without
        // ReleaseAllEvent attaches every handler twice, so each relayed event would fire twice.
        if (m_isUseNetwork)
        {
            // 這兩個是MonoSocket發出去的Event(等待Server更新Data)
            m_SocketManager.OnRequestSendPhaseSuccess += ReceiveChangePhaseSuccess;
            m_SocketManager.OnRequestDiscoverOrbSuccess += ReceiveDiscovedSuccess;
            m_SocketManager.OnSendActionPointSuccess += ReceiveSendActionSuccess;
            m_SocketManager.OnRequestEndRoundSuccess += ReceiveRoundEndSuccess;
            m_SocketManager.OnRequestUseItemSuccess += ReceiveUseItemSuccess;
            m_SocketManager.OnRequestAttackSuccess += ReceiveAttackSuccess;
            // 這幾個是MonoSocket接收後傳來的Event
            m_SocketManager.OnGetEnemyDiscoverOrb += ReceiveEnemyDiscoved;
            m_SocketManager.OnGetEnemyEndRound += ReceiveEnemyRoundEnd;
            m_SocketManager.OnGetRatioResponse += ReceiveRandomValue;
            m_SocketManager.OnGetEnemyAttack += ReceiveEnemyAttack;
            m_SocketManager.OnGetEnemyPhaseIndex += GetEnemyPhase;
            m_SocketManager.OnGetEnemyUseItem += GetEnemyUseItem;
            m_SocketManager.OnGetDice += ReceiveDiceValue;
        }
        else
        {
            // Local端，透過AIProcess送出
            m_AIProcess.OnRequestSendPhaseSuccess += ReceiveChangePhaseSuccess;
            m_AIProcess.OnRequestDiscoverOrbSuccess += ReceiveDiscovedSuccess;
            m_AIProcess.OnRequestEndRoundSuccess += ReceiveRoundEndSuccess;
            m_AIProcess.OnRequestUseItemSuccess += ReceiveUseItemSuccess;
            m_AIProcess.OnRequestAttackSuccess += ReceiveAttackSuccess;

            m_AIProcess.OnGetEnemyDiscoverOrb += ReceiveEnemyDiscoved; 
            m_AIProcess.OnGetEnemyEndRound += ReceiveEnemyRoundEnd;
            m_AIProcess.OnGetRatioResponse += ReceiveRandomValue;
            m_AIProcess.OnGetEnemyPhaseIndex += GetEnemyPhase;
            m_AIProcess.OnGetEnemyUseItem += GetEnemyUseItem;
            m_AIProcess.OnGetDice += ReceiveDiceValue;
        }

        // Marks that handlers exist, which lets ReleaseAllEvent know there is something to detach.
        m_isInitial = true;
    }

    // 釋放事件 (Event)
    public void ReleaseAllEvent()
    {
        // Before the first AddBattleEvent there is nothing to detach. The flag is never cleared,
        // so a second release just removes handlers that are no longer attached, which C# events
        // ignore.
        if (!m_isInitial)
            return;
        // Detaches from the source chosen by the current flag, so this must run before the flag
        // changes or the handlers on the old source stay attached.
        if (m_isUseNetwork)
        {
            m_SocketManager.OnRequestSendPhaseSuccess -= ReceiveChangePhaseSuccess;
            m_SocketManager.OnRequestDiscoverOrbSuccess -= ReceiveDiscovedSuccess;
            m_SocketManager.OnSendActionPointSuccess -= ReceiveSendActionSuccess;
            m_SocketManager.OnRequestEndRoundSuccess -= ReceiveRoundEndSuccess;
            m_SocketManager.OnRequestUseItemSuccess -= ReceiveUseItemSuccess;
            m_SocketManager.OnRequestAttackSuccess -= ReceiveAttackSuccess;

            m_SocketManager.OnGetEnemyDiscoverOrb -= ReceiveEnemyDiscoved;
            m_SocketManager.OnGetEnemyEndRound -= ReceiveEnemyRoundEnd;
            m_SocketManager.OnGetRatioResponse -= ReceiveRandomValue;
            m_SocketManager.OnGetEnemyAttack -= ReceiveEnemyAttack;
            m_SocketManager.OnGetEnemyPhaseIndex -= GetEnemyPhase;
            m_SocketManager.OnGetEnemyUseItem -= GetEnemyUseItem;
            m_SocketManager.OnGetDice -= ReceiveDiceValue;
        }
        else
        {
            m_AIProcess.OnRequestSendPhaseSuccess -= ReceiveChangePhaseSuccess;
            m_AIProcess.OnRequestDiscoverOrbSuccess -= ReceiveDiscovedSuccess;
            m_AIProcess.OnRequestEndRoundSuccess -= ReceiveRoundEndSuccess;
            m_AIProcess.OnRequestUseItemSuccess -= ReceiveUseItemSuccess;
            m_AIProcess.OnRequestAttackSuccess -= ReceiveAttackSuccess;

            m_AIProcess.OnGetEnemyDiscoverOrb -= ReceiveEnemyDiscoved;
            m_AIProcess.OnGetEnemyEndRound -= ReceiveEnemyRoundEnd;
            m_AIProcess.OnGetRatioResponse -= ReceiveRandomValue;
            m_AIProcess.OnGetEnemyPhaseIndex -= GetEnemyPhase;
            m_AIProcess.OnGetEnemyUseItem -= GetEnemyUseItem;
            m_AIProcess.OnGetDice -= ReceiveDiceValue;
        }
    }    
#endregion
#region Request
    // 自己掃模，摻擲骰子(骰子結果在MsgBattle上)
    public void RequestSendPhase(int phase)
    {
        // 使用網路
        if (m_isUseNetwork)
        {
            m_SocketManager.RequestSendPhase(phase);
        }
        else // AI
        {
            // 由AIProcess代為發送封包(如果是給Server則什麼都不會進行)
            m_AIProcess.RequestSendPhase(phase);
        }
    }

    // 結束回合
    public void RequestEndRound()
    {
        // 使用網路
        if (m_isUseNetwork)
        {
            m_SocketManager.RequestEndRound();
        }
        else // AI
        {
            m_AIProcess.RequestEndRound();
        }       
    }

    // 摸到光球
    public void RequestDiscoverOrb(int id)
    {
        // 使用網路
        if (m_isUseNetwork)
        {
            // The network call gets null and the AI call gets false as their second argument; only
            // the orb id comes from the caller.
            m_SocketManager.RequestDiscoverOrb(id, null);
        }
        else // AI
        {
            // 由AIProcess代為發送封包(如果是給Server則什麼都不會進行)
            m_AIProcess.RequestDiscoverOrb(id, false);
        }
    }

    /// <summary>
    /// 要求Server產生亂數
    /// </summary>
    /// <param name="min">Mix Index</param>
    /// <param name="max">Max Index</param>
    public void RequestUseRatio(int min, int max)
    {
        // 使用網路
        if (m_isUseNetwork)
        {
            // In network mode the min and max bounds are dropped; only the local AI receives them.
            m_SocketManager.RequestUseRatio();
        }
        else // AI
        {
            // 由AIProcess代為發送封包(如果是給Server則什麼都不會進行)
            m_AIProcess.RequestUseRatio(min, max);
        }
    }

    /// <summary>
    /// 要求Server產生骰子
    /// </summary>
    public void RequestDice()
    {
        // 使用網路
        if (m_isUseNetwork)
        {
            // The network request passes the die face count from GameSetting, while the local AI
            // call takes no argument.
            m_SocketManager.RequestDice(GameSetting.DICE_FACE);
        }
        else // AI
        {
            // 由AIProcess代為發送封包(如果是給Server則什麼都不會進行)
            m_AIProcess.RequestDice();
        }
    }

    /// <summary>
    /// 要求Server發送攻擊訊息
    /// </summary>
    public void RequestAttackEnemy(int hp)
    {
        // 使用網路
        if (m_isUseNetwork)
        {
            m_SocketManager.RequestAttackEnemy(hp);
        }
        else // AI
        {
            // 由AIProcess代為發送封包(如果是給Server則什麼都不會進行)
            m_AIProcess.RequestAttackEnemy(hp);
        }
    }
    /// <summary>
    /// 要求Server發送使用道具訊息
    /// </summary>
    /// <param name="isADItem">是否為廣告道具</param>
    public void RequestUseItem(bool isADItem)
    {
        // 使用網路
        if (m_isUseNetwork)
        {
            // In network mode an ad item sends nothing at all, and a regular item sends the
            // current team's item code with the fixed arguments 1, 1 and null. The local AI gets
            // the flag itself.
            if (!isADItem)
            {
                m_SocketManager.RequestUseItem(MonoSingleton<Player>.Instance.m_LocalData.m_CurrentTeam.item_code, 1, 1, null);
            }
        }
        else // AI
        {
            // 由AIProcess代為發送封包(如果是給Server則什麼都不會進行)
            m_AIProcess.RequestUseItem(isADItem);
        }
    }    
#endregion
#region Receive
    // 本方用封包切換骰子成功
    void ReceiveChangePhaseSuccess(object sender, System.EventArgs e)
    {
        // Relays swap the sender for this component; if nobody has subscribed, the
        // null-conditional call does nothing.
        OnRequestSendPhaseSuccess?.Invoke(this, System.EventArgs.Empty);
    }

    // 顯示敵人選定骰子
    void GetEnemyPhase(object sender, OnGetEnemyPhaseIndexArgs e)
    {
        // Payload events pass the incoming arguments through as they are.
        OnGetEnemyPhaseIndex?.Invoke(this, e);
    }

    void ReceiveDiscovedSuccess(object sender, System.EventArgs e)
    {
        OnRequestDiscoverOrbSuccess?.Invoke(this, System.EventArgs.Empty);
    }

    // 敵人摸到光球
    void ReceiveEnemyDiscoved(object sender, OnGetEnemyDiscoverOrbArgs e)
    {
        OnGetEnemyDiscoverOrb?.Invoke(this, e);
    }

    // 敵人結束回合
    void ReceiveEnemyRoundEnd(object sender, System.EventArgs e)
    {
        OnGetEnemyEndRound?.Invoke(this, System.EventArgs.Empty);
    }

    void ReceiveRoundEndSuccess(object sender, System.EventArgs e)
    {
        OnRequestEndRoundSuccess?.Invoke(this, System.EventArgs.Empty);
    }

    // 己方攻擊成功
    void ReceiveAttackSuccess(object sender, System.EventArgs e)
    {
        OnRequestAttackSuccess?.Invoke(this, System.EventArgs.Empty);
    }

    // 敵人攻擊成功
    void ReceiveEnemyAttack(object sender, OnGetEnemyAttackArgs e)
    {
        OnGetEnemyAttack?.Invoke(this, e);
    }
    /// <summary>
    /// Dice and ratio results are relayed in both modes, since both sources are subscribed for
    /// them.
    /// </summary>
    void ReceiveDiceValue(object sender, OnGetDiceArgs e)
    {
        OnGetDice?.Invoke(this, e);
    }
    void ReceiveRandomValue(object sender, OnGetRatioResponseArgs e)
    {
        OnGetRatioResponse?.Invoke(this, e);
    }
    void ReceiveSendActionSuccess(object sender, System.EventArgs e)
    {
        OnSendActionPointSuccess?.Invoke(this, System.EventArgs.Empty);
    }
    // 敵人使用道具
    void GetEnemyUseItem(object sender, (OnGetEnemyUseItemArgs, bool) e)
    {
        OnGetEnemyUseItem?.Invoke(this, e);
    }
    // 己方使用道具
    void ReceiveUseItemSuccess(object sender, bool e)
    {
        OnRequestUseItemSuccess?.Invoke(this, e);
    }
#endregion

    // 設定是否由Server運行
    public void SetUseNetwork(bool isUse)
    {
        // Release comes first while the flag still names the old source; then the new flag decides
        // where AddBattleEvent subscribes. Calling this with the current value simply resubscribes
        // to the same source.
        ReleaseAllEvent();
        m_isUseNetwork = isUse;
        AddBattleEvent();
    }

    public bool IsUseNetwork()
    {
        return m_isUseNetwork;
    }
}
