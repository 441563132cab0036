// Stand-in for NGUI's rectangles and widgets (UIRect, UIWidget, UIBasicSprite, UISprite, UITexture, UILabel,
// UIDrawCall), its atlases and fonts (UIAtlas, UIFont, BMFont, BMGlyph) and NGUIText's colour encoding.
// Widgets keep what is set (text, colour, alpha, size, depth, sprite, material) and follow their anchors;
// nothing is drawn: no draw call, glyph or vertex is ever made. Rectangles are centred on their transform.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    // One edge's anchor: a point on the target's rectangle (relative 0..1) plus an offset in pixels.
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;

        public void Set(Transform a_target, float a_relative, float a_absolute)
        {
            target = a_target;
            relative = a_relative;
            absolute = Mathf.FloorToInt(a_absolute + 0.5f);
        }
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint();
    public AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint();

    public abstract float alpha { get; set; }

    // Set by the game's pool while the rectangle waits, unused, in a pool.
    public bool InPool { get; set; }

    // Anchors are read afresh on each update: there is no cache to clear.
    public void ClearAnchorCache() { }

    public void UpdateAnchors()
    {
        OnAnchor();
    }

    public void ResetAndUpdateAnchors()
    {
        ClearAnchorCache();
        UpdateAnchors();
    }

    protected virtual void OnAnchor() { }

    protected virtual void Update()
    {
        if (!InPool) OnAnchor();
    }

    // The coordinate (x or y) in this rectangle's parent space of the point the anchor names.
    protected float AnchorEdge(AnchorPoint a_anchor, bool a_horizontal)
    {
        UIWidget widget = a_anchor.target.GetComponent<UIWidget>();
        float extent = widget == null ? 0f : (a_horizontal ? widget.width : widget.height);
        float along = (a_anchor.relative - 0.5f) * extent;
        Vector3 world = a_anchor.target.TransformPoint(a_horizontal ? new Vector3(along, 0f, 0f) : new Vector3(0f, along, 0f));
        Vector3 local = transform.parent != null ? transform.parent.InverseTransformPoint(world) : world;
        return (a_horizontal ? local.x : local.y) + a_anchor.absolute;
    }

    protected static bool IsSet(AnchorPoint a_anchor)
    {
        return a_anchor != null && a_anchor.target != null;
    }
}

public class UIWidget : UIRect
{
    public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

    public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
    public int depth;

    [SerializeField] protected Color m_colour = Color.white;
    [SerializeField] protected int m_width = 100;
    [SerializeField] protected int m_height = 100;
    [SerializeField] protected Material m_material;

    public Color color { get { return m_colour; } set { m_colour = value; } }
    public override float alpha { get { return m_colour.a; } set { m_colour.a = value; } }
    public int width { get { return m_width; } set { m_width = value; } }
    public int height { get { return m_height; } set { m_height = value; } }

    public Vector2 size
    {
        get { return new Vector2(m_width, m_height); }
        set { m_width = Mathf.RoundToInt(value.x); m_height = Mathf.RoundToInt(value.y); }
    }

    public virtual Material material { get { return m_material; } set { m_material = value; } }

    // Nothing is drawn, so no widget is ever given a draw call.
    public UIDrawCall drawCall { get { return null; } }

    // Geometry is never built: there is nothing to rebuild.
    public void MarkAsChanged() { }

    // The stand-in's atlases and textures hold no pixel sizes: the widget keeps its size.
    public void MakePixelPerfect() { }

    // An edge anchored on both sides sets the size and the centre; on one side, the centre at the size kept.
    protected override void OnAnchor()
    {
        if (!IsSet(leftAnchor) && !IsSet(rightAnchor) && !IsSet(bottomAnchor) && !IsSet(topAnchor)) return;
        Vector3 pos = transform.localPosition;
        if (IsSet(leftAnchor) || IsSet(rightAnchor))
        {
            float left = IsSet(leftAnchor) ? AnchorEdge(leftAnchor, true) : AnchorEdge(rightAnchor, true) - m_width;
            float right = IsSet(rightAnchor) ? AnchorEdge(rightAnchor, true) : left + m_width;
            pos.x = (left + right) * 0.5f;
            m_width = Mathf.RoundToInt(right - left);
        }
        if (IsSet(bottomAnchor) || IsSet(topAnchor))
        {
            float bottom = IsSet(bottomAnchor) ? AnchorEdge(bottomAnchor, false) : AnchorEdge(topAnchor, false) - m_height;
            float top = IsSet(topAnchor) ? AnchorEdge(topAnchor, false) : bottom + m_height;
            pos.y = (bottom + top) * 0.5f;
            m_height = Mathf.RoundToInt(top - bottom);
        }
        transform.localPosition = pos;
    }
}

public class UIBasicSprite : UIWidget
{
    public enum Flip { Nothing, Horizontally, Vertically, Both }

    public Flip flip = Flip.Nothing;
    public bool applyGradient;
    public Color gradientTop = Color.white;
    public Color gradientBottom = Color.white;

    [SerializeField] float m_fillAmount = 1f;

    public float fillAmount { get { return m_fillAmount; } set { m_fillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
    public UIAtlas atlas;
    public string spriteName;
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
}

public class UILabel : UIWidget
{
    // NGUI's markup: colours ([rrggbb], [rrggbbaa], [-]), styles ([b] [i] [u] [s] [sub] [sup] [url=..] and their
    // closings) and the game's colour-scheme tags ([c][key] .. [/c]).
    static readonly Regex Markup = new Regex(@"\[c\]\[[^\]]*\]|\[(?:-|/?(?:b|i|u|s|c|sub|sup|url)|url=[^\]]*|[0-9a-fA-F]{6}(?:[0-9a-fA-F]{2})?)\]");

    public UIFont bitmapFont;
    public int fontSize = 16;
    public int spacingY;

    [SerializeField] string m_text = "";

    public string text { get { return m_text; } set { m_text = value ?? ""; } }

    // Lines are never wrapped, as no glyph is measured: the processed text is the text.
    public string processedText { get { return m_text; } }

    public string VisibleText { get { return StripInvisibleStrings(processedText); } }

    public static string StripInvisibleStrings(string a_text)
    {
        return string.IsNullOrEmpty(a_text) ? a_text : Markup.Replace(a_text, "");
    }

    // Two vertices per visible character once glyphs are laid out; the stand-in lays out none.
    public List<Vector3> GetStringVerts()
    {
        return new List<Vector3>();
    }

    // With no glyphs laid out, every character stands at the label's origin.
    public Vector3 GetSubstringLocalPos(int a_start, int a_end, List<Vector3> a_verts = null)
    {
        return Vector3.zero;
    }
}

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping { None, TextureMask, SoftClip, ConstrainButDontClip }

    public Material dynamicMaterial;
    public int renderQueue;
}

public class UIAtlas : MonoBehaviour
{
    public UIAtlas replacement;
}

public class UIFont : MonoBehaviour
{
    public UIFont replacement;
    public Material material;
    public BMFont bmFont = new BMFont();
}

public class BMFont
{
    // The stand-in's fonts hold no glyphs.
    public BMGlyph GetGlyph(int a_char)
    {
        return null;
    }
}

public class BMGlyph
{
}

public static class NGUIText
{
    public static string EncodeColor(Color a_colour)
    {
        Color32 c = a_colour;
        return c.r.ToString("X2") + c.g.ToString("X2") + c.b.ToString("X2");
    }
}
