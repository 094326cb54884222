/*
 * Runs the farm scene: it sets up buttons and music, fades the loading screen, and replays pending
 * friend waterings as a message plus a time cut. Harvesting is two steps guarded by
 * _currentCoroutine: TriggerHarvestProcess scrolls up and reveals the harvest button, then
 * OnHarvestEvent sends the server request and, on success, plays the goose, egg and reward
 * sequence with tree growth paused.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Packet;

public class FarmStage : MonoBehaviour
{
	[SerializeField]
	private Farm _farmInstance;

	[SerializeField]
	private UIFarm _UIFarmInstance;

    [SerializeField]
    private GameObject _monsterIconPrefab;

    [SerializeField]
    private GameObject _seedIconPrefab;

    [SerializeField]
    private GameObject gridMonsterRoot;

    [SerializeField]
    private GameObject gridSeedRoot;

    [SerializeField]
    private GameObject _harvestBtn;

	/// <summary>
	/// Powers of two, so trees can be combined as bit flags.
	/// </summary>
	public enum TreeID
	{
		none = 0,
		one = 1,
		two = 2,
		three = 4,
		four = 8,
		five = 16,
	}

	List<string> _rewardItemList = new List<string>();

	private static FarmStage _instance;
	public static FarmStage Instance { get { return _instance; } }

	/// <summary>
	/// Non-null while a scroll or harvest sequence runs; both harvest entry points return early
	/// until it is cleared.
	/// </summary>
	private Coroutine _currentCoroutine;
	/// <summary>
	/// Non-null while the watering message is showing; cleared at the end of ShowerProcess.
	/// </summary>
	private Coroutine _showCoroutine;


    private FarmStage()
    {
        _instance = this;
    }

    void Start()
    {
        //farm setup
        _UIFarmInstance.SetupBtns(_monsterIconPrefab, _seedIconPrefab, gridMonsterRoot, gridSeedRoot);
        MonoSingleton<AudioManager>.Instance.PlayFlowMusic(FlowMusicList.BGM_F_05);
        OnEnableHarvestBtn(false);
    }
    void OnEnable()
    {
        Invoke("Invokefun", 1f);
        CheckShower();
    }

	IEnumerator ShowerProcess(int num)
	{
		// Polls every 0.1 seconds because the loading UI may not exist yet when the scene is
		// enabled.
		while(MonoSingleton<UIManager>.Instance.m_UILoading == null)
		{
			yield return new WaitForSeconds(0.1f);
		}

		bool waiting = true;
		MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(string.Format("你有{0}個好友幫你澆花了!", num), false, () =>
		{
			waiting = false;	
		});
		while(waiting)
			yield return null;

		// Each watering cuts 10: for example 3 waterings pass 30f.
		_UIFarmInstance.PlayerTimeCut(num * 10f);
		_showCoroutine = null;
	}

    private void Invokefun()
    {
        MonoSingleton<UIManager>.Instance.m_UILoading.LoadingScreenFadeOut();
        _UIFarmInstance.RefreshPlantPanels();
    }

    public void ScrollFarmScene(float pos)
    {
    }

    void OnDestroy()
    {
        MonoSingleton<AudioManager>.Instance.PlayFlowMusic(FlowMusicList.BGM_F_02);
    }
	#region farm function

	Coroutine CheckShower()
	{
		if(_showCoroutine != null)
			return _showCoroutine;
	
		if(MonoSingleton<DataCenter>.Instance.m_Data.m_WateringCount > 0)
		{
			// The count is passed before being zeroed, so the message keeps the number and later
			// calls start nothing.
			_showCoroutine = StartCoroutine(ShowerProcess(MonoSingleton<DataCenter>.Instance.m_Data.m_WateringCount));
			MonoSingleton<DataCenter>.Instance.m_Data.m_WateringCount = 0;
		}
		return _showCoroutine;
	}

	public void TriggerHarvestProcess()
	{
		if(_currentCoroutine != null)
			return;

		if (_farmInstance.harvestDataList.Count == 0)
		{
			return;
		}

		_currentCoroutine = StartCoroutine("SceneScollUpProcess");
	}


	IEnumerator SceneScollUpProcess()
	{
		CheckShower();
		// Polls every half second so the scroll starts only after the watering message is
		// dismissed.
		while (_showCoroutine != null)
			yield return new WaitForSeconds(0.5f);

		bool waiting = true;
		_UIFarmInstance.SetScrollSceneRatio(1f, () => { waiting = false; });
		while (waiting)
			yield return null;
		_currentCoroutine = null;

		OnEnableHarvestBtn(true);
	}

    public void OnEnableHarvestBtn(bool enable)
    {
        _harvestBtn.SetActive(enable);
    }

    public void QuickHarvest()
    {
    }

	public void OnHarvestEvent()
	{
		if(_currentCoroutine != null)
			return;

		if (_farmInstance.harvestDataList.Count == 0)
		{
			return;
		}

		_UIFarmInstance.RemoveRewardResultUI();

        List<FarmingReq> reqList = new List<FarmingReq>();

		if (reqList.Count == 0)
		{
			return;
		}

		MonoSingleton<SocketNetManager>.Instance.RequestHarvestFarm(reqList, (FarmingHarvestResponses response) =>
		{
			bool resetFlag = false;

            foreach(FarmingRes responseItem in response.farming_responses)
            {
                // Any status other than 1 resets every tree and plant item and skips the harvest
                // animation.
                if(responseItem.status_code != 1)
                {
                    resetFlag = true;
                    break;
                }
			}

			if(resetFlag)
			{
				_farmInstance.ResetAllTree();
				_UIFarmInstance.ResetPlantItem();
				return;
			}

			_farmInstance.SetTreeGrowingPause(true);

            foreach(var responseItem in response.farming_responses)
            {
			}

			_farmInstance.ResetAllSaveData();
			// Started by name; growth stays paused until HarvestProcess ends.
			_currentCoroutine = StartCoroutine("HarvestProcess");
		});
	}

	IEnumerator HarvestProcess()
	{
		// Each stage waits on its callback flag before the next: scroll up, goose eats, scroll
		// back to 0, then egg and reward UI.
		bool waiting = true;
		_UIFarmInstance.SetScrollSceneRatio(1f, () => { waiting = false; });
		while(waiting)
			yield return null;

		waiting = true;
		_farmInstance.PlayGooseEat(() => { waiting = false; });
		while(waiting)
			yield return null;

		waiting = true;
		_UIFarmInstance.SetScrollSceneRatio(0f, () => { waiting = false; });
		while(waiting)
			yield return null;

		_UIFarmInstance.PlayBreakEgg();
		yield return new WaitForSeconds(0.5f);
		_UIFarmInstance.TriggerRewardUI(null);
		yield return new WaitForSeconds(1f);

		// Cleared only after the reward delay, so no new harvest starts mid-sequence; growth then
		// resumes.
		_currentCoroutine = null;	
		_farmInstance.SetTreeGrowingPause(false);
	}
	#endregion
}
