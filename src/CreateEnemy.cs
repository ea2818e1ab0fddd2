/*
 * Spawns enemies over time from a weighted list and limits how many bosses are in play.
 * SetMonsterSetting fills ratioInfo from a world's monster list sorted by ratio. Each frame,
 * Update first returns the ratio of enemies that dropped below y −13, then calls RatioCalculation
 * whenever the timer passes createTime, and spawns growing penalty waves. RatioCalculation spends
 * InGameData.totalRatio to pick an enemy index for SpawnEnemy, which pops a pooled enemy, fills it
 * from GetEnemyStat and adds it to the EnemyManager list. Boss picks stay counted in bossRatios
 * and bossCount until OnCoolTime and BossCoolTime release them.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// RatioCalculation adds the same object to ratioInfo and bossRatios, so changes to coolTime and on
/// show in both lists.
/// </summary>
[System.Serializable]
public class UnitRatioInfo
{    
    public int ratio;
    public int index;
    public float coolTime;
    public bool bossType;
    /// <summary>
    /// Cleared when the entry is added to bossRatios and set again by OnCoolTime; BossCoolTime
    /// advances only entries with on set.
    /// </summary>
    public bool on;

    public UnitRatioInfo(int _ratio, int _index, float _coolTime, bool _bossType)
    {
        ratio = _ratio;
        index = _index;
        coolTime = _coolTime;
        bossType = _bossType;
        on = true;
    }

    /// <summary>
    /// Adds to the stored time instead of replacing it; BossCoolTime passes each frame's deltaTime.
    /// </summary>
    public void SetCoolTime(float _coolTime)
    {
        coolTime += _coolTime;
    }

    /// <summary>
    /// Zeroes the time and clears on before the entry leaves bossRatios.
    /// </summary>
    public void ResetCoolTime()
    {
        coolTime = 0;
        on = false;
    }

    public float GetCoolTime()
    {
        return coolTime;
    }
}

public class CreateEnemy : MonoBehaviour
{
    public EnemyPool enemyPool;

    public EnemyActionZip enemyActionZip;
    public EnemyAttackTypes attackTypesZip;

    EnemyManager enemyManager;

    /// <summary>
    /// Kept in ascending order of ratio, which RatioCalculation relies on.
    /// </summary>
    public List<UnitRatioInfo> ratioInfo;
    public List<UnitRatioInfo> bossRatios;

    /// <summary>
    /// Weighted boss count: indexes below 45 add 1 and the rest add 10. With bossMaxCount 4, a
    /// single boss with index 45 or higher blocks every further boss until OnCoolTime subtracts its
    /// 10.
    /// </summary>
    [SerializeField]
    int bossCount;

    [SerializeField]
    int bossMaxCount;

    /// <summary>
    /// Size of the enemy pool created in Start.
    /// </summary>
    int count;

    public GameObject[] spectialBossObjs;

    int maxEnemyIndex = 0;

    public int BossCount
    {
        get { return bossCount; }
        set { bossCount = value; }
    }

    public int BossMaxCount
    {
        get { return bossMaxCount; }
        set { bossMaxCount = value; }
    }

    private void Awake()
    {
        enemyManager = transform.parent.GetComponent<EnemyManager>();
        ratioInfo = new List<UnitRatioInfo>();
        bossRatios = new List<UnitRatioInfo>();

        playGame = true;

        bossKillQuestCheck = false;
    }

    /// <summary>
    /// Loads world 0's spawn list and a 45-enemy pool, then spawns an index 3 enemy at (0, −10, 0)
    /// that plays BeShot_1, with its sound slot 3 set to "x".
    /// </summary>
    private void Start() {
        SetMonsterSetting(0);
        count = 45;
        enemyPool.Enemy_Create(count);
        enemyZip = enemyManager.enemyZip;

        pt.Set(0, -10, 0);
        SpawnEnemy(3, pt);

        enemyZip[0].Ani().Play("BeShot_1");

        enemyZip[0].soundName[3] = "x";

        CharacterManager characterManager = Singleton<GlobalData>.instence.FindObjectScript<CharacterManager>("Characters");

        // Index 1000 is type 1, kind 0 in ActiveOnPlayer; it is placed 2.5 below pt, at (0, −12.5,
        // 0).
        characterManager.ActiveOnPlayer(1000, pt - Vector3.up * 2.5f);

        // The first roster unit with playerIndex 1000 or above has two sounds set to "x" and
        // breaks away. The break right after removal keeps the loop from running on the shifted
        // list.
        for (int i = 0; i < characterManager.playerZip.Count; i++)
        {
            if (characterManager.playerZip[i].playerStat.playerIndex >= 1000)
            {
                characterManager.playerZip[i].soundName[(int)SoundSet.Attack] = "x";
                characterManager.playerZip[i].soundName[(int)SoundSet.Effect] = "x";

                characterManager.playerZip[i].BreakawayArmy();

                characterManager.playerZip.Remove(characterManager.playerZip[i]);
                break;
            }
        }

        // All three branches set 45, so RatioCalculation passes over entries with an index above
        // 45.
        bossMaxCount = 4;
        if (Singleton<GameData>.instence.infiniteMode)
        {
            if (Singleton<GameData>.instence.unitNumber[0] == 20)
            {
                maxEnemyIndex = 45;
            }
            else
            {
                maxEnemyIndex = 45;
            }
        }
        else
        {
            maxEnemyIndex = 45;
        }
    }

    /// <summary>
    /// Each monster listed for world num becomes an entry with its table ratio, enemyIndex, boss
    /// flag and zero cool time. The sort is ascending by ratio, so ratios 5, 1, 3 end up as 1, 3,
    /// 5.
    /// </summary>
    public void SetMonsterSetting(int num) {
        ratioInfo.Clear();
        for (int i = 0; i < Singleton<GameData>.instence.worldInfo[num].enterMonsterNumber.Length; i++) {
            UnitRatioInfo unitRatioInfo = new UnitRatioInfo(
                Singleton<DataManager>.instence.unitData.enemyStat[Singleton<GameData>.instence.worldInfo[num].enterMonsterNumber[i]].ratio,
                Singleton<DataManager>.instence.unitData.enemyStat[Singleton<GameData>.instence.worldInfo[num].enterMonsterNumber[i]].enemyIndex,
                0, Singleton<DataManager>.instence.unitData.enemyStat[Singleton<GameData>.instence.worldInfo[num].enterMonsterNumber[i]].bossCheck);

            ratioInfo.Add(unitRatioInfo);
        }

        ratioInfo.Sort(
            delegate (UnitRatioInfo a, UnitRatioInfo b) {
                if (a.ratio > b.ratio) return 1;
                else if (a.ratio < b.ratio) return -1;
                else return 0;
            }
            );
    }

    /// <summary>
    /// ResetEnemy runs first, so ratio from enemies below the line is back in totalRatio before any
    /// pick.
    /// </summary>
    private void Update() {
        if(playGame)
        {
            ResetEnemy();

            delay += Time.deltaTime;
            ratioTime += Time.deltaTime;

            // The timer restarts whether or not an enemy gets picked.
            if (delay > SingletonObj<InGameData>.instence.createTime)
            {
                delay = 0;
                RatioCalculation();
            }

            // Every 5 seconds of play, InGameData.AddTimeRatio is called.
            if (ratioTime > 5)
            {
                SingletonObj<InGameData>.instence.AddTimeRatio();
                ratioTime = 0;
            }

            // Each penalty wave is one enemy larger than the last: the first spawns one index 3
            // enemy, the second two, and the third three, each at a random x in −5..5 and y in
            // 6..10.
            if (SingletonObj<InGameData>.instence.Penalty())
            {
                panaltyCount++;
                for (int i = 0; i < panaltyCount; i++)
                {
                    pt.Set(Random.Range(-5.0f, 5.0f), Random.Range(6f, 10f), 0);
                    SpawnEnemy(3, pt);
                }
            }

            BossCoolTime();
        }
    }

    public float ratioTime;

    float _time;
    int panaltyCount;

    /// <summary>
    /// Does nothing while totalRatio is negative. The first loop finds the last entry whose ratio
    /// is below totalRatio; with ratios 1, 3, 5, 8 and totalRatio 6, that is position 2. The second
    /// loop walks down from there, trying costlier entries before cheaper ones, and stops at the
    /// first entry picked.
    /// </summary>
    void RatioCalculation() {
        if (SingletonObj<InGameData>.instence.totalRatio >= 0) {
            for (int i = 0; i < ratioInfo.Count; i++)
            {
                if (ratioInfo[i].ratio >= SingletonObj<InGameData>.instence.totalRatio)
                {
                    break;
                }

                higherRatioNum = i;
            }

            for (int i = higherRatioNum; i >= 0; i--)
            {
                // Entries whose index is above maxEnemyIndex are passed over.
                if (ratioInfo[i].index <= maxEnemyIndex)
                {
                    // Random.Range(0, 101) returns 0 to 100, so the roll passes for 61 to 100,
                    // about 40 percent of the time; entries with ratio 1 always pass.
                    if (Random.Range(0, 101) > 60 || ratioInfo[i].ratio == 1)
                    {
                        bool moveOn = false;
                        
                        // A boss is taken only if its index is not in bossRatios and bossCount is
                        // under bossMaxCount. It is then added with 1 second of cool time and on
                        // cleared, so BossCoolTime skips it until OnCoolTime. A rejected boss sets
                        // moveOn, and the loop tries the next lower entry.
                        if(ratioInfo[i].bossType)
                        {
                            //bossCount이 보스 소환 수 
                            if (!BossCreateCheck(ratioInfo[i].index) && bossCount < bossMaxCount)
                            {
                                bossRatios.Add(ratioInfo[i]);

                                bossRatios[bossRatios.Count - 1].SetCoolTime(1);
                                bossRatios[bossRatios.Count - 1].on = false;

                                if (ratioInfo[i].index < 45)
                                {
                                    bossCount++;
                                }
                                else
                                {
                                    bossCount += 10;
                                }
                            }
                            else
                            {
                                moveOn = true;
                            }
                        }

                        // The pick's ratio is paid from totalRatio. This can go negative when
                        // position 0 is chosen with a ratio at or above the total; later calls
                        // then do nothing until totalRatio is raised again, as ResetEnemy does.
                        if (!moveOn)
                        {
                            SingletonObj<InGameData>.instence.totalRatio -= ratioInfo[i].ratio;
                            enemyNumber = ratioInfo[i].index;
                        }

                        if (enemyNumber != -1) { break; }
                    }
                }
            }

            pt.Set(Random.Range(-5.0f, 5.0f), Random.Range(6f, 10f), 0);

            if (enemyNumber != -1) {
                SingletonObj<InGameData>.instence.CreateTime();

                SpawnEnemy(enemyNumber, pt);

                // Index 13 spawns a second copy at a random x in −5..5 and adds one more to
                // bossCount.
                if (enemyNumber == 13)
                {
                    pt.Set(Random.Range(-3.0f, 3.0f) + Random.Range(-2, 3), Random.Range(6f, 10f), 0);
                    SpawnEnemy(enemyNumber, pt);

                    bossCount++;
                }
            }

            // Reset so the next call starts from position 0 with no pick.
            higherRatioNum = 0;
            enemyNumber = -1;
        }
    }

    /// <summary>
    /// True from the moment a boss is picked until BossCoolTime removes its entry.
    /// </summary>
    public bool BossCreateCheck(int bossIndex)
    {
        bool On = false;

        for (int i = 0; i < bossRatios.Count; i++)
        {
            if (bossRatios[i].index == bossIndex)
            {
                On = true;
                break;
            }
        }
        return On;
    }

    /// <summary>
    /// Only entries with on set advance. Past 60 seconds an entry is reset and removed, so that
    /// boss can be picked again; one added with 1 second leaves about 59 seconds after OnCoolTime
    /// turns it on.
    /// </summary>
    void BossCoolTime()
    {
        if (bossRatios.Count > 0)
        {
            for (int i = 0; i < bossRatios.Count; i++)
            {
                if (bossRatios[i].on)
                {
                    bossRatios[i].SetCoolTime(Time.deltaTime);

                    if(bossRatios[i].GetCoolTime() > 60f)
                    {
                        bossRatios[i].ResetCoolTime();
                        bossRatios.Remove(bossRatios[i]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Starts the cool time of the first matching entry and takes back its bossCount weight: 1
    /// below index 45 and 10 from 45 on, matching RatioCalculation. The weight is subtracted even
    /// when no entry matches.
    /// </summary>
    public void OnCoolTime(int bossRatioIndex)
    {
        for(int i = 0; i < bossRatios.Count; i++)
        {
            if(bossRatios[i].index == bossRatioIndex)
            {
                bossRatios[i].on = true;
                break;
            }
        }

        if(bossRatioIndex < 45)
        {
            bossCount -= 1;
        }
        else
        {
            bossCount -= 10;
        }
    }

    /// <summary>
    /// Pops a pooled enemy and applies its stats, animator, first action and attack set before
    /// activating it.
    /// </summary>
    public void SpawnEnemy(int num, Vector3 _pt) {
        Enemy enemy = enemyPool.Pop_Enemy();
        enemy.SetData(GetEnemyStat(num), _pt);
        enemy.SetAniController(enemyManager.runtimeAnimator[num]);
        enemyActionZip.NewEnemyAction(enemy, 0);
        enemy.attackZip = attackTypesZip;

        enemy.gameObject.SetActive(true);

        // Bosses are moved to y 5.5 whatever pt was. Index 45 also gets the first special object
        // attached at its origin.
        if(enemy.enemyStat.bossCheck)
        {
            if(num == 45)
            {
                spectialBossObjs[num - 45].transform.SetParent(enemy.transform);
                spectialBossObjs[num - 45].transform.localPosition = Vector3.zero;
                spectialBossObjs[num - 45].SetActive(true);
                enemy.AddObjs = spectialBossObjs[num - 45].transform;
            }

            Vector3 bossPt = enemy.transform.position;
            bossPt.y = 5.5f;

            enemy.transform.position = bossPt;

            // With quest data present, the first boss whose enemyIndex equals the quest's
            // clearNumber sends its stats to the in-game UI once per CreateEnemy, and the boss
            // sound plays for every boss.
            if (Singleton<GameData>.instence.questWarInfo != null)
            {
                if (!bossKillQuestCheck)
                {
                    if (Singleton<GameData>.instence.questWarInfo.clearNumber == enemy.enemyStat.enemyIndex)
                    {
                        Singleton<GlobalData>.instence.FindObjectScript<InGameUI>("Canvas").SetBossStat(enemy.enemyStat);
                        bossKillQuestCheck = true;
                    }
                }

                SingletonObj<SoundSystem>.instence.PlayEffectSound("boss", transform);
            }
        }

        // Four sound names are copied from the entry at num, so the sound table needs an entry for
        // each index that can spawn.
        for (int i = 0; i < 4; i++)
        {
            enemy.SetSoundName(i, Singleton<DataManager>.instence.enemySoundInfo.soundNameInfos[num].soundName[i]);
        }

        enemyManager.enemyZip.Add(enemy);
    }
    /// <summary>
    /// Same set-up as SpawnEnemy, plus SetBreeding, without boss placement or the quest check; the
    /// boss sound plays for any boss.
    /// </summary>
    public void SlimeEnemy(int num, Vector3 _pt) {
        Enemy enemy = enemyPool.Pop_Enemy();
        enemy.SetData(GetEnemyStat(num), _pt);
        enemy.SetAniController(enemyManager.runtimeAnimator[num]);
        enemyActionZip.NewEnemyAction(enemy, 0);
        enemy.attackZip = attackTypesZip;

        enemy.SetBreeding();

        enemy.gameObject.SetActive(true);

        if (enemy.enemyStat.bossCheck) { SingletonObj<SoundSystem>.instence.PlayEffectSound("boss", transform); }

        for (int i = 0; i < 4; i++)
        {
            enemy.SetSoundName(i, Singleton<DataManager>.instence.enemySoundInfo.soundNameInfos[num].soundName[i]);
        }

        enemyManager.enemyZip.Add(enemy);
    }

    /// <summary>
    /// Builds a fresh stat block from enemy table entry num.
    /// </summary>
    EnemyStat GetEnemyStat(int num)
    {
        EnemyStat eStat = new EnemyStat();

        eStat.enemyIndex = Singleton<DataManager>.instence.unitData.enemyStat[num].enemyIndex;
        eStat.enemyType = Singleton<DataManager>.instence.unitData.enemyStat[num].enemyType;
        eStat.bossCheck = Singleton<DataManager>.instence.unitData.enemyStat[num].bossCheck;
        eStat.hp = Singleton<DataManager>.instence.unitData.enemyStat[num].hp;

        // Difficulty 1 halves hp and 3 doubles it, so base 100 becomes 50 or 200; other values
        // leave it unchanged.
        if (Singleton<GameData>.instence.difficultNum == 1)
        {
            eStat.hp *= 0.5f;
        }

        if (Singleton<GameData>.instence.difficultNum == 3)
        {
            eStat.hp *= 2f;
        }

        eStat.ratio = Singleton<DataManager>.instence.unitData.enemyStat[num].ratio;
        eStat.flyUse = Singleton<DataManager>.instence.unitData.enemyStat[num].flyUse;
        eStat.moveType = Singleton<DataManager>.instence.unitData.enemyStat[num].moveType;
        eStat.sideSpeed = Singleton<DataManager>.instence.unitData.enemyStat[num].sideSpeed;
        eStat.sideRange = Singleton<DataManager>.instence.unitData.enemyStat[num].sideRange;
        eStat.forwardSpeed = Singleton<DataManager>.instence.unitData.enemyStat[num].forwardSpeed;
        eStat.attackDelay = Singleton<DataManager>.instence.unitData.enemyStat[num].attackDelay;
        eStat.attackKind = Singleton<DataManager>.instence.unitData.enemyStat[num].attackKind;
        eStat.bulletImageType = Singleton<DataManager>.instence.unitData.enemyStat[num].bulletImageType;
        eStat.bulletLength = Singleton<DataManager>.instence.unitData.enemyStat[num].bulletLength;
        eStat.bulletSpeed = Singleton<DataManager>.instence.unitData.enemyStat[num].bulletSpeed;
        eStat.bulletEffectImageDestroy = Singleton<DataManager>.instence.unitData.enemyStat[num].bulletEffectImageDestroy;
        eStat.bulletEffectImageDamage = Singleton<DataManager>.instence.unitData.enemyStat[num].bulletEffectImageDamage;

        // Copied into new three-entry arrays, so the enemy does not share the table's arrays.
        eStat.attackType = new int[3];
        eStat.attackType[0] = Singleton<DataManager>.instence.unitData.enemyStat[num].attackType[0];
        eStat.attackType[1] = Singleton<DataManager>.instence.unitData.enemyStat[num].attackType[1];
        eStat.attackType[2] = Singleton<DataManager>.instence.unitData.enemyStat[num].attackType[2];

        eStat.attackOp = new int[3];
        eStat.attackOp[0] = Singleton<DataManager>.instence.unitData.enemyStat[num].attackOp[0];
        eStat.attackOp[1] = Singleton<DataManager>.instence.unitData.enemyStat[num].attackOp[1];
        eStat.attackOp[2] = Singleton<DataManager>.instence.unitData.enemyStat[num].attackOp[2];

        eStat.shieldType = Singleton<DataManager>.instence.unitData.enemyStat[num].shieldType;
        // Reward grows 1 percent per level of training entry 8 and is truncated: base 50 at level
        // 7 gives 53.5, stored as 53.
        eStat.reward = (int)(Singleton<DataManager>.instence.unitData.enemyStat[num].reward *
            (1 + Singleton<DataManager>.instence.trainingData.GetCurrentTrainingLv(8) * 0.01f));
        eStat.item = Singleton<DataManager>.instence.unitData.enemyStat[num].item;

        eStat.colSize = Singleton<DataManager>.instence.unitData.enemyStat[num].colSize;

        return eStat;
    }

    /// <summary>
    /// Enemies below y −13 that are not yet dead return their ratio to totalRatio and are set to
    /// state −5. Index 16 also starts its boss cool time through OnCoolTime.
    /// </summary>
    void ResetEnemy() {
        if (enemyManager.enemyZip.Count != 0) {
            for (int i = 0; i < enemyManager.enemyZip.Count; i++) {
                if (enemyManager.enemyZip[i].MyPosition().y < -13) {
                    if (!enemyManager.enemyZip[i].GetDie()) {
                        if (enemyManager.enemyZip[i].enemyStat.enemyIndex == 16) { OnCoolTime(enemyManager.enemyZip[i].enemyStat.enemyIndex); }

                        SingletonObj<InGameData>.instence.totalRatio += enemyManager.enemyZip[i].enemyStat.ratio;
                        enemyManager.enemyZip[i].SetState(-5);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Unlike ResetEnemy, returns no ratio to totalRatio.
    /// </summary>
    public void AllDie()
    {
        if (enemyManager.enemyZip.Count != 0) {
            for (int i = 0; i < enemyManager.enemyZip.Count; i++) {
                if (!enemyManager.enemyZip[i].GetDie()) { enemyManager.enemyZip[i].SetState(-5); }
            }
        }
    }

    /// <summary>
    /// None and MirrorAttack give 0; Straight, target, StraightPiercing, Way3 and Way5 give 1;
    /// Breath and FireRoad give 2; Rush and PiercingRush give 3. Any other value gives −1.
    /// </summary>
    int SetAttackTypes(int attackTypeNum)
    {
        int attackType = -1;

        switch ((EnemyAttackType)attackTypeNum)
        {
            case EnemyAttackType.None:
                attackType = 0;
                break;
            case EnemyAttackType.Straight:
                attackType = 1;
                break;
            case EnemyAttackType.target:
                attackType = 1;
                break;
            case EnemyAttackType.StraightPiercing:
                attackType = 1;
                break;
            case EnemyAttackType.Way3:
                attackType = 1;
                break;
            case EnemyAttackType.Way5:
                attackType = 1;
                break;
            case EnemyAttackType.Breath:
                attackType = 2;
                break;
            case EnemyAttackType.FireRoad:
                attackType = 2;
                break;
            case EnemyAttackType.Rush:
                attackType = 3;
                break;
            case EnemyAttackType.PiercingRush:
                attackType = 3;
                break;
            case EnemyAttackType.MirrorAttack:
                attackType = 0;
                break;
        }

        return attackType;
    }

    /// <summary>
    /// −1 means no pick; RatioCalculation sets it back to −1 at the end of each call.
    /// </summary>
    private int enemyNumber = -1;
    private float delay;
    /// <summary>
    /// Scratch position reused for every spawn.
    /// </summary>
    private Vector3 pt;
    public List<EnemyBase> enemyZip;

    /// <summary>
    /// While false, Update does nothing.
    /// </summary>
    public bool playGame;

    int higherRatioNum = 0;
    /// <summary>
    /// Set once the quest boss's stats reach the UI, so that happens only once.
    /// </summary>
    bool bossKillQuestCheck;

    /// <summary>
    /// Only takes the enemy out of the EnemyManager list; nothing else is done to it here.
    /// </summary>
    public void RemoveEnemy(EnemyBase enemy) {
        enemyManager.enemyZip.Remove(enemy);
    }
}
