using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pooled enemy driven by its owner: EnemyAwake once, then SetData each time it is reused, then
/// MoveMent every frame until SetDie.
/// </summary>
public class EnemyBase : CharBase
{
    #region public 자료형
    public EnemyStat enemyStat;                         //적기 능력치
    public EnemyAttackTypes attackZip;                  //적기 패턴 클래스          
    public CallBack.CallBackCollision callBackCollision;//충돌시 특수효과 콜백 

    public Transform reflectionObj;                     //튕겨나가는 공격 반사판
    public Transform statusObj;                         //상태이상 이펙트 오브젝트

    public Vector3 closePt;                             //공격 적용될 좌표 

    public bool reflection;

    public List<GoldInfo> moneyType;                    //드랍되는 골드 갯수

    public int statusNum;                               //상태이상 종류
                                                        //0 : 빙결, 1 : 중독, 3: 검은 연기
    public ParticleSystem dustEffect;                   //먼지 이펙트
    public ParticleSystem freezingDestroy;              //빙결 해제 이펙트

    //공격 특수패턴
    public float kb;
    public float knockBackDis;
    public bool piercingOn;                             //관통 온 오프
    internal bool jumpOn;                               //점프형태 온 오프
    public bool attackOn;                               //공격형태 온 오프

    //조준 x,y강도
    public float innerVector;
    public float dot;

    //목표방향
    public Vector3 shootTarget;

    //자기력 온 오프
    internal bool magnetic;
    #endregion

    #region private 자료형
    private int[] attackTypes;                          //공격 패턴정보 (몇번으로 할건지 랜덤 수치 배열정의)      
    private int currentAttackTypeNum;                   //현재 공격 패턴 번호
    private EnemyJump enemyJump;                        //점프형태 클래스 

    private Transform shadowObj;                        //그림자 오브젝트
    private Transform myhp;                             //보스기 HP

    private Transform guardEffect;                      //보스기 지켜는 방안 이펙트
    private Image myHpBar;                              //보스기 HP바

    private EnemyState enemyState;                      //애니 상태
    private Vector3 moveDir;                            //우측으로 내려오는 방향

    private float scrollSpeed;                          //전진속도
    private float forwardSpeed;                         //적기 전진속도

    private bool moveOn;                                //전진 온 오프
    public bool moveStop;                               //이동 온 오프

    private bool kbOn;                                  //넉백 온 오프

    private Vector3 sideDir;                            //측면 이동 방향
    private float sideDis;                              //측면 이동 최대 거리

    private Vector3 targetDir;                          //목표 이동 방향

    private EffectPool effectPool;                      //이펙트 풀
    private ItemPool itemPool;                          //아이템 풀
    private DamageTextPool textPool;                    //데미지 폰트 풀 

    private UnityEngine.CircleCollider2D _circleCollider2D;
    private AttackBase attack;                          //적기 공격 오브젝트
    private Color textColor;                            //데미지 폰트 색상

    private Transform addObjs;                          //적기 추가 오브젝트
    private Vector3 hpPt;                               //보스기 HP바  위치

    private float maxHp;                                //최대 Hp
    private bool blizardOn;                             //폭풍 온오프[끝나는 시점에 배속 초기화해야함]

    protected Vector3 knockBackDir;                     //넉백 방향

    private bool freezingOn;                            //빙결온 오프
    private ShieldType originalShieldType;              //보호막 원본타입  
    private int freezType;                              //빙결 타입 [0 : 육각형][]    

    public float knockBackValue;                        //넉백 최종 수치

    public CreateEnemy createEnemy;                     //적기 프리펩       

    private float multiSpeed;                           //makaiRcat 전용 수치
    private Vector3 currentPosition;                    //현재 좌표 

    private bool BreedingOn;                            //자식번식 타입
    private Vector3 dirX, dirY;                         //자식번식 방향

    private float viewDis;
    private float targetDis;
    private float lookDis;
    private float angle;                                //보스기 시야 각

    private float addDamage;                            //추가 데미지

    protected float multiMinus = -1f;                   //좌우 방향 배수
    private float g = -0.2f;                            //중력
    private float moveSpeed = 0.15f;                    //튀어나오는 속도
    private float currentMoveSpeedY = 0.15f;            //현재 세로 속도
    private float currentMoveSpeedX = 0.15f;            //현재 가로 속도
    #endregion

    #region Property
    public AttackBase myAttack
    {
        get { return attack; }
    }

    public Transform AddObjs
    {
        set { addObjs = value; }
    }
    #endregion

    #region 적기 유니티 함수

    ///<summary>
    /// 적기 첫 설정
    /// </summary>
    public void EnemyAwake()
    {
        InitAwake();

        _circleCollider2D = GetComponent<CircleCollider2D>();
        // Child order is fixed by the prefab: 0 holds the jump body (dust, reflector, guard), 2
        // the shadow, 3 the status effects.
        statusObj = transform.GetChild(3);

        freezingDestroy = statusObj.GetChild(2).GetComponent<ParticleSystem>();

        shadowObj = transform.GetChild(2);
        enemyJump = transform.GetChild(0).GetComponent<EnemyJump>();

        reflectionObj = transform.GetChild(0).GetChild(1);
        guardEffect = transform.GetChild(0).GetChild(2);

        // Placeholder only; SetData replaces this array with enemyStat.attackOp, which
        // RandPattenValue then weighs.
        attackTypes = new int[3];

        moneyType = new List<GoldInfo>();
        // Five slots, one per gold unit; ItemDrop walks exactly these five, so the count must
        // match SetReward.
        for (int i = 0; i < 5; i++)
        {
            moneyType.Add(new GoldInfo(0, 0));
        }

        dustEffect = transform.GetChild(0).GetChild(0).GetComponent<ParticleSystem>();
        dustEffect.Stop();

        freezingDestroy.Stop();

        textColor = new Color();
        textColor.r = 1;
        textColor.g = 0;
        textColor.b = 0;
        textColor.a = 1;
    }

