/*
 * Manages the pop-up list of the player's owned items for team editing. It keeps one grid of
 * UISelectItemWindowItem buttons and three lists that sort them by item_code / 100000: 3 for dice,
 * 4 for items, 5 for orbs. Initial syncs the grid to the player's user_item. When the child count
 * matches, it re-binds the existing buttons in code order; otherwise it destroys them. When the
 * grid is empty, it instantiates buttons for those categories. Each Show method hides every child,
 * then reactivates and refreshes one category's list before setting the animator's open flag.
 * HideWindow closes the window and resets every button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UISelectItemWindow : MonoBehaviour
{
    #region ----- To separate each item category -----
    /// <summary>
    /// These lists hold references to children of m_ItemGridTransform. Both the re-bind path and
    /// ReleaseAllItemButton clear them, so old references are dropped before new ones are added.
    /// </summary>
    List<UISelectItemWindowItem> m_UIItemWindowList = new List<UISelectItemWindowItem>();
    List<UISelectItemWindowItem> m_UIOrbWindowList = new List<UISelectItemWindowItem>();
    List<UISelectItemWindowItem> m_UIDiceWindowList = new List<UISelectItemWindowItem>();
    #endregion ----- To separate each item category -----

    #region Editor Ref.
    [Header("Editor Ref")]
    public Animator m_WindowAnimator;
    public RectTransform m_ItemGridTransform;
    public UISelectItemWindowItem m_ItemPrefab;
    public UISelectTeamPanel m_UISelectTeamPanel;
    public UITeamEditPanel m_UITeamEditPanel;
    public Button m_CloseButtonComponent;
    #endregion

    #region Runtime Ref.
    [Header("Runtime Ref")]
    public Player m_Player;
    #endregion

    private void Awake()
    {
        m_Player = MonoSingleton<Player>.Instance;
    }

    /// <summary>
    /// check if there is item need editor or refresh
    /// </summary>
    public void Initial()
    {
        if (m_Player == null)
        {
            m_Player = MonoSingleton<Player>.Instance;
        }
        // A count mismatch means the owned items changed, so all buttons are discarded. The
        // generation block below builds buttons only when the grid has no children.
        if (m_ItemGridTransform.childCount != m_Player.m_RemoteData.user_item.Count)
        {
            ReleaseAllItemButton();
        }
        else
        {
            // Sorting by item_code gives the same order the generation block uses, so child i is
            // paired with the i-th sorted item.
            List<Packet.UserItem> sortedItemList = m_Player.m_RemoteData.user_item.OrderBy(x => x.item_code).ToList();

            int index = 0;

            //reset the list before refresh
            m_UIDiceWindowList.Clear();
            m_UIItemWindowList.Clear();
            m_UIOrbWindowList.Clear();

            for (int i = 0; i < sortedItemList.Count; i++)
            {
                 // GetChild(index) stays in range because this branch runs only when the child
                 // count equals the item count.
                 UISelectItemWindowItem item = m_ItemGridTransform.GetChild(index).gameObject.GetComponent<UISelectItemWindowItem>();
                item.m_UserItemData = sortedItemList[i];
                item.Initial();
                //For separate each kind of item so wouldn't keep "if.." to find item type
                if(sortedItemList[i].item_code / 100000 == 3)
                {
                    m_UIDiceWindowList.Add(item);
                }
                if (sortedItemList[i].item_code / 100000 == 4)
                {
                    m_UIItemWindowList.Add(item);
                }
                if (sortedItemList[i].item_code / 100000 == 5)
                {
                    m_UIOrbWindowList.Add(item);
                }

                index ++;
            }
        }


        //Generate Button -- if there is no item need editor or refresh, check if need to create item button
        if (m_ItemGridTransform.transform.childCount == 0
            && m_ItemPrefab != null)
        {
            List<Packet.UserItem> sortedItemList = m_Player.m_RemoteData.user_item.OrderBy(x => x.item_code).ToList();
            foreach (Packet.UserItem itemData in sortedItemList)
            {
                if (itemData.item_code / 100000 == 3)
                {
                    UISelectItemWindowItem uiSelectItem = Instantiate<UISelectItemWindowItem>(m_ItemPrefab);
                    uiSelectItem.m_UserItemData = itemData;
                    uiSelectItem.transform.SetParent(m_ItemGridTransform);
                    uiSelectItem.transform.localPosition = Vector3.zero;
                    uiSelectItem.transform.localScale = Vector3.one;
                    // The button gets whichever owning panel is assigned. It uses that panel for
                    // its sprite lookup and for refreshing images after a selection.
                    if (m_UISelectTeamPanel)
                    {
                        uiSelectItem.m_UISelectTeamPanel = m_UISelectTeamPanel;
                    }
                    if (m_UITeamEditPanel)
                    {
                        uiSelectItem.m_UITeamEditPanel = m_UITeamEditPanel;
                    }
                    // Initial is called only after the data and panel references are set, because
                    // it reads the sprite dictionary from the panel.
                    uiSelectItem.Initial();
                    m_UIDiceWindowList.Add(uiSelectItem);
                }
                if (itemData.item_code / 100000 == 4)
                {
                    UISelectItemWindowItem uiSelectItem = Instantiate<UISelectItemWindowItem>(m_ItemPrefab);
                    uiSelectItem.m_UserItemData = itemData;
                    uiSelectItem.transform.SetParent(m_ItemGridTransform);
                    uiSelectItem.transform.localPosition = Vector3.zero;
                    uiSelectItem.transform.localScale = Vector3.one;
                    if (m_UISelectTeamPanel)
                    {
                        uiSelectItem.m_UISelectTeamPanel = m_UISelectTeamPanel;
                    }
                    if (m_UITeamEditPanel)
                    {
                        uiSelectItem.m_UITeamEditPanel = m_UITeamEditPanel;
                    }
                    uiSelectItem.Initial();
                    m_UIItemWindowList.Add(uiSelectItem);
                }
                if (itemData.item_code / 100000 == 5)
                {
                    UISelectItemWindowItem uiSelectItem = Instantiate<UISelectItemWindowItem>(m_ItemPrefab);
                    uiSelectItem.m_UserItemData = itemData;
                    uiSelectItem.transform.SetParent(m_ItemGridTransform);
                    uiSelectItem.transform.localPosition = Vector3.zero;
                    uiSelectItem.transform.localScale = Vector3.one;
                    if (m_UISelectTeamPanel)
                    {
                        uiSelectItem.m_UISelectTeamPanel = m_UISelectTeamPanel;
                    }
                    if (m_UITeamEditPanel)
                    {
                        uiSelectItem.m_UITeamEditPanel = m_UITeamEditPanel;
                    }
                    uiSelectItem.Initial();
                    m_UIOrbWindowList.Add(uiSelectItem);
                }
            }
        }
    }

    private void RefreshOrbWindow()
    {
        // Reactivates each orb button and applies its used or available state. This relies on
        // AllButtonOff having already hidden the other categories.
        for (int i = 0; i < m_UIOrbWindowList.Count; i++)
        {
            m_UIOrbWindowList[i].transform.gameObject.SetActive(true);
            m_UIOrbWindowList[i].RefreshOrbButtonState();
        }
    }

    private void RefreshDiceWindow()
    {
        for (int i = 0; i < m_UIDiceWindowList.Count; i++)
        {
            m_UIDiceWindowList[i].transform.gameObject.SetActive(true);
            // RefreshDiceButtonState can switch the button back off, so dice that do not match the
            // captain stay hidden even after this activation.
            m_UIDiceWindowList[i].RefreshDiceButtonState();
        }
    }

    private void RefreshItemWindow()
    {
        for (int i = 0; i < m_UIItemWindowList.Count; i++)
        {
            m_UIItemWindowList[i].transform.gameObject.SetActive(true);
            m_UIItemWindowList[i].RefreshButtonState();
        }
    }

    #region Other Function
    /// <summary>
    /// For UI unlock
    /// </summary>
    /// <returns></returns>
    public bool IsShowWindow()
    {
        // Reports only whether the animator's open flag is set, not whether the opening animation
        // has finished; IsAnimatorStateReady covers that.
        if (m_WindowAnimator.GetBool("InOut"))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool IsAnimatorStateReady()
    {
        // True once layer 0's current state has played past its end (normalizedTime above 1) and
        // no transition is running. A looping state also passes after its first cycle.
        if (m_WindowAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f && !m_WindowAnimator.IsInTransition(0))
        {
            return true;
        }

        return false;
    }

    public void ShowOrbWindow()
    {
        //----- reset item window y axis after used
        m_ItemGridTransform.anchoredPosition = new Vector2(0, m_ItemGridTransform.anchoredPosition.y);
        
        // Order matters: hiding every child first and then refreshing one list leaves only that
        // category visible.
        AllButtonOff();
        RefreshOrbWindow();
        m_WindowAnimator.SetBool("InOut", true);
    }

    public void ShowDiceWindow()
    {
        //----- reset item window y axis after used
        m_ItemGridTransform.anchoredPosition = new Vector2(0, m_ItemGridTransform.anchoredPosition.y);

        AllButtonOff();
        RefreshDiceWindow();
        m_WindowAnimator.SetBool("InOut", true);
    }

    public void ShowItemWindow()
    {
        //----- reset item window y axis after used
        m_ItemGridTransform.anchoredPosition = new Vector2(0, m_ItemGridTransform.anchoredPosition.y);
        AllButtonOff();
        RefreshItemWindow();
        m_WindowAnimator.SetBool("InOut", true);
    }

    public void HideWindow()
    {
        // Buttons go back to enabled with no "used" label; the next Show call reapplies the real
        // state.
        m_WindowAnimator.SetBool("InOut", false);

        for (int i = 0; i < m_UIOrbWindowList.Count; i++)
        {
            m_UIOrbWindowList[i].ResetButtonState();
        }
        for (int i = 0; i < m_UIDiceWindowList.Count; i++)
        {
            m_UIDiceWindowList[i].ResetButtonState();
        }
        for (int i = 0; i < m_UIItemWindowList.Count; i++)
        {
            m_UIItemWindowList[i].ResetButtonState();
        }
    }

    private void AllButtonOff()
    {
        //if without this block, there will be all gameobjects of items on just item page.
        for (int i = 0; i < m_ItemGridTransform.childCount; i++)
        {
            m_ItemGridTransform.GetChild(i).gameObject.SetActive(false);
        }
    }

    public void ReleaseAllItemButton()
    {
        // Unity's Destroy takes effect at the end of the frame, so childCount stays nonzero until
        // then.
        foreach (Transform child in m_ItemGridTransform)
        {
            Destroy(child.gameObject);
        }
        // Clearing the lists stops the refresh and hide methods from reaching destroyed buttons.
        m_UIItemWindowList.Clear();
        m_UIOrbWindowList.Clear();
        m_UIDiceWindowList.Clear();
    }
    #endregion
}
