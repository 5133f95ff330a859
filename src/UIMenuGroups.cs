/*
 * Shows the level groups one at a time, with previous and next arrows. An unlocked group shows a
 * play button; a locked one shows a locked texture with its required star count. The screen also
 * shows the total stars, sound and music toggles, and leaderboard and achievement buttons. Awake
 * sets the MenuGroups state, computes the layout and unlocks level 1 of the first group. refresh
 * reloads the selected group, unlocks it when the total score is high enough, caches the flags
 * drawUI reads and sets the camera environment. Start and each group switch call refresh.
 */
using UnityEngine;
using System;

public sealed class UIMenuGroups : AbstractUI {

	public Texture m_TextureStar;
	public PushButtonStyle m_ButtonPlay;
	public PushButtonStyle m_ButtonLeaderboard;
	public PushButtonStyle m_ButtonAchievements;
	public ToggleButtonStyle m_ButtonSound;
	public ToggleButtonStyle m_ButtonMusic;
	public PushButtonStyle m_ButtonPrevious;
	public PushButtonStyle m_ButtonNext;
	public Texture m_TextureGroupLocked;

	/// <summary>
	/// Set only by refresh, and drawUI reads it without a null check, so refresh must run before
	/// the first draw.
	/// </summary>
	private LevelGroup m_GroupCurrent;
	private int m_RequiredStarsCount;
	
	/// <summary>
	/// Cached by refresh, so drawUI does not query GroupsManager every frame.
	/// </summary>
	private bool m_IsGroupUnlocked;
	private bool m_HasPrevious;
	private bool m_HasNext;

	private Rect m_RectanglePrevious;
	private Rect m_RectangleNext;
	private Rect m_RectangleGroupIcon;
	private Rect m_RectangleGroupText;
	private Rect m_RectangleStarsIcon;
	private Rect m_RectangleGroupName;
	private Rect m_RectangleGameName;
	private Rect m_RectangleSound;
	private Rect m_RectangleMusic;
	/// <summary>
	/// Built once in Awake from the total score; refresh does not rebuild it.
	/// </summary>
	private GUIContent m_ContentStars;
	private Rect m_RectangleLeaderboard;
	private Rect m_RectangleAchievements;

	private UIMenuGroups()
	{
	}

	private void Start()
	{
		refresh ();
	}

	protected override void refresh ()
	{
		m_GroupCurrent = PreferencesManager.Instance.getGroupSelected ();
		m_RequiredStarsCount = ScoreManager.Instance.getRequiredScore (m_GroupCurrent.getName ());
		
		Console.info ("Group selected: " + m_GroupCurrent.getName ()
		              + "; Required stars count: " + m_RequiredStarsCount
		              + "; Stars amount: " + ScoreManager.Instance.getTotalScore ());
		
		// Unlocks before the unlocked flag is read, so reaching the threshold shows the play
		// button on this same refresh. For example, 20 required and 25 total unlocks the group.
		if (ScoreManager.Instance.getTotalScore () >= m_RequiredStarsCount)
		{
			PreferencesManager.Instance.unlockGroup (m_GroupCurrent.getName ());
		}
		
		m_IsGroupUnlocked = GroupsManager.Instance.isGroupUnlocked(m_GroupCurrent.getName ());
		// Previous and next have no value at the ends of the group sequence, which hides the
		// matching arrow.
		m_HasPrevious = GroupsManager.Instance.getPreviousGroup (m_GroupCurrent.getName ()).HasValue;
		m_HasNext = GroupsManager.Instance.getNextGroup (m_GroupCurrent.getName ()).HasValue;
		
		CameraManager.Instance.setEnvironment (m_GroupCurrent.getEnvironment ());
	}

