/*
 * The drag copy spawned by UITeamBuildItemButton. Start takes the source icon. While the left
 * mouse button is held, the copy follows the pointer each frame. On release it re-enables the
 * scroll view and destroys itself. A drop inside the check rectangle sends the item's string ID to
 * the team panel's ChangeItem; a drop outside makes the source button interactable again.
 * m_BelongingButton and m_BelongingScrollRect must be set right after Instantiate, before Start
 * runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITeamBuildItemDragButton : MonoBehaviour
{
    //
    // Runtime Ref
    //

    [Header("Runtime Ref.")]
    public UITeamBuildItemButton    m_BelongingButton;
    public ScrollRect               m_BelongingScrollRect;
    public Camera                   m_UICamera;
    public UITeamPanel              m_UITeamPanel;

    //
    // Editor Ref
    //

    [Header("Editor Ref.")]
    public Image                    m_ItemImageComponent;
    public RectTransform            m_RectTransform;

    void Awake()
    {
        //
        // Runtime Ref
        //

        this.m_UITeamPanel = MonoSingleton<UIManager>.Instance.m_UILobby.m_UITeamPanel;

        this.m_UICamera = MonoSingleton<UIManager>.Instance.m_UILobby.m_UICamera;
    }

    void Start()
    {
        this.m_ItemImageComponent.sprite = m_BelongingButton.m_ItemImageComponent.sprite;
    }

    void Update()
    {
        // Drag
        if( Input.GetMouseButton( 0 ) )
        {
            // Only x and y follow the pointer; z keeps the copy's current depth.
            Vector3 mousePosition = this.m_UICamera.ScreenToWorldPoint( Input.mousePosition );

            this.transform.position = new Vector3(
                mousePosition.x,
                mousePosition.y,
                this.m_RectTransform.position.z
                );
        }
        // Release
        else 
        {
            // The scroll view comes back on both a hit and a miss.
            this.m_BelongingScrollRect.enabled = true;

            // Check is in Range
            if ( CheckRange() )
            {
                // On a hit the source button stays non-interactable.
                this.m_UITeamPanel.ChangeItem( IDConverter.GetStringID( m_BelongingButton.m_ItemData.item_code ) );
                Destroy( this.gameObject );
            }
            else
            {
                this.m_BelongingButton.m_ButtonComponent.interactable = true;
                Destroy( this.gameObject );
            }
        }
    }

    private bool CheckRange()
    {
        // The rectangle covers anchored x from -640 up to but not including 640, and y from 0 up
        // to 720. So (100, 50) is a hit and (100, -10) is a miss.
        Rect checkRect =  new Rect(-640f, 0f, 1280f, 720f);

        if ( checkRect.Contains( m_RectTransform.anchoredPosition ) )
        {
            return true;
        }

        return false;
    }
}
