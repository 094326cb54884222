/*
 * Hero icon in a scrollable team list. A plain tap opens the hero role-data page. A release during
 * a drag that moves more vertically than horizontally spawns a drag copy of the button. Initial
 * must run first: it takes the role panel and UI camera from the lobby and loads the icon sprite
 * named after m_CharacterID.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIHeroButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    [Header("Runtime Ref.")]
    public UIRoleData m_UIHeroRoleData;
    public Camera m_UICamera;
    public RectTransform m_OnDragParentTransform;
    [Header("Runtime Param.")]
    public string m_CharacterID;

    [Header("Editor Ref.")]
    public Button m_ButtonComponent;
    public Image m_CharacterImageComponent;
    public UITeamBuildHeroDragButton m_OnDragButtonPrefab;

    public void Initial()
    {
        m_UIHeroRoleData = MonoSingleton<UIManager>.Instance.m_UILobby.m_UIHeroRoleDataPanel;
        m_UICamera = MonoSingleton<UIManager>.Instance.m_UILobby.m_UICamera;

        m_CharacterImageComponent.sprite = MonoSingleton<ResourceManager>.Instance.LoadAsset<Sprite>("UI/Character/Icon/Hero/Icon_" + m_CharacterID);
    }

    public void ShowCharacterInfo()
    {
        if (string.IsNullOrEmpty(m_CharacterID))
            return;
        if (m_UIHeroRoleData == null)
            return;

        int HeroNumID = IDConverter.GetNumericID(m_CharacterID);
        // Looks up the player's own role whose role_code matches the numeric ID; Find yields null
        // when none matches, and that null is passed to OpenPage unchanged.
        m_UIHeroRoleData.OpenPage(MonoSingleton<Player>.Instance.m_RemoteData.user_role.Find(x => x.role_code == HeroNumID), null);
    }

    public void OnPointerDown(PointerEventData _EventData)
    {

    }

    public void OnPointerUp(PointerEventData _EventData)
    {
        // Compares the pointer's last-frame delta: a delta of (2, 10) starts a drag copy, a delta
        // of (10, 2) does nothing, and a release without dragging shows the info page.
        if (_EventData.dragging && Mathf.Abs(_EventData.delta.x) < Mathf.Abs(_EventData.delta.y))
        {
            if (m_ButtonComponent.interactable)
            {
                BegainDrag();
            }
        }
        else if (!_EventData.dragging)
        {
            ShowCharacterInfo();
        }
    }

    void BegainDrag()
    {
        // Turning interactable off blocks a second copy, because OnPointerUp only calls BegainDrag
        // while the button is interactable.
        m_ButtonComponent.interactable = false;
        UITeamBuildHeroDragButton newBtn = Instantiate(m_OnDragButtonPrefab,
            m_UICamera.ScreenToWorldPoint(Input.mousePosition),
            Quaternion.identity);
        newBtn.m_BelongingButton = this;
        newBtn.transform.SetParent(m_OnDragParentTransform);

        // Expects the ScrollRect on the button's grandparent; disabling it stops the list from
        // scrolling while the copy is dragged, and the copy receives the reference.
        var scrollRect = transform.parent.parent.GetComponent<ScrollRect>();
        newBtn.m_BelongingScrollRect = scrollRect;
        scrollRect.enabled = false;
    }
}
