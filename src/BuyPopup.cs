/*
 * Runs the shop popup that sells ten generated items and keeps its stock across sessions. On first
 * use SetBuyItem rolls random tiers and items, sorts them by tier, and saves them together with a
 * flag stored under "shop_b". Later runs decode the saved "shop" string instead of rolling again.
 * Start turns each unbought entry into a scroll slot. The single-buy and all-buy paths deduct
 * gold, mark the entry bought, remove its slot, and save the stock string and user data. The order
 * of shopDatas must stay aligned with each ItemInfo's myIndex, because purchases find their entry
 * through myIndex.
 */
using UnityEngine;

public class BuyPopup : baseui
{
    /// <summary>
    /// Number of unbought entries; it also sizes the scroll view and is written first in the saved
    /// string.
    /// </summary>
    public int itemCount;

    /// <summary>
    /// Slot picked through SetChoiceItem; while it is null the buy button only plays a sound.
    /// </summary>
    ItemSlotBuy choiceBuyItem;
    
    public RectTransform buyObj;
    public ItemInfo[] items;
    /// <summary>
    /// Ten stock entries, kept sorted by ascending tier so that their positions match the myIndex
    /// values SetItem assigns.
    /// </summary>
    ShopData[] shopDatas;

    /// <summary>
    /// Sum of the prices of the slots still for sale, shown in texts[8].
    /// </summary>
    int allPrice = 0;
    void Awake()
    {

    }
    protected override void Start()
    {
        base.Start();

        // Both arrays must exist before SetBuyItem, which fills them in place.
        items = new ItemInfo[10];
        shopDatas = new ShopData[10];

        // The "shop_b" flag records whether stock was already generated; a missing file saves the
        // current in-memory value, and an existing file overrides it.
        if (!BaseSave.FileExist("shop_b"))
            BaseSave.SaveBinary("shop_b", Singleton<GameData>.instence.resetStore);
        else
        {
            Singleton<GameData>.instence.resetStore = BaseSave.LoadBinary<bool>("shop_b");
        }

        // For fresh generation the counter restarts at zero because SetBuyItem adds one for each
        // generated entry.
        if (!Singleton<GameData>.instence.resetStore)
        {
            itemCount = 0;
        }

        SetBuyItem();

        // The view is sized by itemCount, so it holds one slot per unbought entry, and the loop
        // below fills those slots in order.
        CreateScrollView(SCROLLTYPE.vritical_scroll, gameObject, itemCount, 5, 5f, 10f, 10f);

        // dataIndex advances only on unbought entries, which keeps the slots contiguous while i
        // walks all ten entries.
        int dataIndex = 0;
        for (int i = 0; i < 10; i++)
        {
            //구매 안한것만 둔다.
            if (!shopDatas[i].buyCheck)
            {
                ItemSlotBuy buyItem = scrollslots[dataIndex].GetComponent<ItemSlotBuy>();
                // Image numbers under 1000 index the weapon sprites, and armor numbers are reduced
                // modulo 1000; the price is looked up by tier modulo 6.
                buyItem.SetBuyItemInfo(this,
                    items[i].itemImageNum < 1000 ? Singleton<UIImageZip>.instence.itemWeapon[items[i].itemImageNum] : Singleton<UIImageZip>.instence.itemArmor[items[i].itemImageNum % 1000],
                    items[i],
                    items[i].tier,
                    Singleton<DataManager>.instence.itemData.itemPrice[items[i].tier % 6]);

                ++dataIndex;
                // The price is read back from the slot after SetBuyItemInfo, so the total matches
                // what the slots display.
                allPrice += (int)buyItem.itemPrice.pricevalue;
            }
        }

    }
    /// <summary>
    /// Bubble sort by ascending tier; ten passes over ten entries always finish sorted, and equal
    /// tiers keep their order, so sorting already-sorted loaded data leaves it unchanged.
    /// </summary>
    void SortShop()
    {
        ShopData temp;
        for (int i = 0; i < shopDatas.Length; i++)
        {
            for (int j = 0; j < shopDatas.Length - 1; j++)
            {
                if (shopDatas[j].tier > shopDatas[j + 1].tier)
                {
                    temp = shopDatas[j];
                    shopDatas[j] = shopDatas[j + 1];
                    shopDatas[j + 1] = temp;
                }
            }
        }
    }

