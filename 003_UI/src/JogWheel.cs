#region Imports
// 
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;

using ProppFrexx.UI.Utils;
using ProppFrexx.UI.Properties;
//
#endregion Imports


namespace ProppFrexx.UI
{
    //
    /**************************************************************************/
    /*************************** JOG WHEEL CLASS ******************************/
    #region JogWheel Class

    //
    // Usercontrol JogWheel
    [ToolboxBitmap(typeof(JogWheel), "JogWheel.JogWheel.png")]
    [ToolboxItem(true)]
    [DefaultEvent("ValueChanged")]
    [DefaultProperty("Value")]
    [Guid("C4B70091-29DD-4855-9393-A70CFA8A8001")]
    [DesignerAttribute(typeof(WheelDesign.JogWheelDesigner))]
    [LicenseProviderAttribute(typeof(Licensing.ProductLicenseProvider))]
    public class JogWheel : System.Windows.Forms.UserControl
    {

        #region Architecture

        #region fields

        // license obtained when the control is created
        internal LicenseModel.ProductLicense licenseHandle;
        //
        private double centerValue;                     // middle between minimum and maximum
        /// <summary>
        /// Divisor in every value/angle conversion. It is recomputed from maximum - minimum in
        /// RecalcWheel, so the initial 200 only holds until the constructor runs, which matches the
        /// -100..100 defaults below.
        /// </summary>
        private double valueSpan = 200d;                // span between the min and max value
        //
        private PointF center;                          // the jog wheel center (to be followed on resize)
        /// <summary>
        /// Placeholder sizes; RecalcWheel replaces both rectangles from the control size before the
        /// first paint and again on every resize or geometry change.
        /// </summary>
        private RectangleF outerRect = new RectangleF(0, 0, 100, 100);   // the outer wheel rectangle
        private RectangleF innerRect = new RectangleF(0, 0, 100, 100);   // the inner wheel rectangle
        //
        // styling properties
        private float wheelMargin = 0.5f;               // margin around the wheel
        /// <summary>
        /// Shifts the center and the origin of both rectangles a quarter pixel up and left. With a
        /// 100 px control the center becomes (49.75, 49.75).
        /// </summary>
        private float extraDistance = -0.25f;           // tweak of the outer edges (rounding issues)
        //

        #region jog wheel statics

        //
        private ProppFrexx.UI.Utils.ProppFrexxTimer rpmTimer = new ProppFrexx.UI.Utils.ProppFrexxTimer(40);
        /// <summary>
        /// A private clone that PaintText sets to centered alignment on every call, and that
        /// Dispose releases.
        /// </summary>
        private StringFormat textFormat = (StringFormat)StringFormat.GenericTypographic.Clone(); // for centering the text

        #endregion jog wheel statics


        #region VinylMode

        //
        // suppress control events (turned on during preset and range changes)
        private bool suppressEvents = false;

        // the wheel is held with the mouse in vinyl mode
        private bool vinylHolding = false;

        //
        private float msPerRound = 1818.18f;            // milliseconds for one round
        /// <summary>
        /// Initial animation rates. EnableRPMAnimator overwrites msPerRound, degreePerTick and
        /// degreePerMs from rpm whenever rpm is positive, so these starting values only matter
        /// before that first call.
        /// </summary>
        private float degreePerTick = 5.9f;             // degrees the rpm line moves per timer tick
        /// <summary>
        /// Used only as the speed reference in vinyl mode: a hand movement of exactly degreePerMs
        /// degrees per millisecond reports a vinyl speed of 1.
        /// </summary>
        private float degreePerMs = 0.1475f;            // degrees the rpm line moves per millisecond

        //
        // flag to setup/enable or disable animation
        private bool rpmAnimate = true;

        //
        // animate in reverse direction
        private bool rpmReverse = false;

        // rpm properties
        private float rpmDegree;
        /// <summary>
        /// Zero hides the rpm line and stops the timer. The RPM setter clamps to -1..100; -1 draws
        /// the line without the timer, so in vinyl mode only mouse movement turns it; positive
        /// values run the timer.
        /// </summary>
        private float rpm;
        private Color rpmColor = Color.White;
        private Size rpmSize = new Size(1, 15);
        /// <summary>
        /// Pixel distance added to the rpm line's inner end, pushing the line toward the center
        /// (see PaintRPMLine).
        /// </summary>
        private int rpmOffset;
        private string wheelText = "";

        // vinyl movement tracking
        private DateTime moveTime = DateTime.Now;
        /// <summary>
        /// Time of the previous vinyl mouse move. OnMouseDown resets it, so the first move after
        /// pressing measures from the press, not from an old move.
        /// </summary>
        private DateTime lastMoveTime = DateTime.Now;
        private TimeSpan moveElapsed = TimeSpan.Zero;
        /// <summary>
        /// Signed angle between the new pointer angle and the current value's angle, folded into
        /// roughly ±275°, added to rpmDegree so the rpm line follows the hand.
        /// </summary>
        private float moveDegree;
        /// <summary>
        /// Average of currentSpeed, lastSpeed and speedBeforeLast, reported as the Value of each
        /// Vinyl event. OnMouseDown zeroes the averaging state so a new hold starts from
        /// standstill.
        /// </summary>
        private float vinylSpeed = 1f;
        private float currentSpeed = 1f;
        private float lastSpeed = 1f;
        private float speedBeforeLast = 1f;
        /// <summary>
        /// Raw wheel value under the pointer in vinyl mode, before the wrap logic produces
        /// currentValue from it.
        /// </summary>
        private double vinylValue;

        #endregion VinylMode


        #region common: appearance

        //
        private FocusStyle focusStyle = FocusStyle.CornersOnly;
        /// <summary>
        /// Used for the focus corners and, when ShowFocus includes the wheel, for both outlines
        /// instead of colorOutline.
        /// </summary>
        private Color colorFocus = Color.DimGray;

        //
        private Color colorOutline = Color.Silver;
        /// <summary>
        /// Width is the pen thickness of the jog line; Height is its total drawn length, including
        /// the round caps (see PaintLine).
        /// </summary>
        private Size lineSize = new Size(3, 15);
        //
        private int outlineWidthOuter = 1;
        private int outlineWidthInner = 1;
        /// <summary>
        /// Extra pixels between the control border and the jog line's outer end.
        /// </summary>
        private int lineOffset;
        private Color lineColorDefault = Color.Gray;
        private Color lineColorScrub = Color.Red;
        private Color lineColorJog = Color.Green;

        //
        private int outerWidth = 15;
        private int outerOffset;
        private WheelDrawingStyle wheelStyle = WheelDrawingStyle.InnerSunkenOuterRaised;

        //
        // wheel fill colors
        private Color outerColor = Color.White;
        private Color outerShadeColor = Color.Gray;
        private float outerShade = 0.6f;
        private Color innerColor = Color.White;
        private Color innerShadeColor = Color.Gray;
        private float innerShade = 0.85f;
        //

        #endregion common: appearance


        #region common: important runtime data

        //
        private double currentValue;                    // current value
        /// <summary>
        /// Value the Value setter and the vinyl move path subtract from the new value to compute
        /// delta.
        /// </summary>
        private double previousValue;                   // previous value; to calculate the delta
        //
        private double delta;                           // last delta (direction -/+)
        //
        private double minimum = -100d;
        private double maximum = 100d;
        /// <summary>
        /// Step for arrow keys and plain mouse wheel; the setter ignores values that are not
        /// positive, so it stays above zero.
        /// </summary>
        private double smallChange = 1d;
        private double largeChange = 10d;
        /// <summary>
        /// Read by OnDoubleClick; when false, double clicks leave the value unchanged.
        /// </summary>
        private bool allowDblClickReset = true;
        //
        // configured mode
        private JogWheelMode wheelMode = JogWheelMode.JogAndScrub;

        //
        // current operating mode
        private JogWheelMode currentMode = JogWheelMode.Jog;
        //
        JogWheelValueEventHandler valueChangedHandler = null;
        //
        // drag area while the mouse button is down
        Rectangle dragRect = Rectangle.Empty;
        //
        // cursor helper for mouse down: show hand while jogging
        Cursor previousCursor = Cursors.Default;

        #endregion common: important runtime data

        //

        #endregion fields


        #region .ctor

        //
        // .ctor
        //
        public JogWheel()
        {
            // Validate either returns a license or ends construction through its own exception;
            // the returned handle is kept and released in Dispose.
            licenseHandle = (LicenseModel.ProductLicense)LicenseManager.Validate(typeof(JogWheel), this);
            // Without a license handle, construction stops here, so no styles, timer tick handler
            // or wheel geometry are set up and the fields keep their declared defaults.
            if (licenseHandle == null)
                return;

            // Sets the 100x100 starting size, which the RecalcWheel call below depends on.
            InitializeComponent();

            // Opaque plus UserPaint means Windows paints no background, so OnPaint must clear the
            // whole area itself. The double-buffer flags avoid flicker, ResizeRedraw repaints on
            // size changes, and Selectable lets the control take focus for keyboard input.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.ResizeRedraw | ControlStyles.Selectable | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            // Pushes the changed style bits to the existing window handle so they take effect
            // immediately.
            this.UpdateStyles();

            // tick event
            rpmTimer.Tick += new EventHandler(RpmTimer_Tick);

            // standard shades
            ProppFrexx.UI.Utils.HLSRGB hlsch = new ProppFrexx.UI.Utils.HLSRGB(outerColor);
            // Derives the darker gradient end color from outerColor using the outerShade factor.
            // PaintWheel fills each wheel with a gradient between a color and its shade.
            hlsch.DarkenColor(outerShade);
            outerShadeColor = hlsch.Color;

            // The same helper object is reused: it is set to the inner color and darkened by
            // innerShade to get the inner wheel's gradient end.
            hlsch.Color = innerColor;
            hlsch.DarkenColor(innerShade);
            innerShadeColor = hlsch.Color;

            // calculate positions
            RecalcWheel();
            //
            Invalidate();
            //
        }

        #endregion .ctor


