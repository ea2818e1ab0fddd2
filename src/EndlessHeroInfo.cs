/*
 * Fills a hero detail popup with the hero's portrait, name, weapon, armor, attack and skill text,
 * after opening or closing the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndlessHeroInfo : baseui {

    int heroDataSize;

    protected override void Start()
    {
        base.Start();
        heroDataSize = Singleton<DataManager>.instence.unitData.friendlyStat[0].playerStats.Count;
    }

    public void ShowHeroInfo(int heroNum, bool isShow)
    {
        if(isShow)
        {
            SetOpenPopUp();
        }
        else
        {
            SetClosePopUp(0);
        }
        
        // Hero portraits sit after heroDataSize other sprites in pics, so with 10 entries hero 2
        // uses pics[12]. heroDataSize is only set in Start. The armor text takes the item index
        // modulo 1000, so 1003 reads entry 3.
        images[0].sprite = pics[heroNum + heroDataSize];
        texts[0].text = Singleton<GlobalData>.instence.heroWord[heroNum];
        texts[1].text = Singleton<GlobalData>.instence.itemWeaponWord[heroNum];
        texts[2].text = Singleton<GlobalData>.instence.itemArmorWord[Singleton<DataManager>.instence.unitData.friendlyStat[0].playerStats[heroNum].useAbleDefItemIndex % 1000];
        texts[3].text = Singleton<GlobalData>.instence.attackExplanation[heroNum];
        texts[4].text = Singleton<GlobalData>.instence.skillExplanation[heroNum];
    }

}
