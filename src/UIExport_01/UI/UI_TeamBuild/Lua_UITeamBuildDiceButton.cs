/*
 * A dice entry in the team-build list. Initial shows its count and loads its icon. A release that
 * ends a mostly vertical drag spawns a drag copy at the pointer, disables this button and disables
 * the enclosing ScrollRect, and gives the copy both references. A release that ends no drag calls
 * ShowOrbInfo. Awake caches the Player and the lobby UI camera, which the copy's spawn position
 * depends on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UITeamBuildDiceButton : MonoBehaviour,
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
    public Packet.UserItem          m_DiceData;

    //
    // Editor Ref
    //

    [Header("Editor Ref.")]
    public Button                   m_ButtonComponent;
    public Image                    m_DiceImageComponent;
    public Text                     m_DiceCountTextComponent;

    public UITeamBuildDiceDragButton m_DiceOnDragButtonPrefab;

    public void Initial()
    {
        // Two item codes show an infinite count instead of item_amount; any other code shows, for
        // example, "x 4".
        if ( m_DiceData.item_code == 300001 || m_DiceData.item_code == 300002 )
        {
            m_DiceCountTextComponent.text = "∞";
        }
        else
        {
            m_DiceCountTextComponent.text = "x " + m_DiceData.item_amount.ToString();
        }

        // The string form of item_code is appended to "UI/Dice/Icon_". The asset is loaded
        // synchronously and handed straight to the handler.
        System.Object loadData = MonoSingleton<ResourceManager>.Instance.LoadAsset( "UI/Dice/Icon_" + IDConverter.GetStringID( m_DiceData.item_code ) );

        LoadImageFinAction( (Object) loadData );
    }

    void LoadImageFinAction( Object _Obj )
    {
        // Any failure, such as a null asset, a non-GameObject or a missing Image, is swallowed and
        // the current sprite stays.
        try {
            this.m_DiceImageComponent.sprite = ((GameObject) _Obj).GetComponent<Image>().sprite;
        } catch {
        
        }
    }

    void Awake()
    {
        //
        // Runtime Ref
        //

        this.m_Player = MonoSingleton<Player>.Instance;

        this.m_UICamera = MonoSingleton<UIManager>.Instance.m_UILobby.m_UICamera;
    }

    public void ShowOrbInfo()
    {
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
            ShowOrbInfo();
        }
    }
    //- IPointerUpHandler

    void BegainDrag()
    {
        // While the button is non-interactable, another release cannot spawn a second copy.
        m_ButtonComponent.interactable = false;

        UITeamBuildDiceDragButton DiceOnDragButtonObj = Instantiate( 
            this.m_DiceOnDragButtonPrefab,
            this.m_UICamera.ScreenToWorldPoint(Input.mousePosition),
            Quaternion.identity
        );

        DiceOnDragButtonObj.m_BelongingButton = this;
        DiceOnDragButtonObj.transform.SetParent(this.m_OnDragParentTransform);

        // The ScrollRect must sit on the grandparent; otherwise the last line throws.
        ScrollRect ParentScrollRect = this.transform.parent.parent.GetComponent<ScrollRect>();
        DiceOnDragButtonObj.m_BelongingScrollRect = ParentScrollRect;

        ParentScrollRect.enabled = false;
    }
}
