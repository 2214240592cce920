/*
 * Draws a segment-style clock onto its own cached Graphics in one of five styles: wall clock,
 * stopwatch, countdown, frozen value or plain TimeSpan. InitializeDigiClock lays out, from the
 * control size, six digit drawers, two colon spacers, three fraction drawers and two lower-right
 * character cells. DrawClock turns lastTime or _ts into hours, minutes, seconds and milliseconds
 * and asks each drawer to render its part. timer1 drives redraws and ClockTick, and timer2 flips
 * the colon blink flag. The ClockType setter, ClockPause and ClockStop decide which timers run,
 * and alarms and countdown completion are detected inside DrawClock and raised as events.
 */
namespace ProppFrexx.UI
{
    using System;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;
    using ClockDesign;
    using Licensing;
    using LicenseModel;
    using ClockRendering;
    using ProppFrexx.UI.Utils;

    #region DigitalClock Control

    /// <summary>
    /// Summary description for DigitalClock.
    /// </summary>
    [Designer(typeof(DigitalClockDesigner))]
    [Guid("18AF45EB-5FD4-4c60-8090-49C5A5D580CE")]
    [DefaultProperty("TimeSpanValue")]
    [DefaultEvent("RaiseAlarm")]
    [ToolboxBitmap(typeof(DigitalClock), "Digital.DigitalClock.png")]
    [ToolboxItem(true)]
    [LicenseProvider(typeof(ProductLicenseProvider))]
    public class DigitalClock : UserControl
    {
        #region Properties

        /// <summary>Colon style.</summary>
        public enum ClockColonType
        {
            /// <summary>Show circular colons.</summary>
            Circular,
            /// <summary>Show rectangular colons.</summary>
            Rectangular
        }

        /// <summary>Number of decimal places to show in clock.</summary>
        public enum ClockDecimalPlaces : int
        {
            /// <summary>Uses DigitalClock ClockType; auto.</summary>
            Auto = -1,
            /// <summary>No decimal places.</summary>
            None,
            /// <summary>Show 1 decimal place.</summary>
            One,
            /// <summary>Show 2 decimal places.</summary>
            Two,
            /// <summary>Show 3 decimal places.</summary>
            Three
        }

        /// <summary>Clock format.</summary>
        public enum ClockFormat
        {
            /// <summary>24 Hour clock format.</summary>
            TwentyFour,
            /// <summary>12 Hour clock format.</summary>
            Twelve
        }

        /// <summary>Clock type.</summary>
        public enum ClockStyleType
        {
            /// <summary>Shows a regular Clock with hours:minutes:seconds.milliseconds.</summary>
            DigitalClock,
            /// <summary>Shows hours:minutes:seconds.milliseconds between two events.</summary>
            StopWatch,
            /// <summary>Shows time left until count reaches 00:00:00.000 then raises CountDownDone event.</summary>
            CountDown,
            /// <summary>Shows a static value.</summary>
            Freeze,
            /// <summary>Shows the "65:15:30.123" format a TimeSpan represents.</summary>
            TimeSpan
        }

        /// <summary>
        /// Set by the constructor from LicenseManager.Validate and disposed in Dispose.
        /// </summary>
        internal ProductLicense license;
        /// <summary>
        /// Six drawers in display order: hour tens, hour units, minute tens, minute units, second
        /// tens, second units. They are created or reconfigured by InitializeDigiClock.
        /// </summary>
        private SegmentDigitDrawer[] digitGroups;
        /// <summary>
        /// Index 0 is the colon between hours and minutes, and index 1 the colon between minutes
        /// and seconds.
        /// </summary>
        private SegmentDigitDrawer[] spacerGroups;
        /// <summary>
        /// The first lower-right character cell, drawn below the first fraction digit; it shows
        /// AmPmCh.
        /// </summary>
        private SegmentDigitDrawer digGroup_Colon;
        /// <summary>
        /// The second lower-right character cell, next to digGroup_Colon; it shows MilitaryCh.
        /// </summary>
        private SegmentDigitDrawer colonDJ1;
        /// <summary>
        /// Tenths, hundredths and thousandths drawers on the upper right. DrawClock draws only as
        /// many as _DecimalPlaces allows.
        /// </summary>
        private SegmentDigitDrawer digGroup_ms1;
        private SegmentDigitDrawer digGroup_ms2;
        private SegmentDigitDrawer digGroup_ms3;
        /// <summary>
        /// Blink state passed to the colon spacers. timer2 toggles it, and ClockStop, Freeze,
        /// TimeSpan and the end of a countdown force it false.
        /// </summary>
        private bool ShowColon = false;
        /// <summary>
        /// Re-entrancy guard for DrawClock. It starts true, so no drawing happens before the
        /// constructor finishes, and it stays true while a draw is in progress.
        /// </summary>
        private bool dimedOut = true;
        /// <summary>
        /// Becomes true only at the end of a successful constructor. Until then the resize and
        /// colour handlers and InitializeDigiClock return at once, because the Graphics and timers
        /// are not ready.
        /// </summary>
        private bool canDrawClock = false;
        /// <summary>
        /// Effective number of fraction digits for the current draw. DrawClock sets it from the
        /// clock style and then overrides it with _DP when that is not Auto.
        /// </summary>
        private int _DecimalPlaces = 2;
        /// <summary>
        /// Second colour handed to every drawer next to ForeColor. It is computed in
        /// SetBackForeGround.
        /// </summary>
        private Color ghost = Color.Black;
        /// <summary>
        /// Redraw timer: each tick samples the current time and raises ClockTick. IsPaused reports
        /// its Enabled flag.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        /// <summary>
        /// Colon blink timer, 1000 ms.
        /// </summary>
        private System.Windows.Forms.Timer timer2;
        /// <summary>
        /// Time sample that DrawClock reads. The timer overwrites it on every tick, so values set
        /// through TimeValue or SetTimeValue last only until the next tick while timer1 runs.
        /// </summary>
        private DateTime lastTime = DateTime.Now;
        /// <summary>
        /// Moment the countdown reaches zero. It is set by the ClockType setter to now plus
        /// _countDown and by ClockPause on resume.
        /// </summary>
        private DateTime countDownDoneTime;
        /// <summary>
        /// Scratch values filled by DrawClock and read only within the same draw.
        /// </summary>
        private int hours;
        private int minutes;
        private int seconds;
        private int milliSeconds;
        /// <summary>
        /// Surface from CreateGraphics that all drawing uses in place of the PaintEventArgs
        /// graphics. It is replaced on resize, on size change and after a failed Clear.
        /// </summary>
        private Graphics graphics;
        private ContentAlignment _CA = ContentAlignment.MiddleCenter;
        private ClockColonType _CCT = ClockColonType.Rectangular;
        /// <summary>
        /// Raw DecimalPlaces value, where -1 means Auto and lets the clock style choose.
        /// </summary>
        private int _DP = (int)ClockDecimalPlaces.Auto;
        /// <summary>
        /// StopWatch origin; elapsed time is lastTime minus this value.
        /// </summary>
        private DateTime _StartTime = DateTime.Now;
        /// <summary>
        /// Value shown in CountDown, StopWatch and TimeSpan styles. DrawClock recomputes it for the
        /// first two, so only the TimeSpan style keeps a value set from outside.
        /// </summary>
        private TimeSpan _ts = TimeSpan.Zero;
        /// <summary>
        /// Countdown length in milliseconds. It is read only when ClockType is set to CountDown,
        /// with a minimum of 10.
        /// </summary>
        private int _countDown = 10000;
        /// <summary>
        /// Pending alarm times, appended by AlarmTime. They are checked only in DigitalClock and
        /// Freeze styles.
        /// </summary>
        private List<DateTime> _aList = new List<DateTime>();
        private ClockFormat _cf = ClockFormat.TwentyFour;
        private ClockStyleType clockStyle = ClockStyleType.TimeSpan;
        private bool _Blink = true;
        private bool _Suppress0 = false;
        private bool _shouldDimGraphics = true;
        /// <summary>
        /// Character for the first lower-right cell. It is set to 'A' or 'P' in 12-hour mode, to
        /// '-' for a negative span of ten hours or more, or through AMPM.
        /// </summary>
        private char AmPmCh = ' ';
        private char MilitaryCh = ' ';

