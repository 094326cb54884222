/*
 * Holds editor references for a prize icon: clear, coin and diamond objects, amount texts and
 * stage-number text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPrizeIcon : MonoBehaviour
{
	[Header("Editor Ref.")]
	public GameObject 	m_ClearObj;
	public GameObject 	m_CoinObj;
	public GameObject 	m_DiamondObj;
	public Text 		m_CoinAmountText;
	public Text 		m_DiamondAmountText;
	public Text 		m_StageNoText;
}
