/*
 * Serializable per-character stats, plus a ScriptableObject holding string keys and parameter
 * entries in two separate lists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class CharacterParameter
{
	public int m_Rarity;

	public int m_HealthPoint;

	public int m_AttackPoint;

	public string m_SpeedPoint;

	public string m_BindHeroID;
}

[System.Serializable]
public class CharacterParameterCollection : ScriptableObject
{
	/// <summary>
	/// Nothing here keeps the key list and the parameter list the same length or order.
	/// </summary>
	public List<string> m_CharacterParameterKeyList = new List<string>();

	public List<CharacterParameter> m_CharacterParameterList = new List<CharacterParameter>();
}
