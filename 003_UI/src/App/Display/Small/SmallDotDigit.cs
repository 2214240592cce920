/*
 * Draws one right-leaning seven-segment character as 21 filled circles, three per segment, on a
 * Graphics the caller passes in. Configure stores bounds, dot size and colours, then PlaceDots
 * pins each segment's two end dots to an edge and row of the bounds, and ArrangeDots pulls them
 * inward, adds a middle dot and leans the shape. DrawCharacter turns a character into a pattern
 * index for DrawDigit, which paints each segment lit or unlit from that pattern's bits; DrawBlank
 * paints all segments unlit. The last index and character drawn are remembered, so repeats paint
 * nothing until Reset.
 */
namespace App.Display.Small
{
    using System;
    using System.Drawing;

    /// <summary>Draws one seven-segment character made of three dots per segment.</summary>
    internal sealed class SmallDotDigit
    {
        /// <summary>
        /// Dot diameter, also the unit for the inward pull and lean offsets in ArrangeDots.
        /// </summary>
        private float dotSize;
        internal RectangleF Bounds;
        /// <summary>
        /// Segment n owns indexes n*3 to n*3+2: after ArrangeDots the first and last are the ends
        /// and n*3+1 sits halfway.
        /// </summary>
        private RectangleF[] dots;
        private Color onColor;
        private Color offColor;
        /// <summary>
        /// Scratch bit that DrawDigit tests for the segment it is painting.
        /// </summary>
        private int segmentMask;
        /// <summary>
        /// ~9 is -10, never a valid index, so the first DrawDigit after construction or Reset
        /// always paints.
        /// </summary>
        private int currentDigit;
        /// <summary>
        /// Compared before upper-casing, so 'b' after 'B' passes this check, and DrawDigit then
        /// skips the unchanged index.
        /// </summary>
        private char currentCharacter;
        /// <summary>
        /// Pattern indexes 0 to 35; bit n of an entry lights segment n.
        /// </summary>
        private static int[] SegmentPatterns;


        /// <summary>Initializes a new instance of the SmallDotDigit class.</summary>
        internal SmallDotDigit()
        {
            // dots stays null until Configure; draws before then paint nothing because the failed
            // access is caught.
            this.currentDigit = ~9;
            this.currentCharacter = '@';
        }

        /// <summary>Initializes the digit.</summary>
        /// <param name="bounds">The rectangle the digit is drawn in.</param>
        /// <param name="dotSize">A float value specifying the dot size in pixels.</param>
        /// <param name="onColor">A Color used for lit dots.</param>
        /// <param name="offColor">A Color used for unlit dots.</param>
        internal void Configure(RectangleF bounds, float dotSize, Color onColor, Color offColor)
        {
            // Dots start at the origin already sized; later steps change only X and Y.
            this.dots = new RectangleF[21];
            for (int i = 0; i < 21; i++)
            {
                this.dots[i] = new RectangleF(0.0f, 0.0f, dotSize, dotSize);
            }

            this.Bounds = bounds;
            this.dotSize = dotSize;
            this.onColor = onColor;
            this.offColor = offColor;
            // Forces a repaint on the next draw so new colours and positions appear even for an
            // unchanged value.
            this.Reset();
            // Needs Bounds and dotSize assigned first, since every position comes from them.
            this.PlaceDots();
        }

        /// <summary>Forgets the last drawn value, so that the next value is drawn again.</summary>
        internal void Reset()
        {
            // Both are cleared because each draw method checks only its own field.
            this.currentDigit = ~9;
            this.currentCharacter = '@';
        }

