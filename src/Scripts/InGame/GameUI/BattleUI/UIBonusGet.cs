/*
 * Holds the Image whose sprite UIBattle swaps for bonus pickups.
 */
using UnityEngine;

public class UIBonusGet : MonoBehaviour {
    public UnityEngine.UI.Image m_BonusGetImage;
}
