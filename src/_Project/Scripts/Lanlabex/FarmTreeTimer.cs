/*
 * Shows a countdown to targetTime in a Text, updated once a second while enabled, and setting
 * targetTime re-checks it at once. When UTC now reaches the target, the object stops the repeating
 * call and deactivates itself. A future target reactivates it and restarts the one-second ticks.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class FarmTreeTimer : MonoBehaviour {

    [SerializeField]
    private Text _timeText;

    private DateTime targetTimeCache = DateTime.MinValue;

    public DateTime targetTime
    {
        get
        {
            return targetTimeCache;
        }
        set
        {
            targetTimeCache = value;
            Refresh();
        }
    }

    private void OnEnable()
    {
        InvokeRepeating("UpdateCoroutine", 0f, 1f);
    }

    private void OnDisable()
    {
        CancelInvoke("UpdateCoroutine");
    }

    /// <summary>
    /// 更新物件狀態
    /// </summary>
    private bool Refresh()
    {
        if(DateTime.UtcNow < targetTimeCache)
        {
            gameObject.SetActive(true);
            CancelInvoke("UpdateCoroutine");
            InvokeRepeating("UpdateCoroutine", 0f, 1f);
            return true;
        }
        else
        {
            CancelInvoke("UpdateCoroutine");
            gameObject.SetActive(false);
            return false;
        }
    }

    /// <summary>
    /// 呼叫更新
    /// </summary>
    private void UpdateCoroutine()
    {
        if (!Refresh())
        {
            return;
        }
        TimeSpan span = targetTime - DateTime.UtcNow;
        // Only Hours, Minutes and Seconds are read, without padding, so 1 h 5 min 3 s shows as
        // 1:5:3 and whole days are dropped.
        _timeText.text = string.Format("{0}:{1}:{2}", span.Hours, span.Minutes, span.Seconds);
    }
}
