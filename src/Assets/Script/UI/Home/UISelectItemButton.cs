/*
 * Handles long presses on an item icon. A press starts a timer in Update, and holding for m_Delay
 * seconds opens a product preview for m_ItemCode and plays a sound. Releasing or leaving the icon
 * before then cancels it. The preview window is shared through the lobby: the first use
 * instantiates it from a loaded prefab and stores it, and later uses reinitialize the stored one.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UISelectItemButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    #region Editor Ref.
    [Header("Editor Ref")]
    public Image m_ItemImageComponent;
    public UISelectItemWindow m_UISelectItemWindow;
    #endregion

    #region Runtime Ref.
    [Header("Runtime Ref")]
    public int m_ItemCode;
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

    void Start()
    {

    }

    void Update()
    {
        if (m_isDown)
        {
            m_PressTime += Time.deltaTime;
            // Fires once per press, because m_isDown clears and holding longer does not reopen the
            // preview.
            if (m_PressTime >= m_Delay) //Hold start
            {
                m_PressTime = 0;
                m_isDown = false;
                // Integer division keeps the leading digits, e.g. 412345 / 100000 = 4. Codes with
                // any prefix other than 3, 4 or 5 never open the preview.
                int id = m_ItemCode / 100000;
                //Item
                if (id == 3 || id == 4 || id == 5)
                {
                    ShowItemInfo();
                    MonoSingleton<AudioManager>.Instance.PlayFlowSE(AudioManager.FlowNumberSE.Scroll);
                }
            }
        }
    }

    public void ShowItemInfo()
    {
        if (MonoSingleton<UIManager>.Instance.m_UILobby.m_UIItemPreviewWindow == null)
        {
            UIProductPreviewWindow productPreviewWindow = Instantiate<UIProductPreviewWindow>((MonoSingleton<ResourceManager>.Instance.LoadAsset("Prefab/UI/WD_Preview_Commodity") as GameObject).GetComponent<PageCollection>().uIProductPreviewWindowPrefab);
            productPreviewWindow.InitialWindow(m_ItemCode);
            // The window is parented under the lobby's window transform, with zero position and
            // unit scale, so it sits at that container's origin.
            productPreviewWindow.transform.SetParent(MonoSingleton<UIManager>.Instance.m_UILobby.windowTransform);
            productPreviewWindow.transform.localPosition = Vector3.zero;
            productPreviewWindow.transform.localScale = Vector3.one;
            MonoSingleton<UIManager>.Instance.m_UILobby.m_UIItemPreviewWindow = productPreviewWindow;
        }
        else
        {
            MonoSingleton<UIManager>.Instance.m_UILobby.m_UIItemPreviewWindow.InitialWindow(m_ItemCode);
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
        // Releasing before m_Delay stops the timer, so a short press never opens the preview.
        m_isDown = false;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        m_isDown = false;
    }
}
