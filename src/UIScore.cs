/*
 * Draws the in-game HUD as a top row of icon labels, with values read from TargetsManager on every
 * draw. It shows keys collected out of keys required on the right, coins in the top-right corner
 * and the time left in the center, but only when a time limit exists.
 */
using UnityEngine;

public sealed class UIScore : AbstractUI
{
	private float m_IconSize;
	public Texture m_IconTime;
	public Texture m_IconKeys;
	public Texture m_IconCoins;

	private Rect m_IconRectKeys;
	private Rect m_IconRectTime;
	private Rect m_IconRectCoins;

	private UIScore ()
	{
	}

	private void Awake ()
	{
		// The icon size is a fraction of the screen height; for example, 600 px at 0.1 gives 60 px
		// icons.
		m_IconSize = Screen.height * UIDefinitions.m_ScorePanelHeight;
		
		m_IconRectTime = new Rect ((Screen.width - m_IconSize) / 2, 10, m_IconSize, m_IconSize);
		// Keys icon sits just left of the coins icon, which is placed 10 px from the right edge.
		m_IconRectKeys = new Rect (Screen.width - 2f*m_IconSize - 10, 10, m_IconSize, m_IconSize);
		m_IconRectCoins = new Rect (Screen.width - m_IconSize - 10, 10, m_IconSize, m_IconSize);
	}

	protected override void refresh ()
	{
	}

	protected override void drawUI ()
	{
		int? timeLeft = TargetsManager.Instance.getTimeLeft ();
		int coinsCount = TargetsManager.Instance.getCountCoinsCollected ();
		int keysCount = TargetsManager.Instance.getCountKeysCollected ();
		int keysRequired = TargetsManager.Instance.getCountKeysRequired ();
		
		// Shows collected over required, such as "2/3".
		GUI.Label (m_IconRectKeys, new GUIContent (keysCount.ToString () + "/" + keysRequired.ToString (), m_IconKeys), StylesManager.Instance.getStyleSubtitle ());
		
		// A null time means the level has no time limit, so no timer is drawn.
		if (timeLeft.HasValue)
		{
			GUI.Label (m_IconRectTime, new GUIContent (timeLeft.Value.ToString (), m_IconTime), StylesManager.Instance.getStyleSubtitle ());
		}
		
		GUI.Label (m_IconRectCoins, new GUIContent (coinsCount.ToString (), m_IconCoins), StylesManager.Instance.getStyleSubtitle ());
	}

	protected override GameState getState ()
	{
		return GameState.Playing;
	}

	/// <summary>
	/// Keeps the game view sharp behind the HUD.
	/// </summary>
	protected override bool? isBackgroundBlured ()
	{
		return false;
	}

	protected override void quit ()
	{
	}
}
