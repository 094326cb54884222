/*
 * Reveals one gacha result inside the multi-draw window. Initial stores the server result; for
 * results whose code divided by 100000 is 2, it also looks up the character parameter whose rarity
 * sets the capsule sprite, frame color and gold effect on enable. OpenIcon plays the reveal
 * animation, and a coroutine waits for the CheckPoint state, swaps in the real icon and may open
 * the single-character or duplicate window. Every branch ends in AfterCheckAction, which opens the
 * next active icon or, at the end of the chain, shows the end buttons, so icons reveal strictly
 * one after another.
 */
using System;
using System.Collections;
using Packet;
using UnityEngine;
using UnityEngine.UI;

public class UIGetCharacterIcon : MonoBehaviour
{
	[Header("Runtime Ref.")]
	public GashaponRes gachaResultData;

	public CharacterParameter gachaResultParam;

	[Header("Editor Ref.")]
	public Image m_CharacterImageComponent;

	public Animator m_WindowAnimatorComponent;

	public Image m_FrameImageComponent;

	[Space(10f)]
	public UIGetCharacterIcon m_NextCharacterIcon;

	public UIGetCharacterWindow m_UIGetCharacterWindow;

	public UIGetDupeCharWindow uiGetDupeCharWindow;

	public UIGetMultipleCharacterWindow m_UIGetMultipleCharacterWindow;

	[Space(10f)]
	public Sprite[] capsuleSpriteRarityArray;

	[Header("Editor Param.")]
	public Color[] frameColorRarityArray;

	public void Initial(GashaponRes _gachaResultData)
	{
		gachaResultData = _gachaResultData;
		InitialParam();
	}

	private void InitialParam()
	{
		// A null result leaves gachaResultParam as it was; only non-null results overwrite it,
		// with null for codes outside category 2.
		if (gachaResultData != null)
		{
			// Integer division keeps the leading category digit: a code of 212345 gives 2.
			if (gachaResultData.gashapon_code / 100000 == 2)
			{
				gachaResultParam = MonoSingleton<DataCenter>.Instance.GetCharacterParam(gachaResultData.gashapon_pet.pet_code);
			}
			else
			{
				gachaResultParam = null;
			}
		}
	}

	private void OnEnable()
	{
		// All three read gachaResultParam, so Initial has to run before the icon is enabled; the
		// multi-draw window calls Initial before SetActive.
		SetCapsule();
		SetFrameColor();
		CheckGoldEff();
	}

	private void SetCapsule()
	{
		int num = 0;
		// Rarity indexes the arrays directly, with index 0 when there is no parameter; an index
		// past the array end throws inside the try and leaves the current value.
		num = ((gachaResultParam != null) ? gachaResultParam.m_Rarity : 0);
		try
		{
			m_CharacterImageComponent.sprite = capsuleSpriteRarityArray[num];
		}
		catch (Exception)
		{
		}
	}

	private void SetFrameColor()
	{
		int num = 0;
		num = ((gachaResultParam != null) ? gachaResultParam.m_Rarity : 0);
		try
		{
			m_FrameImageComponent.color = frameColorRarityArray[num];
		}
		catch (Exception)
		{
		}
	}

	private void CheckGoldEff()
	{
		if (gachaResultParam != null)
		{
			// Rarity 5 and above sets the gold trigger; every other case resets it so a trigger
			// left from an earlier result does not fire.
			if (gachaResultParam.m_Rarity >= 5)
			{
				m_WindowAnimatorComponent.SetTrigger("Gold Eff On");
			}
			else
			{
				m_WindowAnimatorComponent.ResetTrigger("Gold Eff On");
			}
		}
		else
		{
			m_WindowAnimatorComponent.ResetTrigger("Gold Eff On");
		}
	}

