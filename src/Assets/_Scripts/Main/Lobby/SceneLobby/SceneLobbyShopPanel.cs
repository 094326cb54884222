/*
 * Holds the shop panel's Animator for other code and has no behaviour of its own.
 */
using UnityEngine;

public class SceneLobbyShopPanel : MonoBehaviour
{
    public Animator m_PanelAnimator;
}
