/*
 * Moves a UI character image toward successive points in path, and each frame points the world
 * camera at it through WorldMove.SetCameraPosition. Other code fills path through SetAddPath and
 * sets userMoveOn. When the walk reaches GameData.currentGroundCount points, it snaps to the last
 * point, stores that world grid position in the user data, opens the result popup and stops. A
 * separate timer re-shows the first child object every four seconds while textOff is set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UserMove : baseui
{
    public List<Vector2> path;//유저가 이동할 경로


    public WorldMove worldMove;

    RectTransform rectTransform;
    Image userCharacter;

    public float dis;
    public Vector2 dir;
    public float speed;

    public int pathCount;
    public bool userMoveOn;

    GameObject textUI;
    float delay;
    public bool textOff;

    void Awake()
    {
        userCharacter = GetComponent<Image>();
        rectTransform = GetComponent<RectTransform>();
        
        // Created in Awake, so SetAddPath calls made from other objects' Start methods find a list
        // already in place.
        path = new List<Vector2>();

        textUI = transform.GetChild(0).gameObject;
    }

    protected override void Start()
    {
        // The integer Random.Range excludes its upper bound, so this picks entry 28 or 29.
        texts[0].text = Singleton<DataManager>.instence.eventData.eventInfos[Random.Range(28, 30)].contents[0];
        
        base.Start();

        // Negative unit numbers become 0 before the image lookup.
        int unit = Singleton<GameData>.instence.unitNumber[0] <= 0 ? 0 : Singleton<GameData>.instence.unitNumber[0];
        userCharacter.sprite = Singleton<UIImageZip>.instence.unitZip[SingletonObj<UserData>.instence.GetUnitImageNum(unit)];
    }

    protected override void Update()
    {
        if (userMoveOn)//유저가 움직일 시
        {
            // path[pathCount] is read before the end check, so path must hold at least
            // currentGroundCount points while userMoveOn is set.
            dir = (path[pathCount] - rectTransform.anchoredPosition).normalized;
            dis = Vector2.Distance(path[pathCount], rectTransform.anchoredPosition);

            worldMove.SetCameraPosition(rectTransform.anchoredPosition);

            // A point counts as reached within 10 units. dir was already aimed at it, so this
            // frame's step still heads toward the reached point.
            if (dis < 10)
                pathCount += 1;

            rectTransform.anchoredPosition += Time.deltaTime * speed * dir;

            // Example: with currentGroundCount 3, the walk ends once path[2] is reached, snaps to
            // path[2] and saves worldInfo[2].myWorldPosition.
            if (pathCount == Singleton<GameData>.instence.currentGroundCount)//현재 최대 위치에 도달할 시
            {
                
                pathCount = 0;

                //포지션 저장
                if (Singleton<GameData>.instence.currentGroundCount > 0)
                {
                    rectTransform.anchoredPosition = path[Singleton<GameData>.instence.currentGroundCount - 1];
                    SingletonObj<UserData>.instence.userInfo.userPosition.Set(Singleton<GameData>.instence.worldInfo[Singleton<GameData>.instence.currentGroundCount - 1].myWorldPosition.x,
                                                              		          Singleton<GameData>.instence.worldInfo[Singleton<GameData>.instence.currentGroundCount - 1].myWorldPosition.y);
                }
                Singleton<GlobalData>.instence.FindObjectScript<ResultPopup>("ResultPopup").ShowResult();
                Singleton<GlobalData>.instence.FindObjectScript<WorldManager>("WorldManager").guideOn = false;
                userMoveOn = false;
                

            }
        }

        if (textOff)
        {
            delay += Time.deltaTime;
            if (delay > 4)
            {
                textUI.SetActive(true);
                delay = 0;

            }
        }
    }

    public void SetCameraMyPosition()
    {
        worldMove.SetCameraPosition(rectTransform.anchoredPosition);
    }

    public void SetAddPath(Vector2 pt)//경로 추가
    {
        path.Add(pt);
    }

    public void SetUserImage(Sprite sprite)
    {
        userCharacter.sprite = sprite;
    }
}
