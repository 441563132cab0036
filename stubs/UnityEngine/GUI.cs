// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUILayoutUtility, GUIUtility, GUIStyle, GUISkin, Event), the editor Gizmos and the
// UnityEngine.UI image. Nothing is drawn and no input reaches them: buttons are not pressed and every control
// hands back the value it was given; colours, matrices and style settings keep what is set.
namespace UnityEngine
{
    /// <summary>
    /// Only the GUI and Gizmos settings and the skin's styles keep state; the drawing, layout and
    /// scroll calls are empty, and each layout option is a new object with no value in it, unlike
    /// Unity's options, which carry their kind and size.
    /// </summary>
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

    public class RectOffset
    {
        public int left, right, top, bottom;
    }

    public class GUIContent
    {
        public string text;
        public GUIContent(string text) { this.text = text; }
    }

    public class GUIStyle
    {
        public string name = string.Empty;
        public TextAnchor alignment;
        public bool wordWrap;
        public RectOffset margin = new RectOffset();
        public RectOffset padding = new RectOffset();

        public GUIStyle() { }

        public GUIStyle(GUIStyle other)
        {
            name = other.name;
            alignment = other.alignment;
            wordWrap = other.wordWrap;
            margin = new RectOffset { left = other.margin.left, right = other.margin.right, top = other.margin.top, bottom = other.margin.bottom };
            padding = new RectOffset { left = other.padding.left, right = other.padding.right, top = other.padding.top, bottom = other.padding.bottom };
        }

        // No font is loaded, so text takes no room.
        public Vector2 CalcSize(GUIContent content) { return Vector2.zero; }

        public static implicit operator GUIStyle(string name) { return GUI.skin.GetStyle(name); }
    }

    // The styles by name; a name not seen before gets a new plain style.
    public class GUISkin
    {
        private readonly System.Collections.Generic.Dictionary<string, GUIStyle> m_styles = new System.Collections.Generic.Dictionary<string, GUIStyle>();
        public GUIStyle box { get { return GetStyle("box"); } }
        public GUIStyle label { get { return GetStyle("label"); } }

        /// <summary>
        /// A missing name is added as a new style and kept; Unity logs a warning and returns the
        /// skin's error style instead.
        /// </summary>
        public GUIStyle GetStyle(string name)
        {
            if (!m_styles.TryGetValue(name, out GUIStyle style)) { m_styles[name] = style = new GUIStyle { name = name }; }
            return style;
        }
    }

    public sealed class GUILayoutOption { }

    public enum EventType { KeyDown = 4, Repaint = 7 }

    // The GUI event being handled; null outside a GUI pass, and no GUI pass runs here.
    public class Event
    {
        public static Event current;
        public EventType type;
        public EventType rawType { get { return type; } }
    }

    public static class GUIUtility
    {
        // Turns what is drawn next by the angle (degrees) about the pivot.
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
            Vector3 pivot = new Vector3(pivotPoint.x, pivotPoint.y, 0f);
            GUI.matrix = Matrix4x4.TRS(pivot, Quaternion.Euler(0f, 0f, angle), Vector3.one)
                * Matrix4x4.TRS(-pivot, Quaternion.identity, Vector3.one) * GUI.matrix;
        }
    }

    // No layout is computed: the last control's rect is empty.
    public static class GUILayoutUtility
    {
        public static Rect GetLastRect() { return new Rect(0, 0, 0, 0); }
    }

    public static class GUI
    {
        public static GUISkin skin = new GUISkin();
        public static Color color = Color.white;
        public static Color backgroundColor = Color.white;
        public static bool enabled = true;
        public static Matrix4x4 matrix = Matrix4x4.identity;

        public static bool Button(Rect position, string text) { return false; }
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { }
    }

    public static class GUILayout
    {
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption(); }
        public static GUILayoutOption MaxWidth(float maxWidth) { return new GUILayoutOption(); }
        public static GUILayoutOption MinHeight(float minHeight) { return new GUILayoutOption(); }
        public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption(); }
        public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption(); }

        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
        public static void FlexibleSpace() { }
        public static void Space(float pixels) { }

        public static void Label(string text, params GUILayoutOption[] options) { }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
        public static bool Button(string text, params GUILayoutOption[] options) { return false; }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return false; }
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return value; }
        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return value; }
        public static string TextField(string text, params GUILayoutOption[] options) { return text; }
        public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options) { return selected; }
        public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options) { return selected; }
    }

    public static class Gizmos
    {
        public static Color color = Color.white;
        public static Matrix4x4 matrix = Matrix4x4.identity;

        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// This image has none of Unity's Image members, such as sprite, color or fillAmount, and no
    /// Graphic base class.
    /// </summary>
    public class Image : MonoBehaviour { }
}
