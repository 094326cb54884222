/*
 * Turns raw socket frames into game actions. SetupPacket checks the frame length, reads the packet
 * ID and passes the payload to Decode. Decode first clears any pending timeout registered under
 * that ID, then dispatches by ID to a handler. Each handler deserializes a proto message and
 * updates Player, UI or SocketNetManager state, or invokes a reaction callback stored on
 * SocketNetManager. Most reactions are cleared after one call, but multiplayer event reactions
 * stay registered. Timeouts are added by callers and fire only when CheckTimeout is polled; an
 * expired entry runs its callback and then shows a reconnect message.
 */
using Packet;

using System;
using System.Collections;
using System.Collections.Generic;

using Assets.OO.Scripts.Analytics;

using UnityEngine;

using static ProtoLoader;

using Event = Assets.OO.Scripts.Analytics.Models.Enumerations.Event;

public class TeldatiaAPIDecode
{
    /// <summary>
    /// Captured once, when the decoder is constructed, so StageManager must already hold its lobby
    /// stage by then. If StageManager later points to a different lobby stage, this field keeps the
    /// old reference. Only the versus-start handler uses this copy; the other handlers read
    /// StageManager.Instance directly.
    /// </summary>
    private LobbyStage m_LobbyStage = StageManager.Instance.m_LobbyStage;
    /// <summary>
    /// Holds the ID of the most recently decoded packet. It is narrowed from the 4-byte wire value
    /// to Int16, so dispatch only sees IDs up to 32767; every case in Decode, 10004 being the
    /// largest, fits in that range.
    /// </summary>
    private short APINumber;

    /// <summary>
    /// Pending deadlines, one entry per AddTimeoutInfo call. Several entries may share a
    /// PacketType, and RemoveTimeoutInfo drops all of them together.
    /// </summary>
    private List<TimeoutData> m_TimeOutRegister = new List<TimeoutData>();

    /// <summary>
    /// Resolves the singleton again on every access, so the handlers always talk to the current
    /// SocketNetManager instance.
    /// </summary>
    private SocketNetManager m_SocketNetManager => SocketNetManager.Instance;

    /// <summary>
    /// Collects the close callbacks of every timeout that fired while the same reconnect message
    /// was open. The message's close action invokes them together and then resets this field to
    /// null.
    /// </summary>
    private Action _eventTimeout;

    //封包接收
    public void SetupPacket(Byte[] data)
    {
        //封包長度(2)+封包ID(4)+封包載體
        //將長度進行轉換(反轉)
        Byte[] byLength = new Byte[2];
        // Frame layout: 2-byte length, then 4-byte ID, then payload. A frame shorter than 2 bytes
        // makes Array.Copy throw before any check runs.
        Array.Copy(data, 0, byLength, 0, 2);
        // The length arrives most significant byte first. Reversing it lets BitConverter, which
        // reads in machine order (little-endian on usual targets), see the right value. Example:
        // bytes 00 0A become 0A 00, which reads as 10.
        Array.Reverse(byLength);
        Int16 packetLength = BitConverter.ToInt16(byLength, 0);
        Debug.Log("<color=lightblue>[Decode]</color>data Length= " + packetLength);
        // The length field counts everything after itself. A 12-byte frame whose header says 10 is
        // accepted. Any mismatch, such as a partial or merged frame, is dropped with no error and
        // no timeout removal.
        if (packetLength == data.Length - 2)
        {
            Byte[] byAPIID = new Byte[4];
            //取出封包中的ID部分 長度4 位置2之1
            Array.Copy(data, 2, byAPIID, 0, 4);

            //轉換APIID (反轉)
            Array.Reverse(byAPIID);
            Debug.Log("<color=lightblue>[Decode]</color>Rcv Packet " + BitConverter.ToInt32(byAPIID, 0));
            // The ID is reversed and read as Int32 like the length. The cast keeps its low 16
            // bits, and the log above shows the full value.
            APINumber = (Int16)(BitConverter.ToInt32(byAPIID, 0));
            Debug.Log("<color=lightblue>[Decode]</color>data APINumber: " + APINumber);
            //轉發後面的封包載體
            Byte[] pakdata = new Byte[data.Length - 6];
            Array.Copy(data, 6, pakdata, 0, pakdata.Length);
            Decode(APINumber, pakdata);
        }
    }

    /// <summary>
    /// Does nothing unless the caller polls it regularly, because deadlines are only compared here
    /// against the local DateTime.Now.
    /// </summary>
    public void CheckTimeout()
    {
        // Iterates a ToArray snapshot so entries can be removed inside the loop. An entry that a
        // timeout callback adds is not seen until the next call.
        foreach (TimeoutData timeoutData in m_TimeOutRegister.ToArray())
        {
            if (timeoutData.timeout <= DateTime.Now)
            {
                // The callback runs before its entry is removed. An exception thrown from it would
                // leave the entry in place, and the entry would fire again on the next poll.
                timeoutData.eventTimeout?.Invoke();
                m_TimeOutRegister.Remove(timeoutData);
            }
        }
    }

    /// <summary>
    /// The deadline is now plus timeout seconds, 10 by default. Example: a call at 12:00:00 with
    /// timeout 2.5 expires at 12:00:02.5. The entry is cleared only when a packet whose ID casts to
    /// the same PacketType arrives, so callers register the ID of the expected response.
    /// </summary>
    public void AddTimeoutInfo(PacketType packetId, Action eventFinish = null, Action eventTimeout = null, double timeout = 10)
    {
        DateTime countTime = DateTime.Now.AddSeconds(timeout);
        m_TimeOutRegister.Add(new TimeoutData
        {
            id = packetId,
            timeout = countTime,
            eventTimeout = new Action(() =>
            {
                // On expiry the caller's eventTimeout runs first. ShowTimeoutMsg then queues
                // eventFinish to run when the reconnect message is closed.
                eventTimeout?.Invoke();
                ShowTimeoutMsg(eventFinish);
            })
        });
    }

    /// <summary>
    /// Removes every entry with this ID, not just the oldest. Two requests waiting on the same
    /// response type are both cleared by one reply.
    /// </summary>
    public void RemoveTimeoutInfo(PacketType id)
    {
        foreach (TimeoutData timeoutData in m_TimeOutRegister.ToArray())
        {
            if (timeoutData.id == id)
            {
                m_TimeOutRegister.Remove(timeoutData);
            }
        }
    }

