/*
 * Drives one unit entry in the popup's list: it shows the unit icon and level, cycles random talk
 * lines, and reports toggle changes back to MyUnitPopup. SetUnitSlot must run before any toggle or
 * drag input, since it sets the popup reference, the slot index and the EventTrigger entries.
 * unitTalkCount chooses which band of event lines is spoken, and -1 silences the slot. enterAble
 * decides whether turning the toggle on adds the unit or is undone.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MyUnitSlot : baseui
{
    MyUnitPopup myUnitPopup;
    public ObjActiveOff talkObj;
    /// <summary>
    /// Band index into unitTalk. The value -1 means silent and is set for blocked or unowned units.
    /// </summary>
    int unitTalkCount = 0;
    float randTalkTime = 0;
    [SerializeField]
    GameObject unitInfo;

    _2dxFX_GrayScale grayScale;
    int[] unitTalk;
    /// <summary>
    /// Whether turning the toggle on may add this unit. It is false for unowned, blocked or locked
    /// slots.
    /// </summary>
    bool enterAble;
    EventTrigger eventTrigger;
    ScrollRect scrollRect;
    protected override void SetLanguage()
    {
        base.SetLanguage();
        texts[2].text = Singleton<GlobalData>.instence.tipsWord[1];
    }
    protected override void Start()
    {
        // Band bounds into eventInfos. Random.Range with int bounds excludes the upper value, so
        // band 0 uses entries 0 to 3, band 1 uses 4 to 7 and band 2 uses 8 to 9.
        unitTalk = new int[4] { 0, 4, 8, 10 };
        base.Start();
        if (unitTalkCount >= 0)
        {
            texts[0].text = Singleton<DataManager>.instence.eventData.eventInfos[Random.Range(unitTalk[unitTalkCount], unitTalk[unitTalkCount + 1])].contents[0];
            randTalkTime = Random.Range(1f, 5f);
        }
    }

    float delay=0;
    protected override void Update()
    {
        if (unitTalkCount >= 0)
        {
            // After a wait of 1 to 5 seconds, chosen anew each time, a new line from the current
            // band replaces the text.
            delay += Time.deltaTime;
            if (delay > randTalkTime)
            {
                delay =0;
                randTalkTime = Random.Range(1f, 5f);
                texts[0].text = Singleton<DataManager>.instence.eventData.eventInfos[Random.Range(unitTalk[unitTalkCount], unitTalk[unitTalkCount + 1])].contents[0];
                talkObj.SetOff();
            }

        }
    }

    protected override void ToggleFuntion(string togglename, string tagname, bool ison)
    {
        // Turning on an enterable slot switches to band 1, plays voice 5 and asks the popup to add
        // the unit. SetToggleFuntion then turns the toggle back off if the limit was already
        // reached.
        if (ison)
        {
            if (enterAble)
            {
                unitTalkCount = 1;
                texts[0].text = Singleton<DataManager>.instence.eventData.eventInfos[Random.Range(unitTalk[unitTalkCount], unitTalk[unitTalkCount + 1])].contents[0];
                SingletonObj<SoundSystem>.instence.PlayVoiceSound(Singleton<DataManager>.instence.playerSoundInfo.soundNameInfos[myIndex].soundName[5] + "0");
                talkObj.SetOff();
                myUnitPopup.SetChangeSlot(this);

                myUnitPopup.SetToggleFuntion();
            }
            else if (enterAble == false)
            {
                // Non-enterable slots are forced back off. Voice 6 plays unless the slot is
                // silent.
                toggles[0].isOn = false;
                if(unitTalkCount!=-1)
                    SingletonObj<SoundSystem>.instence.PlayVoiceSound(Singleton<DataManager>.instence.playerSoundInfo.soundNameInfos[myIndex].soundName[6] + "0");
            }
        }
        else
        {
            // Turning off returns a talking slot to band 0 and removes the unit from the popup's
            // list.
            if (enterAble)
            {
                if(unitTalkCount!=-1)
                    unitTalkCount = 0;
                myUnitPopup.Reset(this);
            }
        }
    }

    /// <summary>
    /// A slot starts out enterable. Not owning the unit, or a false DLCMode entry for index 15 and
    /// up, grays the icon, silences the slot and blocks entry.
    /// </summary>
    public void SetUnitSlot(MyUnitPopup _myUnitPopup, ScrollRect scroll,Sprite unitImage, int num = 0, bool ownCheck = false, int enterCheck = 0, int lv=1)
    {
        if (eventTrigger == null)
        {
            eventTrigger = GetComponent<EventTrigger>();
        }
        // The level is drawn in a highlight color when it equals the user's level, and in white
        // otherwise.
        string levelText = lv== SingletonObj<UserData>.instence.userInfo.lv ? "<color=#42FFF8>Lv." + lv + "</color>": "<color=#FFFFFF>Lv." + lv + "</color>";
        scrollRect = scroll;
        texts[1].text = levelText;
        myUnitPopup = _myUnitPopup;
        images[0].sprite = unitImage;
        myIndex = num;
        enterAble = true;
        if (ownCheck == false)
        {
            unitTalkCount = -1;
            enterAble = false;
            grayScale = images[0].GetComponent<_2dxFX_GrayScale>();
            grayScale.enabled = true;
        }
        if (myIndex >= 15)
        {
            if (Singleton<GameData>.instence.DLCMode[myIndex - 15] == false || ownCheck == false)
            {
                unitTalkCount = -1;
                enterAble = false;
                grayScale = images[0].GetComponent<_2dxFX_GrayScale>();
                grayScale.enabled = true;
                // Blocked slots at index 15 or more also drop any pre-entry flag and show
                // images[1].
                enterCheck = 0;
                images[1].gameObject.SetActive(true);
            }
        }
        if (enterCheck == 1)// 맵에 바로 출전
        {
            myUnitPopup.EnterAddUnit(myIndex);
            SetEnterUnit();
        }
        else if (enterCheck == -1)// 맵에 바로 출전 안됨
        {
            // Flag -1 keeps the slot out of play, switches to band 2 lines, and shows unitInfo
            // while the pointer is over the slot.
            enterAble = false;
            unitTalkCount = 2;
            eventTrigger.enabled = true;
            EventTrigger.Entry pointerEnterEntry = new EventTrigger.Entry();
            pointerEnterEntry.eventID = EventTriggerType.PointerEnter;
            pointerEnterEntry.callback.AddListener((data) => { ShowUnitInfo(); });
            eventTrigger.triggers.Add(pointerEnterEntry);

            EventTrigger.Entry pointerExitEntry = new EventTrigger.Entry();
            pointerExitEntry.eventID = EventTriggerType.PointerExit;
            pointerExitEntry.callback.AddListener((data) => { CloseUnitInfo(); });
            eventTrigger.triggers.Add(pointerExitEntry);
        }
        // Drag and scroll events on the slot are forwarded to the list's ScrollRect, so the list
        // still scrolls when input starts over a slot. A Scroll entry with no listener is added
        // first.
        EventTrigger.Entry emptyScrollEntry = new EventTrigger.Entry();
        emptyScrollEntry.eventID = EventTriggerType.Scroll;
        eventTrigger.triggers.Add(emptyScrollEntry);


        EventTrigger.Entry beginDragEntry = new EventTrigger.Entry();
        beginDragEntry.eventID = EventTriggerType.BeginDrag;
        beginDragEntry.callback.AddListener((data) => { scrollRect.OnBeginDrag((PointerEventData)data); });
        eventTrigger.triggers.Add(beginDragEntry);

        EventTrigger.Entry dragEntry = new EventTrigger.Entry();
        dragEntry.eventID = EventTriggerType.Drag;
        dragEntry.callback.AddListener((data) => { scrollRect.OnDrag((PointerEventData)data); });
        eventTrigger.triggers.Add(dragEntry);

        EventTrigger.Entry endDragEntry = new EventTrigger.Entry();
        endDragEntry.eventID = EventTriggerType.EndDrag;
        endDragEntry.callback.AddListener((data) => { scrollRect.OnEndDrag((PointerEventData)data); });
        eventTrigger.triggers.Add(endDragEntry);

        EventTrigger.Entry initializePotentialDragEntry = new EventTrigger.Entry();
        initializePotentialDragEntry.eventID = EventTriggerType.InitializePotentialDrag;
        initializePotentialDragEntry.callback.AddListener((data) => { scrollRect.OnInitializePotentialDrag((PointerEventData)data); });
        eventTrigger.triggers.Add(initializePotentialDragEntry);

        EventTrigger.Entry scrollEntry = new EventTrigger.Entry();
        scrollEntry.eventID = EventTriggerType.Scroll;
        scrollEntry.callback.AddListener((data) => { scrollRect.OnScroll((PointerEventData)data); });
        eventTrigger.triggers.Add(scrollEntry);
    }
	
    void ShowUnitInfo()
    {
        unitInfo.SetActive(true);
    }

    void CloseUnitInfo()
    {
        unitInfo.SetActive(false);
    }

    /// <summary>
    /// Marks the toggle on and blocks entry, but unlike SetEnterUnit it leaves the toggle
    /// interactable.
    /// </summary>
    public void SetOffToggle()
    {
        toggles[0].isOn = true;
        enterAble = false;
    }
    /// <summary>
    /// Locks the slot as entered: the toggle stays on and can't be changed, talk moves to band 1,
    /// and the EventTrigger is disabled, which also stops drag forwarding and hover info.
    /// </summary>
    public void SetEnterUnit()
    {
        toggles[0].isOn = true;
        enterAble = false;
        toggles[0].interactable=false;
        unitTalkCount = 1;
        eventTrigger.enabled = false;
    }
}
