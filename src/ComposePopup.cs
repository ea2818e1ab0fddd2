/*
 * Lets the player merge three identical unused items below tier 5 into one new item through
 * BlacksmithPopup, for 100 × (tier + 1)² gold. ShowAllMyItem lists every eligible item and counts
 * them by kind and tier to decide whether compose-all can be used. Choosing a slot calls
 * SetChangeSlot, which switches to ShowComposeAbleSameItem; that view lists only matching items
 * and selects up to three of them. choiceIndex and itemBagIndex hold the three picks as scroll
 * positions and bag myIndex values, with -1 meaning empty. count is the pick position that
 * CheckChoice last found.
 */
using UnityEngine;

public class ComposePopup : baseui
{
	public UnityEngine.UI.Image[] composeSlots;
	public int count;
	public int[] choiceIndex;
	public int[] itemBagIndex;
	public int[] itemBagDelIndex;
	int currentItemIndex;
	int currentItemTier;
	int userSmith;
	/// <summary>
	/// Rows are itemIndex for indices below 1000 and itemIndex - 1000 + 22 for the rest; columns
	/// are tiers 0–5.
	/// </summary>
	int[,] checkComposeItems;
	int currentItem;
	int tier;
	[SerializeField]
	UnityEngine.UI.ScrollRect scrollRect;
	private void Awake()
	{
		// Created in Awake so the table exists before Start or SetOpenPopUp call ShowAllMyItem,
		// which writes into it.
		checkComposeItems = new int[25, 6];
	}
	protected override void Start()
    {
		base.Start();
		CreateScrollView(SCROLLTYPE.vritical_scroll,gameObject, 0, 5, 10, 10, 10);
		// These arrays must exist before ShowAllMyItem below, which clears all three entries.
		choiceIndex = new int[3] { -1, -1, -1 };
		itemBagIndex = new int[3] { -1, -1, -1 };
		itemBagDelIndex = new int[3] { -1, -1, -1 };
		ShowAllMyItem();
	}
	/// <summary>
	/// A slot whose image index differs from currentItem switches the view to items of that kind
	/// (currentItem is -1 in the full list). A slot of the current kind fills the first empty pick.
	/// With all three picks taken, its toggle is switched back off.
	/// </summary>
	public void SetChangeSlot(ComposeItemSlot _composeItemSlot)
    {
		if (currentItem != _composeItemSlot.GetMyImageIndex())
		{
			currentItemIndex = _composeItemSlot.itemInfo.itemIndex;
			currentItemTier = _composeItemSlot.itemInfo.tier;
			ShowComposeAbleSameItem(_composeItemSlot.GetMyImageIndex());
			SingletonObj<ConvenientFunction>.instence.AddEnterButtonFunc(btns[0]);
			return;
		}
		// CheckChoice(-1) sets count to the first empty pick, which the next three lines write
		// into.
		if (CheckChoice(-1))
		{
			composeSlots[count].sprite = _composeItemSlot.images[0].sprite;
			choiceIndex[count] = _composeItemSlot.myIndex;
			itemBagIndex[count] = _composeItemSlot.itemInfo.myIndex;
			// Turns off every toggle in the list that is not one of the current picks.
			SetToggleFuntion();
		}
        else
		{
			_composeItemSlot.toggles[0].isOn = false;
		}
    }
	/// <summary>
	/// Keeps items where itemIndex * 6 + tier equals itemImageIndex, tier is below 5 and
	/// currentStateItemNum is -1; for example, itemIndex 3 at tier 2 gives 20. sameItemCount
	/// numbers the slots 0, 1, 2 so that choiceIndex values equal scroll positions.
	/// </summary>
	void ShowComposeAbleSameItem(int itemImageIndex)
    {
		btns[1].gameObject.SetActive(false);
		ClearScollSlot();
		// Set before the selection below, so the nested SetChangeSlot calls fill picks instead of
		// rebuilding this view again.
		currentItem = itemImageIndex;
		int sameItemCount = 0;
		for (int i = 0, c= SingletonObj<UserData>.instence.myItems.Count;i< c; i++)
        {
			ItemInfo item = SingletonObj<UserData>.instence.myItems[i];
			int itemIndex = item.itemIndex * 6 + item.tier;
			if (item.tier < 5 && itemImageIndex == itemIndex&& SingletonObj<UserData>.instence.myItems[i].currentStateItemNum == -1)
			{
				AddScrollSlot(10);
				scrollslots[scrollslots.Count - 1].GetComponent<ComposeItemSlot>().SetComposeSlot(scrollRect, this, itemIndex < 1000 ? Singleton<UIImageZip>.instence.itemWeapon[itemIndex] : Singleton<UIImageZip>.instence.itemArmor[itemIndex % 1000], 
					SingletonObj<UserData>.instence.myItems[i], sameItemCount, userSmith);
				sameItemCount++;
			}
        }
		// Selects the first match, and that slot's tier sets the price; tier 2 costs 100 × 3 × 3 =
		// 900. Compose is enabled only with three or more matches and enough gold.
		if(CheckChoice(-1))
        {
			ComposeItemSlot slot = scrollslots[0].GetComponent<ComposeItemSlot>();
			SetChangeSlot(slot);
			slot.toggles[0].isOn = true;
			tier = slot.itemInfo.tier;
			texts[0].text = (100 * (tier + 1) * (tier + 1)).ToString();
			if(sameItemCount>=3&& SingletonObj<UserData>.instence.myGoods.gold >= 100 * (tier+1) * (tier + 1))
            {
				btns[0].interactable = true;
				btns[0].image.sprite = pics[2];
			}
			else
            {
				btns[0].interactable = false;
				btns[0].image.sprite = pics[1];
			}
		}
		// With three or more matches, slots 1 and 2 are also picked, which fills all three picks.
		if(scrollslots.Count >= 3)
        {
			for (int i = 1; i < 3; i++)
			{
				ComposeItemSlot slot = scrollslots[i].GetComponent<ComposeItemSlot>();
				SetChangeSlot(slot);
				slot.toggles[0].isOn = true;
			}
		}
    }
	/// <summary>
	/// Passed to every slot. ShowAllMyItem lets a tier count toward compose-all only when userSmith
	/// is 0 or at least that tier.
	/// </summary>
	public void SetUserSmithOn(int num)
    {
		userSmith = num;
    }
	/// <summary>
	/// Finds the pick that holds this slot's position; count then points at it. Once all three
	/// picks are empty, the full list returns and the enter-key binding is dropped.
	/// </summary>
	public void Reset(ComposeItemSlot _composeItemSlot)
	{
		if (CheckChoice(_composeItemSlot.myIndex))
		{
			composeSlots[count].sprite = pics[0];
			choiceIndex[count] = -1;
			itemBagIndex[count] = -1;
			if(choiceIndex[0] == -1 && choiceIndex[1] == -1 && choiceIndex[2] == -1)
            {
				ShowAllMyItem();
				SingletonObj<ConvenientFunction>.instence.DelLastEnterButtonFunc(btns[0]);
			}
		}
	}
	/// <summary>
	/// Compose-all starts disabled, and setting currentItem to -1 makes the next slot choice switch
	/// to the single-kind view.
	/// </summary>
	void ShowAllMyItem()
    {
		btns[1].gameObject.SetActive(true);
		btns[1].interactable = false;
		btns[1].image.sprite = pics[3];
		currentItem = -1;
		ClearScollSlot();
		for(int i = 0; i < 25; i++)
        {
			for(int j = 0; j < 6; j++)
            {
				checkComposeItems[i, j] = 0; 
			}
        }
		for (int i = 0; i < 3; i++)
        {
			composeSlots[i].sprite = pics[0];
			choiceIndex[i] = -1;
			itemBagIndex[i] = -1;
		}
		for (int i = 0; i < SingletonObj<UserData>.instence.myItems.Count; i++)
		{
			int itemIndex = SingletonObj<UserData>.instence.myItems[i].itemIndex;
			if (SingletonObj<UserData>.instence.myItems[i].tier<5 && SingletonObj<UserData>.instence.myItems[i].currentStateItemNum == -1)
            {
				// For example, itemIndex 1001 at tier 2 adds to row 23, column 2.
				checkComposeItems[itemIndex<1000? itemIndex: (itemIndex- 1000)+22, SingletonObj<UserData>.instence.myItems[i].tier]++;
				int index = SingletonObj<UserData>.instence.myItems[i].itemImageNum;
				AddScrollSlot(10);
				// In this view a slot's index is its position in myItems, not its scroll position.
				scrollslots[scrollslots.Count - 1].GetComponent<ComposeItemSlot>().SetComposeSlot(scrollRect,this, index<1000? Singleton<UIImageZip>.instence.itemWeapon[index]: Singleton<UIImageZip>.instence.itemArmor[index%1000], SingletonObj<UserData>.instence.myItems[i], i, userSmith);
			}
		}
        bool getAble = false;
        for (int i = 0; i < 25; i++)
        {
            for (int j = 0; j < 6; j++)
            {
                // A kind and tier with three or more items qualifies when userSmith is 0 or at
                // least the tier; userSmith 2 allows tiers 0–2. The first qualifying cell that
                // gold covers enables compose-all and ends both loops.
                if ((checkComposeItems[i, j] >= 3 && userSmith == 0) || (checkComposeItems[i, j] >= 3 && userSmith >= j))
                {
                    // Runs for every qualifying cell, even when gold is short.
                    Singleton<GlobalData>.instence.FindObjectScript<WorldManager>("WorldManager").SetAbleGuade(0, 2, true);
                    if (SingletonObj<UserData>.instence.myGoods.gold >= 100 * (j + 1) * (j + 1))
                    {
                        btns[1].interactable = true;
                        btns[1].image.sprite = pics[4];
                        getAble = true;
                        break;
					}
                }
            }
            if (getAble) break;
        }
		// In the full list the single compose button stays disabled until a kind is chosen.
		btns[0].interactable = false;
		btns[0].image.sprite = pics[1];
	}
	/// <summary>
	/// Returns true when num appears in choiceIndex and sets count to its first position; when num
	/// is absent, count keeps its old value.
	/// </summary>
	bool CheckChoice(int num)
	{
		bool result = false;
		for (int i = 0; i < choiceIndex.Length; i++)
		{
			if (choiceIndex[i] == num)
			{
				count = i;
				result = true;
				break;
			}
		}
		return result;
	}
	/// <summary>
	/// Assumes the children of scrollcontent are in the same order as scrollslots.
	/// </summary>
	public void SetToggleFuntion()
	{
		for (int i = 0; i < scrollslots.Count; i++)
		{
			if(choiceIndex[0] != i && choiceIndex[1] != i && choiceIndex[2] != i)
				scrollcontent.GetChild(i).GetComponent<UnityEngine.UI.Toggle>().isOn = false;
		}
	}
	public override void SetClosePopUp(int state = 0)
	{
		base.SetClosePopUp(state);
		SingletonObj<ConvenientFunction>.instence.DelLastEnterButtonFunc(btns[0]);
	}
	public override void SetOpenPopUp()
	{
		base.SetOpenPopUp();
		if (Singleton<GameData>.instence.controlMode == (int)ControlMode.JOYSTICK)
		{
			SingletonObj<JoyStick>.instence.SetScroll(scrollcontent);
		}
		ShowAllMyItem();
	}
	protected override void ButtonFuntion(string btnname, string tagname)
	{
		switch (btnname)
		{
			case "ComposeButton":
				// tier was set from the first selected slot in ShowComposeAbleSameItem.
				if (SingletonObj<UserData>.instence.myGoods.gold >= 100 * (tier + 1) * (tier + 1))
				{
					if (itemBagIndex[0] != -1 && itemBagIndex[1] != -1 && itemBagIndex[2] != -1)
					{
						// Walks myItems from the end, so if DelItem removes entries, the lower
						// indices still to be checked keep pointing at the same items.
						BuubleSort(itemBagIndex);
						SingletonObj<SoundSystem>.instence.PlayUISound("success");
						for (int i = SingletonObj<UserData>.instence.myItems.Count - 1; i >= 0; i--)
						{
							for (int j = 0; j < 3; j++)
							{
								if (itemBagIndex[j] == SingletonObj<UserData>.instence.myItems[i].myIndex)
								{
									SingletonObj<UserData>.instence.DelItem(SingletonObj<UserData>.instence.myItems[i]);
									break;
								}
							}
						}
						// The new item uses the index and tier recorded when the kind was chosen
						// in SetChangeSlot.
						Singleton<GlobalData>.instence.FindObjectScript<BlacksmithPopup>("BlacksmithPopup").ComposeItem(currentItemIndex, currentItemTier);
						SingletonObj<UserData>.instence.myGoods.gold -= 100 * (tier + 1) * (tier + 1);
						ShowAllMyItem();
						SingletonObj<ConvenientFunction>.instence.DelLastEnterButtonFunc(btns[0]);
						Singleton<GlobalData>.instence.FindObjectScript<WorldManager>("WorldManager").SetLvGoldString();
						SingletonObj<UserData>.instence.SaveData(SaveType.Goods, -1, -1);
					}
					else
					{
						SingletonObj<SoundSystem>.instence.PlayUISound("button2");
					}
				}
				else
				{
					SingletonObj<SoundSystem>.instence.PlayUISound("button2");
				}
				break;
			case "ComposeAllButton":
				Singleton<GlobalData>.instence.FindObjectScript<BlacksmithPopup>("BlacksmithPopup").ComposeItemAll();
				break;
			default:
				break;
		}
	}
	/// <summary>
	/// Rebuilds the list, refreshes the level and gold display and saves goods.
	/// </summary>
	public void CompleteCompose()
    {
		ShowAllMyItem();
		Singleton<GlobalData>.instence.FindObjectScript<WorldManager>("WorldManager").SetLvGoldString();
		SingletonObj<UserData>.instence.SaveData(SaveType.Goods, -1, -1);
	}
	/// <summary>
	/// Sorts in place in ascending order, using arr.Length passes over adjacent pairs.
	/// </summary>
	public void BuubleSort(int[] arr)
	{
		int temp;
		for (int i = 0; i < arr.Length; i++)
			for (int j = 0; j < arr.Length - 1; j++)
				if (arr[j] > arr[j + 1])
				{
					temp = arr[j];
					arr[j] = arr[j + 1];
					arr[j + 1] = temp;
				}
	}
}