	private void Awake()
	{
		// Sets the MenuGroups state before any layout is computed.
		StatesManager.Instance.menuGroups ();
		
		// The arrows sit 20 px inside the left and right edges of the window rectangle and are
		// centered vertically.
		m_RectanglePrevious = new Rect (getRectangleWindow ().x + 20, 
		                                getRectangleWindow ().y + getRectangleWindow ().height / 2 - getButtonSize () / 2, 
		                                getButtonSize (), getButtonSize ());
		m_RectangleNext = new Rect (getRectangleWindow ().x + getRectangleWindow ().width - 20 - getButtonSize(), 
		                            getRectangleWindow ().y + getRectangleWindow ().height / 2 - getButtonSize () / 2, 
		                            getButtonSize (), getButtonSize ());
		m_RectangleGroupIcon = new Rect ((Screen.width - getIconSize ()) / 2,
		                                 (Screen.height - getIconSize ()) / 2,
		                                 getIconSize (), getIconSize ());
		// Same size as the icon but shifted down by 15% of its height, so a 200 px icon puts the
		// text 30 px lower.
		m_RectangleGroupText = new Rect (m_RectangleGroupIcon.x, 
		                                 m_RectangleGroupIcon.y + 0.15f * m_RectangleGroupIcon.height,
		                                 m_RectangleGroupIcon.width, m_RectangleGroupIcon.height);
		
		// A square box one title font size wide, centered horizontally, just below the group icon.
		m_RectangleGroupName = new Rect ((Screen.width - StylesManager.Instance.getStyleTitle ().fontSize) / 2f,
		                                 m_RectangleGroupIcon.max.y,
		                                 StylesManager.Instance.getStyleTitle ().fontSize,
		                                 StylesManager.Instance.getStyleTitle ().fontSize);
		m_RectangleGameName = new Rect ((Screen.width - StylesManager.Instance.getStyleTitle().fontSize) / 2f, 
		                                Screen.height * 0.1f,
		                                StylesManager.Instance.getStyleTitle().fontSize, StylesManager.Instance.getStyleTitle().fontSize);
		
		float scorePanelHeight = Screen.height * UIDefinitions.m_ScorePanelHeight;
		
		// The star counter is 1.5 times the panel height and sits 10 px from the top-right corner.
		// For example, with height 600 and panel 0.1, it is a 90 px box at x = width - 100.
		m_RectangleStarsIcon = new Rect (Screen.width - 1.5f*scorePanelHeight - 10, 10, 1.5f*scorePanelHeight, 1.5f*scorePanelHeight);
		
		// Sound goes in the top-left corner, with music one panel height and 10 px below it.
		m_RectangleSound = new Rect (10, 10, scorePanelHeight, scorePanelHeight);
		m_RectangleMusic = new Rect (10, scorePanelHeight + 20, scorePanelHeight, scorePanelHeight);
		
		// Leaderboard sits in the bottom-left corner, with Achievements 10 px to its right.
		m_RectangleLeaderboard = new  Rect(10, Screen.height-scorePanelHeight-10, scorePanelHeight, scorePanelHeight);
		m_RectangleAchievements = new Rect(m_RectangleLeaderboard.max.x + 10, Screen.height-scorePanelHeight-10, scorePanelHeight, scorePanelHeight);
		
		m_ContentStars = new GUIContent (ScoreManager.Instance.getTotalScore ().ToString (), m_TextureStar);
		
		// Runs on every Awake, so level 1 of the first group is always playable, even with empty
		// preferences.
		PreferencesManager.Instance.unlockLevel (Definitions.c_Groups[0].getName(), 1);
	}

	protected override void drawUI ()
	{
		drawText (m_RectangleGameName, "Sphere", StylesManager.Instance.getStyleHeader ());
		
		if (m_IsGroupUnlocked)
		{
			if (drawButton(m_RectangleGroupIcon, m_ButtonPlay))
			{
				StatesManager.Instance.menuLevels();
			}
		}
		else
		{
			GUI.DrawTexture(m_RectangleGroupIcon, m_TextureGroupLocked);
			GUI.Label (m_RectangleGroupText, 
			           ScoreManager.Instance.getRequiredScore(m_GroupCurrent.getName()).ToString(), 
			           StylesManager.Instance.getStyleStars());
		}
		
		if (m_HasPrevious)
		{
			if (drawButton (m_RectanglePrevious, m_ButtonPrevious))
			{
				previousGroup ();
			}
		}
		
		if (m_HasNext)
		{
			if (drawButton (m_RectangleNext, m_ButtonNext))
			{
				nextGroup ();
			}
		}
		
		drawText (m_RectangleGroupName, m_GroupCurrent.getName ().ToString (), StylesManager.Instance.getStyleTitle ());
		
		GUI.Label (m_RectangleStarsIcon, m_ContentStars, StylesManager.Instance.getStyleTitle ());
		
		// Each draw passes in the current preference and writes back the value drawToggledButton
		// returns.
		PreferencesManager.Instance.setSoundEnabled(drawToggledButton (m_RectangleSound, PreferencesManager.Instance.isSoundEnabled (), m_ButtonSound));
		PreferencesManager.Instance.setMusicEnabled(drawToggledButton(m_RectangleMusic, PreferencesManager.Instance.isMusicEnabled(), m_ButtonMusic));
		
		if (drawButton(m_RectangleLeaderboard, m_ButtonLeaderboard))
		{
			PlayServicesManager.Instance.showLeaderboard();
		}
		
		if (drawButton(m_RectangleAchievements, m_ButtonAchievements))
		{
			PlayServicesManager.Instance.showAchievements();
		}
	}

	private void nextGroup ()
	{
		// A missing next group leaves the selection unchanged; otherwise the new group is saved
		// first, so refresh reads it back.
		LevelGroupName? groupName = GroupsManager.Instance.getNextGroup (m_GroupCurrent.getName ());
		
		if (!groupName.HasValue)
		{
			return;
		}
		
		PreferencesManager.Instance.setGroupSelected (groupName.Value);
		
		refresh ();
	}

	private void previousGroup ()
	{
		LevelGroupName? groupName = GroupsManager.Instance.getPreviousGroup(m_GroupCurrent.getName());
		
		if (!groupName.HasValue)
		{
			return;
		}
		
		PreferencesManager.Instance.setGroupSelected (groupName.Value);
		
		refresh ();
	}

	protected override GameState getState ()
	{
		return GameState.MenuGroups;
	}

	/// <summary>
	/// The back action asks StatesManager to show a dialog instead of leaving the screen directly.
	/// </summary>
	protected override void quit ()
	{
		StatesManager.Instance.showDialog ();
	}

	protected override bool? isBackgroundBlured ()
	{
		return true;
	}
}
