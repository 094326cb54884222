/*
 * Downloads every file named in SoftUpdatesData.Instance.DownloadList, one request at a time,
 * writes each under the local folder and saves the updated current list after each file. Work
 * builds a queue and sends the first request. The response callback handles the head of the queue,
 * retries it on an empty reply, and starts the next request by passing itself to Send again.
 * ProgressInfo on the shared SoftUpdatesData singleton carries per-file and total progress, which
 * the CheckTimeOut coroutine polls to dispose a stalled request. Every exit path goes through
 * EndAndNextTask, which stops that poller before the next task runs.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class RequestAndWriteNodeAssets : SoftUpdatesTask
{
    /// <summary>
    /// Keeps the CheckTimeOut loop running; set after the first request is sent and cleared only by
    /// EndAndNextTask.
    /// </summary>
    private bool isCheckTimeOut = false;
    /// <summary>
    /// Snapshot of the file name and progress from the previous poll, used by CheckTimeOut to
    /// detect a request that has made no progress.
    /// </summary>
    private string tempFileName = string.Empty;
    private float tempProgress = 0;

    public RequestAndWriteNodeAssets(SoftUpdatesTask iNextTask) : base(iNextTask)
    {}

    protected override void Work()
    {
        // An error recorded by an earlier task halts the chain here instead of moving on to the
        // next task.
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

            Debug.Log("File Path: " + SoftUpdatesConfig.MergeLocalFilePath(string.Empty));

            uint totalNodeSize = 0;
            // A DestList entry whose value is an ArrayList holds its size at index 0, boxed as a
            // double, hence the double-then-uint cast; any other entry adds 0.
            foreach (DictionaryEntry item in SoftUpdatesData.Instance.DestList)
            {
                uint size = ((item.Value is ArrayList) ? (uint)(double)((item.Value as ArrayList)[0]) : 0);
                totalNodeSize += size;
            }

            uint totalFileSize = 0;
            // The queue order follows DownloadList enumeration, and totalFileSize is the sum of
            // its byte sizes.
            foreach (KeyValuePair<string, uint> item in SoftUpdatesData.Instance.DownloadList)
            {
                downloadQueue.Enqueue(item.Key);
                totalFileSize += item.Value;
            }

            if(downloadQueue.Count > 0)
            {
                TeldatiaWWW httpHlper = SoftUpdatesConfig.Instance.PostRequestNodeAsset(downloadQueue.Peek());
                int tempResendTime = 0;
                System.Action response = null;
                // Assigning null first lets the lambda refer to itself when it sends the next
                // request.
                response = () =>
                {
                    // Non-null bytes count as success; resetting tempResendTime gives each file
                    // its own retry budget.
                    if(httpHlper.bytes != null)
                    {
                        tempResendTime = 0;
                        SoftUpdatesData.Instance.ProgressInfo.CurrentCount ++;
                        SoftUpdatesData.Instance.ProgressInfo.DestSize += downloadList[downloadQueue.Peek()];

                        try
                        {
                            string localPath = SoftUpdatesConfig.MergeLocalFilePath(downloadQueue.Peek());
                            // A name that resolves outside the local root (for example one
                            // containing "..") throws, and the catch reports it as a write
                            // failure.
                            if(!IsInsideLocalFolder(localPath))
                            {
                                throw new IOException("File path is outside the local folder.");
                            }
                            writer.WriteToFile(localPath, httpHlper.bytes);
                            // The whole current list is re-encoded and rewritten after every file,
                            // so the saved list matches what has been written so far.
                            writer.WriteToFile(SoftUpdatesConfig.Instance.MergeLocalListPath("0"), MiniJSON.jsonEncode(UpdateCurrentList(downloadQueue.Peek())));
                        }
                        catch
                        {
                            // Any exception from the check or either write records
                            // WriteDataToStorageFail and ends the whole task, leaving the file at
                            // the head of the queue.
                            error = string.Format("Write the file fail. File name:{0}", downloadQueue.Peek());

                            SoftUpdatesData.Instance.AddError(error,SoftUpdatesData.ErrorCode.WriteDataToStorageFail);
                            Debug.LogWarning(error);

                            this.EndAndNextTask();
                            return;
                        }

                        // The head is removed only after both writes succeed.
                        downloadQueue.Dequeue();
                    }
                    else
                    {
                        // With ResendTime 3, failures raise tempResendTime to 1, 2 and 3, and the
                        // fourth failure hits 3 >= 3, so a file gets four attempts in total. It is
                        // then dropped and the whole task ends.
                        if(tempResendTime >= SoftUpdatesData.Instance.ResendTime)
                        {
                            error = string.Format("Request Asset {0}({1}) fail.", downloadQueue.Peek(), SoftUpdatesData.Instance.NodeType);
                            SoftUpdatesData.Instance.AddError(error, SoftUpdatesData.ErrorCode.RequestFileFail);

                            Debug.LogWarning(error);

                            downloadQueue.Dequeue();
                            this.EndAndNextTask();

                            return;
                        }
                        else
                        {
                            // The head stays queued, so the branch below resends the same file.
                            tempResendTime ++;
                        }

                    }

                    SoftUpdatesData.Instance.ProgressInfo.FileName = string.Empty;
                    SoftUpdatesData.Instance.ProgressInfo.FileSize = 0;
                    SoftUpdatesData.Instance.ProgressInfo.FileHttpHelper = null;

                    if(downloadQueue.Count > 0)
                    {
                        httpHlper = null;
                        // Either the retry of the same file or the next file; passing response
                        // keeps the chain of callbacks going.
                        httpHlper = SoftUpdatesConfig.Instance.PostRequestNodeAsset(downloadQueue.Peek());
                        httpHlper.Send(response);

                        SoftUpdatesData.Instance.ProgressInfo.FileSize = downloadList[downloadQueue.Peek()];
                        SoftUpdatesData.Instance.ProgressInfo.FileHttpHelper = httpHlper;
                        // FileName is the text after the last '/', e.g. "a/b/c.png" becomes
                        // "c.png"; with no slash, LastIndexOf gives -1, so the whole name is kept.
                        SoftUpdatesData.Instance.ProgressInfo.FileName = downloadQueue.Peek().Substring(downloadQueue.Peek().LastIndexOf('/') + 1);
                    }
                    else
                    {
                        httpHlper = null;
                        this.EndAndNextTask();
                    }
                };

                httpHlper.Send(response);

                SoftUpdatesData.Instance.ProgressInfo.FileSize = downloadList[downloadQueue.Peek()];
                SoftUpdatesData.Instance.ProgressInfo.FileHttpHelper = httpHlper;
                SoftUpdatesData.Instance.ProgressInfo.FileName = downloadQueue.Peek().Substring(downloadQueue.Peek().LastIndexOf('/') + 1);

                SoftUpdatesData.Instance.ProgressInfo.TotalSize = totalFileSize;
                SoftUpdatesData.Instance.ProgressInfo.TotalCount = SoftUpdatesData.Instance.DownloadList.Count;
                SoftUpdatesData.Instance.ProgressInfo.NodeTotalSize = totalNodeSize;
                SoftUpdatesData.Instance.ProgressInfo.NodeTotalCount = SoftUpdatesData.Instance.DestList.Count;
                // Speed holds the start time from Time.time here; EndAndNextTask resets it to 0.
                SoftUpdatesData.Instance.ProgressInfo.Speed = Time.time;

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
    /// Every Timeout seconds, compares the current FileName and FileProgress with the snapshot from
    /// the last pass. If neither has changed, it disposes the current request; otherwise it takes a
    /// new snapshot. Exceptions, such as a null FileHttpHelper between requests, are logged and
    /// polling continues. The flag is checked only after each wait, so the loop ends one interval
    /// after EndAndNextTask.
    /// </summary>
    private IEnumerator CheckTimeOut()
    {
        while(isCheckTimeOut)
        {
            Debug.Log("isCheckTimeOut:" + SoftUpdatesData.Instance.Timeout);
            Debug.Log(string.Format("{0}, {1}", tempFileName, SoftUpdatesData.Instance.ProgressInfo.FileName));
            Debug.Log(string.Format("{0}, {1}", tempProgress, SoftUpdatesData.Instance.ProgressInfo.FileProgress));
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
        Debug.LogWarning("CheckTimeOut() End");
    }

    /// <summary>
    /// Copies the DestList entry for the file into CurrentList, creating CurrentList if null and
    /// overwriting any older entry. It returns the shared table itself, which the caller
    /// serializes.
    /// </summary>
    private Hashtable UpdateCurrentList(string iFileName)
    {
        if(SoftUpdatesData.Instance.CurrentList == null)
        {
            SoftUpdatesData.Instance.CurrentList = new Hashtable();
        }

        Hashtable currentList = SoftUpdatesData.Instance.CurrentList;
        Hashtable destList = SoftUpdatesData.Instance.DestList;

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
        string root = SoftUpdatesConfig.MergeLocalFilePath(string.Empty);
        // An empty root resolves to the current directory. The trailing separator stops
        // "/data/assets" from prefix-matching "/data/assets2/x".
        root = Path.GetFullPath(string.IsNullOrEmpty(root) ? "." : root);
        if(!root.EndsWith(Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
        {
            root += Path.DirectorySeparatorChar;
        }
        string fullPath = Path.GetFullPath(iPath);
        // Ordinal comparison, so case differences count as outside.
        return fullPath.StartsWith(root, System.StringComparison.Ordinal);
    }

    /// <summary>
    /// Clears the poll flag and zeroes Speed before handing off, so the poller winds down once the
    /// task has ended.
    /// </summary>
    private void EndAndNextTask()
    {
        this.isCheckTimeOut = false;
        SoftUpdatesData.Instance.ProgressInfo.Speed = 0f;
        this.NextTask();
    }
}
