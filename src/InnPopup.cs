/*
 * Drives the inn popup: an event talk, a paid inn rest or free outside rest that grants party
 * experience, a quest hand-out, and an equipment screen for each owned unit. SetInnState chooses
 * inn or outside and sets useInn, restPrice and _exp, which SetOpenPopUp, the Rest button and the
 * rest callback then read. A visit runs SetOpenPopUp, OK presses through the talk, Rest, the
 * animation callback CallbackAniBeforeFunctionRest, and a closing OK that records the visit in
 * villageTalk. The equipment side keeps currentUnit, redraws through ChangeItem, ShowMyUseableItem
 * and SetUnitStat, and takes selections from MyItemSlot toggles through SetWearItem and Wear.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InnPopup : baseui
{
    public GameObject[] contents;
    public GameObject exp;
    public MyItemSlot[] myItemSlot;

    
    /// <summary>
    /// Index into userInfo.myOwnUnit, not a unit number; UnitArrow keeps it between 0 and Count -
    /// 1.
    /// </summary>
    private int currentUnit = 0;
    /// <summary>
    /// Gold charged by Rest: 10 per owned unit at the inn and 0 outside, set by SetInnState.
    /// </summary>
    private int restPrice;
    /// <summary>
    /// Experience passed to GetMyOwnCharExp on rest: 201 to 400 at the inn, -5 to -10 outside,
    /// rolled again on every SetInnState call.
    /// </summary>
    private float _exp;
    /// <summary>
    /// Saved under the "useRest" key whenever it changes and reloaded in Start; Rest sets it, while
    /// the closing OK and SetOpenPopUp (when villageTalk[0] is false) clear it.
    /// </summary>
    internal bool useRest = false;
    public GameObject tierEffect;
    public GetQuest getQuest;
    public PartyLvUp partyLvUp;
    WorldManager worldManager;

    string[] npcVoiceName;

    [SerializeField]
    Animator tierEffectAni;
    /// <summary>
    /// True for the paid inn, false for the free outside rest; it chooses sprites, voice lines,
    /// event ranges and whether a quest is offered.
    /// </summary>
    bool useInn = false;
    MyItemSlot myItem;
    public RectTransform wearObj;

    /// <summary>
    /// Once true, OK stops offering quests and closes the talk instead; nothing in this class sets
    /// it back to false.
    /// </summary>
    bool questOn = false;

    /// <summary>
    /// Lets the quest condition counter in OK advance only once per instance.
    /// </summary>
    bool visitInn = false;

    public ObjActiveOff aniImage;

    protected override void SetLanguage()
    {
        texts[3].text = Singleton<GlobalData>.instence.uiWord[37];
        texts[5].text = Singleton<GlobalData>.instence.uiWord[38];
        texts[6].text = Singleton<GlobalData>.instence.uiWord[38];
        texts[12].text = Singleton<GlobalData>.instence.uiWord[39];
    }

    protected override void Start()
    {
        base.Start();
        // Restores useRest only when the key exists; otherwise the initializer's false stays.
        if (BaseSave.FileExist("useRest"))
        {
            useRest = BaseSave.LoadBinary<bool>("useRest");
        }
        worldManager = Singleton<GlobalData>.instence.FindObjectScript<WorldManager>("WorldManager");

        // One slot is created per owned item, and slots are filled only for items whose disUse is
        // false.
        CreateScrollView(SCROLLTYPE.vritical_scroll, gameObject, SingletonObj<UserData>.instence.myItems.Count, 5, 5,5,10);

        for (int x = 0; x < SingletonObj<UserData>.instence.myItems.Count; x++)
        {
            if (!SingletonObj<UserData>.instence.myItems[x].disUse)
            {
                int _index = SingletonObj<UserData>.instence.myItems[x].itemImageNum;

                // Image numbers below 1000 index itemWeapon; 1000 and above index itemArmor by
                // remainder, e.g. 1003 -> itemArmor[3].
                scrollslots[x].GetComponent<MyItemSlot>().SetMyItem((_index < 1000) ? Singleton<UIImageZip>.instence.itemWeapon[_index] : Singleton<UIImageZip>.instence.itemArmor[_index % 1000], 
                    SingletonObj<UserData>.instence.myItems[x]);
            }
        }

        // ChangeItem draws the current unit's equipment; ShowMyUseableItem then clears the scroll
        // and rebuilds it with only that unit's usable items.
        ChangeItem();
        ShowMyUseableItem();

        // villageTalk[4] is set when a rest is closed out by OK; while it is set, Nitght gets
        // false here and SetOpenPopUp keeps the rest button disabled.
        if (SingletonObj<UserData>.instence.villageTalk[4])
        {
            worldManager.Nitght(false);
        }
        else
        {
            worldManager.Nitght(true);
        }

        // villageTalk[0] records a finished talk, so the post-talk content replaces the talk;
        // otherwise SetAbleGuade(3, 0) runs and the BGM follows useInn.
        if (SingletonObj<UserData>.instence.villageTalk[0])
        {
            contents[0].SetActive(false);
            contents[1].SetActive(true);

        }
        else
        { 
            worldManager.SetAbleGuade(3, 0);
            if (useInn)
            {
                SingletonObj<SoundSystem>.instence.PlayBGMSound("bgm4");
            }
            else if (!useInn)
            {
                SingletonObj<SoundSystem>.instence.PlayBGMSound("bgm1");
            }
        }

        if (useInn)
        {
            images[5].sprite = pics[0];
        }
        else
        {
            images[5].sprite = pics[4];
        }

        // Hero name from heroWord plus its level inside a size-48 rich-text tag; SetOpenPopUp and
        // UnitArrow rebuild the same label.
        texts[4].text = Singleton<GlobalData>.instence.heroWord[SingletonObj<UserData>.instence.userInfo.myOwnUnit[currentUnit]] + "\n<size=48>Lv." + SingletonObj<UserData>.instence.unitInfos[SingletonObj<UserData>.instence.userInfo.myOwnUnit[currentUnit]].lv +"</size>";
        SetUnitStat();
    }


    public override void SetOpenPopUp()
    {

        
        // At the inn, gold at or below restPrice switches to the free outside state before
        // opening, e.g. 3 units price the rest at 30, so 30 gold or less switches.
        if (SingletonObj<UserData>.instence.myGoods.gold <= restPrice && useInn)
        {
            SetInnState(false);
        }


        base.SetOpenPopUp();
        btns[0].interactable = true;
        // In joystick mode the joystick helper is handed the scroll content.
        if (Singleton<GameData>.instence.controlMode == (int)ControlMode.JOYSTICK)
        {
            SingletonObj<JoyStick>.instence.SetScroll(scrollcontent);
        }
        

        texts[4].text = Singleton<GlobalData>.instence.heroWord[SingletonObj<UserData>.instence.userInfo.myOwnUnit[currentUnit]] + "\n<size=48>Lv." + SingletonObj<UserData>.instence.unitInfos[SingletonObj<UserData>.instence.userInfo.myOwnUnit[currentUnit]].lv + "</size>";
        ShowMyUseableItem();
        SingletonObj<UserData>.instence.CheckItemIndex();

        // Integer Random.Range excludes its upper bound, so each voice line has even odds.
        if (useInn)
        {
            if(Random.Range(0,2) == 0)
                SingletonObj<SoundSystem>.instence.VoiceSound("npc001");
            else
                SingletonObj<SoundSystem>.instence.VoiceSound("npc002");
        }

        // Until a rest has been closed out, Rest is enabled with its normal label; afterwards it
        // is disabled, the price text is cleared and the label switches to uiWord[95].
        if (!SingletonObj<UserData>.instence.villageTalk[4])
        {
            btns[0].interactable = true;
            btns[0].image.sprite = pics[3];
            texts[6].text = Singleton<GlobalData>.instence.uiWord[38];
        }
        else
        {
            btns[0].interactable = false;
            btns[0].image.sprite = pics[2];
            texts[15].text = "";
            texts[6].text = Singleton<GlobalData>.instence.uiWord[95];
        }

        
        // Only an unfinished talk restarts: Enter is bound to btns[3], a greeting event is drawn
        // (24 or 25 at the inn, 28 or 29 outside), and useRest is cleared and saved.
        if (!SingletonObj<UserData>.instence.villageTalk[0])
        {
            ConvenientFunction.instence.AddEnterButtonFunc(btns[3]);

            if (useInn)
            {
                SetContents(Singleton<DataManager>.instence.eventData.eventInfos[Random.Range(24, 26)], 8, 4, 1);
            }
            else if (!useInn)
            {
                SetContents(Singleton<DataManager>.instence.eventData.eventInfos[Random.Range(28, 30)], 8, 4, -1);
            }

            useRest = false;
            BaseSave.SaveBinary<bool>("useRest", useRest);
        }
        
    }

    public override void SetClosePopUp(int state = 0)
    {
        // Also hides the wear panel and stops any voice line still playing.
        base.SetClosePopUp(state);
        wearObj.gameObject.SetActive(false);
        SingletonObj<SoundSystem>.instence.StopVoice();
    }


    public void SetInnState(bool _useInn)
    {
        if (_useInn)
        {
            // Choosing the inn sets the visitInn quest condition once moveWorldCount reaches 40;
            // the flag check makes the save happen only the first time.
            if(Singleton<DataManager>.instence.questData.conditionData.moveWorldCount >= 40
                && !Singleton<DataManager>.instence.questData.conditionData.visitInn)
            {
                Singleton<DataManager>.instence.questData.conditionData.visitInn = true;
                SingletonObj<CreateDataFile>.instence.SaveData();
            }

            useInn = true;
            images[5].sprite = pics[5];
            // e.g. 3 owned units -> restPrice 30; _exp is 200 plus a roll of 1 to 200.
            restPrice = SingletonObj<UserData>.instence.userInfo.myOwnUnit.Count * 10;
            texts[15].text = restPrice.ToString();
            _exp = 200 + Random.Range(1, 201);
            texts[2].text = Singleton<GlobalData>.instence.uiWord[10];
        }
        else
        {
            // Choosing outside sets visitInnOut once, and only while gameClearCheck is false.
            if(!Singleton<GameData>.instence.gameClearCheck
                && !Singleton<DataManager>.instence.questData.conditionData.visitInnOut)
            {
                Singleton<DataManager>.instence.questData.conditionData.visitInnOut = true;
                SingletonObj<CreateDataFile>.instence.SaveData();
            }
            useInn = false;
            images[5].sprite = pics[1];
            restPrice = 0;
            texts[15].text = restPrice.ToString();
            // The outside rest is free and yields -5 to -10 experience.
            _exp = -Random.Range(5, 11);
            texts[2].text = Singleton<GlobalData>.instence.uiWord[11];
        }
    }

    public void SetWearItem(MyItemSlot _myItemSlot)
    {
        myItem = _myItemSlot;
        // Bonus text: swords give (tier + 1) * 10 percent and armor (tier + 1) * 3, e.g. tier 2 ->
        // 30% or 9%; other item types leave texts[11] unchanged.
        if (myItem.itemInfo.itemType == ItemType.Sword)
        {
            texts[11].text = Singleton<GlobalData>.instence.uiWord[45] + ((myItem.itemInfo.tier + 1) * 10) + "%";
        }
        else if (myItem.itemInfo.itemType == ItemType.Armor)
        {
            texts[11].text = Singleton<GlobalData>.instence.uiWord[46] + ((myItem.itemInfo.tier + 1) * 3) + "%";
        }

        // Names follow the same split as images: itemIndex below 1000 selects a weapon word, 1000
        // and above an armor word by remainder.
        if (myItem.itemInfo.itemIndex < 1000)
            texts[10].text = Singleton<GlobalData>.instence.itemWeaponWord[myItem.itemInfo.itemIndex];
        else
            texts[10].text = Singleton<GlobalData>.instence.itemArmorWord[myItem.itemInfo.itemIndex % 1000];
    }


    public void Wear(bool on, Vector2 pt)
    {
        // Called from MyItemSlot toggles to show or hide the wear panel.
        wearObj.gameObject.SetActive(on);
    }

    void SetUnitStat()
    {
        // Equipped items are read through swordItemIndex and armorItemIndex as indices into
        // myItems, with the same percent formulas as SetWearItem; the skill level comes from
        // GetSkilleLv.
        UnitInfo unitInfo = SingletonObj<UserData>.instence.GetUnitToIndexInfo(SingletonObj<UserData>.instence.userInfo.myOwnUnit[currentUnit]);
        texts[16].text = "Skille LV " + GetSkilleLv(unitInfo.tier) +
            "\n" + Singleton<GlobalData>.instence.uiWord[45] + " " + ((SingletonObj<UserData>.instence.myItems[unitInfo.swordItemIndex].tier + 1) * 10) + "%" +
            "\n" + Singleton<GlobalData>.instence.uiWord[46] + " " + ((SingletonObj<UserData>.instence.myItems[unitInfo.armorItemIndex].tier + 1) * 3) + "%";
    }


    public void WearButton()
    {
        // The case picks both the UserData item type and the myItemSlot index, 0 for sword and 1
        // for armor; other types swap nothing but still reach the saves below.
        switch (myItem.itemInfo.itemType)
        {
            case ItemType.Sword:
                ChangeSlotItem(myItem, 0);  
                break;
            case ItemType.Armor:
                ChangeSlotItem(myItem, 1);
                break;
        }
        wearObj.gameObject.SetActive(false);
        
        SetUnitStat();
        // The unit and the worn item are saved after the stats are redrawn.
        SingletonObj<UserData>.instence.SaveData(SaveType.Unit, SingletonObj<UserData>.instence.userInfo.myOwnUnit[currentUnit]);
        SingletonObj<UserData>.instence.SaveData(SaveType.Item, -1, myItem.itemInfo.myIndex);

        SetToggleFuntion("-1");
    }

    
   
    

    void ChangeSlotItem(MyItemSlot _myItemSlot, int itemType)
    {
        UnitInfo unitInfo = SingletonObj<UserData>.instence.GetUnitToIndexInfo(SingletonObj<UserData>.instence.userInfo.myOwnUnit[currentUnit]);
        // The tier is read before ChangeUnitItem so that a tier change caused by the swap can be
        // detected on unitInfo afterwards.
        int beforTier = unitInfo.tier;


        // ChangeUnitItem returns the myItems index of the item now in the slot, and that item
        // redraws myItemSlot[itemType].
        int _itemindex = SingletonObj<UserData>.instence.ChangeUnitItem(SingletonObj<UserData>.instence.userInfo.myOwnUnit[currentUnit],_myItemSlot, (ItemType)itemType);
        int _itemImageNum = SingletonObj<UserData>.instence.myItems[_itemindex].itemImageNum;
        myItemSlot[itemType].SetMyItem((_itemImageNum < 1000) ? Singleton<UIImageZip>.instence.itemWeapon[_itemImageNum] : Singleton<UIImageZip>.instence.itemArmor[_itemImageNum % 1000],
            SingletonObj<UserData>.instence.myItems[_itemindex]);

        myItemSlot[itemType].ChangeEffect();


        // Icon sprite names are compared before and after; the icon index is unitIndex * 6 + tier,
        // six tier icons per unit, e.g. unit 2 at tier 3 -> 15.
        string preUnitIcon = images[3].sprite.name;
        images[3].sprite = Singleton<UIImageZip>.instence.unitIconZip[unitInfo.unitIndex * 6 + unitInfo.tier];



        if (preUnitIcon != images[3].sprite.name)
        {
            // A changed icon always shows tierEffect; the clip plays only when the tier moved,
            // TierUp or TierDown by direction.
            tierEffect.SetActive(true);
            if (beforTier != unitInfo.tier)
            {
                tierEffectAni.Play("Tier" + (beforTier < unitInfo.tier ? "Up" : "Down"));
            }
        }
    }

    protected override void ToggleFuntion(string togglename, string tagname, bool ison)
    {
        switch (togglename)
        {
            // Unchecking the "Inn" toggle closes the popup; checking it does nothing here.
            case "Inn":
                if (!ison)
                {
                    SetClosePopUp();
                }
                break;
        }
    }

    protected override void ButtonFuntion(string btnname, string tagname)
    {
        switch (btnname)
        {
            case "OK":
                SingletonObj<SoundSystem>.instence.PlayUISound("button1");
                // At the second-to-last talk content, the quest icon is shown if a quest image was
                // set.
                if (talkCount == contestsSize - 2 && getQuest.on)
                {
                    getQuest.OnQuest(true);
                }


                // Everything below runs only when TalkCheck(8, 4) returns true.
                if (!TalkCheck(8, 4))
                {
                    return;
                }
                
                // The first completed talk at the inn tries to hand out a quest;
                // GetAbleQuestNumber gives -1 when none is available, and OnQuest can still refuse
                // it.
                if (!questOn && useInn)
                {
                    int _questNum = Singleton<DataManager>.instence.questData.GetAbleQuestNumber();

                    if (_questNum > -1)
                    {
                        if (SingletonObj<WorldSystem>.instence.OnQuest(_questNum))
                        {
                            // acceptEvent counts from 1, hence the - 1 when indexing eventInfos.
                            SetContents(Singleton<DataManager>.instence.eventData.eventInfos[Singleton<DataManager>.instence.questData.questinfos[_questNum].acceptEvent - 1], 8, 4, 1);

                            int questType = SingletonObj<UserData>.instence.QuestTypeCheck(_questNum);

                            // A quest type of 0 while guideQuest is 0 moves guideQuest to 1.
                            if (questType == 0 && SingletonObj<UserData>.instence.guideQuest == 0)
                            {
                                SingletonObj<UserData>.instence.guideQuest = 1;
                            }

                            getQuest.SetQuest(questType);
                        }
                    }
                    // Set even when no quest was available or WorldSystem refused it, so the next
                    // OK proceeds to close the talk.
                    questOn = true;
                }
                else if(questOn || !useInn)
                {
                    // Closing step: hides the level-up panel and talk, shows the post-talk
                    // content, and saves villageTalk[0] so that Start and SetOpenPopUp skip the
                    // talk next time.
                    partyLvUp.gameObject.SetActive(false);
                    contents[0].SetActive(false);
                    contents[1].SetActive(true);
                    getQuest.OnQuest(false);
                    SingletonObj<UserData>.instence.SaveVillageTalk(0, true);


                    // A pending rest ends here; only the first one sets villageTalk[4] and
                    // advances playDay by one, saved under "playday".
                    if (useRest)
                    {
                        if (!SingletonObj<UserData>.instence.villageTalk[4])
                        {
                            SingletonObj<UserData>.instence.SaveVillageTalk(4, true);
                            SingletonObj<UserData>.instence.playDay++;
                            BaseSave.SaveBinary<int>("playday", SingletonObj<UserData>.instence.playDay);
                        }
                        useRest = false;
                        Singleton<GlobalData>.instence.FindObjectScript<WorldManager>("WorldManager").Nitght(false);
                        Singleton<GlobalData>.instence.FindObjectScript<WorldManager>("WorldManager").toggles[4].isOn = true;
                    }
                    // Drops the Enter binding that SetOpenPopUp or the rest callback added.
                    ConvenientFunction.instence.DelLastEnterButtonFunc();
                }

                // Counts the visit once per instance: condition 13 for the inn, 16 for outside.
                if (!visitInn)
                {
                    if (useInn)
                    {
                        Singleton<DataManager>.instence.questData.AddConditionValue(13);
                    }
                    else if (!useInn)
                    {
                        Singleton<DataManager>.instence.questData.AddConditionValue(16);
                    }
                    visitInn = true;
                }

                // SetToggleState(true) runs on every OK that passes TalkCheck; Rest calls it with
                // false.
                Singleton<GlobalData>.instence.FindObjectScript<WorldManager>("WorldManager").SetToggleState(true);                
                break;
                
            case "Rest":
                // Gold must cover the price; otherwise button2 plays and nothing changes.
                if (SingletonObj<UserData>.instence.myGoods.gold >= restPrice)
                {
                    // Rest stays locked until CallbackAniBeforeFunctionRest enables it again.
                    btns[0].interactable = false;
                    if (useInn)
                    {
                        images[5].sprite = pics[0];
                    }
                    else
                    {
                        images[5].sprite = pics[4];
                    }
                    

                    SetOnButton(true);
                    Singleton<GlobalData>.instence.FindObjectScript<WorldSystem>("WorldSystem").SetMoveAbleWorld();
                    SingletonObj<SoundSystem>.instence.PlayUISound("button1");
                    useRest = true;
                    BaseSave.SaveBinary<bool>("useRest", useRest);                    

                    // The price is deducted here and saved with SaveType.Goods at the end of this
                    // case.
                    SingletonObj<UserData>.instence.myGoods.gold += (-restPrice);
                    contents[0].SetActive(true);
                    contents[1].SetActive(false);
                    SingletonObj<WorldSystem>.instence.ShowAbleMovePoint();
                    

                    exp.SetActive(true);



                    // Negative experience is wrapped in red rich text, e.g. -7.
                    string _expString = _exp > 0 ? _exp.ToString() : "<color=#FF0000>" + _exp.ToString() + "</color>";
                    texts[9].text = Singleton<GlobalData>.instence.uiWord[74] + " " + _expString;

                    // Entry 0 of the returned list is checked against -1, and entries from index 1
                    // are unit numbers shown as level-up icons (unitIndex * 6 + tier).
                    List<int> unitNumbers = SingletonObj<UserData>.instence.GetMyOwnCharExp(_exp);
                    
                    // Type 1 is set first and replaced by 0 when unitNumbers[0] is not -1; the
                    // panel is shown if either case applies.
                    partyLvUp.SetLvUpType(1);
                    for (int x = 1; x < unitNumbers.Count; x++)
                    {
                        UnitInfo unitInfo = SingletonObj<UserData>.instence.GetUnitToIndexInfo(unitNumbers[x]);
                        partyLvUp.SetUnitLvUp((unitInfo.unitIndex * 6) + unitInfo.tier);
                    }

                    if(unitNumbers[0] != -1)
                    {
                        partyLvUp.SetLvUpType(0);
                        partyLvUp.gameObject.SetActive(true);
                    }

                    if (unitNumbers.Count > 1)
                        partyLvUp.gameObject.SetActive(true);

                    

                    // The callback runs the after-rest event; a random tip from tipsWord[0..39] is
                    // shown with the animation.
                    aniImage.SetCallBack(CallbackAniBeforeFunctionRest);
                    texts[14].text = Singleton<GlobalData>.instence.tipsWord[Random.Range(0, 40)];
                    aniImage.gameObject.SetActive(true);

                    // WorldManager's level and gold text is refreshed after the deduction.
                    Singleton<GlobalData>.instence.FindObjectScript<WorldManager>("WorldManager").SetLvGoldString();
                    Singleton<GlobalData>.instence.FindObjectScript<WorldManager>("WorldManager").SetToggleState(false);
                    SingletonObj<SoundSystem>.instence.PlayUISound("zzz");
                    SingletonObj<SoundSystem>.instence.PlayBGMSound("bgm5");
                    SingletonObj<UserData>.instence.SaveData(SaveType.Goods);
                }
                else
                {
                    SingletonObj<SoundSystem>.instence.PlayUISound("button2");
                    return;
                }
                break;
            case "LeftArrow":
                SingletonObj<SoundSystem>.instence.PlayUISound("button1");
                UnitArrow(-1);
                break;
            case "RightArrow":
                SingletonObj<SoundSystem>.instence.PlayUISound("button1");
                UnitArrow(1);
                break;
            case "WearButton":
                SingletonObj<SoundSystem>.instence.PlayUISound("button1");
                WearButton();
                break;
            case "InnBG":
                // Clicking the background unchecks the selected slot's toggle, and MyItemSlot then
                // hides the wear panel through Wear.
                if (myItem != null)
                {
                    myItem.toggles[0].isOn = false;
                }
                break;

        }
    }

  

    public void CallbackAniBeforeFunctionRest()
    {
        // After-rest event: 30 or 31 outside, 26 or 27 at the inn; then Rest is enabled again and
        // Enter is rebound for the closing OK.
        if (!useInn)
        {
            SetContents(Singleton<DataManager>.instence.eventData.eventInfos[Random.Range(30, 32)], 8, 4, -1);
        }
        else
        {
            SetContents(Singleton<DataManager>.instence.eventData.eventInfos[Random.Range(26, 28)], 8, 4, 1);
        }
        btns[0].interactable = true;
        ConvenientFunction.instence.AddEnterButtonFunc(btns[3]);
    }
   

    void UnitArrow(int num)
    {
        // Steps by one and wraps, e.g. with 3 units 2 + 1 -> 0 and 0 - 1 -> 2.
        currentUnit += (num > 0) ? 1 : -1;
        if(currentUnit > SingletonObj<UserData>.instence.userInfo.myOwnUnit.Count - 1)
        {
            currentUnit = 0;
        }
        else if (currentUnit < 0)
        {
            currentUnit = SingletonObj<UserData>.instence.userInfo.myOwnUnit.Count - 1;
        }

        texts[4].text = Singleton<GlobalData>.instence.heroWord[SingletonObj<UserData>.instence.userInfo.myOwnUnit[currentUnit]] + "\n<size=48>Lv." + SingletonObj<UserData>.instence.unitInfos[SingletonObj<UserData>.instence.userInfo.myOwnUnit[currentUnit]].lv + "</size>";
        images[2].sprite = Singleton<UIImageZip>.instence.hero_IllustZip[SingletonObj<UserData>.instence.userInfo.myOwnUnit[currentUnit]];
        // Redraws equipment, usable items and stats for the new unit and hides any open wear
        // panel.
        ChangeItem();
        ShowMyUseableItem();
        SetUnitStat();
        wearObj.gameObject.SetActive(false);
    }

    /// <summary>
    /// Tier to skill level: 0 -&gt; "0", 1-2 -&gt; "1", 3-4 -&gt; "2", 5 -&gt; "3"; tier 6 and
    /// above return an empty string.
    /// </summary>
    string GetSkilleLv(int tier)
    {
        string _skillLv = "";
        if(tier < 1)
        {
            _skillLv = "0";
        }
        else if (tier < 3)
        {
            _skillLv = "1";
        }
        else if (tier < 5)
        {
            _skillLv = "2";
        }
        else if (tier < 6)
        {
            _skillLv = "3";
        }

        return _skillLv;
    }

    void ChangeItem()
    {
        UnitInfo unitInfo = SingletonObj<UserData>.instence.GetUnitToIndexInfo(SingletonObj<UserData>.instence.userInfo.myOwnUnit[currentUnit]);
        int _index = SingletonObj<UserData>.instence.GetUnitItem(SingletonObj<UserData>.instence.userInfo.myOwnUnit[currentUnit],ItemType.Sword);

        // Slots are redrawn only when the unit has a sword (index > -1), and the armor index is
        // then used without its own check; otherwise slots and icon stay as they were.
        if (_index > -1)
        {
            int itemImageNum = SingletonObj<UserData>.instence.myItems[_index].itemImageNum;
            // Sword image numbers index itemWeapon directly; armor is indexed by remainder by
            // 1000.
            myItemSlot[0].SetMyItem(Singleton<UIImageZip>.instence.itemWeapon[itemImageNum],
                SingletonObj<UserData>.instence.myItems[_index]);

            _index = SingletonObj<UserData>.instence.GetUnitItem(SingletonObj<UserData>.instence.userInfo.myOwnUnit[currentUnit], ItemType.Armor);
            itemImageNum = SingletonObj<UserData>.instence.myItems[_index].itemImageNum;
            myItemSlot[1].SetMyItem(Singleton<UIImageZip>.instence.itemArmor[itemImageNum % 1000],
                SingletonObj<UserData>.instence.myItems[_index]);        

            images[3].sprite = Singleton<UIImageZip>.instence.unitIconZip[unitInfo.unitIndex * 6 + unitInfo.tier];
        }
    }

    void ShowMyUseableItem()
    {
        ClearScollSlot();

        // Lists items whose itemIndex equals the unit number or that unit's useAbleDefItemIndex
        // from friendlyStat[0], and whose currentStateItemNum is -1.
        for (int x = 0; x < SingletonObj<UserData>.instence.myItems.Count; x++)
        {
            if (SingletonObj<UserData>.instence.myItems[x].itemIndex == SingletonObj<UserData>.instence.userInfo.myOwnUnit[currentUnit] ||
                SingletonObj<UserData>.instence.myItems[x].itemIndex == Singleton<DataManager>.instence.unitData.friendlyStat[0]
                .playerStats[SingletonObj<UserData>.instence.userInfo.myOwnUnit[currentUnit]].useAbleDefItemIndex)
            {
                if (SingletonObj<UserData>.instence.myItems[x].currentStateItemNum == -1)
                {
                    // Each match adds a slot and fills the newest one.
                    AddScrollSlot(10);
                    int _index = SingletonObj<UserData>.instence.myItems[x].itemImageNum;

                    scrollslots[scrollslots.Count - 1].GetComponent<MyItemSlot>().SetMyItem((_index < 1000) ? Singleton<UIImageZip>.instence.itemWeapon[_index] : Singleton<UIImageZip>.instence.itemArmor[_index % 1000],
                        SingletonObj<UserData>.instence.myItems[x]);
                }
            }
        }
    }
}
