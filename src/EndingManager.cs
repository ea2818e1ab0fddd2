/*
 * Runs the ending scene. On start it calls the game-clear achievement, resets the cleared run's
 * data so the current save slot begins again, and plays the bgm7 track. Ending() waits about two
 * seconds before it shows the letter object, and the final button moves on to the credits scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//ED Scene
public class EndingManager : baseui {

    [SerializeField]
    private GameObject letter;
   
    protected override void SetLanguage()
    {
        base.SetLanguage();
        texts[0].text = Singleton<GlobalData>.instence.uiWord[94];
    }

    protected override void Start ()
    {
        base.Start();
        Singleton<SteamAchievement>.instence.GameClearAchivement();
        AgainAdventure();
        SingletonObj<SoundSystem>.instence.PlayBGMSound("bgm7");
    }

    void AgainAdventure()
    {
        SingletonObj<UserData>.instence.ClearGameResetData();

        // The InitStart flag is keyed by save slot, so only the slot in slotNum is marked as not
        // started and has its quest data rebuilt.
        BaseSave.CommonSaveBinary<bool>("InitStart" + Singleton<GameData>.instence.slotNum.ToString(), false);
        SingletonObj<CreateDataFile>.instence.CreateQuestData(Singleton<GameData>.instence.slotNum);
    }

    protected override void ButtonFuntion(string btnname, string tagname)
    {
        base.ButtonFuntion(btnname, tagname);
        switch(btnname)
        {
            case "FinalBtn":
                SingletonObj<SceneSystem>.instence.SetSceneName("CreditScene");
                break;
        }
    }

    public void Ending()
    {
        StartCoroutine(NextScene());
    }

    IEnumerator NextScene()
    {
        float delay = 0f;
        bool isTime = true;
        // Counts frame time until more than two seconds have passed; the letter turns on in the
        // frame after the loop ends.
        while(isTime)
        {
            delay += Time.deltaTime;
            if(delay > 2)
            {
                delay = 0f;
                isTime = false;
            }
            yield return null;
        }
        letter.SetActive(true);
    }
}
