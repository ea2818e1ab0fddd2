/*
 * Starts an async load of the scene named in GameData with activation held back. It fills the bar
 * over two seconds of elapsed time and lets the scene activate once progress reaches 0.9.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneChange : MonoBehaviour
{
    AsyncOperation op;
    float delay = 0;
    public Image bar;
    void Start()
    {
        op = SceneManager.LoadSceneAsync(Singleton<GameData>.instence.sceneName);
        op.allowSceneActivation = false;
    }

    void Update()
    {
        if (!op.isDone)
        {
            delay += Time.deltaTime;
            bar.fillAmount = delay / 2.0f;
            if (op.progress >= 0.9f)
            {
                delay = 0;
                op.allowSceneActivation = true;
            }
        }
    }
}
