/*
 * Serializable list of per-unit sound name sets, each with an index and twelve name slots.
 */
using System.Collections.Generic;

[System.Serializable]
public class SoundNameData
{
    public List<SoundNameInfo> soundNameInfos;
}

[System.Serializable]
public class SoundNameInfo
{
    public int indexer; //유닛의 경우 idx, 몬스터는 99
    public string[] soundName = new string[12];
}
