/*
 * Unity component exposing a UITeamBoatList and an Animator through public Inspector-assigned
 * fields.
 */
using UnityEngine;

public class SceneLobbyTeamPanel : MonoBehaviour
{
	public UITeamBoatList m_TeamBoatList;

	public Animator m_PanelAnimator;

	public void Initial()
	{
	}
}
