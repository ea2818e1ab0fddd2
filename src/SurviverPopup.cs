/*
 * Builds a vertical scroll list of the survival trainings the player can still raise, with one
 * TrainingKind slot per entry. Trainings 4 to 8 are checked, and one is listed only when its level
 * is below the maximum and the user's level meets its required level. SetTrainingView clears and
 * rebuilds the list, and TrainingPopup calls it again after a purchase or a toggle change.
 */
using System.Collections.Generic;
using UnityEngine;

public class SurviverPopup : baseui
{
    public Sprite[] combats;
    //가능한 훈련 전체 개수
    List<int> ableTrainings;


    protected override void Start()
    {
        // Filled before the scroll view is created because the slot count passed to
        // CreateScrollView comes from ableTrainings.Count.
        CheckAbleTraining();

        
        base.Start();
        CreateScrollView(SCROLLTYPE.vritical_scroll, gameObject, ableTrainings.Count, 1, 10f, 10f, 10f);
        SetTrainingView();
    }
    
    private void CheckAbleTraining()
    {
        int ableLvUpLv = 0;
        //생존
        ableTrainings = new List<int>();
        for (int i = 0; i < 5; i++)
        {
            // Entries store the offset i (0 to 4), not the training index; readers add 4 back, so
            // i = 2 means training 6.
            if (Singleton<DataManager>.instence.trainingData.GetTrainingLv(i + 4) < Singleton<DataManager>.instence.trainingData.trainingInfos[i + 4].TrainingMaxLevel)
            {
                ableLvUpLv = Singleton<DataManager>.instence.trainingData.GetAbleTrainingLv(i + 4);
                if (SingletonObj<UserData>.instence.userInfo.lv >= ableLvUpLv)
                {
                    ableTrainings.Add(i);
                }
            }
        }
    }

    public void SetTrainingView()
    {
        ClearScollSlot();
        CheckAbleTraining();
        if (ableTrainings.Count > 0)
        {
            Singleton<GlobalData>.instence.FindObjectScript<WorldManager>("WorldManager").SetAbleGuade(1, 1, false);
        }
        for (int i = 0; i < ableTrainings.Count; i++)
        {
            AddScrollSlot(10f);
            // combats is indexed by training index, so it needs entries up to index 8.
            scrollslots[scrollslots.Count - 1].GetComponent<TrainingKind>().SetTraingInfo(combats[ableTrainings[i] + 4], ableTrainings[i] + 4);
        }
    }
}
