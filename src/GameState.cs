/// <summary>
/// Twelve game states, covering menus, play, results, editing, loading and overlays.
/// </summary>
public enum GameState {
	NoMatter,
	MenuGroups,
	MenuLevels,
    Playing,
	Paused,
	Observing,
	Completed,
	Failed,
    Edit,
    Loading,
    Toast,
    Dialog
}
