/// <summary>
/// Indices into the saved "tutorial" flags. RESULT is flag 4, the equipment tutorial, whose end
/// shows the endless-mode panel (TutorialManager.Tutorial_7_4).
/// </summary>
public enum TutorialType
{
    RESULT = 4,
}
