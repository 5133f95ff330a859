/// <summary>
/// Two comparison kinds, Greater and Less, numbered 0 and 1.
/// </summary>
public enum AchievementType {
	Greater,
	Less
}
