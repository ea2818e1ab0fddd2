/*
 * Keeps one SceneSystem across scene loads and destroys duplicates. It changes scenes by storing
 * the target name in GameData and opening LoadingScene.
 */
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneSystem : SingletonObj<SceneSystem>
{
    void Awake()
    {
        if (FindObjectsOfType<SceneSystem>().Length == 1) //SceneSystem 오브젝트가 하나면
            DontDestroyOnLoad(gameObject); //넘어갈때 파괴시키지 않음
        else
            Destroy(gameObject);
    }

    public void SetSceneName(string _sceneName)
    {
        Singleton<GameData>.instence.sceneName = _sceneName;
        SceneManager.LoadScene("LoadingScene");
    }
}
