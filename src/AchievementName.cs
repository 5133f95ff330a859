/// <summary>
/// Lists ten achievement identifiers, numbered from zero in the order shown.
/// </summary>
public enum AchievementName {
    Runner,
    Jumper,
    Numismatist,
    Steward,
    GravityLord,
    Acrobat,
    Fallen,
    Graduate,
    Astronaut,
    Archaeologist
}
