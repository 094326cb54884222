/*
 * Monster entry in the team list, filled from m_CharacterData, which must be assigned before
 * Initial. Initial lights the rarity stars, sets the bound-hero badge and icon, and, when enabled,
 * the duplicate count and new label; it takes the role panel and camera from the lobby. On
 * release, a tap opens the info page only after the tutorial is complete, and a mostly vertical
 * drag spawns a drag copy. IsLoadSpriteComplete reports whether the icon has been assigned, which
 * happens synchronously inside Initial.
 */
using UnityEngine;
using System.Linq;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIMonsterButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    [Header("Runtime Ref.")]
    public UIRoleData m_UIMonsterRoleData;
    public Camera m_UICamera;
    public RectTransform m_OnDragParentTransform;
    public Packet.UserPet m_CharacterData;
    public CharacterParameter m_CharacterParam;

    [Header("Editor Ref.")]
    public Button m_ButtonComponent;
    public Image m_CharacterImageComponent;
    public GameObject[] m_StarObjAry;
    public UITeamBuildMonsterDragButton m_OnDragButtonPrefab;
    public Image m_BindHeroImageComponent;
    public Sprite[] m_HeroIcon;
    public Text characterAmountTextComponent;

    public GameObject newCharacterLabel;

    [Header("Editor Param.")]
    public bool enableAmount = false;
    public bool enableStates = false;

    /// <summary>
    /// Cleared at the start of Initial and set once the icon sprite is assigned.
    /// </summary>
    private bool m_isLoadSpriteComplete;

    public void Initial()
    {
        m_isLoadSpriteComplete = false;
        InitialRarity();
        InitialCharacterImage();
        if (enableAmount)
            InitialCharacterAomunt();
        if (enableStates)
            InitialStates();

        // Without a lobby, the role panel and camera stay unset, so ShowCharacterInfo and
        // BegainDrag return early.
        if (MonoSingleton<UIManager>.Instance.m_UILobby != null)
        {
            m_UIMonsterRoleData = MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMonsterRoleDataPanel;
            m_UICamera = MonoSingleton<UIManager>.Instance.m_UILobby.m_UICamera;
        }
    }

    private void Awake()
    {

    }

    void InitialStates()
    {
        // The new label shows only for a pet_code in newCharacterIDList that has no extra copies
        // (cumulative_number 0).
        newCharacterLabel.SetActive(MonoSingleton<DataCenter>.Instance.m_Data.newCharacterIDList.Contains(m_CharacterData.pet_code) && m_CharacterData.cumulative_number == 0);
    }

    void InitialRarity()
    {
        var characterParam = MonoSingleton<DataCenter>.Instance.GetCharacterParam(m_CharacterData.pet_code);
        m_CharacterParam = characterParam;

        try
        {
            // Star indices start at 1, so element 0 is never activated: rarity 3 enables elements
            // 1 to 3. Any exception in the loop is caught and the remaining stars stay as they
            // are.
            for (int i = 1; i <= characterParam.m_Rarity; i++)
            {
                m_StarObjAry[i].SetActive(true);
            }
        }
        catch (Exception) { }
    }

    void InitialCharacterAomunt()
    {
        if (characterAmountTextComponent != null)
        {
            // cumulative_number counts extra copies: a value of 2 shows "x3", and the text is
            // hidden when it is 0.
            characterAmountTextComponent.text = "x" + (m_CharacterData.cumulative_number + 1);
            characterAmountTextComponent.gameObject.SetActive(m_CharacterData.cumulative_number > 0);
        }
    }
    void InitialCharacterImage()
    {
        string characterID = IDConverter.GetStringID(m_CharacterData.pet_code);

        CharacterParameter m_thisCharacterParam = MonoSingleton<DataCenter>.Instance.GetCharacterParam(characterID);
        try
        {
            // "Common" hides the badge's parent. Any other ID has its fourth and fifth characters
            // parsed as an index, so "07" there selects m_HeroIcon[7]; a parse or range exception
            // leaves the badge unchanged.
            if (m_thisCharacterParam.m_BindHeroID == "Common")
            {
                m_BindHeroImageComponent.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                m_BindHeroImageComponent.sprite = m_HeroIcon[int.Parse(m_thisCharacterParam.m_BindHeroID.Substring(3, 2))];
                m_BindHeroImageComponent.transform.parent.gameObject.SetActive(true);
            }
        }
        catch (Exception) { }

        var LoadObj = MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Character/Icon/Monster/Icon_" + IDConverter.GetStringID(m_CharacterData.pet_code));
        InitialCharacterImageFinAction(LoadObj);
    }
    void InitialCharacterImageFinAction(UnityEngine.Object _Obj)
    {
        m_CharacterImageComponent.sprite = ((GameObject)_Obj).GetComponent<Image>().sprite;
        m_isLoadSpriteComplete = true;
    }

    public void ShowCharacterInfo()
    {
        if (m_UIMonsterRoleData == null)
            return;
        // Returns early when no data is assigned or pet_code is 0.
        if (m_CharacterData == null || m_CharacterData.pet_code == 0)
            return;
        m_UIMonsterRoleData.OpenPage(m_CharacterData, null);
    }
    
    public void OnPointerDown(PointerEventData _EventData)
    {
        
    }

    public void OnPointerUp(PointerEventData _EventData)
    {
        // Same drag rule as the hero button; the info page also requires TutorialProgressComplete.
        if (_EventData.dragging && Mathf.Abs(_EventData.delta.x) < Mathf.Abs(_EventData.delta.y))
        {
            if (m_ButtonComponent.interactable)
            {
                BegainDrag();
            }
        }
        else if (!_EventData.dragging &&
            MonoSingleton<Player>.Instance.m_TutorialProgress == TutorialProgress.TutorialProgressComplete)
        {
            ShowCharacterInfo();
        }
    }
    void BegainDrag()
    {
        // Buttons without a drag prefab or camera ignore drags instead of spawning a copy.
        if (m_OnDragButtonPrefab == null)
            return;
        if (m_UICamera == null)
            return;

        m_ButtonComponent.interactable = false;
        UITeamBuildMonsterDragButton newBtn = Instantiate(m_OnDragButtonPrefab,
            m_UICamera.ScreenToWorldPoint(Input.mousePosition),
            Quaternion.identity);
        newBtn.m_BelongingButton = this;

        newBtn.transform.SetParent(m_OnDragParentTransform);
        // Like the hero button, expects a ScrollRect on the grandparent and disables it while the
        // copy exists.
        var scrollRect = transform.parent.parent.GetComponent<ScrollRect>();
        newBtn.m_BelongingScrollRect = scrollRect;
        scrollRect.enabled = false;
    }

    public bool IsLoadSpriteComplete()
    {
        return m_isLoadSpriteComplete;
    }
}
