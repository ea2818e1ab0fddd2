/*
 * Drives one run through a series of worlds. Awake resets the run counters in GameData and works
 * out the world length and total distance. Update then watches the distance in InGameData, moves
 * to the next world's spawn rules each time a boundary is passed, and ends the run either after
 * the last world (outside quests) or when the quest's clear condition is met. PlayOver is the
 * single end point: it moves the run's gold, materials and items into UserData, saves, fades and
 * then loads WorldScene after about two seconds. ClearGame forces the clear state for callers
 * outside this class. InGameData.CheckBoolFunc is pointed at PlayOver so other code can end the
 * run.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System;

public class MainGameManager : SingletonObj<MainGameManager>
{
    private int currentWorldCount = 0;
    private int maxWorldCount = 0;

    private int clearKind = -1;
    private float nextDistance = 0;
    public float maxDis = 0;

    public InGameUI inGameUI;
    public MapManager map;
    public bool playGame = false;

    private float moveLimitDis;

    public Sprite[] gameResultSprite;
    public Image resultImage;
    public CreateEnemy createEnemy;

    public Fade fade;

    private float moveDistance;
    private bool lastWorld;

    private void Awake()
    {
        clearKind = -1;
        Singleton<GameData>.instence.gameClearCheck = false;
        Singleton<GameData>.instence.currentGroundCount = 0;
        Singleton<GameData>.instence.exp = 0;

        currentWorldCount = 0;
        maxWorldCount = Singleton<GameData>.instence.worldInfo.Count;
        if (Singleton<GameData>.instence.questCheck)
        {
            // clearKind stays -1 unless a quest is active. A quest also replaces the last world's
            // monster count with its own.
            clearKind = Singleton<GameData>.instence.questWarInfo.clearCondition;
            Singleton<GameData>.instence.worldInfo[maxWorldCount - 1].enterMonsterNumber
                = Singleton<GameData>.instence.questWarInfo.enterMonsterNumber;
        }
        if(clearKind != (int)ClearKind.Street)//구간 형식이 아니라면
        {
            // Outside street mode, each world has a fixed length. For example, 3 worlds of 100
            // give maxDis 300.
            nextDistance = Singleton<DataManager>.instence.eTCData.nextDistance;
            maxDis = maxWorldCount * nextDistance;
        }
        else//구간 형식이라면..
        {
            // In street mode the quest's target distance is split evenly across the worlds, so
            // clearNumber 300 over 3 worlds gives 100 per world and maxDis 300.
            nextDistance = Singleton<GameData>.instence.questWarInfo.clearNumber / maxWorldCount;
            maxDis =  Singleton<GameData>.instence.questWarInfo.clearNumber;
        }
        moveLimitDis = nextDistance;

        SetMapRuleSetting(0);

        playGame = true;
        SingletonObj<InGameData>.instence.playGame = true;

        SingletonObj<InGameData>.instence.CheckBoolFunc = new CallBack.CallBackSetBool(PlayOver);
    }

    private void Start()
    {
        
        // Random.Range with int bounds leaves out the upper bound, so this picks bgm2 or bgm3.
        SingletonObj<SoundSystem>.instence.PlayBGMSound("bgm"+UnityEngine.Random.Range(2,4).ToString());
        if (currentWorldCount== (maxWorldCount-1) && !Singleton<GameData>.instence.questCheck)
        {
            map.SetGate();
        }
        lastWorld = false;

        if (Singleton<GameData>.instence.fastMoveOn && !Singleton<GameData>.instence.questCheck)
        {
            // Fast move, outside quests, raises the scroll speed, sets totalRatio to -99999 and
            // jumps the world counter to the last world.
            SingletonObj<InGameData>.instence.scrollSpeed = 20;
            SingletonObj<InGameData>.instence.totalRatio = -99999;
            currentWorldCount = maxWorldCount - 1;
        }
    }

    private void Update()
    {
        
        if (playGame)
        {
            moveDistance = SingletonObj<InGameData>.instence.moveDistance;
            if (moveDistance > moveLimitDis)
            {
                // Every boundary steps by the world length, clearNumber / maxWorldCount in street mode.
                moveLimitDis += nextDistance;
                if(currentWorldCount + 1 < maxWorldCount)
                {
                    // The next world's settings are applied before the counter is incremented.
                    SetMapRuleSetting(currentWorldCount + 1);
                    createEnemy.SetMonsterSetting(currentWorldCount + 1);
                    map.ChangeScrollMap();
                }

                // currentGroundCount stops at the last world index here; PlayOver raises it to
                // maxWorldCount only on a clear.
                if (Singleton<GameData>.instence.currentGroundCount < maxWorldCount - 1)
                {
                    Singleton<GameData>.instence.currentGroundCount += 1;
                }

                if (currentWorldCount < maxWorldCount) currentWorldCount += 1;
                if (currentWorldCount == (maxWorldCount-1) && !Singleton<GameData>.instence.questCheck)
                {
                    map.SetGate();
                }
                if (currentWorldCount >= maxWorldCount)
                {
                    if(!lastWorld)
                    {
                        // The first time the run goes past the last world in a boss quest,
                        // totalRatio is set to that boss's ratio from enemyStat. The lastWorld
                        // flag keeps this from running again.
                        if(clearKind == (int)ClearKind.Boss_Kill)
                        {
                            SingletonObj<InGameData>.instence.totalRatio = 
                                Singleton<DataManager>.instence.unitData.enemyStat[Singleton<GameData>.instence.questWarInfo.clearNumber].ratio;
                        }
                        lastWorld = true;
                    }
                    if (!Singleton<GameData>.instence.questCheck) PlayOver(true);
                }
            }
            if(Singleton<GameData>.instence.questCheck)
            {
                // Counting conditions clear once their counter reaches clearNumber or more, for
                // example 50 kills against a target of 50. For Boss_Kill, clearNumber is an enemy
                // index, so the stored value has to equal it exactly.
                if (((clearKind != (int)ClearKind.Boss_Kill && SingletonObj<InGameData>.instence.clearConditions[clearKind] >= Singleton<GameData>.instence.questWarInfo.clearNumber) ||
                    (clearKind == (int)ClearKind.Boss_Kill && SingletonObj<InGameData>.instence.clearConditions[clearKind] == Singleton<GameData>.instence.questWarInfo.clearNumber)))
                {
                    PlayOver(true);
                    // The quest is marked Clear after PlayOver. PlayOver sets playGame to false,
                    // so this check does not run again.
                    Singleton<DataManager>.instence.questData.conditionData.questState[Singleton<GameData>.instence.questinfos.questNumber]
                        = QuestState.Clear;
                }
            }
        }
    }
    
    IEnumerator NextScene(bool clearCheck)
    {
        float delay = 0;
        bool isTime = true;
        // Waits until more than 2 seconds of deltaTime have passed; PlayOver sets timeScale back
        // to 1 before this starts.
        while(isTime)
        {
            delay += Time.deltaTime;
            if(delay > 2)
            {
                delay = 0;
                isTime = false;
            }
            yield return null;
        }
        SingletonObj<SceneSystem>.instence.SetSceneName("WorldScene");
        gameObject.SetActive(false);
    }

    public bool GetQuestStage()
    {
        // True once the world counter has reached maxWorldCount, meaning the run has gone past its
        // last boundary.
        if (currentWorldCount < maxWorldCount) return false;
        else return true;
    }




    /// <summary>
    /// 클리어
    /// </summary>
    public void ClearGame()
    {
        if(clearKind!=(int)ClearKind.Street)
        {
            // Setting the distance to its maximum fills the progress bar.
            SingletonObj<InGameData>.instence.moveDistance = maxDis;
        }
        else
        {
            SingletonObj<InGameData>.instence.moveDistance = Singleton<GameData>.instence.questWarInfo.clearNumber;
        }

        if (Singleton<GameData>.instence.questCheck)
        {
            // In a quest, the counter is set to its target, so Update's check will end the run on
            // the next frame.
            SingletonObj<InGameData>.instence.clearConditions[clearKind] = Singleton<GameData>.instence.questWarInfo.clearNumber;
        }

        if(clearKind == (int)ClearKind.village_defense)
        {
            // PlayOver turns gameClear back to true for village defense, so this ends the run as a
            // clear.
            PlayOver(false);
        }
    }


    public void SetGold(int _gold)
    {
        SingletonObj<InGameData>.instence.gold += _gold;
        inGameUI.SetGoldText(SingletonObj<InGameData>.instence.gold);
    }


    /// <summary>
    /// Progress from 0 to 1 over the whole run, read by InGameUI for its progress bar.
    /// </summary>
    public float ShowCurrentDis()
    {
        return moveDistance / maxDis;
    }


    private void SetMapRuleSetting(int num)
    {
        if(num==0)
        {
            // Only the first world takes its startRatio. Each later world multiplies the current
            // ratio by 0.75, for example 200 → 150 → 112.5, and leaves its own startRatio unused.
            SingletonObj<InGameData>.instence.totalRatio = Singleton<GameData>.instence.worldInfo[num].startRatio;
        }
        else
        {
            SingletonObj<InGameData>.instence.totalRatio *= 0.75f;
        }
        SingletonObj<InGameData>.instence.ratioAddTime = Singleton<GameData>.instence.worldInfo[num].addRatioTimeValue;
        SingletonObj<InGameData>.instence.createTime = Singleton<GameData>.instence.worldInfo[num].startCreateMonsterTime;
        SingletonObj<InGameData>.instence.ratioAddvalue = Singleton<GameData>.instence.worldInfo[num].addRatio;
        SingletonObj<InGameData>.instence.penaltyTime = Singleton<GameData>.instence.worldInfo[num].createMonsterAddTime;
        SingletonObj<InGameData>.instence.mapKind = Singleton<GameData>.instence.worldInfo[num].filedIndex;
    }

    public void PlayOver(bool gameClear)
    {
        // gameCheck is set below and is not reset anywhere in this class, so any later call does
        // nothing.
        if (!Singleton<GameData>.instence.gameCheck)
        {
            Time.timeScale = 1;
            if (clearKind == (int)ClearKind.village_defense) gameClear = true;

            if (gameClear)
            {
                Singleton<GameData>.instence.currentGroundCount = maxWorldCount;
            }
            resultImage.sprite = gameResultSprite[gameClear ? 0 : 1];
            resultImage.gameObject.SetActive(true);

            SingletonObj<UserData>.instence.myGoods.gold += SingletonObj<InGameData>.instence.gold;

            // The five materials come from clearConditions slots 4 to 8, the same slots InGameUI
            // reads for the iron, leather, cloth, tree and jewelry counters.
            for (int i = 0; i < 5; i++)
            {
                SingletonObj<UserData>.instence.myGoods.materials[i] += SingletonObj<InGameData>.instence.clearConditions[i+4];
            }

            //아이템 획득
            for (int i = 0; i < SingletonObj<InGameData>.instence.getItemNumber.Count; i++)
            {
                SingletonObj<UserData>.instence.AddItem(-1, SingletonObj<InGameData>.instence.getItemNumber[i],0);
            }

            Singleton<GameData>.instence.gameCheck = true;
            // The run's distance is added to GameData's exp, which Awake set to 0.
            Singleton<GameData>.instence.exp += moveDistance;
            Singleton<GameData>.instence.gameClearCheck = gameClear;
            Singleton<GameData>.instence.resetStore = false;
            // The store reset flag is cleared and saved on its own under "shop_b", before the user
            // data saves.
            BaseSave.SaveBinary("shop_b", Singleton<GameData>.instence.resetStore);

            SingletonObj<UserData>.instence.SaveData(SaveType.EnemyCollection);
            SingletonObj<UserData>.instence.SaveData(SaveType.Goods);
            SingletonObj<UserData>.instence.SaveData(SaveType.User);
            SingletonObj<CreateDataFile>.instence.SaveData();
            fade.SetOn(true);
            playGame = false;
            StartCoroutine(NextScene(gameClear));
        }
    }
}
