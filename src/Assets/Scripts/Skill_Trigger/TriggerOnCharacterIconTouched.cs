/*
 * A skill trigger type that adds nothing to SkillTriggerBase.
 */
using UnityEngine;

public class TriggerOnCharacterIconTouched : SkillTriggerBase
{
}
