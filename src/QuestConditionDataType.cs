namespace MoveGame
{
    /// <summary>
    /// Quest condition numbers of QuestData.AddConditionValue. Entering a blacksmith area counts as
    /// a village visit (17), the counter that the village tutorial (TutorialManager.Tutorial_6)
    /// waits for.
    /// </summary>
    public enum QuestConditionDataType
    {
        moveBlackSmithArea = 17,
    }
}
