/*
 * Keeps the enemy animator controllers and, on start, fills its enemy list from the unit manager.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyManager : MonoBehaviour
{
    public RuntimeAnimatorController[] runtimeAnimator;    //몬스터 애니메이터
    public UnitManager unitManager;                                     //목표 리스트
    public List<EnemyBase> enemyZip;                                    //몬스터 리스트

    void Start()
    {
        // unitManager must be assigned beforehand, because this line calls it directly.
        enemyZip = unitManager.GetEnemyZip();
    }
}
