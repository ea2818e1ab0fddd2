// Shared by the tests: a fresh start of the player in its own save folder, and the host's commands.
using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public abstract partial class Run : IDisposable
    {
        protected readonly string Saves;
        protected readonly StringWriter Out = new StringWriter();

        protected Run()
        {
            Saves = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Saves);
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Saves);
            UnityEngine.Random.InitState(0);
        }

        /// <summary>Starts the player as the host does and runs until the title screen.</summary>
        protected void Boot() => Shell.Boot(Out);

        /// <summary>Runs one typed command; returns what it printed.</summary>
        protected string Do(string command)
        {
            int from = Out.GetStringBuilder().Length;
            Shell.Execute(command);
            return Out.GetStringBuilder().ToString(from, Out.GetStringBuilder().Length - from);
        }

        protected static string Scene => UnityEngine.Engine.SceneName;
        protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", null);
            try { Directory.Delete(Saves, true); } catch (IOException) { }
        }
    }
}

namespace Tests
{
    public abstract partial class Run
    {
        /// <summary>Writes a common setting file, as an earlier run of the game would have left it.</summary>
        protected static void SaveCommon<T>(string name, T value)
        {
            BaseSave.CheckFileList();
            BaseSave.CommonSaveBinary(name, value);
        }

        protected static GlobalData Words => Singleton<GlobalData>.instence;
        protected static DataManager Data => Singleton<DataManager>.instence;
        protected static GameData Game => Singleton<GameData>.instence;
    }
}
