/*
 * Pooled sprite that flies away from a point in a random diagonal direction while spinning and
 * growing. After two seconds it resets its rotation and scale and deactivates itself so it can be
 * reused.
 */
using UnityEngine;

public class ArrowEffect : MonoBehaviour
{
    public Vector3 dir;
    private float delay = 0;
    private SpriteRenderer sprite;
    private void Awake()
    {
        sprite = GetComponent<SpriteRenderer>();
    }

    private void Update()
    {
        transform.position += dir * Time.deltaTime * 7;
        transform.eulerAngles += Time.deltaTime * Vector3.forward * 2000;
        transform.localScale += Vector3.one * Time.deltaTime * 8;
        delay += Time.deltaTime;

        if(delay > 2)
        {
            delay = 0;
            transform.eulerAngles = Vector3.zero;
            transform.localScale = Vector3.one;
            gameObject.SetActive(false);
        }
    }

    public void SetArrowEffect(Sprite _sprite, Vector3 pt)
    {
        transform.position = pt;
        dir.x = Random.Range(-1f, 1);
        dir.y = Random.Range(-1f, 1);

        // Pushing each component away from zero keeps its size between 1 and 2, so the arrow never
        // crawls; e.g. x = -0.3 becomes -1.3, and exactly 0 becomes -1.
        dir.x = dir.x > 0 ? dir.x + 1 : dir.x - 1;
        dir.y = dir.y > 0 ? dir.y + 1 : dir.y - 1;

        sprite.sprite = _sprite;
        gameObject.SetActive(true);
    }
}