    /// <summary>
    /// 직기 현재 콜라이더 반환
    /// </summary>
    /// <returns>콜라이더</returns>
    public CircleCollider2D CircleCol()
    {
        return _circleCollider2D;
    }

    ///<summary>
    /// 적기 첫 뛰우기
    /// </summary>
    public void EnemyStart()
    {
        InitStart();
    }

    /// <summary>
    /// 적기 추가 오브젝트 설정
    /// </summary>
    /// <param name="value"></param>
    public void SetAddObjs(int value)
    {
        if (enemyStat.enemyIndex == 45)
        {
            // Toggles the child: an active child is switched off, an inactive one on.
            addObjs.GetChild(value).gameObject.SetActive(addObjs.GetChild(value).gameObject.activeInHierarchy ? false : true);
        }
    }

    /// <summary>
    /// 적기 추가 오브젝트 설정
    /// [ 목표를 설정]
    /// </summary>
    /// <param name="attackBase"> 설정된 공격오브젝트</param>
    /// <param name="value">목표</param>
    public void SetAddObjs(AttackBase attackBase, int value)
    {
        if (enemyStat.enemyIndex == 45)
        {
            addObjs.GetChild(value).gameObject.SetActive(addObjs.GetChild(value).gameObject.activeInHierarchy ? false : true);

            // Only for index 45; other enemies leave the attack's target untouched.
            attackBase.target = addObjs.GetChild(value);
        }
    }
    #endregion

    #region 데미지 폰트
    ///<summary>
    /// 데미지 폰트 생성
    /// </summary>
    /// <param name="d">데미지</param>
    /// <param name="pt">폰트 출력 좌표</param>
    public void ShowDamage(float d, Vector3 pt)
    {
        Text text = textPool.Pop_DamageText();

        if (text == null)
        {
            return;
        }

        // Shown rounded, so 12.5 may display as 12 (Mathf.Round rounds halves to even).
        text.text = Mathf.Round(d).ToString();
        pt = new Vector3(pt.x + Random.Range(-0.03f, 0.03f),
            pt.y + Random.Range(-0.03f, 0.03f), pt.z);

        text.transform.position = pt;
        text.gameObject.SetActive(true);
    }
    #endregion

    #region 적기 움직임 제어

    ///<summary>
    /// 적기 좌표 반환
    /// </summary>
    /// <returns>적기 좌표</returns>
    public Vector3 MyPosition()
    {
        return this.transform.position;
    }

    /// <summary>
    /// 적기 비활성화
    /// </summary>
    public void SetActiveOff()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 적기 살아있는지 반환 
    /// </summary>
    /// <returns></returns>
    public bool GetDie()
    {
        return this.die;
    }

    /// <summary>
    /// 적기 애니 상태 리턴
    /// </summary>
    /// <returns>적기 상태</returns>
    public EnemyState GetEnemyState()
    {
        return enemyState;
    }

    public int GetCurremtAttackType()
    {
        return currentAttackTypeNum;
    }
    #endregion

    #region 적기 설정해주는 함수들
    /// <summary>
    /// 적기 행동양식 리셋용
    /// </summary>
    /// <param name="num">행동 상태 번호</param>
    public virtual void SetState(int num)
    {
    }

    /// <summary>
    /// 보스기 HP바 설정
    /// </summary>
    /// <param name="t">HP바 오브젝트 MyHpBar[hpbar]</param>
    /// <param name="hpImage">이미지 MyHpBar [hpbar]</param>
    /// <param name="damageTextPool">데미지 폰트 생성</param>
    public void SetHp(Transform t, Image hpImage, DamageTextPool damageTextPool)
    {
        myhp = t;
        myHpBar = hpImage;

        textPool = damageTextPool;
    }

    ///<summary>
    /// 보스기 Hp바 위치
    /// </summary>
    public void HpPosition()
    {
        hpPt = this.transform.position;
        // Bar sits above the sprite and rises with collider size: colSize 2 puts it 1.4 units
        // above the pivot.
        hpPt.y += 0.6f + (enemyStat.colSize * 0.4f);

        myhp.transform.position = hpPt;
    }

    /// <summary>
    /// 보스기 Hp바 수치 관리
    /// </summary>
    public void DamaegdHp()
    {
        // maxHp is taken in SetData; a zero starting hp would give a NaN fill.
        myHpBar.fillAmount = enemyStat.hp / maxHp;
    }

