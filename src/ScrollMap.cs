/*
 * Scrolls one piece of the looping background and swaps its sprites when the map kind changes.
 * Each piece keeps eight renderers: children 0-3 and the first child of each. When a piece falls
 * below limitDis, it moves to its front piece's position plus startPosition.
 */
using UnityEngine;

public class ScrollMap : MonoBehaviour
{
    float limitDis;
    Vector3 startPosition;
    bool changeOn;
    SpriteRenderer[] spriteRenderers;
    MapManager mapManager;
    public Transform frontScroll;
    int mapKind;

    void Awake()
    {
        spriteRenderers = new SpriteRenderer[8];
        for (int i = 0; i < 4; i++)
        {
            spriteRenderers[i] = transform.GetChild(i).GetComponent<SpriteRenderer>();
            // Slots 0-3 hold the direct children, and slots 4-7 hold each child's first child.
            spriteRenderers[i + 4] = transform.GetChild(i).GetChild(0).GetComponent<SpriteRenderer>();
        }
    }

    void Update()
    {
        transform.position += Time.deltaTime * SingletonObj<InGameData>.instence.scrollSpeed * Vector3.down;

        if (transform.position.y < limitDis)
        {
            // Stacking on the front piece's current position keeps the pieces joined even when
            // frame steps vary.
            transform.position = frontScroll.position + startPosition;

            if(changeOn)
            {
                // changeOn is never cleared here, so every later wrap applies the same sprites
                // again.
                ChageImage();
            }
        }
    }

    public void SetPosition(MapManager _mapManager,Vector3 pt,int num)
    {
        mapManager = _mapManager;
        startPosition = pt;
        transform.position = startPosition * num;
        // With a y of 15.3 the piece wraps once it drops below -30.6, two heights down.
        limitDis = pt.y * -2;
    }

    public void SetFront(Transform t)
    {
        frontScroll = t;
    }

    public void SetChange(bool on,int kind)
    {
        changeOn = on;
        mapKind = kind;
    }

    /// <summary>
    /// Uses four images per map kind, so kind 2 reads 8-11: 8 goes to child 0, 9 to its child, 10
    /// to children 1-3, and 11 to their children.
    /// </summary>
    public void ChageImage()
    {
        spriteRenderers[0].sprite = mapManager.mapImages[mapKind * 4];
        spriteRenderers[4].sprite = mapManager.mapImages[1 + mapKind * 4];
        for (int i = 1; i < 4; i++)
        {
            spriteRenderers[i].sprite = mapManager.mapImages[2 + mapKind * 4];
            spriteRenderers[i+4].sprite = mapManager.mapImages[3 + mapKind * 4];
        }
    }
}
