/// <summary>
/// Indices into the saved "tutorial" flags. RESULT is flag 2, the training tutorial that follows
/// the first trip's result; its end announces endless mode (TutorialManager.Tutorial_5_5) unless
/// the equipment step follows.
/// </summary>
public enum TutorialType
{
    RESULT = 2,
}
