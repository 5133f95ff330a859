/// <summary>
/// Screen fractions for the layout of the screens, and the fonts' resource paths.
/// </summary>
public static class UIDefinitions
{
    #region sizes

    /// <summary>
    /// Inset of a window on each side, as a fraction of the screen: 0.1 on 800x600 gives
    /// 80,60,640x480.
    /// </summary>
    public const float m_WindowBorder = 0.1f;
    public const float m_DialogBorder = 0.1f;
    /// <summary>
    /// Fractions of the screen height.
    /// </summary>
    public const float m_ButtonSize = 0.15f;
    public const float m_GroupIconSize = 0.15f;
    public const float m_ScorePanelHeight = 0.1f;
    /// <summary>
    /// Fraction of the screen width.
    /// </summary>
    public const float m_DebugButtonSize = 0.1f;

    #endregion

    #region fonts

    public const string c_Font = "fonts/Main";
    public const string c_FontDebug = "fonts/Debug";

    #endregion
}
