/*
 * Supplies an Enemy with idle, attack and die states, building one Attack state per action set and
 * reusing it on every request. GetState maps 0, 1 and 2 to those states, and any other number
 * falls back to idle. The Attack state adds no behaviour beyond its base.
 */
using UnityEngine;

public class Enemy_Action0 : Enemy_Action
{
    Attack attack;

    public Enemy_Action0() 
    {
        attack = new Attack();
    }
    public Attack ATTACK() { return this.attack; }
    public override State<Enemy> GetState(int num)
    {
        State<Enemy> state = IDLE();

        switch (num)
        {
            case 0:
                state = IDLE();
                break;
            case 1:
                state = ATTACK();
                break;
            case 2:
                state = DIE();
                break;
        }
        return state;
    }

    public class Attack : State<Enemy>
    {
        public override void Start(Enemy obj)
        {
            
        }

        public override void Update(Enemy obj)
        {
            base.Update(obj);
        }
        public override void End(Enemy obj)
        {
            base.End(obj);
        }
    }
}
