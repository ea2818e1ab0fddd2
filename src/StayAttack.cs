/*
 * Drives projectiles that stay attached to an anchor point, called once per frame with an
 * AttackBase. They include a mace spinning around the anchor, a single swing that ends after one
 * sweep, and a shield that pulses in scale. Each one switches off as soon as its anchor object is
 * inactive. The angle pair from SetAnglePoint and the shield fields set by SetShiledSc are
 * per-instance state.
 */
using UnityEngine;

public class StayAttack
{
    private float maceAngle;
    private float maceMaxAngle;
    private Vector3 rotPt;
    private float sc;
    private bool shiledScOn;
    private float delay;
    private float multValue;

    public void SetAnglePoint(float _maxAngle, float _angle)
    {
        maceMaxAngle = _maxAngle;
        maceAngle = _angle;
    }

    public void MaceRotation(AttackBase attackBase)
    {
        attackBase.transform.position = attackBase.attackPoint.position;
        // Spins at 360 / (6 / moveSpeed) = 60 * moveSpeed degrees per second.
        maceAngle += Time.deltaTime * (360 / (6f / attackBase.moveSpeed));
        if (maceAngle >= maceMaxAngle)
        {
            float radius = attackBase.attackPlayer.playerStat.bulletLength + attackBase.attackPlayer.Buff().buffRange;
            // The head's distance is refreshed only when a sweep completes. For a combined range
            // of 50, the distance is (200*50/150 + 18) / 65, about 1.30. The collider is moved to
            // match.
            radius = (((200f * radius) / (100f + radius)) + 18) / 65;
            attackBase.transform.GetChild(0).localPosition = Vector3.up * radius;
            attackBase.SetMaceColPt(radius);
            maceAngle = 0;
        }
        attackBase.transform.eulerAngles = -Vector3.forward * maceAngle;
        if (!attackBase.attackPoint.gameObject.activeInHierarchy)
        {
            attackBase.SetActiveOff();
        }
    }

    /// <summary>
    /// Makes a single swing around the anchor at 75 * moveSpeed degrees per second, starting 270
    /// degrees round. On reaching maceMaxAngle it switches off and plays an effect at the anchor.
    /// It faces outward along its offset from the anchor.
    /// </summary>
    public void TwoHand(AttackBase attackBase)
    {
        float radius = attackBase.attackPlayer.playerStat.bulletLength + attackBase.attackPlayer.Buff().buffRange;
        radius = (2 * radius / (40 + radius)) - 1.1f;
        rotPt.Set(Mathf.Cos(Mathf.Deg2Rad * -(maceAngle + 270)) * radius, Mathf.Sin(Mathf.Deg2Rad * -(maceAngle + 270)) * radius, 0);
        attackBase.transform.position = attackBase.attackPoint.position + rotPt;
        maceAngle += Time.deltaTime * (450 / (6f / attackBase.moveSpeed));
        if (maceAngle >= maceMaxAngle)
        {
            maceAngle = 0;
            attackBase.SetActiveOff();
            attackBase.EffectDestroy(attackBase.attackPoint.position);
        }
        attackBase.transform.up = (attackBase.transform.position - attackBase.attackPoint.position).normalized;
        if (!attackBase.attackPoint.gameObject.activeInHierarchy)
        {
            attackBase.SetActiveOff();
            return;
        }
    }

    /// <summary>
    /// Starts a grow pulse toward scale _sc, with growth at three times _sc per second.
    /// </summary>
    public void SetShiledSc(float _sc)
    {
        delay = 0;
        sc = _sc;
        multValue = 3;
        shiledScOn = true;
    }

    /// <summary>
    /// Grows until the scale exceeds sc, then flips multValue to -3 and pauses. Every moveSpeed
    /// seconds the pulse is re-enabled. Once multValue is negative it only shrinks, and the shield
    /// switches off when its scale drops below 0.1.
    /// </summary>
    public void ShieldAttack(AttackBase attackBase)
    {
        if (shiledScOn)
        {
            attackBase.transform.localScale += Time.deltaTime * sc * multValue * Vector3.one;
            if (attackBase.transform.localScale.x > sc && multValue > 0f)
            {
                multValue = -3f;
                shiledScOn = false;
            }
            if (attackBase.gameObject.transform.localScale.x < 0.1f && multValue < 0f)
            {
                attackBase.SetActiveOff();
            }
        }
        attackBase.transform.position = attackBase.attackPoint.position;
        delay += Time.deltaTime;
        if (delay > attackBase.moveSpeed)
        {
            delay = 0;
            shiledScOn = true;
        }
        if (!attackBase.attackPoint.gameObject.activeInHierarchy)
        {
            attackBase.SetActiveOff();
        }
    }

    public void SetMyParaent(AttackBase attackBase, Transform t)
    {
        attackBase.transform.SetParent(t);
    }

    public void OnceAttack(AttackBase attackBase)
    {
        if (!attackBase.attackPoint.gameObject.activeInHierarchy)
        {
            attackBase.SetActiveOff();
        }
    }
}
