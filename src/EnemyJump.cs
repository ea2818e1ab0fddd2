using UnityEngine;

/// <summary>
/// Animates the jumping body in local space and hands control back to EnemyBase on landing.
/// </summary>
public class EnemyJump : MonoBehaviour
{
    private float jumpTime;             //점프 경과 시간
    private float limitDis;             //바닥 위치
    private float g = -0.6f;            //중력

    private float moveSpeed = 0.5f;     //적기 점프속도
    private float currentMoveSpeed = 0.5f;

    private EnemyBase enemy;
    private void Awake()
    {
        enemy = transform.parent.GetComponent<EnemyBase>();
    }

    private void OnEnable()
    {
        enemy.dustEffect.Stop();
        // Speed is reset on each enable so each jump starts at the same launch speed.
        currentMoveSpeed = moveSpeed;
    }

    private void Update()
    {
        Jump();
    }

    /// <summary>
    /// 적기가 점프 했을때 움직임
    /// </summary>
    private void Jump()
    {
        currentMoveSpeed += g * Time.deltaTime;

        jumpTime += Time.deltaTime;

        // currentMoveSpeed is a step per 60th of a second, scaled by time so the jump keeps its
        // height at any frame rate.
        transform.localPosition += currentMoveSpeed * Time.deltaTime * 60 * Vector3.up;

        // limitDis stays 0, so landing is when the body returns to its rest height.
        if (transform.localPosition.y <= limitDis)
        {
            transform.localPosition = Vector3.zero;

            enemy.dustEffect.Play();

            enemy.InitJump();

            // Disabling stops Update until Jump enables it again.
            enabled = false;

            SingletonObj<SoundSystem>.instence.PlayEffectSound("down", transform);
        }
    }
}
