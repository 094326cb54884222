/*
 * Builds a grid of game-entry buttons, one per Packet.room in the shared DataCenter list, and
 * sends the lobby back to match-mode selection when Escape is pressed. Initial resolves the
 * singletons, clears the back flag and spawns the buttons. Disabling the panel destroys those
 * buttons and empties the same shared list, so the list has to be filled again before the next
 * Initial. Update reacts to Escape only after the lobby page transition has finished and while the
 * back flag is false.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIGameListPanel : MonoBehaviour
{
    [Header("Runtime Ref")]
    public DataCenter m_DataCenter;
    public LobbyStage m_LobbyStage;

    [Header("Editor Ref")]
    public Transform m_GameBtnGridTransform;
    public UIGameInfoBtn m_GameInfoBtnPrefab;

    /// <summary>
    /// Starts true so Update ignores Escape until Initial runs, and GoToSelectMode sets it again so
    /// one press causes one phase change.
    /// </summary>
    bool m_isBackToPrePhase = true;

    void OnDisable()
    {
        ReleaseAllBtn();
    }

    private void Update()
    {
        if (MonoSingleton<StageManager>.Instance.IsLobbyPageUIChangeComplete())
        {
            if (!m_isBackToPrePhase)
            {
                if (MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
                {
                    GoToSelectMode();
                }
            }
        }
    }

    void ReleaseAllBtn()
    {
        // Destroy is deferred to the end of the frame, so removing children while looping over the
        // transform is fine here.
        foreach (Transform _trans in m_GameBtnGridTransform)
            Destroy(_trans.gameObject);

        // The shared list is cleared along with the buttons, so a later Initial shows nothing
        // unless the list has been refilled.
        m_DataCenter.m_GameInfoDataList.Clear();
    }

    public void Initial()
    {
        m_isBackToPrePhase = false;

        m_DataCenter = MonoSingleton<DataCenter>.Instance;

        if (m_LobbyStage == null)
        {
            m_LobbyStage = MonoSingleton<StageManager>.Instance.m_LobbyStage;
        }
        foreach (Packet.room gameInfoData in m_DataCenter.m_GameInfoDataList)
        {
            UIGameInfoBtn newBtn = Instantiate(m_GameInfoBtnPrefab);
            newBtn.m_GameInfoData = gameInfoData;
            // SetParent keeps the world position by default, so local position and scale are reset
            // afterwards to let the grid place the button.
            newBtn.transform.SetParent(m_GameBtnGridTransform);
            newBtn.transform.localPosition = Vector3.zero;
            newBtn.transform.localScale = Vector3.one;
        }
    }

    public void GoToSelectMode()
    {
        m_isBackToPrePhase = true;
        m_LobbyStage.ChangePhaseToSelectMatchModeFromBrowseGameList();
    }

    public void GoToMainMenu()
    {
        m_LobbyStage.ChangePhaseToMainMenuFromBrowseGameList();
    }
}
