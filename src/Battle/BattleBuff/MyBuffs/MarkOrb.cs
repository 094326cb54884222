/*
 * Acts when the stage's player moves and the first two orbs in the move differ in type. It then
 * marks each unmarked orb in the list with a MarkOrbSign and a type-specific effect. Marks form a
 * queue capped at the sum of the settings' first values, and the oldest mark is dropped when the
 * queue is full. Disabling the buff destroys every mark.
 */
using System.Collections.Generic;
using UnityEngine;
using EnumCollection;

public class MarkOrb : BuffBase
{
    private List<MarkOrbSign> _diceMarkedList = new List<MarkOrbSign>();
    private int markLimit = -1;

    private void OnDisable()
    {
        base.OnDisable();
        foreach (var sign in _diceMarkedList.ToArray())
        {
            Destroy(sign);
        }
        _diceMarkedList.Clear();
    }

    protected override void ExecOnce(SkillBase.CheckSkillData data)
    {
        if (_setting == null || data == null || data.activePlayer != _owner || _owner != StageManager.Instance.m_StageData.GetPlayer())
            return;
        if (data.orbList.Count < 2 || data.orbList[0].OrbType == data.orbList[1].OrbType)
            return;

        // 初始化標記上限
        if (markLimit < 0)
        {
            // Computed once, on the first qualifying trigger; settings added later don't change
            // the limit.
            markLimit = 0;
            foreach (var setting in _dataDict.Values)
            {
                if (setting.affectValues.Count > 0)
                {
                    markLimit += (int)setting.affectValues[0];
                }
            }
        }

        if (markLimit <= 0)
            return;

        foreach (var orb in data.orbList)
        {
            var sign = orb.GetComponent<MarkOrbSign>();
            if (sign != null)
                continue;

            if (_diceMarkedList.Count >= markLimit)
            {
                // The queue is oldest first. With a limit of 3 holding A, B and C, a new orb
                // destroys A's sign and leaves B, C and the new one.
                sign = _diceMarkedList[0];
                _diceMarkedList.RemoveAt(0);
                Destroy(sign);
            }

            sign = orb.gameObject.AddComponent<MarkOrbSign>();
            GameObject effect = null;
            int idx = 1;
            // Fire, Wood, Soil and Aqua pick effects 1 to 4, and other types keep 1. If the list
            // is too short, the orb gets no effect.
            switch (orb.OrbType)
            {
                case TypeList.Fire:
                    idx = 1;
                    break;
                case TypeList.Wood:
                    idx = 2;
                    break;
                case TypeList.Soil:
                    idx = 3;
                    break;
                case TypeList.Aqua:
                    idx = 4;
                    break;
            }
            if (_setting.effects != null && _setting.effects.Count > idx)
            {
                effect = _setting.effects[idx];
            }
            // The callback lets a sign drop itself from the queue.
            sign.Setup(effect, _owner, RemoveOrbInQueue);
            _diceMarkedList.Add(sign);
        }

        StageManager.Instance.m_EffectProcess.PlayItemMsgWithTag("SkillMarkOrb", _owner, 1f);
    }

    private void RemoveOrbInQueue(MarkOrbSign sign)
    {
        _diceMarkedList.Remove(sign);
    }

}
