/*
 * Shows the pause menu. The title sits at the top of the dialog, with play, restart and return
 * buttons at its quarter points, centered vertically. Sound and music toggles are stacked in the
 * top-left corner, an observe button sits in the top-right corner, and a help button in the
 * bottom-right corner appears only for Training levels. On each drawUI pass, the toggles are drawn
 * from the stored preferences and their results are written straight back.
 */
using UnityEngine;

public sealed class UILevelPause : AbstractUI
{
    private Rect m_RectanglePlay;
    private Rect m_RectangleRestart;
    private Rect m_RectangleReturn;
    private Rect m_RectangleObserv;
    private Rect m_RectangleHelp;
    private Rect m_RectangleSound;
    private Rect m_RectangleMusic;
    private Rect m_RectangleLabelTitle;
    public PushButtonStyle m_ButtonPlay;
    public PushButtonStyle m_ButtonRestart;
    public PushButtonStyle m_ButtonReturn;
    public PushButtonStyle m_ButtonObserv;
    public PushButtonStyle m_ButtonHelp;
    public ToggleButtonStyle m_ButtonSound;
    public ToggleButtonStyle m_ButtonMusic;

    public UILevelPause()
    {
    }

    private void Awake()
    {
        m_RectangleLabelTitle = new Rect(getRectangleDialog().x, getRectangleDialog().y, getRectangleDialog().width, getRectangleDialog().height * UIDefinitions.m_ButtonSize);
        // For example, with a dialog at x = 0 and width = 800 and a button size of 100, the
        // buttons span x = 150-250 (play), 350-450 (restart) and 550-650 (return).
        m_RectanglePlay = new Rect(
            getRectangleDialog().x + 0.25f * getRectangleDialog().width - getButtonSize() / 2, 
            getRectangleDialog().y + (getRectangleDialog().height - getButtonSize()) / 2,
            getButtonSize(),
            getButtonSize());
        m_RectangleRestart = new Rect(
            getRectangleDialog().x + 0.5f * getRectangleDialog().width - getButtonSize() / 2,
            getRectangleDialog().y + (getRectangleDialog().height - getButtonSize()) / 2,
            getButtonSize(),
            getButtonSize());
        m_RectangleReturn = new Rect(
            getRectangleDialog().x + 0.75f * getRectangleDialog().width - getButtonSize() / 2,
            getRectangleDialog().y + (getRectangleDialog().height - getButtonSize()) / 2,
            getButtonSize(),
            getButtonSize());
        m_RectangleSound = new Rect(10, 10, getButtonSize(), getButtonSize());
        // Music sits directly under sound with a 10 px gap.
        m_RectangleMusic = new Rect(10, getButtonSize() + 20, getButtonSize(), getButtonSize());
        // The observe and help buttons share the right edge, 10 px in, at the top and bottom of
        // the screen.
        m_RectangleObserv = new Rect(Screen.width - getButtonSize() - 10, 10, getButtonSize(), getButtonSize());
        m_RectangleHelp = new Rect(Screen.width - getButtonSize() - 10, Screen.height - getButtonSize() - 10, getButtonSize(), getButtonSize());
    }

    protected override void refresh()
    {
    }

    protected override void drawUI()
    {
        drawText(m_RectangleLabelTitle, "Pause", Singleton<StylesManager>.Instance.getStyleTitle());

        if (drawButton(m_RectanglePlay, m_ButtonPlay))
        {
            Singleton<StatesManager>.Instance.play();
        }
        if (drawButton(m_RectangleReturn, m_ButtonReturn))
        {
            Application.LoadLevel(SceneName.Menu.ToString());
        }
        if (drawButton(m_RectangleRestart, m_ButtonRestart))
        {
            Singleton<LevelsManager>.Instance.restartLevel();
        }
        if (drawButton(m_RectangleObserv, m_ButtonObserv))
        {
            Singleton<StatesManager>.Instance.observe();
        }
        // Help is offered only for levels in the Training group.
        if (Singleton<DataManager>.Instance.getLevelGroup().getName() == LevelGroupName.Training)
        {
            if (drawButton(m_RectangleHelp, m_ButtonHelp))
            {
                Singleton<HintsManager>.Instance.showHint();
            }
        }

        // The toggle is drawn from the current preference, and whatever it returns is stored back
        // on every pass. The stored preference therefore always matches what was last shown.
        Singleton<PreferencesManager>.Instance.setSoundEnabled(drawToggledButton(m_RectangleSound, Singleton<PreferencesManager>.Instance.isSoundEnabled(), m_ButtonSound));
        Singleton<PreferencesManager>.Instance.setMusicEnabled(drawToggledButton(m_RectangleMusic, Singleton<PreferencesManager>.Instance.isMusicEnabled(), m_ButtonMusic));
    }

    protected override GameState getState()
    {
        return GameState.Paused;
    }

    protected override void quit()
    {
        // Quitting from pause resumes play.
        Singleton<StatesManager>.Instance.play();
    }

    protected override bool? isBackgroundBlured()
    {
        return true;
    }
}
