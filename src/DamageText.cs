/*
 * Drifts the object upward at half a unit per second after 0.2 seconds; disabling resets the
 * timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class DamageText : MonoBehaviour
{
    private float delay;

    void Start()
    {
        
    }
    private void OnDisable()
    {
        delay = 0;
    }
    void Update()
    {
        delay += Time.deltaTime;
        if(delay > 0.2f)
        {
            transform.position += (Time.deltaTime * Vector3.up * 0.5f);
        }
    }
}
