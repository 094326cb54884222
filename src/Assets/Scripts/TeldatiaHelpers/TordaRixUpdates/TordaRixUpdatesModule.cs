using System;
using UnityEngine;

/// <summary>
/// 掛在 UI 上呼叫資源更新的元件.
/// </summary>
public class TordaRixUpdatesModule : MonoBehaviour
{
    public void CheckDownloadSize(string iNodeId, NodeType iNodeType, Action<bool> iFinishEvent)
    {
        TeldatiaThread.InitTeldatiaThread();
        TordaRixUpdates.CreateInstance(Application.identifier);
        TordaRixUpdates.Instance.CheckDownloadSize(iNodeId, iNodeType, iFinishEvent);
    }
}
