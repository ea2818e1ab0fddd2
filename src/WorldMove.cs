/*
 * Pans two RectTransforms together by mouse drag, by joystick or by SetCameraPosition, keeping
 * each one's anchored position within plus or minus WORLD_XPOS and WORLD_YPOS. Update takes input
 * only while moveOn is true; SetCameraPosition works either way, so UserMove can move the view
 * while dragging is off. The three paths share the dir field, which the limit checks read to
 * decide whether to clamp. rectTransform2 always receives rectTransform's unclamped position and
 * is clamped on its own with the same rules.
 */
using UnityEngine;

public class WorldMove : MonoBehaviour
{

    public Vector3 startPosition;

    public Vector2 dir;
    /// <summary>
    /// Scratch value for the clamp steps; it holds only the last clamped position.
    /// </summary>
    public Vector2 currentPosition;

    public float dis;

    public RectTransform rectTransform;
    public RectTransform rectTransform2;
    public float moveSpeed;
    /// <summary>
    /// Grows during drags and joystick moves and is never reset in this class.
    /// </summary>
    public float moveTime;

    public bool moveOn;

    public float joystickMoveSpeed;

    void Awake()
    {

        // Dragging is enabled until something clears moveOn.
        moveOn = true;
        moveSpeed = 0.0f;
        
    }

    void Start()
    {
        
        // The joystick pans at a fixed speed of one third of the canvas diagonal per second.
        joystickMoveSpeed = GameInfo.CANVAS_RECT_SIZE.magnitude / 3;
    }

    public Vector3 aaaa;
    void Update()
    {
        if (moveOn)
        {
            InputMouse();
        }
    }

    void InputMouse()
    {
        if (Input.GetMouseButtonDown(0))//클릭 시
        {
            startPosition = Input.mousePosition;
            // This value lasts only until the press is first handled as held, which recalculates
            // moveSpeed from the drag distance.
            moveSpeed = WorldAndCanvasLimitLine.WORLD_YPOS;
            
        }

        if (Input.GetMouseButton(0))//누르는 중
        {


            dis = Vector2.Distance(Input.mousePosition, startPosition);
            dir = (Input.mousePosition - startPosition).normalized;
            
            // Speed is twice the distance from the press point. Example: a pointer held 100 pixels
            // to the right pans at 200 units per second to the right, and it keeps panning while
            // the pointer stays still, like a stick anchored at the press.
            moveSpeed = dis / 0.5f;
            moveTime += moveSpeed * Time.deltaTime;
            
            rectTransform.anchoredPosition += Time.deltaTime * dir * moveSpeed;
            
            // Copied before the clamps, so rectTransform2 needs the separate clamp blocks below to
            // stay inside the limits.
            rectTransform2.anchoredPosition = rectTransform.anchoredPosition;
            // The left limit clamps whatever the direction is. The right, bottom and top limits
            // clamp only when dir points further outward, so a position past one of them and
            // moving back inward is left as it is.
            if (rectTransform.anchoredPosition.x <= -WorldAndCanvasLimitLine.WORLD_XPOS)//왼쪽 벽
            {                
                currentPosition = rectTransform.anchoredPosition;
                currentPosition.x = -WorldAndCanvasLimitLine.WORLD_XPOS;
                rectTransform.anchoredPosition = currentPosition;
            }
            else if (rectTransform.anchoredPosition.x >= WorldAndCanvasLimitLine.WORLD_XPOS && dir.x > 0)//오른쪽 벽
            {
                currentPosition = rectTransform.anchoredPosition;
                currentPosition.x = WorldAndCanvasLimitLine.WORLD_XPOS;
                rectTransform.anchoredPosition = currentPosition;
            }


            if (rectTransform.anchoredPosition.y <= -WorldAndCanvasLimitLine.WORLD_YPOS && dir.y < 0)//아래쪽 벽
            {
                currentPosition = rectTransform.anchoredPosition;
                currentPosition.y = -WorldAndCanvasLimitLine.WORLD_YPOS;
                rectTransform.anchoredPosition = currentPosition;
            }
            else if (rectTransform.anchoredPosition.y >= WorldAndCanvasLimitLine.WORLD_YPOS && dir.y > 0)//위쪽 벽
            {
                currentPosition = rectTransform.anchoredPosition;
                currentPosition.y = WorldAndCanvasLimitLine.WORLD_YPOS;
                rectTransform.anchoredPosition = currentPosition;
            }


            if (rectTransform2.anchoredPosition.x <= -WorldAndCanvasLimitLine.WORLD_XPOS)//왼쪽 벽
            {
                currentPosition = rectTransform2.anchoredPosition;
                currentPosition.x = -WorldAndCanvasLimitLine.WORLD_XPOS;
                rectTransform2.anchoredPosition = currentPosition;
            }
            else if (rectTransform2.anchoredPosition.x >= WorldAndCanvasLimitLine.WORLD_XPOS && dir.x > 0)//오른쪽 벽
            {
                currentPosition = rectTransform2.anchoredPosition;
                currentPosition.x = WorldAndCanvasLimitLine.WORLD_XPOS;
                rectTransform2.anchoredPosition = currentPosition;
            }


            if (rectTransform2.anchoredPosition.y <= -WorldAndCanvasLimitLine.WORLD_YPOS && dir.y < 0)//아래쪽 벽
            {
                currentPosition = rectTransform2.anchoredPosition;
                currentPosition.y = -WorldAndCanvasLimitLine.WORLD_YPOS;
                rectTransform2.anchoredPosition = currentPosition;
            }
            else if (rectTransform2.anchoredPosition.y >= WorldAndCanvasLimitLine.WORLD_YPOS && dir.y > 0)//위쪽 벽
            {
                currentPosition = rectTransform2.anchoredPosition;
                currentPosition.y = WorldAndCanvasLimitLine.WORLD_YPOS;
                rectTransform2.anchoredPosition = currentPosition;
            }
        }

        // Runs every frame while moveOn is set, pressed or not. When both input kinds are active,
        // the joystick overwrites the dir that the mouse step set.
        JoyStickMove();

        if (Input.GetMouseButtonUp(0))//누르다 땠을 시
        {
            moveSpeed = 0.0f;
           
        }
    }