    /// <summary>
    /// 封包timeout to 重連提示，由AuerAPIDecode.CheckTimeout控制，只要有在監聽封包就會啟動
    /// </summary>
    private void ShowTimeoutMsg(Action eventClose = null)
    {

        // With no loading UI the method returns before storing eventClose, so that callback is
        // never invoked for this timeout.
        if (UIManager.Instance == null || UIManager.Instance.m_UILoading == null)
            return;
        if (eventClose != null)
        {
            // Removing before adding keeps one delegate instance from being queued twice when
            // several timeouts pass the same callback before the message closes. Distinct lambda
            // instances are not equal to each other and are each kept.
            _eventTimeout -= eventClose;
            _eventTimeout += eventClose;
        }
        // The text comes from the language table by key. The close action drains and clears the
        // shared callback list, so each queued callback runs at most once.
        UIManager.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("ConnectFail01"), false, () =>
        {
            _eventTimeout?.Invoke();
            _eventTimeout = null;
        });
    }

    //封包解密
    private ArrayList Decode(Int16 id, Byte[] data)
    {
        // Stays null on every path; the dispatch result lives in the side effects of the handlers.
        ArrayList pList = null;
        // Runs before the switch, so a reply clears its timeout even for the ignored IDs 1009 and
        // 1011 and for handlers that throw later.
        RemoveTimeoutInfo((PacketType)id);
        // IDs with no case fall through to the reflective default. The trailing numeric comments
        // on the cases are left as they stand.
        switch (id)
        {
            case 1002: //none
                PlayerIDLoginResponseProto(data);
                break;
            case 1006: //none
                BindSNSResp(data);
                break;
            case 1008: //none
                AppendFriendResp(data);
                break;
            case 1010: //none
                FriendListResp(data);
                break;
            case 1014: //none
                RcvUpdateQuickGameScoreResp(data);
                break;
            case 1101: //1014
                RcvUpdateAttUnit(data);
                break;
            case 1202: //none
                RcvPlayerHeroData(data);
                break;
            case 1203: //none
                RcvPlayerMonsterData(data);
                break;
            case 1204: //none
                RcvPlayerPropData(data);
                break;
            case 1205: //none
                RcvPlayerMapData(data);
                break;
            case 1206: //none
                RcvPlayerFriendData(data);
                break;
            case 1208: //none
                RcvPlayerAttributeData(data);
                break;
            case 1020: //none
                RcvTutorialProgressResp(data);
                break;

            /* ===================battle png ===============  */
            case 2002: //none
                ServerListDataProto(data);
                break;
            case 2004: //none
                GameCreateResponseProto(data);
                break;
            case 2005: //none
                PlayerJoinInfoProto(data);
                break;
            case 2006: //none
                GameJoinResponseProto(data);
                break;
            case 2007: //none
                GameLeaveRequestProto(data);
                break;
            case 2008: //none
                GameLeaveResponseProto(data);
                break;
            case 2012: //none
                GetGameValueRespProto(data);
                break;
            case 2017: //none
                GetDiscoverOrbRequestProto(data);
                break;
            case 2018: //none
                GetDiscoverOrbResponseProto(data);
                break;
            case 2016: //None
                VersusStartResponseProto(data);
                break;
            case 2019: //none
                EnemyAttackProto(data);
                break;
            case 2020: //none
                GetAttackResponseProto(data);
                break;
            case 2022: //none
                EnemyPhaseResponseProto(data);
                break;
            case 2023: //none
                GetEnemyPhaseIndexProto(data);
                break;
            case 2024: //none
                GetSendPhaseRespProto(data);
                break;
            case 2025: //none
                EnemyEndRoundProto(data);
                break;
            case 2026: //none
                GetEndRoundResponseProto(data);
                break;
            case 2027: //none
                GetUseItemRequestProto(data);
                break;
            case 2028: //none
                GetUseItemResponseProto(data);
                break;
            case 2030: //none
                GetDiceProto(data);
                break;
            case 2031: //none
                GetActiveSkillRequestProto(data);
                break;
            case 2032: //none
                GetActiveSkillResponseProto(data);
                break;
            case 2034: //none
                GetRequestRatioResponseProto(data);
                break;

            case 2102: //none
                RcvRequestQuickBattleResp(data);
                break;
            case 2103: //none
                RcvQuickBattleStartPacket(data);
                break;
            case 2202: //none
                RcvRequestSingleStageResp(data);
                break;
            case 2204: //none
                RcvCheckSingleStageResp(data);
                break;
            case 2206: //none
                RcvSingleStageListResp(data);
                break;
            case 2208: //none
                RcvQuickGameBetData(data);
                break;
            case 2210: //none
                RcvRequestSingleStageRewardListResp(data);
                break;
            case 2212: //none
                RcvRequestSingleStageRewardResp(data);
                break;
            case 2302: //none
                RcvRequestBonusStageResp(data);
                break;
            case 2304: //none
                RcvClearBonusStageResp(data);
                break;
            case 2504: //none
                RcvAskLeaderboardResp(data);
                break;
            case 3002: //none
                RcvRequestMailListResp(data);
                break;
            case 3004: //none
                RcvRequestSendMailResp(data);
                break;
            case 3006: //none
                RcvRequestHandleMailResp(data);
                break;
            case 3012: //none
                RcvRequestShopVersionResp(data);
                break;
            case 3014: //none
                RcvRequestShopDataResp(data);
                break;
            case 3016: //none
                RcvRequestPurchaseProductResp(data);
                break;
            case 3018:
                // 任務列表
                deserializeProtoObject<MissionListRes>(data).Exec();
                break;
            case 3020:
                // 領取任務獎勵
                deserializeProtoObject<MissionExecutionRes>(data).Exec();
                break;
            case 4002: //none
                RcvRequestGachaResp(data);
                break;
            case 4004: //none
                RcvRequestGachaListResp(data);
                break;
            case 4102: //none
                RcvRequestHarvestFarmResp(data);
                break;
            case 4104: //none
                RcvRequestUnlockFarmResp(data);
                break;
            case 9102: //none
                deserializeProtoObject<CheckHashCodeRes>(data).Exec();
                break;
            case 9000:
                RcvCommonErrorMsg(data);
                break;
            case 9999:
                RcvRequestRankResp(data);
                break;
            case 10002:
                RcvRequestGameServerAddressResp(data);
                break;
            case 10004:
                deserializeProtoObject<AskServerMaintenanceRespons>(data).Exec();
                break;
            // Both IDs are swallowed on purpose: the explicit empty case keeps them away from the
            // reflective default and its reaction callbacks.
            case 1009:
            case 1011:
                break;

            default:
                // The type name is built from the enum member name, for example "Packet.X" for
                // member X. An ID with no enum member formats as its number, which names no type.
                // Type.GetType with a bare name searches only the calling assembly and the core
                // library.
                Type protoType = Type.GetType("Packet." + (PacketType)id);
                RcvPack(protoType, data);
                break;
        }
        return pList;
    }

    /// <summary>
    /// Fallback for IDs without a dedicated handler. It feeds the same deserialized object to two
    /// callback slots.
    /// </summary>
    private void RcvPack(Type _Type, Byte[] _Data)
    {
        var proto = deserializeProtoObject(_Type, _Data);
        // The single reaction is cleared after use, so each generic request gets exactly one
        // reply.
        if (m_SocketNetManager.RequestSendPakReaction != null)
        {
            m_SocketNetManager.RequestSendPakReaction(proto);
            m_SocketNetManager.RequestSendPakReaction = null;
        }
        // The multi reaction is never cleared here and receives every reflectively decoded packet,
        // including the one just given to the single reaction.
        if (m_SocketNetManager.RequestSendPakReactionMulti != null)
        {
            m_SocketNetManager.RequestSendPakReactionMulti(proto);
        }
    }

    /* 1002 */

    //none
    private void PlayerIDLoginResponseProto(Byte[] _Data)
    {
        // Also reached indirectly: RcvCommonErrorMsg builds a UserLoginRes for the pending login
        // reaction when the server reports an error instead.
        var data = deserializeProtoObject<Packet.UserLoginRes>(_Data);
        // The remote data is stored before CheckUserTeams, which reads the player state, runs.
        Player.Instance.m_RemoteData = data.user_data;
        Player.Instance.m_RemoteAttData = data.attribute_data;
        Player.Instance.CheckUserTeams();
        // Only progress values from 0 to 5 map onto TutorialProgress. Larger values leave the
        // locally held progress unchanged.
        if (data.user_data.tutorial_progress <= 5)
        {
            Player.Instance.m_TutorialProgress = (TutorialProgress)data.user_data.tutorial_progress;
        }
        Player.Instance.m_GachaTutorial = false;
        Player.Instance.m_TutorialGachaCharacter = data.user_data.first_gashapon_pet;

        // The tutorial resources are loaded whenever the resulting progress is not complete, even
        // when the login status is not 1.
        if (Player.Instance.m_TutorialProgress != TutorialProgress.TutorialProgressComplete)
        {
            UIManager.Instance.m_UILoading.LoadTeachResource(false);
        }

        // These connection flags are set from the payload before status_code is checked, so a
        // non-success reply still marks the session as logged in.
        m_SocketNetManager.m_PlayerID = data.user_data.account_sid;
        m_SocketNetManager.m_IsConnected = true;
        m_SocketNetManager.m_IsLoggedIn = true;
        m_SocketNetManager.m_PlayerCurrentCountry = data.user_data.account_country;


        // Login events, bonus stage info, free gacha info, analytics and the local save all
        // require both a GameInitializer and status_code 1.
        if (GameInitializer.Instance != null)
        {
            if (data.status_code == 1)
            {
                GameInitializer.Instance.TriggerLoginEvent();

                Player.Instance.m_isOpenBonusStage = data.user_data.bonus_stage_opening_info.isOpenBonusStage;
                Player.Instance.m_VersusWinTimes = data.user_data.bonus_stage_opening_info.player_win_times;
                Player.Instance.m_BonusWinBaseTimes = data.user_data.bonus_stage_opening_info.required_win_times;

                // -1 marks the free gacha fields as not yet filled. They are taken from the server
                // only once, and later logins keep the values already held.
                if (Player.Instance.m_FreeGachaStatus == -1)
                {
                    // entertain_days packs two values. Example: 0x00030001 (196609) gives status 1
                    // from the low 16 bits and 3 remaining from the high 16 bits. The shift is
                    // arithmetic, so a negative packed value yields a negative remaining count.
                    int check = data.attribute_data.entertain_days;
                    //last 2byte is FreeGachaStatus
                    int status = check & 0x0FFFF;
                    //right move 2byte is FreeGachaRemainTimes
                    int remain_times = check >> 16;

                    Player.Instance.m_FreeGachaStatus = status;
                    Player.Instance.m_FreeGachaRemainTimes = remain_times;
                }

                /* -------- 玩家帳號資料統計 -------- */

                AnalyticsService.Instance.SendEvent(Event.LoginSuccess);

                // The timestamps are compared only through the leading digits of their decimal
                // text. The local save's login time is the server login_date stored at the end of
                // the previous successful login.
                long accountCreatedTime = Player.Instance.m_RemoteAttData.create_date;

                long lastLoginTime = Player.Instance.m_RemoteData.login_date;
                long lastLogoutTime = Player.Instance.m_RemoteData.logout_date;
                long thisLoginTime = Player.Instance.m_LocalData.m_LoginTime;
                // With no logout on record and no locally saved login, the account is treated as
                // new: registration and tutorial step 1 are reported.
                if (lastLogoutTime == 0 && thisLoginTime == 0)
                {
                    AnalyticsService.Instance.SendEvent(Event.RegisterIDComplete);
                    AnalyticsService.Instance.SendEvent(Event.Tutorial, new object[] { 1 });
                }
                /* 判斷玩家跨日登入 */
                else if (thisLoginTime > 0 && accountCreatedTime > 0 && lastLoginTime > 0 && lastLogoutTime > 0)
                {
                    // Each value must have at least 8 decimal digits, or Substring throws.
                    // Example: 123456789012 becomes "12345678", which parses as 12345678.
                    string cYear = accountCreatedTime.ToString().Substring(0, 8);
                    string lYear = lastLoginTime.ToString().Substring(0, 8);
                    string oYear = lastLogoutTime.ToString().Substring(0, 8);
                    string sLogin = thisLoginTime.ToString().Substring(0, 8);
                    int cLastYear = int.Parse(cYear);
                    int logoutYear = int.Parse(oYear);
                    // Next-day login is reported only when this login's prefix equals the creation
                    // prefix and the logout prefix exceeds it by more than 1. Example: creation
                    // 12345678, login 12345678, logout 12345680 gives a difference of 2, so both
                    // events are sent.
                    if (int.Parse(sLogin) == cLastYear && (logoutYear - cLastYear) > 1)
                    {
                        AnalyticsService.Instance.SendEvent(Event.LoginSuccess);
                        AnalyticsService.Instance.SendEvent(Event.NextDayLogin);
                    }
                }

                /* -------- 玩家帳號資料統計 -------- */

                Player.Instance.m_LocalData.m_LoginTime = Player.Instance.m_RemoteData.login_date;
                // The server login time is saved locally so the next login's comparison above has
                // a value to read.
                Player.Instance.SavePlayerLocalSaveData();
            }
        }

        // The pending login reaction gets the reply whatever its status, and whether or not
        // GameInitializer existed, then it is cleared.
        if (m_SocketNetManager.RequestLoginReaction != null)
        {
            m_SocketNetManager.RequestLoginReaction(data);
            m_SocketNetManager.RequestLoginReaction = null;
        }
    }

    /* 1006 */
    private void BindSNSResp(Byte[] _Data)
    {
        // Same one-shot pattern as most handlers below: deserialize, hand the message to the
        // waiting reaction if one exists, then null it so a late duplicate reply finds nothing.
        var data = deserializeProtoObject<Packet.UserAccessBindRes>(_Data);
        if (m_SocketNetManager.RequestBindSNSReaction != null)
        {
            m_SocketNetManager.RequestBindSNSReaction(data);
            m_SocketNetManager.RequestBindSNSReaction = null;
        }
    }

    /* 1008 */
    private void AppendFriendResp(Byte[] _Data)
    {
        var data = deserializeProtoObject<Packet.AppendFriendsRes>(_Data);
        if (m_SocketNetManager.RequestAppendFriendsReaction != null)
        {
            m_SocketNetManager.RequestAppendFriendsReaction(data);
            m_SocketNetManager.RequestAppendFriendsReaction = null;
        }
    }

    /* 1010 */
    private void FriendListResp(Byte[] _Data)
    {
        var data = deserializeProtoObject<Packet.FriendListRes>(_Data);
        if (m_SocketNetManager.RequestFriendListReaction != null)
        {
            m_SocketNetManager.RequestFriendListReaction(data);
            m_SocketNetManager.RequestFriendListReaction = null;
        }
    }

    /* 1014 */
    private void RcvUpdateQuickGameScoreResp(Byte[] _Data)
    {
        var data = deserializeProtoObject<Packet.UpdateUserWorldScoreRes>(_Data);
        // The server's copy replaces the local attribute and ranking data before the reaction
        // runs, so the callback already sees the new score.
        Player.Instance.m_RemoteAttData = data.attribute_data;
        Player.Instance.m_RemoteData.standing_data = data.rank_data;

        if (m_SocketNetManager.RequestUpdatePlayerQuickGameScoreReaction != null)
        {
            m_SocketNetManager.RequestUpdatePlayerQuickGameScoreReaction(data);
            m_SocketNetManager.RequestUpdatePlayerQuickGameScoreReaction = null;
        }
    }

    /* 1101 */
    private void RcvUpdateAttUnit(Byte[] _Data)
    {
        // An unsolicited update: it has no reaction and only refreshes the stored attributes and
        // any open lobby panels.
        var data = deserializeProtoObject<Packet.UpdateAttributeUnit>(_Data);
        Player.Instance.m_RemoteAttData = data.attribute_data;

        if (UIManager.Instance.m_UILobby != null)
        {
            int gold = Player.Instance.m_RemoteAttData.account_gold;
            // The displayed emerald count is the sum of both emerald fields. Example: 40 account
            // plus 10 official shows 50.
            int emerald = Player.Instance.m_RemoteAttData.account_emerald + Player.Instance.m_RemoteAttData.official_emerald;
            // Unity's object truth test fails for destroyed or unassigned panels, so only live
            // panels are written.
            if (UIManager.Instance.m_UILobby.m_UIMainPanel)
            {
                UIManager.Instance.m_UILobby.m_UIMainPanel.m_GoldTextComponent.text = gold.ToString();
                UIManager.Instance.m_UILobby.m_UIMainPanel.m_EmeraldTextComponent.text = emerald.ToString();
                UIManager.Instance.m_UILobby.m_UIMainPanel.m_PlayerRankTextComponent.text = Player.Instance.m_RemoteAttData.battle_rank.ToString();
            }
            if (UIManager.Instance.m_UILobby.m_UIShopPanel)
            {
                UIManager.Instance.m_UILobby.m_UIShopPanel.m_GoldTextComponent.text = gold.ToString();
                UIManager.Instance.m_UILobby.m_UIShopPanel.m_EmeraldTextComponent.text = emerald.ToString();
            }
            if (UIManager.Instance.m_UILobby.m_UIGachaPanel)
            {
                UIManager.Instance.m_UILobby.m_UIGachaPanel.m_GoldTextComponent.text = gold.ToString();
                UIManager.Instance.m_UILobby.m_UIGachaPanel.m_EmeraldTextComponent.text = emerald.ToString();
            }
        }
    }

    /* 1020 */
    private void RcvTutorialProgressResp(Byte[] _Data)
    {
        var data = deserializeProtoObject<Packet.AdvanceTutorialProgressRes>(_Data);
        if (m_SocketNetManager.RequestTutorialProgressReaction != null)
        {
            m_SocketNetManager.RequestTutorialProgressReaction(data);
            m_SocketNetManager.RequestTutorialProgressReaction = null;
        }
    }

    /* 1202 */
    private void RcvPlayerHeroData(Byte[] _Data)
    {
        var data = deserializeProtoObject<Packet.ReplyUserRoleData>(_Data);
        if (m_SocketNetManager.RequestPlayerHeroDataReaction != null)
        {
            m_SocketNetManager.RequestPlayerHeroDataReaction(data);
            m_SocketNetManager.RequestPlayerHeroDataReaction = null;
        }
    }

    /* 1203 */
    private void RcvPlayerMonsterData(Byte[] _Data)
    {
        var data = deserializeProtoObject<Packet.ReplyUserPetData>(_Data);
        if (m_SocketNetManager.RequestPlayerMonsterDataReaction != null)
        {
            m_SocketNetManager.RequestPlayerMonsterDataReaction(data);
            m_SocketNetManager.RequestPlayerMonsterDataReaction = null;
        }

    }

    /* 1204 */
    private void RcvPlayerPropData(Byte[] _Data)
    {
        var data = deserializeProtoObject<Packet.ReplyUserItemData>(_Data);
        if (m_SocketNetManager.RequestPlayerPropDataReaction != null)
        {
            m_SocketNetManager.RequestPlayerPropDataReaction(data);
            m_SocketNetManager.RequestPlayerPropDataReaction = null;
        }
    }

    /* 1205 */
    private void RcvPlayerMapData(Byte[] _Data)
    {
        var data = deserializeProtoObject<Packet.ReplyUserMapStageData>(_Data);
        if (m_SocketNetManager.RequestPlayerMapDataReaction != null)
        {
            m_SocketNetManager.RequestPlayerMapDataReaction(data);
            m_SocketNetManager.RequestPlayerMapDataReaction = null;
        }
    }

    /* 1206 */
    private void RcvPlayerFriendData(Byte[] _Data)
    {
        var data = deserializeProtoObject<Packet.ReplyUserFriendData>(_Data);
        if (m_SocketNetManager.RequestPlayerFriendDataReaction != null)
        {
            m_SocketNetManager.RequestPlayerFriendDataReaction(data);
            m_SocketNetManager.RequestPlayerFriendDataReaction = null;
        }
    }

    private void RcvBattleScoreWorldRank(Byte[] _Data) //世界排名
    {
        var data = deserializeProtoObject<Packet.ReplyUserRankingData>(_Data);

        if (m_SocketNetManager.RequestRankDataReaction != null)
        {
            m_SocketNetManager.RequestRankDataReaction(data);
            m_SocketNetManager.RequestRankDataReaction = null;
        }
    }

    /* 1208 */
    private void RcvPlayerAttributeData(Byte[] _Data)
    {
        var data = deserializeProtoObject<Packet.ReplyUserAttributeUnit>(_Data);
        // The whole attribute object is taken from the message before the reaction is called.
        Player.Instance.m_RemoteAttData = data.user_attribute;

        Player.Instance.m_RemoteAttData.account_gold = data.user_attribute.account_gold;
        Player.Instance.m_RemoteAttData.account_emerald = data.user_attribute.account_emerald;
        Player.Instance.m_RemoteAttData.official_emerald = data.user_attribute.official_emerald;

        if (m_SocketNetManager.RequestPlayerAttributeDataReaction != null)
        {
            m_SocketNetManager.RequestPlayerAttributeDataReaction(data);
            m_SocketNetManager.RequestPlayerAttributeDataReaction = null;
        }
    }

    /* 2002*/
    private void ServerListDataProto(Byte[] data) //none
    {
        var serverData = deserializeProtoObject<Packet.RoomListRes>(data);
        if (m_SocketNetManager.RequestGameListReaction != null)
        {
            m_SocketNetManager.RequestGameListReaction(serverData);
            m_SocketNetManager.RequestGameListReaction = null;
        }
    }

    /* 88 2004*/
    private void GameCreateResponseProto(Byte[] _Data)//none
    {
        var data = deserializeProtoObject<Packet.RoomOpenRes>(_Data);
        if (m_SocketNetManager.RequestCreateGameReaction != null)
        {
            m_SocketNetManager.RequestCreateGameReaction(data);
            m_SocketNetManager.RequestCreateGameReaction = null;
        }
    }

    /* 2005 */
    private void PlayerJoinInfoProto(Byte[] _Data)//none
    {
        var data = deserializeProtoObject<Packet.RoomJoin>(_Data);
        // This reaction is not cleared, so it keeps handling every opponent join for as long as it
        // is registered.
        if (m_SocketNetManager.EnemyRequestJoinGameReaction != null)
        {
            m_SocketNetManager.EnemyRequestJoinGameReaction(data);
        }
    }

    /* 2006 */
    private void GameJoinResponseProto(Byte[] _Data)//none
    {
        var data = deserializeProtoObject<Packet.RoomJoinRes>(_Data);
        if (m_SocketNetManager.JoinGameReaction != null)
        {
            // Passes along the join info that the requester stored on SocketNetManager, so the
            // callback can match this reply to its request.
            m_SocketNetManager.JoinGameReaction(data, m_SocketNetManager.WaitJoinGameInfoData);
            m_SocketNetManager.JoinGameReaction = null;
        }
    }


    /* 2007 */
    private void GameLeaveRequestProto(Byte[] _Data)
    {
        var data = deserializeProtoObject<Packet.RoomLeave>(_Data);
        if (m_SocketNetManager.EnemyRequestLeaveGameReaction != null)
        {
            // Persistent like the join reaction: each opponent leave notice is delivered and the
            // reaction stays registered.
            m_SocketNetManager.EnemyRequestLeaveGameReaction(data);
        }
    }

    /* 90 2008 */
    private void GameLeaveResponseProto(Byte[] _Data)
    {
        deserializeProtoObject<Packet.RoomLeaveRes>(_Data);
    }

    /*  94  2012 */
    private void GetGameValueRespProto(Byte[] _Data)
    {
        var data = deserializeProtoObject<Packet.FightingValueRes>(_Data);
        // Values are forwarded only when status_code is 1, and a failed reply changes nothing.
        if (data.status_code == 1)
            m_SocketNetManager.SendGetGameValueEvent(data.health_point, data.action_value, data.health_point_mate, data.action_value_mate, data.bead_status.ToArray());
    }

    /*  102 2016 */
    private void VersusStartResponseProto(Byte[] _Data)
    {
        var data = deserializeProtoObject <Packet.GameStartRes>(_Data);
        // The host with a pending start request receives the reply through its reaction. Every
        // other case, including a host with no pending reaction, stores random_value as the start
        // order and moves the lobby to the versus stage.
        if (m_SocketNetManager.RequestStartGameReaction != null &&
            m_SocketNetManager.IsGameHost )
        {
            m_SocketNetManager.RequestStartGameReaction(data);
            m_SocketNetManager.RequestStartGameReaction = null;
        }
        else
        {
            m_SocketNetManager.m_StartOrder = data.random_value;
            m_LobbyStage.ChangeStageToVersusStage();
        }
    }

    /* 104 2017 */
    private void GetDiscoverOrbRequestProto(Byte[] _Data)
    {
        var data = deserializeProtoObject<Packet.BeadTurn>(_Data);
        m_SocketNetManager.SendDiscoverOrbEvent(data.bead_id);
    }

    /* 106 2018*/
    private void GetDiscoverOrbResponseProto(Byte[] _Data)
    {
        var data = deserializeProtoObject<Packet.BeadTurnRes>(_Data);
        // This reaction stays registered and sees every reply, successes and failures alike. The
        // success event is raised separately, and only when status_code is 1.
        if (m_SocketNetManager.RequestDiscoverOrbReaction != null)
        {
            m_SocketNetManager.RequestDiscoverOrbReaction(data);
        }
        if (data.status_code == 1)
        {
            m_SocketNetManager.SendDiscoverOrbSuccessEvent();
        }
    }

    /* 108  2019 */
    private void EnemyAttackProto(Byte[] _Data)
    {
        var data = deserializeProtoObject<Packet.Attack>(_Data);
        m_SocketNetManager.SendEnemyAttackEvent(data.attack);
    }

    /* 110 2020 */
    private void GetAttackResponseProto(Byte[] _Data)
    {
        var data = deserializeProtoObject < Packet.AttackRes>(_Data);
        if (data.status_code == 1)
        {
            m_SocketNetManager.GetAttackEnemyRespAction();
        }
    }

    /* 114 2022 */
    private void EnemyPhaseResponseProto(Byte[] _Data)
    {
        var data = deserializeProtoObject<Packet.StepNumberRes>(_Data);
        if (data.status_code == 1)
        {
            m_SocketNetManager.GetEnemyCurrentPhaseRespAction(data.step_id);
        }
    }

    /* 118 2025 */
    private void EnemyEndRoundProto(Byte[] _Data)
    {
        // The payload is ignored; the arrival of this ID alone signals the opponent's end of
        // round.
        m_SocketNetManager.GetEndRoundAction();
    }

    /* 120 2026 */
    private void GetEndRoundResponseProto(Byte[] _Data)
    {
        var RoundEndResPak = deserializeProtoObject<Packet.RoundEndRes>(_Data);
        if (RoundEndResPak.status_code == 1)
        {
            m_SocketNetManager.GetEndRoundRespAction();
        }
    }

    /* 122  2027 */
    private void GetUseItemRequestProto(Byte[] _Data)
    {
        var data = deserializeProtoObject<Packet.UseItem>(_Data);
        m_SocketNetManager.GetUseItemRequestAction(data.item_data.item_code, data.item_data.item_type, data.item_data.item_amount);
    }

    /* 124 2028 */
    private void GetUseItemResponseProto(Byte[] _Data)
    {
        // The reaction, the response action and the item list update all run only when status_code
        // is 1.
        var UseItemResPak = deserializeProtoObject<Packet.UseItemRes>(_Data);
        if (UseItemResPak.status_code == 1)
        {
            m_SocketNetManager.GetUseItemResponseAction();
            if (m_SocketNetManager.RequestUseItemReaction != null)
            {
                m_SocketNetManager.RequestUseItemReaction(UseItemResPak);
                m_SocketNetManager.RequestUseItemReaction = null;
            }
            // The item entry is replaced rather than summed. Example: a list with item code 7
            // (amount 3) and a reply with code 7 (amount 2) ends with a single code 7 entry of
            // amount 2, placed at the end of the list.
            Player.Instance.m_RemoteData.user_item.RemoveAll(x => x.item_code == UseItemResPak.item_data.item_code);
            Player.Instance.m_RemoteData.user_item.Add(UseItemResPak.item_data);
        }
    }

    /* 2023 */
    private void GetEnemyPhaseIndexProto(Byte[] _Data)
    {
        var data = deserializeProtoObject<Packet.SendStepNumber>(_Data);
        m_SocketNetManager.SendGetEnemyPhaseEvent(data.step_id);
    }

    /* 2024 */
    private void GetSendPhaseRespProto(Byte[] _Data)
    {
        var data = deserializeProtoObject<Packet.SendStepNumberRes>(_Data);
        if (data.status_code == 1)
        {
            m_SocketNetManager.GetSendPhaseSuccessAction();
        }
    }

    /* 130 2030 */
    private void GetDiceProto(Byte[] _Data)
    {
        var data = deserializeProtoObject<Packet.UseDiceRes>(_Data);
        if (data.status_code == 1)
        {
            SocketNetManager.Instance.SendOnGetDiceEvent(0, data.dice_number);
        }
    }

    /* 136  2031 */
    private void GetActiveSkillRequestProto(Byte[] _Data)
    {
        var data = deserializeProtoObject<Packet.LaunchSkill>(_Data);
        // Only the first skill ID is forwarded, so the message must carry at least one.
        m_SocketNetManager.SendGetEnemySkillRequestEvent(data.skill_data.character_id, data.skill_data.skill_id[0]);
    }

    /* 138 2032 */
    private void GetActiveSkillResponseProto(Byte[] _Data)
    {
        var data = deserializeProtoObject<Packet.LaunchSkillRes>(_Data);
        if (data.status_code == 1)
            m_SocketNetManager.SendGetSkillResponseEvent(data.launch_ack, (int)data.additional_rate);
    }

    /* 140 2034 */
    private void GetRequestRatioResponseProto(Byte[] _Data)
    {
        var data = deserializeProtoObject<Packet.UseRatioRes>(_Data);
        if (data.status_code == 1)
            SocketNetManager.Instance.SeneGetRatioEvent(0, data.random_value);
    }

    /* 2102 */
    private void RcvRequestQuickBattleResp(Byte[] _Data)
    {
        var data = deserializeProtoObject<Packet.QuickBattleRes>(_Data);
        if (m_SocketNetManager.RequestQuickBattleReaction != null)
        {
            // The reaction is kept after this first call, with null for the start packet, because
            // packet 2103 later calls it again.
            m_SocketNetManager.RequestQuickBattleReaction(data, null);
        }
    }

    /* 2103 */
    private void RcvQuickBattleStartPacket(Byte[] _Data)
    {
        // Start packets are ignored unless the lobby is still in the QuickBattle phase, so a match
        // that arrives after leaving that phase is dropped.
        if (StageManager.Instance.m_LobbyStage.m_CurrentPhase != LobbyStage.PhaseList.QuickBattle) return;
        var battleStartData = deserializeProtoObject<Packet.QuickBattleStart>(_Data);

        Player.Instance.m_RemoteAttData = battleStartData.attribute_data;

        Player.Instance.m_RemoteAttData.account_gold = battleStartData.attribute_data.account_gold;
        Player.Instance.m_RemoteAttData.account_emerald = battleStartData.attribute_data.account_emerald;
        Player.Instance.m_RemoteAttData.official_emerald = battleStartData.attribute_data.official_emerald;

        if (m_SocketNetManager.RequestQuickBattleReaction != null)
        {
            // Second call of the two-step exchange: no response, only the start data. After it the
            // reaction is cleared.
            m_SocketNetManager.RequestQuickBattleReaction(null, battleStartData);
            m_SocketNetManager.RequestQuickBattleReaction = null;
        }
    }

    /* 2202 */
    private void RcvRequestSingleStageResp(Byte[] _Data)
    {
        var data = deserializeProtoObject<SinglePlayerStageRes>(_Data);
        if (m_SocketNetManager.RequestSingleStageReaction != null)
        {
            m_SocketNetManager.RequestSingleStageReaction(data);
            m_SocketNetManager.RequestSingleStageReaction = null;
        }
    }

    /* 2204 */
    private void RcvCheckSingleStageResp(Byte[] _Data)
    {
        var data = deserializeProtoObject<CheckSingleStageRes>(_Data);
        if (m_SocketNetManager.RequestCheckSingleStageReaction != null)
        {
            m_SocketNetManager.RequestCheckSingleStageReaction(data);
            m_SocketNetManager.RequestCheckSingleStageReaction = null;
        }
    }

    /* 2206 */
    private void RcvSingleStageListResp(Byte[] _Data)
    {
        var data = deserializeProtoObject<ReplySingleStageList>(_Data);
        if (m_SocketNetManager.RequestSingleStageListReaction != null)
        {
            m_SocketNetManager.RequestSingleStageListReaction(data);
            m_SocketNetManager.RequestSingleStageListReaction = null;
        }
    }

    /* 2208 */
    private void RcvQuickGameBetData(Byte[] _data)
    {
        var data = deserializeProtoObject<ReplyQuickRankTariffList>(_data);


        if (m_SocketNetManager.RequestQuickGameBetDataReaction != null)
        {
            m_SocketNetManager.RequestQuickGameBetDataReaction(data);
            m_SocketNetManager.RequestQuickGameBetDataReaction = null;
        }
    }

    /* 2210 */
    private void RcvRequestSingleStageRewardListResp(Byte[] _Data)
    {
        var data = deserializeProtoObject<ReplySingleStageRewardList>(_Data);
        if (m_SocketNetManager.RequestSingleStageRewardListReaction != null)
        {
            m_SocketNetManager.RequestSingleStageRewardListReaction(data);
            m_SocketNetManager.RequestSingleStageRewardListReaction = null;
        }
    }

    /* 2212 */
    private void RcvRequestSingleStageRewardResp(Byte[] _Data)
    {
        var data = deserializeProtoObject<ReplySingleStageRewardClearance>(_Data);

        // Rewards change the player's attributes, so the stored attributes are replaced before the
        // reaction runs.
        Player.Instance.m_RemoteAttData = data.attribute_data;

        if (m_SocketNetManager.RequestSingleStageRewardReaction != null)
        {
            m_SocketNetManager.RequestSingleStageRewardReaction(data);
            m_SocketNetManager.RequestSingleStageRewardReaction = null;
        }
    }

    /* 2302 */
    private void RcvRequestBonusStageResp(Byte[] _Data)
    {
        var data = deserializeProtoObject<StartBonusStageRes>(_Data);
        if (m_SocketNetManager.RequestBonusStageReaction != null)
        {
            m_SocketNetManager.RequestBonusStageReaction(data);
            m_SocketNetManager.RequestBonusStageReaction = null;
        }
    }

    /* 2304 */
    private void RcvClearBonusStageResp(Byte[] _Data)
    {
        var data = deserializeProtoObject<ClearBonusStageRes>(_Data);
        // The attributes after clearing the bonus stage replace the stored attributes before the
        // reward reaction runs.
        Player.Instance.m_RemoteAttData = data.new_attribute_data;

        if (m_SocketNetManager.ClearBonusStageRewardReaction != null)
        {
            m_SocketNetManager.ClearBonusStageRewardReaction(data);
            m_SocketNetManager.ClearBonusStageRewardReaction = null;
        }
    }

    /* 2504 */
    private void RcvAskLeaderboardResp(Byte[] _Data)
    {
        var data = deserializeProtoObject<AskLeaderboardRankingRes>(_Data);
        Debug.Log("Count: " + data.leaderboard.Count + " " + data.user_leaderboard.Count);
        if (m_SocketNetManager.AskLeaderboardRankingReaction != null)
        {
            // Reactions are keyed by leaderboard type, and one must be registered under the
            // received type. Only that type's entry is removed, so requests for other boards stay
            // pending.
            m_SocketNetManager.AskLeaderboardRankingReaction[data.leaderboard_type](data);
            m_SocketNetManager.AskLeaderboardRankingReaction.Remove(data.leaderboard_type);
        }
    }

    /* 3002 */
    private void RcvRequestMailListResp(Byte[] _Data)
    {
        var data = deserializeProtoObject<MessageListRes>(_Data);
        if (m_SocketNetManager.RequestMailListReaction != null)
        {
            m_SocketNetManager.RequestMailListReaction(data);
            m_SocketNetManager.RequestMailListReaction = null;
        }
    }

    /* 3004 */
    private void RcvRequestSendMailResp(Byte[] _Data)
    {
        var data = deserializeProtoObject<MessageSendRes>(_Data);
        if (m_SocketNetManager.RequestSendMailReaction != null)
        {
            m_SocketNetManager.RequestSendMailReaction(data);
            m_SocketNetManager.RequestSendMailReaction = null;
        }
    }

    /* 3006 */
    private void RcvRequestHandleMailResp(Byte[] _Data)
    {
        var data = deserializeProtoObject<MessageActionRes>(_Data);
        if (m_SocketNetManager.RequestHandleMailReaction != null)
        {
            m_SocketNetManager.RequestHandleMailReaction(data);
            m_SocketNetManager.RequestHandleMailReaction = null;
        }
    }

    /* 3012 */
    private void RcvRequestShopVersionResp(Byte[] _Data)
    {
        var data = deserializeProtoObject<ShoppingMallVersionRes>(_Data);
        if (m_SocketNetManager.RequestShopVerReaction != null)
        {
            m_SocketNetManager.RequestShopVerReaction(data);
            m_SocketNetManager.RequestShopVerReaction = null;
        }
    }

    /* 3014 */
    private void RcvRequestShopDataResp(Byte[] _Data)
    {
        var data = deserializeProtoObject<ProductListRes>(_Data);
        if (m_SocketNetManager.RequestShopDataReaction != null)
        {
            m_SocketNetManager.RequestShopDataReaction(data);
            m_SocketNetManager.RequestShopDataReaction = null;
        }
    }

    /* 3016 */
    private void RcvRequestPurchaseProductResp(Byte[] _Data)
    {
        var data = deserializeProtoObject<ProductPurchaseRes>(_Data);
        if (m_SocketNetManager.RequestPurchaseProductReaction != null)
        {
            m_SocketNetManager.RequestPurchaseProductReaction(data);
            m_SocketNetManager.RequestPurchaseProductReaction = null;
        }
    }


    /* 4002 */
    private void RcvRequestGachaResp(Byte[] _Data)
    {

        var data = deserializeProtoObject<GashaponResponses>(_Data);

        // The gacha results are cached on DataCenter before the reaction runs. Code that reads
        // lastGachaResultList inside the callback sees this reply.
        DataCenter.Instance.lastGachaResultList = data.gashapon_responses;

        if (m_SocketNetManager.RequestGachaReaction != null)
        {
            // The request data stored on SocketNetManager is passed back together with the
            // response.
            m_SocketNetManager.RequestGachaReaction(m_SocketNetManager.WaitGachaData, data);
            m_SocketNetManager.RequestGachaReaction = null;
        }
    }

    /* 4004 */
    private void RcvRequestGachaListResp(Byte[] _Data)
    {
        var data = deserializeProtoObject<GashaponMachineListRes>(_Data);
        if (m_SocketNetManager.RequestGachaListReaction != null)
        {
            m_SocketNetManager.RequestGachaListReaction(data);
            m_SocketNetManager.RequestGachaListReaction = null;
        }
    }

    /* 4102 */
    private void RcvRequestHarvestFarmResp(Byte[] _Data)
    {
        var data = deserializeProtoObject<FarmingHarvestResponses>(_Data);
        if (m_SocketNetManager.RequestHarvestFarmReaction != null)
        {
            m_SocketNetManager.RequestHarvestFarmReaction(data);
            m_SocketNetManager.RequestHarvestFarmReaction = null;
        }
    }

    /* 4104 */
    private void RcvRequestUnlockFarmResp(Byte[] _Data)
    {
        var data = deserializeProtoObject<FarmingFieldUnlockResponses>(_Data);
        if (m_SocketNetManager.RequestUnlockFarmReaction != null)
        {
            m_SocketNetManager.RequestUnlockFarmReaction(data);
            m_SocketNetManager.RequestUnlockFarmReaction = null;
        }
    }

    /* 9000 */
    private void RcvCommonErrorMsg(Byte[] _Data)
    {
        var data = deserializeProtoObject<ClientErrorMessage>(_Data);
        // While a login is pending, the server error is wrapped as a login reply whose status_code
        // is the error code, so the login caller handles it through its usual path.
        if (m_SocketNetManager.RequestLoginReaction != null)
        {
            var res = new UserLoginRes();
            res.status_code = data.error_code;
            m_SocketNetManager.RequestLoginReaction(res);
            m_SocketNetManager.RequestLoginReaction = null;
        }
        else
        {
            CommonErrorMsgAction(data.error_code);
        }
    }

    private void CommonErrorMsgAction(int errorCode)
    {
        // Only error code -40 has an effect; every other code is ignored when no login is pending.
        switch (errorCode)
        {
            // 強制遊戲中玩家返回大廳待命
            case -40:
                // Unity's truth test skips the flag when no live lobby stage exists.
                if (StageManager.Instance.m_LobbyStage)
                {
                    StageManager.Instance.m_LobbyStage.isForcedToStartPage = true;
                }
                break;
        }
    }

    /* 9999 */
    private void RcvRequestRankResp(Byte[] _Data)
    {
    }


    /* 10002 */
    private void RcvRequestGameServerAddressResp(Byte[] _Data)
    {
        var data = deserializeProtoObject<AskServerPathRespons>(_Data);

        string[] clientVersion = GameInitializer.Instance.Version.Split('.');
        string sCV = clientVersion[0].PadLeft(3, '0') + clientVersion[1].PadLeft(3, '0') + clientVersion[2].PadLeft(3, '0') + clientVersion[3].PadLeft(4, '0');
        long.TryParse(sCV, out long LocalVersion);

        // Cleared first, so any failure path leaves the address empty.
        m_SocketNetManager.gameServerIP = string.Empty;
        m_SocketNetManager.gameServerPort = string.Empty;

        // The address is accepted only for status 1 and a local version at or above the server's
        // version_number.
        if (data.status_code == 1 && LocalVersion >= data.version_number)
        {
            m_SocketNetManager.gameServerIP = data.path_host;
            m_SocketNetManager.gameServerPort = data.path_port.ToString();

            // A registered finish event gets code 1 and handles the connection itself. Without
            // one, the client drops the current connection and connects to the returned host and
            // port, handing over waitEventFinish.
            if (MonoSingleton<SocketNetManager>.Instance.requestGameServerAddressFinishEvent != null)
            {
                MonoSingleton<SocketNetManager>.Instance.requestGameServerAddressFinishEvent(1);
            }
            else
            {
                m_SocketNetManager.DisconnectFromServer();
                m_SocketNetManager.ConnectToServer(
                    MonoSingleton<SocketNetManager>.Instance.waitEventFinish,
                    new string[] { data.path_host, data.path_port.ToString() },
                    true
                    );
            }


            // The node path is stored only when the address is accepted.
            GameInitializer.Instance.softUpdateNodeID = data.node_path;
        }
        else
        {
            // Failure codes: 2 means the server answered but the local version is lower; 0 covers
            // any other status. In both cases the connection is closed. waitEventFinish is called
            // once and cleared, while the finish event is called and kept.
            if (data.status_code == 1)
            {
                //資源版本不一樣導致跳回
                m_SocketNetManager.DisconnectFromServer();
                if (MonoSingleton<SocketNetManager>.Instance.waitEventFinish != null)
                {
                    MonoSingleton<SocketNetManager>.Instance.waitEventFinish(2);
                    MonoSingleton<SocketNetManager>.Instance.waitEventFinish = null;
                }
                if (MonoSingleton<SocketNetManager>.Instance.requestGameServerAddressFinishEvent != null)
                {
                    MonoSingleton<SocketNetManager>.Instance.requestGameServerAddressFinishEvent(2);
                }
            }
            else
            {
                //其他原因導致失敗
                m_SocketNetManager.DisconnectFromServer();
                if (MonoSingleton<SocketNetManager>.Instance.waitEventFinish != null)
                {
                    MonoSingleton<SocketNetManager>.Instance.waitEventFinish(0);
                    MonoSingleton<SocketNetManager>.Instance.waitEventFinish = null;
                }
                if (MonoSingleton<SocketNetManager>.Instance.requestGameServerAddressFinishEvent != null)
                {
                    MonoSingleton<SocketNetManager>.Instance.requestGameServerAddressFinishEvent(0);
                }
            }
        }
    }

    private void Connect()
    {
    }

    /// <summary>
    /// One pending deadline: the response ID that cancels it, the local expiry time, and the
    /// combined action that CheckTimeout runs once the time has passed.
    /// </summary>
    public class TimeoutData
    {
        public PacketType id;
        public DateTime timeout;
        public Action eventTimeout;
    }
}
