/*
 * Stores an HP bar value, reset to 1 on Start, and writes it to this object's Animator as the
 * RedSide float.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBG_Show : MonoBehaviour {
	public Animator m_BGShowAnimator;
	public Slider m_HPSlider;
	public float m_HPBarValue;
	public GameObject m_HPBar;

	void Start () {
		m_HPBarValue = 1.0f;
		m_BGShowAnimator = gameObject.GetComponent<Animator>();
	}

	void Update () {
	}

	void RefreshRedSide()
	{
		m_BGShowAnimator.SetFloat("RedSide", m_HPBarValue);
    }
}
