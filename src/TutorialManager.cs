/*
 * Runs a step-by-step tutorial as a state machine, with TutorialCheckFunc holding the current step
 * predicate. Start picks an entry predicate from the saved tutorial_PlayCheck flags, and Update
 * polls it every frame. When the predicate returns true and GameData.gameCheck is false,
 * Tutorial_Playing shows the text and marker position chosen by tutoCount. Each predicate waits
 * for a UI state in the world, pub, inn, training, blacksmith or unit popups, then sets tutoCount,
 * swaps in the next predicate and locks or unlocks controls. Finished segments set a flag and save
 * the whole array under "tutorial"; Tutorial_End unlocks etcBtn so case -1 can deactivate the
 * object.
 */
using UnityEngine.UI;
using UnityEngine;

public class TutorialManager : baseui
{
    [SerializeField]
    RectTransform canvas;

    /// <summary>
    /// Scene anchors for the marker images. Start copies their world positions into pts, which
    /// SetTutorialText indexes with its second argument.
    /// </summary>
    public RectTransform[] tutoPozitionZip;   //튜토리얼 위치

    /// <summary>
    /// Same length and order as tutoPozitionZip, with each z replaced by the canvas z so markers
    /// sit on the canvas plane.
    /// </summary>
    public Vector3[] pts;//튜토리얼 위치들

    /// <summary>
    /// Selects the case in Tutorial_Playing, and -1 marks the end. Predicates set it before
    /// returning true, and steps are not sequential: Tutorial_3_2 sets 6, Tutorial_3_3 sets 15 and
    /// Tutorial_4 sets 6 again.
    /// </summary>
    public int tutoCount; //현재 튜토리얼 진행도
    public int tutoTextCount; //라인 카운트

    public WorldManager worldManager;
    public PubPopup pubPopup;
    public InnPopup innPopup;
    public TrainingPopup trainingPopup;
    public BlacksmithPopup blacksmithPopup;
    public PointQuestPool pointQuestPool;
    public MyUnitPopup myUnitPopup;
    [SerializeField]
    Button[] etcBtn;
    public UserMove userMove;
    public ResultPopup resultPopup;
    [SerializeField]
    GameObject dragTuto;

    /// <summary>
    /// Picked by Tutorial_4_1 and kept so Tutorial_4_2 can watch its first toggle across frames.
    /// </summary>
    MyUnitSlot unitSlot;

