/*
 * Fills one team card from m_PresentTeam: the captain and pet icons are loaded through
 * ResourceManager, and their sprites are copied into five image slots. The orb and dice sprites
 * come from the select panel's sprite dictionary, and the card's buttons forward to that panel and
 * to AudioManager. m_UISelectTeamPanel and m_PresentTeam must be assigned before Initial runs. The
 * loads return synchronously, so each finish action runs inside Initial, and the loading counter
 * is back at zero when Initial returns.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class UITeam : MonoBehaviour {
	[Header("Editor Ref")]
	public Image[] m_CharacterImageComponentAry;
	public Image m_OrbImageComponent;
	public Image m_DiceImageComponent;
	public Text m_DiceAmountComponent;
	public GameObject[] m_CharacterLoadingObjAry;
	public GameObject m_OrbLoadingObj;
	public GameObject m_DiceLoadingObj;

	[Header("Runtime Ref")]
	public UISelectTeamPanel m_UISelectTeamPanel;
	public Packet.team m_PresentTeam;

	/// <summary>
	/// Pending character icon loads; IsLoadingComplete reports true only when this is zero.
	/// </summary>
	private int m_LoadingCount;

	public void Initial() {
		m_LoadingCount = 0;

		// Every loading marker is shown first, and each finish action hides its own one once the
		// icon is set.
		for(int i = 0; i < m_CharacterLoadingObjAry.Length; i++) {
			if(m_CharacterLoadingObjAry[i]) {
				m_CharacterLoadingObjAry[i].SetActive(true);
			}
		}


		Object loadObj;
		// One count for each of the five icon loads (captain plus four pets); each character
		// finish action subtracts one.
		m_LoadingCount = 5;
		loadObj = MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Character/Icon/Hero/Icon_"+IDConverter.GetStringID(m_PresentTeam.captain));
		LoadHeroImageFinishAction(loadObj);

		if(m_PresentTeam != null) {
			// Pet icons come from pet_list entries 0 to 3 and fill image slots 1 to 4, after the
			// captain in slot 0.
			if(m_PresentTeam.pet_list.Count > 0) {
				loadObj = MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Character/Icon/Monster/Icon_"+IDConverter.GetStringID(m_PresentTeam.pet_list.ElementAtOrDefault(0).pet_code));
				LoadMonsterOneImageFinishAction(loadObj);

				loadObj = MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Character/Icon/Monster/Icon_"+IDConverter.GetStringID(m_PresentTeam.pet_list[1].pet_code));
				LoadMonsterTwoImageFinishAction(loadObj);

				loadObj = MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Character/Icon/Monster/Icon_"+IDConverter.GetStringID(m_PresentTeam.pet_list[2].pet_code));
				LoadMonsterThreeImageFinishAction(loadObj);

				loadObj = MonoSingleton<ResourceManager>.Instance.LoadAsset("UI/Character/Icon/Monster/Icon_"+IDConverter.GetStringID(m_PresentTeam.pet_list[3].pet_code));
				LoadMonsterFourImageFinishAction(loadObj);
			}
		}

		// When the dice ID string's second and third characters are not "00", the dice is checked
		// against the player's items. No matching item, or an amount of 0, resets dice_code to
		// 300001 on the team packet itself, so other holders of that packet see the change.
		if(IDConverter.GetStringID(m_PresentTeam.dice_code).Substring(1, 2) != "00") {
			int itemAmount = 0;
			if(MonoSingleton<Player>.Instance.m_RemoteData.user_item.Find(x => x.item_code == m_PresentTeam.dice_code) != null) {
				itemAmount = MonoSingleton<Player>.Instance.m_RemoteData.user_item.Find(x => x.item_code == m_PresentTeam.dice_code).item_amount;
			}
			if(itemAmount == 0) {
				m_PresentTeam.dice_code = 300001;
			}
		}
		// The sprites are looked up by item code, after the dice code may have been replaced
		// above.
		m_OrbImageComponent.sprite = m_UISelectTeamPanel.m_ItemSpriteDic.GetValueOrDefault(m_PresentTeam.bead_code);
		m_DiceImageComponent.sprite = m_UISelectTeamPanel.m_ItemSpriteDic.GetValueOrDefault(m_PresentTeam.dice_code);
		m_DiceAmountComponent?.gameObject.SetActive(false);
		// Forced to zero so the card reads as loaded after Initial, whatever the finish actions
		// subtracted.
		m_LoadingCount = 0;
	}

	/// <summary>
	/// Takes the sprite from the Image component on the loaded prefab's root and puts it in slot 0.
	/// The marker is hidden and the count is lowered even when nothing loaded, so a missing icon
	/// never leaves the card loading.
	/// </summary>
	private void LoadHeroImageFinishAction(Object _Obj) {
		if(_Obj && m_CharacterImageComponentAry[0]) {
			m_CharacterImageComponentAry[0].sprite = ((GameObject)_Obj).GetComponent<Image>().sprite;
		}
		if(m_CharacterLoadingObjAry[0]) {
			m_CharacterLoadingObjAry[0].SetActive(false);
		}
		m_LoadingCount--;
	}
	private void LoadMonsterOneImageFinishAction(Object _Obj) {
		if(_Obj && m_CharacterImageComponentAry[1]) {
			m_CharacterImageComponentAry[1].sprite = ((GameObject)_Obj).GetComponent<Image>().sprite;
		}
		if(m_CharacterLoadingObjAry[1]) {
			m_CharacterLoadingObjAry[1].SetActive(false);
		}
		m_LoadingCount--;
	}
	private void LoadMonsterTwoImageFinishAction(Object _Obj) {
		if(_Obj && m_CharacterImageComponentAry[2]) {
			m_CharacterImageComponentAry[2].sprite = ((GameObject)_Obj).GetComponent<Image>().sprite;
		}
		if(m_CharacterLoadingObjAry[2]) {
			m_CharacterLoadingObjAry[2].SetActive(false);
		}
		m_LoadingCount--;
	}
	private void LoadMonsterThreeImageFinishAction(Object _Obj) {
		if(_Obj && m_CharacterImageComponentAry[3]) {
			m_CharacterImageComponentAry[3].sprite = ((GameObject)_Obj).GetComponent<Image>().sprite;
		}
		if(m_CharacterLoadingObjAry[3]) {
			m_CharacterLoadingObjAry[3].SetActive(false);
		}
		m_LoadingCount--;
	}
	private void LoadMonsterFourImageFinishAction(Object _Obj) {
		if(_Obj && m_CharacterImageComponentAry[4]) {
			m_CharacterImageComponentAry[4].sprite = ((GameObject)_Obj).GetComponent<Image>().sprite;
		}
		if(m_CharacterLoadingObjAry[4]) {
			m_CharacterLoadingObjAry[4].SetActive(false);
		}
		m_LoadingCount--;
	}
	/// <summary>
	/// Unlike the character actions, the orb and dice actions leave m_LoadingCount unchanged.
	/// </summary>
	private void LoadOrbImageFinishAction(Object _Obj) {
		if(_Obj && m_OrbImageComponent) {
			m_OrbImageComponent.sprite = ((GameObject)_Obj).GetComponent<Image>().sprite;
		}
		if(m_OrbLoadingObj) {
			m_OrbLoadingObj.SetActive(false);
		}
	}
	private void LoadDiceImageFinishAction(Object _Obj) {
		if(_Obj && m_DiceImageComponent) {
			m_DiceImageComponent.sprite = ((GameObject)_Obj).GetComponent<Image>().sprite;
		}
		if(m_DiceLoadingObj) {
			m_DiceLoadingObj.SetActive(false);
		}
	}
    public void ShowChangeDiceWindow()
    {
        m_UISelectTeamPanel.ChangeDice();
    }
    public void ShowChangeOrbWindow()
    {
        m_UISelectTeamPanel.ChangeOrb();
    }
    /// <summary>
    /// Inspector indices start at 1, and AudioManager's start at 0, so an index of 1 plays flow
    /// sound 0.
    /// </summary>
    public void PlaySE(int _SEIndex)
    {
		MonoSingleton<AudioManager>.Instance.PlayFlowSE(_SEIndex - 1);
    }
	public bool IsLoadingComplete() {
		if(m_LoadingCount == 0) {
			return true;
		}
		return false;
	}
}
