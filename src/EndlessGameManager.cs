/*
 * Drives one run of endless mode. Awake registers the manager in GameData, builds a random world
 * (fourteen monster picks and a field from 0 to 5), seeds InGameData and hands it OverGame as the
 * end-of-run callback. Each frame, Update reads the score and the travelled distance, raises
 * difficulty at score thresholds and levels up every 5 distance units; a level up rerolls the
 * world and raises the units and the speed. When InGameData calls OverGame, it posts the score to
 * the Steam leaderboard, fades out and, after a short wait, fills the result popup.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using Steamworks;

/// <summary>
/// One leaderboard entry: name, score, rank and avatar texture. The result popup builds one scroll
/// row for each entry in GameData.steamUsers.
/// </summary>
public class SteamUsers
{
    public Texture2D texture2D;
    public string name;
    public int score;
    public int rank;
    public bool isDataIn;

    public SteamUsers(string _name, int _score, int _rank, Texture2D _texture2D)
    {
        name = _name;
        score = _score;
        rank = _rank;
        texture2D = _texture2D;
    }
}

public class MyScore
{
    public int score;
    public int rank;

    /// <summary>
    /// A score of -1 marks that SetMyScore has not been called yet.
    /// </summary>
    public MyScore()
    {
        score = -1;
    }

    public void SetMyScore(int s, int r)
    {
        score = s;
        rank = r;
    }
}

/// <summary>
/// 무한 모드 매니저 
/// </summary>
public class EndlessGameManager : baseui 
{
    [SerializeField]
    private EndlessRescue endlessRescue;
    [SerializeField]
    private EndlessGamePopup popup;
    [SerializeField]
    private CreateEnemy createEnemy;
    [SerializeField]
    private Fade fade;
    [SerializeField]
    private MapManager map;
    [SerializeField]
    private CharacterManager characterManager;
    [SerializeField]
    private GameObject endlessLvEffect;
    [SerializeField]
    private GameObject joyStick;
    [SerializeField]
    private PlayController playController;
    [SerializeField]
    private CameraEffect cameraEffect;

    private GameObject[] enddlessEffects;
    private WorldInfo endlessWorldInfo;

    private float showMoveWord;
    private bool playGame;

    private int maxEnemyIndex;
    //Achievement
    private SteamAchievement steamAchievement;
    private bool achiveMentCheck;

    //Best Score
    private int bestScore;
    private int nextScore;
    /// <summary>
    /// Score steps between difficulty raises: the first raise comes at 3,000,000, the next after
    /// 7,000,000 more, then one after every 5,000,000 more.
    /// </summary>
    private readonly int[] difficultyScore = { 3000000, 7000000, 5000000 };
    private int difficultyCount;
    //Distance Level up
    private float changeDis;
    private int disCount;

    //Level Score
    private int lvScore;

    private bool recordBestScore;
    [SerializeField]
    private GameObject bestRecord;

    private int endlessScore;

    private void Awake()
    {
        Singleton<GameData>.instence.endlessGameManager = this;
        //MapRule Info 생성
        Singleton<GameData>.instence.infiniteModeLv = 1;
        endlessWorldInfo = new WorldInfo();
        endlessWorldInfo = Singleton<DataManager>.instence.eTCData.worldInfo;
        // Fourteen monster slots are filled from 0 to 44, and index 3 is rerolled until another
        // value comes up, so it never appears in the first world.
        for (int i = 0; i < 14; i++)
        {
            int num = Random.Range(0, 20 + 25);
            if(num == 3) //log Enemy
            {
                while(num == 3)
                {
                    num = Random.Range(0, 20 + 25);
                }
            }
            endlessWorldInfo.enterMonsterNumber[i] = num;
        }
        endlessWorldInfo.filedIndex = Random.Range(0, 6);
        Singleton<GameData>.instence.InitGameData(); //GameSetting 초기화.
        Singleton<GameData>.instence.worldInfo.Add(endlessWorldInfo);
        //SetGameSetting
        SetMapRuleSetting(0);
        // SetMapRuleSetting has just scaled totalRatio by 0.75, but these lines overwrite it with
        // the world's start values, so the first world begins at its full start ratio.
        SingletonObj<InGameData>.instence.totalRatio = Singleton<GameData>.instence.worldInfo[0].startRatio;
        SingletonObj<InGameData>.instence.createTime = Singleton<GameData>.instence.worldInfo[0].startCreateMonsterTime;
        SingletonObj<InGameData>.instence.CheckBoolFunc = OverGame;
        SingletonObj<InGameData>.instence.playGame = true;

        changeDis = 5f;

        Singleton<GameData>.instence.infiniteModeLv = 1;
        disCount = 1;
        playGame = true;
        texts[5].text = disCount.ToString();

        //EndlessLvEffect
        enddlessEffects = new GameObject[10];
        for(int i = 0; i < 10; i++)
        {
            enddlessEffects[i] = Instantiate(endlessLvEffect, transform);
        }

        nextScore = difficultyScore[0];
        steamAchievement = Singleton<SteamAchievement>.instence;
        achiveMentCheck = steamAchievement.GetEndlessAchive();

        // Random.Range with ints excludes its upper bound, so monster indices run from 0 to 44, or
        // from 0 to 45 when unitNumber[0] is 20.
        if (Singleton<GameData>.instence.unitNumber[0] == 20)
        {
            maxEnemyIndex = 20 + 25 + 1;
        }
        else
        {
            maxEnemyIndex = 20 + 25;
        }
    }

    public void RandWorldInfo()
    {
        for (int i = 0; i < 14; i++)
        {
            endlessWorldInfo.enterMonsterNumber[i] = Random.Range(0, maxEnemyIndex);
        }
        endlessWorldInfo.filedIndex = Random.Range(0, 6);
        // Each call scales totalRatio by 0.75 again, so after two level ups a ratio of 1.0 has
        // become 0.5625.
        SetMapRuleSetting(0); 
        map.ChangeScrollMap();
    }

    protected override void Start()
    {
        base.Start();
        playController.SetEndlessSpeed(5f, 1f);
        bestScore = Singleton<GameData>.instence.myScore.score;
        texts[4].text = string.Format("{0:n0}", bestScore);
    }

    protected override void Update()
    {
        if(playGame)
        {
            endlessScore = SingletonObj<InGameData>.instence.GetEndlessScore; //Score Setting
            // The display shows showMoveWord × 0.1 as kilometres. A level up fires each time
            // showMoveWord reaches changeDis, which starts at 5 and grows by 5.
            showMoveWord += Time.deltaTime * SingletonObj<InGameData>.instence.scrollSpeed * 0.1f;
            texts[2].text = (showMoveWord * 0.1f).ToString("F1") + " KM"; //Move 
            images[0].fillAmount = SingletonObj<InGameData>.instence.GetFillDistanceGauge(200f * disCount); //Distance

            texts[3].text = string.Format("{0:n0}", endlessScore);
            // Only one difficulty step is taken per frame. Traced: past 3,000,000 nextScore
            // becomes 10,000,000, past that 15,000,000, then 20,000,000 and so on, and each step
            // raises BossMaxCount by one.
            if (endlessScore > nextScore) //Level up
            {
                if (difficultyCount < 2)
                    difficultyCount++;
                nextScore += difficultyScore[difficultyCount];
                createEnemy.BossMaxCount++;
            }

            // The best-record badge is shown once per run, in the first frame the score beats the
            // stored best.
            if (!recordBestScore && endlessScore > bestScore) //Best Score
            {
                bestRecord.SetActive(true);
                recordBestScore = true;
            }

            if(showMoveWord >= changeDis)//Rune,Background change
            {
                changeDis += 5f;
                RandWorldInfo();
                createEnemy.SetMonsterSetting(0);
                EndlessLvUp();
                texts[5].text = disCount.ToString();
                SingletonObj<SoundSystem>.instence.PlayUISound("lvup");
            }

            // From 1,000,000 points the achievement check runs every frame until the score passes
            // 20,000,000. It never runs if GetEndlessAchive returned true in Awake.
            if (!achiveMentCheck && endlessScore >= 1000000) //AchieveMent
            {
                steamAchievement.CheckEndlessAchiveMent(endlessScore);
                if(endlessScore > 20000000)
                    achiveMentCheck = true;
            }
        }
    }

    /// <summary>
    /// 리듬 Level Up
    /// </summary>
    public void EndlessLvUp()
    {
        Singleton<GameData>.instence.infiniteModeLv++;
        disCount = Singleton<GameData>.instence.infiniteModeLv;
        // disCount is an int, so 600 / (100 + disCount) is integer division: the second value is 1
        // up to level 20, 2 from level 21 to 50 and 3 from level 51 to 100. The first value grows
        // by 5 per level.
        playController.SetEndlessSpeed(5 * disCount, 6 - (600 / (100 + disCount)));
        UnitLvEffect();
        characterManager.UnitAllLevelUp(disCount);
    }

    /// <summary>
    /// 리듬 Level up 이펙트 효과
    /// </summary>
    private void UnitLvEffect()
    {
        // Only ten effect objects exist, so at most the first ten units in playerZip get one. Each
        // effect is moved under its unit and centred on it.
        int size = characterManager.playerZip.Count < 10 ? characterManager.playerZip.Count : 10;
        for (int i = 0; i < size; i++)
        {
            enddlessEffects[i].transform.SetParent(characterManager.playerZip[i].transform);
            enddlessEffects[i].transform.localPosition = Vector3.zero;
            enddlessEffects[i].SetActive(true);
        }
    }

    /// <summary>
    /// MapInfoRule SetSetting
    /// </summary>
    private void SetMapRuleSetting(int num)
    {
        SingletonObj<InGameData>.instence.totalRatio *= 0.75f;
        SingletonObj<InGameData>.instence.ratioAddTime = Singleton<GameData>.instence.worldInfo[num].addRatioTimeValue;
        SingletonObj<InGameData>.instence.ratioAddvalue = Singleton<GameData>.instence.worldInfo[num].addRatio;
        SingletonObj<InGameData>.instence.penaltyTime = Singleton<GameData>.instence.worldInfo[num].createMonsterAddTime;
        SingletonObj<InGameData>.instence.mapKind = Singleton<GameData>.instence.worldInfo[num].filedIndex;
    }

    IEnumerator WaitTime()
    {
        //Steam Server Connection
        yield return null;
        float delay = 0;
        // The leaderboard requests go out one frame after OverGame, and the popup reads myScore
        // and steamUsers only after roughly two more seconds.
        Singleton<SteamLeaderBoard>.instence.GetUserScore();
        Singleton<SteamLeaderBoard>.instence.GetHighScore();
        while (delay <= 2)
        {
            delay += Time.deltaTime;
            yield return null;
        }
        cameraEffect.AllCameraEffectOff();
        createEnemy.AllDie();
        createEnemy.transform.parent.gameObject.SetActive(false);
        endlessRescue.gameObject.SetActive(false);
        characterManager.gameObject.SetActive(false);
        Singleton<GameData>.instence.unitNumber[0] = -1;
        if(Singleton<GameData>.instence.controlMode == (int)ControlMode.JOYSTICK)
            joyStick.SetActive(true);
        popup.SetEndlessResult(Singleton<GameData>.instence.myScore.score, score, (int)SingletonObj<InGameData>.instence.moveDistance, Singleton<GameData>.instence.myScore.rank);
    }

    int score;
    //Fade call Back function
    public void OverGame(bool check)
    {
        playGame = false;
        // Clearing playGame here and in InGameData stops this manager's Update before the final
        // score is read. steamUsers is emptied so the popup lists none of the previous entries.
        SingletonObj<InGameData>.instence.SetSideSpeedO(0);
        SingletonObj<InGameData>.instence.playGame = false;
        score = SingletonObj<InGameData>.instence.GetEndlessScore;
        Singleton<GameData>.instence.steamUsers.Clear();
        Singleton<SteamLeaderBoard>.instence.UpdateScore(score, 1); //Update Leader Board
        playController.gameObject.SetActive(false);
        fade.SetOn(true);
        StartCoroutine(WaitTime());
    }
}
