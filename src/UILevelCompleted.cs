/*
 * Shows the level-completed dialog: a title, the score as a percentage, a row of stars, and
 * buttons to return to the menu, restart the level or go on to the next one. Awake computes every
 * rectangle once from the dialog rectangle. It also decides once whether a next level exists.
 * drawUI then draws the labels and stars and acts on whichever button was pressed.
 */
using UnityEngine;

public sealed class UILevelCompleted : AbstractUI
{
    private Rect m_ButtonRectRestart;
    private Rect m_ButtonRectReturn;
    private Rect m_ButtonRectNext;
    public PushButtonStyle m_ButtonRestart;
    public PushButtonStyle m_ButtonReturn;
    public PushButtonStyle m_ButtonNext;
    public Texture m_TextureStar;
    private Rect m_RectangleLabelTitle;
    private Rect m_RectangleLabelScore;
    private Rect m_RectangleLabelStars;
    private bool m_HasNext;

    public UILevelCompleted()
    {
    }

    private void Awake()
    {
        // The title band is twice the score-panel fraction of the dialog height, and the score
        // band sits directly below it.
        m_RectangleLabelTitle = new Rect(getRectangleDialog().x, getRectangleDialog().y, getRectangleDialog().width, getRectangleDialog().height * UIDefinitions.m_ScorePanelHeight * 2);
        m_RectangleLabelScore = new Rect(getRectangleDialog().x, getRectangleDialog().y + m_RectangleLabelTitle.height, getRectangleDialog().width, getRectangleDialog().height * UIDefinitions.m_ScorePanelHeight);
        // The star band is inset by the dialog border on both sides and is three score-panel
        // heights tall, below the title and score bands.
        m_RectangleLabelStars = new Rect(getRectangleDialog().x + getRectangleDialog().width * UIDefinitions.m_DialogBorder, getRectangleDialog().y + m_RectangleLabelTitle.height + m_RectangleLabelScore.height, getRectangleDialog().width - 2 * getRectangleDialog().width * UIDefinitions.m_DialogBorder, getRectangleDialog().height * UIDefinitions.m_ScorePanelHeight * 3);
 
       
        // All three buttons are centered on 80% of the dialog height (0.6 + 0.2), at 1/4, 1/2 and
        // 3/4 of its width. For example, with y = 100, a height of 500 and a button size of 80,
        // the top edge is 100 + 300 + 100 - 40 = 460.
        m_ButtonRectReturn = new Rect(
            getRectangleDialog().x + 0.25f * getRectangleDialog().width - getButtonSize() / 2,
            getRectangleDialog().y + getRectangleDialog().height * 0.6f + getRectangleDialog().height * 0.2f - getButtonSize() / 2,
            getButtonSize(),
            getButtonSize());
        m_ButtonRectRestart = new Rect(
            getRectangleDialog().x + .5f * getRectangleDialog().width - getButtonSize() / 2,
            getRectangleDialog().y + getRectangleDialog().height * 0.6f + getRectangleDialog().height * 0.2f - getButtonSize() / 2,
            getButtonSize(),
            getButtonSize());
        m_ButtonRectNext = new Rect(
            getRectangleDialog().x + 3f / 4 * getRectangleDialog().width - getButtonSize() / 2,
            getRectangleDialog().y + getRectangleDialog().height * 0.6f + getRectangleDialog().height * 0.2f - getButtonSize() / 2,
            getButtonSize(),
            getButtonSize());
        // This is cached once, so the Next button's visibility does not change while the dialog
        // stays open.
        m_HasNext = Singleton<LevelsManager>.Instance.hasNextLevel();
    }

    protected override void refresh()
    {
    }

    private string getScore()
    {
        // The score is scaled by 100 and truncated by the int cast, so 0.876 shows as "87%".
        return ((int)(100 * Singleton<TargetsManager>.Instance.getScore())).ToString() + "%";
    }

    protected override void drawUI()
    {
        drawText(m_RectangleLabelTitle, "Level completed", Singleton<StylesManager>.Instance.getStyleTitle());
        GUI.Label(m_RectangleLabelScore, getScore(), Singleton<StylesManager>.Instance.getStyleSubtitle());

        drawStars();

        if (drawButton(m_ButtonRectReturn, m_ButtonReturn))
        {
            Application.LoadLevel(SceneName.Menu.ToString());
        }
        if (drawButton(m_ButtonRectRestart, m_ButtonRestart))
        {
            Singleton<LevelsManager>.Instance.restartLevel();
        }
        // Without a next level the Next slot is simply left empty.
        if (m_HasNext)
        {
            if (drawButton(m_ButtonRectNext, m_ButtonNext))
            {
                Singleton<LevelsManager>.Instance.loadNextLevel();
            }
        }
    }
    
    private void drawStars()
    {
        int l_StarsCount = Singleton<TargetsManager>.Instance.getStars();
        // Stars are counted from 1, so a count of zero or less draws nothing.
        for (int l_Star = 1; l_Star <= l_StarsCount; l_Star++)
        {
            drawStar(l_Star, l_StarsCount);
        }
    }
    
    private void drawStar(int star, int stars)
    {
        // Stars are spaced evenly by dividing the band into stars + 1 gaps. For example, a width
        // of 600 with 3 stars gives a spacing of 150, so the star centers fall at 150, 300 and 450
        // from the band's left edge, and each star is drawn at button size.
        float l_StarDistance = m_RectangleLabelStars.width / (stars + 1);
        GUI.DrawTexture(new Rect(m_RectangleLabelStars.x + star * l_StarDistance - getButtonSize() / 2, m_RectangleLabelStars.y, getButtonSize(), getButtonSize()), m_TextureStar);
    }

    protected override GameState getState()
    {
        return GameState.Completed;
    }

    protected override void quit()
    {
    }

    protected override bool? isBackgroundBlured()
    {
        return true;
    }
}
