/*
 * Keeps an in-memory log that is drawn as a scrollable overlay on the top half of the screen, and
 * also sends each message to the Unity debug log. The static error, warning and info methods add a
 * timestamped line to shared history. OnGUI draws that history only while the visibility flag is
 * set, and changeVisibility flips the flag only when Definitions.isDebug() is true. Start resets
 * the history, so anything logged before it runs is discarded.
 */
using UnityEngine;
using System;

public sealed class Console : Singleton<Console> {
    //---------------------------------------
    static bool s_IsVisible;
    static string s_History;
    //---------------------------------------
    Vector2 m_Scroll = Vector2.zero;
    //-------------------
    GUIStyle m_Style;
    Rect m_Size;
    Rect m_Area;
    //---------------------------------------
    private Console() {
    }
    //-------------------
    void Start () {
        s_IsVisible = false;
        s_History = string.Empty;
        var graph = new Texture2D(1, 1);
        graph.SetPixel(1, 1, new Color(0.3f, 0.9f, 0.3f, 0.5f));
        graph.Apply();
        m_Style                         = new GUIStyle();
        m_Style.alignment               = TextAnchor.UpperLeft;
        m_Style.normal.background       = graph; 
        
        // Sizes are read from the screen once at Start, so later resolution changes are not
        // followed.
        m_Size = new Rect(0, 0, Screen.width, Screen.height / 2);
        // The scrollable content is fixed at 5000 pixels tall, whatever the length of the history.
        m_Area = new Rect(0, 0, Screen.width, 5000);
    }
    //-------------------
    void OnGUI() {
        if (!s_IsVisible) {
            return;
        }
        GUI.depth = 0;
        GUI.BeginGroup(m_Size);
        // The scroll position is carried across frames in m_Scroll, so the view stays where the
        // user left it.
        m_Scroll = GUI.BeginScrollView(m_Size, m_Scroll, m_Area);
        GUI.Box(m_Area, s_History, m_Style);
        GUI.EndScrollView();
        GUI.EndGroup();
    }
    //---------------------------------------
    public static void changeVisibility() {
        if (!Definitions.isDebug()) {
            return;
        }
        s_IsVisible = !s_IsVisible;
    }
    //---------------------------------------
    static void write(string message) {
        // Each message is prepended, so the newest shows at the top; "[10:00:05]: b" would appear
        // above "[10:00:01]: a".
        s_History = "[" + DateTime.UtcNow.ToString("HH:mm:ss") + "]: " + message + "\n" + s_History;
    }
    //---------------------------------------
    public static void error(string message) {
        write(message);
        Debug.LogError(message);
    }
    //-------------------
    public static void warning(string message) {
        write(message);
        Debug.LogWarning(message);
    }
    //-------------------
    public static void info(string message) {
        write(message);
        Debug.Log(message);
    }
    //---------------------------------------
}
