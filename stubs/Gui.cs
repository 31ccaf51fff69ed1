// Stand-in for the Unity engine (UnityEngine), kept plain: the immediate-mode GUI and GUITexture.
// Nothing is rendered: what OnGUI draws in a frame is kept in GUI.drawn for host/ to print, and a
// button is pressed in the frame where the host's tap lands inside it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class GUIStyle
    {
        public string name;
        public int fontSize;
    }

    public class GUISkin : Object
    {
        public GUIStyle button = new GUIStyle { name = "button" };
        public GUIStyle label = new GUIStyle { name = "label" };
    }

    public class GUITexture : Behaviour
    {
        public Texture texture;
        public Rect pixelInset;
        public bool HitTest(Vector3 screenPosition) => pixelInset.Contains(screenPosition);
        /// <summary>
        /// The camera argument is ignored and pixelInset alone is tested as screen pixels, whereas
        /// Unity's GUITexture adds the inset to the object's viewport position and tests with the
        /// given camera.
        /// </summary>
        public bool HitTest(Vector3 screenPosition, Camera camera) => HitTest(screenPosition);
    }

    public static class GUI
    {
        // One item drawn: its kind, its rect on screen from the top-left, text, and style or texture.
        public struct Item
        {
            public string kind, text, name;
            public Rect rect;
        }

        public static readonly List<Item> drawn = new List<Item>();
        public static Vector2? tap;
        public static Matrix4x4 matrix = Matrix4x4.identity;
        static GUISkin currentSkin;
        static readonly Stack<(Vector2 offset, Rect clip)> views = new Stack<(Vector2, Rect)>();

        public static GUISkin skin { get => currentSkin ??= new GUISkin { name = "default" }; set => currentSkin = value; }

        public static bool Button(Rect position, string text) => Button(position, text, skin.button);

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            var onScreen = Draw("Button", position, text, style.name);
            return tap is Vector2 t && onScreen.Contains(t) && (views.Count == 0 || views.Peek().clip.Contains(t));
        }

        public static void Label(Rect position, string text, GUIStyle style) => Draw("Label", position, text, style.name);
        public static void Box(Rect position, string text, GUIStyle style) => Draw("Box", position, text, style.name);
        public static void DrawTexture(Rect position, Texture image) => Draw("Texture", position, "", image?.name);

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
        {
            scrollPosition.x = Math.Clamp(scrollPosition.x, 0, Math.Max(0, viewRect.width - position.width));
            scrollPosition.y = Math.Clamp(scrollPosition.y, 0, Math.Max(0, viewRect.height - position.height));
            var outer = views.Count == 0 ? Vector2.zero : views.Peek().offset;
            views.Push((new Vector2(outer.x + position.x - scrollPosition.x, outer.y + position.y - scrollPosition.y), OnScreen(position, outer)));
            return scrollPosition;
        }

        public static void EndScrollView() => views.Pop();

        static Rect Draw(string kind, Rect position, string text, string name)
        {
            var rect = OnScreen(position, views.Count == 0 ? Vector2.zero : views.Peek().offset);
            var clip = views.Count == 0 ? rect : views.Peek().clip;
            if (rect.x < clip.x + clip.width && clip.x < rect.x + rect.width && rect.y < clip.y + clip.height && clip.y < rect.y + rect.height)
                drawn.Add(new Item { kind = kind, rect = rect, text = text, name = name });
            return rect;
        }

        static Rect OnScreen(Rect r, Vector2 offset)
        {
            var a = matrix.MultiplyPoint(new Vector3(r.x + offset.x, r.y + offset.y, 0));
            var b = matrix.MultiplyPoint(new Vector3(r.x + offset.x + r.width, r.y + offset.y + r.height, 0));
            return new Rect(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Abs(b.x - a.x), Math.Abs(b.y - a.y));
        }
    }
}
