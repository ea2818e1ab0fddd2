/*
 * Shows a quit-confirmation popup that the Escape key opens and closes; Yes quits the application
 * and No closes the popup. popUpOn mirrors whether the popup is open: SetOpenPopUp and
 * SetClosePopUp set it after calling the base, and Update reads it to decide which way each Escape
 * press toggles.
 */
using UnityEngine;


public class ESCPopup : baseui
{
    private bool popUpOn;

    protected override void SetLanguage()
    {
        // Text slots 0 to 2 take fixed entries from the shared uiWord table.
        texts[0].text = Singleton<GlobalData>.instence.uiWord[61];
        texts[1].text = Singleton<GlobalData>.instence.uiWord[3];
        texts[2].text = Singleton<GlobalData>.instence.uiWord[2];
    }

    protected override void Start()
    {
        base.Start();
        
    }

    protected override void ButtonFuntion(string btnname, string tagname)
    {
        base.ButtonFuntion(btnname, tagname);

        switch (btnname)
        {
            case "YesButton":
                SingletonObj<SoundSystem>.instence.PlayUISound("button1");
                // Quitting happens right after the click sound is requested.
                Application.Quit();
                break;
            case "NoButton":
                SingletonObj<SoundSystem>.instence.PlayUISound("button1");
                SetClosePopUp();
                popUpOn = false;
                break;
        }
    }

    public override void SetOpenPopUp()
    {
        base.SetOpenPopUp();
        popUpOn = true;
    }

    public override void SetClosePopUp(int state = 0)
    {
        base.SetClosePopUp(state);
        popUpOn = false;
    }

    protected override void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (popUpOn)
            {
                SetClosePopUp();
            }
            else if (!popUpOn)
            {
                SetOpenPopUp();
            }
        }   
    }
}