    /// <summary>
    /// Called every Update. A true result makes Tutorial_Playing show the text for tutoCount. Each
    /// predicate replaces this delegate with the next step, so most branches fire once.
    /// </summary>
    CallBack.CallBackBool TutorialCheckFunc;
    protected override void SetLanguage()
    {
        base.SetLanguage();
    }
    // Use this for initialization
    protected override void Start ()
    {
        // Set before the ended check so Update always has a callable delegate. If no branch below
        // matches, it stays ReturnFalse and nothing is ever shown.
        TutorialCheckFunc = ReturnFalse;
        
        // When every tutorial is done, the object switches off before base.Start, so the base
        // setup never runs.
        if(SingletonObj<UserData>.instence.TutorialEndCheck())
        {
            this.gameObject.SetActive(false);
            return;
        }
        base.Start();
        // For example, an anchor at (120, 40, 5) on a canvas at z 0 gives pts entry (120, 40, 0).
        pts = new Vector3[tutoPozitionZip.Length];
        for (int i = 0; i < pts.Length; i++)
        {
            Vector3 pt = tutoPozitionZip[i].position;
            pt.z = canvas.position.z;
            pts[i] = pt;
        }

        // The first matching branch decides the entry point, checking flags 0, 6, RESULT, 3 and 4
        // in that order. A saved flag therefore makes a restart resume at the next segment.
        if (!SingletonObj<UserData>.instence.tutorial_PlayCheck[0]) //일반진행
        {
            TutorialCheckFunc = Tutorial_0;

            for (int i = 0; i < etcBtn.Length; i++)
                etcBtn[i].interactable = false;

            worldManager.SetOffToggle(3);
        }
        else if (!SingletonObj<UserData>.instence.tutorial_PlayCheck[6]
            && !Singleton<GameData>.instence.gameClearCheck
            && Singleton<DataManager>.instence.questData.conditionData.moveWorldCount==0)
        {
            // The lose segment only runs before any world clear and before any world move.
            // tutoCount stays at its current value until Tutorial_lose1 sets 14.
            TutorialCheckFunc = Tutorial_lose1;

            for (int i = 0; i < etcBtn.Length; i++)
                etcBtn[i].interactable = false;

            worldManager.SetOffToggle(0);
        }
        else if (!SingletonObj<UserData>.instence.tutorial_PlayCheck[(int)TutorialType.RESULT] && Singleton<DataManager>.instence.questData.conditionData.moveWorldCount > 0) //훈련
        {
            // Tutorial_5 returns true on the first frame, so this segment starts directly at case
            // 8.
            tutoCount = 8;
            TutorialCheckFunc = Tutorial_5;

            for (int i = 0; i < etcBtn.Length; i++)
                etcBtn[i].interactable = false;

            worldManager.SetOffToggle(1);
        }
        else if (!SingletonObj<UserData>.instence.tutorial_PlayCheck[3]) //마을
        {
            // Tutorial_6 either returns true, which shows case 9, or ends the segment silently
            // when visitVilleage is 0.
            tutoCount = 9;
            TutorialCheckFunc = Tutorial_6;

            for (int i = 0; i < etcBtn.Length; i++)
                etcBtn[i].interactable = false;
        }
        else if (!SingletonObj<UserData>.instence.tutorial_PlayCheck[4]) //추가
        {
            // Tutorial_NextCheck returns false, so no text is shown here. It only chooses
            // Tutorial_7 or Tutorial_End for the next frame.
            TutorialCheckFunc = Tutorial_NextCheck;

            for (int i = 0; i < etcBtn.Length; i++)
                etcBtn[i].interactable = false;
        }
            
    }
	
	// Update is called once per frame
	protected override void Update ()
    {
        base.Update();
        // The predicate is evaluated first, so its state changes happen even while gameCheck is
        // true. Only the text update is skipped for that frame.
        if (TutorialCheckFunc() && !Singleton<GameData>.instence.gameCheck)
        {
            Tutorial_Playing();
        }
            
	}

    public override void SetOpenPopUp()
    {
        base.SetOpenPopUp();
    }

    public void Tutorial_Playing()
    {
        // Cases 0, 8 and 9 also swap the predicate. Their entry predicates (Tutorial_0, Tutorial_5
        // and Tutorial_6) keep returning true and would otherwise fire every frame.
        switch (tutoCount)
        {
            case -1:
                // Tutorial_End keeps returning true, so this case runs each frame. It deactivates
                // the object on the first frame without a touch.
                if (Istouch) break;
                this.gameObject.SetActive(false);
                break;
            case 0:
                Singleton<GlobalData>.instence.FindObjectScript<WorldMove>("WorldMove").moveOn = false;
                SetOpenPopUp();
                SetTutorialText(0,0);
                TutorialCheckFunc = Tutorial_1;
                break;
            case 1:
                SetTutorialText(1,1);
                break;
            case 2:
                SetTutorialText(2,2);
                break;
            case 3:
                SetTutorialText(3,3);
                break;
            case 4:
                SetTutorialText(4,4);
                break;
            case 5:
                SetTutorialText(5,5);
                break;
            case 6:
                SetTutorialText(6, -1);
                break;
            case 7:
                SetTutorialText(7, -1);
                break;
            case 8:
                SetTutorialText(8,6);
                TutorialCheckFunc = Tutorial_5_1;
                break;
            case 9:
                SetTutorialText(9,7);
                TutorialCheckFunc = Tutorial_6_1;
                break;
            case 10:
                SetTutorialText(10, 3);
                break;
            case 11:
                // From here on, the text and marker indices differ from tutoCount. For example,
                // tutoCount 11 shows word 17 at pts[8].
                SetTutorialText(17, 8);
                break;
            case 12:
                SetTutorialText(21, 9);
                break;
            case 13:
                SetTutorialText(22, 10);
                break;
            case 14:
                SetTutorialText(20, 3);
                break;
            case 15:
                SetTutorialText(18, 3);
                break;
        }
    }

