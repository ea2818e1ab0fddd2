/*
 * Creates skill attacks for a hero: it takes a pooled attack that matches the hero's skill bullet
 * type and attack kind, and sets its position, owner, damage, speed, range, knockback, sounds,
 * piercing and status from the hero's base stats, buffs and skill multipliers. Each attack handed
 * out is recorded once in a list. The player list is taken from UnitManager in Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class PaintManager : MonoBehaviour
{
    [SerializeField]
    private AttackPool attackPool;
    private PlayerBase player;
    private List<AttackBase> attacks;
    private List<PlayerBase> playerZip;

    private void Awake()
    {
        attacks = new List<AttackBase>();
    }

    private void Start()
    {
        playerZip = SingletonObj<UnitManager>.instence.GetPlayerZip();
    }

    public void CreatePaint(PlayerBase playerBase, Vector3 pt, Vector3 dir, bool piercingOn = false, int status = 0)
    {
        transform.localPosition = Vector3.zero;
        // bulletImageType is counted from 1, so 1 is subtracted to get the pool index. If the pool
        // returns null, no attack is made.
        AttackBase attack = attackPool.Pop_PlayerSkilleAttackStyle(playerBase.skilleStat.bulletImageType - 1, playerBase.skilleStat.attackKind);
        if (attack == null) return;

        playerBase.SetSkille(attack);
        attack.SetPosition(pt);
        attack.SetAttackInfo(playerBase, dir, 1, LayerName.Player);
        SetSkilleAttack(playerBase, attack);
        attack.KnockBack(playerBase.playerStat.knockBack * playerBase.skilleStat.knockBack);
        attack.SetSoundName(playerBase.soundName[(int)SoundSet.Effect], playerBase.soundName[(int)SoundSet.Damaged]);
        attack.SetPiercing(piercingOn);
        attack.SetStatus(status);
        // Pooled attacks come back over and over, so the list adds each one only once.
        if (!attacks.Contains(attack))
        {
            attacks.Add(attack);
        }
        attack.SetAttackType(playerBase.myAttackPoint, playerBase.skilleStat.attackType, playerBase.playerStat.myTier, 2);
    }

    private void SetSkilleAttack(PlayerBase playerBase, AttackBase attack)
    {
        // buffDamage is a percentage. For example, attack 100, buff 120 and skill multiplier 1.5
        // give 100 × 1.2 × 1.5 = 180.
        float damage = playerBase.playerStat.attackDamage * (playerBase.Buff().buffDamage * 0.01f) * playerBase.skilleStat.attackDamage;
        float speed = playerBase.playerStat.bulletSpeed * playerBase.skilleStat.bulletSpeed;
        // The buff range is added to the base bullet length before the skill multiplier is
        // applied, so (5 + 1) × 2 = 12.
        float length = (playerBase.playerStat.bulletLength + playerBase.Buff().buffRange) * playerBase.skilleStat.bulletLength;
        int destroyEffect = playerBase.skilleStat.bulletEffectImageDestroy;
        int damageEffect = playerBase.skilleStat.bulletEffectImageDamage;
        attack.attackPlayer = playerBase;
        attack.SetAttackData(damage, speed, length, destroyEffect, damageEffect);
    }
}
