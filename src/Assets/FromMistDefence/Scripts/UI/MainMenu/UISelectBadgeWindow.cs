/*
 * Fills a grid with one badge button per owned team and lets the player pick one. Initial builds
 * the buttons, each holding its team and a link back to this window. ShowWindow preselects the
 * current team and opens the animator, and SetSelectTeam closes it and passes the choice to the
 * edit panel through HideWindow.
 */
using UnityEngine;

public class UISelectBadgeWindow : MonoBehaviour {
    #region Editor Ref
    [Header("Editor Ref")]
    public Animator m_WindowAnimator;
    public RectTransform m_BadgeGridTransform;
    public UITeamEditPanel m_UITeamEditPanel;
    public GameObject m_BadgePrefab;
    #endregion

    #region Runtime Ref
    [Header("Runtime Ref")]
    public Player m_Player;
    public Packet.team m_SelectTeam;
    #endregion

    void Awake()
    {
        m_Player = MonoSingleton<Player>.Instance;
    }

    public void Initial()
    {
        if(m_Player == null)
        {
            m_Player = MonoSingleton<Player>.Instance;
        }

        foreach (Packet.team _team in m_Player.m_LocalData.m_OwnedTeam)
        {
            GameObject _newObject = Instantiate(m_BadgePrefab);
            // SetParent keeps the world position, so the next two lines reset local position and
            // scale to seat the badge in the grid.
            _newObject.transform.SetParent(m_BadgeGridTransform);
            _newObject.transform.localPosition = Vector3.zero;
            _newObject.transform.localScale = Vector3.one;

            var _characterID = IDConverter.GetStringID(_team.captain);

            UITeamEditBadgeButton _buttonData = _newObject.GetComponent<UITeamEditBadgeButton>();
            // Characters 3 and 4 of the captain's string ID give the icon index, so "07" gives 7;
            // an ID shorter than five characters or with non-digits there makes Substring or
            // int.Parse throw.
            int _heroIconIndex = int.Parse(_characterID.Substring(3, 2));

            // An index past the end of the icon array leaves the prefab's own sprite in place.
            if(_heroIconIndex >= 0 && m_UITeamEditPanel.m_HeroIcon.Length > _heroIconIndex)
            {
                _buttonData.m_BadgeImage.sprite = m_UITeamEditPanel.m_HeroIcon[int.Parse(_characterID.Substring(3, 2))];
            }
            
            _buttonData.m_TeamData = _team;
            _buttonData.m_SelectBadgeWindow = this;
        }
    }

    public void SetSelectTeam(Packet.team _Team)
    {
        m_SelectTeam = _Team;
        HideWindow();
    }
    #region Open And Close
    public bool IsOpenWindow()
    {
        if (m_WindowAnimator.GetBool("InOut") == true)
        {
            return true;
        }

        return false;
    }

    public void CloseWindow()
    {
        m_WindowAnimator.SetBool("InOut", false);
    }

    public void ShowWindow()
    {
        m_BadgeGridTransform.anchoredPosition = new Vector2(0, m_BadgeGridTransform.anchoredPosition.y);
        // Starting from the current team means that closing without a pick hands the same team
        // back to the panel.
        m_SelectTeam = m_Player.m_LocalData.m_CurrentTeam;
        m_WindowAnimator.SetBool("InOut", true);
    }

    public void HideWindow()
    {
        m_WindowAnimator.SetBool("InOut", false);
        m_UITeamEditPanel.SetCurrentTeam(m_SelectTeam);
        m_UITeamEditPanel.m_isGoing = true;
    }
    #endregion // Open And Close
}
