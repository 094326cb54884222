/*
 * Root of the startup scene. It survives scene loads, keeps the version string and the screen size
 * at wake, and starts the virtual server with the shared singletons. It then waits frame by frame
 * for the player's local data and the loading UI before loading StartPage. Instance points at
 * whichever one woke last.
 */
using System;
using System.Collections;
using UnityEngine;
using Assets.OO.Scripts.Network.VirtualServer;

/// <summary>
/// 場景 GameInitializer 的根物件: 保存版本號與裝置資訊, 啟動離線伺服器後進入 StartPage.
/// </summary>
public class GameInitializer : MonoBehaviour
{
    public static GameInitializer Instance { get; private set; }

    [Header("Editor Param.")]
    [SerializeField]
    private string m_Version = "1.0.0.0";
    public TextureFormat supportTextureFormat;

    [Header("Runtime Param.")]
    public int softUpdateNodeID;

    public event Action eventLogin;

    private Rect m_DeviceOriginalResolution;

    /// <summary>
    /// 版本號 "a.b.c.d"
    /// </summary>
    public string Version
    {
        get { return m_Version; }
        set { m_Version = value; }
    }

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
        // Taken in Awake, before any scene change, so it keeps the screen size the game started
        // with.
        m_DeviceOriginalResolution = new Rect(0f, 0f, Screen.width, Screen.height);
    }

    IEnumerator Start()
    {
        MonoSingleton<VirtualServer>.Instance.Initial(
            MonoSingleton<DataCenter>.Instance,
            MonoSingleton<DataTable>.Instance,
            MonoSingleton<SocketNetManager>.Instance,
            MonoSingleton<ResourceManager>.Instance);

        // 標題畫面一開始就要用玩家存檔 (Player.Start 讀入)
        while (MonoSingleton<Player>.Instance.m_LocalData == null)
        {
            yield return null;
        }

        // StartPage 一開啟就要用 UILoading
        while (!MonoSingleton<UIManager>.Instance.isUILoadingRdy)
        {
            yield return null;
        }

        // Reached only when both waits end; if either never ends, StartPage is never loaded.
        MonoSingleton<ResourceManager>.Instance.LoadLevelAsync("StartPage", false);
    }

    public void TriggerLoginEvent()
    {
        if (eventLogin != null)
        {
            eventLogin();
        }
    }

    public Rect GetDeviceOriginalResolution()
    {
        return m_DeviceOriginalResolution;
    }
}
