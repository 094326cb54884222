/*
 * The drag copy for a monster button. Start takes the source's character sprite, and the copy
 * follows the pointer while the left mouse button is held. On release it re-enables the scroll
 * view and picks one of four slot columns from its anchored position. A hit calls ChangeCharacter
 * with that slot and the pet's string ID. A miss makes the source button interactable again.
 * Either way the copy then destroys itself. The belonging button and scroll view must be assigned
 * before Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITeamBuildMonsterDragButton : MonoBehaviour
{
    //
    // Runtime Ref
    //

    [Header("Runtime Ref.")]
    public UIMonsterButton          m_BelongingButton;
    public ScrollRect               m_BelongingScrollRect;
    public Camera                   m_UICamera;
    public UITeamPanel              m_UITeamPanel;

    //
    // Editor Ref
    //

    [Header("Editor Ref.")]
    public Image                    m_CharacterImageComponent;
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
        this.m_CharacterImageComponent.sprite = m_BelongingButton.m_CharacterImageComponent.sprite;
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
            // The scroll view is re-enabled before the drop is resolved, whatever the outcome.
            this.m_BelongingScrollRect.enabled = true;

            // Check is in Range
            switch ( CheckRange() )
            {
                // The slot index from CheckRange is passed straight through. After a hit the
                // source button stays non-interactable.
                case 0:
                    this.m_UITeamPanel.ChangeCharacter( 0, IDConverter.GetStringID( m_BelongingButton.m_CharacterData.pet_code ) );
                    Destroy( this.gameObject );
                    break;
                case 1:
                    this.m_UITeamPanel.ChangeCharacter( 1, IDConverter.GetStringID( m_BelongingButton.m_CharacterData.pet_code ) );
                    Destroy( this.gameObject );
                    break;
                case 2:
                    this.m_UITeamPanel.ChangeCharacter( 2, IDConverter.GetStringID( m_BelongingButton.m_CharacterData.pet_code ) );
                    Destroy( this.gameObject );
                    break;
                case 3:
                    this.m_UITeamPanel.ChangeCharacter( 3, IDConverter.GetStringID( m_BelongingButton.m_CharacterData.pet_code ) );
                    Destroy( this.gameObject );
                    break;
                default:
                    // Outside every column the drop is cancelled, and the source button becomes
                    // usable again.
                    this.m_BelongingButton.m_ButtonComponent.interactable = true;
                    Destroy( this.gameObject );
                    break;
            }
        }
    }

    private int CheckRange()
    {
        // There are four 180-wide, 400-tall columns side by side, covering x from -140 to 580 and
        // y from -70 to 330. For example, anchored (100, 0) lies in column 1 (x 40 to 220).
        Rect checkRect_0 =  new Rect(-140f, -70f, 180f, 400f);
        Rect checkRect_1 =  new Rect(40f, -70f, 180f, 400f);
        Rect checkRect_2 =  new Rect(220f, -70f, 180f, 400f);
        Rect checkRect_3 =  new Rect(400f, -70f, 180f, 400f);

        // Rect.Contains excludes the right edge, so a point on a shared border such as x = 40 goes
        // to the right-hand column.
        if ( checkRect_0.Contains( m_RectTransform.anchoredPosition ) )
        {
            return 0;
        }
        else if ( checkRect_1.Contains( m_RectTransform.anchoredPosition ) )
        {
            return 1;
        }
        else if ( checkRect_2.Contains( m_RectTransform.anchoredPosition ) )
        {
            return 2;
        }
        else if ( checkRect_3.Contains( m_RectTransform.anchoredPosition ) )
        {
            return 3;
        }

        // -1 means outside all four columns and leads to the cancel branch.
        return -1;
    }
}
