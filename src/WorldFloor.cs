using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One floor (row) of the 20x20 world map: its number and the columns in it still free.
/// </summary>
[System.Serializable]
public class WorldFloor
{
    public int floor;
    public List<int> arr = new List<int>();
}
