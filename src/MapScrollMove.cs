/*
 * Shows a gate sprite. SetGate places it at y 107 and activates it, and after that Update moves it
 * down at the shared scroll speed.
 */
using UnityEngine;

public class MapScrollMove : MonoBehaviour {
    SpriteRenderer _spriteRenderer;

    void Awake () {
        _spriteRenderer = GetComponent<SpriteRenderer>();

        gameObject.SetActive(false);
    }

    void Update () {
        transform.position += Time.deltaTime * SingletonObj<InGameData>.instence.scrollSpeed * Vector3.down;
    }

    public void SetGate(Sprite sprite)
    {
        _spriteRenderer.sprite = sprite;

        transform.position = Vector3.up * 107f;

        gameObject.SetActive(true);
    }
}