        /// <summary>
        /// ProppFrexx.UI.JogWheel dispose overrider
        /// </summary>
        /// <param name="disposing">bool disposing</param>
        protected override void Dispose(bool disposing)
        {
            // The timer is stopped on both dispose paths, so no tick can call Invalidate on a
            // control being torn down.
            if (rpmTimer.Enabled)
                DisableRPMAnimator();

            // Managed resources are only released when disposing explicitly, not when called from
            // a finalizer.
            if (disposing)
            {
                if (licenseHandle != null)
                {
                    licenseHandle.Dispose();
                    licenseHandle = null;
                }

                // Frees the cloned StringFormat created in the field initializer; PaintText must
                // not run after this.
                textFormat.Dispose();

                // Detaches the tick handler so the timer object keeps no reference to this
                // control.
                rpmTimer.Tick -= new EventHandler(RpmTimer_Tick);
            }

            // base class
            base.Dispose(disposing);
        }

        #endregion Architecture

        #region Calculation

        /// <summary>
        /// recalculates the value span, center and wheel rectangles
        /// </summary>
        private void RecalcWheel()
        {
            // Example: minimum -100 and maximum 100 give a span of 200 and a centerValue of 0.
            // Every setter that changes the range or geometry calls this, so the two stay in step
            // with minimum and maximum.
            valueSpan = maximum - minimum;
            centerValue = minimum + valueSpan / 2d;

            // The center follows the control size. Only Width is used for radii elsewhere, which
            // relies on OnResize keeping the control square.
            center = new PointF(this.Width / 2.0f + extraDistance, this.Height / 2.0f + extraDistance);

            outerRect = new RectangleF(extraDistance, extraDistance, this.Width, this.Height);
            // Shrinks both sides by margin plus outerOffset. For a 100x100 control with margin 0.5
            // and offset 0, the outer rectangle is x = 0.25, width 99.
            outerRect.Inflate(-1.0f * wheelMargin - outerOffset, -1.0f * wheelMargin - outerOffset);

            innerRect = new RectangleF(extraDistance, extraDistance, this.Width, this.Height);
            // The inner rectangle is inset further by outerWidth, so the ring between the two
            // ellipses is outerWidth pixels wide. With defaults the inner rectangle is x = 15.25,
            // width 69.
            innerRect.Inflate(-1 * outerWidth - wheelMargin - outerOffset, -1 * outerWidth - wheelMargin - outerOffset);
        }
        //

        /// <summary>
        /// get the value belonging to a position on the wheel
        /// </summary>
        /// <param name="c">mouse position</param>
        /// <param name="limitJump">true: keep the current value when the new one jumps more than a quarter of the span</param>
        private double ValueFromPoint(PointF c, bool limitJump)
        {
            // g holds the pointer angle in degrees, measured clockwise on screen from the bottom
            // of the wheel; h is the value it maps to.
            double g = 0;
            double h = 0;
            //

            // full circle
            if (currentMode == JogWheelMode.Jog)
            {
                // Screen Y grows downward, so the left and right halves use mirrored ratios. In
                // jog mode bottom = 0°, left = 90°, top = 180°, right = 270° and bottom again
                // 360°, giving minimum at the bottom and centerValue at the top.
                if (c.X <= center.X)
                {
                    // Example on a 100 px control with center (49.75, 49.75): a pointer at (40,
                    // 10) gives 39.75 / 9.75 ≈ 4.08, atan ≈ 76.2°, so g ≈ 166.2° and h ≈ -100 +
                    // 166.2·200/360 ≈ -7.7.
                    g = ((double)(center.Y - c.Y)) / ((double)(center.X - c.X));
                    g = System.Math.Atan(g);
                    // The constant converts radians to degrees. Adding 90° maps atan's -90..90
                    // range on the left half onto 0..180.
                    g = 90d + g * 57.29577951308232;
                }
                else if (c.X > center.X)
                {
                    // On the right half the ratio is taken from the center toward the pointer, and
                    // adding 270° maps it onto 180..360.
                    g = ((double)(c.Y - center.Y)) / ((double)(c.X - center.X));
                    g = System.Math.Atan(g);
                    g = 270d + g * 57.29577951308232;
                }
                //
                h = minimum + g * valueSpan / 360d;
            }

            // three quarter circle
            else
            {
                // The scrub wheel covers 270° with a 90° gap at the bottom. Left-level is 45°, top
                // is 135° (the center value) and right-level is 225°; the lower corners run past
                // 0° and 270° and are clamped below.
                if (c.X <= center.X)
                {
                    g = ((double)(center.Y - c.Y)) / ((double)(center.X - c.X));
                    g = System.Math.Atan(g);
                    // Example: a pointer level with the center on the left gives g = 45°, so h =
                    // -100 + 45·200/270 ≈ -66.7.
                    g = 45d + g * 57.29577951308232;
                }
                else if (c.X > center.X)
                {
                    g = ((double)(c.Y - center.Y)) / ((double)(c.X - center.X));
                    g = System.Math.Atan(g);
                    // Points in the bottom right reach up to 315°, which maps above maximum and is
                    // clamped to it.
                    g = 225d + g * 57.29577951308232;
                }
                //
                h = minimum + g * valueSpan / 270d;
            }
            //
            if (h > maximum)
            {
                // Clamps the result to the range: scrub positions in the bottom gap, and jog
                // results at the joint, end up at the nearest limit.
                h = maximum;
            }
            else if (h < minimum)
            {
                h = minimum;
            }
            //
            if (limitJump && Math.Abs(currentValue - h) > valueSpan / 4d)
            {
                // Scrub drags pass limitJump = true. With a span of 200, any jump of more than 50
                // from the current value is ignored. For example, from 0 a pointer at -66.7 leaves
                // the value at 0, so crossing the gap at the bottom cannot flip the value from one
                // end to the other.
                return currentValue;
            }
            return h;
        }
        //

        /// <summary>
        /// get the angle belonging to a value
        /// </summary>
        /// <param name="pt">value</param>
        private float AngleFromValue(double pt)
        {
            // Returns degrees from the minimum position without the drawing offset. Minimum maps
            // to 0°, maximum to 360° in jog mode or 270° in scrub mode. OnMouseMove compares two
            // results of this to measure hand movement.
            if (currentMode == JogWheelMode.Jog)
                return (float)(360d * ((pt - minimum) / valueSpan));

            // Example in scrub mode with -100..100: the value 0 gives 270·0.5 = 135°.
            return (float)(270d * ((pt - minimum) / valueSpan));      //270°: three quarter visible wheel
        }
        //

        /// <summary>
        /// get the value belonging to an angle
        /// </summary>
        /// <param name="pt">float angle</param>
        private double ValueFromAngle(float pt)
        {
            // Inverse of AngleFromValue for the active mode. Example in jog mode with -100..100:
            // 90° gives 90·200/360 - 100 = -50.
            if (currentMode == JogWheelMode.Jog)
            {
                return pt * valueSpan / 360d + minimum;
            }
            return pt * valueSpan / 270d + minimum;
        }
        //

        /// <summary>
        /// calculate the point on the wheel for a value at the given distance from the control border
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="distance">distance from the control border towards the center</param>
        private PointF PointOnWheel(double value, float distance)
        {
            // Distance is measured inward from the control edge, so the radius is Width/2 -
            // distance. Both mode branches share the same trigonometry and differ only in the
            // sweep and the start offset.
            if (currentMode == JogWheelMode.Jog)
            {
                double angle = 360d * ((value - minimum) / valueSpan);
                // The +90° offset puts minimum straight down, because cos/sin run clockwise on a
                // screen with Y downward. Example: centerValue gives 180° + 90° = 270°, so cos 0
                // and sin -1 put the point straight above the center.
                angle = (angle + 90d) * 0.017453292519943295;
                //
                PointF far = new PointF(0, 0);
                // Example on a 100 px control, value 0 in -100..100 and distance 2: radius 48
                // gives the point (49.75, 1.75).
                far.X = (float)(Math.Cos(angle) * ((this.Width / 2.0f) - distance) + center.X);
                far.Y = (float)(Math.Sin(angle) * ((this.Width / 2.0f) - distance) + center.Y);
                //
                return far;
            }
            else
            {
                double angle = 270d * ((value - minimum) / valueSpan);
                // The +135° offset starts the 270° scrub arc at the lower left (minimum) and ends
                // it at the lower right (maximum), leaving the bottom quarter empty.
                angle = (angle + 135d) * 0.017453292519943295;
                //
                PointF far = new PointF(0, 0);
                far.X = (float)(Math.Cos(angle) * ((this.Width / 2.0f) - distance) + center.X);
                far.Y = (float)(Math.Sin(angle) * ((this.Width / 2.0f) - distance) + center.Y);
                //
                return far;
            }
        }
        //
        #endregion Calculation


        #region DrawingStuff

