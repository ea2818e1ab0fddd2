/*
 * Builds player normal attacks and skill projectiles from pooled AttackBase objects and aims them
 * at enemies from the enemy list that UnitManager provides. GetPlayerAttackType and GetSkilleType
 * switch on the unit's attack type or player index and then call CreateAttack or
 * CreateSkilleAttack. Those methods pop an object from attackPool, bind it to the PlayerBase, and
 * pass it through SetAttack or SetSkilleAttack, which work out damage, speed, range and position
 * for each case. The targeting helpers choose the enemy with the smallest upward vertical gap and
 * skip Ghost kinds. The homing skills share a sorted target list and a cursor; SetEnemyTarget
 * builds the list on first use and OffEnemyTarget resets it.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class PlayerAttackTypes : AttackTypes
{
    /// <summary>
    /// Indexed by playerStat.myTier in the Bako skill case, so it needs an entry for every tier
    /// that reaches it.
    /// </summary>
    [SerializeField]
    private AnimatorOverrideController[] bakoAkine;
    /// <summary>
    /// Indexed by playerStat.myTier in the RunnickSword skill case.
    /// </summary>
    [SerializeField]
    private AnimatorOverrideController[] ronaMetalic;


    /// <summary>
    /// Fetched once in Start; every targeting helper scans it again on each call.
    /// </summary>
    private List<EnemyBase> enemyZip;
    /// <summary>
    /// Spread angles in degrees for the Shotgun skill, one row each for 2, 4 and 6 bullets, picked
    /// by bulletCount/2-1.
    /// </summary>
    private List<int[]> angle;
    /// <summary>
    /// Holds the object most recently made by a CreateSkilleAttack overload, so that the Shotgun
    /// loop can rotate each bullet right after creating it.
    /// </summary>
    private AttackBase skilleAttack;
    [SerializeField]
    internal CircleManager circleManager;

    /// <summary>
    /// Cursor into targetEnemy for the homing skills; SetSkilleAttack reads it before GetSkilleType
    /// advances it.
    /// </summary>
    private int unitCount;
    /// <summary>
    /// Set once the target list has been built, so repeated skill calls reuse it until
    /// OffEnemyTarget clears the flag.
    /// </summary>
    private bool check;


    private List<EnemyBase> targetEnemy; // 적들을 담을 리스트, 가까운 순서대로 있음
    private int maxUnitCount; // 적들의 유닛 수 더 가까운 적 체크를 위해

    /// <summary>
    /// The attack and targeting methods depend on these fields, so they must not run before Start.
    /// </summary>
    private void Start()
    {
        enemyZip = SingletonObj<UnitManager>.instence.GetEnemyZip();
        targetEnemy = new List<EnemyBase>();

        angle = new List<int[]>();
        angle.Add(new int[] { -7, 7 });
        angle.Add(new int[] { -22, -7, 7, 22 });
        angle.Add(new int[] { -37, -22, -7, 7, 22, 37 });
    }

    /// <summary>
    /// Returns quietly if the pool has no free object. SetAttack runs after SetAttackInfo, so its
    /// per-type position, direction and target changes are the ones that take effect.
    /// </summary>
    private void CreateAttack(PlayerBase playerBase, Vector3 dir, bool piercingOn = false, int status = 0)
    {
        var attack = attackPool.Pop_PlayerAttackStyle(playerBase.playerStat.bulletImageType, playerBase.playerStat.attackKind);
        if (attack == null)
            return;

        var index = playerBase.playerStat.playerIndex;

        playerBase.SetAttack(attack);
        // The sound plays at this component's transform, not at the player's.
        SingletonObj<SoundSystem>.instence.PlayEffectSound(playerBase.soundName[(int)SoundSet.Attack], transform);

        attack.SetUnitType(index);
        attack.SetAttackInfo(playerBase, dir, 0, LayerName.Player);
        SetAttack(playerBase, attack);
        attack.SetAttackType(playerBase.myAttackPoint, playerBase.playerStat.attackType, playerBase.playerStat.myTier, 0);
        attack.SetSoundName(playerBase.soundName[(int)SoundSet.Effect], playerBase.soundName[(int)SoundSet.Damaged]);
        attack.SetPiercing(piercingOn);
        attack.SetStatus(status);
    }

    /// <summary>
    /// Dispatches one normal attack per call; several types keep their state in
    /// playerBase.bulletCount across calls.
    /// </summary>
    public void GetPlayerAttackType(PlayerBase playerBase)
    {
        var attackType = playerBase.playerStat.attackType;
        if (attackType == (int)PlayerAttack.NONE)
            return;

        // Only the AHeavyNewGun case changes this flag; the other cases pass their piercing flag
        // directly.
        var piercingOn = false;
        switch (attackType)
        {
            case (int)PlayerAttack.BakoAll: //일반 90도 수직으로 전범위 관통
                CreateAttack(playerBase, Vector3.zero, true, 0);
                break;

            case (int)PlayerAttack.SpearAll:
                CreateAttack(playerBase, Vector3.up, false, 0);
                break;

            case (int)PlayerAttack.SpearHighSpeed: //일반 상승 공격
                CreateAttack(playerBase, Vector3.up, false, 1);
                break;
            case (int)PlayerAttack.RangedAll:
                CreateAttack(playerBase, Vector3.up, false);
                break;

            case (int)PlayerAttack.BowLaser:
                CreateAttack(playerBase, Vector3.up, true);
                break;

            case (int)PlayerAttack.BoomerangThree: //일반 3연발 발사, 각도별
                Vector3 vec3 = Vector3.up;
                for (int i = 0; i < 3; i++)
                {
                    // The three shots use x offsets of -0.5, 0 and 0.5 with y of 1, giving a
                    // spread that is left unnormalized here.
                    vec3.x = (i - 1) * 0.5f;
                    CreateAttack(playerBase, vec3, false);
                }
                break;
            case (int)PlayerAttack.WayDown:
                CreateAttack(playerBase, Vector3.down);
                break;

            case (int)PlayerAttack.Roketgauntlet:
                CreateAttack(playerBase, Vector3.zero, true);
                break;

            case (int)PlayerAttack.HandGun:
                CreateAttack(playerBase, Vector3.zero, true);
                break;

            case (int)PlayerAttack.HandMonzakGun:
                CreateAttack(playerBase, Vector3.zero, false);
                break;
            case (int)PlayerAttack.ForwardRunner:
                CreateAttack(playerBase, Vector3.up);
                break;

            // bulletCount cycles: calls 1 to 30 fire, calls 31 to 39 fire nothing, and call 40
            // resets the count to 0 without firing, so the pattern is 30 shots followed by 10
            // silent calls.
            case (int)PlayerAttack.FourPowerDefense: //방어
                playerBase.bulletCount++;
                if (playerBase.bulletCount <= 30)
                    CreateAttack(playerBase, Vector3.up, true);
                else if (playerBase.bulletCount >= 40)
                    playerBase.bulletCount = 0;
                break;
            case (int)PlayerAttack.HealingAttack:
                CreateAttack(playerBase, Vector3.up);
                break;
            // Shots 1 to 19 use the current style. Shot 20 switches to BigPower with piercing, and
            // shots 21 to 29 keep that style without piercing. Shot 30 uses BigBigPower with
            // piercing, and shot 31 reverts to BasicHeavy and resets the count. The style is
            // written to playerStat before CreateAttack, so the pool already pops the new style on
            // the same shot.
            case (int)PlayerAttack.AHeavyNewGun:
                playerBase.bulletCount++;
                if (playerBase.bulletCount == 20)
                {
                    playerBase.playerStat.bulletImageType = (int)PlayerAttackStyle.BigPower;
                    playerBase.addSpeedValue = 2.2f;
                    piercingOn = true;
                }
                else if (playerBase.bulletCount == 30)
                {
                    playerBase.playerStat.bulletImageType = (int)PlayerAttackStyle.BigBigPower;
                    playerBase.addSpeedValue = 5f;
                    piercingOn = true;
                }
                else if (playerBase.bulletCount >= 31)
                {
                    playerBase.playerStat.bulletImageType = (int)PlayerAttackStyle.BasicHeavy;
                    playerBase.addSpeedValue = 1f;
                    playerBase.bulletCount = 0;
                    piercingOn = false;
                }
                CreateAttack(playerBase, Vector3.up, piercingOn);
                break;
        }
    }

    private void SetAttack(PlayerBase playerBase, AttackBase attack)
    {
        var attackType = playerBase.playerStat.attackType;
        // buffDamage acts as a percent: an attackDamage of 50 with a buff of 120 gives 50*1.2=60.
        var damage = playerBase.playerStat.attackDamage * (0.01f * playerBase.Buff().buffDamage);
        var speed = playerBase.playerStat.bulletSpeed;
        // Range stays in raw units here; the targeting calls below scale it by 0.01 into world
        // units.
        var range = playerBase.playerStat.bulletLength + playerBase.Buff().buffRange;
        var destroyParticle = playerBase.playerStat.bulletEffectImageDestroy;
        var damageEffect = playerBase.playerStat.bulletEffectImageDamage;
        var position = playerBase.myAttackPoint.position;
        var knockbackPower = playerBase.playerStat.knockBack;

        switch (attackType)
        {
            case (int)PlayerAttack.BowLaser:
                // For one player index the laser is mirrored at random by 0 or 180 degrees about
                // Y.
                if (playerBase.playerStat.playerIndex == 16)
                {
                    attack.transform.localEulerAngles = Vector3.up * (Random.Range(0, 2) * 180);
                }
                break;
            case (int)PlayerAttack.WayDown:
                attack.attackted = true;
                // Spawns range*0.02 world units above the attack point (300 gives 6 units) and
                // moves at a fixed speed of 30 instead of the stat value.
                position.y += range * 0.01f * 2;
                speed = 30f;
                break;
            case (int)PlayerAttack.Roketgauntlet:
                // Maps range to 2r/(40+r)-1.1; r=200 gives 400/240-1.1≈0.57. The angle -1.5π
                // points straight up, so the spawn moves up by that amount, or down by 1.1 when r
                // is 0.
                range = ((2 * range) / (40f + range) - 1.1f);
                float x = Mathf.Cos(Mathf.PI * -1.5f) * range;
                float y = Mathf.Sin(Mathf.PI * -1.5f) * range;
                position += new Vector3(x, y, 0);
                break;
            case (int)PlayerAttack.HandMonzakGun:
                // Picks the nearest enemy whose upward gap lies between 2 and range*0.01;
                // Vector3.up is the no-target result, which the next line replaces with a point
                // straight ahead at full range.
                attack.targetPosition = CloseTargetPosition(playerBase.myAttackPoint.position, range * 0.01f, 2);
                if (attack.targetPosition == Vector3.up)
                    attack.targetPosition = playerBase.myAttackPoint.position + range * 0.01f * Vector3.up;
                // The target drops by a random 0.3 to 0.7, and the midpoint toward it is raised 5
                // units to form trickPosition.
                attack.targetPosition += Vector3.down * Random.Range(0.3f, 0.7f);
                attack.targetDis = Vector2.Distance(attack.targetPosition, position);
                attack.trickPosition = Vector2.Lerp(position, attack.targetPosition, 0.5f);
                attack.trickPosition.y += 5f;
                break;
            case (int)PlayerAttack.ForwardRunner:
                // The target is null when no enemy lies within range.
                attack.target = CloseTarget(playerBase.myAttackPoint.position, range * 0.01f);
                break;
            case (int)PlayerAttack.FourPowerDefense:
                // Adds a small random x jitter of up to ±0.035 to the direction and turns the
                // sprite to match.
                attack.dir.x = Random.Range(-0.035f, 0.035f);
                attack.transform.up = attack.dir;
                break;
            case (int)PlayerAttack.HealingAttack:
                // Shifts the spawn by a random offset of at most 1.2 on each axis.
                position += new Vector3(Mathf.Cos(Mathf.Deg2Rad * Random.Range(0, 360)) * 1.2f, Mathf.Sin(Mathf.Deg2Rad * Random.Range(0, 360)) * 1.2f);
                break;
            case (int)PlayerAttack.AHeavyNewGun:
                // AHeavyNewGun reads the style chosen in GetPlayerAttackType. BigPower scales
                // speed by 1.2, range by 1.5, damage by 0.85 and knockback by 0.3.
                attack.attackImageType = playerBase.playerStat.bulletImageType;
                attack.attackPlayer = playerBase;
                if (attack.attackImageType == (int)PlayerAttackStyle.BasicHeavy)
                {
                    attack.AttackKind = AttackKind.Physical;
                    attack.transform.localEulerAngles = Vector3.up * (Random.Range(0, 2) * 180);
                }

                else if (attack.attackImageType == (int)PlayerAttackStyle.BigPower)
                {
                    attack.AttackKind = AttackKind.Physical;
                    speed *= 1.2f;
                    range *= 1.5f;
                    damage *= 0.85f;
                    knockbackPower *= 0.3f;
                }

                else if (attack.attackImageType == (int)PlayerAttackStyle.BigBigPower)
                {
                    // BigBigPower multiplies range by 5 and then applies the Roketgauntlet
                    // mapping, so a range of 200 becomes 1000 and then 2000/1040-1.1≈0.82 units
                    // up.
                    attack.AttackKind = AttackKind.Invincibility;
                    speed *= 1.2f;
                    range *= 5f;
                    damage *= 15f;
                    knockbackPower *= 3f;
                    range = ((2 * range) / (40f + range) - 1.1f);
                    float xx = Mathf.Cos(Mathf.PI * -1.5f) * range;
                    float yy = Mathf.Sin(Mathf.PI * -1.5f) * range;
                    position += new Vector3(xx, yy, 0);
                }
                break;
        }
        // Every case only edits the locals, and the values are applied here once the switch ends.
        attack.SetAttackData(damage, speed, range, destroyParticle, damageEffect);
        attack.SetPosition(position);
        attack.KnockBack(knockbackPower);
    }

    /// <summary>
    /// Switches on playerIndex against PlayerSkilleDetail values, so the unit's index selects its
    /// skill.
    /// </summary>
    public void GetSkilleType(PlayerBase playerBase)
    {
        var index = playerBase.playerStat.playerIndex;
        var bulletCount = playerBase.skilleStat.bulletCount;

        // An index of -1 means the unit has no skill.
        if (index == -1)
            return;

        var tr = playerBase.myAttackPoint.position;

        switch (index)
        {
            case (int)PlayerSkilleDetail.Infinity: //무한
                CreateSkilleAttack(playerBase, tr, Vector3.zero, true);
                break;
            case (int)PlayerSkilleDetail.Teleport: //유도
                // The target list is built on the first call and kept afterward. With no targets,
                // nothing fires; otherwise the cursor steps through the list and wraps, for
                // example 0,1,2,0 with three targets.
                if (!check)
                {
                    SetEnemyTarget();
                    check = true;
                }

                if (targetEnemy.Count == 0)
                    return;

                CreateSkilleAttack(playerBase, tr, Vector3.up);
                if (unitCount < targetEnemy.Count - 1)
                    unitCount++;
                else
                    unitCount = 0;
                break;
            case (int)PlayerSkilleDetail.ShockWave: //충격파
                CreateSkilleAttack(playerBase, tr, Vector3.up);
                break;
            case (int)PlayerSkilleDetail.CloseSidewaysAngle: //횡사각
                CreateSkilleAttack(playerBase, tr, CloseTargetDirection(playerBase.transform.position));
                break;
            case (int)PlayerSkilleDetail.SpiralSpear:
                CreateSkilleAttack(playerBase, tr, Vector3.up);
                break;
            // The row is bulletCount/2-1, so 4 bullets use -22,-7,7,22. Each bullet is rotated
            // about Z and its dir is set to the new up vector; only 2, 4 or 6 bullets match a row.
            case (int)PlayerSkilleDetail.Shotgun: //스킬 산탄
                for (int i = 0; i < bulletCount; i++)
                {
                    CreateSkilleAttack(playerBase, tr, Vector3.up);
                    skilleAttack.transform.localEulerAngles = Vector3.forward * angle[(int)(bulletCount * 0.5f) - 1][i];
                    skilleAttack.dir = skilleAttack.transform.up;
                }
                // Cleared after the loop so that no later code rotates the last shotgun bullet
                // again.
                skilleAttack = null;
                break;
            case (int)PlayerSkilleDetail.SidewaysAngle: //횡사각
                CreateSkilleAttack(playerBase, tr, CloseTargetDirection(playerBase.transform.position));
                break;
            case (int)PlayerSkilleDetail.SideMeteor:
                tr = Vector3.zero;
                // Bullets start at x=-0.1*bulletCount and step 0.4 to the right: 5 bullets sit at
                // -0.5, -0.1, 0.3, 0.7 and 1.1.
                tr.x = -(bulletCount * 2 * 0.05f);
                for (int i = 0; i < bulletCount; i++)
                {
                    CreateSkilleAttack(playerBase, playerBase.myAttackPoint.position + tr, Vector3.up, false, 1);
                    tr.x = tr.x + 0.4f;
                }
                break;
            case (int)PlayerSkilleDetail.HeptaPower:
                CreateSkilleAttack(playerBase, tr, CloseTargetDirection(playerBase.transform.position));
                break;
            case (int)PlayerSkilleDetail.LastMeteor:
                // Spawns bulletLength*0.02 units above the attack point, using the unbuffed stat,
                // and falls downward.
                tr.y += playerBase.playerStat.bulletLength * 0.01f * 2;
                CreateSkilleAttack(playerBase, tr, Vector3.down);
                break;
            case (int)PlayerSkilleDetail.Shotgun2:
                CreateSkilleAttack(playerBase, tr, CloseTargetDirection(playerBase.transform.position));
                break;
            case (int)PlayerSkilleDetail.TriangleMissile:
                CreateSkilleAttack(playerBase, tr, CloseTargetDirection(playerBase.transform.position), false, 2);
                break;
            case (int)PlayerSkilleDetail.InfinityLaser:
                CreateSkilleAttack(playerBase, tr, Vector3.up, true);
                break;
            case (int)PlayerSkilleDetail.NaloInfinity:
                CreateSkilleAttack(playerBase, Vector3.zero, Vector3.zero, true);
                break;
            case (int)PlayerSkilleDetail.ThreeDefenseMissile:
                // Aims at the nearest enemy with an upward gap under 10 and spawns at a random
                // offset of up to 2 on each axis around it.
                Vector3 targetPt = CloseTargetPosition(playerBase.transform.position, 10f, 0f);

                Vector3 spawnPt = new Vector3(Mathf.Cos(Mathf.Deg2Rad * Random.Range(0, 360)) * 2f, Mathf.Sin(Mathf.Deg2Rad * Random.Range(0, 360)) * 2f, 0);

                // Vector3.up is the no-target result; in that case the missile starts at the
                // player and flies straight up.
                if (targetPt != Vector3.up)
                    spawnPt += targetPt;
                else
                {
                    spawnPt = playerBase.transform.position;
                    targetPt = playerBase.transform.position + Vector3.up;
                }
                Vector3 dir = (targetPt - spawnPt).normalized;

                CreateSkilleAttack(playerBase, spawnPt, dir, true);
                break;
            case (int)PlayerSkilleDetail.HinorisBullet: //유도
                if (!check)
                {
                    SetEnemyTarget();
                    check = true;
                }

                if (targetEnemy.Count == 0)
                    return;

                // Fires from the player toward the current target. The cursor stops at the last
                // target instead of wrapping, so three targets give 0,1,2,2,2.
                CreateSkilleAttack(playerBase, playerBase.transform.position, (targetEnemy[unitCount].transform.position - playerBase.transform.position).normalized, false, 3);

                if (unitCount < targetEnemy.Count - 1)
                    unitCount++;
                break;
            case (int)PlayerSkilleDetail.FixedGun:
                CreateSkilleAttack(playerBase, tr, Vector3.zero);
                break;
            case (int)PlayerSkilleDetail.Fox:  //여우 기사단
                // This skill goes to circleManager instead of the attack pool.
                circleManager.CreateFoxBullet(playerBase, tr, Vector3.zero, false);
                break;
            case (int)PlayerSkilleDetail.Bako: //감정 해일
                CreateSkilleAttack(playerBase, tr, Vector3.zero, true);
                break;

            case (int)PlayerSkilleDetail.RunnickSword:
                CreateSkilleAttack(playerBase, playerBase.transform.position, Vector3.zero, true);
                break;
            case (int)PlayerSkilleDetail.Rona:
                CreateSkilleAttack(playerBase, playerBase.transform.position, Vector3.zero, true);
                break;
        }
    }

    /// <summary>
    /// Works out skill values as the player's stats times the skill multipliers, then applies any
    /// per-skill overrides.
    /// </summary>
    private void SetSkilleAttack(PlayerBase playerBase, AttackBase attack)
    {
        var index = playerBase.playerStat.playerIndex;
        // For example, an attackDamage of 50, a buff of 120 and a skill multiplier of 3 give
        // 50*1.2*3=180.
        var damage = playerBase.playerStat.attackDamage * (0.01f * playerBase.Buff().buffDamage) * playerBase.skilleStat.attackDamage;
        var speed = playerBase.playerStat.bulletSpeed * playerBase.skilleStat.bulletSpeed;
        var range = (playerBase.playerStat.bulletLength + playerBase.Buff().buffRange) * playerBase.skilleStat.bulletLength;
        var destroyParticle = playerBase.skilleStat.bulletEffectImageDestroy;
        var damageEffect = playerBase.skilleStat.bulletEffectImageDamage;

        switch (index)
        {
            case (int)PlayerSkilleDetail.Infinity: //무한
                attack.attackted = true;
                break;
            case (int)PlayerSkilleDetail.Teleport: //유도
                attack.attackted = true;
                speed = 30f;
                // Uses the cursor's current target; GetSkilleType returns before reaching this
                // point when the list is empty.
                attack.target = targetEnemy[unitCount].transform;
                break;
            case (int)PlayerSkilleDetail.LastMeteor:
                attack.attackted = true;
                speed = 30f;
                break;
            case (int)PlayerSkilleDetail.NaloInfinity:
                // Attaches the skill to the first child of the player's current normal attack and
                // copies its rotation, so the player needs an active attack.
                attack.transform.parent = playerBase.attack.transform.GetChild(0);
                attack.transform.localPosition = Vector3.zero;
                attack.transform.eulerAngles = playerBase.attack.transform.eulerAngles;
                break;
            case (int)PlayerSkilleDetail.ThreeDefenseMissile:
                attack.attackted = true;
                speed = 30f;
                break;
            case (int)PlayerSkilleDetail.FixedGun:
                attack.attackPlayer = playerBase;
                break;
            case (int)PlayerSkilleDetail.Fox:
                attack.attackPlayer = playerBase;
                break;
            case (int)PlayerSkilleDetail.Bako:
                attack.attackted = true;
                attack.target = CloseTarget(playerBase.myAttackPoint.position, range * 0.01f);
                attack.SetAni(bakoAkine[playerBase.playerStat.myTier]);
                attack.attackPlayer = playerBase;
                // The player and its gauge are hidden while the skill object acts on its behalf.
                playerBase.gameObject.SetActive(false);
                playerBase.gauge.gameObject.SetActive(false);
                break;
            case (int)PlayerSkilleDetail.RunnickSword:
                attack.attackted = true;
                attack.target = CloseTarget(playerBase.myAttackPoint.position, range * 0.01f);
                attack.dir = attack.GetTargetDirection();
                attack.SetAni(ronaMetalic[playerBase.playerStat.myTier]);
                attack.attackPlayer = playerBase;
                playerBase.gameObject.SetActive(false);
                playerBase.gauge.gameObject.SetActive(false);
                // The animator's SkilleState starts at 0 after the tier's override controller is
                // applied.
                attack.Ani().SetInteger("SkilleState", 0);
                break;
            case (int)PlayerSkilleDetail.Rona:
                attack.attackPlayer = playerBase;
                // Places the skill at world (0,-3,0), overriding the point passed to
                // CreateSkilleAttack.
                attack.transform.position = Vector3.down * 3f;
                break;
        }
        attack.SetAttackData(damage, speed, range, destroyParticle, damageEffect);
    }

    private void CreateSkilleAttack(PlayerBase playerBase, Vector3 pt, Vector3 dir, bool piercingOn = false, int status = 0)
    {
        // The pool index is skilleStat.bulletImageType minus one. If no object is free, the method
        // returns and skilleAttack keeps its earlier value.
        var attack = attackPool.Pop_PlayerSkilleAttackStyle(playerBase.skilleStat.bulletImageType - 1, playerBase.skilleStat.attackKind);

        if (attack == null)
            return;
        skilleAttack = attack;

        playerBase.SetSkille(attack);
        // SetPosition runs before SetSkilleAttack, so the position and parent changes made there
        // for NaloInfinity and Rona take effect.
        attack.SetPosition(pt);
        attack.SetAttackInfo(playerBase, dir, 1, LayerName.Player);
        SetSkilleAttack(playerBase, attack);
        attack.SetAttackType(playerBase.myAttackPoint, playerBase.skilleStat.attackType, playerBase.playerStat.myTier, 2);
        attack.KnockBack(playerBase.playerStat.knockBack * playerBase.skilleStat.knockBack);
        attack.SetSoundName(playerBase.soundName[(int)SoundSet.Effect], playerBase.soundName[(int)SoundSet.Damaged]);
        attack.SetPiercing(piercingOn);
        attack.SetStatus(status);
    }

    /// <summary>
    /// Public overload in which the caller chooses the image type and attack kind; every other
    /// value still comes from skilleStat.
    /// </summary>
    public void CreateSkilleAttack(PlayerBase playerBase, Vector3 pt, Vector3 dir, int bulletImageType, AttackKind attackKind, bool piercingOn = false, int status = 0)
    {
        var attack = attackPool.Pop_PlayerSkilleAttackStyle(bulletImageType - 1, attackKind);

        if (attack == null)
            return;
        skilleAttack = attack;

        playerBase.SetSkille(attack);
        attack.SetPosition(pt);
        attack.SetAttackInfo(playerBase, dir, 1, LayerName.Player);
        SetSkilleAttack(playerBase, attack);
        attack.SetAttackType(playerBase.myAttackPoint, playerBase.skilleStat.attackType, playerBase.playerStat.myTier, 2);
        attack.KnockBack(playerBase.playerStat.knockBack * playerBase.skilleStat.knockBack);
        attack.SetSoundName(playerBase.soundName[(int)SoundSet.Effect], playerBase.soundName[(int)SoundSet.Damaged]);
        attack.SetPiercing(piercingOn);
        attack.SetStatus(status);
    }

    /// <summary>
    /// 스킬 적 대상 지정, 적 유닛 오름차순으로 정렬
    /// </summary>
    public void SetEnemyTarget()
    {
        // Appends to targetEnemy without clearing it, which relies on OffEnemyTarget having
        // cleared the list since the last build.
        unitCount = 0;
        maxUnitCount = enemyZip.Count;
        for (int i = 0; i < maxUnitCount; i++)
        {
            // Keeps only living enemies at y of -2 or higher.
            if (!enemyZip[i].GetDie() && enemyZip[i].transform.position.y >= -2f)
            {
                targetEnemy.Add(enemyZip[i]);
            }
        }

        // Sorts by MyPosition().y in ascending order, so the lowest enemy is targeted first.
        targetEnemy.Sort(delegate (EnemyBase a, EnemyBase b)
        {
            if (a.MyPosition().y > b.MyPosition().y) return 1;
            else if (a.MyPosition().y < b.MyPosition().y) return -1;
            else return 0;
        });
    }

    /// <summary>
    /// Resets the cursor, the flag and the list so that the next homing skill rebuilds its targets.
    /// </summary>
    public void OffEnemyTarget()
    {
        unitCount = 0;
        check = false;
        targetEnemy.Clear();
    }

    /// <summary>
    /// Returns the normalized direction to the non-Ghost enemy with the smallest non-negative
    /// upward gap under 10, or Vector3.up if there is none. With gaps of 3 and 7, the 3 wins, and
    /// on a tie the strict comparison keeps the earlier enemy.
    /// </summary>
    private Vector3 CloseTargetDirection(Vector3 pt)
    {
        if (enemyZip.Count == 0)
            return Vector3.up;
        int k = 0;
        float min = 10f;
        float n = 0f;

        for (int i = 0; i < enemyZip.Count; i++)
        {
            n = enemyZip[i].transform.position.y - pt.y;
            if (n >= 0 && n < min && enemyZip[i].enemyStat.attackKind != AttackKind.Ghost)
            {
                min = n;
                k = i;
            }
        }

        // min drops below 10 only when some enemy qualified, which tells a real target apart from
        // the starting index k=0.
        if (min >= 0f && min < 10f)
            return (enemyZip[k].transform.position - pt).normalized;

        return Vector3.up;
    }

    /// <summary>
    /// Same search as CloseTargetDirection, limited to gaps in [minDis, maxDis), and it returns the
    /// enemy's position; Vector3.up means no target.
    /// </summary>
    private Vector3 CloseTargetPosition(Vector3 pt, float maxDis = 10f, float minDis = 0f)
    {
        if (enemyZip.Count == 0)
            return Vector3.up;
        int k = 0;
        float min = maxDis;
        float n = 0f;
        for (int i = 0; i < enemyZip.Count; i++)
        {
            n = enemyZip[i].transform.position.y - pt.y;
            if (n >= minDis && n < min && enemyZip[i].enemyStat.attackKind != AttackKind.Ghost)
            {
                min = n;
                k = i;
            }
        }

        if (min >= 0f && min < maxDis)
            return enemyZip[k].transform.position;

        return Vector3.up;
    }

    /// <summary>
    /// Same search as CloseTargetPosition with a minimum gap of 0; it returns the enemy's
    /// transform, or null when none is in range.
    /// </summary>
    public Transform CloseTarget(Vector3 pt, float maxDis = 10f)
    {
        if (enemyZip.Count == 0)
            return null;
        int k = 0;
        float min = maxDis;
        float n = 0f;
        for (int i = 0; i < enemyZip.Count; i++)
        {
            n = enemyZip[i].transform.position.y - pt.y;
            if (n >= 0f && n < min && enemyZip[i].enemyStat.attackKind != AttackKind.Ghost)
            {
                min = n;
                k = i;
            }
        }

        if (min >= 0f && min < maxDis)
            return enemyZip[k].transform;
        return null;
    }
}
