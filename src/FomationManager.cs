/*
 * Keeps formation data taken from a FomationInfo asset and trims an army. Awake copies each
 * entry's element array into fomationPts; the arrays are reference types, so the list shares them
 * with the asset. BuubleSort orders units by bullet length and, when there are more than 10,
 * removes one unit.
 */
using System.Collections.Generic;
using UnityEngine;
public class FomationManager : MonoBehaviour
{
    public FomationInfo fomationInfo;
    public List<FomationElement[]> fomationPts;
    private void Awake()
    {
        fomationPts = new List<FomationElement[]>();
        for (int i = 0; i < fomationInfo.fomationDatas.Length; i++)
        {
            fomationPts.Add(fomationInfo.fomationDatas[i].fomationDatas);
        }
    }

    /// <summary>
    /// 버블 소트로 정렬
    /// </summary>
    public void BuubleSort(List<PlayerBase> playerBases)
    {
        // This does n passes of n-1 neighbour comparisons, which sorts ascending by bulletLength.
        // Only strictly greater values swap, so units with equal range keep their order.
        for (int i = 0; i < playerBases.Count; i++)
        {
            for (int j = 0; j < playerBases.Count - 1; j++)
            {
                if (playerBases[j].playerStat.bulletLength > playerBases[j + 1].playerStat.bulletLength)
                {
                    PlayerBase tmp = playerBases[j];
                    playerBases[j] = playerBases[j + 1];
                    playerBases[j + 1] = tmp;
                }
            }
        }
        int heroTier = -1;
        int index = -1;


        // Above 10 units, one is dropped: the lowest myTier among units with playerIndex of 1000
        // or more, and if there are none, the lowest tier among the rest. The strict < keeps the
        // first one found, which after the sort is the shorter-ranged one. For example, with 11
        // units where indices 1002 and 1005 have tiers 3 and 1, unit 1005 is removed.
        if (playerBases.Count > 10)
        {
            for (int i = 0; i < playerBases.Count; i++)
            {
                if (playerBases[i].playerStat.playerIndex >= 1000)
                {
                    if (playerBases[i].playerStat.myTier < heroTier || heroTier == -1)
                    {
                        heroTier = playerBases[i].playerStat.myTier;
                        index = i;
                    }
                }
            }
            if(index == -1)
            {
                for (int i = 0; i < playerBases.Count; i++)
                {
                    if (playerBases[i].playerStat.playerIndex < 1000)
                    {
                        if (playerBases[i].playerStat.myTier < heroTier || heroTier == -1)
                        {
                            heroTier = playerBases[i].playerStat.myTier;
                            index = i;
                        }
                    }
                }
            }

            if (heroTier != -1 && index != -1)
            {
                // BreakawayArmy is called on the unit before it is taken out of the list.
                playerBases[index].BreakawayArmy();
                playerBases.Remove(playerBases[index]);
            }
        }
    }

}
