/*
 * Shows a character icon in a UI Image and forwards sound-effect requests to the audio manager.
 * Start fills in the Image if none was assigned, so SetCharacterImage depends on it having run or
 * on an assigned Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICharacter : MonoBehaviour
{
	private UICharacterBox m_UICharacterBox;

	public Image m_CharacterImage;

	public string m_OriCharacterID;

	public string m_CharacterID;

	public int m_CharacterIndex;

	private void Start()
	{
		if (m_CharacterImage == null)
		{
			m_CharacterImage = base.gameObject.GetComponentInChildren<Image>();
		}
		m_UICharacterBox = base.gameObject.GetComponentInParent<UICharacterBox>();
	}

	public void SetCharacterImage(string _CharacterID, int _CharacterIndex)
	{
		// The unmodified ID is kept here because m_CharacterID may be rewritten below.
		m_OriCharacterID = _CharacterID;
		m_CharacterID = _CharacterID;
		m_CharacterIndex = _CharacterIndex;
		// IDs containing any of these five codes keep their name unchanged.
		if (!m_CharacterID.Contains("H0003") && !m_CharacterID.Contains("H0006") && !m_CharacterID.Contains("H0007") && !m_CharacterID.Contains("M0034") && !m_CharacterID.Contains("M0035"))
		{
			if (m_CharacterID.Contains("1001"))
			{
				// This drops four characters from index 5 and appends a suffix, so "M00011001"
				// becomes "M0001_S1"; IDs shorter than nine characters throw.
				m_CharacterID = m_CharacterID.Remove(5, 4);
				m_CharacterID += "_S1";
			}
			if (m_CharacterID.Contains("1002"))
			{
				m_CharacterID = m_CharacterID.Remove(5, 4);
				m_CharacterID += "_S2";
			}
			if (m_CharacterID.Contains("1003"))
			{
				m_CharacterID = m_CharacterID.Remove(5, 4);
				m_CharacterID += "_S3";
			}
		}
		m_CharacterImage.sprite = Resources.Load<Sprite>("UI/Character/Icon/Monster/Icon_" + m_CharacterID);
	}

	public void ClickCharacterButton()
	{
	}

	public void PlaySE(int _SEIndex)
	{
		// The audio manager's index is zero-based, so a 1 here plays entry 0.
		MonoSingleton<AudioManager>.Instance.PlayFlowSE(_SEIndex - 1);
	}
}
