/*
 * Defines button skins whose textures are set as serialized fields. get() builds the GUIStyle on
 * its first call and has the subclass fill it through updateStyle. Push buttons use the normal and
 * active states, and toggle buttons also fill the on states used when the toggle is set.
 */
using UnityEngine;

[System.Serializable]
public abstract class AbstractButtonStyle
{
	#region Fields
	
	protected GUIStyle m_Style;
	
	#endregion

	#region Methods

	public GUIStyle get ()
	{
		// Built once, so later texture changes only show if updateStyle is called again.
		if (m_Style == null)
		{
			m_Style = new GUIStyle();

			updateStyle();
		}
		
		return m_Style;
	}

	/// <summary>
	/// Writes into m_Style, so it must only run after get() has created the style.
	/// </summary>
	public abstract void updateStyle ();
	
	#endregion
}

[System.Serializable]
public sealed class PushButtonStyle : AbstractButtonStyle
{
	#region Fields
	
	public Texture2D normalButton;
	public Texture2D pressedButton;
	
	#endregion
	
	#region Methods

	public override void updateStyle ()
	{
		m_Style.normal.background = normalButton;
		m_Style.active.background = pressedButton;
	}
	
	#endregion
}

[System.Serializable]
public sealed class ToggleButtonStyle : AbstractButtonStyle
{
	#region Fields
	
	public Texture2D onButton;
	public Texture2D offButton;
	public Texture2D onButtonPressed;
	public Texture2D offButtonPressed;
	
	#endregion
	
	#region Methods

	public override void updateStyle ()
	{
		m_Style.normal.background = offButton;
		m_Style.active.background = offButtonPressed;
		
		// GUI toggles draw the on states while their value is true.
		m_Style.onNormal.background = onButton;
		m_Style.onActive.background = onButtonPressed;
	}
	
	#endregion
}
