/*
 * Shows the icon of a just-accepted quest; on records that an image was set and is cleared
 * whenever the object is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetQuest : MonoBehaviour
{
    public Image currentQuestImage;
    public bool on;

    private void OnDisable()
    {
        on = false;
    }

    public void SetQuest(int num = -1)
    {
        if (num > -1)
        {
            currentQuestImage.sprite = Singleton<UIImageZip>.instence.questImage[num];
            on = true;
        }
    }

    public void OnQuest(bool _on)
    {
        gameObject.SetActive(_on);
    }



}
