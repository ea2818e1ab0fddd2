/*
 * Shows a level-up banner and fills result slots one unit at a time. Disabling hides every slot
 * and resets the next-slot index, so each showing starts at slot 0.
 */
using UnityEngine;
using UnityEngine.UI;
public class PartyLvUp : baseui
{
    public ResultUnit[] resultUnits;
    private int unitSize;
    private int count;

    private void OnDisable()
    {
        for(int i = 0; i < resultUnits.Length; i++)
        {
            resultUnits[i].gameObject.SetActive(false);
        }

        count = 0;
    }
    protected override void Start()
    {
        base.Start();
        unitSize = Singleton<DataManager>.instence.unitData.friendlyStat[0].playerStats.Count;
        
    }

    public void SetLvUpType(int num)
    {                
        images[0].sprite = pics[num];
        images[0].SetNativeSize();
    }
    public void SetUnitLvUp(int unitImage)
    {
        // At most resultUnits.Length calls fit between disables.
        resultUnits[count].LvUp(Singleton<UIImageZip>.instence.unitZip[unitImage]);
        count++;
    }
}
