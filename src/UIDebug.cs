/*
 * Draws a row of debug buttons along the bottom of the screen, and nothing at all unless
 * Definitions.isDebug() is true. Awake works out the button positions once from the screen size.
 * The buttons toggle the console, load the Editor scene, unlock levels in every group, reset the
 * preferences and log each achievement to the console.
 */
using UnityEngine;
using System;

public sealed class UIDebug : AbstractUI
{
	#region Fields

	private Rect m_RectangleReset;
	private Rect m_RectangleEditor;
	private Rect m_RectangleConsole;
	private Rect m_RectangleUnlock;
	private Rect m_RectangleStatistics;
	
	#endregion

	#region Methods

	private void Awake ()
	{
		// Editor and Console sit left of center, and Unlock, Reset and Statistics sit right of it,
		// with 10 px gaps. For example, with width 800 and button size 0.1, each button is 80 px
		// wide: Editor x=315, Console 225, Unlock 405, Reset 495, Statistics 585, all 40 px above
		// the bottom.
		float halfScreenWidth = Screen.width / 2f;

		m_RectangleEditor = new Rect(halfScreenWidth - Screen.width * UIDefinitions.m_DebugButtonSize - 5, Screen.height - 40,
			UIDefinitions.m_DebugButtonSize * Screen.width, 20);
		m_RectangleConsole = new Rect(m_RectangleEditor.min.x - Screen.width * UIDefinitions.m_DebugButtonSize - 10, Screen.height - 40,
			UIDefinitions.m_DebugButtonSize * Screen.width, 20);
		m_RectangleUnlock = new Rect(halfScreenWidth + 5, Screen.height - 40,
			UIDefinitions.m_DebugButtonSize * Screen.width, 20);
		m_RectangleReset = new Rect(m_RectangleUnlock.max.x + 10, Screen.height - 40,
			UIDefinitions.m_DebugButtonSize * Screen.width, 20);
		m_RectangleStatistics = new Rect(m_RectangleReset.max.x + 10, Screen.height - 40,
			UIDefinitions.m_DebugButtonSize * Screen.width, 20);
	}

	protected override void drawUI ()
	{
		// Leaving early hides every debug button in non-debug builds.
		if (!Definitions.isDebug ())
		{
			return;
		}

		if (drawButton (m_RectangleConsole, "Console"))
		{
			Console.changeVisibility();
		}

		if (drawButton (m_RectangleEditor, "Editor"))
		{
			Application.LoadLevel (SceneName.Editor.ToString());
		}

		if (drawButton (m_RectangleUnlock, "Unlock"))
		{
			// Unlocks level indices 0 through 9 in each group listed in Definitions.c_Groups.
			foreach (LevelGroup group in Definitions.c_Groups)
			{
				for (int level = 0; level < 10; level++)
				{
					PreferencesManager.Instance.unlockLevel (group.getName(), level);
				}
			}
		}

		if (drawButton (m_RectangleReset, "Reset"))
		{
			PreferencesManager.Instance.reset();
		}

		if (drawButton (m_RectangleStatistics, "Statistics"))
		{
			printAchievementsStatistics();
		}
	}

	private void printAchievementsStatistics ()
	{
		foreach (Achievement achievement in Definitions.c_Achievements)
		{
			Console.info(achievement.ToString());
		}
	}

	protected override GameState getState ()
	{
		return GameState.NoMatter;
	}

	protected override void refresh ()
	{
	}

	protected override void quit ()
	{
	}
	
	#endregion
}