    /// <summary>
    /// Parses the string built by SetShopDataStringEncoding; an empty string leaves the freshly
    /// built entries and itemCount as they are.
    /// </summary>
    void SetShopDataStringDecoding(string dataStr)
    {
        if (dataStr.Length == 0)
            return;

        string[] data = dataStr.Split('_');


        itemCount = int.Parse(data[0]);
        for (int i = 0; i < 10; i++)
        {
            // Entry i reads three fields after the count; for i = 2 that is data[7] for itemIndex,
            // data[8] for tier and data[9] for buyCheck.
            int dataIndex = i * 3;
            shopDatas[i].itemIndex = int.Parse(data[dataIndex + 1]);
            shopDatas[i].tier = int.Parse(data[dataIndex + 2]);
            shopDatas[i].buyCheck = bool.Parse(data[dataIndex + 3]);
        }

    }
    /// <summary>
    /// Writes the count, then itemIndex, tier and buyCheck for all ten entries, each value followed
    /// by '_', so Split yields an empty last field; buyCheck is written as True or False, which
    /// bool.Parse reads back.
    /// </summary>
    string SetShopDataStringEncoding()
    {
        string data = "";

        data += itemCount.ToString() + "_";
        for (int i = 0; i < 10; i++)
        {
            data += shopDatas[i].itemIndex.ToString() + "_";
            data += shopDatas[i].tier.ToString() + "_";
            data += shopDatas[i].buyCheck.ToString() + "_";
        }
        return data;
    }

    protected override void ButtonFuntion(string btnname, string tagname)
    {
        if (btnname == "BuyButton")
        {
            if (choiceBuyItem != null)
            {
                // If gold falls short nothing happens here; SetChoiceItem has already disabled the
                // button in that case.
                if (SingletonObj<UserData>.instence.myGoods.gold >= choiceBuyItem.itemPrice.pricevalue)
                {
                    SingletonObj<SoundSystem>.instence.PlayUISound("button1");
                    SingletonObj<UserData>.instence.myGoods.gold -= choiceBuyItem.itemPrice.pricevalue;
                    
                    // myIndex equals the entry's position in shopDatas, so this marks the bought
                    // entry without searching.
                    shopDatas[choiceBuyItem.itemInfo.myIndex].buyCheck = true;
                    --itemCount;
                    // The stock is saved right after the entry is marked bought, before the item
                    // is given to the user.
                    BaseSave.SaveBinary("shop", SetShopDataStringEncoding());


                    SingletonObj<UserData>.instence.AddItem(choiceBuyItem.itemInfo);
                    allPrice -= (int)choiceBuyItem.itemPrice.pricevalue;
                    texts[8].text = allPrice.ToString();
                    // The value BuyMySelf returns tells DelScrollSlot which slot to remove; the
                    // all-buy button is then judged against the first remaining slot.
                    DelScrollSlot(choiceBuyItem.BuyMySelf());
                    if (scrollslots.Count > 0)
                    {
                        if (SingletonObj<UserData>.instence.myGoods.gold < scrollslots[0].GetComponent<ItemSlotBuy>().itemPrice.pricevalue)
                        {
                            btns[2].image.sprite = pics[0];
                            btns[2].interactable = false;
                        }
                        else
                        {
                            btns[2].image.sprite = pics[1];
                            btns[2].interactable = true;
                        }
                    }
                    else
                    {
                        btns[2].image.sprite = pics[0];
                        btns[2].interactable = false;
                    }

                    // Clears the selection panel so the removed slot is no longer referenced.
                    Reset();
                    Singleton<GlobalData>.instence.FindObjectScript<WorldManager>("WorldManager").SetLvGoldString();

                    // Saves item, user and goods data after the gold and inventory changes.
                    SingletonObj<UserData>.instence.SaveData(SaveType.Item, -1, -1);
                    SingletonObj<UserData>.instence.SaveData(SaveType.User, -1, -1);
                    SingletonObj<UserData>.instence.SaveData(SaveType.Goods, -1, -1);
                }
            }
            else
            {
                SingletonObj<SoundSystem>.instence.PlayUISound("button2");
            }
        }
        else if(btnname == "BlacksmithBG")
        {
            // Clicking the background turns off the chosen slot's first toggle.
            if (choiceBuyItem != null)
            {
                choiceBuyItem.toggles[0].isOn = false;
            }
        }
        else if (btnname == "AllBuyButton")
        {
            AllBuy();
        }
    }
    void AllBuy()
    {
        SingletonObj<SoundSystem>.instence.PlayUISound("button1");
        // count takes a snapshot of itemCount because the loop decrements itemCount on each
        // purchase.
        int count = itemCount;
        //돈이 안되면 스킵
        int j = 0;
        for (int i = 0; i < count; i++)
        {
            // j moves only past slots that cannot be afforded; a bought slot is removed, so the
            // next slot shifts into position j. Example: with gold 150 and prices 100, 100, 50,
            // the first slot is bought, the second is skipped (j becomes 1), and the third, now at
            // index 1, is bought.
            ItemSlotBuy buyItem = scrollslots[j].GetComponent<ItemSlotBuy>();
            if (SingletonObj<UserData>.instence.myGoods.gold >= buyItem.itemPrice.pricevalue)
            {
                SingletonObj<UserData>.instence.myGoods.gold -= buyItem.itemPrice.pricevalue;

                shopDatas[buyItem.itemInfo.myIndex].buyCheck = true;
                --itemCount;

                SingletonObj<UserData>.instence.AddItem(buyItem.itemInfo);
                DelScrollSlot(buyItem.BuyMySelf());
                allPrice -= (int)buyItem.itemPrice.pricevalue;
            }
            else
            {
                j++;
            }
        }
        
        texts[8].text = allPrice.ToString();
        if (scrollslots.Count > 0)
        {
            if (SingletonObj<UserData>.instence.myGoods.gold < scrollslots[0].GetComponent<ItemSlotBuy>().itemPrice.pricevalue)
            {
                btns[2].image.sprite = pics[0];
                btns[2].interactable = false;
            }
            else
            {
                btns[2].image.sprite = pics[1];
                btns[2].interactable = true;
            }
        }
        else
        {
            btns[2].image.sprite = pics[0];
            btns[2].interactable = false;
        }

        Reset();
        
        // Unlike the single buy, the stock string is saved once after the whole loop.
        BaseSave.SaveBinary("shop", SetShopDataStringEncoding());
        Singleton<GlobalData>.instence.FindObjectScript<WorldManager>("WorldManager").SetLvGoldString();
        SingletonObj<UserData>.instence.SaveData(SaveType.Item, -1, -1);
        SingletonObj<UserData>.instence.SaveData(SaveType.User, -1, -1);
        SingletonObj<UserData>.instence.SaveData(SaveType.Goods, -1, -1);
    }

