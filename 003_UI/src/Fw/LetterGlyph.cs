namespace Fw
{
    using System;
    using System.Drawing;

    /// <summary>Draws one letter of a day or month name as a 5x7 dot matrix.</summary>
    internal sealed class LetterGlyph
    {
        private RectangleF bounds;
        private float dotSize;
        private Color onColor;
        private Color offColor;
        /// <summary>
        /// '\0' marks "nothing drawn yet". A later Set with '\0' compares equal and draws nothing.
        /// </summary>
        private char currentCharacter = '\0';

        // one entry per letter A..Z, 7 rows of 5 dots each (bit 4 = left column)
        private static readonly byte[,] Rows = new byte[26, 7]
        {
            { 14, 17, 17, 31, 17, 17, 17 }, { 30, 17, 17, 30, 17, 17, 30 }, { 14, 17, 16, 16, 16, 17, 14 },
            { 30, 17, 17, 17, 17, 17, 30 }, { 31, 16, 16, 30, 16, 16, 31 }, { 31, 16, 16, 30, 16, 16, 16 },
            { 14, 17, 16, 23, 17, 17, 15 }, { 17, 17, 17, 31, 17, 17, 17 }, { 14, 4, 4, 4, 4, 4, 14 },
            { 7, 2, 2, 2, 2, 18, 12 }, { 17, 18, 20, 24, 20, 18, 17 }, { 16, 16, 16, 16, 16, 16, 31 },
            { 17, 27, 21, 21, 17, 17, 17 }, { 17, 17, 25, 21, 19, 17, 17 }, { 14, 17, 17, 17, 17, 17, 14 },
            { 30, 17, 17, 30, 16, 16, 16 }, { 14, 17, 17, 17, 21, 18, 13 }, { 30, 17, 17, 30, 20, 18, 17 },
            { 15, 16, 16, 14, 1, 1, 30 }, { 31, 4, 4, 4, 4, 4, 4 }, { 17, 17, 17, 17, 17, 17, 14 },
            { 17, 17, 17, 17, 17, 10, 4 }, { 17, 17, 17, 21, 21, 21, 10 }, { 17, 17, 10, 4, 10, 17, 17 },
            { 17, 17, 10, 4, 4, 4, 4 }, { 31, 1, 2, 4, 8, 16, 31 }
        };

        /// <summary>Sets the rectangle, the dot size and the colors of the glyph.</summary>
        internal void Configure(RectangleF bounds, float dotSize, Color onColor, Color offColor)
        {
            this.bounds = bounds;
            this.dotSize = dotSize;
            this.onColor = onColor;
            this.offColor = offColor;
            this.CloseCache();
        }

        /// <summary>Forgets the last drawn letter, so that the next one is drawn again.</summary>
        internal void CloseCache()
        {
            this.currentCharacter = '\0';
        }

        /// <summary>Draws a letter (A-Z, case and accents ignored); other characters show all dots off.</summary>
        internal void Set(char character, Graphics graphics)
        {
            // FormD splits an accented letter into its base letter plus combining marks; taking
            // [0] keeps the base, so 'é' draws as 'E'.
            character = char.ToUpperInvariant(character.ToString().Normalize(System.Text.NormalizationForm.FormD)[0]);
            // Skips redrawing the same letter. After the surface is erased, CloseCache must be
            // called, or this letter stays blank.
            if (character == this.currentCharacter)
            {
                return;
            }

            this.currentCharacter = character;
            int letter = character >= 'A' && character <= 'Z' ? character - 'A' : -1;
            // 5 columns have 4 gaps and 7 rows have 6, so the last dot ends on the right or bottom
            // edge. Example: width 22, dot 2 gives step 5 and columns at 0, 5, 10, 15, 20.
            float stepX = (this.bounds.Width - this.dotSize) / 4f;
            float stepY = (this.bounds.Height - this.dotSize) / 6f;
            // Brushes come from a shared cache, so the lock is held for as long as they are used.
            lock (ProppFrexx.UI.Utils.GDICache.SyncRoot)
            {
                Brush offBrush = ProppFrexx.UI.Utils.GDICache.Instance.GetSolidBrush(this.offColor);
                Brush onBrush = ProppFrexx.UI.Utils.GDICache.Instance.GetSolidBrush(this.onColor);
                for (int row = 0; row < 7; row++)
                {
                    for (int col = 0; col < 5; col++)
                    {
                        // 16 >> col tests bit 4 for the left column down to bit 0 for the right
                        // one.
                        bool on = letter >= 0 && (Rows[letter, row] & (16 >> col)) != 0;
                        graphics.FillEllipse(on ? onBrush : offBrush, this.bounds.Left + col * stepX, this.bounds.Top + row * stepY, this.dotSize, this.dotSize);
                    }
                }
            }
        }

        /// <summary>Turns off all the dots.</summary>
        internal void Clear(Graphics graphics)
        {
            this.Set(' ', graphics);
        }
    }
}
