/*
 * A badge button that hands its team data to the badge selection window when ChangeTeam is called.
 */
using UnityEngine;
using Packet;
using UnityEngine.UI;

public class UITeamEditBadgeButton : MonoBehaviour
{
    [Header("Editor Ref")]
    public Image    m_BadgeImage;
    [Header("Runtime Ref")]
    public UISelectBadgeWindow m_SelectBadgeWindow;
    public team m_TeamData;

    public void ChangeTeam() {
        m_SelectBadgeWindow.SetSelectTeam(m_TeamData);
    }
}
