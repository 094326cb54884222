using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// 確認更新伺服器已設定
/// </summary>
public class CheckSoftUpdatesServer : TordaRixUpdatesTask
{
    public CheckSoftUpdatesServer(TordaRixUpdatesTask iNextTask) : base(iNextTask)
    {}

    protected override void Work()
    {
        if (string.IsNullOrEmpty(TordaRixUpdatesConfig.Instance.JSON_NODE_MD5_URL_ROOT))
        {
            TordaRixUpdatesData.Instance.AddError("The soft updates server is not set.", TordaRixUpdatesData.ErrorCode.CheckServerFail);
            this.Stop();
            return;
        }
        this.NextTask();
    }
}

/// <summary>
/// 比對伺服器與本機記錄的節點 md5, 決定是否需要更新
/// </summary>
public class CompareNodeMd5 : TordaRixUpdatesTask
{
    public CompareNodeMd5(TordaRixUpdatesTask iNextTask) : base(iNextTask)
    {}

    protected override void Work()
    {
        if (this.StopOnError()) return;
        TordaRixUpdatesData.Instance.IsNeedUpdate = TordaRixUpdatesData.Instance.NodeMd5 != TordaRixUpdatesData.Instance.LocalNodeMd5;
        this.NextTask();
    }
}

/// <summary>
/// 讀取本機的檔案清單
/// </summary>
public class LoadLocalNodeList : TordaRixUpdatesTask
{
    public LoadLocalNodeList(TordaRixUpdatesTask iNextTask) : base(iNextTask)
    {}

    protected override void Work()
    {
        if (this.StopOnError()) return;
        string path = TordaRixUpdatesConfig.Instance.MergeLocalListPath("0");
        Hashtable currentList = File.Exists(path) ? MiniJSON.jsonDecode(File.ReadAllText(path)) as Hashtable : null;
        TordaRixUpdatesData.Instance.CurrentList = currentList ?? new Hashtable();
        this.NextTask();
    }
}

/// <summary>
/// 比對伺服器與本機的檔案清單, 列出要下載的檔案
/// </summary>
public class CompareFileMd5 : TordaRixUpdatesTask
{
    public CompareFileMd5(TordaRixUpdatesTask iNextTask) : base(iNextTask)
    {}

    protected override void Work()
    {
        if (this.StopOnError()) return;
        Hashtable destList = TordaRixUpdatesData.Instance.DestList;
        Hashtable currentList = TordaRixUpdatesData.Instance.CurrentList;
        if (destList != null)
        {
            Dictionary<string, uint> downloadList = new Dictionary<string, uint>();
            foreach (DictionaryEntry item in destList)
            {
                if (!currentList.ContainsKey(item.Key) || MiniJSON.jsonEncode(currentList[item.Key]) != MiniJSON.jsonEncode(item.Value))
                {
                    downloadList.Add((string)item.Key, (item.Value is ArrayList) ? (uint)(double)((item.Value as ArrayList)[0]) : 0);
                }
            }
            TordaRixUpdatesData.Instance.DownloadList = downloadList;
        }
        this.NextTask();
    }
}

/// <summary>
/// 刪除伺服器清單中已沒有的本機檔案
/// </summary>
public class DeleteNodeAssets : TordaRixUpdatesTask
{
    public DeleteNodeAssets(TordaRixUpdatesTask iNextTask) : base(iNextTask)
    {}

    protected override void Work()
    {
        if (this.StopOnError()) return;
        Hashtable destList = TordaRixUpdatesData.Instance.DestList;
        Hashtable currentList = TordaRixUpdatesData.Instance.CurrentList;
        if (destList != null)
        {
            SoftUpdatesWriter writer = new SoftUpdatesWriter();
            foreach (string fileName in new ArrayList(currentList.Keys))
            {
                if (!destList.ContainsKey(fileName))
                {
                    writer.DeleteFile(TordaRixUpdatesConfig.MergeLocalFilePath(fileName));
                    currentList.Remove(fileName);
                }
            }
        }
        this.NextTask();
    }
}

/// <summary>
/// 統計要下載的檔案大小與數量
/// </summary>
public class CheckDownloadSize : TordaRixUpdatesTask
{
    public CheckDownloadSize(TordaRixUpdatesTask iNextTask) : base(iNextTask)
    {}

    protected override void Work()
    {
        if (this.StopOnError()) return;
        uint totalSize = 0;
        Dictionary<string, uint> downloadList = TordaRixUpdatesData.Instance.DownloadList ?? new Dictionary<string, uint>();
        foreach (uint size in downloadList.Values)
        {
            totalSize += size;
        }
        TordaRixUpdatesData.Instance.ProgressInfo.TotalSize = totalSize;
        TordaRixUpdatesData.Instance.ProgressInfo.TotalCount = downloadList.Count;
        this.NextTask();
    }
}
