/*
 * Creates, saves and loads the quest progress held in DataManager's questData.conditionData. The
 * file is QuestData<slot>.dat in <persistentDataPath>/<SteamID>/Data, with no underscore, unlike
 * the names BaseSave builds. CreateQuestData fills conditionData from the bundled JSON and writes
 * it for a given slot. SaveData writes it for GameData's current slot. LoadData reads a file back
 * into it.
 */
using UnityEngine;

using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Steamworks;
public class CreateDataFile : SingletonObj<CreateDataFile>
{
    public void CreateQuestData(int slotNum)
    {
        TextAsset textAsset = Resources.Load("Data/XML/GameData/QuestData", typeof(TextAsset)) as TextAsset;
        QuestConditionData qcdata = new QuestConditionData();
        // If the JSON asset is missing, the freshly constructed empty QuestConditionData is
        // applied and written instead.
        if (textAsset != null)
        {
            qcdata = JsonUtility.FromJson<QuestConditionData>(textAsset.text);
            
        }
        // The in-memory data is updated before the write, so it holds the defaults even if the
        // file cannot be opened.
        Singleton<DataManager>.instence.questData.conditionData.SetQuestData(qcdata);
        BinaryFormatter formatter = new BinaryFormatter();
        string path = Application.persistentDataPath;
        CSteamID cSteamID = SteamUser.GetSteamID();
        using FileStream stream = File.Open(Path.Combine(Path.Combine(Path.Combine(path, cSteamID.m_SteamID.ToString()), "Data"), "QuestData" + slotNum.ToString() + ".dat"), FileMode.OpenOrCreate);
        formatter.Serialize(stream, Singleton<DataManager>.instence.questData.conditionData);
        stream.Close();
        stream.Dispose();
    }

    public void SaveData()
    {
        string path = Application.persistentDataPath;
        BinaryFormatter formatter;
        FileStream stream;
        CSteamID cSteamID = SteamUser.GetSteamID();
        string filePath = Path.Combine(Path.Combine(Path.Combine(path, cSteamID.m_SteamID.ToString()), "Data"), "QuestData" + Singleton<GameData>.instence.slotNum.ToString() + ".dat");
        formatter = new BinaryFormatter();
        using (stream = File.Open(filePath, FileMode.OpenOrCreate))
            formatter.Serialize(stream, Singleton<DataManager>.instence.questData.conditionData);
        stream.Close();
        stream.Dispose();
    }

    public void LoadData(string filePath)
    {
        // The caller passes the full path. SaveBinder limits which types may be read, and a
        // rejected type or a missing file throws out of this method.
        BinaryFormatter formatter = new BinaryFormatter { Binder = new BaseSave.SaveBinder() };
        using FileStream stream = File.Open(filePath, FileMode.Open);
        QuestConditionData data = new QuestConditionData();
        data = (QuestConditionData)formatter.Deserialize(stream);
        Singleton<DataManager>.instence.questData.conditionData.SetQuestData(data);
        stream.Close();
    }
}
