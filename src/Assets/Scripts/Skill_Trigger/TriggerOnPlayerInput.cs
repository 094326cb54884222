/*
 * Skill trigger whose Triggered flag is cleared in Start and set by any player-input event.
 */
using UnityEngine;

public class TriggerOnPlayerInput : SkillTriggerBase
{
    public SkillBase m_Skill;

    private void Start()
    {
        Triggered = false;
    }

    private void EventRcv(object sender, OnPlayerInputArgs e)
    {
        Triggered = true;
    }
}
