/*
 * A world-selection button. When a press is released without a drag while its Button is
 * interactable, it passes m_WorldID to its UISelectWorld. It can also play a flow sound effect
 * chosen by index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIWorldButton : MonoBehaviour,IPointerDownHandler, IPointerUpHandler
{
    private Player              m_Player;

    public UISelectWorld        m_UISelectWorld;

    //----------
    // Editor Ref.
    //----------
    public Animator             m_ButtonAnimatorComponent;
    public GameObject           m_LockImageObject;
    public Button               m_ButtonComponent;

    //----------
    // Runtime Param.
    //----------
    public string               m_WorldID;

    //----------
    // Method
    //----------
    void Awake() {
        this.m_Player          = MonoSingleton<Player>.Instance;
    }

    void OnEnable() {
    }

    public void PlaySE( int _SEIndex )
    {
        // _SEIndex is 1-based: passing 1 plays flow sound 0.
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(_SEIndex - 1);
    }

    public void OnPointerUp(PointerEventData _EventData)
    {
        // A release that ends a drag, or one on a non-interactable button, selects nothing.
        if ( _EventData.dragging || !m_ButtonComponent.interactable)
        {
            return;
        }

        this.m_UISelectWorld.SelectWorld( this.m_WorldID );
    }

    public void OnPointerDown(PointerEventData _EventData)
    {
    }
}
