/*
 * Moves the object down at the shared scroll speed each frame and deactivates it after offTime
 * seconds, resetting its timer for reuse.
 */
using UnityEngine;

public class OffScrollMove : MonoBehaviour
{
    public float offTime;
    float delay;
    void Update()
    {
        transform.position += Time.deltaTime * SingletonObj<InGameData>.instence.scrollSpeed * Vector3.down;
        delay += Time.deltaTime;

        if (delay > offTime)
        {
            delay = 0f;
            gameObject.SetActive(false);
        }
    }
}