        /// <summary>Turns on some segments and turns off the others.</summary>
        /// <param name="digit">The index of the pattern that will be displayed (0 to 35).</param>
        /// <param name="graphics">The Graphics to draw on.</param>
        internal void DrawDigit(int digit, Graphics graphics)
        {
            // A repeated index paints nothing; call Reset after the surface is cleared so the
            // digit is painted again.
            if (digit == this.currentDigit)
            {
                return;
            }

            // Stored before painting, so an index outside 0 to 35 is remembered even though the
            // lookup below throws inside the try and draws nothing.
            this.currentDigit = digit;
            // Brushes come from a shared cache and are fetched and used while its SyncRoot is
            // held.
            lock (ProppFrexx.UI.Utils.GDICache.SyncRoot)
            {
                Brush offBrush = ProppFrexx.UI.Utils.GDICache.Instance.GetSolidBrush(this.offColor);
                Brush onBrush = ProppFrexx.UI.Utils.GDICache.Instance.GetSolidBrush(this.onColor);
                for (int segment = 0; segment < 7; segment++)
                {
                    // Segment 5 gives 2^5 = 32, so bit 5 of the pattern controls dots 15 to 17.
                    this.segmentMask = (int)Math.Pow(2, (double)segment);
                    // A failure on one segment is swallowed and the loop continues with the next.
                    try
                    {
                        // Unlit segments are painted in offColor, covering whatever the previous
                        // pattern had lit.
                        if ((this.segmentMask & SegmentPatterns[digit]) == 0)
                        {
                            graphics.FillEllipse(offBrush, this.dots[segment * 3]);
                            graphics.FillEllipse(offBrush, this.dots[(segment * 3) + 1]);
                            graphics.FillEllipse(offBrush, this.dots[(segment * 3) + 2]);
                        }
                        else
                        {
                            graphics.FillEllipse(onBrush, this.dots[segment * 3]);
                            graphics.FillEllipse(onBrush, this.dots[(segment * 3) + 1]);
                            graphics.FillEllipse(onBrush, this.dots[(segment * 3) + 2]);
                        }
                    }
                    catch 
                    {
                    }
                }
            }
        }

        /// <summary>Turns on some segments and turns off the others, based on the passed character value</summary>
        /// <param name="character">A character that will be displayed (0-9, most letters, '=', '-', '?'); others show nothing</param>
        /// <param name="graphics">The Graphics to draw on.</param>
        internal void DrawCharacter(char character, Graphics graphics)
        {
            // A repeated raw character returns without painting.
            if (character == this.currentCharacter)
            {
                return;
            }

            this.currentCharacter = character;
            // Upper-casing lets 'e' and 'E' both reach index 17.
            switch (char.ToUpper(character))
            {
                case '0':
                    this.DrawDigit(0, graphics);
                    break;

                case '1':
                    this.DrawDigit(1, graphics);
                    break;

                case '2':
                    this.DrawDigit(2, graphics);
                    break;

                case '3':
                    this.DrawDigit(3, graphics);
                    break;

                case '4':
                    this.DrawDigit(4, graphics);
                    break;

                case '5':
                    this.DrawDigit(5, graphics);
                    break;

                case '6':
                    this.DrawDigit(6, graphics);
                    break;

                case '7':
                    this.DrawDigit(7, graphics);
                    break;

                case '8':
                    this.DrawDigit(8, graphics);
                    break;

                case '9':
                    this.DrawDigit(9, graphics);
                    break;

                case 'A':
                    this.DrawDigit(10, graphics);
                    break;

                case 'P':
                    this.DrawDigit(11, graphics);
                    break;

                case 'F':
                    this.DrawDigit(12, graphics);
                    break;

                case 'H':
                    this.DrawDigit(13, graphics);
                    break;

                case 'B':
                    this.DrawDigit(14, graphics);
                    break;

                case 'C':
                    this.DrawDigit(15, graphics);
                    break;

                case 'D':
                    this.DrawDigit(16, graphics);
                    break;

                case 'E':
                    this.DrawDigit(17, graphics);
                    break;

                case 'G':
                    this.DrawDigit(18, graphics);
                    break;

                case 'I':
                    this.DrawDigit(19, graphics);
                    break;

                case 'J':
                    this.DrawDigit(20, graphics);
                    break;

                case 'L':
                    this.DrawDigit(21, graphics);
                    break;

                case 'O':
                    this.DrawDigit(22, graphics);
                    break;

                case 'Q':
                    this.DrawDigit(23, graphics);
                    break;

                case 'R':
                    this.DrawDigit(24, graphics);
                    break;

                case 'S':
                    this.DrawDigit(25, graphics);
                    break;

                case 'T':
                    this.DrawDigit(26, graphics);
                    break;

                case 'U':
                    this.DrawDigit(27, graphics);
                    break;

                case 'Y':
                    this.DrawDigit(28, graphics);
                    break;

                case 'Z':
                    this.DrawDigit(29, graphics);
                    break;
                // Symbols take indexes 30 to 32; K, V and N come after them at 33 to 35.
                case '=':
                    this.DrawDigit(30, graphics);
                    break;
                case '-':
                    this.DrawDigit(31, graphics);
                    break;

                case '?':
                    this.DrawDigit(32, graphics);
                    break;

                case 'K':
                    this.DrawDigit(33, graphics);
                    break;

                case 'V':
                    this.DrawDigit(34, graphics);
                    break;

                case 'N':
                    this.DrawDigit(35, graphics);
                    break;

                default:
                    // Characters without a case, such as 'W' or a space, blank the digit; the
                    // Reset inside DrawBlank lets the same character blank it again next time.
                    this.DrawBlank(graphics);
                    break;
            }
        }

