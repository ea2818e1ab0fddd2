/*
 * Serializable training progress made of nine counters in trainingDataValue, which every method
 * addresses by index 0 to 8 in the same order. SetTrainingAbility raises one counter by one and
 * saves. The getters return the raw counter, the counter plus the matching trainingInfos entry's
 * TrainingInitValue, or (counter + 1) times its GetTrainingUserLevel. An index outside 0 to 8
 * leaves the counters unchanged in SetTrainingAbility, which still saves, and makes every getter
 * return -1. trainingInfos is not set here and must be filled before the two getters that read it.
 */
using UnityEngine;

[System.Serializable]
public class TrainingData
{
    public TrainingInfo[] trainingInfos;
    public TrainingDataValue trainingDataValue;

    public TrainingData()
    {
        InitTrainingData();
    }

    public void InitTrainingData()
    {
        // A fresh TrainingDataValue replaces any previous one, so calling this resets all counters
        // held in memory; nothing is saved here.
        trainingDataValue = new TrainingDataValue();

        trainingDataValue.moveDis = 0;
        trainingDataValue.productionProbability = 0;
        trainingDataValue.composeProbability = 0;
        trainingDataValue.blackSmithLv = 0;
        trainingDataValue.rescueUnitgentime = 0;
        trainingDataValue.plusEnterHeroUnit = 0;
        trainingDataValue.sideMoveSpeed = 0;
        trainingDataValue.dashGuage = 0;
        trainingDataValue.enemyReward = 0;
    }

    public void SetTrainingAbility(int num)
    {
        switch (num)
        {
            case 0:
                trainingDataValue.moveDis += 1;
                break;
            case 1:
                trainingDataValue.productionProbability += 1;
                break;
            case 2:
                trainingDataValue.composeProbability += 1;
                break;
            case 3:
                trainingDataValue.blackSmithLv += 1;
                // After raising the smith counter, if the current world's smith level reads 0, the
                // Compose popup is given the user's smith through SetUserSmithOn.
                if(SingletonObj<WorldSystem>.instence.GetCurrentWorldBlackSmithLv() == 0)
                {
                    Singleton<GlobalData>.instence.FindObjectScript<ComposePopup>("Compose").SetUserSmithOn(SingletonObj<UserData>.instence.GetSmith());
                }
                break;
            case 4:
                trainingDataValue.rescueUnitgentime += 1;
                break;
            case 5:
                trainingDataValue.plusEnterHeroUnit += 1;
                break;
            case 6:
                trainingDataValue.sideMoveSpeed += 1;
                break;
            case 7:
                trainingDataValue.dashGuage += 1;
                break;
            case 8:
                trainingDataValue.enemyReward += 1;
                break;
        }

        // Saves after every call, including one with an unknown index.
        SingletonObj<UserData>.instence.SaveData(SaveType.Training);
    }

    /// <summary>
    /// Adds the entry's base value to the counter; e.g. moveDis 2 with TrainingInitValue 1 gives 3.
    /// trainingInfos must have an entry at num, or indexing throws.
    /// </summary>
    public int GetCurrentTrainingLv(int num)
    {
        int result = -1;
        switch (num)
        {
            case 0:
                result = trainingDataValue.moveDis + trainingInfos[num].TrainingInitValue;
                break;
            case 1:
                result = trainingDataValue.productionProbability + trainingInfos[num].TrainingInitValue;
                break;
            case 2:
                result = trainingDataValue.composeProbability + trainingInfos[num].TrainingInitValue;
                break;
            case 3:
                result = trainingDataValue.blackSmithLv + trainingInfos[num].TrainingInitValue;
                break;
            case 4:
                result = trainingDataValue.rescueUnitgentime + trainingInfos[num].TrainingInitValue;
                break;
            case 5:
                result = trainingDataValue.plusEnterHeroUnit + trainingInfos[num].TrainingInitValue;
                break;
            case 6:
                result = trainingDataValue.sideMoveSpeed + trainingInfos[num].TrainingInitValue;
                break;
            case 7:
                result = trainingDataValue.dashGuage + trainingInfos[num].TrainingInitValue;
                break;
            case 8:
                result = trainingDataValue.enemyReward + trainingInfos[num].TrainingInitValue;
                break;
        }

        return result;
    }

    /// <summary>
    /// Returns the counter alone, without any base value from trainingInfos.
    /// </summary>
    public int GetTrainingLv(int num)
    {
        int result = -1;
        switch (num)
        {
            case 0:
                result = trainingDataValue.moveDis;
                break;
            case 1:
                result = trainingDataValue.productionProbability;
                break;
            case 2:
                result = trainingDataValue.composeProbability;
                break;
            case 3:
                result = trainingDataValue.blackSmithLv;
                break;
            case 4:
                result = trainingDataValue.rescueUnitgentime;
                break;
            case 5:
                result = trainingDataValue.plusEnterHeroUnit;
                break;
            case 6:
                result = trainingDataValue.sideMoveSpeed;
                break;
            case 7:
                result = trainingDataValue.dashGuage;
                break;
            case 8:
                result = trainingDataValue.enemyReward;
                break;
        }

        return result;
    }

    /// <summary>
    /// Multiplies the next step number by the entry's GetTrainingUserLevel, so the result grows
    /// linearly per step; e.g. blackSmithLv 2 with GetTrainingUserLevel 5 gives 15.
    /// </summary>
    public int GetAbleTrainingLv(int num)
    {
        int result = -1;
        switch (num)
        {
            case 0:
                result = (trainingDataValue.moveDis + 1) * trainingInfos[num].GetTrainingUserLevel;
                break;
            case 1:
                result = (trainingDataValue.productionProbability + 1) * trainingInfos[num].GetTrainingUserLevel;
                break;
            case 2:
                result = (trainingDataValue.composeProbability + 1) * trainingInfos[num].GetTrainingUserLevel;
                break;
            case 3:
                result = (trainingDataValue.blackSmithLv + 1) * trainingInfos[num].GetTrainingUserLevel;
                break;
            case 4:
                result = (trainingDataValue.rescueUnitgentime + 1) * trainingInfos[num].GetTrainingUserLevel;
                break;
            case 5:
                result = (trainingDataValue.plusEnterHeroUnit + 1) * trainingInfos[num].GetTrainingUserLevel;
                break;
            case 6:
                result = (trainingDataValue.sideMoveSpeed + 1) * trainingInfos[num].GetTrainingUserLevel;
                break;
            case 7:
                result = (trainingDataValue.dashGuage + 1) * trainingInfos[num].GetTrainingUserLevel;
                break;
            case 8:
                result = (trainingDataValue.enemyReward + 1) * trainingInfos[num].GetTrainingUserLevel;
                break;
        }

        return result;
    }
}
