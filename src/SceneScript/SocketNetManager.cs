/*
 * Connects the game client to a server over a TCP stream of length-prefixed frames, sends
 * serialized protobuf requests and passes received frames to a decoder on Unity's main thread.
 * Connecting is a chain of steps. A DNS lookup and a socket connect each finish on a callback that
 * only stores results and sets a flag, and a coroutine polls that flag once per frame before the
 * next step runs. The chain ends in ConnectAction, which reports a status and may request login or
 * the game server address. Outgoing requests put a 4-byte big-endian packet id before the
 * serialized body, and SendPacket adds a 2-byte big-endian length. Incoming bytes are cut into
 * frames by ReceiveSocket and CheckByteBuffer, queued in m_PacketByteQueue and handled one per
 * frame in Update, while most requests keep one callback field that the next call of the same
 * request overwrites.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Scene singleton holding connection state, current match and opponent data, and one reply
/// callback per request kind; it reaches Player, UIManager and StageManager through their
/// singletons, fetched in Start, so requests that read m_Player must run after Start.
/// </summary>
public class SocketNetManager : MonoSingleton<SocketNetManager>
{
    [Header("Runtime Ref.")]
    public Player m_Player = null;
    public UIManager m_UIManager = null;
    public StageManager m_StageManager = null;
    /// <summary>
    /// Collects received bytes that did not form exactly one frame; CheckByteBuffer cuts complete
    /// frames off its front and DisconnectFromServer empties it.
    /// </summary>
    private List<byte> m_ByteBufferList = new List<byte>();
    /// <summary>
    /// Replaced by a new instance on every connect attempt in GetHostEntryAction and set to null by
    /// DisconnectFromServer and Closed, which is why each user of it checks for null first.
    /// </summary>
    private FakeSocket m_Socket = null;
    public FacebookAgent m_FacebookAgent = null;
    public IIAPManager m_IAPManager = null;

    [Header("Runtime Param.")]
    public ServerEnum m_CurrentSelectServer = ServerEnum.AWS;
    public int m_CurrentSelectID = 0;
    /// <summary>
    /// Cleared by RequestQuickBattle and RequestBonusStage; nothing in this class sets it to true.
    /// </summary>
    public bool IsGameHost = false; // For CreateGame/AskJoinGame.
    public bool IsQuickBattle = false;
    public int m_StartOrder = 0;
    /// <summary>
    /// Written into the user_id and user_sid fields of many requests and, through reflection, into
    /// any such property of packets sent by RequestSendPak.
    /// </summary>
    public int m_PlayerID = 0;
    /// <summary>
    /// Room id copied into the room_id of every in-match request and, through reflection, into
    /// packets sent by RequestSendPak.
    /// </summary>
    public int m_CurrentGameID = 0;
    public bool m_EnemyIsAI = false;
    public int m_EnemyRank = 0;
    public int m_QuickGameOrbCount = 0;
    /// <summary>
    /// ClearEnemyInfomation sets this to null; RequestStartGame holds back its request only when
    /// this is exactly the empty string.
    /// </summary>
    public string m_EnemyName = null;
    public Packet.team m_EnemyTeam = null;
    /// <summary>
    /// The value "-" marks an opponent without a bound social account; SetEnemySNSID chooses where
    /// the opponent image comes from by that value.
    /// </summary>
    public string m_EnemySNSID = "";
    public Sprite m_EnemyImage = null;
    public string m_EnemyCountry = null;
    public string gameServerIP = string.Empty;
    public string gameServerPort = string.Empty;
    /// <summary>
    /// Read by ConnectAction on a non-proxied connection: true goes on to ask for the game server
    /// address, false reports success right away.
    /// </summary>
    public bool connectToGameServer = true;

    /// <summary>
    /// Loop condition of ReceiveSocket; ConnectAction sets it after a successful connect, and
    /// StopAnotherThread and OnApplicationQuit clear it.
    /// </summary>
    private bool m_MuthreadRun = false;
    public bool _HasProxied = false;
    public bool m_IsConnected = false;
    public bool m_IsLoggedIn = false;
    public string m_PlayerCurrentCountry = string.Empty;

    /// <summary>
    /// The host returned here feeds both the address pair built in ConnectToServer and its DNS
    /// lookup, so changing GAME_SERVER_HOST moves every connection attempt for non-Local
    /// selections.
    /// </summary>
    public String m_ServerIPAddress
    {
        get
        {
            // 每台伺服器都由本機的離線伺服器回應: GAME_SERVER_HOST (預設 localhost) 指向本機
            if (m_CurrentSelectServer != ServerEnum.Local)
            {
                string serverHost = Environment.GetEnvironmentVariable("GAME_SERVER_HOST");
                return string.IsNullOrEmpty(serverHost) ? "localhost" : serverHost;
            }
            switch (m_CurrentSelectServer)
            {
                case ServerEnum.AWS           : return "203.0.113.10";
                case ServerEnum.DLC           : return "203.0.113.11";
                case ServerEnum.Alan          : return "192.168.40.118";
                case ServerEnum.MacMini       : return "192.168.40.65";
                case ServerEnum.GoogleCloud   : return "203.0.113.12";
                case ServerEnum.Submission    : return "203.0.113.13";
                case ServerEnum.GoogleCloud2  : return "policy.game-server.example";
                case ServerEnum.Ricky         : return "192.168.40.21";
                case ServerEnum.Aliyun        : return "000.000.000.000";
            }
            return "";
        }
    }

    /// <summary>
    /// Port by selection; Local has no case here and falls through to 0. GetHostEntryAction ignores
    /// this value on proxied connections and uses 8080, and hands it to SocketClient as a string.
    /// </summary>
    public int m_ServerPort
    {
        get
        {
            switch (m_CurrentSelectServer)
            {
                case ServerEnum.AWS           : return 8080;
                case ServerEnum.DLC           : return 8080;
                case ServerEnum.Alan          : return 8080;
                case ServerEnum.MacMini       : return 8080;
                case ServerEnum.GoogleCloud   : return 8080;
                case ServerEnum.GoogleCloud2  : return 8080;
                case ServerEnum.Submission    : return 8080;
                case ServerEnum.Ricky         : return 7890;
                case ServerEnum.Aliyun        : return 8080;
            }
            return 0;
        }
    }

    /// <summary>
    /// Property over the public field _HasProxied; both names reach the same flag, which chooses
    /// between the login path and the game server address path in ConnectAction and gates
    /// RequestLoginServer.
    /// </summary>
    public bool m_HasProxied
    {
        get
        {
            return _HasProxied;
        }
        set
        {
            _HasProxied = value;
        }
    }

    /// <summary>
    /// Protected constructor keeps other code from creating this component with new; the instance
    /// comes from the MonoSingleton base.
    /// </summary>
    protected SocketNetManager() {}

    /// <summary>
    /// Drops every single-slot reply callback so a late reply cannot reach a listener that has gone
    /// away, then calls Reset on several packet types. RequestSendPakReactionMulti, the leaderboard
    /// callback dictionary, the finish callback of a connect and the C# events are left as they
    /// are.
    /// </summary>
    public void ClearAllEvent()
    {
        RequestHandleMailReaction = null;
        RequestSendMailReaction = null;
        RequestMailListReaction = null;
        RequestUsePropReaction = null;

        RequestUnlockFarmReaction = null;
        RequestHarvestFarmReaction = null;

        RequestGachaListReaction = null;
        RequestGachaReaction = null;

        RequestPurchaseProductReaction = null;
        RequestShopDataReaction = null;
        RequestShopVerReaction = null;

        RequestUseItemReaction = null;

        RequestSyncPlayerFriendDataReaction = null;
        RequestSyncPlayerPropDataReaction = null;
        RequestSyncPlayerMonsterDataReaction = null;
        RequestSyncPlayerHeroDataReaction = null;

        RequestPlayerHeroDataReaction = null;
        RequestPlayerMonsterDataReaction = null;
        RequestPlayerPropDataReaction = null;
        RequestPlayerMapDataReaction = null;
        RequestPlayerFriendDataReaction = null;
        RequestPlayerRankDataReaction = null;
        RequestRankDataReaction = null;
        RequestPlayerAttributeDataReaction = null;

        RequestSendPakReaction = null;

        RequestFriendListReaction = null;
        RequestAppendFriendsReaction = null;
        RequestBindSNSReaction = null;
        ClearBonusStageRewardReaction = null;
        RequestSingleStageRewardReaction = null;
        RequestSingleStageRewardListReaction = null;
        RequestQuickGameBetDataReaction = null;
        RequestSingleStageListReaction = null;
        RequestCheckSingleStageReaction = null;
        RequestSingleStageReaction = null;
        RequestSkillActionSuccessAction = null;
        RequestSkillActionFailureAction = null;
        RequestSkillActionTimeoutAction = null;
        RequestSkillReaction = null;
        RequestDiscoverOrbReaction = null;
        RequestStartGameReaction = null;
        RequestBonusStageReaction = null;
        RequestSingleStageReaction = null;
        RequestLoginReaction = null;
        RequestUpdatePlayerQuickGameScoreReaction = null;
        RequestTutorialProgressReaction = null;
        RequestGameListReaction = null;
        RequestCreateGameReaction = null;
        RequestQuickBattleReaction = null;
        JoinGameReaction = null;
        EnemyRequestJoinGameReaction = null;
        EnemyRequestLeaveGameReaction = null;

        Packet.MissionListRes.Reset();
        Packet.MissionExecutionRes.Reset();

        Packet.FarmingFieldUnlockResponses.Reset();
        Packet.CheckHashCodeRes.Reset();

        Packet.UserLoginRes.Reset();
        Packet.AskServerMaintenanceRespons.Reset();
    }   // public void ClearAllEvent()


    // To communicate with server.
    public enum ServerEnum
    {
        AWS         = 0,
        DLC         = 1,
        Alan        = 2,
        MacMini     = 3,
        GoogleCloud = 4,
        Submission  = 5,
        GoogleCloud2 = 6,
        Ricky        = 7,
        Aliyun       = 8,
        /// <summary>
        /// Local is the selection Awake forces; ConnectToServer handles it with every value outside
        /// the three it tests, so it connects through the proxy path.
        /// </summary>
        Local        = 9
    }

    #region -- Basic Function --
    /// <summary>
    /// Runs before Start, so the first connect after scene load always sees Local no matter what
    /// the inspector holds.
    /// </summary>
    private void Awake()
    {
        m_CurrentSelectServer = ServerEnum.Local;
    }

    // Use this for initialization
    void Start()
    {
        // Resolves the other managers, adds the IAP and social agent components to this object,
        // and starts IAP setup, which reports back through IAPInitial.
        m_Player = MonoSingleton<Player>.Instance;
        m_UIManager = MonoSingleton<UIManager>.Instance;
        m_StageManager = MonoSingleton<StageManager>.Instance;
        m_IAPManager = gameObject.AddComponent<IAPManager>();
        m_FacebookAgent = gameObject.AddComponent<FacebookAgent>();
        m_IAPManager.Initialize(IAPInitial);
    }

    /// <summary>
    /// Releases the IAP manager and initializes it again; the ready flag reads false until
    /// IAPInitial receives the new result.
    /// </summary>
    public void IAPRestart()
    {
        m_IAPManager.Remove();
        m_isIAPInitialOK = false;
        m_IAPManager.Initialize(IAPInitial);
    }

    /// <summary>
    /// True only after the IAP manager has reported success to IAPInitial; IAPRestart resets it.
    /// </summary>
    private bool m_isIAPInitialOK = false;
    private void IAPInitial(bool result)
    {
        m_isIAPInitialOK = result;
    }

    // Update is called once per frame
    void Update()
    {
        // Prints at most one queued background log line and handles at most one received packet
        // per frame, so a burst of packets is spread over several frames.
        LogMultiThreadDebugQueue();
        TeldatiaAPIDequeue();
    }


    #endregion --
    // 可以記錄控制所有ITimeout
    private TeldatiaAPIDecode m_Decode = null;
    /// <summary>
    /// Created on first access, so timeouts registered before any packet arrives and the packets
    /// decoded later share one decoder instance and its timeout table.
    /// </summary>
    private TeldatiaAPIDecode m_DecodeInstance 
    {
        get
        {
            if (null == m_Decode)
                m_Decode = new TeldatiaAPIDecode();
            return m_Decode;
        }
    }

    /// <summary>
    /// While a stage change is running, the method returns early, so the queue keeps its packets in
    /// arrival order. No timeout is checked during that time either, which keeps a timeout from
    /// firing in the middle of the change.
    /// </summary>
    private void TeldatiaAPIDequeue()
    {
        //判斷正在換場景
        if (!m_StageManager.m_IsChangeStageComplete)
            return;
        //取出packet
        if (m_PacketByteQueue.Count > 0)
            m_DecodeInstance.SetupPacket(m_PacketByteQueue.Dequeue());
        if (null != m_DecodeInstance)
            m_DecodeInstance.CheckTimeout();
    }

    /// <summary>
    /// Registers a wait for the reply packet type with optional finish and timeout actions;
    /// PacketType.None means no reply is expected and is ignored. The timeout value, 10 by default,
    /// goes to the decoder as is, and the decoder decides its unit.
    /// </summary>
    public void AddTimeoutInfo(PacketType id, Action eventFinish = null, Action eventTimeout = null, int timeout = 10)
    {
        if (id == PacketType.None)
            return;
        m_DecodeInstance.AddTimeoutInfo(id, eventFinish, eventTimeout, timeout);
    }

    /// <summary>
    /// Cancels a wait registered under the same reply type; None is ignored just as in
    /// AddTimeoutInfo.
    /// </summary>
    public void RemoveTimeoutInfo(PacketType id)
    {
        if (id == PacketType.None)
            return;
        m_DecodeInstance.RemoveTimeoutInfo(id);
    }

    /// <summary>
    /// Background code queues text through AddMuThreadDebugQueue; this prints one entry per frame
    /// from the main thread with a [MuThread] prefix.
    /// </summary>
    private void LogMultiThreadDebugQueue()
    {
        if(this.m_MultiThreadDebugQueue.Count > 0)
        {
            Debug.Log("[MuThread]" + this.m_MultiThreadDebugQueue.Dequeue());
        }
    }

    #region -- Connection Part --
    /// <summary>
    /// Non-generic queue of log strings filled by AddMuThreadDebugQueue and drained one at a time
    /// by LogMultiThreadDebugQueue.
    /// </summary>
    private Queue m_MultiThreadDebugQueue = new Queue();
    /// <summary>
    /// Each entry is one whole frame including its 2-byte length prefix; ReceiveSocket and
    /// CheckByteBuffer add to it and TeldatiaAPIDequeue takes one per frame. DisconnectFromServer
    /// does not clear it, so frames received before a drop are still handled.
    /// </summary>
    public Queue<byte[]> m_PacketByteQueue = new Queue<byte[]>();

    /// <summary>
    /// Status callback for a connect attempt: 1 on success, 0 on failure. It is set to null right
    /// after being called, so each attempt reports at most once.
    /// </summary>
    public Action<int> waitEventFinish = null;

    /// <summary>
    /// Raised from ReceiveSocket when Receive throws while a socket object exists, after the
    /// connected and logged-in flags are cleared and before the connection is torn down.
    /// </summary>
    public event EventHandler OnLostConnect;

    public bool connected
    {
        get { return m_Socket != null && m_Socket.Connected; }
    }

    /// <summary>
    /// Passes false for connectToGameServer, so a successful non-proxied connect reports 1 instead
    /// of going on to ask for the game server address.
    /// </summary>
    public void ConnectToProxy(Action<int> eventFinish = null)
    {
        ConnectToServer(eventFinish, null, false);
    }

    /// <summary>
    /// Waits 5 seconds in a coroutine and then makes the same call; stopping this object's
    /// coroutines during the wait cancels the connect.
    /// </summary>
    public void DelayConnectToServer(Action<int> eventFinish = null, string[] _Address = null, bool _connectToGameServer = true)
    {
        StartCoroutine(waitAndConnectToServer(eventFinish, _Address, _connectToGameServer));
    }

    private IEnumerator waitAndConnectToServer(Action<int> eventFinish = null, string[] _Address = null, bool _connectToGameServer = true)
    {
        yield return new WaitForSeconds(5f);
        ConnectToServer(eventFinish, _Address, _connectToGameServer);
    }

    /// <summary>
    /// Handshake between the DNS callback thread and the main thread: GetHostEntryReaction stores
    /// the result and sets the flag last, and WaitHostEntryCoroutine polls it.
    /// </summary>
    private bool getHostEntryFlag = false;
    private IAsyncResult getHostEntryResult = null;
    private IPHostEntry resultHostEntry = null;

    /// <summary>
    /// Same handshake for the socket connect: ConnectReaction writes these, WaitConnectCoroutine
    /// polls them.
    /// </summary>
    private bool connectFlag = false;
    private IAsyncResult connectResult = null;

    /// <summary>
    /// DisconnectFromServer clears these so a waiting coroutine ends without running the next
    /// connect step.
    /// </summary>
    private bool waitConnectCoroutineFlag = false;
    private bool waitHostEntryCoroutineFlag = false;

    /// <summary>
    /// Chooses the host, stores the finish callback and starts the DNS lookup. The callback and
    /// lookup results live in fields, so calling this again before an attempt finishes replaces the
    /// first attempt's callback and results.
    /// </summary>
    public void ConnectToServer(Action<int> eventFinish = null, string[] _Address = null, bool _connectToGameServer = true)
    {
        connectToGameServer = _connectToGameServer;

        // All selections except the three tested here, the Local default among them, take this
        // branch: proxied, with the current host in the address pair.
        if (m_CurrentSelectServer != ServerEnum.Ricky && m_CurrentSelectServer != ServerEnum.GoogleCloud2 && m_CurrentSelectServer != ServerEnum.DLC)
        {
            m_HasProxied = true;
            _Address = new string[2];
            _Address[0] = m_ServerIPAddress;
            _Address[1] = "8080";
        }
        else if (m_CurrentSelectServer == ServerEnum.Local)
        {
            m_HasProxied = true;
            _Address = new string[2];
            _Address[0] = m_ServerIPAddress;
            _Address[1] = "0000";
        }
        else
        {
            // The three tested selections start non-proxied, so a successful connect goes to the
            // game server address request or the plain status report.
            m_HasProxied = false;
        }

        // A caller-supplied address always counts as proxied, even for the three selections that
        // the else branch marked as not proxied.
        if(_Address!= null)
        {
            m_HasProxied = true;
        }

        waitEventFinish = eventFinish;

        // Only the first element, the host, is read from the address pair; with no pair the
        // selection's host is used.
        String hostAddress     = _Address == null ? m_ServerIPAddress : _Address[0];
        getHostEntryFlag       = false;
        // The lookup finishes on a callback thread, so that callback only stores its result; the
        // coroutine started below continues the chain on the main thread.
        var getHostEntryAsyncResult = Dns.BeginGetHostEntry(hostAddress, new AsyncCallback(GetHostEntryReaction), m_Socket);
        waitHostEntryCoroutineFlag = true;
        StartCoroutine(WaitHostEntryCoroutine());
    }
    /// <summary>
    /// A failed lookup throws in EndGetHostEntry and leaves resultHostEntry null, which
    /// GetHostEntryAction treats as failure. The flag is set only after the result, so the poller
    /// never sees a half-written outcome.
    /// </summary>
    private void GetHostEntryReaction(IAsyncResult _result)                //HostName 解析回調
    {
        getHostEntryResult  = _result;
        try
        {
            resultHostEntry = Dns.EndGetHostEntry(_result);
        }
        catch (Exception)
        {
            resultHostEntry = null;
        }
        getHostEntryFlag    = true;
    }

    /// <summary>
    /// Polls once per frame until the lookup flag is set or DisconnectFromServer clears the wait
    /// flag. Only in the first case does it go on, and it clears the wait flag first so the next
    /// step runs once.
    /// </summary>
    private IEnumerator WaitHostEntryCoroutine()    //等待連線回應
    {
        while (getHostEntryFlag == false && waitHostEntryCoroutineFlag == true)
        {
            yield return null;
        }
        if (waitHostEntryCoroutineFlag == true)
        {
            waitHostEntryCoroutineFlag = false;
            GetHostEntryAction();
        }
    }

    /// <summary>
    /// With a resolved host, opens a new socket and starts connecting; otherwise reports 0 through
    /// the finish callback and ends the chain there.
    /// </summary>
    private void GetHostEntryAction()    //等待連線回應
    {
        if (getHostEntryResult.IsCompleted && resultHostEntry != null)
        {
            // Only the first resolved address is tried; SocketClient receives it with the port as
            // a string, and its resultServerIp is what gets parsed below.
            SocketClient _a = new SocketClient(resultHostEntry.AddressList[0].ToString(),m_ServerPort.ToString());
            m_Socket = new FakeSocket();
            IPAddress  ipaddr = IPAddress.Parse(_a.resultServerIp);  //以下4行為開始連線
            // Proxied connections always use port 8080; the others use the selection's port, for
            // example 7890 for the one selection whose port differs.
            int socetPort = (m_HasProxied==true) ? 8080 : m_ServerPort;
            IPEndPoint ipEnd = new IPEndPoint(ipaddr, socetPort);

            connectFlag = false;
            var connectAsyncResult = m_Socket.BeginConnect(ipEnd,            //開始監聽連線
                                              new AsyncCallback(ConnectReaction), 
                                              m_Socket);
            waitConnectCoroutineFlag = true;
            StartCoroutine(WaitConnectCoroutine());

            return;
        }
        else
        {
            if (waitEventFinish != null)
            {
                waitEventFinish(0);
                waitEventFinish = null;
            }
        }//else 
    }

    /// <summary>
    /// Runs on a callback thread. A failed EndConnect is swallowed because ConnectAction judges the
    /// outcome from m_Socket.Connected instead.
    /// </summary>
    private void ConnectReaction(IAsyncResult _result)                //連線回調
    {
        connectResult = _result;
        try
        {
            m_Socket.EndConnect(_result);
        }
        catch (Exception)
        {
        }
        connectFlag = true;
    }


    /// <summary>
    /// Same polling as WaitHostEntryCoroutine, ending in ConnectAction on the main thread.
    /// </summary>
    private IEnumerator WaitConnectCoroutine()    //等待連線回應
    {
        Debug.Log("WaitConnectCoroutine");
        while (connectFlag == false && waitConnectCoroutineFlag == true)
        {
            yield return null;
        }
        if (waitConnectCoroutineFlag == true)
        {
            waitConnectCoroutineFlag = false;
            ConnectAction();
        }
    }

    /// <summary>
    /// Decides what follows a connect attempt. On success a non-proxied link either asks for the
    /// game server address or reports 1, and a proxied link logs in only if a login callback is
    /// waiting. On failure all connection state is reset and a waiting login callback gets a reply
    /// with status_code 0.
    /// </summary>
    private void ConnectAction()                                    //連線回調
    {
        Debug.Log("ConnectAction");
        int Result = 0;
        if (connectResult.IsCompleted && m_Socket.Connected)
        {
            Result = 1;
            m_MuthreadRun = true;
            m_IsConnected = true;

            // Request Login Data.
            if (m_HasProxied == false)
            {
                if (connectToGameServer)
                {
                    RequestGameServerAddress();
                }
                else
                {
                    if (waitEventFinish != null)
                    {
                        waitEventFinish(1);
                        waitEventFinish = null;
                    }
                }
            }
            else
            {
                // Just For Client Testing Version
                if (RequestLoginReaction != null)
                {
                    // A login callback is waiting here when RequestLoginServer found no usable
                    // connection and started this connect, so the login resumes with the same
                    // callback.
                    RequestLoginServer(RequestLoginReaction);
                }
            }//else
        }//if(connectResult.IsCompleted)
        else
        {
            // Closed shuts the socket down, and DisconnectFromServer then ends the wait flags,
            // clears the login flags and empties the receive buffer.
            Closed();
            
            m_HasProxied = false;
            m_IsConnected = false;
            m_IsLoggedIn = false;
            DisconnectFromServer();
            // CallBack Login Fail Information.
            if (RequestLoginReaction != null)
            {
                // A built reply with status 0, so callers of a login see the failure through their
                // usual callback; the callback is then cleared so it fires once.
                Packet.UserLoginRes Resp = new Packet.UserLoginRes();
                Resp.status_code = 0;
                RequestLoginReaction(Resp);
                RequestLoginReaction = null;
            }
        }

        // For selections outside the three tested ones the result is always reported here. For
        // those three it is reported here only when proxied, since a non-proxied success either
        // went on to the game server address request or already reported 1 in the branch above.
        if (m_CurrentSelectServer != ServerEnum.Ricky && m_CurrentSelectServer != ServerEnum.GoogleCloud2 && m_CurrentSelectServer != ServerEnum.DLC)
        {
            if (waitEventFinish != null)
            {
                waitEventFinish(Result);
                waitEventFinish = null;
            }
        }
        else
        {
            if (m_HasProxied == true)
            {
                if (waitEventFinish != null)
                {
                    waitEventFinish(Result);
                    waitEventFinish = null;
                }
            }
        }
        return;
    }

    /// <summary>
    /// Ends pending wait coroutines, closes and drops the socket, clears the connected and
    /// logged-in flags and empties the partial-frame buffer.
    /// </summary>
    public void DisconnectFromServer()
    {
        try
        {
            waitConnectCoroutineFlag = false;
            waitHostEntryCoroutineFlag = false;
        }
        catch (Exception)
        {
        }

        if (m_Socket != null)
        {
            m_Socket.Close();
            m_Socket = null;
        }

        m_IsConnected = false;
        m_IsLoggedIn = false;

        m_Socket = null;
        m_ByteBufferList.Clear();
    }
    /// <summary>
    /// Only clears the loop flag; ReceiveSocket leaves its loop at the next check and resets both
    /// thread flags when it exits.
    /// </summary>
    public void StopAnotherThread()
    {
        m_MuthreadRun = false;
        _isKillingThread = true;
    }
    private bool _isKillingThread = false;

    /// <summary>
    /// Shuts down both directions before closing, and only while still connected; the reference is
    /// dropped in every case.
    /// </summary>
    private void Closed()
    {
        if (m_Socket != null && m_Socket.Connected)
        {
            m_Socket.Shutdown(SocketShutdown.Both);
            m_Socket.Close();
        }
        m_Socket = null;
    }

    private bool _isThreadRunning = false;

    /// <summary>
    /// Blocking receive loop built on Receive and Thread.Sleep, so it has to run on a thread other
    /// than Unity's main thread. Each pass reads whatever has arrived into a 409600-byte buffer
    /// (102400 * 4) and either queues it as a frame or passes it to the buffer for splitting.
    /// </summary>
    private void ReceiveSocket()                                    // async socket receive
    {
        while (m_MuthreadRun)
        {
            _isThreadRunning = true;
            // With no connected socket the loop idles at 1 ms per pass until a connect provides
            // one or m_MuthreadRun is cleared.
            if (m_Socket == null || m_Socket.Connected == false)
            {
                Thread.Sleep(1);
                continue;
            }

            // A false result tears the connection down; the loop then idles in the branch above
            // until a new socket exists.
            if(SocketExtensions.IsConnected(m_Socket) == false)
            {
                this.DisconnectFromServer();
                continue;
            }

            try
            {
                byte[] buffer = new byte[102400 * 4];
                int countReceiving = m_Socket.Receive(buffer);
                if (countReceiving > 0)
                {
                    if (buffer.Length > 1)
                    {
                        byte[] pakByte = new byte[countReceiving];
                        Array.Copy(buffer, pakByte, countReceiving);
                        // The length prefix is big-endian on the wire; reversing gives the order
                        // BitConverter reads on a little-endian machine. Example: bytes 00 05
                        // followed by five payload bytes give 7 received, dataLen 5, and 7 - 2 ==
                        // 5, so the whole read is queued as one frame.
                        byte[] lenArr = new byte[2];
                        Array.Copy(pakByte, 0, lenArr, 0, 2);
                        Array.Reverse(lenArr);
                        int dataLen = BitConverter.ToInt16(lenArr, 0);

                        if ((pakByte.Length - 2) == dataLen)
                        {
                            m_PacketByteQueue.Enqueue(pakByte);
                        }//if
                        else
                        {
                            // A partial frame, several frames in one read, or a frame plus part of
                            // the next all go through the buffer to be split.
                            AddByteBuffer(pakByte);
                        }//else
                    }
                }
                else
                {
                    continue;
                }//else
            }
            catch (Exception)
            {
                // The loss is reported only while a socket object still exists; a socket already
                // set to null by a disconnect raises no event.
                if (m_Socket != null)
                {
                    m_IsConnected = false;
                    m_IsLoggedIn = false;

                    if (OnLostConnect != null)
                    {
                        OnLostConnect(this, EventArgs.Empty);
                    }//if
                }//if

                DisconnectFromServer();
                continue;
            }

            // 1 ms pause between reads; the empty-read branch above skips it.
            Thread.Sleep(1);
        }

        _isThreadRunning = false;
        _isKillingThread = false;
    }

    /// <summary>
    /// Cuts complete frames off the front of the buffer and needs more than 2 bytes before reading
    /// a length. Example: buffer 00 03 a b c 00 02 d gives a 5-byte frame, prefix plus three bytes,
    /// for the queue and leaves 00 02 d. The recursive call then waits, because 1 remaining byte is
    /// less than 2.
    /// </summary>
    private void CheckByteBuffer()
    {
        if (m_ByteBufferList.Count > 2)
        {
            byte[] lenArr = new byte[2];
            Array.Copy(m_ByteBufferList.ToArray(), 0, lenArr, 0, 2);
            BitConverter.ToInt16(lenArr, 0);
            Array.Reverse(lenArr);
            int dataLen = BitConverter.ToInt16(lenArr, 0);

            if ((m_ByteBufferList.Count - 2) >= dataLen)
            {
                // Queued frames keep their 2-byte prefix, the same form as frames queued directly
                // by ReceiveSocket.
                byte[] pakByte = new byte[dataLen + 2];
                Array.Copy(m_ByteBufferList.ToArray(), 0, pakByte, 0, dataLen + 2);

                m_PacketByteQueue.Enqueue(pakByte);

                m_ByteBufferList.RemoveRange(0, dataLen + 2);
                // Recurses until less than one whole frame remains.
                CheckByteBuffer();
            }//if
        }//if
    }

    /// <summary>
    /// Appends the bytes and right away tries to split off complete frames.
    /// </summary>
    private void AddByteBuffer(byte[] _ByteAry)
    {
        List<byte> ByteList = new List<byte>(_ByteAry);
        m_ByteBufferList.AddRange(ByteList);
        CheckByteBuffer();
    }

    /// <summary>
    /// Reasons SendPacket passes to its eventError callback.
    /// </summary>
    public enum SendError
    {
        None        = 0,
        Disconnected= 1,
        NullSocket  = 2,
        NotLogin    = 3,
        Exception   = 4
    }


    /// <summary>
    /// Puts the 4-byte big-endian id before the serialized package, for example id 4101 as 00 00 10
    /// 05, optionally registers a reply timeout, and sends. checkLogin defaults to false here,
    /// unlike the byte-array overload.
    /// </summary>
    public void SendPacket<CLASSTYPE>(int id, CLASSTYPE package, PacketType responseID = PacketType.None, Action eventFinish = null, Action eventTimeout = null, int timeout = 10, Action<SendError> eventError = null, bool checkLogin = false) where CLASSTYPE : new()
    {
        List<byte> pakList = new List<byte>();
        byte[] idByte = BitConverter.GetBytes(id);
        Array.Reverse(idByte);
        pakList.AddRange(new List<byte>(idByte));
        byte[] pakData = ProtoLoader.serializeProtoObject(package);
        pakList.AddRange(new List<byte>(pakData));

        if (responseID != PacketType.None)
        {
            // The timeout entry is registered before sending, so a quick reply cannot arrive
            // before its wait exists.
            AddTimeoutInfo(responseID, eventFinish, eventTimeout, timeout);
        }
        SendPacket(pakList.ToArray(), checkLogin, eventError);
    }

    /// <summary>
    /// Data held while a login started by SendPacket is pending; SendPacketReaction resends it on
    /// success. Only one payload is held, so a second send during that login replaces the first.
    /// </summary>
    public byte[] WaitSendData = null;

    /// <summary>
    /// Sends one frame made of a 2-byte big-endian length and _Data. With _CheckLogin true, a
    /// missing login stores the data, starts a login and returns false instead of sending. The send
    /// is asynchronous, but the call blocks up to 5000 ms on its wait handle and returns whether it
    /// finished in that time.
    /// </summary>
    public bool SendPacket(byte[] _Data, bool _CheckLogin = true, Action<SendError> eventError = null) // blocking send
    {
        if (_CheckLogin == true)
        {
            if (m_IsLoggedIn == false)
            {
                if (eventError != null)
                {
                    eventError(SendError.NotLogin);
                }
                WaitSendData = _Data;
                RequestLoginServer(SendPacketReaction);
                return false;
            }//if

            if(m_Socket == null)
            {
                if (eventError != null)
                {
                    eventError(SendError.NullSocket);
                }
                return false;
            }

            if (m_Socket.Connected == false)
            {
                m_Socket.Close();
                m_IsLoggedIn = false;
                if (eventError != null)
                {
                    eventError(SendError.Disconnected);
                }
                return false;
            }//if
            
            // Checking Message Size [2bytes:1024*32Max].
            if (_Data.Length > 32767)
            {
                return false;
            }//if

            // Example: 10 data bytes give the prefix 00 0A and a 12-byte frame.
            byte[] sizeArr = BitConverter.GetBytes((Int16)_Data.Length);
            Array.Reverse(sizeArr);
            byte[] sendData = new byte[sizeArr.Length + _Data.Length];
            Array.Copy(sizeArr, 0, sendData, 0, sizeArr.Length);
            Array.Copy(_Data, 0, sendData, sizeArr.Length, _Data.Length);
            bool IsSendSuccess = m_Socket.BeginSend(sendData, 0, sendData.Length, 0, new AsyncCallback(SendCallback), m_Socket).AsyncWaitHandle.WaitOne(5000, true);
            // On this path a send that does not finish within 5 seconds also closes the socket;
            // the branch without the login check only returns false.
            if (IsSendSuccess == false)
            {
                m_Socket.Close();
            }//if
            return IsSendSuccess;
        }
        else
        {
            if (m_Socket == null)
            {
                if (eventError != null)
                {
                    eventError(SendError.NullSocket);
                }
                return false;
            }

            // Handle Packet while connection fail.
            if (m_Socket.Connected == false)
            {
                // A dropped connection found at send time also clears m_IsConnected here, unlike
                // the branch with the login check.
                m_Socket.Close();
                m_IsConnected = false;
                m_IsLoggedIn = false;
                if (eventError != null)
                {
                    eventError(SendError.Disconnected);
                }
                return false;
            }//if

            try
            {
                // Checking Message Size [2bytes:1024*32Max].
                if (_Data.Length > 32767)
                {
                    if (eventError != null)
                    {
                        eventError(SendError.Exception);
                    }
                    return false;
                }//if

                byte[] sizeArr = BitConverter.GetBytes((Int16)_Data.Length);
                Array.Reverse(sizeArr);
                byte[] sendData = new byte[sizeArr.Length + _Data.Length];
                Array.Copy(sizeArr, 0, sendData, 0, sizeArr.Length);
                Array.Copy(_Data, 0, sendData, sizeArr.Length, _Data.Length);
                bool IsSendSuccess = m_Socket.BeginSend(sendData, 0, sendData.Length, 0, new AsyncCallback(SendCallback), m_Socket).AsyncWaitHandle.WaitOne(5000, true);
                return IsSendSuccess;
            }
            catch (Exception)
            {
                if (eventError != null)
                {
                    eventError(SendError.Exception);
                }
                return false;
            }//try


        }//else
    }

    /// <summary>
    /// After a successful login (status_code 1) the held data is sent again, once more through the
    /// login check; any other status disconnects and drops the held data.
    /// </summary>
    private void SendPacketReaction(Packet.UserLoginRes _LoginResp)
    {
        if (_LoginResp.status_code == 1)
        {
            SendPacket(WaitSendData);
        }
        else
        {
            DisconnectFromServer();
            m_IsConnected = false;
            m_IsLoggedIn = false;

            WaitSendData = null;
        }
    }

    private void ConnectCallback(IAsyncResult _AsyncConnect)        // async socket connect callback
    {

    }

    /// <summary>
    /// Completion callback for BeginSend; SendPacket waits on the returned handle instead, so
    /// nothing happens here.
    /// </summary>
    private void SendCallback(IAsyncResult _AsyncSend)              // async socket send callback
    {
    }

    /// <summary>
    /// Clears the receive loop flag, disconnects and closes the socket, then releases the IAP
    /// manager.
    /// </summary>
    void OnApplicationQuit()                       //program exit
    {
        m_MuthreadRun = false;
        _isKillingThread = true;

        if (m_Socket != null)
        {
            m_Socket.Disconnect(false);
            m_Socket.Close();
            m_Socket = null;
        }

        m_IAPManager.Remove();
    }
    #endregion --

    #region -- Basic Requests --

    #region To Proxy.
    public void RequestGameServerAddress(Action<int> eventFinish = null)
    {
        requestGameServerAddressFinishEvent = eventFinish;
        string[] versArr = GameInitializer.Instance.Version.Split('.');
        string ver_status_code = versArr[0].PadLeft(3, '0') + versArr[1].PadLeft(3, '0') + versArr[2].PadLeft(3, '0') + versArr[3].PadLeft(4, '0');
        long realVC = 0;
        long.TryParse(ver_status_code, out realVC);

        byte[] bPacketId = BitConverter.GetBytes((int)PacketType.AskServerPathRequest);
        Array.Reverse(bPacketId);
        byte[] bData = ProtoLoader.serializeProtoObject(new Packet.AskServerPathRequest() { version_code = realVC, image_type = (int)GameInitializer.Instance.supportTextureFormat });
        List<byte> pakData = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        // Sent without the login check, because this exchange comes before any login.
        SendPacket(pakData.ToArray(), false);
    }

    public Action<int> requestGameServerAddressFinishEvent = null;
    #endregion

    #region To GameServer -- 會判斷 加上 Socket 是否可用??

    /// <summary>
    /// Reply callback for login; ConnectAction also reads it to resume a login started while
    /// disconnected or to fail it with status 0.
    /// </summary>
    public Action<Packet.UserLoginRes> RequestLoginReaction             = null;

    /// <summary>
    /// Sends the login when connected through the proxy; otherwise keeps the callback and connects,
    /// and ConnectAction calls back into this method once connected. Sent without the login check,
    /// since the login itself cannot require one.
    /// </summary>
    public void RequestLoginServer(Action<Packet.UserLoginRes> _RequestLoginReaction = null, Action<SendError> eventError = null)
    {
        RequestLoginReaction = _RequestLoginReaction;

        if (m_IsConnected && m_HasProxied)
        {
            byte[] bPacketId = BitConverter.GetBytes((int)PacketType.UserLogin);
            Array.Reverse(bPacketId);

            Packet.UserLogin pak = new Packet.UserLogin();

            pak.user_access_token   = m_Player.GetLoginToken();
            // login_type is 1 for a bound account and 0 otherwise; the access id joins the stored
            // social id and mail with a comma.
            pak.login_type          = (m_Player.m_LocalData.m_IsBind == false) ? 0 : 1;
            pak.user_access_id = m_Player.m_LocalData.m_FacebookID + "," + m_Player.m_LocalData.m_FacebookMail;

            pak.user_sns_nickname   = MonoSingleton<Player>.Instance.m_LocalData.m_FacebookName;
            // An empty or "-" nickname is sent as "-".
            pak.user_sns_nickname = (string.IsNullOrEmpty(pak.user_sns_nickname) == true  || pak.user_sns_nickname == "-") ? "-" : pak.user_sns_nickname;

            byte[] bData = ProtoLoader.serializeProtoObject(pak);

            List<byte> pakData = new List<byte>();
            pakData.AddRange(new List<byte>(bPacketId));
            pakData.AddRange(new List<byte>(bData));
            SendPacket(pakData.ToArray(), false, eventError);
        }//if
        else
        {
            // check the record, if not, connect to server.
            ConnectToServer();
        }//else
    }

    public Action<Packet.UpdateUserWorldScoreRes> RequestUpdatePlayerQuickGameScoreReaction = null;
    /// <summary>
    /// Sends the battle result for the current room with score 0 and keeps the callback for the
    /// reply.
    /// </summary>
    public void RequestUpdatePlayerQuickGameScore(int _Result, Action<Packet.UpdateUserWorldScoreRes> _RequestUpdatePlayerQuickGameScoreReaction = null)
    {
        RequestUpdatePlayerQuickGameScoreReaction = _RequestUpdatePlayerQuickGameScoreReaction;

        byte[] bPacketId = BitConverter.GetBytes((int)PacketType.UpdateUserWorldScore);
        Array.Reverse(bPacketId);
        byte[] bData = ProtoLoader.serializeProtoObject(new Packet.UpdateUserWorldScore() { battle_status = _Result, room_id = m_CurrentGameID, score = 0});
        List<byte> pakData = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        SendPacket(pakData.ToArray());
    }
    /// <summary>
    /// Takes a packet the caller built and overwrites its room_id with the current room before
    /// sending.
    /// </summary>
    public void RequestUpdatePlayerQuickGameScore(Packet.UpdateUserWorldScore _Pak, Action<Packet.UpdateUserWorldScoreRes> _RequestUpdatePlayerQuickGameScoreReaction = null)
    {
        RequestUpdatePlayerQuickGameScoreReaction = _RequestUpdatePlayerQuickGameScoreReaction;

        byte[] bPacketId = BitConverter.GetBytes((int)PacketType.UpdateUserWorldScore);
        Array.Reverse(bPacketId);
        _Pak.room_id = m_CurrentGameID;
        byte[] bData = ProtoLoader.serializeProtoObject(_Pak);
        List<byte> pakData = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        SendPacket(pakData.ToArray());
    }

    public Action<Packet.AdvanceTutorialProgressRes> RequestTutorialProgressReaction = null;
    /// <summary>
    /// The tutorial phase enum is sent as its integer value.
    /// </summary>
    public void RequestTutorialProgress(TutorialProgress _Progress, Action<Packet.AdvanceTutorialProgressRes> _RequestTutorialProgressReaction = null)
    {
        RequestTutorialProgressReaction = _RequestTutorialProgressReaction;

        byte[] bPacketId = BitConverter.GetBytes((int)PacketType.AdvanceTutorialProgressReq);
        Array.Reverse(bPacketId);
        byte[] bData = ProtoLoader.serializeProtoObject(new Packet.AdvanceTutorialProgressReq() { tutorial_phase = (int)_Progress });
        List<byte> pakData = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        SendPacket(pakData.ToArray());
    }

    public Action<Packet.RoomListRes> RequestGameListReaction = null;
    /// <summary>
    /// Coordinates are sent as given; like most requests, a second call before the reply replaces
    /// the stored callback.
    /// </summary>
    public void RequestGameList( float _Latitude, float _Longitude, Action<Packet.RoomListRes> _RequestGameListReaction = null)
    {
        RequestGameListReaction = _RequestGameListReaction;

        byte[] bPacketId = BitConverter.GetBytes((int)PacketType.RoomList);
        Array.Reverse(bPacketId);
        byte[] bData = ProtoLoader.serializeProtoObject(new Packet.RoomList() { latitude = _Latitude, longitude = _Longitude });
        List<byte> pakData = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        SendPacket(pakData.ToArray());
    }

    public Action<Packet.RoomOpenRes> RequestCreateGameReaction = null;
    /// <summary>
    /// The room carries the player name and current team; sns_id is "-" for an unbound account, the
    /// same convention SetEnemySNSID reads.
    /// </summary>
    public void RequestCreateGame( float _Latitude, float _Longitude, Action< Packet.RoomOpenRes > _RequestCreateGameReaction = null)
    {
        RequestCreateGameReaction = _RequestCreateGameReaction;

        byte[] bPacketId = BitConverter.GetBytes((int)PacketType.RoomOpen);
        Array.Reverse(bPacketId);
        byte[] bData = ProtoLoader.serializeProtoObject(new Packet.RoomOpen() { room_name = MonoSingleton<Player>.Instance.GetPlayerName(), team_data = m_Player.m_LocalData.m_CurrentTeam, sns_id = m_Player.m_LocalData.m_IsBind == false ? "-" : m_Player.m_LocalData.m_FacebookID, latitude = _Latitude, longitude = _Longitude });
        List<byte> pakData = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        SendPacket(pakData.ToArray());
    }

    public Action ReqCloseQuickBattleReaction = null;
    /// <summary>
    /// Sends a close for the room in m_CurrentGameID.
    /// </summary>
    public void RequestCloseQuickBattle(Action _ReqCloseQuickBattleReaction = null)
    {
        byte[] bPacketId = BitConverter.GetBytes((int)PacketType.CloseBattleRoom);
        Array.Reverse(bPacketId);
        byte[] bData = ProtoLoader.serializeProtoObject(new Packet.CloseBattleRoom() { room_id = m_CurrentGameID });
        List<byte> pakData = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        SendPacket(pakData.ToArray());
    }

    public Action<Packet.QuickBattleRes, Packet.QuickBattleStart> RequestQuickBattleReaction = null;
    /// <summary>
    /// Matchmaking with fixed coordinates 0, 0 and distance 10000, carrying the player name, social
    /// id or "-" and the current team; marks this client as not the host.
    /// </summary>
    public void RequestQuickBattle(Action<Packet.QuickBattleRes, Packet.QuickBattleStart> _RequestQuickBattleReaction)
    {
        RequestQuickBattleReaction = _RequestQuickBattleReaction;
        IsGameHost = false;

        byte[] bPacketId = BitConverter.GetBytes((int)PacketType.QuickBattle);
        Array.Reverse(bPacketId);

        byte[] bData = ProtoLoader.serializeProtoObject
        (
            new Packet.QuickBattle() 
            { 
                latitude        = 0f, 
                longitude       = 0f, 
                distance        = 10000f,
                player_name     = m_Player.GetPlayerName(),
                sns_id          = m_Player.m_LocalData.m_IsBind == false ? "-" : m_Player.m_LocalData.m_FacebookID,
                team_data       = m_Player.m_LocalData.m_CurrentTeam
            }
        );
        List<byte> pakData = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        SendPacket(pakData.ToArray());
    }

    public Action<Packet.RoomJoinRes, Packet.room> JoinGameReaction = null;
    public Packet.room WaitJoinGameInfoData = null;
    /// <summary>
    /// Keeps the chosen room in WaitJoinGameInfoData for the reply. Bound accounts send their
    /// remote nickname and social id; unbound ones send "Guest" and "-".
    /// </summary>
    public void RequestJoinGame(Packet.room _GameInfoData, Action<Packet.RoomJoinRes, Packet.room> _JoinGameReaction = null)
    {
        WaitJoinGameInfoData = _GameInfoData;
        JoinGameReaction = _JoinGameReaction;

        byte[] bPacketId = BitConverter.GetBytes((int)PacketType.RoomJoin);
        Array.Reverse(bPacketId);

        Packet.RoomJoin pak = new Packet.RoomJoin();
        pak.status_code = 0;
        pak.room_id     = _GameInfoData.id;
        pak.team_data   = m_Player.m_LocalData.m_CurrentTeam;

        pak.player_name = m_Player.m_LocalData.m_IsBind == false ? "Guest" : m_Player.m_RemoteData.account_nickname;
        pak.country     = m_PlayerCurrentCountry;
        pak.sns_id      = m_Player.m_LocalData.m_IsBind == false ? "-" : m_Player.m_LocalData.m_FacebookID;
        pak.standing_data = m_Player.m_RemoteData.standing_data;

        byte[] bData = ProtoLoader.serializeProtoObject(pak);
        List<byte> pakData = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        SendPacket(pakData.ToArray());
    }

    public Action<Packet.RoomJoin> EnemyRequestJoinGameReaction = null;
    /// <summary>
    /// Copies the joining opponent's data. The team has to be set before SetEnemySNSID, because the
    /// unbound case loads the icon of that team's captain; the match room view is refreshed
    /// afterwards.
    /// </summary>
    public void EnemyJoinGame(Packet.RoomJoin _RoomJoinPak)
    {
        m_EnemyCountry  = _RoomJoinPak.country;
        m_EnemyTeam     = _RoomJoinPak.team_data;
        m_EnemyName     = _RoomJoinPak.player_name;
        m_EnemyRank     = _RoomJoinPak.standing_data.battle_rank;
        SetEnemySNSID( _RoomJoinPak.sns_id );

        m_UIManager.m_UILobby.m_UIMatchRoom.RefreshEnemyInfo();
    }
    public Action<Packet.RoomLeave> EnemyRequestLeaveGameReaction = null;
    /// <summary>
    /// Sends the leave for the current room, then clears opponent data locally without waiting for
    /// a reply.
    /// </summary>
    public void RequestLeaveGame()
    {
        byte[] bPacketId = BitConverter.GetBytes((int)PacketType.RoomLeave);
        Array.Reverse(bPacketId);
        byte[] bData = ProtoLoader.serializeProtoObject(new Packet.RoomLeave() { room_id = m_CurrentGameID});
        List<byte> pakData = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        SendPacket(pakData.ToArray());

        ClearEnemyInfomation();
    }

    /// <summary>
    /// Asks for roommate data of the room in m_CurrentGameID.
    /// </summary>
    public void RequestGameInfomation(int _GameID)
    {
        byte[] bPacketId = BitConverter.GetBytes((int)PacketType.RoommateData);
        Array.Reverse(bPacketId);
        byte[] bData = ProtoLoader.serializeProtoObject(new Packet.RoommateData() { room_id = m_CurrentGameID });
        List<byte> pakData = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        SendPacket(pakData.ToArray());
    }

    /// <summary>
    /// Asks for the opponent's current step in this room, sending this player's id.
    /// </summary>
    public void RequestEnemyCurrentPhase()
    {
        byte[] bPacketId = BitConverter.GetBytes((int)PacketType.GetStepNumber);
        Array.Reverse(bPacketId);
        byte[] bData = ProtoLoader.serializeProtoObject(new Packet.StepNumber() {room_id = m_CurrentGameID, user_sid = m_PlayerID});
        List<byte> pakData = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        SendPacket(pakData.ToArray());
    }

    public Action<Packet.StartBonusStageRes> RequestBonusStageReaction = null;
    /// <summary>
    /// Bonus stage request with an empty body; clears IsGameHost.
    /// </summary>
    public void RequestBonusStage(Action<Packet.StartBonusStageRes> _RequestBonusStageReaction)
    {
        RequestBonusStageReaction = _RequestBonusStageReaction;
        IsGameHost = false;

        byte[] bPacketId = BitConverter.GetBytes((int)PacketType.StartBonusStage);
        Array.Reverse(bPacketId);
        byte[] bData = ProtoLoader.serializeProtoObject(new Packet.StartBonusStage());
        List<byte> pakData = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        SendPacket(pakData.ToArray());
    }

    public Action<Packet.GameStartRes> RequestStartGameReaction = null;
    /// <summary>
    /// Returns without sending when the opponent name is the empty string; otherwise starts the
    /// game in the current room.
    /// </summary>
    public void RequestStartGame(Action<Packet.GameStartRes> _RequestStartGameReaction = null)
    {
        if(m_EnemyName == "")
        {
            return;
        }
        RequestStartGameReaction = _RequestStartGameReaction;

        byte[] bPacketId = BitConverter.GetBytes((int)PacketType.GameStart);
        Array.Reverse(bPacketId);
        byte[] bData = ProtoLoader.serializeProtoObject(new Packet.GameStart() { room_id = m_CurrentGameID });
        List<byte> pakData = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        SendPacket(pakData.ToArray());
    }

    public event EventHandler<OnRequestEnemyPhaseSuccessArgs> OnRequestEnemyPhaseSuccess;
    /// <summary>
    /// Raise helpers from here on share one pattern: build the args, then raise the event only when
    /// it has subscribers.
    /// </summary>
    public void GetEnemyCurrentPhaseRespAction(int _PhaseIndex)
    {
        OnRequestEnemyPhaseSuccessArgs Args = new OnRequestEnemyPhaseSuccessArgs();
        Args.m_EnemyPhaseIndex = _PhaseIndex;
        if (OnRequestEnemyPhaseSuccess != null)
        {
            OnRequestEnemyPhaseSuccess(this, Args);
        }
    }

    public Action<Packet.BeadTurnRes> RequestDiscoverOrbReaction = null;
    public void RequestDiscoverOrb(int _OrbID, Action<Packet.BeadTurnRes> _RequestDiscoverOrbReaction = null)
    {
        RequestDiscoverOrbReaction = _RequestDiscoverOrbReaction;

        byte[] bPacketId = BitConverter.GetBytes((int)PacketType.BeadTurn);
        Array.Reverse(bPacketId);
        byte[] bData = ProtoLoader.serializeProtoObject(new Packet.BeadTurn() { room_id = m_CurrentGameID, bead_id = _OrbID });
        List<byte> pakData = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        SendPacket(pakData.ToArray());
    }
    public event EventHandler<OnGetEnemyDiscoverOrbArgs> OnGetEnemyDiscoverOrb;
    public void SendDiscoverOrbEvent(int _OrbID)
    {
        OnGetEnemyDiscoverOrbArgs Args = new OnGetEnemyDiscoverOrbArgs();
        Args.m_OrbID = _OrbID;
        if(OnGetEnemyDiscoverOrb != null)
        {
            OnGetEnemyDiscoverOrb(this, Args);
        }//if
    }//function
    public event EventHandler OnRequestDiscoverOrbSuccess;
    public void SendDiscoverOrbSuccessEvent()
    {
        if (OnRequestDiscoverOrbSuccess != null)
        {
            OnRequestDiscoverOrbSuccess(this, EventArgs.Empty);
        }//if
    }//function

    public event EventHandler OnSendActionPointSuccess;
    public void SendActionPointSuccessEvent()
    {
        if (OnSendActionPointSuccess != null)
        {
            OnSendActionPointSuccess(this, EventArgs.Empty);
        }//if
    }//function
    public event EventHandler<OnGetEnemyPhaseIndexArgs> OnGetEnemyPhaseIndex;
    public void SendGetEnemyPhaseEvent(int _PhaseIndex)
    {
        OnGetEnemyPhaseIndexArgs Args = new OnGetEnemyPhaseIndexArgs();
        Args.PhaseIndex = _PhaseIndex;
        if (OnGetEnemyPhaseIndex != null)
        {
            OnGetEnemyPhaseIndex(this, Args);
        }//if
    }//function


    public Action RequestSkillActionSuccessAction = null;
    public Action RequestSkillActionFailureAction = null;
    public Action RequestSkillActionTimeoutAction = null;
    public Action<Packet.LaunchSkillRes> RequestSkillReaction = null;
    /// <summary>
    /// Places one skill id and one random factor in the packet's repeated fields with the active
    /// rate as given; no reply callback is stored here.
    /// </summary>
    public void RequestSkillActive(int _CharacterIndex, int _SkillIndex, int _ActiveRate, int _RandomFactor)
    {
        byte[] bPacketId = BitConverter.GetBytes((int)PacketType.LaunchSkill);
        Array.Reverse(bPacketId);

        Packet.LaunchSkill Pak = new Packet.LaunchSkill();
        Pak.room_id = m_CurrentGameID;

        Packet.skillData Skill = new Packet.skillData();
        Skill.character_id = _CharacterIndex;
        Skill.skill_id.Add(_SkillIndex);
        Skill.active_rate = _ActiveRate;
        Skill.additional_rate.Add(_RandomFactor);

        Pak.skill_data = Skill;

        byte[] bData = ProtoLoader.serializeProtoObject(Pak);
        List<byte> pakData = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        SendPacket(pakData.ToArray());
    }
    public event EventHandler<OnGetSkillRequestArgs> OnGetSkillRequest;
    public void SendGetEnemySkillRequestEvent(int _CharacterIndex, int _SkillIndex)
    {
        OnGetSkillRequestArgs Args = new OnGetSkillRequestArgs();
        Args.m_CharacterIndex = _CharacterIndex;
        Args.m_SkillIndex = _SkillIndex;
        if (OnGetSkillRequest != null)
        {
            OnGetSkillRequest(this, Args);
        }//if
    }//function
    public event EventHandler<OnGetSkillResponseArgs> OnGetSkillResponse;
    public void SendGetSkillResponseEvent(bool _IsActive, int _RandomFactor)
    {
        OnGetSkillResponseArgs Args = new OnGetSkillResponseArgs();
        Args.m_IsSkillActive = _IsActive;
        Args.m_RandomFactor = _RandomFactor;
        if (OnGetSkillResponse != null)
        {
            OnGetSkillResponse(this, Args);
        }//if
    }//function

    public Action<Packet.SinglePlayerStageRes> RequestSingleStageReaction = null;
    /// <summary>
    /// Sends the stage index and keeps the callback for the reply.
    /// </summary>
    public void RequestSingleStage(int stageID, Action<Packet.SinglePlayerStageRes> requestSingleStageReaction = null)
    {
        RequestSingleStageReaction = requestSingleStageReaction;

        byte[] bPacketId = BitConverter.GetBytes((int)PacketType.SinglePlayerStage);
        Array.Reverse(bPacketId);
        byte[] bData = ProtoLoader.serializeProtoObject(new Packet.SinglePlayerStage() { stage_index = stageID });
        List<byte> pakData = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        SendPacket(pakData.ToArray());
    }

    public Action<Packet.CheckSingleStageRes> RequestCheckSingleStageReaction = null;
    /// <summary>
    /// The string stage id is converted to its numeric form with IDConverter before sending.
    /// </summary>
    public void RequestCheckSingleStage(string _StageID, Action<Packet.CheckSingleStageRes> _RequestCheckSingleStageReaction = null)
    {
        RequestCheckSingleStageReaction = _RequestCheckSingleStageReaction;

        byte[] bPacketId = BitConverter.GetBytes((int)PacketType.CheckSingleStageReq);
        Array.Reverse(bPacketId);
        byte[] bData = ProtoLoader.serializeProtoObject(new Packet.CheckSingleStageReq() { stage_id = IDConverter.GetNumericID(_StageID) });
        List<byte> pakData = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        SendPacket(pakData.ToArray());
    }

    public Action<Packet.ReplySingleStageList> RequestSingleStageListReaction = null;
    /// <summary>
    /// Asks for this player's single-stage list by player id.
    /// </summary>
    public void RequestSingleStageList(Action<Packet.ReplySingleStageList> _RequestSingleStageListReaction = null)
    {
        RequestSingleStageListReaction = _RequestSingleStageListReaction;

        byte[] bPacketId = BitConverter.GetBytes((int)PacketType.AskSingleStageListReq);
        Array.Reverse(bPacketId);
        byte[] bData = ProtoLoader.serializeProtoObject(new Packet.AskSingleStageListReq() { user_id = m_PlayerID });
        List<byte> pakData = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        SendPacket(pakData.ToArray());
    }

    // To Communicate with Server.(Quick Game Bet Data)
    public Action<Packet.ReplyQuickRankTariffList> RequestQuickGameBetDataReaction = null;
    /// <summary>
    /// Asks for the quick rank tariff list for this player.
    /// </summary>
    public void RequestQuickGameBetData(Action<Packet.ReplyQuickRankTariffList> _RequestQuickGameBetDataReaction = null)
    {
        RequestQuickGameBetDataReaction = _RequestQuickGameBetDataReaction;

        byte[] bPacketId = BitConverter.GetBytes((int)PacketType.AskQuickRankTariffListReq);
        Array.Reverse(bPacketId);
        byte[] bData = ProtoLoader.serializeProtoObject(new Packet.AskQuickRankTariffListReq() { user_id = m_PlayerID});
        List<byte> pakData = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        SendPacket(pakData.ToArray());
    }

    public Action<Packet.ReplySingleStageRewardList> RequestSingleStageRewardListReaction = null;
    /// <summary>
    /// Asks for the reward list of one stage.
    /// </summary>
    public void RequestSingleStageRewardList(int _StageID, Action<Packet.ReplySingleStageRewardList> _RequestSingleStageRewardListReaction = null)
    {
        RequestSingleStageRewardListReaction = _RequestSingleStageRewardListReaction;

        byte[] bPacketId = BitConverter.GetBytes((int)PacketType.AskSingleStageRewardList);
        Array.Reverse(bPacketId);
        byte[] bData = ProtoLoader.serializeProtoObject(new Packet.AskSingleStageRewardList() { stage_id = _StageID });
        List<byte> pakData = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        SendPacket(pakData.ToArray());
    }

    public Action<Packet.ReplySingleStageRewardClearance> RequestSingleStageRewardReaction = null;
    /// <summary>
    /// Sends stage, current room and score; the overload below takes a built packet and overwrites
    /// its room_id.
    /// </summary>
    public void RequestSingleStageReward(int _StageID, int _StageScore, Action<Packet.ReplySingleStageRewardClearance> _RequestSingleStageRewardReaction = null)
    {
        RequestSingleStageRewardReaction = _RequestSingleStageRewardReaction;

        byte[] bPacketId = BitConverter.GetBytes((int)PacketType.AskSingleStageRewardClearance);
        Array.Reverse(bPacketId);
        byte[] bData = ProtoLoader.serializeProtoObject(new Packet.AskSingleStageRewardClearance() { stage_id = _StageID, room_id = m_CurrentGameID, stage_score = _StageScore });
        List<byte> pakData = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        SendPacket(pakData.ToArray());
    }
    public void RequestSingleStageReward(Packet.AskSingleStageRewardClearance _Pak, Action<Packet.ReplySingleStageRewardClearance> _RequestSingleStageRewardReaction = null)
    {
        RequestSingleStageRewardReaction = _RequestSingleStageRewardReaction;

        byte[] bPacketId = BitConverter.GetBytes((int)PacketType.AskSingleStageRewardClearance);
        Array.Reverse(bPacketId);
        _Pak.room_id = m_CurrentGameID;
        byte[] bData = ProtoLoader.serializeProtoObject(_Pak);
        List<byte> pakData = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        SendPacket(pakData.ToArray());
    }

    public Action<Packet.ClearBonusStageRes> ClearBonusStageRewardReaction = null;
    /// <summary>
    /// Copies the rewards one by one into the packet's repeated field.
    /// </summary>
    public void ClearBonusStage(int _StageID, List<Packet.UserReward> _Rewardlist, Action<Packet.ClearBonusStageRes> _ClearBonusStageReaction)
    {
        ClearBonusStageRewardReaction = _ClearBonusStageReaction;

        byte[] bPacketId = BitConverter.GetBytes((int)PacketType.ClearBonusStage);
        Array.Reverse(bPacketId);

        Packet.ClearBonusStage Pak = new Packet.ClearBonusStage();
        Pak.bonus_stage_id = _StageID;

        for (int i = 0; i < _Rewardlist.Count; ++i)
        {
            Pak.rewards_list.Add(_Rewardlist[i]);
        }

        byte[] bData = ProtoLoader.serializeProtoObject(Pak);
        List<byte> pakData = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        SendPacket(pakData.ToArray());
    }

    // Ask for Leaderboard Data.
    public Dictionary<int,Action<Packet.AskLeaderboardRankingRes>> AskLeaderboardRankingReaction = new Dictionary<int, Action<Packet.AskLeaderboardRankingRes>>();
    /// <summary>
    /// Callbacks are kept by rank type, and the first one stored for a type stays. Later calls for
    /// that type still send the request but leave the stored callback unchanged.
    /// </summary>
    public void AskLeaderboardRanking(int rankType, int startIndex, int endIndex, Action<Packet.AskLeaderboardRankingRes> _AskLeaderboardRankingReaction = null)
    {
        if(!AskLeaderboardRankingReaction.ContainsKey(rankType))
        {
            AskLeaderboardRankingReaction.Add(rankType, _AskLeaderboardRankingReaction);
        }
        
        byte[] bPacketId = BitConverter.GetBytes((int)PacketType.AskLeaderboardReq);
        Array.Reverse(bPacketId);
        byte[] bData = ProtoLoader.serializeProtoObject(new Packet.AskLeaderboardRankingReq() { user_access_id = m_PlayerID.ToString(), request_type = rankType,start_index = startIndex,end_index = endIndex});
        List<byte> pakData = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        SendPacket(pakData.ToArray());
    }

    public Action<Packet.UserAccessBindRes> RequestBindSNSReaction = null;
    /// <summary>
    /// Binds the given social account, sending the current login token as the access token.
    /// </summary>
    public void RequestBindSNS(int _SNSType, string _UserID, string _UserMail, string _UserName, Action<Packet.UserAccessBindRes> _RequestBindSNSReaction = null)
    {
        RequestBindSNSReaction = _RequestBindSNSReaction;
        byte[] bPacketId = BitConverter.GetBytes((int)PacketType.UserAccessBind);
        Array.Reverse(bPacketId);
        byte[] bData = ProtoLoader.serializeProtoObject(new Packet.UserAccessBind() { bind_type = _SNSType, sns_access_id = _UserID, sns_access_token = m_Player.GetLoginToken(), sns_nickname = _UserName});
        List<byte> pakData = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        SendPacket(pakData.ToArray());
    }

    public Action<Packet.AppendFriendsRes> RequestAppendFriendsReaction = null;
    /// <summary>
    /// One UserFriend per entry, with an empty compose_key and gift_date 0; the owner's access id
    /// comes from the social agent.
    /// </summary>
    public void RequestAppendFriends(List<DataCenter.FriendData> _FriendData, Action<Packet.AppendFriendsRes> _RequestAppendFriendsReaction = null)
    {
        RequestAppendFriendsReaction = _RequestAppendFriendsReaction;
        byte[] bPacketId = BitConverter.GetBytes((int)PacketType.AppendFriends);
        Array.Reverse(bPacketId);
        Packet.AppendFriends Pak = new Packet.AppendFriends();
        Pak.user_id = m_PlayerID;
        foreach(DataCenter.FriendData FD in _FriendData)
        {
            Packet.UserFriend UF = new Packet.UserFriend();
            UF.compose_key = "";
            UF.friend_name = FD.m_Name;
            UF.friend_access_id = FD.m_SNSID;
            UF.user_access_id = m_FacebookAgent.m_UserID;
            UF.gift_date = 0;

            Pak.user_friend.Add(UF);
        }
        byte[] bData = ProtoLoader.serializeProtoObject(Pak);
        List<byte> pakData = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        SendPacket(pakData.ToArray());
    }

    public Action<Packet.FriendListRes> RequestFriendListReaction = null;
    /// <summary>
    /// Asks by the stored social id, not the player id.
    /// </summary>
    public void RequestFriendList(Action<Packet.FriendListRes> _RequestFriendListReaction)
    {
        RequestFriendListReaction = _RequestFriendListReaction;
        byte[] bPacketId = BitConverter.GetBytes((int)PacketType.FriendList);
        Array.Reverse(bPacketId);
        byte[] bData = ProtoLoader.serializeProtoObject(new Packet.FriendList() { user_access_id = m_Player.m_LocalData.m_FacebookID });
        List<byte> pakData = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        SendPacket(pakData.ToArray());
    }

    /// <summary>
    /// Reads the stage id as two-digit pairs. Example "0312" gives 3 * 1000000 + 12 = 3000012. It
    /// needs at least four characters whose pairs parse as integers, otherwise Substring or
    /// int.Parse throws.
    /// </summary>
    public void RequestCommitStoryProgess(string _StageID, int _StageScore)
    {
        byte[] bPacketId = BitConverter.GetBytes((int)PacketType.UpdateUserMapStage);
        Array.Reverse(bPacketId);

        Packet.UpdateUserMapStage Pak = new Packet.UpdateUserMapStage();

        Packet.MapStage MS = new Packet.MapStage();
        MS.map_id = int.Parse(_StageID.Substring(0,2)) * 1000000 + int.Parse(_StageID.Substring(2, 2));
        MS.map_score = _StageScore;
        MS.ComposeKey = "-";

        Pak.map_stage.Add(MS);

        byte[] bData = ProtoLoader.serializeProtoObject(Pak);
        List<byte> pakData = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        SendPacket(pakData.ToArray());
    }

    /// <summary>
    /// Same packet as RequestTutorialProgress, but takes the phase as a plain int and stores no
    /// callback.
    /// </summary>
    public void RequestAdvanceTutorialProgress(int newTutorialPhase)
    {
        byte[] bPacketId = BitConverter.GetBytes((int)PacketType.AdvanceTutorialProgressReq);
        Array.Reverse(bPacketId);
        byte[] bData = ProtoLoader.serializeProtoObject(new Packet.AdvanceTutorialProgressReq() { tutorial_phase = newTutorialPhase }) ;
        List<byte> pakData = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        SendPacket(pakData.ToArray());
    }

    public Action<object> RequestSendPakReaction = null;
    public Action<object> RequestSendPakReactionMulti = null;
    /// <summary>
    /// Sends any packet type whose class name matches a PacketType member; Enum.Parse throws when
    /// none does. In multicast mode the callback is added to RequestSendPakReactionMulti, otherwise
    /// it replaces RequestSendPakReaction.
    /// </summary>
    public void RequestSendPak<T>(T _Pak, Action<object> _RequestSendPakReaction = null, bool _UseMultiCastDelegate = false)
    {

        if (_UseMultiCastDelegate == true)
        {
            RequestSendPakReactionMulti = (Action<object>)Delegate.Combine(RequestSendPakReactionMulti, _RequestSendPakReaction);
        }
        else
        {
            RequestSendPakReaction = _RequestSendPakReaction;
        }
        String _InterfaceName = typeof(T).Name;
        int receiveInt = (int)Enum.Parse(typeof(PacketType), _InterfaceName);
        byte[] bPacketId = BitConverter.GetBytes(receiveInt);
        Array.Reverse(bPacketId);
        // Only properties are scanned: room_id gets the current room, user_id and user_sid the
        // player id, and a failed set such as a type mismatch is ignored. Public fields with those
        // names stay as they are.
        List<PropertyInfo> ClassPropertyInfoAry = new List<PropertyInfo>(typeof(T).GetProperties());
        for (int i = 0; i < ClassPropertyInfoAry.Count; ++i)
        {
            if (ClassPropertyInfoAry[i].Name == "room_id" )
            {
                try
                {
                ClassPropertyInfoAry[i].SetValue(_Pak, m_CurrentGameID, null);
                }catch 
                {}
            }

            if (ClassPropertyInfoAry[i].Name == "user_id"  )
            {
                try
                {
                ClassPropertyInfoAry[i].SetValue(_Pak, m_PlayerID, null);
                }catch 
                {}
            }


            if(ClassPropertyInfoAry[i].Name == "user_sid")
            {
                try
                {
                    ClassPropertyInfoAry[i].SetValue(_Pak, m_PlayerID, null);
                }
                catch
                {

                }
            }
        }

        byte[] bData = ProtoLoader.serializeProtoObject(_Pak);
        List<byte> pakData = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        SendPacket(pakData.ToArray());
    }

    /// <summary>
    /// Items collected from each page of a hero sync until the last page arrives.
    /// </summary>
    private List<Packet.UserRole> waitSyncHeroList = new List<Packet.UserRole>();
    private Action<Packet.ReplyUserRoleData> RequestSyncPlayerHeroDataReaction = null;
    /// <summary>
    /// Starts a paged sync from item 1. Removing and then adding the callback keeps the same
    /// delegate from being added twice while other combined callbacks stay. A positive timeout
    /// registers a wait on the reply type with no finish action.
    /// </summary>
    public void RequestSyncPlayerHeroData(Action<Packet.ReplyUserRoleData> _RequestSyncPlayerHeroDataReaction = null, int timeout = 0, Action eventTimeout = null)
    {
        waitSyncHeroList.Clear();
        RequestSyncPlayerHeroDataReaction -= _RequestSyncPlayerHeroDataReaction;
        RequestSyncPlayerHeroDataReaction += _RequestSyncPlayerHeroDataReaction;
        SyncFundAndHero(1);
        if (timeout > 0)
        {
            AddTimeoutInfo(PacketType.ReplyUserRoleData, null, eventTimeout, timeout);
        }
    }
    /// <summary>
    /// Requests ten items, from begin to begin + 9: 1 to 10, then 11 to 20, and so on.
    /// </summary>
    private void SyncFundAndHero(int _DataStart)
    {
        RequestPlayerHeroData(10, _DataStart, _DataStart + 9, RequestSyncPlayerHeroDataSubReaction);
    }
    /// <summary>
    /// status_code 2 requests the page after the header's end. 1 or 4 replaces the player's hero
    /// list, rechecks teams, copies attribute data and gives the callback the last packet rewritten
    /// with all items, status 1, begin 1 and sum set to end. Other statuses pass the merged packet
    /// unchanged in status and leave player data alone. Example: pages 1-10 (status 2) and 11-14
    /// (status 1) give the callback 14 items.
    /// </summary>
    private void RequestSyncPlayerHeroDataSubReaction(Packet.ReplyUserRoleData _RespPak)
    {
        waitSyncHeroList.AddRange(_RespPak.user_role);
        if (_RespPak.header_base.status_code == 2)
        {
            SyncFundAndHero(_RespPak.header_base.end + 1);
        }
        else
        {
            if (_RespPak.header_base.status_code == 1 || _RespPak.header_base.status_code == 4)
            {
                // Clear and AddRange replace the contents in place, so any code holding this list
                // object sees the new heroes.
                m_Player.m_RemoteData.user_role.Clear();
                m_Player.m_RemoteData.user_role.AddRange(waitSyncHeroList);
                m_Player.CheckUserTeams();
                m_Player.m_RemoteAttData = _RespPak.attribute_data;
                m_Player.m_RemoteAttData.account_gold = _RespPak.attribute_data.account_gold;
                m_Player.m_RemoteAttData.account_emerald = _RespPak.attribute_data.account_emerald;
                m_Player.m_RemoteAttData.official_emerald = _RespPak.attribute_data.official_emerald;
                if (RequestSyncPlayerHeroDataReaction != null)
                {
                    _RespPak.header_base.status_code = 1;
                    _RespPak.header_base.begin = 1;
                    _RespPak.header_base.sum = _RespPak.header_base.end;
                    _RespPak.user_role.Clear();
                    _RespPak.user_role.AddRange(waitSyncHeroList);
                    RequestSyncPlayerHeroDataReaction(_RespPak);
                    // Set to null after one call; all combined callbacks run once and are dropped
                    // together.
                    RequestSyncPlayerHeroDataReaction = null;
                }
                // Cleared so the next sync starts from an empty collection.
                waitSyncHeroList.Clear();
            }
            else
            {
                if (RequestSyncPlayerHeroDataReaction != null)
                {
                    _RespPak.header_base.begin = 1;
                    _RespPak.header_base.sum = _RespPak.header_base.end;
                    _RespPak.user_role.Clear();
                    _RespPak.user_role.AddRange(waitSyncHeroList);
                    RequestSyncPlayerHeroDataReaction(_RespPak);
                    RequestSyncPlayerHeroDataReaction = null;
                }
                waitSyncHeroList.Clear();
            }
        }
    }

    public Action<Packet.ReplyUserRoleData> RequestPlayerHeroDataReaction = null;
    /// <summary>
    /// Single-page request: stores the callback and sends a UserAskGameData for the role data type.
    /// </summary>
    public void RequestPlayerHeroData(int _DataCount, int _DataBegin, int _DataEnd, Action<Packet.ReplyUserRoleData> _RequestPlayerHeroDataReaction = null)
    {
        RequestPlayerHeroDataReaction = _RequestPlayerHeroDataReaction;
        RequestData((int)PlayerDataType.Role, _DataCount, _DataBegin, _DataEnd);
    }

    private List<Packet.UserPet> waitSyncMonsterList = new List<Packet.UserPet>();
    private Action<Packet.ReplyUserPetData> RequestSyncPlayerMonsterDataReaction = null;
    /// <summary>
    /// Same as the hero sync, for pets: callback combined without duplicates, optional timeout on
    /// the pet reply type.
    /// </summary>
    public void RequestSyncPlayerMonsterData(Action<Packet.ReplyUserPetData> _RequestSyncPlayerMonsterDataReaction = null, int timeout = 0, Action eventTimeout = null)
    {
        waitSyncMonsterList.Clear();
        RequestSyncPlayerMonsterDataReaction -= _RequestSyncPlayerMonsterDataReaction;
        RequestSyncPlayerMonsterDataReaction += _RequestSyncPlayerMonsterDataReaction;
        SyncFundAndMonster(1);
        if (timeout > 0)
        {
            AddTimeoutInfo(PacketType.ReplyUserPetData, null, eventTimeout, timeout);
        }
    }
    private void SyncFundAndMonster(int _DataStart)
    {
        RequestPlayerMonsterData(10, _DataStart, _DataStart + 9, RequestSyncPlayerMonsterDataSubReaction);
    }

    /// <summary>
    /// Same paging and status rules as the hero sync. On completion, pet codes missing from the
    /// previous list are also added to the new-character list, when that list exists, unless
    /// already there.
    /// </summary>
    private void RequestSyncPlayerMonsterDataSubReaction(Packet.ReplyUserPetData _RespPak)
    {
        waitSyncMonsterList.AddRange(_RespPak.user_pet);
        if (_RespPak.header_base.status_code == 2)
        {
            SyncFundAndMonster(_RespPak.header_base.end + 1);
        }
        else
        {
            if (_RespPak.header_base.status_code == 1 || _RespPak.header_base.status_code == 4)
            {
                // Snapshot of the previous pets, taken before the in-place replacement below,
                // which would otherwise leave nothing to compare.
                List<Packet.UserPet> _OldMonsterList = new List<Packet.UserPet>();
                for(int i = 0; i < m_Player.m_RemoteData.user_pet.Count; ++i)
                {
                    _OldMonsterList.Add(m_Player.m_RemoteData.user_pet[i]);
                }
                m_Player.m_RemoteData.user_pet.Clear();
                m_Player.m_RemoteData.user_pet.AddRange(waitSyncMonsterList);
                for (int i = 0; i < m_Player.m_RemoteData.user_pet.Count; ++i)
                {
                    if (!_OldMonsterList.Exists(x => x.pet_code == m_Player.m_RemoteData.user_pet[i].pet_code) && m_Player.m_LocalData.m_NewCharacterIDList != null && !m_Player.m_LocalData.m_NewCharacterIDList.Exists(x => x == m_Player.m_RemoteData.user_pet[i].pet_code))
                    {
                        m_Player.m_LocalData.m_NewCharacterIDList.Add(m_Player.m_RemoteData.user_pet[i].pet_code);
                    }
                }
                m_Player.CheckUserPets();
                m_Player.m_RemoteAttData = _RespPak.attribute_data;
                m_Player.m_RemoteAttData.account_gold = _RespPak.attribute_data.account_gold;
                m_Player.m_RemoteAttData.account_emerald = _RespPak.attribute_data.account_emerald;
                m_Player.m_RemoteAttData.official_emerald = _RespPak.attribute_data.official_emerald;
                if (RequestSyncPlayerMonsterDataReaction != null)
                {
                    _RespPak.header_base.status_code = 1;
                    _RespPak.header_base.begin = 1;
                    _RespPak.header_base.sum = _RespPak.header_base.end;
                    _RespPak.user_pet.Clear();
                    _RespPak.user_pet.AddRange(waitSyncMonsterList);
                    RequestSyncPlayerMonsterDataReaction(_RespPak);
                    RequestSyncPlayerMonsterDataReaction = null;
                }
                waitSyncMonsterList.Clear();
            }
            else
            {
                if (RequestSyncPlayerMonsterDataReaction != null)
                {
                    _RespPak.header_base.begin = 1;
                    _RespPak.header_base.sum = _RespPak.header_base.end;
                    _RespPak.user_pet.Clear();
                    _RespPak.user_pet.AddRange(waitSyncMonsterList);
                    RequestSyncPlayerMonsterDataReaction(_RespPak);
                    RequestSyncPlayerMonsterDataReaction = null;
                }
                waitSyncMonsterList.Clear();
            }
        }
    }

    public Action<Packet.ReplyUserPetData> RequestPlayerMonsterDataReaction = null;
    public void RequestPlayerMonsterData(int _DataCount, int _DataBegin, int _DataEnd, Action<Packet.ReplyUserPetData> _RequestPlayerMonsterDataReaction = null)
    {
        RequestPlayerMonsterDataReaction = _RequestPlayerMonsterDataReaction;
        RequestData((int)PlayerDataType.Monster, _DataCount, _DataBegin, _DataEnd);
    }

    private List<Packet.UserItem> waitSyncPropList = new List<Packet.UserItem>();
    private Action<Packet.ReplyUserItemData> RequestSyncPlayerPropDataReaction = null;

    /// <summary>
    /// Same as the hero sync, for items.
    /// </summary>
    public void RequestSyncPlayerPropData(Action<Packet.ReplyUserItemData> _RequestSyncPlayerPropDataReaction = null, int timeout = 0, Action eventTimeout = null)
    {
        waitSyncPropList.Clear();
        RequestSyncPlayerPropDataReaction -= _RequestSyncPlayerPropDataReaction;
        RequestSyncPlayerPropDataReaction += _RequestSyncPlayerPropDataReaction;
        SyncFundAndProp(1);
        if (timeout > 0)
        {
            AddTimeoutInfo(PacketType.ReplyUserItemData, null, eventTimeout, timeout);
        }
    }

    private void SyncFundAndProp(int _DataStart)
    {
        RequestPlayerPropData(10, _DataStart, _DataStart + 9, RequestSyncPlayerPropDataSubReaction);
    }

    /// <summary>
    /// Same paging and final rules as the hero sync; on completion the player's item list is
    /// replaced, with no follow-up check call.
    /// </summary>
    private void RequestSyncPlayerPropDataSubReaction(Packet.ReplyUserItemData _RespPak)
    {
        waitSyncPropList.AddRange(_RespPak.user_item);
        if (_RespPak.header_base.status_code == 2)
        {
            SyncFundAndProp(_RespPak.header_base.end + 1);
        }
        else
        {
            if (_RespPak.header_base.status_code == 1 || _RespPak.header_base.status_code == 4)
            {
                m_Player.m_RemoteData.user_item.Clear();
                m_Player.m_RemoteData.user_item.AddRange(waitSyncPropList);
                m_Player.m_RemoteAttData = _RespPak.attribute_data;
                m_Player.m_RemoteAttData.account_gold = _RespPak.attribute_data.account_gold;
                m_Player.m_RemoteAttData.account_emerald = _RespPak.attribute_data.account_emerald;
                m_Player.m_RemoteAttData.official_emerald = _RespPak.attribute_data.official_emerald;
                if (RequestSyncPlayerPropDataReaction != null)
                {
                    _RespPak.header_base.status_code = 1;
                    _RespPak.header_base.begin = 1;
                    _RespPak.header_base.sum = _RespPak.header_base.end;
                    _RespPak.user_item.Clear();
                    _RespPak.user_item.AddRange(waitSyncPropList);
                    RequestSyncPlayerPropDataReaction(_RespPak);
                    RequestSyncPlayerPropDataReaction = null;
                }
                waitSyncPropList.Clear();
            }
            else
            {
                if (RequestSyncPlayerPropDataReaction != null)
                {
                    _RespPak.header_base.begin = 1;
                    _RespPak.header_base.sum = _RespPak.header_base.end;
                    _RespPak.user_item.Clear();
                    _RespPak.user_item.AddRange(waitSyncPropList);
                    RequestSyncPlayerPropDataReaction(_RespPak);
                    RequestSyncPlayerPropDataReaction = null;
                }
                waitSyncPropList.Clear();
            }
        }
    }

    public Action<Packet.ReplyUserItemData> RequestPlayerPropDataReaction = null;
    public void RequestPlayerPropData(int _DataCount, int _DataBegin, int _DataEnd, Action<Packet.ReplyUserItemData> _RequestPlayerPropDataReaction = null)
    {
        RequestPlayerPropDataReaction = _RequestPlayerPropDataReaction;
        RequestData((int)PlayerDataType.Prop, _DataCount, _DataBegin, _DataEnd);
    }

    private List<Packet.MapStage> waitSyncMapDataList = new List<Packet.MapStage>();
    private Action<Packet.ReplyUserMapStageData> RequestSyncPlayerMapDataReaction = null;

    /// <summary>
    /// Map sync: the callback is replaced, not combined, and there is no timeout option.
    /// </summary>
    public void RequestSyncPlayerMapData(Action<Packet.ReplyUserMapStageData> _RequestSyncPlayerMapDataReaction = null)
    {
        waitSyncMapDataList.Clear();
        RequestSyncPlayerMapDataReaction = _RequestSyncPlayerMapDataReaction;
        SyncFundAndMapData(1);
    }

    private void SyncFundAndMapData(int _DataStart)
    {
        RequestPlayerMapData(10, _DataStart, _DataStart + 9, RequestSyncPlayerMapDataSubReaction);
    }

    /// <summary>
    /// Same paging; on completion only the attribute data goes into the player, and the collected
    /// map stages reach only the callback.
    /// </summary>
    private void RequestSyncPlayerMapDataSubReaction(Packet.ReplyUserMapStageData _RespPak)
    {
        waitSyncMapDataList.AddRange(_RespPak.map_stage);
        if (_RespPak.header_base.status_code == 2)
        {
            SyncFundAndMapData(_RespPak.header_base.end + 1);
        }
        else
        {
            if (_RespPak.header_base.status_code == 1 || _RespPak.header_base.status_code == 4)
            {
                m_Player.m_RemoteAttData = _RespPak.attribute_data;
                m_Player.m_RemoteAttData.account_gold = _RespPak.attribute_data.account_gold;
                m_Player.m_RemoteAttData.account_emerald = _RespPak.attribute_data.account_emerald;
                m_Player.m_RemoteAttData.official_emerald = _RespPak.attribute_data.official_emerald;
                if (RequestSyncPlayerMapDataReaction != null)
                {
                    _RespPak.header_base.status_code = 1;
                    _RespPak.header_base.begin = 1;
                    _RespPak.header_base.sum = _RespPak.header_base.end;
                    _RespPak.map_stage.Clear();
                    _RespPak.map_stage.AddRange(waitSyncMapDataList);
                    RequestSyncPlayerMapDataReaction(_RespPak);
                    RequestSyncPlayerMapDataReaction = null;
                }
                waitSyncMapDataList.Clear();
            }
            else
            {
                if (RequestSyncPlayerMapDataReaction != null)
                {
                    _RespPak.header_base.begin = 1;
                    _RespPak.header_base.sum = _RespPak.header_base.end;
                    _RespPak.map_stage.Clear();
                    _RespPak.map_stage.AddRange(waitSyncMapDataList);
                    RequestSyncPlayerMapDataReaction(_RespPak);
                    RequestSyncPlayerMapDataReaction = null;
                }
                waitSyncMapDataList.Clear();
            }
        }
    }

    public Action<Packet.ReplyUserMapStageData> RequestPlayerMapDataReaction = null;
    public void RequestPlayerMapData(int _DataCount, int _DataBegin, int _DataEnd, Action<Packet.ReplyUserMapStageData> _RequestPlayerMapDataReaction = null)
    {
        RequestPlayerMapDataReaction = _RequestPlayerMapDataReaction;
        RequestData((int)PlayerDataType.Map, _DataCount, _DataBegin, _DataEnd);
    }

    private List<Packet.UserFriend> waitSyncFriendList = new List<Packet.UserFriend>();
    private Action<Packet.ReplyUserFriendData> RequestSyncPlayerFriendDataReaction = null;

    /// <summary>
    /// Friend sync: the callback is replaced, not combined, and there is no timeout option.
    /// </summary>
    public void RequestSyncPlayerFriendData(Action<Packet.ReplyUserFriendData> _RequestSyncPlayerFriendDataReaction = null)
    {
        waitSyncFriendList.Clear();
        RequestSyncPlayerFriendDataReaction = _RequestSyncPlayerFriendDataReaction;
        SyncFundAndFriend(1);
    }

    private void SyncFundAndFriend(int _DataStart)
    {
        RequestPlayerFriendData(10, _DataStart, _DataStart + 9, RequestSyncPlayerFriendDataSubReaction);
    }

    /// <summary>
    /// Same paging as the map sync; friends collected across pages reach only the callback, and the
    /// player gets the attribute data.
    /// </summary>
    private void RequestSyncPlayerFriendDataSubReaction(Packet.ReplyUserFriendData _RespPak)
    {
        waitSyncFriendList.AddRange(_RespPak.user_friend);
        if (_RespPak.header_base.status_code == 2)
        {
            SyncFundAndFriend(_RespPak.header_base.end + 1);
        }
        else
        {
            if (_RespPak.header_base.status_code == 1 || _RespPak.header_base.status_code == 4)
            {
                m_Player.m_RemoteAttData = _RespPak.attribute_data;
                m_Player.m_RemoteAttData.account_gold = _RespPak.attribute_data.account_gold;
                m_Player.m_RemoteAttData.account_emerald = _RespPak.attribute_data.account_emerald;
                m_Player.m_RemoteAttData.official_emerald = _RespPak.attribute_data.official_emerald;
                if (RequestSyncPlayerFriendDataReaction != null)
                {
                    _RespPak.header_base.status_code = 1;
                    _RespPak.header_base.begin = 1;
                    _RespPak.header_base.sum = _RespPak.header_base.end;
                    _RespPak.user_friend.Clear();
                    _RespPak.user_friend.AddRange(waitSyncFriendList);
                    RequestSyncPlayerFriendDataReaction(_RespPak);
                    RequestSyncPlayerFriendDataReaction = null;
                }
                waitSyncFriendList.Clear();
            }
            else
            {

                if (RequestSyncPlayerFriendDataReaction != null)
                {
                    _RespPak.header_base.begin = 1;
                    _RespPak.header_base.sum = _RespPak.header_base.end;
                    _RespPak.user_friend.Clear();
                    _RespPak.user_friend.AddRange(waitSyncFriendList);
                    RequestSyncPlayerFriendDataReaction(_RespPak);
                    RequestSyncPlayerFriendDataReaction = null;
                }
                waitSyncFriendList.Clear();
            }
        }
    }

    public Action<Packet.ReplyUserFriendData> RequestPlayerFriendDataReaction = null;
    public void RequestPlayerFriendData(int _DataCount, int _DataBegin, int _DataEnd, Action<Packet.ReplyUserFriendData> _RequestPlayerFriendDataReaction = null)
    {
        RequestPlayerFriendDataReaction = _RequestPlayerFriendDataReaction;
        RequestData((int)PlayerDataType.Friend, _DataCount, _DataBegin, _DataEnd);
    }

    public Action<Packet.ReplyUserRankingData> RequestPlayerRankDataReaction = null;
    /// <summary>
    /// Single-page ranking request through RequestData; no paging or merging.
    /// </summary>
    public void RequestPlayerRankData(int _DataCount, int _DataBegin, int _DataEnd, Action<Packet.ReplyUserRankingData> _RequestPlayerRankDataReaction = null)
    {
        RequestPlayerRankDataReaction = _RequestPlayerRankDataReaction;
        RequestData((int)PlayerDataType.Ranking, _DataCount, _DataBegin, _DataEnd);
    }
    public Action<Packet.ReplyUserRankingData> RequestRankDataReaction = null;
    /// <summary>
    /// World ranking for the given range through RequestData.
    /// </summary>
    public void RequestBattleScoreWorldRank(int _RankCount, int _RankBegin, int _RankEnd, Action<Packet.ReplyUserRankingData> _RequestRankDataReaction = null)
    {
        RequestRankDataReaction = _RequestRankDataReaction;
        RequestData((int)PlayerDataType.WorldRank, _RankCount, _RankBegin, _RankEnd);
    }

    public Action<Packet.ReplyUserAttributeUnit> RequestPlayerAttributeDataReaction = null;
    /// <summary>
    /// Attribute data comes as a single unit, so count, begin and end are all 1.
    /// </summary>
    public void RequestPlayerAttributeData(Action<Packet.ReplyUserAttributeUnit> _RequestPlayerAttributeDataReaction = null)
    {
        RequestPlayerAttributeDataReaction = _RequestPlayerAttributeDataReaction;
        RequestData((int)PlayerDataType.Attribute, 1, 1, 1);
    }

    /// <summary>
    /// Shared request for player data: ask_type chooses the kind, the header carries the count in
    /// sum and the begin-end range. It goes through SendPacket's login check, so it is held back
    /// and resent when not logged in.
    /// </summary>
    public void RequestData(int _DataType, int _DataCount, int _DataBegin, int _DataEnd)
    {
        byte[] bPacketId    = BitConverter.GetBytes((int)PacketType.UserAskGameData);
        Array.Reverse(bPacketId);

        Packet.UserAskGameData Pak  = new Packet.UserAskGameData();
        Packet.HeaderBase PakHeader = new Packet.HeaderBase();

        PakHeader.sum   = _DataCount;
        PakHeader.begin = _DataBegin;
        PakHeader.end   = _DataEnd;

        Pak.ask_type    = _DataType;
        Pak.header_base = PakHeader;

        byte[] bData = ProtoLoader.serializeProtoObject(Pak);
        List<byte> pakData = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        SendPacket(pakData.ToArray());
    }

    /// <summary>
    /// Asks for the current room's game values.
    /// </summary>
    public void RequestGameValue()
    {
        byte[] bPacketId = BitConverter.GetBytes((int)PacketType.FightingValue);
        Array.Reverse(bPacketId);
        byte[] bData = ProtoLoader.serializeProtoObject(new Packet.FightingValue() { room_id = m_CurrentGameID });
        List<byte> pakData = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        SendPacket(pakData.ToArray());
    }

    /// <summary>
    /// Sends the attack amount for the current room.
    /// </summary>
    public void RequestAttackEnemy(int _AttackPoint)
    {
        byte[] bPacketId    = BitConverter.GetBytes((int)PacketType.Attack);
        Array.Reverse(bPacketId);
        byte[] bData        = ProtoLoader.serializeProtoObject(new Packet.Attack() {room_id = m_CurrentGameID, attack = _AttackPoint});
        List<byte> pakData  = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        SendPacket(pakData.ToArray());
    }

    public event EventHandler OnRequestAttackSuccess;
    public void GetAttackEnemyRespAction()
    {
        if (OnRequestAttackSuccess != null)
        {
            OnRequestAttackSuccess.Invoke(this, EventArgs.Empty);
        }
    }

    public event EventHandler<OnGetEnemyAttackArgs> OnGetEnemyAttack;
    public void SendEnemyAttackEvent(int _AttackPoint)
    {
        OnGetEnemyAttackArgs Args = new OnGetEnemyAttackArgs();
        Args.m_AttackPoint = _AttackPoint;
        if (OnGetEnemyAttack != null)
        {
            OnGetEnemyAttack.Invoke(this, Args);
        }//if
    }

    /// <summary>
    /// Sends this player's step for the current room.
    /// </summary>
    public void RequestSendPhase(int _PhaseIndex)
    {
        byte[] bPacketId = BitConverter.GetBytes((int)PacketType.SendStepNumber);
        Array.Reverse(bPacketId);
        byte[] bData = ProtoLoader.serializeProtoObject(new Packet.SendStepNumber() { room_id = m_CurrentGameID, user_sid = m_PlayerID, step_id = _PhaseIndex});
        List<byte> pakData = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        SendPacket(pakData.ToArray());
    }
    /// <summary>
    /// Sends round end for the current room and this player.
    /// </summary>
    public void RequestEndRound()
    {
        byte[] bPacketId = BitConverter.GetBytes((int)PacketType.RoundEnd);
        Array.Reverse(bPacketId);
        byte[] bData = ProtoLoader.serializeProtoObject(new Packet.RoundEnd() { room_id = m_CurrentGameID, user_sid = m_PlayerID });
        List<byte> pakData = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        SendPacket(pakData.ToArray());
    }
    public event EventHandler OnGetEnemyEndRound;
    public void GetEndRoundAction()
    {
        if (OnGetEnemyEndRound != null)
        {
            OnGetEnemyEndRound.Invoke(this, EventArgs.Empty);
        }//if
    }//function
    public event EventHandler OnRequestEndRoundSuccess;
    public void GetEndRoundRespAction()
    {
        if (OnRequestEndRoundSuccess != null)
        {
            OnRequestEndRoundSuccess.Invoke(this, EventArgs.Empty);
        }//if
    }//function

    public Action<Packet.UseItemRes> RequestUseItemReaction = null;
    /// <summary>
    /// Builds one item unit with ComposeKey "-" and status 0 for the current room and player.
    /// </summary>
    public void RequestUseItem(int _ItemID, int _ItemType, int _Value, Action<Packet.UseItemRes> _RequestUseItemReaction = null)
    {
        RequestUseItemReaction = _RequestUseItemReaction;
        byte[] bPacketId = BitConverter.GetBytes((int)PacketType.UseItem);
        Array.Reverse(bPacketId);

        Packet.UseItem Pak  = new Packet.UseItem();
        Pak.room_id         = m_CurrentGameID;
        Pak.user_sid        = m_PlayerID;

        Packet.UserItem UI  = new Packet.UserItem();
        UI.item_code        = _ItemID;
        UI.item_type        = _ItemType;
        UI.item_amount      = _Value;
        UI.ComposeKey       = "-";
        UI.item_status      = 0;

        Pak.item_data = UI;

        byte[] bData        = ProtoLoader.serializeProtoObject(Pak);
        List<byte> pakData  = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        SendPacket(pakData.ToArray());
    }
    /// <summary>
    /// The event carries a tuple of the item args and a bool, which this helper always passes as
    /// false.
    /// </summary>
    public event EventHandler<(OnGetEnemyUseItemArgs, bool)> OnGetEnemyUseItem;
    public void GetUseItemRequestAction(int _ItemID, int _ItemType, int _EffectValue)
    {
        OnGetEnemyUseItemArgs Args = new OnGetEnemyUseItemArgs();
        Args.m_ItemID       = _ItemID;
        Args.m_ItemType     = _ItemType;
        Args.m_EffectValue  = _EffectValue;

        if (OnGetEnemyUseItem != null)
        {
            OnGetEnemyUseItem(this, (Args, false));
        }//if
    }//function

    /// <summary>
    /// Sends a dice packet for the current room with sid and type 0 and the faces 1 to 6.
    /// </summary>
    public void RequestDice(int _DiceType)
    {
        byte[] bPacketId = BitConverter.GetBytes((int)PacketType.UseDice);
        Array.Reverse(bPacketId);


        Packet.UseDice Pak  = new Packet.UseDice();
        Pak.room_id         = m_CurrentGameID;

        Packet.dice DiceData    = new Packet.dice();
        DiceData.dice_sid       = 0;
        DiceData.dice_type      = 0;
        DiceData.dice_value.Add(1);
        DiceData.dice_value.Add(2);
        DiceData.dice_value.Add(3);
        DiceData.dice_value.Add(4);
        DiceData.dice_value.Add(5);
        DiceData.dice_value.Add(6);

        Pak.dice_data       = DiceData;

        byte[] bData        = ProtoLoader.serializeProtoObject(Pak);
        List<byte> pakData  = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        SendPacket(pakData.ToArray());
    }
    /// <summary>
    /// Sends a ratio use for the current room and this player.
    /// </summary>
    public void RequestUseRatio()
    {
        byte[] bPacketId = BitConverter.GetBytes((int)PacketType.UseRatio);
        Array.Reverse(bPacketId);

        byte[] bData        = ProtoLoader.serializeProtoObject(new Packet.UseRatio() { room_id = m_CurrentGameID, user_sid = m_PlayerID });
        List<byte> pakData  = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        SendPacket(pakData.ToArray());
    }

    public Action<Packet.ShoppingMallVersionRes> RequestShopVerReaction = null;
    /// <summary>
    /// Both shop requests use product type 0; the product list also carries the player id.
    /// </summary>
    public void RequestShopVersion(Action<Packet.ShoppingMallVersionRes> _RequestShopVerReaction = null)
    {
        RequestShopVerReaction = _RequestShopVerReaction;
        byte[] bPacketId = BitConverter.GetBytes((int)PacketType.ShoppingMallVersion);
        Array.Reverse(bPacketId);
        byte[] bData = ProtoLoader.serializeProtoObject(new Packet.ShoppingMallVersion() { product_type = 0 });
        List<byte> pakData = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        SendPacket(pakData.ToArray());
    }
    public Action<Packet.ProductListRes> RequestShopDataReaction = null;
    public void RequestShopData(Action<Packet.ProductListRes> _RequestShopDataReaction = null)
    {
        RequestShopDataReaction = _RequestShopDataReaction;
        byte[] bPacketId = BitConverter.GetBytes((int)PacketType.ProductList);
        Array.Reverse(bPacketId);
        byte[] bData = ProtoLoader.serializeProtoObject(new Packet.ProductList() { product_type = 0, user_sid = m_PlayerID});
        List<byte> pakData = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        SendPacket(pakData.ToArray());
    }
    public Action<Packet.ProductPurchaseRes> RequestPurchaseProductReaction = null;
    /// <summary>
    /// Transaction and billing strings are set only when given, so omitted ones keep the packet
    /// defaults.
    /// </summary>
    public void RequestPurchaseProduct(int _ProduceSID, string _Transactions = null, string _BillingData = null, Action<Packet.ProductPurchaseRes> _RequestPurchaseProductReaction = null)
    {
        RequestPurchaseProductReaction = _RequestPurchaseProductReaction;
        byte[] bPacketId = BitConverter.GetBytes((int)PacketType.ProductPurchase);
        Array.Reverse(bPacketId);
        Packet.ProductPurchase Pak = new Packet.ProductPurchase();
        Pak.product_sid = _ProduceSID;
        Pak.account_sid = m_PlayerID;

        if (_Transactions != null)
        {
            Pak.transactions = _Transactions;
        }

        if (_BillingData != null)
        {
            Pak.billing_data = _BillingData;
        }
        
        byte[] bData = ProtoLoader.serializeProtoObject(Pak);
        List<byte> pakData = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        SendPacket(pakData.ToArray());
    }

    public Action<Packet.GashaponMachine,Packet.GashaponResponses> RequestGachaReaction = null;
    public Packet.GashaponMachine WaitGachaData = null;
    /// <summary>
    /// Keeps the machine in WaitGachaData for the reply. gashapon_status carries the machine code
    /// as a byte; coin_type is the currency doubled, so currency 1 gives 2. The same request object
    /// is added _GachaCount times.
    /// </summary>
    public void RequestGacha(Packet.GashaponMachine _GachaData, int _GachaCount, Action<Packet.GashaponMachine, Packet.GashaponResponses> _RequestGachaReaction)
    {
        RequestGachaReaction = _RequestGachaReaction;
        WaitGachaData = _GachaData;

        byte[] bPacketId = BitConverter.GetBytes((int)PacketType.GashaponRequest);
        Array.Reverse(bPacketId);

        Packet.GashaponRequest Pak = new Packet.GashaponRequest();
        Pak.user_sid = m_PlayerID;
        Pak.gashapon_status = (byte)_GachaData.machine_code;

        Packet.GashaponReq Req = new Packet.GashaponReq();
        Req.coin_type = (byte)( ((byte)_GachaData.machine_currency)*2 );
        Req.coin_value = (int)_GachaData.machine_pay_amount;

        for (int i =0 ; i < _GachaCount ; ++i )
        {
            Pak.gashapon_request.Add(Req);
        }

        byte[] bData = ProtoLoader.serializeProtoObject(Pak);
        List<byte> pakData = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        Packet.GashaponRequest A = ProtoLoader.deserializeProtoObject<Packet.GashaponRequest>(bData);
        SendPacket(pakData.ToArray());
    }

    public Action<Packet.GashaponMachineListRes> RequestGachaListReaction = null;
    public void RequestGachaList(Action<Packet.GashaponMachineListRes>_RequestGachaListReaction = null)
    {
        RequestGachaListReaction = _RequestGachaListReaction;

        byte[] bPacketId = BitConverter.GetBytes((int)PacketType.GashaponMachineListReq);
        Array.Reverse(bPacketId);
        byte[] bData = ProtoLoader.serializeProtoObject(new Packet.GashaponMachineListReq());
        List<byte> pakData = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        SendPacket(pakData.ToArray());
    }

    public Action<Packet.FarmingHarvestResponses> RequestHarvestFarmReaction = null;
    public Action<Packet.FarmingFieldUnlockResponses> RequestUnlockFarmReaction = null;
    /// <summary>
    /// Adds every harvest request to one packet, sends it, and logs the count afterwards.
    /// </summary>
    public void RequestHarvestFarm(List<Packet.FarmingReq> _RequestList, Action<Packet.FarmingHarvestResponses> _RequestHarvestFarmReaction)
    {
        RequestHarvestFarmReaction = _RequestHarvestFarmReaction;

        byte[] bPacketId = BitConverter.GetBytes((int)PacketType.FarmingHarvestRequest);
        Array.Reverse(bPacketId);

        Packet.FarmingHarvestRequest Pak = new Packet.FarmingHarvestRequest();

        Pak.user_sid = m_PlayerID;

        foreach (Packet.FarmingReq Req in _RequestList)
        {
            Pak.farming_request.Add(Req);
        }
        byte[] bData = ProtoLoader.serializeProtoObject(Pak);
        List<byte> pakData = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        SendPacket(pakData.ToArray());

        Debug.Log("<color=cyan>[SocketNetManager]</color>" + "Send Packet 4101 Request Harvest Farm. Req Count: " + Pak.farming_request.Count);
    }

    //④換Server試。
    public void ChangeServer(ServerEnum _TgtServer)
    {
        // Saving runs before the selection changes and loading after it, so anything these calls
        // read from the selection sees the old value first and the new one second; no reconnect
        // happens here.
        m_Player.SavePlayerLocalSaveData();
        DataCenter.Instance.SaveDataToMobile();

        m_CurrentSelectServer = _TgtServer;

        m_Player.LoadPlayerLocalSaveData();
        DataCenter.Instance.LoadDataFromMobile();
    }

    public void ChangeID(int _ID)
    {
        // Same save, switch and load order, applied to the selected id.
        m_Player.SavePlayerLocalSaveData();
        DataCenter.Instance.SaveDataToMobile();

        m_CurrentSelectID = _ID;

        m_Player.LoadPlayerLocalSaveData();
        DataCenter.Instance.LoadDataFromMobile();
    }
    public Action<Packet.UsePropsResponses> RequestUsePropReaction = null;
    public void RequestUseProp(int _Scene, int _Target, List<Packet.UseItemUnit> _UseItemUnitList, Action<Packet.UsePropsResponses> _RequestUsePropReaction)
    {
    }

    public event EventHandler<OnGetRatioResponseArgs> OnGetRatioResponse;
    /// <summary>
    /// Logs the user id and ratio, then raises the ratio event.
    /// </summary>
    public void SeneGetRatioEvent(int _UserID, int _RatioValue)
    {
        OnGetRatioResponseArgs Args = new OnGetRatioResponseArgs();
        Args.UserID     = _UserID;
        Args.RatioNum   = _RatioValue;

        Debug.Log("<color=cyan>[SocketNetManager]</color>" + "Get Ratio PlayerID: " + Args.UserID + " RatioValue: " + Args.RatioNum);

        if (OnGetRatioResponse != null)
        {
            OnGetRatioResponse(this, Args);
        }//if
    }//function
    public event EventHandler OnRequestSendPhaseSuccess;
    public void GetSendPhaseSuccessAction()
    {
        if (OnRequestSendPhaseSuccess != null)
        {
            OnRequestSendPhaseSuccess(this, EventArgs.Empty);
        }
    }
    public event EventHandler<OnGetGameValueArgs> OnGetGameValue;
    /// <summary>
    /// Logs the four point values, then raises the game value event with the orb states array as
    /// given.
    /// </summary>
    public void SendGetGameValueEvent(int _PlayerHealthPoint, int _PlayerActionPoint, int _EnemyHealthPoint, int _EnemyActionPoint, int[] _OrbStates)
    {
        OnGetGameValueArgs Args = new OnGetGameValueArgs();
        Args.m_PlayerHealthPoint = _PlayerHealthPoint;
        Args.m_PlayerActionPoint = _PlayerActionPoint;
        Args.m_EnemyHealthPoint = _EnemyHealthPoint;
        Args.m_EnemyActionPoint = _EnemyActionPoint;
        Args.m_OrbState = _OrbStates;
        Debug.Log(Args.m_PlayerHealthPoint + " " +
                Args.m_PlayerActionPoint + " " +
                Args.m_EnemyHealthPoint + " " +
                Args.m_EnemyActionPoint + " " +
                Args.m_OrbState);
        if (OnGetGameValue != null)
        {
            OnGetGameValue(this, Args);
        }//if
    }//function
    public event EventHandler<OnGetDiceArgs> OnGetDice;
    public event EventHandler OnGetDiceShow;
    public event EventHandler<OnGetEchoArgs> OnGetEcho;
    public event EventHandler OnRequestFedExSuccess;
    /// <summary>
    /// Raises the dice event with type and value.
    /// </summary>
    public void SendOnGetDiceEvent(int _DiceType, int _DiceValue)
    {
        OnGetDiceArgs Args = new OnGetDiceArgs();
        Args.m_DiceNum      = _DiceValue;
        Args.m_DiceType     = _DiceType;

        if (OnGetDice != null)
        {
            OnGetDice(this, Args);
        }//if
    }//function
    public event EventHandler<bool> OnRequestUseItemSuccess;
    /// <summary>
    /// Raises the item success event, always with false.
    /// </summary>
    public void GetUseItemResponseAction()
    {
        if (OnRequestUseItemSuccess != null)
        {
            OnRequestUseItemSuccess(this, false);
        }
    }

    public Action<Packet.MessageListRes> RequestMailListReaction = null;
    /// <summary>
    /// Asks for message type 0 for the player id as a string.
    /// </summary>
    public void RequestMailList(Action<Packet.MessageListRes> _RequestMailListReaction = null)
    {
        RequestMailListReaction = _RequestMailListReaction;
        byte[] bPacketId = BitConverter.GetBytes((int)PacketType.MessageList);
        Array.Reverse(bPacketId);
        byte[] bData = ProtoLoader.serializeProtoObject(new Packet.MessageList() { message_type = 0, user_access_id = m_PlayerID.ToString() });
        List<byte> pakData = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        SendPacket(pakData.ToArray());
    }

    public Action<Packet.MessageSendRes> RequestSendMailReaction = null;
    /// <summary>
    /// Builds one message from the player's nickname to the receiver, stamped with
    /// DateTime.Now.ToFileTime(), the count of 100-nanosecond ticks since 1601 UTC, and logs its
    /// fields before sending.
    /// </summary>
    public void RequestSendMail(string _ReciverSNSID, int _ItemType, long _ItemID = 0, int _ItemAmount = 0, string _Content = "Mail", Action<Packet.MessageSendRes> _RequestSendMailReaction = null)
    {
        RequestSendMailReaction = _RequestSendMailReaction;

        byte[] bPacketId = BitConverter.GetBytes((int)PacketType.MessageSend);
        Array.Reverse(bPacketId);
        
        byte[] bData;

        Packet.MessageSend Pak = new Packet.MessageSend();

        Packet.message MessageData = new Packet.message();
        MessageData.message_sid = 0;
        MessageData.message_type = 0;
        MessageData.sender_access_id = m_Player.m_RemoteData.account_nickname;
        MessageData.reciver_access_id = _ReciverSNSID;
        MessageData.content = _Content;
        MessageData.item_type = _ItemType;
        MessageData.item_sid = _ItemID;
        MessageData.item_amount = 1;
        MessageData.status = 0;
        MessageData.create_date = DateTime.Now.ToFileTime();

        Pak.message.Add(MessageData);

        bData = ProtoLoader.serializeProtoObject(Pak);

        List<byte> pakData = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        Debug.Log("<color=cyan>[SocketNetManager]</color>" + "Send Packet 3003 Send Mail. Sender SNSID: " + Pak.message[0].sender_access_id + ", " + "Reciver SNSID: " + Pak.message[0].reciver_access_id + ", " + "Mail Type: " + Pak.message[0].message_type + ", " + "Item Type: " + Pak.message[0].item_type + ", " + "Item ID: " + Pak.message[0].item_sid + ", " + MessageData.content); 
        SendPacket(pakData.ToArray());
    }

    /// <summary>
    /// Sends messages the caller built, as they are.
    /// </summary>
    public void RequestSendMail(List< Packet.message > _MessageList, Action<Packet.MessageSendRes> _RequestSendMailReaction = null)
    {
        RequestSendMailReaction = _RequestSendMailReaction;

        byte[] bPacketId = BitConverter.GetBytes((int)PacketType.MessageSend);
        Array.Reverse(bPacketId);
        Packet.MessageSend Pak = new Packet.MessageSend();

        Pak.message.AddRange(_MessageList);

        byte[] bData        = ProtoLoader.serializeProtoObject(Pak);
        List<byte> pakData  = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        SendPacket(pakData.ToArray());
    }
    public Action<Packet.MessageActionRes> RequestHandleMailReaction = null;
    /// <summary>
    /// Applies one action code to every message id in the array in a single packet.
    /// </summary>
    public void RequestHandleMail(long[] _MailIDAry, int _Action, Action<Packet.MessageActionRes> _RequestHandleMailReaction)
    {
        RequestHandleMailReaction       = _RequestHandleMailReaction;

        byte[] bPacketId = BitConverter.GetBytes((int)PacketType.MessageAction);
        Array.Reverse(bPacketId);

        Packet.MessageAction Pak = new Packet.MessageAction();

        Pak.message_action = _Action;
        foreach (long MailID in _MailIDAry)
        {
            Pak.message_sid.Add(MailID);
        }

        byte[] bData = ProtoLoader.serializeProtoObject(Pak);
        List<byte> pakData = new List<byte>();
        pakData.AddRange(new List<byte>(bPacketId));
        pakData.AddRange(new List<byte>(bData));
        SendPacket(pakData.ToArray());
    }
    #endregion --
    #endregion --

    #region -- Multi-Thread Debug Queue --
    /// <summary>
    /// Entry point for background code; the text is printed later by LogMultiThreadDebugQueue on
    /// the main thread.
    /// </summary>
    public void AddMuThreadDebugQueue(string _Log)
    {
        m_MultiThreadDebugQueue.Enqueue(_Log);
    }
    #endregion --

    #region -- Quick Battle --
    /// <summary>
    /// Stores the id and loads the opponent image. "-" loads the captain hero icon from m_EnemyTeam
    /// through the resource manager, so the team must be set first; any other id asks the social
    /// agent for that user's image. Both paths end in a match room refresh.
    /// </summary>
    public void SetEnemySNSID(string ID)
    {
        m_EnemySNSID = ID;
        if (m_EnemySNSID == "-")
        {
            MonoSingleton<ResourceManager>.Instance.LoadAssetAsyc("UI/Character/Icon/Hero/Icon_" + IDConverter.GetStringID(m_EnemyTeam.captain), RefreshEnemyImageFinAction);
        }//if
        else
        {
            m_FacebookAgent.RequestFBUserImage(m_EnemySNSID, GetEnemyImageAction);
        }//else
    }//function

    /// <summary>
    /// Stores the image returned by the social agent and refreshes the opponent view.
    /// </summary>
    private void GetEnemyImageAction(Sprite _EnemyImage)
    {
        m_EnemyImage = _EnemyImage;
        m_UIManager.m_UILobby.m_UIMatchRoom.RefreshEnemyInfo();
    }//function

    private void RefreshEnemyImageFinAction(UnityEngine.Object _Obj)
    {
        // The loaded asset is cast to a GameObject with an Image component, and that image's
        // sprite becomes the opponent image.
        UnityEngine.UI.Image TgtImage   = ((GameObject)_Obj).GetComponent<UnityEngine.UI.Image>();
        m_EnemyImage    = TgtImage.sprite;
        m_UIManager.m_UILobby.m_UIMatchRoom.RefreshEnemyInfo();
    }//function

    /// <summary>
    /// Resets opponent fields and the quick battle flag; the match id and host flag are kept.
    /// </summary>
    public void ClearEnemyInfomation()
    {
        m_EnemyIsAI     = false;
        m_EnemyRank     = 0;
        m_EnemyName     = null;
        m_EnemySNSID    = null;
        m_EnemyCountry  = null;
        m_EnemyImage    = null;
        m_EnemyTeam     = null;
        IsQuickBattle   = false;
        m_EnemyTeam     = null;
    }//function
    #endregion --
}//Class
