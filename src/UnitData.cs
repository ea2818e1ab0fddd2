using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unit tables; attackPoints is indexed by unit kind, so entries must keep their order.
/// </summary>
public class UnitData
{
    /// <summary>
    /// The numbering in the notes skips 15, 32 and 33, so array positions from 15 on are lower than
    /// the noted numbers.
    /// </summary>
    public Vector3[] attackPoints = new Vector3[]
    {
        new Vector3(0, 0.7f), //0.용사
        new Vector3(0.1f, 0.71f), //1. 버서커
        new Vector3(0.17f, 0.84f), //2. 검성
        new Vector3(0.22f, 0.75f), //3. 검사
        new Vector3(0.11f, 0.76f), //4. 투사
        new Vector3(0, 0.64f), //5. 랜서
        new Vector3(0, 0f), //6. 로얄나이츠
        new Vector3(0.16f, 0.76f), //7. 창병
        new Vector3(0, 0.7f), //8. 마리오네트
        new Vector3(0, 0f), //9. 어쌔신
        new Vector3(0, 0.4f), //10. 해골
        new Vector3(0, 0f), //11. 기사단장
        new Vector3(0, 0.4f), //12. 드래곤
        new Vector3(0, 0f), //13. 마왕

        new Vector3(0.13f, 0.77f), //14. 대마법사

        new Vector3(0, 0.7f), //16. 용사 본기
        new Vector3(0.1f, 0.71f), //17. 버서커 본기
        new Vector3(0.17f, 0.84f), //18. 검성 본기
        new Vector3(0.22f, 0.75f), //19. 검사 본기
        new Vector3(0.11f, 0.76f), //20. 투사 본기
        new Vector3(0, 0.64f), //21. 랜서 본기
        new Vector3(0, 0f), //22. 로얄나이츠 본기
        new Vector3(0.16f, 0.76f), //23. 창병 본기
        new Vector3(0, 0.7f), //24. 마리오네트 본기
        new Vector3(0, 0f), //25. 어쌔신 본기
        new Vector3(0, 0.4f), //26. 해골 본기
        new Vector3(0, 0f), //27. 기사단장 본기
        new Vector3(0, 0.4f), //28. 드래곤 본기
        new Vector3(0, 0f), //29. 마왕 본기

        new Vector3(0.13f, 0.77f), //30. 대마법사 본기
        new Vector3(0, 0f), //31. 각 버프 본기

        new Vector3(0, 0.7f), //34. 말
        new Vector3(0, 0.3f), //35. 용
        new Vector3(0, 0.5f), //36. 좀비
        new Vector3(0, 0.78f), //37. 늑대
        new Vector3(0, 0.78f), //38. 각 버프
        new Vector3(0, 0f),
    };

    /// <summary>
    /// Fixed sizes: two friendly stat slots and 45 enemy stat slots, filled elsewhere.
    /// </summary>
    public PlayerInfos[] friendlyStat = new PlayerInfos[2];

    public EnemyStat[] enemyStat = new EnemyStat[45];

    public List<SkilleStat> skilleStats = new List<SkilleStat>();

    public List<int> bossIndexs = new List<int>();
}
