/*
 * Shows a debug overlay during play: three text lines under the score panel with the player's
 * state, action and rigidbody isKinematic flag. It draws nothing outside debug builds or when
 * DataManager has no player.
 */
using UnityEngine;

public class UIPlayer : AbstractUI {

	private Rect m_RectanglePlayerState;
	private Rect m_RectanglePlayerAction;
	private Rect m_RectanglePlayerIsKinematic;

	private void Awake ()
	{
		// The lines start 10 px below the score panel and are 30 px apart and 15 px tall.
		float yPosition = Screen.height * UIDefinitions.m_ScorePanelHeight + 10;
		
		m_RectanglePlayerState = new Rect (10, yPosition, Screen.width - 20, 15);
		m_RectanglePlayerAction = new Rect (10, yPosition + 30, Screen.width - 20, 15);
		m_RectanglePlayerIsKinematic = new Rect (10, yPosition + 60, Screen.width - 20, 15);
	}

	protected override void drawUI ()
	{
		if (!Definitions.isDebug ())
		{
			return;
		}
		
		Player player = DataManager.Instance.getPlayer ();
		
		if (player == null)
		{
			return;
		}
		
		GameObject playerObject = player.gameObject;
		
		// Leading spaces pad each label to the length of "Is kinematic: ", so the values line up.
		drawText (m_RectanglePlayerState, "       State: " + player.getState().ToString(), StylesManager.Instance.getStyleDebug());
		drawText (m_RectanglePlayerAction, "      Action: " + player.getAction().ToString(), StylesManager.Instance.getStyleDebug());
		drawText (m_RectanglePlayerIsKinematic, "Is kinematic: " + playerObject.rigidbody.isKinematic.ToString(), StylesManager.Instance.getStyleDebug());
	}

	protected override GameState getState ()
	{
		return GameState.Playing;
	}

	protected override void refresh ()
	{
	}

	protected override void quit ()
	{
	}
}
