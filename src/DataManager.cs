/*
 * Serves as one shared store for the game's loaded tables: collections, units, items, world,
 * quests, events, training and misc settings, plus sound-name lists. It also holds audio clips in
 * dictionaries keyed by name and flags that track loading. Other code reads these through
 * Singleton<DataManager>.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataManager : Singleton<DataManager> {
    public List<CollectionData> collectionData = new List<CollectionData>();
    public UnitData unitData = new UnitData();
    public ItemData itemData = new ItemData();
    public WorldData worldData = new WorldData();
    public QuestData questData = new QuestData();
    public EventData eventData = new EventData();
    public TrainingData trainingData = new TrainingData();
    public ETCData eTCData = new ETCData();
    public SoundNameData playerSoundInfo = new SoundNameData();
    public SoundNameData enemySoundInfo = new SoundNameData();

    public Dictionary<string, AudioClip> bgmSound = new Dictionary<string, AudioClip>();
    public Dictionary<string, AudioClip> efcSound = new Dictionary<string, AudioClip>();
    public Dictionary<string, AudioClip> voiceSound = new Dictionary<string, AudioClip>();
    public Dictionary<string, AudioClip> inGamevoiceSound = new Dictionary<string, AudioClip>();
    
    public bool loadSoundCheck = false;


    public AnimationZip[] animationZips = new AnimationZip[2] ;

    /// <summary>
    /// One flag per load step, 16 slots; a step index outside 0..15 throws
    /// IndexOutOfRangeException.
    /// </summary>
    public bool[] loadCheck = new bool[16];

    /// <summary>
    /// Does a linear search of unitData.bossIndexs and returns the position of the first match, or
    /// -1 if there is none; for example, with bossIndexs [4, 9, 12] and _index 9, it returns 1.
    /// </summary>
    public int GetBossIndexNum(int _index) {
        int roop = -1;
        for (int i = 0; i < unitData.bossIndexs.Count; i++) {
            if (_index == unitData.bossIndexs[i]) {
                roop = i;
                break;
            }
        }
        return roop;
    }
}
