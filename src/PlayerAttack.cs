/// <summary>
/// Player attack kinds. Each value is the playerStat.attackType number that AttackZip.GetAttackType
/// routes on (the same numbers as PlayerAttackType); 9 to 12 are the buff units, which fire nothing.
/// NONE is not 0, because type 0 is a real attack.
/// </summary>
public enum PlayerAttack
{
    NONE = -1,
    BakoAll,            // 0  unit-type routine (mace rotation)
    SpearAll,           // 1  Straight
    SpearHighSpeed,     // 2  FreeZing
    RangedAll,          // 3  Splash
    BowLaser,           // 4  Piercing
    BoomerangThree,     // 5  Way3
    WayDown,            // 6  Meteor
    Roketgauntlet,      // 7  TwoHand
    HandGun,            // 8  ShieldAttack
    HandMonzakGun = 13, // 13 FireHole
    ForwardRunner,      // 14 Pursuit
    FourPowerDefense,   // 15 Piercing
    HealingAttack,      // 16 WaitAttack
    AHeavyNewGun,       // 17 by attackImageType
}
