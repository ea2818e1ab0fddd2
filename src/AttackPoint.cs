/// <summary>
/// Attack tables that AttackBase.SetAttackType routes on: 0 player, 1 enemy, 2 skill. Melee skills
/// (the fox-fire circle) go through the skill table.
/// </summary>
public static class AttackPoint
{
    public const int Melee = 2;
}
