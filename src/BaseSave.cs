/*
 * Reads and writes BinaryFormatter save files under persistentDataPath/<SteamID>/Data. Per-slot
 * files are named <fileName><slot>_.dat and common files <fileName>_.dat. Methods without a slot
 * argument take the slot from GameData's current slotNum. Loads use SaveBinder, and return
 * default(T) for a missing or zero-length file, except LoadBinary(fileName, data), which then
 * writes data and reads it back. The FileExist methods and CheckFileList move files from older
 * locations into the Data folder.
 */
using UnityEngine;

using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Steamworks;

public class BaseSave : MonoBehaviour
{

    /// <summary>
    /// Writes data to the current slot's file. The &lt;SteamID&gt;/Data folder must already exist
    /// (CheckFileList creates it), because File.Open does not create directories. For example,
    /// fileName "Player" with slot 2 gives
    /// &lt;persistentDataPath&gt;/&lt;SteamID&gt;/Data/Player2_.dat.
    /// </summary>
    public static void SaveBinary<T>(string fileName,T data)
    {
        string path = Application.persistentDataPath;
        BinaryFormatter formatter;
        FileStream stream;
        CSteamID cSteamID = SteamUser.GetSteamID();
        string filePath = Path.Combine(Path.Combine(Path.Combine(path, cSteamID.m_SteamID.ToString()), "Data"), fileName + Singleton<GameData>.instence.slotNum.ToString() + "_.dat");
        formatter = new BinaryFormatter();
        using (stream = File.Open(filePath, FileMode.OpenOrCreate))
            formatter.Serialize(stream, data);
        stream.Close();
        stream.Dispose();
    }
    /// <summary>
    /// Same as SaveBinary, but the file name has no slot number, so every slot shares this file.
    /// </summary>
    public static void CommonSaveBinary<T>(string fileName, T data)
    {
        string path = Application.persistentDataPath;
        BinaryFormatter formatter;
        FileStream stream;
        CSteamID cSteamID = SteamUser.GetSteamID();
        string filePath = Path.Combine(Path.Combine(Path.Combine(path, cSteamID.m_SteamID.ToString()), "Data"), fileName + "_.dat");
        formatter = new BinaryFormatter();

        using (stream = File.Open(filePath, FileMode.OpenOrCreate))
            formatter.Serialize(stream, data);
        stream.Close();
        stream.Dispose();
    }

