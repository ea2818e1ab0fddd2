// Stand-in for UnityEngine.SceneManagement: loads go through Engine, which destroys the scene's
// objects (not those kept by DontDestroyOnLoad) and asks the host's builder for the new scene.
using System;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        readonly string m_Name;
        internal Scene(string name) { m_Name = name; }
        public string name => m_Name;
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        internal static void RaiseLoaded(Scene s)
        {
            if (sceneLoaded == null) return;
            foreach (Action<Scene, LoadSceneMode> a in sceneLoaded.GetInvocationList()) Engine.Guard(() => a(s, LoadSceneMode.Single));
        }
        public static void LoadScene(string sceneName) => Engine.RequestLoad(sceneName);
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.RequestLoadAsync(sceneName);
    }
}
