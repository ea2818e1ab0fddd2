/*
 * Spawns pooled rescuable units near the top of the play area on a timer that lengthens with the
 * number of players and the distance travelled. For clear conditions 10 and 11 it also spawns NPCs
 * at fixed distance steps. Each unit's tier is drawn from five weights taken from a table row
 * chosen by training level. Collecting a unit increments a clear-condition counter.
 */
using System;
using UnityEngine;

public class RescueManager : RescueBase
{
    public AnimatorOverrideController[] animatorOverrideControllers;
    [SerializeField] private Sprite[] tierSprites;

    private RescuePool rescuePool;
    private Vector3 pt;

    /// <summary>
    /// Five tier weights used by RandPattenValue, read once in Awake.
    /// </summary>
    private float[] unitRandValue;

    private float delay;    
    public float createTime;
    /// <summary>
    /// Stays 0 when there is no questWarInfo, which leaves NPC spawning off.
    /// </summary>
    private int clearType;
    private bool npcRescueOn;
    public bool playGame;
    private int randNum, randTier;

    private void Awake()
    {
        rescuePool = transform.GetChild(0).GetComponent<RescuePool>();
        unitRandValue = new float[5];

        for(int i = 0; i < 5; i++)
        {
            unitRandValue[i] = Singleton<DataManager>.instence.eTCData.rescueTierGraph[Singleton<DataManager>.instence.trainingData.GetCurrentTrainingLv(4),i];           
        }

        if(Singleton<GameData>.instence.questWarInfo != null)
        {
            clearType = Singleton<GameData>.instence.questWarInfo.clearCondition;
        }

        if (clearType == 10 || clearType == 11)
        {
            npcRescueOn = true;
        }

        playGame = true;
    }

    private void Start()
    {
        // Seconds between spawns: 2 + 3 per player + distance/300, e.g. 2 players at distance 600
        // give 2 + 6 + 2 = 10.
        createTime = 2 
            + characterManager.playerZip.Count * 3 
            + SingletonObj<InGameData>.instence.moveDistance / 300f;
    }

    private void Update()
    {
        if (playGame)
        {
            delay += Time.deltaTime;
            if(delay > createTime)
            {
                CreateRescueArmy(10f);
                delay = 0;
            }

            if (npcRescueOn)
            {
                if (clearType == 10)
                {
                    // Fires when the distance is in the last unit of each 50-unit step. Bumping
                    // moveDistance by one moves the remainder out of that window (e.g. 149.5
                    // becomes 150.5, remainder 0.5), so only one NPC spawns per step.
                    if (SingletonObj<InGameData>.instence.moveDistance % 50f > 49f)
                    {
                        CreateRescueNPC();
                        SingletonObj<InGameData>.instence.moveDistance++;
                    }
                }
                else if (clearType == 11)
                {
                    if(SingletonObj<InGameData>.instence.moveDistance % 300f > 299f)
                    {
                        CreateRescueNPC();
                        SingletonObj<InGameData>.instence.moveDistance++;
                    }
                }
            }
        }
    }

    public void CreateRescueArmy(float yPos = 10f)
    {
        RescuePlayer rescue = rescuePool.Pop_Rescue();

        if (rescue == null)
            return;

        pt.Set(UnityEngine.Random.Range(-5f, 5f), yPos, 0f);

        randNum = UnityEngine.Random.Range(1000, 1015);
        // randNum 1000–1014 becomes 0–14 to index the animator set.
        int value = randNum % 1000;

        randTier = RandPattenValue();
        // Caps the tier at 5 before it indexes the controller and sprite arrays.
        randTier = randTier > 5 ? 5 : randTier;

        // SetManager comes before SetInfo, which activates the unit, so a pickup always has a
        // manager to report to.
        rescue.SetManager(this);

        rescue.SetInfo(pt, randNum, randTier, Singleton<DataManager>.instence.animationZips[1].animatorOverrideControllers[value].animatorOverrideControllers[randTier], tierSprites[randTier]);

        // Recomputed after every spawn so the interval follows the current player count and
        // distance.
        createTime = 2 
            + characterManager.playerZip.Count * 3 
            + SingletonObj<InGameData>.instence.moveDistance / 300f;
    }

    private void CreateRescueNPC()
    {
        RescueNPC comeNPC = rescuePool.Pop_NPC();

        if (comeNPC == null)
            return;

        pt.Set(UnityEngine.Random.Range(-5f, 5f), 10f, 0f);

        if (clearType == 10)
        {
            // Type 10 picks controllers 0–5 and type 11 picks 6–7 from
            // animatorOverrideControllers.
            randNum = UnityEngine.Random.Range(0, 6);
        }
        else if (clearType == 11)
        {
            randNum = UnityEngine.Random.Range(6, 8);
        }

        comeNPC.SetInfo(pt, animatorOverrideControllers[randNum], clearType);
    }

    /// <summary>
    /// Weighted pick over the five tier weights. For example, weights {5,3,2,0,0} with a draw of 0
    /// to 10: a draw of 6.5 skips tier 0 (6.5 ≥ 5, leaving 1.5) and lands on tier 1. Zero weights
    /// are never chosen, and if nothing matches the result is 0.
    /// </summary>
    public int RandPattenValue()
    {
        float value = 0;
        float rand;
        int findType = 0;

        for (int i = 0; i< 5; i++)
        {
            value += unitRandValue[i];
        }

        rand = 0;
        findType = 0;
        rand = UnityEngine.Random.Range(0f, value);

        for (int i = 0; i < 5; i++)
        {
            if (unitRandValue[i] > 0)
            {
                if (rand < unitRandValue[i])
                {
                    findType = i;
                    break;
                }
                rand -= unitRandValue[i];
            }
        }

        return findType;
    }

    public override void GetArmy(int num, Vector3 pt, int tier)
    {
        base.GetArmy(num, pt, tier);
        // Counts each rescue in clearConditions slot 9 after the base handling.
        SingletonObj<InGameData>.instence.clearConditions[9]++;
    }
}
