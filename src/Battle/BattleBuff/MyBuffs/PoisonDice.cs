/*
 * While enabled, puts PoisonDiceAttack on the board's orbs with the owner as a target, and removes
 * the owner from them when disabled. When the owner acts, each orb in the move that carries the
 * component is triggered with the owner's adjusted poison damage, and other SkillDamage buffs are
 * notified. The PoisonDice message shows on the owner's opponent only if some orb reported a hit.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoisonDice : BuffBase
{
    private List<PoisonDiceAttack> _dices = new List<PoisonDiceAttack>();

    private void OnEnable()
    {
        base.OnEnable();
        GameObject effect = null;
        // effects[1] is the mark prefab; without it, the dice get null.
        if (_setting != null && _setting.effects.Count > 1 && _setting.effects[1] != null)
        {
            effect = _setting.effects[1];
        }
        
        _dices = BattleStage.Instance.OrbManager.AddComponentToOrbs<PoisonDiceAttack>();
        foreach (var dice in _dices)
        {
            dice.AddTarget(_owner);
            dice.effectMarkPrefab = effect;
            dice.enabled = true;
        }
    }

    private void OnDisable()
    {
        base.OnDisable();
        if (BattleStage.Instance != null
            && BattleStage.Instance.OrbManager != null)
        {
            foreach (var orb in BattleStage.Instance.OrbManager.m_OrbAry)
            {
                var poison = orb.gameObject.GetComponent<PoisonDiceAttack>();
                if (poison == null)
                    continue;
                poison.RemoveTarget(_owner);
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

        bool received = false;
        // The base value from affectValues[0] goes through the owner's AdjustDmg before it reaches
        // the dice.
        var dmg = _owner.AdjustDmg(SkillID.PoisonDice, (int)_setting.affectValues[0]);
        foreach (var orb in data.orbList)
        {
            var dice = orb.GetComponentInChildren<PoisonDiceAttack>();
            if (dice == null)
                continue;
            received |= dice.Trigger(data.activePlayer, dmg);
        }

        // 通知其他Buff(SkillDamamge型)發動效果
        SkillBase.CheckSkillData newData = new SkillBase.CheckSkillData();
        newData.skillID = SkillID.PoisonDice;
        // Runs whether or not any orb hit, and only skillID is set on the new data.
        data.activePlayer.CheckSkill(SkillActiveTiming.SkillDamage, newData);

        if (!received)
            return;

        PlayerCharacter player = (StageManager.Instance.m_StageData.GetPlayer() == _owner
            ? StageManager.Instance.m_StageData.GetEnemy() : StageManager.Instance.m_StageData.GetPlayer());
        StageManager.Instance.m_EffectProcess.PlayItemMsgWithTag("PoisonDice", player, 1f);
    }
}