        private IContainer components = null;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public DigitalClock() : base()
        {
            // Validate the Component Licence
            license = (ProductLicense)LicenseManager.Validate(typeof(DigitalClock), this);
            // If it fails we bail the constructor
            if (license is null) return;

            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // UserPaint routes painting through OnPaint and OnPaintBackground, which both draw
            // onto the cached graphics field.
            this.SetStyle(ControlStyles.UserPaint |
                ControlStyles.SupportsTransparentBackColor, true);
            // A non-selectable control never takes focus by clicking or tabbing.
            this.SetStyle(ControlStyles.Selectable, false);
            this.UpdateStyles();

            timer1.Interval = 200;
            timer2.Interval = 1000;

            // The cached surface must exist before canDrawClock turns true, because every later
            // handler draws on it. The drawers themselves are built later, in InitializeDigiClock,
            // which runs on the first resize, size or colour change once canDrawClock is set.
            graphics = this.CreateGraphics();
            canDrawClock = true;

            // Clearing the guard only now makes any DrawClock call made during construction return
            // without drawing.
            dimedOut = false;

            // Computes the ghost colour from the designer-set BackColor and ForeColor before the
            // first layout uses it.
            SetBackForeGround();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed members are released only on an explicit dispose. The cached Graphics is
            // disposed on both paths.
            if (disposing)
            {
                if (license != null)
                {
                    license.Dispose();
                    license = null;
                }

                // The timers are stopped before the drawer references are dropped, so a pending
                // tick does not start a redraw partway through teardown. The container disposed
                // below owns both timers.
                timer1.Stop();
                timer2.Stop();
                digitGroups = null;
                spacerGroups = null;
                digGroup_Colon = null;
                colonDJ1 = null;
                digGroup_ms1 = null;
                digGroup_ms2 = null;
                digGroup_ms3 = null;
                if (components != null)
                {
                    components.Dispose();
                }
            }

            // A Graphics from CreateGraphics belongs to this control and is not part of
            // components, so it is released here.
            if (graphics != null) graphics.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Handle the background paint event.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // The supplied e.Graphics is ignored; the clear goes to the cached surface so it
            // matches the surface DrawClock uses.
            PaintBackground();
        }

        /// <summary>
        /// Handle the paint event.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // The clock is drawn onto the cached CreateGraphics surface, not onto e.Graphics, so
            // every draw path uses one surface.
            DrawClock(graphics);
        }

        #endregion Properties

        #region EventHandlers

        /// <summary>
        /// timer1 tick: takes a fresh time sample, redraws, and then notifies ClockTick
        /// subscribers. For StopWatch and CountDown the sample becomes the end point of the elapsed
        /// or remaining span in DrawClock.
        /// </summary>
        private void OnTimerFired(Object c, EventArgs e)
        {
            lastTime = DateTime.Now;
            DrawClock(graphics);
            OnClockTick(EventArgs.Empty);
        }

        /// <summary>
        /// timer2 tick, once per second by default. With blink off, the flag is forced false and
        /// then flipped below, so it ends up true and the colon stays lit.
        /// </summary>
        private void OnTimerFired2(Object c, EventArgs e)
        {
            if (!_Blink)
                ShowColon = false;

            // A frozen clock never shows a blinking colon, even if timer2 is still running.
            if (clockStyle == ClockStyleType.Freeze)
            {
                ShowColon = false;
                return;
            }

            ShowColon = !ShowColon;
        }

        #endregion EventHandlers

        /// <summary>
        /// Paint the background of the clock.
        /// </summary>
        private void PaintBackground()
        {
            // Clearing is serialized on a lock shared through GDICache. If Clear throws, the
            // surface is recreated and cleared once more, and a second failure is swallowed.
            lock (GDICache.SyncRoot)
            {
                try
                {
                    graphics.Clear(this.BackColor);
                }
                catch
                {
                    try
                    {
                        graphics.Dispose();
                    }
                    catch { }
                    graphics = this.CreateGraphics();
                    try
                    {
                        graphics.Clear(this.BackColor);
                    }
                    catch { }
                }
            }

            // Needs InitializeDigiClock to have created every drawer. The six digits, two spacers,
            // three fraction cells and two character cells are each reset after the surface is
            // cleared.
            for (int i = 0; i < 6; i++) digitGroups[i].ResetState();
            spacerGroups[0].ResetState();
            spacerGroups[1].ResetState();
            digGroup_Colon.ResetState();
            colonDJ1.ResetState();
            digGroup_ms1.ResetState();
            digGroup_ms2.ResetState();
            digGroup_ms3.ResetState();
        }

