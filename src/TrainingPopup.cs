/*
 * Hosts the training screen: two toggled panels for combat and survival trainings, an animation
 * area and a result box. Whenever it opens while villageTalk[3] is unset, it shows an introductory
 * talk, turns WorldManager toggles off and registers the OK button for the enter key. Confirming
 * the talk switches to the training content and saves the flag. TrainingKind calls SetPlayAni and
 * SetTrainingResult after a purchase, and the Done button hides the result. Enter-key
 * registrations are added and removed in pairs through ConvenientFunction.
 */
using UnityEngine;

public class TrainingPopup : baseui
{
    public GameObject[] trainingInfo;
    public GameObject[] contents;
    public ObjSetAni aniImage;
    public GameObject resultObj;
    public AniFrameSound aniFrameSound;
    bool trainingComplete;
    protected override void SetLanguage()
    {
        texts[1].text = Singleton<GlobalData>.instence.uiWord[6];
        texts[2].text = Singleton<GlobalData>.instence.uiWord[20];
        texts[3].text = Singleton<GlobalData>.instence.uiWord[19];
        texts[6].text = Singleton<GlobalData>.instence.uiWord[2];
    }
    protected override void Start()
    {
        base.Start();
        aniImage.SetAni(aniImage.transform.GetChild(1));
        for (int i = 0; i < trainingInfo.Length; i++)
        {
            // Each panel starts visible only if the toggle at the same index is on, so
            // trainingInfo and toggles must line up.
            trainingInfo[i].SetActive(toggles[i].isOn);
        }
        // When the talk has already been seen, the training content is shown directly.
        if(SingletonObj<UserData>.instence.villageTalk[3])
        {
            contents[0].SetActive(false);
            contents[1].SetActive(true);
        }
    }

    public override void SetOpenPopUp()
    {
        base.SetOpenPopUp();
        toggles[0].isOn = false;
        toggles[1].isOn = true;
        if(!SingletonObj<UserData>.instence.villageTalk[3])
        {
            // Random.Range with ints excludes the upper bound, so event 22 or 23 is picked.
            SetContents(Singleton<DataManager>.instence.eventData.eventInfos[Random.Range(22, 24)], 0, 0, -1);
            Singleton<GlobalData>.instence.FindObjectScript<WorldManager>("WorldManager").SetToggleState(false);
            // Removed again by DelLastEnterButtonFunc in the OK case once the talk ends.
            SingletonObj<ConvenientFunction>.instence.AddEnterButtonFunc(btns[0]);
        }
        
    }

    protected override void ToggleFuntion(string togglename, string tagname, bool ison)
    {
        switch (togglename)
        {
            case "CombatToggle":
                trainingInfo[0].SetActive(ison);
                Singleton<GlobalData>.instence.FindObjectScript<CombatPopup>("CombatPopup").SetTrainingView();
                break;
            case "SurviveToggle":
                trainingInfo[1].SetActive(ison);
                Singleton<GlobalData>.instence.FindObjectScript<SurviverPopup>("SurviverPopup").SetTrainingView();
                break;
            case "Training":
                if(!ison)
                {
                    SetClosePopUp(0);
                    toggles[0].isOn = true;
                }
                break;
        }
    }

    protected override void ButtonFuntion(string btnname, string tagname)
    {
        switch (btnname)
        {
            case "OK":
                SingletonObj<SoundSystem>.instence.PlayUISound("button1");
                // Nothing changes until TalkCheck returns true; then the talk is saved as seen, so
                // later openings skip it.
                if(TalkCheck(0,0))
                {
                    contents[0].SetActive(false);
                    contents[1].SetActive(true);
                    SingletonObj<UserData>.instence.SaveVillageTalk(3,true);
                    Singleton<GlobalData>.instence.FindObjectScript<WorldManager>("WorldManager").SetToggleState(true);
                    SingletonObj<ConvenientFunction>.instence.DelLastEnterButtonFunc();
                }
                
                break;
            case "Done":
                SingletonObj<SoundSystem>.instence.PlayUISound("button1");
                resultObj.SetActive(false);
                // Undoes the AddEnterButtonFunc made in SetTrainingResult.
                SingletonObj<ConvenientFunction>.instence.DelLastEnterButtonFunc();
                break;
        }
        
    }
    

    public void SetPlayAni(int nameNumber)
    {
        aniFrameSound.SetAniSound(Singleton<DataManager>.instence.trainingData.trainingInfos[nameNumber].trainingAni);
        aniImage.SetMyActive(true);
        // Clip names are one-based, so training index 4 plays Training_5.
        aniImage.SetPlayAni(("Training_"+ (nameNumber+1).ToString()));
        // Refreshes the list that holds the bought training, so its rows show the new price and
        // level.
        SetTraining(nameNumber);
        // Range(0, 40) picks a tip from 0 to 39.
        texts[7].text = Singleton<GlobalData>.instence.tipsWord[Random.Range(0,40)];
    }

    public void SetTrainingResult(string name, string info)
    {
        
        texts[4].text = name;
        texts[5].text = info;
        resultObj.gameObject.SetActive(true);
        SingletonObj<SoundSystem>.instence.PlayUISound("cool");
        SingletonObj<ConvenientFunction>.instence.AddEnterButtonFunc(btns[1]);
    }

    public void SetTraining(int num)
    {
        // Indices below 4 go to the combat list; 4 and above go to the survival list, matching
        // SurviverPopup's range of 4 to 8.
        if(num<4)
        Singleton<GlobalData>.instence.FindObjectScript<CombatPopup>("CombatPopup").SetTrainingView();
        else
        Singleton<GlobalData>.instence.FindObjectScript<SurviverPopup>("SurviverPopup").SetTrainingView();

    }
}
