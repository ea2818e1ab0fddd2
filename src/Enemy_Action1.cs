/*
 * Adds attack states to the enemy state set and maps attack type numbers to them in GetState. Each
 * attack's Start calls StartAttack and sets the animator's Attack integer, usually to the attack
 * slot plus one. End calls EndAttack and sets that integer back to 0. Most attacks time themselves
 * with a delay counter and finish by changing to GetState(-1), which is Idle. Those whose
 * shootTarget is still zero after FindPlayer call SetState(-1) instead. Every state object is
 * created once in the constructor and reused, so its fields carry over between uses unless Start
 * resets them.
 */
using UnityEngine;

public class Enemy_Action1 : Enemy_Action
{

    private ContinueAttack continueAttack;
    private StraightAttack straightAttack;
    private BreathAttack breathAttack;
    private RushAttack rushAttack;
    private NoneAttack noneAttack;
    private ReflectionAttack reflectionAttack;
    private SuicideAttack suicideAttack;
    private GigantAttack gigantAttack;

    public Enemy_Action1()
    {
        noneAttack = new NoneAttack();
        continueAttack = new ContinueAttack();
        straightAttack = new StraightAttack();
        breathAttack = new BreathAttack();
        rushAttack = new RushAttack();
        reflectionAttack = new ReflectionAttack();
        suicideAttack = new SuicideAttack();
        gigantAttack = new GigantAttack();
    }
    public ContinueAttack CONTINUEATTACK()
    {
        return continueAttack;
    }

    public StraightAttack STRAIGHTATTACK()
    {
        return straightAttack;
    }
    public BreathAttack BREATHATTACK()
    {
        return breathAttack;
    }

    public RushAttack RUSHAATACK()
    {
        return rushAttack;
    }

    public NoneAttack NONEATTACK()
    {
        return noneAttack;
    }

    public ReflectionAttack REFLECTIONATTACK()
    {
        return reflectionAttack;
    }

    public SuicideAttack SUICIDEATTACK()
    {
        return suicideAttack;
    }

    public GigantAttack GIGANTATTACK()
    {
        return gigantAttack;
    }

    /// <summary>
    /// Example: 3 gives StraightAttack, 10 gives RushAttack and -2 gives Die; numbers not listed,
    /// such as 0, 16 or -3, keep the initial Idle.
    /// </summary>
    public override State<Enemy> GetState(int num)
    {
        State<Enemy> state = IDLE();
        if(num == -1)
        {
            state = IDLE();
        }
        else if (num == -2)
        {
            state = DIE();
        }
        else if((num > 0 && num < 6) ||num == 8)
        {
            state = STRAIGHTATTACK();
        }
        else if(num == 6)
        {
            state = CONTINUEATTACK();
        }
        else if(num == 7)
        {
            state = BREATHATTACK();
        }
        else if (num == 9 || num == 10)
        {
            state = RUSHAATACK();
        }
        else if(num == 11)
        {
            state = REFLECTIONATTACK();
        }else if(num == 12)
        {
            state = SUICIDEATTACK();
        }else if(num == 13 || num == 14|| num == 15)
        {
            state = GIGANTATTACK();
        }

        return state;
    }

    /// <summary>
    /// Fires once in Start and has no timer of its own.
    /// </summary>
    public class NoneAttack : State<Enemy>
    {
        public override void Start(Enemy obj)
        {
            obj.StartAttack();
            obj.Ani().SetInteger("Attack", obj.GetCurremtAttackType() + 1);
            obj.Attack();
            obj.SetEnemyState(EnemyState.Attack);
        }

        public override void Update(Enemy obj)
        {
        }

        public override void End(Enemy obj)
        {
            obj.EndAttack();
            obj.Ani().SetInteger("Attack", 0);
        }
    }

    public class StraightAttack : State<Enemy>
    {
        private bool attackOn;
        private float delay;

        private float delayTime;
        private float delayTime2;

