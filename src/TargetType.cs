/// <summary>
/// Two target kinds, Finish and Timeout, numbered 0 and 1.
/// </summary>
public enum TargetType {
	Finish,
	Timeout
}
