/*
 * Shows a random tip from GlobalData, at index 0 to 39, in this object's Text.
 */
using UnityEngine.UI;

public class Tip : baseui
{
    Text tipText;
    void Awake()
    {
        tipText = GetComponent<Text>();
    }
    public void SetRandTip()
    {
        tipText.text = Singleton<GlobalData>.instence.tipsWord[UnityEngine.Random.Range(0, 40)];
    }
}
