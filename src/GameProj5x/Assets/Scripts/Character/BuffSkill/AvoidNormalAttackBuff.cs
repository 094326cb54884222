/*
 * Gives the owner a chance to take no damage from skills listed in its settings. A roll from 0 to
 * 99 is cached and shared by AdjustDmg and isHit, so both agree for one attack. AttackEnd or
 * AttackMiss then draws the next roll. ExecOnce restarts an effect when a listed skill targets the
 * owner.
 */
using UnityEngine;
using System;

public class AvoidNormalAttackBuff : BuffBase
{
    private int _randomValue = -1;
    private System.Random _rand = null;
    private int randValue
    {
        get
        {
            // The fixed seed makes the sequence of rolls repeat identically on every run.
            if (_rand == null)
                _rand = new System.Random(1000);

            return _rand.Next(0, 100);
        }
    }

    void Awake()
    {
        base.Awake();

        if (_rand == null)
            _rand = new System.Random(1000);
    }

    void OnEnable()
    {
        base.OnEnable();

        if (_effect(1) != null)
        {
            // Attaches the effect to the model and zeroes its local offset so it follows the
            // owner.
            _effect(1).gameObject.transform.SetParent(_modelCache.transform);
            _effect(1).gameObject.transform.localPosition = Vector3.zero;
            _effect(1).gameObject.transform.localRotation = Quaternion.identity;
        }
    }

    protected override void ExecOnce(SkillBase.CheckSkillData data)
    {
        if (!enabled)
            return;

        if (!_setting.skillIdList.Contains(data.skillID))
            return;

        if (data.targetPlayer != _owner)
            return;

        if (_effect(1) != null)
        {
            // Turning the effect off and then on restarts it, even if it is still playing.
            _effect(1).SetActive(false);
            _effect(1).SetActive(true);
        }
    }

    public override void AdjustDmg(SkillID id, ref int dmg)
    {
        if (!enabled || _setting.skillIdList == null || !_setting.skillIdList.Contains(id))
            return;

        if (_setting.affectValues.Count <= 0)
        {
            Debug.Log("警告 ! 物理迴避技能沒有設定迴避機率 !");
            return;
        }

        if (_randomValue < 0)
            _randomValue = randValue;

        // With affectValues[0] at 30, a roll of 25 zeroes the damage, but a roll of 30 does not.
        if (_randomValue < _setting.affectValues[0])
            dmg = 0;
    }

    public override bool isHit
    {
        get
        {
            // Without a configured chance, the attack always hits.
            if (_setting.affectValues.Count <= 0)
                return true;

            if (_randomValue < 0)
                _randomValue = randValue;

            return (_randomValue >= _setting.affectValues[0]);
        }
    }

    public override void AttackEnd()
    {
        // Draws the roll that the next attack will use.
        _randomValue = randValue;
    }

    public override void AttackMiss()
    {
        _randomValue = randValue;
    }
}
