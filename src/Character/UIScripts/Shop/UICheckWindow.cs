/*
 * Shows a confirmation popup whose single button comes from one of three prefabs. Each call to
 * ShowCheckWindow first destroys the buttons left from the previous call. It then fills the common
 * or the important text, builds the button for the given CheckType, hands it the confirm callback
 * and plays the "Page_In" animation. HideCheckWindow only triggers "Page_Out".
 */
using UnityEngine;
using UnityEngine.UI;

public class UICheckWindow : MonoBehaviour
{
	public enum CheckType
	{
		Purchase_Coin,
		Purchase_Diamond,
		Confirm
	}

	public Animator m_WindowAnimator;

	public Text m_CommonTextComponent;

	public Text m_ImportantTextComponent;

	public Transform m_CheckButtonTransform;

	public UICheckWindowButton m_CheckConfirmButtonPrefab;

	public UICheckWindowButton m_CheckCoinButtonPrefab;

	public UICheckWindowButton m_CheckDiamondButtonPrefab;

	private void ReleaseCheckButton()
	{
		// Destroy is deferred until the end of the frame, so old buttons stay under the container
		// briefly alongside the new one.
		foreach (Transform item in m_CheckButtonTransform)
		{
			Object.Destroy(item.gameObject);
		}
	}

	public void ShowCheckWindow(string _Msg, bool _IsImportant, string _ButtonMsg, CheckType _CheckType, UICheckWindowButton.ConfirmAction _ConfirmAction)
	{
		ReleaseCheckButton();
		// Exactly one of the two text objects is visible, so the earlier style never lingers.
		if (_IsImportant)
		{
			m_CommonTextComponent.gameObject.SetActive(false);
			m_ImportantTextComponent.gameObject.SetActive(true);
			m_ImportantTextComponent.text = _Msg;
		}
		else
		{
			m_CommonTextComponent.gameObject.SetActive(true);
			m_ImportantTextComponent.gameObject.SetActive(false);
			m_CommonTextComponent.text = _Msg;
		}
		switch (_CheckType)
		{
		case CheckType.Confirm:
		{
			Transform confirmTransform = Object.Instantiate(m_CheckConfirmButtonPrefab, new Vector3(0f, 0f), Quaternion.identity).transform;
			// The prefab is spawned at the world origin, then reparented. Scale and local position
			// are reset so it sits at the container's centre at normal size.
			confirmTransform.SetParent(m_CheckButtonTransform);
			confirmTransform.localScale = Vector3.one;
			confirmTransform.localPosition = Vector2.zero;
			confirmTransform.GetComponent<UICheckWindowButton>().myConfirmAction = _ConfirmAction;
			break;
		}
		// Both purchase types also set the button label to _ButtonMsg; the Confirm button keeps
		// its prefab text.
		case CheckType.Purchase_Coin:
		{
			Transform transform = Object.Instantiate(m_CheckCoinButtonPrefab, new Vector3(0f, 0f), Quaternion.identity).transform;
			transform.SetParent(m_CheckButtonTransform);
			transform.localScale = Vector3.one;
			transform.localPosition = Vector2.zero;
			transform.GetComponent<UICheckWindowButton>().m_TextComponent.text = _ButtonMsg;
			transform.GetComponent<UICheckWindowButton>().myConfirmAction = _ConfirmAction;
			break;
		}
		case CheckType.Purchase_Diamond:
		{
			Transform transform2 = Object.Instantiate(m_CheckDiamondButtonPrefab, new Vector3(0f, 0f), Quaternion.identity).transform;
			transform2.SetParent(m_CheckButtonTransform);
			transform2.localScale = Vector3.one;
			transform2.localPosition = Vector2.zero;
			transform2.GetComponent<UICheckWindowButton>().m_TextComponent.text = _ButtonMsg;
			transform2.GetComponent<UICheckWindowButton>().myConfirmAction = _ConfirmAction;
			break;
		}
		}
		m_WindowAnimator.SetTrigger("Page_In");
	}

	public void HideCheckWindow()
	{
		m_WindowAnimator.SetTrigger("Page_Out");
	}
}
