/*
 * Builds a vertical scroll list of endless-mode leaderboard entries, one slot per Steam user, once
 * leaderboard data arrives, then checks endless achievements against the player's own score.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EndlessScorePopup : baseui
{
    protected override void Start()
    {
        base.Start();
        CreateScrollView(SCROLLTYPE.vritical_scroll, gameObject, 10, 1, -10, 10, 10);
        if (Singleton<GameData>.instence.controlMode == (int)ControlMode.JOYSTICK)
        {
            // In joystick mode the scroll content is handed to the joystick so it can be
            // navigated.
            SingletonObj<JoyStick>.instence.SetScroll(scrollcontent);
        }

        StartCoroutine(GetEndlessScores());
    }
    IEnumerator GetEndlessScores()
    {
        Singleton<SteamLeaderBoard>.instence.GetUserScore();

        // Polls once per frame with no timeout: first until at least one user entry exists, then
        // until the own score is no longer -1.
        while (Singleton<GameData>.instence.steamUsers.Count == 0)
        {
            yield return null;
        }

        while (Singleton<GameData>.instence.myScore.score == -1)
        {
            yield return null;
        }


        CreateEndlessRate();
    }
    private void CreateEndlessRate()
    {
        ClearScollSlot();

        int size = Singleton<GameData>.instence.steamUsers.Count;
        for (int i = 0; i < size; i++)
        {
            AddScrollSlot(10);
            scrollslots[scrollslots.Count - 1].GetComponent<SteamRecord>().SetInfo(Singleton<GameData>.instence.steamUsers[i]);
        }

        Singleton<SteamAchievement>.instence.CheckAllEndlessAchiveMent(Singleton<GameData>.instence.myScore.score);
    }
}
