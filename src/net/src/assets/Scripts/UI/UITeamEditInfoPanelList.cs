/*
 * Passes the shared team and edit panel down to every info panel, then initialises each one; both
 * runtime fields must be set before Initial is called.
 */
using UnityEngine;

public class UITeamEditInfoPanelList : MonoBehaviour
{
    [Header("Editor Ref.")]
    public UITeamEditInfoPanel[] m_UITeamEditInfoPanelAry;
    public Animator m_PanelAnimator;

    [Header("Runtime Ref.")]
    public UITeamEditPanel m_UITeamEditPanel;
    public Packet.team m_PresentTeam;

    public void Initial()
    {
        for (int i = 0; i < m_UITeamEditInfoPanelAry.Length; i++)
        {
            m_UITeamEditInfoPanelAry[i].m_PresentTeam = m_PresentTeam;
            // Array order sets the index, so the third panel gets 2.
            m_UITeamEditInfoPanelAry[i].m_PetIndex = i;
            m_UITeamEditInfoPanelAry[i].m_UITeamEditPanel = m_UITeamEditPanel;
            m_UITeamEditInfoPanelAry[i].Initial();
        }
    }
}
