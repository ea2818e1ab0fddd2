/*
 * AttackBase subclass that adds nothing; Awake just runs the base Awake.
 */
using UnityEngine;

public class NoneAttack : AttackBase
{
    protected override void Awake()
    {
        base.Awake();
    }
}
