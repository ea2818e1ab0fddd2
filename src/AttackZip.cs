/*
 * Turns a numeric attack id into the per-frame routine an attack object will run, and prepares
 * that object for it. Its three getters cover player unit attacks, enemy attacks and skills. Each
 * switch returns a CallBackAttack delegate bound to one of three helper instances made once in the
 * constructor, or null for an id with no case. Those helpers are shared by every delegate this
 * object hands out, so setter calls such as SetAnglePoint, or writes to upDir, xSpeed and delay,
 * go to the same instance for all attacks bound to it. Many cases also write positions, state and
 * collider settings onto the AttackBase before it starts.
 */
using CallBack;
using UnityEngine;

public class AttackZip
{
    /// <summary>
    /// Created once per AttackZip in the constructor and shared by every delegate bound to their
    /// methods.
    /// </summary>
    private StraightAttack straightAttack;

    private StayAttack stayAttack;

    private SpectialAttack spectialAttack;

    public AttackPool attackPool;

    public bool isUse;

    public AttackZip(AttackPool _attackPool)
    {
        this.attackPool = _attackPool; 
        this.straightAttack = new StraightAttack();
        this.stayAttack = new StayAttack();
        this.spectialAttack = new SpectialAttack();
    }


    /// <summary>
    /// Maps a player attack number to its routine. Cases 9 to 12, any other unlisted number, and
    /// unit types other than Mace under case 0 all leave the result null. Cases that bind
    /// StayAttack methods need t to have a parent holding a PlayerBase, which becomes the attack's
    /// player, with t itself as the attack point.
    /// </summary>
    public CallBackAttack GetAttackType(AttackBase attackBase, Transform t, int num)
    {
        CallBackAttack result = null;
        switch (num)
        {
            // Only the Mace unit type gets a routine here; Angel, Suriel, Sariel and Dignity break
            // out with the result still null.
            case 0:
                switch (attackBase.GetUnitType())
                {
                    case UnitType.Angel:
                        break;
                    case UnitType.Suriel:
                        break;
                    case UnitType.Sariel:
                        break;
                    case UnitType.Dignity:
                        break;
                    case UnitType.Mace:
                        attackBase.SetMaceCol();
                        result = new CallBackAttack(this.stayAttack.MaceRotation);
                        attackBase.attackPlayer = t.parent.GetComponent<PlayerBase>();
                        attackBase.attackPoint = t;
                        // These values go to the one StayAttack that every MaceRotation, TwoHand
                        // and ShieldAttack delegate from this object shares.
                        this.stayAttack.SetAnglePoint(360f, 0f);
                        break;
                }
                break;
            case 1:
                result = new CallBackAttack(this.straightAttack.Straight);
                break;
            case 2:
                result = new CallBackAttack(this.straightAttack.FreeZing);
                break;
            case 3:
                result = new CallBackAttack(this.straightAttack.Splash);
                break;
            case 4:
                result = new CallBackAttack(this.straightAttack.Piercing);
                break;
            case 5:
                result = new CallBackAttack(this.straightAttack.Way3);
                break;
            case 6:
                result = new CallBackAttack(this.straightAttack.Meteor);
                break;
            case 7:
                result = new CallBackAttack(this.stayAttack.TwoHand);
                attackBase.attackPlayer = t.parent.GetComponent<PlayerBase>();
                attackBase.attackPoint = t;
                this.stayAttack.SetAnglePoint(400f, -60f);
                break;
            case 8:
                // The object starts at zero scale, and SetShiledSc gets a size that grows with
                // damage as 3.6 - 240 / (55 + damage). Damage 25 gives 3.6 - 3 = 0.6, damage 185
                // gives 2.6, damage 0 gives about -0.76, and very large damage approaches 3.6.
                attackBase.transform.localScale = Vector2.zero;
                this.stayAttack.SetShiledSc(3.6f- (240f / (55f + attackBase.damage)));
                result = new CallBackAttack(this.stayAttack.ShieldAttack);
                attackBase.attackPlayer = t.parent.GetComponent<PlayerBase>();
                attackBase.attackPoint = t;
                this.stayAttack.SetAnglePoint(0f, 0f);
                break;
            case 13:
                result = new CallBackAttack(this.straightAttack.FireHole);
                break;
            case 14:
                result = new CallBackAttack(this.straightAttack.Pursuit);
                break;
            // Cases 4 and 15 both bind Piercing.
            case 15:
                result = new CallBackAttack(this.straightAttack.Piercing);
                break;
            // The attack starts with state 0 and its collider disabled, and t is kept as
            // attackPosition rather than attackPoint.
            case 16:
                attackBase.state = 0;
                attackBase.SetMaceCol();
                attackBase._collider.enabled = false;
                attackBase.attackPosition = t;
                result = new CallBackAttack(this.spectialAttack.WaitAttack);
                break;
            case 17:
                // Branches on attackImageType instead of unit type; image types other than 16, 17
                // and 18 return null. Type 18 sets up TwoHand as case 7 does, but passes 1600
                // instead of 400 as the first angle value.
                switch (attackBase.attackImageType)
                {
                    case 16:
                        result = new CallBackAttack(this.straightAttack.Piercing);
                        break;
                    case 17:
                        result = new CallBackAttack(this.straightAttack.Straight);
                        break;
                    case 18:
                        result = new CallBackAttack(this.stayAttack.TwoHand);
                        attackBase.attackPlayer = t.parent.GetComponent<PlayerBase>();
                        attackBase.attackPoint = t;
                        this.stayAttack.SetAnglePoint(1600f, -60f);
                        break;
                }
                break;
        }
        return result;
    }

