/*
 * Shows one monster entry in a team-edit selection list and handles presses on it. Initial takes
 * the role data panel and camera from the lobby, then builds the stats before the icons. The order
 * matters because InitialCharacterImage reads the entry that InitialMonsterInfo stores in the team
 * edit panel's m_CharacterParamDic, keyed by pet_code. A later button with the same pet_code
 * reuses that cached entry instead of computing it again. Pointer events drive a long-press timer
 * in Update that opens the role data page, while RefreshChangeMonster handles a normal selection.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIMonsterEditButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
	[Header("Runtime Ref.")]
	public Camera m_UICamera;
	public UIRoleData m_UIMonsterRoleData;
	/// <summary>
	/// Owned pet record: its pet_code keys the parameter cache and the asset paths, and its
	/// cumulative_number sets the breakthrough level.
	/// </summary>
	public Packet.UserPet m_CharacterData;
	/// <summary>
	/// Must be assigned before Initial, because InitialMonsterInfo writes into this existing object
	/// rather than creating one.
	/// </summary>
	public CharacterParameter m_CharacterParam;
	public UISelectMonsterWindow m_UISelectMonsterWindow;
	public UITeamEditPanel m_UITeamEditPanel;
	public SkillID m_SkillID;

	[Header("Editor Ref.")]
	public Image m_MonsterImage;
	public Image m_BindHeroImage;
	public GameObject m_SelectLableObj;
	public GameObject m_NewCharacterLabel;
	public GameObject[] m_StarObjAry;
	public GameObject m_StarLableObj;
	public Text m_AttackTextObj;
	public Text m_SpeedTextObj;
	public Text m_HealthTextObj;

	[Header("Editor Param.")]
	public float m_Delay = 0.5f;
	private float m_PressTime;
	private bool m_isDown;
	private bool m_isOpenRoleInfo;

	private void Update()
	{
		// Time only builds up between OnPointerDown and the next pointer up or exit, so releasing
		// or dragging off before m_Delay cancels the long press.
		if(m_isDown)
		{
			m_PressTime += Time.deltaTime;
			if(m_PressTime >= m_Delay)
			{
				m_PressTime = 0.0f;
				// Clearing m_isDown makes the page open once per press, even while the pointer is
				// still held.
				m_isDown = false;
				MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMonsterRoleDataPanel.OpenPage(m_CharacterData, null);
				MonoSingleton<AudioManager>.Instance.PlayFlowSE(Ref.SEKind.UI_POSITIVE);
			}
		}
	}

	public void Initial()
	{
		if(MonoSingleton<UIManager>.Instance.m_UILobby != null)
		{
			m_UIMonsterRoleData = MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMonsterRoleDataPanel;
			m_UICamera = MonoSingleton<UIManager>.Instance.m_UILobby.m_UICamera;
		}
		InitialMonsterInfo();
		InitialCharacterImage();
	}

	private void InitialMonsterInfo()
	{
		// Start from the base table values; speed, bound hero and rarity always come from here,
		// while HP and attack may be replaced below.
		CharacterParameter charParam = MonoSingleton<DataCenter>.Instance.GetCharacterParam(m_CharacterData.pet_code);
		m_CharacterParam.m_HealthPoint = charParam.m_HealthPoint;
		m_CharacterParam.m_AttackPoint = charParam.m_AttackPoint;
		m_CharacterParam.m_SpeedPoint = charParam.m_SpeedPoint;
		m_CharacterParam.m_BindHeroID = charParam.m_BindHeroID;
		m_CharacterParam.m_Rarity = charParam.m_Rarity;
		// A cached entry already holds the breakthrough-adjusted HP and attack and the chosen
		// skill, so those are reused instead of loading the character asset again.
		if(m_UITeamEditPanel.m_CharacterParamDic.Count > 0 && m_UITeamEditPanel.m_CharacterParamDic.ContainsKey(m_CharacterData.pet_code))
		{
			m_CharacterParam.m_HealthPoint = m_UITeamEditPanel.m_CharacterParamDic[m_CharacterData.pet_code].m_HealthPoint;
			m_CharacterParam.m_AttackPoint = m_UITeamEditPanel.m_CharacterParamDic[m_CharacterData.pet_code].m_AttackPoint;
			m_SkillID = m_UITeamEditPanel.m_CharacterParamDic[m_CharacterData.pet_code].m_SkillID;
		}
		else
		{
			UICharacterParam obj = new UICharacterParam();
			string strCharId = IDConverter.GetStringID(m_CharacterData.pet_code);
			string charPrePath = "Character/" + strCharId + ".asset";
			GameObject charPrefab = MonoSingleton<ResourceManager>.Instance.LoadAsset(charPrePath) as GameObject;
			Character _char = charPrefab.GetComponent<Character>();

			if (!MonoSingleton<DataTable>.Instance.GetOZGameSetting().isFunctionEnabled(OZGameSetting.FunctionVersionControl.AdvancedSkill))
			{
				DebugTool.Log("[UIRoleData]突破功能未開啟.", this);
			}
			else
			{
				int rarity = charParam.m_Rarity;
				var buffLevelSetting = MonoSingleton<DataTable>.Instance.GetOZGameSetting().rarityBuffLevelSetting[rarity];
				// The owned count is cumulative_number plus one, so a cumulative_number of 2 looks
				// up the level for 3 copies; a negative level means no breakthrough bonus.
				int curPetCount = m_CharacterData.cumulative_number + 1;
				int breakLvAlt = buffLevelSetting.GetCurrentBuffLevelAlt(curPetCount);
				if (breakLvAlt >= 0)
				{
					int temp = 0;
					int temp2 = 0;
		            var currentLvlList = new List<AbilitySetting>();

		            // Levels 0 through breakLvAlt are included, capped at the asset's
		            // advancedSetting count; with breakLvAlt 1 and hp bonuses 10, 20 and 30, HP
		            // gains 10 + 20 = 30.
		            for (int iLvl = 0; iLvl <= breakLvAlt && iLvl < _char.advancedSetting.Count; iLvl++)
		            {
		                currentLvlList.Add(_char.advancedSetting[iLvl]);
		            }
		            for (int iLvl = 0; iLvl < currentLvlList.Count; iLvl++)
					{
						temp += currentLvlList[iLvl].hp;
						temp2 += currentLvlList[iLvl].atk;
					}
					m_CharacterParam.m_HealthPoint += temp;
					m_CharacterParam.m_AttackPoint += temp2;
					DebugTool.Log("(UIMonsterEditButton) 取得突破等級: " + breakLvAlt + ", by寵物數量: " + curPetCount + " ", this);
				}
			}
            // The skill is the first normal skill that has an icon mapped in the panel; if none
            // has one, it stays None.
            m_SkillID = SkillID.None;
			foreach(SkillBase element in _char.m_NormalSkillAry)
			{
				if(m_UITeamEditPanel.m_SkillIconMapping[element.m_ID] != null)
				{
					m_SkillID = element.m_ID;
					obj.m_SkillID = element.m_ID;
					break;
				}
			}
			obj.m_HealthPoint = m_CharacterParam.m_HealthPoint;
			obj.m_AttackPoint = m_CharacterParam.m_AttackPoint;
			obj.m_SpeedPoint = m_CharacterParam.m_SpeedPoint;
			obj.m_BindHeroID = m_CharacterParam.m_BindHeroID;
			obj.m_Rarity = m_CharacterParam.m_Rarity;
			// The cached entry is what InitialCharacterImage and later buttons for this pet_code
			// read.
			m_UITeamEditPanel.m_CharacterParamDic.Add(m_CharacterData.pet_code, obj);
		}
		// Stars are lit from index 1 up to the rarity, so rarity 3 activates elements 1, 2 and 3;
		// element 0 is not touched, and empty slots are skipped.
		for(int index = 1;index <= charParam.m_Rarity;++index)
		{
			if(m_StarObjAry[index])
				m_StarObjAry[index].SetActive(true);
		}
		m_AttackTextObj.text = m_CharacterParam.m_AttackPoint.ToString();
		m_SpeedTextObj.text = m_CharacterParam.m_SpeedPoint.ToString();
		m_HealthTextObj.text = m_CharacterParam.m_HealthPoint.ToString();
	}

	/// <summary>
	/// Everything is hidden first, then only the label for the sort key is shown; date and rarity
	/// sorting both show stars, and any other sort type leaves all four hidden.
	/// </summary>
	public void RefreshMonsterInfo(UIFilterWindow.SortTypeEnumList _SortType)
	{
		m_StarLableObj.SetActive(false);
		m_AttackTextObj.gameObject.SetActive(false);
		m_SpeedTextObj.gameObject.SetActive(false);
		m_HealthTextObj.gameObject.SetActive(false);
		switch(_SortType)
		{
			case UIFilterWindow.SortTypeEnumList.ObtainDate:
			{
				m_StarLableObj.SetActive(true);
			}
			break;
			case UIFilterWindow.SortTypeEnumList.Rarity:
			{
				m_StarLableObj.SetActive(true);
			}
			break;
			case UIFilterWindow.SortTypeEnumList.HP:
			{
				m_HealthTextObj.gameObject.SetActive(true);
			}
			break;
			case UIFilterWindow.SortTypeEnumList.AtkPoint:
			{
				m_AttackTextObj.gameObject.SetActive(true);	
			}
			break;
			case UIFilterWindow.SortTypeEnumList.SpdPoint:
			{
				m_SpeedTextObj.gameObject.SetActive(true);
			}
			break;
		}
	}

	private void InitialCharacterImage()
	{
		UICharacterParam param = m_UITeamEditPanel.m_CharacterParamDic[m_CharacterData.pet_code];
		// The bound hero ID "Common" hides the badge's parent; any other ID must have a two-digit
		// number at zero-based positions 3 and 4, which is parsed as the index into m_HeroIcon.
		if(param.m_BindHeroID == "Common")
		{
			m_BindHeroImage.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			m_BindHeroImage.sprite = MonoSingleton<UIManager>.Instance.m_UILobby.m_UITeamEditPanel.m_HeroIcon[int.Parse(param.m_BindHeroID.Substring(3, 2))];
			m_BindHeroImage.transform.parent.gameObject.SetActive(true);
		}

		GameObject obj = MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Character/Icon/Monster/Icon_" + IDConverter.GetStringID(m_CharacterData.pet_code)) as GameObject;
		// The icon asset is a prefab whose Image sprite is copied; if loading returns nothing, the
		// sprite is cleared.
		m_MonsterImage.sprite = obj ? obj.GetComponent<Image>().sprite : null;
	}

	public void InitialStates()
	{
		m_NewCharacterLabel.SetActive(false);
		// A pet in the local new-character list gets the New label and is added once to the
		// panel's m_CheckPetList.
		if(MonoSingleton<Player>.Instance.m_LocalData.m_NewCharacterIDList != null 
			&& MonoSingleton<Player>.Instance.m_LocalData.m_NewCharacterIDList.Exists(x => x == m_CharacterData.pet_code))
		{
			m_NewCharacterLabel.SetActive(true);
			if(!MonoSingleton<UIManager>.Instance.m_UILobby.m_UITeamEditPanel.m_CheckPetList.Exists(x => x == m_CharacterData.pet_code))
			{
				MonoSingleton<UIManager>.Instance.m_UILobby.m_UITeamEditPanel.m_CheckPetList.Add(m_CharacterData.pet_code);
			}
		}
	}

	public void RefreshChangeMonster()
	{
		// Selection only goes through while m_isOpenRoleInfo is false and the Button is
		// interactable; it then hands the pet to the select window and replaces the New label with
		// the selected label.
		if(!m_isOpenRoleInfo)
		{
			if(GetComponent<Button>().interactable)
			{
				m_UISelectMonsterWindow.RefreshChangeMonster(m_CharacterData.pet_code, m_MonsterImage);
				m_NewCharacterLabel.SetActive(false);
				m_SelectLableObj.SetActive(true);
				MonoSingleton<AudioManager>.Instance.PlayFlowSE(Ref.SEKind.UI_POSITIVE);
			}
		}
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		// Each press restarts the long-press timer from zero.
		m_isDown = true;
		m_isOpenRoleInfo = false;
		m_PressTime = 0;
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		m_isDown = false;
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		m_isDown = false;
	}
}