    void JoyStickMove()
    {
        // These axis names must exist in the project's Input Manager; Unity throws an
        // ArgumentException for unknown axes.
        float joyStickHorizontal = Input.GetAxis("Joy Horizontal");
        float joyStickVertical = Input.GetAxis("Joy Vertical");

        // Both axes must read exactly zero to skip, so any stick drift keeps panning.
        if (joyStickHorizontal == 0 && joyStickVertical == 0) return;

        // Negated, so the content moves opposite to the stick.
        dir.Set(-joyStickHorizontal, -joyStickVertical);
        rectTransform.anchoredPosition += Time.deltaTime * dir * joystickMoveSpeed;
        // Adds the WORLD_YPOS constant rather than the joystick speed.
        moveTime += WorldAndCanvasLimitLine.WORLD_YPOS * Time.deltaTime;

        rectTransform2.anchoredPosition = rectTransform.anchoredPosition;
        if (rectTransform.anchoredPosition.x <= -WorldAndCanvasLimitLine.WORLD_XPOS)//왼쪽 벽
        {
            currentPosition = rectTransform.anchoredPosition;
            currentPosition.x = -WorldAndCanvasLimitLine.WORLD_XPOS;
            rectTransform.anchoredPosition = currentPosition;
        }
        else if (rectTransform.anchoredPosition.x >= WorldAndCanvasLimitLine.WORLD_XPOS && dir.x > 0)//오른쪽 벽
        {
            currentPosition = rectTransform.anchoredPosition;
            currentPosition.x = WorldAndCanvasLimitLine.WORLD_XPOS;
            rectTransform.anchoredPosition = currentPosition;
        }


        if (rectTransform.anchoredPosition.y <= -WorldAndCanvasLimitLine.WORLD_YPOS && dir.y < 0)//아래쪽 벽
        {
            currentPosition = rectTransform.anchoredPosition;
            currentPosition.y = -WorldAndCanvasLimitLine.WORLD_YPOS;
            rectTransform.anchoredPosition = currentPosition;
        }
        else if (rectTransform.anchoredPosition.y >= WorldAndCanvasLimitLine.WORLD_YPOS && dir.y > 0)//위쪽 벽
        {
            currentPosition = rectTransform.anchoredPosition;
            currentPosition.y = WorldAndCanvasLimitLine.WORLD_YPOS;
            rectTransform.anchoredPosition = currentPosition;
        }


        if (rectTransform2.anchoredPosition.x <= -WorldAndCanvasLimitLine.WORLD_XPOS)//왼쪽 벽
        {
            currentPosition = rectTransform2.anchoredPosition;
            currentPosition.x = -WorldAndCanvasLimitLine.WORLD_XPOS;
            rectTransform2.anchoredPosition = currentPosition;
        }
        else if (rectTransform2.anchoredPosition.x >= WorldAndCanvasLimitLine.WORLD_XPOS && dir.x > 0)//오른쪽 벽
        {
            currentPosition = rectTransform2.anchoredPosition;
            currentPosition.x = WorldAndCanvasLimitLine.WORLD_XPOS;
            rectTransform2.anchoredPosition = currentPosition;
        }


        if (rectTransform2.anchoredPosition.y <= -WorldAndCanvasLimitLine.WORLD_YPOS && dir.y < 0)//아래쪽 벽
        {
            currentPosition = rectTransform2.anchoredPosition;
            currentPosition.y = -WorldAndCanvasLimitLine.WORLD_YPOS;
            rectTransform2.anchoredPosition = currentPosition;
        }
        else if (rectTransform2.anchoredPosition.y >= WorldAndCanvasLimitLine.WORLD_YPOS && dir.y > 0)//위쪽 벽
        {
            currentPosition = rectTransform2.anchoredPosition;
            currentPosition.y = WorldAndCanvasLimitLine.WORLD_YPOS;
            rectTransform2.anchoredPosition = currentPosition;
        }
    }

