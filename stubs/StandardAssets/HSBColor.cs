// Stand-in for the Unity wiki HSBColor: a colour as hue, saturation, brightness and alpha; brightness above 1 saturates each channel at 1.
using System;
using UnityEngine;

public struct HSBColor
{
    public float h, s, b, a;

    public HSBColor(float h, float s, float b, float a = 1f)
    {
        this.h = h;
        this.s = s;
        this.b = b;
        this.a = a;
    }

    public HSBColor(Color color)
    {
        this = FromColor(color);
    }

    public static HSBColor FromColor(Color c)
    {
        float max = Math.Max(c.r, Math.Max(c.g, c.b)), d = max - Math.Min(c.r, Math.Min(c.g, c.b)), hue = 0;
        if (d > 0)
        {
            hue = max == c.r ? (c.g - c.b) / d : max == c.g ? (c.b - c.r) / d + 2 : (c.r - c.g) / d + 4;
            hue = hue < 0 ? hue / 6 + 1 : hue / 6;
        }
        return new HSBColor(hue, max > 0 ? d / max : 0, max, c.a);
    }

    public Color ToColor() => ToColor(this);

    public static Color ToColor(HSBColor c)
    {
        float h6 = (c.h - (float)Math.Floor(c.h)) * 6;
        return new Color(Channel(5, h6, c), Channel(3, h6, c), Channel(1, h6, c), c.a);
    }

    static float Channel(float n, float h6, HSBColor c)
    {
        float k = (n + h6) % 6;
        float v = c.b - c.b * c.s * Math.Max(0, Math.Min(1, Math.Min(k, 4 - k)));
        return Math.Max(0, Math.Min(1, v));
    }
}
