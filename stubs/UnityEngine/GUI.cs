// Stand-in for the Unity engine's immediate-mode GUI: nothing is drawn, but the controls take the input of the frame's OnGUI pass
// (the mouse and typed characters set through Player). Rects are GUI points, y from the top of the screen. A Button is true and a
// Toggle flips when the mouse button went down and up inside its rect; a TextField takes the keyboard on a mouse down inside its
// rect and then gets the typed characters ('\b' deletes one). The controls of the last pass are kept for the host (Player.GUIControls).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
    }

    public sealed class GUIStyle
    {
        public int fontSize { get; set; }
        public TextAnchor alignment { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public sealed class GUISkin
    {
        public GUIStyle label { get; set; } = new GUIStyle();
        public GUIStyle textField { get; set; } = new GUIStyle();
        public GUIStyle button { get; set; } = new GUIStyle();
    }

    public static class GUI
    {
        // Controls are told apart by their order in the pass, as Unity's control ids are.
        static int control, keyboardControl = -1;
        static Vector2 mouse, downAt = new Vector2(float.NaN, float.NaN);
        static bool down, up;
        internal static readonly List<string> drawn = new List<string>();

        public static GUISkin skin { get; set; } = new GUISkin();
        public static Color color { get; set; } = Color.white;
        public static void Label(Rect position, string text) { Draw("Label", position, text); }
        public static void Label(Rect position, string text, GUIStyle style) { Draw("Label", position, text); }

        public static bool Button(Rect position, string text)
        {
            Draw("Button", position, text);
            return Clicked(position);
        }

        public static bool Toggle(Rect position, bool value, string text)
        {
            if (Clicked(position)) value = !value;
            Draw("Toggle", position, value + " " + text);
            return value;
        }

        public static string TextField(Rect position, string text, int maxLength)
        {
            if (down && Contains(position, mouse)) keyboardControl = control;
            if (keyboardControl == control)
                foreach (char c in Input.typed)
                    if (c == '\b') { if (text.Length > 0) text = text.Substring(0, text.Length - 1); }
                    else if (text.Length < maxLength) text += c;
            Draw(keyboardControl == control ? "TextField*" : "TextField", position, text);
            return text;
        }

        static bool Clicked(Rect position) { return up && Contains(position, downAt) && Contains(position, mouse); }

        static bool Contains(Rect r, Vector2 p) { return p.x >= r.xMin && p.x < r.xMax && p.y >= r.yMin && p.y < r.yMax; }

        // One line per control, with the screen point of its centre as the host's mouse takes it (y from the bottom).
        static void Draw(string kind, Rect r, string text)
        {
            control++;
            drawn.Add(string.Format("{0} {1:F0},{2:F0} {3:F0}x{4:F0} at {5:F0} {6:F0}: {7}", kind, r.x, r.y, r.width, r.height, r.center.x, Screen.height - r.center.y, text.Replace("\n", " ")));
        }

        // Before each OnGUI pass: the mouse in GUI points and whether its button went down or up this frame.
        internal static void BeginPass()
        {
            control = 0;
            drawn.Clear();
            mouse = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
            down = Input.GetKeyDown(KeyCode.Mouse0);
            up = Input.GetKeyUp(KeyCode.Mouse0);
            if (down) downAt = mouse;
        }

        internal static void Reset()
        {
            keyboardControl = -1;
            downAt = new Vector2(float.NaN, float.NaN);
            drawn.Clear();
        }
    }
}
