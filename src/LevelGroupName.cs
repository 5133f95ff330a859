/// <summary>
/// Six level group names, numbered 0 to 5 in the order listed.
/// </summary>
public enum LevelGroupName {
    Training,
    Iceland,
    Heaven,
    SeventhHeaven,
    Universe,
    FinalFrontier
}
