/*
 * Shows DataManager's message as a toast. Only while the state is Toast, the timer counts down two
 * seconds of fixed time and then returns to the group menu. The back action skips the wait.
 */
using UnityEngine;

public sealed class UIToast : AbstractUI
{
	/// <summary>
	/// Toast duration in seconds.
	/// </summary>
	private const float c_Timer = 2f;

	private Rect m_RectangleText;
	private float m_Timer;

	private void Start ()
	{
		reset ();
		
		float height = UIDefinitions.m_ScorePanelHeight * Screen.height;
		
		m_RectangleText = new Rect (0, Screen.height / 3f, Screen.width, height);
	}

	protected override void drawUI ()
	{
		drawText (m_RectangleText, DataManager.Instance.getMessage(), StylesManager.Instance.getStyleTitle ());
	}
	
	private void FixedUpdate ()
	{
		// The countdown pauses in any other state, so time spent elsewhere does not shorten the
		// toast.
		if (!StatesManager.Instance.isState(getState()))
		{
			return;
		}
		
		m_Timer -= Time.fixedDeltaTime;
		
		if (m_Timer <= 0)
		{
			// Resets before leaving, so the next toast gets its full two seconds.
			reset();
			
			StatesManager.Instance.menuGroups();
		}
	}
	
	private void reset ()
	{
		m_Timer = c_Timer;
	}

	protected override GameState getState ()
	{
		return GameState.Toast;
	}

	protected override void quit ()
	{
		// The back action also resets the timer, for the same reason.
		reset();
		StatesManager.Instance.menuGroups();
	}

	protected override bool? isBackgroundBlured ()
	{
		return true;
	}
	
	protected override void refresh ()
	{
	}
}
