/// <summary>
/// Declares the shared enums for zombie body parts, zombie and player states, selection bias, stomp
/// reaction group, shot type and attack group. Members count up from zero in order, so a
/// zero-initialized field reads as the first member, NONE where one is declared.
/// </summary>
public enum ZombieParts
{
    NONE = 0,
    HEAD,
    UPBODY,
    HIP,
    LEFTARM,
    RIGHTARM,
    LEFTLEG,
    RIGHTLEG,
}

public enum ZombieState
{
    NONE = 0,
    ALIVE,                  // 生きている
    HIT,                    // 通常被弾
    SPECIALHIT,             // ゾンボンに体が飛び散るくらい強い攻撃
    DEAD,                   // パーツが体から離れている状態
    EXPLODESTART,           // 近距離で体が爆発、近づいた状態から爆発するまでの通常アニメーション
    EXPLOADED,              // 爆発した状態
    SOAKUPBODYSTART,        // 爆発する動作が中断の状態
}

public enum SELECT_BIAS
{
    RANDOM = 0,
    FRONT,
    SIDE,
}

public enum PlayerState
{
    NONE = 0,
    ALIVE,
    DEAD,
}

// 踏みつけ攻撃が反応するか
public enum GROUP_ATRIBUTE
{
    NORMAL = 0,
    STANDUP,
}

public enum ShotType
{
    NORMAL = 0,
    WITH_SHORT_F,
}

public enum AttackGroup
{
    NONE = 0,
    ALL,

    /// <summary>
    /// The letter groups follow NONE and ALL, so GROUP_A is 2 and GROUP_Z is 27.
    /// </summary>
    GROUP_A,
    GROUP_B,
    GROUP_C,
    GROUP_D,
    GROUP_E,
    GROUP_F,
    GROUP_G,
    GROUP_H,
    GROUP_I,
    GROUP_J,
    GROUP_K,
    GROUP_L,
    GROUP_M,
    GROUP_N,
    GROUP_O,
    GROUP_P,
    GROUP_Q,
    GROUP_R,
    GROUP_S,
    GROUP_T,
    GROUP_U,
    GROUP_V,
    GROUP_W,
    GROUP_X,
    GROUP_Y,
    GROUP_Z,
}
