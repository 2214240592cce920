using System;
using System.Drawing;

namespace ProppFrexx.UI.Utils
{
    /// <summary>
    /// Represents an RGB to Hue Lightness Saturation Color converter. This class gives the user
    /// control to manipulate colors by adjusting different values.
    /// </summary>
    public sealed class HLSRGB
    {
        /// <summary>Contructs a new instance from a Color structure.</summary>
        public HLSRGB(Color color)
        {
            // Set the red, green, and blue values to be converted
            r = color.R;
            g = color.G;
            b = color.B;
            // Every RGB entry point ends by converting to HLS, so all six fields describe the same
            // colour. For a gray, hue and saturation come back as 0, and any earlier hue is lost.
            RGBtoHLS();
        }

        /// <summary>Contructs a new instance from a specific hue, luminance, and saturation.</summary>
        public HLSRGB(float hue, float luminance, float saturation)
        {
            h = hue;
            l = luminance;
            s = saturation;
            // These values are not range-checked here. ColorValue1 wraps a shifted hue by only one
            // turn, so the hue should lie within 0 to 360.
            HLStoRGB();
        }

        /// <summary>Contructs a new instance from a specific red, green, and blue values.</summary>
        public HLSRGB(byte red, byte green, byte blue)
        {
            r = red;
            g = green;
            b = blue;
            RGBtoHLS();
        }

        /// <summary>Contructs a new instance from an existing instance.</summary>
        public HLSRGB(HLSRGB hlsrgb)
        {
            // All six fields are copied as they stand, with no pass through either conversion.
            r = hlsrgb.Red;
            b = hlsrgb.Blue;
            g = hlsrgb.Green;
            l = hlsrgb.Luminance;
            h = hlsrgb.Hue;
            s = hlsrgb.Saturation;
        }

        /// <summary>Contructs a new instance with default values.</summary>
        public HLSRGB()
        {
        }

        /// <summary>
        /// r, g and b hold 0 to 255. h holds 0 to 360, and l and s hold 0 to 1. The conversions
        /// keep the two sets in step.
        /// </summary>
        private byte r;
        private byte g;
        private byte b;
        private float h;
        private float l;
        private float s;

        /// <summary>Gets or sets the Red value.</summary>
        /// <value>The red value ranges from 0 to 255</value>
        public byte Red
        {
            get
            {
                return r;
            }
            set
            {
                // Each channel setter converts again, so setting three channels one by one
                // converts three times. The Color setter converts once.
                r = value;
                RGBtoHLS();
            }
        }

        /// <summary>Gets or sets the Green value.</summary>
        /// <value>The green value ranges from 0 to 255</value>
        public byte Green
        {
            get
            {
                return g;
            }
            set
            {
                g = value;
                RGBtoHLS();
            }
        }

        /// <summary>Gets or sets the Blue value.</summary>
        /// <value>The blue value ranges from 0 to 255</value>
        public byte Blue
        {
            get
            {
                return b;
            }
            set
            {
                b = value;
                RGBtoHLS();
            }
        }

