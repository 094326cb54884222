/*
 * Passes pointer down and up on this object to the onPress and onClick events. While the object is
 * enabled, not locked and the timer is on, it asks onGetTimespan for a TimeSpan once a second and
 * shows it as a zero-padded countdown. When the span runs out, the timer panel is turned off
 * through enableTimer. PlayEffect fires an animator trigger on the money effect and plays a sound.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

[RequireComponent(typeof(UnityEngine.Plane))]
public class FingerTouchPlane : MonoBehaviour , IPointerUpHandler , IPointerDownHandler{

    public Text countDownText;
    /// <summary>
    /// 點擊反應
    /// </summary>
    public UnityEngine.Events.UnityEvent onClick = new UnityEngine.Events.UnityEvent();

    /// <summary>
    /// 按下反應
    /// </summary>
    public UnityEngine.Events.UnityEvent onPress = new UnityEngine.Events.UnityEvent();

    [SerializeField]
    private Text textCoin;
    public Text TextCoin { get { return textCoin; } }

    [SerializeField]
    private GameObject timerPlane;
    /// <summary>
    /// Backing value for enableTimer; the setter also shows or hides timerPlane to match.
    /// </summary>
    private bool _enableTimerCache = false;

    [SerializeField]
    private Animator _getMoneyEffect;

    //定時更新 callback
    public event Func<TimeSpan> onGetTimespan;

    //是否啟用倒時計
    public bool enableTimer
    {
        get
        {
            return _enableTimerCache;
        }
        set
        {
            _enableTimerCache = value;
            timerPlane.SetActive(_enableTimerCache);
        }
    }

    /// <summary>
    /// 是否鎖定
    /// </summary>
    public bool _locked = true;
    /// <summary>
    /// 鎖
    /// </summary>
    public bool locked
    {
        get
        {
            return _locked;
        }
        set
        {
            _locked = value;
        }
    }

    private void OnEnable()
    {
        InvokeRepeating("InvokeUpdate", 0, 1);
    }

    private void OnDisable()
    {
        CancelInvoke("InvokeUpdate");
    }

    /// <summary>
    /// 秒數倒數計數
    /// </summary>
    private void InvokeUpdate()
    {
        // Any guard skips only this tick. The repeating call keeps running, so the text updates
        // again once every condition holds.
        if(_locked || countDownText == null || onGetTimespan == null || !enableTimer)
        {
            return;
        }
        TimeSpan span = onGetTimespan();
        // A zero or negative span turns the timer off, which hides timerPlane and stops text
        // updates until enableTimer is set again.
        if(span.TotalSeconds <= 0)
        {
            enableTimer = false;
            return;
        }
        // Two-digit fields: 1 h 5 min 3 s shows as 01:05:03, and whole days are dropped.
        countDownText.text = string.Format("{0}:{1}:{2}", span.Hours.ToString("00"), span.Minutes.ToString("00"), span.Seconds.ToString("00"));
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        onPress.Invoke();
    }

    /// <summary>
    /// onClick fires on pointer up, with no check that the pointer is still over the object.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        onClick.Invoke();
    }

    public void PlayEffect(string anim)
    {
        if(_getMoneyEffect == null)
        {
            return;
        }
        _getMoneyEffect.SetTrigger(anim);
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(6);
    }
}