    private void SetTutorialText(int textCount, int num)
    {
        // The stored words hold a backslash followed by n. The replace turns each such pair into a
        // real line break.
        texts[0].text = Singleton<GlobalData>.instence.tutorialWord[textCount].Replace("\\n","\n");

        // Passing -1 leaves the markers where they are. Cases 6 and 7 use this after Tutorial_4
        // and Tutorial_4_1 place the markers on a quest or unit slot.
        if (num != -1)
        {
            SetPositionImage(pts[num]);
        }
    }

    private void SetPositionImage(Vector3 pt)
    {
        // images[0] and images[1] are always positioned together, and SetActiveTutoImage shows or
        // hides them together.
        images[0].rectTransform.position = pt;
        images[1].rectTransform.position = pt;
    }

    private void SetActiveTutoImage(bool on)
    {
        images[0].gameObject.SetActive(on);
        images[1].gameObject.SetActive(on);
    }

    //패배했을경우
    private bool Tutorial_lose1()
    {
        bool end = false;

        // Waits until the result popup is gone and the user has stopped moving.
        if(!resultPopup.showResult && !userMove.userMoveOn)
        {
            worldManager.SetOffToggle(0);
            end = true;
            Singleton<GlobalData>.instence.FindObjectScript<WorldMove>("WorldMove").moveOn = false;
            SetOpenPopUp();
            // Case 14 shows word 20 at pts[3].
            tutoCount = 14;
            SetActiveTutoImage(true);
            TutorialCheckFunc = Tutorial_lose2;
        }

        return end;
    }

    private bool Tutorial_lose2()
    {
        bool end = false;

        if (worldManager.GetOnToggle(0))
        {
            SetClosePopUp(0);
            SetActiveTutoImage(false);

            // Flag 6 is saved at once so Start skips the lose branch next time. This call returns
            // false; Tutorial_End then takes over on the next frame.
            SingletonObj<UserData>.instence.tutorial_PlayCheck[6] = true;
            BaseSave.SaveBinary<bool[]>("tutorial", SingletonObj<UserData>.instence.tutorial_PlayCheck);
            TutorialCheckFunc = Tutorial_End;
        }

        return end;
    }

    private bool Tutorial_0()
    {
        // Returns true on the first frame, so Tutorial_Playing runs case 0 while tutoCount is
        // still 0.
        return true;
    }

    private bool Tutorial_1() //처음 월드에서 마을을 터치
    {
        bool result = false;
        if (worldManager.GetOnToggle(3))
        {
            Singleton<GlobalData>.instence.FindObjectScript<WorldMove>("WorldMove").moveOn = false;
            SetClosePopUp(0);
            // Case 1 shows word 1 at pts[1].
            tutoCount = 1;
            SetActiveTutoImage(false);
            result = true;
            TutorialCheckFunc = Tutorial_2;
        }

        return result;
    }

    private bool Tutorial_2()
    {
        bool result = false;
        if (pubPopup.contents[1].activeInHierarchy)
        {
            SetOpenPopUp();
            worldManager.SetToggleState(false);
            // Sets pub button 2 up for Tutorial_2_1, which advances once GetOnButton(2) reports it
            // on.
            pubPopup.SetOffButton(2);
            pubPopup.SetOnButton(0);
            SetActiveTutoImage(true);
            // Returning true reruns case 1 with tutoCount unchanged, so the same text is set again
            // after the popup opens.
            result = true;
            TutorialCheckFunc = Tutorial_2_1;
        }

        return result;
    }

