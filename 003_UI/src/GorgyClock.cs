/*
 * Draws a dot-matrix clock on a WinForms control: four large digits for hours and minutes with a
 * colon, optional small seconds digits, rings of dots for seconds, hour ticks and optional
 * minutes, and an optional date panel of day digits plus day-name and month-name glyphs.
 * Refresh_Geometry works out every rectangle from the client size and gives each digit object its
 * bounds, dot size and colors, so any setter that changes layout or a color passed at layout time
 * calls it before invalidating. Setting Time stores the value, reloads the day and month names
 * through Load_Date when the calendar date changes, and invalidates. OnPaintBackground clears the
 * control and calls Reset_Digits, which clears the last-drawn second, minute and date markers so
 * the next OnPaint redraws the rings and the date. Already_Constructed holds back painting and the
 * resize and color handlers until the constructor has built the digit objects.
 */
using System;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using App.Display.Large;
using App.Display.Small;
using App.Display.Separator;

namespace ProppFrexx.UI
{
    /// <summary>
    /// GorgyClock : A LCD-style clock.
    /// </summary>
    public class GorgyClock : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private float RD;
        private Color Minute_Tick_Color = Color.Blue;
        /// <summary>
        /// Minute last drawn on the minute rim; -1 matches no real minute, so the first paint after
        /// a reset always draws the rim.
        /// </summary>
        private int Last_Minute = -1;
        private Color Minute_Rim_Color = Color.RoyalBlue;
        private bool Show_Minute_Rim;
        private float Event_RD;
        private Color Second_Tick_Color = Color.Gold;
        /// <summary>
        /// Second last drawn on the seconds ring; -1 matches no real second, so the ring is redrawn
        /// after each reset.
        /// </summary>
        private int Last_Second = -1;
        private bool Show_Seconds;
        private bool Blink_Colon;
        private Color Time_Color_Hour = Color.Red;
        private Color Time_Color_Min = Color.Red;
        private Color Time_Color_Sec = Color.Red;
        private Color Time_Color_Colon = Color.Red;
        private Color Date_Color_Day_Digits = Color.DarkOrange;
        private Color Date_Color_Day_Name = Color.DarkOrange;
        private Color Date_Color_Month_Name = Color.DarkOrange;
        /// <summary>
        /// Color given to every digit object and ring for unlit dots, so the whole LED layout stays
        /// faintly visible.
        /// </summary>
        private Color Dimmed_Color = Color.FromArgb(16, 16, 16);
        /// <summary>
        /// Set only at the end of the constructor; paint and layout handlers return early while it
        /// is false, because the digit arrays do not exist before the first Refresh_Geometry.
        /// </summary>
        private bool Already_Constructed;
        private bool Multi_Color_Display = true;
        private bool Show_12_Hour_Format;
        private bool Show_Date = true;
        private bool Show_Date_National_Format = true;
        private bool Show_Date_Long_Format;
        private SmoothingMode Rendering_Quality = SmoothingMode.AntiAlias;
        /// <summary>
        /// Backing value for the Time property; the day and month names in Day_Name and Month_Name
        /// are derived from it by Load_Date.
        /// </summary>
        private DateTime Current_Time = DateTime.Now;
        private string Day_Name = String.Empty;
        private string Month_Name = String.Empty;
        /// <summary>
        /// Date last drawn in the date panel; MinValue matches no real date, so the date is redrawn
        /// after Reset_Digits.
        /// </summary>
        private DateTime Old_Date = DateTime.MinValue;
        private float SS;
        private float SW;
        /// <summary>
        /// Dot diameter for the rings, also passed to every digit's Configure; Refresh_Geometry
        /// sets it to 1.7% of the smaller side of Clock_Rect.
        /// </summary>
        private float Line_Height;
        /// <summary>
        /// Area holding the clock face; Date_Rect holds the date panel and is empty when the date
        /// is hidden.
        /// </summary>
        private RectangleF Clock_Rect;
        private RectangleF Date_Rect;
        /// <summary>
        /// Four large digits: indices 0 and 1 show the hour, 2 and 3 the minute.
        /// </summary>
        private LargeDotDigit[] Hour_Digit;
        private SmallDotDigit[] Second_Digit;
        private ColonSeparator Central_Colon;
        private SmallDotDigit[] Day;
        /// <summary>
        /// Three glyphs for the day name; OnPaint writes at most the first three characters of
        /// Day_Name into them, and Month_Name_Digit holds four for the month.
        /// </summary>
        private Fw.LetterGlyph[] Day_Name_Digit;
        private Fw.LetterGlyph[] Month_Name_Digit;

