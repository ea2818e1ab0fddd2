using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One hero entry in the endless hero selection list; clicking toggles the entry in or out of the
/// party.
/// </summary>
public class EndlessTowerList : baseui {

    EndlessTowerPopup endlessTowerPopup;
    int heroNumber;
    bool enter;

    public EndlessTowerPopup EndlessTowerPopup
    {
        set
        {
            endlessTowerPopup = value;
        }
    }

    protected override void Start()
    {
        base.Start();
    }

    public void SetEnterHeroInfo(Sprite sprtie, int num)
    {
        heroNumber = num;
        images[0].sprite = sprtie;
    }

    public void SetNotEnterHeroInfo(Sprite sprtie, int num)
    {
        heroNumber = num;
        images[0].sprite = sprtie;
        images[0].color = Color.black;
        btns[0].interactable = false;
        // A locked hero is darkened and its button disabled, so ButtonFuntion never fires for it.
        btns[0].enabled = false;
        images[1].gameObject.SetActive(true);
    }

    protected override void ButtonFuntion(string btnname, string tagname)
    {
        base.ButtonFuntion(btnname, tagname);
        endlessTowerPopup.SetEnterUnit(heroNumber, transform);
        // The voice plays only when the hero is being added, that is when the popup now holds it as
        // the pick; enter flips on every click, and the popup is told each time.
        if(Singleton<GameData>.instence.unitNumber[0] == heroNumber)
            SingletonObj<SoundSystem>.instence.PlayVoiceSound(Singleton<DataManager>.instence.playerSoundInfo.soundNameInfos[heroNumber].soundName[5] + "0");
        enter = enter == true ? false : true;
    }
}
