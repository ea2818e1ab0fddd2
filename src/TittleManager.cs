/*
 * Runs the title screen. Start picks the logo sprite by language, pics[1] for lng_jp and pics[0]
 * otherwise, starts "bgm5" and clears fastMoveOn. Menu buttons open the campaign, option or exit
 * popup, or switch to the credit scene, while "Arcade" only plays a sound. Opening the campaign
 * popup hides the menu buttons, and TittlePopup shows them again on "BackTittle".
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TittleManager : baseui
{
    private const float w = 2020f;
    private const float h = 1136f;


    private void Awake()
    {
    }

    protected override void SetLanguage()
    {
        texts[0].text = Singleton<GlobalData>.instence.uiWord[0];
        texts[1].text = Singleton<GlobalData>.instence.uiWord[1];
        texts[2].text = Singleton<GlobalData>.instence.uiWord[4];
    }

    protected override void Start()
    {
        base.Start();

        if (Singleton<GlobalData>.instence.ltype == GlobalData.LANGUAGETYPE.lng_jp)
        {
            images[1].sprite = pics[1];
        }
        else
        {
            images[1].sprite = pics[0];
        }
        // Sizes the image to whichever sprite was chosen.
        images[1].SetNativeSize();
        SingletonObj<SoundSystem>.instence.PlayBGMSound("bgm5");
        Singleton<GameData>.instence.fastMoveOn = false;
    }

    protected override void ButtonFuntion(string btnname, string tagname)
    {
        if (btnname != null)
        {
            // Names not listed here are ignored.
            switch (btnname)
            {
                case "Campaign":
                    SingletonObj<SoundSystem>.instence.PlayUISound("button1");
                    Singleton<GlobalData>.instence.FindObjectScript<TittlePopup>("TittlePopup").SetOpenPopUp();
                    // Hides the menu buttons while the slot popup is open.
                    HideMenuBtns(false);
                    break;
                case "Arcade":
                    SingletonObj<SoundSystem>.instence.PlayUISound("button2");
                    break;
                case "Option":
                    SingletonObj<SoundSystem>.instence.PlayUISound("button1");
                    Singleton<GlobalData>.instence.FindObjectScript<OptionPopup>("OptionPopup").SetOpenPopUp();
                    break;
                case "Exit":
                    SingletonObj<SoundSystem>.instence.PlayUISound("button1");
                    Singleton<GlobalData>.instence.FindObjectScript<ESCPopup>("ESCPopup").SetOpenPopUp();
                    break;
                case "CreditBtn":
                    SingletonObj<SceneSystem>.instence.SetSceneName("CreditScene");
                    break;
            }
        }
    }

    /// <summary>
    /// Toggles only btns[0] and btns[4]; the other menu buttons keep their state.
    /// </summary>
    public void HideMenuBtns(bool on)
    {
        btns[0].gameObject.SetActive(on);
        
        btns[4].gameObject.SetActive(on);
    }
}