    /// <summary>
    /// Refreshes the total and the all-buy button each time the popup opens, since gold may have
    /// changed while it was closed.
    /// </summary>
    public override void SetOpenPopUp()
    {
        base.SetOpenPopUp();

        texts[8].text = allPrice.ToString();
        if (scrollslots.Count > 0)
        {
            if (SingletonObj<UserData>.instence.myGoods.gold < scrollslots[0].GetComponent<ItemSlotBuy>().itemPrice.pricevalue)
            {
                btns[2].image.sprite = pics[0];
                btns[2].interactable = false;
            }
            else
            {
                btns[2].image.sprite = pics[1];
                btns[2].interactable = true;
            }
        }
        else
        {
            btns[2].image.sprite = pics[0];
            btns[2].interactable = false;
        }

    }
    public override void SetClosePopUp(int state = 0)
    {
        base.SetClosePopUp(state);
        Reset();
    }

    /// <summary>
    /// Fills the detail panel for the chosen slot and decides whether the buy button can be used.
    /// </summary>
    public void SetChoiceItem(ItemSlotBuy buyItem)
    {

        choiceBuyItem = buyItem;

        images[0].sprite = buyItem.images[0].sprite;
        texts[1].text = buyItem.itemPrice.pricevalue.ToString();

        texts[2].text = buyItem.itemInfo.itemName;
        texts[3].text = buyItem.itemInfo.itemInfo;
        int itemIndex = buyItem.itemInfo.itemIndex;
        if (itemIndex < 1000)
        {
            // The shown level is tier + 1; the stat line is (tier + 1) × 10 percent for weapons,
            // so tier 2 shows 30%, and (tier + 1) × 3 percent for armor, so tier 2 shows 9%.
            texts[5].text = Singleton<GlobalData>.instence.itemWeaponWord[itemIndex] + "+" + (buyItem.itemInfo.tier + 1).ToString();
            texts[6].text = Singleton<GlobalData>.instence.uiWord[45] + "\n" + ((buyItem.itemInfo.tier + 1) * 10).ToString() + "%";
        }
        else
        {
            texts[5].text = Singleton<GlobalData>.instence.itemArmorWord[itemIndex % 1000] + "+" + (buyItem.itemInfo.tier+1).ToString();
            texts[6].text = Singleton<GlobalData>.instence.uiWord[46] + "\n" + ((buyItem.itemInfo.tier + 1) * 3).ToString() + "%";
        }

        if (SingletonObj<UserData>.instence.myGoods.gold < choiceBuyItem.itemPrice.pricevalue)
        {
            btns[0].interactable = false;
            btns[0].image.sprite = pics[0];
        }
        else
        {
            btns[0].interactable = true;
            btns[0].image.sprite = pics[1];
            // The buy button is registered for the enter shortcut only when the item is
            // affordable; Reset removes it again with DelLastEnterButtonFunc.
            SingletonObj<ConvenientFunction>.instence.AddEnterButtonFunc(btns[0]);
        }
    }
    public void Buy(bool on)
    {
        buyObj.gameObject.SetActive(on);
    }

