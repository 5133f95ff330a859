/*
 * Builds the GUI text styles on first request and caches them, with font sizes scaled to the
 * screen height at that moment. All styles go through one helper that centers the text and sets
 * the font, color, image position and an integer size. Most styles use the UI font in white; the
 * debug style uses a separate font in green. Every caller receives the same shared instance of
 * each style.
 */
using UnityEngine;

public sealed class StylesManager : Singleton<StylesManager>
{
    #region member variables

    GUIStyle m_StyleHeader;
    GUIStyle m_StyleTitle;
    GUIStyle m_StyleSubtitle;
    GUIStyle m_StyleDefault;
    GUIStyle m_StyleStars;
    GUIStyle m_StyleDebug;
    GUIStyle m_StyleText;

    #endregion

    #region constructors

    private StylesManager() { }

    #endregion

    #region private functions

    private GUIStyle createStyle(Font font, float fontSize, Color fontColor, ImagePosition imagePosition)
    {
        GUIStyle style = new GUIStyle();

        style.alignment = TextAnchor.MiddleCenter;
        style.imagePosition = imagePosition;
        style.normal.textColor = fontColor;
        // The float size is truncated, so a height of 1080 divided by 25 gives 43.
        style.fontSize = (int)fontSize;
        style.font = font;

        return style;
    }

    private GUIStyle createStyle(float fontSize, ImagePosition imagePosition)
    {
        return this.createStyle((Font)Resources.Load(UIDefinitions.c_Font),
                fontSize, Color.white, imagePosition);
    }

    #endregion

    #region public functions

    public GUIStyle getStyleHeader()
    {
        if (m_StyleHeader == null)
        {
            // Example for a 1080-pixel screen: header 216, title 108, subtitle 72, text 54. The
            // size is fixed when the style is created, so later screen-size changes do not reach a
            // cached style.
            m_StyleHeader = this.createStyle(Screen.height / 5f, ImagePosition.ImageAbove);
        }

        return m_StyleHeader;
    }

    public GUIStyle getStyleTitle()
    {
        if (m_StyleTitle == null)
        {
            m_StyleTitle = this.createStyle(Screen.height / 10f, ImagePosition.ImageAbove);
        }

        return m_StyleTitle;
    }

    public GUIStyle getStyleSubtitle()
    {
        if (m_StyleSubtitle == null)
        {
            m_StyleSubtitle = this.createStyle(Screen.height / 15f, ImagePosition.ImageAbove);
        }

        return m_StyleSubtitle;
    }

    public GUIStyle getStyleText()
    {
        if (m_StyleText == null)
        {
            m_StyleText = this.createStyle(Screen.height / 20f, ImagePosition.TextOnly);
        }

        // These settings are reapplied on every call. They override the centered alignment from
        // createStyle and undo any change a caller made to them on the shared instance.
        m_StyleText.alignment = TextAnchor.UpperLeft;
        m_StyleText.wordWrap = true;

        return m_StyleText;
    }

    public GUIStyle getStyleStars()
    {
        if (m_StyleStars == null)
        {
            m_StyleStars = this.createStyle(Screen.height / 10f, ImagePosition.TextOnly);
        }

        // The text color is set to black on every call, overriding the white set at creation.
        m_StyleStars.normal.textColor = Color.black;

        return m_StyleStars;
    }

    public GUIStyle getStyleDebug()
    {
        if (m_StyleDebug == null)
        {
            m_StyleDebug = this.createStyle(Resources.Load<Font>(UIDefinitions.c_FontDebug),
                    Screen.height / 25f, Color.green, ImagePosition.TextOnly);
        }

        m_StyleDebug.alignment = TextAnchor.MiddleLeft;
        m_StyleDebug.wordWrap = true;

        return m_StyleDebug;
    }

    public GUIStyle getStyleDefault()
    {
        if (m_StyleDefault == null)
        {
            // A font size of 0 leaves the font size at its default, and ImageOnly draws only the
            // image content.
            m_StyleDefault = this.createStyle(0, ImagePosition.ImageOnly);
        }

        return m_StyleDefault;
    }

    #endregion
}
