/*
 * A formation asset that holds an array of FomationData entries.
 */
using UnityEngine;
[CreateAssetMenu]
[System.Serializable]
public class FomationInfo : ScriptableObject
{
    public FomationData[] fomationDatas;
}
