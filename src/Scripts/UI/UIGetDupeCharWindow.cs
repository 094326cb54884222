/*
 * Fills both texts from a gacha result and plays the window's in animation. On close it plays the
 * out animation and runs the callback stored by Initial.
 */
using System;
using Packet;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 扭蛋抽到已擁有的寵物時顯示的視窗 (累積數量).
/// </summary>
public class UIGetDupeCharWindow : MonoBehaviour
{
	[Header("Editor Ref.")]
	public Animator m_WindowAnimatorComponent;

	public Text m_CharacterNameTextComponent;

	public Text m_CumulativeNumberTextComponent;

	private Action m_CheckFinishedAction;

	public void Initial(GashaponRes _gachaResultData, Action _checkFinishedAction)
	{
		m_CheckFinishedAction = _checkFinishedAction;
		LanguageParser.GetCurrentFont(m_CharacterNameTextComponent);
		m_CharacterNameTextComponent.text = LanguageParser.GetCharacterData(IDConverter.GetStringID(_gachaResultData.gashapon_code))[0];
		m_CumulativeNumberTextComponent.text = "x" + _gachaResultData.gashapon_pet.cumulative_number;
		m_WindowAnimatorComponent.SetBool("InOut", true);
	}

	public void CloseWindow()
	{
		m_WindowAnimatorComponent.SetBool("InOut", false);
		// The callback runs right after the out animation is requested, not when it ends. If
		// Initial was never called, no callback runs.
		if (m_CheckFinishedAction != null)
		{
			m_CheckFinishedAction();
		}
	}
}
