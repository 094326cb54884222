/*
 * Turns a leaderboard ranking response into ranking entries held in shared DataCenter collections,
 * for two kinds of board. The abstract base clears four collections, then fills the ranged
 * dictionary and place list from leaderboard and the mine ones from user_leaderboard. It records
 * the local player's position through the setUserIndex hook. Each subclass binds the base fields
 * to its own DataCenter collections in its constructor, so every write lands in shared data. After
 * storing, it fires eventReceive once and clears it.
 */
using Packet;
using System.Collections.Generic;
using UnityEngine;


public abstract class rankDataReaction : rankDataReactionInterface
{
    //用於儲存分數分區結構下的數據片段。
    protected Dictionary<long, DataCenter.RankingData> rangedDataStorage;
    //用於儲存不同分數分區結構下的數據片段ID。
    protected List<int> rangedIndexPlaceMapping;
    //用於儲存玩家的分數數據的數據結構。
    protected Dictionary<long, DataCenter.RankingData> mineDataStorage;
    //用於儲存玩家的分數數據ID的長度特定且紀錄排名為主的數據結構。
    protected List<int> mineIndexPlaceMapping;

    /// <summary>
    /// Set by init(); the subclasses' setUserIndex and getUserIndex read it, so init must run
    /// before process.
    /// </summary>
    protected DataCenter dataCenter;
    protected LobbyStage lobbyStageRef;
    //設定玩家當前的分數數據ID。
    protected abstract void setUserIndex(int place);
    //返回玩家當前的分數數據ID。
    protected abstract long getUserIndex();
    /// <summary>
    /// Listeners are called once by cancelLobbyLoadingMask and then dropped, so each response needs
    /// fresh subscriptions.
    /// </summary>
    public event System.Action eventReceive;

    /// <summary>
    ///資料的初始化動作。
    /// </summary>
    public void init()
    {
        dataCenter = MonoSingleton<DataCenter>.Instance;
    }

