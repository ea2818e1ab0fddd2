/*
 * Base for unit-granting behaviours; GetArmy activates a player unit through characterManager, and
 * subclasses may override it.
 */
using UnityEngine;

public class RescueBase : MonoBehaviour
{
    public CharacterManager characterManager;
    protected int unitIndex;
    protected int unitTier;
 
    public virtual void GetArmy(int num, Vector3 pt, int tier)
    {
        characterManager.ActiveOnPlayer(num, pt, tier, false);
    }        
}