    private bool Tutorial_2_1()
    {
        bool result = false;
        if (pubPopup.GetOnButton(2))
        {
            SetClosePopUp(0);
            SetActiveTutoImage(false);
            result = true;
            TutorialCheckFunc = Tutorial_2_2;
            pubPopup.SetOnButton(false);
            // Case 2 shows word 2 at pts[2].
            tutoCount=2;
            
        }
        return result;
    }

    private bool Tutorial_2_2()
    {
        bool result = false;
        if (pubPopup.contents[1].activeInHierarchy)
        {
            SetOpenPopUp();
            worldManager.SetToggleState(false);
            // Same pattern as Tutorial_2, but with pub button 1, which Tutorial_2_3 then waits
            // for.
            pubPopup.SetOffButton(1);
            pubPopup.SetOnButton(0);
            SetActiveTutoImage(true);
            result = true;
            TutorialCheckFunc = Tutorial_2_3;
        }

        return result;
    }
    private bool Tutorial_2_3()
    {
        bool result = false;
        if (pubPopup.GetOnButton(1))
        {
            SetClosePopUp(0);
            SetActiveTutoImage(false);
            result = true;
            TutorialCheckFunc = Tutorial_2_4;
            pubPopup.SetOnButton(false);
            pubPopup.SetOnButton(0);
            // Case 3 shows word 3 at pts[3], and Tutorial_2_4 shows it again once the pub content
            // reopens.
            tutoCount = 3;
        }
        return result;
    }
    private bool Tutorial_2_4()
    {
        bool result = false;
        if (pubPopup.contents[1].activeInHierarchy)
        {
            SetOpenPopUp();
            pubPopup.SetButtonState(false);
            SetActiveTutoImage(true);
            result = true;
            // Clears world toggle 0 so Tutorial_3 can detect the next press on it.
            worldManager.SetOffToggle(0);
            TutorialCheckFunc = Tutorial_3;
        }

        return result;
    }

    private bool Tutorial_3()
    {
        bool result = false;
        if (worldManager.GetOnToggle(0))
        {
            Singleton<GlobalData>.instence.FindObjectScript<WorldMove>("WorldMove").moveOn = false;
            SetClosePopUp(0);
            worldManager.SetToggleState(false);
            SetActiveTutoImage(false);
            result = true;
            TutorialCheckFunc = Tutorial_3_1;
            // Case 4 shows word 4 at pts[4].
            tutoCount = 4;
            
        }

        return result;
    }

    private bool Tutorial_3_1()
    {
        bool result = false;

        // Runs every frame until the inn opens, so world toggles that get re-enabled in the
        // meantime are switched off again.
        if(worldManager.toggles[0].interactable)
        {
            worldManager.SetToggleState(false);
        }

        if(innPopup.contents[1].activeInHierarchy)
        {
            SetOpenPopUp();
            worldManager.SetToggleState(false);
            SetActiveTutoImage(true);
            result = true;
            TutorialCheckFunc = Tutorial_3_2;
        }

        return result;
    }

    private bool Tutorial_3_2()
    {
        bool result = false;

        if(innPopup.GetOnButton(1))
        {
            SetClosePopUp(0);
            SetActiveTutoImage(false);
            result = true;
            worldManager.SetOffToggle(4);
            TutorialCheckFunc = Tutorial_3_3;
            // tutoCount jumps from 4 to 6. Case 6 sets word 6 without moving the markers.
            tutoCount = 6;
        }

        return result;
    }

    private bool Tutorial_3_3()
    {
        bool result = false;

        if(worldManager.GetOnToggle(4))
        {
            worldManager.SetToggleState(false);
            SetOpenPopUp();
            // Case 15 shows word 18 at pts[3] while the markers are hidden and the drag hint is
            // visible.
            tutoCount = 15;
            result = true;
            SetActiveTutoImage(false);
            dragTuto.SetActive(true);
            TutorialCheckFunc = Tutorial_4;
        }
        return result;
    }

