//-------------------
/// <summary>
/// Visual environments that levels can use in the game.
/// </summary>
public enum Environment {
    Iceland,
    Universe,
    Heaven,
}
