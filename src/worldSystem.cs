/*
 * Builds a 20 by 20 grid of WorldPiece tiles on the world map and binds saved quests to their
 * tiles; when a move is pending, it also draws the path and starts the user marker moving. Tiles
 * are stored row-major in worldPieces, so the index y * 20 + x reaches the tile at column x, row
 * y. The same index addresses DataManager's worldInfo and the quest positions in UserData.
 * SetMoveAbleWorld and OnQuest walk diamond-shaped rings around userPt, one to mark reachable
 * tiles and the other to find a free tile for a new quest. ShowAbleMovePoint fills
 * UserData.showInfos with candidate destinations and random owned units, and SetShowObj turns
 * those entries into pointers and quest buttons from pointQuestPool. SetWorldInfo builds a
 * vertical-then-horizontal route into GameData.worldInfo, GetTargetWorldCount measures its length,
 * and SetPath later reads it back.
 */
using MoveGame;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WorldSystem : SingletonObj<WorldSystem>
{
    /// <summary>
    /// Prefab cloned 400 times in Start, each clone parented under WorldMap.
    /// </summary>
    public WorldPiece worldPiece;
    public RectTransform WorldMap;
    /// <summary>
    /// Its sizeDelta is copied into GameInfo.CANVAS_RECT_SIZE in Start, and the world limit lines
    /// are then computed from that copy.
    /// </summary>
    public RectTransform canvasSizeRect;

    /// <summary>
    /// Scratch column and row, used only while tiles are laid out in Start.
    /// </summary>
    int xPos;
    int yPos;
    private Vector2 pt;

    /// <summary>
    /// Four unit steps indexed by a tile's worldDir: (1,0), (0,-1), (-1,0), (0,1). Each next index
    /// turns a quarter, and the code wraps index 3 back to 0.
    /// </summary>
    public Vector2Int[] worldMovePoint;

    /// <summary>
    /// Grid origin and tile spacing in anchored units, set in Start. WORLDGAP is negative, so
    /// subtracting it moves right and adding it moves down.
    /// </summary>
    private float WORLD_XPOS;
    private float WORLD_YPOS;
    private float WORLDGAP;
    /// <summary>
    /// All 400 tiles in row-major order; index y * 20 + x is the tile at column x, row y.
    /// </summary>
    public List<WorldPiece> worldPieces;

    /// <summary>
    /// One WorldFloor per row, each holding the column indexes 0..19; GetRandNum draws from these
    /// lists and removes emptied ones.
    /// </summary>
    List<WorldFloor> pos_Case;

    public PointQuestPool pointQuestPool;
    public RectTransform userImage;
    
    /// <summary>
    /// Ring limit from UserData.UserMoveDis. It is reread in Start and SetMoveAbleWorld and also
    /// used by ShowAbleMovePoint for its straight-line targets.
    /// </summary>
    private int moveAbleDis;

    public UserMove userMove;

    /// <summary>
    /// Random permutation of 0..399, built in Start.
    /// </summary>
    public List<int> randWorldCount;

    public GameObject NotMoveObj => notMoveObj;
    [SerializeField]
    GameObject notMoveObj;
    /// <summary>
    /// Shared tip text, switched between tipsWord[24] and uiWord[114] by Start, ShowAbleMovePoint
    /// and SetPath.
    /// </summary>
    [SerializeField] Text notMoveText;

    /// <summary>
    /// After SetWorldInfo this refers to the same list object as GameData.worldInfo.
    /// </summary>
    public List<WorldInfo> TestWorld;
    /// <summary>
    /// Cached user column and row, refreshed from UserData.userInfo.userPosition in Start and
    /// SetUserPt.
    /// </summary>
    public Vector2Int userPt;

    /// <summary>
    /// Picks a font for the current language; if the language matches no case, the font stays a new
    /// empty Font. Doubling fontSize and sizeDelta while halving localScale keeps the tip text's
    /// on-screen size and area but draws its glyphs at twice the size. resizeTextMaxSize is raised
    /// so best fit can reach the new size.
    /// </summary>
    void Language()
    {
        Font font = new Font();

        switch (Singleton<GlobalData>.instence.ltype)
        {
            case GlobalData.LANGUAGETYPE.lng_en:
                font = Resources.Load<Font>("font/kr_en_Cafe24Danjunghae");

                break;
            case GlobalData.LANGUAGETYPE.lng_kr:
                font = Resources.Load<Font>("font/kr_en_Cafe24Danjunghae");
                break;

            case GlobalData.LANGUAGETYPE.lng_jp:
                font = Resources.Load<Font>("font/nishiki-teki");

                break;
            case GlobalData.LANGUAGETYPE.lng_cn:
                font = Resources.Load<Font>("font/NotoSansSC-Regular");

                break;
            case GlobalData.LANGUAGETYPE.lng_tc:
                font = Resources.Load<Font>("font/NotoSansTC-Regular");

                break;
        }

        if(null != notMoveText)
        {
            notMoveText.font = font;
            notMoveText.fontSize = notMoveText.fontSize * 2;
            notMoveText.rectTransform.localScale = notMoveText.rectTransform.localScale * 0.5f;
            notMoveText.rectTransform.sizeDelta = notMoveText.rectTransform.sizeDelta * 2f;
            notMoveText.resizeTextMaxSize = notMoveText.fontSize;
        }
            
        
        notMoveText.text = Singleton<GlobalData>.instence.tipsWord[24];
    }

    void Start()
    {
        // Sets the tip text to tipsWord[24]; later steps in Start may replace it with uiWord[114].
        Language();

        // These lists are created here, so Update's CheckPointToTarget and the public methods rely
        // on Start having run first.
        pointQuestZip = new List<PointQuest>();

        worldMovePoint = new Vector2Int[]
        {
            Vector2Int.right,
            Vector2Int.down,
            Vector2Int.left,
            Vector2Int.up,
        };

        moveAbleWorld = new List<WorldPiece>();
        worldPieces = new List<WorldPiece>();
        questAbleWorldNumber = new List<int>();
        randWorldCount = new List<int>();

        // The canvas size is published first because the limit lines below are computed from it.
        GameInfo.CANVAS_RECT_SIZE.x = canvasSizeRect.sizeDelta.x;
        GameInfo.CANVAS_RECT_SIZE.y = canvasSizeRect.sizeDelta.y;
        GameInfo.CANVAS_RECT_SIZE_X_10 = canvasSizeRect.sizeDelta.x * 0.1f;

        // Distance between 1248 and half the canvas size; for a canvas 1920 wide, |1248 - 960| =
        // 288.
        WorldAndCanvasLimitLine.WORLD_XPOS = Mathf.Abs(1248 - GameInfo.CANVAS_RECT_SIZE.x * 0.5f);
        WorldAndCanvasLimitLine.WORLD_YPOS = Mathf.Abs(1248 - GameInfo.CANVAS_RECT_SIZE.y * 0.5f);
        WORLDGAP = -104;
        // With WORLDGAP = -104 this gives WORLD_XPOS = -1092 and WORLD_YPOS = 1092.
        WORLD_XPOS = -(1040 - WORLDGAP * 0.5f);
        WORLD_YPOS = 1040 - WORLDGAP * 0.5f;
        // pt.Set in the layout loop overwrites this before it is read.
        pt = new Vector2(-1019.2f, 1019.2f); // (WORLD_XPOS - (xPos + 1) * WORLDGAP, WORLD_YPOS + (yPos + 1) * WORLDGAP)

        pos_Case = new List<WorldFloor>();
        // Builds a random ordering of 0..399 by inserting each index at a random slot, the end
        // included (Random.Range with ints excludes the upper bound).
        for (int i = 0; i < 400; i++)
        {
            randWorldCount.Insert(Random.Range(0, randWorldCount.Count + 1), i);
        }

        // Floor i holds columns 0..19. Nothing in Start reorders the floors, so each floor equals
        // its list index when tiles are laid out.
        for (int i = 0; i < 20; i++)
        {
            pos_Case.Add(new WorldFloor());
        }

        for (int i = 0; i < 20; i++)
        {
            for (int j = 0; j < 20; j++)
            {
                pos_Case[i].arr.Add(j);
            }
            pos_Case[i].floor = i;
        }


        // When GameData.gameCheck is set, quest lifetimes are decreased before quests are bound to
        // tiles. The same flag later chooses SetPath over the plain menu setup.
        if (Singleton<GameData>.instence.gameCheck)
        {
            SingletonObj<UserData>.instence.DecreaseQuestLife();
        }
        for (int i = 0; i < 20; i++)
        {
            for (int j = 0; j < 20; j++)
            {
                // Every tile starts hidden. The quest binding below activates tiles, and so do
                // SetMoveAbleWorld, OnQuest and SetWorldInfo.
                WorldPiece clone = Instantiate(worldPiece, WorldMap);
                clone.name = i.ToString() + j.ToString();
                clone.gameObject.SetActive(false);
                worldPieces.Add(clone);
                clone.SetWorldSystem(this);

                // Because the floors are in order, yPos equals i. That keeps each worldPieces
                // index equal to the worldInfo index y * 20 + x used on the next line.
                yPos = pos_Case[i].floor;
                xPos = j;


                clone.SetWorldInfo(Singleton<DataManager>.instence.worldData.worldInfo[(yPos * 20) + (xPos)], xPos , yPos);

                // Tile centre from the origin: x = -1092 + 104 * (xPos + 1), y = 1092 - 104 *
                // (yPos + 1). Column 0, row 0 lands at (-988, 988), and column 19, row 19 at (988,
                // -988).
                pt.Set(WORLD_XPOS - (xPos+1) * WORLDGAP, WORLD_YPOS + (yPos + 1) * WORLDGAP);

                clone.SetPosition(pt);

                //quest 동기화
                for (int q = 0; q < SingletonObj<UserData>.instence.quest.Count; q++)
                {
                    // Each saved quest placed on this tile is bound to it. If several match, the
                    // quest fields keep the last match.
                    if (clone.GetMyArrNum() == SingletonObj<UserData>.instence.quest[q].questPositionArr)
                    {
                        clone.questinfos = Singleton<DataManager>.instence.questData.questinfos[SingletonObj<UserData>.instence.quest[q].questNumber];
                        clone.questWarInfo = Singleton<DataManager>.instence.questData.questWarInfos[clone.questinfos.warNumber];
                        clone.quest = SingletonObj<UserData>.instence.quest[q];

                        // 진행중인 퀘스트는 클리어상태가 아닐 때만 Accept로 변경
                        if (Singleton<DataManager>.instence.questData.conditionData.questState[clone.questinfos.questNumber] != QuestState.Clear)
                        {
                            Singleton<DataManager>.instence.questData.conditionData.questState[clone.questinfos.questNumber] = QuestState.Accept;
                        }

                        // 퀘스트 타입에 따른 아이콘 설정
                        int questNumber = SingletonObj<UserData>.instence.quest[q].questNumber;
                        int finalQuestState = -1;

                        // QuestTypeCheck results 0, 1 and 2 map to the Main, Sub and Event icons;
                        // any other result passes -1 to QuestOn.
                        int questType = SingletonObj<UserData>.instence.QuestTypeCheck(questNumber);

                        if (questType == 0)
                        {
                            finalQuestState = (int)QuestButton.WorldTargetButtonType.Main;
                        }
                        else if (questType == 1)
                        {
                            finalQuestState = (int)QuestButton.WorldTargetButtonType.Sub;
                        }
                        else if (questType == 2)
                        {
                            finalQuestState = (int)QuestButton.WorldTargetButtonType.Event;
                        }
                        clone.QuestOn(finalQuestState);
                        clone.gameObject.SetActive(true);
                    }
                }
            }
        }

        moveAbleDis = SingletonObj<UserData>.instence.UserMoveDis();
        userPt.Set(SingletonObj<UserData>.instence.userInfo.userPosition.x, SingletonObj<UserData>.instence.userInfo.userPosition.y);
        // The marker is placed on the saved user tile before either branch, so the camera in both
        // branches is centred on that tile.
        userImage.anchoredPosition = worldPieces[userPt.y * 20 + userPt.x].GetMyRectTrans().anchoredPosition;
        // With no pending path, the menu shows the current tile's inn, bar and blacksmith level
        // plus the user's smith, and the camera moves to the marker.
        if (!Singleton<GameData>.instence.gameCheck)
        {

            userPt.Set(SingletonObj<UserData>.instence.userInfo.userPosition.x, SingletonObj<UserData>.instence.userInfo.userPosition.y);
            Singleton<GlobalData>.instence.FindObjectScript<WorldManager>("WorldManager").SetMenu(worldPieces[userPt.y * 20 + userPt.x].worldInfo.useInn, worldPieces[userPt.y * 20 + userPt.x].worldInfo.useBar, SingletonObj<UserData>.instence.GetSmith(), worldPieces[userPt.y * 20 + userPt.x].worldInfo.blackSmithLevel);
            Singleton<GlobalData>.instence.FindObjectScript<WorldMove>("WorldMove").SetCameraPosition(userImage.anchoredPosition);
        }
        else
        {
            // SetPath also clears gameCheck, so a later Start takes the branch above.
            SetPath();
        }

        // 튜토리얼 타운에서 하룻밤 보내는 텍스트
        if(SingletonObj<UserData>.instence.villageTalk[0])
        {
            // When both flags hold, the saved showInfos are redrawn through SetShowObj instead of
            // rolling new ones.
            if (Singleton<GlobalData>.instence.FindObjectScript<InnPopup>("InnPopup").useRest)
            {
                SetShowObj();
                notMoveText.text = Singleton<GlobalData>.instence.uiWord[114];
            }
        }
        


        // Runs last, once userPt is final, so reachable tiles are marked around the saved user
        // position.
        SetMoveAbleWorld();
    }

    /// <summary>
    /// Blacksmith level of the tile at userPt.
    /// </summary>
    public int GetCurrentWorldBlackSmithLv()
    {
        return worldPieces[userPt.y * 20 + userPt.x].worldInfo.blackSmithLevel;
    }

    /// <summary>
    /// When set, the next Update runs SetPath once and then clears it.
    /// </summary>
    public bool qusetTwset; //워프 퀘스트
    #region 이동 알고리즘
    /// <summary>
    /// Tiles carrying the Move icon from the last SetMoveAbleWorld call; ShowAbleMovePoint picks
    /// its destinations from them.
    /// </summary>
    public List<WorldPiece> moveAbleWorld;
    /// <summary>
    /// Every in-grid tile index visited by the last OnQuest search, whether or not it matched.
    /// </summary>
    public List<int> questAbleWorldNumber;
    /// <summary>
    /// Marks every tile at Manhattan distance 1 to moveAbleDis - 1 from userPt with the Move icon.
    /// Each ring starts on the axis tile in the user tile's worldDir and walks the diamond with
    /// diagonal steps. For example, with userPt (5,5), worldDir 0 and radius 1, the visits are
    /// (6,5), (5,4), (4,5), (5,6) and (6,5) again.
    /// </summary>
    public void SetMoveAbleWorld()
    {
        bool forCheck = true;
        // Diagonal steps paired with worldMovePoint. From the ring tile at distance r along
        // direction d, r steps of _objPos[d] reach the tile along direction d + 1, so four sides
        // close the diamond for any start direction.
        Vector2Int[] _objPos =
        {
            new Vector2Int(-1,-1),
            new Vector2Int(-1,1),
            new Vector2Int(1,1),
            new Vector2Int(1,-1),
        };

        int startDir = worldPieces[userPt.y * 20 + userPt.x].worldInfo.worldDir; // 유저 시작색션 진행 방향

        int worldDir = startDir;
        int checkCount = 2;
        // Start of the first ring: one tile (checkCount - 1) from the user along startDir.
        int curYPos = userPt.y + worldMovePoint[startDir].y * (checkCount - 1);
        int curXPos = userPt.x + worldMovePoint[startDir].x * (checkCount - 1);
        Vector2Int curPoint = new Vector2Int(curXPos, curYPos);
        int count = 0;
        bool endCheck = false;

        // Move icons from the previous call are cleared before the list is rebuilt.
        for (int i = 0; i < moveAbleWorld.Count; i++)
        {
            moveAbleWorld[i].QuestOff((int)QuestButton.WorldTargetButtonType.Move);
        }

        moveAbleWorld.Clear();

        moveAbleDis = SingletonObj<UserData>.instence.UserMoveDis();

        int arrayPos = curPoint.y * 20 + curPoint.x;

        while (forCheck)
        {
            endCheck = false;

            // Off-grid points add nothing, but the walk still steps through them so the ring keeps
            // its shape.
            if (curPoint.x > -1 && curPoint.x < 20 && curPoint.y < 20 && curPoint.y > -1)
            {
                arrayPos = curPoint.y * 20 + curPoint.x;

                // The last visit of each ring lands on its first tile again; Contains keeps it
                // from being added twice.
                if (!moveAbleWorld.Contains(worldPieces[arrayPos]))
                {
                    worldPieces[arrayPos].gameObject.SetActive(true);
                    worldPieces[arrayPos].QuestOn((int)QuestButton.WorldTargetButtonType.Move);
                    moveAbleWorld.Add(worldPieces[arrayPos]);
                }
            }

            count++;
            // The first side of each ring starts with count 0 and visits r + 1 tiles, while later
            // sides start with count 1 and visit r tiles. A ring of radius r therefore makes 4r +
            // 1 visits, where r is checkCount - 1.
            if (count >= checkCount)
            {
                count = 1;
                worldDir = worldDir < 3 ? worldDir + 1 : 0;

                // Back at the ring's first tile: step one tile outward along startDir and grow the
                // radius, taking no diagonal step this time.
                if (worldDir == startDir)
                {
                    curPoint += worldMovePoint[startDir];
                    checkCount++;
                    endCheck = true;
                    count = 0;
                }
            }
            if (!endCheck)
            {
                curPoint += _objPos[worldDir];
            }
            // After ring r finishes, checkCount is r + 2, so rings 1..moveAbleDis - 1 are marked.
            // For example, moveAbleDis 3 gives up to 4 + 8 = 12 tiles, and moveAbleDis 1 stops
            // after the first visit with one tile. This is the loop's only exit.
            if (checkCount == moveAbleDis + 1)
            {
                forCheck = false;
            }
        }
    }
    #endregion
    #region 유저 경로
    void SetPath()
    {
        // Direction from the user's position to the first path tile, stored on the user's tile;
        // GameData.worldInfo needs at least one entry here.
        Vector2 dir = Singleton<GameData>.instence.worldInfo[0].myWorldPosition - SingletonObj<UserData>.instence.userInfo.userPosition;
        worldPieces[SingletonObj<UserData>.instence.userInfo.GetUserPosition()].SetPathDir(dir);
        // Each path tile gets the direction to the next one and queues its position on userMove.
        // The last tile is queued after the loop and gets no direction.
        for (int i = 0; i < Singleton<GameData>.instence.worldInfo.Count - 1; i++)
        {
            dir = Singleton<GameData>.instence.worldInfo[i + 1].myWorldPosition - Singleton<GameData>.instence.worldInfo[i].myWorldPosition;
            worldPieces[Singleton<GameData>.instence.worldInfo[i].GetMyArrNum()].SetPathDir(dir);

            userMove.SetAddPath(worldPieces[Singleton<GameData>.instence.worldInfo[i].GetMyArrNum()].GetMyRectTrans().anchoredPosition);
        }
        userMove.SetAddPath(worldPieces[Singleton<GameData>.instence.worldInfo[Singleton<GameData>.instence.worldInfo.Count - 1].GetMyArrNum()].GetMyRectTrans().anchoredPosition);

        // The move is counted toward quest conditions and saved before the marker starts moving.
        Singleton<DataManager>.instence.questData.conditionData.moveWorldCount += Singleton<GameData>.instence.currentGroundCount;
        SingletonObj<CreateDataFile>.instence.SaveData();

        Singleton<GlobalData>.instence.FindObjectScript<WorldMove>("WorldMove").SetCameraPosition(userImage.anchoredPosition);
        Singleton<GameData>.instence.gameCheck = false;

        Singleton<GlobalData>.instence.FindObjectScript<WorldManager>("WorldManager").SetToggleState(false);
        userMove.userMoveOn = true;
        notMoveText.text = Singleton<GlobalData>.instence.tipsWord[24];
        // 대장간 지역 이동 조건
        if (Singleton<GameData>.instence.currentGroundCount > 0 && Singleton<GameData>.instence.worldInfo[Singleton<GameData>.instence.currentGroundCount - 1].blackSmithLevel > 0)
        {
            Singleton<DataManager>.instence.questData.AddConditionValue((int)QuestConditionDataType.moveBlackSmithArea);
        }
    }
    /// <summary>
    /// Clears path markers from the start tile and every path tile; nothing happens when the path
    /// is empty.
    /// </summary>
    public void OffPath()
    {
        if (Singleton<GameData>.instence.worldInfo.Count > 0)
        {
            worldPieces[Singleton<GameData>.instence.startPosition].OffPath();
            for (int i = 0; i < Singleton<GameData>.instence.worldInfo.Count; i++)
            {
                worldPieces[Singleton<GameData>.instence.worldInfo[i].GetMyArrNum()].OffPath();
            }
        }
    }

    /// <summary>
    /// Same lookup as GetCurrentWorldBlackSmithLv.
    /// </summary>
    public int GetVillegeBlackSmithLv()
    {
        return worldPieces[userPt.y * 20 + userPt.x].worldInfo.blackSmithLevel;
    }
    #endregion
    /// <summary>
    /// Reloads userPt from the saved position, refreshes the menu for that tile and saves user
    /// data.
    /// </summary>
    public void SetUserPt()
    {
        userPt.Set(SingletonObj<UserData>.instence.userInfo.userPosition.x, SingletonObj<UserData>.instence.userInfo.userPosition.y);
        Singleton<GlobalData>.instence.FindObjectScript<WorldManager>("WorldManager").SetMenu(worldPieces[userPt.y * 20 + userPt.x].worldInfo.useInn, worldPieces[userPt.y * 20 + userPt.x].worldInfo.useBar, SingletonObj<UserData>.instence.GetSmith(), worldPieces[userPt.y * 20 + userPt.x].worldInfo.blackSmithLevel);

        SingletonObj<UserData>.instence.SaveData(SaveType.User);
    }
    /// <summary>
    /// Rolls a new set of destinations from moveAbleWorld, so SetMoveAbleWorld must have run for
    /// the current userPt.
    /// </summary>
    public void ShowAbleMovePoint()
    {
        notMoveText.text = Singleton<GlobalData>.instence.uiWord[114];
        pointQuestPool.ResetPool();

        SingletonObj<UserData>.instence.showInfos.Clear();

        UserData userData = SingletonObj<UserData>.instence;
        int unitCount = userData.userInfo.myOwnUnit.Count;
        int unitCountMax = unitCount;
        int worldArrNum;
        int questCount = userData.quest.Count;
        int userPosition = userData.userInfo.GetUserPosition();
        List<int> isUseRandCeck = new List<int>();
        List<int> worldRandCheck = new List<int>();
        List<int> isWorldRandCheck = new List<int>();

        // Shuffles the indexes 0..unitCount - 1 of the owned units.
        for (int h = 0; h < unitCount; h++)
        {
            isUseRandCeck.Insert(Random.Range(0, isUseRandCeck.Count + 1), h);
        }
        // Units numbered 15 and above are checked against DLCMode[unitNumber - 15]. For each
        // locked one, Remove(i) drops its index value from the shuffled list and unitCount shrinks
        // by one.
        for (int i = 0; i < unitCountMax; i++)
        {
            int unitNumber = userData.userInfo.myOwnUnit[i];
            if (unitNumber >= 15)
            {
                if (!Singleton<GameData>.instence.DLCMode[unitNumber - 15])
                {
                    unitCount--;
                    isUseRandCeck.Remove(i);
                }
            }
        }

        // Tiles are visited in random order with moveTargetOn reset, so each tile can give at most
        // one entry.
        for (int w = 0; w < moveAbleWorld.Count; w++)
        {
            moveAbleWorld[w].moveTargetOn = false;
            isWorldRandCheck.Insert(Random.Range(0, isWorldRandCheck.Count + 1), w);
        }

        for (int j = 0; j < moveAbleWorld.Count; j++)
        {
            worldArrNum = moveAbleWorld[isWorldRandCheck[j]].GetMyArrNum();

            if (worldArrNum != userPosition)
            {
                for (int k = 0; k < questCount; k++)
                {
                    // The first quest on the tile gives a type 1 entry whose value is the quest
                    // number; later quests there are skipped because moveTargetOn is now set.
                    if (worldArrNum == userData.quest[k].questPositionArr && !moveAbleWorld[isWorldRandCheck[j]].moveTargetOn)
                    {
                        userData.showInfos.Add(new ShowInfos(1, userData.quest[k].questNumber, worldArrNum, -1, false));
                        // 자동 퀘스트
                        moveAbleWorld[isWorldRandCheck[j]].questinfos = Singleton<DataManager>.instence.questData.questinfos[userData.quest[k].questNumber];
                        moveAbleWorld[isWorldRandCheck[j]].questWarInfo = Singleton<DataManager>.instence.questData.questWarInfos[moveAbleWorld[isWorldRandCheck[j]].questinfos.warNumber];
                        moveAbleWorld[isWorldRandCheck[j]].moveTargetOn = true;
                    }
                }
                // Only a tile without a quest entry can become type 2 (inn), or otherwise type 3
                // (dungeon).
                if (moveAbleWorld[isWorldRandCheck[j]].worldInfo.useInn && !moveAbleWorld[isWorldRandCheck[j]].moveTargetOn)
                {
                    userData.showInfos.Add(new ShowInfos(2, -1, worldArrNum, -1, false));
                    moveAbleWorld[isWorldRandCheck[j]].moveTargetOn = true;
                }
                else if (moveAbleWorld[isWorldRandCheck[j]].worldInfo.useDunGeon && !moveAbleWorld[isWorldRandCheck[j]].moveTargetOn)
                {
                    userData.showInfos.Add(new ShowInfos(3, -1, worldArrNum, -1, false));
                    moveAbleWorld[isWorldRandCheck[j]].moveTargetOn = true;
                }
            }
        }
        // Lists the four directions starting at the user tile's worldDir; worldDir 2 gives the
        // order 2, 3, 0, 1.
        int worldDir = worldPieces[userPt.y * 20 + userPt.x].worldInfo.worldDir;

        for (int i = 0; i < 4; i++)
        {
            worldRandCheck.Add(worldDir);
            worldDir = worldDir != 3 ? worldDir + 1 : 0;
        }

        int randCheck = worldRandCheck[0];
        worldRandCheck.Remove(randCheck);


        for (int i = 0; i < 4; i++)
        {
            // Axis tile at distance moveAbleDis - 1, on the outermost ring that SetMoveAbleWorld
            // marked. calUserPt_Y is row * 20, so the bound 0..399 is the row range 0..19. With
            // moveAbleDis 1 the offset is zero, giving the user's own tile, which SetShowObj
            // skips.
            int calUserPt_Y = (userPt.y + worldMovePoint[randCheck].y * (moveAbleDis - 1)) * 20;
            int calUserPt_X = userPt.x + worldMovePoint[randCheck].x * (moveAbleDis - 1);

            if (calUserPt_X >= 0 && calUserPt_X < 20 && calUserPt_Y >= 0 && calUserPt_Y < 400)
            {
                int calTargetPos = calUserPt_X + calUserPt_Y;

                // A direction is skipped when its loop index is not below the number of reachable
                // tiles.
                if (i < moveAbleWorld.Count)
                {
                    if (calTargetPos < 400 && calTargetPos >= 0 && !worldPieces[calTargetPos].moveTargetOn)
                    {
                        userData.showInfos.Add(new ShowInfos(4, -1, calTargetPos, -1, false));
                        worldPieces[calTargetPos].moveTargetOn = true;
                    }
                }
            }
            // Takes the next direction; on the last pass the list is already empty.
            if (worldRandCheck.Count != 0)
            {
                randCheck = worldRandCheck[0];
                worldRandCheck.Remove(randCheck);
            }
        }

        // The result is grouped by type, with quests before inns, dungeons and straight-line tiles,
        // and value orders entries within a type: List.Sort is not stable, so the second sort
        // compares value too.
        SingletonObj<UserData>.instence.showInfos.Sort((ShowInfos a, ShowInfos b) => a.value.CompareTo(b.value));
        SingletonObj<UserData>.instence.showInfos.Sort((ShowInfos a, ShowInfos b) => a.type != b.type ? a.type.CompareTo(b.type) : a.value.CompareTo(b.value));

        // The first unitCount entries in sorted order each get a usable unit, drawn at random
        // without repeats. Later entries keep the unit number they were built with, and SetShowObj
        // shows only entries whose unitNumber is above -1.
        for (int i = 0; i < unitCount; i++)
        {
            if (i < SingletonObj<UserData>.instence.showInfos.Count)
            {
                int checkRand = Random.Range(0, isUseRandCeck.Count);
                SingletonObj<UserData>.instence.showInfos[i].unitNumber = userData.userInfo.myOwnUnit[isUseRandCeck[checkRand]];
                isUseRandCeck.RemoveAt(checkRand);
                if (isUseRandCeck.Count == 0)
                {
                    break;
                }
            }
        }

        SingletonObj<UserData>.instence.SaveData(SaveType.Quest);
        SetShowObj();
    }
    /// <summary>
    /// Rebuilds pointers and quest buttons from UserData.showInfos. It runs after ShowAbleMovePoint
    /// and also from Start to redraw saved entries.
    /// </summary>
    public void SetShowObj()
    {
        UserData userData = SingletonObj<UserData>.instence;
        if (SingletonObj<UserData>.instence.showInfos.Count > 0)
        {
            // The guide points at the first entry, which after sorting has the lowest type.
            Singleton<GlobalData>.instence.FindObjectScript<WorldManager>("WorldManager").SetAbleGuade(4, worldPieces[SingletonObj<UserData>.instence.showInfos[0].arrNumber].GetMyRectTrans().anchoredPosition, true);
        }

        int count = userData.showInfos.Count;

        for (int i = 0; i < count; i++)
        {
            // Entries without a unit and entries on the user's current tile are not drawn.
            if(i < userData.showInfos.Count && userData.showInfos[i].unitNumber > -1 && userData.showInfos[i].arrNumber != SingletonObj<UserData>.instence.userInfo.GetUserPosition())
            {
                if(userData.showInfos[i].type == 1)
                {
                    SetPointTarget(worldPieces[SingletonObj<UserData>.instence.showInfos[i].arrNumber].GetMyRectTrans(), userData.showInfos[i].unitNumber);
                    // Event text index: type 1 uses the quest's onGoingEvent - 1. Random.Range
                    // with ints excludes its max, so type 2 picks 10, 11 or 12, type 3 picks 13 or
                    // 14, and type 4 picks 15 or 16.
                    SetShowQuest(SingletonObj<UserData>.instence.showInfos[i].arrNumber, Singleton<DataManager>.instence.questData.questinfos[userData.showInfos[i].value].onGoingEvent - 1, userData.showInfos[i].unitNumber);
                    worldPieces[SingletonObj<UserData>.instence.showInfos[i].arrNumber].SetType(userData.showInfos[i].type);
                }
                else if (userData.showInfos[i].type == 2)
                {
                    SetPointTarget(worldPieces[SingletonObj<UserData>.instence.showInfos[i].arrNumber].GetMyRectTrans(), userData.showInfos[i].unitNumber);
                    SetShowQuest(SingletonObj<UserData>.instence.showInfos[i].arrNumber, Random.Range(10, 13), userData.showInfos[i].unitNumber);
                    worldPieces[SingletonObj<UserData>.instence.showInfos[i].arrNumber].QuestOn((int)QuestButton.WorldTargetButtonType.Inn);
                    worldPieces[SingletonObj<UserData>.instence.showInfos[i].arrNumber].SetType(userData.showInfos[i].type);
                }
                else if (userData.showInfos[i].type == 3)
                {
                    SetPointTarget(worldPieces[userData.showInfos[i].arrNumber].GetMyRectTrans(), userData.showInfos[i].unitNumber);
                    SetShowQuest(userData.showInfos[i].arrNumber, Random.Range(13, 15), userData.showInfos[i].unitNumber);
                    worldPieces[SingletonObj<UserData>.instence.showInfos[i].arrNumber].QuestOn((int)QuestButton.WorldTargetButtonType.Dungeon);
                    worldPieces[SingletonObj<UserData>.instence.showInfos[i].arrNumber].SetType(userData.showInfos[i].type);
                }
                else if (userData.showInfos[i].type == 4)
                {
                    SetPointTarget(worldPieces[userData.showInfos[i].arrNumber].GetMyRectTrans(), userData.showInfos[i].unitNumber);
                    SetShowQuest(userData.showInfos[i].arrNumber, Random.Range(15, 17), userData.showInfos[i].unitNumber);
                    worldPieces[SingletonObj<UserData>.instence.showInfos[i].arrNumber].SetType(userData.showInfos[i].type);
                }
            }
        }
        // Each pointer is told the total number of pointers in the pool's list.
        int pointTargetCount = pointQuestPool.GetQuestPoint().Count;
        for (int q = 0; q < pointTargetCount; q++)
        {
            pointQuestPool.GetQuestPoint()[q].unitCount = pointTargetCount;
        }

        SingletonObj<UserData>.instence.SaveData(SaveType.World);
    }

    /// <summary>
    /// Pops a quest button for tile num; with an empty pool it returns at once, and the pointer set
    /// by SetPointTarget is still shown.
    /// </summary>
    private void SetShowQuest(int num, int eventTextNum, int randUnitNum)
    {
        QuestButton quest = pointQuestPool.PopShowQuest();

        if(quest == null)
        {
            return;
        }

        quest.SetCurrentWorldInfo(worldPieces[num]);
        quest.SetQuest(Singleton<UIImageZip>.instence.unitZip[SingletonObj<UserData>.instence.GetUnitImageNum(randUnitNum)], randUnitNum,
                       Singleton<DataManager>.instence.eventData.eventInfos[eventTextNum].contents[0], worldPieces[num].GetMyRectTrans().anchoredPosition);
        // A button for a locked DLC unit stays popped but is hidden.
        if (randUnitNum >= 15 && !Singleton<GameData>.instence.DLCMode[randUnitNum - 15])
        {
            quest.gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        // Runs every frame, so pointQuestZip must exist; Start creates it.
        CheckPointToTarget();
        if (qusetTwset)
        {
            SetPath();
            qusetTwset = false;
        }
    }

    /// <summary>
    /// Removes and returns the column at position num of floor count. A floor left empty is removed
    /// from the list, which shifts every later floor down one index.
    /// </summary>
    private int GetRandNum(List<WorldFloor> worldSizeCase, int count, int num)
    {
        int cheackNum = worldSizeCase[count].arr[num];
        worldSizeCase[count].arr.RemoveAt(num);
        if (worldSizeCase[count].arr.Count == 0)
        {
            worldSizeCase.Remove(worldSizeCase[count]);
        }

        return cheackNum;
    }
    #region 퀘스트 이동 알고리즘
    /// <summary>
    /// Places a new quest on the nearest matching tile, searching the same diamond rings as
    /// SetMoveAbleWorld but with no radius limit. It returns true when a tile was found; otherwise
    /// it sets the quest to QuestUnlock and returns false.
    /// </summary>
    public bool OnQuest(int questNumber)
    {
        Questinfos qInfo = Singleton<DataManager>.instence.questData.questinfos[questNumber];
        bool forCheck = true;
        Vector2Int[] _objPos =
        {
            new Vector2Int(-1,-1),
            new Vector2Int(-1,1),
            new Vector2Int(1,1),
            new Vector2Int(1,-1),
        };

        int startDir = worldPieces[userPt.y * 20 + userPt.x].worldInfo.worldDir; // 유저 시작색션 진행 방향

        int worldDir = startDir;

        // For most ground types the first ring sits at distance moveQuestDis - 1; for example,
        // moveQuestDis 4 starts at distance 3. BLOCKSMITH starts at distance 1, because there
        // moveQuestDis is compared as a tile index.
        int checkCount = qInfo.groundType != (int)Quest.QuestGroundState.BLOCKSMITH ? qInfo.moveQuestDis : 2;
        int curYPos = userPt.y + worldMovePoint[startDir].y * (checkCount - 1);
        int curXPos = userPt.x + worldMovePoint[startDir].x * (checkCount - 1);
        Vector2Int curPoint = new Vector2Int(curXPos, curYPos);
        int count = 0;
        bool endCheck = false;
        bool checkCreate = false;

        questAbleWorldNumber.Clear();
        int testCount = 0;

        while (forCheck)
        {
            testCount++;
            endCheck = false;

            // arrayPos can be out of range here; it is only used inside the bounds check.
            int arrayPos = curPoint.y * 20 + curPoint.x;

            if (curPoint.x > -1 && curPoint.x < 20 && curPoint.y < 20 && curPoint.y > -1)
            {
                questAbleWorldNumber.Add(arrayPos);
                // A tile matches when it holds no quest and one of these holds: its filedIndex
                // equals groundType; VILEAGE with an inn; DUNGEON with a dungeon whose
                // currentMydis is at most moveQuestDis + 1; BLOCKSMITH on the tile whose index
                // equals moveQuestDis; or ABLE_ALL, which accepts the first free tile.
                if (!worldPieces[arrayPos].GetQuest() && (worldPieces[arrayPos].worldInfo.filedIndex == qInfo.groundType ||
                    ((qInfo.groundType == (int)Quest.QuestGroundState.VILEAGE && worldPieces[arrayPos].worldInfo.useInn) ||
                    (qInfo.groundType == (int)Quest.QuestGroundState.DUNGEON && worldPieces[arrayPos].worldInfo.useDunGeon && qInfo.moveQuestDis + 1 >= worldPieces[arrayPos].currentMydis) ||
                    (qInfo.groundType == (int)Quest.QuestGroundState.BLOCKSMITH && worldPieces[arrayPos].GetMyArrNum() == qInfo.moveQuestDis)) ||
                     qInfo.groundType == (int)Quest.QuestGroundState.ABLE_ALL))
                {
                    // The quest is appended, and the tile keeps a reference to that same last
                    // entry.
                    SingletonObj<UserData>.instence.quest.Add(new Quest(questNumber, worldPieces[arrayPos].GetMyArrNum(), qInfo.questLifeTime));

                    worldPieces[arrayPos].quest = SingletonObj<UserData>.instence.quest[SingletonObj<UserData>.instence.quest.Count - 1];
                    worldPieces[arrayPos].questinfos = Singleton<DataManager>.instence.questData.questinfos[worldPieces[arrayPos].quest.questNumber];
                    worldPieces[arrayPos].questWarInfo = Singleton<DataManager>.instence.questData.questWarInfos[worldPieces[arrayPos].questinfos.warNumber];

                    SingletonObj<UserData>.instence.SaveData(SaveType.Quest);

                    // 단일 퀘스트 아이콘
                    int finalQuestState = -1;

                    int questType = SingletonObj<UserData>.instence.QuestTypeCheck(questNumber);

                    if (questType == 0)
                    {
                        finalQuestState = (int)QuestButton.WorldTargetButtonType.Main;
                    }
                    else if (questType == 1)
                    {
                        finalQuestState = (int)QuestButton.WorldTargetButtonType.Sub;
                    }
                    else if (questType == 2)
                    {
                        finalQuestState = (int)QuestButton.WorldTargetButtonType.Event;
                    }
                    worldPieces[arrayPos].QuestOn(finalQuestState);
                    worldPieces[arrayPos].gameObject.SetActive(true);
                    forCheck = false;
                    checkCreate = true;
                }
            }
            else if (testCount >= 2000)
            {
                // This branch is reached only on an off-grid point. The search therefore goes past
                // 2000 iterations until an off-grid point is met; then the quest becomes
                // QuestUnlock, is saved, and false is returned.
                forCheck = false;
                Singleton<DataManager>.instence.questData.conditionData.questState[questNumber] = QuestState.QuestUnlock;
                SingletonObj<CreateDataFile>.instence.SaveData();
            }

            // Same side and ring stepping as SetMoveAbleWorld; the radius grows until a match or
            // the cutoff above.
            count++;
            if (count >= checkCount)
            {
                count = 1;
                worldDir = worldDir < 3 ? worldDir + 1 : 0;

                if (worldDir == startDir)
                {
                    curPoint += worldMovePoint[startDir];
                    checkCount++;
                    endCheck = true;
                    count = 0;
                }
            }
            if (!endCheck)
            {
                curPoint += _objPos[worldDir];
            }
        }

        return checkCreate;
    }
    #endregion

    void SetPointTarget(RectTransform target, int unitImageNum)
    {
        // Pops a pointer; with an empty pool nothing is shown and nothing is tracked.
        PointQuest pointQuest = pointQuestPool.PopPointPool();
        if(pointQuest == null)
        {
            return;
        }
       
        pointQuest.SetInfo(Singleton<UIImageZip>.instence.unitZip[SingletonObj<UserData>.instence.GetUnitImageNum(unitImageNum)], target);
        // Tracked pointers get CheckTargetDis from Update every frame.
        pointQuestZip.Add(pointQuest);
        // A pointer for a locked DLC unit stays tracked but is hidden.
        if (unitImageNum >= 15 && !Singleton<GameData>.instence.DLCMode[unitImageNum - 15])
        {
            pointQuest.gameObject.SetActive(false);
        }
    }

    List<PointQuest> pointQuestZip;

    void CheckPointToTarget()
    {
        for (int i = 0; i < pointQuestZip.Count; i++)
        {
            pointQuestZip[i].CheckTargetDis();
        }
    }

    #region 세이브용 설정
    /// <summary>
    /// Resets GameData and fills GameData.worldInfo with the route from userPt to (xPos, yPos):
    /// first along the user's column, then along the target row, excluding the start tile and
    /// including the target. For example, from (3,5) to (6,2) it adds tiles 83, 63 and 43, then 44,
    /// 45 and 46.
    /// </summary>
    public void SetWorldInfo(int xPos, int yPos)
    {
        Singleton<GameData>.instence.InitGameData();
        int Ydir = yPos - userPt.y;
        int dir = Ydir > 0 ? 1 : -1;
        Ydir = Mathf.Abs(Ydir);
        int WorldCount = userPt.y * 20;
        int xWorldCount = userPt.x;

        for (int i = 0; i < Ydir; i++)
        {
            // WorldCount keeps the row * 20 of the last vertical step. If yPos equals userPt.y it
            // stays at the user's row, and the horizontal leg runs along that row.
            WorldCount = (userPt.y + ((i+1) * dir)) * 20;
            Singleton<GameData>.instence.worldInfo.Add(worldPieces[WorldCount + xWorldCount].worldInfo);
            worldPieces[WorldCount + xWorldCount].gameObject.SetActive(true);
        }

        int Xdir = xPos - userPt.x;
        dir = Xdir > 0 ? 1 : -1;
        Xdir = Mathf.Abs(Xdir);

        // A zero difference gives dir -1 but zero steps, so no tile is added.
        for (int i = 0; i < Xdir; i++)
        {
            xWorldCount = userPt.x + ((i + 1) * dir);
            Singleton<GameData>.instence.worldInfo.Add(worldPieces[WorldCount + xWorldCount].worldInfo);
            worldPieces[WorldCount + xWorldCount].gameObject.SetActive(true);
        }
        TestWorld = Singleton<GameData>.instence.worldInfo;
    }

    /// <summary>
    /// Returns |yPos - userPt.y| + |xPos - userPt.x|, the number of tiles SetWorldInfo appends;
    /// from (3,5) to (6,2) this is 3 + 3 = 6.
    /// </summary>
    public int GetTargetWorldCount(int xPos, int yPos)
    {
        int worldCount = 0;

        int Ydir = yPos - userPt.y;
        Ydir = Mathf.Abs(Ydir);

        for (int i = 0; i < Ydir; i++)
        {
            worldCount++;
        }

        int Xdir = xPos - userPt.x;
        Xdir = Mathf.Abs(Xdir);

        for (int i = 0; i < Xdir; i++)
        {
            worldCount++;
        }
        return worldCount;
    }
    #endregion
}
