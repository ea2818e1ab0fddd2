/*
 * Holds event entries, each with unit numbers and paged text contents.
 */
using UnityEngine;

public class EventData {
    public EventInfo[] eventInfos;
}

[System.Serializable]
public class EventInfo {
    public int eventNum;
    public int unitNum;
    public int[] unitNumbers;
    public int pageCount;
    public string[] contents;
}
