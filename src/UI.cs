/*
 * Draws a popup list with immediate-mode GUI: a label that, once pressed, shows a one-column
 * selection grid of the items' ToString text over the same spot. The public overloads fill in the
 * default button and box styles, and two of them take the label text from the selected item,
 * before calling the private List. The caller keeps isVisible and selectedItemID across frames
 * through ref parameters. The private List builds the shared list style on its first call, opens
 * the list on a mouse-down inside the label and closes it on the next mouse-up, when the callback
 * runs.
 */
using UnityEngine;

public sealed class UI
{
	#region Fields

	/// <summary>
	/// Takes no arguments, so a callback reads the chosen index from the caller's own
	/// selectedItemID.
	/// </summary>
	public delegate void OnItemSelected ();

	/// <summary>
	/// Shared default list style; it stays null until the first call to the private List runs init.
	/// </summary>
	private static GUIStyle c_Style;
	/// <summary>
	/// Hint given to GUIUtility.GetControlID so each popup list gets its own control ID.
	/// </summary>
	private static int c_Hash = "PopupList".GetHashCode ();
	
	#endregion

	#region Methods

	/// <summary>
	/// Gives the list white text, plain white hover and onHover backgrounds, and 4 px of padding on
	/// every side.
	/// </summary>
	private static void init ()
	{
		c_Style = new GUIStyle ();
		c_Style.normal.textColor = Color.white;

		Texture2D white = new Texture2D(2, 2);

		Color[] colorsArray = new Color[] {Color.white, Color.white, Color.white, Color.white};
		
		// SetPixels only changes the texture's CPU copy, and Apply uploads it so the texture draws
		// white.
		white.SetPixels (colorsArray);
		white.Apply ();
		
		c_Style.hover.background = white;
		c_Style.onHover.background = white;
		c_Style.padding.left = c_Style.padding.right = c_Style.padding.top = c_Style.padding.bottom = 4;
	}

	/// <summary>
	/// The label shows list[selectedItemID], so list must be non-empty and selectedItemID a valid
	/// index, or this throws before anything is drawn.
	/// </summary>
	public static bool List (Rect rectangle, ref bool isVisible, ref int selectedItemID, object[] list, OnItemSelected callBack)
	{
		return List (rectangle, ref isVisible, ref selectedItemID, new GUIContent (list[selectedItemID].ToString ()), list, "button", "box", c_Style, callBack);
	}

	public static bool List (Rect rectangle, ref bool isVisible, ref int selectedItemID, object[] list, GUIStyle listStyle, OnItemSelected callBack)
	{
		return List (rectangle, ref isVisible, ref selectedItemID, new GUIContent (list[selectedItemID].ToString ()), list, "button", "box", listStyle, callBack);
	}

	/// <summary>
	/// Uses the caller's label content instead of the selected item's text.
	/// </summary>
	public static bool List (Rect rectangle, ref bool isVisible, ref int selectedItemID, GUIContent buttonContent, object[] list, GUIStyle listStyle, OnItemSelected callBack)
	{
		return List (rectangle, ref isVisible, ref selectedItemID, buttonContent, list, "button", "box", listStyle, callBack);
	}

	/// <summary>
	/// Returns true only on the frame where a mouse-up ends an open list.
	/// </summary>
	private static bool List (Rect rectangle, ref bool isVisible, ref int selectedItemID, GUIContent buttonContent, object[] list, GUIStyle buttonStyle, GUIStyle boxStyle, GUIStyle listStyle, OnItemSelected callBack)
	{
		if (c_Style == null)
		{
			init ();
		}

		// Must run on every event, in the same call order, so the ID stays the same between layout
		// and repaint.
		int controlID = GUIUtility.GetControlID (c_Hash, FocusType.Passive);
		bool done = false;
		
		// GetTypeForControl hides mouse events from this control while another control holds
		// hotControl.
		switch (Event.current.GetTypeForControl (controlID))
		{
			case EventType.mouseDown:
				// Taking hotControl here routes the matching mouse-up back to this control.
				if (rectangle.Contains (Event.current.mousePosition))
				{
					GUIUtility.hotControl = controlID;
					
					isVisible = true;
				}
				break;

			case EventType.mouseUp:
				// Releasing hot control gives the following mouse events to the other controls again.
				GUIUtility.hotControl = 0;

				// Any mouse-up while the list is open finishes it: press the label, release over
				// an item, and the grid below has already stored that item.
				if (isVisible)
				{
					done = true;
				}

				break;
		}
		
		GUI.Label (rectangle, buttonContent, buttonStyle);
		
		if (isVisible)
		{
			string[] items = new string[list.Length];

			for (int i = 0; i < list.Length; i++)
			{	
				items [i] = list[i].ToString();
			}
			
			// Each item gets 20 px, so 5 items make a box 100 px tall that starts at the label's
			// top edge.
			Rect listRect = new Rect (rectangle.x, rectangle.y, rectangle.width, 20 * list.Length);
			
			GUI.Box(listRect, string.Empty, boxStyle);

		    // With one column, SelectionGrid returns the clicked row's index, or the current index
		    // when nothing is clicked.
		    selectedItemID = GUI.SelectionGrid(listRect, selectedItemID, items, 1, listStyle);
		}

		if (done)
		{
			isVisible = false;

			// The callback runs after the selection grid, so it sees the item just chosen.
			if (callBack != null)
			{
				callBack();
			}
		}

		return done;
	}

	#endregion
}
