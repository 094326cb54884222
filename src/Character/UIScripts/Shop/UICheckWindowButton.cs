/*
 * Button that runs the callback assigned by UICheckWindow.ShowCheckWindow.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICheckWindowButton : MonoBehaviour
{
	public delegate void ConfirmAction();

	public Text m_TextComponent;

	public ConfirmAction myConfirmAction;

	public void ClickButton()
	{
		// Expects myConfirmAction to have been set before the click.
		myConfirmAction();
	}
}
