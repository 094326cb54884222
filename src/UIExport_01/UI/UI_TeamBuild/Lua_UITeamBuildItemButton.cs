/*
 * An item entry in the team-build list. Initial shows its count and loads its icon. A release that
 * ends a mostly vertical drag spawns a UITeamBuildItemDragButton at the pointer and disables this
 * button and the enclosing ScrollRect. The copy restores the scroll view on release and restores
 * the button only on a miss. A release that ends no drag calls ShowItemInfo.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UITeamBuildItemButton : MonoBehaviour,
    IPointerDownHandler,
    IPointerUpHandler
{
    //
    // Runtime Ref
    //

    [Header("Runtime Ref.")]
    public Camera                   m_UICamera;
    public RectTransform            m_OnDragParentTransform;

    [Space(10)]
    public Packet.UserItem          m_ItemData;

    //
    // Editor Ref
    //

    [Header("Editor Ref.")]
    public Button                   m_ButtonComponent;
    public Image                    m_ItemImageComponent;
    public Text                     m_ItemCountTextComponent;

    public UITeamBuildItemDragButton m_ItemOnDragButtonPrefab;

    public void Initial()
    {
        // For example, amount 4 shows "x 4"; no item code gets an infinite count here.
        m_ItemCountTextComponent.text = "x " + m_ItemData.item_amount.ToString();
        this.InitialItemImage();
    }

    private void InitialItemImage()
    {
        // The string form of item_code is appended to "UI/Item/Icon_", and the asset is loaded
        // synchronously.
        System.Object loadData = MonoSingleton<ResourceManager>.Instance.LoadAsset( "UI/Item/Icon_" + IDConverter.GetStringID( m_ItemData.item_code ) );
        this.InitialItemImageFinAction( (Object) loadData );
    }

    void InitialItemImageFinAction( Object _Obj )
    {
        // There is no guard: a null asset, a non-GameObject, or one without an Image throws here.
        this.m_ItemImageComponent.sprite = ((GameObject) _Obj).GetComponent<Image>().sprite;
    }
    void Awake()
    {
        //
        // Runtime Ref
        //

        this.m_UICamera = MonoSingleton<UIManager>.Instance.m_UILobby.m_UICamera;
    }

    /// <summary>
    /// Only writes a debug log line.
    /// </summary>
    public void ShowItemInfo()
    {
        Debug.Log("顯示道具資訊?");
    }

    //+ IPointerDownHandler
    public void OnPointerDown(PointerEventData _EventData)
    {
    }
    //- IPointerDownHandler

    //+ IPointerUpHandler
    public void OnPointerUp(PointerEventData _EventData)
    {
        // Only a drag whose last delta is more vertical than horizontal spawns a copy: delta (2,
        // 10) does, while (10, 2) does nothing.
        if (_EventData.dragging && Mathf.Abs(_EventData.delta.x) < Mathf.Abs(_EventData.delta.y))
        {
            if (m_ButtonComponent.interactable)
                BegainDrag();
        }
        else if (!_EventData.dragging)
        {
            ShowItemInfo();
        }
    }
    //- IPointerUpHandler

    void BegainDrag()
    {
        // The button stays non-interactable until the copy misses its drop area, so only one copy
        // exists at a time.
        m_ButtonComponent.interactable = false;

        UITeamBuildItemDragButton itemOnDragButtonObj = Instantiate( 
            this.m_ItemOnDragButtonPrefab,
            this.m_UICamera.ScreenToWorldPoint(Input.mousePosition),
            Quaternion.identity
        );

        itemOnDragButtonObj.m_BelongingButton = this;
        itemOnDragButtonObj.transform.SetParent(this.m_OnDragParentTransform);

        // The ScrollRect must sit on the grandparent; otherwise the last line throws.
        ScrollRect ParentScrollRect = this.transform.parent.parent.GetComponent<ScrollRect>();
        itemOnDragButtonObj.m_BelongingScrollRect = ParentScrollRect;

        ParentScrollRect.enabled = false;
    }
}
