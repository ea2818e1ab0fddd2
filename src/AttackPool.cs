/*
 * Keeps per-index lists of AttackBase instances for player, enemy and skill attacks. Awake reads
 * the AttackManager on the parent and makes one empty list per prefab index; Start prewarms them.
 * Each Pop_ method returns the first inactive instance of the requested index, or creates one
 * more, and sets the requested AttackKind on it. The object stays inactive until the caller
 * launches it, for example through SetAttackInfo.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AttackPool : MonoBehaviour
{
  [SerializeField]
  private EffectPool effectPool;
  private AttackManager attackManager;
  private Dictionary<int, List<AttackBase>> playerAttackZip;
  private Dictionary<int, List<AttackBase>> enemyAttackZip;
  private Dictionary<int, List<AttackBase>> skilleAttackZip;
  /// <summary>
  /// This object must be a child of the AttackManager. Keys run from 0 to each prefab list's Count
  /// - 1, so any other index throws KeyNotFoundException.
  /// </summary>
  private void Awake()
  {
    attackManager = transform.parent.GetComponent<AttackManager>();
    playerAttackZip = new Dictionary<int, List<AttackBase>>();
    enemyAttackZip = new Dictionary<int, List<AttackBase>>();
    skilleAttackZip = new Dictionary<int, List<AttackBase>>();
    for (int i = 0; i < attackManager.playerAttackZip.Count; i++)
    {
      playerAttackZip[i] = new List<AttackBase>();
    }
    for (int i = 0; i < attackManager.EnemyAttackZip.Count; i++)
    {
      enemyAttackZip[i] = new List<AttackBase>();
    }
    for (int i = 0; i < attackManager.skillesZip.Count; i++)
    {
      skilleAttackZip[i] = new List<AttackBase>();
    }
  }

  // Start is called before the first frame update
  void Start()
  {
    // Start runs after every Awake, so the lists exist. Count 5 makes five instances of each
    // player prefab.
    PlayerAttackStyle_Create(5);
    EnemyAttackStyle_Create(1);
    PlayerSkilleAttackStyle_Create(1);
  }

  #region 플레이어 공격 형식
  /// <summary>
  /// Index 0 gets no animator, indices 9 to 11 animate on their first child, and the rest on their
  /// root. Each instance is parented under the pool, given the managers and deactivated.
  /// </summary>
  public void PlayerAttackStyle_Create(int count)
  {
    for (int c = 0; c < count; c++)
      for (int i = 0; i < attackManager.playerAttackZip.Count; i++)
      {
        AttackBase obj = Instantiate(attackManager.GetPlayerAttackStyle(i));
        if (i > 0)
        {
          switch (i)
          {
            case 9:
            case 10:
            case 11:
              obj.SetAnimator(obj.transform.GetChild(0));
              break;
            default:
              obj.SetAnimator(obj.transform);
              break;
          }
        }
        obj.transform.parent = transform;
        obj.SetManager(effectPool, attackManager.circleManager);
        playerAttackZip[i].Add(obj);
        obj.gameObject.SetActive(false);
      }
  }
  /// <summary>
  /// Appends to the end of the list, which the Pop method then reads back as its last element.
  /// </summary>
  private void PlayerAttackOneStyle_Create(int attackImageType)
  {
    AttackBase obj = Instantiate(attackManager.GetPlayerAttackStyle(attackImageType));
    if (attackImageType > 0)
    {
      switch (attackImageType)
      {
        // As in the bulk creator, indices 9 to 11 animate on their first child.
        case 9:
        case 10:
        case 11:
          obj.SetAnimator(obj.transform.GetChild(0));
          break;
        default:
          obj.SetAnimator(obj.transform);
          break;
      }
    }
    obj.transform.parent = transform;
    obj.SetManager(effectPool, attackManager.circleManager);
    playerAttackZip[attackImageType].Add(obj);
    obj.gameObject.SetActive(false);
  }
  /// <summary>
  /// Busy instances are detected by activeInHierarchy. When none is free, a new one is appended and
  /// taken as the last element. Because the pool never activates it, calling again before launching
  /// returns the same object.
  /// </summary>
  public AttackBase Pop_PlayerAttackStyle(int bulletImageType, AttackKind attackKind)
  {
    AttackBase attack = null;
    for (int i = 0; i < playerAttackZip[bulletImageType].Count; i++)
    {
      if (!playerAttackZip[bulletImageType][i].gameObject.activeInHierarchy)
      {
        attack = playerAttackZip[bulletImageType][i];
        SetAttackKind(attack, attackKind);
        return attack;
      }
    }
    if (attack == null)
    {
      PlayerAttackOneStyle_Create(bulletImageType);
    }
    attack = playerAttackZip[bulletImageType][playerAttackZip[bulletImageType].Count - 1];
    SetAttackKind(attack, attackKind);
    return attack;
  }
  #endregion
  #region 플레이어 스킬 형식
  /// <summary>
  /// Only skill indices 16, 18 and 19 get an animator; the others keep Ani() null.
  /// </summary>
  public void PlayerSkilleAttackStyle_Create(int count)
  {
    for (int c = 0; c < count; c++)
      for (int i = 0; i < attackManager.skillesZip.Count; i++)
      {
        AttackBase obj = Instantiate(attackManager.GetPlayerSkilleAttackStyle(i));
        switch (i)
        {
          case 16:
          case 18:
          case 19:
            obj.SetAnimator(obj.transform);
            break;
        }
        obj.transform.parent = transform;
        obj.SetManager(effectPool, attackManager.circleManager);
        skilleAttackZip[i].Add(obj);
        obj.gameObject.SetActive(false);
      }
  }
  private void PlayerSkilleAttackOneStyle_Create(int attackImageType)
  {
    AttackBase obj = Instantiate(attackManager.GetPlayerSkilleAttackStyle(attackImageType));
    switch (attackImageType)
    {
      case 16:
      case 18:
      case 19:
        obj.SetAnimator(obj.transform);
        break;
    }
    obj.transform.parent = transform;
    obj.SetManager(effectPool, attackManager.circleManager);
    skilleAttackZip[attackImageType].Add(obj);
    obj.gameObject.SetActive(false);
  }
  public AttackBase Pop_PlayerSkilleAttackStyle(int bulletImageType, AttackKind attackKind)
  {
    AttackBase attack = null;
    for (int i = 0; i < skilleAttackZip[bulletImageType].Count; i++)
    {
      if (!skilleAttackZip[bulletImageType][i].gameObject.activeInHierarchy)
      {
        attack = skilleAttackZip[bulletImageType][i];
        SetAttackKind(attack, attackKind);
        return attack;
      }
    }
    if (attack == null)
    {
      PlayerSkilleAttackOneStyle_Create(bulletImageType);
    }
    attack = skilleAttackZip[bulletImageType][skilleAttackZip[bulletImageType].Count - 1];
    SetAttackKind(attack, attackKind);
    return attack;
  }
  #endregion
  #region 적 공격 형식
  /// <summary>
  /// Prewarms indices 0 to 18 whatever the length of EnemyAttackZip, so that list needs at least 19
  /// prefabs. Index 0 gets no animator.
  /// </summary>
  public void EnemyAttackStyle_Create(int count)
  {
    for (int c = 0; c < count; c++)
      for (int i = 0; i < 19; i++)
      {
        AttackBase obj = Instantiate(attackManager.GetEnemyAttackStyle(i));
        if (i > 0)
        {

          obj.SetAnimator(obj.transform);
        }
        obj.transform.parent = transform;
        obj.SetManager(effectPool, attackManager.circleManager);
        enemyAttackZip[i].Add(obj);
        obj.gameObject.SetActive(false);
      }
  }
  private void EnemyAttackOneStyle_Create(int attackImageType)
  {
    AttackBase obj = Instantiate(attackManager.GetEnemyAttackStyle(attackImageType));
    if (attackImageType > 0)
    {
      obj.SetAnimator(obj.transform);
    }
    obj.transform.parent = transform;
    obj.SetManager(effectPool, attackManager.circleManager);
    enemyAttackZip[attackImageType].Add(obj);
    obj.gameObject.SetActive(false);
  }
  public AttackBase Pop_EnemyAttackStyle(int bulletImageType, AttackKind attackKind)
  {
    AttackBase attack = null;
    for (int i = 0; i < enemyAttackZip[bulletImageType].Count; i++)
    {
      if (!enemyAttackZip[bulletImageType][i].gameObject.activeInHierarchy)
      {
        attack = enemyAttackZip[bulletImageType][i];
        SetAttackKind(attack, attackKind);
        return attack;
      }
    }
    if (attack == null)
    {
      EnemyAttackOneStyle_Create(bulletImageType);
    }
    attack = enemyAttackZip[bulletImageType][enemyAttackZip[bulletImageType].Count - 1];
    SetAttackKind(attack, attackKind);
    return attack;
  }
  #endregion

  /// <summary>
  /// Kinds not listed here, such as Not or OneTime, leave the instance's current kind unchanged.
  /// </summary>
  private void SetAttackKind(AttackBase obj, AttackKind attackKind)
  {

    switch (attackKind)
    {
      case AttackKind.None:
        obj.SetMyAttackKind(AttackKind.None);
        break;
      case AttackKind.Ranged:
        obj.SetMyAttackKind(AttackKind.Ranged);
        break;
      case AttackKind.Physical:
        obj.SetMyAttackKind(AttackKind.Physical);
        break;
      case AttackKind.Magical:
        obj.SetMyAttackKind(AttackKind.Magical);
        break;
      case AttackKind.Invincibility:
        obj.SetMyAttackKind(AttackKind.Invincibility);
        break;
      case AttackKind.Shield:
        obj.SetMyAttackKind(AttackKind.Shield);
        break;
      case AttackKind.Ghost:
        obj.SetMyAttackKind(AttackKind.Ghost);
        break;
    }
  }

}
