/*
 * Holds the prefab arrays that EffectPool indexes to build its per-kind pools.
 */
using UnityEngine;

public class EffectManager : MonoBehaviour
{
    public EffectBase[] effectDestroy;
    public EffectBase[] effectDamage;
    public ObjActiveOff[] effectETC;
}