    private bool Tutorial_4()
    {
        bool result = false;

        // Advances once worldMove.moveTime reaches 200.
        if (worldManager.worldMove.moveTime >= 200F)
        {
            dragTuto.SetActive(false);
            Singleton<GlobalData>.instence.FindObjectScript<WorldMove>("WorldMove").moveOn = false;
            // The markers move to quest 13's rect but keep their own z. Case 6 then leaves them
            // there because its marker index is -1.
            Vector3 pos = pointQuestPool.FindQuest(13).GetMyRectTrans().position;
            pos.z = images[0].rectTransform.position.z;
            images[0].rectTransform.position = pos;
            images[1].rectTransform.position = pos;
            worldManager.SetToggleState(false);
            SetOpenPopUp();
            SetActiveTutoImage(true);
            result = true;
            tutoCount = 6;
            // Leaves quest 13 as the only quest target while the unit step follows.
            pointQuestPool.AllQuestOffExceptOne(13);
            TutorialCheckFunc = Tutorial_4_1;
        }

        return result;
    }

    private bool Tutorial_4_1()
    {
        bool result = false;

        if(myUnitPopup.popuppanel.activeInHierarchy)
        {
            result = true;
            TutorialCheckFunc = Tutorial_4_2;
            // Case 7 also uses -1, so the slot position set below stays in place.
            tutoCount = 7;
            myUnitPopup.SetButtonState(false);

            unitSlot = myUnitPopup.GetNotEnterUnit();

            // If GetNotEnterUnit returns null, the marker stays where it was and Tutorial_4_2 asks
            // for the slot again.
            if (unitSlot == null) return false;

            Vector3 pos = unitSlot.GetComponent<RectTransform>().position;
            pos.z = images[0].rectTransform.position.z;
            images[0].rectTransform.position = pos;
            images[1].rectTransform.position = pos;
        }

        return result;
    }

    private bool Tutorial_4_2()
    {
        bool result = false;
        if (unitSlot == null)
        {
            unitSlot = myUnitPopup.GetNotEnterUnit();
        }
        
        // unitSlot is fetched again when null; while GetNotEnterUnit still returns null the step
        // waits.
        if (unitSlot != null && unitSlot.toggles[0].isOn)
        {
            SetActiveTutoImage(false);
            SetClosePopUp(0);
            result = true;
            // Flag 0 marks the main segment done, so Start skips this branch on later runs.
            myUnitPopup.SetOnButton(0);

            SingletonObj<UserData>.instence.tutorial_PlayCheck[0] = true;

            BaseSave.SaveBinary<bool[]>("tutorial", SingletonObj<UserData>.instence.tutorial_PlayCheck);

            TutorialCheckFunc = Tutorial_End;
        }

        return result;
    }

    private bool Tutorial_End()
    {
        bool result = true;
        // Runs every frame until the object deactivates. Returning true lets case -1 check for a
        // touch, and etcBtn is re-enabled on each call.
        tutoCount = -1;
        for (int i = 0; i < etcBtn.Length; i++)
            etcBtn[i].interactable = true;
        return result;
    }

    private bool Tutorial_5() //최초진입시 훈련소 입장
    {
        // Like Tutorial_0, this returns true at once. Case 8, set in Start, then shows word 8 at
        // pts[6] and switches to Tutorial_5_1.
        return true;
    }

    private bool Tutorial_5_1()
    {
        bool result = false;

        if (!resultPopup.showResult && !userMove.userMoveOn)
        {
            worldManager.SetOffToggle(1);
            Singleton<GlobalData>.instence.FindObjectScript<WorldMove>("WorldMove").moveOn = false;
            SetActiveTutoImage(true);
            SetOpenPopUp();
            // The 1000 gold is added once, because the predicate is replaced in the same call.
            // Returning false keeps the text from case 8.
            SingletonObj<UserData>.instence.myGoods.gold += 1000;
            worldManager.SetLvGoldString();
            TutorialCheckFunc = Tutorial_5_2;
        }

        return result;
    }


