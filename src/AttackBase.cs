/*
 * A pooled projectile or attack effect. A pool instantiates it and SetManager gives it the effect
 * pool and circle manager. SetAttackInfo then claims an AttackZip from AttackManager, sets owner,
 * layer and direction, and activates it. SetAttackType asks that zip for the movement callback
 * kept in callBackAttack. Hits go through GetDamage, clashes with other attacks through
 * GetAttribute, and expiry through CheckDis. Deactivation through ActiveOff, SetActiveOff or
 * OnDisable clears the zip's isUse so AttackManager can hand the zip out again.
 */
using UnityEngine;
using CallBack;

public class AttackBase : MonoBehaviour
{
  public float damage;               //공격력
  public float moveSpeed;            //이동 속도
  public float limitDistance;        //이동 거리
  public float lifeTime;             //이동 시간
  public float moveLifeTime = 0f;    //이동 확인

  private AttackKind attackKind;     //공격 속성
  public int attackImageType;      //어태커 고유 번호
  public bool attackted;           //공격당함 판단 참거짓
  private float knockBack;           //넉백 여부
  private Animator _animator;        //연결 된 이팩트 애니
  private AttackZip attackZip;          //담당 zip
  private CircleManager circleManager; //서클 공격 메니저
  public CallBackAttack callBackAttack; //공격 행동 대리자

  public bool piercingOn;            //관통 시스템
  public Vector3 dir;                //방향
  public Transform target;           //추적 대상
  public Transform attackPoint;      //공격 지점
  private string[] soundName;         //사운드 이름

  private SpriteRenderer _spriteRenderer;
  public int state;                       //어태커 상태
  public Vector3 currnetPosition;         //현재 위치
  public Vector3 targetPosition;          //목표 위치
  public Vector3 trickPosition;           //곡선 이동
  public float targetDis;                 //목표 거리
  public Coroutine coroutine;             //코루틴
  public int uniqAttack = 0;              //제한된 공격
  public float angle;                     //탄환 각도
  public bool attackOn = false;

  public CallBackInt callBackInt;   //확장을 위한 콜백 함수
  public int callbackSetIntValue = 0;

  public CircleCollider2D _collider;
  /// <summary>
  /// Pools call this with the object's own transform or its first child, depending on the prefab
  /// index; Ani() returns null until it has been called.
  /// </summary>
  public void SetAnimator(Transform t)
  {
    _animator = t.GetComponent<Animator>();
  }
  /// <summary>
  /// _spriteRenderer is looked up in Awake, first on this object and then on its first child.
  /// </summary>
  public void SetFlipSprite(bool isFlip)
  {
    _spriteRenderer.flipX = isFlip;
  }
  public void SetAni(RuntimeAnimatorController runtimeAnimatorController)
  {
    this._animator.runtimeAnimatorController = runtimeAnimatorController;
  }
  public Animator Ani()
  {
    return _animator;
  }
  #region 기본 공격
  private int attackNumber;           //고유 번호
  private int destroyNum;          //소멸 이펙트
  private int damageNum;           //피격 이펙트
  public CharBase attackOwner;      //공격 유닛
  public PlayerBase attackPlayer;
  public Transform attackPosition;

  #region 몹 충돌체 설정
  /// <summary>
  /// Caches the collider only once; SetMaceColPt needs it set here or in the inspector first.
  /// </summary>
  public void SetMaceCol()
  {
    if (_collider == null)
    {
      _collider = GetComponent<CircleCollider2D>();
    }
  }

  /// <summary>
  /// Moves the collider centre straight up in local space: yPos 0.5 gives offset (0, 0.5).
  /// </summary>
  public void SetMaceColPt(float yPos)
  {
    this._collider.offset = Vector2.up * yPos;
  }
  #endregion

  //중심 타입 정의용
  public int attackType;
  public void SetAni(string name, int num)
  {
    _animator.SetInteger(name, num);
  }
  public int GetAttackNum()
  {
    return attackNumber;
  }
  public int AttackNumber
  {
    set
    {
      attackNumber = value;
    }
  }
  /// <summary>
  /// Runs each time the object is launched. It claims a fresh AttackZip, so it must come before
  /// SetAttackType, which reads attackZip. Resetting moveLifeTime makes CheckDis measure from this
  /// launch. Player-layer attacks point transform.up along dir and other layers along -dir; the
  /// object is activated last.
  /// </summary>
  public void SetAttackInfo(CharBase charBase, Vector3 _dir, int num, LayerName layerName)
  {
    attackZip = AttackManager.instence.GetAttackZip();
    attackOwner = charBase;
    attackPoint = transform;
    gameObject.layer = (int)layerName;
    attackNumber = num;

    moveLifeTime = 0;
    dir = _dir;
    transform.up = layerName == LayerName.Player ? dir : -dir;

    gameObject.SetActive(true);
  }

