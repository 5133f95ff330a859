//-------------------
public enum Environment {
    /// <summary>
    /// Visual environments that levels can use in the game.
    /// </summary>
    Iceland,
    Universe,
    Heaven,
}
