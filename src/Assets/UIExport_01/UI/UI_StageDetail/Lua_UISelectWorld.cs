/*
 * Awake caches the Player and the lobby stage from their singletons. SelectWorld writes the chosen
 * world ID into the map-selection panel's m_WorldID.
 */
using UnityEngine;

public class UISelectWorld : MonoBehaviour {
    private Player                      m_Player;
    private LobbyStage                  m_LobbyStage;
    public UISelectMap                  m_UISelectMapPanel;

    public string                       m_CurrentSelectWorldID;

    //----------
    // Method
    //----------
    void Awake() {
        m_Player        = Player.Instance;
        m_LobbyStage    = StageManager.Instance.m_LobbyStage;
    }

    public void Initial() {
    }

    public void SelectWorld( string _WorldID ) {
        this.m_UISelectMapPanel.m_WorldID = _WorldID;
    }

    public void GoToMainMenu()
    {
    }

    void OnEnable() {
    }
}
