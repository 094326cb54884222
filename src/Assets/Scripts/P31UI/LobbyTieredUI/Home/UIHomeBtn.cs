/*
 * Button handlers that change to the lobby stage, passing false or true as ChangeStage's second
 * argument.
 */
using UnityEngine;

public class UIHomeBtn : MonoBehaviour {

    private UILobby m_UILobby;
    private LobbyStage m_LobbyStage;

    void Start()
    {
        m_UILobby = MonoSingleton<UIManager>.Instance.m_UILobby;
        m_LobbyStage = MonoSingleton<StageManager>.Instance.m_LobbyStage;
    }

    public void BackToMainWithoutAdditive()
    {
        MonoSingleton<StageManager>.Instance.ChangeStage(StageManager.StageList.LobbyStage, false);
    }

    public void BackToMain()
    {
        // Changes stage only when Start found no lobby stage; otherwise the call does nothing.
        if (m_LobbyStage == null)
        {
            MonoSingleton<StageManager>.Instance.ChangeStage(StageManager.StageList.LobbyStage, true);
        }
    }
}
