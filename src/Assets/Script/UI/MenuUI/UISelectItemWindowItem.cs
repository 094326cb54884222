/*
 * One button in the item selection grid. It shows an owned item's icon and count, reflects whether
 * the current team already uses the item, and on selection writes the item into the team and
 * closes the window. The category from item_code / 100000 (3 dice, 4 item, 5 orb) decides which
 * team field SelectItem sets and which panel images it refreshes. Holding the button for m_Delay
 * seconds opens the shared product preview, using the same pointer and timer logic as the home
 * screen button. m_UserItemData and a panel reference must be set before Initial, which reads the
 * sprite dictionary and the team state.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UISelectItemWindowItem : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    #region Runtime Ref.
    [Header("Runtime Ref")]
    public Player m_Player;
    public UISelectTeamPanel m_UISelectTeamPanel;
    public UITeamEditPanel m_UITeamEditPanel;
    public Packet.UserItem m_UserItemData;
    #endregion

    #region Editor Ref.
    [Header("Editor Ref")]
    public Image m_ItemImageComponent;
    public Text m_ItemDisableTextComponent;
    public Text m_ItemCountTextComponent;
    public Button m_ItemButtonComponent;
    #endregion

    #region Editor Param.
    [Header("Editor Param.")]
    public float m_Delay = 0.25f;
    #endregion

    #region Runtime Param.
    float m_PressTime;
    bool m_isDown;
    bool m_isOpenInfo;
    #endregion

    private void Awake()
    {
        m_Player = MonoSingleton<Player>.Instance;
    }

    void Update()
    {
        if (m_isDown)
        {
            m_PressTime += Time.deltaTime;
            // Fires once per hold; unlike selection, every category opens the preview.
            if (m_PressTime >= m_Delay) //Hold start
            {
                m_PressTime = 0;
                m_isDown = false;
                //Item
                ShowItemInfo();
                MonoSingleton<AudioManager>.Instance.PlayFlowSE(AudioManager.FlowNumberSE.Scroll);
            }
        }
    }

    #region Button Function
    public void Initial()
    {
        if (m_Player == null)
        {
            m_Player = MonoSingleton<Player>.Instance;
        }
        InitialCount();
        InitialImage();
        // Initial applies the item rule to every category; the window's Show methods later apply
        // the dice or orb rule where needed.
        RefreshButtonState();
        m_ItemDisableTextComponent.GetComponent<UITextReceiver>().enabled = false;
    }
    
    public void RefreshDiceButtonState()
    {
        // Characters 1-2 of the item's string ID are the dice category, and characters 3-4 of the
        // captain's ID are the captain category. A dice shows only when its category is "00" or
        // equals the captain's.
        string diceCategory = IDConverter.GetStringID(m_UserItemData.item_code).Substring(1, 2);
        string captainCategory = IDConverter.GetStringID(m_Player.m_LocalData.m_CurrentTeam.captain).Substring(3, 2);
        //to hide the dice which can not be used
        if(diceCategory == "00" || diceCategory == captainCategory)
        {
            this.gameObject.SetActive(true);
        }
        else
        {
            this.gameObject.SetActive(false);
        }

        // The dice already on the team shows the "ItemUsed" label and cannot be picked again.
        if (m_UserItemData.item_code == m_Player.m_LocalData.m_CurrentTeam.dice_code)
        {
            LanguageParser.GetCurrentFont(m_ItemDisableTextComponent);
            m_ItemDisableTextComponent.text = LanguageParser.GetText("ItemUsed");
            m_ItemButtonComponent.interactable = false;
        }
        else
        {
            m_ItemDisableTextComponent.text = "";
            //to disable if the dice was used (but the normal dice should be able to use by many time
            if(diceCategory != "00" && m_UserItemData.item_amount == 0)
            {
                m_ItemButtonComponent.interactable = false;
                return;
            }
            m_ItemButtonComponent.interactable = true;
        }

    }

    public void RefreshOrbButtonState()
    {
        // Orbs have no amount check, so any orb other than the equipped one is selectable.
        if (m_Player.m_LocalData.m_CurrentTeam.bead_code == m_UserItemData.item_code)
        {
            LanguageParser.GetCurrentFont(m_ItemDisableTextComponent);
            m_ItemDisableTextComponent.text = LanguageParser.GetText("ItemUsed");
            m_ItemButtonComponent.interactable = false;
        }
        else
        {
            m_ItemDisableTextComponent.text = "";
            m_ItemButtonComponent.interactable = true;
        }
    }

    public void RefreshButtonState()
    {
        if (m_Player.m_LocalData.m_CurrentTeam.item_code == m_UserItemData.item_code)
        {
            LanguageParser.GetCurrentFont(m_ItemDisableTextComponent);
            m_ItemDisableTextComponent.text = LanguageParser.GetText("ItemUsed");
            m_ItemButtonComponent.interactable = false;
        }
        else
        {
            m_ItemDisableTextComponent.text = "";
            // Items other than the equipped one need a nonzero amount to be selectable.
            if (m_UserItemData.item_amount == 0)
            {
                m_ItemButtonComponent.interactable = false;
            }
            else
            {
                m_ItemButtonComponent.interactable = true;
            }
        }
    }

    /// <summary>
    /// Clears the used state without looking at the team; HideWindow calls this on every button.
    /// </summary>
    public void ResetButtonState()
    {
        m_ItemDisableTextComponent.text = "";
        m_ItemButtonComponent.interactable = true;
    }

    private void InitialCount()
    {
        // Orbs show no count, codes 300001 and 300002 show ∞ whatever the amount, and anything
        // else shows the amount, e.g. "x 3".
        if (m_UserItemData.item_code / 100000 == 5)
        {
            m_ItemCountTextComponent.text = "";
        }
        else if (m_UserItemData.item_code == 300001 || m_UserItemData.item_code == 300002)
        {
            m_ItemCountTextComponent.text = "∞";
        }
        else
        {
            m_ItemCountTextComponent.text = "x " + m_UserItemData.item_amount.ToString();
        }
    }

    private void InitialImage()
    {
        // If both panels are set, the edit panel's sprite wins because it is applied second.
        if (m_UISelectTeamPanel)
        {
            m_ItemImageComponent.sprite = m_UISelectTeamPanel.m_ItemSpriteDic[m_UserItemData.item_code];
        }
        if (m_UITeamEditPanel)
        {
            m_ItemImageComponent.sprite = m_UITeamEditPanel.m_ItemSpriteDic[m_UserItemData.item_code];
        }
    }
    #endregion

    #region OncClickListener
    public void SelectItem()
    {
        // Codes outside prefixes 3 to 5 match none of these branches and only close the window.
        if (m_UserItemData.item_code / 100000 == 3)
        {
            m_Player.m_LocalData.m_CurrentTeam.dice_code = m_UserItemData.item_code;
            if (m_UISelectTeamPanel)
            {
                m_UISelectTeamPanel.RefreshDiceImage();
            }
            if (m_UITeamEditPanel)
            {
                m_UITeamEditPanel.RefreshDiceImage();
            }
        }
        if (m_UserItemData.item_code / 100000 == 4)
        {
            m_Player.m_LocalData.m_CurrentTeam.item_code = m_UserItemData.item_code;
            if (m_UISelectTeamPanel)
            {
                m_UISelectTeamPanel.RefreshItemImage();
                // Only the select panel gets its equip indicator refreshed when an item is chosen.
                m_UISelectTeamPanel.RefreshEquipItemIndicator();
            }
            if (m_UITeamEditPanel)
            {
                m_UITeamEditPanel.RefreshItemImage();
            }
        }
        if (m_UserItemData.item_code / 100000 == 5)
        {
            m_Player.m_LocalData.m_CurrentTeam.bead_code = m_UserItemData.item_code;
            if (m_UISelectTeamPanel)
            {
                m_UISelectTeamPanel.RefreshOrbImage();
            }
            if (m_UITeamEditPanel)
            {
                m_UITeamEditPanel.RefreshOrbImage();
            }
        }
        // Closing through HideWindow also resets every button in the window to its default state.
        if (m_UISelectTeamPanel)
        {
            m_UISelectTeamPanel.m_UISelectItemWindow.HideWindow();
        }
        if (m_UITeamEditPanel)
        {
            m_UITeamEditPanel.m_UISelectItemWindow.HideWindow();
        }
    }
    #endregion

    public void ShowItemInfo()
    {
        if (MonoSingleton<UIManager>.Instance.m_UILobby.m_UIItemPreviewWindow == null)
        {
            // Same shared preview as the home button: it is created once from the prefab and
            // stored on the lobby, then reinitialized with this code.
            UIProductPreviewWindow productPreviewWindow = Instantiate<UIProductPreviewWindow>((MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/UI/WD_Preview_Commodity") as GameObject).GetComponent<PageCollection>().uIProductPreviewWindowPrefab);
            productPreviewWindow.InitialWindow(m_UserItemData.item_code);
            productPreviewWindow.transform.SetParent(MonoSingleton<UIManager>.Instance.m_UILobby.windowTransform);
            productPreviewWindow.transform.localPosition = Vector3.zero;
            productPreviewWindow.transform.localScale = Vector3.one;
            MonoSingleton<UIManager>.Instance.m_UILobby.m_UIItemPreviewWindow = productPreviewWindow;
        }
        else
        {
            MonoSingleton<UIManager>.Instance.m_UILobby.m_UIItemPreviewWindow.InitialWindow(m_UserItemData.item_code);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        m_isDown = true;
        m_isOpenInfo = false;
        // Each press restarts the hold timer from zero.
        m_PressTime = 0;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Releasing before m_Delay cancels the hold, so a short press never opens the preview.
        m_isDown = false;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        m_isDown = false;
    }
}
