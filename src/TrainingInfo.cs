/*
 * Holds one training entry's settings as public fields with no behaviour; the Serializable
 * attribute lets Unity save them and show them in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class TrainingInfo
{
    public int TrainingIndex;
    public string TrainingName;
    public int TrainingType;

    public int TrainingInitValue;
    public int TrainingAddValue;

    public int TrainingInitPrice;
    public float TrainingAddMulti;

    public int TrainingMaxLevel;
    public int GetTrainingUserLevel;
    public string trainingAni;
    
}