    /// <summary>
    /// 적기 능력치와 위치 설정해는 함수
    /// </summary>
    /// <param name="_enemyStat">적기 능력치</param>
    /// <param name="pt">적기 생성 좌표</param>
    public void SetData(EnemyStat _enemyStat, Vector3 pt)
    {
        enemyStat = _enemyStat;
        // Saved before any damage so the boss bar fraction stays relative to the spawn value.
        maxHp = enemyStat.hp;
        // Needs SetHp to have run first, even for non-boss enemies.
        myHpBar.fillAmount = 1;

        for (int i = 0; i < 3; i++)
        {
            // Assigns the same reference three times; the array is shared with enemyStat, not
            // copied.
            attackTypes = enemyStat.attackOp;
        }

        // Resets the collision callback every reuse so a pooled object does not keep a previous
        // enemy's behaviour.
        SetCollisionAttribute(enemyStat.enemyIndex);

        if (enemyStat.enemyIndex == 43 || enemyStat.enemyIndex == 44)
        {
            // Indices 43 and 44 get no collider at all and so cannot be hit through it.
            CircleCol().enabled = false;
        }
        else
        {
            if (enemyStat.enemyIndex != 45)
            {
                // Collider is lifted by the radius so its bottom edge sits at the pivot; 45 keeps
                // it centred.
                CircleCol().offset = Vector2.up * 0.25f * enemyStat.colSize;
            }
            else
            {
                CircleCol().offset = Vector2.zero;
            }

            CircleCol().radius = 0.25f * enemyStat.colSize;
            CircleCol().enabled = true;
        }

        MySprite().sortingOrder = 7;

        // Flyers keep whatever scrollSpeed they had; ForwardMove sets it to zero each frame
        // anyway.
        if (!enemyStat.flyUse)
        {
            scrollSpeed = SingletonObj<InGameData>.instence.scrollSpeed;
        }        

        forwardSpeed = enemyStat.forwardSpeed;

        moveDir = Vector3.down;

        sideDir.x = enemyStat.sideSpeed;

        // Must follow SetItemPool, because SetMoney goes through itemPool.
        SetMoney(enemyStat.reward);

        transform.position = pt;
        die = false; moveOn = true ; moveStop = false;

        // Kept so EndStatusFreezing can restore the shield that freezing strips.
        originalShieldType = enemyStat.shieldType;

        if (enemyStat.shieldType == ShieldType.Invincibility)
        {
            guardEffect.localScale = Vector3.one * enemyStat.colSize;
            guardEffect.gameObject.SetActive(true);
        }

        if (enemyStat.bossCheck)
        {
            HpPosition();

            myhp.gameObject.SetActive(true);
        }

        // These two speed up side scrolling; MoveMent undoes it once they pass y 5, SetDie by -1
        // on death.
        if (enemyStat.enemyIndex == 8 || enemyStat.enemyIndex == 34)
        {
            blizardOn = true;
        }

        // Marks the enemy as seen in the collection; the index must fit enemyCollectionActives.
        if (!SingletonObj<UserData>.instence.enemyCollectionActives[enemyStat.enemyIndex])
        {
            SingletonObj<UserData>.instence.enemyCollectionActives[enemyStat.enemyIndex] = true;
        }

        // Clears the attack left over from the previous use of this pooled object.
        attack = null;
    }

    /// <summary>
    /// 적기 이펙트 풀
    /// </summary>
    /// <param name="_effectPool">이펙트 풀</param>
    public void SetEffectPool(EffectPool _effectPool)
    {
        effectPool = _effectPool;
    }

    /// <summary>
    /// 적기 아이템 풀
    /// </summary>
    /// <param name="_itemPool">아이템 풀</param>
    public void SetItemPool(ItemPool _itemPool)
    {
        itemPool = _itemPool;
    }

    /// <summary>
    /// 적기 상태 설정
    /// </summary>
    /// <param name="_enemyState">상태</param>
    public void SetEnemyState(EnemyState _enemyState)
    {
        enemyState = _enemyState;
    }

    ///<summary>
    /// 적기 공격 패턴중 하나 결정
    /// </summary>
    public void SetCurrentAttackType()
    {
        currentAttackTypeNum = RandPattenValue();
    }

    /// <summary>
    /// 적기 드랍 금액
    /// </summary>
    /// <param name="monemy">금액</param>
    private void SetMoney(int monemy)
    {
        itemPool.SetReward(moneyType, monemy);
    }
    #endregion

    #region 움직임 종류

    ///<summary>
    /// 움직임 중복 제거용
    /// </summary>
    public void MoveMent()
    {
        if (enemyStat.bossCheck)
        {
            HpPosition();
        }

        // Knockback takes priority over all movement; when neither moving nor knocked back, only
        // the offspring hop runs.
        if (!kbOn && moveOn)
        {
            ForwardMove();

            if (!moveStop)
            {
                if (enemyStat.moveType == MoveType.Side && !jumpOn)
                {
                    SideMove();
                }
                else if (enemyStat.moveType == MoveType.Target && !jumpOn)
                {
                    TargetMove();
                }
            }
        }
        else if (kbOn)
        {
            OnKnockBack();
        }
        else
        {
            BreedingJump();
        }

        // Bosses, except index 16, jump back to the top once they fall below y -4.
        if (!GetDie() && enemyStat.bossCheck && enemyStat.enemyIndex != 16)
        {
            CheckJump();
        }

        // Fires once: blizardOn is cleared so the speed change is not repeated every frame.
        if (blizardOn && transform.position.y < 5)
        {
            SingletonObj<InGameData>.instence.SetSideSpeedO(1);
            blizardOn = false;
        }
    }

    /// <summary>
    /// 적기 직진
    /// </summary>
    public void ForwardMove()
    {
        if (!jumpOn)
        {
            // Dead or frozen flyers fall with the scroll; live flyers hold still against it.
            if (!enemyStat.flyUse || GetDie() || freezingOn)
            {
                scrollSpeed = SingletonObj<InGameData>.instence.scrollSpeed;
            }
            else if (enemyStat.flyUse && !GetDie())
            {
                scrollSpeed = 0;
            }
        }

        // Adds on top of the scroll speed, so a forwardSpeed of 0 still drifts with the screen.
        transform.position += (scrollSpeed + forwardSpeed) * Time.deltaTime * moveDir;
    }