        public override void Start(Enemy obj)
        {
            // Enemies with an Invincibility shield take twice as long: 1.5 s to fire and 2.25 s to
            // finish, instead of 0.75 s and 1.125 s.
            if(obj.enemyStat.shieldType != ShieldType.Invincibility)
            {
                delayTime = 0.75f;
                delayTime2 = 1.125f;
            }
            else
            {
                delayTime = 1.5f;
                delayTime2 = 2.25f;
            }
            
            delay = 0;
            obj.StartAttack();
            obj.Ani().SetInteger("Attack", obj.GetCurremtAttackType() + 1);
            obj.FindPlayer();
            attackOn = true;
            // Only target-type attacks need a target; if shootTarget is still zero after
            // FindPlayer, the enemy is sent back with SetState(-1).
            if(obj.shootTarget == Vector3.zero && obj.enemyStat.attackType[obj.GetCurremtAttackType()] == (int)EnemyAttackType.target)
            {
                obj.SetState(-1);
            }

            obj.SetEnemyState(EnemyState.Attack);
        }

        public override void Update(Enemy obj)
        {
            // delay grows only in the block below, while no attack is active. So the wind-up and
            // the finish both count from Start on this one counter, not from the shot.
            if (attackOn && delay > delayTime)
            {
                obj.Attack();
                attackOn = false;
            }

            if (!obj.GetAttackActive())
            {
                delay += Time.deltaTime;
                if(delay > delayTime2)
                {
                    obj.GetStateAction().ChangeState(obj.Action().GetState(-1));
                    delay = 0;
                }
            }
        }

        public override void End(Enemy obj)
        {
            obj.EndAttack();
            obj.Ani().SetInteger("Attack", 0);
        }
    }

    public class ContinueAttack : State<Enemy>
    {
        private float delay;
        private int count;

        public override void Start(Enemy obj)
        {
            delay = 0;
            obj.StartAttack();
            obj.Ani().SetInteger("Attack", obj.GetCurremtAttackType() + 1);
            obj.SetEnemyState(EnemyState.Attack);
        }

        public override void Update(Enemy obj)
        {
            delay += Time.deltaTime;
            // Both tests must pass, so the first shot comes after 0.95 s; resetting delay to 0.75
            // puts each later shot 0.2 s after the one before.
            if(delay > 0.75f && delay > 0.95f)
            {
                obj.Attack();
                delay = 0.75f;
                // count is reset only after the third shot, so returning to Idle takes three
                // shots, counted across uses if a burst is left early.
                count++;
                if(count >= 3)
                {
                    obj.GetStateAction().ChangeState(obj.Action().GetState(-1));
                    count = 0;
                }
            }
        }

        public override void End(Enemy obj)
        {
            obj.EndAttack();
            obj.Ani().SetInteger("Attack", 0);
        }
    }

    public class BreathAttack : State<Enemy>
    {
        private float delay;
        private float actionTime;

        public override void Start(Enemy obj)
        {
            delay = 0;
            actionTime = 0;
            obj.StartAttack();
            obj.Ani().SetInteger("Attack", obj.GetCurremtAttackType() + 1);
            obj.SetEnemyState(EnemyState.Attack);
            SingletonObj<SoundSystem>.instence.PlayEffectSound("breath", obj.transform);
        }

        public override void Update(Enemy obj)
        {
            delay += Time.deltaTime;
            // Fires about every frame for three seconds, counted by actionTime from Start.
            if (delay > 0.01f)
            {
                obj.Attack();
                delay = 0;
            }

            actionTime += Time.deltaTime;
            if(actionTime > 3)
            {
                actionTime = 0;
                obj.GetStateAction().ChangeState(obj.Action().GetState(-1));
            }
        }

        public override void End(Enemy obj)
        {
            obj.EndAttack();
            obj.Ani().SetInteger("Attack", 0);
        }
    }

    public class RushAttack : State<Enemy>
    {
        private float speed;
        private float delay;

        public override void Start(Enemy obj)
        {
            delay = 0;
            obj.FindPlayer();
            // Without a target the rush is dropped before StartAttack, so no attack animation
            // starts.
            if (obj.shootTarget == Vector3.zero)
            {
                obj.SetState(-1);
                return;
            }
            obj.StartAttack();
            obj.Ani().SetInteger("Attack", obj.GetCurremtAttackType() + 1);

            // piercingOn is set only for the PiercingRush type and is cleared again in End.
            if(obj.enemyStat.attackType[obj.GetCurremtAttackType()] == (int)EnemyAttackType.PiercingRush)
            {
                obj.piercingOn = true;
            }
            // Example: forwardSpeed 2 gives (3 + 2) * 6 = 30 units per second.
            speed = ((3f + obj.enemyStat.forwardSpeed) * 6f);
        }

