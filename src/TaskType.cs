/// <summary>
/// Two task kinds, MoveTo and TimeOut, numbered 0 and 1.
/// </summary>
public enum TaskType {
    MoveTo,
    TimeOut
}
