/*
 * On each enable, gives rotObj a random whole-degree Z rotation from 0 to 359.
 */
using UnityEngine;

public class RandRot : MonoBehaviour
{
    public Transform rotObj;

    void OnEnable()
    {
        rotObj.eulerAngles = Vector3.forward * Random.Range(0, 360);
    }
}
