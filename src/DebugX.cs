using UnityEngine;
using System.Diagnostics;

public class DebugX {
    /// <summary>
    /// With [Conditional], calls to Log are dropped at compile time unless the "UNITY_EDITOR" symbol
    /// is defined (the editor defines it), so the message argument is not even evaluated.
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    public static void Log(string msg) {
        UnityEngine.Debug.Log(msg);
    }
}
