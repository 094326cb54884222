/*
 * Serializable data holder for one character's UI stats and skill, with no behaviour.
 */
using System;

[Serializable]
public class UICharacterParam
{
    public int m_Rarity;
    public int m_HealthPoint;
    public int m_AttackPoint;
    public string m_SpeedPoint;
    public string m_BindHeroID;
    public SkillID m_SkillID;
}
