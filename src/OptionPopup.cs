/*
 * Drives the options and pause popup: localized labels, audio sliders, language choice, control
 * mode, screen mode and help panels. Start picks a short pause layout for InGameScene and
 * EndlessScene or the full options layout elsewhere, and later code checks texts length or scene
 * name because the two layouts hold different elements. Opening pushes an enter button onto
 * ConvenientFunction's stack and closing pops it, so opens and closes must pair; OpenOptionMenu
 * also pauses time, which closing undoes. While the popup is open, slider values flow into
 * SoundSystem every frame.
 */
using UnityEngine;
using UnityEngine.UI;
public class OptionPopup : baseui
{
    /// <summary>
    /// True in the two gameplay scenes; it stops Update from pushing slider values to SoundSystem
    /// there.
    /// </summary>
    private bool gameCheck;
    [SerializeField]
    private GameObject   joystick;
    [SerializeField]
    private GameObject   Tip;
    [SerializeField]
    private GameObject   controllerPopup;
    [SerializeField]
    private GameObject[] inputHelpImages;

    /// <summary>
    /// Index of the language shown in the picker, kept in 0..4; it only becomes the active language
    /// when Done is pressed.
    /// </summary>
    private int          currentLanguageNum;
    /// <summary>
    /// Set by SetOpenPopUp and cleared by SetClosePopUp; PadShowOption reads it to choose between
    /// opening and confirming.
    /// </summary>
    private bool         openOption;
    /// <summary>
    /// Once Retreat sets it, OpenOptionMenu does nothing; Start clears it.
    /// </summary>
    public bool          over;

