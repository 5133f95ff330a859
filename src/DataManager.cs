/*
 * Holds references shared across the game for the current scene: location, player component,
 * camera, hider object, portal, selected object, a message and the play services screen. Awake
 * clears them through reset. The level selection is not stored here. It is forwarded to
 * PreferencesManager, so it outlives reset, and the level name is built from it as the group name
 * followed by the level ID.
 */
using UnityEngine;


public sealed class DataManager : Singleton<DataManager>
{
    private Location m_Location;

    private Player m_Player;
    private Camera m_Camera;
    /// <summary>
    /// Looked up by name each time setCamera runs, so set the camera only after the hider object
    /// exists.
    /// </summary>
    private GameObject m_Hider;

    private GameObject m_ObjectSelected;

    private string m_Message;

    private PlayServicesScreen m_PlayServicesScreen;

    private GameObject m_Portal;


	private DataManager() {}
	
	private void Awake()
	{
		reset();
	}
	
	
	public void setLocation(Location location)
	{
		m_Location = location;
	}


    public Location getLocation()
	{
		return m_Location;
	}


    public void setPlayer(GameObject player)
    {
        // The component is fetched by the type name equal to the Player tag text; the as-cast
        // yields null if that component is not a Player.
        m_Player = player.GetComponent(Tags.Player.ToString()) as Player;
    }


    public Player getPlayer()
    {
        return m_Player;
    }


    public void setPortal(GameObject portal)
    {
        m_Portal = portal;
    }


    public GameObject getPortal()
    {
        return m_Portal;
    }


    public void setCamera(Camera camera)
    {
        m_Camera = camera;
        // Find matches the object's name, not its tag, and returns null when no active object has
        // that name.
        m_Hider = GameObject.Find(Tags.Hider.ToString());
    }


    public Camera getCamera()
    {
        return m_Camera;
    }


    public GameObject getHider()
    {
        return m_Hider;
    }


    public void setLevel(LevelGroup levelGroup, int levelID)
    {
        PreferencesManager.Instance.setGroupSelected(levelGroup.getName());
        PreferencesManager.Instance.setLevelSelected(levelID);
    }


    public LevelGroup getLevelGroup()
    {
        return PreferencesManager.Instance.getGroupSelected();
    }


    public int getLevelID()
    {
        return PreferencesManager.Instance.getLevelSelected();
    }


    public string getLevelName()
    {
        // A group named "A" with level 3 gives "A3".
        return getLevelGroup().getName() + getLevelID().ToString();
    }


    public void setObjectSelected(GameObject obj)
    {
        m_ObjectSelected = obj;
    }


    public GameObject getObjectSelected()
    {
        return m_ObjectSelected;
    }


    public void setMessage(string message)
    {
        m_Message = message;
    }


    public string getMessage()
    {
        return m_Message;
    }


    public void setPlayServicesScreen(PlayServicesScreen playServicesScreen)
    {
        m_PlayServicesScreen = playServicesScreen;
    }


    public PlayServicesScreen getPlayServicesScreen()
    {
        return m_PlayServicesScreen;
    }


    public void reset()
    {
        // Only the fields held here are cleared; the selected group and level in
        // PreferencesManager remain.
        m_PlayServicesScreen = PlayServicesScreen.Nothing;
		m_ObjectSelected = null;
		m_Location = null;
        m_Message = null;
        m_Portal = null;
        m_Camera = null;
        m_Player = null;
        m_Hider = null;
    }
}
