/*
 * Holds miscellaneous tuning values: distance, enemy view angle and rescue tables.
 */
using UnityEngine;

public class ETCData {
    public int nextDistance;
    public float enemyViewAngle;
    public float[,] rescueTierGraph;
    public int[,] endlessRescueRateValue;
    public WorldInfo worldInfo;
}
