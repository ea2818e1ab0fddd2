/*
 * Shows the end-of-run results for endless mode: best score, run score, distance, rank and a
 * vertical scroll list with one row for each entry in GameData.steamUsers. Its two buttons set the
 * time scale back to 1 and then load either the endless selection scene or the main scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndlessGamePopup : baseui {

    protected override void SetLanguage()
    {
        base.SetLanguage();
        texts[8].text = Singleton<GlobalData>.instence.uiWord[93];
        CreateScrollView(SCROLLTYPE.vritical_scroll, gameObject, 10, 1, -10, 10f, 10f);
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void ButtonFuntion(string btnname, string tagname)
    {
        base.ButtonFuntion(btnname, tagname);
        switch(btnname)
        {
            case "ReStartBtn":
                // The time scale is put back to 1 before leaving, so the next scene runs at normal
                // speed.
                Time.timeScale = 1f;
                SingletonObj<SceneSystem>.instence.SetSceneName("EndlessChoiceScene");
                break;
            case "DoneBtn":
                Time.timeScale = 1f;
                SingletonObj<SceneSystem>.instence.SetSceneName("MainScene");
                break;
        }
    }

    public void SetEndlessResult(int HighScore, int Score, int Distance, int Rank)
    {
        texts[0].text = string.Format("{0:n0}", HighScore);
        texts[1].text = string.Format("{0:n0}", Score);
        // Distance arrives as an int and is shown times ten, so 37 displays as 370.
        texts[2].text = (Distance*10).ToString();
        texts[3].text = Rank.ToString();
        CreateEndlessRate();
        SetOpenPopUp();
    }

    public override void SetOpenPopUp()
    {
        base.SetOpenPopUp();
        if(Singleton<GameData>.instence.controlMode == (int)ControlMode.JOYSTICK)
            SingletonObj<JoyStick>.instence.SetScroll(scrollcontent);
    }

    private void CreateEndlessRate()
    {
        // Old rows are cleared first. Each new row is the last slot added, so row i shows
        // steamUsers[i] in list order.
        ClearScollSlot();
        int rankSize = Singleton<GameData>.instence.steamUsers.Count;
        for (int i = 0; i < rankSize; i++)
        {
            AddScrollSlot(10f);
            scrollslots[scrollslots.Count - 1].GetComponent<SteamRecord>().SetInfo(Singleton<GameData>.instence.steamUsers[i]);
        }
    }
}
