/*
 * Stores the most recently chosen orb type as a plain integer field.
 */
using UnityEngine;

public class UIChangeOrb : MonoBehaviour
{
	public int m_SelectOrbType;

	public void ChangeOrb(int _OrbType)
	{
		m_SelectOrbType = _OrbType;
	}
}
