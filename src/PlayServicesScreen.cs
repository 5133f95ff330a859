/// <summary>
/// Three screen choices, with Nothing as the zero default value.
/// </summary>
public enum PlayServicesScreen {
	Nothing,
	Leaderboard,
	Achievement
}