    /// <summary>
    /// Centres the view on a user position by shifting the content to its negation. Example: userPt
    /// (300, -200) gives dir pointing toward (-300, 200), and the position becomes (-300, 200)
    /// before clamping. A zero userPt normalizes to zero and leaves the position at the origin.
    /// </summary>
    public void SetCameraPosition(Vector2 userPt)
    {
        // This also overwrites the shared dir, so the clamps below use the direction of this
        // offset, not the last drag.
        dir = (Vector2.zero - userPt).normalized;
        rectTransform.anchoredPosition = dir * userPt.magnitude;
        rectTransform2.anchoredPosition = rectTransform.anchoredPosition;

        if (rectTransform.anchoredPosition.x <= -WorldAndCanvasLimitLine.WORLD_XPOS)//왼쪽 벽
        {
            currentPosition = rectTransform.anchoredPosition;
            currentPosition.x = -WorldAndCanvasLimitLine.WORLD_XPOS;
            rectTransform.anchoredPosition = currentPosition;
        }
        else if (rectTransform.anchoredPosition.x >= WorldAndCanvasLimitLine.WORLD_XPOS && dir.x > 0)//오른쪽 벽
        {
            currentPosition = rectTransform.anchoredPosition;
            currentPosition.x = WorldAndCanvasLimitLine.WORLD_XPOS;
            rectTransform.anchoredPosition = currentPosition;
        }


        if(rectTransform.anchoredPosition.y <= -WorldAndCanvasLimitLine.WORLD_YPOS && dir.y < 0)//아래쪽 벽
        {
            currentPosition = rectTransform.anchoredPosition;
            currentPosition.y = -WorldAndCanvasLimitLine.WORLD_YPOS;
            rectTransform.anchoredPosition = currentPosition;
        }
        else if (rectTransform.anchoredPosition.y >= WorldAndCanvasLimitLine.WORLD_YPOS && dir.y > 0)//위쪽 벽
        {
            currentPosition = rectTransform.anchoredPosition;
            currentPosition.y = WorldAndCanvasLimitLine.WORLD_YPOS;
            rectTransform.anchoredPosition = currentPosition;
        }


        if (rectTransform2.anchoredPosition.x <= -WorldAndCanvasLimitLine.WORLD_XPOS)//왼쪽 벽
        {
            currentPosition = rectTransform2.anchoredPosition;
            currentPosition.x = -WorldAndCanvasLimitLine.WORLD_XPOS;
            rectTransform2.anchoredPosition = currentPosition;
        }
        else if (rectTransform2.anchoredPosition.x >= WorldAndCanvasLimitLine.WORLD_XPOS && dir.x > 0)//오른쪽 벽
        {
            currentPosition = rectTransform2.anchoredPosition;
            currentPosition.x = WorldAndCanvasLimitLine.WORLD_XPOS;
            rectTransform2.anchoredPosition = currentPosition;
        }


        if (rectTransform2.anchoredPosition.y <= -WorldAndCanvasLimitLine.WORLD_YPOS && dir.y < 0)//아래쪽 벽
        {
            currentPosition = rectTransform2.anchoredPosition;
            currentPosition.y = -WorldAndCanvasLimitLine.WORLD_YPOS;
            rectTransform2.anchoredPosition = currentPosition;
        }
        else if (rectTransform2.anchoredPosition.y >= WorldAndCanvasLimitLine.WORLD_YPOS && dir.y > 0)//위쪽 벽
        {
            currentPosition = rectTransform2.anchoredPosition;
            currentPosition.y = WorldAndCanvasLimitLine.WORLD_YPOS;
            rectTransform2.anchoredPosition = currentPosition;
        }
    }

}
