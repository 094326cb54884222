using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class RequestAndWriteNodeAssets : TordaRixUpdatesTask
{
    private bool isCheckTimeOut = false;
    private string tempFileName = string.Empty;
    private float tempProgress = 0;

    public RequestAndWriteNodeAssets(TordaRixUpdatesTask iNextTask) : base(iNextTask)
    {}

    protected override void Work()
    {
        if(!string.IsNullOrEmpty(TordaRixUpdatesData.Instance.Error))
        {
            this.Stop();
            return;
        }

        if(TordaRixUpdatesData.Instance.DownloadList != null)
        {
            string error = string.Empty;
            Queue<string> downloadQueue = new Queue<string>();
            Dictionary<string, uint> downloadList = TordaRixUpdatesData.Instance.DownloadList;
            SoftUpdatesWriter writer = new SoftUpdatesWriter();

            Debug.Log("File Path: " + TordaRixUpdatesConfig.MergeLocalFilePath(string.Empty));

            uint totalNodeSize = 0;
            foreach (DictionaryEntry item in TordaRixUpdatesData.Instance.DestList)
            {
                uint size = ((item.Value is ArrayList) ? (uint)(double)((item.Value as ArrayList)[0]) : 0);
                totalNodeSize += size;
            }

            uint totalFileSize = 0;
            foreach (KeyValuePair<string, uint> item in TordaRixUpdatesData.Instance.DownloadList)
            {
                downloadQueue.Enqueue(item.Key);
                totalFileSize += item.Value;
            }

            if(downloadQueue.Count > 0)
            {
                TeldatiaWWW httpHlper = TordaRixUpdatesConfig.Instance.PostRequestNodeAsset(downloadQueue.Peek());
                int tempResendTime = 0;
                System.Action response = null;
                response = () =>
                {
                    if(httpHlper.bytes != null)
                    {
                        tempResendTime = 0;
                        TordaRixUpdatesData.Instance.ProgressInfo.CurrentCount ++;
                        TordaRixUpdatesData.Instance.ProgressInfo.DestSize += downloadList[downloadQueue.Peek()];

                        try
                        {
                            string localPath = TordaRixUpdatesConfig.MergeLocalFilePath(downloadQueue.Peek());
                            if(!IsInsideLocalFolder(localPath))
                            {
                                throw new IOException("File path is outside the local folder.");
                            }
                            writer.WriteToFile(localPath, httpHlper.bytes);
                            writer.WriteToFile(TordaRixUpdatesConfig.Instance.MergeLocalListPath("0"), MiniJSON.jsonEncode(UpdateCurrentList(downloadQueue.Peek())));
                        }
                        catch
                        {
                            error = string.Format("Write the file fail. File name:{0}", downloadQueue.Peek());

                            TordaRixUpdatesData.Instance.AddError(error,TordaRixUpdatesData.ErrorCode.WriteDataToStorageFail);
                            Debug.LogWarning(error);

                            this.EndAndNextTask();
                            return;
                        }

                        downloadQueue.Dequeue();
                    }
                    else
                    {
                        if(tempResendTime >= TordaRixUpdatesData.Instance.ResendTime)
                        {
                            error = string.Format("Request Asset {0}({1}) fail.", downloadQueue.Peek(), TordaRixUpdatesData.Instance.NodeType);
                            TordaRixUpdatesData.Instance.AddError(error, TordaRixUpdatesData.ErrorCode.RequestFileFail);

                            Debug.LogWarning(error);

                            downloadQueue.Dequeue();
                            this.EndAndNextTask();

                            return;
                        }
                        else
                        {
                            tempResendTime ++;
                        }

                    }

                    TordaRixUpdatesData.Instance.ProgressInfo.FileName = string.Empty;
                    TordaRixUpdatesData.Instance.ProgressInfo.FileSize = 0;
                    TordaRixUpdatesData.Instance.ProgressInfo.FileHttpHelper = null;

                    if(downloadQueue.Count > 0)
                    {
                        httpHlper = null;
                        httpHlper = TordaRixUpdatesConfig.Instance.PostRequestNodeAsset(downloadQueue.Peek());
                        httpHlper.Send(response);

                        TordaRixUpdatesData.Instance.ProgressInfo.FileSize = downloadList[downloadQueue.Peek()];
                        TordaRixUpdatesData.Instance.ProgressInfo.FileHttpHelper = httpHlper;
                        TordaRixUpdatesData.Instance.ProgressInfo.FileName = downloadQueue.Peek().Substring(downloadQueue.Peek().LastIndexOf('/') + 1);
                    }
                    else
                    {
                        httpHlper = null;
                        this.EndAndNextTask();
                    }
                };

                httpHlper.Send(response);

                TordaRixUpdatesData.Instance.ProgressInfo.FileSize = downloadList[downloadQueue.Peek()];
                TordaRixUpdatesData.Instance.ProgressInfo.FileHttpHelper = httpHlper;
                TordaRixUpdatesData.Instance.ProgressInfo.FileName = downloadQueue.Peek().Substring(downloadQueue.Peek().LastIndexOf('/') + 1);

                TordaRixUpdatesData.Instance.ProgressInfo.TotalSize = totalFileSize;
                TordaRixUpdatesData.Instance.ProgressInfo.TotalCount = TordaRixUpdatesData.Instance.DownloadList.Count;
                TordaRixUpdatesData.Instance.ProgressInfo.NodeTotalSize = totalNodeSize;
                TordaRixUpdatesData.Instance.ProgressInfo.NodeTotalCount = TordaRixUpdatesData.Instance.DestList.Count;
                TordaRixUpdatesData.Instance.ProgressInfo.Speed = Time.time;

                this.isCheckTimeOut = true;

                TeldatiaThread.Start(CheckTimeOut());
            }
            else
            {
                this.NextTask();
            }
        }
        else
        {
            this.NextTask();
        }
    }

    private IEnumerator CheckTimeOut()
    {
        while(isCheckTimeOut)
        {
            Debug.Log("isCheckTimeOut:" + TordaRixUpdatesData.Instance.Timeout);
            Debug.Log(string.Format("{0}, {1}", tempFileName, TordaRixUpdatesData.Instance.ProgressInfo.FileName));
            Debug.Log(string.Format("{0}, {1}", tempProgress, TordaRixUpdatesData.Instance.ProgressInfo.FileProgress));
            try
            {
                if(tempFileName == TordaRixUpdatesData.Instance.ProgressInfo.FileName && tempProgress == TordaRixUpdatesData.Instance.ProgressInfo.FileProgress)
                {
                    TordaRixUpdatesData.Instance.ProgressInfo.FileHttpHelper.Dispose();
                }
                else
                {
                    tempFileName = TordaRixUpdatesData.Instance.ProgressInfo.FileName;
                    tempProgress = TordaRixUpdatesData.Instance.ProgressInfo.FileProgress;
                }
            }
            catch(System.SystemException ex)
            {
                Debug.LogWarning(ex);
            }
            yield return new WaitForSeconds(TordaRixUpdatesData.Instance.Timeout);
        }
        Debug.LogWarning("CheckTimeOut() End");
    }

    private Hashtable UpdateCurrentList(string iFileName)
    {
        if(TordaRixUpdatesData.Instance.CurrentList == null)
        {
            TordaRixUpdatesData.Instance.CurrentList = new Hashtable();
        }

        Hashtable currentList = TordaRixUpdatesData.Instance.CurrentList;
        Hashtable destList = TordaRixUpdatesData.Instance.DestList;

        if(currentList.ContainsKey(iFileName))
        {
            currentList[iFileName] = destList[iFileName];
        }
        else
        {
            currentList.Add(iFileName, destList[iFileName]);
        }

        return currentList;
    }

    private static bool IsInsideLocalFolder(string iPath)
    {
        string root = TordaRixUpdatesConfig.MergeLocalFilePath(string.Empty);
        root = Path.GetFullPath(string.IsNullOrEmpty(root) ? "." : root);
        if(!root.EndsWith(Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
        {
            root += Path.DirectorySeparatorChar;
        }
        string fullPath = Path.GetFullPath(iPath);
        return fullPath.StartsWith(root, System.StringComparison.Ordinal);
    }

    private void EndAndNextTask()
    {
        this.isCheckTimeOut = false;
        TordaRixUpdatesData.Instance.ProgressInfo.Speed = 0f;
        this.NextTask();
    }
}
