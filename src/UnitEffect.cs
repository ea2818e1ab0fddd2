/// <summary>
/// Buff effects; the values are the buff attack types that PlayerBase.BuffEffect switches on.
/// </summary>
public enum UnitEffect
{
    Speed = 9,
    Range,
    Damage,
    DLC,
}