    /// <summary>
    /// 적기 좌우 움직임
    /// </summary>
    private void SideMove()
    {
        transform.position += Time.deltaTime * sideDir;

        sideDis += Time.deltaTime * sideDir.x;

        // sideRange is in hundredths of a unit: 150 turns the enemy after 1.5 units of travel.
        if (Mathf.Abs(sideDis) > enemyStat.sideRange * 0.01f)
        {
            sideDis = 0;

            // The next leg uses the sign stored in multiMinus, which then flips, giving
            // alternating sweeps.
            sideDir.x = enemyStat.sideSpeed * multiMinus;

            multiMinus = multiMinus * -1;
        }
    }

    /// <summary>
    /// 적기 벽에 닫으면 방향변환
    /// </summary>
    /// <param name="d">1 = 오른쪽 [-1 = 왼쪽]</param>
    public void ChangeSide(float d)
    {
        sideDis = 0;
        // d also becomes the next sign for SideMove, keeping its alternation in step with the wall
        // bounce.
        sideDir.x = enemyStat.sideSpeed * d;
        multiMinus = d;
    }

    ///<summary>
    /// 가장 가까운 플레이어 방향으로 좌우 이동
    /// </summary>
    private void TargetMove()
    {
        targetDir = SingletonObj<UnitManager>.instence.ClosePlayerPosition(transform.position);
        // Only the horizontal part is kept, so chasing never changes the forward speed.
        targetDir.y = 0;
        transform.position += Time.deltaTime * targetDir;
    }

    /// <summary>
    /// 적기 일정 지역 벗어나면 위로 점프 [보스 적기 사용 중]
    /// </summary>
    private void CheckJump()
    {
        if (!jumpOn && transform.position.y < -4)
        {
            // Lands at a random x across the field, near the top of the screen.
            ChangeJump(new Vector3(Random.Range(-4.0f, 4.0f), 2.4f, 0));
        }
    }

    /// <summary>
    /// 보스기 점프 점프
    /// </summary>
    /// <param name="pt">점프 후 이동할 좌표</param>
    protected void ChangeJump(Vector3 pt)
    {
        jumpOn = true;

        Vector3 target = pt;

        moveDir = (target - transform.position).normalized;

        // Half the distance plus up to 2.8 extra per second: a 6 unit jump moves at 3 to 5.8 per
        // second.
        forwardSpeed = Vector3.Magnitude(target - transform.position) / 2.0f + Random.Range(0, 2.8f);
        // Zero so the scroll does not pull the enemy off its flight line.
        scrollSpeed = 0;

        SetState(-3);
    }
    #endregion

    #region 보스기 점프 

    /// <summary>
    /// 점프 효과 설정해주는 함수
    /// </summary>
    public void Jump()
    {
        if (enemyStat.enemyIndex == 45)
        {
            addObjs.gameObject.SetActive(false);
        }

        shadowObj.gameObject.SetActive(true);
        enemyJump.enabled = true;
        // Collider is off in the air, so a jumping enemy cannot be hit.
        CircleCol().enabled = false;
    }

    /// <summary>
    /// 점프 후 초기값 설정해주는 함수
    /// </summary>
    public void InitJump()
    {
        if (!GetDie())
        {
            SetState(-1);
        }

        if (enemyStat.enemyIndex == 45)
        {
            addObjs.gameObject.SetActive(true);
        }

        jumpOn = false;

        forwardSpeed = enemyStat.forwardSpeed;

        // Bosses leave scrollSpeed as the jump set it.
        if (!enemyStat.bossCheck)
        {
            scrollSpeed = SingletonObj<InGameData>.instence.scrollSpeed;
        }

        moveDir = Vector3.down;

        CircleCol().enabled = true;
        shadowObj.gameObject.SetActive(false);
    }
    #endregion

    #region 넉백
    /// <summary>
    /// 적기 넉백
    /// </summary>
    /// <param name="_kb">넉백 수치 _50 중간 느낌</param>
    /// <param name="kDir">넉백 방향</param>
    public void SetKnockBack(float _kb, Vector3 kDir)
    {
        knockBackDir = kDir;
        // Vertical part is forced to 1, so knockback always pushes up the screen whatever the hit
        // direction.
        knockBackDir.y = 1; // 무조건 올라가게끔
        // Scaled down by size: _kb 50 on colSize 1 gives 0.03 per frame step; colSize 2 halves it.
        knockBackDis = _kb * 0.01f * 0.3f / (enemyStat.colSize * 5); // 넉백 수치 결정

        currentPosition = transform.position;

        kbOn = true;
    }

    /// <summary>
    /// 넉백 함수-Update 참조
    /// </summary>
    private void OnKnockBack()
    {
        // Scaled to 60 fps so the push per second does not depend on frame rate.
        currentPosition += knockBackDir * (knockBackDis * Time.deltaTime * 60);
        transform.position = currentPosition;

        // Decay factor is 0.8 at 60 fps; at a lower frame rate it can exceed 1 and grow distance
        // until the upper limit of 2 stops it.
        knockBackValue = 0.8f * Time.deltaTime;
        knockBackValue *= 60;
        knockBackDis *= knockBackValue;

        // Ends when off the sides, beyond y 10, or once the step falls to 0.01 or below.
        if (transform.position.x < -5.5f || transform.position.x > 5.5f
            || knockBackDis <= 0.01f || knockBackDis > 2 || transform.position.y > 10)
        {
            kbOn = false;
        }
    }
    #endregion