  /// <summary>
  /// With no target, the world point (0,1,0) is used as the destination.
  /// </summary>
  public Vector3 GetTargetDirection()
  {
    return ((target == null ? Vector3.up : target.position) - transform.position).normalized;
  }

  /// <summary>
  /// With no target, the point (0, limitDis, 0) is used: limitDis 5 aims from here toward (0,5,0).
  /// </summary>
  public Vector3 GetTargetDirection(float limitDis)
  {

    return ((target == null ? Vector3.up * limitDis : target.position) - transform.position).normalized;
  }
  /// <summary>
  /// Measured in 2D, so z is ignored; with no target the point (0,1) is used.
  /// </summary>
  public float GetTargetDistance()
  {
    return Vector2.Distance(target == null ? (Vector2)Vector3.up : (Vector2)target.position, transform.position);
  }
  public float GetTargetDistance(float limitDis)
  {
    return Vector2.Distance(target == null ? (Vector2)Vector3.up * limitDis : (Vector2)target.position, transform.position);
  }
  /// <summary>
  /// The new heading is the direction to the target scaled by 10, minus the current up, normalised
  /// and written back to transform.up; with the target straight ahead and up (0,1) this gives
  /// (0,9), so the heading stays (0,1). Within 1.5 units the target is dropped, and later calls
  /// return the last heading unchanged.
  /// </summary>
  public Vector3 GetTargetPursuit()
  {
    if (target != null)
    {
      Vector3 vec = ((target.position - transform.position).normalized * 10f);
      vec = (vec - transform.up).normalized;
      transform.up = vec;
      if (Vector2.Distance(transform.position, target.position) < 1.5f)
      {
        target = null;
      }
    }
    return transform.up;

  }
  /// <summary>
  /// Same heading rule as the target version, aimed at a fixed point; nothing is ever cleared here.
  /// </summary>
  public Vector3 GetTargetPursuit(Vector3 pt)
  {
    Vector3 vec = ((pt - transform.position).normalized * 10f);
    vec = (vec - transform.up).normalized;
    transform.up = vec;
    return transform.up;
  }

  /// <summary>
  /// Keeps currnetPosition in step with the transform.
  /// </summary>
  public void SetPosition(Vector3 pt)
  {
    currnetPosition = pt;
    transform.position = pt;
  }

  /// <summary>
  /// Something else must advance moveLifeTime; once it exceeds lifeTime from SetAttackData, the
  /// timer resets and the attack is deactivated.
  /// </summary>
  public void CheckDis()
  {
    if (moveLifeTime > lifeTime)
    {
      moveLifeTime = 0;
      ActiveOff();
    }
  }

  private void ActiveOff()
  {
    gameObject.SetActive(false);
    attackZip.isUse = false;
  }

  /// <summary>
  /// Distance is given in hundredths: dis 500 gives limitDistance 5, and with moveSpeed 10 lifeTime
  /// is 0.5. A speed of 0 makes lifeTime infinite, or NaN when dis is also 0, and then CheckDis
  /// never expires the attack.
  /// </summary>
  public void SetAttackData(float d, float m, float dis, int destroyImageNum, int damageImageNum)
  {
    damage = d;
    moveSpeed = m;
    limitDistance = dis * 1f * 0.01f;
    lifeTime = limitDistance / moveSpeed;
    destroyNum = destroyImageNum;
    damageNum = damageImageNum;
  }

  /// <summary>
  /// Slot 0 is played by EffectDamage and slot 1 by EffectDestroy; the two-slot array comes from
  /// Awake.
  /// </summary>
  public void SetSoundName(string damaged, string destroy)
  {
    soundName[0] = damaged;
    soundName[1] = destroy;
  }

  /// <summary>
  /// type picks the zip factory: 0, 1 or 2; any other value leaves callBackAttack as it was.
  /// attackZip must already be set by SetAttackInfo. The animator's Tier becomes tier + 1, except
  /// for type 2 or when there is no animator.
  /// </summary>
  public void SetAttackType(Transform t, int num, int tier, int type)
  {
    attackType = num;
    if (type == 0)
    {
      callBackAttack = attackZip.GetAttackType(this, t, num);
    }
    else if (type == 1)
    {
      callBackAttack = attackZip.GetEnemyAttackType(this, t, num);
    }
    else if (type == 2)
    {
      callBackAttack = attackZip.GetSkilleAttackType(this, t, num);
    }

    if (Ani() != null && type != 2)
    {
      Ani().SetInteger("Tier", tier + 1);
    }

  }
  /// <summary>
  /// Turns the attack around: new layer, flipped dir and up, speed raised by twice the scroll
  /// speed, and the lifetime restarted. When damageNum is 13, the attack ends at once instead,
  /// takes one from the circle manager's segment count and shows a damage effect.
  /// </summary>
  public void OppositeDir(LayerName layerName)
  {
    gameObject.layer = (int)layerName;
    dir *= -1;
    moveSpeed += InGameData.instence.scrollSpeed * 2;
    transform.up *= -1;
    moveLifeTime = 0;
    if (damageNum == 13)
    {
      circleManager.segmentCount--;
      ActiveOff();
      if (effectPool != null)
      {
        EffectDamage(transform.position);
      }
    }
  }

