/*
 * Shows a short confirm dialog whose text and callback come from Initial; it animates in with
 * Page_In and out with Page_Out. Both Confirm and CloseInfo wait for the Idle state, turn off the
 * loading UI's raycaster and destroy the object, but only Confirm runs the callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIRcvEmeraldInfo : MonoBehaviour
{
	[Header("Runtime Ref.")]
	public System.Action userConfirmAction;

	[Header("Editor Ref.")]
	public RectTransform rectTransform;
	public Animator infoAnimator;
	public Text infoTextComponent;
	public Button infoOKButtonComponent, infoCloseButtonComponent;

	public void Initial(string _text, System.Action _userConfirmAction)
	{
		userConfirmAction = _userConfirmAction;
		LanguageParser.GetCurrentFont(infoTextComponent);
		infoTextComponent.text = _text;
	}

	void Start()
	{
		infoAnimator.SetTrigger("Page_In");
	}

	void Update()
	{
		// Escape closes the dialog only after the current animation has played past its end and no
		// transition is running.
		if(IsAnimatorStateReady() && MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape())
		{
			CloseInfo();
		}
	}

	void ShowInfo()
	{
	}

	public void Confirm()
	{
		infoAnimator.SetTrigger("Page_Out");
		StartCoroutine(DestroyWindow(true));
	}

	public void CloseInfo()
	{
		infoAnimator.SetTrigger("Page_Out");
		StartCoroutine(DestroyWindow(false));
	}

	IEnumerator DestroyWindow(bool _confirm)
	{
		while (!infoAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
		{
			yield return null;
		}

		MonoSingleton<UIManager>.Instance.m_UILoading.m_GraphicRaycaster.enabled = false;

		if (userConfirmAction != null & _confirm)
		{
			userConfirmAction();
		}

		Destroy(gameObject);
	}

	public bool IsAnimatorStateReady()
	{
		if (infoAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f && !infoAnimator.IsInTransition(0))
		{
			return true;
		}
		return false;
	}
}
