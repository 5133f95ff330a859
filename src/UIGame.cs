/*
 * Runs the in-game controls for the player. Awake switches the state manager to playing and lays
 * out the layout rectangles: a pause button in the top-left corner, left and right buttons at the
 * bottom left, and jump and forward buttons at the bottom right. Start loads the level named by
 * the data manager, sets the camera environment and enables touch input. It also shows a hint when
 * preferences say this level's hint has not been shown. Each Update polls every control by touch
 * or key and stores the pressed flags, then calls the matching player actions; drawUI reads the
 * same flags to draw each button in its pressed or released look.
 */
using UnityEngine;

public sealed class UIGame : AbstractUI
{
    private Rect m_RectangleButtonLeft;
    private Rect m_RectangleButtonRight;
    private Rect m_RectangleButtonForward;
    private Rect m_RectangleButtonJump;
    private Rect m_RectangleButtonPause;
    public PushButtonStyle m_ButtonForward;
    public PushButtonStyle m_ButtonRight;
    public PushButtonStyle m_ButtonLeft;
    public PushButtonStyle m_ButtonJump;
    public PushButtonStyle m_ButtonPause;
    private bool m_IsPressedForward;
    private bool m_IsPressedRight;
    private bool m_IsPressedLeft;
    private bool m_IsPressedJump;

    private UIGame()
    {
    }

    private void Awake()
    {
        Singleton<StatesManager>.Instance.play();

        // The pause button is a square whose side is a fraction of the screen height.
        float l_Size = Screen.height * UIDefinitions.m_ScorePanelHeight;
        m_RectangleButtonPause = new Rect(10, 10, l_Size, l_Size);
        
        // All four controls share a bottom row 10 px above the edge. For example, with a height of
        // 1080 and a big-button size of 150, y = 1080 - 150 - 10 = 920, and the right button
        // starts at x = 20 + 150 = 170, leaving a 10 px gap after the left button.
        m_RectangleButtonLeft = new Rect(10, Screen.height - getButtonSizeBig() - 10, getButtonSizeBig(), getButtonSizeBig());
        m_RectangleButtonRight = new Rect(20 + getButtonSizeBig(), Screen.height - getButtonSizeBig() - 10, getButtonSizeBig(), getButtonSizeBig());
        // Jump mirrors the left side: it sits one button width plus a 10 px gap to the left of
        // forward, which is flush 10 px from the right edge.
        m_RectangleButtonJump = new Rect(Screen.width - 2 * getButtonSizeBig() - 20, Screen.height - getButtonSizeBig() - 10, getButtonSizeBig(), getButtonSizeBig());
        m_RectangleButtonForward = new Rect(Screen.width - getButtonSizeBig() - 10, Screen.height - getButtonSizeBig() - 10, getButtonSizeBig(), getButtonSizeBig());
    }

    private void Start()
    { 
        Singleton<LevelsManager>.Instance.load(Singleton<DataManager>.Instance.getLevelName());
        Singleton<CameraManager>.Instance.setEnvironment(Singleton<DataManager>.Instance.getLevelGroup().getEnvironment());

        // Touches also produce mouse events, and several fingers are tracked at once, so more than
        // one control can be held at the same time.
        Input.simulateMouseWithTouches = true;
        Input.multiTouchEnabled = true;

        // The hint is keyed by the level ID, not the level name.
        if (!Singleton<PreferencesManager>.Instance.isHintWasShown(Singleton<DataManager>.Instance.getLevelID()))
        {
            Singleton<HintsManager>.Instance.showHint();
        }
    }

    protected override void refresh()
    {
    }

    private new void Update()
    {
        base.Update();
        // Outside the playing state no input is read, so the pressed flags keep their values from
        // the last playing frame.
        if (!Singleton<StatesManager>.Instance.isPlaying())
        {
            return;
        }

        Player l_Player = Singleton<DataManager>.Instance.getPlayer();

        if (l_Player == null)
        {
            return;
        }

        // The flags are stored in fields rather than locals so that drawPlayerControls can show
        // the same pressed state that drove the player this frame.
        m_IsPressedForward = isForwardButtonPressed();
        m_IsPressedRight = isRightButtonPressed();
        m_IsPressedLeft = isLeftButtonPressed();
        m_IsPressedJump = isJumpButtonPressed();

        // The checks are independent, so holding left and right together applies both rotations in
        // the same frame.
        if (m_IsPressedLeft)
        {
            l_Player.rotateLeft();
        }
        if (m_IsPressedRight)
        {
            l_Player.rotateRight();
        }
        if (m_IsPressedJump)
        {
            // A jump is only started while the player is not falling, so holding the jump control
            // does not repeat jumps in mid-air.
            if (!l_Player.isFalling())
            {
                l_Player.jump(false);
            }
        }
        if (m_IsPressedForward)
        {
            l_Player.move();
        }
    }

    protected override void drawUI()
    {
        if (drawButton(m_RectangleButtonPause, m_ButtonPause))
        {
            Singleton<StatesManager>.Instance.pause();
        }

        drawPlayerControls();
    }

    private void drawPlayerControls()
    {
        Player l_Player = Singleton<DataManager>.Instance.getPlayer();

        // No controls are drawn until a player exists.
        if (l_Player == null)
        {
            return;
        }

        drawTexture(m_RectangleButtonForward, m_ButtonForward, m_IsPressedForward);
        drawTexture(m_RectangleButtonRight, m_ButtonRight, m_IsPressedRight);
        drawTexture(m_RectangleButtonLeft, m_ButtonLeft, m_IsPressedLeft);
        drawTexture(m_RectangleButtonJump, m_ButtonJump, m_IsPressedJump);
    }

    private bool isForwardButtonPressed()
    {
        // Either the on-screen touch area or the keyboard key counts as a press.
        return hasTouch(m_RectangleButtonForward) || Input.GetKey(KeyCode.UpArrow);
    }

    private bool isLeftButtonPressed()
    {
        return hasTouch(m_RectangleButtonLeft) || Input.GetKey(KeyCode.LeftArrow);
    }

    private bool isRightButtonPressed()
    {
        return hasTouch(m_RectangleButtonRight) || Input.GetKey(KeyCode.RightArrow);
    }

    private bool isJumpButtonPressed()
    {
        return hasTouch(m_RectangleButtonJump) || Input.GetKey(KeyCode.Space);
    }

    protected override GameState getState()
    {
        return GameState.Playing;
    }

    protected override void quit()
    {
        // Quitting from play pauses instead of leaving the scene.
        Singleton<StatesManager>.Instance.pause();
    }
}