  public void KnockBack(float kb)
  {
    this.knockBack = kb;
  }

  /// <summary>
  /// A uniqAttack of 1 gives back one circle segment (never below zero) and is then cleared, so
  /// this happens once. The damage effect is shown, and a non-piercing attack is deactivated before
  /// the damage value is returned.
  /// </summary>
  public float GetDamage(Vector3 effectPt)
  {
    if (uniqAttack == 1)
    {
      if (circleManager != null)
      {
        if (circleManager.segmentCount > 0)
        {
          circleManager.segmentCount--;
        }
        uniqAttack = 0;
      }
    }
    if (effectPool != null)
    {
      EffectDamage(effectPt);
    }
    if (piercingOn == false)
    {
      ActiveOff();
    }
    return damage;
  }

  public float GetKnockBackValue()
  {
    return knockBack;
  }
  /// <summary>
  /// Unlike ActiveOff, this also clears attackted.
  /// </summary>
  public void SetActiveOff()
  {
    attackted = false;
    attackZip.isUse = false;
    gameObject.SetActive(false);
  }
  #endregion

  #region 공격 속성
  public AttackKind GetMyAttackKind()
  {
    return attackKind;
  }

  public void SetMyAttackKind(AttackKind _attackKind)
  {
    attackKind = _attackKind;
  }

  public void SetPiercing(bool on)
  {
    piercingOn = on;
  }
  public bool GetPiercingOn()
  {
    return piercingOn;
  }

  public AttackKind AttackKind
  {
    get
    {
      return this.attackKind;
    }

    set
    {
      this.attackKind = value;
    }
  }
  #endregion

  #region 공격 이펙트 효과
  private EffectPool effectPool;
  /// <summary>
  /// AttackPool calls this right after instantiating; the effect methods read effectPool, and most
  /// callers check it for null first.
  /// </summary>
  public void SetManager(EffectPool _effectPool, CircleManager _circleManager)
  {
    effectPool = _effectPool;
    circleManager = _circleManager;
  }

  /// <summary>
  /// If the pool has no destroy effect for destroyNum, it returns before touching the segment count
  /// or sound.
  /// </summary>
  public void EffectDestroy(Vector3 pt)
  {
    var eff = effectPool.Pop_EffectDestroy(destroyNum);
    if (eff == null)
    {
      return;
    }
    if (uniqAttack == 1)
    {
      if (circleManager.segmentCount > 0)
      {
        circleManager.segmentCount--;
      }
      uniqAttack = 0;
    }
    SingletonObj<SoundSystem>.instence.PlayEffectSound(soundName[1], transform);
    eff.transform.position = pt;
    eff.gameObject.SetActive(true);
  }

  /// <summary>
  /// The damage effect is itself an AttackBase. It copies knockback, kind, damage and effect
  /// numbers, always pierces, gets speed and distance 0, and is launched on this attack's layer
  /// with zero direction. Scale for damageNum 5 is (1.5 + damage*0.002)/2.2, so damage 100 gives
  /// about 0.77. For 9 or 11 it is 2.6 - 1500/(1000 + damage), so damage 500 gives 1.6. For 13 it
  /// faces away from the owner.
  /// </summary>
  public void EffectDamage(Vector3 pt)
  {
    var eff = effectPool.Pop_EffectDamage(damageNum);
    if (eff == null)
    {
      return;
    }
    SingletonObj<SoundSystem>.instence.PlayEffectSound(soundName[0], transform);
    eff.KnockBack(knockBack);
    eff.SetMyAttackKind(attackKind);
    eff.SetPiercing(true);
    eff.SetAttackData(damage, 0f, 0f, destroyNum, damageNum);

    eff.SetPosition(pt);
    eff.SetAttackInfo(attackOwner, Vector3.zero, 0, (LayerName)gameObject.layer);
    if (damageNum == 5)
    {
      eff.transform.localScale = Vector2.one * ((1.5f + damage * 0.002f) / 2.2f);
    }
    else if (damageNum == 9 || damageNum == 11)
    {
      eff.transform.localScale = Vector2.one * ((2.6f - 1500 / (1000 + damage)));
    }
    else if (damageNum == 13)
    {
      eff.transform.up = (transform.position - attackOwner.transform.position).normalized;
    }
    eff.gameObject.SetActive(true);
  }

