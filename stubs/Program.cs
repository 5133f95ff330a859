// Stand-in for the Unity player's main loop and for the screen, keyboard, mouse and touch: loads
// the Menu scene and runs the commands of standard input, one a line, until `quit` or its end.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        start();
        string line;
        while (!PlayerLoop.isQuit && (line = System.Console.ReadLine()) != null)
        {
            string output = execute(line);
            if (output.Length > 0)
            {
                System.Console.Write(output);
            }
        }
    }

    /// <summary>
    /// Loads the Menu scene in the working directory and lets its first frame pass.
    /// </summary>
    public static void start()
    {
        PlayerLoop.start(SceneName.Menu.ToString());
        frames(1);
    }

    /// <summary>
    /// Runs one command and lets the frames it needs pass; returns what `screen` prints. A command
    /// whose words can't be read prints a line and does nothing.
    /// </summary>
    public static string execute(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return "";
        }
        try
        {
            switch (words[0])
            {
                case "frames":
                    frames(int.Parse(words[1]));
                    break;
                case "key":
                    key(words);
                    break;
                case "click":
                    click(words);
                    break;
                case "touch":
                    touch(words);
                    break;
                case "pinch":
                    pinch(number(words[1]), number(words[2]));
                    break;
                case "screen":
                    return screen();
                case "quit":
                    Application.Quit();
                    frames(1);
                    break;
                default:
                    PlayerLoop.write("Unknown command: " + line);
                    break;
            }
        }
        catch (Exception e) when (e is FormatException || e is OverflowException || e is ArgumentException || e is IndexOutOfRangeException)
        {
            PlayerLoop.write("Can't read command: " + line);
        }
        return "";
    }

    #region commands

    private static void frames(int count)
    {
        for (int i = 0; i < count && !PlayerLoop.isQuit; i++)
        {
            PlayerLoop.frame();
        }
    }

    /// <summary>
    /// Holds the keys for the frames, then lets them go one a frame, the last named first, so a
    /// modifier named first is still held when the key after it is released.
    /// </summary>
    private static void key(string[] words)
    {
        int count = words.Length > 2 ? int.Parse(words[2]) : 1;
        List<KeyCode> keys = new List<KeyCode>();
        foreach (string name in words[1].Split('+'))
        {
            string known = Array.Find(Enum.GetNames(typeof(KeyCode)), each => each.Equals(name, StringComparison.OrdinalIgnoreCase));
            if (known == null)
            {
                throw new ArgumentException("No key named " + name);
            }
            keys.Add((KeyCode)Enum.Parse(typeof(KeyCode), known));
        }
        Input.s_Keys = new HashSet<KeyCode>(keys);
        frames(count);
        for (int i = keys.Count - 1; i >= 0; i--)
        {
            Input.s_Keys.Remove(keys[i]);
            frames(1);
        }
    }

    /// <summary>
    /// Presses the mouse for a frame and releases it the next, at a point or at the centre of the
    /// control last drawn with that text or name; one more frame shows what the click did.
    /// </summary>
    private static void click(string[] words)
    {
        Vector2 point;
        float x;
        if (words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x))
        {
            point = new Vector2(x, number(words[2]));
        }
        else
        {
            string name = string.Join(" ", words, 1, words.Length - 1);
            Rect rectangle;
            if (!GUI.lastDrawn.TryGetValue(name, out rectangle))
            {
                PlayerLoop.write("No control drawn named " + name);
                return;
            }
            point = rectangle.center;
        }
        Input.s_Mouse = point;
        Input.s_IsMouseHeld = true;
        frames(1);
        Input.s_IsMouseHeld = false;
        frames(2);
    }

    /// <summary>
    /// One finger down at the first point, moved to the second if given, then lifted; one more
    /// frame shows what it did.
    /// </summary>
    private static void touch(string[] words)
    {
        Vector2 first = new Vector2(number(words[1]), number(words[2]));
        Vector2 last = words.Length > 4 ? new Vector2(number(words[3]), number(words[4])) : first;
        fingers(TouchPhase.Began, first);
        if (words.Length > 4)
        {
            fingers(TouchPhase.Moved, last);
        }
        fingers(TouchPhase.Ended, last);
        Input.s_Touches = new Touch[0];
        frames(1);
    }

    /// <summary>
    /// Two fingers about the screen's centre, from one distance apart to the other, then lifted;
    /// one more frame shows what they did.
    /// </summary>
    private static void pinch(float from, float to)
    {
        Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
        fingers(TouchPhase.Began, centre - new Vector2(from / 2, 0), centre + new Vector2(from / 2, 0));
        fingers(TouchPhase.Moved, centre - new Vector2(to / 2, 0), centre + new Vector2(to / 2, 0));
        fingers(TouchPhase.Ended, centre - new Vector2(to / 2, 0), centre + new Vector2(to / 2, 0));
        Input.s_Touches = new Touch[0];
        frames(1);
    }

    /// <summary>
    /// One frame of touches at GUI points, turned to Unity's bottom-left origin.
    /// </summary>
    private static void fingers(TouchPhase phase, params Vector2[] points)
    {
        Touch[] touches = new Touch[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            touches[i].fingerId = i;
            touches[i].phase = phase;
            touches[i].position = new Vector2(points[i].x, Screen.height - points[i].y);
        }
        Input.s_Touches = touches;
        frames(1);
    }

    private static string screen()
    {
        StringBuilder text = new StringBuilder();
        foreach (GUI.Control control in GUI.drawn)
        {
            text.AppendLine(control.ToString());
        }
        return text.ToString();
    }

    private static float number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    #endregion
}
