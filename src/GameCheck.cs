/*
 * Stores a clear condition as a plain int and branches on it as a ClearKind when ClearCheck is
 * called.
 */
using UnityEngine;

public class GameCheck : MonoBehaviour
{
    private int currentClearKind;

    public void SetClearKind(int clearKind)
    {
        // SetClearKind must run before ClearCheck. Until it does, the field keeps the int default
        // of 0, and ClearCheck casts that value.
        currentClearKind = clearKind;
    }
    public void ClearCheck()
    {
        switch ((ClearKind)currentClearKind)
        {
            case ClearKind.Boss_Kill:
                break;
            case ClearKind.Street:
                break;
            case ClearKind.Total_Kill:
                break;
            case ClearKind.Gold_income:
                break;
            case ClearKind.Iron_Collection:
                break;
            case ClearKind.Leather_Collection:
                break;
            case ClearKind.Cloth_Collection:
                break;
            case ClearKind.Tree_Collection:
                break;
            case ClearKind.Jewelry_Collection:
                break;
            case ClearKind.Number_of_rescued_Colleagues:
                break;
            case ClearKind.Npc_rescue:
                break;
            case ClearKind.Princess_rescue:
                break;
            case ClearKind.escort:
                break;
        }
    }
}