        /// <summary>
        /// Draw the digital clock on the graphics device.
        /// </summary>
        private void DrawClock(Graphics g)
        {
            // Returns at once when another draw is running, before the constructor has finished,
            // or after disposal. Otherwise it marks itself busy until the final line.
            if (dimedOut || IsDisposed) return;

            dimedOut = true;

            // Wall clock and Freeze read the digits straight from lastTime.
            if (clockStyle == ClockStyleType.DigitalClock || clockStyle == ClockStyleType.Freeze)
            {
                hours = lastTime.Hour;
                minutes = lastTime.Minute;
                seconds = lastTime.Second;
                milliSeconds = lastTime.Millisecond;

                // Example of 12-hour mode: 13:05 gives hours 1 and 'P'; 00:30 gives 0, which
                // becomes 12 with 'A'; 12:15 gives 0, which becomes 12 with 'P' because 12/12 is
                // 1.
                if (_cf == ClockFormat.Twelve)
                {
                    hours = (lastTime.Hour % 12);
                    if (hours == 0)
                        hours = 12;
                    AmPmCh = (lastTime.Hour / 12) > 0 ? 'P' : 'A';
                }

                // An alarm time that lastTime has reached is removed from the list and raises
                // RaiseAlarm. Handlers run while the busy flag is set, so any redraw they request
                // is skipped.
                for (int i = 0; i < _aList.Count; i++)
                {
                    if (lastTime >= _aList[i])
                    {
                        _aList.RemoveAt(i);
                        OnRaiseAlarm(EventArgs.Empty);
                    }
                }
            }

            // Default fraction digits per style: DigitalClock 0, Freeze and CountDown 1, StopWatch
            // and TimeSpan 2. A non-Auto DecimalPlaces replaces this below.
            switch (clockStyle)
            {
                case ClockStyleType.DigitalClock: _DecimalPlaces = 0; break;
                case ClockStyleType.Freeze: _DecimalPlaces = 1; break;
                case ClockStyleType.CountDown:
                    _DecimalPlaces = 1;
                    // Remaining time is the end moment minus the current sample. Example: with
                    // 10000 ms set at 12:00:00.000 and a sample at 12:00:10.200, _ts is -0.2 s, so
                    // it is clamped to zero, both timers stop, and CountDownDone is raised once.
                    _ts = countDownDoneTime.Subtract(lastTime);
                    if (_ts < TimeSpan.Zero)
                    {
                        _ts = TimeSpan.Zero;
                        countDownDoneTime = lastTime;
                        timer1.Enabled = false;
                        timer2.Enabled = false;
                        ShowColon = false;
                        OnCountDownDone(EventArgs.Empty);
                    }
                    break;
                case ClockStyleType.StopWatch:
                    _DecimalPlaces = 2;
                    // Elapsed time is the sample minus the start. A start later than the sample,
                    // for example after TimeValue moved lastTime backwards, shows zero.
                    _ts = lastTime.Subtract(_StartTime);
                    if (_ts < TimeSpan.Zero)
                    {
                        _ts = TimeSpan.Zero;
                    }
                    break;
                case ClockStyleType.TimeSpan: _DecimalPlaces = 2; break;
            }

            // For the span styles the digits come from _ts. A negative span is shown by its
            // absolute value, and its sign is marked separately below.
            if (clockStyle != ClockStyleType.DigitalClock && clockStyle != ClockStyleType.Freeze)
            {
                // used for both CountDown, StopWatch and TimeSpan
                if (_ts < TimeSpan.Zero)
                {
                    hours = _ts.Duration().Hours;
                    minutes = _ts.Duration().Minutes;
                    seconds = _ts.Duration().Seconds;
                    milliSeconds = (int)_ts.Duration().Milliseconds;
                }
                else
                {
                    hours = _ts.Hours;
                    minutes = _ts.Minutes;
                    seconds = _ts.Seconds;
                    milliSeconds = (int)_ts.Milliseconds;
                }
            }

            // With leading-zero suppression, a zero hour or minute field also passes true to its
            // colon instead of the blink flag.
            if (_Suppress0 && hours == 0)
            {
                spacerGroups[0].DrawColon(graphics, ColonType, true);
            }
            else
            {
                spacerGroups[0].DrawColon(graphics, ColonType, ShowColon);
            }

            if (_Suppress0 && minutes == 0)
            {
                spacerGroups[1].DrawColon(graphics, ColonType, true);
            }
            else
            {
                spacerGroups[1].DrawColon(graphics, ColonType, ShowColon);
            }

            // Hour tens: a negative span under ten hours passes 31 to the first digit in place of
            // a digit value. Suppression draws that digit through DrawLitSegments, and otherwise 0
            // is drawn.
            if (hours < 10)
            {
                if (_ts < TimeSpan.Zero)
                {
                    digitGroups[0].DrawSegment(31, g);
                }
                else if (_Suppress0)
                {
                    // Suppress Leading Zero
                    digitGroups[0].DrawLitSegments(g);
                }
                else
                {
                    digitGroups[0].DrawSegment((hours / 10), g); // leading 0
                }
            }
            else
            {
                // A negative span of ten hours or more has no free hour-tens cell, so its sign
                // goes into the first lower-right character cell as '-'.
                if (clockStyle != ClockStyleType.DigitalClock && clockStyle != ClockStyleType.Freeze && _ts < TimeSpan.Zero)
                {
                    AmPmCh = '-'; // negative TimeSpan.
                }
                digitGroups[0].DrawSegment((hours / 10), g);
            }

            if (_Suppress0 && hours == 0)
            {
                digitGroups[1].DrawLitSegments(g);
            }
            else
            {
                digitGroups[1].DrawSegment((hours % 10), g);
            }

            // Suppression blanks the minute tens digit whenever minutes are under ten, and the
            // minute units only when minutes are zero. Seconds are always drawn in full.
            if (_Suppress0 && minutes < 10)
            {
                digitGroups[2].DrawLitSegments(g);
            }
            else
            {
                digitGroups[2].DrawSegment((minutes / 10), g);
            }

            if (_Suppress0 && minutes == 0)
            {
                digitGroups[3].DrawLitSegments(g);
            }
            else
            {
                digitGroups[3].DrawSegment((minutes % 10), g);
            }

            digitGroups[4].DrawSegment((seconds / 10), g);
            digitGroups[5].DrawSegment((seconds % 10), g);

            // An explicit DecimalPlaces setting overrides the per-style default chosen above.
            if (DecimalPlaces != ClockDecimalPlaces.Auto)
            {
                _DecimalPlaces = (int)DecimalPlaces;
            }

            // Splitting milliseconds into digits, for example 487: 487%1000/100 = 4, 487%100/10 =
            // 8, 487%10 = 7.
            if (_DecimalPlaces > 0) digGroup_ms1.DrawSegment((int)((milliSeconds % 1000) / 100), g);
            if (_DecimalPlaces > 1) digGroup_ms2.DrawSegment((int)((milliSeconds % 100) / 10), g);
            if (_DecimalPlaces > 2) digGroup_ms3.DrawSegment((int)((milliSeconds % 10)), g);

            // A blank character cell goes through DrawLitSegments; any other character is drawn as
            // that character.
            if (AmPmCh == ' ')
                digGroup_Colon.DrawLitSegments(g);
            else
                digGroup_Colon.DrawCharacter(AmPmCh, g);

            if (MilitaryCh == ' ')
                colonDJ1.DrawLitSegments(g);
            else
                colonDJ1.DrawCharacter(MilitaryCh, g);

            // Reached only if no drawer call throws; the guard is released so the next draw can
            // run.
            dimedOut = false;
        }