        /// <summary>Gets or sets the Luminance value.</summary>
        /// <value>The luminance value ranges from 0 to 1</value>
        public float Luminance
        {
            get
            {
                return l;
            }
            set
            {
                if (l < 0.0 || l > 1.0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                l = value;
                HLStoRGB();
            }
        }

        /// <summary>Gets or sets the Hue value.</summary>
        /// <value>The hue value ranges from 0 to 360</value>
        public float Hue
        {
            get
            {
                return h;
            }
            set
            {
                if (h < 0.0 || h > 360.0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                h = value;
                HLStoRGB();
            }
        }

        /// <summary>Gets or sets the Saturation value.</summary>
        /// <value>The saturation value ranges from 0 to 1</value>
        public float Saturation
        {
            get
            {
                return s;
            }
            set
            {
                if (s < 0.0 || s > 1.0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                s = value;
                HLStoRGB();
            }
        }

        /// <summary>Gets or sets the RGB color value.</summary>
        public Color Color
        {
            get
            {
                return Color.FromArgb(r, g, b);
            }
            set
            {
                r = value.R;
                g = value.G;
                b = value.B;
                RGBtoHLS();
            }
        }

        /// <summary>
        /// Causes the luminance value of a color, to approach towards 1, resulting in
        /// it appearing lightened.
        /// </summary>
        public void LightenColor(float lightenBy)
        {
            // The change is multiplicative. Black (luminance 0) stays black, and 0.5 lightened by
            // 0.2 gives 0.6. The result is capped at 1.
            l *= 1 + lightenBy;
            if (l > 1f)
                l = 1f;
            HLStoRGB();
        }

        /// <summary>
        /// Causes the luminance value of a color, to approach towards 0, resulting in
        /// it appearing dimmed.
        /// </summary>
        public void DarkenColor(float darkenBy)
        {
            // darkenBy is a factor, not an amount: 0.95 keeps 95% of the luminance and 0.22 keeps
            // 22%.
            l *= darkenBy;
            HLStoRGB();
        }

        /// <summary>
        /// Returns whichever is lighter: the back colour at 95% luminance or the fore colour at
        /// 22%. The result is always opaque, because the Color getter gives alpha 255.
        /// </summary>
        public static Color DimColor(Color backColor, Color foreColor)
        {
            // Only the named Transparent colour matches, because Color equality also compares the
            // name. Without this check it would come back as an opaque light colour.
            if (backColor == Color.Transparent)
            {
				return Color.Transparent;
            }

            HLSRGB backColorHLS = new HLSRGB(backColor);
            HLSRGB foreColorHLS = new HLSRGB(foreColor);
            backColorHLS.DarkenColor(0.95f);
            foreColorHLS.DarkenColor(0.22f);
            if (backColorHLS.Luminance > foreColorHLS.Luminance)
            {
                return backColorHLS.Color;
            }
            return foreColorHLS.Color;
        }

        /// <summary>Convert RGB to HLS.</summary>
        private void RGBtoHLS()
        {
            // delta and sum are floats, so the divisions below are not integer divisions.
            byte colorMin = Math.Min(r,Math.Min(g,b));
            byte colorMax = Math.Max(r,Math.Max(g,b));
            float delta = colorMax - colorMin;
            float sum = colorMax + colorMin;
            // For example, (255, 128, 0) gives delta 255 and sum 255, so l = 0.5 and s = 1. The
            // red branch then gives 60 * (6 + 1 - 0.498) = 390.1, which is folded to 30.1.
            l = sum / 510f;
            // A gray has delta 0. Returning here avoids dividing by it.
            if (colorMax == colorMin)
            {
                s = 0;
                h = 0;
                return;
            }
            float Rdelta = (colorMax - r) / delta;
            float Gdelta = (colorMax - g) / delta;
            float Bdelta = (colorMax - b) / delta;
            s = l <= 0.5f ? delta / sum : delta / (510f - sum);
            // These checks are not exclusive. When two channels tie for the maximum, the later
            // check wins, so (255, 255, 0) takes the green branch and gets hue 60.
            if (r == colorMax)
            {
                h = 60f * (6f + Bdelta - Gdelta);
            }
            if (g == colorMax)
            {
                h = 60f * (2f + Rdelta - Bdelta);
            }
            if (b == colorMax)
            {
                h = 60f * (4f + Gdelta - Rdelta);
            }
            // Only the red branch can pass 360 (it ranges from 300 to 420). A hue of exactly 360
            // is kept.
            if (h > 360.0)
			{
                h -= 360f;
            }
        }

        /// <summary>Convert HLS to RGB.</summary>
        private void HLStoRGB()
        {
            // achromatic
            if (s == 0.0)
            {
                // The cast truncates: luminance 0.5 gives 127, not 128.
                r = (byte)(l * 255f);
                g = r;
                b = r;
                return;
            }
            // chromatic
            float m1, m2;
            // m2 is the largest channel and m1 the smallest, on a 0 to 1 scale. For example, l =
            // 0.5 and s = 1 give m2 = 1 and m1 = 0.
            if (l <= 0.5f)
            {
                m2 = l + l * s;
            }
            else
            {
                m2 = l + s - l * s;
            }
            m1 = 2f * l - m2;

            // Red and blue sample the hue a third of a turn to either side, which gives an input
            // range of -120 to 480.
            r = ColorValue1(m1,m2,h + 120f);
            g = ColorValue1(m1,m2,h);
            b = ColorValue1(m1,m2,h - 120f);
        }

        private byte ColorValue1(float m1, float m2, float hue)
        {
            // Folds by one turn only, which covers the range that HLStoRGB passes in.
            if (hue > 360.0)
            {
                hue -= 360f;
            }
            else if (hue < 0.0)
            {
                hue += 360f;
            }
            // The curve is piecewise: a ramp up from m1 over 0 to 60, then m2 up to 180, a ramp
            // down to 240, and m1 from there to 360.
            if (hue < 60f)
            {
                m1 += (m2 - m1) * hue / 60f;
            }
            else if (hue < 180)
            {
                m1 = m2;
            }
            else if (hue < 240)
            {
                m1 += (m2 - m1) * (240f - hue) / 60f;
            }
            return (byte)(m1 * 255f);
        }
    }
}
