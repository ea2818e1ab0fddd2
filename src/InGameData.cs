/*
 * Tracks one run's progress in a scene singleton: Update advances moveDistance by scrollSpeed each
 * frame and writes it into clearConditions, then rerolls the monster spawn interval. Booster,
 * blizzard and penalty methods change the speeds or tick timers that other gameplay code calls.
 * The endless score is derived from distance plus itemScore.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InGameData : SingletonObj<InGameData> {
    public float scrollSpeed;
    public float moveDistance;
    public float totalRatio;

    public float ratioAddvalue;
    public float sideSpeed;
    public float createTime;
    public float dashPlayerMove;

    public float ratioAddTime;
    public float penaltyTime;
    float delay;
    float penaltyDelay;
    public int mapKind;

    public int[] clearConditions;

    public bool playGame;
    bool fastCheck;

    public int gold;
    public List<int> getItemNumber;

    public CallBack.CallBackSetBool CheckBoolFunc;

    private void Awake() {
        dashPlayerMove = 1;
        clearConditions = new int[13];
        getItemNumber = new List<int>();
        itemScore = 0;
        // fastMoveOn is read only once, here; if it is on, SetBooster leaves the speeds unchanged
        // for this run.
        fastCheck = Singleton<GameData>.instence.fastMoveOn;
        playGame = true;
    }

    void Start() {
        
    }

    void Update() {
        if (playGame) {
            moveDistance += Time.deltaTime * scrollSpeed;
            clearConditions[1] = (int)moveDistance;
            // Slot 1 holds whole distance and slot 12 holds distance in hundreds, both truncated;
            // 257.8 gives 257 and 2.
            clearConditions[12] = (int)(moveDistance * 0.01f);
            CreateTime();
        }
    }
    public void AddTimeRatio() {
        totalRatio += ratioAddTime;
    }
    public void CreateTime() {
        // The lower bound of the random factor falls as distance grows and stops at 0.2 once
        // distance reaches 1000; at distance 500, addScore is 30, so createTime =
        // Random.Range(0.5, 1.0) × worldInfo[0].startCreateMonsterTime.
        float addScore = moveDistance * 0.06f;
        if(addScore > 60) {
            addScore = 60;
        }
        createTime = Random.Range((80 - addScore) * 0.01f, 1.0f)* Singleton<GameData>.instence.worldInfo[0].startCreateMonsterTime;
    }
    public void AddKillRatio(float ratio) {
        totalRatio += ratio * ratioAddvalue;
    }

    /// <summary>
    /// Meant to be called every frame; it returns true once each time penaltyDelay passes
    /// penaltyTime, then restarts from 0 and drops any overshoot.
    /// </summary>
    public bool Penalty() {
        bool check = false;
        penaltyDelay += Time.deltaTime;
        if (penaltyDelay > penaltyTime) {
            penaltyDelay = 0;
            check = true;
        }
        return check;
    }

    public void SetBooster( int speed) {
        if (!fastCheck) {
            scrollSpeed = speed;
            dashPlayerMove = (speed == 2) ? 1f : 0.5f;
        }
    }
    int blizzardMonsterCount;
    /// <summary>
    /// Counts the blizzard monsters currently active; side speed is halved and the camera effect is
    /// shown while the count is positive, and both revert when the count reaches zero or below.
    /// </summary>
    public void SetSideSpeedO(int multValue) {
        blizzardMonsterCount += multValue;
        if(blizzardMonsterCount > 0) {
            sideSpeed = 0.5f;
            CameraEffect.instence.SetBlizzadrdEffect(true);
            return;
        }
        if (blizzardMonsterCount <= 0) {
            CameraEffect.instence.SetBlizzadrdEffect(false);
            sideSpeed = 1f;
        }
    }

    public float GetFillDistanceGauge(float dis) {
        // Fraction of dis covered; when dis is 0, float division gives infinity or NaN instead of
        // throwing.
        return moveDistance / dis;
    }
    public int itemScore;

    public int GetEndlessScore {
        get {
            // Distance is scaled by 100 before rounding; for example, 12.3 gives 1230, plus
            // itemScore.
            return Mathf.RoundToInt(moveDistance * 100) + itemScore;
        }
    }
}
