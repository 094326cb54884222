/*
 * Serializable record of one game's ID, name, owner, orb type, main character ID and four sub
 * character IDs, and the owner's SNS ID, item and dice.
 */
using System;
using UnityEngine;

[Serializable]
public class GameInfomatioData
{
    public int m_ID;
    public string m_Name;
    public string m_Owner;
    public string m_OrbType;
    public string m_MainCharacterID;
    public string m_SubCharacterIDOne;    
    public string m_SubCharacterIDTwo;
    public string m_SubCharacterIDThr;
    public string m_SubCharacterIDFou;
    public string m_OwnerSnsID;
    public string m_OwnerItem;
    public string m_OwnerDice;
}
