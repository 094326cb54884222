/*
 * Attaches to an orb, spawns a mark effect as its child, and removes itself once the orb's state
 * turns Disabled.
 */
using System;
using UnityEngine;

// 符石標記: 顯示標記特效, 符石消除後移除
public class MarkOrbSign : MonoBehaviour
{
    private OrbSE m_Orb;
    private GameObject m_Effect;
    private Action<MarkOrbSign> m_OnRemove;

    public void Setup(GameObject effect, PlayerCharacter owner, Action<MarkOrbSign> onRemove)
    {
        m_Orb = GetComponent<OrbSE>();
        m_OnRemove = onRemove;
        if (effect != null)
        {
            m_Effect = Instantiate(effect, transform);
        }
    }

    void Update()
    {
        if (m_Orb != null && m_Orb.CurrentState == OrbSE.OrbStateList.Disabled)
        {
            // Destroying only this component leaves the orb in place. It also runs OnDestroy,
            // which clears the effect and fires the removal callback.
            Destroy(this);
        }
    }

    void OnDestroy()
    {
        if (m_Effect != null)
            Destroy(m_Effect);
        if (m_OnRemove != null)
            m_OnRemove(this);
    }
}
