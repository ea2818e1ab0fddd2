/*
 * Pools dropped item objects in three lists keyed by item kind 0 to 2, with ten per kind made on
 * Start. Pop_Item hands out an inactive item of a kind, rates it and registers it with the parent
 * ItemManager's drop list, creating ten more when none are free. Push_Item hides an item under the
 * pool. SetReward splits a gold amount into coin counts.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 아이템을 담당하는 오브젝트 풀 
/// </summary>
public class ItemPool : MonoBehaviour
{
    ItemManager itemManager;
    Dictionary<int, List<Item>> item_Case;

    public Item obj_Item; //Item: obj

    void Awake()
    {
        itemManager = transform.parent.GetComponent<ItemManager>();

        item_Case = new Dictionary<int, List<Item>>();
        for (int n = 0; n < 3; n++)
        {
            item_Case.Add(n, new List<Item>());
        }
        //Item::리스트 생성
    }

    private void Start()
    {
        Item_Create(0);
        Item_Create(1);
        Item_Create(2);
    }

    public void Item_Create(int itemKind)
    {
        //Item::Create Item
        for (int n = 0; n < 10; n++)
        {
            Item item = Instantiate(obj_Item);
            item.SetManager(itemManager);
            Push_Item(item, itemKind);
        }
    }

    public void Push_Item(Item _obj, int itemKind)
    {
        //Push_Item
        _obj.gameObject.SetActive(false);
        _obj.transform.SetParent(transform);
        item_Case[itemKind].Add(_obj);
    }

    public Item Pop_Item(int itemKind, int itemType)
    {
        //Pop_Item
        Item obj = null;
        for (int n = 0; n < item_Case[itemKind].Count; n++)
        {
            //Visible False Item Find 
            if (!item_Case[itemKind][n].gameObject.activeInHierarchy)
            {
                obj = item_Case[itemKind][n];
                if (itemKind < 2) //Gold info Case
                {
                    obj.SetRating(itemManager.itemImage[itemKind].itemData[itemType], itemKind, itemManager.goldValue[itemType]);
                }
                else if (itemKind == 2) //Mine info Case
                {
                    obj.SetRating(itemManager.itemImage[itemKind].itemData[itemType], itemKind, itemType);
                }
                itemManager.AddDropItems(obj);
                return obj;
            }
        }
        //Item is None create!
        if (obj == null)
        {
            // Item_Create appends ten new inactive items, and the last of them is the one handed
            // out.
            Item_Create(itemKind);
        }
        obj = item_Case[itemKind][item_Case[itemKind].Count - 1];
        if (itemKind < 2)
        {
            obj.SetRating(itemManager.itemImage[itemKind].itemData[itemType], itemKind, itemManager.goldValue[itemType]);
        }
        else if (itemKind == 2)
        {
            obj.SetRating(itemManager.itemImage[itemKind].itemData[itemType], itemKind, itemType);
        }
        itemManager.AddDropItems(obj);
        return obj;
    }

    /// <summary>
    /// 설정 돈 값만큼 아이템 셋팅해주기
    /// 보이스 큰돈 부터 ~ 적은돈까지 순차 적으로 출력해준다.
    /// </summary>
    /// <param name="reward_Case"></param>
    /// <param name="reward"></param>
    public void SetReward(List<GoldInfo> reward_Case, int reward) 
    {
        int getGold = 0;
        int arrayPos = 0;
        // A greedy split from goldValue[4] down to goldValue[0], written to entries 0 to 4 of
        // reward_Case. If the values were 1, 5, 10, 50, 100, a reward of 273 would give 2, 1, 2, 0
        // and 3 in that order; any remainder below goldValue[0] is dropped.
        for(int i = 4; i >= 0; i--)
        {
            getGold = reward / itemManager.goldValue[i];
            reward -= getGold * itemManager.goldValue[i];
            reward_Case[arrayPos].SetGoldInfo(i, getGold);
            arrayPos++;
        }
    }

}