    #region 적기 움직임 제어 보조
    /// <summary>
    /// 적기 이동/정지
    /// </summary>
    /// <param name="on">[on = 이동 on]</param>
    public void SetMove(bool on)
    {
        moveOn = on;
    }

    ///<summary>
    /// 공격하면 멈추게 하기 위한 용도
    /// </summary>
    public void StartAttack()
    {
        forwardSpeed = 0;
        sideDir.x = 0;
        moveStop = true;
    }


    public void EndAttack()
    {
        // During a jump forwardSpeed carries the jump speed and must not be replaced.
        if (!jumpOn)
        {
            forwardSpeed = enemyStat.forwardSpeed;
        }
        // Resumes sideways travel in the direction stored before the attack began.
        sideDir.x = enemyStat.sideSpeed * multiMinus;
        moveStop = false;
    }

    ///<summary>
    /// 빙결 상태이상 이팩트
    /// </summary>
    ///<param name="num">이펙트 종류[(반짝임)0, (얼은 모습)1] </param>
    public void StartStatusFreezing(int num)
    {
        Ani().speed = 0;
        forwardSpeed = 0;
        // Frozen enemies drift with the scroll even if they fly.
        scrollSpeed = SingletonObj<InGameData>.instence.scrollSpeed;
        sideDir.x = 0;

        moveStop = true;

        statusObj.GetChild(num).gameObject.SetActive(true);
        freezingOn = true;

        freezType = num;

        // Freezing strips the shield; EndStatusFreezing restores originalShieldType.
        enemyStat.shieldType = ShieldType.None;
    }

    /// <summary>
    /// 빙결 이펙트 끄는거
    /// </summary>
    /// <param name="num">이펙트 종류[(반짝임)0, (얼은 모습)1]</param>
    public void EndStatusFreezing(int num)
    {
        if (enemyStat.flyUse)
        {
            scrollSpeed = 0;
        }

        Ani().speed = 1;

        if (!jumpOn)
        {
            forwardSpeed = enemyStat.forwardSpeed;
        }

        moveStop = false;

        sideDir.x = enemyStat.sideSpeed * multiMinus;

        statusObj.GetChild(num).gameObject.SetActive(false);

        if (num == 0)
        {
            freezingDestroy.Play();
        }


        freezingOn = false;

        // -1 means not frozen, so the 1.5x damage bonus stops.
        freezType = -1;

        enemyStat.shieldType = originalShieldType;
    }

    /// <summary>
    /// 공격 설정해주는 함수
    /// </summary>
    /// <param name="_attack">공격</param>
    public void SetAttack(AttackBase _attack)
    {
        attack = _attack;
    }

    /// <summary>
    /// 공격 활성화 된지 비활성화 된지 체크하는 함수
    /// </summary>
    /// <returns>[T : 활성화][F : 비활성화]</returns>
    public bool GetAttackActive()
    {
        if (attack == null)
            return false;

        return attack.gameObject.activeInHierarchy;
    }

    /// <summary>
    /// 적기 공격
    /// </summary>
    public void Attack()
    {
        attackZip.GetEnemyAttackType(this, currentAttackTypeNum);

        SingletonObj<SoundSystem>.instence.PlayEffectSound(soundName[(int)SoundSet.Attack], transform);
    }

    /// <summary>
    /// 아이템 드랍
    /// </summary>
    private void ItemDrop()
    {
        if (enemyStat.reward < 50)
        {
            // Range(0,101) returns 0 to 100, so 11 of 101 outcomes give an orb, about 10.9%.
            if (Random.Range(0, 101) <= 10) // 보상금액 49 이하일때 약 10%확률로 오브 드랍
            {
                // With no orb set, the orb roll drops nothing at all, not even gold.
                if (enemyStat.item != 0)
                {
                    DropItem(1, enemyStat.item);
                }
            }
            else // 나머지 확률로 금액 드랍
            {
                for (int i = 0; i < 5; i++)
                {
                    if (moneyType[i].GetMoneyCount() > 0)
                    {
                        for (int j = 0; j < moneyType[i].GetMoneyCount(); j++)
                        {
                            DropItem(0, moneyType[i].GetMoneyType() + 1);
                        }
                    }
                }
            }
        }
        else if (enemyStat.reward >= 50)
        {
            // Chance is reward/100000 percent: reward 1000 gives 0.01%.
            if (Random.Range(0.0005f, 100) <= enemyStat.reward * 0.00001f)
            {
                // Range(1,19) gives 1 to 18; DropItem subtracts 1 for the pool index.
                DropItem(2, Random.Range(1, 19));
            }
            else
            {
                if (enemyStat.item != 0)
                {
                    // One orb per 50 reward: 175 gives 3 orbs.
                    int itemCount = (int)(enemyStat.reward * 0.02f);
                    for (int i = 0; i < itemCount; i++)
                    {
                        DropItem(1, enemyStat.item);
                    }

                    // Gold then covers only the remainder: 175 leaves 25.
                    SetMoney(enemyStat.reward % 50);
                }

                for (int i = 0; i < 5; i++)
                {
                    if (moneyType[i].GetMoneyCount() > 0)
                    {
                        for (int j = 0; j < moneyType[i].GetMoneyCount(); j++)
                        {
                            DropItem(0, moneyType[i].GetMoneyType() + 1);
                        }
                    }
                }
            }
        }
    }

    ///<summary>
    /// 아이템이 흩어지는 방향
    /// </summary>
    /// <returns>방향</returns>
    public Vector3 GetCircleTarget()
    {
        return new Vector3(Random.Range(-0.7f, 0.7f),
            Random.Range(0.5f, 1f), 0);
    }

