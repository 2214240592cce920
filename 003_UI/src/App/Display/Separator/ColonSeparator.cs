namespace App.Display.Separator
{
    using System.Drawing;

    /// <summary>Draws a colon made of two dots that can be turned ON and OFF.</summary>
    internal sealed class ColonSeparator
    {
        private float dotSize;
        internal RectangleF Bounds;
        private RectangleF[] dots;
        private Color onColor;
        private Color offColor;


        /// <summary>Initializes the separator.</summary>
        /// <param name="bounds">The rectangle the separator is drawn in.</param>
        /// <param name="dotSize">A float value specifying the dot size in pixels.</param>
        /// <param name="onColor">A Color used for lit dots.</param>
        /// <param name="offColor">A Color used for unlit dots.</param>
        internal void Configure(RectangleF bounds, float dotSize, Color onColor, Color offColor)
        {
            this.dots = new RectangleF[2];
            for (int i = 0; i < 2; i++)
            {
                this.dots[i] = new RectangleF(0.0f, 0.0f, dotSize, dotSize);
            }

            this.Bounds = bounds;
            this.dotSize = dotSize;
            this.onColor = onColor;
            this.offColor = offColor;
            // Must run last, since it reads Bounds and dotSize and writes into the new dots.
            this.PlaceDots();
        }

        /// <summary>Turns both dots on or off.</summary>
        /// <param name="lit">Whether the dots are lit.</param>
        /// <param name="graphics">The Graphics to draw on.</param>
        internal void DrawDots(bool lit, Graphics graphics)
        {
            // Before Configure, dots is null; the exception is swallowed and nothing is drawn.
            try
            {
                // Brushes come from the shared GDICache, so the lock is held while they are used.
                lock (ProppFrexx.UI.Utils.GDICache.SyncRoot)
                {
                    if (lit)
                    {
                        Brush onBrush = ProppFrexx.UI.Utils.GDICache.Instance.GetSolidBrush(this.onColor);
                        graphics.FillEllipse(onBrush, this.dots[0]);
                        graphics.FillEllipse(onBrush, this.dots[1]);
                    }
                    else
                    {
                        Brush offBrush = ProppFrexx.UI.Utils.GDICache.Instance.GetSolidBrush(this.offColor);
                        graphics.FillEllipse(offBrush, this.dots[0]);
                        graphics.FillEllipse(offBrush, this.dots[1]);
                    }
                }
            }
            catch 
            {
            }
        }

        private void PlaceDots()
        {
            // Dots sit 1.8 × 20% of dotSize either side of the horizontal middle, upper one right,
            // lower one left, so the colon slants. Example: Left 0, Width 20, Height 100, dotSize
            // 10 gives X 13.6 and 6.4, Y 30 and 65.
            float shift = this.dotSize * 0.2f;
            this.dots[0].X = this.Bounds.Left + (this.Bounds.Width / 2.0f) + (1.8f * shift);
            this.dots[1].X = this.Bounds.Left + (this.Bounds.Width / 2.0f) - (1.8f * shift);
            this.dots[0].Y = this.Bounds.Top + (this.Bounds.Height * 0.3f);
            this.dots[1].Y = (this.Bounds.Bottom - (this.Bounds.Height * 0.3f)) - (this.dotSize / 2.0f);
        }
    }
}