        public GorgyClock()
        {
            // Runs first so that Size is already 300 by 300 and BackColor and ForeColor are set
            // when Refresh_Geometry below lays out the digits.
            this.InitializeComponent();

            //--> Optimize Graphics
            SetStyle(ControlStyles.DoubleBuffer, true);
            // With UserPaint and AllPaintingInWmPaint the control draws both background and
            // foreground through OnPaintBackground and OnPaint during WM_PAINT.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);

            // Builds the digit objects; OnPaint indexes Hour_Digit and Central_Colon without null
            // checks, so this must happen before painting is enabled.
            Refresh_Geometry();
            if (Show_Date)
                Load_Date();
            // Set last so the events raised by InitializeComponent's property assignments are
            // ignored by the guarded handlers.
            this.Already_Constructed = true;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is only created by designer-added parts; the digit objects are not held
            // in it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 24F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = Color.Black;
            this.DoubleBuffered = true;
            this.Font = new Font(StringTable.StringLookup.GetString(0), 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = Color.Red;
            this.Name = StringTable.StringLookup.GetString(70);
            this.Size = new Size(300, 300);
            this.ResumeLayout(false);
        }
        #endregion //-- Windows Designer Code --//

        #region Public Properties
        /// <summary>
        /// The value is applied to the Graphics at the start of every OnPaint, so invalidating is
        /// enough and no relayout is needed.
        /// </summary>
        [Category("Clock"),
        Description("Sets or gets the rendering quality of the clock."),
        DefaultValue(SmoothingMode.AntiAlias)]
        public SmoothingMode SmoothingMode
        {
            get { return Rendering_Quality; }
            set
            {
                Rendering_Quality = value;
                this.Invalidate();
            }
        }
        /// <summary>
        /// Multi-color mode picks between the per-part colors and ForeColor inside the Configure
        /// calls, so a change needs Refresh_Geometry, not only a repaint.
        /// </summary>
        [Category("Clock"),
        Description("Sets or gets if the clock should use a multi-colored display.")]
        public bool MultiColorDisplay
        {
            set
            {
                Multi_Color_Display = value;

                Refresh_Geometry();
                this.Invalidate();
            }
            get { return Multi_Color_Display; }
        }
        [Category("Clock"),
        Description("The DateTime structure which the clock uses to display the time.")]
        public DateTime Time
        {
            get { return this.Current_Time; }
            // Assigning Current_Time before Load_Date matters, because Load_Date reads the new
            // date through the Time getter; for example stepping from 23:59:59 to 00:00:00 of the
            // next day reloads the names, while a step within the same day only stores the value.
            set
            {
                if (Show_Date)
                {
                    if (this.Current_Time.Date != value.Date)
                    {
                        this.Current_Time = value;
                        
                        Load_Date();
                    }
                    else
                    {
                        this.Current_Time = value;
                    }
                }
                else
                {
                    this.Current_Time = value;
                }

                this.Invalidate();
            }
        }

        /// <summary>
        /// Fills Day_Name and Month_Name from Time, using CurrentCulture when the national format
        /// is on and InvariantCulture otherwise, with separate format strings for the full and
        /// short forms.
        /// </summary>
        private void Load_Date()
        {
            // If decoding a name's UTF-16 bytes through this encoding gives any '?' character, the
            // name is formatted again with InvariantCulture; the same check follows each
            // formatting step below.
            Encoding sys_enc = System.Text.Encoding.GetEncoding(StringTable.StringLookup.GetString(94));

            // Request date parts in system culture
            string day_name = Time.ToString(StringTable.StringLookup.GetString(110), Show_Date_National_Format ? CultureInfo.CurrentCulture : CultureInfo.InvariantCulture);

            // verify if we're running in rest-of-the-world (where system charset might not be unicode) and force use of unicode if necessary
            if (sys_enc.GetString(Encoding.Unicode.GetBytes(day_name)).IndexOf('?') >= 0)
                day_name = Time.ToString(StringTable.StringLookup.GetString(110), CultureInfo.InvariantCulture);

            // Long format keeps the first formatted name; short format formats again with another
            // pattern and repeats the '?' check on the result.
            if (Show_Date_Long_Format)
            {
                this.Day_Name = day_name;
            }
            else
            {
                this.Day_Name = Time.ToString(StringTable.StringLookup.GetString(122), Show_Date_National_Format ? CultureInfo.CurrentCulture : CultureInfo.InvariantCulture);
                // verify if we're running in rest-of-the-world (where system charset might not be unicode) and force use of unicode if necessary
                if (sys_enc.GetString(Encoding.Unicode.GetBytes(Day_Name)).IndexOf('?') >= 0)
                    this.Day_Name = Time.ToString(StringTable.StringLookup.GetString(122), CultureInfo.InvariantCulture);
            }

            // A first-pass name of three characters or fewer is used as is; otherwise, if the
            // short form is shorter than it, an extra string from the table is appended, so a
            // six-character name with a three-character short form gets the suffix, while long
            // format never does since both strings match.
            if (day_name.Length <= 3)
                this.Day_Name = day_name;

            else if (day_name.Length > Day_Name.Length)
                this.Day_Name += StringTable.StringLookup.GetString(132);

            // Month names follow the same steps as day names, with a limit of four characters to
            // match the four month glyphs.
            string month_name = Time.ToString(StringTable.StringLookup.GetString(138), Show_Date_National_Format ? CultureInfo.CurrentCulture : CultureInfo.InvariantCulture);

            // verify if we're running in rest-of-the-world (where system charset might not be unicode) and force use of unicode if necessary
            if (sys_enc.GetString(Encoding.Unicode.GetBytes(month_name)).IndexOf('?') >= 0)
                month_name = Time.ToString(StringTable.StringLookup.GetString(138), CultureInfo.InvariantCulture);

            if (Show_Date_Long_Format)
            {
                this.Month_Name = month_name;
            }
            else
            {
                this.Month_Name = Time.ToString(StringTable.StringLookup.GetString(150), Show_Date_National_Format ? CultureInfo.CurrentCulture : CultureInfo.InvariantCulture);
                // verify if we're running in rest-of-the-world (where system charset might not be unicode) and force use of unicode if necessary
                if (sys_enc.GetString(Encoding.Unicode.GetBytes(Month_Name)).IndexOf('?') >= 0)
                    Month_Name = Time.ToString(StringTable.StringLookup.GetString(150), CultureInfo.InvariantCulture);

            }

            // For example, a five-character first-pass month name with a three-character short
            // form gets the table suffix; a four-character name is kept whole.
            if (month_name.Length <= 4)
                this.Month_Name = month_name;

            else if (month_name.Length > Month_Name.Length)
                this.Month_Name += StringTable.StringLookup.GetString(132);
        }

        /// <summary>
        /// Dimmed_Color is handed to every digit object in Configure, so the layout is rebuilt
        /// before repainting.
        /// </summary>
        [Description("Gets or sets the color of the dimmed LEDs."),
        Category("Clock")]
        public Color DimmedColor
        {
            get { return Dimmed_Color; }
            set
            {
                Dimmed_Color = value;

                Refresh_Geometry();
                this.Invalidate();
            }
        }

        /// <summary>
        /// Tick and rim colors are read in OnPaint when brushes are fetched, so these setters only
        /// invalidate.
        /// </summary>
        [Description("Gets or sets the color of the Minute Ticks."),
        Category("Clock")]
        public Color MinuteTickColor
        {
            get { return Minute_Tick_Color; }
            set
            {
                Minute_Tick_Color = value;
                this.Invalidate();
            }
        }

        [Description("Gets or sets the color of the Minute Rim."),
        Category("Clock")]
        public Color MinuteRimColor
        {
            set
            {
                Minute_Rim_Color = value;
                this.Invalidate();
            }
            get { return Minute_Rim_Color; }
        }

        /// <summary>
        /// When false, OnPaint skips the minute rim entirely and Last_Minute is left as it was.
        /// </summary>
        [Description("Gets or sets if the Minute Rim should be displayed."),
        Category("Clock")]
        public bool ShowMinuteRim
        {
            set
            {
                Show_Minute_Rim = value;
                this.Invalidate();
            }
            get { return Show_Minute_Rim; }
        }

        [Description("Gets or sets the color of the Second Ticks."),
        Category("Clock")]
        public Color SecondTickColor
        {
            set
            {
                Second_Tick_Color = value;
                this.Invalidate();
            }
            get { return Second_Tick_Color; }
        }

        /// <summary>
        /// Rebuilds the layout, which creates Second_Digit or sets it to null; the date sizes also
        /// depend on this flag.
        /// </summary>
        [Description("Gets or sets if the seconds digits should be shown."),
        Category("Clock")]
        public bool ShowSeconds
        {
            set
            {
                Show_Seconds = value;

                Refresh_Geometry();
                this.Invalidate();
            }
            get { return Show_Seconds; }
        }

        /// <summary>
        /// Read at paint time in the colon test against Time.Millisecond, so a repaint is enough.
        /// </summary>
        [Description("Gets or sets if the colon should blink."),
        Category("Clock")]
        public bool BlinkColon
        {
            set
            {
                Blink_Colon = value;
                this.Invalidate();
            }
            get { return Blink_Colon; }
        }

        /// <summary>
        /// Digit colors are passed to Configure at layout time, hence Refresh_Geometry in this and
        /// the other digit color setters.
        /// </summary>
        [Description("Gets or sets the color of the Hour Time digits."),
        Category("Clock")]
        public Color TimeColorHour
        {
            set
            {
                Time_Color_Hour = value;

                Refresh_Geometry();
                this.Invalidate();
            }
            get { return Time_Color_Hour; }
        }

        [Description("Gets or sets the color of the Minute Time digits."),
        Category("Clock")]
        public Color TimeColorMin
        {
            set
            {
                Time_Color_Min = value;

                Refresh_Geometry();
                this.Invalidate();
            }
            get { return Time_Color_Min; }
        }

        [Description("Gets or sets the color of the Second Time digits."),
        Category("Clock")]
        public Color TimeColorSec
        {
            set
            {
                Time_Color_Sec = value;

                Refresh_Geometry();
                this.Invalidate();
            }
            get { return Time_Color_Sec; }
        }

        [Description("Gets or sets the color of the Colon Time digits."),
        Category("Clock")]
        public Color TimeColorColon
        {
            set
            {
                Time_Color_Colon = value;

                Refresh_Geometry();
                this.Invalidate();
            }
            get { return Time_Color_Colon; }
        }

        /// <summary>
        /// The 12-hour conversion happens in OnPaint, so no relayout is needed.
        /// </summary>
        [Description("Gets or sets if the hours should be displayed in 12h format."),
        Category("Clock")]
        public bool Show12HFormat
        {
            set
            {
                Show_12_Hour_Format = value;

                this.Invalidate();
            }
            get { return Show_12_Hour_Format; }
        }

        [Description("Gets or sets if the date should be displayed."),
        Category("Clock")]
        public bool ShowDate
        {
            // Names are loaded only while the date is shown, and the Time setter also skips
            // Load_Date when it is hidden, so turning the date back on reloads them here before
            // the layout adds the date glyphs.
            set
            {
                Show_Date = value;
                if (Show_Date)
                {
                    Load_Date();
                }

                Refresh_Geometry();
                this.Invalidate();
            }
            get { return Show_Date; }
        }

        [Description("Gets or sets if the date should be displayed in national format (if applicable)."),
        Category("Clock")]
        public bool ShowDateNationalFormat
        {
            // Changes the culture Load_Date uses; the panel layout is unchanged, so only the names
            // are reloaded.
            set
            {
                Show_Date_National_Format = value;
                if (Show_Date)
                    Load_Date();

                this.Invalidate();
            }
            get { return Show_Date_National_Format; }
        }

        [Description("Gets or sets if the date should be displayed in long format."),
        Category("Clock")]
        public bool ShowDateInLongFormat
        {
            set
            {
                Show_Date_Long_Format = value;
                if (Show_Date)
                    Load_Date();

                this.Invalidate();
            }
            get { return Show_Date_Long_Format; }
        }

        /// <summary>
        /// The date colors are passed to Configure for the day digits and name glyphs, so the
        /// layout is rebuilt.
        /// </summary>
        [Description("Gets or sets the color of the Date Day digits."),
        Category("Clock")]
        public Color DateColorDayNum
        {
            set
            {
                Date_Color_Day_Digits = value;

                Refresh_Geometry();
                this.Invalidate();
            }
            get { return Date_Color_Day_Digits; }
        }

        [Description("Gets or sets the color of the Date Day name."),
        Category("Clock")]
        public Color DateColorDayName
        {
            set
            {
                Date_Color_Day_Name = value;

                Refresh_Geometry();
                this.Invalidate();
            }
            get { return Date_Color_Day_Name; }
        }

        [Description("Gets or sets the color of the Date Month name."),
        Category("Clock")]
        public Color DateColorMonthName
        {
            set
            {
                Date_Color_Month_Name = value;

                Refresh_Geometry();
                this.Invalidate();
            }
            get { return Date_Color_Month_Name; }
        }
        #endregion // -- Public Properties -- //

        #region Private Helper Methods

        /// <summary>
        /// Splits the client area into clock and date areas, then places the hour digits and colon,
        /// the seconds digits and the date glyphs, creating each digit object once and
        /// reconfiguring existing ones on later calls.
        /// </summary>
        private void Refresh_Geometry()
        {

            // compute base diameter of clock
            if (Show_Date)
            {
                // Landscape: the date takes the right 40%, so a 500 by 300 control gives a 300
                // wide clock and a 200 wide date panel starting at x 300.
                if (this.ClientSize.Width > this.ClientSize.Height)
                {
                    float date_width = this.ClientSize.Width * 0.4f;
                    this.Clock_Rect = new RectangleF(0, 0, this.ClientSize.Width - date_width, this.ClientSize.Height);
                    this.Date_Rect = new RectangleF(Clock_Rect.Right, 0, date_width, this.ClientSize.Height);
                }
                else
                {
                    // Portrait or square: the date takes the bottom 35%, so the default 300 by 300
                    // gives a 300 by 195 clock and a date panel at y 195 with height 105.
                    float DateHeight = this.ClientSize.Height * 0.35f;
                    this.Clock_Rect = new RectangleF(0, 0, this.ClientSize.Width, this.ClientSize.Height - DateHeight);
                    this.Date_Rect = new RectangleF(0, Clock_Rect.Bottom, this.ClientSize.Width, DateHeight);
                }
            }
            else
            {
                // Without the date the clock fills the whole client area.
                this.Clock_Rect = this.ClientRectangle;
                this.Date_Rect = RectangleF.Empty;
            }

            // For the default 300 by 300 with the date shown, the smaller side is 195, giving a
            // dot size of about 3.3.
            Line_Height = Math.Min(Clock_Rect.Width, Clock_Rect.Height) * 0.017f;
            // SS and SW are half the clock width and height less half a dot and 0.5; OnPaint
            // translates to them so a dot whose top-left is at a polar point ends up centered on
            // it.
            SS = Clock_Rect.Width / 2 - Line_Height / 2 - 0.5f;
            SW = Clock_Rect.Height / 2 - Line_Height / 2 - 0.5f;

            // Radius for the hour ticks, one dot in from the edge; OnPaint draws the minute rim at
            // this same radius. Without the date at 300 by 300 it is 150 - 5.1 = 144.9.
            RD = Math.Min(Clock_Rect.Width, Clock_Rect.Height) / 2 - Line_Height;

            // tick radius
            Event_RD = Math.Min(Clock_Rect.Width, Clock_Rect.Height) / 2 - Line_Height * 2.7f;

            // Now the size for the digits and colon
            float Hour_Digit_Width = RD * 0.25f;
            // Digit height is 1.9 times its width; at 300 by 300 without the date the width is
            // 144.9 * 0.25, about 36.2, and the height about 68.8.
            float Hour_Digits_Height = Hour_Digit_Width * 1.9f;

            // The colon is half a digit wide and gaps are a third of a digit width.
            float colon_width = Hour_Digit_Width / 2;
            float colon_h_spc = Hour_Digit_Width * 0.33f;
            // Gaps are clamped to one pixel so a very small control still leaves space between
            // digits.
            if (colon_h_spc < 1)
                colon_h_spc = 1;

            // History is the full width of the four digits, four gaps, the colon and two dots,
            // used to center the row; at 300 by 300 without the date it is about 221, giving
            // print_x about 39.5.
            float History = (4 * colon_h_spc + 4 * Hour_Digit_Width + colon_width + 2 * Line_Height);
            float print_x = (Clock_Rect.Width - History) / 2;
            float print_y = (Clock_Rect.Height - Hour_Digits_Height) / 2;

            // Digit Rectangle in digit coordinates

            RectangleF digit_rect = new RectangleF(0, 0, Hour_Digit_Width, Hour_Digits_Height);

            float TimeClock_Y = print_y;

            // Digit objects are created only when missing, so repeated layouts reuse the same
            // instances and just call Configure again.
            if (Hour_Digit == null)
            {
                Hour_Digit = new LargeDotDigit[4];
            }

            for (int X = 0; X < 4; X++)
            {
                RectangleF dr_abs = digit_rect;
                // X / 2 is integer division, so digits 2 and 3 get one extra gap and the colon
                // width; with the numbers above digit 3 starts near 39.5 + 4 * 12.0 + 3 * 36.2 +
                // 18.1, about 214.
                float Time_Clock_X = print_x + (colon_h_spc * (X + X / 2)) + (X * Hour_Digit_Width) + (X / 2 * colon_width);

                dr_abs.Offset(Time_Clock_X, TimeClock_Y);

                if (Hour_Digit[X] == null)
                {
                    Hour_Digit[X] = new LargeDotDigit();
                }

                // In multi-color mode the first two digits take the hour color and the last two
                // the minute color; otherwise all use ForeColor.
                Hour_Digit[X].Configure(dr_abs, Line_Height, Multi_Color_Display ? (X < 2 ? Time_Color_Hour : Time_Color_Min) : ForeColor, Dimmed_Color);
            }

            RectangleF Temp_Rect1 = digit_rect;
            Temp_Rect1.Width = colon_width;
            // The colon sits right after the second digit and its gap, near x 135.8 in the
            // example, leaving one gap before digit 2.
            float Colon_X = print_x + 2 * colon_h_spc + 2 * Hour_Digit_Width;

            Temp_Rect1.Offset(Colon_X, TimeClock_Y);

            // configure central colon digit            
            if (Central_Colon == null)
                Central_Colon = new ColonSeparator();

            Central_Colon.Configure(Temp_Rect1, Line_Height, Multi_Color_Display ? Time_Color_Colon : ForeColor, Dimmed_Color);

            //
            // SEcond digits
            //
            if (Show_Seconds)
            {
                // Seconds digits are three quarters the size of the hour digits; this scaled width
                // also carries into the date layout below.
                Hour_Digit_Width = Hour_Digit_Width * 0.75f;
                Hour_Digits_Height = Hour_Digit_Width * 1.9f;

                colon_h_spc = Hour_Digit_Width * 0.33f;
                if (colon_h_spc < 1)
                    colon_h_spc = 1;

                History = colon_h_spc + 2 * Hour_Digit_Width + 2 * Line_Height;
                print_x = (Clock_Rect.Width - History) / 2;
                // Placed below center at SW plus Event_RD / 2.6; at 300 by 300 without the date
                // that is about 147 + 52.4, below the hour digits which end near y 184.
                print_y = SW + Event_RD / 2.6f;


                // Digit Rectangle in digit coordinates

                digit_rect = new RectangleF(0, 0, Hour_Digit_Width, Hour_Digits_Height);

                TimeClock_Y = print_y;

                if (Second_Digit == null)
                {
                    Second_Digit = new SmallDotDigit[2];
                }

                for (int X = 0; X < 2; X++)
                {
                    RectangleF dr_abs = digit_rect;
                    float Time_Clock_X = print_x + (colon_h_spc * X) + (X * Hour_Digit_Width);

                    dr_abs.Offset(Time_Clock_X, TimeClock_Y);

                    if (Second_Digit[X] == null)
                    {
                        Second_Digit[X] = new SmallDotDigit();
                    }

                    Second_Digit[X].Configure(dr_abs, Line_Height, Multi_Color_Display ? Time_Color_Sec : ForeColor, Dimmed_Color);
                }


            }
            else
            {
                // Dropping the array makes OnPaint and Reset_Digits skip the seconds; a new array
                // is created if seconds are turned back on.
                Second_Digit = null;
            }

            //
            // DATE OUTPUT
            if (Show_Date)
            {
                // Applies the same 0.75 scale that the seconds branch applied, so the date digits
                // have the same size whether or not seconds are shown.
                if (!Show_Seconds)
                {
                    Hour_Digit_Width = Hour_Digit_Width * 0.75f;
                    Hour_Digits_Height = Hour_Digit_Width * 1.9f;

                    colon_h_spc = Hour_Digit_Width * 0.33f;
                    if (colon_h_spc < 1)
                        colon_h_spc = 1;
                }

                // Date Dimensions. 
                if (this.ClientSize.Width > this.ClientSize.Height)
                {
                    // Two Digit Description 
                    History = colon_h_spc + 2 * Hour_Digit_Width + 2 * Line_Height;
                    // x values in the landscape branch are relative to Date_Rect and get
                    // Clock_Rect.Right added when each rectangle is offset.
                    print_x = (Date_Rect.Width - History) / 2;
                    // The two day digits are vertically centered on SW, the clock's vertical
                    // center.
                    print_y = SW - Hour_Digits_Height / 2;

                    digit_rect = new RectangleF(0, 0, Hour_Digit_Width, Hour_Digits_Height);

                    TimeClock_Y = print_y;

                    if (Day == null)
                    {
                        Day = new SmallDotDigit[2];
                    }

                    for (int X = 0; X < 2; X++)
                    {
                        RectangleF dr_abs = digit_rect;
                        float Time_Clock_X = print_x + (colon_h_spc * X) + (X * Hour_Digit_Width);

                        // Shifts the digit from date-panel coordinates into control coordinates,
                        // since the panel starts at Clock_Rect.Right.
                        dr_abs.Offset(Clock_Rect.Right + Time_Clock_X, TimeClock_Y);

                        if (Day[X] == null)
                        {
                            Day[X] = new SmallDotDigit();
                        }

                        Day[X].Configure(dr_abs, Line_Height, Multi_Color_Display ? Date_Color_Day_Digits : ForeColor, Dimmed_Color);
                    }


                    // 3 Letter Day Name 
                    Hour_Digit_Width = Hour_Digit_Width * 1.45f;
                    // Letter glyphs are 1.45 times wider than the small digits with height 1.52
                    // times their own width, and their gaps shrink to 30%.
                    Hour_Digits_Height = Hour_Digit_Width * 1.52f;
                    colon_h_spc = colon_h_spc * 0.3f;

                    History = 2 * colon_h_spc + 3 * Hour_Digit_Width + 2 * Line_Height;
                    print_x = (Date_Rect.Width - History) / 2;
                    // Day name sits above the day digits, ending Event_RD / 2.6 above the center
                    // line; the month name below starts the same distance below it.
                    print_y = SW - Event_RD / 2.6f - Hour_Digits_Height;

                    digit_rect = new RectangleF(0, 0, Hour_Digit_Width, Hour_Digits_Height);

                    TimeClock_Y = print_y;

                    if (Day_Name_Digit == null)
                    {
                        Day_Name_Digit = new Fw.LetterGlyph[3];
                    }

                    for (int X = 0; X < 3; X++)
                    {                        
                        RectangleF dr_abs = digit_rect;
                        float Time_Clock_X = print_x + (colon_h_spc * X) + (X * Hour_Digit_Width);

                        dr_abs.Offset(Clock_Rect.Right + Time_Clock_X, TimeClock_Y);

                        if (Day_Name_Digit[X] == null)
                        {
                            Day_Name_Digit[X] = new Fw.LetterGlyph();
                        }

                        Day_Name_Digit[X].Configure(dr_abs, Line_Height, Multi_Color_Display ? Date_Color_Day_Name : ForeColor, Dimmed_Color);
                    }

                    // Month Name 
                    History = 3 * colon_h_spc + 4 * Hour_Digit_Width + 2 * Line_Height;
                    print_x = (Date_Rect.Width - History) / 2;
                    print_y = SW + Event_RD / 2.6f;

                    digit_rect = new RectangleF(0, 0, Hour_Digit_Width, Hour_Digits_Height);

                    TimeClock_Y = print_y;

                    if (Month_Name_Digit == null)
                    {
                        Month_Name_Digit = new Fw.LetterGlyph[4];
                    }

                    for (int X = 0; X < 4; X++)
                    {                        
                        RectangleF dr_abs = digit_rect;
                        float Time_Clock_X = print_x + (colon_h_spc * X) + (X * Hour_Digit_Width);

                        dr_abs.Offset(Clock_Rect.Right + Time_Clock_X, TimeClock_Y);

                        if (Month_Name_Digit[X] == null)
                        {
                            Month_Name_Digit[X] = new Fw.LetterGlyph();
                        }

                        Month_Name_Digit[X].Configure(dr_abs, Line_Height, Multi_Color_Display ? Date_Color_Month_Name : ForeColor, Dimmed_Color);
                    }


                }
                else
                {
                    // Two Digit Description 
                    History = colon_h_spc + 2 * Hour_Digit_Width + 2 * Line_Height;
                    // Portrait: the row is centered as if it were 3.5 times the width of the
                    // day-digit pair, leaving room for the name glyphs to the right of the digits.
                    print_x = (Date_Rect.Width - History * 3.5f) / 2;
                    print_y = (Date_Rect.Height - Hour_Digits_Height) / 2;

                    digit_rect = new RectangleF(0, 0, Hour_Digit_Width, Hour_Digits_Height);

                    // Date_Rect starts at Clock_Rect.Bottom, which equals Clock_Rect.Height here
                    // because the clock starts at y 0.
                    TimeClock_Y = Clock_Rect.Height + print_y;

                    if (Day == null)
                    {
                        Day = new SmallDotDigit[2];
                    }

                    // Ends as the x of the second day digit; the names are placed to the right of
                    // it.
                    float Last_Clock_X = print_x;

                    for (int X = 0; X < 2; X++)
                    {
                        RectangleF dr_abs = digit_rect;
                        float Time_Clock_X = print_x + (colon_h_spc * X) + (X * Hour_Digit_Width);
                        Last_Clock_X = Time_Clock_X;

                        dr_abs.Offset(Time_Clock_X, TimeClock_Y);

                        if (Day[X] == null)
                        {
                            Day[X] = new SmallDotDigit();
                        }

                        Day[X].Configure(dr_abs, Line_Height, Multi_Color_Display ? Date_Color_Day_Digits : ForeColor, Dimmed_Color);
                    }


                    // Month Name 
                    Hour_Digit_Width = Hour_Digit_Width * 1.45f;
                    Hour_Digits_Height = Hour_Digit_Width * 1.52f;
                    colon_h_spc = colon_h_spc * 0.3f;

                    History = 3 * colon_h_spc + 4 * Hour_Digit_Width + 2 * Line_Height;
                    // Month glyphs start one scaled glyph width plus one scaled gap after the
                    // second day digit's left edge, since the width was already multiplied by 1.45
                    // above.
                    print_x = Last_Clock_X + Hour_Digit_Width + colon_h_spc;
                    // Month row sits just below the panel's middle and the day-name row directly
                    // above it, ending at the middle.
                    print_y = Date_Rect.Height / 2 + Hour_Digits_Height / 6;

                    digit_rect = new RectangleF(0, 0, Hour_Digit_Width, Hour_Digits_Height);

                    TimeClock_Y = Clock_Rect.Height + print_y;

                    if (Month_Name_Digit == null)
                    {
                        Month_Name_Digit = new Fw.LetterGlyph[4];
                    }

                    for (int X = 0; X < 4; X++)
                    {                       
                        RectangleF dr_abs = digit_rect;
                        float Time_Clock_X = print_x + (colon_h_spc * X) + (X * Hour_Digit_Width);

                        dr_abs.Offset(Time_Clock_X, TimeClock_Y);

                        if (Month_Name_Digit[X] == null)
                        {
                            Month_Name_Digit[X] = new Fw.LetterGlyph();
                        }

                        Month_Name_Digit[X].Configure(dr_abs, Line_Height, Multi_Color_Display ? Date_Color_Month_Name : ForeColor, Dimmed_Color);
                    }

                    // 3 Letter Day Name 
                    History = 2 * colon_h_spc + 3 * Hour_Digit_Width + 2 * Line_Height;
                    // Day-name glyphs start half a glyph width right of the month glyphs, so the
                    // three letters are offset against the four below.
                    print_x += Hour_Digit_Width / 2;
                    print_y = Date_Rect.Height / 2 - Hour_Digits_Height;

                    digit_rect = new RectangleF(0, 0, Hour_Digit_Width, Hour_Digits_Height);

                    TimeClock_Y = Clock_Rect.Height + print_y;

                    if (Day_Name_Digit == null)
                    {
                        Day_Name_Digit = new Fw.LetterGlyph[3];
                    }

                    for (int X = 0; X < 3; X++)
                    {                        
                        RectangleF dr_abs = digit_rect;
                        float Time_Clock_X = print_x + (colon_h_spc * X) + (X * Hour_Digit_Width);

                        dr_abs.Offset(Time_Clock_X, TimeClock_Y);

                        if (Day_Name_Digit[X] == null)
                        {
                            Day_Name_Digit[X] = new Fw.LetterGlyph();
                        }

                        Day_Name_Digit[X].Configure(dr_abs, Line_Height, Multi_Color_Display ? Date_Color_Day_Name : ForeColor, Dimmed_Color);
                    }

                }
            }
            else
            {
                // Dropping the date arrays makes Reset_Digits skip them; OnPaint draws the date
                // only while Show_Date is true.
                Day = null;
                Day_Name_Digit = null;
                Month_Name_Digit = null;
            }

        }

        /// <summary>
        /// Our Paint handler
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Paints nothing before the constructor finishes or after disposal.
            if (!Already_Constructed || this.IsDisposed) return;

            Graphics g = e.Graphics;
            g.SmoothingMode = Rendering_Quality;

            // get value of time here: we need up to minutes
            int hour = Time.Hour;
            // 12-hour mode maps 0 and 12 to 12 and 13 to 23 to 1 to 11, so 13 shows as 1 and 0 as
            // 12.
            if (Show_12_Hour_Format)
            {
                hour %= 12;
                if (hour == 0)
                {
                    hour = 12;
                }
            }

            // Each two-digit value is split with / 10 and % 10 into tens and units for the digit
            // objects below, so hour 9 shows 0 and 9 and minute 45 shows 4 and 5.
            int minute = Time.Minute;
            int second = Time.Second;

            // configure outputs with time digits 
            Hour_Digit[0].DrawDigit(hour / 10, g);
            Hour_Digit[1].DrawDigit(hour % 10, g);
            Hour_Digit[2].DrawDigit(minute / 10, g);
            Hour_Digit[3].DrawDigit(minute % 10, g);

            // Second_Digit is null when seconds are hidden.
            if (Second_Digit != null)
            {
                Second_Digit[0].DrawDigit(second / 10, g);
                Second_Digit[1].DrawDigit(second % 10, g);
            }

            // With blinking on, the dots are lit only in the first 500 ms of each second, so the
            // blink depends on Time being set more than once per second.
            Central_Colon.DrawDots(!Blink_Colon || Time.Millisecond < 500, g);


            // draw rim
            try
            {
                // Moves the origin to the clock center less half a dot, so every ring below is
                // drawn with coordinates relative to the center.
                g.TranslateTransform(SS, SW);

                try
                {
                    // The seconds ring is redrawn only when the second changed since the last
                    // draw; Reset_Digits sets Last_Second to -1 whenever the background is
                    // cleared, which forces a redraw then.
                    if (Last_Second != second)
                    {
                        // draw ticks only for seconds                    
                        Last_Second = second;
                        // Brushes come from the shared GDICache and are fetched and used while
                        // holding its SyncRoot lock.
                        lock (ProppFrexx.UI.Utils.GDICache.SyncRoot)
                        {
                            Brush Light_Fill = ProppFrexx.UI.Utils.GDICache.Instance.GetSolidBrush(Multi_Color_Display ? Second_Tick_Color : this.ForeColor);
                            Brush Dark_Fill = ProppFrexx.UI.Utils.GDICache.Instance.GetSolidBrush(Dimmed_Color);
                            for (int X = 1; X <= 60; X++)
                            {
                                // Angle X * 6 + 90 with both coordinates negated puts dot 60 at
                                // the top and runs clockwise; at second 15 dots 1 to 15 and dot 60
                                // are lit, and dot 15 at 180 degrees lands at x = +r, the 3
                                // o'clock position.
                                if (X <= second || X == 60)
                                    g.FillEllipse(Light_Fill, -1 * Polar_X(Event_RD, X * 360f / 60 + 90), -1 * Polar_Y(Event_RD, X * 360f / 60 + 90), Line_Height, Line_Height);
                                else
                                    g.FillEllipse(Dark_Fill, -1 * Polar_X(Event_RD, X * 360f / 60 + 90), -1 * Polar_Y(Event_RD, X * 360f / 60 + 90), Line_Height, Line_Height);
                            }
                        }
                    }

                    // Ticks for hours
                    lock (ProppFrexx.UI.Utils.GDICache.SyncRoot)
                    {
                        // The twelve hour ticks are drawn on every paint, not only when the minute
                        // changes.
                        Brush Hour_Fill = ProppFrexx.UI.Utils.GDICache.Instance.GetSolidBrush(Multi_Color_Display ? Minute_Tick_Color : this.ForeColor);

                        for (int X = 1; X <= 12; X++)
                        {
                            g.FillEllipse(Hour_Fill, -1 * Polar_X(RD, X * 360f / 12 + 90), -1 * Polar_Y(RD, X * 360f / 12 + 90), Line_Height, Line_Height);
                        }
                    }

                    if (Show_Minute_Rim)
                    {
                        // Redrawn only when the minute changes or after Reset_Digits sets
                        // Last_Minute to -1.
                        if (Last_Minute != minute)
                        {
                            Last_Minute = minute;
                            lock (ProppFrexx.UI.Utils.GDICache.SyncRoot)
                            {
                                Brush Light_Fill = ProppFrexx.UI.Utils.GDICache.Instance.GetSolidBrush(Multi_Color_Display ? Minute_Rim_Color : this.ForeColor);
                                Brush Dark_Fill = ProppFrexx.UI.Utils.GDICache.Instance.GetSolidBrush(Dimmed_Color);

                                for (int X = 1; X <= 60; X++)
                                {
                                    // The rim radius equals RD, so lit dots cover the hour ticks
                                    // up to the current minute, while unlit dots skip every fifth
                                    // position (X % 5 == 0) and leave the hour ticks visible.
                                    if (X <= minute || X == 60)
                                        g.FillEllipse(Light_Fill, -1 * Polar_X(Math.Min(Clock_Rect.Width, Clock_Rect.Height) / 2 - Line_Height, X * 360f / 60 + 90), -1 * Polar_Y(Math.Min(Clock_Rect.Width, Clock_Rect.Height) / 2 - Line_Height, X * 360f / 60 + 90), Line_Height, Line_Height);
                                    else if (X % 5 != 0)
                                        g.FillEllipse(Dark_Fill, -1 * Polar_X(Math.Min(Clock_Rect.Width, Clock_Rect.Height) / 2 - Line_Height, X * 360f / 60 + 90), -1 * Polar_Y(Math.Min(Clock_Rect.Width, Clock_Rect.Height) / 2 - Line_Height, X * 360f / 60 + 90), Line_Height, Line_Height);
                                }
                            }
                        }
                    }
                }
                catch
                {
                }

                // Drawing failures in the rings are caught by the inner block, so the transform is
                // still reset and the date below is drawn in untransformed control coordinates.
                g.ResetTransform();
            }
            catch
            {
            }

            // The date is redrawn only when it differs from the last drawn date; Reset_Digits sets
            // Old_Date to MinValue on each background clear.
            if (Show_Date && Old_Date != Time.Date)
            {
                Old_Date = Time.Date;
                int day = Time.Day;

                Day[0].DrawDigit(day / 10, g);
                Day[1].DrawDigit(day % 10, g);

                for (int X = 0; X < 3; X++)
                {
                    // Only the first three characters of Day_Name are shown; glyph slots past a
                    // shorter name are cleared.
                    if (X < Day_Name.Length)
                        Day_Name_Digit[X].Set(Day_Name[X], g);
                    else
                        Day_Name_Digit[X].Clear(g);
                }

                for (int X = 0; X < 4; X++)
                {
                    // Month names show up to four characters, and the rest of the glyphs are
                    // cleared the same way.
                    if (X < Month_Name.Length)
                        Month_Name_Digit[X].Set(Month_Name[X], g);
                    else
                        Month_Name_Digit[X].Clear(g);
                }
            }
        }

