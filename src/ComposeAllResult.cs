/*
 * Shows the items produced by a compose-all action as a scroll list of sprites, with a Done button
 * that closes the popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ComposeAllResult : baseui
{
    protected override void SetLanguage()
    {
        base.SetLanguage();

        texts[0].text = Singleton<GlobalData>.instence.uiWord[2];
    }
    protected override void Start()
    {
        base.Start();
        
        CreateScrollView(SCROLLTYPE.vritical_scroll, gameObject, 6, 6, 10f, 10f, 10f);
    }

    protected override void ButtonFuntion(string btnname, string tagname)
    {
        base.ButtonFuntion(btnname, tagname);
        if(btnname == "Done")
        {
            SingletonObj<SoundSystem>.instence.PlayUISound("button1");
            SetClosePopUp();
            // Removes the enter shortcut that SetComposeAllResult registered for the Done button.
            SingletonObj<ConvenientFunction>.instence.DelLastEnterButtonFunc();
        }
    }
    public void SetComposeAllResult(List<int> succesItems)
    {
        SetOpenPopUp();
        // Old slots are cleared first so that repeated calls do not pile up earlier results.
        ClearScollSlot();
        SingletonObj<ConvenientFunction>.instence.AddEnterButtonFunc(btns[0]);
        for (int i = succesItems.Count, j = 0; j < i; j++)
        {
            AddScrollSlot(10);
            // Ids under 1000 take a weapon sprite; larger ids take an armor sprite at the id
            // modulo 1000.
            scrollslots[scrollslots.Count -1].GetComponent<Image>().sprite = 
                succesItems[j] < 1000 ?
                Singleton<UIImageZip>.instence.itemWeapon[succesItems[j]] :
                Singleton<UIImageZip>.instence.itemArmor[succesItems[j]% 1000];
        }
    }
}
