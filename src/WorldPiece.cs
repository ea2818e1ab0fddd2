/*
 * A single cell of the world map UI, holding its grid position and world data and able to show a
 * quest marker, a hover tooltip and a path arrow. SetWorldInfo and SetWorldSystem must run before
 * QuestOn, since QuestOn reads worldInfo and its click handler uses worldSystem. Children 3 to 5
 * are quest markers and child 6 is the path arrow. getType decides whether a quest shows grayed
 * out or is written into saved user data.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class WorldPiece : baseui
{
    public Questinfos questinfos;
    public QuestWarInfo questWarInfo;
    public WorldInfo worldInfo;

    RectTransform pathImage;
    new RectTransform rectTransform;
    public bool moveTargetOn;

    QuestButton myQuestBtn;
    public QuestButton SetMyQuestBtn { set { myQuestBtn = value; } }

    public Quest quest;
	public bool moveUseOne = false;

    public int currentMydis;
	WorldSystem worldSystem;

    bool questOn;
    int questType;

    [SerializeField]
    _2dxFX_GrayScale[] grayScales;

    public int getType;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        // Child index 6 is taken as the path arrow, so the prefab hierarchy must keep it at that
        // position.
        pathImage = transform.GetChild(6).GetComponent<RectTransform>();
    }

    void ShowQuestInfo()
    {
        images[0].gameObject.SetActive(true);
    }
    void CloseQuestInfo()
    {
        images[0].gameObject.SetActive(false);
    }

    public int GetMyArrNum()
    {
        return worldInfo.GetMyArrNum();
    }

    public void SetWorldInfo(WorldInfo _worldInfo, int x, int y)
    {
        worldInfo = _worldInfo;
        worldInfo.myWorldPosition.Set(x, y);
    }
    public void SetWorldSystem(WorldSystem _worldSystem)
    {
        worldSystem = _worldSystem;
    }

    public void SetPosition(Vector2 pt)
    {
        rectTransform.anchoredPosition = pt;
    }
    public RectTransform GetMyRectTrans()
    {
        return rectTransform;
    }

    /// <summary>
    /// num is a child index, and -1 means there is nothing to show. Indexes 3 and above are quests
    /// and map to grayScales[num - 3].
    /// </summary>
    public void QuestOn(int num)
    {
        if (num > -1)
        {
            transform.GetChild(num).gameObject.SetActive(true);
            // Each call with num above -1 adds another EventTrigger component with its own
            // entries.
            EventTrigger trigger = gameObject.AddComponent<EventTrigger>();

            if (num >= 3)
            {
                questType = num;
                // getType 0 shows the quest grayed out. Any other value writes the quest into the
                // saved world entry (type 1, value = quest number) and sets getType to 1.
                if (getType == 0)
                {
                    grayScales[questType - 3].enabled = true;
                }
                else
                {
                    if (myQuestBtn != null)
                    {
                        // onGoingEvent is 1-based, so event 1 reads eventInfos[0].
                        myQuestBtn.texts[0].text =
                            DataManager.instence.eventData.eventInfos[questinfos.onGoingEvent - 1].contents[0];
                    }
                    var world = UserData.instence.GetWorldInfo(worldInfo.GetMyArrNum());
                    if (world != null)
                    {
                        world.type = 1;
                        world.value = questinfos.questNumber;
                        UserData.instence.SaveData(SaveType.World, -1, -1);
                    }
             
                    getType = 1;
                }
                questOn = true;
                // A life count of -1 leaves the label unset, and like any other negative count it
                // hides the whole piece.
                if (quest.questLifeCount != -1)
                {
                    texts[0].text = quest.questLifeCount.ToString();
                }
                if(quest.questLifeCount < 0)
                {
                    gameObject.SetActive(false);
                   
                }
              
                // Hovering shows images[0] as a tooltip, and leaving hides it again.
                EventTrigger.Entry questOnEvent = new EventTrigger.Entry();
                questOnEvent.eventID = EventTriggerType.PointerEnter;
                questOnEvent.callback.AddListener((data) => { ShowQuestInfo(); });
                trigger.triggers.Add(questOnEvent);

                EventTrigger.Entry questOffEvent = new EventTrigger.Entry();
                questOffEvent.eventID = EventTriggerType.PointerExit;
                questOffEvent.callback.AddListener((data) => { CloseQuestInfo(); });
                trigger.triggers.Add(questOffEvent);

                texts[1].text = GlobalData.instence.questWord[questinfos.questNumber]; 
                texts[2].text = DataManager.instence.eventData.eventInfos[questinfos.onGoingEvent - 1].contents[0];
            }

            // Any shown marker, quest or not, opens the world system's not-move panel when
            // clicked.
            EventTrigger.Entry clickEvent = new EventTrigger.Entry();
            clickEvent.eventID = EventTriggerType.PointerClick;
            clickEvent.callback.AddListener((data) => { ShowNotMovePiece(); });
            trigger.triggers.Add(clickEvent);
        }
    }

    void ShowNotMovePiece()
    {
        worldSystem.NotMoveObj.SetActive(true);
    }

    public void QuestOff(int num)
    {
        transform.GetChild(num).gameObject.SetActive(false);

        // A piece without a quest is hidden entirely once its marker is turned off.
        if(questOn == false)
        {
            gameObject.SetActive(false);
        }
    }
    public void SetType(int num)
    {
        getType = num;
        // Clears the grayscale that QuestOn may have enabled for a quest marker.
        if (questType >= 3)
            grayScales[questType - 3].enabled = false;

    }
    public bool GetQuest()
    {
        return questOn;
    }

    public void SetPathDir(Vector3 dir)
    {
        gameObject.SetActive(true);
        pathImage.gameObject.SetActive(true);
        // Only x is negated before the flip, so the arrow keeps dir's x sign but reverses its y.
        // For example, dir (1,0,0) gives right (1,0,0), and dir (0,1,0) gives right (0,-1,0).
        if(dir.x != 0)
        {
            dir.x *= -1;
        }
        pathImage.right = -dir;
    }
    public void OffPath()
    {
        pathImage.gameObject.SetActive(false);
    }

    public void OffQuestImage()
    {
        // Hides the three quest markers, children 3 to 5, and leaves questOn unchanged.
        for (int i = 3; i <= 5; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }
}
