/*
 * Plain container for an array of WorldInfo entries; the array starts null.
 */
using UnityEngine;

public class WorldData
{
    public WorldInfo[] worldInfo;
}