    private bool Tutorial_5_2()
    {
        bool result = false;
        if (worldManager.GetOnToggle(1))
        {
            SetClosePopUp(0);
            // Training toggle 0 stays locked until Tutorial_5_5 unlocks it.
            trainingPopup.toggles[0].interactable = false;
            SetActiveTutoImage(false);
            TutorialCheckFunc = Tutorial_5_3;
            result = true;
            // Case 11 shows word 17 at pts[8].
            tutoCount = 11;

        }

        return result;
    }

    private bool Tutorial_5_3()
    {
        bool result = false;
        if(trainingPopup.contents[1].activeInHierarchy)
        {
            worldManager.SetOffToggle(1);
            SetOpenPopUp();
            SetActiveTutoImage(true);
            // Returns false even after advancing, so the case 11 text stays on screen.
            TutorialCheckFunc = Tutorial_5_4;
        }

        return result;
    }

    private bool Tutorial_5_4()
    {
        bool result = false;
        if(trainingPopup.resultObj.activeInHierarchy)
        {
            SetClosePopUp(0);
            // Tutorial_5_5 then waits for the training result to close again.
            TutorialCheckFunc = Tutorial_5_5;
        }
        return result;
    }

    private bool Tutorial_5_5()
    {
        bool result = false;

        if(!trainingPopup.resultObj.activeInHierarchy)
        {
            worldManager.SetToggleState(true);
            trainingPopup.toggles[0].interactable = true;
            SingletonObj<UserData>.instence.tutorial_PlayCheck[(int)TutorialType.RESULT] = true;
            BaseSave.SaveBinary<bool[]>("tutorial", SingletonObj<UserData>.instence.tutorial_PlayCheck);
            Tutorial_NextCheck();

            // Tutorial_NextCheck sets the next predicate at once, so this comparison sees whether
            // a wear-item step follows. The endless view opens only when no wear-item step is left
            // to run.
            if(TutorialCheckFunc == Tutorial_End)
                worldManager.EndlessShow(true);
        }

        return result;
    }

    private bool Tutorial_6() //최초진입시 마을 입장
    {
        bool result = true;
        // A visitVilleage of 0 ends the segment without text. Otherwise, returning true runs case
        // 9, which shows word 9 at pts[7] and swaps in Tutorial_6_1.
        if (Singleton<DataManager>.instence.questData.conditionData.visitVilleage == 0)
        {
            result = false;
            SetClosePopUp(0);
            TutorialCheckFunc = Tutorial_End;
        }
        else
            worldManager.SetOffToggle(2);
        
        return result;
    }

    private bool Tutorial_6_1() // 마을(농부의집) 입장
    {
        bool result = false;

        if (!resultPopup.showResult && !userMove.userMoveOn)
        {
            Singleton<GlobalData>.instence.FindObjectScript<WorldMove>("WorldMove").moveOn = false;
            SetActiveTutoImage(true);
            SetOpenPopUp();
            // Adds item 1002 three times through AddItem(-1, 1002, 0), once per segment, then
            // saves the user data.
            for (int i = 0; i < 3; i++)
                SingletonObj<UserData>.instence.AddItem(-1, 1002, 0);
            SingletonObj<UserData>.instence.SaveData(SaveType.User);
            TutorialCheckFunc = Tutorial_6_2;
        }

        return result;
    }

