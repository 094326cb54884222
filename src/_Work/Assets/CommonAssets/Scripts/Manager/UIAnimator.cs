/*
 * Caches the sibling Animator in m_Animator, both when reset in the editor and again at Start.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class UIAnimator : MonoBehaviour
{
	public Animator m_Animator;

	void Reset()
	{
		m_Animator = this.gameObject.GetComponent<Animator>();
	}

	void Start ()
	{
		m_Animator	= this.gameObject.GetComponent<Animator>();
	}
}
