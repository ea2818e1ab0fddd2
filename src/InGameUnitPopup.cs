/*
 * Shows up to ten of the player's units in a popup, highest tier first. InGameUnitPopup copies
 * index and tier pairs from the unit manager's list, sorts them, and fills one InGameUnitInfoSlot
 * per unit with a tier background, a portrait and, for hero units, a skill level; leftover slots
 * are hidden. Awake must run before SetUnits, which relies on the cached list and hero count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InGameUnitInfoSlot : baseui
{
    [SerializeField]
    private _2dxFX_GrayScale _grayScale;
    protected override void Start()
    {
        base.Start();
    }


    public void SetUnitInfo(Sprite bg, Sprite unit, string skill)
    {
        images[0].sprite = bg;
        images[1].sprite = unit;
        texts[0].text = skill;
        if (!gameObject.activeSelf) gameObject.SetActive(true);
    }

    public void SetActiveState(bool deathCheck)
    {
        // A dead unit is greyed out and shows the third image as its marker.
        if (deathCheck)
        {
            _grayScale.enabled = true;
            images[2].gameObject.SetActive(true);
        }
        else
        {
            _grayScale.enabled = false;
            images[2].gameObject.SetActive(false);
        }
    }

}
public class InGameUnitPopup : baseui
{
    [SerializeField]
    private InGameUnitInfoSlot[] slots;
    [SerializeField]
    private Sprite[] bgImages;
    private int normalUnitSize;
    private int heroUnitSize;

    private List<PlayerBase> playerZip;
    Vector2Int[] tiers;
    private void Awake()
    {
        normalUnitSize = Singleton<DataManager>.instence.unitData.friendlyStat[1].playerStats.Count;
        heroUnitSize = Singleton<DataManager>.instence.unitData.friendlyStat[0].playerStats.Count;
        playerZip = SingletonObj<UnitManager>.instence.GetPlayerZip();
        tiers = new Vector2Int[10];
    }
    protected override void Start()
    {
        base.Start();
    }

    public void SetUnits()
    {
        // Only the first ten units in the list are taken, so the descending bubble sort orders
        // those ten alone.
        int size = playerZip.Count < 10 ? playerZip.Count : 10;
        for (int i = 0; i < size; i++)
        {
            tiers[i].x = playerZip[i].playerStat.playerIndex;
            tiers[i].y = playerZip[i].playerStat.myTier;
        }

        for(int i = 0; i < size; i++)
        {
            for(int j = 0; j < size - 1; j++)
            {
                if (tiers[j].y < tiers[j + 1].y)
                {
                    Vector2Int swap = tiers[j];
                    tiers[j] = tiers[j + 1];
                    tiers[j + 1] = swap;
                }
            }
        }
        
        for (int i = 0; i < 10; i++)
        {
            if (i < size)
            {
                int pictureIndex = tiers[i].x;
                // Indices of 1000 and up are placed after the hero portraits; e.g. with 8 heroes,
                // index 1003 becomes 11. The skill label appears only for indices below the hero
                // count.
                pictureIndex = pictureIndex < 1000 ? pictureIndex : pictureIndex - 1000 + heroUnitSize;
                int imageIndex = tiers[i].y;
                string skillLevel = pictureIndex < heroUnitSize ? "Skill Lv." + GetSkilleTier(imageIndex) : "";
                slots[i].SetUnitInfo(bgImages[imageIndex], pics[pictureIndex], skillLevel);
            }
            else
            {
                slots[i].gameObject.SetActive(false);
            }
        }
    }
    private string GetSkilleTier(int num)
    {
        // Maps tier to skill level: 0 or less gives 0, 1–2 gives 1, 3–4 gives 2, 5 gives 3, and 6
        // or more is returned unchanged.
        if (num < 1) num = 0; 
        else if (num < 3) num = 1;
        else if (num < 5) num = 2;
        else if (num < 6) num = 3;
        return num.ToString();
    }
}
