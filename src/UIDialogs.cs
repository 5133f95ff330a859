/*
 * Defines the dialog screens. Each dialog reports the Dialog state, always asks for a blurred
 * background and supplies a message. The confirmation base draws the message with OK and Cancel
 * buttons and sends quit to onCancel and ok to onOK. The information base draws a title, a message
 * and a single OK button, and sends both quit and ok to onOK. The quit dialog exits the
 * application or goes back to the group menu, and the hint dialog shows DataManager's message and
 * resumes play.
 */
using UnityEngine;

public abstract class AbstractDialog : AbstractUI
{
	protected override void refresh ()
	{
	}

	/// <summary>
	/// Sealed, so no dialog can turn the blur off or report a state other than Dialog.
	/// </summary>
	protected sealed override bool? isBackgroundBlured ()
	{
		return true;
	}

	protected sealed override GameState getState ()
	{
		return GameState.Dialog;
	}

	protected abstract string getMessage ();
}

public abstract class AbstractDialogConfirmation : AbstractDialog
{
	#region Fields

	public PushButtonStyle m_ButtonOK;
	public PushButtonStyle m_ButtonCancel;

	private Rect m_RectangleButtonOK;
	private Rect m_RectangleButtonCancel;
	private Rect m_RectangleMessage;
	
	#endregion
	
	#region Methods

	private void Start ()
	{
		// Puts OK at the quarter line and Cancel at the three-quarter line, both at 3/4 of the
		// height left after one button. For example, with height 600 and button size 100, y =
		// 500*3/4 = 375.
		m_RectangleButtonOK = new Rect (Screen.width / 4f - getButtonSize () / 2, (Screen.height - getButtonSize ()) * 3/ 4, getButtonSize (), getButtonSize ());
		m_RectangleButtonCancel = new Rect (Screen.width * 3/4f - getButtonSize () / 2, (Screen.height - getButtonSize ()) * 3 / 4, getButtonSize (), getButtonSize ());
		// A strip one title font size tall whose bottom edge is the screen's vertical middle.
		m_RectangleMessage = new Rect (0, Screen.height / 2f - StylesManager.Instance.getStyleTitle().fontSize,
		                               Screen.width, StylesManager.Instance.getStyleTitle().fontSize);
	}

	protected sealed override void drawUI ()
	{
		drawText (m_RectangleMessage, getMessage (), StylesManager.Instance.getStyleTitle ());
		
		if (drawButton(m_RectangleButtonOK, m_ButtonOK))
		{
			onOK ();
		}
		
		if (drawButton (m_RectangleButtonCancel, m_ButtonCancel))
		{
			onCancel ();
		}
	}
	
	/// <summary>
	/// The back action goes the same way as the Cancel button.
	/// </summary>
	protected override sealed void quit ()
	{
		onCancel ();
	}

	protected override sealed void ok ()
	{
		onOK ();
	}
	
	protected abstract void onOK ();
	
	protected abstract void onCancel ();
	
	#endregion
}

public sealed class DialogQuitConfirmation : AbstractDialogConfirmation
{
	protected override string getMessage ()
	{
		return "Are you sure you want to quit?";
	}

	protected override void onOK ()
	{
		Application.Quit ();
	}
	
	/// <summary>
	/// Cancelling returns to the group menu instead of closing the dialog in place.
	/// </summary>
	protected override void onCancel ()
	{
		StatesManager.Instance.menuGroups ();
	}
}

public abstract class AbstractDialogInformation : AbstractDialog
{
	#region Fields

	public PushButtonStyle m_ButtonOK;

	private Rect m_RectangleButtonOK;
	private Rect m_RectangleMessage;
	private Rect m_RectangleTitle;
	
	#endregion

	#region Methods

	private void Start ()
	{
		// The single OK button is centered horizontally, at the same height as in the confirmation
		// dialog.
		m_RectangleButtonOK = new Rect (Screen.width / 2f - getButtonSize () / 2, (Screen.height - getButtonSize ()) * 3/ 4, getButtonSize (), getButtonSize ());
		m_RectangleTitle = new Rect (0, Screen.height / 4f - StylesManager.Instance.getStyleTitle().fontSize,
		                             Screen.width, StylesManager.Instance.getStyleTitle().fontSize);
		// Message fills the space between title and OK button with 10 px gaps, 20 px in from each side.
		m_RectangleMessage = new Rect (20, m_RectangleTitle.max.y + 10,
		                               Screen.width - 40, m_RectangleButtonOK.min.y - m_RectangleTitle.max.y - 20);
	}

	protected sealed override void drawUI ()
	{
		drawText (m_RectangleTitle, getTitle (), StylesManager.Instance.getStyleTitle ());
		drawText (m_RectangleMessage, getMessage (), StylesManager.Instance.getStyleText ());

		if (drawButton(m_RectangleButtonOK, m_ButtonOK))
		{
			onOK ();
		}
	}

	/// <summary>
	/// An information dialog has no cancel, so the back action counts as OK.
	/// </summary>
	protected sealed override void quit ()
	{
		onOK ();
	}

	protected sealed override void ok ()
	{
		onOK ();
	}
	
	protected abstract void onOK ();
	
	protected abstract string getTitle ();
	
	#endregion
}

public sealed class DialogHint : AbstractDialogInformation
{
	#region Methods

	protected override string getMessage ()
	{
		// Reads the same DataManager message that UIToast shows.
		return DataManager.Instance.getMessage();
	}

	protected override string getTitle ()
	{
		return "Hint";
	}

	/// <summary>
	/// Closing the hint returns to play.
	/// </summary>
	protected override void onOK ()
	{
		StatesManager.Instance.play ();
	}
	
	#endregion
}
