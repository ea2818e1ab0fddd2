/// <summary>
/// Slots of a unit's soundName array.
/// </summary>
public enum SoundSet
{
    Attack,
    Effect,
    Damaged,
}