        /// <summary>
        /// draw the outer and inner wheel and their outlines
        /// </summary>
        /// <param name="g">Graphics g</param>
        private void PaintWheel(Graphics g)
        {
            // Each style picks gradient angles: 45° puts the light color at the top left (raised
            // look) and 225° puts it at the bottom right (sunken look). The outer wheel is drawn
            // first and the inner ellipse on top of it.
            switch (wheelStyle)
            {
                // Color.Empty on either wheel skips its fill, so only the outlines or a background
                // remain.
                case WheelDrawingStyle.InnerRaisedOuterSunken:
                    if (outerColor != Color.Empty)
                        g.FillEllipse(ProppFrexx.UI.Utils.GDICache.Instance.GetLinearGradientBrush(outerRect, outerColor, outerShadeColor, 225.0f), outerRect);
                    if (innerColor != Color.Empty)
                        g.FillEllipse(ProppFrexx.UI.Utils.GDICache.Instance.GetLinearGradientBrush(innerRect, innerColor, innerShadeColor, 45.0f), innerRect);
                    break;
                case WheelDrawingStyle.InnerSunkenOuterRaised:
                    if (outerColor != Color.Empty)
                        g.FillEllipse(ProppFrexx.UI.Utils.GDICache.Instance.GetLinearGradientBrush(outerRect, outerColor, outerShadeColor, 45.0f), outerRect);
                    if (innerColor != Color.Empty)
                        g.FillEllipse(ProppFrexx.UI.Utils.GDICache.Instance.GetLinearGradientBrush(innerRect, innerColor, innerShadeColor, 225.0f), innerRect);
                    break;
                case WheelDrawingStyle.InnerRaisedOuterRaised:
                    if (outerColor != Color.Empty)
                        g.FillEllipse(ProppFrexx.UI.Utils.GDICache.Instance.GetLinearGradientBrush(outerRect, outerColor, outerShadeColor, 45.0f), outerRect);
                    if (innerColor != Color.Empty)
                        g.FillEllipse(ProppFrexx.UI.Utils.GDICache.Instance.GetLinearGradientBrush(innerRect, innerColor, innerShadeColor, 45.0f), innerRect);
                    break;
                case WheelDrawingStyle.InnerSunkenOuterSunken:
                    if (outerColor != Color.Empty)
                        g.FillEllipse(ProppFrexx.UI.Utils.GDICache.Instance.GetLinearGradientBrush(outerRect, outerColor, outerShadeColor, 225.0f), outerRect);
                    if (innerColor != Color.Empty)
                        g.FillEllipse(ProppFrexx.UI.Utils.GDICache.Instance.GetLinearGradientBrush(innerRect, innerColor, innerShadeColor, 225.0f), innerRect);
                    break;
            }
            //
            if (Focused == true && (focusStyle == FocusStyle.WheelOnly || focusStyle == FocusStyle.WheelAndCorners))
            {
                // A width of 0 or less skips the outline. The focus color replaces the outline
                // color only while the control has focus and ShowFocus includes the wheel.
                if (outlineWidthOuter > 0)
                    g.DrawEllipse(ProppFrexx.UI.Utils.GDICache.Instance.GetColorPen(colorFocus, (float)outlineWidthOuter), outerRect);

                if (outlineWidthInner > 0)
                    g.DrawEllipse(ProppFrexx.UI.Utils.GDICache.Instance.GetColorPen(colorFocus, (float)outlineWidthInner), innerRect);
            }
            else
            {
                // Unfocused, or with a focus style without the wheel, the regular outline color is
                // used.
                if (outlineWidthOuter > 0)
                    g.DrawEllipse(ProppFrexx.UI.Utils.GDICache.Instance.GetColorPen(colorOutline, (float)outlineWidthOuter), outerRect);

                if (outlineWidthInner > 0)
                    g.DrawEllipse(ProppFrexx.UI.Utils.GDICache.Instance.GetColorPen(colorOutline, (float)outlineWidthInner), innerRect);
            }
        }

        /// <summary>
        /// draw the jog line pointing to the current value
        /// </summary>
        /// <param name="g">Graphics g</param>
        private void PaintLine(Graphics g)
        {
            // Start and end distances differ by Height - Width, because each round cap adds
            // Width/2 at both ends. With the defaults (3,15), margin 0.5 and offset 0, the radii
            // are 48 and 36 on a 100 px control, and the visible line is 12 + 3 = 15 px long.
            PointF start = PointOnWheel(currentValue, lineSize.Width / 2.0f + wheelMargin + lineOffset);
            PointF end = PointOnWheel(currentValue, lineSize.Width / 2.0f + wheelMargin + lineOffset + lineSize.Height - lineSize.Width);

            // Exact equality with the center value selects the default color, for example after a
            // double click, Delete, or releasing scrub. Any other value is colored by the current
            // mode.
            if (currentValue == centerValue)
            {
                g.DrawLine(ProppFrexx.UI.Utils.GDICache.Instance.GetColorPen(lineColorDefault, (float)lineSize.Width, LineCap.Round, LineCap.Round), start, end);
                return;
            }

            // Scrub mode falls through to the scrub color below.
            if (currentMode == JogWheelMode.Jog)
            {
                g.DrawLine(ProppFrexx.UI.Utils.GDICache.Instance.GetColorPen(lineColorJog, (float)lineSize.Width, LineCap.Round, LineCap.Round), start, end);
                return;
            }

            // scrub mode
            g.DrawLine(ProppFrexx.UI.Utils.GDICache.Instance.GetColorPen(lineColorScrub, (float)lineSize.Width, LineCap.Round, LineCap.Round), start, end);
        }
        //

        /// <summary>
        /// draw the animated rpm line
        /// </summary>
        /// <param name="g">Graphics g</param>
        private void PaintRPMLine(Graphics g)
        {
            // Adding 270° puts rpmDegree 0 at the top of the wheel; positive degrees turn the line
            // clockwise.
            double radian = (rpmDegree + 270d) * 0.017453292519943295;
            PointF p1 = new PointF(0, 0);
            PointF p2 = new PointF(0, 0);

            // Unlike the jog line, the full Height is added without subtracting the width, because
            // this pen uses flat caps. With (1,15) and offset 0 the radii are 49 and 34 on a 100
            // px control.
            float innerDistance = rpmSize.Width / 2.0f + wheelMargin + rpmOffset;
            float outerDistance = innerDistance + rpmSize.Height;

            p1.X = (float)(Math.Cos(radian) * (this.Width / 2.0f - innerDistance) + center.X);
            p1.Y = (float)(Math.Sin(radian) * (this.Width / 2.0f - innerDistance) + center.Y);
            p2.X = (float)(Math.Cos(radian) * (this.Width / 2.0f - outerDistance) + center.X);
            p2.Y = (float)(Math.Sin(radian) * (this.Width / 2.0f - outerDistance) + center.Y);
            //
            g.DrawLine(ProppFrexx.UI.Utils.GDICache.Instance.GetColorPen(rpmColor, (float)rpmSize.Width), p1, p2);
        }

        //
        // draw all four corners around the control
        private void PaintFocusCorners(Graphics g)
        {
            // line size relative to control dimensions
            float sticksize = this.Width * 0.15f;
            // The marker length is 15% of the width, limited to 3..20 px. Examples: width 100
            // gives 15, width 10 gives 3, width 200 gives 20.
            if (sticksize < 3f)
                sticksize = 3f;
            else if (sticksize > 20f)
                sticksize = 20f;
            //
            lock (ProppFrexx.UI.Utils.GDICache.SyncRoot)
            {
                // The cached pen is fetched and used while holding the cache's SyncRoot lock, so
                // all eight lines are drawn with it inside that lock.
                Pen pn = ProppFrexx.UI.Utils.GDICache.Instance.GetColorPen(colorFocus, 2f);
                // upper left 
                g.DrawLine(pn, 0f, 0f, 0f, sticksize);
                g.DrawLine(pn, 0f, 0f, sticksize, 0f);
                // upper right
                g.DrawLine(pn, Width - sticksize, 0f, (float)Width, 0f);
                g.DrawLine(pn, (float)Width, 0f, (float)Width, sticksize);
                // lower right
                g.DrawLine(pn, (float)Width, Height - sticksize, (float)Width, (float)Height);
                g.DrawLine(pn, Width - sticksize, (float)Height, (float)Width, (float)Height);
                // lower left
                g.DrawLine(pn, 0f, (float)Height, sticksize, (float)Height);
                g.DrawLine(pn, 0f, Height - sticksize, 0f, (float)Height);
            }
        }

        //
        // wheel text in the center
        private void PaintText(Graphics g)
        {
            // Without a font nothing is drawn; OnPaint only calls this for non-empty text.
            if (this.Font == null)
                return;

            // Center alignment on both axes makes the point passed to DrawString the middle of the
            // text rather than its top left corner.
            textFormat.Alignment = StringAlignment.Center;
            textFormat.LineAlignment = StringAlignment.Center;
            //
            g.DrawString(wheelText, this.Font,
                ProppFrexx.UI.Utils.GDICache.Instance.GetSolidBrush(this.ForeColor),
                center.X, center.Y, textFormat);
        }

        #endregion DrawingStuff

        #region Properties

        #region new standard vinyl properties
        /// <summary>
        /// ProppFrexx.UI. JogWheel RPMAnimation
        /// </summary>
        [Description("Gets or Sets if RPM animation should be on (TRUE) or off (FALSE)."), Category("Behavior"), Browsable(true), DefaultValue(true)]
        public bool RPMAnimation
        {
            // Only read by RpmTimer_Tick and passed to EnableRPMAnimator. DisableRPMAnimator sets
            // this back to false, so setting RPM to 0 or leaving vinyl mode turns it off again.
            get { return rpmAnimate; }
            set { rpmAnimate = value; }
        }

        /// <summary>
        /// ProppFrexx.UI.JogWheel RPMReverse
        /// </summary>
        [Description("Gets or Sets if the RPM animation should be performed in reverse direction."), Category("Behavior"), Browsable(true), DefaultValue(false)]
        public bool RPMReverse
        {
            // Only decides whether each timer tick subtracts or adds degreePerTick.
            get { return rpmReverse; }
            set { rpmReverse = value; }
        }

        /// <summary>
        /// ProppFrexx.UI.JogWheel RPMDegree 
        /// </summary>
        [Description("Gets or Sets the speed in rounds per minute for the animated RPMLine (between 1 and 100, 0=disabled)."), Category("Behavior"), Browsable(true)]
        public float RPMDegree
        {
            get { return rpmDegree; }
            set
            {
                // Sets the current angle of the rpm line, despite its description. The timer and
                // vinyl dragging both change the same field.
                if (value == rpmDegree)
                    return;
                
                // Negative input becomes 0 rather than wrapping; values above 360 wrap, so 400
                // becomes 40.
                if (value < 0)
                {
                    rpmDegree = 0;
                }
                else if (value > 360)
                {
                    rpmDegree = value % 360;
                }
                else
                {
                    rpmDegree = value;
                }

                //
                Invalidate();
                //
            }
        }

        /// <summary>
        /// The designer calls ShouldSerialize&lt;Name&gt; by reflection; returning false keeps this
        /// moving angle out of generated code.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeRPMDegree()
        {
            return false;
        }

        /// <summary>
        /// ProppFrexx.UI.JogWheel RPM      
        /// </summary>
        [Description("Gets or Sets the speed in rounds per minute for the animated RPMLine (between 0 and 100, 0=disabled or -1=manual)."), DefaultValue(0.0f), Category("Behavior"), Browsable(true)]
        public float RPM
        {
            get { return rpm; }
            set
            {
                // Clamps to -1..100, then picks the timer state. Examples: 150 becomes 100; -5
                // becomes -1, which stops the timer but still draws the line.
                if (value == rpm)
                    return;

                //
                if (value < -1)
                {
                    rpm = -1;
                }
                else if (value > 100)
                {
                    rpm = 100;
                }
                else
                {
                    rpm = value;
                }

                //
                if (rpm <= 0)
                {
                    // Any value of zero or less stops the timer and also clears the RPMAnimation
                    // flag.
                    DisableRPMAnimator();
                }
                else
                {
                    // Passes the current RPMAnimation flag. If it is false, the timer runs but its
                    // ticks leave the line still, so set RPMAnimation before RPM, as the presets
                    // do.
                    EnableRPMAnimator(rpmAnimate);
                }
                //
                Invalidate();
                //
            }
        }

