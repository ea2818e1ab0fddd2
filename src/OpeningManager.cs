/*
 * Runs the opening screen: it plays its music, sets its localized text, then waits for a two-step
 * go-ahead before fading to black and loading WorldScene. NextScene arms the screen (state 1), a
 * NextBtn press then starts the fade (state 2), and Update drives it.
 */
using UnityEngine;
using UnityEngine.UI;
public class OpeningManager : baseui
{
    private int NextSceneOn;
    private float delay;
    protected override void SetLanguage()
    {
        base.SetLanguage();
        // The stored word holds literal backslash-n pairs, and replacing them gives real line
        // breaks.
        texts[0].text = Singleton<GlobalData>.instence.uiWord[83].Replace("\\n", "\n");
    }
    protected override void Start()
    {
        base.Start();
        SingletonObj<SoundSystem>.instence.PlayBGMSound("bgm6");
        NextSceneOn = 0;
    }
    protected override void Update()
    {
        base.Update();
        // Only state 2 fades, so a NextBtn press before NextScene is ignored.
        if(NextSceneOn == 2)
        {
            delay += Time.deltaTime;
            // Alpha equals elapsed seconds, so the image is opaque after 1 s and the scene change
            // fires at 1.5 s.
            images[0].color = new Color(0,0,0,delay);
            if (delay >= 1.5f)
            {
                delay = 0;
                SingletonObj<SceneSystem>.instence.SetSceneName("WorldScene");
            }
        }
    }
    protected override void ButtonFuntion(string btnname, string tagname)
    {
        base.ButtonFuntion(btnname, tagname);
        if (btnname == "NextBtn")
        {
            if (NextSceneOn == 1)
            {
                NextSceneOn = 2;
            }
        }
    }
    public void NextScene()
    {
        NextSceneOn = 1;
    }
    public void PlayOpeningSound()
    {
        SingletonObj<SoundSystem>.instence.PlayUISound("paper");
    }
}
