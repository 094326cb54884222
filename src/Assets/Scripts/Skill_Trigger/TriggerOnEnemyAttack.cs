/*
 * Skill trigger holding a SkillBase reference; EventRcv forwards any event to ActiveSkill.
 */
using System;
using UnityEngine;

public class TriggerOnEnemyAttack : SkillTriggerBase
{
    public SkillBase m_Skill;

    private void Start()
    {

    }

    private void EventRcv(object sender, EventArgs e)
    {
        ActiveSkill();
    }

    private void ActiveSkill()
    {
    }
}
