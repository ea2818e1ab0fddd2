/*
 * Fills in one enemy collection entry: an enemy the player has not met shows its icon blacked out
 * with a centred "?", and a met enemy shows its name, its explanation and its icon in full colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyCollectionList : baseui
{
    protected override void Start()
    {
        base.Start();
    }


    internal void SetCollection(Sprite icon, string name, string explanation,bool isOwn)
    {
        images[0].sprite = icon;
        if (!isOwn)
        {
            texts[0].text = "";
            texts[1].alignment = TextAnchor.MiddleCenter;
            texts[1].text = "?";
            images[0].color = Color.black;
        }
        else
        {
            texts[0].text = name;
            // Explanations hold a literal backslash followed by n; the two characters are swapped
            // for a real line break here.
            texts[1].text = explanation.Replace(@"\n", "\n");
            images[0].color = Color.white;
        }
    }
}
