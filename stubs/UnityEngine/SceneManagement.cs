// Stand-in for UnityEngine.SceneManagement: loads go through Engine, which destroys the scene's
// objects (not those kept by DontDestroyOnLoad) and asks the host's builder for the new scene.
using System;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        readonly string m_Name;
        readonly int m_Index;
        internal Scene(string name, int index) { m_Name = name; m_Index = index; }
        public string name => m_Name;
        public int buildIndex => m_Index;
        public bool isLoaded => m_Name != null;
        public bool IsValid() => m_Name != null;
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        internal static void RaiseLoaded(Scene s)
        {
            if (sceneLoaded == null) return;
            foreach (Action<Scene, LoadSceneMode> a in sceneLoaded.GetInvocationList()) Engine.Guard(() => a(s, LoadSceneMode.Single));
        }
        public static Scene GetActiveScene() => Engine.ActiveScene;
        public static int sceneCount => 1;
        public static void LoadScene(string sceneName) => Engine.RequestLoad(sceneName);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Engine.RequestLoad(sceneName);
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.RequestLoadAsync(sceneName);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Engine.RequestLoadAsync(sceneName);
    }
}
