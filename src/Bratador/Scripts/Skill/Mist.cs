/*
 * Shows one mist effect per component for the player who set it. Setup replaces any previous mist
 * and enables the component. Close is accepted only from that same player while the component is
 * enabled; it swaps the mist for a fade effect and disables the component.
 */
using UnityEngine;

// 煙霧: 施放者設置的煙霧特效, 由施放者關閉
public class Mist : MonoBehaviour
{
    private PlayerCharacter m_Owner;
    private GameObject m_Effect;
    private GameObject m_FadeEffectPrefab;
    private GameObject m_FadeEffect;

    public void Setup(GameObject mistPrefab, GameObject fadeMistPrefab, Vector3 pos, PlayerCharacter owner)
    {
        if (m_Effect != null)
            Destroy(m_Effect);

        m_Owner = owner;
        m_FadeEffectPrefab = fadeMistPrefab;
        if (mistPrefab != null)
        {
            m_Effect = Instantiate(mistPrefab, pos, Quaternion.identity);
            m_Effect.transform.SetParent(transform);
        }
        enabled = true;
    }

    public void Close(PlayerCharacter owner)
    {
        // A second Close, or one from another player, returns here because Close itself disables
        // the component.
        if (!enabled || owner != m_Owner)
            return;

        if (m_Effect != null)
        {
            if (m_FadeEffectPrefab != null)
            {
                if (m_FadeEffect != null)
                    Destroy(m_FadeEffect);
                m_FadeEffect = Instantiate(m_FadeEffectPrefab, m_Effect.transform.position, Quaternion.identity);
                m_FadeEffect.transform.SetParent(transform);
            }
            Destroy(m_Effect);
        }
        m_Owner = null;
        enabled = false;
    }
}
