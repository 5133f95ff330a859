/*
 * Shows a 3x3 grid of level buttons for the selected group. Unlocked levels show their saved star
 * count underneath and start the level when clicked; locked ones use the locked style and show no
 * stars. A click stores the group and level in DataManager and loads the Game scene
 * asynchronously, calling StatesManager.loading each frame until it finishes. The back button and
 * the back action return to the group menu.
 */
using UnityEngine;
using System.Collections;

public sealed class UIMenuLevels : AbstractUI
{
	public PushButtonStyle[] m_TextureLevels;
	public PushButtonStyle m_BackButton;
	public PushButtonStyle m_TextureLevelLocked;
	public Texture m_TextureStar;

	private Rect m_BackButtonRect;
	private Rect m_RectangleGroupName;

	private void Awake ()
	{
		// Same unlock as the group menu, so the first level of the first group is open even if
		// this screen wakes first.
		PreferencesManager.Instance.unlockLevel (Definitions.c_Groups[0].getName(), 1);
		
		
		// The back button is 3/4 of a normal button, centered in the space below the grid. For
		// example, with height 600 and button 100: buttonSize 75, gridSize 525, margin
		// (600-525-75)/2 = 0, so it sits at y = 525.
		float buttonSize = getButtonSize () * 0.75f;
		float gridSize = 0.75f * Screen.height + getButtonSize () * 0.75f;
		float margin = (Screen.height - gridSize - buttonSize) * 0.5f;
		
		// Centers the group name in the top quarter, above the first row. For example, with height
		// 600, button 100 and font 40: y = (150-140)/2 = 5.
		m_RectangleGroupName = new Rect ((Screen.width - StylesManager.Instance.getStyleTitle ().fontSize) / 2f,
		                                 (0.25f * Screen.height - (getButtonSize () + StylesManager.Instance.getStyleTitle ().fontSize)) / 2,
		                                 StylesManager.Instance.getStyleTitle ().fontSize,
		                                 StylesManager.Instance.getStyleTitle ().fontSize);

		m_BackButtonRect = new Rect ((Screen.width - buttonSize) / 2, Screen.height - buttonSize - margin, buttonSize, buttonSize);
	}

	protected override void refresh ()
	{
	}

	protected override void drawUI ()
	{
		drawText (m_RectangleGroupName,
		          PreferencesManager.Instance.getGroupSelected ().getName ().ToString (),
		          StylesManager.Instance.getStyleTitle ());
		
		// Rows and columns run from 1 to 3, which gives level IDs 1 through 9.
		for (int row = 1; row <= 3; row++)
		{
			for (int column = 1; column <= 3; column++)
			{
				drawButton (row, column);
			}
		}
		
		if (this.drawButton (m_BackButtonRect, m_BackButton))
		{
			quit ();
		}
	}

	private void drawButton (int row, int column)
	{
		// Numbers the levels row by row, so row 2, column 3 is level 6.
		int levelID = 3 * (row - 1) + column;
		
		// Centers each button where the quarter lines of the screen cross, so column 2 of 3 sits
		// at mid-width.
		Vector2 rectanglePosition = new Vector2 (column / 4f * Screen.width - getButtonSize () / 2, 
		                                         row / 4f * Screen.height - getButtonSize () / 2);
		
		drawButton (levelID, rectanglePosition);
	}

	private void drawButton (int levelID, Vector2 position)
	{
		if (PreferencesManager.Instance.isLevelUnlocked(PreferencesManager.Instance.getGroupSelected().getName(), levelID))
		{
			// Indexes m_TextureLevels with levelID - 1, so the array needs at least 9 entries.
			if (drawButton(
				new Rect(position.x,
				         position.y, getButtonSize (), getButtonSize ()), 
				         PreferencesManager.Instance.getLevelScore (PreferencesManager.Instance.getGroupSelected ().getName(), levelID),
				         m_TextureLevels [levelID - 1]))
			{
				onLevelButtonClicked (levelID);
			}
		}
		else
		{
			// Locked levels draw no stars.
			drawButton(new Rect(position.x, position.y, getButtonSize (), getButtonSize ()), 0, m_TextureLevelLocked);
		}
	}

	private bool drawButton (Rect rectangle, int stars, PushButtonStyle background)
	{
		// Stars go just under the button's bottom edge, so drawing them first leaves them clear of
		// the button.
		for (int i = 1; i <= stars; i++)
		{
			drawStar (rectangle, i, stars);
		}
		
		return drawButton (rectangle, background);
	}

	private void drawStar (Rect rectangle, int star, int stars)
	{
		// Spaces the stars evenly across the button. For example, a width of 100 with 3 stars
		// gives a separation of 25 and centers at 25, 50 and 75, each star a quarter of a button
		// wide.
		float starSeparation = rectangle.width / (stars + 1);
		GUI.DrawTexture (new Rect (rectangle.x + star * starSeparation - getButtonSize () / 8,
		                           rectangle.y + rectangle.height,
		                           getButtonSize () / 4, getButtonSize () / 4 ), m_TextureStar);
	}

	private void onLevelButtonClicked (int levelID)
	{
		Console.info ("Starting level #" + levelID);
		
		DataManager.Instance.setLevel (PreferencesManager.Instance.getGroupSelected(), levelID);
		
		StartCoroutine (loadLevel ());
	}

	private IEnumerator loadLevel ()
	{
		AsyncOperation async = Application.LoadLevelAsync(SceneName.Game.ToString());
		
		// yield return null waits one frame, so loading is reported once per frame until the scene
		// is ready.
		while (!async.isDone)
		{
			StatesManager.Instance.loading ();
			yield return null;
		}
	}

	protected override GameState getState ()
	{
		return GameState.MenuLevels;
	}

	protected override void quit ()
	{
		StatesManager.Instance.menuGroups();
	}

	protected override bool? isBackgroundBlured ()
	{
		return true;
	}
}
