// Stand-in for HSBColor, the community colour helper the game's UI keeps colours in: a colour as hue,
// saturation, brightness and alpha (each 0..1). The game makes one from a Color and turns it back.
using System;
using UnityEngine;

public struct HSBColor
{
    public float h;
    public float s;
    public float b;
    public float a;

    public HSBColor(Color col)
    {
        float max = Math.Max(col.r, Math.Max(col.g, col.b));
        float min = Math.Min(col.r, Math.Min(col.g, col.b));
        float range = max - min;

        h = 0f;
        if (range > 0f)
        {
            if (max == col.r) h = (col.g - col.b) / range;
            else if (max == col.g) h = 2f + (col.b - col.r) / range;
            else h = 4f + (col.r - col.g) / range;
            h /= 6f;
            if (h < 0f) h += 1f;
        }
        s = max > 0f ? range / max : 0f;
        b = max;
        a = col.a;
    }

    public Color ToColor()
    {
        // The hue picks a sector of the colour wheel; within it one channel is full, one empty, one between.
        float sector = (h - (float)Math.Floor(h)) * 6f;
        int i = (int)sector % 6;
        float f = sector - (int)sector;
        float p = b * (1f - s);
        float q = b * (1f - s * f);
        float t = b * (1f - s * (1f - f));
        switch (i)
        {
            case 0: return new Color(b, t, p, a);
            case 1: return new Color(q, b, p, a);
            case 2: return new Color(p, b, t, a);
            case 3: return new Color(p, q, b, a);
            case 4: return new Color(t, p, b, a);
            default: return new Color(b, p, q, a);
        }
    }
}
