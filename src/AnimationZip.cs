/*
 * Serializable containers that group AnimatorOverrideController arrays, six slots per entry by
 * default, into one list.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AnimationZip
{
    public List<AnimationInfo> animatorOverrideControllers = new List<AnimationInfo>();
}

[System.Serializable]
public class AnimationInfo
{
    public AnimatorOverrideController[] animatorOverrideControllers = new AnimatorOverrideController[6];
}