        /// <summary>Turns off all the segments (displays nothing)</summary>
        internal void DrawBlank(Graphics graphics)
        {
            // Clearing both remembered values lets the next draw paint even a value repeated from
            // before the blank.
            this.Reset();
            lock (ProppFrexx.UI.Utils.GDICache.SyncRoot)
            {
                Brush offBrush = ProppFrexx.UI.Utils.GDICache.Instance.GetSolidBrush(this.offColor);
                for (int segment = 0; segment < 7; segment++)
                {
                    try
                    {
                        graphics.FillEllipse(offBrush, this.dots[segment * 3]);
                        graphics.FillEllipse(offBrush, this.dots[(segment * 3) + 1]);
                        graphics.FillEllipse(offBrush, this.dots[(segment * 3) + 2]);
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Pins only each segment's ends, n*3 and n*3+2, to a column and a row; ArrangeDots adds
        /// the middle dot.
        /// </summary>
        private void PlaceDots()
        {
            // Left column: segment 0 (0, 2), segment 5 (15, 17), segment 6's left end (18) and the
            // left ends of segments 1 and 4 (3, 14).
            float left = this.Bounds.Left;
            this.dots[0].X = left;
            this.dots[2].X = left;
            this.dots[3].X = left;
            this.dots[14].X = left;
            this.dots[15].X = left;
            this.dots[17].X = left;
            this.dots[18].X = left;

            // X is a dot's left edge, so subtracting dotSize keeps it inside Bounds: with Bounds
            // (0, 0, 30, 60) and dotSize 6, right is 24.
            float right = this.Bounds.Right - this.dotSize;
            this.dots[5].X = right;
            this.dots[6].X = right;
            this.dots[8].X = right;
            this.dots[9].X = right;
            this.dots[11].X = right;
            this.dots[12].X = right;
            this.dots[20].X = right;

            // Top row: segment 0's upper end (2), segment 1 (3, 5) and segment 2's upper end (6).
            float top = this.Bounds.Top;
            this.dots[2].Y = top;
            this.dots[3].Y = top;
            this.dots[5].Y = top;
            this.dots[6].Y = top;

            // Centres a dot vertically: (60 - 6) / 2 = 27 in the example.
            float middle = this.Bounds.Top + ((this.Bounds.Height - this.dotSize) / 2.0f);
            this.dots[0].Y = middle;
            this.dots[8].Y = middle;
            this.dots[9].Y = middle;
            this.dots[17].Y = middle;
            this.dots[18].Y = middle;
            this.dots[20].Y = middle;

            // Lowest dots end flush with Bounds.Bottom: 60 - 6 = 54.
            float bottom = this.Bounds.Top + this.Bounds.Height - this.dotSize;
            this.dots[11].Y = bottom;
            this.dots[12].Y = bottom;
            this.dots[14].Y = bottom;
            this.dots[15].Y = bottom;
            // ArrangeDots works from these end positions, so it must run after them.
            this.ArrangeDots();
        }

        /// <summary>
        /// Three passes: order and pull in each segment's ends, set the middle dot, then lean the
        /// digit.
        /// </summary>
        private void ArrangeDots()
        {
            RectangleF swap;
            float shift;
            for (int segment = 0; segment < 7; segment++)
            {
                // Makes n*3 the upper or left end; segments 0, 4 and 5 are pinned the other way
                // round and get swapped, e.g. segment 5 starts with dot 15 on the middle row and
                // dot 17 on the bottom.
                if ((this.dots[segment * 3].X > this.dots[(segment * 3) + 2].X) || (this.dots[segment * 3].Y > this.dots[(segment * 3) + 2].Y))
                {
                    swap = this.dots[segment * 3];
                    this.dots[segment * 3] = this.dots[(segment * 3) + 2];
                    this.dots[(segment * 3) + 2] = swap;
                }

                // Pulls horizontal ends inward by dotSize / 1.1 so corners are not shared: with
                // dotSize 6, segment 1's ends move from 0 and 24 to about 5.45 and 18.55.
                if (this.dots[segment * 3].X != this.dots[(segment * 3) + 2].X)
                {
                    this.dots[segment * 3].X += this.dotSize / 1.1f;
                    this.dots[(segment * 3) + 2].X -= this.dotSize / 1.1f;
                }

                // Same pull along Y for vertical segments.
                if (this.dots[segment * 3].Y != this.dots[(segment * 3) + 2].Y)
                {
                    this.dots[segment * 3].Y += this.dotSize / 1.1f;
                    this.dots[(segment * 3) + 2].Y -= this.dotSize / 1.1f;
                }
            }

            // Segments 1, 4 and 6 run across and get their middle dot halfway along X; the others
            // halfway along Y.
            for (int segment = 0; segment < 7; segment++)
            {
                switch (segment)
                {
                    case 1:
                    case 4:
                    case 6:
                        // In the example dot 4 lands at 5.45 + 13.09 * 0.5 ≈ 12.0, on the row of
                        // its ends.
                        this.dots[(segment * 3) + 1].X = this.dots[segment * 3].X + ((this.dots[(segment * 3) + 2].X - this.dots[segment * 3].X) * 0.5f);
                        this.dots[(segment * 3) + 1].Y = this.dots[segment * 3].Y;
                        break;

                    default:
                        this.dots[(segment * 3) + 1].Y = this.dots[segment * 3].Y + ((this.dots[(segment * 3) + 2].Y - this.dots[segment * 3].Y) * 0.5f);
                        this.dots[(segment * 3) + 1].X = this.dots[segment * 3].X;
                        break;
                }
            }

            // Leans the digit right by multiples of one fifth of dotSize that grow toward the top;
            // the bottom segment (12 to 14) and the lowest dots of the lower verticals (11, 17) do
            // not move, while the top dots of the upper verticals (0, 6) move five steps.
            shift = this.dotSize * 0.2f;
            this.dots[16].X += shift;
            this.dots[15].X += 2.0f * shift;
            this.dots[2].X += 3.0f * shift;
            this.dots[1].X += 4.0f * shift;
            this.dots[0].X += 5.0f * shift;
            this.dots[10].X += shift;
            this.dots[9].X += 2.0f * shift;
            this.dots[8].X += 3.0f * shift;
            this.dots[7].X += 4.0f * shift;
            this.dots[6].X += 5.0f * shift;
            // The top segment moves as a whole by 5.5 steps: with dotSize 6 a step is 1.2, so dot
            // 4 ends near 12.0 + 6.6 = 18.6.
            this.dots[3].X += 5.5f * shift;
            this.dots[4].X += 5.5f * shift;
            this.dots[5].X += 5.5f * shift;
            // The middle segment moves as a whole by 2.5 steps.
            this.dots[18].X += 2.5f * shift;
            this.dots[19].X += 2.5f * shift;
            this.dots[20].X += 2.5f * shift;
        }


        /// <summary>
        /// Runs once before the class is first used; entries follow the pattern indexes
        /// DrawCharacter assigns.
        /// </summary>
        static SmallDotDigit()
        {
            SegmentPatterns = new int[]
            {
               63, 12, 118, 94, 77, 91, 123, 14,
               127, 95, 111, 103, 99, 105, 121, 112,
               124, 115, 59, 33, 28, 49, 120, 79,
               96, 91, 113, 56, 101, 118, 80, 64,
               82, 109, 61, 104
            };
        }
    }
}