    ///<summary>
    /// 아이템 드랍
    ///</summary>
    /// <param name="itemKind">아이템 종류 [ 골드-[0], 오브-[1], 매몰된돈-[2] ] </param>
    /// <param name="itemType">아이템 큰단위</param>
    private void DropItem(int itemKind, int itemType)
    {
        Item item = itemPool.Pop_Item(itemKind, itemType - 1);

        if (item == null)
        {
            return;
        }

        item.SetPosition(transform.position, GetCircleTarget());
    }
    #endregion

    #region shield
    /// <summary>
    /// 실드에 막했을때 실드 이펙트
    /// </summary>
    /// <param name="pt">이펙트 뛰우는 좌표</param>
    public void ShiledEffect(Vector3 pt)
    {
        ObjActiveOff effect = effectPool.Pop_EffectETC(0);

        if (effect == null)
        {
            return;
        }

        effect.transform.position = pt;
        effect.SetOff(0.5f);
    }

    /// <summary>
    /// 보호막에 막혔을때 보호막 타입에 스파크 이펙트
    /// </summary>
    /// <param name="pt">이펙트 뛰우는 좌표</param>
    public void IgnoreEffect(Vector3 pt)
    {
        // Shield type doubles as the effect index, so the enum order must match the pool.
        ObjActiveOff effect = effectPool.Pop_EffectETC((int)enemyStat.shieldType);

        if (effect == null)
        {
            return;
        }

        // Parented to the enemy so the spark moves with it.
        effect.transform.parent = transform;
        effect.transform.position = pt;
        effect.SetOff(0.5f);
    }
    #endregion

    #region 특수패턴
    /// <summary>
    /// 충돌시 특수효과 설정해주는 함수
    /// </summary>
    /// <param name="typeNum">적기 넘버</param>
    public void SetCollisionAttribute(int typeNum)
    {
        callBackCollision = null;

        switch (typeNum)
        {
            case 3:
            case 17:
            case 18:
            case 19:
            case 20:
                callBackCollision = SuicideBombing;
                break;
        }
    }


    ///<summary>
    /// 오빗(21) 자식 번식(42)
    /// </summary>
    private void Breeding()
    {
        // Any splitter other than 21 spawns index 18.
        int enemyIndex = (enemyStat.enemyIndex == 21 ? 17 : 18);

        // Two offspring per hit that deals damage, not per death.
        for (int i = 0; i < 2; i++)
        {
            createEnemy.SlimeEnemy(enemyIndex, transform.position);
        }
    }

    ///<summary>
    /// 바닥에서 튀어나오는 젬별 모션
    /// </summary>
    public void SetBreeding()
    {
        moveOn = false;
        BreedingOn = true;
        dirX.x = Random.Range(-1f, 1f);
        dirY.y = Random.Range(0.5f, 1f);

        multiSpeed = 0.025f;
        moveSpeed = 0.3f * Random.Range(0.8f, 1.2f);
        // Stronger gravity than the default so the hop is short.
        g = -0.7f;

        currentMoveSpeedY = moveSpeed;
        currentMoveSpeedX = 0.1f * Random.Range(0.8f, 1.2f);
    }

    /// <summary>
    /// 젬별 모션
    /// </summary>
    private void BreedingJump()
    {
        if (BreedingOn)
        {
            currentMoveSpeedY += g * Time.deltaTime;

            // Applied per frame, not scaled by time, so hop distance varies with frame rate.
            transform.position += currentMoveSpeedY * dirY;

            transform.position += currentMoveSpeedX * dirX;

            // Hop ends on the way down once falling speed passes 0.1, then normal movement
            // resumes.
            if (currentMoveSpeedY < -0.1f)
            {
                BreedingOn = false;
                moveOn = true;

                SingletonObj<SoundSystem>.instence.PlayEffectSound("down", transform);
            }
        }
    }

