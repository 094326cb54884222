/*
 * Holds the shared state of one resource-update run for a node. It keeps the node's identity and
 * retry settings, its md5 and URL roots, the server, local and download file lists, the download
 * progress and the collected errors. CreateInstance makes the single instance, which is then read
 * through Instance. Init with arguments starts a run and clears the errors, while Init without
 * arguments clears only the node data. Any text in Error is what the update tasks treat as
 * failure. The last node md5 is kept in PlayerPrefs under a key built from the app id, node type
 * and node id.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum NodeType
{
    PUBLIC,
    Regist
}

/// <summary>
/// 下載進度
/// </summary>
public class ProgressData
{
    public int CurrentCount;
    public uint DestSize;
    public string FileName = string.Empty;
    public uint FileSize;
    public TeldatiaWWW FileHttpHelper;
    public uint TotalSize;
    public int TotalCount;
    public uint NodeTotalSize;
    public int NodeTotalCount;
    public float Speed;

    /// <summary>
    /// Reads 0 until a download helper is attached; after that it reads the helper's own progress.
    /// </summary>
    public float FileProgress { get { return FileHttpHelper == null ? 0f : FileHttpHelper.progress; } }
}

/// <summary>
/// 一次節點更新的狀態: 節點資訊, 清單比對結果, 進度與錯誤.
/// </summary>
public class SoftUpdatesData
{
    public enum ErrorCode
    {
        MemoryFail01,
        CheckServerFail,
        RequestNodeMD5Fail,
        RequestNodeListFail,
        RequestFileFail,
        WriteDataToStorageFail
    }

    static SoftUpdatesData instance = null;

    /// <summary>
    /// Only the first call creates the instance; later calls are ignored whatever app id they pass,
    /// and Instance stays null until this has run.
    /// </summary>
    public static void CreateInstance(string iAppId)
    {
        if (instance == null)
        {
            instance = new SoftUpdatesData(iAppId);
        }
    }

    public static SoftUpdatesData Instance { get { return instance; } }

    readonly string m_AppId;

    public string NodeId = string.Empty;
    public NodeType NodeType;
    public int ResendTime;
    public float Timeout;

    public string NodeMd5 = string.Empty;
    public string NodeUrlRoot = string.Empty;
    public string FileUrlRoot = string.Empty;
    public string NodeListFileName = string.Empty;
    public bool IsNeedUpdate;

    /// <summary>伺服器上的檔案清單 (路徑 -> [大小, md5])</summary>
    public Hashtable DestList;
    /// <summary>本機已下載的檔案清單</summary>
    public Hashtable CurrentList;
    /// <summary>需要下載的檔案 (路徑 -> 大小)</summary>
    public Dictionary<string, uint> DownloadList;

    public ProgressData ProgressInfo = new ProgressData();

    public string Error = string.Empty;
    public List<ErrorCode> errorCodeList = new List<ErrorCode>();

    SoftUpdatesData(string iAppId)
    {
        m_AppId = iAppId;
    }

    /// <summary>
    /// Example: app id "a", type PUBLIC and node "n" give "a/NodeMd5/PUBLIC/n", so each app, node
    /// type and node keeps its own md5.
    /// </summary>
    string NodeMd5Key { get { return m_AppId + "/NodeMd5/" + NodeType + "/" + NodeId; } }

    /// <summary>
    /// 開始新的節點更新, 清除上次的錯誤
    /// </summary>
    public void Init(string iNodeId, NodeType iNodeType, int iResendTime, float iTimeout)
    {
        // Clears the node fields first, including NodeId, and then sets the new values below.
        Init();
        Error = string.Empty;
        errorCodeList.Clear();
        NodeId = iNodeId;
        NodeType = iNodeType;
        ResendTime = iResendTime;
        Timeout = iTimeout;
    }

    /// <summary>
    /// 清除節點資料 (保留錯誤紀錄)
    /// </summary>
    public void Init()
    {
        NodeId = string.Empty;
        NodeMd5 = string.Empty;
        NodeUrlRoot = string.Empty;
        FileUrlRoot = string.Empty;
        NodeListFileName = string.Empty;
        IsNeedUpdate = false;
        DestList = null;
        CurrentList = null;
        DownloadList = null;
        // A fresh ProgressData drops the previous download helper and all counters.
        ProgressInfo = new ProgressData();
    }

    public void AddError(string iMessage, ErrorCode iErrorCode)
    {
        // Each message ends with a newline, so Error holds every message of the run in order, next
        // to its code in errorCodeList.
        Error += iMessage + "\n";
        errorCodeList.Add(iErrorCode);
    }

    /// <summary>
    /// 本機記錄的節點 md5 (上次更新完成時的)
    /// </summary>
    public string LocalNodeMd5 { get { return PlayerPrefs.GetString(NodeMd5Key, string.Empty); } }

    /// <summary>
    /// Writes the current NodeMd5 under NodeMd5Key and saves at once; LocalNodeMd5 returns this
    /// value from then on.
    /// </summary>
    public void SaveNodeMd5()
    {
        PlayerPrefs.SetString(NodeMd5Key, NodeMd5);
        PlayerPrefs.Save();
    }
}
