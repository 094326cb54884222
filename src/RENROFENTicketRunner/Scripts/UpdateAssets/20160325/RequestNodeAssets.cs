using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Same flow as the write variant, but the received bytes are never stored; each success only
/// advances the progress counters.
/// </summary>
public class RequestNodeAssets : SoftUpdatesTask
{
    private bool isCheckTimeOut = false;
    private string tempFileName = string.Empty;
    private float tempProgress = 0;

    public RequestNodeAssets(SoftUpdatesTask iNextTask) : base(iNextTask)
    {}

    protected override void Work()
    {
        if(!string.IsNullOrEmpty(SoftUpdatesData.Instance.Error))
        {
            this.Stop();
            return;
        }

        if(SoftUpdatesData.Instance.DownloadList != null)
        {
            string error = string.Empty;
            Queue<string> downloadQueue = new Queue<string>();
            Dictionary<string, uint> downloadList = SoftUpdatesData.Instance.DownloadList;
            SoftUpdatesWriter writer = new SoftUpdatesWriter();

            // The node totals reuse these download-list sums, whereas the write variant sums
            // DestList for them.
            uint totalSize = 0;
            foreach (KeyValuePair<string, uint> item in SoftUpdatesData.Instance.DownloadList)
            {
                downloadQueue.Enqueue(item.Key);
                totalSize += item.Value;
            }

            if(downloadQueue.Count > 0)
            {
                TeldatiaWWW httpHlper = SoftUpdatesConfig.Instance.PostRequestNodeAsset(downloadQueue.Peek());
                int tempResendTime = 0;
                System.Action response = null;
                response = () =>
                {
                    if(httpHlper.bytes != null)
                    {
                        // Resetting on success gives every file its own ResendTime retries.
                        tempResendTime = 0;
                        SoftUpdatesData.Instance.ProgressInfo.CurrentCount ++;
                        SoftUpdatesData.Instance.ProgressInfo.DestSize += downloadList[downloadQueue.Peek()];

                        downloadQueue.Dequeue();
                    }
                    else
                    {
                        // With ResendTime 2, a file is requested three times: the first send plus
                        // two resends.
                        if(tempResendTime >= SoftUpdatesData.Instance.ResendTime)
                        {
                            error = string.Format("Request Asset {0}({1}) fail.", downloadQueue.Peek(), SoftUpdatesData.Instance.NodeType);
                            SoftUpdatesData.Instance.AddError(error, SoftUpdatesData.ErrorCode.RequestFileFail);

                            Debug.LogWarning(error);

                            // The failed file is dropped and the remaining files are not
                            // requested.
                            downloadQueue.Dequeue();
                            this.EndAndNextTask();
                            return;
                        }
                        else
                        {
                            tempResendTime ++;
                        }

                    }

                    // Cleared between requests so the watcher never compares against a finished
                    // file.
                    SoftUpdatesData.Instance.ProgressInfo.FileName = string.Empty;

                    SoftUpdatesData.Instance.ProgressInfo.FileSize = 0;
                    SoftUpdatesData.Instance.ProgressInfo.FileHttpHelper = null;

                    if(downloadQueue.Count > 0)
                    {
                        httpHlper = SoftUpdatesConfig.Instance.PostRequestNodeAsset(downloadQueue.Peek());
                        httpHlper.Send(response);

                        SoftUpdatesData.Instance.ProgressInfo.FileSize = downloadList[downloadQueue.Peek()];
                        SoftUpdatesData.Instance.ProgressInfo.FileHttpHelper = httpHlper;
                        SoftUpdatesData.Instance.ProgressInfo.FileName = downloadQueue.Peek().Substring(downloadQueue.Peek().LastIndexOf('/') + 1);
                    }
                    else
                    {
                        this.EndAndNextTask();
                    }
                };

                httpHlper.Send(response);

                SoftUpdatesData.Instance.ProgressInfo.FileSize = downloadList[downloadQueue.Peek()];
                SoftUpdatesData.Instance.ProgressInfo.FileHttpHelper = httpHlper;
                SoftUpdatesData.Instance.ProgressInfo.FileName = downloadQueue.Peek().Substring(downloadQueue.Peek().LastIndexOf('/') + 1);
                SoftUpdatesData.Instance.ProgressInfo.TotalSize = totalSize;
                SoftUpdatesData.Instance.ProgressInfo.TotalCount = SoftUpdatesData.Instance.DownloadList.Count;
                SoftUpdatesData.Instance.ProgressInfo.NodeTotalSize = totalSize;
                SoftUpdatesData.Instance.ProgressInfo.NodeTotalCount = SoftUpdatesData.Instance.DownloadList.Count;
                SoftUpdatesData.Instance.ProgressInfo.Speed = Time.time;

                // The flag is set before the watcher starts, otherwise its loop would exit at
                // once.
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

    /// <summary>
    /// Disposes the current request when file name and progress are unchanged since the last
    /// sample, one Timeout apart. It runs until EndAndNextTask clears the flag.
    /// </summary>
    private IEnumerator CheckTimeOut()
    {
        while(isCheckTimeOut)
        {
            try
            {
                if(tempFileName == SoftUpdatesData.Instance.ProgressInfo.FileName && tempProgress == SoftUpdatesData.Instance.ProgressInfo.FileProgress)
                {
                    SoftUpdatesData.Instance.ProgressInfo.FileHttpHelper.Dispose();
                }
                else
                {
                    tempFileName = SoftUpdatesData.Instance.ProgressInfo.FileName;
                    tempProgress = SoftUpdatesData.Instance.ProgressInfo.FileProgress;
                }
            }
            catch(System.SystemException ex)
            {
                Debug.LogWarning(ex);
            }
            yield return new WaitForSeconds(SoftUpdatesData.Instance.Timeout);
        }
    }

    /// <summary>
    /// Every exit after the first request passes through here, which stops the watcher before
    /// handing off.
    /// </summary>
    private void EndAndNextTask()
    {
        this.isCheckTimeOut = false;
        SoftUpdatesData.Instance.ProgressInfo.Speed = 0f;
        this.NextTask();
    }
}
