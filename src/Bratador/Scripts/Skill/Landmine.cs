/*
 * Keeps a set of targeted players. Trigger damages a player only while the component is enabled
 * and that player is a target. RemoveTarget disables the component once no target remains, and
 * AddTarget never enables it again.
 */
using System.Collections.Generic;
using UnityEngine;

// 符石上的陷阱: 目標玩家翻開此符石時受到傷害
public class Landmine : MonoBehaviour
{
    public GameObject effectMarkPrefab;

    private List<PlayerCharacter> m_Targets = new List<PlayerCharacter>();
    private GameObject m_Mark;

    public void AddTarget(PlayerCharacter player)
    {
        if (!m_Targets.Contains(player))
            m_Targets.Add(player);
    }

    public void RemoveTarget(PlayerCharacter player)
    {
        m_Targets.Remove(player);
        if (m_Targets.Count == 0)
            enabled = false;
    }

    public bool IsTarget(PlayerCharacter player)
    {
        return m_Targets.Contains(player);
    }

    public bool Trigger(PlayerCharacter player, int damage)
    {
        if (!enabled || !IsTarget(player))
            return false;

        // Health is floored at 0: a player with 30 points hit for 50 ends at 0, not -20.
        player.m_CurrentHealthPoint = Mathf.Max(player.m_CurrentHealthPoint - damage, 0);
        if (effectMarkPrefab != null)
        {
            if (m_Mark == null)
                m_Mark = Instantiate(effectMarkPrefab, transform);
            // Switching the mark off and on makes its enable-time behaviour run again on every
            // trigger.
            m_Mark.SetActive(false);
            m_Mark.SetActive(true);
        }
        return true;
    }

    void OnDestroy()
    {
        if (m_Mark != null)
            Destroy(m_Mark);
    }
}
