//---------------------------------------
/// <summary>
/// ToString of each value is passed to LoadLevel, so names must match scenes.
/// </summary>
public enum SceneName {
    Menu,
    Editor,
    Game
}
//---------------------------------------
