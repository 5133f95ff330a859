//---------------------------------------
public enum SceneName {
    /// <summary>
    /// ToString of each value is passed to LoadLevel, so names must match scenes.
    /// </summary>
    Menu,
    Editor,
    Game
}
//---------------------------------------
