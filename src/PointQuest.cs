/*
 * Keeps a marker on the edge of a rectangle around a center point, aimed toward a target
 * RectTransform. While the marker is active, Update re-aims and repositions it every frame.
 * CheckTargetDis shows the marker beyond showDis and hides it inside.
 */
using UnityEngine;
using UnityEngine.UI;
public class PointQuest : MonoBehaviour
{
    public RectTransform rectTransform;
    public RectTransform noticeRect;
    public RectTransform target;
    public Vector2 dir;
    public Vector3 centerPoint;
    /// <summary>
    /// Half-extents of the rectangle the marker rides on: x for the left and right edges, y for the
    /// top and bottom.
    /// </summary>
    public Vector3 centerToDisLength;
    public Image unit;
    private Vector3 cardinalDir;
    private float cardinalLength;
    public float showDis;
    private float angle;
    private float lineSize;
    private float cos;    
    public bool use;
    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        noticeRect = transform.GetChild(0).GetComponent<RectTransform>();
        unit = transform.GetChild(1).GetComponent<Image>();
        showDis = 100;
        centerPoint = Vector3.zero;
            
    }
    private void Update()
    {
        dir = (target.position - centerPoint).normalized;
        // The first child's up axis faces away from the target, so its down side points at it.
        noticeRect.up = -dir;
        CheckDir();
    }
    private void CheckDir()
    {
        // The dominant axis of the direction picks the edge it exits through.
        if (Mathf.Abs(dir.x) < Mathf.Abs(dir.y))
        {
            cardinalDir = (dir.y > 0) ? Vector3.up : Vector3.down;            
            cardinalLength = centerToDisLength.y;
        }
        else
        {
            cardinalDir = (dir.x > 0) ? Vector3.right : Vector3.left;            
            cardinalLength = centerToDisLength.x;
        }
        // This is the angle between the direction and the edge normal, and dividing the
        // half-extent by its cosine stretches the ray to that edge. Example: dir (0.6, 0.8) picks
        // up with cos 0.8; a y half-extent of 400 gives length 500 and position (300, 400), on the
        // top edge.
        angle = Mathf.Acos(DotVec(cardinalDir, dir) / MagnitudeMultiVec(cardinalDir, dir));


        cos = Mathf.Cos(angle);
        lineSize = cardinalLength / cos;
        rectTransform.anchoredPosition = dir * lineSize;
    }
    float DotVec(Vector2 a, Vector2 b)
    {
        return Vector2.Dot(a, b);
    }
    float MagnitudeMultiVec(Vector3 a, Vector3 b)
    {
        return Vector3.Magnitude(a) * Vector3.Magnitude(b);
    }

    public void SetInfo(Sprite sprite, RectTransform _target)
    {        
        unit.sprite = sprite;
        target = _target;
    }
    private void SetTargetPosition()
    {
        if (Mathf.Abs(dir.x) > Mathf.Abs(dir.y))
        {
            noticeRect.up = dir.x > 0 ? -Vector2.right : -Vector2.left;
            dir.x = 0;                      
        }
        else
        {
            noticeRect.up = dir.y > 0 ? -Vector2.up : -Vector2.down;
            dir.y = 0;            
        }
    }
    public void CheckTargetDis()
    {        
        bool activeCheck = gameObject.activeInHierarchy;
        float dis = Vector2.Distance(target.position, centerPoint);
        // Shows the marker only when it is hidden and farther than showDis, and hides it only when
        // it is shown and nearer; a distance of exactly showDis changes nothing. CheckDir runs
        // first so the marker appears already placed.
        if (dis > showDis && !activeCheck)        
        {
            CheckDir();
            gameObject.SetActive(true);
        }
        else if (dis < showDis)
        {
            if (activeCheck)
            {
                CheckDir();
                gameObject.SetActive(false);
            }
                        
        }
        
    }
}
