/*
 * Shows a web page inside an animated notice window. Start plays the opening animation. Initial
 * loads the URL and then, in a coroutine, waits for the animator to settle in its "In" state plus
 * a quarter second before moving the web view under the lobby and fitting it to the window's area
 * on screen. CloseWindow reverses this: it may save today's date, shuts the web view, moves it
 * back, plays the closing animation and destroys the object once the animator reaches "Idle". The
 * escape input closes the window only while no animation is running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UINoticeWindow : MonoBehaviour
{
    [Header("Runtime Ref.")]
    public Player           player;

    [Header("Runtime Param.")]
    public bool                 dontShowToday;


    [Header("Editor Ref.")]
    public RectTransform    windowRectTransform;
    public Animator         windowAnimator;
    public GameObject       showTodayCheckObject;
    [Space(10)]
    public WebViewBehavior  webViewBehavior;
    public RectTransform    webViewRectTransform;


    #region Unity Callback
    void Awake()
    {
        player = MonoSingleton<Player>.Instance;
    }

    void Start()
    {
        OpenWindow();
    }

    void Update()
    {
        CheckEscape();
    }
    #endregion


    #region Main Function
    public void Initial(string _url, bool _showCheck = false)
    {
        webViewBehavior.LoadURL(_url);
        showTodayCheckObject.SetActive(_showCheck);
        StartCoroutine(OpenWebViewCoroutine(_url));
    }

    IEnumerator OpenWebViewCoroutine(string _url)
    {
        // waiting for animation complete
        while (!windowAnimator.GetCurrentAnimatorStateInfo(0).IsName("In") || windowAnimator.IsInTransition(0))
        {
            yield return null;
        }
        yield return new WaitForSeconds(0.25f);


        // open webview
        webViewRectTransform.SetParent(MonoSingleton<UIManager>.Instance.m_UILobby.transform);

        // The panel is scaled to device width, so this is the gap above it when it is centred
        // vertically; a device height of 1920 and a scaled panel height of 810 give 960 − 405 =
        // 555.
        float yOffset = GameInitializer.Instance.GetDeviceOriginalResolution().height / 2 - GetImagePanelCurrentResolution().y / 2.0f;
        // The margins are in window units, so multiplying by the scaled width over the window
        // width (1080 / 800 for an 800-wide window on a 1080-wide device) turns them into device
        // pixels.
        Margins webViewMargins = GetWebViewRectMargins() * GetImagePanelCurrentResolution().x / windowRectTransform.sizeDelta.x;
        // Top and bottom both gain the offset because the panel is centred, with equal space above
        // and below.
        webViewMargins.top    += yOffset;
        webViewMargins.bottom += yOffset;

        webViewBehavior.SetMargins((int)(webViewMargins.left), (int)(webViewMargins.top), (int)(webViewMargins.right), (int)(webViewMargins.bottom));    // 計算圖片轉換為 device scale 後的大小，將圖片置中，計算與視窗的 left、top、right、bottom 的差距(像素)
        webViewBehavior.SetVisibility(true);
    }
    #endregion





    void CheckEscape()
    {
        if (IsAnimatorStateReady() && MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
        {
            CloseWindow();
        }
    }


    #region Other Function
    public void OpenWindow()
    {
        // The "InOut" parameter drives both directions: true plays the window in and false plays
        // it out.
        windowAnimator.SetBool("InOut", true);
    }

    public void CloseWindow()
    {
        // Only the date part is stored, so the time of day of closing has no effect.
        if (dontShowToday)
        {
            player.m_LocalData.nextOpenNoticePageDate = System.DateTime.Now.Date;
        }

        webViewBehavior.Terminate();
        MonoSingleton<Player>.Instance.openNoticePageFlag = false;

        StopAllCoroutines();        // 關閉 Coroutine(因為有時會有關閉視窗前就打開的行為存在)
        webViewRectTransform.SetParent(transform);      // Destroy 時會把 webView 一併 destroy 掉,先把 webView 移走

        windowAnimator.SetBool("InOut", false);

        StartCoroutine(DestroyWindow());
    }

    public void SetDontShowToday(bool _value)
    {
        dontShowToday = _value;
    }

    IEnumerator DestroyWindow()
    {
        // waiting for animation complete
        while (!windowAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
        {
            yield return null;
        }

        Destroy(gameObject);
    }

    #region Check Connection Status
    bool IsShowWindow()
    {
        // Reads the same "InOut" parameter that OpenWindow and CloseWindow set.
        if (windowAnimator.GetBool("InOut"))
        {
            return true;
        }

        return false;
    }

    bool IsAnimatorStateReady()
    {
        // A normalizedTime above 1 means the current state has played through at least once, so
        // escape presses during the opening or closing animation are ignored.
        if (windowAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f && !windowAnimator.IsInTransition(0))
        {
            return true;
        }

        return false;
    }


    Vector2 GetImagePanelCurrentResolution()
    {
        Vector2 currentResolution = new Vector2(windowRectTransform.sizeDelta.x, windowRectTransform.sizeDelta.y);
        Vector2 device_resolution = new Vector2(GameInitializer.Instance.GetDeviceOriginalResolution().width, GameInitializer.Instance.GetDeviceOriginalResolution().height);
        // Scales the window size evenly so its width equals the device width, keeping the aspect
        // ratio; an 800 x 600 window on a 1080-wide device becomes 1080 x 810.
        currentResolution = device_resolution.x * currentResolution / currentResolution.x;
        return currentResolution;
    }

    Margins GetWebViewRectMargins()
    {
        Vector2 currentResolution = new Vector2(windowRectTransform.sizeDelta.x, windowRectTransform.sizeDelta.y);
        // The offsets are taken as absolute values, and each margin is half the window size on
        // that axis minus the offset, still in window units.
        int left   = Mathf.Abs((int)(webViewRectTransform.offsetMin.x));
        int top    = Mathf.Abs((int)(webViewRectTransform.offsetMax.y));
        int right  = Mathf.Abs((int)(webViewRectTransform.offsetMax.x));
        int bottom = Mathf.Abs((int)(webViewRectTransform.offsetMin.y));

        Margins margins = new Margins()
        {
            left   = currentResolution.x / 2.0f - left,
            top    = currentResolution.y / 2.0f - top,
            right  = currentResolution.x / 2.0f - right,
            bottom = currentResolution.y / 2.0f - bottom,
        };

        return margins;
    }
    #endregion
    #endregion
}


/// <summary>
/// Four-sided margin values that are scaled side by side through multiplication or division, used
/// to turn web view margins from window units into device pixels.
/// </summary>
public struct Margins
{
    public float left, top, right, bottom;

    public static Margins operator*(Margins _margins, float _value)
    {
        return new Margins()
        {
            left   = _margins.left * _value,
            top    = _margins.top * _value,
            right  = _margins.right * _value,
            bottom = _margins.bottom * _value,
        };
    }

    public static Margins operator/(Margins _margins, float _value)
    {
        return new Margins()
        {
            left   = _margins.left / _value,
            top    = _margins.top / _value,
            right  = _margins.right / _value,
            bottom = _margins.bottom / _value,
        };
    }
}