        public override void Update(Enemy obj)
        {
            delay += Time.deltaTime;
            // After a 0.5 s wind-up the enemy switches to Rush once and then moves straight down
            // each frame. This state has no timer to leave, so the movement goes on until the
            // state is changed.
            if (delay > 0.5f)
            {
                if(obj.GetEnemyState() != EnemyState.Rush)
                {
                    obj.SetEnemyState(EnemyState.Rush);
                }
                obj.transform.position += Time.deltaTime * speed * Vector3.down;
            }
        }

        public override void End(Enemy obj)
        {
            // delay is cleared here as well as in Start, and piercing is turned off whether or not
            // this rush set it.
            delay = 0;
            obj.SetMove(true);
            obj.piercingOn = false;
            obj.EndAttack();
            obj.Ani().SetInteger("Attack", 0);
        }
    }

    public class ReflectionAttack : State<Enemy>
    {
        private float delay;
        private bool reflrection;

        public override void Start(Enemy obj)
        {
            delay = 0;
            obj.StartAttack();
            obj.Ani().SetInteger("Attack", obj.GetCurremtAttackType() + 1);
            obj.SetEnemyState(EnemyState.Attack);
            reflrection = false;
        }

        public override void Update(Enemy obj)
        {

            delay += Time.deltaTime;
            // Timeline: after 0.8 s the reflection flag and object turn on, after 1.3 s the flag
            // goes off, and after 2 s the enemy returns to Idle.
            if (!reflrection && delay > 0.8f)
            {
                obj.reflection = true;
                reflrection = true;
                obj.reflectionObj.gameObject.SetActive(true);
            }

            if(delay > 1.3f)
            {
                obj.reflection = false;
            }

            if(delay > 2f)
            {
                obj.GetStateAction().ChangeState(obj.Action().GetState(-1));
                delay = 0;
            }
        }

        public override void End(Enemy obj)
        {
            obj.reflection = false;
            obj.EndAttack();
            obj.Ani().SetInteger("Attack", 0);
        }
    }

    public class SuicideAttack : State<Enemy>
    {
        public override void Start(Enemy obj)
        {
            obj.StartAttack();
            obj.Ani().SetInteger("Attack", 1);
            obj.SetEnemyState(EnemyState.Attack);
            // Sorting order 3 draws the sprite over lower orders during the attack; the Attack
            // integer is always 1, whatever the attack slot.
            obj.MySprite().sortingOrder = 3;
        }

        public override void Update(Enemy obj)
        {

        }

        public override void End(Enemy obj)
        {
            obj.EndAttack();
            obj.Ani().SetInteger("Attack", 0);
        }
    }

    public class GigantAttack : State<Enemy>
    {
        private bool attackOn;
        private float delay;

        private float delayTime;
        private float delayTime2;

        public override void Start(Enemy obj)
        {
            delayTime = 1.5f;
            delayTime2 = 2.25f;
            // The bullet image is written into the enemy's shared stats, so it stays set after the
            // attack: 20 for attack slot 2 and 19 for any other.
            if(obj.GetCurremtAttackType() == 2)
            {
                obj.enemyStat.bulletImageType = 20;
            }
            else
            {
                obj.enemyStat.bulletImageType = 19;
            }

            delay = 0;
            obj.StartAttack();
            obj.Ani().SetInteger("Attack", obj.GetCurremtAttackType() + 1);
            obj.FindPlayer();
            attackOn = true;
            // Unlike StraightAttack, every attack type here needs a target.
            if (obj.shootTarget == Vector3.zero)
            {
                obj.SetState(-1);
            }

            obj.SetEnemyState(EnemyState.Attack);
        }

        public override void Update(Enemy obj)
        {
            if (attackOn)
            {
                // The same delay counter is used for the wind-up and, after the reset, for the
                // recovery; only one phase adds to it in a frame.
                delay+= Time.deltaTime;
                if(delay > delayTime)
                {
                    obj.Attack();
                    attackOn = false;
                    delay = 0;
                }
            }
            else if (!obj.GetAttackActive())
            {
                // Recovery counts from the shot, because delay was reset when firing. That makes
                // at least a 1.5 s wind-up, then 2.25 s with no active attack, before Idle.
                delay += Time.deltaTime;
                if (delay > delayTime2)
                {
                    obj.GetStateAction().ChangeState(obj.Action().GetState(-1));
                    delay = 0;
                }
            }
        }

        public override void End(Enemy obj)
        {
            obj.EndAttack();
            obj.Ani().SetInteger("Attack", 0);
        }
    }
}
