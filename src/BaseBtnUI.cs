using UnityEngine;

/// <summary>
/// Base of baseui; holds the scroll view kinds that baseui.CreateScrollView takes.
/// </summary>
public class BaseBtnUI : MonoBehaviour
{
    public enum SCROLLTYPE
    {
        vritical_scroll,
    }
}
