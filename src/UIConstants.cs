using UnityEngine;

internal static class UIConstants
{
    public const float TREESECONDGAP  = 50;   //첫 버튼 아래로 이동시키는 값임
}

/// <summary>
/// Unlike the consts, these static fields can be reassigned at runtime.
/// </summary>
public static class WorldAndCanvasLimitLine
{
    //캔버스가 실제 프리팹 원점으로 부터 벌어진 값
    public static float WORLD_XPOS   = 0f;
    public static float WORLD_YPOS   = 0f;
}

    internal enum WorldMenuToggle
    {
        Inn,
        Training,
        BlackSmith,
        Pub,
        World,

    }

/// <summary>
/// NotDefined is 0, so an unset ButtonTypes field reads as NotDefined.
/// </summary>
public enum ButtonTypes
{
    NotDefined,
    Previous,
    Next,
}
