/*
 * Each task of the soft-update chain works on the shared SoftUpdatesData singleton, then calls
 * NextTask to go on or Stop to end the chain. The constructors' next-task arguments set the order,
 * and the data ties the tasks together. CompareNodeMd5 sets IsNeedUpdate. LoadLocalNodeList
 * supplies the CurrentList that CompareFileMd5 and DeleteNodeAssets read. CheckDownloadSize totals
 * the DownloadList that CompareFileMd5 fills.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// 確認更新伺服器已設定
/// </summary>
public class CheckSoftUpdatesServer : SoftUpdatesTask
{
    public CheckSoftUpdatesServer(SoftUpdatesTask iNextTask) : base(iNextTask)
    {}

    protected override void Work()
    {
        // This task does not call StopOnError first. A null or empty root URL records
        // CheckServerFail and stops the chain without NextTask.
        if (string.IsNullOrEmpty(SoftUpdatesConfig.Instance.JSON_NODE_MD5_URL_ROOT))
        {
            SoftUpdatesData.Instance.AddError("The soft updates server is not set.", SoftUpdatesData.ErrorCode.CheckServerFail);
            this.Stop();
            return;
        }
        this.NextTask();
    }
}

/// <summary>
/// 比對伺服器與本機記錄的節點 md5, 決定是否需要更新
/// </summary>
public class CompareNodeMd5 : SoftUpdatesTask
{
    public CompareNodeMd5(SoftUpdatesTask iNextTask) : base(iNextTask)
    {}

    protected override void Work()
    {
        if (this.StopOnError()) return;
        // This is a plain string comparison. Equal md5s leave IsNeedUpdate false, so
        // WriteNodeListAndMd5 later skips saving the list.
        SoftUpdatesData.Instance.IsNeedUpdate = SoftUpdatesData.Instance.NodeMd5 != SoftUpdatesData.Instance.LocalNodeMd5;
        this.NextTask();
    }
}

/// <summary>
/// 讀取本機的檔案清單
/// </summary>
public class LoadLocalNodeList : SoftUpdatesTask
{
    public LoadLocalNodeList(SoftUpdatesTask iNextTask) : base(iNextTask)
    {}

    protected override void Work()
    {
        if (this.StopOnError()) return;
        string path = SoftUpdatesConfig.Instance.MergeLocalListPath("0");
        // A missing file, or text that does not decode to a Hashtable, gives an empty list.
        // CompareFileMd5 then lists every server entry for download.
        Hashtable currentList = File.Exists(path) ? MiniJSON.jsonDecode(File.ReadAllText(path)) as Hashtable : null;
        SoftUpdatesData.Instance.CurrentList = currentList ?? new Hashtable();
        this.NextTask();
    }
}

/// <summary>
/// 比對伺服器與本機的檔案清單, 列出要下載的檔案
/// </summary>
public class CompareFileMd5 : SoftUpdatesTask
{
    public CompareFileMd5(SoftUpdatesTask iNextTask) : base(iNextTask)
    {}

    protected override void Work()
    {
        if (this.StopOnError()) return;
        Hashtable destList = SoftUpdatesData.Instance.DestList;
        Hashtable currentList = SoftUpdatesData.Instance.CurrentList;
        // A null DestList leaves DownloadList as it was. CheckDownloadSize treats a null list as
        // empty.
        if (destList != null)
        {
            Dictionary<string, uint> downloadList = new Dictionary<string, uint>();
            foreach (DictionaryEntry item in destList)
            {
                // Whole entries are compared as re-encoded JSON. For example, a server [1024, "x"]
                // against a local [1024, "y"] lists the file.
                if (!currentList.ContainsKey(item.Key) || MiniJSON.jsonEncode(currentList[item.Key]) != MiniJSON.jsonEncode(item.Value))
                {
                    // The first array element, a double from MiniJSON, becomes the size, so 1024.0
                    // gives 1024. A value that is not an array gives size 0.
                    downloadList.Add((string)item.Key, (item.Value is ArrayList) ? (uint)(double)((item.Value as ArrayList)[0]) : 0);
                }
            }
            SoftUpdatesData.Instance.DownloadList = downloadList;
        }
        this.NextTask();
    }
}

/// <summary>
/// 刪除伺服器清單中已沒有的本機檔案
/// </summary>
public class DeleteNodeAssets : SoftUpdatesTask
{
    public DeleteNodeAssets(SoftUpdatesTask iNextTask) : base(iNextTask)
    {}

    protected override void Work()
    {
        if (this.StopOnError()) return;
        Hashtable destList = SoftUpdatesData.Instance.DestList;
        Hashtable currentList = SoftUpdatesData.Instance.CurrentList;
        if (destList != null)
        {
            SoftUpdatesWriter writer = new SoftUpdatesWriter();
            // The keys are copied first because removing from the Hashtable while enumerating its
            // own Keys would throw.
            foreach (string fileName in new ArrayList(currentList.Keys))
            {
                if (!destList.ContainsKey(fileName))
                {
                    writer.DeleteFile(SoftUpdatesConfig.MergeLocalFilePath(fileName));
                    // Removing the entry keeps CurrentList matching the files left on disk.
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
public class CheckDownloadSize : SoftUpdatesTask
{
    public CheckDownloadSize(SoftUpdatesTask iNextTask) : base(iNextTask)
    {}

    protected override void Work()
    {
        if (this.StopOnError()) return;
        uint totalSize = 0;
        // A null DownloadList counts as zero files and zero bytes.
        Dictionary<string, uint> downloadList = SoftUpdatesData.Instance.DownloadList ?? new Dictionary<string, uint>();
        foreach (uint size in downloadList.Values)
        {
            // In the default unchecked context a total above uint.MaxValue wraps around without an
            // exception.
            totalSize += size;
        }
        SoftUpdatesData.Instance.ProgressInfo.TotalSize = totalSize;
        SoftUpdatesData.Instance.ProgressInfo.TotalCount = downloadList.Count;
        this.NextTask();
    }
}
