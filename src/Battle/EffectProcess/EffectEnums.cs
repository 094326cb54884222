// 特效種類 (前段為 AssignEffect.m_InOutEffect 的順序)
public enum EffKind
{
    HeroIn_Player = 0,
    HeroIn_Enemy = 1,
    MonsterIn = 2,
    MonsterOut = 3,
    Attack = 4,     // 5 為備用的攻擊特效
    /// <summary>
    /// No name has the value 5, so casting 5 to EffKind gives an unnamed value.
    /// </summary>
    Hit = 6,
    Assign = 7,
    PoisonA = 8,
    PoisonB = 9,
    SiteBurn = 10,
    None = 11,
}

// 特效位置
public enum EffTarget
{
    Player,
    Enemy,
    Monster,
    Hero,
}

// 特效播放時機
public enum EffActiveTiming
{
    Attack,
    Hit,
}

// 怪物攻擊動作
public enum MonsterAttackLevel
{
    Attack_S1,
    Attack_S2,
    Attack_S3,
}

// 角色星等
public enum CharacterLevel
{
    /// <summary>
    /// Levels start at 1, so default(CharacterLevel), which is 0, matches no named level.
    /// </summary>
    Level_1 = 1,
    Level_2 = 2,
    Level_3 = 3,
    Level_4 = 4,
    Level_5 = 5,
}

// 怪物對照Hero
public enum HeroList
{
}
