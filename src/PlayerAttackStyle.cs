/// <summary>
/// Bullet image types of the charging gun; they index AttackManager.playerAttackZip and are the
/// attackImageType values that AttackZip.GetAttackType case 17 switches on.
/// </summary>
public enum PlayerAttackStyle
{
    BasicHeavy = 16,
    BigPower,
    BigBigPower,
}
