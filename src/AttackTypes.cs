/*
 * Base for attack behaviours: holds an AttackPool, with SetAttack as an empty overridable hook.
 */
using UnityEngine;

public class AttackTypes : MonoBehaviour
{
  [SerializeField]
  protected AttackPool attackPool;
  protected virtual void SetAttack(AttackBase attack)
  {

  }
}
