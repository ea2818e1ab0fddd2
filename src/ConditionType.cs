/// <summary>
/// Quest condition numbers passed to QuestData.AddConditionValue(int); 17 counts village visits.
/// </summary>
public static class ConditionType
{
    public const int visitVilleage = 17;
}
