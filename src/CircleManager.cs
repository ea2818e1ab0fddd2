/*
 * Places pooled attack objects on a ring and spins this object while any are placed.
 * CreateFoxBullet pops an attack from the pool, configures it from the player's own and skill
 * stats, and puts it in the next 60-degree slot; Update then rotates the transform. Start must run
 * before CreateFoxBullet, since the ring radius reads the cached player list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CircleManager : MonoBehaviour
{
    [SerializeField]
    private AttackPool attackPool;
    [SerializeField]
    private Transform[] segments;
    [SerializeField]
    private float halfSize;
    [SerializeField]
    private float moveSpeed = 70f;
    private Vector3 angleRotation;
    private PlayerBase player;
    private float angle;
    /// <summary>
    /// segmentCount counts filled slots; placement stops once it reaches maxSegment, and rotation
    /// runs only while it is above zero.
    /// </summary>
    public int segmentCount = 0;
    public int maxSegment = 0;
    private List<AttackBase> attacks;
    private List<PlayerBase> playerZip;

    private void Awake()
    {
        // Rebuilds segments from the direct children, replacing any array set in the inspector.
        segments = new Transform[transform.childCount];
        attacks = new List<AttackBase>();   
        for(int i = 0; i < transform.childCount; i++)
        {
            segments[i] = transform.GetChild(i);
        }
    }
    private void Start()
    {
        // Caches the list from the unit manager; its Count sets the ring radius in
        // CreateFoxBullet.
        playerZip = SingletonObj<UnitManager>.instence.GetPlayerZip();
    }
    private void Update()
    {
        if(segmentCount > 0)
        {
            CircleMove();
        }
    }

    private void CircleMove()
    {
        angle += Time.deltaTime * moveSpeed;
        // Advances moveSpeed degrees per second, so at the default 70 a turn takes about 5.1
        // seconds; wrapping resets to 0 and drops the overshoot past 360.
        if(angle >= 360f)
        {
            angle = 0;
        }
        transform.localEulerAngles = Vector3.forward * angle;
    }

    /// <summary>
    /// 여우불 원형생성
    /// </summary>
    public void CreateFoxBullet(PlayerBase playerBase, Vector3 pt, Vector3 dir, bool piercingOn = false, int status = 0)
    {
        transform.localPosition = Vector3.zero;
        if (segmentCount >= maxSegment) return;
        //포지션,방향,원형회전생성초기진행방식
        AttackBase attack = attackPool.Pop_PlayerSkilleAttackStyle((int)playerBase.skilleStat.bulletImageType - 1, playerBase.skilleStat.attackKind);
        if (attack == null)
        {
            return;
        }

        playerBase.SetSkille(attack);
        attack.SetPosition(pt);                         //포지션 지정
        attack.SetAttackInfo(playerBase, dir, 1, LayerName.Player);      //플레이어 공격정보 지정
        SetSkilleAttack(playerBase, attack);          // 유닛에 스킬에따른 미사엃 스텟 지정
        attack.KnockBack(playerBase.playerStat.knockBack * playerBase.skilleStat.knockBack);
        attack.SetSoundName(playerBase.soundName[1], playerBase.soundName[2]);
        attack.SetPiercing(piercingOn);
        attack.SetStatus(status);
        if (!attacks.Contains(attack))
        {
            attacks.Add(attack);
        }
        attack.uniqAttack = 1;

        // 360 / 6 is integer 60, so slot n sits at n*60 degrees on a radius of 2 plus 0.2 per
        // player; e.g. slot 2 with 5 players gives 120 degrees and radius 3, so x = -1.5, y ≈ 2.6,
        // assigned as a world position.
        float x = Mathf.Cos(Mathf.Deg2Rad * (segmentCount * (360 / 6))) * (2 + playerZip.Count * 0.2f);// 방패개수에 맞는 좌표값 계산
        float y = Mathf.Sin(Mathf.Deg2Rad * (segmentCount * (360 / 6))) * (2 + playerZip.Count * 0.2f);// 방패개수에 맞는 좌표값 계산
        angleRotation.Set(x, y, 0);

        attack.transform.position = angleRotation;
        if (segmentCount < maxSegment)
        {
            segmentCount++;
        }

        attack.SetAttackType(playerBase.myAttackPoint, playerBase.skilleStat.attackType, playerBase.playerStat.myTier, AttackPoint.Melee);
    }
    private void SetSkilleAttack(PlayerBase playerBase, AttackBase attack)
    {
        // Damage is base damage times the buff percent times the skill multiplier, e.g. 10 * 1.5
        // (buff 150) * 2 = 30; range adds the buff before scaling.
        float iValue = playerBase.playerStat.attackDamage * (playerBase.Buff().buffDamage * 0.01f) * playerBase.skilleStat.attackDamage;
        float bulletSpeed = playerBase.playerStat.bulletSpeed * playerBase.skilleStat.bulletSpeed;
        float bulletLength = (playerBase.playerStat.bulletLength + playerBase.Buff().buffRange) * playerBase.skilleStat.bulletLength;
        int bulletDstImage = playerBase.skilleStat.bulletEffectImageDestroy;
        int bulletImage = playerBase.skilleStat.bulletEffectImageDamage;

        //추가스킬 데미지계산
        attack.attackPlayer = playerBase;
        attack.SetAttackData(iValue, bulletSpeed, bulletLength, bulletDstImage, bulletImage);
    }
}
