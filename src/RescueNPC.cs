/*
 * Runs a rescuable NPC that scrolls down with the map and deactivates itself below y -16. SetInfo
 * resets it for reuse. The first Player trigger plays the thanks animation, hides the help marker
 * and child objects 1 and 2, disables the collider, and updates a quest clear condition.
 */
using UnityEngine;

public class RescueNPC : MonoBehaviour
{
    Animator animator;
    CircleCollider2D circleCollider2D;

    /// <summary>
    /// Set by RescueOn and cleared by SetInfo, so a repeat trigger cannot count twice.
    /// </summary>
    bool off;
    int conditionNum;

    [SerializeField]
    GameObject help;

    void Awake()
    {
        animator = transform.GetChild(0).GetComponent<Animator>();
        circleCollider2D = GetComponent<CircleCollider2D>();
    }

    public void SetInfo(Vector3 pt, RuntimeAnimatorController runtimeAnimatorController,int type)
    {
        // A previous rescue may have disabled the collider and the child objects, so they are
        // switched back on here.
        circleCollider2D.enabled = true;
        transform.GetChild(1).gameObject.SetActive(true);
        transform.GetChild(2).gameObject.SetActive(true);
        off = false;
        animator.SetBool("Thanks", false);
        animator.SetBool("Idle", true);
        animator.runtimeAnimatorController = runtimeAnimatorController;
        transform.position = pt;
        // Type 10 uses clear slot 10; any other type uses slot 11.
        conditionNum = type == 10 ? 10 : 11;
        gameObject.SetActive(true);
        help.SetActive(true);
    }

    void Update()
    {
        transform.position += Time.deltaTime * SingletonObj<InGameData>.instence.scrollSpeed * Vector3.down;
        if (transform.position.y < -16f)
        {
            gameObject.SetActive(false);
        }
    }

    void RescueOn()
    {
        circleCollider2D.enabled = false;
        transform.GetChild(1).gameObject.SetActive(false);
        transform.GetChild(2).gameObject.SetActive(false);
        animator.SetBool("Idle", false);
        animator.SetBool("Thanks", true);
        if(conditionNum == 10)
        {
            // Slot 10 counts rescues one by one, while slot 11 is set straight to the quest's
            // clearNumber.
            SingletonObj<InGameData>.instence.clearConditions[conditionNum]++;
        }
        else if (conditionNum == 11)
        {
            SingletonObj<InGameData>.instence.clearConditions[conditionNum] = Singleton<GameData>.instence.questWarInfo.clearNumber;
        }
        off = true;
        help.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("Player")&&!off)
        {
            RescueOn();
        }
    }
}
