/*
 * Runs the endless-mode hero picker: Start builds one scroll slot per friendly hero and hands each
 * slot this popup, and a slot passes its hero number and transform back to SetEnterUnit.
 * SetEnterUnit toggles the single choice stored in GameData.unitNumber[0], where -1 means nothing
 * is chosen, and moves the marker image onto the chosen slot. The OK button starts EndlessScene
 * with infiniteMode set only when a hero is chosen. Start clears infiniteMode first, so it is true
 * only on the path that leaves through OK.
 */
using UnityEngine;
using UnityEngine.UI;
public class EndlessTowerPopup : baseui
{
    [SerializeField]
    private GameObject endlessTip;
    [SerializeField]
    private EndlessHeroInfo endlessHeroInfo;

    protected override void SetLanguage()
    {
        base.SetLanguage();
        // Entry units are initialised here, before the captions are filled in.
        Singleton<GameData>.instence.InitEnterUnits();
        texts[0].text = Singleton<GlobalData>.instence.uiWord[92];
        texts[1].text = Singleton<GlobalData>.instence.uiWord[3];
        texts[2].text = Singleton<GlobalData>.instence.uiWord[2];
        texts[5].text = Singleton<GlobalData>.instence.uiWord[4];
        texts[6].text = Singleton<GlobalData>.instence.uiWord[108];
        texts[7].text = Singleton<GlobalData>.instence.uiWord[2];
    }
    private void Awake()
    {
        // The stored user list is emptied before GetHighScore runs, so entries from an earlier
        // visit do not carry over.
        Singleton<GameData>.instence.steamUsers.Clear();
        Singleton<SteamLeaderBoard>.instence.GetHighScore();
    }
    protected override void Start()
    {
        base.Start();
        // The slot count is the number of player stats in the first friendly stat group, so each
        // hero index gets one slot and one icon, pics[i].
        int dataSize = Singleton<DataManager>.instence.unitData.friendlyStat[0].playerStats.Count;

        CreateScrollView(SCROLLTYPE.vritical_scroll, gameObject, dataSize, 9, 10, 10, 10);
        for (int i = 0; i < dataSize; i++)
        {
            EndlessTowerList list = scrollslots[i].GetComponent<EndlessTowerList>();
            // Heroes 0 to 14 can always be entered; from index 15 on, each hero depends on its own
            // DLCMode flag, offset by 15. For example, slot 17 reads DLCMode[2].
            if (i < 15 || (i >= 15 && Singleton<GameData>.instence.DLCMode[i - 15]))
            {
                list.SetEnterHeroInfo(pics[i], i);
            }
            else
            {
                list.SetNotEnterHeroInfo(pics[i], i);
            }
            list.EndlessTowerPopup = this;
        }

        TempPosition(15, 16);
        TempPosition(20, 21);

        Singleton<GameData>.instence.infiniteMode = false;
        Singleton<DataManager>.instence.trainingData.InitTrainingData();
    }

    protected override void ButtonFuntion(string btnname, string tagname)
    {
        base.ButtonFuntion(btnname, tagname);
        switch (btnname)
        {
            case "OKBtn":
                if (Singleton<GameData>.instence.unitNumber[0]==-1)
                {

                }
                else
                {
                    // Only this path sets infiniteMode to true, after Start has reset it to false.
                    Singleton<GameData>.instence.infiniteMode = true;
                    SingletonObj<SceneSystem>.instence.SetSceneName("EndlessScene");
                }
                break;
            case "CancelBtn":
                SingletonObj<SceneSystem>.instence.SetSceneName("MainScene");
                break;
            case "EndlessTipBtn":
                endlessTip.SetActive(true);
                break;
            case "EndlessTipCloseBtn":
                endlessTip.SetActive(false);
                break;
            case "Exit":
                SingletonObj<SoundSystem>.instence.PlayUISound("button1");
                Singleton<GlobalData>.instence.FindObjectScript<ESCPopup>("ESCPopup").SetOpenPopUp();
                break;
        }
    }


    public void SetEnterUnit(int heroNumber,Transform t)
    {
        // Picking the hero that is already chosen clears the choice back to -1 and hides the
        // marker.
        if (Singleton<GameData>.instence.unitNumber[0] == heroNumber)
        {
            Singleton<GameData>.instence.unitNumber[0] = -1;
            images[0].gameObject.SetActive(false);
            endlessHeroInfo.ShowHeroInfo(heroNumber, false);
        }
        else
        {
            Singleton<GameData>.instence.unitNumber[0] = heroNumber;
            images[0].gameObject.SetActive(true);
            endlessHeroInfo.ShowHeroInfo(heroNumber, true);
        }

        // In both branches the marker is placed at the slot's position and then parented to it, so
        // it stays on that slot while the list scrolls.
        images[0].transform.position = t.position;
        images[0].rectTransform.SetParent(t);
    }
    
}
