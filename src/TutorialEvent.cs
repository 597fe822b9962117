/// <summary>
/// Tutorial event kinds, numbered from zero in declaration order, so ItemDropped is 0 and TipTaken
/// is 3.
/// </summary>
public enum TutorialEvent
{
    ItemDropped,
    ItemUnlocked,
    CellTapped,
    TipTaken
}