	private IEnumerator WaitCheckPointCoroutine()
	{
		// Polls once per frame until layer 0 reaches the state named CheckPoint, where the real
		// icon is swapped in.
		while (!m_WindowAnimatorComponent.GetCurrentAnimatorStateInfo(0).IsName("CheckPoint"))
		{
			yield return null;
		}
		ChangeImg();
		if (gachaResultData.gashapon_code / 100000 == 2)
		{
			// A cumulative_number below 1 opens the single-character window, with AfterCheckAction
			// as its finish callback.
			if (gachaResultData.gashapon_pet.cumulative_number < 1)
			{
				m_UIGetCharacterWindow.ShowWithCharacter(IDConverter.GetStringID(gachaResultData.gashapon_code), MonoSingleton<DataCenter>.Instance.GetCharacterParam(gachaResultData.gashapon_pet.pet_code).m_Rarity, AfterCheckAction);
			}
			else if (MonoSingleton<DataTable>.Instance.GetOZGameSetting().isFunctionEnabled(OZGameSetting.FunctionVersionControl.AdvancedSkill))
			{
				CharacterParameter characterParameter = MonoSingleton<DataCenter>.Instance.GetCharacterParam(gachaResultData.gashapon_pet.pet_code);
				OZGameSetting.BuffLevel petGrowth = MonoSingleton<DataTable>.Instance.GetOZGameSetting().rarityBuffLevelSetting[characterParameter.m_Rarity];

				// Duplicates below the rarity's maximum growth count, or with a nonzero transform
				// article, show the duplicate window; a maxed duplicate with no article skips it
				// only when isBuffTransformItemEnabled is on.
				if (gachaResultData.gashapon_pet.cumulative_number < petGrowth.GetMaxCount())
				{
					uiGetDupeCharWindow.Initial(gachaResultData, AfterCheckAction);
				}
				else if (gachaResultData.gashapon_transform.article_code != 0)
				{
					uiGetDupeCharWindow.Initial(gachaResultData, AfterCheckAction);
				}
				else if (MonoSingleton<DataTable>.Instance.GetOZGameSetting().isBuffTransformItemEnabled)
				{
					AfterCheckAction();
				}
				else
				{
					uiGetDupeCharWindow.Initial(gachaResultData, AfterCheckAction);
				}
			}
			else
			{
				AfterCheckAction();
			}
		}
		else
		{
			AfterCheckAction();
		}
	}

	private void ChangeImg()
	{
		string text = "";
		// An unmatched category leaves the prefix empty, so the path is just the string ID; a
		// failed load throws and is swallowed, keeping the capsule sprite.
		switch (gachaResultData.gashapon_code / 100000)
		{
		case 2:
			text = "UI/Character/Icon/Monster/Icon_";
			break;
		case 4:
			text = "UI/Item/Icon_";
			break;
		case 3:
			text = "UI/Dice/Icon_";
			break;
		case 7:
			text = "UI/Other/Icon_";
			break;
		}
		try
		{
			m_CharacterImageComponent.sprite = ((MonoSingleton<ResourceManager>.Instance.LoadAsset(text + IDConverter.GetStringID(gachaResultData.gashapon_code)) as GameObject).GetComponent<Image>().sprite as Sprite);
		}
		catch (Exception)
		{
		}
	}

	private void AfterCheckAction()
	{
		// An inactive next icon ends the chain, since the multi-draw window deactivates slots past
		// the result count.
		if (m_NextCharacterIcon != null && m_NextCharacterIcon.gameObject.activeSelf)
		{
			OpenNextIcon();
		}
		else
		{
			ShowEndButton();
		}
	}

	private void OpenNextIcon()
	{
		m_NextCharacterIcon.OpenIcon();
	}

	private void ShowEndButton()
	{
		if (!m_UIGetMultipleCharacterWindow.m_WindowAnimatorComponent.GetBool("Btn"))
		{
			m_UIGetMultipleCharacterWindow.m_WindowAnimatorComponent.SetBool("Btn", true);
		}
		// The Again button appears only when the tutorial is complete and none of the free, shop,
		// main or AD flags is set.
		m_UIGetMultipleCharacterWindow.m_AgainBtn.SetActive(MonoSingleton<Player>.Instance.m_TutorialProgress == TutorialProgress.TutorialProgressComplete && !m_UIGetMultipleCharacterWindow.m_isFreeGacha && !m_UIGetMultipleCharacterWindow.getCharacterFromShop && !m_UIGetMultipleCharacterWindow.getCharacterFromMain && !m_UIGetMultipleCharacterWindow.m_isADGacha);
	}

	public void OpenIcon()
	{
		m_WindowAnimatorComponent.SetTrigger("InOut");
		StartCoroutine(WaitCheckPointCoroutine());
	}

	public void ShowCharacterInfo()
	{
		// Taps act only after ShowEndButton has set Btn; only category 2 opens a page, for the
		// owned pet whose pet_code equals the result's gashapon_code.
		if (m_UIGetMultipleCharacterWindow != null && m_UIGetMultipleCharacterWindow.m_WindowAnimatorComponent.GetBool("Btn"))
		{
			switch (gachaResultData.gashapon_code / 100000)
			{
			case 2:
				MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMonsterRoleDataPanel.OpenPage(MonoSingleton<Player>.Instance.m_RemoteData.user_pet.Find((UserPet x) => x.pet_code == gachaResultData.gashapon_code));
				break;
			}
		}
	}
}
