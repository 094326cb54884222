/*
 * Scroll view that shows a long ranking with a small set of row objects. Init creates rows from
 * the data provider until the view size plus extraNumberOfItemWhenInit rows is filled. While a
 * drag or a scroll button is active, Update moves rows that pass a bound to the other end, fills
 * them with the next index and shifts the content by the row's size. headIndex is the next index
 * above the shown rows and tailIndex the next below; subclasses supply the axis through getSize,
 * getDimension, getVector and getPos, and fill rows in setItem.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public abstract class infiniteScrollview : ScrollRect
{
    public UIRankPanel DataProvider;
    public Scrollbar CustomScrollbar;

    protected bool pressScrollUpBTN;
    protected bool pressScrollDownBTN;

    private RectTransform _t;
    /// <summary>
    /// Caches this object's RectTransform on first use.
    /// </summary>
    protected RectTransform target
    {
        get
        {
            if (_t == null)
            {
                _t = GetComponent<RectTransform>();
            }
            return _t;
        }
    }
    protected GameObject prefabItem;

    private Vector2 currentDragOffset = Vector2.zero;
    private Vector2 lastDragOffset = Vector2.zero;

    /// <summary>
    /// Symmetric position limits set by calculateBound; rows beyond them get recycled.
    /// </summary>
    private float uppperBound;
    private float lowerBound;

    public float extraNumberOfItemWhenInit;

    protected int headIndex = -1;
    protected int tailIndex;

    /// <summary>
    /// Highest index newItemAtTail will create, and the index at which upward recycling stops.
    /// </summary>
    protected long headLimit = 100;
    protected long tailLimit = -1;
    protected long count = 100;
    protected int userIndex = -1;

    private List<GameObject> overUpperBoundItemList = new List<GameObject>();
    private List<GameObject> BelowLowerBoundItemList = new List<GameObject>();

    public abstract void setMoveOffset(float moveOffset);
    public abstract void moveContent();
    public abstract void setPrefabItem(GameObject prefab);
    protected abstract float getSize(RectTransform item);
    protected abstract float getDimension(Vector2 vector);
    protected abstract Vector2 getVector(float value);
    protected abstract float getPos(RectTransform item);
    protected abstract int oneOrMinusOne();
    protected abstract void setItem(int index, GameObject prefab, DataCenter.RankingData rankData);

    void Start()
    {
        this.Init();
    }

    /// <summary>
    /// Called by the panel after its data changes. clearAll flips each row's active state, and Init
    /// then destroys inactive rows and hides active ones. Rows that were shown are therefore
    /// destroyed and rows that were hidden stay hidden, before the content is refilled from index
    /// 0.
    /// </summary>
    public void resetAll(int userIndex)
    {
        headIndex = -1;
        tailIndex = 0;
        this.userIndex = userIndex;
        this.clearAll();
        content.localPosition = new Vector3(content.localPosition.x, 0f, content.localPosition.z);
        this.Init();
    }

    private void clearAll()
    {
        foreach (RectTransform item in content)
        {
            if (!item.gameObject.activeSelf)
            {
                item.gameObject.SetActive(true);
            }
            else
            {
                item.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Runs from Start and resetAll; the prefab is re-read so the current tab's row prefab is used.
    /// </summary>
    public void Init()
    {
        prefabItem = DataProvider.getPrefabForItem();
        foreach (RectTransform item in content)
        {
            if (!item.gameObject.activeSelf)
            {
                Destroy(item.gameObject);
            }
            else
            {
                item.gameObject.SetActive(false);
            }
        }
        this.fillUpTheContent();
        this.calculateBound();
    }

    /// <summary>
    /// Adds rows until their summed size reaches the view size plus the extra rows. E.g. with a
    /// view of 600, rows of 100 and an extra of 2, it stops after 8 rows, or earlier when
    /// newItemAtTail returns null for a missing row.
    /// </summary>
    private void fillUpTheContent()
    {
        float filledSize = 0f;
        while (filledSize < getDimension(target.sizeDelta) + extraNumberOfItemWhenInit * getSize(prefabItem.GetComponent<RectTransform>()))
        {
            RectTransform item = newItemAtTail();
            if (item == null)
            {
                break;
            }
            filledSize += getSize(item);
        }
    }

    /// <summary>
    /// With the same numbers, the bounds are +500 and -500.
    /// </summary>
    private void calculateBound()
    {
        uppperBound = getDimension(target.sizeDelta) * 0.5f + extraNumberOfItemWhenInit * getSize(prefabItem.GetComponent<RectTransform>());
        lowerBound = -(getDimension(target.sizeDelta) * 0.5f + extraNumberOfItemWhenInit * getSize(prefabItem.GetComponent<RectTransform>()));
    }

    /// <summary>
    /// OnGUI can run several times per frame, once per GUI event, so moveContent runs at that rate.
    /// </summary>
    void OnGUI()
    {
        moveContent();
    }

    void Update()
    {
        movingItemStrategy();
    }

    /// <summary>
    /// Downward scrolling recycles rows from below to the head; upward scrolling recycles rows from
    /// above to the tail.
    /// </summary>
    private void movingItemStrategy()
    {
        if (isScrollDown())
        {
            getTheListOfItemBelowLowerBound();
            moveItemsToHead();
        }
        else if (isScrollUp())
        {
            getTheListOfItemOverUpperBound();
            moveItemsToTail();
        }
    }

    /// <summary>
    /// Collects every shown row past the lower bound, except rows at index 0 or below.
    /// </summary>
    private void getTheListOfItemBelowLowerBound()
    {
        foreach (RectTransform item in content)
        {
            if (item.gameObject.activeSelf && isBelowLowerBound(item) && item.GetComponent<UIIconRank>().index > 0)
            {
                BelowLowerBoundItemList.Add(item.gameObject);
            }
        }
    }

    /// <summary>
    /// For each collected row, this fetches headIndex's data. If the data exists with Rank above 0,
    /// the row moves to the first sibling, the content shifts by the row's size and headIndex
    /// decreases; tailIndex takes the row's old index. When headIndex is -1, getRankingData returns
    /// null and nothing moves.
    /// </summary>
    private void moveItemsToHead()
    {
        foreach (GameObject item in BelowLowerBoundItemList)
        {
            DataCenter.RankingData rankData = DataProvider.getRankingData(headIndex);
            if (rankData != null && rankData.Rank > 0)
            {
                UIIconRank icon = item.GetComponent<UIIconRank>();
                tailIndex = icon.index;
                item.GetComponent<RectTransform>().SetAsFirstSibling();
                content.localPosition = content.localPosition + (Vector3)getVector(getSize(item.GetComponent<RectTransform>()));
                setItem(headIndex, item.gameObject, rankData);
                headIndex--;
            }
        }
        BelowLowerBoundItemList.Clear();
    }

    /// <summary>
    /// Collects at most one row per call: the first shown row past the upper bound, and none once
    /// that row's index reaches headLimit.
    /// </summary>
    private void getTheListOfItemOverUpperBound()
    {
        foreach (RectTransform item in content)
        {
            if (item.gameObject.activeSelf && isOverUpperBound(item))
            {
                if (item.GetComponent<UIIconRank>().index >= headLimit)
                {
                    break;
                }
                overUpperBoundItemList.Add(item.gameObject);
                return;
            }
        }
    }

    /// <summary>
    /// Mirror of moveItemsToHead: the row becomes the last sibling, the content shifts the other
    /// way, the row is filled with tailIndex, and headIndex takes the row's old index.
    /// </summary>
    private void moveItemsToTail()
    {
        foreach (GameObject item in overUpperBoundItemList)
        {
            DataCenter.RankingData rankData = DataProvider.getRankingData(tailIndex);
            if (rankData != null && rankData.Rank > 0)
            {
                UIIconRank icon = item.GetComponent<UIIconRank>();
                headIndex = icon.index;
                item.GetComponent<RectTransform>().SetAsLastSibling();
                content.localPosition = content.localPosition - (Vector3)getVector(getSize(item.GetComponent<RectTransform>()));
                setItem(tailIndex, item.gameObject, rankData);
                tailIndex++;
            }
        }
        overUpperBoundItemList.Clear();
    }

    private bool isOverUpperBound(RectTransform child)
    {
        return getPos(child) > uppperBound;
    }

    private bool isBelowLowerBound(RectTransform child)
    {
        return getPos(child) < lowerBound;
    }

    private bool isPlaceReachTheLowestPlace()
    {
        return headIndex <= tailLimit;
    }

    /// <summary>
    /// Returns null, which ends fillUpTheContent, when tailIndex is above headLimit or its row is
    /// missing or has a Rank of 0 or below.
    /// </summary>
    private RectTransform newItemAtTail()
    {
        RectTransform item = null;
        if (tailIndex <= headLimit)
        {
            DataCenter.RankingData rankData = DataProvider.getRankingData(tailIndex);
            if (rankData != null && rankData.Rank > 0)
            {
                prefabItem = DataProvider.getPrefabForItem();
                item = InstantiateNextItem();
                item.SetAsLastSibling();
                item.gameObject.SetActive(true);
                setItem(tailIndex, item.gameObject, rankData);
                tailIndex++;
            }
        }
        return item;
    }

    private RectTransform InstantiateNextItem()
    {
        RectTransform item = Instantiate<GameObject>(prefabItem).GetComponent<RectTransform>();
        item.transform.SetParent(content.transform, false);
        return item;
    }

    /// <summary>
    /// Base ScrollRect drag handling is not called here or in OnDrag; only the pointer's y change
    /// moves the content.
    /// </summary>
    public override void OnBeginDrag(PointerEventData eventData)
    {
        currentDragOffset = eventData.position;
    }
    public override void OnDrag(PointerEventData eventData)
    {
        lastDragOffset = currentDragOffset;
        currentDragOffset = eventData.position;

        if (isScrollUp() || isScrollDown())
        {
            content.localPosition = content.localPosition + new Vector3(0, currentDragOffset.y - lastDragOffset.y, 0);
        }
    }
    /// <summary>
    /// Zeroing both offsets ends drag-driven recycling; afterwards only the scroll button flags
    /// keep it going.
    /// </summary>
    public override void OnEndDrag(PointerEventData eventData)
    {
        currentDragOffset = Vector2.zero;
        lastDragOffset = Vector2.zero;
        base.OnEndDrag(eventData);
    }

    /// <summary>
    /// The last drag delta persists between OnDrag calls, so a finger that pauses still counts as
    /// scrolling in the last direction.
    /// </summary>
    public bool isScrollUp()
    {
        return (currentDragOffset.y - lastDragOffset.y) > 0 || pressScrollUpBTN;
    }
    public bool isScrollDown()
    {
        return (currentDragOffset.y - lastDragOffset.y) < 0 || pressScrollDownBTN;
    }
}
