/*
 * A pooled pickup that scrolls down the screen. On first contact with a Player-tagged collider it
 * reports its unit number, position and tier to its manager and deactivates itself, which makes it
 * free in the pool again.
 */
using UnityEngine;

public class RescuePlayer : MonoBehaviour
{
    private RescueBase rescueManager;

    private Animator animator;
    [SerializeField] private SpriteRenderer spriteRenderer;
    private int myNumber;
    private int myTier;

    /// <summary>
    /// 0 until collected; it stops a second report if several trigger callbacks arrive before
    /// deactivation, and SetInfo resets it for reuse.
    /// </summary>
    private int getHelp;

    private void Awake()
    {
        animator = transform.GetChild(0).GetComponent<Animator>();
    }

    public void SetInfo(Vector3 pt, int unitNum, int tier, RuntimeAnimatorController runtimeAnimatorController, Sprite tierSprite)
    {
        getHelp = 0;

        animator.runtimeAnimatorController = runtimeAnimatorController;
        transform.position = pt;
        myNumber = unitNum;
        myTier = tier;
        spriteRenderer.sprite = tierSprite;

        gameObject.SetActive(true);
    }

    private void Update()
    {
        transform.position += Time.deltaTime * SingletonObj<InGameData>.instence.scrollSpeed * Vector3.down;

        // Below y = -16 the unit is deactivated, making it available to Pop_Rescue again.
        if(transform.position.y < -16f)
        {
            gameObject.SetActive(false);
        }
    }

    public void SetManager(RescueBase _rescueManager)
    {
        rescueManager = _rescueManager;
    }

    public int GetNumber()
    {
        return myNumber;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player") && getHelp == 0)
        {
            getHelp = 1;
            rescueManager.GetArmy(myNumber, transform.position, myTier);
            gameObject.SetActive(false);
        }
    }
}
