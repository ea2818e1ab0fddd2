/*
 * Hero collection popup. It builds one slot per friendly hero and, when asked, shows a details
 * panel with that hero's large image, name, weapon, armor, attack text and skill text. The pics
 * array holds the slot icons in its first heroDataSize entries and the detail images in the next
 * heroDataSize entries. SetCollection rebuilds the slots each time the popup opens, so ownership
 * changes show up.
 */
using UnityEngine;

public class HeroCollectionPopup : baseui
{
    [SerializeField]
    private GameObject heroInfo;

    private int heroDataSize;

    protected override void SetLanguage()
    {
        base.SetLanguage();
        texts[0].text = Singleton<GlobalData>.instence.uiWord[2];
    }

    protected override void Start()
    {
        base.Start();
        // heroDataSize must be set before SetCollection runs, because it sets the loop count and
        // the offset into pics.
        heroDataSize = Singleton<DataManager>.instence.unitData.friendlyStat[0].playerStats.Count;
        CreateScrollView(SCROLLTYPE.vritical_scroll, gameObject, heroDataSize, 5, 10, 10, 10);
        SetCollection();
    }
    protected override void ButtonFuntion(string btnname, string tagname)
    {
        base.ButtonFuntion(btnname, tagname);
        switch (btnname)
        {
            case "OkBtn":
                heroInfo.SetActive(false);
                break;
        }
    }


    public void ShowHeroInfo(int heroNum)
    {
        heroInfo.SetActive(true);
        // Detail images sit one block after the icons. For example, with 22 heroes, hero 3 uses
        // pics[25].
        images[0].sprite = pics[heroNum + heroDataSize];
        texts[1].text = Singleton<GlobalData>.instence.heroWord[heroNum];

        texts[2].text = Singleton<GlobalData>.instence.itemWeaponWord[heroNum];

        texts[3].text = Singleton<GlobalData>.instence.itemArmorWord[
            Singleton<DataManager>.instence.unitData.friendlyStat[0].playerStats[heroNum].useAbleDefItemIndex%1000];
        texts[4].text = Singleton<GlobalData>.instence.attackExplanation[heroNum];
        texts[5].text = Singleton<GlobalData>.instence.skillExplanation[heroNum];
    }

    public override void SetOpenPopUp()
    {
        base.SetOpenPopUp();
        SetCollection();
        if (Singleton<GameData>.instence.controlMode == (int)ControlMode.JOYSTICK)
        {
            SingletonObj<JoyStick>.instence.SetScroll(scrollcontent);
        }
    }

    public override void SetClosePopUp(int state= 0)
    {
        base.SetClosePopUp(state);
    }
    /// <summary>
    /// 컬렉션을 보여주는 함수
    /// </summary>
    private void SetCollection()
    {
        ClearScollSlot();
        for (int i = 0; i < heroDataSize; i++)
        {
            AddScrollSlot();
            HeroCollectionList list = scrollslots[i].GetComponent<HeroCollectionList>();
            list.SetHeroCollectionInfo(pics[i], i, SingletonObj<UserData>.instence.unitInfos[i].ownCheck);
            list.HeroCollectionPopup = this;
        }

        TempPosition(15, 16);
        TempPosition(20, 21);
    }
}
