// Stand-in for UnityEngine's Color: RGBA in 0..1 and the named colours the game uses.
using System;

namespace UnityEngine
{
    public struct Color : IEquatable<Color>
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public Color(float r, float g, float b) : this(r, g, b, 1f)
        {
        }

        public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
        public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }

        // Unity compares colours within a small tolerance.
        public static bool operator ==(Color c, Color d)
        {
            float dr = c.r - d.r, dg = c.g - d.g, db = c.b - d.b, da = c.a - d.a;
            return dr * dr + dg * dg + db * db + da * da < 1e-10f;
        }

        public static bool operator !=(Color c, Color d) { return !(c == d); }

        public bool Equals(Color other) { return r.Equals(other.r) && g.Equals(other.g) && b.Equals(other.b) && a.Equals(other.a); }
        public override bool Equals(object other) { return other is Color c && Equals(c); }
        /// <summary>
        /// HashCode.Combine gives different values from Unity's colour hash and is seeded per
        /// process, so hash codes change between runs; equal colours still get equal codes.
        /// </summary>
        public override int GetHashCode() { return HashCode.Combine(r, g, b, a); }
        public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
    }

    // Stand-in for UnityEngine's ColorUtility: colours as HTML hex strings.
    public static class ColorUtility
    {
        public static string ToHtmlStringRGB(Color color)
        {
            return Hex(color.r) + Hex(color.g) + Hex(color.b);
        }

        public static string ToHtmlStringRGBA(Color color)
        {
            return Hex(color.r) + Hex(color.g) + Hex(color.b) + Hex(color.a);
        }

        static string Hex(float channel)
        {
            return ((int)Math.Round(Mathf.Clamp(channel, 0f, 1f) * 255f)).ToString("X2");
        }
    }
}
