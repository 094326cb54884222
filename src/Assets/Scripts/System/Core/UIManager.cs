/*
 * Manages the UI scenes: it chooses the display language and its font, keeps the UILoading scene's
 * object as a child, and swaps other UI scenes in and out additively through ResourceManager.
 * Awake must run before Start, because Start's language setup reads the player, parser and font
 * collection that Awake assigns. LoadUI clears the lobby, battle and farm scenes with Release
 * before loading the target scene, and it keeps m_IsLoadComplete false until the load ends.
 * LoadLevelAndUI first loads a level through SceneManager.Instance, then loads a UI scene, then
 * fades out the loading screen.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

/// <summary>
/// 各個UI場景切換管理器
/// </summary>
public partial class UIManager : MonoSingleton<UIManager>
{
    public enum UIList
    {
        None = 0,

        UILobby,

        UIBattle,

        UILoading,

        UIFarm,
        /// <summary>召喚頁面</summary>
        UICapsule,
        UIFriends,
        /// <summary>隊伍編輯頁面</summary>
        UITeamEdit,
        UISingleAndVersus,
        UIRank,
    };

    [Header("Runtime Ref.")]
    public FontCollection fontCollection;           // 字體主要取得方法
    public PageCollection pageCollection;           // 動態取得頁面用

    // Runtime Refsource
    private Player m_Player;
    public UILobby m_UILobby;
    public UIBattle m_UIBattle;
    public UIFarm m_UIFarm;
    public UILoading m_UILoading;

    /// <summary>
    /// This starts true and goes false for each LoadUI call; IsUILoadComplete exposes it so other
    /// code can poll it.
    /// </summary>
    private bool m_IsLoadComplete = true;
    public SystemLanguage m_CurrentLanguage = SystemLanguage.English;

    /// <summary>支援的語系語言檔</summary>
    public LanguageParser m_LanguageParser;
    // 目前語系的字體
    public Font m_CurrentLangFont = null;
    /// <summary>目前實際場景物件的關聯類別</summary>
    public UIList m_CurrentUI;
    // 戰鬥資料 - 語系
    public event Action<UIBattle> m_EventLoadUIBattle;

    public bool isUILoadingRdy
    {
        get
        {
            return m_UILoading != null;
        }
    }

    private void Awake()
    {
        // A UnityEngine.Object converts to true when it exists, so a "CheckMode" object disables
        // this manager; Start then never runs and no field below is set.
        if (GameObject.Find("CheckMode") != false)
        {
            gameObject.SetActive(false);
            return;
        }

        m_Player = Player.Instance;
        m_LanguageParser = new LanguageParser();
        m_LanguageParser.m_UImanager = this;
        fontCollection = Resources.Load<FontCollection>("Prefab/UI/FontCollection");
    }

    private void Start()
    {
        // The language is chosen and its font picked before the parser switches, so the parser
        // reads m_CurrentLanguage and m_CurrentLangFont already set.
        SetLanguage();
        m_LanguageParser.SwitchLanguage();

        LoadUILoading();
    }

    private void OnDestroy()
    {
        m_EventLoadUIBattle = null;
    }

    /// <summary>
    /// 設定顯示語系
    /// </summary>
    public void SetLanguage()
    {
        var data = m_Player.m_LocalData;

        // Unknown means the save holds no language choice, so the device language decides, but
        // only if a system XML exists for it under LanguageData.
        if (data.m_LastSelectLanguage == SystemLanguage.Unknown)
        {
            // 舊的遊戲存檔不會有選擇語系資料，必須透過手機語系去判定
            // 沒有手機語系設定語系，僅有繁中以及簡中有在支援，預設使用英文
            if (ResourceManager.Instance.LoadAsset($"LanguageData/{Application.systemLanguage}/System/{Application.systemLanguage}.xml") as TextAsset == null)
            {
                // No file exists for the device language here, so any Chinese device falls back to
                // ChineseTraditional and every other language falls back to English.
                if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseTraditional)
                {
                    m_CurrentLanguage = SystemLanguage.ChineseTraditional;
                }
                else
                {
                    m_CurrentLanguage = SystemLanguage.English;
                }
            }
            else
            {
                m_CurrentLanguage = Application.systemLanguage;
            }
        }
        else
        {
            m_CurrentLanguage = data.m_LastSelectLanguage;
        }

        // The first font entry for the language wins; with no match the first list entry is used,
        // so the list must hold at least one entry.
        if (fontCollection.fontRefAry.Find(x => x.m_Lang == m_CurrentLanguage) != null)
        {
            m_CurrentLangFont = fontCollection.fontRefAry.Find(x => x.m_Lang == m_CurrentLanguage).font;
        }
        else
        {
            m_CurrentLangFont = fontCollection.fontRefAry[0].font;
        }
    }

    /// <summary>
    /// 切換語系介面
    /// </summary>
    public void SwitchLanguage()
    {
        if (m_LanguageParser == null) return;

        m_LanguageParser.SwitchLanguage();
    }

    /// <summary>
    /// 讀取UI-Loading
    /// </summary>
    public void LoadUILoading()
    {
        ResourceManager.Instance.LoadLevelAsync("UILoading.unity", true, () =>
        {
            // The coroutine is started by its name, so renaming LoadUILoadingFinish would make
            // this call find nothing.
            StartCoroutine("LoadUILoadingFinish");
        });
    }

    IEnumerator LoadUILoadingFinish()
    {
        GameObject TmpObj = null;
        // The object may not exist yet when the load callback fires, so the search repeats every
        // 0.1 seconds and keeps going for as long as it stays missing.
        while (TmpObj == null)
        {
            TmpObj = GameObject.Find("UILoading");
            yield return new WaitForSeconds(0.1f);
        }

        // Parenting the object under this manager ties the loading UI to this manager's object.
        TmpObj.transform.SetParent(transform);
        m_UILoading = TmpObj.GetComponent<UILoading>();
    }

    IEnumerator LoadUILoadingCoroutine()
    {
        bool waiting = true;
        // The callback only clears the flag; the loop below yields one frame at a time until it
        // does.
        ResourceManager.Instance.LoadLevelAsync("UILoading.unity", true, () =>
        {
            waiting = false;
        });
        while (waiting)
        {
            yield return null;
        }

        var ui_load = GameObject.Find("UILoading");
        // Unlike LoadUILoadingFinish, this searches once and leaves m_UILoading as it was if no
        // such object is found.
        if (ui_load != null)
        {
            ui_load.transform.SetParent(transform);
            m_UILoading = ui_load.GetComponent<UILoading>();
        }
        
    }

    /// <summary>
    /// 非同步讀取UI場景
    /// </summary>
    /// <param name="_LoadUITgt"></param>
    public void LoadUI(UIList _LoadUITgt, Action finishEvent = null)
    {
        m_IsLoadComplete = false;
        StartCoroutine(LoadUICoroutine(_LoadUITgt, finishEvent));
    }

    /// <summary>
    /// 非同步讀取場景(UI可以指定)
    /// 該場景讀入後為Hierarchy最末者，讀取該場景的Canvas，並將CanvasRoot設為其父物件
    /// </summary>
    /// <param name="_LoadUITal"></param>
    /// <returns></returns>
    IEnumerator LoadUICoroutine(UIList _LoadUITgt, Action finishEvent = null)
    {
        // Release runs first, so earlier lobby, battle or farm scenes are unloaded before the new
        // scene arrives.
        Release();

        bool waiting = true;
        // The scene file name comes from the enum name, so UIList.UIFarm loads "UIFarm.unity".
        ResourceManager.Instance.LoadLevelAsync(_LoadUITgt + ".unity", true, () =>
        {
            waiting = false;
        });
        while (waiting)
        {
            yield return null;
        }

        // Loading UILoading leaves m_IsLoadComplete false and never calls finishEvent, so a caller
        // waiting on either keeps waiting.
        if (_LoadUITgt != UIList.UILoading)
        {
            m_IsLoadComplete = true;
            if (finishEvent != null)
            {
                finishEvent();
            }
        }


        // 將號並UI紀錄回來
        m_CurrentUI = _LoadUITgt;

        // This runs after the swap, so assets from the released scenes can be freed.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// 設定載入場景戰鬥淡出後的觸發事件
    /// </summary>
    public void SetLoadUIBattleEvent()
    {
        // The event fires only when it has subscribers and a battle UI reference is set.
        if (m_EventLoadUIBattle != null && m_UIBattle != null)
        {
            m_EventLoadUIBattle(m_UIBattle);
        }
    }

    /// <summary>
    /// 判斷場景讀取狀態
    /// </summary>
    /// <returns></returns>
    public bool IsUILoadComplete()
    {
        return m_IsLoadComplete;
    }

    /// <summary>
    /// 釋放UI
    /// </summary>
    public void Release()
    {
        if (m_UILobby != null)
        {
            // The lobby unload uses m_CurrentUI's name, while the battle and farm unloads use
            // fixed names.
            UnityEngine.SceneManagement.SceneManager.UnloadScene(m_CurrentUI.ToString());
            Destroy(m_UILobby.gameObject);
            m_UILobby = null;
        }

        if (m_UIBattle != null)
        {
            UnityEngine.SceneManagement.SceneManager.UnloadScene(UIList.UIBattle.ToString());
            Destroy(m_UIBattle.gameObject);
            m_UIBattle = null;
        }

        if (m_UIFarm != null)
        {
            UnityEngine.SceneManagement.SceneManager.UnloadScene(UIList.UIFarm.ToString());
            Destroy(m_UIFarm.gameObject);
            m_UIFarm = null;
        }
    }


    /// <summary>
    /// 切換語言
    /// </summary>
    /// <param name="_TgtLanguage"></param>
    public void ChangeLanguage(SystemLanguage _TgtLanguage)
    {
    }


    /// <summary>
    /// 讀取場景與UI
    /// </summary>
    /// <param name="levelName">場景名稱</param>
    /// <param name="uiID">目標場景UI</param>
    /// <param name="finishEvent">UI讀取完成後的額外工作流程</param>
    public void LoadLevelAndUI(string levelName, UIList uiID, Action finishEvent = null)
    {
        StartCoroutine(LoadLevel(levelName, uiID, finishEvent));
    }

    IEnumerator LoadLevel(string levelName, UIList uiID, Action finishEvent = null)
    {
        bool waiting = true;

        // When no SceneManager instance exists, the level step is skipped and only the UI loads.
        if (SceneManager.Instance != null)
        {
            SceneManager.Instance.LoadScene(levelName, () =>
            {
                waiting = false;
            });

            while (waiting)
            {
                yield return null;
            }
        }

        waiting = true;
        // Reusing LoadUI means the flag clears only after LoadUICoroutine calls finishEvent, which
        // it does for every target except UILoading.
        LoadUI(uiID, () => { waiting = false; });
        while (waiting)
        {
            yield return null;
        }

        // This needs m_UILoading already set by the earlier UILoading load.
        m_UILoading.LoadingScreenFadeOut();
    }

    #region 連線中載入用loading

    /// <summary>
    /// 秀出連線中要求髙遮罩且不可中斷的小型loading
    /// </summary>
    public void ShowConnectSmallLoading()
    {
        // The guard covers the time before LoadUILoadingFinish has found the loading object.
        if (m_UILoading == null)
        {
            UnityEngine.Debug.LogWarning("無法開啟ShowSmallLoading!");
            return;
        }

        // The message is looked up by key through the current language's text, and both null
        // arguments are passed on to ShowSmallLoading.
        m_UILoading.ShowSmallLoading(LanguageParser.GetText("SmallLoading01"), null, null);
    }

    /// <summary>
    /// 隱藏連線中要求髙遮罩且不可中斷的小型loading
    /// </summary>
    public void HideConnectSmallLoading()
    {
        // This is the same guard as in ShowConnectSmallLoading, so a hide call made before the
        // loading UI exists only logs a warning.
        if (m_UILoading == null)
        {
            UnityEngine.Debug.LogWarning("無法關閉ShowSmallLoading!");
            return;
        }

        m_UILoading.HideSmallLoading();
    }

    #endregion
}
