/// <summary>
/// Hero skills; each value is the hero's playerIndex, which PlayerAttackTypes switches on. Hero 13
/// summons instead and has no entry.
/// </summary>
public enum PlayerSkilleDetail
{
    Infinity,
    Teleport,
    ShockWave,
    CloseSidewaysAngle,
    SpiralSpear,
    Shotgun,
    SidewaysAngle,
    SideMeteor,
    HeptaPower,
    LastMeteor,
    Shotgun2,
    TriangleMissile,
    InfinityLaser,
    NaloInfinity = 14,
    ThreeDefenseMissile,
    HinorisBullet,
    FixedGun,
    Fox,
    Bako,
    RunnickSword,
    Rona,
}
