/*
 * CollectionData is a plain holder of an index, a name and a text. CollectionPopup is a popup with
 * two toggles; each toggle opens or closes one of the child panels in collections and sets the
 * shared title text. Opening the popup stops world movement by clearing WorldMove.moveOn, and
 * closing it sets the flag again. Button and toggle handling runs the baseui behaviour first and
 * then matches by object name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CollectionData
{
    internal int CollectionIndex;
    internal string CollectionName;
    internal string CollectionExplanation;


}
public class CollectionPopup : baseui
{
    List<Vector2Int> enemyRatioOrder;

    /// <summary>
    /// One title per tab, built from two ui word entries joined by a space and rebuilt whenever
    /// SetLanguage runs.
    /// </summary>
    string[] collectionNames = new string[2];
    [SerializeField]
    private baseui[] collections;

    protected override void SetLanguage()
    {

        collectionNames[0] = Singleton<GlobalData>.instence.uiWord[90] + " " + Singleton<GlobalData>.instence.uiWord[84];
        collectionNames[1] = Singleton<GlobalData>.instence.uiWord[91] + " " + Singleton<GlobalData>.instence.uiWord[84];

        texts[1].text = Singleton<GlobalData>.instence.uiWord[2];

        texts[2].text = Singleton<GlobalData>.instence.uiWord[90];
        texts[3].text = Singleton<GlobalData>.instence.uiWord[91];
        // The title starts on the first tab's name.
        texts[0].text = collectionNames[0];

    }
    // Start is called before the first frame update
    protected override void Start()
    {
        base.Start();      

    }

    protected override void ButtonFuntion(string btnname, string tagname)
    {
        base.ButtonFuntion(btnname, tagname);
        // Names not listed here get only the base behaviour.
        switch (btnname)
        {
            case "CollectionBtn":
                SetOpenPopUp();
                    break;
            case "DoneBtn":
                SetClosePopUp();
                break;
        }    
    }
    protected override void ToggleFuntion(string togglename, string tagname, bool ison)
    {
        base.ToggleFuntion(togglename, tagname, ison);
        switch (togglename)
        {
            case "HeroToggle":
                // Each toggle opens its panel when switched on and closes it when switched off.
                // The title changes only on switch-on, so the panel being shown decides it.
                if (ison)
                {
                    texts[0].text = collectionNames[0];
                    collections[0].SetOpenPopUp();
                }
                else
                {
                    collections[0].SetClosePopUp();
                }
                break;
            case "MonsterToggle":
                if (ison)
                {
                    texts[0].text = collectionNames[1];
                    collections[1].SetOpenPopUp();
                }
                else
                {
                    collections[1].SetClosePopUp();
                }
                break;

        }
    }
    public override void SetOpenPopUp()
    {
        base.SetOpenPopUp();
        // WorldMove is found by name on every call, so an object with that name must exist
        // whenever the popup opens or closes.
        Singleton<GlobalData>.instence.FindObjectScript<WorldMove>("WorldMove").moveOn = false;
    }
    public override void SetClosePopUp(int state = 0)
    {
        base.SetClosePopUp(state);
        Singleton<GlobalData>.instence.FindObjectScript<WorldMove>("WorldMove").moveOn = true;
    }



}
