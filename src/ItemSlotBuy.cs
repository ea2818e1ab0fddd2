/*
 * Two list slots with the same pattern: ItemSlotBuy works with BuyPopup and ItemSlotSell with
 * SellPopup. Set…Info stores the owning popup, the sprite, the item and its price. Switching the
 * toggle on makes the popup select this slot, and switching it off resets the popup. Buy or Sell
 * then shows the panel only while the toggle is on. BuyMySelf and SellMySelf hide the slot and
 * return its GameObject so the popup can remove it.
 */
using UnityEngine;
public class ItemSlotBuy : baseui
{
	BuyPopup buyPopup;
	RectTransform rectTransform;
	public ItemInfo itemInfo;
	public ItemPrice itemPrice;
	protected override void Start()
    {
		rectTransform = GetComponent<RectTransform>();
		base.Start();
	}
	protected override void ToggleFuntion(string togglename, string tagname, bool ison)
	{
		if(ison)
        {
			buyPopup.SetToggleFuntion(togglename);
			buyPopup.SetChoiceItem(this);
		}
		else
        {
			buyPopup.Reset();
		}
		// Runs after both branches, so the panel's visibility always follows the toggle's state.
		buyPopup.Buy(ison);
	}
	public void SetBuyItemInfo(BuyPopup _buyPopup, Sprite _itemImage, ItemInfo _itemInfo, int _tier, ItemPrice _itemPrice)
	{
		buyPopup = _buyPopup;
		images[0].sprite = _itemImage;
		itemInfo = _itemInfo;
		// Assigned after itemInfo, so _tier overrides whatever tier _itemInfo carried.
		itemInfo.tier = _tier;
		itemPrice = _itemPrice;
	}
	public GameObject BuyMySelf()
    {
		gameObject.SetActive(false);
		return gameObject;
    }
}
public class ItemSlotSell : baseui
{
	SellPopup sellPopup;
	RectTransform rectTransform;
	public ItemPrice itemPrice;
	public ItemInfo itemInfo;
	protected override void Start()
	{
		rectTransform = GetComponent<RectTransform>();
		base.Start();
	}
	protected override void ToggleFuntion(string togglename, string tagname, bool ison)
	{
		if (ison)
        {
			sellPopup.SetToggleFuntion(togglename);
			sellPopup.SetChoiceItem(this);
		}
		else
        {
			sellPopup.Reset();
		}
		sellPopup.Sell(ison);
	}
	public void SetSellItemInfo(SellPopup _sellPopup, Sprite _itemImage, ItemInfo _itemInfo, ItemPrice _itemPrice)
	{
		sellPopup = _sellPopup;
		images[0].sprite = _itemImage;
		itemPrice = _itemPrice;
		itemInfo = _itemInfo;
	}
	public GameObject SellMySelf()
	{
		gameObject.SetActive(false);
		return gameObject;
	}
}