        /// <summary>
        /// Rebuilds the whole layout from the current size and colours. It pauses both timers so no
        /// tick draws mid-rebuild, clears the surface (recreating it if Clear throws), and then
        /// creates or reconfigures every drawer. Existing drawers are reused through Configure
        /// rather than replaced.
        /// </summary>
        private void InitializeDigiClock()
        {
            if (!canDrawClock) return;

            // The names are crossed: t1 holds timer2's state and t2 holds timer1's. The restore at
            // the end is crossed the same way, so each timer gets back its own prior state.
            bool t1 = timer2.Enabled;
            bool t2 = timer1.Enabled;


            timer2.Enabled = false;
            timer1.Enabled = false;
            try
            {
                graphics.Clear(this.BackColor);
            }
            catch
            {
                try
                {
                    graphics.Dispose();
                }
                catch { }
                try
                {
                    graphics = this.CreateGraphics();
                }
                catch { }
                try
                {
                    graphics.Clear(this.BackColor);
                }
                catch { }
            }

            SetBackForeGround();

            Rectangle newClock = new Rectangle(0, 0, Width, Height);
            int hDG, hDG2, DGW, LSW;
            int StartX = 0, StartY = 0;
            int xCord;

            // Digit height is the smaller of a width-based and a height-based fit. Example for the
            // default 150x42: (140/8.8) gives 15 and (40/2.1) gives 19, so hDG=15, hDG2=30, DGW=7
            // and LSW=1.
            int spotSize = (int)(((newClock.Width - 10) / 8.8f));
            int height = (int)(((newClock.Height - 2) / 2.1f));

            hDG = spotSize < height ? spotSize : height; // Height of Each Digit
            hDG2 = 2 * hDG;					             // Length of Each Digit
            DGW = hDG / 2;                                // Width of Digit Groups Alone
            LSW = hDG / 10;				                // Line Width
            if (LSW < 1) LSW = 1;
            // Total width is ten line gaps, six digits, two spacers and the fraction column. For
            // the example this is 10+90+14+16 = 130.
            int tWidth = (10 * LSW) + (6 * hDG) + (2 * DGW) + (2 * (DGW + 1));
            // Small vertical offset from the digit height, kept between 1 and 20. For the example
            // it is 15/5 = 3.
            int extraHeight = hDG / 5;
            if (extraHeight < 1) extraHeight = 1;
            else if (extraHeight > 20) extraHeight = 20;
            // Horizontal placement: centre, left edge or right edge. For the centred example
            // StartX = (150-130+1)/2 = 10.
            if (ClockAlign == ContentAlignment.MiddleCenter ||
                ClockAlign == ContentAlignment.TopCenter ||
                ClockAlign == ContentAlignment.BottomCenter)
            {
                StartX = (newClock.Width - tWidth + extraHeight / 3) / 2;
            }
            else if (ClockAlign == ContentAlignment.MiddleLeft ||
                ClockAlign == ContentAlignment.TopLeft ||
                ClockAlign == ContentAlignment.BottomLeft)
            {
                StartX = 0;
            }
            else
            {
                StartX = (newClock.Width - tWidth) + ((extraHeight / 4) + 1);
            }

            // Vertical placement. For the middle-aligned example StartY = (42-30+3)/2 = 7.
            if (ClockAlign == ContentAlignment.MiddleCenter ||
                ClockAlign == ContentAlignment.MiddleLeft ||
                ClockAlign == ContentAlignment.MiddleRight)
            {
                StartY = (newClock.Height - hDG2 + extraHeight) / 2;
            }
            else if (ClockAlign == ContentAlignment.BottomCenter ||
                ClockAlign == ContentAlignment.BottomLeft ||
                ClockAlign == ContentAlignment.BottomRight)
            {
                StartY = newClock.Height - hDG2 + extraHeight / 2;
            }
            else
            {
                StartY = extraHeight / 2;
            }

            Rectangle dRect = new Rectangle(0, 0, hDG, hDG2);
            int yCord = StartY;
            
            if (digitGroups == null)
            {
                digitGroups = new SegmentDigitDrawer[6];
            }

            // Each digit's x adds a line gap per digit, one extra gap and one spacer width per
            // completed pair (i/2), and the widths of the earlier digits. For the example this
            // gives x = 11, 27, 51, 67, 91, 107.
            for (int i = 0; i < 6; i++)
            {
                Rectangle tmpRect = dRect;
                xCord = StartX + (LSW * (i + 1 + (i / 2))) + (i * hDG) + ((i / 2) * DGW);
                tmpRect.Offset(xCord, yCord);
                if (digitGroups[i] == null)
                {
                    digitGroups[i] = new SegmentDigitDrawer(tmpRect, this.ForeColor, ghost);
                }
                else
                {
                    digitGroups[i].Configure(tmpRect, this.ForeColor, ghost);
                }
            }

            if (spacerGroups == null)
            {
                spacerGroups = new SegmentDigitDrawer[2];
            }

            Rectangle ssRect = dRect;
            ssRect.Width = DGW;
            // First colon sits after the hour pair. In the example it is at x=43, between hour
            // units ending at 42 and minute tens at 51.
            xCord = StartX + (3 * LSW) + (2 * hDG);
            ssRect.Offset(xCord, yCord);
            if (spacerGroups[0] == null)
            {
                spacerGroups[0] = new SegmentDigitDrawer(ssRect, this.ForeColor, ghost);
            }
            else
            {
                spacerGroups[0].Configure(ssRect, this.ForeColor, ghost);
            }

            ssRect = dRect;
            ssRect.Width = DGW;
            // Second colon sits after the minute pair. In the example it is at x=83, between 82
            // and 91.
            xCord = (6 * LSW) + (4 * hDG) + DGW + StartX;
            ssRect.Offset(xCord, yCord);
            if (spacerGroups[1] == null)
            {
                spacerGroups[1] = new SegmentDigitDrawer(ssRect, this.ForeColor, ghost);
            }
            else
            {
                spacerGroups[1].Configure(ssRect, this.ForeColor, ghost);
            }

            // Fraction digits are half-height cells in the top half of the right column, each
            // shifted hDG/2+1 to the right. In the example they sit at x=124, 132 and 140, y=7.
            ssRect = dRect;
            ssRect.Width = DGW;
            ssRect.Height = ssRect.Height / 2;
            xCord = (10 * LSW) + (6 * hDG) + (2 * DGW) + StartX;
            ssRect.Offset(xCord, yCord - (extraHeight / 4));
            if (digGroup_ms1 == null)
            {
                digGroup_ms1 = new SegmentDigitDrawer(ssRect, this.ForeColor, ghost);
            }
            else
            {
                digGroup_ms1.Configure(ssRect, this.ForeColor, ghost);
            }
            ssRect.Offset((hDG / 2) + 1, 0);
            if (digGroup_ms2 == null)
            {
                digGroup_ms2 = new SegmentDigitDrawer(ssRect, this.ForeColor, ghost);
            }
            else
            {
                digGroup_ms2.Configure(ssRect, this.ForeColor, ghost);
            }

            ssRect.Offset((hDG / 2) + 1, 0);
            if (digGroup_ms3 == null)
            {
                digGroup_ms3 = new SegmentDigitDrawer(ssRect, this.ForeColor, ghost);
            }
            else
            {
                digGroup_ms3.Configure(ssRect, this.ForeColor, ghost);
            }

            // The two character cells use the same column in the bottom half, one pixel below the
            // middle. In the example they sit at y=23, x=124 and 132.
            ssRect = dRect;
            ssRect.Width = DGW;
            ssRect.Height = ssRect.Height / 2;
            xCord = (10 * LSW) + (6 * hDG) + (2 * DGW) + StartX;
            ssRect.Offset(xCord, yCord - (extraHeight / 4) + (hDG2 / 2) + 1);
            if (digGroup_Colon == null)
            {
                digGroup_Colon = new SegmentDigitDrawer(ssRect, this.ForeColor, ghost);
            }
            else
            {
                digGroup_Colon.Configure(ssRect, this.ForeColor, ghost);
            }

            ssRect.Offset((hDG / 2) + 1, 0);
            if (colonDJ1 == null)
            {
                colonDJ1 = new SegmentDigitDrawer(ssRect, this.ForeColor, ghost);
            }
            else
            {
                colonDJ1.Configure(ssRect, this.ForeColor, ghost);
            }

            timer2.Enabled = t1;
            timer1.Enabled = t2;
        }

