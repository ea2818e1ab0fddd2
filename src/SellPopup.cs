/*
 * Lists unused items, those with currentStateItemNum of -1, for sale. Each slot gets its own
 * ItemInfo filled by SetData and a price from itemPrice[itemImageNum % 6]. Choosing a slot stores
 * it and shows the price, name and bonus. The Sell button adds the gold, deletes the item, removes
 * the slot, saves item, user and goods data and rebuilds the list. Reset hides the panel, clears
 * the choice and removes the enter-key binding.
 */
using UnityEngine;

public class SellPopup : baseui
{
	float priceGold;
	ItemSlotSell choiceSellItem;
	int currentCount;
	public RectTransform sellObj;
	protected override void Start()
    {
		base.Start();
		// Here slot positions match myItems positions, so a slot whose item is in use is never
		// filled.
		CreateScrollView(SCROLLTYPE.vritical_scroll,gameObject, SingletonObj<UserData>.instence.myItems.Count, 5, 5, 10, 10);
		currentCount = SingletonObj<UserData>.instence.myItems.Count;
		for (int i = 0; i < currentCount; i++)
		{
			if (SingletonObj<UserData>.instence.myItems[i].currentStateItemNum == -1)
			{
				int itemImageIndex = SingletonObj<UserData>.instence.myItems[i].itemImageNum;
				ItemInfo item = new ItemInfo(null);
				item.SetData(SingletonObj<UserData>.instence.myItems[i]);
				// With itemImageNum laid out as itemIndex × 6 + tier, itemImageNum % 6 is the
				// tier.
				scrollslots[i].GetComponent<ItemSlotSell>().SetSellItemInfo(this, itemImageIndex < 1000  ? Singleton<UIImageZip>.instence.itemWeapon[itemImageIndex] : Singleton<UIImageZip>.instence.itemArmor[itemImageIndex % 1000], item, Singleton<DataManager>.instence.itemData.itemPrice[itemImageIndex % 6]);
			}
		}
	}
    public override void SetOpenPopUp()
	{
		base.SetOpenPopUp();
		ClearScollSlot();
		if (Singleton<GameData>.instence.controlMode == (int)ControlMode.JOYSTICK)
		{
			SingletonObj<JoyStick>.instence.SetScroll(scrollcontent);
		}
		for (int i = 0; i < SingletonObj<UserData>.instence.myItems.Count; i++)
		{
			if (SingletonObj<UserData>.instence.myItems[i].currentStateItemNum == -1)
			{
				AddScrollSlot(10);
				int itemImageIndex = SingletonObj<UserData>.instence.myItems[i].itemImageNum;
				ItemInfo item = new ItemInfo(null);
				item.SetData(SingletonObj<UserData>.instence.myItems[i]);
				scrollslots[scrollslots.Count - 1].GetComponent<ItemSlotSell>().SetSellItemInfo(this,itemImageIndex < 1000 ? Singleton<UIImageZip>.instence.itemWeapon[itemImageIndex] : Singleton<UIImageZip>.instence.itemArmor[itemImageIndex % 1000], item, Singleton<DataManager>.instence.itemData.itemPrice[itemImageIndex % 6]);
			}
		}
	}
	protected override void ButtonFuntion(string btnname, string tagname)
    {
		switch (btnname)
		{
			case "SellButton":
				if (choiceSellItem != null)
                {
					SingletonObj<SoundSystem>.instence.PlayUISound("button1");
					SingletonObj<UserData>.instence.myGoods.gold += priceGold;
					SingletonObj<UserData>.instence.DelItem(choiceSellItem.itemInfo);
					DelScrollSlot(choiceSellItem.SellMySelf());
					// Clears the selection and enter-key binding before ResetSlots rebuilds the
					// list from the remaining items.
					Reset();
					Singleton<GlobalData>.instence.FindObjectScript<WorldManager>("WorldManager").SetLvGoldString();
					SingletonObj<UserData>.instence.SaveData(SaveType.Item, -1, -1);
					SingletonObj<UserData>.instence.SaveData(SaveType.User, -1, -1);
					SingletonObj<UserData>.instence.SaveData(SaveType.Goods, -1, -1);
					ResetSlots();
				}
				break;
			// Switching the chosen toggle off makes ItemSlotSell call Reset and Sell(false).
			case "BlacksmithBG":
				if (choiceSellItem != null)
					choiceSellItem.toggles[0].isOn = false;
				break;
			default:
				break;
		}
	}
	void ResetSlots()
    {
		ClearScollSlot();
		for (int i = 0; i < SingletonObj<UserData>.instence.myItems.Count; i++)
		{
			if (SingletonObj<UserData>.instence.myItems[i].currentStateItemNum == -1)
			{
				AddScrollSlot(10);
				int itemImageIndex = SingletonObj<UserData>.instence.myItems[i].itemImageNum;
				ItemInfo item = new ItemInfo(null);
				item.SetData(SingletonObj<UserData>.instence.myItems[i]);
				scrollslots[scrollslots.Count - 1].GetComponent<ItemSlotSell>().SetSellItemInfo(this, itemImageIndex < 1000 ? Singleton<UIImageZip>.instence.itemWeapon[itemImageIndex] : Singleton<UIImageZip>.instence.itemArmor[itemImageIndex % 1000], item, Singleton<DataManager>.instence.itemData.itemPrice[itemImageIndex % 6]);
			}
		}
	}
	/// <summary>
	/// With tier 2 the name shows +3 and the bonus 30% for weapons or 9% for armor.
	/// </summary>
	public void SetChoiceItem(ItemSlotSell sellItem)
	{
		choiceSellItem = sellItem;
		priceGold = sellItem.itemPrice.sellValue;
		texts[1].text = priceGold.ToString();
		if (sellItem.itemInfo.itemIndex < 1000)
		{
			texts[2].text = Singleton<GlobalData>.instence.itemWeaponWord[sellItem.itemInfo.itemIndex] + "+" + (sellItem.itemInfo.tier + 1).ToString();
			texts[3].text = Singleton<GlobalData>.instence.uiWord[45] + "\n" + ((sellItem.itemInfo.tier + 1) * 10).ToString() + "%";
		}
		else
		{
			texts[2].text = Singleton<GlobalData>.instence.itemArmorWord[sellItem.itemInfo.itemIndex%1000] + "+" + (sellItem.itemInfo.tier + 1).ToString();
			texts[3].text = Singleton<GlobalData>.instence.uiWord[46] + "\n" + ((sellItem.itemInfo.tier + 1) * 3).ToString() + "%";
		}
		// Binds the enter key to the sell button; Reset removes that binding.
		SingletonObj<ConvenientFunction>.instence.AddEnterButtonFunc(btns[0]);
	}
	public void Sell(bool on)
	{
		sellObj.gameObject.SetActive(on);
	}
	/// <summary>
	/// Closing also clears any choice, so reopening starts with nothing selected.
	/// </summary>
	public override void SetClosePopUp(int state = 0)
	{
		base.SetClosePopUp(state);
		Reset();
	}
	public void Reset()
	{
		sellObj.gameObject.SetActive(false);
		texts[1].text = "";
		choiceSellItem = null;
		SingletonObj<ConvenientFunction>.instence.DelLastEnterButtonFunc(btns[0]);
	}
}
