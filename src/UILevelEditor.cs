/*
 * Provides the level editor toolbar. Awake switches to the edit state, lays out four small buttons
 * in a row under two drop-down lists, and fills the lists with the group names from
 * Definitions.c_Groups and the level numbers 1 to 9. The two selected indices together form the
 * level name used by both load and save. Load rebuilds the scene for the chosen level and then
 * removes trigger objects. Play saves the level first, then loads the Game scene asynchronously.
 */
using UnityEngine;
using System.Collections;

public sealed class UILevelEditor : AbstractUI
{
    private Rect m_RectangleButtonNew;
    private Rect m_RectangleButtonLoad;
    private Rect m_RectangleButtonSave;
    private Rect m_RectangleButtonPlay;
    private Rect m_RectanglePopupGroup;
    private Rect m_RectanglePopupLevel;
    public PushButtonStyle m_ButtonNew;
    public PushButtonStyle m_ButtonLoad;
    public PushButtonStyle m_ButtonSave;
    public PushButtonStyle m_ButtonPlay;
    private string[] m_Groups;
    private string[] m_Levels;
    private bool m_ListGroupVisibility;
    private int m_ListGroupSelectedID;
    private bool m_ListLevelVisibility;
    private int m_ListLevelSelectedID;

    private UILevelEditor()
    {
    }

    private void Awake()
    {
        Singleton<StatesManager>.Instance.edit();

        // The buttons are half the button size, and each one starts 10 px after the previous
        // rectangle's right edge (max.x).
        m_RectangleButtonNew = new Rect(10f, 40f, getButtonSize() / 2, getButtonSize() / 2);
        m_RectangleButtonLoad = new Rect(10f + m_RectangleButtonNew.max.x, 40f, getButtonSize() / 2, getButtonSize() / 2);
        m_RectangleButtonSave = new Rect(10f + m_RectangleButtonLoad.max.x, 40f, getButtonSize() / 2, getButtonSize() / 2);
        m_RectangleButtonPlay = new Rect(10f + m_RectangleButtonSave.max.x, 40f, getButtonSize() / 2, getButtonSize() / 2);
        m_RectanglePopupGroup = new Rect(10f, 10f, getButtonSize() * 2, 20f);
        // The level list sits to the right of the group list and is only 30 px wide, enough for a
        // single digit.
        m_RectanglePopupLevel = new Rect(10f + m_RectanglePopupGroup.max.x, 10f, 30f, 20f);
        m_Groups = new string[Definitions.c_Groups.Length];
        
        for (int l_IndexGroup = 0; l_IndexGroup < Definitions.c_Groups.Length; l_IndexGroup++)
        {
            m_Groups[l_IndexGroup] = Definitions.c_Groups[l_IndexGroup].getName().ToString();
        }

        // The level list always offers exactly nine entries, labelled "1" to "9".
        m_Levels = new string[9];
        
        for (int l_IndexLevel = 0; l_IndexLevel < 9; l_IndexLevel++)
        {
            m_Levels[l_IndexLevel] = (l_IndexLevel + 1).ToString();
        }
    }

    protected override void refresh()
    {
    }

    protected override void drawUI()
    {
        if (drawButton(m_RectangleButtonNew, m_ButtonNew))
        {
            levelNew();
        }
        if (drawButton(m_RectangleButtonLoad, m_ButtonLoad))
        {
            levelLoad();
        }
        if (drawButton(m_RectangleButtonSave, m_ButtonSave))
        {
            levelSave();
        }
        if (drawButton(m_RectangleButtonPlay, m_ButtonPlay))
        {
            levelPlay();
        }
        
        // Visibility and selection are passed by ref so each list keeps its open state and chosen
        // index across GUI passes.
        UI.List(m_RectanglePopupGroup, ref m_ListGroupVisibility, ref m_ListGroupSelectedID, m_Groups, null);
        UI.List(m_RectanglePopupLevel, ref m_ListLevelVisibility, ref m_ListLevelSelectedID, m_Levels, null);
    }

    private string getSelectedLevelName()
    {
        // The name joins the group name and the level label. For example, the group "Training"
        // with the third level selected gives "Training3".
        return m_Groups[m_ListGroupSelectedID] + m_Levels[m_ListLevelSelectedID];
    }

    private void levelNew()
    {
        // New only resets both selections to their first entries before calling
        // WhenItemFelt.destroy; it does not load anything.
        m_ListGroupSelectedID = 0;
        m_ListLevelSelectedID = 0;

        WhenItemFelt.destroy();
    }

    private void levelLoad()
    {
        WhenItemFelt.destroy();
        // The list index is zero-based while levels are numbered from 1, hence the + 1.
        Singleton<DataManager>.Instance.setLevel(Singleton<GroupsManager>.Instance.getGroupByName(m_Groups[m_ListGroupSelectedID]), m_ListLevelSelectedID + 1);
        Singleton<LevelsManager>.Instance.load(getSelectedLevelName());
        Singleton<CameraManager>.Instance.setEnvironment(Singleton<DataManager>.Instance.getLevelGroup().getEnvironment());

        // The object tagged Root is moved to the center of the location's bound sphere.
        GameObject.FindGameObjectWithTag(Tags.Root.ToString()).transform.position = Singleton<DataManager>.Instance.getLocation().getBoundSphere().getPosition();

        GameObject l_PlayerGO = GameObject.FindGameObjectWithTag(Tags.Player.ToString());
        // The cursor is moved onto the player only when a player object is present.
        if (l_PlayerGO != null)
        {
            GameObject.FindGameObjectWithTag(Tags.Cursor.ToString()).transform.position = l_PlayerGO.transform.position;
        }

        // Every object tagged Trigger is destroyed once the level has loaded.
        GameObject[] l_TriggerObjects = GameObject.FindGameObjectsWithTag(Tags.Trigger.ToString());
        foreach (GameObject l_TriggerObject in l_TriggerObjects)
        {
            Destroy(l_TriggerObject);
        }
    }

    private void levelSave()
    {
        string l_LevelName = getSelectedLevelName();
        // The path is relative to the working directory and uses backslash separators.
        Singleton<ExportManager>.Instance.export("Assets\\Resources\\levels\\" + l_LevelName + ".txt");
    }

    private void levelPlay()
    {
        // The level is saved under the selected name before the scene switch, so the Game scene
        // can load the edited content.
        levelSave();
        Singleton<DataManager>.Instance.setLevel(Singleton<GroupsManager>.Instance.getGroupByName(m_Groups[m_ListGroupSelectedID]), m_ListLevelSelectedID + 1);
        StartCoroutine(loadLevel());
    }

    private IEnumerator loadLevel()
    {
        AsyncOperation l_Asynchronous = Application.LoadLevelAsync(SceneName.Game.ToString());

        // The loading state is set again each frame until the scene load reports done; the
        // coroutine yields once per frame.
        while (!l_Asynchronous.isDone)
        {
            Singleton<StatesManager>.Instance.loading();
            yield return null;
        }
    }

    protected override GameState getState()
    {
        return GameState.Edit;
    }

    protected override void quit()
    {
    }
}
