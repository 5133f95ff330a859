/*
 * Shows a translated "Loading..." message across the middle of the screen for the loading state,
 * over a blurred background.
 */
using UnityEngine;

public sealed class UILoading : AbstractUI
{
    private Rect m_TextRect;

    public UILoading()
    {
    }

    private void Start()
    {
        // The band is centered vertically using the title style's font size as its height. For
        // example, a height of 1080 and a font size of 40 give y = 520. The text itself is drawn
        // with the header style.
        m_TextRect = new Rect(0, (Screen.height - Singleton<StylesManager>.Instance.getStyleTitle().fontSize) / 2f, Screen.width, Singleton<StylesManager>.Instance.getStyleTitle().fontSize);
    }

    protected override void drawUI()
    {
        GUI.Label(m_TextRect, Singleton<TranslationsManager>.Instance.translate("Loading") + "...", Singleton<StylesManager>.Instance.getStyleHeader());
    }

    protected override GameState getState()
    {
        return GameState.Loading;
    }

    protected override void refresh()
    {
    }

    protected override void quit()
    {
    }

    protected override bool? isBackgroundBlured()
    {
        return true;
    }
}
