/*
 * Drives the world scene's menu bar and overlays: it fills the level, gold and day labels, clears
 * every unit's useGame flag on Start, and opens or closes one building popup (Inn, Training,
 * Blacksmith, Pub) or the world popup per toggle. Opening a building popup locks its toggle, hides
 * its guide marker, turns the camera effect off and stops map dragging on the shared WorldMove;
 * the world toggle turns both back on. SetMenu decides which buildings stay usable. The guide
 * markers depend on ableGuade together with each toggle's enabled and interactable state. Nitght
 * switches the night effect and the UserMove text timer together.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

//월드 씬 전체를 담당
public class WorldManager : baseui
{
    public RectTransform[] guadeImages;
    public bool[] ableGuade;
    /// <summary>
    /// Maps a guide index to its toggle index; the same pairs appear in ToggleFuntion, where toggle
    /// 0 (Inn) hides guide 3 and toggle 2 (Blacksmith) hides guide 0.
    /// </summary>
    int[] tapNumber;

    public NightEffect nightEffect;//밤 이펙트
    public WorldMove worldMove;

    public void EndlessShow(bool on)
    {
        endlessOpenPopup.SetActive(on);
    }

    public GameObject closeGame;

    [SerializeField]
    GameObject heroQuestPopup;
    [SerializeField]
    GameObject endlessOpenPopup;
    [SerializeField]
    GameObject userSmithGuide;
    [SerializeField]
    MyUnitPopup myUnitPopup;
    [SerializeField]
    TutorialManager tutorialManager;
    /// <summary>
    /// Read once in Start and never refreshed here, so SetMoveOn's day check keeps using the day
    /// the scene opened with, even after Nitght updates the label.
    /// </summary>
    int day;
    public bool guideOn;
    bool mapMoveOn;

    protected override void SetLanguage()
    {
        texts[2].text = Singleton<GlobalData>.instence.uiWord[6];
        texts[3].text = Singleton<GlobalData>.instence.uiWord[7];
        texts[4].text = Singleton<GlobalData>.instence.uiWord[8];
        texts[5].text = Singleton<GlobalData>.instence.uiWord[9];
        texts[6].text = Singleton<GlobalData>.instence.uiWord[10];
        // Turns literal backslash-n sequences in the stored text into real line breaks.
        texts[10].text = Singleton<GlobalData>.instence.tutorialWord[16].Replace("\\n", "\n");
        texts[12].text = Singleton<GlobalData>.instence.uiWord[96];
        texts[14].text = Singleton<GlobalData>.instence.uiWord[107];
    }

    void Awake()
    {
        ableGuade = new bool[5];
        // Guide 0 pairs with toggle 2, guide 1 with toggle 1, guide 2 with toggle 3 and guide 3
        // with toggle 0.
        tapNumber = new int[4] { 2, 1, 3, 0 };
        guideOn = true;
    }
    protected override void Start()
    {
        texts[0].text = SingletonObj<UserData>.instence.userInfo.lv.ToString();
        texts[1].text = ((int)SingletonObj<UserData>.instence.myGoods.gold).ToString();
        base.Start();

        //유닛 사용 여부 초기화
        int length = SingletonObj<UserData>.instence.unitInfos.Length;
        // Every unit starts the world scene marked as not in use.
        for (int i = 0; i < length; i++)
        {
            SingletonObj<UserData>.instence.unitInfos[i].useGame = false;
            

        }

        Singleton<SteamAchievement>.instence.CheckAchiveMent();
        SetLvGoldString();

        day = SingletonObj<UserData>.instence.playDay;
        texts[9].text = "Day " + day.ToString();

        // Quest 39 does not stay cleared: opening the world scene puts it back into the
        // before-acceptance state.
        if(Singleton<DataManager>.instence.questData.conditionData.questState[39] == QuestState.Clear)
        {
            Singleton<DataManager>.instence.questData.conditionData.questState[39] = QuestState.BeforAcceptance;
        }
        Singleton<SteamAchievement>.instence.GameClearAchivement();
    }

    protected override void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            // mapMoveOn mirrors the last value passed to SetMoveOn, so Escape opens the options
            // popup while map dragging is on and closes it otherwise.
            if (mapMoveOn)
            {
                Singleton<GlobalData>.instence.FindObjectScript<OptionPopup>("OptionPopup").SetOpenPopUp();
                SetMoveOn(false);
            }
            else if(!mapMoveOn)
            {
                Singleton<GlobalData>.instence.FindObjectScript<OptionPopup>("OptionPopup").SetClosePopUp();
            }
            
        }
    }

    /// <summary>
    /// On day 0 this does nothing, so neither map dragging nor mapMoveOn can change through it then.
    /// </summary>
    public void SetMoveOn(bool on)
    {
        if(day > 0)
        {
            worldMove.moveOn = on;
            mapMoveOn = on;
        }
        
    }


    protected override void ToggleFuntion(string togglename, string tagname, bool ison)
    {
        switch (togglename)
        {
            case "Inn":
                // Locking the toggle while its popup is open also makes SetAbleGuade and Check
                // skip this building, because both require an interactable toggle.
                if(ison == true)
                {
                    toggles[0].interactable = false;
                    Singleton<GlobalData>.instence.FindObjectScript<InnPopup>("InnPopup").SetOpenPopUp();
                    guadeImages[3].gameObject.SetActive(false);

                    SingletonObj<CameraEffect>.instence.SetCameraEffect(false);
                    worldMove.moveOn = false;
                    myUnitPopup.SetClosePopUp();
                }
                else
                {
                    toggles[0].interactable = true;
                    Singleton<GlobalData>.instence.FindObjectScript<InnPopup>("InnPopup").SetClosePopUp();
                }
                break;

            case "Training":
                
                if (ison == true)
                {
                    toggles[1].interactable = false;
                    Singleton<GlobalData>.instence.FindObjectScript<TrainingPopup>("TrainingPopup").SetOpenPopUp();
                    guadeImages[1].gameObject.SetActive(false);

                    SingletonObj<CameraEffect>.instence.SetCameraEffect(false);
                    worldMove.moveOn = false;
                    myUnitPopup.SetClosePopUp();
                }
                else
                {
                    toggles[1].interactable = true;
                    Singleton<GlobalData>.instence.FindObjectScript<TrainingPopup>("TrainingPopup").SetClosePopUp();
                }
                break;

            case "Blacksmith":
                if (ison == true)
                {
                    toggles[2].interactable = false;
                    Singleton<GlobalData>.instence.FindObjectScript<BlacksmithPopup>("BlacksmithPopup").SetOpenPopUp();
                    guadeImages[0].gameObject.SetActive(false);

                    SingletonObj<CameraEffect>.instence.SetCameraEffect(false);
                    worldMove.moveOn = false;
                    myUnitPopup.SetClosePopUp();
                }
                else
                {
                    toggles[2].interactable = true;
                    Singleton<GlobalData>.instence.FindObjectScript<BlacksmithPopup>("BlacksmithPopup").SetClosePopUp();
                }
                break;

            case "Pub":
                if (ison == true)
                {
                    toggles[3].interactable = false;
                    Singleton<GlobalData>.instence.FindObjectScript<PubPopup>("PubPopup").OpenPopup();
                    guadeImages[2].gameObject.SetActive(false);

                    SingletonObj<CameraEffect>.instence.SetCameraEffect(false);
                    worldMove.moveOn = false;
                    myUnitPopup.SetClosePopUp();
                }
                else
                {
                    toggles[3].interactable = true;
                    Singleton<GlobalData>.instence.FindObjectScript<PubPopup>("PubPopup").SetClosePopUp();
                }
                break;

            case "World":
                if (ison == true)
                {
                    toggles[4].interactable = false;                  
                    Singleton<GlobalData>.instence.FindObjectScript<WorldPopup>("WorldPopup").SetOpenPopUp();

                    
                    // The world toggle is the only one that turns the camera effect and map
                    // dragging back on.
                    SingletonObj<CameraEffect>.instence.SetCameraEffect(true);
                    worldMove.moveOn = true;
                    // guideQuest moves from 1 to 2 only here and is saved at once, so the quest
                    // help popup opens a single time.
                    if(SingletonObj<UserData>.instence.guideQuest == 1)
                    {
                        SingletonObj<UserData>.instence.guideQuest = 2;
                        BaseSave.SaveBinary("GuideQuest", SingletonObj<UserData>.instence.guideQuest.ToString());
                        QuestGuideOn();
                    }

                }
                else
                {
                    toggles[4].interactable = true;
                    Singleton<GlobalData>.instence.FindObjectScript<WorldPopup>("WorldPopup").SetClosePopUp();
                }
                break;
        }

    }

        
    void Check()
    {
        // Shows a building's marker only when its toggle is off, its ableGuade flag is set and the
        // mapped toggle is enabled and interactable. This method only turns markers on and never
        // hides them.
        for (int i = 0; i < 4; i++)//월드를 제외한 기능바 체크
        {

            if (!toggles[i].isOn)
            {
                if (ableGuade[i] == true)
                {
                    //기능이 잠겨 있지 않아서 체크 활성화 true;
                    if (toggles[tapNumber[i]].enabled && toggles[tapNumber[i]].interactable)
                    {
                        guadeImages[i].gameObject.SetActive(true);
                    }
                }

            }                  
        }

        // The world marker skips the toggle checks and appears whenever its flag is set.
        if (ableGuade[4])//월드만 따로 체크
        {
            guadeImages[4].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The flag changes only while toggle tapNUm is enabled and interactable, so a locked or
    /// disabled building ignores both setting and clearing.
    /// </summary>
    public void SetAbleGuade(int num,int tapNUm, bool on = true)//가이드 활성화&비활성화
    {

        if (toggles[tapNUm].enabled && toggles[tapNUm].interactable)
        {
            ableGuade[num] = on;
        }

    }

    /// <summary>
    /// Sets the flag without any toggle check and moves the marker; the z of pt is dropped when it
    /// is assigned to the 2D anchored position.
    /// </summary>
    public void SetAbleGuade(int num, Vector3 pt, bool on = true)
    {
        ableGuade[num] = on;
        guadeImages[num].anchoredPosition = pt;
    }




    protected override void ButtonFuntion(string btnname, string tagname)
    {
        switch (btnname)
        {
            case "Qust":
                SingletonObj<SoundSystem>.instence.PlayUISound("button1");
                Singleton<GlobalData>.instence.FindObjectScript<MyUnitPopup>("MyUnitPopup").SetOpenPopUp();
                break;

            case "OptionBtn":
                SingletonObj<SoundSystem>.instence.PlayUISound("button1");
                Singleton<GlobalData>.instence.FindObjectScript<OptionPopup>("OptionPopup").SetOpenPopUp();
                SetMoveOn(false);
                break;

            case "BackTittle":
                SingletonObj<SoundSystem>.instence.PlayUISound("button1");
                SingletonObj<SceneSystem>.instence.SetSceneName("MainScene");
                break;
            case "Back":
                
                break;
            // Writes worldMove.moveOn directly, which skips SetMoveOn's day check and leaves
            // mapMoveOn unchanged.
            case "DemoBtn":
                SingletonObj<SoundSystem>.instence.PlayUISound("button1");
                SingletonObj<SceneSystem>.instence.SetSceneName("MainScene");
                worldMove.moveOn = false;
                break;
            case "QuestHelp":
                heroQuestPopup.SetActive(false);
                break;
            case "EndlessCloseBtn":
                EndlessShow(false);
                break;

            case "UserSmithGuideBtn":
                userSmithGuide.SetActive(false);
                break;
        }

    }

    public void SetMenu(bool inn,bool pub,int userSmith,int blackSmith)
    {
        // The inn is refused when gold does not exceed ten per owned unit. Example: 3 units make
        // the limit 30, so 30 gold disables the inn and 31 allows it.
        if(SingletonObj<UserData>.instence.myGoods.gold <= SingletonObj<UserData>.instence.userInfo.myOwnUnit.Count * 10)
        {
            inn = false;
        }

        

        if(inn)
        {
            images[0].sprite = pics[6];
            images[1].sprite = pics[7];
            texts[6].text = Singleton<GlobalData>.instence.uiWord[10];
        }
        else
        {
            images[0].sprite = pics[5];//원래
            images[1].sprite = pics[9];//원래
            texts[6].text = Singleton<GlobalData>.instence.uiWord[11];
        }        

        Singleton<GlobalData>.instence.FindObjectScript<InnPopup>("InnPopup").SetInnState(inn);

        // Pub and blacksmith toggles are only ever disabled here; nothing in this method enables
        // them again.
        if (!pub)
        {

            toggles[3].transform.GetChild(0).GetComponent<Image>().sprite = pics[3];
            toggles[3].enabled = false;
        }

        // With no smith of either kind, the blacksmith toggle is disabled and the compose popup
        // gets a user smith count of 0.
        if(userSmith + blackSmith == 0)
        {
            Singleton<GlobalData>.instence.FindObjectScript<ComposePopup>("Compose").SetUserSmithOn(0);
            toggles[2].transform.GetChild(0).GetComponent<Image>().sprite = pics[2];
            toggles[2].enabled = false;
        }

        if ( userSmith > 0 && blackSmith == 0)
        {
            //대장간 튜토리얼
            if (!SingletonObj<UserData>.instence.tutorial_PlayCheck[5])
            {
                userSmithGuide.SetActive(true);
                texts[16].text = Singleton<GlobalData>.instence.tutorialWord[19];
                SingletonObj<UserData>.instence.tutorial_PlayCheck[5] = true;

                BaseSave.SaveBinary("tutorial", SingletonObj<UserData>.instence.tutorial_PlayCheck);
            }

            // Runs on every call that has user smiths and no blacksmith, whether or not the
            // tutorial showed.
            Singleton<GlobalData>.instence.FindObjectScript<ComposePopup>("Compose").SetUserSmithOn(userSmith);
            Singleton<GlobalData>.instence.FindObjectScript<BlacksmithPopup>("BlacksmithPopup").SetUserSmith(userSmith);
        }
    }

    public void SetLvGoldString()
    {
        texts[0].text = SingletonObj<UserData>.instence.userInfo.lv.ToString();
        texts[1].text = ((int)SingletonObj<UserData>.instence.myGoods.gold).ToString();
    }


    public void Nitght(bool on = false)
    {
        guideOn = true;

        nightEffect.SetOn(on);
        // The UserMove text timer runs only while night is on.
        Singleton<GlobalData>.instence.FindObjectScript<UserMove>("UserUnit").textOff = on;
        if (!on)
        {
            // The label reads playDay fresh here, unlike the cached day field.
            texts[9].text = "Day " + SingletonObj<UserData>.instence.playDay.ToString();
            // Clears the Inn guide through toggle 0, so the flag stays set while the Inn toggle is
            // locked.
            SetAbleGuade(3, 0, false);
        }
    }


    public void QuestGuideOn()
    {
        heroQuestPopup.SetActive(true);

    }
}
