/*
 * Drives one enemy through a state machine whose states come from an action set handed in by
 * SetStateAction, and turns 2D trigger contacts into damage, knockback, side changes and wall
 * clamping. Awake and SetStateAction may run in either order, and each creates the state machine
 * only if it is missing, so an enemy keeps a single one. Each frame Update steps the current state
 * and then moves the enemy. Die hands the action set back to the pool for another enemy.
 */
using UnityEngine;

public class Enemy : EnemyBase
{
    StateMachine<Enemy> stateMachine;
    Enemy_Action action;
    /// <summary>
    /// Scratch vector reused by OnTriggerStay2D to rebuild the position.
    /// </summary>
    Vector3 p;

    private void Awake()
    {
        EnemyAwake();

        // Kept when SetStateAction already made it before Awake.
        if (stateMachine == null)
            stateMachine = new StateMachine<Enemy>(this);
    }

    void Start()
    {
        EnemyStart();
    }

    void Update()
    {
        // Both calls need stateMachine, so Awake or SetStateAction must have run before the first
        // frame.
        stateMachine.StateUpdate();

        MoveMent();
    }

    public StateMachine<Enemy> SetStateAction(Enemy_Action _action)
    {
        action = _action;
        if (stateMachine == null)
        {
            stateMachine = new StateMachine<Enemy>(this);
        }
        return stateMachine;
    }
    public StateMachine<Enemy> GetStateAction() { return stateMachine; }

    /// <summary>
    /// Clears magnetic and calls SetMove(true) only when magnetic was set, then marks the action
    /// set unused so EnemyActionZip can give it to another enemy; an action set must already be
    /// assigned.
    /// </summary>
    public void Die()
    {
        // 자석 종료
        if(magnetic)
        {
            magnetic = false;
            SetMove(true);
        }
        action.SetUse(false);
    }

    /// <summary>
    /// Maps negative codes to states of the current action set; -2 and -5 both enter the die state,
    /// but only -5 also calls Die and frees the action set. Any other code leaves the state
    /// unchanged.
    /// </summary>
    public override void SetState(int num)
    {
        switch (num)
        {
            // IDLE  
            case -1:
                stateMachine.ChangeState(action.IDLE());
                break;
            // DIE  
            case -2:
                stateMachine.ChangeState(action.DIE());
                break;
            // JUMP
            case -3:
                stateMachine.ChangeState(action.JUMP());
                break;
            // FREEZE
            case -4:
                stateMachine.ChangeState(action.FREEZINGSTATUS());
                break;
            // 죽음.
            case -5:
                // The die state is fetched from the action set before Die marks that set unused.
                stateMachine.ChangeState(action.DIE());
                Die();
                break;
        }
    }

    public Enemy_Action Action() { return action; }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // A dead enemy ignores every trigger.
        if (!GetDie())
        {
            if (collision.gameObject.layer == (int)LayerName.Player)
            {
                if (collision.CompareTag("Attack"))
                {
                    AttackBase _attack = collision.GetComponent<AttackBase>();
                    // closePt is stored before SetDamaged runs, so the hit point is already set
                    // when damage is applied.
                    closePt = collision.bounds.ClosestPoint(transform.position);
                    SetDamaged(_attack);

                    // 피격 효과음.
                    SingletonObj<SoundSystem>.instence.PlayEffectSound(soundName[3], transform);
                    return;
                }
                if (collision.CompareTag("Player"))
                {
                    // When a collision callback is set, the callback plus state 12 of the action
                    // set replace the ram and knockback handling below.
                    if (callBackCollision != null)
                    {
                        callBackCollision(collision);
                        GetStateAction().ChangeState(Action().GetState(12));
                        return;
                    }

                    // 돌격 혹은 보스라면... 자폭무력화.
                    if(GetEnemyState() == EnemyState.Rush || (enemyStat.bossCheck && enemyStat.enemyIndex != 16))
                    {
                        collision.GetComponent<PlayerBase>().SetOff(this);
                        if(enemyStat.bossCheck)
                        {
                            ChangeJump(new Vector3(UnityEngine.Random.Range(-4f, 4f), 2.4f, 0));
                        }
                    }

                    // 밀리기.
                    if (!piercingOn)
                    {
                        SetKnockBack(180f, Vector3.up);
                        collision.GetComponent<PlayerBase>().OnEffect();
                        SetState(-1);
                    }
                    ChangeSide(multiMinus * -1f);
                    return;
                }
            }
            else if (collision.CompareTag("Wall"))
            {
                // Wall contacts are checked only for colliders off the player layer; the enemy
                // takes the wall's right x as its side.
                ChangeSide(collision.transform.right.x);
            }
        }
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        if(collision.CompareTag("Wall"))
        {
            p = transform.position;
            // Keeps the enemy outside the wall on the side the wall's right points to: with radius
            // 0.5 and right.x 1, x becomes the wall x plus 1.05.
            p.x = collision.transform.position.x + collision.transform.right.x * (CircleCol().radius + 0.55f);
            transform.position = p;
        }
    }

}
