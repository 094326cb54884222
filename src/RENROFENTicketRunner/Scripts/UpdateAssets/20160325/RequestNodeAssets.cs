using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RequestNodeAssets : TordaRixUpdatesTask
{
    private bool isCheckTimeOut = false;
    private string tempFileName = string.Empty;
    private float tempProgress = 0;

    public RequestNodeAssets(TordaRixUpdatesTask iNextTask) : base(iNextTask)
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

            uint totalSize = 0;
            foreach (KeyValuePair<string, uint> item in TordaRixUpdatesData.Instance.DownloadList)
            {
                downloadQueue.Enqueue(item.Key);
                totalSize += item.Value;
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
                        httpHlper = TordaRixUpdatesConfig.Instance.PostRequestNodeAsset(downloadQueue.Peek());
                        httpHlper.Send(response);

                        TordaRixUpdatesData.Instance.ProgressInfo.FileSize = downloadList[downloadQueue.Peek()];
                        TordaRixUpdatesData.Instance.ProgressInfo.FileHttpHelper = httpHlper;
                        TordaRixUpdatesData.Instance.ProgressInfo.FileName = downloadQueue.Peek().Substring(downloadQueue.Peek().LastIndexOf('/') + 1);
                    }
                    else
                    {
                        this.EndAndNextTask();
                    }
                };

                httpHlper.Send(response);

                TordaRixUpdatesData.Instance.ProgressInfo.FileSize = downloadList[downloadQueue.Peek()];
                TordaRixUpdatesData.Instance.ProgressInfo.FileHttpHelper = httpHlper;
                TordaRixUpdatesData.Instance.ProgressInfo.FileName = downloadQueue.Peek().Substring(downloadQueue.Peek().LastIndexOf('/') + 1);
                TordaRixUpdatesData.Instance.ProgressInfo.TotalSize = totalSize;
                TordaRixUpdatesData.Instance.ProgressInfo.TotalCount = TordaRixUpdatesData.Instance.DownloadList.Count;
                TordaRixUpdatesData.Instance.ProgressInfo.NodeTotalSize = totalSize;
                TordaRixUpdatesData.Instance.ProgressInfo.NodeTotalCount = TordaRixUpdatesData.Instance.DownloadList.Count;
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
    }

    private void EndAndNextTask()
    {
        this.isCheckTimeOut = false;
        TordaRixUpdatesData.Instance.ProgressInfo.Speed = 0f;
        this.NextTask();
    }
}