    protected override void SetLanguage()
    {
        base.SetLanguage();
        // Only a layout with at least nine text elements holds the tips list.
        if (texts.Length > 8)
        {
            texts[8].text = "";
            // Joins tips 0 to 39 into one text, each followed by a blank line, so tipsWord needs
            // at least 40 entries.
            for (int i = 0; i < 40; i++)
            {
                texts[8].text += Singleton<GlobalData>.instence.tipsWord[i] + "\n\n";
            }
        }
    }
    protected override void Start()
    {        
        base.Start();
        // currentLanguageNum is still 0 here, so this adds zero and at most shows the first
        // language sprite; the real language is picked up below.
        SetLanguage(currentLanguageNum);


        // The gameplay scenes get a two-label pause layout; every other scene fills the full
        // options layout, which needs at least 34 text elements.
        if (Singleton<GameData>.instence.sceneName == "InGameScene" ||
            Singleton<GameData>.instence.sceneName == "EndlessScene")
        {
            gameCheck = true;                        
            texts[0].text = Singleton<GlobalData>.instence.uiWord[15];
            texts[1].text = Singleton<GlobalData>.instence.uiWord[16];
        }
        else
        {
            texts[0].text = Singleton<GlobalData>.instence.uiWord[40];
            texts[1].text = Singleton<GlobalData>.instence.uiWord[41];
            texts[2].text = Singleton<GlobalData>.instence.uiWord[42];
            texts[3].text = Singleton<GlobalData>.instence.uiWord[2];            

            texts[16].text = Singleton<GlobalData>.instence.uiWord[102];
            texts[17].text = Singleton<GlobalData>.instence.uiWord[97];
            texts[18].text = Singleton<GlobalData>.instence.uiWord[98];
            texts[19].text = Singleton<GlobalData>.instence.uiWord[99];
            texts[20].text = Singleton<GlobalData>.instence.uiWord[99];
            texts[21].text = Singleton<GlobalData>.instence.uiWord[99];
            texts[22].text = Singleton<GlobalData>.instence.uiWord[97];
            texts[23].text = Singleton<GlobalData>.instence.uiWord[98];
            texts[24].text = Singleton<GlobalData>.instence.uiWord[100];
            texts[25].text = Singleton<GlobalData>.instence.uiWord[101];
            texts[26].text = Singleton<GlobalData>.instence.uiWord[2];

            texts[27].text = "A "  + Singleton<GlobalData>.instence.uiWord[99];
            texts[28].text = "LT " + Singleton<GlobalData>.instence.uiWord[99];
            texts[29].text = "RT " + Singleton<GlobalData>.instence.uiWord[99];
            texts[30].text = "B "  + Singleton<GlobalData>.instence.uiWord[102];            
            texts[31].text = Singleton<GlobalData>.instence.uiWord[104];
            texts[32].text = Singleton<GlobalData>.instence.uiWord[105];
            texts[33].text = Singleton<GlobalData>.instence.uiWord[104];


            
            // The label names the mode a press switches to, so windowed (switchOn false) offers
            // Full Screen.
            if (!Singleton<GameData>.instence.switchOn)
            {
                texts[14].text = "Full Screen";
            }
            else
            {
                texts[14].text = "Windows Screen";
            }
        }
        if(images.Length != 0)
        {
            // Syncs the picker to the active language before showing its sprite.
            currentLanguageNum = (int)Singleton<GlobalData>.instence.ltype;
            images[0].sprite = pics[currentLanguageNum];
        }

        
        // Only a layout with both control toggles shows the saved control mode.
        if (toggles.Length > 1)
        {            
            SetControl(Singleton<GameData>.instence.controlMode);

        }


        over = false;
    }
    protected override void SliderClicked(GameObject slider)
    {
        base.SliderClicked(slider);
    }
    protected override void Update()
    {
        if (openOption &&
           !gameCheck)
        {
            // Bgm and effect sliders run at four times the stored volume, so a slider at 1.0
            // writes 0.25; voice is passed as is. Writing every frame makes slider drags and the
            // plus and minus buttons take effect at once.
            SingletonObj<SoundSystem>.instence.SetVolume(sliders[0].value * 0.25f,
                                     sliders[1].value * 0.25f,
                                     sliders[2].value);
        }
        // Alt+Enter or F4 toggles screen mode even while the popup is closed; switchOn false means
        // 0.7 scale. Only the full options layout has the screen-mode label.
        if((Input.GetKey(KeyCode.LeftAlt) &&
            Input.GetKeyDown(KeyCode.Return)) ||
            Input.GetKeyDown(KeyCode.F4))
        {
            Singleton<GameData>.instence.switchOn = !Singleton<GameData>.instence.switchOn;
            if (!Singleton<GameData>.instence.switchOn)
            {
                Singleton<GameData>.instence.SetResolution(0.7f, 0.7f);
                if (texts.Length > 14)
                    texts[14].text = "Full Screen";
            }
            else
            {
                Singleton<GameData>.instence.SetResolution(1, 1);
                if (texts.Length > 14)
                    texts[14].text = "Windows Screen";
            }
        }

        // Outside the gameplay scenes the C key shows or hides the controller-switch prompt.
        if (Input.GetKeyDown(KeyCode.C) &&
            Singleton<GameData>.instence.sceneName != "InGameScene" &&
            Singleton<GameData>.instence.sceneName != "EndlessScene")
        {
            controllerPopup.SetActive(!controllerPopup.activeInHierarchy);
        }
    }
    public void SetControl(int controlNum)
    {
        // Mode 0 is keyboard and mouse with a free, visible cursor. The joystick case applies only
        // when Unity reports at least one joystick name; otherwise nothing changes.
        switch (controlNum)
        {
            case 0:
                Cursor.lockState = CursorLockMode.None;
                Cursor.visible = true;
                joystick.SetActive(false);
                // Toggles exist only in some layouts, so each index is checked first.
                if(toggles.Length != 0)
                    toggles[0].isOn = true;
                break;

            case (int)ControlMode.JOYSTICK:
                if (Input.GetJoystickNames().Length != 0)
                {
                    Cursor.lockState = CursorLockMode.Locked;
                    Cursor.visible = false;
                    joystick.SetActive(true);
                    if(toggles.Length > 1)
                        toggles[1].isOn = true;
                }
                break;
        }
    }
    protected override void ButtonFuntion(string btnname, string tagname)
    {
        switch (btnname) 
        {
            // Left and Right cycle the previewed language; nothing is saved until Done.
            case "Left":        // Language
                SingletonObj<SoundSystem>.instence.PlayUISound("button1");
                SetLanguage(-1);                
                break;
            case "Right":
                SingletonObj<SoundSystem>.instence.PlayUISound("button1");
                SetLanguage(1);
                break;
            case "Done":
                // Done persists volume and closes. If the previewed language differs from the
                // active one, it becomes active, is saved under the Language key, and IntroScene
                // reloads so every screen shows the new text.
                SingletonObj<SoundSystem>.instence.SaveVolume();
                SingletonObj<SoundSystem>.instence.PlayUISound("button1");
                SetClosePopUp();
                if(currentLanguageNum != (int)Singleton<GlobalData>.instence.ltype)
                {
                    Singleton<GlobalData>.instence.ltype = (GlobalData.LANGUAGETYPE)currentLanguageNum;
                    BaseSave.CommonSaveBinary("Language", (int)Singleton<GlobalData>.instence.ltype);
                    LoadScene("IntroScene");
                }
                break;

            case "Resume":
                SingletonObj<SoundSystem>.instence.PlayUISound("button1");
                SetClosePopUp();
                Time.timeScale = 1;
                
                break;
            case "Retreat":
                // Marks the popup over so it can no longer open, restores time, and passes false
                // to InGameData.CheckBoolFunc.
                over = true;
                SetClosePopUp();
                SingletonObj<SoundSystem>.instence.PlayUISound("button1");
                Time.timeScale = 1;
                SingletonObj<InGameData>.instence.CheckBoolFunc(false);

                break;
            case "Option":        // option open
                SingletonObj<SoundSystem>.instence.PlayUISound("button1");
                OpenOptionMenu();
                break;

            // Each press moves a slider by 0.1 within the slider's own range, and Update forwards
            // the new value while the popup is open.
            case "PlusBGM":       // bgm
                sliders[0].value += 0.1f;                
                break;
            case "MinusBGM":
                sliders[0].value -= 0.1f;                
                break;

            case "PlusSound":     // sound
                sliders[1].value += 0.1f;                
                break;
            case "MinusSound":
                sliders[1].value -= 0.1f;                
                break;

            case "PlusVoice":     // voice
                sliders[2].value += 0.1f;                
                break;
            case "MinusVoice":
                sliders[2].value -= 0.1f;                
                break;
            case "TipButton":
                Tip.SetActive(true);
                // In joystick mode the joystick scrolls the tips content.
                if(Singleton<GameData>.instence.controlMode == (int)ControlMode.JOYSTICK)
                {
                    SingletonObj<JoyStick>.instence.SetScroll(scrollcontent);
                }
                // Pushes the tip close button onto the enter-button stack; TipDone pops it, so the
                // two must pair.
                SingletonObj<ConvenientFunction>.instence.AddEnterButtonFunc(btns[8]);
                break;
            case "TipDone":
                Tip.SetActive(false);
                SingletonObj<ConvenientFunction>.instence.DelLastEnterButtonFunc();
                break;

            case "ControllerYes":
                // Flips between mode 0 and mode 1, applies it and closes the prompt.
                Singleton<GameData>.instence.controlMode = Singleton<GameData>.instence.controlMode == 0 ? 1 : 0;
                SetControl(Singleton<GameData>.instence.controlMode);
                controllerPopup.SetActive(false);
                break;
            case "ControllerNo":
                controllerPopup.SetActive(false);
                break;

            case "SwitchBtn":   // FullScreen,Window Mode Change
                // Same switch as Alt+Enter or F4 in Update, but here texts[14] must exist, since
                // there is no length check.
                Singleton<GameData>.instence.switchOn = !Singleton<GameData>.instence.switchOn;
                if (!Singleton<GameData>.instence.switchOn)
                {
                    Singleton<GameData>.instence.SetResolution(0.7f, 0.7f);
                    texts[14].text = "Full Screen";
                }
                else
                {
                    Singleton<GameData>.instence.SetResolution(1, 1);
                    texts[14].text = "Windows Screen";
                }
                break;

            case "KeyHelpBtn":
                // Index 0 holds the keyboard help panel and index 1 the pad help panel.
                inputHelpImages[0].SetActive(true);
                break;
            case "KeyHelpDone":
                inputHelpImages[0].SetActive(false);
                break;

            case "PadHelpBtn":
                inputHelpImages[1].SetActive(true);
                break;
            case "PadHelpDone":
                inputHelpImages[1].SetActive(false);
                break;
        }
    }
    protected override void ToggleFuntion(string togglename, string tagname, bool ison)
    {
        base.ToggleFuntion(togglename, tagname, ison);

        switch (togglename)
        {
            case "Keyboard":
                // Switching off is ignored, so only the toggle that becomes on saves and applies
                // its mode.
                if (ison)
                {
                    Singleton<GameData>.instence.controlMode = 0;
                    BaseSave.CommonSaveBinary("ControlMode", Singleton<GameData>.instence.controlMode);
                    SetControl(Singleton<GameData>.instence.controlMode);
                }
                break;

            case "JoyStick":
                // With no joystick connected the choice is refused by turning the Keyboard toggle
                // back on.
                if (Input.GetJoystickNames().Length != 0)
                {
                    if (ison)
                    {
                        Singleton<GameData>.instence.controlMode = (int)ControlMode.JOYSTICK;
                        BaseSave.CommonSaveBinary("ControlMode", Singleton<GameData>.instence.controlMode);
                        SetControl(Singleton<GameData>.instence.controlMode);
                    }
                }
                else
                {
                    toggles[0].isOn = true;
                }
                break;
        }
    }
    public override void SetOpenPopUp()
    {
        base.SetOpenPopUp();
        // Sliders reload from SoundSystem on every open, multiplying by 4 to undo the 0.25 scale
        // used when writing.
        if(sliders.Length != 0)
        {
            sliders[0].value = SingletonObj<SoundSystem>.instence.bgmVolume * 4;
            sliders[1].value = SingletonObj<SoundSystem>.instence.effVolume * 4;
            sliders[2].value = SingletonObj<SoundSystem>.instence.voiceVolume;
        }
        // btns[2] becomes the enter-key target while open; SetClosePopUp removes it.
        SingletonObj<ConvenientFunction>.instence.AddEnterButtonFunc(btns[2]);
        openOption = true;
    }
    public void PadShowOption()
    {
        // A pad button toggles the popup, and closing goes through Done so volume and language are
        // saved.
        if (!openOption)
        {
            SetOpenPopUp();
        }
        else
        {
            ButtonFuntion("Done","");
        }
    }
    public override void SetClosePopUp(int state = 0)
    {
        base.SetClosePopUp(state);
        openOption = false;
        // Closing always resumes time, matching the pause in OpenOptionMenu.
        Time.timeScale = 1;
        // The on-screen joystick is shown only while paused in the gameplay scenes.
        if (Singleton<GameData>.instence.controlMode == (int)ControlMode.JOYSTICK)
        {
            if (Singleton<GameData>.instence.sceneName == "InGameScene" ||
                Singleton<GameData>.instence.sceneName == "EndlessScene")
            {
                joystick.SetActive(false);
            }
        }
        // On the world map, movement resumes when the popup closes.
        if (Singleton<GameData>.instence.sceneName == "WorldScene")
        {
            Singleton<GlobalData>.instence.FindObjectScript<WorldManager>("WorldManager").SetMoveOn(true);
        }
        SingletonObj<ConvenientFunction>.instence.DelLastEnterButtonFunc();
    }
    public void OpenOptionMenu()
    {
        if (!over)
        {
            SetOpenPopUp();

            // Gameplay stays paused while the menu is open.
            Time.timeScale = 0;
            if (Singleton<GameData>.instence.controlMode == (int)ControlMode.JOYSTICK)
            {
                if (Singleton<GameData>.instence.sceneName == "InGameScene" ||
                    Singleton<GameData>.instence.sceneName == "EndlessScene")
                {
                    joystick.SetActive(true);
                }
            }
        }
    }
    private void SetLanguage(int dirNum)
    {        
        currentLanguageNum += dirNum;
        // Wraps over five languages: 4 + 1 gives 0 and 0 - 1 gives 4.
        if (currentLanguageNum > 4)
        {
            currentLanguageNum = 0;
        }
        else if (currentLanguageNum < 0)
        {
            currentLanguageNum = 4;
        }
        if (images.Length != 0)
        {
            images[0].sprite = pics[currentLanguageNum];
        }
        
    }
}