        /// <summary>
        /// Standard background paint handler
        /// </summary>               
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Same guard as OnPaint; the digit objects do not exist before construction ends.
            if (!Already_Constructed || this.IsDisposed) return;

            // Clearing the whole control wipes every ring and digit, which is why Reset_Digits
            // follows to force OnPaint to redraw them.
            try { e.Graphics.Clear(this.BackColor); }
            catch { }

            // Runs after the clear so the seconds ring, minute rim and date are treated as not yet
            // drawn.
            Reset_Digits();
        }

        /// <summary>
        /// Get Cos value
        /// </summary>
        /// <param name="r">Radius</param>
        /// <param name="d">Degrees</param>
        /// <returns></returns>
        private float Polar_X(float r, float d)
        {
            // Converts degrees to radians before taking the cosine; Polar_X(10, 180) is -10 and
            // Polar_Y below gives the sine part, Polar_Y(10, 90) being 10.
            return (float)(r * Math.Cos(Math.PI / 180 * d));
        }

        /// <summary>
        /// Get Sin value
        /// </summary>
        /// <param name="r">Radius</param>
        /// <param name="d">Degrees</param>
        /// <returns></returns>
        private float Polar_Y(float r, float d)
        {
            return (float)(r * Math.Sin(Math.PI / 180 * d));
        }

        /// <summary>
        /// Puts the last-drawn markers back to their sentinels and calls Reset on each digit and
        /// CloseCache on each name glyph that currently exists, checking each array for null
        /// because hidden parts have none.
        /// </summary>
        private void Reset_Digits()
        {
            Last_Second = -1;
            Last_Minute = -1;
            Old_Date = DateTime.MinValue;

            if (Hour_Digit != null)
            {
                for (int X = 0; X < 4; X++)
                {
                    Hour_Digit[X].Reset();
                }
            }

            if (Second_Digit != null)
            {
                Second_Digit[0].Reset();
                Second_Digit[1].Reset();
            }

            if (Day != null)
            {
                Day[0].Reset();
                Day[1].Reset();
            }

            if (Day_Name_Digit != null)
            {
                Day_Name_Digit[0].CloseCache();
                Day_Name_Digit[1].CloseCache();
                Day_Name_Digit[2].CloseCache();
            }

            if (Month_Name_Digit != null)
            {
                Month_Name_Digit[0].CloseCache();
                Month_Name_Digit[1].CloseCache();
                Month_Name_Digit[2].CloseCache();
                Month_Name_Digit[3].CloseCache();
            }

        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            // Ignored during InitializeComponent; otherwise the layout is rebuilt before the base
            // handler and then repainted.
            if (!Already_Constructed) return;

            Refresh_Geometry();
            base.OnBackColorChanged(e);
            this.Invalidate();
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            if (!Already_Constructed) return;

            // In single-color mode every digit takes ForeColor through Configure, so a new
            // ForeColor needs a new layout.
            Refresh_Geometry();
            base.OnForeColorChanged(e);
            this.Invalidate();
        }

        protected override void OnResize(EventArgs e)
        {
            if (!Already_Constructed) return;

            // All rectangles depend on ClientSize, so a resize rebuilds the layout before
            // repainting.
            Refresh_Geometry();
            base.OnResize(e);
            this.Invalidate();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // Same relayout as OnResize, for size changes reported through SizeChanged.
            if (!Already_Constructed) return;

            Refresh_Geometry();
            base.OnSizeChanged(e);
            this.Invalidate();
        }
        #endregion //-- Private Helper Methods --//
    }
}
