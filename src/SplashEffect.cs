using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 클라우드 효과
/// </summary>
public class SplashEffect : AttackBase
{
    protected override void Awake ()
    {
        base.Awake();
    }
}
