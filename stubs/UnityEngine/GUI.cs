// UnityEngine stand-in: the immediate-mode GUI and gizmos. Each element drawn in a frame is recorded (kind, screen
// rectangle with groups applied, text or [texture]); a pending click or typed text is handed to the matching control.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }

    public class GUISkin : Object { }

    public class GUIStyle { }

    public class GUIContent
    {
        public string text, tooltip;

        public GUIContent(string text, string tooltip)
        {
            this.text = text;
            this.tooltip = tooltip;
        }
    }

    public static class GUI
    {
        public static GUISkin skin;
        public static string tooltip = "";
        public static readonly List<string> drawn = new List<string>();
        internal static readonly Stack<Rect> groups = new Stack<Rect>();
        internal static string click, typed;

        static string Text(object content) =>
            content is Texture t ? "[" + t.name + "]" : content is GUIContent c ? c.text : content?.ToString() ?? "";

        // Texts are matched with their white space folded, as one line.
        internal static string Fold(string text) => string.Join(" ", text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));

        static void Draw(string kind, Rect r, object content)
        {
            // Each open group shifts the rectangle by its corner, as in Unity, but nothing is
            // clipped to the group's bounds the way Unity clips it.
            foreach (var g in groups)
            {
                r.x += g.x;
                r.y += g.y;
            }
            drawn.Add(kind + " " + r + " \"" + Text(content).Replace("\n", "\\n") + "\"");
        }

        static bool Clicked(object content)
        {
            if (click == null || Fold(Text(content)) != click) return false;
            click = null;
            return true;
        }

        /// <summary>
        /// The style argument is ignored; only the kind, the rectangle and the text are recorded.
        /// </summary>
        public static void Label(Rect position, object content, GUIStyle style = null) => Draw("Label", position, content);
        public static void Box(Rect position, object content, GUIStyle style = null) => Draw("Box", position, content);
        public static void DrawTexture(Rect position, Texture image) => Draw("DrawTexture", position, image);

        public static bool Button(Rect position, string text, GUIStyle style = null)
        {
            Draw("Button", position, text);
            return Clicked(text);
        }

        public static int SelectionGrid(Rect position, int selected, object[] texts, int xCount)
        {
            for (int i = 0; i < texts.Length; i++)
                if (Clicked(texts[i])) selected = i;
            float w = position.width / xCount, h = position.height / Math.Max(1, (texts.Length + xCount - 1) / xCount);
            for (int i = 0; i < texts.Length; i++)
                Draw(i == selected ? "Selected" : "Grid", new Rect(position.x + i % xCount * w, position.y + i / xCount * h, w, h), texts[i]);
            return selected;
        }

        public static string TextField(Rect position, string text, int maxLength)
        {
            // Typed text replaces the whole field, cut to maxLength, whereas Unity's TextField
            // edits at the cursor.
            if (typed != null) text = typed.Length > maxLength ? typed.Substring(0, maxLength) : typed;
            typed = null;
            Draw("TextField", position, text);
            return text;
        }

        public static void BeginGroup(Rect position, GUIStyle style = null) => groups.Push(position);
        public static void EndGroup() => groups.Pop();
    }

    public static class Gizmos
    {
        public static Color color;
        public static readonly List<(Vector3 at, Vector3 ray, string icon)> drawn = new List<(Vector3, Vector3, string)>();
        public static void DrawRay(Vector3 from, Vector3 direction) => drawn.Add((from, direction, null));
        public static void DrawIcon(Vector3 center, string name) => drawn.Add((center, Vector3.zero, name));
    }
}
