/*
 * Root of the lobby UI that holds references to every lobby page, window and touch target. Awake
 * spawns the hero and monster role-data panels from prefabs when they are assigned. It then hands
 * its camera to the loading UI, reparents itself under UIManager and registers itself there. Other
 * lobby scripts read panels and the camera through UIManager's m_UILobby, so they depend on this
 * Awake having run.
 */
using UnityEngine;

public class UILobby : MonoBehaviour
{
    [Header("Runtime Ref.")]
    public UIProductPreviewWindow m_UIItemPreviewWindow;

    [Space(10)]
    public UIMainPage m_UIMainPanel;
    public UITeamPanel m_UITeamPanel;
    public UISelectWorld m_UIWorldPanel;
    public UISelectMap m_UIMapPanel;
    /// <summary>
    /// Overwritten in Awake with the spawned panel when m_UIHeroRoleDataPanelPrefab is set; the
    /// monster panel below works the same way.
    /// </summary>
    public UIRoleData m_UIHeroRoleDataPanel;
    public UIRoleData m_UIMonsterRoleDataPanel;
    public UILobbyOption m_UIOptionPanel;
    public Assets.OO.Scripts.SubscriptionPanel.Controller m_UISubsciptionPanel;
    public UICommunityPanel m_UICommunityPanel;
    public Assets.OO.Scripts.CollectBook.CollectBookView m_CollectBookPanel;
    public UIShopPanel m_UIShopPanel;
    public UIGachaPanel m_UIGachaPanel;
    public UIRankPanel m_UIRankPanel;
    public UIGachaShow m_UIGachaShow;
    public UIMatchRoom m_UIMatchRoom;
    public UISelectTeamPanel m_UISelectTeamPanel;
    public UIGameListPanel m_UIGameListPanel;
    public UIStageDetailPanel m_UIStageDetailPanel;
    public UINetworkMatchPanel m_UINetworkMatchPanel;
    public UITeamEditPanel m_UITeamEditPanel;
    [Space(10)]
    public UITeach m_UITeachPanel;


    [Space(10)]
    public UICheckWindow m_UICheckWindow;
    public UIPlayerDataWindow m_UIPlayerDataWindow;
    public UIMailWindow m_UIMailWindow;
    public UIGetCharacterWindow m_UIGetCharacterWindow;
    public UIGetMultipleCharacterWindow m_UIGetMultipleCharacterWindow;

    [Header("Editor Ref.")]
    public Animator m_PageControlAnimator;
    public RuntimeAnimatorController pageMainController;
    public RuntimeAnimatorController pageCapsuleController;
    public Animator m_UnlockWorldKeyAnimator;
    public Camera m_UICamera;
    public LobbySceneRoot m_LobbySceneRoot;

    public RectTransform pageTransform;
    public RectTransform windowTransform;

    [Space(10)]
    public GameObject m_UIHeroRoleDataPanelPrefab;
    public GameObject m_UIMonsterRoleDataPanelPrefab;

    public UITeach m_UITeachPrefab;

    public FingerTouchPlane CoinTree1Btn;
    public FingerTouchPlane CoinTree2Btn;
    public FingerTouchPlane CoinTree3Btn;


    /// <summary>
    /// Write-only; the count is forwarded to the main page and dropped when that page is missing.
    /// </summary>
    public int newMsgCount
    {
        set
        {
            if (m_UIMainPanel == null)
                return;

            m_UIMainPanel.newMsgCount = value;
        }
    }

    void Awake()
    {
        // Both prefab blocks follow the same steps. Resetting the local scale undoes the parent
        // change's scaling, and zeroing offsetMin and offsetMax makes the panel's edges coincide
        // with its anchors.
        if (m_UIHeroRoleDataPanelPrefab != null)
        {
            GameObject newObj = Instantiate(m_UIHeroRoleDataPanelPrefab);
            newObj.transform.SetParent(transform);
            newObj.transform.localPosition = new Vector3(0, 0, -400);
            newObj.transform.localScale = Vector3.one;
            m_UIHeroRoleDataPanel = newObj.GetComponent<UIRoleData>();
            RectTransform m_ObjRectTransform = newObj.GetComponent<RectTransform>();
            m_ObjRectTransform.offsetMax = Vector2.zero;
            m_ObjRectTransform.offsetMin = Vector2.zero;
        }
        if (m_UIMonsterRoleDataPanelPrefab != null)
        {
            GameObject newObj = Instantiate(m_UIMonsterRoleDataPanelPrefab);
            newObj.transform.SetParent(transform);
            newObj.transform.localPosition = new Vector3(0, 0, -400);
            newObj.transform.localScale = Vector3.one;
            m_UIMonsterRoleDataPanel = newObj.GetComponent<UIRoleData>();
            RectTransform m_ObjRectTransform = newObj.GetComponent<RectTransform>();
            m_ObjRectTransform.offsetMax = Vector2.zero;
            m_ObjRectTransform.offsetMin = Vector2.zero;
        }

        // The loading UI renders with the lobby's camera from here on.
        MonoSingleton<UIManager>.Instance.m_UILoading.m_UICamera = m_UICamera;
        gameObject.transform.SetParent(MonoSingleton<UIManager>.Instance.gameObject.transform);
        // Registering last means m_UILobby only becomes visible after both role-data panels exist.
        MonoSingleton<UIManager>.Instance.m_UILobby = this;
    }

    void Start()
    {
    }
}
