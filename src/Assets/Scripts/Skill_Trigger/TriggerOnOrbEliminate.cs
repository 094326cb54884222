/*
 * Skill trigger that, on an orb elimination event, calls ActiveSkill and sets Triggered; Start
 * clears the flag.
 */
using UnityEngine;

public class TriggerOnOrbEliminate : SkillTriggerBase
{
    public SkillBase m_Skill;
    public GameObject m_OwnedCharacter;
    public EliminateOrbType TgtEliminateOrbType;

    public enum EliminateOrbType
    {
        One,
        Pair,
    }

    private void Start()
    {
        Triggered = false;
    }

    private void EventRcv(object sender, OnOrbEliminateArgs e)
    {
        // Both EliminateOrbType values run the same steps. A value outside the enum runs neither
        // and leaves Triggered unchanged.
        switch (TgtEliminateOrbType)
        {
            case EliminateOrbType.One:
                ActiveSkill();
                Triggered = true;
                break;
            case EliminateOrbType.Pair:
                ActiveSkill();
                Triggered = true;
                break;
        }
    }

    private void ActiveSkill()
    {
    }
}