        /// <summary>
        /// ProppFrexx.UI.JogWheel RPMColor
        /// </summary>
        [Description("Gets or Sets the color of the animated RPM-Line."), Category("Appearance"), Browsable(true), DefaultValue(typeof(Color), "White")]
        public Color RPMColor
        {
            get { return rpmColor; }
            set
            {
                // Appearance setters skip redundant invalidation when the value is unchanged; each
                // change only triggers a repaint.
                if (value == rpmColor)
                    return;
                //
                rpmColor = value;
                //
                Invalidate();
                //
            }
        }

        /// <summary>
        /// ProppFrexx.UI.JogWheel RPMSize 
        /// </summary>
        [Description("Gets or Sets the size of the animated RPM-Line."), Category("Appearance"), Browsable(true), DefaultValue(typeof(Size), "1,15")]
        public Size RPMSize
        {
            get { return rpmSize; }
            set
            {
                if (value == rpmSize)
                    return;
                // Negative sizes are ignored and the old size stays.
                if (value.Height < 0 || value.Width < 0)
                    return;
                //
                rpmSize = value;
                //
                Invalidate();
                //
            }
        }

        /// <summary>
        /// ProppFrexx.UI.JogWheel RPMOffset 
        /// </summary>
        [Description("Gets or Sets the distance offset in pixel between the outer wheel and the animated RPM-Line."), Category("Appearance"), Browsable(true), DefaultValue(0)]
        public int RPMOffset
        {
            get { return rpmOffset; }
            set
            {
                if (value == rpmOffset)
                    return;
                //
                rpmOffset = value;
                //
                Invalidate();
                //
            }
        }

        /// <summary>
        /// ProppFrexx.UI.JogWheel WheelText
        /// </summary>
        [Description("Gets or Sets the jog wheel text to be displayed."), Category("Appearance"), Browsable(true), DefaultValue("")]
        public string WheelText
        {
            get { return wheelText; }
            // No equality check here, so every assignment repaints; null is allowed and suppresses
            // text drawing in OnPaint.
            set { wheelText = value; Invalidate(); }
        }

        #endregion new standard vinyl properties


        #region standard new jogwheel properties

        /// <summary>
        /// ProppFrexx.UI.JogWheel ShowFocus
        /// </summary>
        [Description("Gets or Sets how to draw focus markers (use none, colors or markers)."), DefaultValue(typeof(FocusStyle), "CornersOnly"), Category("Appearance"), Browsable(true)]
        public FocusStyle ShowFocus
        {
            get { return focusStyle; }
            set
            {
                // Selects which focus cues OnPaint draws: wheel outlines, corner markers, both or
                // none.
                if (value == focusStyle)
                    return;
                focusStyle = value;
                //
                Invalidate();
                //
            }
        }

        /// <summary>
        /// ProppFrexx.UI.JogWheel ColorFocus
        /// </summary>
        [Description("Gets or Sets the color when the control has the focus (to be used with the wheel outline color or focus marker)."), DefaultValue(typeof(Color), "DimGray"), Category("Appearance"), Browsable(true)]
        public Color ColorFocus
        {
            get { return colorFocus; }
            set
            {
                if (value == colorFocus)
                    return;
                colorFocus = value;
                //
                Invalidate();
                //
            }
        }

        /// <summary>
        /// ProppFrexx.UI.JogWheel ColorOutline
        /// </summary>
        [Description("Gets or Sets the default outline color of the wheel."), DefaultValue(typeof(Color), "Silver"), Category("Appearance"), Browsable(true)]
        public Color ColorOutline
        {
            get { return colorOutline; }
            set
            {
                if (value == colorOutline)
                    return;
                colorOutline = value;
                //
                Invalidate();
                //
            }
        }

        /// <summary>
        /// ProppFrexx.UI.JogWheel LineSize
        /// </summary>
        [Description("Gets or Sets the size of the jog wheel line."), DefaultValue(typeof(Size), "3,15"), Category("Appearance"), Browsable(true)]
        public Size LineSize
        {
            get { return lineSize; }
            set
            {
                if (value == lineSize)
                    return;
                // Negative sizes are ignored. A width of 0 draws a line with a zero-width pen.
                if (value.Height < 0 || value.Width < 0)
                    return;
                lineSize = value;
                //
                RecalcWheel();
                //
                Invalidate();
                //
            }
        }

        /// <summary>
        /// ProppFrexx.UI.JogWheel OutlineWidthOuter
        /// </summary>
        [Description("Gets or Sets the width of the outer outline."), DefaultValue(1), Category("Appearance"), Browsable(true), RefreshProperties(RefreshProperties.Repaint)]
        public int OutlineWidthOuter
        {
            get { return outlineWidthOuter; }
            set
            {
                if (value == outlineWidthOuter)
                    return;

                //
                // readjust positions
                outlineWidthOuter = value;
                // Only when outerOffset is still 0 does a thicker outline push the wheel inward by
                // half the pen width, rounded up. Examples: width 10 gives offset 5 and width 3
                // gives 2. A nonzero offset is never changed here, and lowering the width later
                // does not shrink it back.
                if (outerOffset == 0 && outlineWidthOuter > 1)
                {
                    outerOffset = (int)Math.Ceiling(outlineWidthOuter / 2d);
                    RecalcWheel();
                }

                //
                Invalidate();
                //
            }
        }

        /// <summary>
        /// ProppFrexx.UI.JogWheel OutlineWidthInner
        /// </summary>
        [Description("Gets or Sets the width of the inner outline."), DefaultValue(1), Category("Appearance"), Browsable(true)]
        public int OutlineWidthInner
        {
            get { return outlineWidthInner; }
            set
            {
                if (value == outlineWidthInner)
                    return;

                // Does not change the geometry, so a wide inner outline extends half its width on
                // both sides of the inner ellipse.
                outlineWidthInner = value;

                //
                Invalidate();
                //
            }
        }

        /// <summary>
        /// ProppFrexx.UI.JogWheel LineOffset
        /// </summary>
        [Description("Gets or Sets the distance offset in pixel between the outer wheel and the wheel line."), DefaultValue(0), Category("Appearance"), Browsable(true)]
        public int LineOffset
        {
            get { return lineOffset; }
            set
            {
                if (value == lineOffset)
                    return;
                // Only PaintLine reads this, at paint time, so no RecalcWheel is needed.
                lineOffset = value;

                //
                Invalidate();
                //
            }
        }

        /// <summary>
        /// ProppFrexx.UI.JogWheel LineColorDefault
        /// </summary>
        [Description("Gets or Sets the color of the jog line when the Value is 0 (zero)."), DefaultValue(typeof(Color), "Gray"), Category("Appearance"), Browsable(true)]
        public Color LineColorDefault
        {
            get { return lineColorDefault; }
            set
            {
                // Drawn only when the value equals centerValue exactly.
                if (value == lineColorDefault)
                    return;
                //
                lineColorDefault = value;
                //
                Invalidate();
                //
            }
        }

        /// <summary>
        /// ProppFrexx.UI.JogWheel LineColorScrub
        /// </summary>
        [Description("Gets or Sets the color of the jog line when in scrub mode."), DefaultValue(typeof(Color), "Red"), Category("Appearance"), Browsable(true)]
        public Color LineColorScrub
        {
            get { return lineColorScrub; }
            set
            {
                // The scrub color is used in scrub mode whenever the value is off center.
                if (value == lineColorScrub)
                    return;
                //
                lineColorScrub = value;
                //
                Invalidate();
                //
            }
        }

        /// <summary>
        /// ProppFrexx.UI.JogWheel LineColorJog
        /// </summary>
        [Description("Gets or Sets the color of the jog line when in jog mode."), DefaultValue(typeof(Color), "Green"), Category("Appearance"), Browsable(true)]
        public Color LineColorJog
        {
            get { return lineColorJog; }
            set
            {
                if (value == lineColorJog)
                    return;
                //
                lineColorJog = value;
                //
                Invalidate();
                //
            }
        }

        /// <summary>
        /// ProppFrexx.UI.JogWheel OuterWidth
        /// </summary>
        [Description("Gets or Sets the width of the outer wheel."), DefaultValue(15), Category("Appearance"), Browsable(true)]
        public int OuterWidth
        {
            get { return outerWidth; }
            set
            {
                if (value == outerWidth)
                    return;
                // Negative widths are ignored; a width that reaches half the control size leaves
                // an empty inner rectangle.
                if (value < 0)
                    return;
                outerWidth = value;

                //
                // readjust positions
                RecalcWheel();
                //
                Invalidate();
                //
            }
        }

        /// <summary>
        /// ProppFrexx.UI.JogWheel OuterOffset
        /// </summary>
        [Description("Gets or Sets the distance offset in pixel between the control border and the outer wheel."), DefaultValue(0), Category("Appearance"), Browsable(true)]
        public int OuterOffset
        {
            get { return outerOffset; }
            set
            {
                if (value == outerOffset)
                    return;
                // Unlike the other sizes, no range check: a negative offset moves the outer
                // ellipse outward, past the margin.
                outerOffset = value;

                //
                // readjust positions
                RecalcWheel();

                //
                Invalidate();
                //
            }
        }

        /// <summary>
        /// ProppFrexx.UI.JogWheel WheelStyle
        /// </summary>
        [Description("Gets or Sets the WheelDrawingStyle (default is InnerSunkenOuterRaised)."), DefaultValue(typeof(WheelDrawingStyle), "InnerSunkenOuterRaised"), Category("Appearance"), Browsable(true)]
        public WheelDrawingStyle WheelStyle
        {
            get { return wheelStyle; }
            set
            {
                // Has no effect while a BackgroundImage is set, because OnPaint then skips
                // PaintWheel.
                if (value == wheelStyle)    
                    return;
                wheelStyle = value;
                //
                Invalidate();
                //
            }
        }

