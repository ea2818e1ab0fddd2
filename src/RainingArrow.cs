/*
 * Moves an arrow straight up until it has covered limitDistance, then moves it over the target's
 * x, turns it, and drops it for twice that distance before deactivating it. The collider stays off
 * during the climb and is switched on for the fall. OnDisable resets the phase flag, the rotation
 * and the collider.
 */
using UnityEngine;

public class RainingArrow : AttackBase
{
    private CircleCollider2D _circleCollider2D;
    /// <summary>
    /// False during the climb and true during the fall; Update runs only the matching phase.
    /// </summary>
    private bool change;
    private Vector3 pt;
    protected override void Awake()
    {
        base.Awake();
        _circleCollider2D = GetComponent<CircleCollider2D>();
    }

    private void OnDisable()
    {
        change = false;
        transform.up = Vector3.up;
        _circleCollider2D.enabled = false;
    }

    private void Update()
    {
        if (!change)
            StraightMove();
        if (change)
            TargetMove();
    }

    private void StraightMove()
    {
        transform.position += Vector3.up * moveSpeed * Time.deltaTime;
        // The distance travelled builds up as speed times time, so it can be compared with
        // limitDistance in the same units.
        moveLifeTime += Time.deltaTime * moveSpeed;
        if (moveLifeTime > limitDistance || moveLifeTime < -limitDistance)
        {
            moveLifeTime = 0;
            change = true;
            transform.up = -dir;
            // Doubles the limit for the fall, for example a climb of 5 followed by a fall of 10;
            // target must be set by then.
            limitDistance = limitDistance * 2;
            dir = (target.position - transform.position).normalized;
            _circleCollider2D.enabled = true;
            pt = transform.position;
            pt.x = target.position.x;
            transform.position = pt;
        }
    }

    private void TargetMove()
    {
        transform.position += Vector3.down * moveSpeed * Time.deltaTime;
        moveLifeTime += Time.deltaTime * moveSpeed;
        if (moveLifeTime > limitDistance || moveLifeTime < -limitDistance)
        {
            gameObject.SetActive(false);
            GetException(1);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only objects on another layer tagged Attack pass their attack kind to GetAttribute.
        if (collision.gameObject.layer != gameObject.layer && collision.CompareTag("Attack"))
        {
            GetAttribute(collision.GetComponent<AttackBase>().GetMyAttackKind());
        }
    }
}