        /// <summary>
        /// Handle the BackColor changed event.
        /// </summary>
        protected override void OnBackColorChanged(EventArgs e)
        {
            // Colour changes recompute the ghost colour and layout through InitializeDigiClock and
            // then redraw. Before construction completes the base handler is skipped as well.
            if (!canDrawClock) return;

            InitializeDigiClock();
            DrawClock(graphics);
            base.OnBackColorChanged(e);
        }

        /// <summary>
        /// Handle the ForeColor changed event.
        /// </summary>
        protected override void OnForeColorChanged(EventArgs e)
        {
            if (!canDrawClock) return;

            InitializeDigiClock();
            DrawClock(graphics);
            base.OnForeColorChanged(e);
        }

        /// <summary>
        /// Handle the resize control event.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            // A resize replaces the cached surface with a fresh one from CreateGraphics before
            // relayout, so drawing covers the new client area.
            if (!canDrawClock) return;

            if (graphics != null) graphics.Dispose();

            graphics = this.CreateGraphics();
            InitializeDigiClock();
            DrawClock(graphics);
            base.OnResize(e);
        }

        /// <summary>
        /// Handle the size changed control event.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            if (!canDrawClock) return;

            if (graphics != null) graphics.Dispose();

            graphics = this.CreateGraphics();
            InitializeDigiClock();
            DrawClock(graphics);
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// Works out the ghost colour. A transparent BackColor borrows the parent form's BackColor
        /// when there is a form. With the dim effect on, both colours are darkened by fixed factors
        /// and the brighter result wins; with it off, the ghost colour is the background itself.
        /// </summary>
        private void SetBackForeGround()
        {
            Color BC = this.BackColor;
            if (BC == Color.Transparent)
            {
                BC = this.FindForm()?.BackColor ?? BC;
            }
            if (_shouldDimGraphics)
            {
                // Get The Colors
                HLSRGB low = new HLSRGB(BC);
                HLSRGB high = new HLSRGB(this.ForeColor);

                // With Constant Variation
                low.DarkenColor(0.95f);
                high.DarkenColor(0.22f);
                if (low.Luminance > high.Luminance)
                    ghost = low.Color;
                else
                    ghost = high.Color;
            }
            else
            {
                ghost = BC;
            }

        }

        /// <summary>
        /// Gets or Sets the control position (default is MiddleCenter).
        /// </summary>
        [Browsable(true)]
        [Category("Appearance")]
        [Description("Determines the position of the digital clock display within the control bounds.")]
        [DefaultValue(typeof(ContentAlignment), "MiddleCenter")]
        public ContentAlignment ClockAlign
        {
            get { return _CA; }
            set
            {
                // Alignment only moves StartX and StartY, so the layout is rebuilt before
                // repainting.
                _CA = value;
                InitializeDigiClock();
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or Sets the colon type of the clock (default is Rectangular).
        /// </summary>
        [Browsable(true)]
        [Category("Appearance")]
        [DefaultValue(typeof(ClockColonType), "Rectangular")]
        [Description("Gets or Sets the colon type of the clock.")]
        public ClockColonType ColonType
        {
            get { return _CCT; }
            set
            {
                _CCT = value;
                InitializeDigiClock();
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or Sets the number of decimal places (milliseconds) to shown.
        /// </summary>
        [Browsable(true)]
        [Category("Appearance")]
        [DefaultValue(typeof(ClockDecimalPlaces), "Auto")]
        [Description("Gets or Sets the number of decimal places (milliseconds) to shown.")]
        public ClockDecimalPlaces DecimalPlaces
        {
            get { return (ClockDecimalPlaces)_DP; }
            set
            {
                _DP = (int)value;
                InitializeDigiClock();
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or Sets the current time value of the DigitalClock.
        /// </summary>
        [Browsable(true)]
        [Category("Behavior")]
        [Description("Gets or Sets the current time value of the DigitalClock.")]
        public DateTime TimeValue
        {
            get { return lastTime; }
            // Shown directly in DigitalClock and Freeze styles. While timer1 runs the next tick
            // overwrites it, so a fixed display needs Freeze or a stopped clock.
            set { lastTime = value; DrawClock(graphics); }
        }

        /// <summary>
        /// Gets or Sets the current time span value of the DigitalClock.
        /// </summary>
        [Browsable(true)]
        [Category("Behavior")]
        [DefaultValue(typeof(TimeSpan), "00:00:00")]
        [Description("Gets or Sets the current time span value of the DigitalClock.")]
        public TimeSpan TimeSpanValue
        {
            get { return _ts; }
            // Displayed as is only in TimeSpan style. In CountDown and StopWatch styles, the next
            // DrawClock recomputes _ts.
            set { _ts = value; DrawClock(graphics); }
        }

        /// <summary>
        /// Gets or Sets the update interval of the internal timer in milliseconds (default is 200ms and must be greater than 33ms).
        /// </summary>
        [Browsable(true)]
        [Category("Behavior")]
        [DefaultValue(200)]
        [Description("Gets or Sets the update interval of the internal timer in milliseconds (default is 200ms and must be greater than 33ms).")]
        public int UpdateInterval
        {
            get { return this.timer1.Interval; }
            set
            {
                // Clamped to a floor of 33 ms: 20 becomes 33 and 34 stays 34. Applies to the
                // redraw timer only, not the blink timer.
                if (value > 33)
                    this.timer1.Interval = value;
                else
                    this.timer1.Interval = 33;
            }
        }

        /// <summary>
        /// Gets or Sets count down time in milliseconds.
        /// </summary>
        [Browsable(true)]
        [Category("Behavior")]
        [DefaultValue(10000)]
        [Description("Gets or Sets count down time in milliseconds.")]
        public int CountDownTime
        {
            get { return _countDown; }
            set
            {
                // Stored only; a new length takes effect the next time ClockType is set to
                // CountDown.
                if (value < 10) _countDown = 10;
                else _countDown = value;
            }
        }

        /// <summary>
        /// Sets (adds) an optional AlarmTime which should be raised.
        /// </summary>
        [Browsable(false)]
        [Category("Behavior")]
        [DefaultValue(null)]
        [Description("Sets (adds) an optional AlarmTime which should be raised.")]
        public DateTime AlarmTime
        {
            // Write-only. Only times later than now are queued; past times are dropped silently,
            // and duplicates are kept as separate entries.
            set
            {
                if (value > DateTime.Now)
                {
                    _aList.Add(value);
                }
            }
        }

        /// <summary>
        /// Gets or Sets the display format (default is TwentyFour).
        /// </summary>
        [Browsable(true)]
        [Category("Appearance")]
        [DefaultValue(typeof(ClockFormat), "TwentyFour")]
        [Description("Gets or Sets the display format (default is TwentyFour).")]
        public ClockFormat ClockDisplayFormat
        {
            get { return _cf; }

            set
            {
                // Clears the surface and resets the drawers so no old digits or AM/PM cell remain
                // before the repaint.
                _cf = value;
                PaintBackground();
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or Sets the type of clock to use (default is TimeSpan).
        /// </summary>
        [Browsable(true)]
        [Category("Appearance")]
        [DefaultValue(typeof(ClockStyleType), "TimeSpan")]
        [Description("Gets or Sets the type of clock to use (default is TimeSpan).")]
        public ClockStyleType ClockType
        {
            get { return clockStyle; }
            set
            {
                // Changing style stops the redraw timer first; each case then decides which timers
                // run. StopWatch leaves timer1 off, so a stopwatch starts counting only through
                // ClockPause or StopWatchStart.
                clockStyle = value;
                timer1.Enabled = false;
                switch (clockStyle)
                {
                    case ClockStyleType.DigitalClock:
                        if (!timer1.Enabled) timer1.Enabled = true;
                        if (_Blink && !timer2.Enabled)
                            timer2.Enabled = true;
                        break;
                    case ClockStyleType.StopWatch:
                        AmPmCh = ' ';
                        // The start point and the sample are the same moment, so the stopwatch
                        // shows zero until it is started.
                        _StartTime = DateTime.Now;
                        lastTime = _StartTime;
                        if (_Blink && !timer2.Enabled)
                            timer2.Enabled = true;
                        break;
                    case ClockStyleType.CountDown:
                        AmPmCh = ' ';
                        lastTime = DateTime.Now;
                        // Fixes the end moment now from the current CountDownTime, so setting
                        // CountDown again restarts the countdown.
                        countDownDoneTime = lastTime.AddMilliseconds(_countDown);
                        if (!timer1.Enabled) timer1.Enabled = true;
                        if (_Blink && !timer2.Enabled)
                            timer2.Enabled = true;
                        break;
                    // Freeze keeps timer2 in its current state, but the timer2 handler keeps the
                    // colon hidden in this style.
                    case ClockStyleType.Freeze:
                        timer1.Enabled = false;
                        ShowColon = false;
                        break;
                    case ClockStyleType.TimeSpan:
                        timer1.Enabled = false;
                        timer2.Enabled = false;
                        ShowColon = false;
                        break;
                }

                // The layout is rebuilt and the new style is drawn at once, not on the next paint.
                InitializeDigiClock();
                DrawClock(graphics);
            }
        }

        /// <summary>
        /// Gets or Sets if a blick effect should be used when displaying the clock colons.
        /// </summary>
        [Browsable(true)]
        [Category("Appearance")]
        [DefaultValue(true)]
        [Description("Gets or Sets if a blick effect should be used when displaying the clock colons.")]
        public bool BlinkEffect
        {
            get { return _Blink; }
            set
            {
                _Blink = value;
                if (_Blink)
                {
                    // The blink timer is started only for the three running styles; the TimeSpan
                    // and Freeze styles show no blinking colon.
                    if ((clockStyle == ClockStyleType.DigitalClock ||
                        clockStyle == ClockStyleType.CountDown ||
                        clockStyle == ClockStyleType.StopWatch) &&
                        !timer2.Enabled)
                    {
                        timer2.Enabled = true;
                    }
                }
                else
                {
                    timer2.Enabled = false;
                }

                if (clockStyle == ClockStyleType.TimeSpan ||
                     clockStyle == ClockStyleType.Freeze)
                {
                    ShowColon = false;
                }
                else
                {
                    ShowColon = _Blink;
                }
            }
        }

        /// <summary>
        /// Gets or Sets if leading zeros should be suppressed (default is FALSE).
        /// </summary>
        [Browsable(true)]
        [Category("Appearance")]
        [DefaultValue(false)]
        [Description("Gets or Sets if leading zeros should be suppressed (default is FALSE).")]
        public bool SuppressLeadingZero
        {
            get { return _Suppress0; }
            set
            {
                // Clears old digits so that cells suppressed by the new setting do not keep their
                // previous segments.
                _Suppress0 = value;
                PaintBackground();
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or Sets if a dimmed effect should be used when displaying the digital numbers.
        /// </summary>
        [Browsable(true)]
        [Category("Appearance")]
        [DefaultValue(true)]
        [Description("Gets or Sets if a dimmed effect should be used when displaying the digital numbers.")]
        public bool DimEffect
        {
            get { return _shouldDimGraphics; }
            set
            {
                _shouldDimGraphics = value;
                // Recomputes the ghost colour before relayout so that every drawer gets the new
                // second colour.
                SetBackForeGround();
                InitializeDigiClock();
                Invalidate();
            }
        }

        /// <summary>
        /// Get if the clock is currently paused.
        /// </summary>
        [Category("Behavior")]
        [Browsable(false)]
        [Description("Get if the clock is currently paused.")]
        public bool IsPaused
        {
            get
            {
                // True whenever the redraw timer is off. This includes the TimeSpan and Freeze
                // styles and a StopWatch that was never started.
                if (timer1.Enabled)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Gets or Sets the first lower right AMPM character to the given value.
        /// </summary>
        [Browsable(true)]
        [Category("Behavior")]
        [DefaultValue(' ')]
        [Description("Gets or Sets the first lower right AMPM character to the given value.")]
        public char AMPM
        {
            get { return AmPmCh; }
            set
            {
                // Input is uppercased, so 'p' is stored as 'P'. A character that is not in the
                // accepted set leaves the current one unchanged and does not redraw.
                char chr = char.ToUpper(value);
                if (chr == '_' || chr == ' ') chr = ' ';

                if ("APMG+-".IndexOf(chr) >= 0)
                {
                    AmPmCh = chr;
                    DrawClock(graphics);
                }
            }
        }

        /// <summary>
        /// Gets or Sets the second lower right AMPM character to the given value.
        /// </summary>
        [Browsable(true)]
        [Category("Behavior")]
        [DefaultValue(' ')]
        [Description("Gets or Sets the second lower right AMPM character to the given value.")]
        public char AMPM2
        {
            get { return MilitaryCh; }
            set
            {
                // Same rules as AMPM, for the second character cell.
                char chr = char.ToUpper(value);
                if (chr == '_' || chr == ' ') chr = ' ';

                if ("APMG+-".IndexOf(chr) >= 0)
                {
                    MilitaryCh = chr;
                    DrawClock(graphics);
                }
            }
        }

        /// <summary>
        /// Gets the effective drawing height of the digital display.
        /// </summary>
        [Browsable(false)]
        [Description("Gets the effective drawing height of the digital display.")]
        public int EffectiveHeight
        {
            // Height of the first digit cell, which is 2*hDG; 30 for the default 150x42 layout.
            // Valid only after InitializeDigiClock has created the drawers.
            get { return digitGroups[0].bounds.Height; }

        }

        /// <summary>
        /// Gets the effective drawing width of the digital display.
        /// </summary>
        [Browsable(false)]
        [Description("Gets the effective drawing width of the digital display.")]
        public int EffectiveWidth
        {
            // Distance from the left edge of the first digit to the right edge of the third
            // fraction digit: 147-11 = 136 for the default layout. This holds even when fewer
            // fraction digits are drawn.
            get { return (digGroup_ms3.bounds.Right - digitGroups[0].bounds.Left); }

        }

        /// <summary>
        /// <para>Set the current time value of the DigitalClock.</para>
        /// </summary>
        /// <param name="seconds">Seconds since (00:00:00</param>
        /// <remarks><para>The TimeValue as well as the TimeSpanValue can be used to set
        /// the time values of the clock display. One (1) is second.</para></remarks>
        public void SetTimeValue(double seconds)
        {
            // The seconds are counted from January 1 of the current year, so only the time of day
            // is visible. Example: 3661.5 displays 01:01:01.500.
            lastTime = new DateTime(DateTime.Now.Year, 1, 1).AddSeconds(seconds);
            DrawClock(graphics);
        }

        /// <summary>
        /// <para>Set the current time span value of the DigitalClock.</para>
        /// </summary>
        /// <param name="milliSeconds">Milliseconds since (00:00:00.000).</param>
        /// <remarks><para>The TimeSpanValue as well as the TimeValue can be used to set
        /// the "time" values of the clock display.</para>
        /// <para>When using the TimeSpan to negatively offset a countdown clock, it will show negative time.</para></remarks>
        public void SetTimeSpan(int milliSeconds)
        {
            TimeSpanValue = TimeSpan.FromMilliseconds(milliSeconds);
        }

        /// <summary>
        /// <para>Set the current time span value of the DigitalClock.</para>
        /// </summary>
        /// <param name="seconds">Seconds since (00:00:00</param>
        /// <remarks><para>The TimeSpanValue as well as the TimeValue can be used to set
        /// the "time" values of the clock display. One (1) is second.</para>
        /// <para>When using the TimeSpan to negatively offset a countdown clock, it will show negative time.</para></remarks>
        public void SetTimeSpan(double seconds)
        {
            // Values outside the TimeSpan range become zero rather than reaching FromSeconds,
            // which throws OverflowException on them.
            if (seconds <= TimeSpan.MinValue.TotalSeconds)
            {
                TimeSpanValue = TimeSpan.FromSeconds(-0);
            }
            else if (seconds >= TimeSpan.MaxValue.TotalSeconds)
            {
                TimeSpanValue = TimeSpan.FromSeconds(0);
            }
            else
            {
                TimeSpanValue = TimeSpan.FromSeconds(seconds);
            }
        }

        /// <summary>
        /// Used to stop the DigitalClock display.
        /// </summary>
        public void ClockStop()
        {
            // Stops both timers, hides the colons and draws once more, so the display holds the
            // last sample.
            timer1.Enabled = false;
            timer2.Enabled = false;
            ShowColon = false;
            DrawClock(graphics);
        }

        /// <summary>
        /// Used to start / pause the DigitalClock display.
        /// </summary>
        /// <param name="reset">Used by CountDown and StopWatch Modes to Reset or</param>
        /// <remarks>When you pause the clock, you can upon starting up again use the
        /// <paramref>reset</paramref> to not "loose" the time already elapsed.
        /// Time used while the clock is paused is also included in TimeSpan caluclations.
        /// Use the default of false if you want it to count from where lost.
        /// </remarks>
        public void ClockPause(bool reset)
        {
            // Toggles timer1. With reset, pausing records the current span and resuming rebuilds
            // the end or start point from it, so paused time is excluded. Example: a stopwatch
            // paused at 5 s and resumed 30 s later restarts from 5 s. Without reset, the old start
            // point is kept, and the pause counts as elapsed time.
            if (!timer1.Enabled)
            {
                if (reset)
                {
                    if (clockStyle == ClockStyleType.CountDown)
                    {
                        lastTime = DateTime.Now;
                        countDownDoneTime = lastTime.AddMilliseconds(_ts.TotalMilliseconds);
                    }
                    else if (clockStyle == ClockStyleType.StopWatch)
                    {
                        lastTime = DateTime.Now;
                        _StartTime = lastTime.Subtract(_ts);
                    }
                }
                timer1.Enabled = true;
            }
            else
            {
                timer1.Enabled = false;
                if (reset)
                {
                    if (clockStyle == ClockStyleType.CountDown)
                    {
                        _ts = countDownDoneTime.Subtract(lastTime);
                    }
                    else if (clockStyle == ClockStyleType.StopWatch)
                    {
                        _ts = lastTime.Subtract(_StartTime);
                    }
                }
            }
        }

        /// <summary>
        /// Starts the StopWatch Clock display from zero; active immediately.
        /// </summary>
        public void StopWatchStart()
        {
            // The style field is set directly, so the ClockType setter's relayout, timer logic and
            // AM/PM clearing do not run here.
            _StartTime = DateTime.Now;
            if (clockStyle != ClockStyleType.StopWatch)
                clockStyle = ClockStyleType.StopWatch;
            if (!timer1.Enabled) timer1.Enabled = true;
            if (!timer2.Enabled) timer2.Enabled = true;
        }

        /// <summary>
        /// Stops the StopWatch Clock display and resets it to 00:00:00.00; active immediately.
        /// </summary>
        public void StopWatchReset()
        {
            // Stops both timers first, then moves the start point and the sample to now, so the
            // next draw shows zero elapsed time.
            ClockStop();
            _StartTime = DateTime.Now;
            lastTime = _StartTime;
        }

        /// <summary>
        /// Used to clear the DigitalClock Alarms.
        /// </summary>
        public void ClearAlarm()
        {
            _aList.Clear();
        }

        #region Events

        /// <summary>
        /// Occurs when the CountDown is over.
        /// </summary>
        [Category("Action")]
        [Description("Occurs when the CountDown is over.")]
        public event CountDown CountDownDone;
        /// <summary>
        /// Raised from DrawClock while it is marked busy, after both timers have stopped.
        /// </summary>
        protected virtual void OnCountDownDone(EventArgs e)
        {
            if (CountDownDone != null)
                CountDownDone(this, e);
        }

        /// <summary>
        /// Occurs when the AlarmTime is reached.
        /// </summary>
        [Category("Action")]
        [Description("Occurs when the AlarmTime is reached.")]
        public event Alarm RaiseAlarm;
        /// <summary>
        /// Raised once for each alarm entry removed from the queue, from inside DrawClock.
        /// </summary>
        protected virtual void OnRaiseAlarm(EventArgs e)
        {
            if (RaiseAlarm != null)
                RaiseAlarm(this, e);
        }

        /// <summary>
        /// Occurs with each clock tick.
        /// </summary>
        [Category("Action")]
        [Description("Occurs with each clock tick.")]
        public event EventHandler ClockTick;
        /// <summary>
        /// Raised from the timer1 tick after the redraw, so handlers see the updated TimeValue.
        /// </summary>
        protected virtual void OnClockTick(EventArgs e)
        {
            if (ClockTick != null)
            {
                ClockTick(this, e);
            }
        }

        /// <summary>Represents the method that handles the CountDownDone event of a <see cref="DigitalClock"/></summary>
        /// <remarks>Occurs when the CountDown is reached.</remarks>
        public delegate void CountDown(object sender, EventArgs e);

        /// <summary>Represents the method that handles the RaiseAlarm event of a <see cref="DigitalClock"/></summary>
        /// <remarks>Occurs when the AlarmTime is reached.</remarks>
        public delegate void Alarm(object sender, EventArgs e);

        #endregion Events

        #region Designer Stuff

        /// <summary>
        /// Designer setup. Setting BackColor, ForeColor and Size here triggers the colour and
        /// resize handlers, which return at once because canDrawClock is still false. The
        /// components container takes ownership of both timers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Interval = 200;
            this.timer1.Tick += new System.EventHandler(this.OnTimerFired);
            // 
            // timer2
            // 
            this.timer2.Interval = 1000;
            this.timer2.Tick += new System.EventHandler(this.OnTimerFired2);
            // 
            // DigitalClock
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.ForeColor = System.Drawing.Color.Red;
            this.Name = "DigitalClock";
            this.Size = new System.Drawing.Size(150, 42);
            this.ResumeLayout(false);

        }

        #endregion Designer Stuff
    }

    #endregion DigitalClock Control
}
