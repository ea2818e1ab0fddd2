/*
 * Keeps its object at a target's position and hides it after offTime; SetObj must assign the
 * target before Update runs.
 */
using UnityEngine;

public class ObjTargetMove : MonoBehaviour {
    public float offTime;
    float delay;
    Transform obj;

    void Update() {
        transform.position = obj.position;
        delay += Time.deltaTime;
        if (delay > offTime) {
            delay = 0;
            gameObject.SetActive(false);
        }
    }

    public void SetObj(Transform t) {
        delay = 0;
        obj = t;
        gameObject.SetActive(true);
    }
}
