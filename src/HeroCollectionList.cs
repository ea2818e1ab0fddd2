/*
 * One hero slot in the hero collection. An owned hero shows a white icon, and an unowned one shows
 * a black icon with its button disabled. Pressing the button asks the owning popup, which is set
 * through a write-only property, to show that hero's details.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroCollectionList : baseui
{
    private HeroCollectionPopup heroCollectionPopup;
    private int heroNumber;
    public HeroCollectionPopup HeroCollectionPopup { set => heroCollectionPopup = value; }

    protected override void Start()
    {
        base.Start();
    }
    public void SetHeroCollectionInfo(Sprite sprtie, int num, bool ownCheck)
    {
        heroNumber = num;
        images[0].sprite = sprtie;
        images[0].color = ownCheck ? Color.white : Color.black;
        if (!ownCheck) btns[0].interactable = false;

        // Heroes from index 15 on are also locked when their DLCMode flag (index minus 15) is off,
        // and then images[1] is shown over the slot.
        if(heroNumber >= 15)
        {
            if(!ownCheck || !Singleton<GameData>.instence.DLCMode[heroNumber-15])
            {
                btns[0].interactable = false;
                images[1].gameObject.SetActive(true);
            }
        }
    }
    
    protected override void ButtonFuntion(string btnname, string tagname)
    {
        base.ButtonFuntion(btnname, tagname);
        // Every button press, whatever its name, opens the details for this slot's hero.
        heroCollectionPopup.ShowHeroInfo(heroNumber);
    }

}
