/*
 * Unity component exposing an Animator and a Transform through public, Inspector-serialized
 * fields.
 */
using UnityEngine;

public class SceneLobbyTeamEditPanel : MonoBehaviour
{
	public Animator m_ChangeRoleAnimator;

	public Transform m_CaptainTranform;
}
