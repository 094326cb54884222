/*
 * Base component for skill triggers, carrying one public Triggered flag.
 */
using UnityEngine;

public class SkillTriggerBase : MonoBehaviour
{
    public bool Triggered;
}
