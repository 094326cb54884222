/*
 * Drives one farm plot: it shows a planted seed sprite or a loaded pet model, and animates a
 * growing object by sliding it vertically by a ratio times _treeDist. AssignGrowUpTime,
 * HarvestFalldown and SubTargetDate all feed one shared set of fields (start ratio, ratio offset,
 * total seconds, target UTC time) that the InvokeUpdate coroutine reads each frame, and starting a
 * new animation stops the previous one. State goes from Growing to GrowingFinish when growth
 * completes, which makes CanHarvest true, and back to None when a fall-down animation ends.
 * Harvest is a chain: PlayGooseEat stores a callback, HarvestFinish runs it, drops the fruit to
 * ratio 0 over one second, then raises harvestFinishEvent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 單一棵樹物件
/// </summary>
public class FarmTree : MonoBehaviour
{
    /// <summary>
    /// None means no timed growth is pending, Growing is set by AssignGrowUpTime with growing true,
    /// and GrowingFinish is reached only when that growth run completes; a finished fall-down
    /// resets the state to None.
    /// </summary>
    public enum State
    {
        None = 0,
        Growing,
        GrowingFinish
    }

    /// <summary>
    /// 樹生長偏移
    /// </summary>
    [SerializeField]
    private float _treeDist = 1.0f;

    /// <summary>
    /// 樹的原始座標
    /// </summary>
    private Vector3 _defaultTreePos = Vector3.one;

    /// <summary>
    /// 目前生長比例
    /// </summary>
    private float _growingRatio = 0.0f;

    /// <summary>
    /// 生長偏移比例
    /// </summary>
    private float _growingRatioOffset = 0.0f;

    /// <summary>
    /// 生長總秒數
    /// </summary>
    private float _totalGrowSecond = 0.0f;

    /// <summary>
    /// 起始比例
    /// </summary>
    private float _startRatio = 0.0f;

    /// <summary>
    /// 啟始時間
    /// </summary>
    private DateTime _startDateTime = DateTime.MaxValue;

    /// <summary>
    /// 目標時間
    /// </summary>
    private DateTime _targetDateTime = DateTime.MaxValue;

    /// <summary>
    /// 植株 ID
    /// </summary>
    public FarmStage.TreeID id;

    /// <summary>
    /// 寵物 ID
    /// </summary>
    private string _petID;
    public string petID { get { return _petID; } }

    /// <summary>
    /// 種子的 ID
    /// </summary>
    private string _seedID;
    public string seedID { get { return _seedID; } }

    /// <summary>
    /// 生長中的果實
    /// </summary>
    [SerializeField]
    private GameObject _growingTree;

    /// <summary>
    /// 小黃鴨
    /// </summary>
    [SerializeField]
    private GameObject _duck;

    /// <summary>
    /// 寵物的位子
    /// </summary>
    public GameObject petSeat;

    /// <summary>
    /// 種子的位置
    /// </summary>
    public SpriteRenderer seedSeat;

    /// <summary>
    /// 目前的寵物物件
    /// </summary>
    private GameObject _currentPet = null;

    /// <summary>
    /// 目前的實體
    /// </summary>
    private Sprite _currentSprite = null;

    /// <summary>
    /// 掉落反應
    /// </summary>
    [SerializeField]
    private UnityEvent onHarvestFallDownEvent = new UnityEvent();

    /// <summary>
    /// 果實長成
    /// </summary>
    [SerializeField]
    private UnityEvent onReachHarvestEvent = new UnityEvent();

    /// <summary>
    /// 目前的 coroutine
    /// </summary>
    private Coroutine _currentCoroutine = null;

    /// <summary>
    /// 收成後的結束事件
    /// </summary>
    public event Action harvestFinishEvent;

    /// <summary>
    /// 未解鎖的時候關掉的鎖
    /// </summary>
    [SerializeField]
    private GameObject _imageLock;
    public GameObject imageLock { get { return _imageLock; } }

    /// <summary>
    /// 目前狀態
    /// </summary>
    private State _state = State.None;
    public State state { get { return _state; } }

    /// <summary>
    /// 目前是否暫停
    /// </summary>
    public bool pause = false;

    /// <summary>
    /// 是否可收成
    /// </summary>
    public bool CanHarvest
    {
        get
        {
            return _state == State.GrowingFinish;
        }
    }

    //取得目標收成時間
    public System.DateTime targetDateTime { get { return _targetDateTime; } }

    /// <summary>
    /// Callback stored by PlayGooseEat and run by HarvestFinish before the fruit drops; it is not
    /// cleared after being run.
    /// </summary>
    System.Action _treeFalldownEvent = null;

    void Start()
    {
        // Vector3.one marks the rest position as not yet captured; Start, SetGrowRatio and
        // InvokeUpdate each capture it lazily, so whichever runs first records the growing
        // object's untranslated position.
        if(_defaultTreePos == Vector3.one)
        {
            _defaultTreePos = _growingTree.transform.localPosition;
        }
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    private void OnDestroy()
    {
        // Releases the seed sprite copy and the pet model that this tree owns.
        RemoveSeed();
        RemovePet();
        if (seedSeat.sprite != null)
        {
            Destroy(seedSeat.sprite);
        }
    }

    /// <summary>
    /// 移除種子
    /// </summary>
    public void RemoveSeed()
    {
        if(seedSeat.sprite == null)
        {
            return;
        }
        // The sprite is an Instantiate copy made by Plant or ChangeSeedToEgg, so destroying it
        // releases only this tree's copy and not the loaded asset.
        Destroy(seedSeat.sprite);
        seedSeat.sprite = null;
    }

    /// <summary>
    /// 移除寵物
    /// </summary>
    public void RemovePet()
    {
        if(_currentPet == null)
        {
            return;
        }
        Destroy(_currentPet);
        _currentPet = null;
    }

    /// <summary>
    /// 減少收成時間
    /// </summary>
    public void SubTargetDate(float second)
    {
        // Moves the deadline earlier while the total seconds stay the same; a running InvokeUpdate
        // reads _targetDateTime every frame, so progress jumps forward. Example: total 100 s with
        // 60 s left, SubTargetDate(30) leaves 30 s and progress goes from 0.4 to 0.7.
        _targetDateTime = _targetDateTime.AddSeconds(-second);
    }

    /// <summary>
    /// 栽種道具
    /// </summary>
    public void Plant(ItemData data)
    {
        // Seeds become a sprite on seedSeat; any other item is treated as a pet whose model is
        // loaded asynchronously.
        if(data.isSeed)
        {
            if (seedSeat == null)
            {
                Debug.LogWarning("_seedSeat is null !");
                return;
            }
            _seedID = data.id;
            _currentSprite = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset<Sprite>("Prefab/Farm/2.5D_" + data.id + ".png"));
            seedSeat.sprite = _currentSprite;
        }
        else
        {
            if (petSeat == null)
            {
                Debug.LogWarning("_petSeat is null !");
                return;
            }
            _petID = data.id;
            // The prefab is loaded only to read its Character model ID; the model itself is then
            // loaded as a level by LoadModel.
            Character ch = (MonoSingleton<ResourceManager>.Instance.LoadAsset(string.Format("Character/{0}.prefab", data.id)) as GameObject).GetComponent<Character>();
            StartCoroutine(this.LoadModel(ch.m_ModelID));
        }
    }

    /// <summary>
    /// 載入角色中
    /// </summary>
    private IEnumerator LoadModel(string modelName)
    {
        // The flag is cleared by the async load callback, and the loop below yields one frame at a
        // time until that happens.
        bool waiting = true;
        MonoSingleton<ResourceManager>.Instance.LoadLevelAsync(modelName, true, delegate()
        {
            waiting = false;
        });
        while (waiting)
        {
            yield return null;
        }
        // Replaces any earlier pet so only one model sits under petSeat.
        if(_currentPet != null)
        {
            Destroy(_currentPet);
        }
        // The loaded model is looked up as a root object named exactly modelName, then reparented
        // under petSeat with zero position and unit scale before its entry trigger fires.
        _currentPet = GameObject.Find("/" + modelName);
        _currentPet.transform.SetParent(petSeat.transform);
        _currentPet.transform.localPosition = Vector3.zero;
        _currentPet.transform.localScale = Vector3.one;
        _currentPet.GetComponentInChildren<Animator>().SetTrigger("Monster_In");

    }

    /// <summary>
    /// 實際設定生長比例
    /// </summary>
    public void SetGrowRatio(float ratio)
    {
        if (_defaultTreePos == Vector3.one)
        {
            _defaultTreePos = _growingTree.transform.localPosition;
        }
        // Jumps straight to the ratio with no animation: ratio 0.5 with _treeDist 1 puts the
        // object 0.5 units above its rest position.
        _growingTree.transform.localPosition = new Vector3(_defaultTreePos.x, _defaultTreePos.y + (ratio * _treeDist), _defaultTreePos.z);
        // Storing the ratio makes the next AssignGrowUpTime or HarvestFalldown animate from this
        // point.
        _growingRatio = ratio;
    }

    /// <summary>
    /// 指定生長目標時間
    /// </summary>
    /// <param name="time">目標時間</param>
    /// <param name="ratio">生長比例</param>
    public void AssignGrowUpTime(float time, float ratio, bool growing)
    {
        _state = growing ? State.Growing : State.None;

        //設定時間
        _totalGrowSecond = time;
        //初始化比例
        _growingRatioOffset = ratio - _growingRatio;
        // The offset is measured from the current ratio, so a new run continues from wherever the
        // last one stopped: current 0.3 and target 1 give start 0.3 and offset 0.7.
        _startRatio = _growingRatio;
        _startDateTime = DateTime.UtcNow;
        _targetDateTime = DateTime.UtcNow.AddSeconds(time);
        // Keeps a single animation coroutine; otherwise two loops would write the same position
        // and fields each frame.
        if(_currentCoroutine != null)
        {
            StopCoroutine(_currentCoroutine);
        }
        if (_state == State.Growing)
        {
            // The completion callback runs only if the deadline passes without another call
            // stopping this coroutine first.
            _currentCoroutine = StartCoroutine(InvokeUpdate(delegate ()
                {
                    _state = State.GrowingFinish;
                    onReachHarvestEvent.Invoke();
                }));
        }
        else
        {
            // With growing false the object still moves to the ratio, but no state change or
            // harvest event follows.
            _currentCoroutine = StartCoroutine(InvokeUpdate());
        }
    }

    /// <summary>
    /// 設定收成落下
    /// </summary>
    /// <param name="time">目標時間</param>
    /// <param name="ratio">生長比例</param>
    public void HarvestFalldown(float time, float ratio, Action finishEvent = null)
    {
        //設定時間
        _totalGrowSecond = time;
        //初始化比例
        _growingRatioOffset = ratio - _growingRatio;
        // Unlike AssignGrowUpTime this leaves _state untouched during the drop, so CanHarvest
        // keeps its previous value until the drop ends.
        _startRatio = _growingRatio;
        _targetDateTime = DateTime.UtcNow.AddSeconds(time);
        if(_currentCoroutine != null)
        {
            StopCoroutine(_currentCoroutine);
        }
        _currentCoroutine = StartCoroutine(InvokeUpdate(delegate()
        {
            onHarvestFallDownEvent.Invoke();
            if (finishEvent != null)
            {
                finishEvent();
            }
            // The state is reset after the callbacks, so they still see the state from before the
            // drop.
            _state = State.None;
        }));
    }

    /// <summary>
    /// 呼叫更新果實生長狀態
    /// </summary>
    private IEnumerator InvokeUpdate(Action finishEvent = null)
    {
        if (_defaultTreePos == Vector3.one)
        {
            _defaultTreePos = _growingTree.transform.localPosition;
        }
        // The deadline is re-read every frame, so SubTargetDate takes effect mid-run.
        while (_targetDateTime > DateTime.UtcNow)
        {
            //暫停中的生長
            if(pause && _state == State.Growing)
            {
                // Pause only freezes the position while growing; the deadline is not shifted, so
                // after resuming the ratio is computed from the real remaining time.
                yield return new WaitForSeconds(1f);
                continue;
            }
            //目前比例 = 開始比例 + (總偏移比例 * 經過時間 / 總時間)
            _growingRatio = _startRatio + ((1f - Mathf.Clamp((float)(_targetDateTime - DateTime.UtcNow).TotalSeconds / (float)_totalGrowSecond, 0, 1)) * _growingRatioOffset);
            // The ratio is start + (1 − clamp(remaining / total, 0, 1)) × offset. Example: start
            // 0.2, offset 0.6, total 10 s, 4 s left gives 0.2 + 0.6 × 0.6 = 0.56, placed 0.56 ×
            // _treeDist above rest.
            _growingTree.transform.localPosition = new Vector3(_defaultTreePos.x, _defaultTreePos.y + (_growingRatio * _treeDist), _defaultTreePos.z);
            yield return null;
        }
        // Snaps to the exact end ratio, since the last frame inside the loop usually stops short
        // of it.
        _growingRatio = _startRatio + _growingRatioOffset;
        _growingTree.transform.localPosition = new Vector3(_defaultTreePos.x, _defaultTreePos.y + (_growingRatio * _treeDist), _defaultTreePos.z);
        if (finishEvent != null)
        {
            finishEvent();
        }
    }

    /// <summary>
    /// 播放鵝吃東西的動畫
    /// </summary>
    public void PlayGooseEat(System.Action finishEvent )
    {
        _treeFalldownEvent = finishEvent;
        Animator animator = _duck.GetComponentInChildren<Animator>();
        // Plays the animator state directly by name; the stored callback is only run later, by
        // HarvestFinish.
        animator.Play("2.5D_Goose_Eat");
    }

    /// <summary>
    /// 種子換成蛋
    /// </summary>
    public void ChangeSeedToEgg()
    {
        if(seedSeat.sprite != null)
        {
            Destroy(seedSeat.sprite);
        }
        // Swaps in a copy of the egg sprite and re-shows seedSeat in case HideSeed turned it off.
        seedSeat.sprite = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset<Sprite>("Prefab/Farm/2.5D_GoldEgg1"));
        seedSeat.gameObject.SetActive(true);
    }

    public void HarvestFinish()
    {
        if(_treeFalldownEvent != null)
        {
            _treeFalldownEvent();
        }
        // Drops the fruit to ratio 0 over one second; harvestFinishEvent fires after
        // onHarvestFallDownEvent and before the state returns to None.
        this.HarvestFalldown(1f,0f, () => {
            if (harvestFinishEvent != null)
            {
                harvestFinishEvent();
            }
        }
        );
    }

    public void HideSeed()
    {
        if (seedSeat == null)
        {
            return;
        }
        seedSeat.gameObject.SetActive(false);
    }
}
