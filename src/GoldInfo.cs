/*
 * Serializable pair of a gold type and a count; SetGoldInfo overwrites both, and the two getters
 * return them unchanged.
 */
using UnityEngine;

[System.Serializable]
public class GoldInfo
{
    public int goldType;
    public int goldCount;
    public GoldInfo(int type, int count)
    {
        goldType = type;
        goldCount = count;
    }

    public void SetGoldInfo(int type, int count)
    {
        goldType = type;
        goldCount = count;
    }

    public int GetMoneyType()
    {
        return goldType;
    }

    public int GetMoneyCount()
    {
        return goldCount;
    }
}
