/*
 * Keeps one icon per skill for each side and shows it while at least one source has that skill on.
 * EnableIcon records each source in a per-side set and creates the icon in that side's grid the
 * first time any source turns on. It then shows or hides the icon by whether any source remains.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// 戰鬥狀態圖示: 技能與Buff開啟時顯示於該方的格子
public class UIStateGridManager : MonoBehaviour
{
    public Transform m_PlayerGrid;
    public Transform m_EnemyGrid;
    public Image m_IconPrefab;

    // 0:玩家 1:敵方, 每個技能目前開啟中的來源
    private Dictionary<SkillID, HashSet<object>>[] m_SourceAry = { new Dictionary<SkillID, HashSet<object>>(), new Dictionary<SkillID, HashSet<object>>() };
    private Dictionary<SkillID, Image>[] m_IconAry = { new Dictionary<SkillID, Image>(), new Dictionary<SkillID, Image>() };

    public void EnableIcon(SkillID id, object source, bool isPlayer, bool isOn)
    {
        int side = isPlayer ? 0 : 1;
        HashSet<object> sources;
        if (!m_SourceAry[side].TryGetValue(id, out sources))
        {
            sources = new HashSet<object>();
            m_SourceAry[side].Add(id, sources);
        }
        // The set counts repeated on calls from one source only once. For example, if sources A
        // and B turn on and then A turns off, {B} is left and the icon stays visible.
        if (isOn)
            sources.Add(source);
        else
            sources.Remove(source);

        Image icon;
        m_IconAry[side].TryGetValue(id, out icon);
        if (icon == null)
        {
            if (sources.Count == 0)
                return;
            icon = Instantiate(m_IconPrefab, isPlayer ? m_PlayerGrid : m_EnemyGrid);
            icon.sprite = MonoSingleton<DataTable>.Instance.GetSkillIconFileName(id);
            m_IconAry[side][id] = icon;
        }
        icon.gameObject.SetActive(sources.Count > 0);
    }
}
