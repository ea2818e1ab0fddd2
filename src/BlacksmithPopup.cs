/*
 * Runs the blacksmith popup: its tabs open and close the compose, production, buy and sell popups,
 * and it carries out two coroutine-driven jobs, making items from materials and merging three
 * equal items into one of the next tier. ableItems counts the player's unequipped items by row and
 * tier, and ableItemNumber keeps one item for each full set of three. ComposeAllItemsPrice turns
 * that list into the gold cost shown in texts[13]. SetComposeAbleItmes must run again whenever the
 * bag changes. The product and compose flags stop a second job from starting while one is running.
 * On the first visit a talk event plays, and its OK button saves that the talk was seen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class BlacksmithPopup : baseui
{
    /// <summary>
    /// Count of mergeable items: rows are item numbers (see SetComposeAbleItmes) and columns are
    /// tiers 0-5.
    /// </summary>
    int[,] ableItems = new int[25, 6];
    /// <summary>
    /// One entry is added each time a row/tier count reaches a multiple of three, so seven matching
    /// items give two entries.
    /// </summary>
    List<ItemInfo> ableItemNumber = new List<ItemInfo>();
    public GameObject[] blackSmithInfo;
    public ObjSetAni aniImage;
    public GameObject resultObj;
    public GameObject[] contents;

    Goods userGoods;
    /// <summary>
    /// Set only by SetUserSmith; while false, SetOpenPopUp plays an NPC voice line and uses event
    /// 20.
    /// </summary>
    bool userSmithOn;
    int userSmithIndex;
    /// <summary>
    /// Stays 0 unless SetUserSmith runs; any other value limits merging to tiers up to this level.
    /// </summary>
    int userSmithLv;

    protected override void SetLanguage()
    {
        // Only these text slots are localised here; texts 9, 10 and 12 are filled when a result is
        // shown.
        texts[0].text = Singleton<GlobalData>.instence.uiWord[7];
        texts[1].text = Singleton<GlobalData>.instence.uiWord[30];
        texts[2].text = Singleton<GlobalData>.instence.uiWord[31];
        texts[3].text = Singleton<GlobalData>.instence.uiWord[32];
        texts[4].text = Singleton<GlobalData>.instence.uiWord[33];
        texts[5].text = Singleton<GlobalData>.instence.uiWord[30];
        texts[7].text = Singleton<GlobalData>.instence.uiWord[71];
        texts[8].text = Singleton<GlobalData>.instence.uiWord[2];
        texts[13].text = Singleton<GlobalData>.instence.uiWord[89];
    }

    protected override void Start()
    {
        base.Start();
        Singleton<GlobalData>.instence.FindObjectScript<WorldManager>("WorldManager").SetAbleGuade(0, 2, false);
        // Info panel i follows toggle i+1, so blackSmithInfo needs at least one fewer entry than
        // toggles.
        for (int i = 0; i < blackSmithInfo.Length; i++)
        {
            blackSmithInfo[i].SetActive(toggles[i + 1].isOn);
        }
        aniImage.SetAni(aniImage.transform.GetChild(1));
        userGoods = SingletonObj<UserData>.instence.myGoods;

        // If the introduction talk was already saved, the talk content is swapped for the main
        // content straight away.
        if(SingletonObj<UserData>.instence.villageTalk[2])
        {
            contents[0].SetActive(false);
            contents[1].SetActive(true);
        }
        SetComposeAbleItmes();

        texts[13].text = Singleton<GlobalData>.instence.uiWord[89] + " " + ComposeAllItemsPrice().ToString();
    }

    /// <summary>
    /// Picks a random metallurgy unit for the portrait; a result of -1 leaves images[0] as it was.
    /// Toggles 3 and 4 are hidden in this mode.
    /// </summary>
    internal void SetUserSmith(int smithLv)
    {
        userSmithLv = smithLv;
        userSmithOn = true;
        userSmithIndex = SingletonObj<UserData>.instence.RandMetallurgyUnit();
        if(userSmithIndex >= 0)
        {
            images[0].sprite = Singleton<UIImageZip>.instence.hero_IllustZip[userSmithIndex];
        }
        toggles[3].gameObject.SetActive(false);
        toggles[4].gameObject.SetActive(false);
    }

    /// <summary>
    /// Each tab opens its popup when switched on and closes it when switched off. The Compose tab
    /// also rebuilds the merge list and price before it opens.
    /// </summary>
    protected override void ToggleFuntion(string togglename, string tagname, bool ison)
    {
        switch (togglename)
        {
            case "Compose":
                if (ison)
                {
                    SetComposeAbleItmes();
                    texts[13].text = Singleton<GlobalData>.instence.uiWord[89] + " " + ComposeAllItemsPrice().ToString();
                    Singleton<GlobalData>.instence.FindObjectScript<ComposePopup>("Compose").SetOpenPopUp();
                }
                else
                {
                    Singleton<GlobalData>.instence.FindObjectScript<ComposePopup>("Compose").SetClosePopUp(0);
                }
                break;
            case "Production":
                if (ison)
                {
                    Singleton<GlobalData>.instence.FindObjectScript<ProductPopup>("Production").SetOpenPopUp();
                }
                else
                {
                    Singleton<GlobalData>.instence.FindObjectScript<ProductPopup>("Production").SetClosePopUp(0);
                }
                break;
            case "Buy":
                if (ison)
                {
                    Singleton<GlobalData>.instence.FindObjectScript<BuyPopup>("Buy").SetOpenPopUp();
                }
                else
                {
                    Singleton<GlobalData>.instence.FindObjectScript<BuyPopup>("Buy").SetClosePopUp(0);
                }
                break;
            case "Sell":
                if (ison)
                {
                    Singleton<GlobalData>.instence.FindObjectScript<SellPopup>("Sell").SetOpenPopUp();
                }
                else
                {
                    Singleton<GlobalData>.instence.FindObjectScript<SellPopup>("Sell").SetClosePopUp(0);
                }
                break;
            case "Blacksmith":
                // Switching the Blacksmith toggle off closes this popup and turns toggles[1] back
                // on, so the next opening starts on that tab.
                if(!ison)
                {
                    SetClosePopUp(0);
                    toggles[1].isOn = true;
                }
                break;
        }
    }

    /// <summary>
    /// Each opening rebuilds the merge list and opens the Compose popup.
    /// </summary>
    public override void SetOpenPopUp()
    {
        base.SetOpenPopUp();
        SetComposeAbleItmes();

        texts[13].text = Singleton<GlobalData>.instence.uiWord[89] + " " + ComposeAllItemsPrice().ToString();
        Singleton<GlobalData>.instence.FindObjectScript<ComposePopup>("Compose").SetOpenPopUp();

        int eventNum = 0;
        if (!userSmithOn)
        {
            eventNum = 20;
            // Random.Range with ints excludes the upper bound, so this picks either voice line
            // with equal chance.
            SingletonObj<SoundSystem>.instence.VoiceSound(Random.Range(0, 2) == 0 ? "npc021" : "npc022");
        }
        else
        {
            eventNum = 21;
        }
        // First visit only: with no metallurgy unit available (-1), event 20 is used even in
        // player-smith mode. The world toggles stay off and Enter stays bound to btns[1] until OK
        // ends the talk.
        if (!SingletonObj<UserData>.instence.villageTalk[2])
        {
            if (SingletonObj<UserData>.instence.RandMetallurgyUnit() == -1)
            {
                eventNum = 20;
            }
            SetContents(Singleton<DataManager>.instence.eventData.eventInfos[eventNum], 11, 0, -1);

            Singleton<GlobalData>.instence.FindObjectScript<WorldManager>("WorldManager").SetToggleState(false);
            SingletonObj<ConvenientFunction>.instence.AddEnterButtonFunc(btns[1]);
        }
    }

    public override void SetClosePopUp(int state = 0)
    {
        base.SetClosePopUp(state);
        SingletonObj<SoundSystem>.instence.StopVoice();
    }

    protected override void ButtonFuntion(string btnname, string tagname)
    {
        switch (btnname)
        {
            case "OK":
                {
                    SingletonObj<SoundSystem>.instence.PlayUISound("button1");
                    // When TalkCheck returns true, the talk is saved as seen, the world toggles
                    // come back, and the Enter binding added in SetOpenPopUp is removed.
                    if (TalkCheck(11, 0))
                    {
                        contents[0].SetActive(false);
                        contents[1].SetActive(true);
                        SingletonObj<UserData>.instence.SaveVillageTalk(2, true);
                        Singleton<GlobalData>.instence.FindObjectScript<WorldManager>("WorldManager").SetToggleState(true);
                        SingletonObj<ConvenientFunction>.instence.DelLastEnterButtonFunc();
                    }
                }
                break;
            // Closes the result panel and drops the Enter binding that ProductItem or ComposeItem
            // pushed.
            case "Done":
                {
                    SingletonObj<SoundSystem>.instence.PlayUISound("button1");
                    resultObj.SetActive(false);
                    SingletonObj<ConvenientFunction>.instence.DelLastEnterButtonFunc();
                }
                break;
        }
    }

    /// <summary>
    /// Set by ProductItem and cleared when Product finishes on either branch.
    /// </summary>
    bool product;
    /// <summary>
    /// Makes makeCount items, one per frame, each taking arr[0..4] from the five material counts.
    /// tierNum is rolled for every item, and the result panel shows only the last roll.
    /// </summary>
    IEnumerator Product(int[] arr, int itemIndex, int makeCount)
    {
        Goods myGoods = SingletonObj<UserData>.instence.myGoods;
        SingletonObj<ConvenientFunction>.instence.AddEnterButtonFunc(btns[0]);
        int tierNum = 0;
        bool check = true;
        int make = 0;

        float delay = 0f;
        // If the price check fails, nothing is made; the forge animation, the production lock and
        // the enter button are released in the else branch.
        if (SingletonObj<UserData>.instence.GetPriceMenu(0))
        {
            while (check)
            {
                delay += Time.deltaTime;
                if (make < makeCount)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        myGoods.materials[i] -= arr[i];
                    }
                    // Random.Range(1, 101) gives 1-100. With a training level of 30, only rolls
                    // 1-29 are lower, so each item has a 29% chance of tier 1.
                    tierNum = Singleton<DataManager>.instence.trainingData.GetCurrentTrainingLv((int)TrainingName.ProductionProbablilty) > Random.Range(1, 101) ? 1 : 0;
                    SingletonObj<UserData>.instence.AddItem(-1, itemIndex, tierNum);
                    make++;
                }
                else
                {
                    // The loop ends one frame after the last item, on the frame where make equals
                    // makeCount.
                    check = false;
                }
                yield return null;
            }

            // delay keeps counting from the making loop, so the forge animation shows for about
            // one second in total.
            while (delay <= 1f)
            {
                delay += Time.deltaTime;
                yield return null;
            }
            aniImage.SetMyActive(false);
            Singleton<GlobalData>.instence.FindObjectScript<ProductPopup>("Production").SetMaterialString();
            product = false;

            // Sprites are stored six tiers per item. Weapon 3 at tier 1 gives 19, and armor 1002
            // at tier 1 gives 6013 % 1000 = 13.
            images[1].sprite = itemIndex < 1000 ? Singleton<UIImageZip>.instence.itemWeapon[itemIndex * 6 + tierNum] : Singleton<UIImageZip>.instence.itemArmor[(itemIndex * 6 + tierNum) % 1000];
            texts[12].text = Singleton<GlobalData>.instence.tipsWord[UnityEngine.Random.Range(0, 40)];
            resultObj.SetActive(true);

            Singleton<GlobalData>.instence.FindObjectScript<WorldManager>("WorldManager").SetLvGoldString();
            if (itemIndex < 1000)
            {
                texts[10].text = Singleton<GlobalData>.instence.itemWeaponWord[itemIndex] + "+" + (tierNum + 1);
                // The bonus shown is (tier+1)×10% for weapons and (tier+1)×3% for armor, so tier 1
                // shows 20% or 6%.
                texts[9].text = Singleton<GlobalData>.instence.uiWord[45] + "\n" + ((tierNum + 1) * 10) + "%";
            }
            else
            {
                texts[10].text = Singleton<GlobalData>.instence.itemArmorWord[itemIndex % 1000] + "+" + (tierNum + 1);
                texts[9].text = Singleton<GlobalData>.instence.uiWord[46] + "\n" + ((tierNum + 1) * 3) + "%";
            }

            SingletonObj<UserData>.instence.SaveData(SaveType.User);
            SingletonObj<UserData>.instence.SaveData(SaveType.Goods);
            // The production popup is opened again so that its contents show the new totals.
            Singleton<GlobalData>.instence.FindObjectScript<ProductPopup>("Production").SetOpenPopUp();
        }
        else
        {
            SingletonObj<SoundSystem>.instence.PlayUISound("button2");
            aniImage.SetMyActive(false);
            product = false;
            SingletonObj<ConvenientFunction>.instence.DelLastEnterButtonFunc(btns[0]);
        }
    }

    public void ProductItem(int[] arr, int itemIndex, int makeCount)
    {
        if (!product)
        {
            product = true;
            aniImage.SetMyActive(true);
            aniImage.SetPlayAni("Forge");
            SingletonObj<SoundSystem>.instence.PlayUISound("button1");
            StartCoroutine(Product(arr, itemIndex, makeCount));
        }
    }

    /// <summary>
    /// Rebuilds ableItems and ableItemNumber from scratch out of the current bag. Only items with
    /// currentStateItemNum == -1 are counted.
    /// </summary>
    void SetComposeAbleItmes()
    {
        for (int i = 0; i < 25; i++)
        {
            for (int j = 0; j < 6; j++)
            {
                ableItems[i, j] = 0;
            }
        }
        ableItemNumber.Clear();

        List<ItemInfo> myItemList = SingletonObj<UserData>.instence.myItems;
        for (int i = 0; i < myItemList.Count; i++)
        {
            // With no player smith, tiers 0-4 can be merged; with one, only tiers up to the
            // smith's level. Tier 5 is the highest and is never merged.
            if (myItemList[i].currentStateItemNum == -1 && myItemList[i].tier < 5 && userSmithLv==0
                || myItemList[i].currentStateItemNum == -1 && myItemList[i].tier <= Mathf.Min(userSmithLv, 4))
            {
                // Only Sword items use itemIndex directly; every other type maps as
                // itemIndex-1000+22, so 1001 becomes row 23.
                int itemNum = myItemList[i].itemType == ItemType.Sword ? myItemList[i].itemIndex : myItemList[i].itemIndex - 1000 + 22;
                ableItems[itemNum, myItemList[i].tier]++;
                // The item that completes each set of three stands for that set in the merge-all
                // list.
                if (ableItems[itemNum, myItemList[i].tier] % 3 == 0)
                {
                    ableItemNumber.Add(myItemList[i]);
                }
            }
        }
    }

    public int ComposeAllItemsPrice()
    {
        int goldSum = 0;
        for (int i = 0; i < ableItemNumber.Count; i++)
        {
            // Cost is 100×(tier+1)²: 100 for tier 0, 900 for tier 2, 2500 for tier 4.
            goldSum += (100 * (ableItemNumber[i].tier + 1) * (ableItemNumber[i].tier + 1));
        }
        return goldSum;
    }

    /// <summary>
    /// Works through ableItemNumber one entry per frame. For each entry the player can pay for, it
    /// deletes up to three unequipped items with the same itemImageNum, takes the gold, adds the
    /// item at the next tier and saves.
    /// </summary>
    IEnumerator ComposeItem()
    {
        bool check = true;
        List<ItemInfo> items = SingletonObj<UserData>.instence.myItems;
        texts[12].text = Singleton<GlobalData>.instence.tipsWord[UnityEngine.Random.Range(0, 40)];

        int ableCount = 0;
        float delay = 0f;
        List<int> succesItems = new List<int>();
        while (check)
        {
            delay += Time.deltaTime;
            if (ableCount < ableItemNumber.Count)
            {
                int delCount = 0;
                int needGold = 100 * (ableItemNumber[ableCount].tier + 1) * (ableItemNumber[ableCount].tier + 1);
                // An entry the player cannot afford is skipped, but ableCount still advances, so
                // later cheaper entries are still tried.
                if (SingletonObj<UserData>.instence.myGoods.gold >= needGold)
                {
                    for (int j = items.Count - 1; j >= 0; j--)
                    {
                        if (delCount < 3 && items[j].currentStateItemNum == -1 && ableItemNumber[ableCount].itemImageNum == items[j].itemImageNum)
                        {
                            delCount++;
                            SingletonObj<UserData>.instence.DelItem(items[j]);
                        }
                    }
                    SingletonObj<UserData>.instence.myGoods.gold -= needGold;
                    SingletonObj<UserData>.instence.AddItem(-1, ableItemNumber[ableCount].itemIndex, ableItemNumber[ableCount].tier + 1);
                    // Result code is itemIndex×6+newTier, the same layout the sprite tables use.
                    succesItems.Add(ableItemNumber[ableCount].itemIndex * 6 + ableItemNumber[ableCount].tier + 1);
                    SingletonObj<UserData>.instence.SaveData(SaveType.User);
                    SingletonObj<UserData>.instence.SaveData(SaveType.Goods);
                }
                
                ableCount++;
            }
            else
            {
                check = false;
            }
            yield return null;
        }

        while (delay <= 1f)
        {
            delay += Time.deltaTime;
            yield return null;
        }
        aniImage.SetMyActive(false);
        // Once the pause is over, the list and price are rebuilt from the changed bag and the
        // results go to ComposeAllResult. compose is cleared last.
        SetComposeAbleItmes();
        texts[13].text = Singleton<GlobalData>.instence.uiWord[89] + " " + ComposeAllItemsPrice().ToString();
        Singleton<GlobalData>.instence.FindObjectScript<ComposeAllResult>("ComposeAllResult").SetComposeAllResult(succesItems);
        Singleton<GlobalData>.instence.FindObjectScript<ComposePopup>("Compose").CompleteCompose();
        compose = false;
    }
    bool compose;
    /// <summary>
    /// Ignored while a merge-all is already running.
    /// </summary>
    public void ComposeItemAll()
    {
        if (!compose)
        {
            compose = true;
            aniImage.SetMyActive(true);
            aniImage.SetPlayAni("Forge");
            StartCoroutine(ComposeItem());
        }
    }

    /// <summary>
    /// Hides the forge animation after the given number of seconds; the result panel stays until
    /// Done is pressed.
    /// </summary>
    IEnumerator WaitAniTime(float time)
    {
        float delay = 0f;
        while (delay < time)
        {
            delay += Time.deltaTime;
            yield return null;
        }
        aniImage.SetMyActive(false);
    }


    /// <summary>
    /// Shows and stores the result of a single merge of an item at the given tier. The new tier is
    /// tier+1, plus one more if the ComposeProbability training roll succeeds.
    /// </summary>
    public void ComposeItem(int index, int tier)
    {
        SingletonObj<ConvenientFunction>.instence.AddEnterButtonFunc(btns[0]);

        int tierPlus = Singleton<DataManager>.instence.trainingData.GetCurrentTrainingLv((int)TrainingName.ComposeProbability) > Random.Range(1, 101) ? 1 : 0;
        // Caps the result at tier 5. For tier 4 with a bonus, 4+1+1 = 6 > 5, so tierPlus becomes 0
        // and the result is tier 5. For tier 3 with a bonus, 3+1+1 = 5, so the bonus stays.
        tierPlus = tier + 1 + tierPlus > 5 ? 5-tier-1 : tierPlus;
        SingletonObj<UserData>.instence.AddItem(-1, index, tier + 1 + tierPlus);

        int itemNum = index * 6 + tier + 1 + tierPlus;

        images[1].sprite = itemNum < 1000 ? Singleton<UIImageZip>.instence.itemWeapon[itemNum] : Singleton<UIImageZip>.instence.itemArmor[itemNum % 1000];
        aniImage.SetMyActive(true);
        aniImage.SetPlayAni("Forge");
        resultObj.SetActive(true);
        StartCoroutine(WaitAniTime(2f));
        texts[12].text = Singleton<GlobalData>.instence.tipsWord[UnityEngine.Random.Range(0, 40)];

        if (index < 1000)
        {
            texts[10].text = Singleton<GlobalData>.instence.itemWeaponWord[index] + "+" + (tier + tierPlus + 2);
            // Shows the old bonus and then the new one. A weapon going from tier 1 to tier 2 with
            // no bonus reads 20% > 30%.
            texts[9].text = Singleton<GlobalData>.instence.uiWord[45] + "\n" + ((tier + 1) * 10) + "% > <color=#d80000>" + ((tier + tierPlus + 2) * 10) + "%</color>";
        }
        else
        {
            texts[10].text = Singleton<GlobalData>.instence.itemArmorWord[index % 1000] + "+" + (tier + tierPlus + 2);
            texts[9].text = Singleton<GlobalData>.instence.uiWord[46] + "\n" + ((tier + 1) * 3) + "% > <color=#d80000>" + ((tier + tierPlus + 2)*3) + "%</color>";
        }

        SingletonObj<UserData>.instence.SaveData(SaveType.User);
        // The bag has changed, so the merge-all list and its price are built again.
        SetComposeAbleItmes();
        texts[13].text = Singleton<GlobalData>.instence.uiWord[89] + " " + ComposeAllItemsPrice().ToString();
    }
}
