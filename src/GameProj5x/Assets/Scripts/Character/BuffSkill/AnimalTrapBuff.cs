/*
 * Poison trap buff that attaches AnimalTrap components to the battle's orbs on enable and
 * registers the owner as their target, then unregisters it on disable. When the owner is the
 * active player, ExecOnce fires the trap on each orb in the event's orb list, using damage
 * adjusted by the owner. It then reports a skill-damage timing.
 */
using UnityEngine;

using System.Collections.Generic;

public class AnimalTrapBuf : BuffBase
{
    private List<AnimalTrap> _orbs = new List<AnimalTrap>();

    void OnEnable()
    {
        base.OnEnable();

        // When the setting has a second effect entry, that entry is handed to each trap as its
        // effectMarkPrefab; otherwise null is.
        GameObject effect = null;
        if (_setting != null && _setting.effects.Count > 1 && _setting.effects[1] != null)
        {
            effect = _setting.effects[1];
        }

        _orbs = BattleStage.Instance.OrbManager.AddComponentToOrbs<AnimalTrap>();
        foreach (AnimalTrap itemOrb in _orbs)
        {
            itemOrb.AddTarget(_owner);
            itemOrb.effectMarkPrefab = effect;

            itemOrb.enabled = true;
        }
    }

    void OnDisable()
    {
        base.OnDisable();

        // Skipped when the stage singleton or its orb manager is already null.
        if (BattleStage.Instance != null && BattleStage.Instance.OrbManager != null)
        {
            foreach (OrbSE itemOrbSE in BattleStage.Instance.OrbManager.m_OrbAry)
            {
                AnimalTrap anim = itemOrbSE.gameObject.GetComponent<AnimalTrap>();
                if (anim == null)
                    continue;

                anim.RemoveTarget(_owner);
            }
        }
    }

    protected override void ExecOnce(SkillBase.CheckSkillData data)
    {
        if (_setting == null || data.activePlayer == null || data.activePlayer != _owner)
            return;

        if (_setting.affectValues.Count <= 0)
        {
            return;
        }

        bool hit = false;
        // affectValues[0] is the base poison damage, which passes through the owner's AdjustDmg
        // before use.
        int poisionValue = _owner.AdjustDmg(_id, (int)_setting.affectValues[0]);

        foreach (OrbSE itemOrb in data.orbList)
        {
            AnimalTrap animalTrap = itemOrb.GetComponentInChildren<AnimalTrap>();
            if (animalTrap == null)
                continue;

            // hit becomes true if any trap reports a trigger. The message below depends on it,
            // while the SkillDamage check runs either way.
            hit |= animalTrap.Trigger(data.activePlayer, poisionValue);
        }


        SkillBase.CheckSkillData skillData = new SkillBase.CheckSkillData();
        skillData.skillID = _id;
        data.activePlayer.CheckSkill(SkillActiveTiming.SkillDamage, skillData);

        if (hit)
        {
            ShowMessage("PoisonDice", false);
        }
    }
}
