/*
 * Delegate signatures used to store a swappable method in a field and call it later, as
 * AutoNextFade does with its fade phases.
 */
using UnityEngine;

namespace CallBack
{
    public delegate void CallBackVoid();
    public delegate bool CallBackBool();
    public delegate void CallBackAttack(AttackBase attackBase);
    public delegate void CallBackEnemyAttack(EnemyBase enemy);
    public delegate void CallBackCollision(Collider2D collider2D);
    public delegate void CallBackInt(int num);
    public delegate void CallBackSetBool(bool check);
}
