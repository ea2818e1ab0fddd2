/*
 * Keeps a caller-owned list of PlayerBase units for reuse. Each new unit is created inactive, gets
 * its own gauge under the canvas and is marked dead by SetCharacterManager, so Pop_Player accepts
 * it straight away.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerPool : MonoBehaviour
{
    public PlayerBase obj_Player;
    public CharacterManager characterManager;
    public PlayerAttackTypes attackTypesZip;
    [SerializeField] GameObject gaugeObj;
    [SerializeField] Transform canvas;


    /// <summary>
    /// The pool grows one unit at a time when it is empty.
    /// </summary>
    const int POOL_SIZE = 1;
    /// <summary>
    ///  배열의 원소 생성 해주는 함수 ( 번호, 갯수 )
    /// </summary>
    public void Player_Create(List<PlayerBase> player_case, int num)
    {
        PlayerBase player;

        for (int i = 0; i < num; i++)
        {
            player = Instantiate(obj_Player);
            player.gameObject.SetActive(false);
            player.transform.SetParent(transform);
            player.SetCharacterManager(characterManager);
            player.attackTypesZip = attackTypesZip;
            GameObject gauge = Instantiate(gaugeObj, canvas);
            player.SetGauge(gauge,gauge.transform.GetChild(0).GetComponent<Image>());
            player.gameObject.SetActive(false);
            player_case.Add(player);
        }
    }
    /// <summary>
    /// 만약 배열 끝에 도달 했다면 현재 활성화 되어 있는 애들중 앞에 있는 애들부터 체크해서 비활성화 되어 있는애들을 찾아서 예약
    /// </summary>
    public PlayerBase Pop_Player(List<PlayerBase> player_case)
    {
        PlayerBase pop_ob = null;
        for (int i = 0; i < player_case.Count; i++)
        {
            // A unit is reusable only when it is both inactive and dead. An inactive unit that is
            // not marked dead stays reserved.
            if (!player_case[i].gameObject.activeInHierarchy && player_case[i].Die)
            {
                pop_ob = player_case[i];

                return pop_ob;
            }
        }

        if (pop_ob == null)
        {
            Player_Create(player_case, POOL_SIZE);
        }

        // Player_Create appends, so the last element is the unit just made; it is returned still
        // inactive, for the caller to activate.
        pop_ob = player_case[player_case.Count-1];

        return pop_ob;
    }
}