        /// <summary>
        /// ProppFrexx.UI.JogWheel OuterColor
        /// </summary>
        [Description("Gets or Sets the outer wheel color. The outer wheel will be drawn in a gradient brush style (Color.Empty disables it)."), AmbientValue(typeof(Color), "Empty"), DefaultValue(typeof(Color), "White"), Browsable(true), Category("Appearance")]
        public Color OuterColor
        {
            get { return outerColor; }
            set
            {
                if (value == outerColor)    
                    return;
                // Recomputes the gradient shade from the new color with the current outerShade;
                // Color.Empty disables the outer fill in PaintWheel.
                outerColor = value;
                //
                ProppFrexx.UI.Utils.HLSRGB hlsch = new ProppFrexx.UI.Utils.HLSRGB(outerColor);
                hlsch.DarkenColor(outerShade);
                outerShadeColor = hlsch.Color;
                //
                Invalidate();
                //
            }
        }

        /// <summary>
        /// ProppFrexx.UI.JogWheel OuterShade
        /// </summary>
        [Description("Gets or Sets the shade factor for the outer wheel color (dark=0.0, light=1.0)."), DefaultValue(0.6f), Browsable(true), Category("Appearance")]
        public float OuterShade
        {
            get { return outerShade; }
            set
            {
                if (value == outerShade)
                    return;

                // Clamped to 0..1, then the shade color is rebuilt so the gradient reflects the
                // new factor. Example: 1.5 becomes 1.
                if (value > 1)
                {
                    outerShade = 1;
                }
                else if (value < 0)
                {
                    outerShade = 0;
                }
                else
                {
                    outerShade = value;
                }
                //
                ProppFrexx.UI.Utils.HLSRGB hlsch = new ProppFrexx.UI.Utils.HLSRGB(outerColor);
                hlsch.DarkenColor(outerShade);
                outerShadeColor = hlsch.Color;

                //
                Invalidate();
                //
            }
        }

        /// <summary>
        /// ProppFrexx.UI.JogWheel InnerColor
        /// </summary>
        [Description("Gets or Sets the inner wheel color. The inner wheel will be drawn in a gradient brush style (Color.Empty disables it)."), AmbientValue(typeof(Color), "Empty"), DefaultValue(typeof(Color), "White"), Browsable(true), Category("Appearance")]
        public Color InnerColor
        {
            get { return innerColor; }
            set
            {
                if (value == innerColor)
                    return;
                // Same pattern as OuterColor, using innerShade for the inner gradient end.
                innerColor = value;

                //
                ProppFrexx.UI.Utils.HLSRGB hlsch = new ProppFrexx.UI.Utils.HLSRGB(innerColor);
                hlsch.DarkenColor(innerShade);
                innerShadeColor = hlsch.Color;

                //
                Invalidate();
                //
            }
        }

        /// <summary>
        /// ProppFrexx.UI.JogWheel InnerShade
        /// </summary>
        [Description("Gets or Sets the shade factor for the inner wheel color (dark=0.0, light=1.0)."), DefaultValue(0.85f), Browsable(true), Category("Appearance")]
        public float InnerShade
        {
            get { return innerShade; }
            set
            {
                if (value == innerShade)
                    return;
                //
                if (value > 1)
                {
                    // Clamped to 0..1 like OuterShade before the inner shade color is recomputed.
                    innerShade = 1;
                }
                else if (value < 0)
                {
                    innerShade = 0;
                }
                else
                {
                    innerShade = value;
                }
                //
                ProppFrexx.UI.Utils.HLSRGB hlsch = new ProppFrexx.UI.Utils.HLSRGB(innerColor);
                hlsch.DarkenColor(innerShade);
                innerShadeColor = hlsch.Color;
                //
                Invalidate();
                //
            }
        }

        /// <summary>
        /// ProppFrexx.UI.JogWheel Value
        /// </summary>
        [Description("Current value of jog/scrub wheel line relative to the middle/center."), DefaultValue(0.0), Category("Behavior"), Browsable(true)]
        public double Value
        {
            get { return currentValue; }
            set
            {
                // previousValue is updated even when the value does not change, so the next delta
                // starts from the current value.
                previousValue = currentValue;
                if (value == currentValue)
                    return;

                // Out-of-range input wraps in jog mode and clamps in scrub mode. Keyboard and
                // mouse wheel steps rely on this to turn past the ends.
                if (value > maximum)
                {
                    // jog mode wraps around
                    if (currentMode == JogWheelMode.Jog)
                    {
                        if (maximum == 0)
                        {
                            currentValue = minimum;
                        }
                        else
                        {
                            // Example with -100..100: 95 plus PageUp's 10 gives 105, so 105 % 100
                            // = 5 and the new value is -100 + 5 = -95.
                            currentValue = minimum + value % maximum;
                        }
                    }
                    else
                    {
                        currentValue = maximum;
                    }
                }
                else if (value < minimum)
                {
                    // jog mode wraps around
                    if (currentMode == JogWheelMode.Jog)
                    {
                        if (minimum == 0)
                        {
                            currentValue = maximum;
                        }
                        else
                        {
                            // C# remainder keeps the dividend's sign. Example: -105 % -100 = -5,
                            // so the value becomes 100 - 5 = 95.
                            currentValue = maximum + value % minimum;
                        }
                    }
                    else
                    {
                        // Scrub mode stops at the limits instead of wrapping.
                        currentValue = minimum;
                    }
                }
                else
                {
                    currentValue = value;
                }

                // delta, corrected for a wrap around
                delta = currentValue - previousValue;
                // A change of more than half the span is taken as a wrap, and the short way round
                // is reported. Example: from 95 to -95 the raw delta -190 becomes 200 - 190 = +10;
                // the reverse, -95 to 95, gives 190 - 200 = -10.
                if (Math.Abs(delta) > valueSpan / 2d)
                {
                    if (delta < 0)
                    {
                        delta = valueSpan + delta;
                    }
                    else
                    {
                        // Positive raw deltas larger than half the span become negative, so the
                        // sign always gives the shorter turning direction.
                        delta = delta - valueSpan;
                    }
                }

                // redraw positioner
                Invalidate();

                // fire event
                OnJogWheelValueChanged(new JogWheelValueEventArgs(currentMode == JogWheelMode.Jog ? JogWheelValueType.Jog : JogWheelValueType.Scrub, currentValue, delta));
            }
        }

        /// <summary>
        /// ProppFrexx.UI.JogWheel Minimum
        /// </summary>
        [Description("Gets or Sets the minimum value of the jog wheel (the Value is relative to the middle between Minimum and Maximum)."), DefaultValue(-100.0), Browsable(true), Category("Behavior"), RefreshProperties(RefreshProperties.Repaint)]
        public double Minimum
        {
            get { return minimum; }
            set
            {
                // Changing the range never raises ValueChanged: the current value is clamped by
                // field assignment, which bypasses the Value setter and leaves delta and
                // previousValue alone.
                if (value == minimum)
                    return;
                //
                if (value > maximum)
                {
                    // A minimum above the maximum drags the maximum to minimum + 1. Example: max
                    // 100 and min set to 150 give max 151 and a span of 1.
                    minimum = value;
                    maximum = minimum + 1d;
                }
                else
                {
                    minimum = value;
                }

                // Must run before the clamp below and before the next paint, so valueSpan and
                // centerValue match the new range.
                RecalcWheel();
                //
                suppressEvents = true;
                if (currentValue < minimum)
                    currentValue = minimum;
                else if (currentValue > maximum)
                    currentValue = maximum;
                suppressEvents = false;
                Invalidate();
                //
            }
        }

        /// <summary>
        /// ProppFrexx.UI.JogWheel Maximum
        /// </summary>
        [Description("Gets or Sets the maximum value of the jog wheel (the Value is relative to the middle between Minimum and Maximum)."), DefaultValue(100.0), Browsable(true), Category("Behavior"), RefreshProperties(RefreshProperties.Repaint)]
        public double Maximum
        {
            get { return maximum; }
            set
            {
                if (value == maximum)
                    return;
                //
                if (value < minimum)
                {
                    // Mirror of the Minimum rule: a maximum below the minimum pulls the minimum to
                    // maximum - 1.
                    maximum = value;
                    minimum = maximum - 1d;
                }
                else
                {
                    maximum = value;
                }

                //
                RecalcWheel();
                //
                suppressEvents = true;
                // Clamps by field, so no ValueChanged fires and delta and previousValue stay
                // unchanged.
                if (currentValue < minimum)
                    currentValue = minimum;
                else if (currentValue > maximum)
                    currentValue = maximum;
                suppressEvents = false;
                Invalidate();
                //
            }
        }

        /// <summary>
        /// ProppFrexx.UI.JogWheel SmallChange
        /// </summary>
        [Description("Gets or Sets a value the jog wheel should move in response to keyboard or mouse input."), DefaultValue(1.0), Browsable(true), Category("Behavior")]
        public double SmallChange
        {
            get { return smallChange; }
            set
            {
                // Non-positive steps are ignored, keeping keyboard and wheel steps moving in the
                // direction of the key.
                if (value == smallChange)
                    return;
                //
                if (value > 0)
                {
                    smallChange = value;
                }
            }
        }

        /// <summary>
        /// ProppFrexx.UI.JogWheel LargeChange
        /// </summary>
        [Description("Gets or Sets a value the jog wheel should move in response to keyboard or mouse input."), DefaultValue(10.0), Browsable(true), Category("Behavior")]
        public double LargeChange
        {
            get { return largeChange; }
            set
            {
                // Same rule as SmallChange: only positive values are accepted.
                if (value == largeChange)
                    return;

                //
                if (value > 0)
                {
                    largeChange = value;
                }
            }
        }

        /// <summary>
        /// ProppFrexx.UI.JogWheel AllowDblClickReset 
        /// </summary>
        [Description("Gets or Sets if a double click should reset the jog wheel line to the centered middle zero position."), DefaultValue(true), Category("Behavior"), Browsable(true)]
        public bool AllowDblClickReset
        {
            get { return allowDblClickReset; }
            set
            {
                allowDblClickReset = value;
            }
        }

