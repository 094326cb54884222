/*
 * Forwards asset and scene loads to Unity's Resources and SceneManager after trimming a known
 * extension from the path. The async forms run as coroutines on this singleton and call the given
 * callback once loading finishes, so stopping or destroying this object ends them before any
 * callback runs. IsReady only reports whether Initial was called.
 */
using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// 資源讀取: 路徑可帶副檔名 (.prefab, .asset, .xml, .png), 場景名可帶 .unity/.scene.
/// </summary>
public class ResourceManager : MonoSingleton<ResourceManager>
{
    private static readonly string[] m_Extensions = { ".prefab", ".asset", ".xml", ".png", ".unity", ".scene" };

    private bool m_IsReady;

    public bool IsReady { get { return m_IsReady; } }

    public void Initial()
    {
        m_IsReady = true;
    }

    public Object LoadAsset(string _path)
    {
        return Resources.Load(StripExtension(_path));
    }

    public T LoadAsset<T>(string _path) where T : Object
    {
        return Resources.Load<T>(StripExtension(_path));
    }

    public Coroutine LoadAssetAsyc(string _path, Action<Object> _finishAction, Type _type = null)
    {
        // A null type falls back to Object, so any asset at that path matches.
        return StartCoroutine(LoadAssetProcess(StripExtension(_path), _finishAction, _type ?? typeof(Object)));
    }

    public Coroutine LoadAssetAsyc<T>(string _path, Action<Object> _finishAction) where T : Object
    {
        return LoadAssetAsyc(_path, _finishAction, typeof(T));
    }

    public Coroutine LoadLevelAsync(string _name, bool _isAdditive = true, Action callback = null)
    {
        return StartCoroutine(LoadLevelProcess(StripExtension(_name), _isAdditive, callback));
    }

    private IEnumerator LoadAssetProcess(string _path, Action<Object> _finishAction, Type _type)
    {
        ResourceRequest request = Resources.LoadAsync(_path, _type);
        yield return request;
        if (_finishAction != null)
        {
            _finishAction(request.asset);
        }
    }

    private IEnumerator LoadLevelProcess(string _name, bool _isAdditive, Action _callback)
    {
        // Additive is the default, so the new scene is added to the open ones unless false is
        // passed.
        yield return UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(_name,
            _isAdditive ? UnityEngine.SceneManagement.LoadSceneMode.Additive : UnityEngine.SceneManagement.LoadSceneMode.Single);
        if (_callback != null)
        {
            _callback();
        }
    }

    private static string StripExtension(string _path)
    {
        foreach (string extension in m_Extensions)
        {
            // Only the first matching suffix in list order is removed, ignoring case:
            // "UI/Panel.Prefab" becomes "UI/Panel". A path with no listed suffix passes through
            // unchanged.
            if (_path.EndsWith(extension, StringComparison.OrdinalIgnoreCase))
            {
                return _path.Substring(0, _path.Length - extension.Length);
            }
        }
        return _path;
    }
}
