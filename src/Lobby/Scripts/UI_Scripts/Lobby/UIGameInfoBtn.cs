/*
 * Shows one game room as a button and joins that room when pressed.
 */
using Packet;
using UnityEngine;
using UnityEngine.UI;

public class UIGameInfoBtn : MonoBehaviour
{
	[Header("Runtime Ref")]
	public room m_GameInfoData;

	[Header("Editor Ref")]
	public Button m_ButtonComponent;

	public Text m_GameTitleTextComponent;

	private void Start()
	{
		// The label reads the room id and distance, then the name on a second line.
		m_GameTitleTextComponent.text = m_GameInfoData.id + " " + m_GameInfoData.distance + "\n" + m_GameInfoData.name;
	}

	public void JoinGame()
	{
		MonoSingleton<StageManager>.Instance.m_LobbyStage.ChangePhaseToMatchRoomFromBrowseGameList(m_GameInfoData);
	}
}