        /// <summary>
        /// ProppFrexx.UI.JogWheel WheelMode
        /// </summary>
        [Description("Gets or Sets the operational JogWheelMode (default is JogAndScrub)."), DefaultValue(typeof(JogWheelMode), "JogAndScrub"), Category("Behavior"), Browsable(true)]
        public JogWheelMode WheelMode
        {
            get { return wheelMode; }
            set
            {
                // WheelMode is the configured mode; currentMode is the geometry used right now.
                // Vinyl and JogAndScrub start in jog and switch to scrub temporarily through Ctrl
                // or the right mouse button.
                if (value == wheelMode)
                    return;
                wheelMode = value;

                // adjust jog wheel mode
                if (wheelMode == JogWheelMode.Vinyl)
                {
                    // Vinyl starts the rpm timer with the current RPMAnimation flag;
                    // EnableRPMAnimator does nothing unless RPM is positive.
                    EnableRPMAnimator(rpmAnimate);
                    currentMode = JogWheelMode.Jog;
                }
                else
                {
                    // Leaving vinyl stops the timer and clears RPMAnimation, so a later switch
                    // back to vinyl keeps the line still until RPMAnimation is set again.
                    DisableRPMAnimator();

                    // Scrub-only stays in scrub geometry, because the key and mouse handlers only
                    // toggle modes for JogAndScrub and Vinyl.
                    if (wheelMode == JogWheelMode.Scrub)     // scrub only
                        currentMode = JogWheelMode.Scrub;
                    else                                    // scrub or jog
                        currentMode = JogWheelMode.Jog;
                }
                
                // Recenters without raising ValueChanged. This sets suppressEvents back to false
                // when done, even when a Preset assignment had set it to true.
                suppressEvents = true;
                Value = centerValue;
                suppressEvents = false;

                // redraw
                Invalidate();
            }
        }

        /// <summary>
        /// Hidden from the property grid; it reports the geometry (Jog or Scrub) that the input
        /// handlers are using at the moment.
        /// </summary>
        [Browsable(false)]
        public JogWheelMode CurrentWheelMode 
        {
          get { return currentMode; }
        }

        /// <summary>
        /// Keeps the designer from writing the read-only runtime mode into generated code.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeCurrentWheelMode()
        {
            return false;
        }

        #endregion standard new jogwheel properties



        #region AdditionalProperties

        /// <summary>
        /// ProppFrexx.UI.JogWheel Preset
        /// </summary>
        [Description("Sets a new LayoutPresets at runtime."), Browsable(false), Category("Appearance"), RefreshProperties(RefreshProperties.All)]
        public LayoutPresets Preset
        {
            // Write-only in practice: reading always gives Custom, and setting Custom does
            // nothing. Other values apply a fixed set of properties through their setters.
            get { return LayoutPresets.Custom; }
            set
            {
                if (value == LayoutPresets.Custom)
                    return;

                // Suppresses ValueChanged while the preset assigns Minimum, Maximum, WheelMode and
                // Value.
                suppressEvents = true;

                switch (value)
                {
                    case LayoutPresets.Bass:
                        BackgroundImage = null;
                        // default
                        BackColor = Color.Empty;
                        ForeColor = Color.Empty;
                        Font = new Font(StringTable.StringLookup.oDj(0), 6.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));

                        // RPMAnimation is set before RPM because the RPM setter passes that flag
                        // to EnableRPMAnimator.
                        RPMDegree = 0;
                        RPMAnimation = false;
                        RPM = 0;
                        RPMColor = Color.White;
                        RPMSize = new Size(1, 22);
                        RPMOffset = 10;
                        WheelText = StringTable.StringLookup.oDj(6318);
                        // design
                        ShowFocus = FocusStyle.CornersOnly;
                        ColorFocus = Color.DimGray;
                        ColorOutline = Color.Silver;
                        LineSize = new Size(3, 22);
                        // With outerOffset at 0 this sets it to 5 through the OutlineWidthOuter
                        // rule, so the OuterOffset = 5 below then returns early.
                        OutlineWidthOuter = 10;
                        OutlineWidthInner = 2;
                        LineOffset = 10;
                        LineColorDefault = Color.DimGray;
                        LineColorScrub = Color.DimGray;
                        LineColorJog = Color.White;
                        OuterWidth = 28;
                        OuterOffset = 5;
                        WheelStyle = WheelDrawingStyle.InnerRaisedOuterSunken;
                        OuterColor = Color.White;
                        OuterShade = 0.6f;
                        InnerColor = Color.White;
                        InnerShade = 0.6f;

                        // values
                        Minimum = -100d;
                        Maximum = 100d;
                        SmallChange = 1d;
                        LargeChange = 10d;
                        AllowDblClickReset = true;

                        //
                        // operate
                        WheelMode = JogWheelMode.JogAndScrub;
                        Value = 0d;
                        break;
                        //
                    case LayoutPresets.cylero:
                        // Zeroing the fields first makes the final Value = 0 a no-op, so applying
                        // the preset raises no ValueChanged.
                        currentValue = previousValue = 0d;
                        BackgroundImage = null;
                        // default
                        BackColor = Color.Black;
                        ForeColor = Color.Gray;
                        Font = new Font(StringTable.StringLookup.oDj(0), 6.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));

                        RPMDegree = 0;
                        RPMAnimation = false;
                        RPM = 0;
                        RPMColor = Color.DarkGray;
                        RPMSize = new Size(1, 20);
                        RPMOffset = 39;
                        WheelText = "";

                        // design
                        ShowFocus = FocusStyle.CornersOnly;
                        ColorFocus = Color.DimGray;
                        ColorOutline = Color.DimGray;
                        LineSize = new Size(3, 31);
                        OutlineWidthOuter = 6;
                        OutlineWidthInner = 3;
                        LineOffset = 7;
                        LineColorDefault = Color.DimGray;
                        LineColorScrub = Color.DarkGray;
                        LineColorJog = Color.DimGray;
                        OuterWidth = 33;
                        OuterOffset = 5;
                        WheelStyle = WheelDrawingStyle.InnerRaisedOuterSunken;
                        // Empty colors disable both gradient fills, leaving the black BackColor
                        // and the outlines.
                        OuterColor = Color.Empty;
                        OuterShade = 1f;
                        InnerColor = Color.Empty;
                        InnerShade = 1f;

                        // values
                        Minimum = -100d;
                        Maximum = 100d;
                        SmallChange = 1d;
                        LargeChange = 10d;
                        AllowDblClickReset = true;

                        //
                        // operate
                        WheelMode = JogWheelMode.JogAndScrub;
                        Value = 0d;
                        break;
                        //
                    case LayoutPresets.DJ:
                        currentValue = previousValue = 0d;
                        BackgroundImage = null;
                        // default
                        BackColor = Color.Black;
                        ForeColor = Color.DarkGray;
                        Font = new Font(StringTable.StringLookup.oDj(0), 6.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));

                        RPMDegree = 0;
                        RPMAnimation = false;
                        RPM = 0;
                        RPMColor = Color.DarkGray;
                        RPMSize = new Size(1, 15);
                        RPMOffset = 1;
                        WheelText = "";

                        // design
                        ShowFocus = FocusStyle.CornersOnly;
                        ColorFocus = Color.DimGray;
                        ColorOutline = Color.Black;
                        LineSize = new Size(11, 12);
                        OutlineWidthOuter = 1;
                        OutlineWidthInner = 1;
                        LineOffset = 10;
                        LineColorDefault = Color.Gray;
                        LineColorScrub = Color.SlateGray;
                        LineColorJog = Color.Gray;
                        OuterWidth = 7;
                        OuterOffset = 0;
                        WheelStyle = WheelDrawingStyle.InnerSunkenOuterRaised;
                        OuterColor = Color.Gray;
                        OuterShade = 0.1f;
                        InnerColor = Color.Gray;
                        InnerShade = 0.1f;

                        // values
                        Minimum = -100d;
                        Maximum = 100d;
                        SmallChange = 1d;
                        LargeChange = 10d;
                        AllowDblClickReset = true;

                        //
                        // operate
                        WheelMode = JogWheelMode.JogAndScrub;
                        Value = 0d;
                        break;

                    //
                    case LayoutPresets.Vinyl:
                        currentValue = previousValue = 0d;

                        // A background image replaces the whole wheel drawing in OnPaint, so the
                        // wheel colors below only matter if the image is removed.
                        BackgroundImage = ProppFrexx.UI.Properties.Resources.Vinyl;

                        // default
                        BackColor = Color.Black;
                        ForeColor = Color.Black;
                        Font = new Font(StringTable.StringLookup.oDj(0), 6.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));

                        RPMDegree = 0;
                        RPMAnimation = true;
                        // With RPMAnimation already true, 33 rpm starts the timer with animation.
                        // EnableRPMAnimator computes 60000/33 ≈ 1818 ms per turn.
                        RPM = 33;
                        RPMColor = Color.Silver;
                        RPMSize = new Size(2, 25);
                        RPMOffset = 36;
                        WheelText = StringTable.StringLookup.oDj(6330);

                        // design
                        ShowFocus = FocusStyle.CornersOnly;
                        ColorFocus = Color.DimGray;
                        ColorOutline = Color.DimGray;
                        LineSize = new Size(2, 13);
                        OutlineWidthOuter = 3;
                        OutlineWidthInner = 4;
                        LineOffset = 1;
                        // Transparent default and jog colors hide the jog line in this preset;
                        // only scrub shows it.
                        LineColorDefault = Color.Transparent;
                        LineColorScrub = Color.SlateGray;
                        LineColorJog = Color.Transparent;
                        OuterWidth = 29;
                        OuterOffset = 4;
                        WheelStyle = WheelDrawingStyle.InnerRaisedOuterRaised;
                        OuterColor = Color.DimGray;
                        OuterShade = 0.1f;
                        InnerColor = Color.Maroon;
                        InnerShade = 1f;

                        // values
                        Minimum = -100d;
                        Maximum = 100d;
                        SmallChange = 1d;
                        LargeChange = 10d;
                        AllowDblClickReset = true;

