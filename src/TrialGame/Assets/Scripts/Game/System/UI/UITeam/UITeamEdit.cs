/*
 * Builds the team edit screen's hero and monster role data panels from prefabs in Awake and keeps
 * their UIRoleData components. It also gives this screen's UI camera to the loading UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITeamEdit : MonoBehaviour
{
    public UITeamPanel          m_UITeamPanel;
    public UIRoleData           m_UIHeroRoleDataPanel;
    public UIRoleData           m_UIMonsterRoleDataPanel;
    public Animator             m_PageControlAnimator;
    public Camera               m_UICamera;

    public UITeamPanel          m_UITeamPanelPrefab;
    public GameObject           m_UIHeroRoleDataPanelPrefab;
    public GameObject           m_UIMonsterRoleDataPanelPrefab;
    public UITeach              m_UITeachPrefab;

    private void Awake()
    {
        // Each panel is parented here at local z -400 and unit scale; zero offsets put its edges
        // exactly on its anchors.
        GameObject heroRole = Instantiate(m_UIHeroRoleDataPanelPrefab);
        heroRole.transform.SetParent(transform);
        heroRole.transform.localPosition = new Vector3(0, 0, -400);
        heroRole.transform.localScale = Vector3.one;
        m_UIHeroRoleDataPanel = heroRole.GetComponent<UIRoleData>();
        RectTransform heroRect = heroRole.GetComponent<RectTransform>();
        heroRect.offsetMax = Vector2.zero;
        heroRect.offsetMin = Vector2.zero;

        GameObject monsterRole = Instantiate(m_UIMonsterRoleDataPanelPrefab);
        monsterRole.transform.SetParent(transform);
        monsterRole.transform.localPosition = new Vector3(0, 0, -400);
        monsterRole.transform.localScale = Vector3.one;
        m_UIMonsterRoleDataPanel = monsterRole.GetComponent<UIRoleData>();
        RectTransform monsterRect = monsterRole.GetComponent<RectTransform>();
        monsterRect.offsetMax = Vector2.zero;
        monsterRect.offsetMin = Vector2.zero;

        // The loading UI renders through this screen's camera from here on.
        MonoSingleton<UIManager>.Instance.m_UILoading.m_UICamera = m_UICamera;
    }

    void Start () 
    {
        
    }
    
    void Update () 
    {
       
    }
}
