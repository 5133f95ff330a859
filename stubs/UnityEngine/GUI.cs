// Stand-in for Unity's immediate-mode GUI, headless: each control drawn is recorded (kind, text or
// placeholder name, rectangle) for the start's `screen` and `click NAME` commands, and the buttons
// answer the frame's one event.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft,
        MiddleLeft,
        MiddleCenter
    }

    public enum ImagePosition
    {
        ImageAbove,
        ImageOnly,
        TextOnly
    }

    public enum FocusType
    {
        Passive
    }

    public enum EventType
    {
        MouseDown = 0,
        MouseUp = 1,
        Repaint = 7,
        Used = 12,
        Ignore = 11,
        mouseDown = 0,
        mouseUp = 1
    }

    public sealed class Event
    {
        public EventType type;
        public Vector2 mousePosition;

        public static Event current { get; internal set; }

        /// <summary>
        /// While a control holds the mouse (GUIUtility.hotControl), the others ignore mouse events.
        /// </summary>
        public EventType GetTypeForControl(int controlID)
        {
            bool isMouse = type == EventType.MouseDown || type == EventType.MouseUp;
            return isMouse && GUIUtility.hotControl != 0 && GUIUtility.hotControl != controlID ? EventType.Ignore : type;
        }

        public void Use()
        {
            type = EventType.Used;
        }
    }

    public static class GUIUtility
    {
        public static int hotControl;
        internal static int s_LastControlID;

        public static int GetControlID(int hint, FocusType focus)
        {
            // The hint and focus arguments are ignored, and ids simply count up from zero in each
            // pass. In Unity they take part in choosing the id.
            return ++s_LastControlID;
        }
    }

    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor;
    }

    public class RectOffset
    {
        public int left;
        public int right;
        public int top;
        public int bottom;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public ImagePosition imagePosition;
        public int fontSize;
        public Font font;
        public bool wordWrap;
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyleState hover = new GUIStyleState();
        public GUIStyleState active = new GUIStyleState();
        public GUIStyleState onNormal = new GUIStyleState();
        public GUIStyleState onHover = new GUIStyleState();
        public GUIStyleState onActive = new GUIStyleState();
        public RectOffset padding = new RectOffset();

        /// <summary>
        /// A built-in style by name, such as "button" or "box".
        /// </summary>
        public static implicit operator GUIStyle(string name)
        {
            // Every name gives a fresh default style, unlike Unity, which looks the name up in the
            // current skin.
            return new GUIStyle();
        }
    }

    public class GUIContent
    {
        public string text;
        public Texture image;

        public GUIContent(string text) : this(text, null)
        {
        }

        public GUIContent(string text, Texture image)
        {
            this.text = text;
            this.image = image;
        }
    }

    public static class GUI
    {
        /// <summary>
        /// One control as drawn: its kind, its text or placeholder name, and where on the screen.
        /// </summary>
        public sealed class Control
        {
            public string kind;
            public string name;
            public Rect rectangle;

            public override string ToString()
            {
                return kind + " \"" + name.Replace("\n", "\\n") + "\" " + rectangle;
            }
        }

        private static List<Control> s_Drawing = new List<Control>();
        private static Vector2 s_Offset;
        private static readonly Stack<Vector2> s_Offsets = new Stack<Vector2>();

        /// <summary>
        /// What the last frame drew, in order, and each name's last rectangle.
        /// </summary>
        public static List<Control> drawn = new List<Control>();
        public static readonly Dictionary<string, Rect> lastDrawn = new Dictionary<string, Rect>();

        public static int depth;

        #region pass

        internal static void reset()
        {
            drawn.Clear();
            lastDrawn.Clear();
            GUIUtility.hotControl = 0;
        }

        /// <summary>
        /// The frame's event: a mouse press, a release, or a plain repaint.
        /// </summary>
        internal static void beginPass()
        {
            Event current = new Event();
            current.mousePosition = Input.guiMousePosition;
            current.type = Input.GetMouseButtonDown(0) ? EventType.MouseDown : (Input.GetMouseButtonUp(0) ? EventType.MouseUp : EventType.Repaint);
            Event.current = current;
            GUIUtility.s_LastControlID = 0;
            s_Drawing = new List<Control>();
            s_Offset = Vector2.zero;
            s_Offsets.Clear();
        }

        internal static void endPass()
        {
            drawn = s_Drawing;
        }

        private static Rect record(string kind, string name, Rect rectangle)
        {
            Rect placed = new Rect(rectangle.x + s_Offset.x, rectangle.y + s_Offset.y, rectangle.width, rectangle.height);
            Control control = new Control();
            control.kind = kind;
            control.name = name == null ? "" : name;
            control.rectangle = placed;
            s_Drawing.Add(control);
            lastDrawn[control.name] = placed;
            return placed;
        }

        private static string nameOf(string text, Texture image)
        {
            return string.IsNullOrEmpty(text) && image != null ? image.name : text;
        }

        /// <summary>
        /// True for a mouse release inside the rectangle while no other control holds the mouse;
        /// the event is used, so no control drawn after it answers too.
        /// </summary>
        private static bool isReleasedIn(Rect placed)
        {
            int id = GUIUtility.GetControlID(0, FocusType.Passive);
            // Unlike Unity's Button, a release inside counts even if the press began elsewhere,
            // because no control here takes GUIUtility.hotControl on a press.
            if (Event.current.GetTypeForControl(id) == EventType.MouseUp && placed.Contains(Input.guiMousePosition))
            {
                Event.current.Use();
                return true;
            }
            return false;
        }

        #endregion

        #region controls

        public static void Label(Rect position, string text, GUIStyle style)
        {
            record("Label", text, position);
        }

        public static void Label(Rect position, GUIContent content, GUIStyle style)
        {
            record("Label", content.image != null ? content.text + " " + content.image.name : content.text, position);
        }

        public static void Box(Rect position, string text, GUIStyle style)
        {
            record("Box", text, position);
        }

        public static void DrawTexture(Rect position, Texture image)
        {
            record("Texture", image == null ? "" : image.name, position);
        }

        public static bool Button(Rect position, string text)
        {
            return isReleasedIn(record("Button", text, position));
        }

        /// <summary>
        /// An image-only button is named after its style's background.
        /// </summary>
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            return isReleasedIn(record("Button", nameOf(text, style.normal.background), position));
        }

        /// <summary>
        /// True in every frame in which the mouse is held down inside it.
        /// </summary>
        public static bool RepeatButton(Rect position, Texture image, GUIStyle style)
        {
            return isHeldIn(record("RepeatButton", nameOf(null, image), position));
        }

        public static bool RepeatButton(Rect position, string text, GUIStyle style)
        {
            return isHeldIn(record("RepeatButton", nameOf(text, style.normal.background), position));
        }

        private static bool isHeldIn(Rect placed)
        {
            return Input.GetMouseButton(0) && placed.Contains(Input.guiMousePosition);
        }

        /// <summary>
        /// Named after the background its value shows; a release inside flips the value.
        /// </summary>
        public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
        {
            Texture2D background = value ? style.onNormal.background : style.normal.background;
            return isReleasedIn(record("Toggle", nameOf(text, background), position)) ? !value : value;
        }

        /// <summary>
        /// A release inside picks the cell under the mouse.
        /// </summary>
        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount, GUIStyle style)
        {
            int rows = (texts.Length + xCount - 1) / xCount;
            float width = position.width / xCount;
            float height = position.height / rows;
            for (int i = 0; i < texts.Length; i++)
            {
                record("SelectionGrid", texts[i], new Rect(position.x + i % xCount * width, position.y + i / xCount * height, width, height));
            }
            Rect placed = new Rect(position.x + s_Offset.x, position.y + s_Offset.y, position.width, position.height);
            Vector2 mouse = Input.guiMousePosition;
            if (Event.current.type != EventType.MouseUp || !placed.Contains(mouse))
            {
                return selected;
            }
            Event.current.Use();
            return (int)((mouse.y - placed.y) / height) * xCount + (int)((mouse.x - placed.x) / width);
        }

        #endregion

        #region groups

        public static void BeginGroup(Rect position)
        {
            s_Offsets.Push(s_Offset);
            s_Offset = new Vector2(s_Offset.x + position.x, s_Offset.y + position.y);
        }

        public static void EndGroup()
        {
            s_Offset = s_Offsets.Pop();
        }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
        {
            // viewRect is ignored and no scrollbars or clipping are drawn, so the scroll position
            // comes back unchanged. In Unity it is returned changed as the user scrolls.
            BeginGroup(new Rect(position.x - scrollPosition.x, position.y - scrollPosition.y, position.width, position.height));
            return scrollPosition;
        }

        public static void EndScrollView()
        {
            EndGroup();
        }

        #endregion
    }
}