    /// <summary>
    /// Casts num to EnemyAttackType. Every listed type except FireRoad and the three RonaBoss types
    /// binds Straight, None included; a number with no case returns null.
    /// </summary>
    public CallBackAttack GetEnemyAttackType(AttackBase attackBase, Transform t, int num)
    {
        CallBackAttack result = null;
        switch ((EnemyAttackType)num)
        {
            case EnemyAttackType.None:
                result = new CallBackAttack(this.straightAttack.Straight);
                break;
            case EnemyAttackType.Straight:
                result = new CallBackAttack(this.straightAttack.Straight);
                break;
            case EnemyAttackType.target:
                result = new CallBackAttack(this.straightAttack.Straight);
                break;
            case EnemyAttackType.StraightPiercing:
                result = new CallBackAttack(this.straightAttack.Straight);
                break;
            case EnemyAttackType.Way3:
                result = new CallBackAttack(this.straightAttack.Straight);
                break;
            case EnemyAttackType.Way5:
                result = new CallBackAttack(this.straightAttack.Straight);
                break;
            case EnemyAttackType.ContinueShot:
                result = new CallBackAttack(this.straightAttack.Straight);
                break;
            case EnemyAttackType.Breath:
                result = new CallBackAttack(this.straightAttack.Straight);
                break;
            case EnemyAttackType.FireRoad:
                result = new CallBackAttack(this.straightAttack.FireRoad);
                break;
            case EnemyAttackType.Rush:
                result = new CallBackAttack(this.straightAttack.Straight);
                break;
            case EnemyAttackType.PiercingRush:
                result = new CallBackAttack(this.straightAttack.Straight);
                break;
            case EnemyAttackType.MirrorAttack:
                result = new CallBackAttack(this.straightAttack.Straight);
                break;
            case EnemyAttackType.RonaBoss1:
                // Unlike player case 16, the collider is left enabled, and upDir on the shared
                // SpectialAttack is set to 1 before Gigantic runs.
                attackBase.state = 0;
                attackBase.SetMaceCol();
                attackBase._collider.enabled = true;
                this.spectialAttack.upDir = 1;

                attackBase.attackPosition = t;

                // targetPosition lies limitDistance below the transform's position, and
                // trickPosition lies 10 units above currnetPosition, shifted 1 unit left when
                // callbackSetIntValue is below 2 and 1 unit right otherwise. For example,
                // currnetPosition (3, 0) with callbackSetIntValue 1 gives trickPosition (2, 10).
                attackBase.targetPosition = attackBase.transform.position + attackBase.limitDistance*Vector3.down;
                attackBase.trickPosition = attackBase.currnetPosition + Vector3.up * 10f;

                if (attackBase.callbackSetIntValue < 2)
                {
                    attackBase.trickPosition.x = attackBase.currnetPosition.x + -1f;
                }
                else
                {
                    attackBase.trickPosition.x = attackBase.currnetPosition.x + 1f;

                }
                
                      
                result = new CallBackAttack(this.spectialAttack.Gigantic);


                break;
            case EnemyAttackType.RonaBoss2:
                attackBase.state = 0;
                attackBase.SetMaceCol();
                attackBase._collider.enabled = true;
              
                // Same split on callbackSetIntValue as RonaBoss1: values below 2 move left, values
                // of 2 and above move right, with xSpeed 2 set on the shared SpectialAttack.
                if (attackBase.callbackSetIntValue < 2)
                {
                    attackBase.dir = Vector3.left;
                }
                else
                {
                    attackBase.dir = Vector3.right;

                }
                this.spectialAttack.upDir = 1;
                this.spectialAttack.xSpeed = 2f;
                result = new CallBackAttack(this.spectialAttack.Gigantic2);
                break;
            case EnemyAttackType.RonaBoss3:
                result = new CallBackAttack(this.stayAttack.OnceAttack);
                break;
        }
        return result;
    }