    /// <summary>
    /// 接收需要處理的數據。
    /// </summary>
    /// <param name="_RespPak">
    /// 需要處理的數據部分。
    /// </param>
    public virtual void process(Packet.AskLeaderboardRankingRes _RespPak)
    {
        updateDataStorage(_RespPak);
    }
    /// <summary>
    /// 將接收到的數據進行合適的數據轉換。
    /// </summary>
    /// <param name="_RespPak">
    /// 需要處理的數據部分。
    /// </param>
    protected virtual void updateDataStorage(Packet.AskLeaderboardRankingRes _RespPak)
    {

        //處理保存排名數據的數據結構。
        rangedDataStorage.Clear();
        mineDataStorage.Clear();

        //處理保存數據ID的數據結構。
        rangedIndexPlaceMapping.Clear();
        mineIndexPlaceMapping.Clear();

        //沒有活動排行榜的處裡
        if (_RespPak.status_code < 0)
        {
            // The collections are cleared before this check, so a negative status_code leaves both
            // boards empty and the user index unchanged.
            return;
        }
        // count is the zero-based position in leaderboard order, not the place value, and is what
        // setUserIndex receives on a match.
        int count = 0;
        foreach (Packet.Leaderboard leaderboard in _RespPak.leaderboard)
        {
            DataCenter.RankingData Data = new DataCenter.RankingData();

            // An SNS id of "-" is stored as an empty SNSID; the nickname is kept either way.
            if (leaderboard.sns_access_id.Equals("-"))
            {
                Data.Name = leaderboard.account_nickname;
                Data.SNSID = "";
            }
            else
            {
                Data.Name = leaderboard.account_nickname;
                Data.SNSID = leaderboard.sns_access_id;
            }

            Data.Score = (int)leaderboard.score;
            Data.Rank = leaderboard.rank;
            Data.place = leaderboard.place;
            Data.Country = leaderboard.country;

            // Dictionary.Add throws on a repeated key, so each place in one response must be
            // unique.
            rangedDataStorage.Add(leaderboard.place, Data);
            // The list keeps response order, so a UI row index maps to its place key in the
            // dictionary.
            rangedIndexPlaceMapping.Add(leaderboard.place);
            if (leaderboard.account_sid == Player.Instance.m_RemoteAttData.account_sid)
            {
                setUserIndex(count);
            }
            ++count;
        }
        Debug.Log("排行榜數量1:" + rangedDataStorage.Count);
        count = 0;
        foreach (Packet.Leaderboard leaderboard in _RespPak.user_leaderboard)
        {
            DataCenter.RankingData Data = new DataCenter.RankingData();

            Data.Name = leaderboard.account_nickname;
            Data.Rank = leaderboard.rank;
            Data.Score = (int)leaderboard.score;
            Data.Country = leaderboard.country;
            // Unlike the first loop, an SNS id of "-" is kept as it is here.
            Data.SNSID = leaderboard.sns_access_id;
            Data.place = leaderboard.place;
            Data.Country = leaderboard.country;

            mineDataStorage.Add(leaderboard.place, Data);
            mineIndexPlaceMapping.Add(leaderboard.place);

            if (leaderboard.account_sid == Player.Instance.m_RemoteAttData.account_sid)
            {
                // The player's place goes to the front as well, so it appears twice. Example:
                // places 10, 11, 12 with the player at 11 give [11, 10, 11, 12], and the index is
                // set to 0.
                mineIndexPlaceMapping.Insert(0, leaderboard.place);
                setUserIndex(0);
            }
            ++count;
        }
        Debug.Log("排行榜數量2:" + mineDataStorage.Count);

    }
    /// <summary>
    /// Calls the subscribers and then nulls the event, so a second call does nothing until new
    /// listeners register.
    /// </summary>
    protected virtual void cancelLobbyLoadingMask()
    {
        if (eventReceive != null)
        {
            eventReceive();
        }
        eventReceive = null;
    }
}
public class worldCycleReaction : rankDataReaction
{
    /// <summary>
    /// Binds the base fields to the world-cycle collections in DataCenter; init runs first so the
    /// index hooks have dataCenter.
    /// </summary>
    public worldCycleReaction(LobbyStage lobbyStageRef)
    {
        init();
        rangedDataStorage = MonoSingleton<DataCenter>.Instance.m_Data.m_rangedWorldCycleRankingList;
        rangedIndexPlaceMapping = MonoSingleton<DataCenter>.Instance.m_Data.rangedWorldCycleRankUIIndexPlaceMapping;
        mineDataStorage = MonoSingleton<DataCenter>.Instance.m_Data.m_mineWorldCycleRanking;
        mineIndexPlaceMapping = MonoSingleton<DataCenter>.Instance.m_Data.mineWorldCycleRankUIIndexPlaceMapping;

        this.lobbyStageRef = lobbyStageRef;
    }
    public override void process(Packet.AskLeaderboardRankingRes _RespPak)
    {
        base.process(_RespPak);
    }
    protected override void updateDataStorage(Packet.AskLeaderboardRankingRes _RespPak)
    {
        base.updateDataStorage(_RespPak);
        // Runs after storage, even after an early return on a negative status, so listeners always
        // fire once the data is in place.
        cancelLobbyLoadingMask();
    }
    protected override void cancelLobbyLoadingMask()
    {
        base.cancelLobbyLoadingMask();
    }
    protected override void setUserIndex(int place)
    {
        // Gets the leaderboard position from the first loop, or 0 when the player appears in
        // user_leaderboard.
        dataCenter.m_Data.mineIndexOfWorldCycle = place;
    }
    protected override long getUserIndex()
    {
        return dataCenter.m_Data.mineIndexOfWorldCycle;
    }
}
public class worldIntegralReaction : rankDataReaction
{
    /// <summary>
    /// Same wiring as worldCycleReaction, but bound to the world-integral collections.
    /// </summary>
    public worldIntegralReaction(LobbyStage lobbyStageRef)
    {
        init();
        rangedDataStorage = MonoSingleton<DataCenter>.Instance.m_Data.m_rangedWorldIntegralRankingList;
        rangedIndexPlaceMapping = MonoSingleton<DataCenter>.Instance.m_Data.rangedWorldIntegralRankUIIndexPlaceMapping;
        mineDataStorage = MonoSingleton<DataCenter>.Instance.m_Data.m_mineWorldIntegralRanking;
        mineIndexPlaceMapping = MonoSingleton<DataCenter>.Instance.m_Data.mineWorldIntegralRankUIIndexPlaceMapping;

        this.lobbyStageRef = lobbyStageRef;
    }
    public override void process(Packet.AskLeaderboardRankingRes _RespPak)
    {
        base.process(_RespPak);
    }
    protected override void updateDataStorage(Packet.AskLeaderboardRankingRes _RespPak)
    {
        base.updateDataStorage(_RespPak);
        cancelLobbyLoadingMask();
    }
    protected override void cancelLobbyLoadingMask()
    {
        base.cancelLobbyLoadingMask();
    }
    protected override void setUserIndex(int place)
    {
        // Gets the leaderboard position from the first loop, or 0 when the player appears in
        // user_leaderboard.
        dataCenter.m_Data.mineIndexOfWorldIntegral = place;
    }
    protected override long getUserIndex()
    {
        return dataCenter.m_Data.mineIndexOfWorldIntegral;
    }
}
