/*
 * Sums rewards by id. After every AddReward or ResetReward it rewrites its text with one "id x
 * count" line per id.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 牧場收成結果面板
/// </summary>
public class FarmResultPanel : MonoBehaviour
{
    [SerializeField]
    private Text _rewardText;

    private Dictionary<string, int> _rewardDict = new Dictionary<string, int>();

    public void AddReward(string id, int num)
    {
        int count;
        // A missing id leaves count at 0, so adding 2 and then 3 for one id shows x5.
        _rewardDict.TryGetValue(id, out count);
        _rewardDict[id] = count + num;
        RefreshText();
    }

    public void ResetReward()
    {
        _rewardDict.Clear();
        RefreshText();
    }

    public void EnablePanel(bool enable)
    {
        // Hiding the panel keeps the totals; only ResetReward clears them.
        gameObject.SetActive(enable);
    }

    private void RefreshText()
    {
        StringBuilder sb = new StringBuilder();
        foreach (KeyValuePair<string, int> reward in _rewardDict)
        {
            sb.AppendLine(reward.Key + " x" + reward.Value);
        }
        _rewardText.text = sb.ToString();
    }
}
