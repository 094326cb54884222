/*
 * Slides this object vertically between its rest position and _dist units above it, driven by the
 * positions passed to Scroll. Scroll compares each y value with the previous one and calls Assign
 * with ratio 0 to show or 1 to hide. Assign records the start ratio, the offset and a UTC
 * deadline, then restarts the single InvokeUpdate coroutine, which interpolates the ratio each
 * frame. Start must run first because it caches the transform and the rest position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PageListController : MonoBehaviour
{
    [SerializeField]
    private float _dist = 1.0f;

    /// <summary>
    /// Hides the inherited transform property; it stays null until Start fills it from
    /// base.transform.
    /// </summary>
    private Transform transform;

    /// <summary>
    /// 目前的 coroutine
    /// </summary>
    private Coroutine _currentCoroutine = null;

    /// <summary>
    /// 原始座標
    /// </summary>
    private Vector3 _defaultPos = Vector3.one;

    /// <summary>
    /// 目前移動比例
    /// </summary>
    private float _growingRatio = 0.0f;

    /// <summary>
    /// 移動偏移比例
    /// </summary>
    private float _growingRatioOffset = 0.0f;

    /// <summary>
    /// 移動總秒數
    /// </summary>
    private float _totalGrowSecond = 0.0f;

    /// <summary>
    /// 起始比例
    /// </summary>
    private float _startRatio = 0.0f;

    /// <summary>
    /// 目標時間
    /// </summary>
    private DateTime _targetDateTime = DateTime.MaxValue;

    /// <summary>
    /// 目前是否在把圖片顯示出來
    /// </summary>
    private bool isShowingUp = true;

    /// <summary>
    /// 過往座標
    /// </summary>
    private Vector2 formerPos = Vector2.one;

    private void Start()
    {
        transform = base.transform;
        _defaultPos = transform.localPosition;
    }

    public void Scroll(Vector2 pos)
    {
        // Vector2.one marks that no previous position exists yet, so the first call only records
        // one.
        if (formerPos == Vector2.one)
        {
            formerPos = pos;
            return;
        }
        Vector2 lastPos = formerPos;
        formerPos = pos;
        // Below y 0.1 a falling y shows the object (0.05 to 0.03); elsewhere a rising y hides it
        // (0.4 to 0.5). isShowingUp keeps repeated calls from restarting the same move.
        if(pos.y < 0.1f)
        {
            if (lastPos.y - pos.y > 0f)
            {
                if (isShowingUp)
                {
                    return;
                }
                isShowingUp = true;
                Assign(0.5f, 0f);
                return;
            }
        }
        else
        {
            if (lastPos.y - pos.y < 0f)
            {
                if (!isShowingUp)
                {
                    return;
                }
                isShowingUp = false;
                Assign(0.5f, 1f);
                return;
            }
        }
    }

    /// <summary>
    /// 指定移動目標時間
    /// </summary>
    /// <param name="time">目標時間</param>
    /// <param name="ratio">移動比例</param>
    public void Assign(float time, float ratio)
    {
        //設定時間
        _totalGrowSecond = time;
        //初始化比例
        _growingRatioOffset = ratio - _growingRatio;
        _startRatio = _growingRatio;
        // The offset is taken from the current ratio, so reversing mid-move continues from the
        // present position instead of jumping.
        _targetDateTime = DateTime.UtcNow.AddSeconds(time);
        if (_currentCoroutine != null)
        {
            StopCoroutine(_currentCoroutine);
        }

        _currentCoroutine = StartCoroutine(InvokeUpdate());
    }

    /// <summary>
    /// 呼叫更新位置
    /// </summary>
    private IEnumerator InvokeUpdate(Action finishEvent = null)
    {
        if (_defaultPos == Vector3.one)
        {
            _defaultPos = transform.localPosition;
        }
        while (_targetDateTime > DateTime.UtcNow)
        {
            //目前比例 = 開始比例 + (總偏移比例 * 經過時間 / 總時間)
            _growingRatio = _startRatio + ((1f - Mathf.Clamp((float)(_targetDateTime - DateTime.UtcNow).TotalSeconds / (float)_totalGrowSecond, 0, 1)) * _growingRatioOffset);
            // Same interpolation as the growth animation: start 0, offset 1, 0.2 s left of 0.5
            // gives ratio 0.6, placed 0.6 × _dist above rest.
            transform.localPosition = new Vector3(_defaultPos.x, _defaultPos.y + (_growingRatio * _dist), _defaultPos.z);
            yield return null;
        }
        _growingRatio = _startRatio + _growingRatioOffset;
        transform.localPosition = new Vector3(_defaultPos.x, _defaultPos.y + (_growingRatio * _dist), _defaultPos.z);
        if (finishEvent != null)
        {
            finishEvent();
        }
        // Cleared once the move completes, marking that no coroutine is running.
        _currentCoroutine = null;
    }
}
