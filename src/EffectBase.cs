/*
 * Effect that registers as an Invincibility attack kind and drifts down at the in-game scroll
 * speed every frame.
 */
using UnityEngine;

public class EffectBase : AttackBase
{
    protected override void Awake()
    {
        base.Awake();
        SetMyAttackKind(AttackKind.Invincibility);
    }

    private void Update()
    {
        transform.position += Vector3.down * Time.deltaTime * SingletonObj< InGameData>.instence.scrollSpeed;
    }
}
