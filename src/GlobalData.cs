/*
 * Holds game-wide state: the chosen language, a map scroll value and twelve string lists of
 * localized text grouped by category. The constructor creates every list empty and nothing shown
 * here fills them. Callers read a list by passing a WORDNAME ordinal to GetWords, and can pair it
 * with GetLanguegeFile to pick a per-language file prefix. The remaining methods find scene
 * objects by name or shut the application down.
 */
using System.Collections.Generic;
using UnityEngine;

public class GlobalData : Singleton<GlobalData>
{
    /// <summary>
    /// The ordinals matter because GetWords switches on them as plain ints; END is not mapped, so
    /// it gets null.
    /// </summary>
    public enum WORDNAME
    {
        hero,
        monster,
        itemWeapon,
        itemArmor,
        quest,
        ui,
        tips,
        tutorial,
        monsterExplanation,
        herorExplanation,
        skillExplanation,
        attackExplanation,
        END
    }
    public enum LANGUAGETYPE
    {
        lng_en,
        lng_kr,
        lng_jp,
        lng_cn,
        lng_tc
    }
    public LANGUAGETYPE ltype;

    public float mapscroll = 1.2f;

    public List<string> heroWord;
    public List<string> itemWeaponWord;
    public List<string> itemArmorWord;
    public List<string> monsterWord;

    public List<string> monsterExplanation;
    public List<string> heroExplanation;
    public List<string> skillExplanation;
    public List<string> attackExplanation;

    public List<string> questWord;
    public List<string> uiWord;
    public List<string> tipsWord;
    public List<string> tutorialWord;

    public bool initLoad;
    public int excutecount;

    /// <summary>
    /// Every list is allocated here so GetWords never hands back a null list for a mapped category.
    /// </summary>
    public GlobalData()
    {
        heroWord = new List<string>();
        itemWeaponWord = new List<string>();
        itemArmorWord = new List<string>();
        monsterWord = new List<string>();

        questWord = new List<string>();
        tipsWord = new List<string>();
        uiWord = new List<string>();
        tutorialWord = new List<string>();

        monsterExplanation = new List<string>();
        heroExplanation = new List<string>();
        skillExplanation = new List<string>();
        attackExplanation = new List<string>();
    }

    /// <summary>
    /// GameObject.Find returns null when no active object has that name, so the GetComponent call
    /// then throws; use the Check variant when the object may be absent.
    /// </summary>
    public T FindObjectScript<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }
    public T FindObjectScriptCheck<T>(string name)
    {
        GameObject ob = GameObject.Find(name);
        if (ob != null)
        {
            return ob.GetComponent<T>();
        }
        // Null for reference types, the zero value for value types.
        return default(T);
    }
    /// <summary>
    /// Shallow copy: a new list holding the same elements, so adding or removing items leaves the
    /// original intact.
    /// </summary>
    public List<T> CopyList<T>(List<T> originallist)
    {
        return new List<T>(originallist);
    }
    /// <summary>
    /// Returns the stored list itself, so changes made by the caller are shared. For example, 2
    /// maps to itemWeaponWord and 9 to heroExplanation; 12 (END), negatives and larger values give
    /// null.
    /// </summary>
    public List<string> GetWords(int wordNumber)
    {
        switch (wordNumber)
        {
            case (int)WORDNAME.hero:
                return heroWord;
            case (int)WORDNAME.monster:
                return monsterWord;
            case (int)WORDNAME.itemWeapon:
                return itemWeaponWord;
            case (int)WORDNAME.itemArmor:
                return itemArmorWord;
            case (int)WORDNAME.quest:
                return questWord;
            case (int)WORDNAME.ui:
                return uiWord;
            case (int)WORDNAME.tips:
                return tipsWord;
            case (int)WORDNAME.tutorial:
                return tutorialWord;
            case (int)WORDNAME.monsterExplanation:
                return monsterExplanation;
            case (int)WORDNAME.herorExplanation:
                return heroExplanation;
            case (int)WORDNAME.skillExplanation:
                return skillExplanation;
            case (int)WORDNAME.attackExplanation:
                return attackExplanation;
            default:
                return null;
        }
    }
    public string GetLanguegeFile()
    {
        // Kept if ltype holds an int outside the enum; lng_jp, for example, yields "jp_".
        string languege = "kr_";
        switch (ltype)
        {
            case (LANGUAGETYPE.lng_en):
                languege = "en_";
                break;
            case (LANGUAGETYPE.lng_kr):
                languege = "kr_";
                break;
            case (LANGUAGETYPE.lng_jp):
                languege = "jp_";
                break;
            case (LANGUAGETYPE.lng_cn):
                languege = "cn_";
                break;
            case (LANGUAGETYPE.lng_tc):
                languege = "tc_";
                break;
        }
        return languege;
    }

    public void Quit()
    {
        // Passes exit code 0.
        Application.Quit(0);
    }

    public void SaveData()
    {
    }
    public void LoadData()
    {

    }
}
