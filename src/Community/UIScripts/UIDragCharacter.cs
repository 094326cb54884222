/*
 * Lists the names of items placed in the drag slots as one line of text.
 */
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIDragCharacter : MonoBehaviour, IHasChanged
{
	[SerializeField]
	private Transform m_Slots;

	[SerializeField]
	private Text m_CharacterText;

	private void Start()
	{
		HasChanged();
	}

	public void HasChanged()
	{
		StringBuilder sb = new StringBuilder();
		sb.Append(" - ");
		// The text is rewritten after each slot, so it ends with all filled slots. With no slots
		// the text is left unchanged.
		foreach (Transform slot in m_Slots)
		{
			GameObject item = slot.GetComponent<UIDragSlot>().m_Item;
			if ((bool)item)
			{
				sb.Append(item.name);
				sb.Append(" - ");
			}
			m_CharacterText.text = sb.ToString();
		}
	}
}
