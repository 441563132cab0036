using UnityEngine;

// A colour as hue, saturation, brightness and alpha, each from 0 to 1.
public struct HSBColor
{
	public float h;
	public float s;
	public float b;
	public float a;

	public HSBColor(Color a_colour)
	{
		float max = Mathf.Max(a_colour.r, Mathf.Max(a_colour.g, a_colour.b));
		float min = Mathf.Min(a_colour.r, Mathf.Min(a_colour.g, a_colour.b));
		float delta = max - min;

		h = 0.0f;
		if (delta > 0.0f)
		{
			if (max == a_colour.r)
			{
				h = (a_colour.g - a_colour.b) / delta;
			}
			else if (max == a_colour.g)
			{
				h = 2.0f + (a_colour.b - a_colour.r) / delta;
			}
			else
			{
				h = 4.0f + (a_colour.r - a_colour.g) / delta;
			}
			h = Mathf.Repeat(h / 6.0f, 1.0f);
		}
		s = max > 0.0f ? delta / max : 0.0f;
		b = max;
		a = a_colour.a;
	}

	public Color ToColor()
	{
		float sector = Mathf.Repeat(h, 1.0f) * 6.0f;
		int index = Mathf.FloorToInt(sector) % 6;
		float fraction = sector - Mathf.Floor(sector);
		float p = b * (1.0f - s);
		float q = b * (1.0f - s * fraction);
		float t = b * (1.0f - s * (1.0f - fraction));
		switch (index)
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
