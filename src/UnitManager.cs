/*
 * Tracks the live player and enemy units and answers targeting queries about them. The lists are
 * returned by reference, so other code adds and removes units through the getters. Every distance
 * test compares only the y difference from the query point; x and z are ignored. Two methods turn
 * magnetic pulling of enemies on and off.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnitManager : SingletonObj<UnitManager>
{
    /// <summary>
    /// The lists are created here, so the getters never return null.
    /// </summary>
    UnitManager()
    {
        playerZip = new List<PlayerBase>();
        enemyZip = new List<EnemyBase>();
    }
    private List<PlayerBase> playerZip;
    private List<EnemyBase> enemyZip;
    private float dis;

    public List<PlayerBase> GetPlayerZip()
    {
        return this.playerZip;
    }
    public List<EnemyBase> GetEnemyZip()
    {
        return this.enemyZip;
    }

    /// <summary>
    /// Releases every magnetised enemy and lets it move again.
    /// </summary>
    public void MagneticOff()
    {
        for(int i=0; i< enemyZip.Count; i++)
        {
            if (enemyZip[i].magnetic)
            {
                enemyZip[i].magnetic = false;
                enemyZip[i].SetMove(true);
            }
        }
    }

    /// <summary>
    /// Pulls each enemy that is above pt, not jumping and has an enemyIndex below 43 toward the
    /// spot one unit above pt.
    /// </summary>
    public void ComeMagneticEnemy(Vector3 pt)
    {
        for (int i = 0; i < enemyZip.Count; i++)
        {
            if (enemyZip[i].MyPosition().y > pt.y && !enemyZip[i].jumpOn && enemyZip[i].enemyStat.enemyIndex < 43)
            {
                enemyZip[i].Magnetic(pt + Vector3.up);
            }
        }
    }
    /// <summary>
    /// Returns the unit direction from pt to the player with the smallest signed y difference, not
    /// the smallest absolute one. For example, players at y 3 and -1 with pt.y 0 give 3 and -1, so
    /// the player at -1 is chosen. With no players it returns Vector3.up.
    /// </summary>
    public Vector3 ClosePlayerPosition(Vector3 pt)
    {
        if (playerZip.Count == 0)
        {
            return Vector3.up;
        }
        int keyNum = -1;
        int num = 0;
        float dis = 0.0f;

        for (int i = 0; i < playerZip.Count; i++)
        {

            if (keyNum == -1 || playerZip[i].transform.position.y - pt.y < dis)
            {
                dis = playerZip[i].transform.position.y - pt.y;
                num = i;
                keyNum = i;
            }
        }

        return (playerZip[num].transform.position - pt).normalized;
    }
    /// <summary>
    /// Returns the position of the nearest enemy above pt whose y difference lies in [minDis,
    /// maxDis), skipping jumping enemies and those with enemyIndex 43 or higher. For example, with
    /// maxDis 10 and enemies 4 and 7 above, the one at 4 wins.
    /// </summary>
    public Vector3 CloseTargetPosition(Vector3 pt, float maxDis = 10.0f, float minDis = 0.0f)
    {
        if (enemyZip.Count == 0)
        {
            return Vector3.up;
        }
        int outNum = 0;
        float outDis = maxDis;
        float dis = 0.0f;
        for (int i = 0; i < enemyZip.Count; i++)
        {
            dis = enemyZip[i].transform.position.y - pt.y;
            if (dis >= minDis && dis < outDis && !enemyZip[i].jumpOn && enemyZip[i].enemyStat.enemyIndex < 43 )
            {
                
                outDis = dis;
                outNum = i;
            }
        }

        // outDis starts at maxDis and only shrinks on a match. If nothing qualified it still
        // equals maxDis, fails the < test, and Vector3.zero is returned.
        if ((outDis >= minDis) && (outDis < maxDis))
        {
            return enemyZip[outNum].transform.position;
        }
        else
        {
            return Vector3.zero;
        }
    }
    /// <summary>
    /// Same search as CloseTargetPosition, but it skips Ghost attackers instead of using the index
    /// limit, and it returns the Transform, or null when there are no enemies or no match.
    /// </summary>
    public Transform CloseTarget(Vector3 pt, float maxDis = 10.0f, float minDis = 0.0f)
    {
        if (enemyZip.Count == 0)
        {
            return null;
        }
        int outNum = 0;
        float outDis = maxDis;
        float dis = 0.0f;
        for (int i = 0; i < enemyZip.Count; i++)
        {
            dis = enemyZip[i].transform.position.y - pt.y;
            if (dis >= minDis && dis < outDis && !enemyZip[i].jumpOn && enemyZip[i].enemyStat.attackKind != AttackKind.Ghost)
            {

                outDis = dis;
                outNum = i;
            }
        }

        if ((outDis >= minDis) && (outDis < maxDis))
        {
            return enemyZip[outNum].transform;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Linear search by playerIndex. It returns the first match, or null if none is found.
    /// </summary>
    public PlayerBase FindUnit(int index)
    {
        for(int i = 0; i < playerZip.Count; i++)
        {
            if (playerZip[i].playerStat.playerIndex == index)
            {
                return playerZip[i];
            }
        }
        return null;
    }


}
