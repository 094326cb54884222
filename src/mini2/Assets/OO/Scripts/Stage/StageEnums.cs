// 關卡階段 (以int同步給對手, 20與21保留給擲骰與自訂骰子)
public enum StagePhaseList
{
    /// <summary>
    /// Values are implicit, from 0 (Load) to 15 (Idle) by position. Inserting or reordering members
    /// changes the ints synced to the opponent.
    /// </summary>
    Load,
    Initial,
    Sync,
    WaitFadeOut,
    CameraZoomIn,
    SetOrbs,
    WaitDecideTurn,
    WaitChangeTurn,
    PlayerTurnStart,
    PlayerTurnEnd,
    GameOver,
    Release,
    Wait,
    WaitEffect,
    WaitItemEffect,
    Idle,
}

// 關卡玩法
public enum StagePlayKind
{
    /// <summary>
    /// Implicit values run from 0 for Noraml to 11 for SuperArmor.
    /// </summary>
    Noraml,
    Bonus1,
    Bonus2,
    HellFire,
    Poison,
    Disorder,
    ExtremePower,
    TimeLimit,
    Blind,
    LowClass,
    SeeThrough,
    SuperArmor,
}

// 各色寶珠數量 (B/G/R/Y 各1或2對)
public enum OrbAmountList
{
    /// <summary>
    /// The sixteen members cover every 1-or-2 choice for four colours (2^4), valued 0 to 15 in
    /// declaration order.
    /// </summary>
    B1_G1_R1_Y1,
    B2_G1_R1_Y1,
    B1_G2_R1_Y1,
    B1_G1_R2_Y1,
    B1_G1_R1_Y2,
    B2_G2_R1_Y1,
    B2_G1_R2_Y1,
    B2_G1_R1_Y2,
    B1_G2_R2_Y1,
    B1_G2_R1_Y2,
    B1_G1_R2_Y2,
    B2_G2_R2_Y1,
    B1_G2_R2_Y2,
    B2_G1_R2_Y2,
    B2_G2_R1_Y2,
    B2_G2_R2_Y2,
}

// 戰鬥場景 (名稱即場景名)
public enum BattleSceneList
{
    Scene01,
    Scene02,
    Scene03,
    Scene04,
    Scene05,
    Scene06,
    Scene07,
    Scene08,
    Scene09,
    Scene10,
    Scene11,
    Scene_Max,
}

// 獎勵關卡的蛋
public enum BonusType
{
    Dead,
    Item,
    Diamond,
    MoneyBig,
}

// 道具種類 (對應道具ID I01~I09)
public enum ItemKind
{
    None = 0,
    Smoke = 1,
    Perspective = 2,
    LastAttack = 3,
    Dice = 4,
    AddHP = 5,
    SubAP = 6,
    Vintage = 7,
    /// <summary>
    /// No member has the value 8, so Reset is 9.
    /// </summary>
    Reset = 9,
}
