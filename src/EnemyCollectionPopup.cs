/*
 * Lists every enemy except the last entry of the enemy stat table, ordered by ratio from lowest to
 * highest. The order is built once in Start as (enemyIndex, ratio) pairs, and enemyIndex then
 * chooses the icon, name, explanation and owned flag for each slot. CustomFunction rebuilds the
 * slots in the same order, so ownership changes show up there. SetEnemyCollentInfo shows one entry
 * as owned whatever its saved flag says.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EnemyCollectionPopup : baseui
{
    private List<Vector2Int> enemyRatioOrder;
    protected override void Start()
    {
        base.Start();

        enemyRatioOrder = new List<Vector2Int>();
        // The loop stops at Length - 1, so the last enemyStat entry never gets a slot.
        for (int i = 0,size= Singleton<DataManager>.instence.unitData.enemyStat.Length-1; i < size; i++)
        {
            enemyRatioOrder.Add(new Vector2Int(Singleton<DataManager>.instence.unitData.enemyStat[i].enemyIndex,
                                                Singleton<DataManager>.instence.unitData.enemyStat[i].ratio));
        }
        // The sort is ascending by ratio, stored in y. List.Sort is not stable, so enemies with
        // the same ratio may end up in any order among themselves.
        enemyRatioOrder.Sort(delegate (Vector2Int a, Vector2Int b)
        {
            if (a.y > b.y) return 1;
            else if (a.y < b.y) return -1;
            else return 0;
        });

        CreateScrollView(SCROLLTYPE.vritical_scroll, gameObject, 
            enemyRatioOrder.Count, 1, 10, 10, 10);
        for (int i = 0; i < enemyRatioOrder.Count; i++)
        {
            scrollslots[i].GetComponent<EnemyCollectionList>().SetCollection(pics[enemyRatioOrder[i].x],
                Singleton<GlobalData>.instence.monsterWord[enemyRatioOrder[i].x],
                Singleton<GlobalData>.instence.monsterExplanation[enemyRatioOrder[i].x],
                SingletonObj<UserData>.instence.enemyCollectionActives[enemyRatioOrder[i].x]);
        }
    }
    public override void SetOpenPopUp()
    {
        base.SetOpenPopUp();
        // With joystick control, the scroll content is handed to the JoyStick so it can move
        // through the list.
        if(Singleton<GameData>.instence.controlMode == (int)ControlMode.JOYSTICK)
        {
            SingletonObj<JoyStick>.instence.SetScroll(scrollcontent);
        }
    }
    public override void CustomFunction()
    {
        base.CustomFunction();
        SetCollection();
    }
    /// <summary>
    /// 컬렉션을 보여주는 함수
    /// </summary>
    private void SetCollection()
    {
        // Old slots are cleared before new ones are added, so index i in scrollslots matches
        // position i in enemyRatioOrder.
        ClearScollSlot();
        for (int i = 0; i < enemyRatioOrder.Count; i++)
        {
            AddScrollSlot();
            scrollslots[i].GetComponent<EnemyCollectionList>().SetCollection(pics[enemyRatioOrder[i].x],
                Singleton<GlobalData>.instence.monsterWord[enemyRatioOrder[i].x],
                Singleton<GlobalData>.instence.monsterExplanation[enemyRatioOrder[i].x],
                SingletonObj<UserData>.instence.enemyCollectionActives[enemyRatioOrder[i].x]);
        }
    }

    public void SetEnemyCollentInfo(EnemyCollectionList enemyCollectionList,int enemyIndex)
    {
        enemyCollectionList.SetCollection(pics[enemyIndex],
                Singleton<GlobalData>.instence.monsterWord[enemyIndex],
                Singleton<GlobalData>.instence.monsterExplanation[enemyIndex], true);
    }
}
