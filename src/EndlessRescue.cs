/*
 * Spawns rescuable units at timed intervals during endless mode. Each spawn reruns a weighted draw
 * over one slot per unit type, normal units first and heroes after. The weights come from the
 * endless rescue rate table, by row (0 for normal units, 1 for heroes) and by tier. Party members
 * feed the draw: units in playerZip below tier 5 set both the weight and a remembered tier, and
 * units at tier 5 get weight zero. The drawn slot becomes a player index, animator and tier sprite
 * on a pooled RescuePlayer, and the interval grows with party size and distance.
 */
using System.Collections.Generic;
using UnityEngine;

public class EndlessRescueInfo
{
    public int tier;
    public int createValue;
}


/// <summary>
/// 무한 결사대 담당 
/// </summary>
public class EndlessRescue : RescueBase
{
    [SerializeField]
    private UnitManager unitManager;
    [SerializeField]
    private Sprite[] tierSprites;

    private RescuePool rescuePool;
    private Vector3 pt;
    [SerializeField]
    private float delay;
    public float createTime;
    public bool playGame;

    //Rescue data
    private int[,] endlessRescueRateValue; //endless Mode 가중치 값
    
    private int[] rescueChanceValues;
    private int[] rescueTiers;
    //PlayZip
    public List<PlayerBase> playerZip;

    private int normalUnitSize;
    private int heroUnitSize;

    private void Awake()
    {
        playerZip = unitManager.GetPlayerZip();
        rescuePool = transform.GetChild(0).GetComponent<RescuePool>();
        endlessRescueRateValue = Singleton<DataManager>.instence.eTCData.endlessRescueRateValue;
        normalUnitSize = Singleton<DataManager>.instence.unitData.friendlyStat[1].playerStats.Count;
        heroUnitSize = Singleton<DataManager>.instence.unitData.friendlyStat[0].playerStats.Count;
        // Both arrays are indexed by slot: 0 to normalUnitSize - 1 are normal units, and heroes
        // follow from normalUnitSize.
        rescueChanceValues = new int[normalUnitSize + heroUnitSize];
        rescueTiers = new int[normalUnitSize + heroUnitSize];
        playGame = true;
    }

    private void Start()
    {
        // Worked example: 4 units and a distance of 200 give 6 + (6 + 2) × 0.175 = 7.4 seconds
        // between spawns.
        createTime = 6f + ((characterManager.playerZip.Count * 1.5f) + (SingletonObj<InGameData>.instence.moveDistance/ 100f)) * 0.175f;
    }

    private void Update()
    {
        if(playGame)
        {
            // delay is serialized, so its inspector value sets how soon the first spawn comes.
            delay += Time.deltaTime;
            if(delay > createTime)
            {
                CreateRescueArmy(10);
                delay = 0;
            }
        }
    }

    public void CreateRescueArmy(float yPos = 10f)
    {
        RescuePlayer rescue = rescuePool.Pop_Rescue();
        if(rescue == null)
        {
            return;
        }    
        pt.Set(Random.Range(-5f, 5f), yPos, 0);
        bool ishero;
        CalculationRescueValue();
        // unitIndex is -1 when all chances are zero: there is no unit left to rescue.
        if(unitIndex < 0)
        {
            return;
        }
        // Player indices of 1000 and above are normal units. With normalUnitSize 20, slot 5
        // becomes index 1005 with animator set 1, and slot 23 becomes hero 3 with animator set 0
        // and a tier sprite 6 places further on.
        ishero = unitIndex < normalUnitSize ? false : true;
        int userType = ishero == false ? 1 : 0;
        int number = ishero == true ? unitIndex - normalUnitSize : unitIndex;
        int index = ishero == true ? unitIndex - normalUnitSize : unitIndex + 1000;
        if (unitTier > 5) unitTier = 5;
        rescue.SetManager(this);
        rescue.SetInfo(pt, index, unitTier, Singleton<DataManager>.instence.animationZips[userType].animatorOverrideControllers[number].animatorOverrideControllers[unitTier], tierSprites[unitTier + (ishero == true ? 6 : 0)]);
        createTime = 6f + ((characterManager.playerZip.Count * 1.5f) + (SingletonObj<InGameData>.instence.moveDistance / 100f)) * 0.175f;
    }

