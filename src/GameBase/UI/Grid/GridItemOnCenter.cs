/*
 * Snaps a horizontal scrolling grid so one item lines up with the content offset, and can
 * auto-advance item by item. Releasing a drag schedules LateInvoke one second later. It picks the
 * item nearest the current offset, stops scroll inertia and starts InvokeUpdate repeating every
 * 0.01 seconds. InvokeUpdate eases the grid toward that item and, once there, arms the auto-switch
 * countdown. FixedUpdate counts that down and calls OnNextItem. Only grid children active at Awake
 * take part.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GridItemOnCenter : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    [SerializeField]
    private Scrollbar _scrollbar;
    [SerializeField]
    private ScrollRect _scrollRect;

    private List<RectTransform> _gridItems = new List<RectTransform>();

    public int currentIdx = 0;

    /// <summary>
    /// Switch interval copied into the countdown each time a snap completes; a value of zero or
    /// below disables auto-advance.
    /// </summary>
    private float _targetPos;

    [SerializeField]
    private float _switchTimeSpan;
    [SerializeField]
    private float _switchTimeSpanCounter;

    private RectTransform _rectTransform;
    private RectTransform rectTransform
    {
        get
        {
            if (_rectTransform == null)
            {
                _rectTransform = _grid.transform as RectTransform;
            }
            return _rectTransform;
        }
    }

    [SerializeField]
    private GameObject _grid;

    float _distance;
    void Awake()
    {
        if (_grid != null)
        {
            for (int j = 0; j < _grid.transform.childCount; j++)
            {
                if (_grid.transform.GetChild(j).gameObject.activeSelf)
                {
                    // Active children are captured once here; items enabled later are not snapped
                    // to.
                    _gridItems.Add(_grid.transform.GetChild(j) as RectTransform);
                }
            }
        }
    }

    float posX = 0;
    bool reced = false;

    public void OnBeginDrag(PointerEventData eventData)
    {
        // A new drag cancels any pending snap and any snap in progress so the user's drag is not
        // fought.
        CancelInvoke("LateInvoke");
        CancelInvoke("InvokeUpdate");
    }

    void LateInvoke()
    {
        // Items are ordered by world x so the index runs left to right for OnFormerItem and
        // OnNextItem.
        _gridItems.Sort((a, b) => { return a.position.x <= b.position.x ? -1 : 1; });

        float minDistance = float.MaxValue;
        float tmpDistance = 0.0f;

        for (int j = 0; j < _gridItems.Count; j++)
        {
            // Distance between an item's x and the magnitude of the grid's offset; the grid moves
            // negative to bring an item at positive x into place.
            tmpDistance = Mathf.Abs(_gridItems[j].anchoredPosition.x - Mathf.Abs(rectTransform.anchoredPosition.x));

            if (tmpDistance < minDistance)
            {
                currentIdx = j;
                minDistance = tmpDistance;
            }
        }

        // Kills remaining scroll velocity so inertia does not pull against the snap.
        _scrollRect.StopMovement();

        CancelInvoke("InvokeUpdate");
        reced = false;
        InvokeRepeating("InvokeUpdate", 0f, 0.01f);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        CancelInvoke("LateInvoke");
        CancelInvoke("InvokeUpdate");
        // One-second delay before snapping lets the scroll settle first.
        Invoke("LateInvoke", 1f);
    }

    void OnDestroy()
    {
        _gridItems.Clear();
    }

    void InvokeUpdate()
    {
        if (!reced)
        {
            reced = true;
            // Target is latched on the first tick so later ticks keep moving toward the same item.
            posX = _gridItems[currentIdx].anchoredPosition.x;
        }

        // With posX 300 and grid x -100, dis is 100 - 300 = -200; a fixed timestep of 0.02 moves x
        // to -104, closing about 2% of the gap per tick.
        float dis = -(posX - Mathf.Abs(rectTransform.anchoredPosition.x));

        if (Mathf.Abs(dis) < 1.0f)
        {
            // Within one unit the grid jumps exactly to the target and the repeating call stops.
            rectTransform.anchoredPosition = new Vector2(-posX, rectTransform.anchoredPosition.y);
            CancelInvoke("InvokeUpdate");
            if (_switchTimeSpan > 0)
            {
                _switchTimeSpanCounter = _switchTimeSpan;
            }
            reced = false;
            return;
        }
        rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x + Time.fixedDeltaTime * dis,
                                                                     rectTransform.anchoredPosition.y);
    }

    public void OnFormerItem()
    {
        reced = false;
        // Clamped so stepping past the first item stays on index 0.
        currentIdx = Mathf.Clamp(currentIdx - 1, 0, _gridItems.Count - 1);

        CancelInvoke("LateInvoke");
        CancelInvoke("InvokeUpdate");

        InvokeRepeating("InvokeUpdate", 0f, 0.01f);
    }

    public void OnNextItem()
    {
        reced = false;
        currentIdx = Mathf.Clamp(currentIdx + 1, 0, _gridItems.Count - 1);

        // On the last item, auto-advance is switched off by making the interval negative.
        if (currentIdx == _gridItems.Count - 1)
        {
            _switchTimeSpan = -1f;
        }
        
        CancelInvoke("LateInvoke");
        CancelInvoke("InvokeUpdate");

        InvokeRepeating("InvokeUpdate", 0f, 0.01f);
    }

    private bool _inUpdate = false;

    private void FixedUpdate()
    {
        if (_switchTimeSpanCounter > 0)
        {
            _switchTimeSpanCounter -= Time.deltaTime;
            if (_switchTimeSpanCounter < 0)
            {
                // Countdown crossing zero advances one item; the next completed snap re-arms it
                // while the interval is positive.
                OnNextItem();
            }
        }
    }
}
