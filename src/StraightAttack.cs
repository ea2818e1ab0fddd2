/*
 * Moves straight-line and curved projectiles once per frame. Several skill types share the same
 * AttackMove path, while the others add a fixed lifetime, a curve or pursuit. The delay field is
 * shared per instance, serving as the FireRoad timer and as the FireHole curve parameter.
 */
using UnityEngine;

public class StraightAttack
{
    private Vector3 dir;
    private float delay;
    private void AttackMove(AttackBase attackBase)
    {
        // Vertical speed has the scroll subtracted, and horizontal speed gets 2 added. For dir (0,
        // 1), moveSpeed 10 and scroll 2, the projectile climbs at 8 units per second.
        dir.y = attackBase.dir.y * attackBase.moveSpeed - SingletonObj<InGameData>.instence.scrollSpeed;
        dir.x = attackBase.dir.x * (attackBase.moveSpeed + 2);
        attackBase.transform.position += dir * Time.deltaTime;
        attackBase.moveLifeTime += Time.deltaTime;
        attackBase.CheckDis();
    }

    public void Straight(AttackBase attackBase)
    {
        AttackMove(attackBase);
    }

    public void FreeZing(AttackBase attackBase)
    {
        AttackMove(attackBase);
    }

    public void Splash(AttackBase attackBase)
    {
        AttackMove(attackBase);
    }

    public void Piercing(AttackBase attackBase)
    {
        AttackMove(attackBase);
    }

    public void Way3(AttackBase attackBase)
    {
        AttackMove(attackBase);
    }

    /// <summary>
    /// Lives for exactly four seconds of accumulated frame time, whatever its lifeTime is.
    /// </summary>
    public void FireRoad(AttackBase attackBase)
    {
        attackBase.transform.position += attackBase.dir * (attackBase.moveSpeed + SingletonObj<InGameData>.instence.scrollSpeed) * Time.deltaTime;
        delay += Time.deltaTime;
        if (delay > 4)
        {
            delay = 0;
            attackBase.SetActiveOff();
        }
    }

    /// <summary>
    /// Ignores the scroll speed. When lifeTime runs out, it calls GetException(1) before switching
    /// off.
    /// </summary>
    public void Meteor(AttackBase attackBase)
    {
        attackBase.transform.position += attackBase.dir * attackBase.moveSpeed * Time.deltaTime;
        attackBase.moveLifeTime += Time.deltaTime;
        if (attackBase.moveLifeTime > attackBase.lifeTime)
        {
            attackBase.GetException(1);
            attackBase.SetActiveOff();
        }
    }
    public void Target(AttackBase attackBase)
    {
        // Only the z component of transform.up survives, because x and y are overwritten with the
        // same speeds that AttackMove uses. Unlike AttackMove, this ends on lifeTime instead of
        // calling CheckDis.
        dir = attackBase.transform.up;
        dir.y = attackBase.dir.y * attackBase.moveSpeed - SingletonObj<InGameData>.instence.scrollSpeed;
        dir.x = attackBase.dir.x * (attackBase.moveSpeed + 2);
        attackBase.transform.position += dir * Time.deltaTime;
        attackBase.moveLifeTime += Time.deltaTime;
        if (attackBase.moveLifeTime > attackBase.lifeTime)
        {
            attackBase.SetActiveOff();
        }
    }
    public void FireHole(AttackBase attackBase)
    {
        // delay runs from 0 to 1 at (moveSpeed + scroll) * 0.1 per second. For moveSpeed 8 and
        // scroll 2, the curve takes one second.
        delay += Time.deltaTime * ((attackBase.moveSpeed + SingletonObj<InGameData>.instence.scrollSpeed) * 0.1f);
        attackBase.transform.position = MathfGraph.Bezier2(delay, new Vector3[]{
            attackBase.currnetPosition,
            attackBase.trickPosition,
            attackBase.targetPosition
        });
        if (delay >= 1)
        {
            attackBase.GetException(1);
            attackBase.SetActiveOff();
            delay = 0;
        }
    }

    public void Pursuit(AttackBase attackBase)
    {
        // Steers along the direction returned by GetTargetPursuit each frame, at moveSpeed plus
        // the scroll speed, until lifeTime runs out.
        attackBase.transform.position += attackBase.GetTargetPursuit() * (attackBase.moveSpeed + SingletonObj<InGameData>.instence.scrollSpeed) * Time.deltaTime;
        attackBase.moveLifeTime += Time.deltaTime;
        if(attackBase.moveLifeTime > attackBase.lifeTime)
        {
            attackBase.SetActiveOff();
        }
    }
}
