/*
 * Serializable colour stored as hue, saturation, lightness and alpha. It converts to and from
 * Unity Color through Utils, and the implicit operators let either type be used where the other is
 * expected.
 */
using UnityEngine;
namespace VELLETO
{
    [System.Serializable]
    public struct TUNNELColor
    {

        public float h;
        public float s;
        public float l;
        public float a;

        /// <summary>
        /// Alpha defaults to 1, which is fully opaque.
        /// </summary>
        public TUNNELColor(float h, float s, float l, float a = 1)
        {
            this.h = h;
            this.s = s;
            this.l = l;
            this.a = a;
        }
        public TUNNELColor(Color c)
        {
            var hsl = Utils.FromColor(c);
            this.h = hsl.h;
            this.s = hsl.s;
            this.l = hsl.l;
            this.a = hsl.a;
        }

        public static implicit operator TUNNELColor(Color src)
        {
            return Utils.FromColor(src);
        }

        public static implicit operator Color(TUNNELColor src)
        {
            return Utils.ToColor(src);
        }
    }
}