    /// <summary>
    /// 자폭형 몬스터(3, 17~20)
    /// </summary>
    /// <param name="collision"></param>
    private void SuicideBombing(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            // Collider off first so the same bomber cannot hit again.
            CircleCol().enabled = false;

            Vector3 pt = collision.transform.position;
            pt.y += 0.25f;
            transform.position = pt;

            collision.GetComponent<PlayerBase>().SetOff(this);
        }
    }

    ///<summary>
    /// 적기 내적 거리 계산
    /// </summary>
    public void FindPlayer()
    {
        angle = Singleton<DataManager>.instence.eTCData.enemyViewAngle;

        // Indices 6 and 22 use a fixed 15 degree cone.
        if (enemyStat.enemyIndex == 6 || enemyStat.enemyIndex == 22)
        {
            angle = 15;
        }

        int inViewCount = 0;

        lookDis = -1;

        // Compared with a dot product: 15 degrees gives about 0.966.
        innerVector = Mathf.Cos(angle * Mathf.Deg2Rad);

        // bulletLength is in hundredths: 400 sees players within 4 units vertically.
        viewDis = enemyStat.bulletLength * 0.01f;

        // Stays zero when no player is in the cone; callers must treat zero as no target.
        shootTarget = Vector3.zero;

        for (int i = 0; i < SingletonObj<UnitManager>.instence.GetPlayerZip().Count; i++)
        {
            if (Mathf.Abs(SingletonObj<UnitManager>.instence.GetPlayerZip()[i].transform.position.y - transform.position.y) < viewDis)
            {
                inViewCount++;

                dot = Vector2.Dot((SingletonObj<UnitManager>.instence.GetPlayerZip()[i].transform.position - transform.position).normalized,
                (-transform.up));

                if (dot > innerVector)
                {
                    targetDis = Mathf.Abs(SingletonObj<UnitManager>.instence.GetPlayerZip()[i].transform.position.y
                       - transform.position.y);

                    // -1 means nothing found yet; the nearest active player by vertical gap wins.
                    if (targetDis < lookDis || lookDis == -1)
                    {
                        if (SingletonObj<UnitManager>.instence.GetPlayerZip()[i].gameObject.activeSelf)
                        {
                            lookDis = targetDis;
                            shootTarget = (SingletonObj<UnitManager>.instence.GetPlayerZip()[i].transform.position
                             - transform.position).normalized;
                        }
                    }
                }
            }
        }
    }

    ///<summary>
    /// 자기력 주위의 목표를 낚아 챔
    /// </summary>
    /// <param name="targetPosition">아이템의 좌표</param>
    public void Magnetic(Vector3 targetPosition)
    {
        if (!magnetic)
        {
            magnetic = true;
            moveOn = false;
        }

        // Moves toward the item at scroll speed plus 0.5 per second.
        transform.position += (targetPosition - transform.position).normalized * Time.deltaTime * (scrollSpeed + 0.5f);
    }
    #endregion

    #region 플레이어 공격

    ///<summary>
    /// 플레이어 공격
    /// </summary>
    /// <param name="attackBase">플레이어 공격 베이스</param>
    public override void SetDamaged(AttackBase attackBase)
    {
        if (reflection == false)
        {
            // Skips only a shield attack with attack number 0.
            if (attackBase.GetAttackNum() != 0 || attackBase.GetMyAttackKind() != AttackKind.Shield)
            {
                // Invincible enemies can be hurt only by invincibility attacks or while they
                // attack.
                if (enemyStat.shieldType != ShieldType.Invincibility ||
                    (enemyStat.shieldType == ShieldType.Invincibility && attackBase.GetMyAttackKind() == AttackKind.Invincibility) ||
                    (enemyStat.shieldType == ShieldType.Invincibility && enemyState == EnemyState.Attack))
                {
                    // Shields block attacks of the same kind; the two enums must keep matching
                    // values.
                    if (enemyStat.shieldType == ShieldType.None || (int)enemyStat.shieldType != (int)attackBase.GetMyAttackKind()
                        || attackBase.GetMyAttackKind() == AttackKind.Invincibility)
                    {
                        DamagedStatus(attackBase);
                        SufferDamage(attackBase, attackBase.GetDamage(transform.position));
                        // Status is applied before damage, so a freezing hit gets its 1.5x bonus
                        // on that hit.
                        SetKnockBack(attackBase.GetKnockBackValue(), attackBase.transform.up);
                        return;
                    }
                }

                #region 무시했을때
                SingletonObj<SoundSystem>.instence.PlayUISound("guard");

                ShiledEffect(closePt);
                IgnoreEffect(closePt);

                if (attackBase.GetMyAttackKind() == AttackKind.Ranged)
                {
                    attackBase.SetattackEffetAction();
                    attackBase.SetActiveOff();
                }

                if (!attackBase.piercingOn)
                {
                    attackBase.EffectDestroy(attackBase.attackPoint.position);
                    attackBase.SetActiveOff();
                }

                // Blocked hits still push the enemy back, at a third of the strength.
                SetKnockBack(attackBase.GetKnockBackValue() * 0.33f, attackBase.transform.up);
                #endregion
            }
        }
        else if (reflection && (int)attackBase.GetMyAttackKind() < 4)
        {
            // Owner becomes this enemy so the returned shot is credited to it.
            attackBase.attackOwner = this;

            attackBase.OppositeDir(LayerName.Enemy);
        }
    }

    /// <summary>
    /// 적기 공격 받아서 피 까기
    /// </summary>
    /// <param name="attackBase">공격</param>
    /// <param name="d">공격력</param>
    private void SufferDamage(AttackBase attackBase, float d)
    {
        if (d > 0)
        {
            if (freezingOn)
            {
                if (freezType == 1)
                {
                    // Only freeze type 1 increases damage, by half.
                    d *= 1.5f;
                }
            }

            // Bosses show the hit animation on 10% of hits.
            if (!enemyStat.bossCheck ||
                (enemyStat.bossCheck && Random.Range(1, 101) <= 10))
            {
                Ani().Play("BeShot_1");

                if (!freezingOn && enemyStat.enemyIndex != 45)
                {
                    SetState(-1);
                }
            }

            // Splitters spawn offspring on every damaging hit, before hp is checked.
            if (enemyStat.enemyIndex == 21 || enemyStat.enemyIndex == 42)
            {
                Breeding();
            }

            ShowDamage(d, closePt);

            enemyStat.hp = enemyStat.hp - d;

            if (enemyStat.bossCheck)
            {
                DamaegdHp();
            }

            // Reached on each damaging hit while hp is at or below 0; no check here keeps death
            // from repeating.
            if (enemyStat.hp <= 0)
            {
                if (enemyStat.bossCheck)
                {
                    if (enemyStat.enemyIndex == 45)
                    {
                        addObjs.gameObject.SetActive(false);
                    }

                    if (attackBase.attackOwner != null)
                    {
                        attackBase.attackOwner.KillSound();
                    }


                    createEnemy.OnCoolTime(enemyStat.enemyIndex);
                    dustEffect.Play();

                    if (!Singleton<GameData>.instence.infiniteMode)
                    {
                        if (Singleton<GameData>.instence.questCheck
                            && Singleton<GameData>.instence.questWarInfo.clearCondition == (int)ClearKind.Boss_Kill
                            && Singleton<GameData>.instence.questWarInfo.clearNumber == enemyStat.enemyIndex)
                        {
                            SingletonObj<InGameData>.instence.clearConditions[0] = enemyStat.enemyIndex;
                        }
                    }
                    else
                    {
                        Singleton<GameData>.instence.endlessGameManager.EndlessLvUp();
                    }

                }

                SingletonObj<InGameData>.instence.AddKillRatio(enemyStat.ratio);

                SingletonObj<InGameData>.instence.clearConditions[2]++;

                if (Singleton<GameData>.instence.infiniteMode)
                {
                    // Endless score is twenty times ratio.
                    EndlessMode(enemyStat.ratio * 20);
                }
                else
                {
                    QuestAddValue();
                }

                Singleton<GameData>.instence.exp += enemyStat.reward * 0.1f;

                ItemDrop();
                SetState(-2);
            }
        }
    }

    ///<summary>
    /// 포인트 지급(endless)
    /// </summary>
    /// <param name="value">지급 점수</param>
    private void EndlessMode(int value)
    {
        SingletonObj<EndlessPool>.instence.PopScore().SetScore(transform.position, value);
    }

    /// <summary>
    /// 적 커버리 처리 
    /// [ [0][일반][1][비행][2][점액][3][부패] [4][강철][5][광물][6][마법][7][초월] ]
    /// </summary>
    private void QuestAddValue()
    {
        // Only the eight listed types count toward type quests.
        if ((int)enemyStat.enemyType < 8)
        {
            Singleton<DataManager>.instence.questData.AddConditionValue((int)enemyStat.enemyType);
        }

        if (enemyStat.enemyIndex == 4 || enemyStat.enemyIndex == 25)
        {
            Singleton<DataManager>.instence.questData.AddConditionValue(10);
        }
        else if (enemyStat.enemyIndex == 29)
        {
            Singleton<DataManager>.instence.questData.AddConditionValue(11);
        }
        else if (enemyStat.enemyIndex == 11)
        {
            Singleton<DataManager>.instence.questData.AddConditionValue(9);
        }
        else if (enemyStat.enemyIndex == 9)
        {
            Singleton<DataManager>.instence.questData.AddConditionValue(8);
        }
        else if (enemyStat.enemyIndex == 10)
        {
            Singleton<DataManager>.instence.questData.AddConditionValue(12);
        }

        Singleton<SteamAchievement>.instence.CheckEnemyKillAchiveMent((int)enemyStat.enemyType, enemyStat.enemyIndex);
    }

    /// <summary>
    /// 상태이상
    /// </summary>
    /// <param name="attackBase">공격 클래스</param>
    private void DamagedStatus(AttackBase attackBase)
    {
        if (attackBase.GetStatus() == 1 && attackBase.FreezingStatus())
        {
            // Hides the previous effect before switching, so only one status effect shows at a
            // time.
            statusObj.GetChild(statusNum).gameObject.SetActive(false);
            statusNum = 0;
            SetState(-4);
        }
        else if (attackBase.GetStatus() == 2)
        {
            statusObj.GetChild(statusNum).gameObject.SetActive(false);
            statusNum = 1;
            SetState(-4);
        }
        else if (attackBase.GetStatus() == 3)
        {
            statusObj.GetChild(statusNum).gameObject.SetActive(false);
            statusNum = 3;
            SetState(-4);
        }
    }
    #endregion

    ///<summary>
    /// 적기 삭제시 설정 되는 부분
    /// </summary>
    public void SetDie()
    {
        // Undoes the side speed set by these enemies, matching the +1 in MoveMent.
        if (enemyStat.enemyIndex == 8 || enemyStat.enemyIndex == 34)
        {
            SingletonObj<InGameData>.instence.SetSideSpeedO(-1);
        }

        // Runs for every enemy, so myhp must be set even when not a boss.
        myhp.gameObject.SetActive(false);

        die = true;

        CircleCol().enabled = false;

        sideDir = Vector3.zero;
        forwardSpeed = 0;
        scrollSpeed = SingletonObj<InGameData>.instence.scrollSpeed;
        moveDir = Vector3.down;

        // Drawn behind live enemies while the death plays out.
        MySprite().sortingOrder = 2;

        createEnemy.RemoveEnemy(this);

        // A frozen enemy's shieldType reads None, so the original type decides.
        if (originalShieldType == ShieldType.Invincibility)
        {
            guardEffect.gameObject.SetActive(false);
        }
    }

    ///<summary>
    /// 적기 공격 종류 결정 하는 함수
    /// </summary>
    /// <returns>몇번으로 할것인지</returns>
    public int RandPattenValue()
    {
        // Weights sum; with all zero, Range(1,1) returns 1 and pattern 0 is used.
        int randValue = 0;
        int patten, index;

        for (int i = 0; i < attackTypes.Length; i++)
        {
            randValue += attackTypes[i];
        }

        patten = 0;
        index = 0;

        patten = Random.Range(1, randValue + 1);

        for (int i = 0; i < attackTypes.Length; i++)
        {
            if (attackTypes[i] > 0)
            {
                // A roll of 1 to the weight picks this index: weights 2,1 choose index 0 two
                // times in three.
                if (patten <= attackTypes[i])
                {
                    index = i;
                    break;
                }
                else
                {
                    patten -= attackTypes[i];
                }
            }
        }
        return index;
    }
}
