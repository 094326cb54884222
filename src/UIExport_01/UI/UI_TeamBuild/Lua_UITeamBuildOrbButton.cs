/*
 * Acts as one orb entry in a scrolling list, with its icon loaded in Initial from a path built
 * from the orb's item code. A press with no drag shows orb info, and a mostly vertical drag spawns
 * a UITeamBuildOrbDragButton copy. OnPointerDown stores the press, and Update checks it once per
 * drag. While the copy exists, this button is non-interactable and the grandparent ScrollRect is
 * disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UITeamBuildOrbButton : MonoBehaviour,
    IPointerDownHandler,
    IPointerUpHandler
{
    //
    // Runtime Ref
    //

    [Header("Runtime Ref.")]
    public Player                   m_Player;
    public Camera                   m_UICamera;
    public RectTransform            m_OnDragParentTransform;

    [Header("Runtime Param.")]
    public Packet.UserItem          m_OrbData;

    //
    // Editor Ref
    //

    [Header("Editor Ref.")]
    public Button                   m_ButtonComponent;
    public Image                    m_OrbImageComponent;

    public UITeamBuildOrbDragButton m_OrbOnDragButtonPrefab;

    PointerEventData                m_PressEventData;

    public void Initial()
    {
        // m_OrbData must be set before Initial, because its item_code picks the icon asset.
        System.Object loadData = MonoSingleton<ResourceManager>.Instance.LoadAsset( "UI/Orb/Icon_" + IDConverter.GetStringID( m_OrbData.item_code ) );

        LoadImageFinAction( (Object) loadData );
    }

    void LoadImageFinAction( Object _Obj )
    {
         this.m_OrbImageComponent.sprite = ((GameObject) _Obj).GetComponent<Image>().sprite;
    }

    void Awake()
    {
        //
        // Runtime Ref
        //

        this.m_Player = MonoSingleton<Player>.Instance;

        this.m_UICamera = MonoSingleton<UIManager>.Instance.m_UILobby.m_UICamera;
    }

    void Update()
    {
        if (m_PressEventData != null && m_PressEventData.dragging)
        {
            Vector2 moved = m_PressEventData.position - m_PressEventData.pressPosition;
            // Only a drag whose vertical travel exceeds its horizontal travel starts one: (5, 20)
            // does, while (20, 5) and (10, 10) do not.
            if (Mathf.Abs(moved.x) < Mathf.Abs(moved.y) && m_ButtonComponent.interactable)
                BegainDrag();
            // The press is cleared whether or not a drag began, so each press is judged only once.
            m_PressEventData = null;
        }
    }

    public void ShowOrbInfo()
    {
        Debug.Log("顯示道具資訊?");
    }

    //+ IPointerDownHandler
    public void OnPointerDown(PointerEventData _EventData)
    {
        m_PressEventData = _EventData;
    }
    //- IPointerDownHandler

    //+ IPointerUpHandler
    public void OnPointerUp(PointerEventData _EventData)
    {
        m_PressEventData = null;
        if (!_EventData.dragging)
        {
            ShowOrbInfo();
        }
    }
    //- IPointerUpHandler

    void BegainDrag()
    {
        m_ButtonComponent.interactable = false;

        // The copy's Awake runs inside Instantiate, but its Start runs later, so the fields set
        // below are in place when Start reads m_BelongingButton.
        UITeamBuildOrbDragButton orbOnDragButtonObj = Instantiate( 
            this.m_OrbOnDragButtonPrefab,
            this.m_UICamera.ScreenToWorldPoint(Input.mousePosition),
            Quaternion.identity
        );

        orbOnDragButtonObj.m_BelongingButton = this;
        orbOnDragButtonObj.transform.SetParent(this.m_OnDragParentTransform);

        // The ScrollRect is expected on the grandparent; disabling it stops the list from
        // scrolling while the copy is dragged.
        ScrollRect ParentScrollRect = this.transform.parent.parent.GetComponent<ScrollRect>();
        orbOnDragButtonObj.m_BelongingScrollRect = ParentScrollRect;

        ParentScrollRect.enabled = false;
    }
}
