/*
 * Lets the UI check a node's download size: it starts the helper thread, creates the update
 * singleton for this app and then forwards the request.
 */
using System;
using UnityEngine;

/// <summary>
/// 掛在 UI 上呼叫資源更新的元件.
/// </summary>
public class SoftUpdatesModule : MonoBehaviour
{
    public void CheckDownloadSize(string iNodeId, NodeType iNodeType, Action<bool> iFinishEvent)
    {
        TeldatiaThread.InitTeldatiaThread();
        SoftUpdates.CreateInstance(Application.identifier);
        SoftUpdates.Instance.CheckDownloadSize(iNodeId, iNodeType, iFinishEvent);
    }
}
