/*
 * Shows one item image in the inn's equipment screen and loads its ItemInfo through SetData.
 * Turning its toggle on makes it the InnPopup's selected item, and every toggle change shows or
 * hides the wear panel.
 */
using UnityEngine;
using UnityEngine.UI;
public class MyItemSlot : baseui
{
    public string itemName = "";
    public ItemInfo itemInfo;

    RectTransform rectTransform;
    InnPopup innPopup;

    [SerializeField]
    GameObject changeEffect;

    
    protected override void Start()
    {
        base.Start();
        rectTransform = GetComponent<RectTransform>();
    }

    public void SetMyItem(Sprite _itemImage, ItemInfo _itemInfo)
    {
        images[0].sprite = _itemImage;
        itemInfo.SetData(_itemInfo);
    }

    public void ChangeEffect()
    {
        // changeEffect may be left unassigned, in which case ChangeEffect does nothing.
        if(changeEffect != null)
        {
            changeEffect.SetActive(true);
        }
    }

    public int GetMyItemNum()
    {
        return itemInfo.itemImageNum;
    }

    protected override void ToggleFuntion(string togglename, string tagname, bool ison)
    {
        if (ison)
        {
            Singleton<GlobalData>.instence.FindObjectScript<InnPopup>("InnPopup").SetWearItem(this);
            Singleton<GlobalData>.instence.FindObjectScript<InnPopup>("InnPopup").SetToggleFuntion(togglename);
        }

        Singleton<GlobalData>.instence.FindObjectScript<InnPopup>("InnPopup").Wear(ison, rectTransform.anchoredPosition);

    }
}
