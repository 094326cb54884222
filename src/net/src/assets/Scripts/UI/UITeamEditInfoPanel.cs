/*
 * Shows one team slot's pet in the team-edit screen. Initial loads the pet's icon and base stats,
 * adds breakthrough hp and atk bonuses when that function is enabled, and caches the result in the
 * owning panel's dictionary keyed by pet code, so later calls for the same pet reuse it. Holding a
 * press for m_Delay seconds opens the role data page from Update. Otherwise OpenCharacterBook
 * opens the role book for this slot. RefreshCharacterInfo redraws the slot from a cached entry.
 * The pointer handlers, Update and OpenCharacterBook share m_isDown, m_PressTime and
 * m_isOpenRoleInfo.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UITeamEditInfoPanel : MonoBehaviour, IPointerDownHandler, IEventSystemHandler, IPointerUpHandler, IPointerExitHandler
{
    [Header("Editor Ref.")]
    public Animator m_ChangeAnimator;
    public Image m_RoleImage;
    public Image m_BuffIconImage;
    public Text m_RoleHealthPoint;
    public Text m_RoleAtkPoint;
    public Text m_RoleSpeedPoint;
    public Button m_PanelButton;
    /// <summary>
    /// Hold time in seconds. With 0.5, frames whose deltaTime adds up to 0.5 s while the press is
    /// held open the info page.
    /// </summary>
    public float m_Delay = 0.5f;

    [Header("Runtime Ref.")]
    public UITeamEditPanel m_UITeamEditPanel;
    /// <summary>
    /// Initial writes into this object's fields rather than replacing it, so it must already be
    /// assigned.
    /// </summary>
    public CharacterParameter m_CharacterParam;
    public Packet.team m_PresentTeam;
    /// <summary>
    /// Index into m_PresentTeam.pet_list that picks which pet this slot shows.
    /// </summary>
    public int m_PetIndex;

    private float m_PressTime;
    private bool m_isDown;
    /// <summary>
    /// Set by a long press that opened the role info, so OpenCharacterBook does nothing on that
    /// same press. It is cleared again on the next press down.
    /// </summary>
    private bool m_isOpenRoleInfo;

    /// <summary>
    /// Counts hold time only while pressed. Clearing m_isDown and the timer on reaching the delay
    /// makes the page open once per press instead of every later frame.
    /// </summary>
    private void Update()
    {
        if (m_isDown)
        {
            m_PressTime += Time.deltaTime;
            if (m_PressTime >= m_Delay)
            {
                m_PressTime = 0f;
                m_isDown = false;
                ShowCharacterInfo();
            }
        }
    }

    public void Initial()
    {
        Debug.Log("UI/Character/Icon/Monster/Icon_" + IDConverter.GetStringID(m_PresentTeam.pet_list[m_PetIndex].pet_code));
        UnityEngine.Object obj = MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Character/Icon/Monster/Icon_" + IDConverter.GetStringID(m_PresentTeam.pet_list[m_PetIndex].pet_code));
        m_RoleImage.sprite = ((GameObject)obj)?.GetComponent<Image>().sprite;
        CharacterParameter characterParam = MonoSingleton<DataCenter>.Instance.GetCharacterParam(IDConverter.GetStringID(m_PresentTeam.pet_list[m_PetIndex].pet_code));
        // Base values are copied field by field from the data center entry for this pet.
        m_CharacterParam.m_HealthPoint = characterParam.m_HealthPoint;
        m_CharacterParam.m_AttackPoint = characterParam.m_AttackPoint;
        m_CharacterParam.m_SpeedPoint = characterParam.m_SpeedPoint;
        m_CharacterParam.m_BindHeroID = characterParam.m_BindHeroID;
        m_CharacterParam.m_Rarity = characterParam.m_Rarity;
        // A cached entry from an earlier Initial overrides only hp and atk. Speed, bind hero and
        // rarity stay at the base data values.
        if (m_UITeamEditPanel.m_CharacterParamDic.Count > 0 && m_UITeamEditPanel.m_CharacterParamDic.ContainsKey(m_PresentTeam.pet_list[m_PetIndex].pet_code))
        {
            m_CharacterParam.m_HealthPoint = m_UITeamEditPanel.m_CharacterParamDic[m_PresentTeam.pet_list[m_PetIndex].pet_code].m_HealthPoint;
            m_CharacterParam.m_AttackPoint = m_UITeamEditPanel.m_CharacterParamDic[m_PresentTeam.pet_list[m_PetIndex].pet_code].m_AttackPoint;
        }
        else
        {
            UICharacterParam uICharacterParam = new UICharacterParam();
            string stringID = IDConverter.GetStringID(m_PresentTeam.pet_list[m_PetIndex].pet_code);
            Character component = (MonoSingleton<ResourceManager>.Instance.LoadAsset("Character/" + stringID + ".asset") as GameObject).GetComponent<Character>();
            // With the function off, stats stay at base values but are still cached below.
            if (!MonoSingleton<DataTable>.Instance.GetOZGameSetting().isFunctionEnabled(OZGameSetting.FunctionVersionControl.AdvancedSkill))
            {
                DebugTool.Log("[UIRoleData]突破功能未開啟.", this);
            }
            else
            {
                OZGameSetting.BuffLevel buffLevel = MonoSingleton<DataTable>.Instance.GetOZGameSetting().rarityBuffLevelSetting[characterParam.m_Rarity];
                // A negative result means no bonus level has been reached, so no bonus is added.
                int currentBuffLevelAlt = buffLevel.GetCurrentBuffLevelAlt(m_PresentTeam.pet_list[m_PetIndex].cumulative_number + 1);
                if (currentBuffLevelAlt >= 0)
                {
                    int num = 0;
                    int num2 = 0;
                    System.Collections.Generic.List<AbilitySetting> list = new System.Collections.Generic.List<AbilitySetting>();
                    // Takes entries 0 through currentBuffLevelAlt inclusive, capped by the list
                    // length. For example, level 2 with five entries sums the hp and atk of
                    // entries 0, 1 and 2, while level 2 with two entries sums only those two.
                    for (int i = 0; i <= currentBuffLevelAlt && i < component.advancedSetting.Count; i++)
                    {
                        list.Add(component.advancedSetting[i]);
                    }
                    for (int j = 0; j < list.Count; j++)
                    {
                        num += list[j].hp;
                        num2 += list[j].atk;
                    }
                    m_CharacterParam.m_HealthPoint += num;
                    m_CharacterParam.m_AttackPoint += num2;
                }
            }
            SkillBase[] mNormalSkillAry = component.m_NormalSkillAry;
            // The first normal skill that has an icon mapping becomes the shown skill. If none has
            // one, m_SkillID keeps its default and the buff icon stays hidden.
            foreach (SkillBase skillBase in mNormalSkillAry)
            {
                if (m_UITeamEditPanel.m_SkillIconMapping[skillBase.m_ID] != null)
                {
                    uICharacterParam.m_SkillID = skillBase.m_ID;
                    break;
                }
            }
            uICharacterParam.m_HealthPoint = m_CharacterParam.m_HealthPoint;
            uICharacterParam.m_AttackPoint = m_CharacterParam.m_AttackPoint;
            uICharacterParam.m_SpeedPoint = m_CharacterParam.m_SpeedPoint;
            uICharacterParam.m_BindHeroID = m_CharacterParam.m_BindHeroID;
            uICharacterParam.m_Rarity = m_CharacterParam.m_Rarity;
            // This branch runs only when the pet code is absent, so Add meets no duplicate key,
            // and later calls take the cached branch.
            m_UITeamEditPanel.m_CharacterParamDic.Add(m_PresentTeam.pet_list[m_PetIndex].pet_code, uICharacterParam);
        }
        LanguageParser.GetCurrentFont(m_RoleHealthPoint);
        m_RoleHealthPoint.text = m_CharacterParam.m_HealthPoint.ToString();
        LanguageParser.GetCurrentFont(m_RoleAtkPoint);
        m_RoleAtkPoint.text = m_CharacterParam.m_AttackPoint.ToString();
        LanguageParser.GetCurrentFont(m_RoleSpeedPoint);
        m_RoleSpeedPoint.text = m_CharacterParam.m_SpeedPoint;
        // By this point the dictionary holds an entry for this pet from one of the two branches.
        SkillID skillID = m_UITeamEditPanel.m_CharacterParamDic[m_PresentTeam.pet_list[m_PetIndex].pet_code].m_SkillID;
        // Hidden first so the icon appears only for a nonzero, mapped skill.
        m_BuffIconImage.transform.gameObject.SetActive(false);
        if (skillID != 0 && m_UITeamEditPanel.m_SkillIconMapping[skillID] != null)
        {
            m_BuffIconImage.sprite = m_UITeamEditPanel.m_SkillIconMapping[skillID];
            m_BuffIconImage.transform.gameObject.SetActive(true);
        }
        m_PanelButton.enabled = false;
    }

    public void ShowCharacterInfo()
    {
        // Set before opening so the release that follows this long press does not also open the
        // role book.
        m_isOpenRoleInfo = true;
        MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMonsterRoleDataPanel.OpenPage(m_PresentTeam.pet_list[m_PetIndex], null);
        MonoSingleton<AudioManager>.Instance.PlayFlowSE(15);
    }

    public void OpenCharacterBook()
    {
        // Only runs if no long press opened the info. It records this panel and its enclosing
        // UITeamEditInfoPanelList on the edit panel as the current ones.
        if (!m_isOpenRoleInfo)
        {
            m_UITeamEditPanel.OpenRoleBookWindow(m_PetIndex);
            m_UITeamEditPanel.m_CurrentEditInfoPanel = this;
            m_UITeamEditPanel.m_CurrentEditInfoTeamList = GetComponentInParent<UITeamEditInfoPanelList>();
        }
    }

    public void RefreshCharacterInfo(int _PetCode, Image _Image)
    {
        // _PetCode must already have a cached entry. The sprite is taken from the passed image
        // rather than reloaded.
        UICharacterParam uICharacterParam = m_UITeamEditPanel.m_CharacterParamDic[_PetCode];
        m_RoleImage.sprite = _Image.sprite;
        m_RoleHealthPoint.text = uICharacterParam.m_HealthPoint.ToString();
        m_RoleAtkPoint.text = uICharacterParam.m_AttackPoint.ToString();
        m_RoleSpeedPoint.text = uICharacterParam.m_SpeedPoint;
        SkillID skillID = m_UITeamEditPanel.m_CharacterParamDic[_PetCode].m_SkillID;
        m_BuffIconImage.transform.gameObject.SetActive(false);
        if (skillID != 0)
        {
            m_BuffIconImage.sprite = m_UITeamEditPanel.m_SkillIconMapping[skillID];
            m_BuffIconImage.transform.gameObject.SetActive(true);
        }
        m_ChangeAnimator.SetTrigger("Btn_Change");
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Each new press restarts the timer and clears the long-press flag.
        m_isDown = true;
        m_isOpenRoleInfo = false;
        m_PressTime = 0f;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Releasing before the delay cancels the hold without opening the page.
        m_isDown = false;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Dragging off the panel cancels the hold the same way a release does.
        m_isDown = false;
    }
}
