using UnityEngine;
using System.Diagnostics;

public class DebugX {
    /// <summary>
    /// With [Conditional], calls to Log are dropped at compile time unless the "UnityEditor" symbol
    /// is defined, so the message argument is not even evaluated.
    /// </summary>
    [Conditional("UnityEditor")]
    public static void Log(string msg) {

    }
}
