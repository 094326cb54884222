/*
 * Whenever the panel is disabled, moves the map root back to its local origin and destroys every
 * child under it, leaving the root empty.
 */
using UnityEngine;

public class SceneLobbyStoryPanel : MonoBehaviour
{
    public Transform m_MapRootTransform;

    public Animator m_PanelAnimator;

    private void OnDisable()
    {
        ResetMapRootPos();
        ReleaseMap();
    }

    private void ResetMapRootPos()
    {
        m_MapRootTransform.transform.localPosition = new Vector3(0f, 0f, 0f);
    }

    private void ReleaseMap()
    {
        foreach (Transform tmp in m_MapRootTransform)
        {
            Destroy(tmp.gameObject);
        }
    }
}
