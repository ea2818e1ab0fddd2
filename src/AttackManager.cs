/*
 * Holds the player, enemy and skill prefab lists indexed by image type. It also holds a reusable
 * list of AttackZip objects, which Awake fills with 100 zips sharing the serialized AttackPool.
 */
using System.Collections.Generic;
using UnityEngine;

public class AttackManager : SingletonObj<AttackManager>
{
  public List<AttackBase> playerAttackZip;
  public List<AttackBase> EnemyAttackZip;
  public List<AttackBase> skillesZip;
  public CircleManager circleManager;
  [SerializeField]
  private AttackPool attackPool;
  private List<AttackZip> attackZips;
  void Awake()
  {
    attackZips = new List<AttackZip>();
    for (int i = 0; i < 100; i++)
    {
      attackZips.Add(new AttackZip(attackPool));
    }
  }

  public AttackBase GetPlayerAttackStyle(int bulletImageType)
  {
    return playerAttackZip[bulletImageType];
  }
  public AttackBase GetEnemyAttackStyle(int bulletImageType)
  {
    return EnemyAttackZip[bulletImageType];
  }
  public AttackBase GetPlayerSkilleAttackStyle(int bulletImageType)
  {
    return skillesZip[bulletImageType];
  }
  /// <summary>
  /// Returns the first zip whose isUse is false and marks it used; when all are taken, a new zip is
  /// added, so the list only grows.
  /// </summary>
  public AttackZip GetAttackZip()
  {
    AttackZip attackZip = null;
    for (int i = 0; i < attackZips.Count; i++)
    {
      if (attackZips[i].isUse == false)
      {
        attackZip = attackZips[i];
        attackZips[i].isUse = true;
        break;
      }
    }
    if (attackZip == null)
    {
      attackZip = new AttackZip(attackPool);
      attackZip.isUse = true;
      this.attackZips.Add(attackZip);
    }
    return attackZip;
  }

}
