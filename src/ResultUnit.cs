/*
 * Drives one unit tile on the result screen. SetMyUnit places the tile, applies the battle exp
 * through UnitGetExp and arms a gain label, and Update shows that label after a random delay of 1
 * to 2.5 s. On a level-up, LvEffectOn is passed to the label's ObjActiveOff as its callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultUnit : baseui
{
    private float randTime;
    private float delay;
    private bool on;
    private RectTransform rectTransform;
    private bool lvUP;
    private GameObject lvEffect;
    private ObjActiveOff textObj;

    public void SetMyUnit(Sprite unitImage, int unitNumber, Vector3 pt)
    {
        // Relies on the tile's child order: child 0 is the level-up effect and child 2 is the gain
        // label.
        lvEffect = base.transform.GetChild(0).gameObject;
        textObj = base.transform.GetChild(2).GetComponent<ObjActiveOff>();
        rectTransform = GetComponent<RectTransform>();
        rectTransform.anchoredPosition = pt;
        images[0].sprite = unitImage;
        lvUP = SingletonObj<UserData>.instence.UnitGetExp(unitNumber);
        if (lvUP)
        {
            textObj.SetCallBack(LvEffectOn);
        }
        // The gain value is written only when the unit gained experience: its level was below the
        // player's level, which a level-up shows even when it has now reached that level.
        if (lvUP || SingletonObj<UserData>.instence.unitInfos[unitNumber].lv < SingletonObj<UserData>.instence.userInfo.lv)
        {
            // The exp is truncated, so 60.9 prints "+ 60".
            textObj.GetComponent<Text>().text = "+ " + ((int)Singleton<GameData>.instence.exp).ToString();
        }
        randTime = Random.Range(1f, 2.5f);
        on = true;
    }

    protected override void Update()
    {
        if (on)
        {
            delay += Time.deltaTime;
            // The label appears once, after which the tile stops timing.
            if (delay > randTime)
            {
                textObj.gameObject.SetActive(value: true);
                delay = 0f;
                on = false;
            }
        }
    }

    private void LvEffectOn()
    {
        lvEffect.SetActive(value: true);
    }

    /// <summary>
    /// Shows child 0 and swaps the image without going through SetMyUnit.
    /// </summary>
    public void LvUp(Sprite unitImage)
    {
        base.transform.GetChild(0).gameObject.SetActive(value: true);
        images[0].sprite = unitImage;
        base.gameObject.SetActive(value: true);
    }
}
