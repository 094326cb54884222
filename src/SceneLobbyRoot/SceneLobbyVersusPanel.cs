/*
 * Unity component exposing one Animator through a public, Inspector-serialized field for other
 * scripts.
 */
using UnityEngine;

public class SceneLobbyVersusPanel : MonoBehaviour
{
	public Animator m_PanelAnimator;
}
