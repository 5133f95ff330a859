/// <summary>
/// Eight player actions: none, move, three rotations, two jumps and transfer.
/// </summary>
public enum PlayerAction {
    None,

    Move,

    RotateLeft, RotateRight, Rotate,

    Jump, LongJump,

    Transfer
}
