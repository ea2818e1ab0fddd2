/*
 * Runs one pooled player unit: it fires attacks through attackTypesZip on a buffed delay, plays
 * voice lines, drives a state machine, and handles enemy hits and death. Awake caches child
 * objects by hierarchy index and builds the state machine. SetData must run before SetSkille,
 * because SetSkille reads playerStat.playerIndex to pick a state. Hits arrive through
 * OnTriggerEnter2D, where shieldType decides whether SetOff runs; SetOff spends a shield charge or
 * marks the unit dead and reports it to CharacterManager. The die flag is shared with PlayerPool,
 * which only reuses units that are inactive and dead.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerBase : CharBase
{
    public PlayerStat playerStat;
    public SkilleStat skilleStat;
    CharacterManager characterManager;

    public Transform myAttackPoint;
    /// <summary>
    /// 지막 원큐 액션
    /// </summary>
    public bool oneAttack;
    /// <summary>
    /// Assigned by PlayerPool when the unit is created; every attack and skill projectile is
    /// spawned through it.
    /// </summary>
    public PlayerAttackTypes attackTypesZip;

    StateMachine<PlayerBase> stateMachine;

    Player_Action action;
    BuffSystem buffSystem;
    [SerializeField] GameObject[] buffObj;

    ObjActiveOff knockBackEffect;

    /// <summary>
    /// 유닛 공격 딜레이
    /// </summary>
    public float delay;

    /// <summary>
    /// While true, Update moves the unit upward every frame until it passes y 11 and dies.
    /// </summary>
    bool forwardMoveOn;

    /// <summary>
    /// Each hit that reaches SetOff with a positive count resets it to 0 instead of killing, so any
    /// positive value absorbs exactly one hit.
    /// </summary>
    public int shieldCount;

    public AttackBase attack;
    public AttackBase skille;
    CapsuleCollider2D capsuleCollider2D;
    ParticleSystem dustEffet;

    GameObject resurrectedObj;

    public GameObject gauge;
    Image bar;

    [SerializeField] ShieldType shieldType;

    public int bulletCount;

    internal float skilleDelay;

    /// <summary>
    /// Seconds since the last idle attack voice, compared against randAttackSound, which is redrawn
    /// between 5 and 12 seconds after each voice.
    /// </summary>
    float generalAttackSoundDelay;
    float randAttackSound;
    /// <summary>
    /// Extra multiplier on the attack delay threshold; SetData resets it to 1.
    /// </summary>
    public float addSpeedValue;

    private void PlayerAwake()
    {
        InitAwake();
        capsuleCollider2D = GetComponent<CapsuleCollider2D>();
        // Children are fetched by position, so the prefab hierarchy order (1 attack point, 3
        // knockback effect, 4 dust, 5 resurrection object) must not change.
        dustEffet = transform.GetChild(4).GetComponent<ParticleSystem>();
        resurrectedObj = transform.GetChild(5).gameObject;
    }

    public CapsuleCollider2D CapsulCol() { return capsuleCollider2D; }

    private void PlayerStart()
    {
        InitStart();
        dustEffet.Stop();
    }

    public void CreateChoiceAttack(Vector3 pt, Vector3 dir, int bulletImageType, AttackKind attackKind)
    {
        attackTypesZip.CreateSkilleAttack(this, pt, dir, bulletImageType, attackKind, false, 0);
    }

    public void SetDustEffect(bool on)
    {
        if (on)
            dustEffet.Play();
        else if (!on)
            dustEffet.Stop();
    }

    private void Awake()
    {
        PlayerAwake();

        myAttackPoint = transform.GetChild(1);
        knockBackEffect = transform.GetChild(3).GetComponent<ObjActiveOff>();

        stateMachine = new StateMachine<PlayerBase>(this);
        action = new Player_Action();
    }

    private void Start()
    {
        oneAttack = false;
        PlayerStart();
    }

    private void Update()
    {
        // Dead units stop attacking, but the state machine still ticks so the death state set by
        // SetOff can run.
        if (!die)
        {
            Attack();
        }
        stateMachine.StateUpdate();

        if (forwardMoveOn)
        {
            // Vector3.up times deltaTime gives a speed of one world unit per second.
            MoveMent(Vector3.up);
        }
    }

    public void SetGaugeBar(float maxTime, float time)
    {
        // Fill is the elapsed fraction, for example time 0.5 of maxTime 2 gives 0.25.
        bar.fillAmount = time / maxTime;

        Vector3 fixpoint = transform.position;
        // Keeps the gauge 0.8 units above the unit every call, since the gauge lives under a
        // separate canvas and does not follow the unit by itself.
        fixpoint.y += 0.8f;
        gauge.transform.position = fixpoint;

    }

    public override void KillSound()
    {
        if (playerStat.playerIndex < 1000)
        {
            // Random.Range with ints excludes the upper bound, so a suffix of 1 to 3 is appended
            // to the base clip name.
            SingletonObj<SoundSystem>.instence.PlayVoiceSound(Singleton<DataManager>.instence.playerSoundInfo.soundNameInfos[playerStat.playerIndex].soundName[10] + Random.Range(1, 4));
        }
    }

    public BuffSystem Buff()
    {
        return buffSystem;
    }

    public CharacterManager GetCharManager()
    {
        return characterManager;
    }

    public void SetData(PlayerStat _playerStat)
    {
        playerStat = _playerStat;
        // Copied out because hit handling in OnTriggerEnter2D reads this field, not playerStat.
        shieldType = _playerStat.shieldType;

        myAttackPoint.gameObject.SetActive(true);
        myAttackPoint.localPosition = playerStat.attackPosition;
        Ani().SetBool("Attack", true);
        // Clearing die marks the unit as in use, so PlayerPool will not hand it out again until it
        // dies or merges.
        die = false;
        forwardMoveOn = false;
        MySprite().sortingOrder = 7;
        CapsulCol().enabled = true;

        // Indexes of 1000 or more get no gauge and no voice timer; the same cutoff disables voices
        // and skills elsewhere.
        if(playerStat.playerIndex < 1000)
        {
            randAttackSound = Random.Range(5f, 12f);
            gauge.SetActive(true);
        }
        else
        {
            gauge.SetActive(false);
        }

        addSpeedValue = 1;
        bulletCount = 0;
    }

    public void SetSkille(SkilleStat _skilleStat)
    {
        skilleStat = _skilleStat;
        stateMachine.ChangeState(action.GetState(playerStat.playerIndex));
    }

    public void SetAttack(AttackBase _attack)
    {
        attack = _attack;
    }

    public void SetSkille(AttackBase _attack)
    {
        skille = _attack;
    }

    public void SetCharacterManager(CharacterManager _characterManager)
    {
        characterManager = _characterManager;
        die = true;
    }

    public void SetBuff(BuffSystem buff)
    {
        buffSystem = buff;
    }

    public void SetGauge(GameObject _gauge, Image _bar)
    {
        gauge = _gauge;
        bar = _bar;
    }

    public void BuffEffect(int num, bool on)
    {

        switch (num)
        {
            // Each buff turns on its general object (0 to 3, plus 4 for DLC); a unit whose
            // attackType equals the buff also shows its matching object (5 to 9). For DLC the
            // matching pair 8 and 9 replaces 3 and 4 rather than adding to them, so buffObj needs
            // at least ten entries.
            case (int)UnitEffect.Speed:
                if (playerStat.attackType == num)
                {
                    buffObj[5].SetActive(on);
                }
                buffObj[0].SetActive(on);
                break;
            case (int)UnitEffect.Range:
                if (playerStat.attackType == num)
                {
                    buffObj[6].SetActive(on);
                }
                buffObj[1].SetActive(on);
                break;
            case (int)UnitEffect.Damage:
                if (playerStat.attackType == num)
                {
                    buffObj[7].SetActive(on);
                }
                buffObj[2].SetActive(on);
                break;
            case (int)UnitEffect.DLC:
                if (playerStat.attackType == num)
                {
                    buffObj[8].SetActive(on);
                    buffObj[9].SetActive(on);
                }
                else
                {
                    buffObj[3].SetActive(on);
                    buffObj[4].SetActive(on);
                }
                break;
        }
    }

    /// <summary>
    /// 플레이어 프리팹(행렬이 다 뒤로가면 전진시킬 때 사용)
    /// </summary>
    /// <param name="dir">실행할 방향</param>
    public void MoveMent(Vector3 dir)
    {
        transform.position += Time.deltaTime * dir;

        if (transform.position.y > 11)
        {
            SetOff();
        }
    }

    public void Attack()
    {
        if(!oneAttack)
        {
            // Invincibility and Shield attacks are not re-created while their previous attack
            // object is still active; other kinds fire whenever the delay allows.
            if (attack == null || !attack.gameObject.activeInHierarchy || (playerStat.attackKind != AttackKind.Invincibility && playerStat.attackKind != AttackKind.Shield))
            {
                // Delay counts in 60ths of a second. With attackDelay 30, buffSpeed 100 and
                // addSpeedValue 1 the threshold is 30, so the unit fires about every half second.
                delay += Time.deltaTime * 60;

                // attackType 0 bypasses the delay and fires on the first frame.
                if (delay >= playerStat.attackDelay * (buffSystem.buffSpeed * 0.01f) * addSpeedValue || playerStat.attackType == 0)
                {
                    attackTypesZip.GetPlayerAttackType(this);
                    delay = 0;
                    // These attack types fire once; Start clears oneAttack, SetData does not.
                    if (playerStat.attackType == 0 || playerStat.attackType == 9 || playerStat.attackType == 10 || playerStat.attackType == 11 || playerStat.attackType == 12)
                    {
                        oneAttack = true;
                    }
                }
            }
        }

        if(playerStat.playerIndex < 1000)
        {
            generalAttackSoundDelay += Time.deltaTime;

            if(generalAttackSoundDelay > randAttackSound)
            {
                SingletonObj<SoundSystem>.instence.PlayVoiceSound(Singleton<DataManager>.instence.playerSoundInfo.soundNameInfos[playerStat.playerIndex].soundName[11] + Random.Range(1, 5));
                randAttackSound = Random.Range(5f, 12f);
                generalAttackSoundDelay = 0;
            }
        }

    }

    public override void SetDamaged(AttackBase attackBase)
    {
        // The enemy projectile is deactivated before SetOff so it cannot hit again.
        attackBase.SetActiveOff();
        SetOff();
    }

    public void OnEffect()
    {
        knockBackEffect.SetOff();
    }

    public void BreakawayArmy()
    {
        forwardMoveOn = true;
    }

    public void MergeOn()
    {
        forwardMoveOn = false;
        die = true;
        Ani().SetBool("Attack", false);
        // Withdraws the damage this unit had contributed to its buff type, mirroring the death
        // path in SetOff.
        Buff().BuffValue(playerStat.attackType, -playerStat.attackDamage);
        // Unlike SetOff, merging removes the unit from the list directly and deactivates it
        // without calling DieUnit or switching to the death state.
        characterManager.playerZip.Remove(this);
        if (attack != null)
        {
            attack.SetActiveOff();
        }

        BuffEffect((int)UnitEffect.Speed, false);
        BuffEffect((int)UnitEffect.Range, false);
        BuffEffect((int)UnitEffect.Damage, false);
        BuffEffect((int)UnitEffect.DLC, false);
        CapsulCol().enabled = false;
        gauge.SetActive(false);

        gameObject.SetActive(false);
    }

    public void SetOff()
    {
        if (shieldCount <= 0)
        {
            myAttackPoint.gameObject.SetActive(false);
            forwardMoveOn = false;
            die = true;
            Ani().SetBool("Attack", false);
            // Sorting order 2 below puts the corpse behind living units, which SetData places at
            // 7.
            Buff().BuffValue(playerStat.attackType, -playerStat.attackDamage);
            characterManager.DieUnit(this);
            stateMachine.ChangeState(action.GetState(-1));
            MySprite().sortingOrder = 2;
            BuffEffect((int)UnitEffect.Speed, false);
            BuffEffect((int)UnitEffect.Range, false);
            BuffEffect((int)UnitEffect.Damage, false);
            BuffEffect((int)UnitEffect.DLC, false);
            // Disabling the collider stops further trigger hits on the dead unit.
            CapsulCol().enabled = false;
            SetDustEffect(false);
            gauge.SetActive(false);
        }
        else
        {
            shieldCount = 0;
        }
    }

    public void SetOff(EnemyBase enemyBase)
    {
        if (shieldCount <= 0)
        {
            myAttackPoint.gameObject.SetActive(false);
            stateMachine.current_State = null;
            // Records the enemy that killed this unit in the shared GameData.
            Singleton<GameData>.instence.killmeEnemyIndex = enemyBase.enemyStat.enemyIndex;

            forwardMoveOn = false;
            die = true;
            Ani().SetBool("Attack", false);
            Buff().BuffValue(playerStat.attackType, -playerStat.attackDamage);
            characterManager.DieUnit(this);
            stateMachine.ChangeState(action.GetState(-1));
            MySprite().sortingOrder = 2;
            BuffEffect((int)UnitEffect.Speed, false);
            BuffEffect((int)UnitEffect.Range, false);
            BuffEffect((int)UnitEffect.Damage, false);
            BuffEffect((int)UnitEffect.DLC, false);
            CapsulCol().enabled = false;
            SetDustEffect(false);
            gauge.SetActive(false);
        }
        else
        {
            // A shielded hit from a known enemy gives unit 17 the chance to aim its skill at that
            // enemy before the shield is spent.
            SpectialSkilleType(enemyBase.transform);

            shieldCount = 0;
        }
    }

    public bool GetSkilleCoolTime()
    {
        if(playerStat.playerIndex >= 1000)
        {
            return false;
        }

        // Random.Range(1, 101) yields 1 to 100. With attackDelay 30, skill attackDelay 10 and 5
        // units in playerZip, the threshold is 20 + 90 / 5 = 38, giving a 37 percent chance. More
        // living units lower the bonus.
        return Random.Range(1, 101) < 20 + (playerStat.attackDelay * skilleStat.attackDelay*0.3f) / characterManager.playerZip.Count;
    }

    void SpectialSkilleType(Transform t)
    {
        if(playerStat.playerIndex == 17)
        {
            // The skill is retargeted by setting its state, target and facing, and the
            // resurrection effect object is shown.
            skille.state = 1;
            skille.target = t;
            skille.transform.up = (t.position - skille.transform.position).normalized;
            resurrectedObj.SetActive(true);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
       if(collision.gameObject.layer == (int)LayerName.Enemy && collision.CompareTag("Attack"))
        {
            AttackBase attackBase;
            // The AttackBase may sit on the collider itself or on a parent object, so both are
            // checked.
            attackBase = collision.GetComponent<AttackBase>();

            if (attackBase == null)
            {
                attackBase = collision.GetComponentInParent<AttackBase>();
            }
            // An explicit cast: a null owner stays null and leads to the parameterless SetOff,
            // while an owner that is not an EnemyBase throws.
            EnemyBase enemyBase = (EnemyBase)attackBase.attackOwner;

            // Invincibility shields never die from hits, and Arrow shields ignore only ranged
            // attacks; every other hit goes to SetOff.
            if (shieldType != ShieldType.Invincibility)
            {
                if(!(shieldType == ShieldType.Arrow && attackBase.GetMyAttackKind() == AttackKind.Ranged))
                {
                    if (enemyBase != null)
                        SetOff(enemyBase);
                    else
                        SetOff();
                }
            }

            // A blocked ranged attack plays its effect and vanishes; every other hit is told it
            // landed at this unit's position.
            if(shieldType == ShieldType.Arrow && attackBase.GetMyAttackKind() == AttackKind.Ranged)
            {
                attackBase.SetattackEffetAction();
                attackBase.SetActiveOff();
            }
            else
                attackBase.GetDamage(transform.position);
        }
    }

    /// <summary>
    /// Scratch vector reused by OnTriggerStay2D.
    /// </summary>
    Vector3 p;
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.CompareTag("Wall"))
        {
            p = transform.position;
            // Walls left of center push the unit 0.64 to their right and other walls push it 0.64
            // to their left. For example, a wall at x -3 puts the unit at x -2.36.
            if (collision.transform.position.x < 0)
            {
                p.x = collision.transform.position.x + 0.64f;
                transform.position = p;
            }
            else
            {
                p.x = collision.transform.position.x - 0.64f;
                transform.position = p;
            }
        }
    }
}
