/// <summary>
/// Tag names; LevelEditor passes ToString of these to CompareTag and FindGameObjectsWithTag, so
/// their spelling matters.
/// </summary>
public enum Tags {
    Player, Shadow, Ball, Root, Hider,

    Cursor, Booster,

    MainCamera, Observer, Satellite,

    Fireworks,

    Block,

    Coin, Key, Capsule, Portal, Finish, FinishRays, Start, Spikes, ShortCircuit,

    Flame, FXEmergence, FXExplode, FXLanding, Trigger,
    
    MainTheme
}
