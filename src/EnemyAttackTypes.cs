/*
 * Spawns enemy projectiles from a pool according to the attack type stored in the enemy's stats.
 * GetEnemyAttackType picks one or more directions for that type and calls CreateAttack once per
 * shot; CreateAttack pops a pooled attack, places it through SetAttack, then sets its owner, type,
 * piercing and sounds. The count field carries a slot number from GetEnemyAttackType into
 * SetAttack for the RonaBoss1 and RonaBoss2 types, so the two must run in that order within one
 * call.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyAttackTypes : AttackTypes
{

    [SerializeField]
    List<PlayerBase> playerZip;

    /// <summary>
    /// Slot index, 0 to 3, for RonaBoss placements; set in GetEnemyAttackType and read in
    /// SetAttack, which also advances it for RonaBoss1.
    /// </summary>
    int count;
    void Start()
    {
        // Filled at Start from UnitManager, replacing any serialized value.
        playerZip = SingletonObj<UnitManager>.instence.GetPlayerZip();
    }

    /// <summary>
    /// attackTypeNumber indexes enemyStat.attackType, so it must lie within that array; types
    /// missing from the switch spawn nothing.
    /// </summary>
    public void GetEnemyAttackType(EnemyBase enemyBase, int attackTypeNumber)
    {
        int attackType = enemyBase.enemyStat.attackType[attackTypeNumber];
        Vector3 dir = Vector3.zero;

        switch((EnemyAttackType) attackType)
        {
            // 정면 슛 
            case EnemyAttackType.Straight:
                // 방향 - 정면.
                dir = Vector3.down;
                CreateAttack(enemyBase, dir, attackTypeNumber);
                break;
            // 타겟을 향해 슛.
            case EnemyAttackType.target:
                // 타겟 방향
                dir = enemyBase.shootTarget;
                CreateAttack(enemyBase, dir, attackTypeNumber);
                break;
            // 관통 슛.
            case EnemyAttackType.StraightPiercing:
                // 방향 - 정면.
                dir = Vector3.down;
                CreateAttack(enemyBase, dir, attackTypeNumber, true);
                break;
            // 3way
            case EnemyAttackType.Way3:
                dir = Vector3.down;
                for (int i = 0; i < 3; i++)
                {
                    // x is -0.5, 0 and 0.5 for i 0, 1 and 2, fanning the three shots around
                    // straight down.
                    dir.x = (i - 1) * 0.5f;
                    CreateAttack(enemyBase, dir, attackTypeNumber);
                }
                break;
            // 5way
            case EnemyAttackType.Way5:
                dir = Vector3.down;
                for (int i = 0; i < 5; i++)
                {
                    // x runs -1, -0.5, 0, 0.5 and 1 across the five shots.
                    dir.x = (i - 2) * 0.5f;
                    CreateAttack(enemyBase, dir, attackTypeNumber);
                }
                break;
            // 연속세번
            case EnemyAttackType.ContinueShot:
                dir = Vector3.down;
                // All three shots are created within this one call, with the same direction.
                for (int i = 0; i < 3; i++)
                {
                    CreateAttack(enemyBase, dir, attackTypeNumber);
                }
                break;
            // 정면 브레스
            case EnemyAttackType.Breath:
                dir = Vector3.down;
                // x값 랜덤
                dir.x = UnityEngine.Random.Range(-0.2f, 0.2f);
                CreateAttack(enemyBase, dir, attackTypeNumber);
                break;
            // NEW 화염길 생성
            case EnemyAttackType.FireRoad:
                dir = Vector3.down;
                CreateAttack(enemyBase, dir, attackTypeNumber, true);
                break;
            // NEW 돌진
            case EnemyAttackType.Rush:
                dir = Vector3.down;
                CreateAttack(enemyBase, dir, attackTypeNumber);
                break;
            // NEW 절단 돌진
            case EnemyAttackType.PiercingRush:
                dir = Vector3.down;
                CreateAttack(enemyBase, dir, attackTypeNumber);
                break;
            // NEW 거울 반사 공격.
            case EnemyAttackType.MirrorAttack:
                dir = Vector3.zero;
                CreateAttack(enemyBase, dir, attackTypeNumber);
                break;
            case EnemyAttackType.RonaBoss1:
                dir = Vector3.down;
                // count starts at 0 or 2 and SetAttack adds one per shot, so the pair fills slots
                // 0 and 1 or slots 2 and 3.
                count = UnityEngine.Random.Range(0, 2) == 0 ? 0 : 2;
                for (int i = 0; i < 2; i++)
                {
                    CreateAttack(enemyBase, dir, attackTypeNumber, true);
                }
                break;
            case EnemyAttackType.RonaBoss2:
                dir = Vector3.down;
                int num = UnityEngine.Random.Range(0, 2);
                for (int i = 0; i < 2; i++)
                {
                    // SetAttack does not advance count for this type; num 0 gives slots 0 and 2,
                    // num 1 gives slots 1 and 3.
                    count = num + i * 2;
                    CreateAttack(enemyBase, dir, attackTypeNumber, true);
                }
                break;
            case EnemyAttackType.RonaBoss3:
                dir = Vector3.down;
                CreateAttack(enemyBase, dir, attackTypeNumber, true);
                break;
        }
    }

    /// <summary>
    /// If the pool returns null the shot is skipped and nothing is set. Placement through SetAttack
    /// happens before SetAttackInfo and the other setters.
    /// </summary>
    void CreateAttack(EnemyBase enemyBase, Vector3 dir, int attackTypeNumber, bool piercingOn = false)
    {
        AttackBase attack = attackPool.Pop_EnemyAttackStyle(enemyBase.enemyStat.bulletImageType, enemyBase.enemyStat.attackKind);

        if (attack == null)
        {
            return;
        }
        int index = enemyBase.enemyStat.enemyIndex;
        // For enemy indices 43, 44 and 45 the enemy is also given the attack through its own
        // SetAttack.
        if (index == 43 ||
            index == 44 ||
            index == 45)
        {
            enemyBase.SetAttack(attack);
        }

        SetAttack(enemyBase, attack, attackTypeNumber);

        

        attack.SetAttackInfo(enemyBase, dir, 0, LayerName.Enemy);
        attack.SetAttackType(enemyBase.transform, enemyBase.enemyStat.attackType[attackTypeNumber], 0, 1);
        attack.SetPiercing(piercingOn);
        // Sound names are read from the enemy's soundName array at the Effect and Damaged slots.
        attack.SetSoundName(enemyBase.soundName[(int)SoundSet.Effect], enemyBase.soundName[(int)SoundSet.Damaged]);
        
    }

    /// <summary>
    /// Every attack starts at the enemy's position; the three RonaBoss types move it, and flip its
    /// sprite, by slot before speed, length and effect images are written.
    /// </summary>
    void SetAttack(EnemyBase enemyBase, AttackBase attack, int attackTypeNumber)
    {
        int attackType = enemyBase.enemyStat.attackType[attackTypeNumber];
        float bulletSpeed = enemyBase.enemyStat.bulletSpeed;
        float bulletLength = enemyBase.enemyStat.bulletLength;
        int bulletDestroyImage = enemyBase.enemyStat.bulletEffectImageDestroy;
        int bulletDamageImage = enemyBase.enemyStat.bulletEffectImageDamage;

        Vector3 position = enemyBase.transform.position;

        switch ((EnemyAttackType)attackType)
        {
            case EnemyAttackType.RonaBoss1:
                // The attack stores its slot and gets enemyBase.SetAddObjs as its int callback.
                // Slots 0 and 1 sit left with flipped sprites, 2 and 3 sit right unflipped, and 1
                // and 3 are lower and farther out; slot 0, for example, lands 2.2 left and 1.2 up.
                attack.callbackSetIntValue = count;
                attack.callBackInt = enemyBase.SetAddObjs;
                if(count == 0)
                {
                    position += new Vector3(-2.2f, 1.2f, 0);
                    attack.SetFlipSprite(true);
                }
                else if(count == 1)
                {
                    position += new Vector3(-2.8f, -1.2f, 0);
                    attack.SetFlipSprite(true);
                }
                else if(count == 2)
                {
                    position += new Vector3(2.2f, 1.2f, 0);
                    attack.SetFlipSprite(false);
                }
                else if (count == 3)
                {
                    position += new Vector3(2.8f, -1.2f, 0);
                    attack.SetFlipSprite(false);
                }
                // The enemy records the attack under its slot before count moves on to the next
                // shot.
                enemyBase.SetAddObjs(attack, count);
                count++;
                break;
            case EnemyAttackType.RonaBoss2:
                attack.callbackSetIntValue = count;
                attack.callBackInt = enemyBase.SetAddObjs;
                if (count == 0)
                {
                    position += new Vector3(-2.2f, 1.2f, 0);
                    attack.SetFlipSprite(true);
                }
                else if (count == 1)
                {
                    position += new Vector3(-2.8f, -1.2f, 0);
                    attack.SetFlipSprite(true);
                }
                else if (count == 2)
                {
                    position += new Vector3(2.2f, 1.2f, 0);
                    attack.SetFlipSprite(false);
                }
                else if (count == 3)
                {
                    position += new Vector3(2.8f, -1.2f, 0);
                    attack.SetFlipSprite(false);
                }
                // Same placement as RonaBoss1, but count is left for GetEnemyAttackType to set
                // before each shot.
                enemyBase.SetAddObjs(attack, count);
                break;
            case EnemyAttackType.RonaBoss3:
                // The base here is this component's own transform rather than the enemy's, shifted
                // down by bulletLength times 0.003; a length of 1000 gives 3 units.
                position = transform.position + Vector3.down * (bulletLength * 0.003f);
                break;
        }
        // Speed, length and effect images are applied to every type, with the first argument fixed
        // at 0.
        attack.SetAttackData(0, bulletSpeed, bulletLength, bulletDestroyImage, bulletDamageImage);
        attack.SetPosition(position);
    }
}
