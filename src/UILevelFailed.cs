/*
 * Shows the level-failed dialog: a title, the failure message taken from the data manager, and two
 * buttons, one to return to the menu and one to restart the level. Both buttons are centered
 * vertically in the dialog, at one third and two thirds of its width. Quitting also goes back to
 * the menu.
 */
using UnityEngine;

public sealed class UILevelFailed : AbstractUI
{
    private Rect m_ButtonRectRestart;
    private Rect m_ButtonRectReturn;
    private Rect m_RectangleLabelTitle;
    private Rect m_RectangleLabelReason;
    public PushButtonStyle m_ButtonRestart;
    public PushButtonStyle m_ButtonReturn;

    public UILevelFailed()
    {
    }

    private void Awake()
    {
        // Both label heights use m_ButtonSize as a fraction of the dialog height, and the reason
        // label starts at the title's bottom edge (max.y).
        m_RectangleLabelTitle = new Rect(getRectangleDialog().x, getRectangleDialog().y, getRectangleDialog().width, getRectangleDialog().height * UIDefinitions.m_ButtonSize);
        m_RectangleLabelReason = new Rect(getRectangleDialog().x, m_RectangleLabelTitle.max.y, getRectangleDialog().width, getRectangleDialog().height * UIDefinitions.m_ButtonSize);
        // For example, with a dialog at x = 0 and width = 600 and a button size of 80, the Return
        // button spans x = 160 to 240 and Restart spans x = 360 to 440.
        m_ButtonRectReturn = new Rect(
            getRectangleDialog().x + 1f / 3 * getRectangleDialog().width - getButtonSize() / 2,
            getRectangleDialog().y + (getRectangleDialog().height - getButtonSize()) / 2,
            getButtonSize(),
            getButtonSize());
        m_ButtonRectRestart = new Rect(
            getRectangleDialog().x + 2f / 3 * getRectangleDialog().width - getButtonSize() / 2,
            getRectangleDialog().y + (getRectangleDialog().height - getButtonSize()) / 2,
            getButtonSize(),
            getButtonSize());
    }

    protected override void refresh()
    {
    }

    protected override void drawUI()
    {
        drawText(m_RectangleLabelTitle, "Level failed", Singleton<StylesManager>.Instance.getStyleTitle());
        drawText(m_RectangleLabelReason, Singleton<DataManager>.Instance.getMessage(), Singleton<StylesManager>.Instance.getStyleSubtitle());

        if (drawButton(m_ButtonRectReturn, m_ButtonReturn))
        {
            Application.LoadLevel(SceneName.Menu.ToString());
        }
        if (drawButton(m_ButtonRectRestart, m_ButtonRestart))
        {
            Singleton<LevelsManager>.Instance.restartLevel();
        }
    }

    protected override GameState getState()
    {
        return GameState.Failed;
    }

    protected override void quit()
    {
        Application.LoadLevel(SceneName.Menu.ToString());
    }

    protected override bool? isBackgroundBlured()
    {
        return true;
    }
}
