/*
 * Runs the three-slot save menu. Start builds each slot's label from shared files keyed by slot
 * number and from per-slot files read after pointing GameData.slotNum at that slot. It writes
 * defaults where shared files are missing, then sets slotNum to -1. A slot button sets slotNum to
 * 1, 2 or 3 and calls SetDifficult, which opens the difficulty panel or starts play; reset buttons
 * set slotNum and open a confirmation whose "SaveDeleteYes" wipes the slot. Slot-indexed arrays
 * are read at slotNum - 1, so slotNum must be set first.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class TittlePopup : baseui
{
    /// <summary>
    /// Label text per slot, at index slotNum - 1: the saved day plus the difficulty name, or
    /// uiWord[5] for an empty slot.
    /// </summary>
    public string[] slotDays;
    /// <summary>
    /// Started flag per slot, mirrored in "InitStart1" to "InitStart3"; it decides between the
    /// opening scene and the world scene.
    /// </summary>
    public bool[] initStatrGame;
    public GameObject deleteSave;
    [SerializeField]
    private GameObject difficult;
    protected override void SetLanguage()
    {
        texts[3].text = Singleton<GlobalData>.instence.uiWord[76];
        texts[4].text = Singleton<GlobalData>.instence.uiWord[3];
        texts[5].text = Singleton<GlobalData>.instence.uiWord[2];
        texts[6].text = Singleton<GlobalData>.instence.uiWord[85];
        texts[7].text = Singleton<GlobalData>.instence.uiWord[86];
        texts[8].text = Singleton<GlobalData>.instence.uiWord[87];
        texts[9].text = Singleton<GlobalData>.instence.uiWord[88];
        texts[10].text = Singleton<GlobalData>.instence.uiWord[3];
        texts[11].text = Singleton<GlobalData>.instence.uiWord[96];
    }

    protected override void Start()
    {
        Singleton<GameData>.instence.difficultNum = 0;
        slotDays = new string[3];
        initStatrGame = new bool[3];
        for (int i = 0; i < 3; i++)
        {
            slotDays[i] = Singleton<GlobalData>.instence.uiWord[5];
            // slotNum is set before the per-slot files "difficult", "user" and "TLOTP" are read.
            // The Common* files take the slot in their key instead.
            Singleton<GameData>.instence.slotNum = i + 1;
            // A slot shows a saved day only when both its shared day entry and its own difficulty
            // file exist. Otherwise the default uiWord[5] text is written to the shared entry.
            if (BaseSave.CommonFileExist("SaveSlotDay" + (i + 1)) && BaseSave.FileExist("difficult"))
            {
                // For example, a saved day text followed by "  Normal" for difficulty 2; a stored
                // 0 adds nothing.
                slotDays[i] = BaseSave.CommonLoadBinary<string>("SaveSlotDay" + (i + 1)) + GetDifficult(BaseSave.LoadBinary<int>("difficult"));
            }
            else
            {
                BaseSave.CommonSaveBinary("SaveSlotDay" + (i + 1), slotDays[i]);
            }
            Singleton<GameData>.instence.slotNum = i + 1;
            if (!BaseSave.CommonFileExist("InitStart" + (i + 1)))
            {
                // A missing flag is stored as false, the default value in the new array.
                BaseSave.CommonSaveBinary("InitStart" + (i + 1), initStatrGame[i]);
            }
            else
            {
                initStatrGame[i] = BaseSave.CommonLoadBinary<bool>("InitStart" + (i + 1));
            }
            string text = "";
            // The level is shown only for a started slot; it is the first '_' field of the saved
            // "user" string.
            if (BaseSave.FileExist("user") && initStatrGame[i])
            {
                text = BaseSave.LoadBinary<string>("user");
                string[] array = text.Split('_');
                // A saved string starting "12_" gives "Lv 12".
                text = "Lv " + array[0];
            }
            string clearMark = "";
            if (BaseSave.FileExist("TLOTP"))
            {
                // Any nonzero count saved under "TLOTP" marks the slot with "★".
                clearMark = ((BaseSave.LoadBinary<int>("TLOTP") != 0) ? "★" : "");
            }
            // The label is the day, level and mark separated by spaces, and each part may be
            // empty.
            texts[i].text = slotDays[i] + " " + text + " " + clearMark;
        }
        base.Start();
        // With -1, no slot is selected until a button picks one.
        Singleton<GameData>.instence.slotNum = -1;
    }

    /// <summary>
    /// Names difficulties 1 to 3, each with two leading spaces to separate it from the day; 0 and
    /// any other value give an empty string.
    /// </summary>
    private string GetDifficult(int num)
    {
        string result = "";
        if (num == 1)
        {
            result = "  Easy";
        }
        else if (num == 2)
        {
            result = "  Normal";
        }
        else if (num == 3)
        {
            result = "  Hard";
        }
        return result;
    }

    protected override void ButtonFuntion(string btnname, string tagname)
    {
        if (btnname != null)
        {
            switch (btnname)
            {
                case "BackTittle":
                    SingletonObj<SoundSystem>.instence.PlayUISound("button1");
                    SetClosePopUp();
                    Singleton<GlobalData>.instence.FindObjectScript<TittleManager>("TittleManager").HideMenuBtns(true);
                    break;
                case "SaveSlot1":
                    SingletonObj<SoundSystem>.instence.PlayUISound("button1");
                    Singleton<GameData>.instence.slotNum = 1;
                    SetDifficult();
                    break;
                case "SaveSlot2":
                    SingletonObj<SoundSystem>.instence.PlayUISound("button1");
                    Singleton<GameData>.instence.slotNum = 2;
                    SetDifficult();
                    break;
                case "SaveSlot3":
                    SingletonObj<SoundSystem>.instence.PlayUISound("button1");
                    Singleton<GameData>.instence.slotNum = 3;
                    SetDifficult();
                    break;
                case "SaveSlot_Reset3":
                    SingletonObj<SoundSystem>.instence.PlayUISound("button1");
                    deleteSave.SetActive(value: true);
                    Singleton<GameData>.instence.slotNum = 3;
                    break;
                case "SaveSlot_Reset2":
                    SingletonObj<SoundSystem>.instence.PlayUISound("button1");
                    deleteSave.SetActive(value: true);
                    Singleton<GameData>.instence.slotNum = 2;
                    break;
                case "SaveSlot_Reset1":
                    SingletonObj<SoundSystem>.instence.PlayUISound("button1");
                    deleteSave.SetActive(value: true);
                    Singleton<GameData>.instence.slotNum = 1;
                    break;
                case "SaveDeleteYes":
                    SingletonObj<SoundSystem>.instence.PlayUISound("button1");
                    // Uses the slotNum set by the reset button that opened this confirmation. The
                    // label returns to the bare uiWord[5] text, the started flag to false and the
                    // slot's difficulty to 0. Then user data is reset and quest data is created
                    // for that slot.
                    slotDays[Singleton<GameData>.instence.slotNum - 1] = Singleton<GlobalData>.instence.uiWord[5];
                    texts[Singleton<GameData>.instence.slotNum - 1].text = slotDays[Singleton<GameData>.instence.slotNum - 1];
                    BaseSave.CommonSaveBinary("SaveSlotDay" + Singleton<GameData>.instence.slotNum, slotDays[Singleton<GameData>.instence.slotNum - 1]);
                    initStatrGame[Singleton<GameData>.instence.slotNum - 1] = false;
                    BaseSave.CommonSaveBinary("InitStart" + Singleton<GameData>.instence.slotNum, initStatrGame[Singleton<GameData>.instence.slotNum - 1]);
                    Singleton<GameData>.instence.difficultNum = 0;
                    BaseSave.SaveBinary("difficult", Singleton<GameData>.instence.difficultNum);
                    SingletonObj<UserData>.instence.ResetData();
                    SingletonObj<CreateDataFile>.instence.CreateQuestData(Singleton<GameData>.instence.slotNum);
                    deleteSave.SetActive(value: false);
                    break;
                case "SaveDeleteNo":
                    SingletonObj<SoundSystem>.instence.PlayUISound("button1");
                    deleteSave.SetActive(value: false);
                    break;
                case "EasyBtn":
                    SingletonObj<SoundSystem>.instence.PlayUISound("button1");
                    Singleton<GameData>.instence.difficultNum = 1;
                    // Difficulty is saved into the selected slot before play starts, so a later
                    // SetDifficult for this slot skips the panel.
                    BaseSave.SaveBinary("difficult", Singleton<GameData>.instence.difficultNum);
                    SetSlotPlayGame();
                    break;
                case "NormalBtn":
                    SingletonObj<SoundSystem>.instence.PlayUISound("button1");
                    Singleton<GameData>.instence.difficultNum = 2;
                    BaseSave.SaveBinary("difficult", Singleton<GameData>.instence.difficultNum);
                    SetSlotPlayGame();
                    break;
                case "HardBtn":
                    SingletonObj<SoundSystem>.instence.PlayUISound("button1");
                    Singleton<GameData>.instence.difficultNum = 3;
                    BaseSave.SaveBinary("difficult", Singleton<GameData>.instence.difficultNum);
                    SetSlotPlayGame();
                    break;
                case "NoBtn":
                    // Closes the panel without a sound and keeps the slot selection.
                    difficult.SetActive(value: false);
                    break;
            }
        }
    }

    /// <summary>
    /// Stamps the slot's shared day entry with the current date as "yy/MM/dd", sets unitNumber[0]
    /// to 0 and loads "WorldScene" for a started slot. A new slot is first marked started and
    /// saved, then loads "OpeingMagicCube" instead.
    /// </summary>
    private void SetSlotPlayGame()
    {
        Singleton<GameData>.instence.infiniteMode = false;
        slotDays[Singleton<GameData>.instence.slotNum - 1] = DateTime.Now.ToString("yy/MM/dd");
        BaseSave.CommonSaveBinary("SaveSlotDay" + Singleton<GameData>.instence.slotNum, slotDays[Singleton<GameData>.instence.slotNum - 1]);
        Singleton<GameData>.instence.unitNumber[0] = 0;
        if (initStatrGame[Singleton<GameData>.instence.slotNum - 1])
        {
            SingletonObj<SceneSystem>.instence.SetSceneName("WorldScene");
        }
        else
        {
            initStatrGame[Singleton<GameData>.instence.slotNum - 1] = true;
            BaseSave.CommonSaveBinary("InitStart" + Singleton<GameData>.instence.slotNum, initStatrGame[Singleton<GameData>.instence.slotNum - 1]);
            SingletonObj<SceneSystem>.instence.SetSceneName("OpeingMagicCube");
        }
        difficult.SetActive(value: false);
    }

    /// <summary>
    /// Loads the slot's saved difficulty when the file exists; without it, difficultNum keeps its
    /// current value. A difficulty of 0 opens the panel and waits for a difficulty button, and any
    /// other value starts play.
    /// </summary>
    private void SetDifficult()
    {
        if (BaseSave.FileExist("difficult"))
        {
            Singleton<GameData>.instence.difficultNum = BaseSave.LoadBinary<int>("difficult");
        }
        if (Singleton<GameData>.instence.difficultNum == 0)
        {
            difficult.SetActive(value: true);
            return;
        }
        SetSlotPlayGame();
        
    }
}
