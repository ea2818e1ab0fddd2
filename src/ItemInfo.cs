/*
 * Defines serializable item records: an item instance with type, tier and image number, a price
 * entry, and a compose recipe with material counts.
 */
using UnityEngine;

[System.Serializable]
public class ItemInfo {
    public int myIndex;
    public int itemIndex;
    public ItemType itemType;
    public string itemName;
    public string itemInfo;
    public float value;
    public int tier;
    public int itemImageNum;
    public int currentStateItemNum;

    public bool disUse;

    /// <summary>
    /// A copy constructor when a source is given; otherwise all fields keep their defaults.
    /// </summary>
    public ItemInfo(ItemInfo itemInfo = null) {
        if(itemInfo != null) {
            SetData(itemInfo);
        }
    }

    /// <summary>
    /// Copies every field except disUse and itemImageNum, then derives the image index as itemIndex
    /// × 6 + tier; for example, index 3 and tier 2 give 20.
    /// </summary>
    public void SetData(ItemInfo itemInfo = null) {
        myIndex = itemInfo.myIndex;
        this.itemIndex = itemInfo.itemIndex;
        this.itemType = itemInfo.itemType;
        this.itemName = itemInfo.itemName;
        this.itemInfo = itemInfo.itemInfo;
        this.value = itemInfo.value;
        this.tier = itemInfo.tier;
        this.currentStateItemNum = itemInfo.currentStateItemNum;
        itemImageNum = itemIndex * 6 + tier;
    }

    /// <summary>
    /// Copies only index, tier and type; unlike SetData, it leaves itemImageNum unchanged.
    /// </summary>
    public void SetItemInfo(ItemInfo _itemInfo) {
        itemIndex = _itemInfo.itemIndex;
        tier = _itemInfo.tier;
        itemType = _itemInfo.itemType;
    }
}
[System.Serializable]
public class ItemPrice {
    public int index;
    public PriceType priceType;
    public float pricevalue;
    public float sellValue;
}
[System.Serializable]
public class ComposeItem {
    public int index;
    public ItemType itemType;
    public int rewardItemIndex;
    public int[] matarialCount = new int[5];
}
