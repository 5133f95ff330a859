/// <summary>
/// Nine block kinds, each placed by one of LevelEditor's number keys 1 to 9.
/// </summary>
public enum BlockType {
    Ancient,
    Portal,
    Stone,
    Wood,
    Block5,
    Block6,
    Block7,
    Block8,
    Block9
}
