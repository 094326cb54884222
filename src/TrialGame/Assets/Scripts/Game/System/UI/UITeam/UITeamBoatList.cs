/*
 * Scrolls a row of team boats sideways and wraps each boat that goes more than 15 units off centre
 * by 45 units. The boat nearest the centre is tracked, and each boat is given the owned team that
 * matches its place in the scrolled list.
 */
using UnityEngine;

public class UITeamBoatList : MonoBehaviour {
	[Header("Runtime Ref.")]
	public Player m_Player;
	public UITeamBoat m_CurrentDisplayTeamBoat; 
	[Header("Editor Ref.")]
	public UITeamBoat[] m_UITeamBoatAry;
	public Sprite[] m_BoatNumSpriteAry;

	void Awake() {
		m_Player = MonoSingleton<Player>.Instance;
	}
	void OnEnable() {
		RefreshTeamBoatPos();
		RefreshCurrentDisplayTeamBoat();
		RefreshTeamBoatPresentTeam();
	}
	public void SetBoatListPosition(float _TgtPositionX) {
		// The incoming X is divided by 85.5 to get world X; Y and Z are fixed.
		transform.position = new Vector3(_TgtPositionX / 85.5f, -0.15f, -2f);
		RefreshTeamBoatPos();
		RefreshCurrentDisplayTeamBoat();
	}
	void RefreshTeamBoatPos() {
		for(int i = 0; i < m_UITeamBoatAry.Length; i++) {
			if(m_UITeamBoatAry[i].transform.position.x > 15) {
				m_UITeamBoatAry[i].transform.localPosition -= new Vector3(45, 0, 0);
			}
			if(m_UITeamBoatAry[i].transform.position.x < -15) {
				m_UITeamBoatAry[i].transform.localPosition += new Vector3(45, 0, 0);
			}
		}
	}

	private void RefreshCurrentDisplayTeamBoat() {
		// Every 15 units of leftward scroll moves to the next boat; with three boats, x = -30
		// picks boat 2.
		m_CurrentDisplayTeamBoat = m_UITeamBoatAry[Mathf.RoundToInt(transform.position.x / -15f) % m_UITeamBoatAry.Length];
	}

	public void RefreshTeamBoatPresentTeam() {
		for(int i = 0; i < m_UITeamBoatAry.Length; i++) {
			// Example with three boats at x = -45: boat 0 gets index 3, boat 1 gets 4
			// (round(-30/-45) = 1), and boat 2 gets 2. An index outside m_OwnedTeam clears that
			// boat.
			int teamDataIndex = i + (m_UITeamBoatAry.Length * Mathf.RoundToInt((transform.position.x + (15f * i)) / -45f));
			if(teamDataIndex >= 0 && teamDataIndex < MonoSingleton<Player>.Instance.m_LocalData.m_OwnedTeam.Count) {
				m_UITeamBoatAry[i].SetTeam(MonoSingleton<Player>.Instance.m_LocalData.m_OwnedTeam[teamDataIndex]);
                // The number sprites are offset by one, so team index 0 shows sprite 1.
                m_UITeamBoatAry[i].m_BoatNumSpriteRenderer.sprite = m_BoatNumSpriteAry[teamDataIndex + 1];
			} else {
				m_UITeamBoatAry[i].SetTeam(null);
			}
		}
	}
}
