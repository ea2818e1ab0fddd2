/*
 * Sets a 60 frames-per-second target when its object awakes.
 */
using UnityEngine;

public class FrameStatic : MonoBehaviour {
    void Awake() {
        Application.targetFrameRate = 60;
    }
}
