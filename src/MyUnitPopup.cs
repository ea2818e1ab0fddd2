/*
 * Builds and runs the unit selection popup shown before entering a world piece. It fills a
 * vertical scroll list with one MyUnitSlot per unit, tracks the picked units in the shared
 * GameData.unitNumber array, and starts the in-game scene. Slots call back into SetChangeSlot,
 * Reset, EnterAddUnit and SetToggleFuntion when they are toggled. CallToMe pre-enters one unit and
 * sets the heading and carriage cost for the chosen piece. The field count is shared state:
 * CheckChoice overwrites it and EnterAddUnit writes at it, so the order of these calls decides
 * where entries land.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyUnitPopup : baseui
{
    /// <summary>
    /// Position in GameData.unitNumber that the next write or clear uses. CheckChoice sets it and
    /// EnterAddUnit advances it.
    /// </summary>
    public int count; //6개 제한일때 사용
    /// <summary>
    /// Number of filled entries in unitNumber. It is compared with the PlusEnterHeroUnit training
    /// level, which acts as the entry limit, and shown as picks/limit in texts[5].
    /// </summary>
    private int enterUnitCount = 0; // 몬스터 6개 다찼는지 확인
    // 유닛 약속
    int[] unitEnter;

    [SerializeField]
    ScrollRect scrollRect;

    int unitSize; // 신약성경의 전체 유닛 수
    /// <summary>
    /// Piece passed to CallToMe. The play and carriage buttons read it again for its position and
    /// quest data.
    /// </summary>
    WorldPiece worldPiece;
    /// <summary>
    /// Gold the carriage button deducts. It is nonzero only when the piece's getType is 2.
    /// </summary>
    int carrigeGold = 0;

    protected override void SetLanguage()
    {
        texts[0].text = Singleton<GlobalData>.instence.uiWord[13];
        texts[1].text = Singleton<GlobalData>.instence.uiWord[3];
        texts[2].text = Singleton<GlobalData>.instence.uiWord[12];

        texts[6].text = Singleton<GlobalData>.instence.uiWord[115];
    }
    protected override void Start()
    {
        // This count sizes both unitEnter and the slot list, so UserData.unitInfos must hold at
        // least this many entries.
        unitSize = Singleton<DataManager>.instence.unitData.friendlyStat[0].playerStats.Count; // 현재 신약성경의 유닛 수
        unitEnter = new int[unitSize];
        base.Start();
        // Creates one slot per unit up front. ShowMyUnit later clears and rebuilds the list each
        // time the popup opens.
        CreateScrollView(SCROLLTYPE.vritical_scroll, this.gameObject, unitSize, 4, 4.5f, 4, 20);
        UnitEnterGameCheck();
        for (int i = 0; i < unitSize; i++)
        {
            UnitInfo unitInfo = SingletonObj<UserData>.instence.unitInfos[i];
            bool ownCheck = unitInfo.ownCheck;
            var slot=scrollslots[i].GetComponent<MyUnitSlot>();
            // The icon index is unitIndex * 6 + tier, so each unit owns six consecutive icons. For
            // example, unitIndex 2 at tier 3 reads icon 15.
            slot.SetUnitSlot(this, scrollRect, Singleton<UIImageZip>.instence.unitIconZip[unitInfo.unitIndex * 6+ unitInfo.tier], i, ownCheck, unitEnter[i], unitInfo.lv);
        }
        SetToggleFuntion("0");

        // The label reads picks over limit, e.g. "2/4".
        texts[5].text = enterUnitCount.ToString() + "/" + Singleton<DataManager>.instence.trainingData.GetCurrentTrainingLv((int)TrainingName.PlusEnterHeroUnit).ToString();
    }

    public override void SetOpenPopUp()
    {
        base.SetOpenPopUp();
        // Under joystick control the joystick is handed this list's content so it can scroll it.
        if (Singleton<GameData>.instence.controlMode == (int)ControlMode.JOYSTICK)
        {
            SingletonObj<JoyStick>.instence.SetScroll(scrollcontent);
        }
        // Rebuilds every slot and clears all picks on each open.
        ShowMyUnit();
        // World movement is paused while the popup is up. SetClosePopUp turns moveOn back on, and
        // only the carriage button sets fastMoveOn back to true.
        Singleton<GameData>.instence.fastMoveOn = false;
        Singleton<GlobalData>.instence.FindObjectScript<WorldMove>("WorldMove").moveOn = false;
    }
    public override void SetClosePopUp(int state = 0)
    {
        base.SetClosePopUp(state);
        Singleton<GlobalData>.instence.FindObjectScript<WorldMove>("WorldMove").moveOn = true;
    }

    public void CallToMe(WorldPiece _worldPiece, Sprite sprite, string text, int unit)
    {
        // The given unit is added to the picks, and its slot is locked on and made
        // non-interactable, so it cannot be removed in this popup.
        worldPiece = _worldPiece;
        images[0].sprite = sprite;
        texts[4].text = text;
        EnterAddUnit(unit);
        scrollslots[unit].GetComponent<MyUnitSlot>().SetEnterUnit();

        // The heading depends on the piece type. Type 1 shows the piece's quest word, types 2 to 4
        // show fixed UI words, and any other type leaves texts[3] unchanged.
        if (_worldPiece.getType == 1)
        {
            texts[3].text = Singleton<GlobalData>.instence.questWord[worldPiece.questinfos.questNumber];
        }
        else if (_worldPiece.getType == 2)
        {
            texts[3].text = Singleton<GlobalData>.instence.uiWord[80];
        }
        else if( _worldPiece.getType == 3)
        {
            texts[3].text = Singleton<GlobalData>.instence.uiWord[81];
        }
        else if (_worldPiece.getType == 4)
        {
            texts[3].text = Singleton<GlobalData>.instence.uiWord[82];
        }

        if (worldPiece.getType == 2)
        {
            // The carriage cost is target world count times owned unit count times 5. For example,
            // 3 worlds and 4 units give 3 * 4 * 5 = 60 gold.
            carrigeGold = 
                (SingletonObj<WorldSystem>.instence.GetTargetWorldCount(
                worldPiece.worldInfo.myWorldPosition.x,
                worldPiece.worldInfo.myWorldPosition.y) *

                (SingletonObj<UserData>.instence.userInfo.myOwnUnit.Count) *
                5);

            texts[6].text = Singleton<GlobalData>.instence.uiWord[115];
            texts[7].text = string.Format("{0}",carrigeGold);

            //▣ 보유 골드가 마차에 필요한 금액 이상이면
            if (carrigeGold <= SingletonObj<UserData>.instence.myGoods.gold)
            {
                btns[2].image.sprite = pics[8];
                btns[2].enabled = true;
            }
            //▣ 보유 골드가 마차에 필요한 금액 미만이면
            else
            {
                btns[2].image.sprite = pics[7];
                btns[2].enabled = false;
            }
        }
        else
        {
            // Non-carriage pieces zero the cost and disable the carriage button.
            carrigeGold = 0;
            texts[6].text = Singleton<GlobalData>.instence.uiWord[115];
            texts[7].text = "";
            btns[2].enabled = false;
            btns[2].image.sprite = pics[7];
        }
    }

    /// <summary>
    /// Adds a slot only while under the limit. CheckChoice(-1) finds the first empty entry and
    /// moves count there, and that entry then gets the slot index. At the limit nothing changes,
    /// and the caller's following SetToggleFuntion turns that slot's toggle back off.
    /// </summary>
    public void SetChangeSlot(MyUnitSlot _myUnitSlot)
    {
        if (enterUnitCount < Singleton<DataManager>.instence.trainingData.GetCurrentTrainingLv((int)TrainingName.PlusEnterHeroUnit))
        {
            if (CheckChoice(-1))
            {
                Singleton<GameData>.instence.unitNumber[count] = _myUnitSlot.myIndex;
                enterUnitCount++;
                texts[5].text = enterUnitCount.ToString() + "/" + Singleton<DataManager>.instence.trainingData.GetCurrentTrainingLv((int)TrainingName.PlusEnterHeroUnit).ToString();
            }
        }
    }
    /// <summary>
    /// CheckChoice finds the slot's index in unitNumber and moves count there, and that entry is
    /// then emptied. A slot that is not in the list leaves everything unchanged.
    /// </summary>
    public void Reset(MyUnitSlot _myUnitSlot)
    {
        if (CheckChoice(_myUnitSlot.myIndex))
        {
            Singleton<GameData>.instence.unitNumber[count] = -1;
            enterUnitCount--;
            texts[5].text = enterUnitCount.ToString() + "/" + Singleton<DataManager>.instence.trainingData.GetCurrentTrainingLv((int)TrainingName.PlusEnterHeroUnit).ToString();
        }
    }
    protected override void ButtonFuntion(string btnname, string tagname)
    {
        switch (btnname)
        {
            case "GamePlayButton":
                // Play needs the first entry to be filled. Otherwise only the "button2" sound
                // plays.
                if (Singleton<GameData>.instence.unitNumber[0] != -1)
                {
                    SingletonObj<SoundSystem>.instence.PlayUISound("button1");
                    SingletonObj<WorldSystem>.instence.SetWorldInfo(
                        worldPiece.worldInfo.myWorldPosition.x,
                        worldPiece.worldInfo.myWorldPosition.y);
                    // Quest info is copied to GameData only when the piece reports a quest.
                    // currentQuestNumber below is read from worldPiece.questinfos either way.
                    Singleton<GameData>.instence.questCheck = worldPiece.GetQuest();
                    if (Singleton<GameData>.instence.questCheck)
                    {
                        Singleton<GameData>.instence.questinfos = worldPiece.questinfos;
                        Singleton<GameData>.instence.questWarInfo = worldPiece.questWarInfo;
                    }
                    Singleton<GameData>.instence.startPosition = SingletonObj<UserData>.instence.userInfo.GetUserPosition();

                    Singleton<GameData>.instence.currentQuestNumber = worldPiece.questinfos.questNumber;

                    {
                        // Before the scene change, this saves the user data, each owned unit and
                        // the world data, then resets six village talk flags to false.
                        SingletonObj<UserData>.instence.UnitPlayCheck();
                        SingletonObj<UserData>.instence.SaveData(SaveType.User, -1, -1);
                        for (int i = 0; i < unitSize; i++)
                        {
                            if (SingletonObj<UserData>.instence.unitInfos[i].ownCheck == true)
                                SingletonObj<UserData>.instence.SaveData(SaveType.Unit, i, -1);
                        }
                        SingletonObj<UserData>.instence.SaveData(SaveType.World, -1, -1);
                        for (int i = 0; i < 6; i++)
                            SingletonObj<UserData>.instence.SaveVillageTalk(i, false);
                    }
                    SingletonObj<SceneSystem>.instence.SetSceneName("InGameScene");
                }
                else
                {
                    SingletonObj<SoundSystem>.instence.PlayUISound("button2");
                }
                break;
            case "BackButton":
                SingletonObj<SoundSystem>.instence.PlayUISound("button1");

                SetClosePopUp();
                break;
            case "CarriageBtn":
                if (Singleton<GameData>.instence.unitNumber[0] != -1)
                {
                    // Deducts carrigeGold and saves goods first, then runs the same steps as
                    // GamePlayButton.
                    SingletonObj<UserData>.instence.myGoods.gold -= carrigeGold;
                    SingletonObj<UserData>.instence.SaveData(SaveType.Goods, -1, -1);
                    SingletonObj<SoundSystem>.instence.PlayUISound("button1");
                    SingletonObj<WorldSystem>.instence.SetWorldInfo(
                        worldPiece.worldInfo.myWorldPosition.x,
                        worldPiece.worldInfo.myWorldPosition.y);
                    Singleton<GameData>.instence.questCheck = worldPiece.GetQuest();
                    if (Singleton<GameData>.instence.questCheck)
                    {
                        Singleton<GameData>.instence.questinfos = worldPiece.questinfos;
                        Singleton<GameData>.instence.questWarInfo = worldPiece.questWarInfo;
                    }
                    Singleton<GameData>.instence.startPosition = SingletonObj<UserData>.instence.userInfo.GetUserPosition();

                    Singleton<GameData>.instence.currentQuestNumber = worldPiece.questinfos.questNumber;

                    {
                        SingletonObj<UserData>.instence.UnitPlayCheck();
                        SingletonObj<UserData>.instence.SaveData(SaveType.User, -1, -1);
                        for (int i = 0; i < unitSize; i++)
                        {
                            if (SingletonObj<UserData>.instence.unitInfos[i].ownCheck == true)
                                SingletonObj<UserData>.instence.SaveData(SaveType.Unit, i, -1);
                        }
                        SingletonObj<UserData>.instence.SaveData(SaveType.World, -1, -1);
                        for (int i = 0; i < 6; i++)
                            SingletonObj<UserData>.instence.SaveVillageTalk(i, false);
                    }
                    // Unlike the play button, this sets fastMoveOn before the scene loads.
                    Singleton<GameData>.instence.fastMoveOn = true;
                    SingletonObj<SceneSystem>.instence.SetSceneName("InGameScene");
                }
                else
                {
                    SingletonObj<SoundSystem>.instence.PlayUISound("button2");
                }
                break;
        }
    }
    /// <summary>
    /// Linear search for the first entry equal to num. On a hit it writes that position into count
    /// as a side effect. On a miss count keeps its old value and false is returned.
    /// </summary>
    bool CheckChoice(int num)
    {
        bool check = false;
        for (int i = 0; i < Singleton<GameData>.instence.unitNumber.Length; i++)
        {
            if (Singleton<GameData>.instence.unitNumber[i] == num)
            {
                count = i;
                check = true;
                break;
            }
        }
        return check;
    }
    /// <summary>
    /// Turns off every interactable toggle whose child index is not among unitNumber[0] to [9].
    /// Child index i is compared directly with unit indices, and unitNumber must have at least ten
    /// entries. Slots locked by SetEnterUnit are non-interactable, so they stay on.
    /// </summary>
    public void SetToggleFuntion()
    {
        for (int i = 0; i < scrollcontent.childCount; i++)
        {
            if (Singleton<GameData>.instence.unitNumber[0] != i)
            {
                if (Singleton<GameData>.instence.unitNumber[1] != i)
                {
                    if (Singleton<GameData>.instence.unitNumber[2] != i)
                    {
                        if (Singleton<GameData>.instence.unitNumber[3] != i)
                        {
                            if (Singleton<GameData>.instence.unitNumber[4] != i)
                            {
                                if (Singleton<GameData>.instence.unitNumber[5] != i)
                                {
                                    if (Singleton<GameData>.instence.unitNumber[6] != i)
                                    {
                                        if (Singleton<GameData>.instence.unitNumber[7] != i)
                                        {
                                            if (Singleton<GameData>.instence.unitNumber[8] != i)
                                            {
                                                if (Singleton<GameData>.instence.unitNumber[9] != i)
                                                {
                                                    Toggle toggle = scrollcontent.GetChild(i).GetComponent<Toggle>();                                                    
                                                    if (toggle.interactable == true)
                                                    {
                                                        toggle.isOn = false;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    void ShowMyUnit()
    {
        // Resets all pick state and sets every unitNumber entry to -1 before the slots are
        // rebuilt. This matters because slots flagged 1 re-add themselves through EnterAddUnit.
        enterUnitCount = 0;
        ClearScollSlot();
        count = 0;
        for (int i = 0; i < Singleton<GameData>.instence.unitNumber.Length; i++)
        {
            Singleton<GameData>.instence.unitNumber[i] = -1;
        }
        UnitEnterGameCheck();
        var flaggedCount = 0;
        for (int i = 0; i < unitSize; i++)
        {
            AddScrollSlot(20); // 유닛 박스 높이
            UnitInfo unitInfo = SingletonObj<UserData>.instence.unitInfos[i];

            if (unitEnter[i] == 1)
                flaggedCount++;
            // A flag is kept only while flaggedCount is below the limit. For example, with a limit
            // of 3 and flags on units 1, 4 and 7, flaggedCount reaches 3 at unit 7, so that flag
            // becomes 0 and only units 1 and 4 are pre-entered.
            if (unitEnter[i] == 1 && flaggedCount >= Singleton<DataManager>.instence.trainingData.GetCurrentTrainingLv((int)TrainingName.PlusEnterHeroUnit))
            {
                unitEnter[i] = 0;
            }

            bool ownCheck = unitInfo.ownCheck;
            MyUnitSlot slot = scrollslots[scrollslots.Count - 1].GetComponent<MyUnitSlot>();
            slot.SetUnitSlot(this, scrollRect, Singleton<UIImageZip>.instence.unitIconZip[unitInfo.unitIndex * 6 + unitInfo.tier] , i, ownCheck, unitEnter[i], unitInfo.lv);
            // Units with unitIndex 15 or more get a second image from pics, offset by 15.
            if (unitInfo.unitIndex >= 15)
                slot.images[1].sprite = pics[unitInfo.unitIndex - 15];
        }

        TempPosition(15, 16);
        TempPosition(20, 21);
    }
    /// <summary>
    /// Rebuilds unitEnter from the saved thisEnterGame value. 1 means the unit enters right away,
    /// -1 means it is blocked from entering, and anything else gives 0. Units that are not owned
    /// are always 0.
    /// </summary>
    void UnitEnterGameCheck()
    {
        for (int i = 0; i < unitSize; i++)
        {
            unitEnter[i] = 0;
            if (SingletonObj<UserData>.instence.unitInfos[i].ownCheck == true)
            {
                if (SingletonObj<UserData>.instence.unitInfos[i].thisEnterGame == 1)
                {
                    unitEnter[i] = 1;
                }
                else if (SingletonObj<UserData>.instence.unitInfos[i].thisEnterGame == -1)
                {
                    unitEnter[i] = -1;
                }
            }
        }
    }
	
    /// <summary>
    /// Returns early if the index is already in unitNumber[0] to [count]. Otherwise, while below
    /// the limit, it writes the index at count and advances count. For example, with count 2 and
    /// index 3 it sets unitNumber[2] = 3 and count becomes 3.
    /// </summary>
    public void EnterAddUnit(int index)
    {
        for (int i = 0; i <= count; i++)
        {
            if (Singleton<GameData>.instence.unitNumber[i] == index)
            {
                return;
            }
        }
        if (enterUnitCount < Singleton<DataManager>.instence.trainingData.GetCurrentTrainingLv((int)TrainingName.PlusEnterHeroUnit))
        {
            Singleton<GameData>.instence.unitNumber[count] = index;
            count++;
            enterUnitCount++;
            texts[5].text = enterUnitCount.ToString() + "/" + Singleton<DataManager>.instence.trainingData.GetCurrentTrainingLv((int)TrainingName.PlusEnterHeroUnit).ToString();
        }
    }

    /// <summary>
    /// Returns the first owned slot whose first toggle is off. If every owned slot is on, it
    /// returns the last owned slot checked, and it returns null when no unit is owned.
    /// </summary>
    public MyUnitSlot GetNotEnterUnit()
    {
        MyUnitSlot returnItem = null;
        for (int i = 0; i < unitSize; i++)
        {
            if (SingletonObj<UserData>.instence.unitInfos[i].ownCheck == true)
            {
                returnItem = scrollslots[i].GetComponent<MyUnitSlot>();
                if (returnItem.toggles[0].isOn == false)
                {
                    return returnItem;
                }
            }
        }
        return returnItem;
    }
}