                        //
                        // operate
                        WheelMode = JogWheelMode.Vinyl;
                        Value = 0d;
                        break;
                        //
                }

                // Re-enables events at the end of every preset, even if a setter above had already
                // reset the flag.
                suppressEvents = false;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializePreset()
        {
            return false;
        }

        #endregion AdditionalProperties

        #endregion Properties


        #region Event
        
        /// <summary>
        /// ProppFrexx.UI.JogWheel ValueChanged
        /// </summary>
        [Description("Occurs when the jog wheel value is changed."), Category("Action")]
        public event JogWheelValueEventHandler ValueChanged
        {
            //
            add
            {
                // Lock-free subscribe: reads the current delegate, builds the combined one, and
                // writes it only if the field still holds what was read; otherwise it retries with
                // the newer value.
                JogWheelValueEventHandler tempEventHandler = this.valueChangedHandler;
                JogWheelValueEventHandler expectedEventHandler;
                //
                do
                {
                    //
                    expectedEventHandler = tempEventHandler;
                    // Delegate.Combine accepts a null start, so the first subscriber becomes the
                    // whole handler list.
                    JogWheelValueEventHandler newEventHandler = (JogWheelValueEventHandler)Delegate.Combine(expectedEventHandler, value);
                    // CompareExchange returns the value actually found in the field. The loop
                    // repeats until that equals the value combined from, so a concurrent add or
                    // remove is never lost.
                    tempEventHandler = Interlocked.CompareExchange(
                        ref this.valueChangedHandler, newEventHandler, expectedEventHandler);
                    //
                } while (tempEventHandler != expectedEventHandler);
                //
            }

            //
            remove
            {
                // Same retry pattern as add. Delegate.Remove returns null when the last handler is
                // removed, which the null check in OnJogWheelValueChanged relies on.
                JogWheelValueEventHandler tempEventHandler = this.valueChangedHandler;
                JogWheelValueEventHandler expectedEventHandler;
                //
                do
                {
                    //
                    expectedEventHandler = tempEventHandler;
                    JogWheelValueEventHandler newEventHandler = (JogWheelValueEventHandler)Delegate.Remove(expectedEventHandler, value);
                    tempEventHandler = Interlocked.CompareExchange(
                        ref this.valueChangedHandler, newEventHandler, expectedEventHandler);
                    //
                } while (tempEventHandler != expectedEventHandler);
                //
            }
            //
        }
        //

        /// <summary>
        /// ProppFrexx.UI.OnJogWheelValueChanged
        /// </summary>
        /// <param name="e">JogWheelValueEventArgs</param>
        protected virtual void OnJogWheelValueChanged(JogWheelValueEventArgs e)
        {
            //
            if (!suppressEvents && this.valueChangedHandler != null)
            {
                //
                this.valueChangedHandler(this, e);
                //
            }
            //
        }

        #endregion Event


        #region Initialisation

        //
        #region Component Designer generated code
        
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // JogWheel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = StringTable.StringLookup.oDj(6336);
            this.Size = new System.Drawing.Size(100, 100);
            this.ResumeLayout(false);

        }
        #endregion Component Designer generated code

        #endregion Initialisation


        #region Overrides

        /// <summary>
        /// Paints in layers: background, wheel or background image, focus corners, rpm line, jog
        /// line, then the centered text on top.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                Graphics g = e.Graphics;
                // Anti-aliasing and half-pixel offset make the fractional center and quarter-pixel
                // shift from RecalcWheel render smoothly.
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                g.PixelOffsetMode = PixelOffsetMode.Half;
                // Required because ControlStyles.Opaque stops Windows from erasing the background.
                g.Clear(this.BackColor);

                // The background image is stretched over the full control and replaces both wheel
                // ellipses and their outlines.
                if (this.BackgroundImage != null)
                    g.DrawImage(this.BackgroundImage, 0, 0, this.Width, this.Height);
                else
                    PaintWheel(g);

                if (Focused && (focusStyle == FocusStyle.CornersOnly || focusStyle == FocusStyle.WheelAndCorners))
                    PaintFocusCorners(g);

                // A nonzero rpm, including -1, draws the rpm line, whether or not the timer runs.
                if (rpm != 0f)
                    PaintRPMLine(g);

                // The jog line is drawn on every paint; presets hide it by giving it a transparent
                // color.
                PaintLine(g);

                if (wheelText != null && wheelText.Length > 0)
                    PaintText(g);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Width wins: setting Size re-enters OnResize with equal sides, so the code below runs for
        /// the square size as well.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            // keep the control square
            if (this.Size.Width != this.Size.Height)
                this.Size = new Size(this.Size.Width, this.Size.Width);

            base.OnResize(e);
            // Recomputes the center and rectangles after the base class has processed the new
            // size.
            RecalcWheel();
            Invalidate();
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            Invalidate();
            base.OnBackColorChanged(e);
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            Invalidate();
            base.OnForeColorChanged(e);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            Invalidate();
            base.OnFontChanged(e);
        }

        protected override void OnEnter(EventArgs e)
        {
            // Entering and leaving focus only repaints, so the focus outline or corners appear and
            // disappear.
            Invalidate();
            base.OnEnter(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            Invalidate();
            base.OnLeave(e);
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            // Disabled controls and controls with reset turned off ignore double clicks, and
            // base.OnDoubleClick is not called then.
            if (!this.Enabled || !allowDblClickReset)
                return;

            // Goes through the Value setter, so ValueChanged fires with a delta toward the center.
            Value = centerValue;
            base.OnDoubleClick(e);
        }

        /// <summary>
        /// Returning true for navigation keys delivers them to OnKeyDown instead of letting the
        /// form use them to move focus.
        /// </summary>
        protected override bool IsInputKey(Keys key)
        {
            switch (key)
            {
                case Keys.PageUp:
                case Keys.PageDown:
                case Keys.End:
                case Keys.Home:
                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                case Keys.Delete:
                    return true;
            }
            return base.IsInputKey(key);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (!this.Enabled)
                return;

            // the control key switches to scrub mode
            if (e.KeyCode == Keys.ControlKey)
            {
                // Holding Ctrl switches JogAndScrub and Vinyl wheels into scrub geometry,
                // recentering once on the first key-down. Key repeat does not recenter again.
                if (wheelMode == JogWheelMode.JogAndScrub || wheelMode == JogWheelMode.Vinyl)
                {
                    if (currentMode != JogWheelMode.Scrub)
                    {
                        currentMode = JogWheelMode.Scrub;
                        Value = centerValue;
                    }
                }
            }

            // Subscribers to KeyDown see the key first; marking it handled skips the built-in
            // value keys below.
            base.OnKeyDown(e);
            if (e.Handled)
                return;

            if (e.KeyCode == Keys.PageUp)
            {
                // In jog mode the Value setter wraps past the ends; in scrub mode it clamps.
                Value += largeChange;
                e.Handled = true;
                return;
            }
            if (e.KeyCode == Keys.PageDown)
            {
                Value -= largeChange;
                e.Handled = true;
                return;
            }
            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Right)
            {
                Value += smallChange;
                e.Handled = true;
                return;
            }
            if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Left)
            {
                Value -= smallChange;
                e.Handled = true;
                return;
            }
            if (e.KeyCode == Keys.Home)
            {
                // Home and End jump to the range limits; both equal the same wheel angle in jog
                // mode.
                Value = minimum;
                e.Handled = true;
                return;
            }
            if (e.KeyCode == Keys.End)
            {
                Value = maximum;
                e.Handled = true;
                return;
            }
            if (e.KeyCode == Keys.Delete)
            {
                // Delete recenters like a double click, but ignores AllowDblClickReset.
                Value = centerValue;
                e.Handled = true;
            }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (!this.Enabled)
                return;

            // In scrub mode, any key release recenters the value, even while Ctrl is still held.
            if (currentMode == JogWheelMode.Scrub)
                Value = centerValue;

            // While the right button is held, releasing Ctrl keeps scrub mode, because the right
            // button also selects it.
            if (Control.MouseButtons != MouseButtons.Right)
            {
                if (wheelMode == JogWheelMode.JogAndScrub || wheelMode == JogWheelMode.Vinyl)
                {
                    if (e.KeyCode == Keys.ControlKey)
                        currentMode = JogWheelMode.Jog;
                }
            }

            base.OnKeyUp(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Disabled controls ignore clicks, skip base.OnMouseDown and keep their cursor.
            if (!this.Enabled)
                return;

            // the right mouse button switches to scrub mode
            if (e.Button == MouseButtons.Right)
            {
                // The right button selects scrub geometry for JogAndScrub and Vinyl, recentering
                // first so the scrub value starts from the center.
                if (wheelMode == JogWheelMode.JogAndScrub || wheelMode == JogWheelMode.Vinyl)
                {
                    if (currentMode != JogWheelMode.Scrub)
                    {
                        currentMode = JogWheelMode.Scrub;
                        Value = centerValue;
                    }
                }
            }

            // Shift-click jumps to the clicked position with a ValueChanged event and sets no drag
            // area, so moving afterwards does not drag.
            if (Control.ModifierKeys == Keys.Shift)
            {
                Value = ValueFromPoint(e.Location, false);
            }
            else
            {
                // A non-empty dragRect is the flag that OnMouseMove checks to track dragging;
                // OnMouseUp clears it.
                dragRect = new Rectangle(e.X - SystemInformation.DragSize.Width / 2, e.Y - SystemInformation.DragSize.Height / 2, SystemInformation.DragSize.Width, SystemInformation.DragSize.Height);
                // Sets the value silently to the point under the cursor, so the first drag move
                // reports only the motion since the press, not the jump to the pointer.
                currentValue = ValueFromPoint(e.Location, false);
            }

            if (e.Button == MouseButtons.Left && wheelMode == JogWheelMode.Vinyl)
            {
                // The vinyl hold tracks the same silently set position in vinylValue and stops the
                // timer from turning the line (RpmTimer_Tick checks vinylHolding).
                currentValue = vinylValue = ValueFromPoint(e.Location, false);
                vinylHolding = true;
                lastMoveTime = DateTime.Now;
                // Zeroes the speed history so the average starts from standstill; the hold event
                // reports value 0 and delta 0.
                vinylSpeed = lastSpeed = speedBeforeLast = 0f;
                OnJogWheelValueChanged(new JogWheelValueEventArgs(JogWheelValueType.VinylHold, 0d, 0d));
            }

            // Remembers the cursor so OnMouseUp can restore it after the hand cursor shown while
            // dragging.
            previousCursor = this.Cursor;
            this.Cursor = Cursors.Hand;
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (!this.Enabled)
                return;

            // The base MouseMove event fires for every move, even when no drag is active.
            base.OnMouseMove(e);

            if (dragRect == Rectangle.Empty)
                return;

            if (currentMode == JogWheelMode.Scrub)
            {
                // Scrub drags use limitJump, so a pointer jumping more than a quarter of the span
                // is ignored (see ValueFromPoint).
                Value = ValueFromPoint(e.Location, true);
                return;
            }

            if (wheelMode == JogWheelMode.Vinyl)
            {
                vinylValue = ValueFromPoint(e.Location, false);

                // speed of the movement, averaged over the last three moves
                moveTime = DateTime.Now;
                // The time since the previous move is the divisor of the speed below; the first
                // move after pressing is measured from OnMouseDown.
                moveElapsed = moveTime - lastMoveTime;
                lastMoveTime = moveTime;
                // Angle difference between the pointer and the current value. The ±275° fold
                // treats a jump across the minimum/maximum joint as a short turn. Example: from
                // 350° to 5° gives -345°, folded to +15°.
                moveDegree = AngleFromValue(vinylValue) - AngleFromValue(currentValue);
                if (moveDegree > 275f)
                    moveDegree -= 360f;
                else if (moveDegree < -275f)
                    moveDegree += 360f;

                // Two moves with the same timestamp would divide by zero; they keep the previous
                // speed instead.
                if (moveElapsed.TotalMilliseconds > 0d)
                {
                    // Speed relative to the animation rate: 1 means the hand turns as fast as the
                    // rpm line. Example at 33 rpm with a 40 ms tick: degreePerMs ≈ 0.198, so 10°
                    // in 50 ms gives 0.2 / 0.198 ≈ 1.01. Results are capped at 20.
                    currentSpeed = Math.Abs(moveDegree) / (float)moveElapsed.TotalMilliseconds / degreePerMs;
                    if (currentSpeed > 20f)
                        currentSpeed = 20f;
                    else if (currentSpeed < 0f)
                        currentSpeed = 0f;

                    // A three-sample moving average smooths the jitter of single mouse events; the
                    // history then shifts by one.
                    vinylSpeed = (currentSpeed + lastSpeed + speedBeforeLast) / 3f;
                    speedBeforeLast = lastSpeed;
                    lastSpeed = currentSpeed;
                }

                previousValue = currentValue;
                // If the pointer maps to the unchanged value, no event fires, though the speed
                // history has already been updated.
                if (vinylValue == currentValue)
                    return;

                // Same wrap rule as the Value setter, applied directly so the event can carry the
                // vinyl speed instead of the value.
                if (vinylValue > maximum)
                {
                    if (maximum == 0d)
                        currentValue = minimum;
                    else
                        currentValue = minimum + vinylValue % maximum;
                }
                else if (vinylValue < minimum)
                {
                    if (minimum == 0d)
                        currentValue = maximum;
                    else
                        currentValue = maximum + vinylValue % minimum;
                }
                else
                {
                    currentValue = vinylValue;
                }

                // The delta gets the same short-way correction as in the Value setter. Example: 95
                // to -95 reports +10 with a span of 200.
                delta = currentValue - previousValue;
                if (Math.Abs(delta) > valueSpan / 2d)
                {
                    if (delta < 0d)
                        delta = valueSpan + delta;
                    else
                        delta -= valueSpan;
                }

                // Vinyl events carry the averaged speed as Value and the wrapped value change as
                // Delta; currentValue itself is not part of the event.
                OnJogWheelValueChanged(new JogWheelValueEventArgs(JogWheelValueType.Vinyl, vinylSpeed, delta));

                // turn the rpm line with the wheel
                rpmDegree += moveDegree;
                // Keeps the rpm line angle within 0..360 after adding the hand movement.
                if (rpmDegree > 360f)
                    rpmDegree -= 360f;
                else if (rpmDegree < 0f)
                    rpmDegree += 360f;

                Invalidate();
                return;
            }

            // Plain jog dragging follows the pointer without a jump limit; wrapping across the
            // bottom joint is reported as a short delta by the Value setter.
            Value = ValueFromPoint(e.Location, false);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (!this.Enabled)
                return;

            // Clearing the drag area ends tracking, so later moves without a button do nothing
            // beyond the base event.
            dragRect = Rectangle.Empty;
            this.Cursor = previousCursor;

            if (wheelMode == JogWheelMode.Vinyl)
            {
                vinylHolding = false;
                // Releasing in vinyl mode ends the hold and reports value 1 and delta 0. This
                // happens for either button and resumes timer animation.
                OnJogWheelValueChanged(new JogWheelValueEventArgs(JogWheelValueType.VinylRelease, 1d, 0d));
            }

            // The scrub recenter happens while still in scrub mode, so its event is reported as
            // Scrub before the mode returns to jog.
            if (currentMode == JogWheelMode.Scrub)
                Value = centerValue;

            // Only a right-button release returns to jog geometry; scrub entered through Ctrl ends
            // in OnKeyUp.
            if (wheelMode == JogWheelMode.JogAndScrub || wheelMode == JogWheelMode.Vinyl)
            {
                if (e.Button == MouseButtons.Right)
                    currentMode = JogWheelMode.Jog;
            }

            base.OnMouseUp(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (!this.Enabled)
                return;

            // Wheel up increases the value and wheel down decreases it; Shift selects LargeChange.
            // The Value setter wraps or clamps as in keyboard input.
            if (e.Delta > 0)
            {
                if (Control.ModifierKeys == Keys.Shift)
                {
                    Value += largeChange;
                    return;
                }
                Value += smallChange;
                return;
            }

            if (Control.ModifierKeys == Keys.Shift)
            {
                Value -= largeChange;
                return;
            }
            Value -= smallChange;
        }

        #endregion Overrides


		#region RPM Timer

		// advance the rpm line
		private void RpmTimer_Tick(object sender, EventArgs e)
		{
			// Ticks do nothing while animation is off or the vinyl is held, so the rpm line stays
			// where the hand left it.
			if (rpmAnimate && !vinylHolding)
			{
				// animate in reverse
				if (rpmReverse)
				{
					// Reverse subtracts the step and adds 360° when below zero; for example 3° -
					// 7.9° gives 355.1°.
					rpmDegree -= degreePerTick;
					if (rpmDegree < 0f)
						rpmDegree += 360f;
				}
				else
				{
					rpmDegree += degreePerTick;
					// The forward step wraps the same way, keeping rpmDegree within 0..360.
					if (rpmDegree > 360f)
						rpmDegree -= 360f;
				}

				Invalidate();
			}
		}

		// setup the animation speed and start the timer
		private void EnableRPMAnimator(bool animate)
		{
			// Zero, negative and -1 manual values leave the timer state unchanged here; the RPM
			// setter stops it for those.
			if (rpm > 0f)
			{
				rpmAnimate = animate;
				// Example: 33 rpm gives 60000 / 33 ≈ 1818.18 ms per turn.
				msPerRound = 60000f / rpm;
				// The angle per tick scales with the timer interval. If the interval is 40 ms, 33
				// rpm gives 40·360/1818.18 ≈ 7.92° per tick.
				degreePerTick = rpmTimer.Interval * 360f / msPerRound;
				// The divisor 40 matches the value passed to the timer constructor; the result is
				// the reference speed that vinyl speeds in OnMouseMove are divided by.
				degreePerMs = degreePerTick / 40f;
				// The timer is only started when it is not already running, so a running timer is
				// not restarted.
				if (!rpmTimer.Enabled)
					rpmTimer.Enabled = true;
			}
		}

		// stop the animation
		private void DisableRPMAnimator()
		{
			// Also clears RPMAnimation, so a later EnableRPMAnimator(rpmAnimate) runs the timer
			// without turning the line until RPMAnimation is set to true again.
			rpmTimer.Enabled = false;
			rpmAnimate = false;
		}

		#endregion RPM Timer


        #region Types

        /// <summary>
        /// ProppFrexx.UI.JogWheelValueEventArgs
        /// </summary>
        public class JogWheelValueEventArgs : System.EventArgs
        {
            //
            private readonly JogWheelValueType valueType;   // stored change event: mode
            /// <summary>
            /// Fixed at construction; read-only properties expose the mode, value and delta to
            /// handlers.
            /// </summary>
            private readonly double wheelValue;             // stored change event: value
            private readonly double valueDelta;             // stored change event: delta

            //
            public JogWheelValueEventArgs(JogWheelValueType wheelMode, double value, double delta)
            {
                // The parameter named wheelMode is a JogWheelValueType (Jog, Scrub, Vinyl,
                // VinylHold or VinylRelease), not a JogWheelMode.
                valueType = wheelMode;
                wheelValue = value;
                valueDelta = delta;
            }

            /// <summary>
            /// For Vinyl events Value holds the averaged hand speed; for VinylHold it is 0 and for
            /// VinylRelease 1.
            /// </summary>
            public JogWheelValueType WheelMode
            {
                get { return valueType; }
            }

            public double Value
            {
                get { return wheelValue; }
            }

            public double Delta
            {
                get { return valueDelta; }
            }

            public override string ToString()
            {
                // Formats the type, value and delta in that order with a format string taken from
                // StringTable.
                return string.Format(StringTable.StringLookup.oDj(17068), valueType, wheelValue, valueDelta);
            }
        }
        //

        //
        // how to visualize the focus
        public enum FocusStyle { None, WheelOnly, CornersOnly, WheelAndCorners };

        //
        // operating modes of the wheel
        public enum JogWheelMode { Jog, Scrub, JogAndScrub, Vinyl };

        /// <summary>
        /// ProppFrexx.UI.JogWheelValueEventHandler
        /// </summary>
        public delegate void JogWheelValueEventHandler(object sender, JogWheelValueEventArgs e);
        //

        /// <summary>
        /// ProppFrexx.UI.JogWheelValueType
        /// </summary>
        public enum JogWheelValueType
        { Jog = 0, Scrub = 1, Vinyl = 2, VinylHold = 3, VinylRelease = 4,
          // the names the PFL player uses
          Pitch = Jog, Rotate = Scrub, Speed = Vinyl, Touch = VinylHold, TouchCancel = VinylRelease };
        //

        //
        // layout presets
        public enum LayoutPresets { Custom = 0, Bass = 1, DJ = 2, cylero = 3, Vinyl = 4 };

        //
        // how the outer and inner wheel are shaded
        public enum WheelDrawingStyle { InnerSunkenOuterRaised = 0, InnerRaisedOuterSunken = 1, InnerSunkenOuterSunken = 2, InnerRaisedOuterRaised = 3 };

        #endregion Types
    }

    #endregion JogWheel Class

}
