/*
 * Drives a farm screen that shows either a pet list or a seed list, passes refresh, unlock and
 * time-cut calls on to every plant item, scrolls the scene to a target ratio, and runs a reward
 * panel sequence. SetupBtns stores the monster and seed grids and must run before EnableList(true)
 * or RefreshPetList, which walk the stored monster grid. Scroll requests go through one coroutine
 * slot. A new ratio stops the running scroll, and a repeated ratio only fires its callback.
 * TriggerRewardUI keeps its callback until CloseRewardUIEvent invokes it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 牧場UI
/// </summary>
public class UIFarm : MonoBehaviour
{
    [SerializeField]
    private GameObject _root;
    [SerializeField]
    private Camera _camera;
    [SerializeField]
    private GameObject _monsterList;
    [SerializeField]
    private GameObject _seedList;
    [SerializeField]
    private Animator _harvestEggShow;
    [SerializeField]
    private Animator _rewardAnimator;
    [SerializeField]
    private ScrollRect _scrollScene;
    [SerializeField]
    private float _scrollSpeed = 0.25f;

    private Action _rewardUIFinishEvent;

    [SerializeField]
    private FarmResultPanel _resultPanel;
    [SerializeField]
    private List<GameObject> _rewardUIList = new List<GameObject>();
    [SerializeField]
    private List<PlantItem> _plantItemList = new List<PlantItem>();
    [SerializeField]
    private Text _listCountText;

    /// <summary>
    /// Last ratio requested from SetScrollSceneRatio; -1 lies outside the 0–1 scrollbar range, so
    /// the first request always starts a scroll.
    /// </summary>
    private float _ratioCache = -1f;

    private GameObject _monsterGrid;
    private GameObject _seedGrid;

    /// <summary>
    /// Running scroll coroutine; replaced on each new ratio so only one scroll moves the scrollbar
    /// at a time.
    /// </summary>
    private Coroutine _currentCoroutine;

    private void Start()
    {

    }

    public void RefreshPlantPanels()
    {
        foreach (var plant in _plantItemList)
        {
            plant.Refresh();
        }
    }

    public void ResetPlantItem()
    {
        foreach (var plant in _plantItemList)
        {
            plant.EnableLock(false);
        }
    }

    public void PlayerTimeCut(float time)
    {
        foreach (var plant in _plantItemList)
        {
            plant.PlayCutTime(time);
        }
    }

    public void EnableList(bool isMonsterList)
    {
        _monsterList.SetActive(isMonsterList);
        // The two lists are mutually exclusive: exactly one is active after this call.
        _seedList.SetActive(!isMonsterList);

        if (isMonsterList)
        {
            RefreshPetList();
        }
        else
        {
            RefreshSeedList();
        }
    }

    public void PlayBreakEgg()
    {
        _harvestEggShow.SetTrigger("InOut");
    }

    public void SetScrollSceneRatio(float ratio, Action finishEvent)
    {
        // Same ratio as the last request: nothing to animate, so the callback runs at once.
        if (_ratioCache == ratio)
        {
            if (finishEvent != null)
            {
                finishEvent();
            }
            return;
        }
        // The cache is updated before the scroll finishes, so an identical request during the
        // animation also returns immediately.
        _ratioCache = ratio;

        if (_currentCoroutine != null)
        {
            // Stopping the old coroutine means its finishEvent is not invoked; only the newest
            // request's callback runs.
            StopCoroutine(_currentCoroutine);
        }

        _currentCoroutine = StartCoroutine(ScrollSceneProcess(ratio, _scrollSpeed, finishEvent));
    }

    private IEnumerator ScrollSceneProcess(float targetRatio, float speed, Action finishEvent)
    {
        float startRatio = _scrollScene.verticalScrollbar.value;
        // Linear interpolation from the current scrollbar value: with start 0, target 0.5 and
        // counter 0.5, the value is 0.25.
        float offset = targetRatio - startRatio;
        float counter = 0f;
        while (counter < 1f)
        {
            _scrollScene.verticalScrollbar.value = startRatio + (counter * offset);
            // Counter advances by speed per second, so the default 0.25 takes about 4 seconds to
            // reach 1; speed must be positive for the loop to end.
            counter += speed * Time.deltaTime;
            yield return null;
        }
        // The last step can overshoot or stop short of 1, so the exact target is written once the
        // loop exits.
        _scrollScene.verticalScrollbar.value = targetRatio;

        if (finishEvent != null)
        {
            finishEvent();
        }
    }

    private void Update()
    {

    }

    /// <summary>
    /// Initializes the btns.生成可以拖出去的Btn
    /// </summary>
    public void SetupBtns(GameObject monsterIconPrefab,
                          GameObject seedIconPrefab,
                          GameObject monsterGrid,
                          GameObject seedGrid)
    {
        // Kept for RefreshPetList, which reads child visibility from this grid.
        _monsterGrid = monsterGrid;
        _seedGrid = seedGrid;

        //寵物icon顯示
        if (monsterIconPrefab != null && monsterGrid != null)
        {
            //顯示寵物
            List<string> monsterIDList = new List<string>();

            foreach (string monsterID in monsterIDList)
            {
                GameObject monsterIcon = Instantiate(monsterIconPrefab) as GameObject;
                monsterIcon.name = monsterID;

                // Icons carry an ItemData id so RefreshPetList can match a grid child back to its
                // pet; the component is added if the prefab lacks it.
                ItemData itemData = monsterIcon.GetComponent<ItemData>();
                if (itemData == null)
                {
                    itemData = monsterIcon.AddComponent<ItemData>();
                }
                itemData.id = monsterID;

                UIDragAndDrop monsterUIDrag = monsterIcon.GetComponent<UIDragAndDrop>();

                if (monsterUIDrag == null)
                {
                    monsterUIDrag = monsterIcon.AddComponent<UIDragAndDrop>();
                }

                Image iconImage = monsterUIDrag.image;
                // Sprite path is built from the pet id as "UI/Character/Icon/Monster/Icon_"
                // followed by the id.
                iconImage.sprite = MonoSingleton<ResourceManager>.Instance.LoadAsset<Sprite>("UI/Character/Icon/Monster/Icon_" + monsterID);

                // The drag component needs the UI root and camera to place the icon while it is
                // dragged.
                monsterUIDrag.root = _root;

                monsterUIDrag.camera = _camera;

                //座標
                monsterIcon.gameObject.transform.SetParent(monsterGrid.transform);
                // Scale is reset after reparenting so the grid's own scale does not shrink or
                // enlarge the icon.
                monsterIcon.gameObject.transform.localScale = Vector3.one;

                //是否已經出動
                monsterIcon.SetActive(!MonoSingleton<DataCenter>.Instance.m_Data.m_FarmData.PetIsWorking(monsterID));
            }


            //Refresh

            RefreshPetList();

        }

        //種子顯示

        if (seedIconPrefab != null && seedGrid != null)
        {

            Dictionary<string, int> list = new Dictionary<string, int>();
                

            foreach (KeyValuePair<string, int> seedInBag in list)
            {
                // Only seeds with a positive count get an icon; zero or negative counts are
                // skipped.
                if (seedInBag.Value > 0)
                {
                    GameObject eggIcon = Instantiate(seedIconPrefab) as GameObject;
                    eggIcon.name = seedInBag.Key;

                    ItemData itemData = eggIcon.GetComponent<ItemData>();
                    if (itemData == null)
                    {
                        itemData = eggIcon.AddComponent<ItemData>();
                    }
                    itemData.id = seedInBag.Key;
                    // Marks the icon as a seed so drop handling can tell it from a pet icon.
                    itemData.isSeed = true;

                    UIDragAndDrop seedUIDrag = eggIcon.GetComponent<UIDragAndDrop>();

                    if (seedUIDrag == null)
                    {
                        seedUIDrag = eggIcon.AddComponent<UIDragAndDrop>();
                    }

                    Image iconImage = seedUIDrag.image;
                    // Seed sprites come from "UI/Crop/Icon_" plus the seed key.
                    iconImage.sprite = MonoSingleton<ResourceManager>.Instance.LoadAsset<Sprite>("UI/Crop/Icon_" + seedInBag.Key);

                    seedUIDrag.root = _root;

                    seedUIDrag.camera = _camera;

                    //座標
                    eggIcon.gameObject.transform.SetParent(seedGrid.transform);
                    eggIcon.gameObject.transform.localScale = Vector3.one;
                }
            }

        }
    }

    /// <summary>
    /// 刷新種子庫
    /// </summary>
    public void RefreshSeedList()
    {
    }

    public void RefreshPetList()
    {
        List<string> petIDList = new List<string>();

        int itemCount = 0;
        // Walks every child of the stored monster grid; _monsterGrid must have been set by
        // SetupBtns first.
        for (int i = 0; i < _monsterGrid.transform.childCount; i++)
        {
            GameObject child = _monsterGrid.transform.GetChild(i).gameObject;
            ItemData itemData = child.GetComponent<ItemData>();

            // Children without ItemData are left untouched.
            if (itemData == null) continue;

            // A pet that is working is hidden, so only idle pets can be dragged out.
            child.SetActive(!MonoSingleton<DataCenter>.Instance.m_Data.m_FarmData.PetIsWorking(itemData.id));
            if (child.activeSelf)
            {
                itemCount++;
            }
        }
    }

    /// <summary>
    /// Refreshes the result UI
    /// </summary>
    /// <param name="id">Identifier.</param>
    /// <param name="num">Number.</param>
    public void AddRewardToResultUI(string id, int num)
    {
       
        // Rewards accumulate on the result panel until RemoveRewardResultUI resets it.
        _resultPanel.AddReward(id, num);
    }

    /// <summary>
    /// Removes the reward result UI.
    /// </summary>
    public void RemoveRewardResultUI()
    {
        _resultPanel.ResetReward();
    }
    
    /// <summary>
    /// Triggers the UI display
    /// </summary>
    public void TriggerRewardUI(Action finishEvent)
    {
        // Callback is held until CloseRewardUIEvent runs it.
        _rewardUIFinishEvent = finishEvent;
        _rewardAnimator.Play("In", 0);

        // The result panel is enabled 0.1 seconds after the "In" animation starts rather than in
        // the same frame.
        Invoke("TriggerRewardCloseBtn", 0.1f);
    }

    private void TriggerRewardCloseBtn()
    {
        _resultPanel.EnablePanel(true);
    }

    public void CloseRewardUIEvent()
    {
        // Without a stored callback, closing does nothing.
        if (_rewardUIFinishEvent == null)
        {
            return;
        }
        _rewardUIFinishEvent();
    }
}
