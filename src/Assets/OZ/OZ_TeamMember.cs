/*
 * Serializable wrapper holding a list of SubCharacter team members.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class TeamMember
{
	public List<SubCharacter> TeamMemberList				= new List<SubCharacter>();
}
