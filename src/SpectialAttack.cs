/*
 * Drives special skill projectiles frame by frame. Each public method is meant to be called once
 * per frame with an AttackBase, and it reads and advances that projectile's state field as a small
 * state machine. The motions include orbiting an anchor point, homing on a target, flying out and
 * back to the owner, and following a curve between stored positions. The instance fields are
 * per-projectile scratch state. The delay timer, the angle pair from SetAnglePoint and the upDir
 * phase sign are shared between the helper methods, so one instance should drive only one
 * projectile at a time.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpectialAttack
{
    /// <summary>
    /// Current orbit angle in degrees. It is advanced by Rotation and FireFox and wraps to 0 once
    /// it reaches maxAngle.
    /// </summary>
    private float angle;
    private float maxAngle;
    /// <summary>
    /// Sign or phase flag. Target and Gigantic2 multiply movement by it, and ReturnAttack and
    /// RonaFly use it to tell the outbound leg from the return leg.
    /// </summary>
    public int upDir;
    /// <summary>
    /// Seconds accumulated by whichever timed state is running. The Bezier methods reuse it as the
    /// curve parameter instead.
    /// </summary>
    public float delay;
    /// <summary>
    /// Scratch offset from the anchor, rebuilt every frame by the orbit methods.
    /// </summary>
    private Vector3 rotPt;
    /// <summary>
    /// Random offset around the anchor that WaitAttack drifts toward while it searches.
    /// </summary>
    private Vector3 pt;
    /// <summary>
    /// Scratch velocity for Gigantic2, with its y and x set separately each frame.
    /// </summary>
    private Vector3 dir;
    /// <summary>
    /// Horizontal speed multiplier for Gigantic2. It is public and read before Gigantic2 first sets
    /// it, so the caller supplies the starting value.
    /// </summary>
    public float xSpeed;

    /// <summary>
    /// Seeds the orbit so it starts at _angle and wraps at _maxAngle.
    /// </summary>
    public void SetAnglePoint(float _maxAngle, float _angle)
    {
        maxAngle = _maxAngle;
        angle = _angle;
    }

    /// <summary>
    /// Orbits the anchor in state 0, then homes on its target in state 2. State 1 is a one-frame
    /// switch that arms the collider, sets upDir to 1 so Target moves forward, and starts the fly
    /// animation.
    /// </summary>
    public void ChimoAttack(AttackBase attackBase)
    {
        switch (attackBase.state)
        {
            case 0:
                Rotation(attackBase);
                break;
            case 1:
                attackBase.state = 2;
                upDir = 1;
                attackBase._collider.enabled = true;
                attackBase.Ani().Play("DLCChimofly");
                break;
            case 2:
                Target(attackBase);
                break;
        }
    }

    /// <summary>
    /// Only state 0 is handled, so the projectile keeps orbiting through FireFox until something
    /// else changes its state.
    /// </summary>
    public void PigeonAttack(AttackBase attackBase)
    {
        switch (attackBase.state)
        {
            case 0:
                FireFox(attackBase);
                break;

        }
    }

    /// <summary>
    /// Holds at a fixed point on the circle for one second, because angle is not advanced in state
    /// 0. It then switches to the moving orbit of FireFox.
    /// </summary>
    public void FireFoxAttack(AttackBase attackBase)
    {
        switch (attackBase.state)
        {
            case 0:
                float radius = attackBase.attackPlayer.playerStat.bulletLength + attackBase.attackPlayer.Buff().buffRange;
                // The radius grows with the player count from GetPlayerZip: 2 plus 0.2 per entry,
                // so 5 entries give a radius of 3.
                radius =(2f + SingletonObj<UnitManager>.instence.GetPlayerZip().Count * 0.2f);
                rotPt.Set(Mathf.Cos(Mathf.Deg2Rad * angle) * radius, Mathf.Sin(Mathf.Deg2Rad * angle) * radius, 0);
                attackBase.transform.position = attackBase.attackPosition.position + rotPt;
                delay += Time.deltaTime;
                if (delay > 1)
                {
                    delay = 0;
                    attackBase.state = 1;
                }
                break;
            case 1:
                FireFox(attackBase);
                break;
        }
    }

    /// <summary>
    /// Orbits the anchor at 180 degrees per second using -angle, so the orbit turns the opposite
    /// way to FireFox.
    /// </summary>
    public void Rotation(AttackBase attackBase)
    {
        float radius = attackBase.attackPlayer.playerStat.bulletLength + attackBase.attackPlayer.Buff().buffRange;
        // Maps the range stat into an orbit radius. For a combined range of 10, the radius is
        // 2*10/50 - 1.1 = -0.7. A negative radius places the projectile on the opposite side of
        // the circle from the angle.
        radius = (2 * radius / (40 + radius)) - 1.1f;
        rotPt.Set(Mathf.Cos(Mathf.Deg2Rad * -angle) * radius, Mathf.Sin(Mathf.Deg2Rad * -angle) * radius, 0);
        attackBase.transform.position = attackBase.attackPosition.position + rotPt;
        angle += Time.deltaTime * 180;
        // On a full sweep the angle restarts at 0 and the facing resets, so the flip below can
        // fire again on the next sweep.
        if (angle >= maxAngle)
        {
            radius = (2 * radius / (40 + radius)) - 1.1f;
            attackBase.transform.position = attackBase.attackPosition.position + rotPt;
            angle = 0;
            attackBase.transform.eulerAngles = Vector3.zero;
        }
        // Past the half turn, the sprite is mirrored by a 180 degree yaw. The zero-rotation check
        // makes this happen once per sweep.
        if(attackBase.transform.eulerAngles == Vector3.zero && angle > 180)
        {
            attackBase.transform.eulerAngles = Vector3.up * 180;
        }

        // When the anchor object is no longer active, the orbiting projectile has nothing to
        // follow and is switched off.
        if (!attackBase.attackPosition.gameObject.activeInHierarchy)
        {
            attackBase.SetActiveOff();
            return;
        }
    }

    /// <summary>
    /// Moves along the current facing and only afterwards re-aims at the target, so each frame
    /// moves in the direction aimed on the frame before. Speed is moveSpeed plus the scroll speed,
    /// with its sign set by upDir. The projectile is switched off once it is within dis of the
    /// target.
    /// </summary>
    public void Target(AttackBase attackBase, float dis = 0.4f)
    {
        attackBase.transform.position += upDir * attackBase.transform.up * (attackBase.moveSpeed + SingletonObj<InGameData>.instence.scrollSpeed) * Time.deltaTime;
        attackBase.moveLifeTime += Time.deltaTime;
        attackBase.dir = attackBase.GetTargetDirection();
        attackBase.transform.up = attackBase.dir;
        if (attackBase.GetTargetDistance() < dis)
        {
            attackBase.SetActiveOff();
        }
    }

    /// <summary>
    /// Orbits the anchor counterclockwise. The angular speed is 360 / (6 / s) = 60*s degrees per
    /// second, with s drawn anew each frame between half and all of moveSpeed. For moveSpeed 3,
    /// this gives 90 to 180 degrees per second.
    /// </summary>
    public void FireFox(AttackBase attackBase)
    {
        float radius = attackBase.attackPlayer.playerStat.bulletLength + attackBase.attackPlayer.Buff().buffRange;
        radius =(2f + SingletonObj<UnitManager>.instence.GetPlayerZip().Count * 0.2f);
        rotPt.Set(Mathf.Cos(Mathf.Deg2Rad * angle) * radius, Mathf.Sin(Mathf.Deg2Rad * angle) * radius, 0);
        attackBase.transform.position = attackBase.attackPosition.position + rotPt;
        angle += Time.deltaTime * (360 / (6f / Random.Range(attackBase.moveSpeed * 0.5f, attackBase.moveSpeed)));
        if (angle >= maxAngle)
        {
            angle = 0;
            attackBase.transform.eulerAngles = Vector3.zero;
        }
        // Unlike Rotation, this check has no zero-rotation guard, so the 180 degree yaw is applied
        // on every frame of the second half of the sweep.
        if (angle > 180)
        {
            attackBase.transform.eulerAngles = Vector3.up * 180;
        }
        // When the anchor goes inactive, the projectile applies damage at its current position and
        // is not switched off here.
        if (!attackBase.attackPosition.gameObject.activeInHierarchy)
        {
            attackBase.GetDamage(attackBase.transform.position);
        }
    }

    /// <summary>
    /// Waits about one second, then picks the closest target to the player (passing 10 to
    /// CloseTarget). It then fixes the launch direction, arms the collider and hands over to
    /// ReturnAttack with upDir set to 1 for the outbound leg.
    /// </summary>
    public void HammerAttack(AttackBase attackBase)
    {
        switch (attackBase.state)
        {
            case 0:
                delay += Time.deltaTime;
                if (delay > 0.99f)
                {
                    attackBase.target = attackBase.attackPlayer.attackTypesZip.CloseTarget(attackBase.attackPlayer.transform.position, 10);
                    upDir = 1;
                    delay = 0;
                    attackBase.state = 1;
                    attackBase._collider.enabled = true;
                    attackBase.dir = attackBase.GetTargetDirection();
                    attackBase.Ani().SetInteger("SkilleState", 2);
                }
                break;
            case 1:
                ReturnAttack(attackBase);
                break;
        }
    }

    /// <summary>
    /// Runs a boomerang path. On the outbound leg (upDir 1) it flies straight along the fixed
    /// launch direction until lifeTime passes. It then switches to the return leg (upDir -1) and
    /// re-aims at the owner every frame. Because the position is moved before dir is updated, each
    /// frame of the return uses the previous frame's aim.
    /// </summary>
    public void ReturnAttack(AttackBase attackBase)
    {
        attackBase.transform.position += attackBase.dir * (attackBase.moveSpeed + SingletonObj<InGameData>.instence.scrollSpeed) * Time.deltaTime;
        attackBase.moveLifeTime += Time.deltaTime;
        if (upDir == 1)
        {   //날라가는중
            attackBase.transform.up = attackBase.dir;
            if (attackBase.moveLifeTime > attackBase.lifeTime)
            {
                // Turning around hides child 0, disables the collider so the return does no
                // damage, and cuts moveSpeed to 40 percent. The reduced speed stays on attackBase
                // after the return.
                upDir = upDir * -1;
                attackBase.transform.up = Vector3.up;
                attackBase.transform.GetChild(0).gameObject.SetActive(false);
                attackBase.target = attackBase.attackOwner.transform;
                attackBase.dir = attackBase.GetTargetDirection();
                attackBase.moveLifeTime = 0;
                attackBase._collider.enabled = false;
                attackBase.Ani().SetInteger("SkilleState", 3);
                attackBase.moveSpeed = attackBase.moveSpeed * 0.4f;
            }
        }
        else if (upDir == -1)
        {
            attackBase.dir = attackBase.GetTargetDirection();
            // Arrival within 0.4 resets state and upDir to 0. If the player is still alive, its
            // object, attack animation and gauge are shown again before the projectile switches
            // off.
            if (attackBase.GetTargetDistance() < 0.4f)
            {
                upDir = 0;
                attackBase.state = 0;
                if(attackBase.attackPlayer.Die == false)
                {
                    attackBase.transform.GetChild(0).gameObject.SetActive(true);
                    attackBase.attackPlayer.gameObject.SetActive(true);
                    attackBase.attackPlayer.Ani().SetBool("Attack", true);
                    attackBase.attackPlayer.gauge.gameObject.SetActive(true);
                    attackBase.Ani().SetInteger("SkilleState", 0);
                }
                attackBase.SetActiveOff();
            }
        }
    }

    /// <summary>
    /// Serves both legs of the Rona skill. With upDir 0 it flies to the target, re-aiming each
    /// frame through the limitDistance overload. Reaching within 1, or running out of lifeTime,
    /// sets state 1 so RonaAttack starts the hover phase. With upDir 1 (reached again from state 5)
    /// it returns to the owner and ends within 0.4.
    /// </summary>
    public void RonaFly(AttackBase attackBase)
    {
        attackBase.transform.position += attackBase.dir * (attackBase.moveSpeed + SingletonObj<InGameData>.instence.scrollSpeed) * Time.deltaTime;
        attackBase.moveLifeTime += Time.deltaTime;
        attackBase.dir = attackBase.GetTargetDirection(attackBase.limitDistance);
        if (upDir == 0)
        {
            if (attackBase.GetTargetDistance(attackBase.limitDistance) < 1 || attackBase.moveLifeTime >= attackBase.lifeTime)
            {
                upDir = 1;
                attackBase.transform.up = Vector3.up;
                attackBase.moveLifeTime = 0;
                attackBase.target = attackBase.attackOwner.transform;
                // The return-phase setup cuts speed to 70 percent, clears AttackNumber and shows
                // child 1 with the collider on, ready for the pull in state 1.
                attackBase.moveSpeed = attackBase.moveSpeed * 0.7f;
                attackBase.state = 1;
                attackBase.AttackNumber = 0;
                attackBase.transform.GetChild(1).gameObject.SetActive(true);
                attackBase._collider.enabled = true;
                attackBase.Ani().SetInteger("SkilleState", 1);
            }
        }
        else if (upDir == 1)
        {
            if (attackBase.GetTargetDistance() < 0.4f)
            {
                upDir = 0;
                attackBase.state = 0;
                Debug.Log($"Rona {attackBase.state}");
                if (attackBase.attackPlayer.Die == false)
                {
                    attackBase.transform.GetChild(1).gameObject.SetActive(true);
                    attackBase.attackPlayer.gameObject.SetActive(true);
                    attackBase.attackPlayer.Ani().SetBool("Attack", true);
                    attackBase.attackPlayer.gauge.gameObject.SetActive(true);
                    attackBase.Ani().SetInteger("SkilleState", 0);
                }
                attackBase.SetActiveOff();
            }
        }
    }

    /// <summary>
    /// Runs the Rona sequence in order: fly out (0), pull enemies (1), a one-frame burst setup (2),
    /// a one-second burst (3), then fly home (5). RonaFly handles both flight legs, and upDir tells
    /// them apart.
    /// </summary>
    public void RonaAttack(AttackBase attackBase)
    {
        switch (attackBase.state)
        {
            case 0:
                RonaFly(attackBase);
                break;
            case 1:
                delay += Time.deltaTime;
                // For half a second the projectile rises at 0.5 units per second and calls
                // ComeMagneticEnemy every frame at its current position. MagneticOff is called
                // once the half second is up.
                attackBase.transform.position += Vector3.up * 0.5f * Time.deltaTime;
                SingletonObj<UnitManager>.instence.ComeMagneticEnemy(attackBase.transform.position);
                if (delay >= 0.5f)
                {
                    SingletonObj<UnitManager>.instence.MagneticOff();
                    delay = 0;
                    attackBase.state = 2;
                    attackBase._collider.enabled = false;
                    attackBase.transform.GetChild(1).gameObject.SetActive(false);
                }
                break;
            case 2:
                // A single-frame step. It shows child 2, sets AttackNumber to 1 and the
                // Invincibility kind, and re-arms the collider for the burst.
                attackBase.transform.GetChild(2).gameObject.SetActive(true);
                attackBase.AttackNumber = 1;
                attackBase.AttackKind = AttackKind.Invincibility;
                attackBase._collider.enabled = true;
                attackBase.Ani().SetInteger("SkilleState", 2);
                attackBase.state = 3;
                Debug.Log($"Rona {attackBase.state}");
                break;
            case 3:
                delay += Time.deltaTime;
                if (delay > 1)
                {
                    delay = 0;
                    // After one second of the burst, the sequence jumps straight to the return
                    // flight in state 5.
                    attackBase.state = 5;
                    Debug.Log($"Rona {attackBase.state}");
                    attackBase._collider.enabled = false;
                    attackBase.transform.GetChild(2).gameObject.SetActive(false);
                    attackBase.Ani().SetInteger("SkilleState", 4);
                }
                break;
            case 4:
                // Sinks at 2 units per second for the first half second, then waits until one
                // second has passed before moving to state 5.
                delay += Time.deltaTime;
                if (delay < 0.5f)
                {
                    attackBase.transform.position -= Time.deltaTime * Vector3.up * 2;
                }
                else
                {
                    if (delay > 1)
                    {
                        delay = 0;
                        attackBase.state = 5;
                        Debug.Log($"Rona {attackBase.state}");
                        attackBase.Ani().SetInteger("SkilleState", 4);
                    }
                }
                break;
            case 5:
                RonaFly(attackBase);
                break;
        }
    }

    /// <summary>
    /// Returns a velocity toward obj. desired*speed/dist reduces to (obj - myPt)/0.3, so the
    /// projectile closes about 3.3 times the remaining gap per second and slows as it arrives. For
    /// a gap of 3 units, the speed is 10. The unit vector of myPt is then subtracted, which pulls
    /// the projectile toward the world origin at 1 unit per second. A zero gap gives zero.
    /// </summary>
    Vector3 ArriveBehaviors(Vector3 obj, Vector3 myPt)
    {
        Vector3 desiredVelocity = obj - myPt;
        float dist = Vector3.Distance(obj, myPt);
        if (dist > 0)
        {
            float magnitude = 0.3f;
            float speed = dist / (1 * magnitude);
            return desiredVelocity * speed / dist - myPt.normalized;
        }
        return Vector3.zero;
    }

    /// <summary>
    /// Waits two seconds, then wanders around the anchor while looking for a target within
    /// limitDistance. Once a target is found, it homes with a tighter 0.1 arrival distance.
    /// </summary>
    public void WaitAttack(AttackBase attackBase)
    {
        switch (attackBase.state)
        {
            case 0:
                delay += Time.deltaTime;
                if (delay > 2)
                {
                    delay = 0;
                    attackBase.state = 1;
                    attackBase._collider.enabled = true;
                    // Cos and sin use separate random angles, so x and y each fall within plus or
                    // minus 1.5 of the anchor.
                    pt.Set(Mathf.Cos(Mathf.Deg2Rad * Random.Range(0, 360)) * 1.5f, Mathf.Sin(Mathf.Deg2Rad * Random.Range(0, 360)) * 1.5f, 0);
                    upDir = 1;
                }//특정 둘레를 탐색 (기물을)
                break;
            case 1:
                Transform tr = SingletonObj<UnitManager>.instence.CloseTarget(attackBase.transform.position, attackBase.limitDistance, 0f);
                attackBase.transform.position += ArriveBehaviors(pt + attackBase.attackPosition.position, attackBase.transform.position) * Time.deltaTime;
                // If the anchor object is inactive, the projectile re-binds to the attack point of
                // unit 21. It switches off when that unit cannot be found.
                if (!attackBase.attackPosition.gameObject.activeSelf)
                {
                    PlayerBase playerBase = SingletonObj<UnitManager>.instence.FindUnit(21);
                    attackBase.attackPosition = playerBase == null ? null : playerBase.myAttackPoint;
                    if (attackBase.attackPosition == null)
                        attackBase.SetActiveOff();
                }
                if (tr != null)
                {
                    attackBase.target = tr;
                    attackBase.state = 2;
                }
                break;
            case 2:
                Target(attackBase, 0.1f);
                break;
        }
    }

    /// <summary>
    /// delay is the curve parameter from start to end through trickPosition. It grows at (moveSpeed
    /// + scroll) * 0.1 per second, so moveSpeed 8 with scroll 2 finishes in one second. At the end,
    /// GetException(1) is called and the projectile switches off.
    /// </summary>
    public void FireHole(AttackBase attackBase)
    {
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

    /// <summary>
    /// Waits 1.3 seconds, then dives at 20 units per second until y drops below -6 and shows child
    /// 2. After one more second it fires a volley, then sinks slowly and switches off below y -8.
    /// </summary>
    public void PaintSkille(AttackBase attackBase)
    {
        switch (attackBase.state)
        {
            case 0:
                delay += Time.deltaTime;
                if (delay > 1.3f)
                {
                    delay = 0;
                    attackBase.state = 1;
                }
                break;
            case 1:
                attackBase.transform.position += Vector3.down * Time.deltaTime * 20f;
                if (attackBase.transform.position.y < -6f)
                {
                    attackBase.state = 2;
                    attackBase.transform.GetChild(2).gameObject.SetActive(true);
                }
                break;
            case 2:
                delay += Time.deltaTime;
                if (delay > 1f)
                {
                    // attackType is set to PaintTankBoom only while the volley is created and is
                    // restored to PaintTank afterwards. The attacks made in between are therefore
                    // created under the boom type.
                    int addTargetMuti = attackBase.attackPlayer.skilleStat.bulletCount;
                    //특수공격 배치        
                    attackBase.attackPlayer.skilleStat.attackType = (int)SkilleAttackType.PaintTankBoom;
                    Vector3 shotDir = Vector3.up;
                    for (int i = 0; i < addTargetMuti; i++)
                    {
                        // Spread by count: 1 shot goes straight up. 2 shots use x of plus and
                        // minus 0.7. 3 shots use x of -0.6, 0 and 0.6, with the middle one at y
                        // 1.2. Any other count leaves every shot straight up.
                        switch (addTargetMuti)
                        {
                            case 1:
                                shotDir.x = 0;
                                break;
                            case 2:
                                shotDir.x = 0.7f * (i == 0 ? 1 : -1);
                                break;
                            case 3:
                                shotDir.x = (i - 1) * 0.6f;
                                if (i == 1)
                                    shotDir.y = 1.2f;
                                else
                                    shotDir.y = 1f;
                                break;
                        }
                        attackBase.attackPlayer.CreateChoiceAttack(attackBase.transform.position, shotDir, attackBase.attackPlayer.skilleStat.bulletImageType + 1, AttackKind.Invincibility);
                    }
                    attackBase.state = 3;
                    attackBase.attackPlayer.skilleStat.attackType = (int)SkilleAttackType.PaintTank;
                    delay = 0;
                }
                break;
            case 3:
                delay += Time.deltaTime;
                if (delay > 1f)
                {
                    // This descent only starts after the one-second wait and then runs at 1 unit
                    // per second.
                    attackBase.transform.position += Vector3.down * Time.deltaTime;
                    if (attackBase.transform.position.y < -8f)
                    {
                        attackBase.state = 0;
                        attackBase.SetActiveOff();
                        delay = 0;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Follows the stored curve, with delay as the parameter. State 0 flies the first arc. When
    /// that arc ends, it re-seeds the curve from its end point to the live target position at
    /// moveSpeed 21. State 1 keeps moving the end point onto the target every frame, then reports
    /// callbackSetIntValue through callBackInt on arrival within 0.4.
    /// </summary>
    public void Gigantic(AttackBase attackBase)
    {
        delay += Time.deltaTime * ((attackBase.moveSpeed + SingletonObj<InGameData>.instence.scrollSpeed) * 0.1f);
        attackBase.transform.position = MathfGraph.Bezier2(delay, new Vector3[]{
            attackBase.currnetPosition,
            attackBase.trickPosition,
            attackBase.targetPosition
        });
        switch (attackBase.state)
        {
            case 0:
                if (delay >= 1)
                {
                    attackBase.currnetPosition = attackBase.targetPosition;
                    attackBase.targetPosition = attackBase.target.position;
                    attackBase.trickPosition = attackBase.targetPosition;
                    // With moveSpeed 21 and scroll 0, the parameter advances 2.1 per second, so
                    // the chase arc lasts about half a second.
                    attackBase.moveSpeed = 21;
                    delay = 0;
                    attackBase.moveLifeTime = 0;
                    attackBase.state = 1;
                }
                break;
            case 1:
                attackBase.targetPosition = attackBase.target.position;
                attackBase.dir = (attackBase.target.position - attackBase.transform.position).normalized;
                if (attackBase.GetTargetDistance() < 0.4f)
                {
                    delay = 0;
                    attackBase.state = 0;
                    upDir = 0;
                    attackBase.callBackInt(attackBase.callbackSetIntValue);
                    attackBase.SetActiveOff();
                }
                break;
        }
    }

    /// <summary>
    /// Moves with a vertical speed of dir.y * upDir * scroll * moveSpeed and a horizontal speed of
    /// dir.x * moveSpeed * xSpeed. The sprite faces against dir. After two seconds it reappears at
    /// the screen edge and sweeps inward with growing horizontal speed. Near the centre it triggers
    /// an effect, then homes and reports back through callBackInt.
    /// </summary>
    public void Gigantic2(AttackBase attackBase)
    {
        dir.y =  attackBase.dir.y * upDir * SingletonObj<InGameData>.instence.scrollSpeed * attackBase.moveSpeed;
        dir.x =  attackBase.dir.x * attackBase.moveSpeed * xSpeed;
        attackBase.transform.position += dir * Time.deltaTime;
        attackBase.moveLifeTime += Time.deltaTime;
        attackBase.transform.up = -attackBase.dir;

        switch (attackBase.state)
        {
            case 0:
                if (attackBase.moveLifeTime > 2)
                {
                    float height = 0;
                    if(attackBase.callbackSetIntValue == 0 || attackBase.callbackSetIntValue == 2)
                    {
                        // callbackSetIntValue 0 or 2 re-enters at height 6, and any other value at
                        // height 2. The x is 17.4 on the side of the old dir.x, and the horizontal
                        // direction is then reversed so the sweep heads inward.
                        height = 6;
                    }
                    else
                    {
                        height = 2;
                    }
                    attackBase.transform.position = new Vector3(17.4f * attackBase.dir.x, height, 0);
                    attackBase.dir.y = -1;
                    attackBase.state = 1;
                    attackBase.dir.x = attackBase.dir.x * -1;
                    attackBase.moveSpeed = 1f;
                    attackBase.moveLifeTime = 0;
                }
                break;
            case 1:
                // The horizontal multiplier ramps up over time: at one second into the sweep it is
                // 5 + 3 = 8.
                xSpeed = 5 + attackBase.moveLifeTime * 3;
                // Crossing the band between x -1 and x 1 plays the destroy effect on the centre
                // line, disarms the collider and slows the projectile for the homing leg.
                if(attackBase.transform.position.x < 1 && attackBase.transform.position.x > -1)
                {
                    attackBase.EffectDestroy(new Vector3(0, attackBase.transform.position.y, 0));
                    attackBase._collider.enabled = false;
                    attackBase.moveSpeed = 4;
                    attackBase.state = 2;
                    xSpeed = 1f;
                }
                break;
            case 2:
                attackBase.dir = attackBase.GetTargetDirection(attackBase.limitDistance);
                if (attackBase.GetTargetDistance() < 0.4f)
                {
                    attackBase.state = 3;
                    upDir = 0;
                    attackBase.callBackInt(attackBase.callbackSetIntValue);
                    attackBase.SetActiveOff();
                }
                break;
        }
    }
}
