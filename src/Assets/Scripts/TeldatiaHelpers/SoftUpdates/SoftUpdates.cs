/*
 * Runs one update workflow at a time for a named node, keeping the per-run state in the
 * SoftUpdatesData singleton and the request factories in SoftUpdatesConfig. Each public operation
 * rejects the call if another run is active, calls Init with the node id, type, retry count and
 * timeout, then builds a nested chain of SoftUpdatesTask steps that ends in an UpdateEnd. The
 * UpdateEnd finish handler reads the outcome, clears the busy flag and invokes the caller's
 * callback. The asset loaders try a local read first and fall back to a network request only when
 * the local result is empty. CreateInstance must run before Instance is used, because Instance
 * returns null until then.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;

public class SoftUpdates
{
    /// <summary>
    /// Stays null until CreateInstance runs and returns to null after DestroyInstance, so callers
    /// of Instance must handle null.
    /// </summary>
    private static SoftUpdates instance = null;

    /// <summary>
    /// A call while an instance exists is ignored, including its app id, so the first app id wins
    /// until DestroyInstance.
    /// </summary>
    public static void CreateInstance(string iAppId)
    {
        if (instance == null)
        {
            instance = new SoftUpdates(iAppId);
        }
    }

    public static SoftUpdates Instance { get { return instance; } }

    /// <summary>
    /// Drops the reference and forces a collection. A later CreateInstance constructs a new object,
    /// and its constructor calls CreateInstance on the config and data singletons again.
    /// </summary>
    public static void DestroyInstance()
    {
        instance = null;
        System.GC.Collect();
    }

    /// <summary>
    /// These are the default retry count and timeout for the public operations. LoadAssetWWW uses
    /// its own defaults of 1 and 1f instead.
    /// </summary>
    public const int RESEND_TIME = 3;
    public const float TIMEOUT = 30;

    /// <summary>
    /// This single busy flag is shared by CheckPatch, UpdateNode, CheckDownloadSize and
    /// LoadAssetWWW. A call made while it is true is dropped with a warning, not queued.
    /// </summary>
    bool _isWorking;
    public bool IsWorking { get { return _isWorking; } }
    /// <summary>
    /// Only UpdateNode and CheckDownloadSize set this flag. It keeps its last value through
    /// CheckPatch and asset loads.
    /// </summary>
    bool _isSuccess;
    public bool IsSuccess { get { return _isSuccess; } }

    /// <summary>
    /// Reads straight through to the data singleton, so the value reflects whichever run last
    /// called Init.
    /// </summary>
    public ProgressData ProgressInfo { get { return SoftUpdatesData.Instance.ProgressInfo; } }

    /// <summary>
    /// Private so that construction goes only through CreateInstance. The data singleton is the one
    /// that receives the app id.
    /// </summary>
    SoftUpdates(string iAppId)
    {
        SoftUpdatesConfig.CreateInstance();
        SoftUpdatesData.CreateInstance(iAppId);
    }
    
    //不做任何更新操作，仅做比对
    public void CheckPatch(string iNodeId, NodeType iNodeType, Action<bool> iFinishCallBack, int iResendTime = RESEND_TIME, float iTimeout = TIMEOUT)
    {
        // On rejection the finish callback is never invoked, so a caller waiting on it gets no
        // answer.
        if (_isWorking)
        {
            Debug.LogWarning("UpdateNode is handle, can't jump the queue.");
            return;
        }

        _isWorking = true;
        SoftUpdatesData.Instance.Init(iNodeId, iNodeType, iResendTime, iTimeout);

        // The null argument gives this final step nothing after it.
        SoftUpdatesTask updateEnd = new UpdateEnd(null);
        updateEnd.OnUpdateFinish += (object[] iParmas) =>
        {
            // The result is captured before Init() is called again, so the value handed to the
            // callback is this run's.
            bool _isNeedUpdate = SoftUpdatesData.Instance.IsNeedUpdate;
            SoftUpdatesData.Instance.Init();

            _isWorking = false;
            if (iFinishCallBack != null) iFinishCallBack(_isNeedUpdate);
        };

        // This chain only checks the server, fetches node info and compares MD5. It has no list,
        // download, delete or write steps.
        CheckSoftUpdatesServer checkServer = new CheckSoftUpdatesServer(
            new RequestNodeInfo(
                new CompareNodeMd5(
                    updateEnd
                )
            )
        );
        // The finish parameters are ignored here, unlike in UpdateNode, which logs them.
        checkServer.OnUpdateFinish += (object[] iParmas) => { updateEnd.Start(); };
        checkServer.Start();
    }

    /// <summary>
    /// 更新节点
    /// </summary>
    /// <param name="nodeName">节点</param>
    /// <param name="nodeType">节点类型</param>
    /// <param name="resendTime">失败时重试次数</param>
    /// <param name="timeout">下载超时时间</param>
    /// <param name="finishEvent">完成事件</param>
    public void UpdateNode(string nodeName, NodeType nodeType, int resendTime = RESEND_TIME, float timeout = TIMEOUT, Action<bool> finishEvent = null)
    {
        if (_isWorking)
        {
            Debug.LogWarning("UpdateNode is handle, can't jump the queue.");
            return;
        }

        _isWorking = true;
        // All steps of the chain read their node id, type, retries and timeout from the data
        // singleton set here. A new Init from another run would overwrite them, which the busy
        // flag prevents.
        SoftUpdatesData.Instance.Init(nodeName, nodeType, resendTime, timeout);

        SoftUpdatesTask updateEnd = new UpdateEnd(null);
        updateEnd.OnUpdateFinish += (object[] iParmas) =>
        {
            // Success is judged only by an empty Error string on the shared data. A null Error
            // also counts as success.
            if (string.IsNullOrEmpty(SoftUpdatesData.Instance.Error))
            {
                _isSuccess = true;
                Debug.Log(string.Format("SoftUpdates success! NodeID: {0}({1})", SoftUpdatesData.Instance.NodeId, SoftUpdatesData.Instance.NodeType));
            }
            else
            {
                _isSuccess = false;
                Debug.Log(string.Format("SoftUpdates fail! NodeID: {0}({1}), error: \n{2}", SoftUpdatesData.Instance.NodeId, SoftUpdatesData.Instance.NodeType, SoftUpdatesData.Instance.Error));
            }

            // The reset comes after the log lines because those lines read NodeId, NodeType and
            // Error from the same data.
            SoftUpdatesData.Instance.Init();

            _isWorking = false;
            if (finishEvent != null) finishEvent(_isSuccess);
        };

        //Request: Node list
        CheckSoftUpdatesServer checkServer = new CheckSoftUpdatesServer(
            new RequestNodeInfo (
                new CompareNodeMd5(
                    new LoadLocalNodeList(
                        new RequestNodeList(
                            new CompareFileMd5(
                                new RequestAndWriteNodeAssets(
                                    new DeleteNodeAssets(
                                        new WriteNodeListAndMd5(updateEnd)
                                    )
                                )
                            )
                        )
                    )
                )
            )
        );
        // Anything the server check step passes back is logged as a warning. After that the end
        // step is started.
        checkServer.OnUpdateFinish += 
            (object[] iParmas) => 
            {
                if (iParmas != null && iParmas.Length > 0)
                {
                    foreach (object item in iParmas)
                    {
                        Debug.LogWarning(item);
                    }
                }
                updateEnd.Start();
            };
        checkServer.Start();
    }

    /// <summary>
    /// 获取更新所需文件大小,大小统一单位为B
    /// </summary>
    /// <param name="nodeName">节点</param>
    /// <param name="nodeType">节点类型</param>
    /// <param name="finishEvent">完成事件</param>
    /// <param name="resendTime">失败时重试次数</param>
    /// <param name="timeout">下载超时时间</param>
	public void CheckDownloadSize(string nodeName, NodeType nodeType, Action<bool> finishEvent = null,int resendTime = RESEND_TIME, float timeout = TIMEOUT)
    {
        if (_isWorking)
        {
            Debug.LogWarning ("UpdateNode is handle, can't jump the queue.");
            return;
        }

        _isWorking = true;
        // The chain mirrors UpdateNode up to CompareFileMd5, but it ends in a CheckDownloadSize
        // step instead of the download, delete and write steps.
        SoftUpdatesData.Instance.Init(nodeName, nodeType, resendTime, timeout);

        SoftUpdatesTask updateEnd = new UpdateEnd(null);
        updateEnd.OnUpdateFinish += (object[] iParmas) =>
        {
            if (string.IsNullOrEmpty(SoftUpdatesData.Instance.Error))
            {
                _isSuccess = true;
                Debug.Log(string.Format("SoftUpdates success! NodeID: {0}({1})", SoftUpdatesData.Instance.NodeId, SoftUpdatesData.Instance.NodeType));
            }
            else
            {
                _isSuccess = false;
                Debug.Log(string.Format("SoftUpdates fail! NodeID: {0}({1}), error: \n{2}", SoftUpdatesData.Instance.NodeId, SoftUpdatesData.Instance.NodeType, SoftUpdatesData.Instance.Error));
            }

            // No Init() call is made here, unlike in UpdateNode, so SoftUpdatesData still holds
            // this run's state when the callback fires.
            _isWorking = false;
            if (finishEvent != null) finishEvent(_isSuccess);
        };

        //Request: Node list
        CheckSoftUpdatesServer checkServer = new CheckSoftUpdatesServer(
            new RequestNodeInfo (
                new CompareNodeMd5(
                    new LoadLocalNodeList(
                        new RequestNodeList(
                            new CompareFileMd5(
                                    new CheckDownloadSize(
                                        updateEnd
                                    )
                            )
                        )
                    )
                )
            )
        );
        checkServer.OnUpdateFinish += 
            (object[] iParmas) => 
            {
                if (iParmas != null && iParmas.Length > 0)
                {
                    foreach (object item in iParmas)
                    {
                        Debug.LogWarning(item);
                    }
                }
                updateEnd.Start();
            };
        checkServer.Start();
    }

    /// <summary>
    /// Tries the local copy first and goes to the network only when the local bytes are null. A
    /// null result from the network is logged and still passed to iGetBytes.
    /// </summary>
    public void LoadBinaryAsset(string iFileSubPath, Action<byte[]> iGetBytes, string iNodeId, NodeType iNodeType)
    {
        Action<TeldatiaWWW> _getWebHttpHelper = (TeldatiaWWW iWebHttpHelper) =>
        {
            if(iWebHttpHelper.bytes == null)  {
                Debug.LogWarning(string.Format("Load a file({0}) fail.", iFileSubPath));
            }
            iGetBytes(iWebHttpHelper.bytes);
        };

        Action<TeldatiaWWW> _getLocalHttpHelper = (TeldatiaWWW iHttpHelper) =>
        {
            if (iHttpHelper.bytes != null)
            {
                iGetBytes(iHttpHelper.bytes);
                return;
            }

            LoadAssetWWW(iFileSubPath, _getWebHttpHelper, iNodeId, iNodeType);
        };

        LoadAssetLocal(iFileSubPath, _getLocalHttpHelper);
    }
    /// <summary>
    /// Here the local result counts as missing only when its text equals string.Empty, rather than
    /// when it is null.
    /// </summary>
    public void LoadTextAsset(string iFileSubPath, Action<string> finishEvent, string iNodeId, NodeType iNodeType)
    {
        Action<TeldatiaWWW> _getLocalHttpHelper = (TeldatiaWWW iHttpHelper) =>
        {
            if (iHttpHelper.text != string.Empty)
            {
                finishEvent(iHttpHelper.text);
                return;
            }

            LoadAssetWWW(iFileSubPath, (TeldatiaWWW iWebHttpHelper) =>
            {
                if (iWebHttpHelper.text == string.Empty)
                {
                    Debug.LogWarning(string.Format("Load a file({0}) fail.", iFileSubPath));
                }
                finishEvent(iWebHttpHelper.text);
            }, iNodeId, iNodeType);
        };

        LoadAssetLocal(iFileSubPath, _getLocalHttpHelper);
    }
    /// <summary>
    /// Uses the same local-then-network order as LoadBinaryAsset, keyed on whether the texture is
    /// null.
    /// </summary>
    public void LoadImageAsset(string iFileSubPath, Action<Texture> iGetTexture, string iNodeId, NodeType iNodeType)
    {
        Action<TeldatiaWWW> _getWebHttpHelper = (TeldatiaWWW iWebHttpHelper) =>
        {
            if (iWebHttpHelper.texture == null)
            {
                Debug.LogWarning(string.Format("Load a file({0}) fail.", iFileSubPath));
            }
            iGetTexture(iWebHttpHelper.texture);
        };

        Action<TeldatiaWWW> _getLocalHttpHelper = (TeldatiaWWW iHttpHelper) =>
        {
            if (iHttpHelper.texture != null)
            {
                iGetTexture(iHttpHelper.texture);
                return;
            }	

            LoadAssetWWW(iFileSubPath, _getWebHttpHelper, iNodeId, iNodeType);
        };

        LoadAssetLocal(iFileSubPath, _getLocalHttpHelper);
    }
    /// <summary>
    /// Uses the same local-then-network order, keyed on whether the AudioClip is null.
    /// </summary>
    public void LoadAudioAsset(string iFileSubPath, Action<AudioClip> iGetAudioClip, string iNodeId, NodeType iNodeType)
    {
        Action<TeldatiaWWW> _getWebHttpHelper = (TeldatiaWWW iWebHttpHelper) =>
        {
            if (iWebHttpHelper.audioClip == null)
            {
                Debug.LogWarning(string.Format("Load a file({0}) fail.", iFileSubPath));
            }
            iGetAudioClip(iWebHttpHelper.audioClip);
        };

        Action<TeldatiaWWW> _getLocalHttpHelper = (TeldatiaWWW iHttpHelper) =>
        {
            if (iHttpHelper.audioClip != null)
            {
                iGetAudioClip(iHttpHelper.audioClip);
                return;
            }

            LoadAssetWWW(iFileSubPath, _getWebHttpHelper, iNodeId, iNodeType);
        };

        LoadAssetLocal(iFileSubPath, _getLocalHttpHelper);
    }
    /// <summary>
    /// Uses the same local-then-network order, keyed on whether the AssetBundle is null.
    /// </summary>
    public void LoadAssetBundle(string iFileSubPath, Action<AssetBundle> iGetAssetBundle, string iNodeId, NodeType iNodeType)
    {
        Action<TeldatiaWWW> _getWebHttpHelper = (TeldatiaWWW iWebHttpHelper) =>
        {
            if (iWebHttpHelper.assetBundle == null)
            {
                Debug.LogWarning(string.Format("Load a file({0}) fail.", iFileSubPath));
            }
            iGetAssetBundle(iWebHttpHelper.assetBundle);
        };

        Action<TeldatiaWWW> _getLocalHttpHelper = (TeldatiaWWW iHttpHelper) =>
        {
            if (iHttpHelper.assetBundle != null)
            {
                iGetAssetBundle(iHttpHelper.assetBundle);
                return;
            }

            LoadAssetWWW(iFileSubPath, _getWebHttpHelper, iNodeId, iNodeType);
        };

        LoadAssetLocal(iFileSubPath, _getLocalHttpHelper);
        
    }

    /// <summary>
    /// This method shares the busy flag with the update operations. While one is running, the
    /// callback gets a new TeldatiaWWW for the path that has not been sent, and no request is made.
    /// </summary>
    void LoadAssetWWW(string iFileSubPath, Action<TeldatiaWWW> iGetAttpHelper, string iNodeId, NodeType iNodeType, int iResendTime = 1, float iTimeout = 1f)
    {
        if (_isWorking)
        {
            Debug.LogWarning("LoadAsset is handle, can't jump the queue.");
            iGetAttpHelper(new TeldatiaWWW(iFileSubPath));
            return;
        }

        _isWorking = true;
        // Init stores the node and the short retry and timeout values, so the server check and
        // node info steps use them.
        SoftUpdatesData.Instance.Init(iNodeId, iNodeType, iResendTime, iTimeout);

        SoftUpdatesTask updateEnd = new UpdateEnd(null);
        updateEnd.OnUpdateFinish += (object[] iParmas) =>
        {
            // The flag is cleared before the asset request is built, so another operation can
            // start while this download is still pending.
            _isWorking = false;
            TeldatiaWWW _httpHelper = SoftUpdatesConfig.Instance.PostRequestNodeAsset(iFileSubPath);
            _httpHelper.Send(() =>
            {
                iGetAttpHelper(_httpHelper);
            });
            // Init() is called after Send returns, not inside the completion callback.
            SoftUpdatesData.Instance.Init();
        };

        // Only the server check and node info steps run before the asset request. No MD5
        // comparison happens for single asset loads.
        CheckSoftUpdatesServer checkServer = new CheckSoftUpdatesServer(
            new RequestNodeInfo(updateEnd)
        );
        checkServer.OnUpdateFinish += 
            (object[] iParmas) =>
            {
                updateEnd.Start();
            };
        checkServer.Start();
    }

    /// <summary>
    /// Builds the local-read helper from the config and hands it to finishEvent once Send
    /// completes, whatever the read produced.
    /// </summary>
    void LoadAssetLocal(string iFileSubPath, Action<TeldatiaWWW> finishEvent)
    {
        TeldatiaWWW _httpHelper = SoftUpdatesConfig.Instance.PostLoadLocalNodeAsset(iFileSubPath);
        _httpHelper.Send(() => { finishEvent(_httpHelper); });
    }

    /// <summary>
    /// Uses the same pattern as LoadAssetLocal, but the helper comes from PostLoadLocalNodeList for
    /// the given node id.
    /// </summary>
    void LoadUpdateList(string nodeID, Action<TeldatiaWWW> finishEvent)
    {
        TeldatiaWWW _httpHelper = SoftUpdatesConfig.Instance.PostLoadLocalNodeList(nodeID);
        _httpHelper.Send(() => { finishEvent(_httpHelper); });
    }
}
