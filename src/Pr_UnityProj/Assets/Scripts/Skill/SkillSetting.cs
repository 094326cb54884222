/*
 * A generic skill that works through a buff on a target player. Active picks _targetPlayer from
 * the affect side and then sets enabled from IsApplied. Unity's OnEnable and OnDisable then add or
 * remove the buff that matches m_ID on that player. Check and RoundEnd advance the round counters
 * and resync enabled in the same way, so the buff follows the skill's applied state.
 */
using UnityEngine;

public class SkillSetting : SkillBase
{
    void Awake()
    {
        // Hands the owning character to the shared setting before any buff is created from it.
        m_Setting.ownedCharacter = m_OwnedCharacter;
    }
    protected override void OnEnable()
    {
        // Without a target, the component turns itself off, so no buff is assigned until Active
        // has chosen one.
        if (_targetPlayer != null)
        {
            m_Setting.skill = this;
            AssignBuff();
        }
        else
            enabled = false;
    }
    protected override void OnDisable()
    {
        RemoveBuff();
    }
    public override void Active(SkillTriggerTiming timing)
    {
        if (timing != m_TriggerTiming)
            return;

        SkillActive(ref m_AvailableRound, ref m_CountInRound, ref m_WaitActiveRound, ref m_ActiveRound, m_isApplied);
        m_isApplied = true;

        if (m_AffectSide == SideID.MySide)
        {
            _targetPlayer = m_ActivePlayer;
        }
        else
        {
            var u1 = StageManager.Instance.m_StageData.GetPlayer();
            var u2 = StageManager.Instance.m_StageData.GetEnemy();

            // Picks the opposite of the active player: an enemy-owned skill targets the player,
            // and a player-owned skill targets the enemy.
            _targetPlayer = (m_ActivePlayer == u1) ? u2 : u1;
        }
        // This must come after the target is set. Turning enabled on fires OnEnable, which needs
        // _targetPlayer to assign the buff; turning it off fires OnDisable, which removes the
        // buff. Setting the value it already has fires neither.
        enabled = IsApplied();
    }
    /// <summary>
    /// Returns true only when the timing matches, the counters are valid, and the skill is both
    /// applied and active. IsActive updates m_CountInRound by ref.
    /// </summary>
    bool CountActiveAndRefreshApplied(SkillActiveTiming timing)
    {
        if (timing != m_ActiveTiming)
            return false;

        m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);
        if(!m_isValid)
            return false;

        m_isApplied = IsApplied();
        m_isActive = IsActive(ref m_CountInRound);

        return m_isApplied && m_isActive;
    }

    public override void Check(SkillActiveTiming timing, CheckSkillData data)
    {
        // The buff's CheckStatus decides whether this check data concerns it. Checks outside the
        // active turn are ignored.
        if (!enabled || !isActiveTurn || !_buff.CheckStatus(data))
            return;

        // The return value is discarded; only the updates to the counters and flags matter here.
        CountActiveAndRefreshApplied(timing);
        enabled = IsApplied();
    }
    public override void RoundEnd()
    {
        RoundEnd(ref m_ActiveRound, ref m_WaitActiveRound, ref m_AvailableRound, ref m_CountInRound);    //Value update
        m_isValid = IsValid(m_WaitActiveRound, m_AvailableRound);

        // When the counters run out, this disables the component, and OnDisable then removes the
        // buff.
        enabled = IsApplied();

    }

    protected override void AssignBuff()
    {
        if (_targetPlayer == null)
            return;

        // Each listed skill ID maps to one buff component. DefenceUpSmall and DefenceShield share
        // DefenceUpBuff, and any other ID gets a plain BuffBase.
        switch (m_ID)
        {
            case SkillID.Confusion:
                Assign<ConfusionDebuff>();
                break;
            case SkillID.RemoveBuff:
                Assign<RemoveBuff>();
                break;
            case SkillID.Reflection:
                Assign<DmgReflection>();
                break;
            case SkillID.PoisonDice:
                Assign<PoisonDice>();
                break;
            case SkillID.MarkOrb:
                Assign<MarkOrb>();
                break;
            case SkillID.ResistAbnormal:
                Assign<ResistAbnormalBuff>();
                break;
            case SkillID.ChargeAtk:
                Assign<ChargeAtkBuff>();
                break;
            case SkillID.Sleeping:
                Assign<SleepDebuff>();
                break;
            case SkillID.SealPetSkill:
                Assign<SealPetSkillDebuff>();
                break;
            case SkillID.ChainHit:
                Assign<GroupChargeAtkBuff>();
                break;
            case SkillID.Avoid:
                Assign<AvoidNormalAttackBuff>();
                break;
            case SkillID.DefenceUpSmall:
                Assign<DefenceUpBuff>();
                break;
            case SkillID.Revive:
                Assign<ReliveBuff>();
                break;
            case SkillID.AnimalTrap:
                Assign<AnimalTrapBuf>();
                break;
            case SkillID.AddAtkAtLowHP:
                Assign<AddAtkAtLowHpBuff>();
                break;
            case SkillID.DefenceShield:
                Assign<DefenceUpBuff>();
                break;
            default:
                Assign<BuffBase>();
                break;
        }
    }
    protected override void RemoveBuff()
    {
        if (_targetPlayer == null)
            return;

        // Removal goes by this skill rather than by buff type.
        _targetPlayer.RemoveBuff(this);
    }

    void Assign<BuffType>() where BuffType : BuffBase
    {
        // With no target, the buff is placed on a new child object so that _buff is still set.
        // Otherwise the target player creates it with the active timing and this setting.
        if (_targetPlayer == null)
        {
            var go = new GameObject();
            go.transform.SetParent(gameObject.transform);
            _buff = go.AddComponent<BuffType>();
            return;
        }

        _buff = _targetPlayer.AddBuff<BuffType>(m_ActiveTiming, m_Setting);
    }
    void Remove<BuffType>() where BuffType : BuffBase
    {
        _targetPlayer.RemoveBuff(this);
    }
}
