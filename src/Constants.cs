using UnityEngine;

/// <summary>
/// Const values are copied into every caller at compile time.
/// </summary>
internal static class Constants
{
    public const int TOTALUNIT  = 9;        //전체 유닛 수
    public const int TOTALMON   = 32;       //전체 몬스터 수
    public const int TOTALLANGUAGE = 3;     //전체 언어 수
}
