/*
 * Dropped pickup that hops in a small arc when spawned, then scrolls down with the level, and can
 * be pulled toward a player. SetManager and SetRating configure it, SetPosition activates it and
 * starts the hop, and SetMoveGetItem starts a homing coroutine. Touching a Player applies a reward
 * to shared game data according to kind and value, then deactivates the item. Overlapping a Wall
 * pins its x beside that wall.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Item : MonoBehaviour
{
    /// <summary>
    /// Gravity applied to currentMoveSpeed each second during the hop; SetPosition overwrites it
    /// with -0.6.
    /// </summary>
    public float g = -0.2f;
    public float moveSpeed = 0.15f;
    public float currentMoveSpeed = 0.15f;

    private SpriteRenderer _spriteRenderer;

    private Transform spriteObj;

    /// <summary>
    /// myKind selects the branch in OnTriggerEnter2D (0 gold, 1 weapon, 2 adds to getItemNumber).
    /// myValue is the gold amount, the weapon value or the item number.
    /// </summary>
    private int myValue;
    private int myKind;
    private float multiSpeed;
    private bool jumpOn;
    private ItemManager itemManager;

    private Vector3 dirY;
    private Vector3 dirX;

    private float xSpeed;
    private bool downOn;

    private bool autoGetOn;

    private void Awake()
    {
        spriteObj = transform.GetChild(0);
        _spriteRenderer = spriteObj.GetComponent<SpriteRenderer>();
    }

    private void Update()
    {
        MoveMent();
    }

    void MoveMent()
    {
        // While the hop runs, scroll movement is suspended, so only Jump moves the item.
        if(!jumpOn)
        {
            transform.position += Time.deltaTime * SingletonObj<InGameData>.instence.scrollSpeed * Vector3.down;
        }

        // Jump's position steps are per frame and not scaled by deltaTime, so without this check
        // the item would keep moving while time is stopped.
        if(Time.deltaTime > 0)
        {
            Jump();
        }
    }

    public void SetRating(Sprite sprite, int kind, int value)
    {
        _spriteRenderer.sprite = sprite;
        myKind = kind;
        myValue = value;
    }

    public void SetPosition(Vector3 pt, Vector3 _dir)
    {
        autoGetOn = false;
        transform.position = pt;

        // The y and x of _dir are kept in separate vectors, so the vertical hop speed and the
        // horizontal speed are applied independently.
        dirY.y = _dir.y;
        multiSpeed = 0.0005f;
        // The start speed is 0.3 ± 20%; with g = -0.6 the speed drops below -0.1 after about (0.3
        // + 0.1) / 0.6 ≈ 0.67 seconds, which ends the hop.
        moveSpeed = 0.3f * Random.Range(0.8f, 1.2f);
        g = -0.6f;
        currentMoveSpeed = moveSpeed;
        gameObject.SetActive(true);
        jumpOn = true;

        downOn = false;

        dirX.x = _dir.x;
        xSpeed = 0.1f * Random.Range(0.8f, 1.2f);
    }

    public void SetMoveGetItem(PlayerBase player)
    {
        autoGetOn = true;
        // Unity cannot start a coroutine on an inactive object, so an inactive item only records
        // autoGetOn.
        if(gameObject.activeInHierarchy)
            StartCoroutine(TargetMove(player));
    }

    IEnumerator TargetMove(PlayerBase player)
    {
        Vector3 dir = Vector3.zero;
        float disSpeed = 0;
        Transform playerTransform = player.transform;

        // Homing ends when SetPosition clears autoGetOn or the player dies; deactivating the
        // object also halts it, because Unity stops coroutines on disable.
        while (autoGetOn && !player.Die)
        {
            dir = (playerTransform.position - transform.position).normalized;
            // Speed grows with distance and adds the scroll speed plus 3, so the item closes in
            // even while the level scrolls; e.g. 2 units away with scroll speed 5 gives 10 units
            // per second.
            disSpeed = Vector2.Distance(playerTransform.position, transform.position) + SingletonObj<InGameData>.instence.scrollSpeed + 3;
            transform.position += Time.deltaTime * dir * disSpeed;

            yield return null;
        }
    }

    void Jump()
    {
        if (jumpOn)
        {
            currentMoveSpeed += g * Time.deltaTime;
            transform.position += currentMoveSpeed * dirY;
            transform.position += xSpeed * dirX;

            if(currentMoveSpeed<0 && !downOn)
            {
                downOn = true;
            }
            // Falling past -0.1 ends the hop and restores the start speed, and MoveMent's
            // scrolling then takes over.
            if (currentMoveSpeed < -0.1f)
            {
                currentMoveSpeed = moveSpeed;
                jumpOn = false;
            }
        }
    }

    public void SetManager(ItemManager _itemManager)
    {
        itemManager = _itemManager;
    }

    void EndlessMode(int value)
    {
        SingletonObj<EndlessPool>.instence.PopScore().SetScore(transform.position, value);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            if (myKind == 0) //gold
            {
                if (!Singleton<GameData>.instence.infiniteMode)
                {
                    SingletonObj<MainGameManager>.instence.SetGold(myValue);
                }
                else
                {
                    SingletonObj<InGameData>.instence.gold += myValue;
                }
                // Gold counts toward clear-condition slot 3 in both modes; in endless mode the
                // score gets ten times the value, e.g. 5 gold scores 50.
                SingletonObj<InGameData>.instence.clearConditions[ 3 ] += myValue;
                SingletonObj<SoundSystem>.instence.PlayEffectSound("coin1", transform);
                
                if (Singleton<GameData>.instence.infiniteMode)
                {
                    EndlessMode(myValue*10);
                }
                
                gameObject.SetActive(false);
            }
            else if (myKind == 1) //weapon
            {
                // Values 1, 3, 5, 10 and 20 each increment their own slot, 4 to 8. Any other value
                // counts toward none, but the item is still picked up.
                if (myValue == 1)
                {
                    SingletonObj<InGameData>.instence.clearConditions[ 4 ]++;
                }
                else if(myValue == 3)
                {
                    SingletonObj<InGameData>.instence.clearConditions[ 5 ]++;
                }
                else if (myValue == 5)
                {
                    SingletonObj<InGameData>.instence.clearConditions[ 6 ]++;
                }
                else if (myValue == 10)
                {
                    SingletonObj<InGameData>.instence.clearConditions[ 7 ]++;
                }
                else if (myValue == 20)
                {
                    SingletonObj<InGameData>.instence.clearConditions[ 8 ]++;
                }
                
                if (Singleton<GameData>.instence.infiniteMode)
                {
                    EndlessMode(1000);
                }

                gameObject.SetActive(false);
            }
            else if (myKind == 2)
            {
                // Stored as value + 1, e.g. myValue 0 is added as 1.
                SingletonObj<InGameData>.instence.getItemNumber.Add(myValue + 1);
                
                if (Singleton<GameData>.instence.infiniteMode)
                {
                    EndlessMode(1000);
                }
                
                gameObject.SetActive(false);
            }
        }
    }

    Vector3 p;

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.CompareTag("Wall"))
        {
            p = transform.position;
            // On each physics step of overlap, sets x to 0.615 units along the wall's right axis
            // from the wall's centre, keeping y unchanged.
            p.x = collision.transform.position.x + collision.transform.right.x * 0.615f;
            transform.position = p;
        }
    }
}
