/*
 * Event-argument types that each carry a fixed set of public fields for one game or network
 * notification, such as enemy phase, attack, item use, dice, skill, login or echo results. None
 * holds logic: whoever raises the event fills the fields and handlers read them, so field names
 * and types are the whole contract between both sides.
 */
using UnityEngine;
using System;

public class OnRequestEnemyPhaseSuccessArgs : System.EventArgs
{
    public int m_EnemyPhaseIndex;
}

public class OnGetEnemyAttackArgs : System.EventArgs
{
    public int m_AttackPoint;
}

public class OnGetEnemyUseItemArgs : System.EventArgs
{
    public int m_ItemID;
    public int m_ItemType;
    public int m_EffectValue;
}

public class OnGetEnemyDiscoverOrbArgs : System.EventArgs
{
    public int m_OrbID;
}

public class OnRequestDiceSuccessArgs : System.EventArgs
{
    public int m_DiceNum;
}

/// <summary>
/// Carries no data; handlers react only to the event being raised.
/// </summary>
public class OnRequestSingleGameSuccessArgs : System.EventArgs
{

}

public class OnEnemyJoinGameArgs : System.EventArgs
{
    /// <summary>
    /// Holds one string per character entry rather than an integer index, unlike the skill argument
    /// classes.
    /// </summary>
    public string[] m_CharacterIndex;
    public string m_EnemyName;
    public string m_EnemySNSID;
}

public class OnGetDiceArgs : System.EventArgs
{
    public int m_DiceNum;
    public int m_DiceType;
}

public class OnGetLoginRespArgs : System.EventArgs
{
    public Int32 Status;
}

public class OnGetEnemyPhaseResponseArgs : System.EventArgs
{
    public Int32 PhaseIndex;
}

public class OnGetEnemyPhaseIndexArgs : System.EventArgs
{
    public Int32 PhaseIndex;
}

public class OnGetSkillActiveArgs : System.EventArgs
{
    public int m_CharacterIndex;
    public int m_SkillIndex;
    public float m_AdditionalRate;
}

public class OnGetSkillRequestArgs : System.EventArgs
{
    public int m_CharacterIndex;
    public int m_SkillIndex;
}

public class OnGetSkillResponseArgs : System.EventArgs
{
    public bool m_IsSkillActive;
    public int m_RandomFactor;
}

public class OnGetGameStartRespArgs : System.EventArgs
{
    public int m_StartOrder;
}

public class OnGetGameValueArgs : System.EventArgs
{
    public int m_PlayerHealthPoint;
    public int m_PlayerActionPoint;
    public int m_EnemyHealthPoint;
    public int m_EnemyActionPoint;
    public int[] m_OrbState;
}

public class OnGetRatioResponseArgs : System.EventArgs
{
    public int UserID;
    public int RatioNum;
}

/// <summary>
/// Like the single-game class, carries no payload.
/// </summary>
public class OnRcvRankRespArgs : System.EventArgs
{
}

public class OnGetEchoArgs : System.EventArgs
{
    public long EchoTimes;
}
