/*
 * Acts on every plant in the inspector-set list at once: it resets growth and removes pet and
 * seed, pauses or resumes growth, and clears saved data for plants that can be harvested. It can
 * also play the goose-eat animation on those plants and call back once, after all of them finish.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 牧場場景: 管理所有植株.
/// </summary>
public class Farm : MonoBehaviour
{
	[SerializeField]
	private List<FarmTree> _treeList = new List<FarmTree>();

	/// <summary>
	/// 可收成的植株
	/// </summary>
	public List<FarmTree> harvestDataList
	{
		get { return _treeList.FindAll(tree => tree.CanHarvest); }
	}

	public void ResetAllTree()
	{
		foreach (FarmTree tree in _treeList)
		{
			tree.AssignGrowUpTime(1f, 0f, false);
			tree.RemovePet();
			tree.RemoveSeed();
		}
	}

	public void SetTreeGrowingPause(bool pause)
	{
		foreach (FarmTree tree in _treeList)
		{
			tree.pause = pause;
		}
	}

	/// <summary>
	/// 清除已收成植株的存檔資料
	/// </summary>
	public void ResetAllSaveData()
	{
		foreach (FarmTree tree in harvestDataList)
		{
			MonoSingleton<DataCenter>.Instance.m_Data.m_FarmData.RemoveSaveData((UICoinTree.TreeID)tree.id);
		}
	}

	/// <summary>
	/// 可收成的植株都播完鵝吃東西後呼叫 finishEvent
	/// </summary>
	public void PlayGooseEat(Action finishEvent)
	{
		List<FarmTree> trees = harvestDataList;
		// Each plant's callback counts down, so finishEvent runs once, after the last plant
		// reports. With no harvestable plant it runs at once, since no callback would ever come.
		// If a plant never calls back, finishEvent never runs.
		int waitCount = trees.Count;
		if (waitCount == 0)
		{
			finishEvent();
			return;
		}
		foreach (FarmTree tree in trees)
		{
			tree.PlayGooseEat(() =>
			{
				waitCount--;
				if (waitCount == 0)
				{
					finishEvent();
				}
			});
		}
	}
}
