using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This is serializable, so it can be saved with its floor number and list of integers.
/// </summary>
[System.Serializable]
public class WorldFloor
{
    public int floor;
    public List<int> arr = new List<int>();
}
