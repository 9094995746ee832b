// Stand-in for Unity's immediate-mode GUI (UnityEngine): GUI, GUILayout, GUISkin, GUITexture. Nothing is drawn: the
// engine runs OnGUI once a frame, and each control of that pass stays as a child of a root object "OnGUI" (labels and
// fields show their text; a button is named after its text, a text field "TextField1", "TextField2" ... in drawing
// order), so the host's screen lists them and its click presses a button or gives a text field the keyboard focus.
// The keys of a frame type into the focused field (letters in lower case, digits, space; Backspace deletes).
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUISkin : Object
    {
    }

    public class GUITexture : Behaviour
    {
        public Rect pixelInset;
    }

    // One control of the last OnGUI pass.
    public class GUIControl : MonoBehaviour
    {
        public string text;
        internal bool pressed;

        void OnClick()
        {
            pressed = true;
            GUI.focused = this;
        }
    }

    public static class GUI
    {
        static GameObject root;
        static readonly List<GUIControl> controls = new List<GUIControl>();
        static int drawn, fields;
        internal static GUIControl focused;

        public static GUISkin skin { get; set; }

        internal static void BeginPass()
        {
            drawn = 0;
            fields = 0;
        }

        // Controls not drawn in this pass are hidden.
        internal static void EndPass()
        {
            for (int i = drawn; i < controls.Count; i++) controls[i].gameObject.SetActive(false);
        }

        static GUIControl Control(string name, string text)
        {
            if (root == null)
            {
                root = new GameObject("OnGUI");
                controls.Clear();
                focused = null;
            }
            if (drawn == controls.Count)
            {
                GameObject go = new GameObject(name);
                go.transform.SetParent(root.transform, false);
                controls.Add(go.AddComponent<GUIControl>());
            }
            GUIControl c = controls[drawn++];
            if (c.gameObject.name != name)
            {
                c.gameObject.name = name;
                c.pressed = false;
                if (focused == c) focused = null;
            }
            c.text = text;
            c.gameObject.SetActive(true);
            return c;
        }

        internal static bool Pressed(string text)
        {
            GUIControl c = Control(text, text);
            bool pressed = c.pressed;
            c.pressed = false;
            return pressed;
        }

        internal static string Field(string text, int maxLength)
        {
            GUIControl c = Control("TextField" + ++fields, text);
            if (focused != c) return text;
            foreach (KeyCode key in Input.typed)
            {
                if (key == KeyCode.Backspace && text.Length > 0) text = text.Substring(0, text.Length - 1);
                else if (text.Length < maxLength && key >= KeyCode.Alpha0 && key <= KeyCode.Alpha9) text += (char)('0' + (key - KeyCode.Alpha0));
                else if (text.Length < maxLength && (key == KeyCode.Space || (key >= KeyCode.A && key <= KeyCode.Z))) text += (char)key;
            }
            c.text = text;
            return text;
        }

        public static void Label(Rect position, string text) { Control("Label", text); }
        public static void Box(Rect position, string text) { Control("Box", text); }
        public static bool Button(Rect position, string text) => Pressed(text);
        public static string TextField(Rect position, string text) => Field(text, int.MaxValue);
        public static bool Toggle(Rect position, bool value, string text) => Pressed(text) ? !value : value;

        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount)
        {
            for (int i = 0; i < texts.Length; i++)
                if (Pressed(texts[i])) selected = i;
            return selected;
        }
    }

    public static class GUILayout
    {
        public static void Label(string text) { GUI.Label(default(Rect), text); }
        public static bool Button(string text) => GUI.Pressed(text);
        public static string TextField(string text) => GUI.Field(text, int.MaxValue);
        public static string TextField(string text, int maxLength) => GUI.Field(text, maxLength);

        public static void BeginHorizontal()
        {
        }

        public static void EndHorizontal()
        {
        }

        public static void BeginArea(Rect screenRect, string text)
        {
        }

        public static void EndArea()
        {
        }

        public static Vector2 BeginScrollView(Vector2 scrollPosition) => scrollPosition;

        public static void EndScrollView()
        {
        }
    }
}
