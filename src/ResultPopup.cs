/*
 * Shows the end-of-battle result screen. When GameData.gameCheck is set, Start takes one of two
 * paths. On defeat it fills the enemy collection entry, guide image and tip for the enemy that
 * won, scales the battle exp by 0.3 and drops any running quest as failed. On a quest clear it
 * grants the reward through SetReward and drops the quest as cleared. ShowResult opens the popup,
 * lays out one ResultUnit per party member and starts the timed reveal that Update runs, while
 * ButtonFuntion plays the quest event on "Done" and closes on "TalkEvent".
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ResultPopup : baseui
{
    public ResultUnit resultUnit;
    public Transform[] resultObjs;
    private Vector2 pt = default(Vector2);
    private List<ResultUnit> resultUnits;
    [SerializeField]
    private GameObject failGuide;
    [SerializeField]
    private EnemyCollectionPopup enemyCollection;
    [SerializeField]
    private EnemyCollectionList enemyCollectionList;
    [SerializeField]
    private Sprite[] guideImages;
    /// <summary>
    /// Indexed by the group number from GetEnemyIndexType, 0 to 6, to pick the tip text; for group
    /// 5 the tip is tipsWord[37].
    /// </summary>
    private int[] tipIndexs = new int[7]
    {
        32,
        33,
        34,
        35,
        36,
        37,
        39
    };
    /// <summary>
    /// Time since the last reveal step in Update; it is reset to 0 at each step.
    /// </summary>
    private float delay;
    /// <summary>
    /// Next entry of resultObjs to reveal; Update shows entries 0 to 4.
    /// </summary>
    private int showCount;
    /// <summary>
    /// Set by ShowResult to start the reveal and cleared by Update after the fifth entry.
    /// </summary>
    private bool on;
    /// <summary>
    /// True from ShowResult until either button path closes the popup.
    /// </summary>
    public bool showResult;
    private bool talkOn;
    public ResultBar resultBar;
    /// <summary>
    /// Every text except index 2 gets its font size and box size doubled and its scale halved, so
    /// its on-screen size is unchanged while the font is rendered at twice the size. Texts 4 and 5
    /// are set before this loop and text 7 after it.
    /// </summary>
    protected override void SetLanguage()
    {
        texts[4].text = Singleton<GlobalData>.instence.uiWord[17];
        texts[5].text = Singleton<GlobalData>.instence.uiWord[2];
        for (int i = 0; i < texts.Length; i++)
        {
            if (i != 2)
            {
                texts[i].fontSize *= 2;
                RectTransform rectTransform = texts[i].rectTransform;
                rectTransform.localScale = rectTransform.localScale * 0.5f;
                texts[i].rectTransform.sizeDelta *= 2f;
            }
        }
        texts[7].text = Singleton<GlobalData>.instence.uiWord[106];
    }

    protected override void Start()
    {
        // Without gameCheck nothing is set up here, not even resultUnits.
        if (Singleton<GameData>.instence.gameCheck)
        {
            resultUnits = new List<ResultUnit>();
            base.Start();
            if (!Singleton<GameData>.instence.gameClearCheck)
            {
                int killmeEnemyIndex = Singleton<GameData>.instence.killmeEnemyIndex;
                enemyCollection.SetEnemyCollentInfo(enemyCollectionList, killmeEnemyIndex);
                // For example, enemy 3 is in group 5, which selects pics[6] and
                // tipsWord[tipIndexs[5]], that is tipsWord[37].
                int enemyIndexType = GetEnemyIndexType(killmeEnemyIndex);
                images[4].sprite = pics[1 + enemyIndexType];
                texts[6].text = Singleton<GlobalData>.instence.tipsWord[tipIndexs[enemyIndexType]];
                failGuide.SetActive(value: true);
                // A defeat keeps 30% of the battle exp, e.g. 200 becomes 60; ResultUnit reads its
                // "+" gain text from this same field.
                Singleton<GameData>.instence.exp *= 0.3f;
                if (Singleton<GameData>.instence.questCheck)
                {
                    // The second argument is false on defeat and true on the clear path below.
                    SingletonObj<UserData>.instence.RemoveQuest(Singleton<DataManager>.instence.questData.questinfos[Singleton<GameData>.instence.currentQuestNumber].questNumber, false);
                }
            }
            else if (Singleton<GameData>.instence.questCheck)
            {
                SetReward(Singleton<GameData>.instence.questinfos.rewardType);
                if (Singleton<GameData>.instence.gameClearCheck)
                {
                    SingletonObj<UserData>.instence.RemoveQuest(Singleton<DataManager>.instence.questData.questinfos[Singleton<GameData>.instence.currentQuestNumber].questNumber, true);
                }
            }
        }
    }

    /// <summary>
    /// Maps an enemy index to one of seven groups, 0 to 6, which chooses both the guide image
    /// pics[1 + group] and the tip; any index not listed returns -1.
    /// </summary>
    private int GetEnemyIndexType(int index)
    {
        int result = -1;
        switch (index)
        {
            case 18:
            case 27:
            case 34:
            case 38:
            case 42:
                result = 0;
                break;
            case 0:
            case 20:
            case 29:
            case 37:
                result = 1;
                break;
            case 11:
            case 23:
                result = 2;
                break;
            case 7:
            case 13:
            case 26:
            case 35:
                result = 3;
                break;
            case 1:
            case 2:
            case 4:
            case 5:
            case 6:
            case 9:
            case 15:
            case 16:
            case 22:
            case 43:
            case 44:
                result = 4;
                break;
            case 3:
                result = 5;
                break;
            case 8:
            case 10:
            case 12:
            case 14:
            case 17:
            case 19:
            case 21:
            case 24:
            case 25:
            case 28:
            case 30:
            case 31:
            case 32:
            case 33:
            case 36:
            case 39:
            case 40:
            case 41:
            case 45:
                result = 6;
                break;
        }
        return result;
    }

    /// <summary>
    /// Shows and grants the quest reward by type: 0 gold, 1 a fixed item, 2 a unit, 3 a random
    /// item. An item sprite index is the item number times 6 plus the tier, as case 3 shows, and
    /// numbers from 1000 up are armor looked up modulo 1000. Any other type leaves images[2] shown
    /// with its sprite unchanged and grants nothing.
    /// </summary>
    private void SetReward(int num)
    {
        int num2 = -1;
        images[2].gameObject.SetActive(value: true);
        switch (num)
        {
            case 0:
                images[2].sprite = pics[0];
                images[2].SetNativeSize();
                // Gold is added and both the user and goods saves are written right away.
                SingletonObj<UserData>.instence.myGoods.gold += Singleton<GameData>.instence.questinfos.rewardValue;
                texts[3].text = Singleton<GameData>.instence.questinfos.rewardValue.ToString();
                texts[3].gameObject.SetActive(value: true);
                SingletonObj<UserData>.instence.SaveData(SaveType.User);
                SingletonObj<UserData>.instence.SaveData(SaveType.Goods);
                break;
            case 1:
                // The +2 is the tier passed to AddItem below. For example, rewardValue 3 gives
                // itemWeapon[20], and rewardValue 1002 gives 6014, so itemArmor[14].
                num2 = Singleton<GameData>.instence.questinfos.rewardValue * 6 + 2;
                if (num2 < 1000)
                {
                    images[2].sprite = Singleton<UIImageZip>.instence.itemWeapon[num2];
                }
                else
                {
                    images[2].sprite = Singleton<UIImageZip>.instence.itemArmor[num2 % 1000];
                }
                images[2].SetNativeSize();
                images[3].gameObject.SetActive(value: true);
                SingletonObj<UserData>.instence.AddItem(-1, Singleton<GameData>.instence.questinfos.rewardValue, 2);
                SingletonObj<UserData>.instence.SaveData(SaveType.User);
                break;
            case 2:
                // Unit icons use six entries per unit with no tier offset, e.g. rewardValue 4
                // gives unitIconZip[24]; no save call is made in this case.
                num2 = Singleton<GameData>.instence.questinfos.rewardValue * 6;
                images[2].sprite = Singleton<UIImageZip>.instence.unitIconZip[num2];
                images[2].SetNativeSize();
                images[3].gameObject.SetActive(value: true);
                SingletonObj<UserData>.instence.AddUnit(Singleton<GameData>.instence.questinfos.rewardValue);
                Singleton<SteamAchievement>.instence.CheckHeroAchiveMent(Singleton<GameData>.instence.questinfos.rewardValue - 2);
                break;
            case 3:
                {
                    // Integer Random.Range excludes the upper bound, so coin is 0 or 1, weapons
                    // are 0 to 14 and armor is 1000 to 1002. For example, armor 1001 gives (6006 +
                    // 1) % 1000, which is itemArmor[7].
                    int coin = UnityEngine.Random.Range(0, 2);
                    int tier = 1;
                    if (coin == 0)
                    {
                        num2 = UnityEngine.Random.Range(0, 15);
                        images[2].sprite = Singleton<UIImageZip>.instence.itemWeapon[num2 * 6 + tier];
                    }
                    else
                    {
                        num2 = UnityEngine.Random.Range(1000, 1003);
                        images[2].sprite = Singleton<UIImageZip>.instence.itemArmor[(num2 * 6 + tier) % 1000];
                    }
                    images[2].SetNativeSize();
                    images[3].gameObject.SetActive(value: true);
                    SingletonObj<UserData>.instence.AddItem(-1, num2, tier);
                    SingletonObj<UserData>.instence.SaveData(SaveType.User);
                    break;
                }
        }
    }

    protected override void Update()
    {
        if (on)
        {
            // After more than 0.2 s, each step reveals the next of resultObjs 0 to 4 and resets
            // delay to 0, dropping the overshoot. The five entries therefore appear about 0.2 s
            // apart, and the reveal ends once showCount passes 4.
            delay += Time.deltaTime;
            if (delay > 0.2f)
            {
                resultObjs[showCount].gameObject.SetActive(value: true);
                delay = 0f;
                showCount++;
                if (showCount > 4)
                {
                    on = false;
                }
            }
        }
    }

    protected override void ButtonFuntion(string btnname, string tagname)
    {
        if (btnname != null)
        {
            // "Done" advances the result screen: with a quest it swaps resultObjs 5 for 6 and
            // plays the clear or fail event, and without one it closes the popup directly. Names
            // other than "Done" and "TalkEvent" are ignored.
            if (!(btnname == "Done"))
            {
                if (!(btnname == "TalkEvent"))
                {
                    return;
                }
                SingletonObj<SoundSystem>.instence.PlayUISound("button1");
                // The popup closes only on a press for which TalkCheck(2, 1) returns true.
                if (TalkCheck(2, 1))
                {
                    Singleton<GlobalData>.instence.FindObjectScript<WorldSystem>("WorldSystem").OffPath();
                    SingletonObj<ConvenientFunction>.instence.DelLastEnterButtonFunc();
                    SetClosePopUp(0);
                    showResult = false;
                    // A cleared Boss_Kill quest with clearNumber 14 raises the counter and saves
                    // it under "TLOTP", which TittlePopup reads to star the slot. It then switches
                    // to the "EndingMagicCube" scene.
                    if (Singleton<GameData>.instence.questCheck && Singleton<GameData>.instence.gameClearCheck && Singleton<GameData>.instence.questWarInfo.clearCondition == (int)ClearKind.Boss_Kill && Singleton<GameData>.instence.questWarInfo.clearNumber == 14)
                    {
                        SingletonObj<UserData>.instence.the_Load_Of_The_Parties_Clear++;
                        BaseSave.SaveBinary("TLOTP", SingletonObj<UserData>.instence.the_Load_Of_The_Parties_Clear);
                        SingletonObj<SceneSystem>.instence.SetSceneName("EndingMagicCube");
                    }
                }
            }
            else
            {
                // The enter-button entry pushed by SetOpenPopUp is removed first; on the quest
                // path btns[1] is pushed in its place at the end.
                SingletonObj<ConvenientFunction>.instence.DelLastEnterButtonFunc();
                SingletonObj<SoundSystem>.instence.PlayUISound("button1");
                Singleton<GlobalData>.instence.FindObjectScript<WorldSystem>("WorldSystem").SetUserPt();
                Singleton<GlobalData>.instence.FindObjectScript<WorldManager>("WorldManager").SetToggleState(value: true);
                if (Singleton<GameData>.instence.questCheck)
                {
                    resultObjs[5].gameObject.SetActive(value: false);
                    resultObjs[6].gameObject.SetActive(value: true);
                    if (Singleton<GameData>.instence.gameClearCheck)
                    {
                        SingletonObj<SoundSystem>.instence.PlayUISound("win");
                        // Event numbers in quest data are 1-based, hence the -1 into eventInfos.
                        // The quest marker is removed from the world piece of the last worldInfo
                        // entry.
                        SetContents(Singleton<DataManager>.instence.eventData.eventInfos[Singleton<DataManager>.instence.questData.questinfos[Singleton<GameData>.instence.currentQuestNumber].clearEvent - 1], 2, 1, -1);
                        Singleton<GlobalData>.instence.FindObjectScript<WorldSystem>("WorldSystem").worldPieces[Singleton<GameData>.instence.worldInfo[Singleton<GameData>.instence.worldInfo.Count - 1].GetMyArrNum()].OffQuestImage();
                    }
                    else
                    {
                        SetContents(Singleton<DataManager>.instence.eventData.eventInfos[Singleton<DataManager>.instence.questData.questinfos[Singleton<GameData>.instence.currentQuestNumber].failEvent - 1], 2, 1, -1);
                        int questNumber = Singleton<DataManager>.instence.questData.questinfos[Singleton<GameData>.instence.currentQuestNumber].questNumber;
                        // A failed quest removes the world marker only for quest numbers 40 to 71.
                        if (questNumber >= 40 && questNumber < 72)
                        {
                            Singleton<GlobalData>.instence.FindObjectScript<WorldSystem>("WorldSystem").worldPieces[Singleton<GameData>.instence.worldInfo[Singleton<GameData>.instence.worldInfo.Count - 1].GetMyArrNum()].OffQuestImage();
                        }
                    }
                    SingletonObj<ConvenientFunction>.instence.AddEnterButtonFunc(btns[1]);
                }
                else
                {
                    Singleton<GlobalData>.instence.FindObjectScript<WorldSystem>("WorldSystem").OffPath();
                    showResult = false;
                    SetClosePopUp(0);
                }
            }
        }
    }

    /// <summary>
    /// Opens the popup, updates each unit's entry flags, places the result tiles, fills the exp
    /// bar, starts the reveal and saves every owned unit.
    /// </summary>
    public void ShowResult()
    {
        showResult = true;
        SetOpenPopUp();
        for (int i = 0; i < SingletonObj<UserData>.instence.unitInfos.Length; i++)
        {
            SingletonObj<UserData>.instence.unitInfos[i].thisEnterGame = 0;
            // A unit with cotinueGameCount of 3 or more gets -1 on rolls 21 to 100, a chance of 80
            // in 101. A unit at -3 or lower gets 1 on rolls 51 to 100, a chance of 50 in 101.
            // Either hit also resets the count to 0.
            if (SingletonObj<UserData>.instence.unitInfos[i].cotinueGameCount >= 3)
            {
                if (20 < UnityEngine.Random.Range(0, 101))
                {
                    SingletonObj<UserData>.instence.unitInfos[i].thisEnterGame = -1;
                    SingletonObj<UserData>.instence.unitInfos[i].cotinueGameCount = 0;
                }
            }
            else if (SingletonObj<UserData>.instence.unitInfos[i].cotinueGameCount <= -3 && 50 < UnityEngine.Random.Range(0, 101))
            {
                SingletonObj<UserData>.instence.unitInfos[i].thisEnterGame = 1;
                SingletonObj<UserData>.instence.unitInfos[i].cotinueGameCount = 0;
            }
        }
        // Tiles form a triangle of rows with 4, 3, 2 and 1 slots, ten in all, matching the num <
        // 10 cap. Each row starts at x = -y and steps 100 to the right: row 0 sits at y 150 with x
        // from -150 to 150, and the last row holds one tile at (0, 0).
        pt.y = 150f;
        pt.x = 0f - pt.y;
        int num = 0;
        for (int j = 0; j < 4; j++)
        {
            for (int k = 4; k > j; k--)
            {
                // A -1 entry ends placement, because num advances only when a tile is placed.
                if (num < 10 && Singleton<GameData>.instence.unitNumber[num] != -1)
                {
                    ResultUnit resultUnit = UnityEngine.Object.Instantiate(this.resultUnit, resultObjs[1]);
                    resultUnit.SetMyUnit(Singleton<UIImageZip>.instence.unitZip[SingletonObj<UserData>.instence.GetUnitImageNum(Singleton<GameData>.instence.unitNumber[num])], Singleton<GameData>.instence.unitNumber[num], pt);
                    num++;
                    resultUnits.Add(resultUnit);
                    pt.x += 100f;
                }
            }
            pt.y -= 50f;
            pt.x = 0f - pt.y;
        }
        SetResultBar();
        on = true;
        // Only owned units are saved, with one save call per unit index.
        for (int i = 0; i < SingletonObj<UserData>.instence.unitInfos.Length; i++)
        {
            if (SingletonObj<UserData>.instence.unitInfos[i].ownCheck)
            {
                SingletonObj<UserData>.instence.SaveData(SaveType.Unit, i);
            }
        }
    }

    private void SetResultBar()
    {
        resultBar.SetExpBar();
    }

    /// <summary>
    /// Halts world movement while the popup is open and registers btns[0] through
    /// AddEnterButtonFunc.
    /// </summary>
    public override void SetOpenPopUp()
    {
        base.SetOpenPopUp();
        Singleton<GlobalData>.instence.FindObjectScript<WorldMove>("WorldMove").moveOn = false;
        SingletonObj<ConvenientFunction>.instence.AddEnterButtonFunc(btns[0]);
    }

    /// <summary>
    /// Restores world movement; both button paths remove their enter-button entry before calling
    /// this.
    /// </summary>
    public override void SetClosePopUp(int state = 0)
    {
        base.SetClosePopUp(state);
        Singleton<GlobalData>.instence.FindObjectScript<WorldMove>("WorldMove").moveOn = true;
    }
}
