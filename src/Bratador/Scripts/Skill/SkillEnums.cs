//技能ID
public enum SkillID
{
    /// <summary>
    /// Values are implicit, so None is 0 and each later name is one more. Inserting or reordering
    /// names renumbers everything after that point.
    /// </summary>
    None,
    I00000,
    AllSkill,
    AttackUpLarge,
    Burn,
    BounseCoin,
    DefenceUpSmall,
    DefenceShield,
    Landmine,
    Mist,
    Perspective,
    Poision,
    PoisonDice,
    Revive,
    Restart,
    ShakeUpOrbs,
    Confusion,
    RemoveBuff,
    Reflection,
    MarkOrb,
    ResistAbnormal,
    ChargeAtk,
    ChainHit,
    Sleeping,
    SealPetSkill,
    Avoid,
    AnimalTrap,
    AddAtkAtLowHP,
}

//技能觸發時機點
public enum SkillTriggerTiming
{
    BattleStart,
    Attacking,
    PlayerActive,
}

//技能發動時機點
public enum SkillActiveTiming
{
    ActiveSkill,
    RoundStart,
    SelectOrb,
    TurnOne,
    AttackEnd,
    AttackMiss,
    SkillDamage,
    RoundEnd,
}

//技能有效回合數(半回合數)
public enum SKillValidRound
{
    Round_Every = -1,
}

//技能每回合發動次數(-1 為不限)
public enum SkillActiveCount
{
}

//技能發動回合(半回合數, 0 為當回合)
public enum SkillActiveRoundTime
{
    /// <summary>
    /// Counted in half rounds with 0 as the current one, so Next at 2 is one full round later.
    /// </summary>
    NextEnemy = 1,
    Next = 2,
    AfterNextEnemy = 3,
    AfterNext = 4,
}

//技能疊加
public enum SkillSuperpositionKind
{
    /// <summary>
    /// Yes is 0 and therefore the default value of this enum.
    /// </summary>
    Yes,
    Reset,
}