    /// <summary>
    /// Casts num to SkilleAttackType. CreateUnit, WayShot and AbreastShot bind Target just as
    /// Target does, OneShot and RainingShot both run OnceAttack anchored at t, and unlisted values
    /// return null.
    /// </summary>
    public CallBackAttack GetSkilleAttackType(AttackBase attackBase, Transform t, int num)
    {
        CallBackAttack result = null;
        switch ((SkilleAttackType)num)
        {
            case SkilleAttackType.OneShot:
                attackBase.attackPoint = t;
                result = new CallBackAttack(this.stayAttack.OnceAttack);
                break;
            case SkilleAttackType.Meteor:
                result = new CallBackAttack(this.straightAttack.Meteor);
                break;
            case SkilleAttackType.Straight:
                result = new CallBackAttack(this.straightAttack.Straight);
                break;
            case SkilleAttackType.Target:
                result = new CallBackAttack(this.straightAttack.Target);
                break;
            case SkilleAttackType.CreateUnit:
                result = new CallBackAttack(this.straightAttack.Target);
                break;
            case SkilleAttackType.WayShot:
                result = new CallBackAttack(this.straightAttack.Target);
                break;
            case SkilleAttackType.AbreastShot:
                result = new CallBackAttack(this.straightAttack.Target);
                break;
            case SkilleAttackType.RainingShot:
                attackBase.attackPoint = t;
                result = new CallBackAttack(this.stayAttack.OnceAttack);

                break;
            // Plays the chimoleft animation and disables the collider. attackPoint is then
            // replaced with the object's own first child, so t is kept only as attackPosition, and
            // the object needs at least one child transform.
            case SkilleAttackType.ShiledAttack:
                result = new CallBackAttack(this.spectialAttack.ChimoAttack);
                this.spectialAttack.SetAnglePoint(360f, 0f);
                attackBase.attackPosition = t;
                attackBase.state = 0;
                attackBase.Ani().Play("chimoleft");
                attackBase.SetMaceCol();
                attackBase._collider.enabled = false;

                attackBase.attackPoint = attackBase.transform.GetChild(0);
                break;
            case SkilleAttackType.CircleAttack:
                attackBase.state = 0;
                result = new CallBackAttack(this.spectialAttack.FireFoxAttack);
                // Random.Range with int arguments excludes the upper bound, so the second value is
                // a whole number from 0 to 359.
                this.spectialAttack.SetAnglePoint(360f, Random.Range(0, 360));
                attackBase.attackPosition = t;

                break;
            case SkilleAttackType.RushAttack:
                attackBase.state = 0;
                this.spectialAttack.SetAnglePoint(0f, 0f);
                attackBase.attackPosition = t;
                attackBase.SetMaceCol();
                // The SkilleState animator integer is set to 1 before HammerAttack takes over.
                attackBase.Ani().SetInteger("SkilleState", 1);
                result = new CallBackAttack(this.spectialAttack.HammerAttack);
                break;
            case SkilleAttackType.Magnetic:
                
                attackBase.state = 0;
                this.spectialAttack.upDir = 0;
                attackBase.attackPosition = t;
                attackBase.SetMaceCol();
                // Hides children 1 and 2, so the object needs at least three children. The attack
                // is then relabelled as Shield kind, number 0. Without a target its lifeTime is
                // cut to 0.3.
                attackBase.transform.GetChild(1).gameObject.SetActive(false);
                attackBase.transform.GetChild(2).gameObject.SetActive(false);
                attackBase.AttackKind = AttackKind.Shield;
                attackBase.AttackNumber = 0;
                if(attackBase.target == null)
                {
                    attackBase.lifeTime = 0.3f;
                }
                

                result = new CallBackAttack(this.spectialAttack.RonaAttack);

                break;

            case SkilleAttackType.PaintTank:
                attackBase.state = 0;
                attackBase.attackPosition = t;
                attackBase.SetMaceCol();
               

                // Sets delay on the shared SpectialAttack to 0 before PaintSkille is bound.
                this.spectialAttack.delay = 0;

                result = new CallBackAttack(this.spectialAttack.PaintSkille);

                break;
            case SkilleAttackType.PaintTankBoom:
                attackBase.state = 0;
                attackBase.attackPosition = t;

                // targetPosition is limitDistance along dir, not offset by the object's position.
                // trickPosition is the midpoint between (0, -6) and that target, raised by 5. With
                // limitDistance 4 and dir (1, 0), the target is (4, 0), the midpoint (2, -3), and
                // trickPosition (2, 2).
                attackBase.targetPosition = attackBase.limitDistance * attackBase.dir;
                attackBase.trickPosition = Vector2.Lerp(Vector3.down * 6f, attackBase.targetPosition,0.5f);

                attackBase.trickPosition.y += 5f;

                result = new CallBackAttack(this.spectialAttack.FireHole);
                break;
        }
        return result;
    }
}
