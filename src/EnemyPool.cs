/*
 * Keeps a reusable set of enemy objects, each paired with its own health bar under the canvas.
 * Enemy_Create builds and wires new enemies and parks them inactive through Push_Enemy. Pop_Enemy
 * hands out the first inactive one, and grows the pool by one when none is free.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnemyPool : MonoBehaviour
{

    private List<Enemy> enemy_case;
    public Enemy obj_Enemy;
    public CreateEnemy createEnemy;

    public EffectPool effectPool;
    public ItemPool itemPool;

    public Transform obj_EnemyHp;
    public Transform canvas;
    public DamageTextPool damageTextPool;

    private List<Transform> enemyHp_Case;

    private void Awake()
    {
        enemy_case = new List<Enemy>();
        enemyHp_Case = new List<Transform>();
    }

    public void Enemy_Create(int num)
    {
        for (int i = 0; i < num; i++)
        {
            Enemy newEnemy = Instantiate(obj_Enemy);
            newEnemy.SetEffectPool(effectPool);
            newEnemy.createEnemy = createEnemy;
            newEnemy.SetItemPool(itemPool);
            Push_Enemy(newEnemy);

            // Each enemy gets its own health bar, created hidden under the canvas; the Image on
            // its first child is handed to the enemy along with the damage text pool.
            Transform hp = Instantiate(obj_EnemyHp, canvas);
            hp.gameObject.SetActive(false);
            newEnemy.SetHp(hp, hp.GetChild(0).GetComponent<Image>(), damageTextPool);
        }
    }

    public void Push_Enemy(Enemy _obj)
    {
        _obj.gameObject.SetActive(false);
        _obj.transform.SetParent(this.transform);
        enemy_case.Add(_obj);
    }

    /// <summary>
    /// The returned enemy is still inactive, so until the caller activates it, the next call
    /// returns the same one.
    /// </summary>
    public Enemy Pop_Enemy()
    {
        Enemy newEnemy = null;
        for (int i = 0; i < enemy_case.Count; i++)
        {
            if (!enemy_case[i].gameObject.activeInHierarchy)
            {
                newEnemy = enemy_case[i];
                return newEnemy;
            }
        }

        if (newEnemy == null)
        {
            Enemy_Create(1);
        }

        // Enemy_Create appends through Push_Enemy, so the enemy it just made is the last element.
        newEnemy = enemy_case[enemy_case.Count - 1];
        return newEnemy;
    }
}
