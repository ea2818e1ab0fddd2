/// <summary>
/// Unit kinds as plain ints: AttackZip switches on AttackBase.GetUnitType() (playerIndex % 1000) and
/// EndlessRescue compares a hero/soldier type with HERO, so these must be int constants. Mace is
/// unit 14, whose weapon is the morningstar that StayAttack.MaceRotation swings.
/// </summary>
public static class UnitType
{
    public const int HERO = 0;
    public const int Angel = 1;
    public const int Suriel = 2;
    public const int Sariel = 3;
    public const int Dignity = 4;
    public const int Mace = 14;
}
