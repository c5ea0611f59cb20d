/*
 * Keeps the best score in PlayerPrefs and converts colours between RGB and HSL, with every
 * component in 0 to 1.
 */
using UnityEngine;

namespace VELLETO
{
    public static class Utils
    {
        /// <summary>
        /// The best score of all runs, kept in PlayerPrefs.
        /// </summary>
        public static int bestScore
        {
            // Reads 0 when no best score has been stored.
            get { return PlayerPrefs.GetInt("BestScore", 0); }
            set { PlayerPrefs.SetInt("BestScore", value); }
        }

        /// <summary>
        /// RGB to hue, saturation and lightness, each from 0 to 1.
        /// </summary>
        public static TUNNELColor FromColor(Color c)
        {
            float max = Mathf.Max(c.r, Mathf.Max(c.g, c.b));
            float min = Mathf.Min(c.r, Mathf.Min(c.g, c.b));
            float l = (max + min) / 2f;
            float d = max - min;
            float h = 0f, s = 0f;
            // Pure red (1,0,0): max 1, min 0, l 0.5, d 1, s = 1/(1+0) = 1, h = 0.
            if (d > 0f)
            {
                s = l > 0.5f ? d / (2f - max - min) : d / (max + min);
                // Adding 6 keeps the hue non-negative. Magenta (1,0,1) gives (0-1)/1 + 6 = 5,
                // which is 0.833 after the division by 6.
                if (max == c.r) h = (c.g - c.b) / d + (c.g < c.b ? 6f : 0f);
                else if (max == c.g) h = (c.b - c.r) / d + 2f;
                else h = (c.r - c.g) / d + 4f;
                h /= 6f;
            }
            return new TUNNELColor(h, s, l, c.a);
        }

        public static Color ToColor(TUNNELColor c)
        {
            if (c.s == 0f)
                return new Color(c.l, c.l, c.l, c.a);
            float q = c.l < 0.5f ? c.l * (1f + c.s) : c.l + c.s - c.l * c.s;
            float p = 2f * c.l - q;
            // Red, green and blue sample the hue a third apart, and Hue wraps t back into 0 to 1.
            // For h 0, s 1, l 0.5: q = 1 and p = 0, which gives back (1,0,0).
            return new Color(Hue(p, q, c.h + 1f / 3f), Hue(p, q, c.h), Hue(p, q, c.h - 1f / 3f), c.a);
        }

        static float Hue(float p, float q, float t)
        {
            if (t < 0f) t += 1f;
            if (t > 1f) t -= 1f;
            if (t < 1f / 6f) return p + (q - p) * 6f * t;
            if (t < 1f / 2f) return q;
            if (t < 2f / 3f) return p + (q - p) * (2f / 3f - t) * 6f;
            return p;
        }
    }
}
