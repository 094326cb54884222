/*
 * Loads character models, registers them under numeric slot keys and places them in the scene,
 * lobby slots or caller-supplied parents. Battle models go into m_CharacterModelList with a
 * matching CheckPoint in m_RoleCheckList, both keyed by player and order; lobby models go into the
 * five-slot m_LobbyModelAry. TgtLoadModelCount counts requested loads and LoadCompleteModelCount
 * counts finished ones, so IsModelLoadComplate reports when every requested load has finished.
 * ResetPos, ResetPosLobby and ReleaseAllModel then position, reset or destroy what was registered.
 * The UI-preview loaders set up renderers and animators and, where asked, move the model to the UI
 * layer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// キャラの3Dモデルを管理するクラス
/// </summary>
public class ModelManager : MonoSingleton<ModelManager>
{
    /// <summary>
    /// Cached in Start; ResetPos reads the scene positions through it, so ResetPos must not run
    /// before Start.
    /// </summary>
    private SceneManager m_SceneManager;
    /// <summary>
    /// Raised once per finished load; compared with TgtLoadModelCount by IsModelLoadComplate, and
    /// both are reset to zero by ReleaseAllModel.
    /// </summary>
    public int LoadCompleteModelCount;
    public int TgtLoadModelCount;

    // Use this for initialization
    void Start()
    {
        m_SceneManager = MonoSingleton<SceneManager>.Instance;
    }

    /// <summary>
    /// プレイヤー人数、チーム、ロード・リストオーダー
    /// </summary>
    public void LoadModel(int _Player, int _Team, int _Order, string _ModelName, Action finishEvent = null)
    {
        // The target is raised before loading. LoadModelPrefab runs synchronously and raises the
        // complete count, so by the time finishEvent fires the two counters match again.
        TgtLoadModelCount++;
        LoadModelPrefab(_Player, _Team, _Order, _ModelName);
        if (finishEvent != null)
        {
            finishEvent();
        }
    }

    private void LoadModelPrefab(int player, int team, int order, string modelName)
    {
        string Path = "CharacterModel/";
        // The prefab lives in a folder named after the model, so "Knight" resolves to
        // "CharacterModel/Knight/Knight".
        var prefab = ResourceManager.Instance.LoadAsset(string.Format("{0}{1}/{1}", Path, modelName));
        GameObject model = Instantiate(prefab) as GameObject;
        GameObject LobbyModel = model;
        // Tags the clone with its player, team and order to make it identifiable in the hierarchy.
        LobbyModel.name = (LobbyModel.name) + "( Player " + player + " Team " + team + " Character " + order + " )";
        // Parenting under this manager is what lets ReleaseAllModel destroy the model later by
        // walking this transform's children.
        model.transform.SetParent(transform);
        // Player 0 uses the order itself as its key and any other player is offset by 5. For
        // example, player 1 with order 2 gets key 7. SortedDictionary.Add throws on a key that
        // already exists, so each player and order pair can be loaded only once until
        // ReleaseAllModel clears the lists.
        m_CharacterModelList.Add(player == 0 ? order : 5 + order, model);
        CheckPoint CurCheckPoint = new CheckPoint();
        CurCheckPoint.isAtkFlag = false;
        CurCheckPoint.isHitFlag = false;
        CurCheckPoint.isExitFlag = false;
        // The CheckPoint uses the same key as the model, so both dictionaries stay aligned slot
        // for slot.
        m_RoleCheckList.Add(player == 0 ? order : 5 + order, CurCheckPoint);
        LoadCompleteModelCount++;
    }

    /// <summary>
    /// プレイヤー人数、チーム、ロード・リストオーダー
    /// </summary>
    IEnumerator LoadModelCoroutine(int _Player, int _Team, int _Order, string _ModelName, Action finishEvent)
    {
        bool waiting1 = true;
        // The model is a streamed level named after the model. The callback clears the flag so the
        // loop below yields one frame at a time until loading finishes.
        ResourceManager.Instance.LoadLevelAsync(_ModelName, true, () => {
            waiting1 = false;
        });
        while (waiting1)
            yield return null;
        // The loaded level's object may not be findable right away, so this polls every 0.01
        // seconds until GameObject.Find locates an object with exactly that name.
        GameObject model = GameObject.Find(_ModelName);
        while (model == null)
        {
            yield return new WaitForSeconds(0.01f);
            model = GameObject.Find(_ModelName);
        }

        GameObject LobbyModel = model;
        // Renaming means a later Find for the same model name no longer matches this object.
        LobbyModel.name = (LobbyModel.name) + "( Player " + _Player + " Team " + _Team + " Character " + _Order + " )";
        model.transform.SetParent(transform);
        m_CharacterModelList.Add((_Player == 0 ? _Order : 5 + _Order), model);
        CheckPoint CurCheckPoint = new CheckPoint();
        CurCheckPoint.isAtkFlag = false;
        CurCheckPoint.isHitFlag = false;
        CurCheckPoint.isExitFlag = false;
        m_RoleCheckList.Add(_Player == 0 ? _Order : 5 + _Order, CurCheckPoint);
        LoadCompleteModelCount++;
        if (finishEvent != null)
        {
            finishEvent();
        }
    }

    public bool IsModelLoadComplate()
    {
        // True when every requested load has completed, including the case where nothing was
        // requested (both zero).
        if (LoadCompleteModelCount == TgtLoadModelCount)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Lobby slots indexed by order, so valid orders are 0 to 4.
    /// </summary>
    public GameObject[] m_LobbyModelAry = new GameObject[5];

    /// <summary>
    /// キャラクターをロードしてロード後にLobbyモードの人数、オーダー
    /// </summary>
    public void LoadModelLobby(int _Order, string _ModelName)
    {
        TgtLoadModelCount++;
        StartCoroutine(LoadModelLobbyCoroutine(_Order, _ModelName));
    }

    /// <summary>
    /// ローディングコルーチン
    /// </summary>
    IEnumerator LoadModelLobbyCoroutine(int _Order, string _ModelName)
    {
        // If no level with this name can be loaded, nothing is placed, but the complete count is
        // still raised below so IsModelLoadComplate does not wait on it forever.
        if (Application.CanStreamedLevelBeLoaded(_ModelName))
        {
            bool waiting1 = true;
            ResourceManager.Instance.LoadLevelAsync(_ModelName, true, () => {
                waiting1 = false;
            });
            while (waiting1)
                yield return null;
            GameObject model = GameObject.Find(_ModelName);
            Debug.Log(_ModelName);
            GameObject LobbyModel = model;
            // The order suffix stops later Finds for the same name from returning this instance.
            LobbyModel.name = (LobbyModel.name) + "( Order " + _Order + " )";
            m_LobbyModelAry[_Order] = model;
        }
        LoadCompleteModelCount++;
    }
    public enum FxList
    {
        FW_Beaten_001 ,
        FL_Explode_001 ,
    }
    public SortedDictionary<int, GameObject> m_CharacterModelList = new SortedDictionary<int, GameObject>();
    public SortedDictionary<int,CheckPoint> m_RoleCheckList = new SortedDictionary<int, CheckPoint>();

    /// <summary>
    /// モデルをロードして位置をセットする
    /// </summary>
    public void LoadModelAndSetPosition(string _ModelName, Transform _Transform)
    {
        StartCoroutine(LoadModeAndSetPositionCoroutine(_ModelName, _Transform));
    }

    IEnumerator LoadModeAndSetPositionCoroutine(string _ModelName, Transform _Transform)
    {
        if (Application.CanStreamedLevelBeLoaded(_ModelName))
        {
            bool waiting1 = true;
            ResourceManager.Instance.LoadLevelAsync(_ModelName, true, () => {
                waiting1 = false;
            });
            while (waiting1)
                yield return null;
            GameObject model = GameObject.Find(_ModelName);
            // The suffix keeps later lookups of the same name from returning this already-placed
            // model.
            model.name = model.name + "( Team Edit )";
            model.transform.SetParent(_Transform);
            // Only the position is reset; rotation and scale stay as the loaded level left them.
            model.transform.localPosition = new Vector3(0, 0, 0);
        }
    }

    /// <summary>
    /// Lobbyモードの位置をリセットする
    /// </summary>
    public void ResetPosLobby()
    {
        for (int i = 0; i < 5; i++)
        {
            if (m_LobbyModelAry[i] != null)
            {
                m_LobbyModelAry[i].transform.localPosition = new Vector3(0, 0, 0);
                m_LobbyModelAry[i].transform.localRotation = Quaternion.identity;
                // Re-enters the hero state and then triggers Idle on the first Animator found
                // under each model.
                m_LobbyModelAry[i].GetComponentInChildren<Animator>().SetBool("Hero_In", true);
                m_LobbyModelAry[i].GetComponentInChildren<Animator>().SetTrigger("Idle");
            }
        }
    }

    /// <summary>
    /// ResetPos
    /// </summary>
    public void ResetPos(bool IsServer)
    {
        foreach (var Model in m_CharacterModelList.Values)
        {
            // Every registered model is first moved 20 units down. Only keys 0 and 5 are moved
            // back to scene positions below, so any other slot stays lowered.
            Model.transform.position += new Vector3(0, -20, 0);
        }
        // Key 5 is order 0 of the second player, following the 5 + order scheme in
        // LoadModelPrefab. Both keys 0 and 5 must exist, or the indexer throws.
        const int playerKey = 5;
        if (IsServer == true)
        {
            // Spot 0 faces 90° and spot 1 faces 270°. The server puts its own model (key 0) on
            // spot 0, while the client mirrors this so each side sees itself on the other spot.
            m_CharacterModelList[0].transform.position = m_SceneManager.GetComponentInChildren<SceneRoot>().m_Scenepos[0].position;
            m_CharacterModelList[0].transform.rotation = Quaternion.Euler(0, 90, 0);
            m_CharacterModelList[playerKey].transform.position = m_SceneManager.GetComponentInChildren<SceneRoot>().m_Scenepos[1].position;
            m_CharacterModelList[playerKey].transform.rotation = Quaternion.Euler(0, 270, 0);
            return;
        }
        if (IsServer == false)
        {
            m_CharacterModelList[0].transform.position = m_SceneManager.GetComponentInChildren<SceneRoot>().m_Scenepos[1].position;
            m_CharacterModelList[0].transform.rotation = Quaternion.Euler(0, 270, 0);
            m_CharacterModelList[playerKey].transform.position = m_SceneManager.GetComponentInChildren<SceneRoot>().m_Scenepos[0].position;
            m_CharacterModelList[playerKey].transform.rotation = Quaternion.Euler(0, 90, 0);
        }
    }

    /// <summary>
    /// モデルをすべて消す
    /// </summary>
    public void ReleaseAllModel()
    {
        LoadCompleteModelCount = 0;
        TgtLoadModelCount = 0;
        m_CharacterModelList.Clear();
        m_RoleCheckList.Clear();
        // Destroys every child of this manager, which covers the models parented here by
        // LoadModelPrefab and LoadModelCoroutine.
        foreach (Transform _child in transform)
        {
            Destroy(_child.gameObject);
        }
        //Lobby Delete.
        foreach (GameObject Obj in m_LobbyModelAry)
        {
            Destroy(Obj);
        }
    }

    /// <summary>
    /// モデルをロードして位置をセットしてスケールセットして回転してホームにつける
    /// </summary>
    public GameObject LoadModelAndSetPositionAndAndSetScaleAndRotate(string _ModelName, Transform _Transform, Vector3 _Scale, Vector3 _Rotate)
    {
        // Same folder layout as LoadModelPrefab, with the prefab named after its own folder.
        var Path = "CharacterModel/" + _ModelName + "/";
        var prefab = ResourceManager.Instance.LoadAsset(Path + _ModelName);
        GameObject model = Instantiate(prefab) as GameObject;
        // SetParent keeps world scale by default and so rewrites localScale. Saving it first and
        // restoring it afterwards keeps the prefab's own scale. _Scale is not applied.
        var BufScale = model.transform.localScale;
        model.transform.SetParent(_Transform);
        model.transform.localPosition = Vector3.zero;
        model.transform.localScale = BufScale;
        model.transform.localRotation = Quaternion.Euler(_Rotate);
        // Cuts animation cost while off screen; the renderer lines below also turn off shadow
        // casting, shadow receiving and light probes.
        model.GetComponentInChildren<Animator>().cullingMode = AnimatorCullingMode.CullUpdateTransforms;
        var ChangeMtrl = model.GetComponentInChildren<SkinnedMeshRenderer>();
        ChangeMtrl.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        ChangeMtrl.receiveShadows = false;
        ChangeMtrl.useLightProbes = false;
        return model;
    }

    /// <summary>
    /// モデルをロードして位置をセットしてホームにつける
    /// </summary>
    public void LoadModelAndSetPositionAndSetHeroInAndSetScaleAndRotate(string _ModelName, Transform _Transform, Vector3 _Scale, Vector3 _Rotate, bool isChangeLayer)
    {
        // Stops any earlier load started under this routine's name, then starts a new one.
        StopCoroutine("LoadModelPrefabAndSet");
        StartCoroutine(LoadModelPrefabAndSet(_ModelName, _Transform, _Scale, _Rotate, isChangeLayer));
    }

    /// <summary>
    /// モデルをロード
    /// </summary>
    void LoadModelPrefab(string _ModelID, Transform _TargetTransform, Vector3 _Scale, Vector3 _Rotate)
    {
        var Path = "CharacterModel/" + _ModelID + "/";
        var prefab = ResourceManager.Instance.LoadAsset(Path + _ModelID);
        GameObject NewCharacterModel = Instantiate(prefab) as GameObject;
        var BufScale = NewCharacterModel.transform.localScale;
        NewCharacterModel.transform.SetParent(_TargetTransform);
        NewCharacterModel.transform.localPosition = Vector3.zero;
        NewCharacterModel.transform.localScale = BufScale;
        NewCharacterModel.transform.localRotation = Quaternion.Euler(_Rotate);
        Animator NewCharacterModelAnimator = NewCharacterModel.GetComponentInChildren<Animator>();
        // Hero_In is set only if the model is already active; LoadModelPrefabAndSet waits for
        // activation instead.
        if (NewCharacterModel.activeInHierarchy)
        {
            NewCharacterModelAnimator.SetBool("Hero_In", true);
        }
        NewCharacterModelAnimator.cullingMode = AnimatorCullingMode.CullUpdateTransforms;
        var ChangeMtrl = NewCharacterModel.GetComponentInChildren<SkinnedMeshRenderer>();
        ChangeMtrl.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        ChangeMtrl.receiveShadows = false;
        ChangeMtrl.useLightProbes = false;
    }

    /// <summary>
    /// コルーチンでモデルをロードして設定
    /// </summary>
    IEnumerator LoadModelPrefabAndSet(string _ModelID, Transform _TargetTransform, Vector3 _Scale, Vector3 _Rotate, bool isChangeLayer)
    {
        var Path = "CharacterModel/" + _ModelID + "/";
        var prefab = ResourceManager.Instance.LoadAsset(Path + _ModelID);
        GameObject NewCharacterModel = Instantiate(prefab) as GameObject;
        var BufScale = NewCharacterModel.transform.localScale;
        NewCharacterModel.transform.SetParent(_TargetTransform);
        NewCharacterModel.transform.localPosition = Vector3.zero;
        NewCharacterModel.transform.localScale = BufScale;
        NewCharacterModel.transform.localRotation = Quaternion.Euler(_Rotate);
        Animator NewCharacterModelAnimator = NewCharacterModel.GetComponentInChildren<Animator>();
        // Waits frame by frame until the model and all its parents are active, so the renderer
        // setup and the Hero_In flag are applied to a live object.
        while (!NewCharacterModel.activeInHierarchy)
        {
            yield return null;
        }
        NewCharacterModelAnimator.cullingMode = AnimatorCullingMode.CullUpdateTransforms;
        var ChangeMtrl = NewCharacterModel.GetComponentInChildren<SkinnedMeshRenderer>();
        ChangeMtrl.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        ChangeMtrl.receiveShadows = false;
        ChangeMtrl.useLightProbes = false;
        if (isChangeLayer)
        {
            // Changes only the descendants of the target transform, which include the new model;
            // the target's own layer is left as it is.
            ChangeLayersRecursively(_TargetTransform, "UI");
        }
        NewCharacterModelAnimator.SetBool("Hero_In", true);
    }

    /// <summary>
    /// モデルをロードしてモデルの位置を設定する
    /// </summary>
    IEnumerator LoadModeAndSetPositionCoroutine(string _ModelName, Transform _Transform, Vector3 _Scale, Vector3 _Rotate, Action FinAction = null, List<bool> IsCanceledFlagList = null)
    {
        bool waiting1 = true;
        bool IsCanceled = false;
        // The caller's list gains one entry while this load runs, and one entry equal to that
        // value is removed when it ends.
        if (IsCanceledFlagList != null)
        {
            IsCanceledFlagList.Add(IsCanceled);
        }
        ResourceManager.Instance.LoadLevelAsync(_ModelName, true, () =>
        {
            waiting1 = false;
        });
        while (waiting1)
            yield return null;
        GameObject TmpObj = GameObject.Find(_ModelName);
        // In the cancelled case the found object is destroyed and FinAction is skipped below.
        if ((IsCanceledFlagList != null) &&
            (IsCanceled == true))
        {
            Destroy(TmpObj);
        }
        else
        {
            TmpObj.name += "( Team Edit )";
            var BufScale = TmpObj.transform.localScale;
            TmpObj.transform.SetParent(_Transform);
            TmpObj.transform.localPosition = Vector3.zero;
            TmpObj.transform.localRotation = Quaternion.Euler(_Rotate);
            TmpObj.transform.localScale = BufScale;
            // The null check stops the wait if the object is destroyed while the routine is
            // waiting.
            while ((TmpObj != null) && (!TmpObj.activeInHierarchy))
            {
                yield return null;
            }
            Animator ObjAnimator = TmpObj.GetComponentInChildren<Animator>();
            ObjAnimator.cullingMode = AnimatorCullingMode.CullUpdateTransforms;
            ObjAnimator.SetTrigger("Hero_In");
            // A model placed under a UI-layer parent is moved, with all of its descendants, to the
            // UI layer so that it renders with that parent.
            if (TmpObj.transform.parent.gameObject.layer == LayerMask.NameToLayer("UI"))
            {
                ChangeLayer(TmpObj);
            }
            var ChangeMtrl = TmpObj.GetComponentInChildren<SkinnedMeshRenderer>();
            ChangeMtrl.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            ChangeMtrl.receiveShadows = false;
            ChangeMtrl.useLightProbes = false;
        }
        if (FinAction != null)
        {
            if ((IsCanceledFlagList != null) &&
                (IsCanceled == true))
            {
            }
            else
            {
                FinAction();
            }
        }
        if (IsCanceledFlagList != null)
        {
            IsCanceledFlagList.Remove(IsCanceled);
        }
    }

    /// <summary>
    /// Unlike ChangeLayersRecursively, this sets the object's own layer as well as those of all its
    /// descendants.
    /// </summary>
    private void ChangeLayer(GameObject _Object)
    {
        _Object.layer = LayerMask.NameToLayer("UI");
        foreach (Transform TmpTransformObj in _Object.transform)
        {
            TmpTransformObj.gameObject.layer = LayerMask.NameToLayer("UI");
            if ((TmpTransformObj.childCount > 0))
            {
                ChangeLayer(TmpTransformObj.gameObject);
            }
        }
    }

    /// <summary>
    /// レイヤーを変更
    /// </summary>
    public void ChangeLayersRecursively(Transform trans, string layer)
    {
        // Depth-first over every descendant; the transform passed in keeps its layer.
        foreach (Transform child in trans)
        {
            child.gameObject.layer = LayerMask.NameToLayer(layer);
            ChangeLayersRecursively(child, layer);
        }
    }
}
