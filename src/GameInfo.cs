/*
 * Holds canvas size values as statics, readable without an instance.
 */
using UnityEngine;

public class GameInfo : MonoBehaviour {
    public static Vector2 CANVAS_RECT_SIZE;
    public static float CANVAS_RECT_SIZE_X_10;
}
