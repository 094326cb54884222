/*
 * Drives a shared overlay layer: a black fade screen, a full loading screen with a random tip, a
 * small loading popup, and message, confirm and purchase popups, plus a touch effect and tutorial
 * assets. Each message, confirm or purchase Show method fills texts and fonts, attaches the
 * caller's callbacks as button listeners, fires its animator's "Page_In" trigger, sets its
 * m_isShow flag and registers a bit in _openingUI through OpenUI. The matching Hide method acts
 * only once the animator's current state has finished, then removes listeners, clears the flag and
 * clears the bit through CloseUI. The GraphicRaycaster is enabled exactly while some bit is set.
 * Each of the four fade starters calls StopAllCoroutines first, so starting one fade cancels any
 * running one, and callers poll the Is...Complete methods to learn when it ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class UILoading : MonoBehaviour
{
    #region 宣告區
    #region 編輯器參考 
    /// <summary>
    /// Scene references assigned in the inspector; the Show and Hide methods below assume they are
    /// all set.
    /// </summary>
    [Header("Editor Ref")]
    public Image BlackScreen;
    /// <summary>
    /// Turned on by ShowSmallLoading and ShowCoverMask and off by HideSmallLoading and
    /// CloseCoverMask.
    /// </summary>
    public Image blockScreen;
    /// <summary>
    /// Receives UI clicks for this canvas; OpenUI and CloseUI set it from _openingUI, and
    /// ShowSmallLoading and ShowCoverMask also switch it on directly.
    /// </summary>
    public GraphicRaycaster m_GraphicRaycaster;
    /// <summary>Loading畫面GameObject</summary>
    [Space(10)]
    public GameObject m_LoadingScreenObject;
    /// <summary>Loading畫面提示文字Text元件</summary>
    public Text m_LoadingScreenTipTextComponent;
    /// <summary>提示窗口動畫</summary>
    [Space(10)]
    public Animator m_MsgAnimatorComponent;
    /// <summary>提示窗口文字Text元件</summary>
    public Text m_MsgTextComponent;
    /// <summary>提示重大窗口文字Text元件</summary>
    public Text m_ImportantMsgTextComponent;
    /// <summary>提示窗口確認的動作</summary>
    public Action m_MsgCheckedAction;
    /// <summary>確認視窗動畫</summary>
    [Space(10)]
    public Animator m_CheckMsgAnimatorComponent;
    /// <summary>確認視窗文字Text元件</summary>
    public Text m_CheckMsgTextComponent;
    /// <summary>確認重大視窗文字Text元件</summary>
    public Text m_CheckMsgImportantTextComponent;
    /// <summary>確認視窗確認Button元件</summary>
    public Button m_CheckOKButtonComponent;
    /// <summary>是Button元件</summary>
    public Button m_CheckYesButtonComponent;
    /// <summary>是Button的Text元件</summary>
    public Text m_CheckYesButtonTextComponent;
    /// <summary>否Button元件</summary>
    public Button m_CheckNoButtonComponent;
    /// <summary>否Button的Text元件</summary>
    public Text m_CheckNoButtonTextComponent;
    /// <summary>確認視窗關閉Button元件</summary>
    public Button m_CheckCloseButtonComponent;

    /// <summary>
    /// Set by ShowMsg and cleared by HideMsg; IsClickEscape checks it first, so the message window
    /// has top priority for Escape.
    /// </summary>
    private bool m_isShowMsgWindow;
    /// <summary>
    /// Set by ShowCheckMsg and cleared by HideCheckMsg; checked second by IsClickEscape.
    /// </summary>
    private bool m_isShowCheckWindow;
    /// <summary>
    /// Set by both purchase Show methods and cleared by HidePurchaseMsg; checked third by
    /// IsClickEscape.
    /// </summary>
    private bool m_isShowPurchaseWindow;
    /// <summary>
    /// Shared by the full loading screen and the small loading popup, so it holds whatever the last
    /// show or hide of either one set; while true, IsClickEscape never returns true.
    /// </summary>
    private bool m_isShowLoading;

    /// <summary> 購買選擇窗動畫</summary>
    [Space(10)]
    public Animator m_PurchaseMsgAnimatorComponent;
    /// <summary>購買選擇窗文字Text元件</summary>
    public Text m_PurchaseMsgTextComponent;
    /// <summary>購買選擇窗重大文字Text元件</summary>
    public Text m_PurchaseMsgImportantTextComponent;
    /// <summary>購買選擇窗產品名稱Text元件</summary>
    public Text m_ProductNameTextComponent;
    /// <summary>購買選擇窗金幣購買Button</summary>
    public Button m_PurchaseMsgGoldButtonComponent;
    /// <summary>購買選擇窗金幣Text元件</summary>
    public Text m_PurchaseMsgGoldButtonTextComponent;
    /// <summary>購買選擇窗寶石購買Button元件</summary>
    public Button m_PurchaseMsgEmeraldButtonComponent;
    /// <summary>購買選擇窗寶石Text元件</summary>
    public Text m_PurchaseMsgEmeraldButtonTextComponent;
    /// <summary>購買選擇窗真實貨幣購買Button元件</summary>
    public Button m_PurchaseCashButtonComponent;
    /// <summary>貨幣按鈕字型文字框</summary>
    public Text m_PurchaseCurrencyButtonTextComponent;
    /// <summary>購買選擇窗真實貨幣Text元件</summary>
    public Text m_PurchaseCashButtonTextComponent;
    /// <summary>購買選擇窗關閉Button元件</summary>
    public Button m_PurchaseMsgCloseButtonComponent;

    [Space(10)]
    /// <summary>輸入表示文字</summary>
    public Text m_TextInputMsgText;
    /// <summary>輸入信息確認按鈕</summary>
    public Button m_TextInputCheckBtn;

    /// <summary>小Loading動畫</summary>
    public Animator m_SmallLoadingAnimator;
    /// <summary>小Loading文字Text元件</summary>
    public Text m_SmallLoadingTextComponent;
    /// <summary>小Loading按鈕元件</summary>
    public Button m_SmallLoadingButtonComponent;
    /// <summary>小Loading按鈕Text元件</summary>
    public Text m_SmallLoadingButtonTextComponent;

    /// <summary>切換場景遮罩動畫</summary>
    [Space(10)]
    public Animator m_CoverAnimator;
    #endregion

    #region 一般參考
    /// <summary>
    /// Tuning values set in the inspector.
    /// </summary>
    [Header("Editor Param")]
    /// <summary>亮度淡入淡出速度</summary>
    [Range(0.1f, 3f)]
    public float FadeSpeed;
    /// <summary>Loading提示數量</summary>
    public int m_LoadingTipsCount;
    #endregion

    [SerializeField]
    private GameObject m_CheckMoneyUI;

    #region 觸碰效果
    /// <summary>點擊畫面效果</summary>
    [Space(10)]
    public ParticleSystem m_TouchEffectObj;
    public Camera m_UICamera;
    #endregion

    #region 教學物件
    [Space(10)]
    /// <summary>教學</summary>
    public UITeach m_TeachObj;
    public Animator m_TeachArrowAnimator;
    public GameObject m_TeachDummy;
    /// <summary>
    /// Tutorial strings keyed by text key; loaded together with the tutorial prefab in
    /// LoadTeachResource and read by GetTeachText.
    /// </summary>
    private Dictionary<string, string> m_TeachTextDic;
    #endregion

    /// <summary>
    /// Bit set of the popups now open, built from UIMask flags; it decides whether the
    /// GraphicRaycaster is on.
    /// </summary>
    private UIMask _openingUI = UIMask.None;

    #region public屬性
    /// <summary>
    /// Read-only views of the m_isShow flags for other scripts.
    /// </summary>
    public bool IsShowMsgWindow
    {
        get
        {
            return m_isShowMsgWindow;
        }
    }
    public bool IsShowCheckWindow
    {
        get
        {
            return m_isShowCheckWindow;
        }
    }
    public bool IsShowPurchaseWindow
    {
        get
        {
            return m_isShowPurchaseWindow;
        }
    }
    public bool IsShowLoading
    {
        get
        {
            return m_isShowLoading;
        }
    }
    #endregion

    /// <summary>
    /// Adds the given flag to _openingUI with a bitwise OR, so opening the same popup twice leaves
    /// a single bit. It then turns the GraphicRaycaster on, since the set can no longer be empty,
    /// and logs every flag now set. In that loop the None entry always passes, because any value
    /// AND 0 equals 0.
    /// </summary>
    private void OpenUI(UIMask ui)
    {
        Debug.Log("開啟界面:" + ui);
        _openingUI |= ui;
        m_GraphicRaycaster.enabled = (_openingUI != UIMask.None);

        var log = "";
        foreach (UIMask enumValue in Enum.GetValues(typeof(UIMask)))
            if ((_openingUI & enumValue) == enumValue)
                log += enumValue.ToString() + "/";

        Debug.LogFormat("目前開啟頁面:{0}", log);
    }

    /// <summary>
    /// Removes the flag only when all of its bits are set, using XOR. For example, with Msg and
    /// CheckMsg open (4 | 8 = 12), closing Msg gives 12 &amp; 4 == 4 and then 12 ^ 4 = 8. Closing a
    /// popup that is not open leaves the set unchanged. The raycaster is then recomputed, so it
    /// turns off once nothing remains.
    /// </summary>
    private void CloseUI(UIMask ui)
    {
        Debug.Log("關閉界面:" + ui);
        if ((_openingUI & ui) == ui)
            _openingUI ^= ui;

        var log = "";
        foreach (UIMask enumValue in Enum.GetValues(typeof(UIMask)))
            if ((_openingUI & enumValue) == enumValue)
                log += enumValue.ToString() + "/";


        m_GraphicRaycaster.enabled = (_openingUI != UIMask.None);
        Debug.LogFormat("目前開啟頁面:{0}", log);
    }
    #endregion

    /// <summary>
    /// Starts with the black screen fully transparent and every popup flag cleared.
    /// </summary>
    private void Start()
    {
        BlackScreen.color = new Color(0, 0, 0, 0);
        m_isShowMsgWindow = false;
        m_isShowCheckWindow = false;
        m_isShowPurchaseWindow = false;
        m_isShowLoading = false;
    }

    private void Update()
    {
        
    }

    /// <summary>
    /// 是否檢按下ESC按鈕
    /// </summary>
    /// <returns></returns>
    public bool IsClickEscape()
    {
        // Only the key-down frame counts. The branches are tried from the message window down to
        // the purchase window, so only the first open popup reacts to one press.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (m_isShowMsgWindow)
            {
                // During the tutorial, Escape does not close the message, but it is still consumed
                // because the method returns false.
                if (MonoSingleton<Player>.Instance.m_TutorialProgress == TutorialProgress.TutorialProgressComplete)
                {
                    if (m_MsgCheckedAction != null)
                    {
                        // The callback is run and cleared here, so the HideMsg call that follows
                        // finds it null and does not run it a second time.
                        m_MsgCheckedAction();
                        m_MsgCheckedAction = null;
                    }
                    HideMsg();
                }

                return false;
            }
            else if (m_isShowCheckWindow)
            {
                if (MonoSingleton<Player>.Instance.m_TutorialProgress == TutorialProgress.TutorialProgressComplete)
                {
                    // Firing the No and Close button events treats Escape like a No answer
                    // followed by closing; only listeners added by ShowCheckMsg are on them.
                    if (m_CheckNoButtonComponent.onClick != null)
                        m_CheckNoButtonComponent.onClick.Invoke();

                    if (m_CheckCloseButtonComponent.onClick != null)
                        m_CheckCloseButtonComponent.onClick.Invoke();

                    HideCheckMsg();
                }

                return false;
            }
            else if (m_isShowPurchaseWindow)
            {
                // The purchase window closes on Escape even during the tutorial, unlike the two
                // popups above.
                HidePurchaseMsg();

                return false;
            }
            else if (!m_isShowLoading)
            {
                // Returns true only when no popup or loading is shown and the player is either not
                // logged in or has completed the tutorial; the caller decides what that press
                // does.
                if (MonoSingleton<SocketNetManager>.Instance.m_IsLoggedIn != true || MonoSingleton<Player>.Instance.m_TutorialProgress == TutorialProgress.TutorialProgressComplete)
                {
                    return true;
                }
            }
        }
        return false;
    }


    #region 黑背景
    /// <summary>直接顯示黑畫面</summary>
    public void BlackScreenPopIn()
    {
        // Sets full black at once with no coroutine. A running fade coroutine is not stopped and
        // will keep overwriting the color.
        BlackScreen.color = Color.black;
    }
    /// <summary>直接隱藏黑畫面</summary>
    public void BlackScreenPopOut()
    {
        BlackScreen.color = Color.clear;
    }

    /// <summary>淡入顯示黑畫面</summary>
    public void BlackScreenFadeIn()
    {
        StopAllCoroutines();
        StartCoroutine(BlackScreenFadeInCoroutine());
    }

    /// <summary>
    /// Starts from the current alpha, so a fade-in begun halfway through a fade-out continues from
    /// that point. The alpha rises by deltaTime * FadeSpeed each frame and is not clamped; the loop
    /// ends on the first frame it goes above 1. For example, at FadeSpeed 1 and 60 frames per
    /// second it takes about 60 frames.
    /// </summary>
    private IEnumerator BlackScreenFadeInCoroutine()
    {
        float tmpAlpha = BlackScreen.color.a;
        while (BlackScreen.color.a <= 1)
        {
            BlackScreen.color = new Color(0, 0, 0, tmpAlpha);
            yield return 0;
            tmpAlpha += Time.deltaTime * FadeSpeed;
        }
    }

    /// <summary>淡入完成判斷</summary>
    public bool IsBlackScreenFadeInComplete()
    {
        // Uses >= 1 to match the fade-in coroutine, which leaves the alpha slightly above 1.
        if (BlackScreen.color.a >= 1)
        {
            return true;
        }
        return false;
    }

    /// <summary>淡出顯示黑畫面</summary>
    public void BlackScreenFadeOut()
    {
        StopAllCoroutines();
        StartCoroutine(BlackScreenFadeOutCoroutine());
    }

    /// <summary>
    /// Lowers the alpha by deltaTime * FadeSpeed each frame. The clamp keeps the written value
    /// within 0..1, so once it reaches 0 the screen stays fully clear.
    /// </summary>
    private IEnumerator BlackScreenFadeOutCoroutine()
    {
        float tmpAlpha = BlackScreen.color.a;
        while (BlackScreen.color.a >= 0)
        {
            BlackScreen.color = new Color(0, 0, 0, Mathf.Clamp(tmpAlpha, 0, 1));
            yield return 0;
            tmpAlpha -= Time.deltaTime * FadeSpeed;
        }
    }

    /// <summary>淡出完成判斷</summary>
    public bool IsBlackScreenFadeOutComplete()
    {
        if (BlackScreen.color.a <= 0)
        {
            return true;
        }
        return false;
    }
    #endregion

    #region Loading
    /// <summary>loading出現畫面</summary>
    public void LoadingScreenFadeIn()
    {
        // Registers the loading screen as open at once, so clicks are captured during the whole
        // transition.
        OpenUI(UIMask.NormalLoading);
        LanguageParser.GetCurrentFont(m_LoadingScreenTipTextComponent);
        // Random.Range with int arguments excludes the upper bound, so the tip number runs from 1
        // to m_LoadingTipsCount and is zero-padded to three digits. For example, 7 becomes the key
        // "LoadingTips007".
        m_LoadingScreenTipTextComponent.text = LanguageParser.GetText("LoadingTips" + UnityEngine.Random.Range(1, m_LoadingTipsCount + 1).ToString("000"));
        // Reset before the coroutine starts, so IsLoadingScreenFadeInComplete returns false until
        // this transition finishes.
        m_LoadingScreenFadeInFlag = false;
        StopAllCoroutines();
        // Stopping every coroutine first also cancels a loading fade-out in progress, whose
        // completion flag then stays false.
        StartCoroutine(LoadingScreenFadeInCoroutine());
        m_isShowLoading = true;
    }

    /// <summary>
    /// Set true only at the end of LoadingScreenFadeInCoroutine.
    /// </summary>
    private bool m_LoadingScreenFadeInFlag;

    /// <summary>
    /// Runs two passes: it fades the black screen up past 1, turns on the loading screen while
    /// everything is hidden, then fades the black screen back down past 0 to reveal it. Neither
    /// pass is clamped, so the alpha ends just outside 0..1. At FadeSpeed 1 the whole transition
    /// takes about two seconds.
    /// </summary>
    private IEnumerator LoadingScreenFadeInCoroutine()
    {
        // 切換場景 黑幕淡出
        float tmpAlpha = BlackScreen.color.a;
        while (BlackScreen.color.a <= 1)
        {
            BlackScreen.color = new Color(0, 0, 0, tmpAlpha);
            yield return 0;
            tmpAlpha += Time.deltaTime * FadeSpeed;
        }

        // Switched on only after the first loop ends, so the change is hidden under full black.
        m_LoadingScreenObject.gameObject.SetActive(true);

        tmpAlpha = BlackScreen.color.a;
        while (BlackScreen.color.a >= 0)
        {
            BlackScreen.color = new Color(0, 0, 0, tmpAlpha);
            yield return 0;
            tmpAlpha -= Time.deltaTime * FadeSpeed;
        }

        m_LoadingScreenFadeInFlag = true;
    }

    /// <summary>Loading畫面淡入完成判斷</summary>
    public bool IsLoadingScreenFadeInComplete()
    {
        return m_LoadingScreenFadeInFlag;
    }

    /// <summary>loading出現畫面</summary>
    public void LoadingScreenFadeOut()
    {
        // Cleared so callers polling IsLoadingScreenFadeOutComplete wait for this new transition.
        m_LoadingScreenFadeOutFlag = false;
        StopAllCoroutines();
        StartCoroutine(LoadingScreenFadeOutCoroutine());
    }

    private bool m_LoadingScreenFadeOutFlag;

    /// <summary>
    /// Mirrors the fade-in coroutine: the screen goes black, the loading screen turns off under it,
    /// and then the black fades away. Only after this are the loading flag and the NormalLoading
    /// bit cleared, so clicks stay captured until the scene is visible again.
    /// </summary>
    private IEnumerator LoadingScreenFadeOutCoroutine()
    {
        // 切換場景 黑幕淡出
        float tmpAlpha = BlackScreen.color.a;
        while (BlackScreen.color.a <= 1)
        {
            BlackScreen.color = new Color(0, 0, 0, tmpAlpha);
            yield return 0;
            tmpAlpha += Time.deltaTime * FadeSpeed;
        }

        m_LoadingScreenObject.gameObject.SetActive(false);

        tmpAlpha = BlackScreen.color.a;
        while (BlackScreen.color.a >= 0)
        {
            BlackScreen.color = new Color(0, 0, 0, tmpAlpha);
            yield return 0;
            tmpAlpha -= Time.deltaTime * FadeSpeed;
        }

        m_LoadingScreenFadeOutFlag = true;
        m_isShowLoading = false;
        CloseUI(UIMask.NormalLoading);
    }

    /// <summary>Loading畫面淡出完成判斷</summary>
    public bool IsLoadingScreenFadeOutComplete()
    {
        return m_LoadingScreenFadeOutFlag;
    }
    #endregion

    #region 顯示訊息
    /// <summary>顯示提示訊息(IsImportant.True=重大提示信息)</summary>
    private bool _showMsg;
    /// <summary>
    /// When a message is already showing, a further call returns at once and its text and callbacks
    /// are dropped; the earlier message must be hidden first. Showing a message also closes any
    /// small loading popup. An important message uses the second text component, which can carry a
    /// clickable child button.
    /// </summary>
    public void ShowMsg(string _Msg, bool _IsImportant = false, Action _MsgCheckHandler = null, Action _TextClickHandler = null)
    {
        if (_showMsg) return;
        OpenUI(UIMask.Msg);
        HideSmallLoading();
        if (_IsImportant == true)
        {
            m_MsgTextComponent.enabled = false;
            m_ImportantMsgTextComponent.enabled = true;

            LanguageParser.GetCurrentFont(m_ImportantMsgTextComponent);
            m_ImportantMsgTextComponent.text = _Msg;
            m_ImportantMsgTextComponent.enabled = true;

            if (_TextClickHandler != null)
            {
                // The click handler is attached only when the important text has a child Button.
                // HideMsg later removes it and disables the button again.
                Button btn = m_ImportantMsgTextComponent.gameObject.GetComponentInChildren<Button>();
                if (btn != null)
                {
                    btn.enabled = true;
                    UnityEngine.Events.UnityAction tempOnClick = () => { _TextClickHandler(); };
                    btn.onClick.AddListener(tempOnClick);
                }
            }
        }
        else
        {
            m_ImportantMsgTextComponent.enabled = false;
            m_MsgTextComponent.enabled = true;

            LanguageParser.GetCurrentFont(m_MsgTextComponent);
            m_MsgTextComponent.text = _Msg;
            m_MsgTextComponent.enabled = true;
        }
        // Replaces any earlier callback. It runs once, either from HideMsg or from IsClickEscape.
        m_MsgCheckedAction = _MsgCheckHandler;
        // The window's own animation plays; the Hide methods later wait for this state to finish.
        m_MsgAnimatorComponent.SetTrigger("Page_In");
        _showMsg = true;
        m_isShowMsgWindow = true;
    }

    /// <summary>隱藏提示訊息並清除重大提示訊息</summary>
    public void HideMsg()
    {
        // Acts only once the animator's current state has played through (normalizedTime above 1)
        // and no transition is running. A call made while "Page_In" is still playing changes no
        // flags, so the window stays open.
        if (_showMsg == false) return;
        if (m_MsgAnimatorComponent.GetCurrentAnimatorStateInfo(0).normalizedTime > 1 && !m_MsgAnimatorComponent.IsInTransition(0))
        {
            CloseUI(UIMask.Msg);
            _showMsg = false;
            // "Page_Out" is triggered only when the state is not already "Idle", so hiding an idle
            // window does not queue a stray out animation.
            if (!m_MsgAnimatorComponent.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
                m_MsgAnimatorComponent.SetTrigger("Page_Out");


            // The check callback runs after the window is marked closed, so a callback that calls
            // ShowMsg again is not blocked by the _showMsg guard.
            if (m_MsgCheckedAction != null)
            {
                m_MsgCheckedAction();
                m_MsgCheckedAction = null;
            }

            m_isShowMsgWindow = false;
        }

        // This cleanup runs even when the animator gate above did not pass, so the text button can
        // lose its handler while the message is still visible.
        if (m_ImportantMsgTextComponent.gameObject.activeInHierarchy == true)
        {
            Button btn = m_ImportantMsgTextComponent.gameObject.GetComponentInChildren<Button>();
            if (btn != null)
            {
                btn.onClick.RemoveAllListeners();
                btn.enabled = false;
            }

        }
    }

    /// <summary>點及關閉窗口</summary>
    public void CloseMsgWindow()
    {
        // Plays the close sound before hiding. If HideMsg's animator gate does not pass, the sound
        // still plays but the window stays open.
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(15);
        HideMsg();
    }
    #endregion
    #region 確認訊息
    /// <summary>顯示確認訊息(IsImportant.True=重大確認窗口指示)</summary>
    public void ShowCheckMsg(string _Msg, bool _IsImportant, Action _CheckYesAction = null, Action _CheckNoAction = null,
        Action _CheckOKAction = null, Action _CheckCloseAddtionalAction = null, bool _hideCloseBtn = false, string _YesBtnText = "Yes", string _NoBtnText = "No")
    {
        // The OK button ignores clicks for the first half second, through the Invoke at the end,
        // so a tap meant for an earlier screen cannot confirm this one at once.
        m_CheckOKButtonComponent.enabled = false;

        if (_IsImportant == false)
        {
            m_CheckMsgTextComponent.text = _Msg;
            m_CheckMsgTextComponent.font = MonoSingleton<UIManager>.Instance.m_CurrentLangFont;
            m_CheckMsgTextComponent.gameObject.SetActive(true);
        }
        else
        {
            m_CheckMsgImportantTextComponent.text = _Msg;
            m_CheckMsgImportantTextComponent.font = MonoSingleton<UIManager>.Instance.m_CurrentLangFont;
            m_CheckMsgImportantTextComponent.gameObject.SetActive(true);
        }

        // The literal default captions use the first font in the UI font collection, while any
        // custom caption uses the current language font, since a custom caption may be localized
        // text.
        if (_YesBtnText == "Yes")
        {
            m_CheckYesButtonTextComponent.font = MonoSingleton<UIManager>.Instance.fontCollection.fontRefAry[0].font;
        }
        else
        {
            LanguageParser.GetCurrentFont(m_CheckYesButtonTextComponent);
        }
        m_CheckYesButtonTextComponent.text = _YesBtnText;

        if (_NoBtnText == "No")
        {
            m_CheckNoButtonTextComponent.font =
                MonoSingleton<UIManager>.Instance.fontCollection.fontRefAry[0].font;
        }
        else
        {
            LanguageParser.GetCurrentFont(m_CheckNoButtonTextComponent);
        }
        m_CheckNoButtonTextComponent.text = _NoBtnText;

        // Hidden only on request; its listeners are removed on hide, but the button itself is not
        // deactivated there.
        m_CheckCloseButtonComponent.gameObject.SetActive(!_hideCloseBtn);

        // Each button is shown only when its action is given. AddListener adds to what is already
        // there, so listeners left from an earlier call would fire too unless HideCheckMsg ran in
        // between.
        if (_CheckYesAction != null)
        {
            m_CheckYesButtonComponent.onClick.AddListener(() => { _CheckYesAction(); });
            m_CheckYesButtonComponent.gameObject.SetActive(true);
        }
        if (_CheckNoAction != null)
        {
            m_CheckNoButtonComponent.onClick.AddListener(() => { _CheckNoAction(); });
            m_CheckNoButtonComponent.gameObject.SetActive(true);
        }
        if (_CheckOKAction != null)
        {
            m_CheckOKButtonComponent.onClick.AddListener(() => { _CheckOKAction(); });
            m_CheckOKButtonComponent.gameObject.SetActive(true);
        }
        if (_CheckCloseAddtionalAction != null)
        {
            m_CheckCloseButtonComponent.onClick.AddListener(() => { _CheckCloseAddtionalAction(); });
        }
        OpenUI(UIMask.CheckMsg);
        m_CheckMsgAnimatorComponent.SetTrigger("Page_In");
        m_isShowCheckWindow = true;
        // Runs EnableCheckOKButton by name after 0.5 seconds of scaled game time.
        Invoke("EnableCheckOKButton", 0.5f);
    }

    private void EnableCheckOKButton()
    {
        m_CheckOKButtonComponent.enabled = true;
    }

    /// <summary>隱藏確認訊息並清除確認訊息跟按鈕</summary>
    public void HideCheckMsg()
    {
        // Uses the same gate as HideMsg: nothing is cleared until the animator's current state has
        // finished and no transition is running. On success it hides both text variants and all
        // answer buttons and removes every listener, so the next ShowCheckMsg starts clean.
        if (m_CheckMsgAnimatorComponent.GetCurrentAnimatorStateInfo(0).normalizedTime > 1 && !m_CheckMsgAnimatorComponent.IsInTransition(0))
        {
            if (!m_CheckMsgAnimatorComponent.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
                m_CheckMsgAnimatorComponent.SetTrigger("Page_Out");

            m_CheckMsgTextComponent.gameObject.SetActive(false);
            m_CheckMsgImportantTextComponent.gameObject.SetActive(false);
            m_CheckYesButtonComponent.onClick.RemoveAllListeners();
            m_CheckYesButtonComponent.gameObject.SetActive(false);
            m_CheckNoButtonComponent.onClick.RemoveAllListeners();
            m_CheckNoButtonComponent.gameObject.SetActive(false);
            m_CheckOKButtonComponent.onClick.RemoveAllListeners();
            m_CheckOKButtonComponent.gameObject.SetActive(false);
            m_CheckCloseButtonComponent.onClick.RemoveAllListeners();
            CloseUI(UIMask.CheckMsg);
            m_isShowCheckWindow = false;
        }
    }
    /// <summary>點及關閉窗口</summary>
    public void CloseCheckMsgWindow()
    {
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(15);
        HideCheckMsg();
    }
    #endregion
    #region 讚助訊息

    /// <summary>
    /// Builds the purchase window for a real-money purchase. The cash button appears only when
    /// _Format is non-null, and its text is shown as given with the separate currency text emptied.
    /// It shares the text components, product label and close button with ShowPurchaseMsg, so
    /// HidePurchaseMsg cleans up after either one.
    /// </summary>
    public void ShowCashPurchaseMsg(string _Msg, bool _IsImportant, string _ProductName = null, string _Format = null,
        Action _PurchaseAction = null, Action _HidePurchaseMsgAddtionalAction = null)
    {
        if (_IsImportant == false)
        {
            LanguageParser.GetCurrentFont(m_PurchaseMsgTextComponent);
            m_PurchaseMsgTextComponent.text = _Msg;
            m_PurchaseMsgTextComponent.gameObject.SetActive(true);
        }
        else
        {
            LanguageParser.GetCurrentFont(m_PurchaseMsgImportantTextComponent);
            m_PurchaseMsgImportantTextComponent.text = _Msg;
            m_PurchaseMsgImportantTextComponent.gameObject.SetActive(true);
        }

        // A null or empty product name hides the label's parent object, so its frame disappears
        // along with the text.
        if (string.IsNullOrEmpty(_ProductName))
        {
            m_ProductNameTextComponent.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            LanguageParser.GetCurrentFont(m_ProductNameTextComponent);
            m_ProductNameTextComponent.text = _ProductName;
            m_ProductNameTextComponent.transform.parent.gameObject.SetActive(true);
        }

        if (_Format != null)
        {
            LanguageParser.GetCurrentFont(m_PurchaseCashButtonTextComponent);
            m_PurchaseCurrencyButtonTextComponent.text = "";
            m_PurchaseCashButtonTextComponent.text = _Format.ToString();
            m_PurchaseCashButtonComponent.onClick.AddListener(() => { _PurchaseAction(); });
            m_PurchaseCashButtonComponent.gameObject.SetActive(true);
        }
        if (_HidePurchaseMsgAddtionalAction != null)
        {
            m_PurchaseMsgCloseButtonComponent.onClick.AddListener(() => { _HidePurchaseMsgAddtionalAction(); });
        }

        OpenUI(UIMask.PurchaseMsg);
        m_PurchaseMsgAnimatorComponent.SetTrigger("Page_In");
        m_isShowPurchaseWindow = true;
    }

    /// <summary>顯示購買選擇訊息</summary>
    public void ShowPurchaseMsg(string _Msg, bool _IsImportant, string _ProductName = null, int _GoldPrice = -1,
        int _EmeraldPrice = -1, Action _GoldPurchaseAction = null, Action _EmeraldPruchaseAction = null, Action _HidePurchaseMsgAddtionalAction = null)
    {
        if (_IsImportant == false)
        {
            LanguageParser.GetCurrentFont(m_PurchaseMsgTextComponent);
            m_PurchaseMsgTextComponent.text = _Msg;
            m_PurchaseMsgTextComponent.gameObject.SetActive(true);
        }
        else
        {
            LanguageParser.GetCurrentFont(m_PurchaseMsgImportantTextComponent);
            m_PurchaseMsgImportantTextComponent.text = _Msg;
            m_PurchaseMsgImportantTextComponent.gameObject.SetActive(true);
        }

        if (string.IsNullOrEmpty(_ProductName))
        {
            m_ProductNameTextComponent.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            LanguageParser.GetCurrentFont(m_ProductNameTextComponent);
            m_ProductNameTextComponent.text = _ProductName;
            m_ProductNameTextComponent.transform.parent.gameObject.SetActive(true);
        }

        // A price of -1 means "not offered": the matching button is not set up here. Any other
        // value, including 0, shows the button with that number. For example, ShowPurchaseMsg(msg,
        // false, null, 100, -1, buy) shows only the gold button labelled "100".
        if (_GoldPrice != -1)
        {
            LanguageParser.GetCurrentFont(m_PurchaseMsgGoldButtonTextComponent);
            m_PurchaseMsgGoldButtonTextComponent.text = _GoldPrice.ToString();
            m_PurchaseMsgGoldButtonComponent.onClick.AddListener(() => { _GoldPurchaseAction(); });
            m_PurchaseMsgGoldButtonComponent.gameObject.SetActive(true);
        }
        if (_EmeraldPrice != -1)
        {
            LanguageParser.GetCurrentFont(m_PurchaseMsgEmeraldButtonTextComponent);
            m_PurchaseMsgEmeraldButtonTextComponent.text = _EmeraldPrice.ToString();
            m_PurchaseMsgEmeraldButtonComponent.onClick.AddListener(() => { _EmeraldPruchaseAction(); });
            m_PurchaseMsgEmeraldButtonComponent.gameObject.SetActive(true);
        }
        if (_HidePurchaseMsgAddtionalAction != null)
        {
            m_PurchaseMsgCloseButtonComponent.onClick.AddListener(() => { _HidePurchaseMsgAddtionalAction(); });
        }
        OpenUI(UIMask.PurchaseMsg);
        m_PurchaseMsgAnimatorComponent.SetTrigger("Page_In");
        m_isShowPurchaseWindow = true;
    }
    /// <summary>隱藏購買選擇訊息並清除訊息、按鈕事件</summary>
    public void HidePurchaseMsg()
    {
        // Uses the same animator gate as the other Hide methods. When it passes, every purchase
        // button is deactivated and every listener removed, including the cash and close buttons.
        // The product label is left as it is, and the next Show call sets it again.
        if (m_PurchaseMsgAnimatorComponent.GetCurrentAnimatorStateInfo(0).normalizedTime > 1 && !m_PurchaseMsgAnimatorComponent.IsInTransition(0))
        {
            if (!m_PurchaseMsgAnimatorComponent.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
                m_PurchaseMsgAnimatorComponent.SetTrigger("Page_Out");

            m_PurchaseMsgTextComponent.gameObject.SetActive(false);
            m_PurchaseMsgImportantTextComponent.gameObject.SetActive(false);
            m_PurchaseMsgGoldButtonComponent.onClick.RemoveAllListeners();
            m_PurchaseMsgGoldButtonComponent.gameObject.SetActive(false);
            m_PurchaseMsgEmeraldButtonComponent.onClick.RemoveAllListeners();
            m_PurchaseMsgEmeraldButtonComponent.gameObject.SetActive(false);
            m_PurchaseCashButtonComponent.onClick.RemoveAllListeners();
            m_PurchaseCashButtonComponent.gameObject.SetActive(false);
            m_PurchaseMsgCloseButtonComponent.onClick.RemoveAllListeners();
            CloseUI(UIMask.PurchaseMsg);
            m_isShowPurchaseWindow = false;
        }
    }
    /// <summary>點及關閉窗口</summary>
    public void ClosePurchaseMsgWindow()
    {
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(15);
        HidePurchaseMsg();
    }
    #endregion

    #region 輸入訊息
    /// <summary>顯示輸入訊息</summary>
    public void ShowInputTextMsg()
    {

    }
    #endregion

    #region 小Loading 訊息
    /// <summary>顯示小Loading畫面</summary>
    public void ShowSmallLoading(string _Msg, string _ButtonMsg = null, Action _ButtonAction = null)
    {
        // The block screen and raycaster are enabled directly, not only through OpenUI, so input
        // is blocked while the popup animates in.
        blockScreen.gameObject.SetActive(true);
        m_GraphicRaycaster.enabled = true;
        
        m_SmallLoadingTextComponent.text = _Msg;
        m_SmallLoadingTextComponent.font = MonoSingleton<UIManager>.Instance.m_CurrentLangFont;
        m_SmallLoadingAnimator.SetBool("InOut", true);
        OpenUI(UIMask.SmallLoading);
        // Listeners are removed in both branches, so the popup button carries at most the one
        // action passed in the latest call.
        if (_ButtonMsg == null)
        {
            m_SmallLoadingButtonComponent.onClick.RemoveAllListeners();
            m_SmallLoadingButtonComponent.gameObject.SetActive(false);
        }
        else
        {
            m_SmallLoadingButtonTextComponent.text = _ButtonMsg;
            m_SmallLoadingButtonTextComponent.font = MonoSingleton<UIManager>.Instance.m_CurrentLangFont;
            m_SmallLoadingButtonComponent.onClick.RemoveAllListeners();
            m_SmallLoadingButtonComponent.onClick.AddListener(() => { _ButtonAction(); });
            m_SmallLoadingButtonComponent.gameObject.SetActive(true);
        }
        m_isShowLoading = true;
    }

    /// <summary>隱藏小Loading畫面</summary>
    public void HideSmallLoading()
    {
        // Returns at once unless the SmallLoading bit is set. This keeps the repeated calls from
        // ShowMsg from turning the block screen off or clearing m_isShowLoading when no small
        // loading is open.
        if ((_openingUI & UIMask.SmallLoading) != UIMask.SmallLoading)
            return;
        CloseUI(UIMask.SmallLoading);

        blockScreen.gameObject.SetActive(false);
        m_SmallLoadingAnimator.SetBool("InOut", false);
        m_SmallLoadingButtonComponent.gameObject.SetActive(false);
        m_isShowLoading = false;
    }
    #endregion
    /// <summary>
    /// Covers the screen and blocks input without registering a UIMask bit. The raycaster is turned
    /// on directly, and CloseCoverMask leaves it as it is, so only a later OpenUI or CloseUI
    /// recomputes it.
    /// </summary>
    public void ShowCoverMask()
    {
        blockScreen.gameObject.SetActive(true);
        m_GraphicRaycaster.enabled = true;
        m_CoverAnimator.SetBool("BlackHalf", true);
    }

    public void CloseCoverMask()
    {
        blockScreen.gameObject.SetActive(false);
        m_CoverAnimator.SetBool("BlackHalf", false);
    }

    /// <summary>
    /// Maps the check type onto ShowPurchaseMsg: coin puts the price in the gold slot and diamond
    /// puts it in the emerald slot, with -1 in the other slot so only one button shows. Any other
    /// check type shows nothing.
    /// </summary>
    public void ShowCheckWindow(string msg, int price, UICheckWindow.CheckType checkType, Action confirm)
    {
        switch (checkType)
        {
            case UICheckWindow.CheckType.Purchase_Coin:
                ShowPurchaseMsg(msg, false, null, price, -1, confirm, null, null);
                break;
            case UICheckWindow.CheckType.Purchase_Diamond:
                ShowPurchaseMsg(msg, false, null, -1, price, null, confirm, null);
                break;
        }
    }

    #region 觸碰效果
    /// <summary>
    /// Moves the single particle system to the given world position and restarts it, so a new touch
    /// replaces the effect of the previous one.
    /// </summary>
    public void ShowTouchEffect(Vector3 pos)
    {
        m_TouchEffectObj.transform.position = pos;
        m_TouchEffectObj.Play();
    }
    #endregion

    #region 教學
    /// <summary>
    /// Loads lazily. The tutorial prefab and its text dictionary are created only when no tutorial
    /// object exists, and the 3D arrow only for battle and when none exists. Repeated calls
    /// therefore reuse what is already loaded. Both objects sit under m_TeachDummy with unit scale
    /// and zero offset; the tutorial also gets a zero sizeDelta so it fills its parent's size when
    /// its anchors are stretched.
    /// </summary>
    public void LoadTeachResource(bool isBattle = false)
    {
        if (m_TeachObj == null)
        {
            GameObject tempTeach = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/UI/Common/Teach/Teach")) as GameObject;
            m_TeachObj = tempTeach.GetComponent<UITeach>();
            m_TeachObj.transform.SetParent(m_TeachDummy.transform);
            m_TeachObj.transform.localScale = new Vector3(1, 1, 1);
            m_TeachObj.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
            m_TeachObj.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);

            m_TeachTextDic=LanguageParser.LoadLangXML("/Teach/Teach.xml");
        }
        if (isBattle && m_TeachArrowAnimator == null)
        {
            GameObject tempArrow = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/UI/Battle/Teach_Arrow3D/Teach_Arrow3D")) as GameObject;
            m_TeachArrowAnimator = tempArrow.GetComponent<Animator>();
            m_TeachArrowAnimator.transform.SetParent(m_TeachDummy.transform);
            m_TeachArrowAnimator.transform.localScale = new Vector3(1, 1, 1);
            m_TeachArrowAnimator.transform.localPosition = new Vector3(0, 0, 0);
        }
    }

    /// <summary>
    /// Looks up the key in the loaded tutorial text. A missing dictionary or missing key returns
    /// the key wrapped in '#', for example "Step1" becomes "#Step1#", so absent text shows up on
    /// screen instead of throwing.
    /// </summary>
    public string GetTeachText(string _TextKey)
    {
        if (m_TeachTextDic!=null)
        {
            if (m_TeachTextDic.ContainsKey(_TextKey))
            {
                return m_TeachTextDic[_TextKey];
            }
        }
        return "#" + _TextKey + "#";
    }

    public void SetRayCast(bool _value)
    {
    }
    /// <summary>
    /// Destroys the tutorial objects and nulls the fields so the next LoadTeachResource recreates
    /// them. m_TeachTextDic is kept, so GetTeachText still works after release.
    /// </summary>
    public void ReleaseTeachResource()
    {
        if (m_TeachObj != null)
        {
            Destroy(m_TeachObj.gameObject);
            m_TeachObj = null;
        }

        if (m_TeachArrowAnimator != null)
        {
            Destroy(m_TeachArrowAnimator.gameObject);
            m_TeachArrowAnimator = null;
        }
    }
    #endregion

    /// <summary>
    /// Each value is a distinct power of two, so several popups can be open at once as one combined
    /// bit set in _openingUI.
    /// </summary>
    private enum UIMask : int
    {
        None = 0,
        SmallLoading = 1,
        NormalLoading = 2,
        Msg = 4,
        CheckMsg = 8,
        PurchaseMsg = 16,
    }
}
