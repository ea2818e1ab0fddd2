/*
 * A selectable item slot inside the compose popup's scroll list. SetComposeSlot connects it to its
 * ScrollRect and ComposePopup, fills its image and texts, and grays out tiers above the player's
 * level. Start adds pointer handlers that show or hide a hover panel and pass drag and scroll
 * events on to the ScrollRect, so dragging over a slot still scrolls the list. Switching the
 * slot's toggle on or off tells the popup to select this slot or reset it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ComposeItemSlot : baseui
{
    public ItemInfo itemInfo;
    _2dxFX_GrayScale grayScale;

    ScrollRect scrollRect;
    
    ComposePopup composePopup;
    protected override void Start()
    {
        base.Start();
        // Expects an EventTrigger component on this object.
        EventTrigger eventTrigger = GetComponent<EventTrigger>();
        EventTrigger.Entry pointerEnterEntry = new EventTrigger.Entry
        {
            eventID = EventTriggerType.PointerEnter
        };
        pointerEnterEntry.callback.AddListener((data) => { ShowItemInfo(); });
        eventTrigger.triggers.Add(pointerEnterEntry);

        EventTrigger.Entry pointerExitEntry = new EventTrigger.Entry
        {
            eventID = EventTriggerType.PointerExit
        };
        pointerExitEntry.callback.AddListener((data) => { CloseItemInfo(); });
        eventTrigger.triggers.Add(pointerExitEntry);

        //부모의 것도 호출해줌(슬립)
        EventTrigger.Entry emptyScrollEntry = new EventTrigger.Entry
        {
            eventID = EventTriggerType.Scroll
        };
        eventTrigger.triggers.Add(emptyScrollEntry);

        EventTrigger.Entry begindragEntry = new EventTrigger.Entry
        {
            eventID = EventTriggerType.BeginDrag
        };
        // The forwarding handlers use scrollRect, which is set only in SetComposeSlot, so that
        // call must happen before any drag or scroll reaches the slot.
        begindragEntry.callback.AddListener((data) => { scrollRect.OnBeginDrag((PointerEventData)data); });
        eventTrigger.triggers.Add(begindragEntry);

        EventTrigger.Entry dragEntry = new EventTrigger.Entry
        {
            eventID = EventTriggerType.Drag
        };
        dragEntry.callback.AddListener((data) => { scrollRect.OnDrag((PointerEventData)data); });
        eventTrigger.triggers.Add(dragEntry);

        EventTrigger.Entry enddragEntry = new EventTrigger.Entry
        {
            eventID = EventTriggerType.EndDrag
        };
        enddragEntry.callback.AddListener((data) => { scrollRect.OnEndDrag((PointerEventData)data); });
        eventTrigger.triggers.Add(enddragEntry);

        EventTrigger.Entry initializePotentialDragEntry = new EventTrigger.Entry
        {
            eventID = EventTriggerType.InitializePotentialDrag
        };
        initializePotentialDragEntry.callback.AddListener((data) => { scrollRect.OnInitializePotentialDrag((PointerEventData)data); });
        eventTrigger.triggers.Add(initializePotentialDragEntry);

        EventTrigger.Entry scrollEntry = new EventTrigger.Entry
        {
            eventID = EventTriggerType.Scroll
        };
        scrollEntry.callback.AddListener((data) => { scrollRect.OnScroll((PointerEventData)data); });
        eventTrigger.triggers.Add(scrollEntry);
    }
    void ShowItemInfo()
    {
        // images[1] serves as the hover info panel and is visible only while the pointer is over
        // the slot.
        images[1].gameObject.SetActive(true);
    }
    void CloseItemInfo()
    {
        images[1].gameObject.SetActive(false);
    }
    protected override void ToggleFuntion(string togglename, string tagname, bool ison)
    {
        base.ToggleFuntion(togglename, tagname, ison);

        // The popup hears about both changes: switching on makes this slot the popup's choice, and
        // switching off resets the popup for this slot.
        if (ison)
        {
            composePopup.SetChangeSlot(this);
        }
        else
        {
            composePopup.Reset(this);
        }
    }
    public void SetComposeSlot(ScrollRect scroll, ComposePopup _composePopup, Sprite itemImgae, ItemInfo _itemInfo, int i, int userSmithLv)
    {
        scrollRect = scroll;
        composePopup = _composePopup;
        images[0].sprite = itemImgae;
        // itemInfo is filled through SetData instead of being assigned _itemInfo.
        itemInfo.SetData(_itemInfo);
        myIndex = i;
        //이상적인 주조가 레벨보다 높고 해금이 안된거라면, 흑백처리함
        if (userSmithLv > 0)
        {
            // This check runs only when userSmithLv is above 0; a tier greater than the level,
            // such as tier 4 at level 3, grays the image and blocks selection, while a tier equal
            // to the level stays usable.
            if(itemInfo.tier > userSmithLv)
            {
                grayScale = images[0].GetComponent<_2dxFX_GrayScale>();

                grayScale.enabled = true;

                toggles[0].interactable = false;
            }
        }
        
        int itemIndex = itemInfo.itemIndex;
        // Same name and stat text as the buy popup: the level is tier + 1, the weapon stat is
        // (tier + 1) × 10 percent and the armor stat is (tier + 1) × 3 percent.
        if (itemIndex < 1000)
        {
            texts[0].text = Singleton<GlobalData>.instence.itemWeaponWord[itemIndex] + "+" + (itemInfo.tier + 1).ToString();
            texts[1].text = Singleton<GlobalData>.instence.uiWord[45] + "\n" + ((itemInfo.tier + 1) * 10).ToString() + "%";
        }
        else
        {
            texts[0].text = Singleton<GlobalData>.instence.itemArmorWord[itemIndex % 1000] + "+" + (itemInfo.tier+1).ToString();
            texts[1].text = Singleton<GlobalData>.instence.uiWord[46] + "\n" + ((itemInfo.tier + 1) * 3).ToString() + "%";
        }
    }

    public int GetMyImageIndex()
    {
        // Same image-number rule as BuyPopup.SetItem, item index times six plus tier; for example,
        // weapon 4 at tier 1 gives 25.
        return itemInfo.itemIndex * 6 + itemInfo.tier;
    }
}
