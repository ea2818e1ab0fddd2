/*
 * Pools action sets for Enemy objects: Awake fills five of each kind, NewEnemyAction takes the
 * first unused set, marks it used and gives it to the enemy, and a list grows by one when every
 * set is in use. Enemy.Die marks a set unused again.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyActionZip : MonoBehaviour
{
    public List<Enemy_Action1> enemy_Action1s;
    public List<Enemy_Action2> enemy_Action2s;

    void Awake()
    {
        enemy_Action1s = new List<Enemy_Action1>();
        enemy_Action2s = new List<Enemy_Action2>();
        for(int i = 0; i < 5; i++)
        {
            enemy_Action1s.Add(new Enemy_Action1());
            enemy_Action2s.Add(new Enemy_Action2());
        }
    }

    /// <summary>
    /// num 0 starts the enemy in state -1 of an Enemy_Action1 set, num 1 in state 0 of an
    /// Enemy_Action2 set; any other num does nothing.
    /// </summary>
    public void NewEnemyAction(Enemy _enemy, int num)
    {
        switch (num)
        {
            case 0:
                Enemy_Action1 action1 = GetEnemyAction1();
                action1.SetUse(true);
                // Each type marks its set as used, so no two enemies share one; Enemy.Die frees it.
                _enemy.SetStateAction(action1).ChangeState(action1.GetState(-1));
                break;
            case 1:
                Enemy_Action2 action2 = GetEnemyAction2();
                action2.SetUse(true);
                _enemy.SetStateAction(action2).ChangeState(action2.GetState(0));
                break;
        }
    }

    /// <summary>
    /// Returns the first unused set without marking it, so the caller must call SetUse(true) before
    /// the next request or the same set is returned twice.
    /// </summary>
    Enemy_Action1 GetEnemyAction1()
    {
        Enemy_Action1 action1 = null;
        for(int i = 0; i < enemy_Action1s.Count; i++)
        {
            if(!enemy_Action1s[i].GetUse())
            {
                action1 = enemy_Action1s[i];
                return action1;
            }
        }
        action1 = new Enemy_Action1();
        enemy_Action1s.Add(action1);
        return action1;
    }

    Enemy_Action2 GetEnemyAction2()
    {
        Enemy_Action2 action2 = null;
        for (int i = 0; i < enemy_Action2s.Count; i++)
        {
            if (!enemy_Action2s[i].GetUse())
            {
                action2 = enemy_Action2s[i];
                return action2;
            }
        }
        action2 = new Enemy_Action2();
        enemy_Action2s.Add(action2);
        return action2;
    }
}