    private bool Tutorial_6_2()
    {
        bool result = false;
        if (worldManager.GetOnToggle(2))
        {
            SetClosePopUp(0);
            SetActiveTutoImage(false);
            SingletonObj<UserData>.instence.tutorial_PlayCheck[3] = true;
            BaseSave.SaveBinary<bool[]>("tutorial", SingletonObj<UserData>.instence.tutorial_PlayCheck);
            // NextCheck runs as the predicate on the next frame and picks Tutorial_7 or
            // Tutorial_End.
            TutorialCheckFunc = Tutorial_NextCheck;
            
        }

        return result;
    }
    //추가 튜토
    private bool Tutorial_NextCheck()
    {
        bool result = false;

        // The wear-item segment runs only when CheckWaerItem is true and flag 4 is unset. This
        // function always returns false, so no text shows on that frame.
        if(SingletonObj<UserData>.instence.CheckWaerItem()&&!SingletonObj<UserData>.instence.tutorial_PlayCheck[4])
        {
            TutorialCheckFunc = Tutorial_7;
        }
        else
        {
            TutorialCheckFunc = Tutorial_End;
        }

        return result;
    }

    private bool Tutorial_7()
    {
        bool result = false;

        // Advances when no touch is active and either the training or the blacksmith main content
        // is open.
        if((!Istouch&&trainingPopup.contents[1].activeInHierarchy)||(!Istouch && blacksmithPopup.contents[1].activeInHierarchy))
        {
            worldManager.SetOffToggle(0);
            SetActiveTutoImage(true);
            SetOpenPopUp();
            // Case 10 shows word 10 at pts[3].
            tutoCount = 10;
            result = true;
            TutorialCheckFunc = Tutorial_7_1;
        }

        return result;
    }

    private bool Tutorial_7_1()
    {
        bool result = false;
        if (worldManager.GetOnToggle(0))
        {
            SetActiveTutoImage(false);
            // images[2] is hidden here and shown again by Tutorial_7_2. Returning false keeps the
            // current text.
            images[2].gameObject.SetActive(false);
            TutorialCheckFunc = Tutorial_7_2;
        }

        return result;
    }

    private bool Tutorial_7_2()
    {
        bool result = false;

        if(innPopup.contents[1].activeInHierarchy)
        {
            SetActiveTutoImage(true);
            worldManager.SetOffToggle(0);
            // Inn buttons 0 to 2 stay locked until Tutorial_7_4 restores them.
            innPopup.btns[0].interactable = false;
            innPopup.btns[1].interactable = false;
            innPopup.btns[2].interactable = false;
            images[2].gameObject.SetActive(true);
            // Case 12 shows word 21 at pts[9]. Case positions never move images[2].
            tutoCount = 12;
            result = true;
            TutorialCheckFunc = Tutorial_7_3;
        }

        return result;
    }

    private bool Tutorial_7_3()
    {
        bool result = false;

        if(innPopup.wearObj.gameObject.activeInHierarchy)
        {
            // Shifts images[2] up by 300 units. This happens once, since the predicate is swapped
            // in the same call; case 13 then shows word 22 at pts[10].
            images[2].rectTransform.anchoredPosition += Vector2.up * 300F;
            tutoCount = 13;
            result = true;
            TutorialCheckFunc = Tutorial_7_4;
        }

        return result;
    }

    private bool Tutorial_7_4()
    {
        bool result = false;

        if(!innPopup.wearObj.gameObject.activeInHierarchy)
        {
            SetClosePopUp(0);
            innPopup.btns[0].interactable = true;
            innPopup.btns[1].interactable = true;
            innPopup.btns[2].interactable = true;
            SetActiveTutoImage(false);
            SingletonObj<UserData>.instence.tutorial_PlayCheck[4] = true;
            BaseSave.SaveBinary<bool[]>("tutorial", SingletonObj<UserData>.instence.tutorial_PlayCheck);
            // Re-enables the world toggles through the WorldManager found by name, rather than
            // through the worldManager field.
            Singleton<GlobalData>.instence.FindObjectScript<WorldManager>("WorldManager").SetToggleState(true);
            TutorialCheckFunc = Tutorial_End;
            worldManager.EndlessShow(true);
        }

        return result;
    }

    /// <summary>
    /// Idle predicate that keeps Update from showing any tutorial step.
    /// </summary>
    private bool ReturnFalse()
    {
        return false;
    }
}
