/*
 * An AttackBase that runs its assigned routine every frame and takes on the attack kind of any
 * attack from another layer that it touches.
 */
using UnityEngine;

public class GeneralAttack : AttackBase
{
    protected override void Awake()
    {
        base.Awake();
    }

    private void Update()
    {
        callBackAttack(this);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only colliders on a different layer, tagged Attack, with an AttackBase component, pass.
        if(collision.gameObject.layer != gameObject.layer)
        {
            if (collision.CompareTag("Attack"))
            {
                AttackBase getattackbase = collision.GetComponent<AttackBase>();
                if (getattackbase != null)
                {
                    GetAttribute(getattackbase.GetMyAttackKind());
                }
            }
        }
    }
}
