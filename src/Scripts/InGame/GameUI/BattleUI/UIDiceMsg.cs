/*
 * Shows or hides a dice message and pops a number through hashed Animator parameters.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDiceMsg : MonoBehaviour {

	public Animator m_Animator;
	public UnityEngine.UI.Text m_APText;

	int m_MsgHash;
	int m_NumHash;

	void Start () {
		m_MsgHash = Animator.StringToHash("Msg");
		m_NumHash = Animator.StringToHash("Num");
	}

	public void ThrowShow(bool isShow)
    {
		m_Animator.SetBool (m_MsgHash, isShow);
	}

	public void NumShow(int value)
    {
		// The value gets a plus prefix, so 3 shows as +3.
		m_APText.text = "+" + value;
		m_Animator.SetTrigger (m_NumHash);
	}
}