    /// <summary>
    /// Hides the buy panel and clears the selection; it runs after purchases and when the popup
    /// closes.
    /// </summary>
    public void Reset()
    {
        buyObj.gameObject.SetActive(false);
        choiceBuyItem = null;
        images[0].sprite = null;
        texts[1].text = "";

        texts[2].text = "";
        texts[3].text = "";

        SingletonObj<ConvenientFunction>.instence.DelLastEnterButtonFunc(btns[0]);
    }

    /// <summary>
    /// Either rolls new stock (when resetStore is false) or loads saved stock, then builds an
    /// ItemInfo for every entry, bought ones included; Start skips the bought ones.
    /// </summary>
    public void SetBuyItem()
    {
        WorldSystem worldSystem = Singleton<GlobalData>.instence.FindObjectScript<WorldSystem>("WorldSystem");

        for (int i = 0; i < 10; i++)
        {
            shopDatas[i] = new ShopData();
            if (!Singleton<GameData>.instence.resetStore)
            {
                shopDatas[i].buyCheck = false;
                // Random.Range with int arguments excludes the upper bound, so tiers run from 0 to
                // the blacksmith level minus 1.
                shopDatas[i].tier = UnityEngine.Random.Range(0, worldSystem.GetVillegeBlackSmithLv());
                // Even chance of a weapon index from 0 to 14 or an armor index from 1000 to 1002.
                shopDatas[i].itemIndex = UnityEngine.Random.Range(0, 2) == 0 ? UnityEngine.Random.Range(0, 15) : UnityEngine.Random.Range(1000, 1003);
                ++itemCount;
            }
        }

        //파일에서 로드
        if (Singleton<GameData>.instence.resetStore)
        {
            // If no "shop" file exists, the entries keep their new ShopData defaults.
            if (BaseSave.FileExist("shop") == true)
            {
                string dataStr = BaseSave.LoadBinary<string>("shop");
                SetShopDataStringDecoding(dataStr);
            }

            //정렬
            SortShop();
        }

        //첫꺼
        if (!Singleton<GameData>.instence.resetStore)
        {
            //정렬
            SortShop();

            // Setting and saving the flag along with the sorted stock makes later Starts load this
            // same stock instead of rolling again.
            Singleton<GameData>.instence.resetStore = true;
            BaseSave.SaveBinary("shop_b", Singleton<GameData>.instence.resetStore);
            BaseSave.SaveBinary("shop", SetShopDataStringEncoding());
        }


        for (int i = 0; i < 10; i++)
        {
            SetItem(i, shopDatas[i].tier, shopDatas[i].itemIndex);
        }

    }

    /// <summary>
    /// myIndex links the ItemInfo back to shopDatas[i] for purchases.
    /// </summary>
    void SetItem(int i, int tier, int index)
    {
        items[i] = new ItemInfo(null);
        items[i].myIndex = i;
        items[i].itemIndex = index;
        if (items[i].itemIndex < 1000)
            items[i].itemType = ItemType.Sword;
        else
            items[i].itemType = ItemType.Armor;

        if (index < 1000)
        {
            items[i].itemName = Singleton<GlobalData>.instence.itemWeaponWord[index] + "+" + (tier + 1).ToString();
        }
        else
        {
            items[i].itemName = Singleton<GlobalData>.instence.itemArmorWord[index % 1000] + "+" + (tier+1).ToString();
        }
        // Unlike the detail text, this description joins the word and the percentage without a
        // line break.
        items[i].itemInfo = Singleton<GlobalData>.instence.uiWord[index < 1000 ? 45 : 46]  + ((tier + 1) * (index < 1000 ? 10 : 3)).ToString();
        items[i].tier = tier;
        items[i].currentStateItemNum = -1;
        // Each item index gets six image numbers offset by tier: weapon 3 at tier 2 gives 20, and
        // armor 1001 at tier 1 gives 6007, which Start reduces to armor sprite 7.
        items[i].itemImageNum = items[i].itemIndex * 6 + items[i].tier;
    }

}