    /// <summary>
    /// Writes data to the slot file, then reopens the file and deserializes it. The value returned
    /// is the copy read back from disk, not the argument itself.
    /// </summary>
    public static T SaveGetBinary<T>(string fileName, T data)
    {
        string path = Application.persistentDataPath;
        BinaryFormatter formatter;
        FileStream stream;
        CSteamID cSteamID = SteamUser.GetSteamID();
        string filePath = Path.Combine(Path.Combine(Path.Combine(path, cSteamID.m_SteamID.ToString()), "Data"), fileName + Singleton<GameData>.instence.slotNum.ToString() + "_.dat");
        formatter = new BinaryFormatter();
        using (stream = File.Open(filePath, FileMode.OpenOrCreate))
            formatter.Serialize(stream, data);
        stream.Close();

        stream = File.Open(filePath, FileMode.Open);
        T result = (T)formatter.Deserialize(stream);
        stream.Close();
        return result;
    }
    /// <summary>
    /// Loads a slot-independent file. A missing file and an empty file both log the same message
    /// and return default(T). A type that SaveBinder rejects throws SerializationException out to
    /// the caller.
    /// </summary>
    public static T CommonLoadBinary<T>(string fileName)
    {
        string path = Application.persistentDataPath;
        string filePath;
        BinaryFormatter formatter;
        CSteamID cSteamID = SteamUser.GetSteamID();
        filePath = Path.Combine(path, cSteamID.m_SteamID.ToString());
        filePath = Path.Combine(filePath, "Data");
        filePath = Path.Combine(filePath, fileName + "_.dat");
        formatter = new BinaryFormatter { Binder = new SaveBinder() };
        if (File.Exists(filePath))
        {
            using FileStream stream = File.Open(filePath, FileMode.Open);
            if (stream != null && stream.Length > 0)
            {
                T data = (T)formatter.Deserialize(stream);
                stream.Close();
                return data;
            }
            stream.Close();
        }
        Debug.Log("File not exist");
        return default(T);
    }
    /// <summary>
    /// Same lookup as CommonLoadBinary, using the slot file for GameData's current slotNum.
    /// </summary>
    public static T LoadBinary<T>(string fileName)
    {
        string path = Application.persistentDataPath;
        string filePath;
        BinaryFormatter formatter;
        CSteamID cSteamID = SteamUser.GetSteamID();
        filePath = Path.Combine(path, cSteamID.m_SteamID.ToString());
        filePath = Path.Combine(filePath, "Data");
        filePath = Path.Combine(filePath, fileName + Singleton<GameData>.instence.slotNum.ToString() + "_.dat");
        formatter = new BinaryFormatter { Binder = new SaveBinder() };
        if (File.Exists(filePath))
        {

            using FileStream stream = File.Open(filePath, FileMode.Open);
            if (stream != null && stream.Length > 0)
            {
                T data = (T)formatter.Deserialize(stream);
                stream.Close();
                return data;
            }
            stream.Close();
        }
        Debug.Log("File not exist");
        return default(T);
    }
    /// <summary>
    /// Reads the file of an explicit slot instead of the current one, so other slots can be
    /// inspected without changing slotNum.
    /// </summary>
    public static T LoadBinary<T>(string fileName,int slotNum)
    {
        string path = Application.persistentDataPath;
        string filePath;
        BinaryFormatter formatter;
        CSteamID cSteamID = SteamUser.GetSteamID();
        filePath = Path.Combine(path, cSteamID.m_SteamID.ToString());
        filePath = Path.Combine(filePath, "Data");
        filePath = Path.Combine(filePath, fileName + slotNum.ToString() + "_.dat");
        formatter = new BinaryFormatter { Binder = new SaveBinder() };
        if (File.Exists(filePath))
        {

            using FileStream stream = File.Open(filePath, FileMode.Open);
            if (stream != null && stream.Length > 0)
            {
                T data = (T)formatter.Deserialize(stream);
                stream.Close();
                return data;
            }
            stream.Close();
        }
        Debug.Log("File not exist");
        return default(T);
    }
    /// <summary>
    /// Load-or-initialise: if the slot file is missing or empty, data is saved as the first
    /// contents and returned as read back through SaveGetBinary.
    /// </summary>
    public static T LoadBinary<T>(string fileName, T data)
    {
        string path = Application.persistentDataPath;
        string filePath;
        BinaryFormatter formatter;
        CSteamID cSteamID = SteamUser.GetSteamID();
        filePath = Path.Combine(path, cSteamID.m_SteamID.ToString());
        filePath = Path.Combine(filePath, "Data");
        filePath = Path.Combine(filePath, fileName + Singleton<GameData>.instence.slotNum.ToString() + "_.dat");
        formatter = new BinaryFormatter { Binder = new SaveBinder() };
        if (File.Exists(filePath))
        {

            using FileStream stream = File.Open(filePath, FileMode.Open);
            if (stream != null && stream.Length > 0)
            {
                stream.Position = 0;
                T T_data = (T)formatter.Deserialize(stream);                
                stream.Close();
                return T_data;
            }
            stream.Close();
        }
        return SaveGetBinary(fileName, data);
    }
    /// <summary>
    /// Reports whether the current slot's file exists. If only a file in the older layout exists,
    /// at persistentDataPath/&lt;fileName&gt;&lt;slot&gt;_ with no extension and no Steam folder,
    /// it is copied into the new path first and true is returned. The older file is left in place.
    /// </summary>
    public static bool FileExist(string fileName)
    {
        bool result = false;
        string path = Application.persistentDataPath;
        string oldFilePath,newFilePath;
        CSteamID cSteamID = SteamUser.GetSteamID();
        oldFilePath= Path.Combine(path, cSteamID.m_SteamID.ToString());
        oldFilePath = Path.Combine(oldFilePath, "Data");
        newFilePath = Path.Combine(oldFilePath, fileName + Singleton<GameData>.instence.slotNum.ToString() + "_.dat");
        if (File.Exists(newFilePath))
        {
            result = true;
        }
        else
        {
            string tempFilePath = Path.Combine(Application.persistentDataPath, fileName + Singleton<GameData>.instence.slotNum.ToString() +"_");
            if(File.Exists(tempFilePath))
            {
                result = true;
                // Creates the Data folder first so the new file can be created and then
                // overwritten by the copy.
                Directory.CreateDirectory(oldFilePath);
                File.Create(newFilePath).Close();
                File.Copy(tempFilePath, newFilePath, true);
            }
            else
            {
                result = false;
            }
        }
        return result;
    }
    /// <summary>
    /// Same migration check for an explicit slot number.
    /// </summary>
    public static bool FileExist(string fileName,int slotNum)
    {
        bool result = false;
        string path = Application.persistentDataPath;
        string oldFilePath, newFilePath;
        CSteamID cSteamID = SteamUser.GetSteamID();
        oldFilePath = Path.Combine(path, cSteamID.m_SteamID.ToString());
        oldFilePath = Path.Combine(oldFilePath, "Data");
        newFilePath = Path.Combine(oldFilePath, fileName + slotNum.ToString() + "_.dat");
        if (File.Exists(newFilePath))
        {
            result = true;
        }
        else
        {
            string tempFilePath = Path.Combine(Application.persistentDataPath, fileName + slotNum.ToString() + "_");
            if (File.Exists(tempFilePath))
            {
                result = true;
                Directory.CreateDirectory(oldFilePath);
                File.Create(newFilePath).Close();
                File.Copy(tempFilePath, newFilePath, true);
            }
            else
            {
                result = false;
            }
        }
        return result;
    }
    /// <summary>
    /// Same migration check for slot-independent files, whose older name is &lt;fileName&gt;_.
    /// </summary>
    public static bool CommonFileExist(string fileName)
    {
        
        bool result = false;
        string path = Application.persistentDataPath;
        string oldFilePath, newFilePath;
        CSteamID cSteamID = SteamUser.GetSteamID();
        oldFilePath = Path.Combine(path, cSteamID.m_SteamID.ToString());
        oldFilePath = Path.Combine(oldFilePath, "Data");
        newFilePath = Path.Combine(oldFilePath, fileName + "_.dat");
        if (File.Exists(newFilePath))
        {
            result = true;
        }
        else
        {
            string tempFilePath = Path.Combine(Application.persistentDataPath, fileName + "_");
            if (File.Exists(tempFilePath))
            {
                result = true;
                Directory.CreateDirectory(oldFilePath);
                File.Create(newFilePath).Close();
                File.Copy(tempFilePath, newFilePath, true);
            }
            else
            {
                result = false;
            }
        }
        return result;
    }
    /// <summary>
    /// Copies every top-level file in persistentDataPath into &lt;SteamID&gt;/Data, adding ".dat".
    /// For example, "Player2_" becomes "Player2_.dat", which matches the names the load methods
    /// build. Subfolders are not searched.
    /// </summary>
    public static void CheckFileList()
    {
        string path = Application.persistentDataPath;
        string filePath,tempFilePath,fileName,newFilePath;
        CSteamID cSteamID = SteamUser.GetSteamID();
        filePath = Path.Combine(path, cSteamID.m_SteamID.ToString());
        filePath = Path.Combine(filePath, "Data");
        tempFilePath = Application.persistentDataPath;
        fileName = "";
        newFilePath = "";
        // On first run the Data folder is created and every file is copied. Otherwise only files
        // not yet present are copied, so existing saves in Data are never overwritten.
        if (!Directory.Exists(filePath))
        {
            Directory.CreateDirectory(filePath);
            foreach (string fileList in Directory.GetFiles(tempFilePath))
            {
                fileName = Path.GetFileName(fileList);
                newFilePath = Path.Combine(filePath, fileName + ".dat");
                File.Copy(fileList, newFilePath, true);
            }
        }
        else
        {
            foreach (string fileList in Directory.GetFiles(tempFilePath))
            {
                fileName = Path.GetFileName(fileList);
                newFilePath = Path.Combine(filePath, fileName + ".dat");
                if (!File.Exists(newFilePath))
                {
                    File.Copy(fileList, newFilePath, true);
                }
            }
        }
    }


    /// <summary>
    /// A save file can be edited or swapped by the user, so only the game's own types and the
    /// framework's primitive types are read back from one; anything else stops the load.
    /// </summary>
    public class SaveBinder : SerializationBinder
    {
        /// <summary>
        /// Looks the type up in the game's assembly only when assemblyName equals its full name
        /// exactly; any other assembly name is looked up in the core library. For example,
        /// System.Int32 resolves to int and passes, while a name from a third assembly resolves to
        /// null and throws.
        /// </summary>
        public override System.Type BindToType(string assemblyName, string typeName)
        {
            System.Type type = assemblyName == typeof(BaseSave).Assembly.FullName ? typeof(BaseSave).Assembly.GetType(typeName) : typeof(int).Assembly.GetType(typeName);
            if (type == null || (type.Assembly != typeof(BaseSave).Assembly && !type.IsPrimitive))
            {
                throw new SerializationException("Not a save data type: " + typeName);
            }
            return type;
        }
    }
}
