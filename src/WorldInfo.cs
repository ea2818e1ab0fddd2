using System;
using UnityEngine;

[Serializable]
public class WorldInfo
{
    public int worldIndex;//지역 고유 번호
    public int filedIndex;//필드 고유 번호
    
    public float startRatio;//시작 배율
    public float addRatio;//추가 배율
    public float startCreateMonsterTime;//몬스터 생성주기
    public float createMonsterAddTime;//추가 생성주기
    public float addRatioTimeValue;//기준시간 제곱승

    public bool useBar;//바 사용 여부
    public bool useInn;//여관 사용 여부
    public bool useDunGeon;//던전 사용 여부
    public int blackSmithLevel;//대장간 레벨

    public Vector2Int myWorldPosition;//자신 위치

    public int worldDir;

    public int[] enterMonsterNumber = new int[14];//13개 마리 번호 ,나머지 숫자는 보스 or 던전몹번호

    public int GetMyArrNum()
    {
        // Row-major index on a grid 20 cells wide, e.g. position (3, 2) gives 2 * 20 + 3 = 43; x
        // must stay below 20 for indices to be unique.
        return  myWorldPosition.y * 20 + myWorldPosition.x ;
    }
}
