/// <summary>
/// Six player motion states, with Rest as the zero default value.
/// </summary>
public enum PlayerState {
    Rest,
    Moving,
    Rotation,
    Lowering,
    FreeFalling,
    Teleportation
}
