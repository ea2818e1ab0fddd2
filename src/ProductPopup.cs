/*
 * Lists the items the player can produce, based on the units they own. Each owned unit within
 * friendlyStat[0].playerStats adds its attack item index and its defense item index, with
 * duplicates removed. Each index becomes a MaterialSlot set up from composeItem data.
 * SetMaterialString then shows material stock and updates each row's button. Start builds the rows
 * with CreateScrollView, while SetOpenPopUp rebuilds them with AddScrollSlot so the list follows
 * changes in owned units.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ProductPopup : baseui
{
	public Sprite[] materialsImage;
	List<int> ableProductItemNumber;
	[SerializeField]
	UnityEngine.UI.ScrollRect scrollRect;
	int productionItemCount = 18;
	protected override void SetLanguage()
    {
		texts[5].text = Singleton<GlobalData>.instence.uiWord[34];
	}
    protected override void Start()
    {
		SetAbleItemNumber();
		base.Start();
		CreateScrollView(SCROLLTYPE.vritical_scroll,gameObject, ableProductItemNumber.Count, 1, 10, 10, 10);
		for (int i = 0; i < ableProductItemNumber.Count; i++)
		{
			ComposeItem item = Singleton<DataManager>.instence.itemData.composeItem[ableProductItemNumber[i]];
			scrollslots[i].GetComponent<MaterialSlot>().SetMaterialSlot(scrollRect, materialsImage, item.matarialCount);
			// The reward sprite is at rewardItemIndex × 6, which is tier 0 in the itemIndex × 6 +
			// tier layout; 3 gives sprite 18 and 1001 gives 6006 % 1000 = 6.
			scrollslots[i].GetComponent<MaterialSlot>().SetResultItem(item.rewardItemIndex < 1000 ? Singleton<UIImageZip>.instence.itemWeapon[item.rewardItemIndex*6] : Singleton<UIImageZip>.instence.itemArmor[(item.rewardItemIndex*6)%1000], item.rewardItemIndex);
		}
		SetMaterialString();
	}
	public void SetMaterialString()
    {
		for (int i = 0; i < 5; i ++)
        {
			texts[i].text = SingletonObj<UserData>.instence.myGoods.materials[i].ToString();
		}
		for (int i = 0; i < scrollslots.Count; i++)
		{
			scrollslots[i].GetComponent<MaterialSlot>().CheckAbleProduction();
		}
	}
	void SetAbleItemNumber()
    {
		int unitLeng = Singleton<DataManager>.instence.unitData.friendlyStat[0].playerStats.Count;
		ableProductItemNumber = new List<int>();
		for (int i = 0; i < SingletonObj<UserData>.instence.userInfo.myOwnUnit.Count; i++)
		{
			// Unit numbers at or beyond the playerStats count add nothing.
			if (SingletonObj<UserData>.instence.userInfo.myOwnUnit[i] < unitLeng)
			{
				ableProductItemNumber.Add(Singleton<DataManager>.instence.unitData.friendlyStat[0].playerStats[SingletonObj<UserData>.instence.userInfo.myOwnUnit[i]].useAbleAttItemIndex);
				ableProductItemNumber.Add(Singleton<DataManager>.instence.unitData.friendlyStat[0].playerStats[SingletonObj<UserData>.instence.userInfo.myOwnUnit[i]].useAbleDefItemIndex);
			}
		}
		// Distinct keeps the first occurrence of each index, in order.
		ableProductItemNumber = ableProductItemNumber.Distinct().ToList();
	}
	public override void SetOpenPopUp()
	{
		base.SetOpenPopUp();
		if (Singleton<GameData>.instence.controlMode == (int)ControlMode.JOYSTICK)
		{
			SingletonObj<JoyStick>.instence.SetScroll(scrollcontent);
		}
		// The list is cleared before rebuilding, and the rows are indexed from 0 on the assumption
		// that AddScrollSlot appends them in order.
		ClearScollSlot();
		SetAbleItemNumber();
		for (int i = 0; i < ableProductItemNumber.Count; i++)
        {
			AddScrollSlot(10);
			ComposeItem item = Singleton<DataManager>.instence.itemData.composeItem[ableProductItemNumber[i]];
			scrollslots[i].GetComponent<MaterialSlot>().SetMaterialSlot( scrollRect, materialsImage, item.matarialCount);
			scrollslots[i].GetComponent<MaterialSlot>().SetResultItem(item.rewardItemIndex < 1000 ? Singleton<UIImageZip>.instence.itemWeapon[item.rewardItemIndex * 6] : Singleton<UIImageZip>.instence.itemArmor[(item.rewardItemIndex * 6) % 1000], item.rewardItemIndex);
		}
		SetMaterialString();
	}
}