  public void SetUnitType(int num)
  {
    unitType = num;
  }
  private int unitType;
  /// <summary>
  /// Only the last three digits are kept: 2015 returns 15.
  /// </summary>
  public virtual int GetUnitType()
  {
    return unitType % 1000;
  }


  /// <summary>
  /// Copies the current sprite and position to an arrow effect; does nothing if the pool has none
  /// free.
  /// </summary>
  public void SetattackEffetAction()
  {
    var eff = effectPool.Pop_ArrowEffect();
    if (eff == null)
    {
      return;
    }
    eff.SetArrowEffect(this._spriteRenderer.sprite, transform.position);
  }
  private int status;

  /// <summary>
  /// Ghost opponents never affect this attack. Ranged attacks always end and show the arrow effect
  /// unless the opponent is Not. Physical and Magical attacks end only against their own kind,
  /// Invincibility or Shield. OneTime attacks end against any opponent and give back their circle
  /// segment. Invincibility, Shield, Not, Ghost and unlisted kinds such as None keep going. Effects
  /// appear at attackPoint, set by SetAttackInfo.
  /// </summary>
  public void GetAttribute(AttackKind opponentAttackKind)
  {
    switch (opponentAttackKind)
    {
      case AttackKind.Ghost:
        return;
    }
    switch (attackKind)
    {
      case AttackKind.Invincibility:
        break;
      case AttackKind.Shield:
        break;
      case AttackKind.Not:
        break;
      case AttackKind.Ghost:
        break;
      case AttackKind.Ranged:
        ActiveOff();
        if (effectPool != null)
        {
          if (opponentAttackKind != AttackKind.Not)
          {
            SetattackEffetAction();
          }
          EffectDestroy(attackPoint.position);
        }
        break;
      case AttackKind.Physical:
        switch (opponentAttackKind)
        {
          case AttackKind.Physical:
          case AttackKind.Invincibility:
          case AttackKind.Shield:
            ActiveOff();
            if (effectPool != null)
            {
              EffectDestroy(attackPoint.position);
            }
            break;
        }
        break;
      case AttackKind.Magical:
        switch (opponentAttackKind)
        {
          case AttackKind.Magical:
          case AttackKind.Invincibility:
          case AttackKind.Shield:
            ActiveOff();
            if (effectPool != null)
            {
              EffectDestroy(attackPoint.position);
            }
            break;
        }
        break;
      case AttackKind.OneTime:
        if (uniqAttack == 1)
        {
          if (circleManager.segmentCount > 0)
          {
            circleManager.segmentCount--;
          }
          uniqAttack = 0;
        }
        ActiveOff();
        break;
    }

  }



  /// <summary>
  /// Only num 1 has an effect: the attack turns Invincibility, which GetAttribute never ends, and a
  /// damage effect is shown.
  /// </summary>
  public void GetException(int num)
  {
    if (num == 1)
    {
      attackKind = AttackKind.Invincibility;
      if (effectPool != null)
      {
        EffectDamage(attackPoint.position);
      }
    }
  }


  public int GetStatus()
  {
    return status;
  }
  public void SetStatus(int num)
  {
    status = num;
  }

  /// <summary>
  /// Only attackType 2 can freeze. The chance in percent is 30 - 2500/(damage + 50): damage 50
  /// gives 5, damage 200 gives 20, and the chance nears 30 for large damage. Random.Range(0, 101)
  /// draws 0 to 100, so a chance of 5 succeeds on 0 to 4.
  /// </summary>
  public bool FreezingStatus()
  {
    bool result = false;
    if (attackType == 2)
    {
      float per = 30 - 2500 / (damage + 50);
      if (Random.Range(0, 101) < per)
      {
        result = true;
      }
    }
    return result;
  }
  #endregion

  /// <summary>
  /// Creates the two-slot soundName array that SetSoundName writes into.
  /// </summary>
  protected virtual void Awake()
  {
    soundName = new string[2] { "x", "x" };
    _spriteRenderer = GetComponent<SpriteRenderer>();
    if (_spriteRenderer == null && transform.childCount > 0)
    {
      _spriteRenderer = transform.GetChild(0).GetComponent<SpriteRenderer>();
    }
  }

  /// <summary>
  /// Any deactivation, including a parent being disabled, frees the zip for AttackManager to reuse.
  /// </summary>
  private void OnDisable()
  {
    if (attackZip != null)
    {
      attackZip.isUse = false;
    }
  }
}
