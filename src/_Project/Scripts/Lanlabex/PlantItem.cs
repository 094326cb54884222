/*
 * Runs one farm slot. It takes dragged seed and pet items, hands them to a FarmTree, and hides
 * their list entries while they are placed so that removing them shows the entries again. On
 * enable, saved tree data restores the planting, the growth and the countdown, and a repeating
 * InvokeUpdate keeps this UI over the tree's seed seat, ticking faster as the saved remaining time
 * shrinks. isUnlocked always returns false, so every planting and removal path returns early, the
 * button flag stays false and _lockOperation always reads true.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PlantItem : MonoBehaviour {

    [SerializeField]
    private FarmStage.TreeID _id;
    /// <summary>
    /// 目標栽種者
    /// </summary>
    [SerializeField]
    private FarmTree _targetTree;

    /// <summary>
    /// 視圖
    /// </summary>
    [SerializeField]
    private Camera _camera;

    /// <summary>
    /// UI 視圖
    /// </summary>
    [SerializeField]
    private Camera _UICamera;

    /// <summary>
    /// 種子座標
    /// </summary>
    [SerializeField]
    private GameObject _seedSeat;

    /// <summary>
    /// 使用按鈕
    /// </summary>
    [SerializeField]
    private Button _btnOK;

    /// <summary>
    /// 關閉按鈕
    /// </summary>
    [SerializeField]
    private Button _btnCancel;

    /// <summary>
    /// 種子物件
    /// </summary>
    private ItemData _seedData = null;

    /// <summary>
    /// 寵物物件
    /// </summary>
    private ItemData _petData = null;

    /// <summary>
    /// 寵物清單中的物件
    /// </summary>
    private GameObject _petInList = null;

    /// <summary>
    /// 種子清單中的物件
    /// </summary>
    private GameObject _seedInList = null;

    [SerializeField]
    private Animator _harvestEggShow;

    [SerializeField]
    private Animator _btnAnimator;

    [SerializeField]
    private FarmTreeTimer _treeTimer;

    [SerializeField]
    private Text _timeCutText;

    [SerializeField]
    private GameObject _petSeatIcon;

    /// <summary>
    /// 物件座標
    /// </summary>
    private Transform transform;

    /// <summary>
    /// 農場資料
    /// </summary>
    private DataCenter.FarmTreeData.TreeData _treeSaveData { get { return _treeSaveDataCache; } }
    DataCenter.FarmTreeData.TreeData _treeSaveDataCache = null;
    
    /// <summary>
    /// 資料
    /// </summary>
    private DataCenter.FarmTreeData _farmSaveData
    {
        // Fetches the farm data from the DataCenter singleton on first access, then returns the
        // cached reference.
        get
        {
            if (_farmSaveDataCache == null)
            {
                _farmSaveDataCache = MonoSingleton<DataCenter>.Instance.m_Data.m_FarmData;
            }
            return _farmSaveDataCache;
        }
    }
    /// <summary>
    /// 資料
    /// </summary>
    private DataCenter.FarmTreeData _farmSaveDataCache = null;

    /// <summary>
    /// 是否鎖定
    /// </summary>
    private bool _lockOperation
    {
        // Reads as locked whenever the slot isn't unlocked, whatever the stored value; the setter
        // only changes the stored value.
        get
        {
            //檢查是否解鎖
            if (!isUnlocked)
            {
                return true;
            }
            return _lockOperationCache;
        }
        set
        {
            _lockOperationCache = value;
        }
    }

    //是否解鎖
    private bool isUnlocked { get { return false; } }

    bool _lockOperationCache = false;

    void Start () {
        // RefreshPos reads this field, which hides Component.transform, so positioning needs Start
        // to have run first.
        transform = base.transform;
        CheckBtnStat();
    }

    private void OnEnable()
    {
        // Copies this slot's serialized _id to the tree each time the component is enabled.
        _targetTree.id = _id;
        if(_treeSaveData != null)
        {
            _lockOperation = true;
            // A temporary ItemData carries the saved seed and then the saved pet into the tree.
            // One component is reused by switching isSeed and id between the two Plant calls, and
            // it is destroyed afterwards.
            GameObject gameObj = new GameObject();
            ItemData itemA = gameObj.AddComponent<ItemData>();
            itemA.isSeed = true;
            itemA.id = _treeSaveData.seedID;
            _targetTree.Plant(itemA);
            itemA.isSeed = false;
            itemA.id = _treeSaveData.petID;
            _targetTree.Plant(itemA);
            GameObject.Destroy(gameObj);
            // Restores the growth ratio, then the remaining grow time, then the countdown target,
            // and starts position updates at once a second.
            _targetTree.SetGrowRatio(_treeSaveData.timeRatio);
            _targetTree.AssignGrowUpTime((float)_treeSaveData.timeSpan, 1f, true);
            _treeTimer.targetTime = _treeSaveData.targetDate;
            ResetInvokeUpdate(1f);
        }
        _targetTree.imageLock.SetActive(!isUnlocked);
        CheckBtnStat();
        // Removing the handler before adding it keeps a single subscription across repeated
        // enables.
        _targetTree.harvestFinishEvent -= HarveshFinish;
        _targetTree.harvestFinishEvent += HarveshFinish;
    }

    /// <summary>
    /// Handler for the tree's harvestFinishEvent. EnableLock(false) already calls RemovePet and
    /// RemoveSeed, so both removals run twice here.
    /// </summary>
    private void HarveshFinish()
    {
        _lockOperation = false;
        EnableLock(false);
        RemovePet();
        RemoveSeed();
    }
    /// <summary>
    /// 移除種子
    /// </summary>
    public void RemoveSeed()
    {
        // Items can be taken back only while the tree is idle (State.None); in any other state
        // nothing changes.
        if (_targetTree.state != FarmTree.State.None)
        {
            return;
        }
        if (!isUnlocked)
        {
            return;
        }
        _targetTree.RemoveSeed();
        _seedData = null;
        // Shows again the list entry that was hidden when the seed was placed, so it can be
        // dragged again.
        if (_seedInList != null)
        {
            _seedInList.SetActive(true);
        }
        _seedInList = null;
        CheckBtnStat();
    }

    /// <summary>
    /// 移除寵物
    /// </summary>
    public void RemovePet()
    {
        if (_targetTree.state != FarmTree.State.None)
        {
            return;
        }
        if (!isUnlocked)
        {
            return;
        }
        _targetTree.RemovePet();
        _petData = null;
        if(_petInList != null)
        {
            _petInList.SetActive(true);
        }
        _petInList = null;
        CheckBtnStat();
        // Restores full alpha on the pet seat icon, which PlantPet sets to zero while a pet is
        // placed.
        Image icon = _petSeatIcon.GetComponent<Image>();
        if (icon != null)
        {
            icon.color = new Color(icon.color.r, icon.color.g, icon.color.b, 1);
        }
    }

    /// <summary>
    /// 檢查按鈕狀態是否啟動
    /// </summary>
    public void CheckBtnStat()
    {
        // The "Btn" flag is true only for an idle, unlocked slot that holds both a seed and a pet.
        if (_targetTree.state != FarmTree.State.None)
        {
            _btnAnimator.SetBool("Btn", false);
            return;
        }
        if (!isUnlocked)
        {
            _btnAnimator.SetBool("Btn", false);
            return;
        }
        if (_petData != null && _seedData != null)
        {
            _btnAnimator.SetBool("Btn", true);
        }
        else
        {
            _btnAnimator.SetBool("Btn", false);
        }
    }

    /// <summary>
    /// 栽種
    /// </summary>
    public void Plant(UIDragAndDrop dragItem)
    {
        // General drop target: the item's isSeed chooses the seed or pet slot, and whatever that
        // slot held is removed first.
        if(_targetTree.state != FarmTree.State.None)
        {
            return;
        }
        if (!isUnlocked)
        {
            return;
        }
        //取得
        ItemData data = dragItem.GetComponent<ItemData>();
        if(data == null)
        {
            Debug.LogWarning("ItemData is null !");
            return;
        }
        if (_targetTree == null)
        {
            Debug.LogWarning("_targetTree is null !");
            return;
        }
        if (data.isSeed)
        {
            RemoveSeed();
            _seedInList = dragItem.gameObject;
            _seedData = data;
        }
        else
        {
            RemovePet();
            _petInList = dragItem.gameObject;
            _petData = data;
        }
        // The dragged list entry stays hidden while placed; RemoveSeed or RemovePet shows it
        // again.
        data.gameObject.SetActive(false);
        _targetTree.Plant(data);
        CheckBtnStat();
    }

    /// <summary>
    /// 栽種寵物
    /// </summary>
    public void PlantPet(UIDragAndDrop dragItem)
    {
        if (_targetTree.state != FarmTree.State.None)
        {
            return;
        }
        if (!isUnlocked)
        {
            return;
        }
        //取得
        ItemData data = dragItem.GetComponent<ItemData>();
        if (data == null)
        {
            Debug.LogWarning("ItemData is null !");
            return;
        }
        if (_targetTree == null)
        {
            Debug.LogWarning("_targetTree is null !");
            return;
        }
        // A seed dropped on the pet seat is ignored without a warning.
        if (data.isSeed)
        {
            return;
        }
        RemovePet();
        _petInList = dragItem.gameObject;
        _petData = data;

        data.gameObject.SetActive(false);
        _targetTree.Plant(data);

        Image icon = _petSeatIcon.GetComponent<Image>();
        if (icon != null)
        {
            // Zero alpha hides the seat icon while a pet sits in it.
            icon.color = new Color(icon.color.r, icon.color.g, icon.color.b, 0);
        }

        CheckBtnStat();
    }

    /// <summary>
    /// 栽種種子
    /// </summary>
    public void PlantSeed(UIDragAndDrop dragItem)
    {
        if (_targetTree.state != FarmTree.State.None)
        {
            return;
        }
        if (!isUnlocked)
        {
            return;
        }
        //取得
        ItemData data = dragItem.GetComponent<ItemData>();
        if (data == null)
        {
            Debug.LogWarning("ItemData is null !");
            return;
        }
        // A non-seed item dropped on the seed seat is ignored without a warning.
        if (!data.isSeed)
        {
            return;
        }
        if (_targetTree == null)
        {
            Debug.LogWarning("_targetTree is null !");
            return;
        }
        RemoveSeed();
        _seedInList = dragItem.gameObject;
        _seedData = data;
        data.gameObject.SetActive(false);
        _targetTree.Plant(data);
        CheckBtnStat();
    }

    public void PlayCutTime(float second)
    {
        if(_treeSaveData == null)
        {
            return;
        }
        _btnAnimator.SetTrigger("TimeCut");
        // Turns seconds into a TimeSpan by offsetting from DateTime.MinValue. For example, 3725 s
        // gives 1 h 2 min 5 s, so the label shows 1:2:5 and the same total seconds are passed on.
        TimeSpan span = DateTime.MinValue.AddSeconds(second) - DateTime.MinValue;
        _timeCutText.text = string.Format("{0}:{1}:{2}",span.Hours, span.Minutes, span.Seconds);
        CutGrowTime((float)span.TotalSeconds);
    }

    private void CutGrowTime(float second)
    {
        // Moves the saved target date earlier by the cut, sends it to the timer display, and
        // passes the same seconds to the tree's SubTargetDate.
        _treeSaveData.targetDate = _treeSaveData.targetDate.AddSeconds(-second);
        _treeTimer.targetTime = _treeSaveData.targetDate;
        _targetTree.SubTargetDate(second);
    }

    /// <summary>
    /// 鎖定操作
    /// </summary>
    public void EnableLock(bool enable)
    {
        _lockOperation = enable;
        if (enable)
        {
            // Locking starts a 60-second grow cycle on the tree with a matching 60-second
            // countdown from now, and restarts position updates.
            float second = 60f;
            _targetTree.AssignGrowUpTime(second, 1, true);
            _treeTimer.targetTime = DateTime.UtcNow.AddSeconds(second);
            ResetInvokeUpdate();
        }
        else
        {
            // Unlocking resets the tree through AssignGrowUpTime(1, 0, false). DateTime.MinValue
            // is always before UTC now, so FarmTreeTimer hides itself.
            _targetTree.AssignGrowUpTime(1, 0, false);
            _treeTimer.targetTime = DateTime.MinValue;
            RemovePet();
            RemoveSeed();
        }
        CheckBtnStat();
    }

    private void ResetInvokeUpdate(float updateRate = 1.0f)
    {
        // Cancelling first keeps a single repeating InvokeUpdate, so a new rate replaces the old
        // schedule instead of adding a second one.
        CancelInvoke("InvokeUpdate");
        InvokeRepeating("InvokeUpdate", 0.0f, updateRate);
    }

    /// <summary>
    /// 更新狀態
    /// </summary>
    public void Refresh()
    {
        _targetTree.imageLock.SetActive(!isUnlocked);
    }

    /// <summary>
    /// Current InvokeUpdate interval. InvokeUpdate compares against it so that the schedule
    /// restarts only when the band changes.
    /// </summary>
    private float _updateRate = 1.0f;

    public void OnClick()
    {

    }
    /// <summary>
    /// 定時更新
    /// </summary>
    private void InvokeUpdate()
    {
        // Chooses the interval from the saved timeSpan: above 300 every 10 s, above 60 every
        // second, otherwise every 0.05 s. For example, 120 falls in the one-second band. This
        // reads _treeSaveData directly, so it needs that data to be set.
        if (_treeSaveData.timeSpan > 60 * 5)
        {
            if (_updateRate != 10)
            {
                _updateRate = 10;
                ResetInvokeUpdate(_updateRate);
            }
        }
        else if (_treeSaveData.timeSpan > 60)
        {
            if (_updateRate != 1)
            {
                _updateRate = 1;
                ResetInvokeUpdate(_updateRate);
            }
        }
        else
        {
            if(_updateRate != 0.05f)
            {
                _updateRate = 0.05f;
                ResetInvokeUpdate(_updateRate);
            }
        }
        // The argument is ignored; RefreshPos reads only the seed seat's position.
        RefreshPos(Vector2.zero);
    }

    /// <summary>
    /// 刷新座標
    /// </summary>
    public void RefreshPos(Vector2 pos)
    {
        // Maps the seed seat's world position into _camera's view space, not screen pixels, and
        // places this object at that x and y while keeping the parent's z.
        Vector3 vec = _camera.worldToCameraMatrix.MultiplyPoint(_targetTree.seedSeat.gameObject.transform.position);
        transform.position = new Vector3(vec.x, vec.y, transform.parent.position.z);
    }

    public void HarvestFinish()
    {
    }
}
