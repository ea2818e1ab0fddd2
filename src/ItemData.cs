using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Item tables, with compose recipes keyed by int.
/// </summary>
public class ItemData
{
    public List<ItemInfo> itemInfo;
    public ItemPrice[] itemPrice;

    public Dictionary<int, ComposeItem> composeItem;
}
