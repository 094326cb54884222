/*
 * Declares an empty SkillSystem class with no members.
 */
using UnityEngine;

public class SkillSystem
{
}
