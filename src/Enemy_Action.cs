/*
 * Holds one reusable instance of each basic enemy state (idle, die, jump and freeze) and hands
 * them out by index. This base GetState yields Idle for every number, and subclasses widen the
 * mapping. Each state runs Start, Update and End on the Enemy it is given, reading that enemy's
 * stats and animator. Idle counts up to the enemy's attack delay and then asks GetState for the
 * state named by the chosen attack type, so the subclass mapping decides which attack runs.
 */
using UnityEngine;

public class Enemy_Action
{
    private Idle idle;
    private Die die;
    private Jump jump;
    private FreezingStatus freezingStatus;
    private bool use;

    public Enemy_Action()
    {
        idle = new Idle();
        die = new Die();
        jump = new Jump();
        freezingStatus = new FreezingStatus();
    }

    public Idle IDLE()
    {
        return idle;
    }

    public Die DIE()
    {
        return die;
    }

    public Jump JUMP()
    {
        return jump;
    }

    public FreezingStatus FREEZINGSTATUS()
    {
        return freezingStatus;
    }

    public void SetUse(bool on)
    {
        use = on;
    }

    public bool GetUse()
    {
        return use;
    }

    public virtual State<Enemy> GetState(int num)
    {
        return IDLE();
    }


    public class Idle : State<Enemy>
    {
        /// <summary>
        /// Counted in 60 fps frame units, since Update adds deltaTime * 60; with attackDelay 120
        /// and a zero start, the attack comes about 2 s later.
        /// </summary>
        private float attackSpeed;

        public override void Start(Enemy obj)
        {
            obj.Ani().SetBool("Move", true);
            obj.SetEnemyState(EnemyState.Idle);
            if(obj.enemyStat.enemyIndex != 45)
            {
                // A random head start spreads the enemies' attacks apart; enemy index 45 instead
                // keeps whatever count was left from its last use.
                attackSpeed = Random.Range(0f, obj.enemyStat.attackDelay - 0.02f);
            }
        }

        public override void Update(Enemy obj)
        {
            attackSpeed += Time.deltaTime * 60;
            if(attackSpeed > obj.enemyStat.attackDelay)
            {
                // While jumping, the count is still reset, so the attack is skipped rather than
                // postponed.
                if (!obj.jumpOn)
                {
                    obj.SetCurrentAttackType();
                    obj.GetStateAction().ChangeState(obj.Action().GetState(obj.enemyStat.attackType[obj.GetCurremtAttackType()]));
                }
                
                attackSpeed = 0f;
            }
        }
        public override void End(Enemy obj)
        {
            obj.Ani().SetBool("Move", false);
        }
    }

    public class Die : State<Enemy>
    {
        private float delay;
        private bool die;

        public override void Start(Enemy obj)
        {
            obj.SetEnemyState(EnemyState.Die);
            delay = 0f;
            obj.SetDie();
            obj.Ani().SetBool("Death", true);
            die = false;
            obj.moveStop = true;
            obj.SetMove(true);
            // Hides every child under statusObj so no status display stays on the dying enemy.
            for(int i = 0; i < obj.statusObj.childCount; i++)
            {
                obj.statusObj.GetChild(i).gameObject.SetActive(false);
            }
        }

        public override void Update(Enemy obj)
        {
            if (!die)
            {
                delay += Time.deltaTime;
                if (delay > 2f)
                {
                    die = true;
                }
            }

            // The enemy is switched off only once it has fallen below y = -17.
            if (obj.MyPosition().y < -17f)
            {
                obj.SetActiveOff();
            }
        }

        public override void End(Enemy obj)
        {
            obj.Ani().SetBool("Death", false);
        }
    }

    public class Jump : State<Enemy>
    {
        public override void Start(Enemy obj)
        {
            // Enemy indexes 17 to 20 skip the Jump bool but still play Jump_1 directly.
            if (obj.enemyStat.enemyIndex < 17 || obj.enemyStat.enemyIndex > 20)
            {
                obj.Ani().SetBool("Jump", true);
            }
            obj.Ani().Play("Jump_1");
            obj.Jump();
        }

        public override void Update(Enemy obj)
        {
            
        }
        public override void End(Enemy obj)
        {
            if (obj.enemyStat.enemyIndex < 17 || obj.enemyStat.enemyIndex > 20)
            {
                obj.Ani().SetBool("Jump", false);
            }
        }
    }

    public class FreezingStatus : State<Enemy>
    {
        private float delay;
        private bool freezing;

        public override void Start(Enemy obj)
        {
            obj.StartStatusFreezing(obj.statusNum);
            obj.moveStop = true;
            freezing = true;
            delay = 0;
        }

        public override void Update(Enemy obj)
        {
            delay += Time.deltaTime;

            // Past 2 s, movement is released on every frame. The freeze end and the return to
            // state -1, which GetState maps to Idle, happen only once because of the freezing
            // flag.
            if (delay > 2f)
            {
                obj.moveStop = false;
                if (freezing)
                {
                    obj.EndStatusFreezing(obj.statusNum);
                    freezing = false;
                    obj.SetState(-1);
                    delay = 0f;
                }
            }
        }
        public override void End(Enemy obj)
        {
            // Leaving this state before 2 s still ends the freeze effect, and the flag keeps it
            // from being ended twice.
            if (freezing)
            {
                obj.EndStatusFreezing(obj.statusNum);
                freezing = false;
            }
        }
    }
}