    public int GetNotPartyUnit(int type) // type ==0 / Hero , type ==1// Warrior
    {
        // Counts party members of the requested kind by index (below 1000 for heroes, 1000 and up
        // otherwise) and returns how many units of that kind are not in the party.
        int useDataSize = playerZip.Count;
        int partyCount = 0;
        for (int i = 0; i < useDataSize; i++)
        {
            if (type == UnitType.HERO)
            {
                if (playerZip[i].playerStat.playerIndex < 1000) //Party Number
                {
                    partyCount++;
                }
            }
            else
            {
                if (playerZip[i].playerStat.playerIndex >= 1000) //Party Number
                {
                    partyCount++;
                }
            }
        }

        return Singleton<DataManager>.instence.unitData.friendlyStat[type].playerStats.Count - partyCount;
    }

    /// <summary>
    /// 유닛 마다 구출 확룰 차이.
    /// </summary>
    public void SetUnitRescueChance()
    {
        int dataSize = normalUnitSize + heroUnitSize;
        int size;
        // rescueTiers is never reset here, so each slot keeps the highest tier below 5 that any
        // party member of that unit has reached across calls.
        for(int i = 0; i < playerZip.Count; i++)
        {
            int n = playerZip[i].playerStat.playerIndex;
            if (playerZip[i].playerStat.myTier < 5)
            {
                if (n >= 1000)
                {
                    int t = rescueTiers[n % 1000];
                    rescueTiers[n % 1000] = t < playerZip[i].playerStat.myTier ? playerZip[i].playerStat.myTier : t;
                }
                else
                {
                    int t = rescueTiers[normalUnitSize + n];
                    rescueTiers[normalUnitSize + n] = t < playerZip[i].playerStat.myTier ? playerZip[i].playerStat.myTier : t;
                }
            }              
        }

        // Every slot first gets the table weight for its remembered tier, so a unit that was never
        // in the party uses its tier-0 weight.
        for(int i = 0; i < dataSize; i++)
        {
            if(i < normalUnitSize) //normal Unit
            {
                rescueChanceValues[i] = endlessRescueRateValue[0, rescueTiers[i]];
            }
            else
            {
                rescueChanceValues[i] = endlessRescueRateValue[1, rescueTiers[i]];
            }
        }

        //Hero DLC 확인.
        {
            size = heroUnitSize - normalUnitSize;
            for (int i = 0; i < size; i++)
            {
                if (!Singleton<GameData>.instence.DLCMode[i])
                {
                    rescueChanceValues[normalUnitSize + 15 + i] = 0;
                }
            }
        }

        // Party members then override their slot: below tier 5 they use the weight at their
        // current tier, and at tier 5 the weight is 0, so a maxed unit is never drawn. When two
        // members share a unit, the later one in playerZip decides.
        for (int i = 0; i < playerZip.Count; i++)
        {
            int n = playerZip[i].playerStat.playerIndex;
            if(playerZip[i].playerStat.myTier < 5)
            {
                if (n >= 1000)
                {
                    rescueChanceValues[n % 1000] = endlessRescueRateValue[0, playerZip[i].playerStat.myTier];
                }
                else
                {
                    rescueChanceValues[normalUnitSize + n] = endlessRescueRateValue[1, playerZip[i].playerStat.myTier];
                }
            }
            else
            {
                if (n >= 1000)
                {
                    rescueChanceValues[n % 1000] = 0;
                }
                else
                {
                    rescueChanceValues[normalUnitSize + n] = 0;
                }
            }
        }
    }

    /// <summary>
    /// 유닛들의 구출 확룰 계산.
    /// </summary>
    public void CalculationRescueValue()
    {
        SetUnitRescueChance();
        int sum = 0;
        int size = rescueChanceValues.Length;
        //Sum
        for(int i = 0; i < size; i++)
        {
            sum += rescueChanceValues[i];
        }
        //Calculation Index
        int r = Random.Range(0, sum);
        unitIndex = -1;
        unitTier = 0;
        //Unit choice
        for(int i  = 0; i < size; i++)
        {
            if (r < rescueChanceValues[i])
            {
                unitTier = FindValueToTier(rescueChanceValues[i], i);//Find Tier
                unitIndex = i;
                break;
            }
            r -= rescueChanceValues[i];
        }
        
    }

    /// <summary>
    /// Returns the first tier from 0 to 4 whose table weight in the unit's row equals n, or 0 if
    /// none does. When two tiers share a weight the lower one wins, so weights 50, 30, 30 map 30 to
    /// tier 1.
    /// </summary>
    private int FindValueToTier(int n, int i)
    {
        int tier = 0;
        if (i < normalUnitSize)
        {
            for (int x = 0; x < 5; x++)
            {
                if (endlessRescueRateValue[0, x] == n)
                {
                    tier = x;
                    break;
                }
            }
        }
        else
        {
            for (int x = 0; x < 5; x++)
            {
                if (endlessRescueRateValue[1, x] == n)
                {
                    tier = x;
                    break;
                }
            }
        }
        return tier;
    }
}
