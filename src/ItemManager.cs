/*
 * Tracks dropped items that are not yet claimed. Each frame, while a player exists, it either
 * removes an item that fell below y = -13 or hands each item to the nearest player within
 * getDropDis. A handed-off item starts homing toward that player and leaves the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemManager : MonoBehaviour
{
    public ItemImageData[] itemImage;
    public int[] goldValue;

    private List<Item> dropItems;

    [SerializeField]
    private float getDropDis = 2f;
    [SerializeField]
    private CharacterManager playersObj;

    private UnitManager unitManager;

    [SerializeField]
    private float speed;

    private void Awake()
    {
        dropItems = new List<Item>();
        unitManager = SingletonObj<UnitManager>.instence;
    }

    public List<Item> DropItems()
    {
        return dropItems;
    }

    public void AddDropItems(Item item)
    {
        dropItems.Add(item);
    }

    private void Update()
    {
        AutoGetItem();
    }

    public void DeleteItem(Item item)
    {
        dropItems.Remove(item);
    }

    void AutoGetItem()
    {
        if (playersObj.PlayerCheck)
        {
            float dis = 0;
            float nearestDis = -1;
            int nearestHero = -1;

            // Iterates backwards so that removing the current entry does not shift the indices
            // still to be visited.
            for (int i = dropItems.Count-1; i >= 0; i--)
            {
                if (dropItems[i].transform.position.y < -13)
                {
                    dropItems[i].gameObject.SetActive(false);
                    DeleteItem(dropItems[i]);
                    // The return ends this frame's scan after one fallen item is removed; the
                    // remaining items are checked on later frames.
                    return;

                }
                for (int s = 0; s < unitManager.GetPlayerZip().Count; s++)
                {
                    dis = Vector2.Distance(dropItems[i].transform.position, unitManager.GetPlayerZip()[s].transform.position);

                    // Among players closer than getDropDis the nearest wins, and -1 means none
                    // found yet; e.g. players at 1.5 and 0.8 with getDropDis 2 pick the one at
                    // 0.8.
                    if (getDropDis > dis)
                    {
                        if (dis < nearestDis || nearestDis == -1)
                        {
                            nearestHero = s;
                            nearestDis = dis;
                        }
                    }
                }

                if (nearestHero != -1)
                {
                    dropItems[i].SetMoveGetItem(unitManager.GetPlayerZip()[nearestHero]);
                    DeleteItem(dropItems[i]);
                    // Reset so that the next item's search starts fresh.
                    nearestHero = -1;
                    nearestDis = -1;
                }
            }
        }
    }
}
