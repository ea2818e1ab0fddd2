/*
 * Builds a vertical scroll list of the trainings the player can take next, from training indices 0
 * to 3. A training is listed when it is below its maximum level. Indices 0 to 2 also need the
 * user's level to reach GetAbleTrainingLv; index 3 instead needs RandMetallurgyUnit to return
 * something other than -1.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CombatPopup : baseui
{
    public Sprite[] combats;
    public GameObject combatScroll;
    private List<int> ableTrainings;
    protected override void Start()
    {
        // Runs before CreateScrollView, which needs ableTrainings.Count to size the list.
        CheckAbleTraining();
        base.Start();
        CreateScrollView(SCROLLTYPE.vritical_scroll, base.gameObject, ableTrainings.Count);
        SetTrainingView();
    }

    private void CheckAbleTraining()
    {
        int num = 0;
        ableTrainings = new List<int>();
        for (int i = 0; i < 4; i++)
        {
            if (Singleton<DataManager>.instence.trainingData.GetTrainingLv(i) >= Singleton<DataManager>.instence.trainingData.trainingInfos[i].TrainingMaxLevel)
            {
                continue;
            }
            num = Singleton<DataManager>.instence.trainingData.GetAbleTrainingLv(i);
            if ((SingletonObj<UserData>.instence.userInfo.lv >= num && i != 3) || (i == 3 && SingletonObj<UserData>.instence.RandMetallurgyUnit() != -1))
            {
                ableTrainings.Add(i);
            }
        }
    }

    public void SetTrainingView()
    {
        ClearScollSlot();
        // The list is rebuilt on each refresh, so a training that has just reached its maximum
        // level drops out.
        CheckAbleTraining();
        if (ableTrainings.Count > 0)
        {
            Singleton<GlobalData>.instence.FindObjectScript<WorldManager>("WorldManager").SetAbleGuade(1, 1);
        }
        for (int i = 0; i < ableTrainings.Count; i++)
        {
            AddScrollSlot();
            // The slot just added is the last one, and its sprite is chosen by the training index,
            // not by the list position.
            scrollslots[scrollslots.Count - 1].GetComponent<TrainingKind>().SetTraingInfo(combats[ableTrainings[i]], ableTrainings[i]);
        }
    }
}
