/*
 * Serializable bundle of training values such as move distance, probabilities, blacksmith level
 * and enemy reward.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class TrainingDataValue
{
    public int moveDis;
    public int productionProbability;
    public int composeProbability;
    public int blackSmithLv;
    public int rescueUnitgentime;
    public int plusEnterHeroUnit;
    public int sideMoveSpeed;
    public int dashGuage;
    public int enemyReward;
}
