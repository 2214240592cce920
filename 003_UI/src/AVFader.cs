/*
 * Implements a Windows Forms fader (slider) control that maps a double value between Minimum and
 * Maximum onto the position of a child PictureBox ball, in four orientations and on a linear or
 * logarithmic scale. Drags on the ball, keys, the wheel and clicks on the track change the value;
 * most of these handlers hop to a pool thread to stop any smooth move, then BeginInvoke back to
 * the UI thread to apply the change. Smooth moves run on a BackgroundWorker that reports one-pixel
 * steps, which the UI thread applies through MoveBallByPixels, and a finished move snaps Value to
 * its exact target. OnPaint layers the center line, markers, a colored fader line and level text
 * from cached geometry fields, which CalcOrientatedSize must refresh whenever size, orientation,
 * range, scale or ball image change. ValueChanged fires for stored value changes unless
 * _NotifyValueChanged is set, while PositionChanged fires only from user input and smooth moves.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ProppFrexx.UI.Utils;

namespace ProppFrexx.UI
{
    /// <summary>
    /// Fader control whose default property is Value and default event PositionChanged. The
    /// constructor builds the control only after LicenseManager.Validate returns a license object.
    /// </summary>
    [Guid("69C02151-0805-492f-9FE9-6F6900EEDF83")]
    [ToolboxBitmap(typeof(AVFader), "AVFader.AVFader.png")]
    [DefaultProperty("Value")]
    [ToolboxItemAttribute(true), DefaultEvent("PositionChanged"), DesignerAttribute(typeof(FaderDesigners.FaderDesigner)), LicenseProvider(typeof(Licensing.ProductLicenseProvider))]
    public class AVFader
        : UserControl
    {
        #region " AVFader - EventArgs "
        /// <summary>
        /// Value change event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void AVFaderValueEventHandler(object sender, AVFaderValueEventArgs e);
        /// <summary>
        /// Position change event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void AVFaderPositionEventHandler(object sender, AVFaderValueEventArgs e);

        /// <summary>
        /// Immutable carrier for the fader value at the moment an event is raised. Both
        /// ValueChanged and PositionChanged use it, and the value it holds is always the stored,
        /// already clamped value, not the one a caller asked for.
        /// </summary>
        public class AVFaderValueEventArgs
            : EventArgs
        {
            private readonly double _Val;

            public AVFaderValueEventArgs(double value)
                : base()
            {
                _Val = value;
            }

            /// <summary>
            /// AVFader Value
            /// </summary>
            public double Value
            {
                get { return _Val; }
            }

            /// <summary>
            /// Uses String.Format with the current culture, so the number's decimal separator
            /// follows the thread culture.
            /// </summary>
            public override string ToString()
            {
                return String.Format("AVFader-Value: {0}", _Val);
            }
        }
        #endregion

        #region " AVFader - Enums "
        /// <summary>
        /// Enumeration of AVFader Orientation Styles
        /// </summary>
        public enum OrientationStyle
        {
            /// <summary>
            /// The four orientations differ in axis and in which end holds Minimum.
            /// Vertical_BottomToTop and Horizontal_RightToLeft put Minimum at the bottom or right,
            /// so the pixel helpers mirror their coordinates; the other two put Minimum at the top
            /// or left and need no mirroring.
            /// </summary>
            Vertical_BottomToTop,
            Vertical_TopToBottom,
            Horizontal_LeftToRight,
            /// <summary>
            /// The Vertical and Horizontal aliases after this member share the values of
            /// Vertical_BottomToTop and Horizontal_LeftToRight, so comparisons against either name
            /// behave identically everywhere in the class.
            /// </summary>
            Horizontal_RightToLeft,
            // the names the PFL player uses
            Vertical = Vertical_BottomToTop, Horizontal = Horizontal_LeftToRight
        }
        /// <summary>
        /// Enumeration of AVFader levels to be drawn
        /// </summary>
        public enum ShowMarkerStyle
        {
            /// <summary>
            /// Above variants are painted after the fader line and Behind variants before it in
            /// OnPaint; the side part of the name chooses which ticks DrawMarkers draws. None skips
            /// ticks entirely.
            /// </summary>
            None,
            LeftOrTopAbove,
            RightOrBottomAbove,
            LeftOrTopBehind,
            RightOrBottomBehind,
            BothSidesAbove,
            BothSidesBehind
        }
        /// <summary>
        /// Enumeration of AVFader level text to be drawn
        /// </summary>
        public enum ShowLevelTextStyle
        {
            /// <summary>
            /// DrawLevelText tests only for LeftOrTop and treats every other value as the right or
            /// bottom side; None makes OnPaint skip the text altogether.
            /// </summary>
            None,
            LeftOrTop,
            RightOrBottom
        }
        /// <summary>
        /// Enumeration of ways the zero reference value may be drawn
        /// </summary>
        public enum ShowDefaultMarkerStyle
        {
            /// <summary>
            /// Chooses the sides on which DrawDefaultMarkers draws its reference lines at Minimum,
            /// Maximum and ZeroValue; None makes OnPaint skip them.
            /// </summary>
            None,
            LeftOrTop,
            RightOrBottom,
            BothSides
        }
        /// <summary>
        /// Enumeration of ways to show the tool tip
        /// </summary>
        public enum ShowToolTipStyle
        {
            /// <summary>
            /// Chooses which of Value, ValueDB or ValueFloat UpdateTooltips formats onto the ball;
            /// None also deactivates the ToolTip component in the ShowToolTip setter.
            /// </summary>
            None,
            ShowValue,
            ShowValueDB,
            ShowValueFloat
        }
        /// <summary>
        /// Enumeration of possible ways to draw the fader line
        /// </summary>
        public enum LineStyle
        {
            /// <summary>
            /// Selects the branch of DrawLines that colors part of the fader track. None also stops
            /// Value, ZeroValue and CalculateCtrlValueToPixel from invalidating on value changes,
            /// because nothing painted then depends on the value.
            /// </summary>
            None,
            ZeroToValue,
            MinimumToValue,
            ValueToMaximum,
            MinimumToMaximum,
            ValueWeighted
        }
        /// <summary>
        /// Enumeration of focus marker style possibilities
        /// </summary>
        public enum FocusStyle
        {
            /// <summary>
            /// Variants containing Markers switch the ticks to the focus color while the control is
            /// focused; variants containing Corners draw the corner brackets from DrawFocusMarkers.
            /// </summary>
            None,
            MarkersOnly,
            CornersOnly,
            MarkersAndCorners
        }
        /// <summary>
        /// Enumeration of fader alignment choices to the gauge
        /// </summary>
        public enum FaderStyle
        {
            /// <summary>
            /// Where CalcOrientatedSize places the ball across the track: centered on the line,
            /// wholly before it with a one-pixel gap, or starting at the far edge of the fader
            /// line.
            /// </summary>
            Center,
            LeftOrTop,
            RightOrBottom
        }
        /// <summary>
        /// Enumeration of available preset layouts for the control
        /// </summary>
        public enum LayoutPresets
        {
            /// <summary>No defined layout, use custom settings</summary>
            Custom,
            /// <summary>Pitch Slider layout as on DJ decks</summary>
            Pitch,
            /// <summary>Crossfader layout as on DJ mixers</summary>
            Crossfader,
            /// <summary>Position layout for editors</summary>
            Position,
            /// <summary>Broadcast studio layout</summary>
            cylero
        }
        #endregion

        #region " AVFader - Variables "

        /// <summary>
        /// Font family used by the Pitch, Position and cylero presets for their 6-point level text.
        /// </summary>
        private const string FONT_NAME_ARIAL = "Arial";

        /// <summary>
        /// Set in the constructor from LicenseManager.Validate; disposed and cleared in Dispose.
        /// </summary>
        internal LicenseModel.ProductLicense License = null;
        /// <summary>
        /// Maximum minus Minimum, refreshed by CalcOrientatedSize; both pixel conversions use it as
        /// the value span that corresponds to the full gauge.
        /// </summary>
        private double _CtrlDelta = 100;
        /// <summary>
        /// Travel of the ball's leading edge in pixels: control length along the movement axis
        /// minus the ball's length, so the ball never leaves the control. A 229 px tall control
        /// with a 33 px ball gives 229 − 33 = 196.
        /// </summary>
        private int _GaugeLengthPix = 200;
        /// <summary>
        /// Recomputed with the rest of the geometry; with a span of 100 and a 196 px gauge it is
        /// about 0.51 value units per pixel.
        /// </summary>
        private double _Factor = 0.5; //	_CtrlDelta/_GaugeLengthPix
        /// <summary>
        /// Half the ball's length: the distance from the ball's leading edge to its center. Drawing
        /// code adds it to every gauge pixel so markers and lines line up with the ball's center,
        /// e.g. 33 / 2 = 16.
        /// </summary>
        private int _TopOfGaugePix = 14;
        /// <summary>
        /// Cross-axis coordinate of the center line: half the control's thickness plus
        /// CenterOffset, e.g. 26 / 2 + 0 = 13. Ball placement, ticks, level text and the fader line
        /// are all positioned relative to it.
        /// </summary>
        private int _LinePositionPix = 13;
        /// <summary>
        /// Control length along the movement axis: Height for vertical orientations, Width for
        /// horizontal ones.
        /// </summary>
        private int _CtrlSizeHighPix = 200;
        /// <summary>
        /// Control thickness across the movement axis; the far edge for reference markers and
        /// right-side level text.
        /// </summary>
        private int _CtrlSizeWidthPix = 26;
        /// <summary>
        /// Current value as a gauge pixel in screen direction (0 is the top or left end of travel)
        /// without the _TopOfGaugePix offset; DrawLines adds that offset when painting.
        /// </summary>
        private int _ValuePosPix = 14;
        /// <summary>
        /// ZeroValue as a gauge pixel in the same screen-direction space as _ValuePosPix, used to
        /// split the fader line into negative and positive parts.
        /// </summary>
        private int _ZeroPosPix = 14;
        /// <summary>
        /// One StringFormat shared by all DrawLevelText calls; its alignments are overwritten
        /// before each string is drawn, so no setting carries over between entries.
        /// </summary>
        private StringFormat _strformat = (StringFormat)StringFormat.GenericTypographic.Clone();
        /// <summary>
        /// While true, OnAVFaderValueChanged raises nothing. Minimum, Maximum and Preset set it
        /// around their internal Value assignments so listeners get no ValueChanged from range or
        /// preset changes.
        /// </summary>
        private bool _NotifyValueChanged = false;

        /// <summary>Design Time</summary>
        private PictureBox pbBall;
        /// <summary>Design Time</summary>
        private ToolTip tipGauge;

        /// <summary>Thread que moves the fader smoothly to a new value</summary>
        private BackgroundWorker _SmoothMover;
        /// <summary>
        /// Container that owns tipGauge; disposing it in Dispose disposes the tooltip as well.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Set by DoWork on the worker thread and cleared in RunWorkerCompleted;
        /// Wait4SmoothMoveDone polls it to know when a cancelled or finished move has fully ended,
        /// including its completion handler.
        /// </summary>
        private bool _SmoothRunning;
        /// <summary>
        /// Whether the current smooth move raises PositionChanged on each step and at completion;
        /// _SmoothMover_Start sets it and RunWorkerCompleted resets it to false.
        /// </summary>
        private bool _FireAVFaderPositionEvent;
        /// <summary>
        /// Backing field of CenterOffset; added to half the thickness to give _LinePositionPix.
        /// </summary>
        private int _CenterOffsetPix = 0;
        private FaderStyle _FaderStyle = FaderStyle.Center;
        private ShowToolTipStyle _ShowToolTip = ShowToolTipStyle.None;
        private bool _UseLogScale = false;
        private bool _AllowDblClickReset = true;
        /// <summary>
        /// Sleep in milliseconds between one-pixel steps of a smooth move; 0 makes
        /// _SmoothMover_Start ignore every request.
        /// </summary>
        private int _SmoothFaderSpeed = 10;
        /// <summary>
        /// The darker companion of the center line color, drawn one pixel beside it. The
        /// constructor and ColorFaderLine derive it from _LineColorCenter, so this initializer is
        /// overwritten before the first paint.
        /// </summary>
        private Color _LineColorKnown = Color.Silver;
        private Color _LineColorCenter = Color.DarkGray;
        private Color _LineColorMarker = Color.Gray;
        private Color _LineColorMarkerDim = Color.DimGray;
        private FocusStyle _FocusMarkersCornersShow = FocusStyle.CornersOnly;
        /// <summary>
        /// Thickness of the fader line; it also shifts the ball for FaderStyle.RightOrBottom and
        /// sets where the right or bottom ticks and reference lines begin.
        /// </summary>
        private int _FaderLineWidthPix = 2;
        /// <summary>
        /// Cross-axis shift of the fader line only; the center line, ticks and ball ignore it.
        /// </summary>
        private int _FaderLineOffsetPix = 0;
        private Color _LineColorPositive = Color.LightGreen;
        private Color _LineColorNegative = Color.Salmon;
        /// <summary>
        /// Track color painted under the colored segment; Transparent by default, so only the
        /// colored segment is visible.
        /// </summary>
        private Color _LineColorDefault = Color.Transparent;
        private LineStyle _ShowAVFaderLineStyle = LineStyle.None;
        private ShowMarkerStyle _ShowMarkerStyle = ShowMarkerStyle.BothSidesBehind;
        private ShowDefaultMarkerStyle _ShowZeroMarkerStyle = ShowDefaultMarkerStyle.BothSides;
        private ShowLevelTextStyle _ShowTextStyle = ShowLevelTextStyle.None;
        private ContentAlignment _LevelTextAlignment = ContentAlignment.MiddleCenter;
        /// <summary>
        /// Width is the tick length and Height the pen thickness used by DrawMarkers.
        /// </summary>
        private Size _MarkerSizeLeftOrTop = new Size(5, 1);
        private Size _MarkerSizeRightOrBottom = new Size(5, 1);
        /// <summary>
        /// Eleven default level entries from 0 to 100 in steps of 10. ResetLevelText and
        /// ShouldSerializeLevelText repeat the same list, so all three must be changed together or
        /// the designer will treat the defaults as changed.
        /// </summary>
        private LevelTextEntry[] _LevelTextEntries = new LevelTextEntry[]{
																			 new LevelTextEntry(0, R.AVFader.dB_1),
																			 new LevelTextEntry(10, R.AVFader.dB10),
																			 new LevelTextEntry(20, R.AVFader.dB20),
																			 new LevelTextEntry(30, R.AVFader.dB30),
																			 new LevelTextEntry(40, R.AVFader.dB40),
																			 new LevelTextEntry(50, R.AVFader.dB50),
																			 new LevelTextEntry(60, R.AVFader.dB60),
																			 new LevelTextEntry(70, R.AVFader.dB70),
																			 new LevelTextEntry(80, R.AVFader.dB80),
																			 new LevelTextEntry(90, R.AVFader.dB90),
																			 new LevelTextEntry(100, R.AVFader.dB100)
																		 };
        /// <summary>
        /// Images set through the public properties; null means the built-in resource for the
        /// current orientation family is used instead.
        /// </summary>
        private Image _FaderImagePositive;
        /// <summary>
        /// The _Default images are the ones actually assigned to pbBall: either the user's image or
        /// a built-in resource.
        /// </summary>
        private Image _DefaultFaderImagePositive;
        private Image _FaderImageNegative;
        private Image _DefaultFaderImageNegative;
        private Image _DefaultFaderImageZero;
        private Image _FaderImageZero;
        /// <summary>
        /// When true, Value already holds decibels: ValueDB passes it straight through and
        /// ValueFloat converts it with a reference of 1.
        /// </summary>
        private bool _Value_Is_Already_DbmDBm = false;
        /// <summary>
        /// Current value, kept within [_CtrlMinimum, _CtrlMaximum] by the Value setter and by
        /// CalculateBallPositionToCtrlValue.
        /// </summary>
        private double _CtrlValue = 0;
        private double _CtrlMinimum = 0;
        private double _CtrlMaximum = 100;
        /// <summary>
        /// The value that separates negative from positive: it decides the ball image and the
        /// colors of the fader line.
        /// </summary>
        private double _CtrlZero = 0;
        /// <summary>
        /// Target of double-click resets, the Delete key and their Ctrl variants; it is not clamped
        /// until it is applied through Value.
        /// </summary>
        private double _CtrlDefault = 0;
        /// <summary>
        /// The value treated as 0 dB by ValueDB and as 1.0 by ValueFloat in linear mode; the
        /// ZeroDBValue setter keeps it inside the range.
        /// </summary>
        private double _AVFaderZeroDBValue = 100;
        private double _CtrlSmallChange = 1;
        private double _CtrlLargeChange = 10;
        private OrientationStyle _ControlOrientationStyle = OrientationStyle.Vertical_BottomToTop;
        /// <summary>
        /// Set by a single-click mouse-down on the ball and cleared on mouse-up or when a move
        /// arrives with no button pressed.
        /// </summary>
        private bool _Dragging;
        /// <summary>
        /// Pointer position in pbBall's own coordinates at mouse-down; because the ball follows the
        /// pointer, later moves are measured against this fixed point.
        /// </summary>
        private Point _DragStart;

        #endregion

        #region " AVFader - Constructor "
        /// <summary>
        /// AVFader Constructor
        /// </summary>
        public AVFader()
            : base()
        {
            //license control?
            License = (LicenseModel.ProductLicense)LicenseManager.Validate(typeof(AVFader), this);
            // Without a license object the constructor stops here, before InitializeComponent and
            // all setup below.
            if (License == null)
            {
                return; // not licensed
            }

            // Creates pbBall, tipGauge and _SmoothMover; every later step of the constructor uses
            // pbBall.
            InitializeComponent();

            // Sets the control Style to user paint, and call the base class functionality.
            //Do not paint background - I do it myself...
            base.SetStyle(
                ControlStyles.UserPaint |
                ControlStyles.Opaque |
                ControlStyles.ResizeRedraw |
                ControlStyles.Selectable |
                ControlStyles.SupportsTransparentBackColor |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer
                , true);

            //Update the style	
            this.UpdateStyles();

            // Vertical built-in images; a new control always starts in Vertical_BottomToTop, so
            // the horizontal resources are only picked later by the image setters.
            _DefaultFaderImagePositive = Properties.Resources.slider14x33g_white;
            _DefaultFaderImageNegative = Properties.Resources.slider14x33r_white;
            _DefaultFaderImageZero = Properties.Resources.slider14x33_white;
            // Value and ZeroValue both start at 0, so this chooses the zero image; the same
            // three-way choice appears in every image setter.
            if (_CtrlValue == _CtrlZero)
            {
                pbBall.Image = _DefaultFaderImageZero;
            }
            else if (_CtrlValue > _CtrlZero)
            {
                pbBall.Image = _DefaultFaderImagePositive;
            }
            else
            {
                pbBall.Image = _DefaultFaderImageNegative;
            }

            //Darken the second fader line color
            HLSRGB lineColor = new HLSRGB(_LineColorCenter);
            // The darker copy fills the second pixel column of the center line in DrawCenterLine.
            lineColor.DarkenColor(0.6f);
            _LineColorKnown = lineColor.Color;

            //Calc gauge height and ball size;
            CalcOrientatedSize();
            // CalcOrientatedSize must run first so the gauge length is known before the ball is
            // placed for the initial value.
            _ValuePosPix = CalculateCtrlValueToPixel(_CtrlValue, true);
        }
        #endregion

        #region " AVFader - Dispose "
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            //stop smooth mover
            if (_SmoothMover_IsBusy())
            {
                // CancelAsync only requests cancellation; the worker loop notices it at its next
                // step.
                _SmoothMover_Stop();
            }

            //Cleanup resources
            if (disposing)
            {
                // Releases the license, then components (which also disposes tipGauge), the ball,
                // every image and the string format, clearing each reference afterwards.
                if (License != null)
                {
                    License.Dispose();
                    License = null;
                }

                if (components != null)
                {
                    components.Dispose();
                }

                if (pbBall != null)
                {
                    pbBall.Dispose();
                }
                pbBall = null;

                // Images passed in through the image properties are disposed here too, so an Image
                // given to the control cannot be used elsewhere after the control is disposed.
                if (_DefaultFaderImagePositive != null)
                {
                    _DefaultFaderImagePositive.Dispose();
                }
                _DefaultFaderImagePositive = null;

                if (_FaderImagePositive != null)
                {
                    _FaderImagePositive.Dispose();
                }
                _FaderImagePositive = null;

                if (_DefaultFaderImageNegative != null)
                {
                    _DefaultFaderImageNegative.Dispose();
                }
                _DefaultFaderImageNegative = null;

                if (_FaderImageNegative != null)
                {
                    _FaderImageNegative.Dispose();
                }
                _FaderImageNegative = null;

                if (_DefaultFaderImageZero != null)
                {
                    _DefaultFaderImageZero.Dispose();
                }
                _DefaultFaderImageZero = null;

                if (_FaderImageZero != null)
                {
                    _FaderImageZero.Dispose();
                }
                _FaderImageZero = null;

                if (_strformat != null)
                {
                    _strformat.Dispose();
                }
                _strformat = null;

            }
            // Base disposal runs last, after the control's own resources are released.
            base.Dispose(disposing);
        }
        #endregion

        #region " AVFader - Events "
        #region AVFader - Events - Fader
        /// <summary>
        /// Starts a drag on the ball. It is ignored while disabled, on the second click of a double
        /// click (handled by DblClickBall), and while a smooth move runs, so the user cannot fight
        /// the worker for the ball.
        /// </summary>
        void BallMouseDown(object sender, MouseEventArgs e)
        {
            if (Enabled == false || e.Clicks > 1 || _SmoothMover_IsBusy())
            {
                return;
            }

            // Taking focus here makes the focus markers and keyboard commands apply to this fader.
            Select();
            _Dragging = true;
            // Stored in pbBall's own coordinates, not the control's.
            _DragStart = new Point(e.X, e.Y);
        }

        /// <summary>
        /// Turns pointer movement into ball movement. Because e is relative to pbBall and the ball
        /// moves with each step, the distance to _DragStart is the movement since the last step:
        /// dragging 5 px down moves the ball 5 px, after which the pointer sits at _DragStart
        /// relative to the ball again.
        /// </summary>
        private void BallMouseMove(object sender, MouseEventArgs e)
        {
            // A move with no button pressed means the release happened outside the ball; this ends
            // the drag.
            if (e.Button == MouseButtons.None)
            {
                _Dragging = false;
            }

            if (Enabled == false || _Dragging == false)
            {
                return;
            }

            int pix = 0;

            // Vertical orientations follow the pointer's Y offset, horizontal ones its X offset.
            if (_ControlOrientationStyle == OrientationStyle.Vertical_BottomToTop || _ControlOrientationStyle == OrientationStyle.Vertical_TopToBottom)
            {
                pix = e.Y - _DragStart.Y;
                if (pix == 0)
                {
                    return;
                }
                // In TopToBottom moving down raises the value, so a push further past an end
                // already reached is ignored without raising events.
                if (_ControlOrientationStyle == OrientationStyle.Vertical_TopToBottom)
                {
                    if (pix > 0 && _CtrlValue == _CtrlMaximum || pix < 0 && _CtrlValue == _CtrlMinimum)
                    {
                        return;
                    }
                }
                // BottomToTop is the mirror case: moving up raises the value.
                if (_ControlOrientationStyle == OrientationStyle.Vertical_BottomToTop)
                {
                    if (pix < 0 && _CtrlValue == _CtrlMaximum || pix > 0 && _CtrlValue == _CtrlMinimum)
                    {
                        return;
                    }
                }
            }
            else
            {
                pix = e.X - _DragStart.X;
                if (pix == 0)
                {
                    return;
                }
                // LeftToRight: moving right raises the value.
                if (_ControlOrientationStyle == OrientationStyle.Horizontal_LeftToRight)
                {
                    if (pix > 0 && _CtrlValue == _CtrlMaximum || pix < 0 && _CtrlValue == _CtrlMinimum)
                    {
                        return;
                    }
                }
                // RightToLeft: moving left raises the value.
                if (_ControlOrientationStyle == OrientationStyle.Horizontal_RightToLeft)
                {
                    if (pix < 0 && _CtrlValue == _CtrlMaximum || pix > 0 && _CtrlValue == _CtrlMinimum)
                    {
                        return;
                    }
                }
            }

            // Updates the ball, the stored value and ValueChanged through
            // CalculateBallPositionToCtrlValue.
            MoveBallByPixels(pix);

            // PositionChanged follows every drag step and reports the clamped value.
            OnAVFaderPositionChanged(new AVFaderValueEventArgs(_CtrlValue));
        }

        private void BallMouseUp(object sender, MouseEventArgs e)
        {
            // Ends the drag so further moves are ignored until the next mouse-down.
            _Dragging = false;
        }

        /// <summary>
        /// Double clicks on the ball are forwarded to the control's OnDoubleClick, so a reset works
        /// whether the ball or the track is double-clicked.
        /// </summary>
        private void DblClickBall(object sender, EventArgs e)
        {
            if (Enabled)
            {
                OnDoubleClick(e);
            }
        }
        #endregion
        #endregion

        #region " AVFader - Private Methods "
        /// <summary>
        /// Recomputes all geometry fields from the control size, ball size, orientation,
        /// CenterOffset, FaderAlign, LineWidth and range, and places the ball across the track. Its
        /// position along the track is left alone, which is why setters follow this call with
        /// CalculateCtrlValueToPixel(_CtrlValue, true). Every pixel conversion depends on these
        /// fields, so any change to their inputs must pass through here first.
        /// </summary>
        private void CalcOrientatedSize()
        {
            _CtrlDelta = _CtrlMaximum - _CtrlMinimum;
            switch (_ControlOrientationStyle)
            {
                // Example for a 26×229 control with a 14×33 ball: line at 13, gauge 229 − 33 =
                // 196, top offset 16 and, centered, ball left 13 − 7 = 6.
                case OrientationStyle.Vertical_BottomToTop:
                    _CtrlSizeHighPix = this.Height;
                    _CtrlSizeWidthPix = this.Width;
                    _LinePositionPix = _CtrlSizeWidthPix / 2 + _CenterOffsetPix;
                    _GaugeLengthPix = _CtrlSizeHighPix - pbBall.Height;
                    _TopOfGaugePix = pbBall.Height / 2;
                    // LeftOrTop puts the whole ball before the line with a 1 px gap; RightOrBottom
                    // starts it at the line's far edge minus one; anything else centers it on the
                    // line.
                    if (_FaderStyle == FaderStyle.LeftOrTop)
                    {
                        pbBall.Left = _LinePositionPix - pbBall.Width - 1;
                    }
                    else if (_FaderStyle == FaderStyle.RightOrBottom)
                    {
                        pbBall.Left = _LinePositionPix + _FaderLineWidthPix - 1;
                    }
                    else
                    {
                        pbBall.Left = _LinePositionPix - pbBall.Width / 2;
                    }
                    break;
                // Horizontal orientations swap roles: Width is the travel axis, the ball's width
                // sets the gauge, and the cross position is applied to Top.
                case OrientationStyle.Horizontal_LeftToRight:
                    _CtrlSizeHighPix = this.Width;
                    _CtrlSizeWidthPix = this.Height;
                    _LinePositionPix = _CtrlSizeWidthPix / 2 + _CenterOffsetPix;
                    _GaugeLengthPix = _CtrlSizeHighPix - pbBall.Width;
                    _TopOfGaugePix = pbBall.Width / 2;
                    if (_FaderStyle == FaderStyle.LeftOrTop)
                    {
                        pbBall.Top = _LinePositionPix - pbBall.Height - 1;
                    }
                    else if (_FaderStyle == FaderStyle.RightOrBottom)
                    {
                        pbBall.Top = _LinePositionPix + _FaderLineWidthPix - 1;
                    }
                    else
                    {
                        pbBall.Top = _LinePositionPix - pbBall.Height / 2;
                    }
                    break;
                // Same geometry as BottomToTop; only the direction of the pixel mapping differs.
                case OrientationStyle.Vertical_TopToBottom:
                    _CtrlSizeHighPix = this.Height;
                    _CtrlSizeWidthPix = this.Width;
                    _LinePositionPix = _CtrlSizeWidthPix / 2 + _CenterOffsetPix;
                    _GaugeLengthPix = _CtrlSizeHighPix - pbBall.Height;
                    _TopOfGaugePix = pbBall.Height / 2;
                    if (_FaderStyle == FaderStyle.LeftOrTop)
                    {
                        pbBall.Left = _LinePositionPix - pbBall.Width - 1;
                    }
                    else if (_FaderStyle == FaderStyle.RightOrBottom)
                    {
                        pbBall.Left = _LinePositionPix + _FaderLineWidthPix - 1;
                    }
                    else
                    {
                        pbBall.Left = _LinePositionPix - pbBall.Width / 2;
                    }
                    break;
                // Same geometry as LeftToRight; only the direction of the pixel mapping differs.
                case OrientationStyle.Horizontal_RightToLeft:
                    _CtrlSizeHighPix = this.Width;
                    _CtrlSizeWidthPix = this.Height;
                    _LinePositionPix = _CtrlSizeWidthPix / 2 + _CenterOffsetPix;
                    _GaugeLengthPix = _CtrlSizeHighPix - pbBall.Width;
                    _TopOfGaugePix = pbBall.Width / 2;
                    if (_FaderStyle == FaderStyle.LeftOrTop)
                    {
                        pbBall.Top = _LinePositionPix - pbBall.Height - 1;
                    }
                    else if (_FaderStyle == FaderStyle.RightOrBottom)
                    {
                        pbBall.Top = _LinePositionPix + _FaderLineWidthPix - 1;
                    }
                    else
                    {
                        pbBall.Top = _LinePositionPix - pbBall.Height / 2;
                    }
                    break;

            }
            // Both values depend on the gauge length just computed, so they are refreshed last.
            _Factor = _CtrlDelta / _GaugeLengthPix;
            // The zero pixel is computed without moving the ball; DrawLines uses it to split the
            // fader line.
            _ZeroPosPix = CalculateCtrlValueToPixel(ZeroValue, false);
        }

        /// <summary>
        /// Moves the ball by a signed pixel count relative to its current leading edge and lets the
        /// value follow. The new edge is converted to a clamped value (stored, ValueChanged
        /// raised), then the value is converted back to a pixel, which places the ball and
        /// refreshes _ValuePosPix in screen direction. The round trip keeps the ball inside the
        /// gauge: in BottomToTop a −20 px step from edge 10 gives value Maximum and edge 0.
        /// </summary>
        private void MoveBallByPixels(double pix)
        {
            double val;
            if (_ControlOrientationStyle == OrientationStyle.Vertical_BottomToTop || _ControlOrientationStyle == OrientationStyle.Vertical_TopToBottom)
            {
                // The cast truncates fractional steps; smooth moves pass exactly +1 or −1.
                val = CalculateBallPositionToCtrlValue(pbBall.Top + (int)pix, true);
            }
            else
            {
                val = CalculateBallPositionToCtrlValue(pbBall.Left + (int)pix, true);
            }
            _ValuePosPix = CalculateCtrlValueToPixel(val, true);
        }

        /// <summary>
        /// Maps a value to a gauge pixel in screen direction: offset from Minimum scaled to the
        /// gauge (linear or through ToLogPixel), clamped to [0, gauge], then mirrored for
        /// BottomToTop and RightToLeft. With update_cursor_position it also moves the ball and
        /// repaints when a fader line is shown; markers and the zero pixel pass false. Example
        /// linear, range 0–100, gauge 196, BottomToTop: value 25 → round(0.25 · 196) = 49 → 196 −
        /// 49 = 147.
        /// </summary>
        private int CalculateCtrlValueToPixel(double value, bool update_cursor_position)
        {
            int pix = 0;
            if (_UseLogScale)
            {
                // Log mapping of the offset from Minimum; ToLogPixel describes the curve.
                pix = ToLogPixel((value - _CtrlMinimum), _CtrlDelta, _GaugeLengthPix);
            }
            else
            {
                pix = (int)System.Math.Round(((value - _CtrlMinimum) / _CtrlDelta) * _GaugeLengthPix);
            }

            //respect borders
            if (pix < 0)
            {
                // Values outside the range stick to the ends, so level entries beyond Minimum or
                // Maximum draw at the end of the gauge.
                pix = 0;
            }
            else if (pix > _GaugeLengthPix)
            {
                pix = _GaugeLengthPix;
            }

            switch (_ControlOrientationStyle)
            {
                case OrientationStyle.Vertical_BottomToTop:
                    // Mirrored so larger values sit nearer the top.
                    pix = _GaugeLengthPix - pix;
                    if (update_cursor_position)
                    {
                        pbBall.Top = pix;
                    }
                    break;
                case OrientationStyle.Vertical_TopToBottom:
                    if (update_cursor_position)
                    {
                        pbBall.Top = pix;
                    }
                    break;
                case OrientationStyle.Horizontal_RightToLeft:
                    // Mirrored so larger values sit nearer the left.
                    pix = _GaugeLengthPix - pix;
                    if (update_cursor_position)
                    {
                        pbBall.Left = pix;
                    }
                    break;
                case OrientationStyle.Horizontal_LeftToRight:
                    if (update_cursor_position)
                    {
                        pbBall.Left = pix;
                    }
                    break;
            }

            //redraw the fader line when shown
            if (update_cursor_position && _ShowAVFaderLineStyle != LineStyle.None)
            {
                // The fader line is the only painted part that depends on the value, so without it
                // the moved ball needs no repaint.
                Invalidate();
            }

            return pix;
        }

        /// <summary>
        /// Inverse of CalculateCtrlValueToPixel: takes a ball leading-edge pixel in screen
        /// direction, removes the mirroring, converts to a value (linear or through FromLogPixel)
        /// and clamps it to the range. It picks the ball image from the new value against the
        /// stored one. Example BottomToTop, gauge 196, range 0–100: edge 147 → 196 − 147 = 49 → 0 +
        /// 49 · 100 / 196 = 25.
        /// </summary>
        private double CalculateBallPositionToCtrlValue(int BallPosPix, bool update_value)
        {
            switch (_ControlOrientationStyle)
            {
                case OrientationStyle.Vertical_BottomToTop:
                // These two orientations keep pixels mirrored, so the mirror is undone before
                // converting.
                case OrientationStyle.Horizontal_RightToLeft:
                    BallPosPix = _GaugeLengthPix - BallPosPix;
                    break;
            }

            double val = 0;
            if (_UseLogScale)
            {
                // At the far end of the gauge this gives Minimum + (10¹ − 1) · range / 10, i.e.
                // Minimum + 0.9 · range.
                val = _CtrlMinimum + FromLogPixel(BallPosPix, _CtrlDelta, _GaugeLengthPix);
            }
            else
            {
                // Linear: fraction of the gauge times the span, without rounding, so dragged
                // values are usually fractional.
                val = _CtrlMinimum + ((BallPosPix * _CtrlDelta) / _GaugeLengthPix);
            }

            //respect borders
            if (val > _CtrlMaximum)
            {
                val = _CtrlMaximum;
            }
            else if (val < _CtrlMinimum)
            {
                val = _CtrlMinimum;
            }

            // Is there a need to change images (positive or negative)?
            if (val > _CtrlZero && _CtrlValue <= _CtrlZero)
            {
                // Images change only when the value crosses or lands on ZeroValue, compared with
                // the value stored before this call.
                pbBall.Image = _DefaultFaderImagePositive;
            }
            else if (val < _CtrlZero && _CtrlValue >= _CtrlZero)
            {
                pbBall.Image = _DefaultFaderImageNegative;
            }
            else if (val == _CtrlZero && _CtrlValue != _CtrlZero)
            {
                pbBall.Image = _DefaultFaderImageZero;
            }

            // Update control value?
            if (update_value)
            {
                // Stores the unmirrored pixel; MoveBallByPixels, the only caller passing true,
                // overwrites _ValuePosPix straight after with the screen-direction pixel.
                _CtrlValue = val;
                _ValuePosPix = BallPosPix;
                UpdateTooltips();
                // Drags and smooth steps raise ValueChanged here, since they bypass the Value
                // setter.
                OnAVFaderValueChanged(new AVFaderValueEventArgs(_CtrlValue));
            }

            return val;
        }

        /// <summary>
        /// Rewrites the ball's tooltip from the current value with the format strings from
        /// R.AVFader for the chosen style. With None the text is left as it was; the ShowToolTip
        /// setter has deactivated the component in that case.
        /// </summary>
        private void UpdateTooltips()
        {
            switch (_ShowToolTip)
            {
                case ShowToolTipStyle.ShowValue:
                    tipGauge.SetToolTip(pbBall, Value.ToString(R.AVFader.__TIP1));
                    break;
                case ShowToolTipStyle.ShowValueDB:
                    tipGauge.SetToolTip(pbBall, ValueDB.ToString(R.AVFader.__TIP2));
                    break;
                case ShowToolTipStyle.ShowValueFloat:
                    tipGauge.SetToolTip(pbBall, ValueFloat.ToString(R.AVFader.__TIP3));
                    break;
            }
        }

        /// <summary>
        /// Sets the tool tip appearing when the mouse is above the fader ball
        /// </summary>
        /// <param name="toolTip"></param>
        public void SetToolTip(string toolTip)
        {
            // Activating here lets a custom text show even when ShowToolTip is None; the next
            // UpdateTooltips under another style replaces the text.
            if (tipGauge.Active == false)
            {
                tipGauge.Active = true;
            }
            tipGauge.SetToolTip(pbBall, toolTip);
        }

        /// <summary>
        /// Draws an L-shaped bracket in each corner of the control with the focus color. The arm
        /// length is 15% of the control thickness, clamped to 3–20 px: thickness 26 gives 3.9 px,
        /// thickness 200 gives 20 px.
        /// </summary>
        private void DrawFocusMarkers(Graphics g)
        {
            float size = _CtrlSizeWidthPix * 0.15F;
            if (size < 3)
            {
                size = 3;
            }
            else if (size > 20)
            {
                size = 20;
            }

            // The cached pen is taken and used while the cache's lock is held.
            lock (GDICache.SyncRoot)
            {
                Pen pen = GDICache.Instance.GetColorPen(_LineColorMarkerDim, 1f);
                // Top-left corner first, then top-right, bottom-right and bottom-left; the −1
                // terms keep the lines inside the client area.
                g.DrawLine(pen, 0, 0, 0, size);
                g.DrawLine(pen, 0, 0, size, 0);

                g.DrawLine(pen, Width - size - 1, 0, Width - 1, 0);
                g.DrawLine(pen, Width - 1, 0, Width - 1, size);

                g.DrawLine(pen, Width - 1, Height - size - 1, Width - 1, Height - 1);
                g.DrawLine(pen, Width - size - 1, Height - 1, Width - 1, Height - 1);

                g.DrawLine(pen, 0, Height - 1, size, Height - 1);
                g.DrawLine(pen, 0, Height - size - 1, 0, Height - 1);
            }
        }

        /// <summary>
        /// Draws the level ticks at control coordinate pix along the travel axis. Left or top ticks
        /// end 3 px before the center line and extend back by the marker width; right or bottom
        /// ticks start at the far edge of the fader line. The pen width is the marker height, so
        /// Size(5,1) gives 5 px long, 1 px thick ticks.
        /// </summary>
        private void DrawMarkers(Graphics g, int pix)
        {
            Color color = _LineColorMarker;
            // While focused with a Markers focus style the ticks switch to the focus color.
            if (this.Focused)
            {
                if (_FocusMarkersCornersShow == FocusStyle.MarkersAndCorners || _FocusMarkersCornersShow == FocusStyle.MarkersOnly)
                {
                    color = _LineColorMarkerDim;
                }
            }

            if (_ControlOrientationStyle == OrientationStyle.Vertical_BottomToTop || _ControlOrientationStyle == OrientationStyle.Vertical_TopToBottom)
            {
                if (_ShowMarkerStyle == ShowMarkerStyle.BothSidesAbove || _ShowMarkerStyle == ShowMarkerStyle.BothSidesBehind || _ShowMarkerStyle == ShowMarkerStyle.LeftOrTopAbove || _ShowMarkerStyle == ShowMarkerStyle.LeftOrTopBehind)
                {
                    g.DrawLine(GDICache.Instance.GetColorPen(color, (float)_MarkerSizeLeftOrTop.Height), _LinePositionPix - 3 - (float)_MarkerSizeLeftOrTop.Width, (float)pix, _LinePositionPix - 3, (float)pix);
                }
                if (_ShowMarkerStyle == ShowMarkerStyle.BothSidesAbove || _ShowMarkerStyle == ShowMarkerStyle.BothSidesBehind || _ShowMarkerStyle == ShowMarkerStyle.RightOrBottomAbove || _ShowMarkerStyle == ShowMarkerStyle.RightOrBottomBehind)
                {
                    g.DrawLine(GDICache.Instance.GetColorPen(color, (float)_MarkerSizeRightOrBottom.Height), _LinePositionPix + _FaderLineWidthPix, (float)pix, _LinePositionPix + _FaderLineWidthPix + _MarkerSizeRightOrBottom.Width, (float)pix);
                }
            }
            else
            {
                if (_ShowMarkerStyle == ShowMarkerStyle.BothSidesAbove || _ShowMarkerStyle == ShowMarkerStyle.BothSidesBehind || _ShowMarkerStyle == ShowMarkerStyle.LeftOrTopAbove || _ShowMarkerStyle == ShowMarkerStyle.LeftOrTopBehind)
                {
                    g.DrawLine(GDICache.Instance.GetColorPen(color, (float)_MarkerSizeLeftOrTop.Height), (float)pix, _LinePositionPix - 3 - (float)_MarkerSizeLeftOrTop.Width, (float)pix, _LinePositionPix - 3);
                }
                if (_ShowMarkerStyle == ShowMarkerStyle.BothSidesAbove || _ShowMarkerStyle == ShowMarkerStyle.BothSidesBehind || _ShowMarkerStyle == ShowMarkerStyle.RightOrBottomAbove || _ShowMarkerStyle == ShowMarkerStyle.RightOrBottomBehind)
                {
                    g.DrawLine(GDICache.Instance.GetColorPen(color, (float)_MarkerSizeRightOrBottom.Height), (float)pix, _LinePositionPix + _FaderLineWidthPix, (float)pix, _LinePositionPix + _FaderLineWidthPix + _MarkerSizeRightOrBottom.Width);
                }
            }
        }

        /// <summary>
        /// Draws a reference line at gauge pixel pix, shifted here by half the ball, on the chosen
        /// sides: from 2 px inside the outer edge to 3 px before the center line, and from the far
        /// edge of the fader line to 2 px before the opposite edge.
        /// </summary>
        private void DrawDefaultMarker(Graphics g, int pix)
        {
            pix = pix + _TopOfGaugePix;
            if (_ControlOrientationStyle == OrientationStyle.Vertical_BottomToTop || _ControlOrientationStyle == OrientationStyle.Vertical_TopToBottom)
            {
                if (_ShowZeroMarkerStyle == ShowDefaultMarkerStyle.BothSides || _ShowZeroMarkerStyle == ShowDefaultMarkerStyle.LeftOrTop)
                {
                    g.DrawLine(GDICache.Instance.GetColorPen(_LineColorMarker, 1f), 2, pix, _LinePositionPix - 3, pix);
                }
                if (_ShowZeroMarkerStyle == ShowDefaultMarkerStyle.BothSides || _ShowZeroMarkerStyle == ShowDefaultMarkerStyle.RightOrBottom)
                {
                    g.DrawLine(GDICache.Instance.GetColorPen(_LineColorMarker, 1f), _LinePositionPix + _FaderLineWidthPix, pix, _CtrlSizeWidthPix - 2, pix);
                }
            }
            else
            {
                if (_ShowZeroMarkerStyle == ShowDefaultMarkerStyle.BothSides || _ShowZeroMarkerStyle == ShowDefaultMarkerStyle.LeftOrTop)
                {
                    g.DrawLine(GDICache.Instance.GetColorPen(_LineColorMarker, 1f), pix, 2, pix, _LinePositionPix - 3);
                }
                if (_ShowZeroMarkerStyle == ShowDefaultMarkerStyle.BothSides || _ShowZeroMarkerStyle == ShowDefaultMarkerStyle.RightOrBottom)
                {
                    g.DrawLine(GDICache.Instance.GetColorPen(_LineColorMarker, 1f), pix, _LinePositionPix + _FaderLineWidthPix, pix, _CtrlSizeWidthPix - 2);
                }
            }
        }

        /// <summary>
        /// Reference lines at Minimum, Maximum and ZeroValue; the first two always fall on the
        /// gauge ends, and a ZeroValue outside the range falls on an end as well.
        /// </summary>
        private void DrawDefaultMarkers(Graphics g)
        {
            DrawDefaultMarker(g, CalculateCtrlValueToPixel(_CtrlMinimum, false));
            DrawDefaultMarker(g, CalculateCtrlValueToPixel(_CtrlMaximum, false));
            DrawDefaultMarker(g, CalculateCtrlValueToPixel(_CtrlZero, false));
        }

        /// <summary>
        /// Draws ticks for every level entry in order; entries outside the range collapse onto the
        /// ends through the clamping in CalculateCtrlValueToPixel.
        /// </summary>
        private void DrawMarkerLines(Graphics g)
        {
            if (_LevelTextEntries == null || _LevelTextEntries.Length == 0)
            {
                return;
            }

            int pix = 0;
            foreach (LevelTextEntry entry in _LevelTextEntries)
            {
                // A failure for one entry skips only that entry; the loop continues with the next.
                try
                {
                    pix = CalculateCtrlValueToPixel(entry.Level, false);
                    pix = pix + _TopOfGaugePix;
                    DrawMarkers(g, pix);
                }
                catch { }
            }
        }

        /// <summary>
        /// Draws each level entry's text at its gauge position. The switch picks a cross-axis
        /// coordinate (offset) and the StringFormat alignments from LevelTextAlign, the text side
        /// and the orientation. Strings are then drawn at (offset, pix) for vertical faders and
        /// (pix, offset) for horizontal ones, so Alignment and LineAlignment decide how the text
        /// sits around that point.
        /// </summary>
        private void DrawLevelText(Graphics g)
        {
            if (_LevelTextEntries == null || _LevelTextEntries.Length == 0)
            {
                return;
            }

            int offset = 0;
            int pix = 0;
            foreach (LevelTextEntry entry in _LevelTextEntries)
            {
                try
                {
                    pix = CalculateCtrlValueToPixel(entry.Level, false);
                    pix = pix + _TopOfGaugePix;
                    // Entries with empty text still get ticks from DrawMarkerLines but no label,
                    // as in the Pitch and Crossfader presets.
                    if (entry.Text != null && entry.Text.Length > 0)
                    {
                        switch (_LevelTextAlignment)
                        {
                            case ContentAlignment.MiddleCenter:
                                if (_ShowTextStyle == ShowLevelTextStyle.LeftOrTop)
                                {
                                    offset = _LinePositionPix / 2;
                                    _strformat.Alignment = StringAlignment.Center;
                                    _strformat.LineAlignment = StringAlignment.Center;
                                }
                                else
                                {
                                    offset = _LinePositionPix + ((_CtrlSizeWidthPix - _LinePositionPix) / 2);
                                    _strformat.Alignment = StringAlignment.Center;
                                    _strformat.LineAlignment = StringAlignment.Center;
                                }
                                break;
                            // MiddleLeft on a vertical fader starts the text at the outer edge
                            // (near side) or 2 px past the line (far side); on a horizontal fader
                            // the text ends at the tick and is centered on the cross offset.
                            case ContentAlignment.MiddleLeft:
                                if (_ShowTextStyle == ShowLevelTextStyle.LeftOrTop)
                                {
                                    if (_ControlOrientationStyle == OrientationStyle.Vertical_BottomToTop || _ControlOrientationStyle == OrientationStyle.Vertical_TopToBottom)
                                    {
                                        offset = 0;
                                        _strformat.Alignment = StringAlignment.Near;
                                        _strformat.LineAlignment = StringAlignment.Center;
                                    }
                                    else
                                    {
                                        offset = _LinePositionPix / 2;
                                        _strformat.Alignment = StringAlignment.Far;
                                        _strformat.LineAlignment = StringAlignment.Center;
                                    }
                                }
                                else
                                {
                                    if (_ControlOrientationStyle == OrientationStyle.Vertical_BottomToTop || _ControlOrientationStyle == OrientationStyle.Vertical_TopToBottom)
                                    {
                                        offset = _LinePositionPix + 2;
                                        _strformat.Alignment = StringAlignment.Near;
                                        _strformat.LineAlignment = StringAlignment.Center;
                                    }
                                    else
                                    {
                                        offset = _LinePositionPix + ((_CtrlSizeWidthPix - _LinePositionPix) / 2);
                                        _strformat.Alignment = StringAlignment.Far;
                                        _strformat.LineAlignment = StringAlignment.Center;
                                    }
                                }
                                break;
                            // MiddleRight on a vertical fader ends the text 2 px before the line
                            // or at the far edge; on a horizontal fader the text starts at the
                            // tick.
                            case ContentAlignment.MiddleRight:
                                if (_ShowTextStyle == ShowLevelTextStyle.LeftOrTop)
                                {
                                    if (_ControlOrientationStyle == OrientationStyle.Vertical_BottomToTop || _ControlOrientationStyle == OrientationStyle.Vertical_TopToBottom)
                                    {
                                        offset = _LinePositionPix - 2;
                                        _strformat.Alignment = StringAlignment.Far;
                                        _strformat.LineAlignment = StringAlignment.Center;
                                    }
                                    else
                                    {
                                        offset = _LinePositionPix / 2;
                                        _strformat.Alignment = StringAlignment.Near;
                                        _strformat.LineAlignment = StringAlignment.Center;
                                    }
                                }
                                else
                                {
                                    if (_ControlOrientationStyle == OrientationStyle.Vertical_BottomToTop || _ControlOrientationStyle == OrientationStyle.Vertical_TopToBottom)
                                    {
                                        offset = _CtrlSizeWidthPix - 1;
                                        _strformat.Alignment = StringAlignment.Far;
                                        _strformat.LineAlignment = StringAlignment.Center;
                                    }
                                    else
                                    {
                                        offset = _LinePositionPix + ((_CtrlSizeWidthPix - _LinePositionPix) / 2);
                                        _strformat.Alignment = StringAlignment.Near;
                                        _strformat.LineAlignment = StringAlignment.Center;
                                    }
                                }
                                break;
                            // TopCenter puts vertical labels above their tick (LineAlignment Far)
                            // and horizontal labels centered on the tick, hanging below the cross
                            // offset.
                            case ContentAlignment.TopCenter:
                                if (_ShowTextStyle == ShowLevelTextStyle.LeftOrTop)
                                {
                                    if (_ControlOrientationStyle == OrientationStyle.Vertical_BottomToTop || _ControlOrientationStyle == OrientationStyle.Vertical_TopToBottom)
                                    {
                                        offset = _LinePositionPix / 2;
                                        _strformat.Alignment = StringAlignment.Center;
                                        _strformat.LineAlignment = StringAlignment.Far;
                                    }
                                    else
                                    {
                                        offset = 0;
                                        _strformat.Alignment = StringAlignment.Center;
                                        _strformat.LineAlignment = StringAlignment.Near;
                                    }
                                }
                                else
                                {
                                    if (_ControlOrientationStyle == OrientationStyle.Vertical_BottomToTop || _ControlOrientationStyle == OrientationStyle.Vertical_TopToBottom)
                                    {
                                        offset = _LinePositionPix + ((_CtrlSizeWidthPix - _LinePositionPix) / 2);
                                        _strformat.Alignment = StringAlignment.Center;
                                        _strformat.LineAlignment = StringAlignment.Far;
                                    }
                                    else
                                    {
                                        offset = _LinePositionPix + 2;
                                        _strformat.Alignment = StringAlignment.Center;
                                        _strformat.LineAlignment = StringAlignment.Near;
                                    }
                                }
                                break;
                            // BottomCenter mirrors TopCenter: below the tick on vertical faders,
                            // above the cross offset on horizontal ones.
                            case ContentAlignment.BottomCenter:
                                if (_ShowTextStyle == ShowLevelTextStyle.LeftOrTop)
                                {
                                    if (_ControlOrientationStyle == OrientationStyle.Vertical_BottomToTop || _ControlOrientationStyle == OrientationStyle.Vertical_TopToBottom)
                                    {
                                        offset = _LinePositionPix / 2;
                                        _strformat.Alignment = StringAlignment.Center;
                                        _strformat.LineAlignment = StringAlignment.Near;
                                    }
                                    else
                                    {
                                        offset = _LinePositionPix - 2;
                                        _strformat.Alignment = StringAlignment.Center;
                                        _strformat.LineAlignment = StringAlignment.Far;
                                    }
                                }
                                else
                                {
                                    if (_ControlOrientationStyle == OrientationStyle.Vertical_BottomToTop || _ControlOrientationStyle == OrientationStyle.Vertical_TopToBottom)
                                    {
                                        offset = _LinePositionPix + ((_CtrlSizeWidthPix - _LinePositionPix) / 2);
                                        _strformat.Alignment = StringAlignment.Center;
                                        _strformat.LineAlignment = StringAlignment.Near;
                                    }
                                    else
                                    {
                                        offset = _CtrlSizeWidthPix - 1;
                                        _strformat.Alignment = StringAlignment.Center;
                                        _strformat.LineAlignment = StringAlignment.Far;
                                    }
                                }
                                break;
                            // The corner alignments combine both anchors; TopLeft on a vertical
                            // fader starts the text at the offset and ends it just above the tick.
                            case ContentAlignment.TopLeft:
                                if (_ShowTextStyle == ShowLevelTextStyle.LeftOrTop)
                                {
                                    if (_ControlOrientationStyle == OrientationStyle.Vertical_BottomToTop || _ControlOrientationStyle == OrientationStyle.Vertical_TopToBottom)
                                    {
                                        offset = 0;
                                        _strformat.Alignment = StringAlignment.Near;
                                        _strformat.LineAlignment = StringAlignment.Far;
                                    }
                                    else
                                    {
                                        offset = 0;
                                        _strformat.Alignment = StringAlignment.Far;
                                        _strformat.LineAlignment = StringAlignment.Near;
                                    }
                                }
                                else
                                {
                                    if (_ControlOrientationStyle == OrientationStyle.Vertical_BottomToTop || _ControlOrientationStyle == OrientationStyle.Vertical_TopToBottom)
                                    {
                                        offset = _LinePositionPix + 2;
                                        _strformat.Alignment = StringAlignment.Near;
                                        _strformat.LineAlignment = StringAlignment.Far;
                                    }
                                    else
                                    {
                                        offset = _LinePositionPix + 2;
                                        _strformat.Alignment = StringAlignment.Far;
                                        _strformat.LineAlignment = StringAlignment.Near;
                                    }
                                }
                                break;
                            // TopRight: on a vertical fader the text ends at the offset and sits
                            // above the tick; on a horizontal one it starts at the tick and hangs
                            // below the offset.
                            case ContentAlignment.TopRight:
                                if (_ShowTextStyle == ShowLevelTextStyle.LeftOrTop)
                                {
                                    if (_ControlOrientationStyle == OrientationStyle.Vertical_BottomToTop || _ControlOrientationStyle == OrientationStyle.Vertical_TopToBottom)
                                    {
                                        offset = _LinePositionPix - 2;
                                        _strformat.Alignment = StringAlignment.Far;
                                        _strformat.LineAlignment = StringAlignment.Far;
                                    }
                                    else
                                    {
                                        offset = 0;
                                        _strformat.Alignment = StringAlignment.Near;
                                        _strformat.LineAlignment = StringAlignment.Near;
                                    }
                                }
                                else
                                {
                                    if (_ControlOrientationStyle == OrientationStyle.Vertical_BottomToTop || _ControlOrientationStyle == OrientationStyle.Vertical_TopToBottom)
                                    {
                                        offset = _CtrlSizeWidthPix - 1;
                                        _strformat.Alignment = StringAlignment.Far;
                                        _strformat.LineAlignment = StringAlignment.Far;
                                    }
                                    else
                                    {
                                        offset = _LinePositionPix + 2;
                                        _strformat.Alignment = StringAlignment.Near;
                                        _strformat.LineAlignment = StringAlignment.Near;
                                    }
                                }
                                break;
                            // BottomLeft: on a vertical fader the text starts at the offset below
                            // the tick; on a horizontal one it ends at the tick above the offset.
                            case ContentAlignment.BottomLeft:
                                if (_ShowTextStyle == ShowLevelTextStyle.LeftOrTop)
                                {
                                    if (_ControlOrientationStyle == OrientationStyle.Vertical_BottomToTop || _ControlOrientationStyle == OrientationStyle.Vertical_TopToBottom)
                                    {
                                        offset = 0;
                                        _strformat.Alignment = StringAlignment.Near;
                                        _strformat.LineAlignment = StringAlignment.Near;
                                    }
                                    else
                                    {
                                        offset = _LinePositionPix - 2;
                                        _strformat.Alignment = StringAlignment.Far;
                                        _strformat.LineAlignment = StringAlignment.Far;
                                    }
                                }
                                else
                                {
                                    if (_ControlOrientationStyle == OrientationStyle.Vertical_BottomToTop || _ControlOrientationStyle == OrientationStyle.Vertical_TopToBottom)
                                    {
                                        offset = _LinePositionPix + 2;
                                        _strformat.Alignment = StringAlignment.Near;
                                        _strformat.LineAlignment = StringAlignment.Near;
                                    }
                                    else
                                    {
                                        offset = _CtrlSizeWidthPix - 1;
                                        _strformat.Alignment = StringAlignment.Far;
                                        _strformat.LineAlignment = StringAlignment.Far;
                                    }
                                }
                                break;
                            // BottomRight: on a vertical fader the text ends at the offset below
                            // the tick; on a horizontal one it starts at the tick above the
                            // offset.
                            case ContentAlignment.BottomRight:
                                if (_ShowTextStyle == ShowLevelTextStyle.LeftOrTop)
                                {
                                    if (_ControlOrientationStyle == OrientationStyle.Vertical_BottomToTop || _ControlOrientationStyle == OrientationStyle.Vertical_TopToBottom)
                                    {
                                        offset = _LinePositionPix - 2;
                                        _strformat.Alignment = StringAlignment.Far;
                                        _strformat.LineAlignment = StringAlignment.Near;
                                    }
                                    else
                                    {
                                        offset = _LinePositionPix - 2;
                                        _strformat.Alignment = StringAlignment.Near;
                                        _strformat.LineAlignment = StringAlignment.Far;
                                    }
                                }
                                else
                                {
                                    if (_ControlOrientationStyle == OrientationStyle.Vertical_BottomToTop || _ControlOrientationStyle == OrientationStyle.Vertical_TopToBottom)
                                    {
                                        offset = _CtrlSizeWidthPix - 1;
                                        _strformat.Alignment = StringAlignment.Far;
                                        _strformat.LineAlignment = StringAlignment.Near;
                                    }
                                    else
                                    {
                                        offset = _CtrlSizeWidthPix - 1;
                                        _strformat.Alignment = StringAlignment.Near;
                                        _strformat.LineAlignment = StringAlignment.Far;
                                    }
                                }
                                break;
                        }
                        // Both vertical orientations draw at (offset, pix) and both horizontal
                        // ones at (pix, offset); pix is already in screen direction, so the two
                        // members of each pair need no further difference.
                        if (_ControlOrientationStyle == OrientationStyle.Vertical_BottomToTop)
                        {
                            g.DrawString(entry.Text, Font, GDICache.Instance.GetSolidBrush(ForeColor), (float)offset, (float)pix, _strformat);
                        }
                        else if (_ControlOrientationStyle == OrientationStyle.Horizontal_LeftToRight)
                        {
                            g.DrawString(entry.Text, Font, GDICache.Instance.GetSolidBrush(ForeColor), (float)pix, (float)offset, _strformat);
                        }
                        else if (_ControlOrientationStyle == OrientationStyle.Vertical_TopToBottom)
                        {
                            g.DrawString(entry.Text, Font, GDICache.Instance.GetSolidBrush(ForeColor), (float)offset, (float)pix, _strformat);
                        }
                        else if (_ControlOrientationStyle == OrientationStyle.Horizontal_RightToLeft)
                        {
                            g.DrawString(entry.Text, Font, GDICache.Instance.GetSolidBrush(ForeColor), (float)pix, (float)offset, _strformat);
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Draws the two-pixel center line between the ball-center positions at both ends of
        /// travel: the base color one pixel before _LinePositionPix and its darker companion on it.
        /// </summary>
        private void DrawCenterLine(Graphics g)
        {
            if (_ControlOrientationStyle == OrientationStyle.Vertical_BottomToTop || _ControlOrientationStyle == OrientationStyle.Vertical_TopToBottom)
            {
                g.DrawLine(GDICache.Instance.GetColorPen(_LineColorCenter), _LinePositionPix - 1, _TopOfGaugePix, _LinePositionPix - 1, _CtrlSizeHighPix - _TopOfGaugePix - 1);
                g.DrawLine(GDICache.Instance.GetColorPen(_LineColorKnown), _LinePositionPix, _TopOfGaugePix, _LinePositionPix, _CtrlSizeHighPix - _TopOfGaugePix - 1);
            }
            else
            {
                g.DrawLine(GDICache.Instance.GetColorPen(_LineColorCenter), _TopOfGaugePix, _LinePositionPix - 1, _CtrlSizeHighPix - _TopOfGaugePix - 1, _LinePositionPix - 1);
                g.DrawLine(GDICache.Instance.GetColorPen(_LineColorKnown), _TopOfGaugePix, _LinePositionPix, _CtrlSizeHighPix - _TopOfGaugePix - 1, _LinePositionPix);
            }
        }

        /// <summary>
        /// Paints the full track, then the colored segment chosen by ShowLine. Every rectangle
        /// starts at _LinePositionPix − 1 + LineOffset across the axis, is LineWidth thick, and
        /// uses gauge pixels plus _TopOfGaugePix along it. _ValuePosPix and _ZeroPosPix are in
        /// screen direction, so each orientation orders start and length differently.
        /// </summary>
        private void DrawLines(Graphics g)
        {
            if (_ControlOrientationStyle == OrientationStyle.Vertical_BottomToTop || _ControlOrientationStyle == OrientationStyle.Vertical_TopToBottom)
            {
                // The track is one pixel longer than the gauge so both end pixels are covered.
                g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorDefault), _LinePositionPix - 1 + _FaderLineOffsetPix, _TopOfGaugePix, _FaderLineWidthPix, _GaugeLengthPix + 1);
            }
            else
            {
                g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorDefault), _TopOfGaugePix, _LinePositionPix - 1 + _FaderLineOffsetPix, _GaugeLengthPix + 1, _FaderLineWidthPix);
            }

            LineStyle linestyle = _ShowAVFaderLineStyle;
            switch (linestyle)
            {
                // ZeroToValue: one segment between ZeroValue and Value, in the negative color
                // below zero and the positive color above; nothing at exactly zero. Example
                // BottomToTop, gauge 196, range 0–100, zero 50, value 75: value pixel 49, zero
                // pixel 98, positive rectangle from 49 + top offset, 98 − 49 + 1 = 50 px long.
                case LineStyle.ZeroToValue:
                    if (_CtrlValue < _CtrlZero)
                    {
                        switch (_ControlOrientationStyle)
                        {
                            case OrientationStyle.Vertical_BottomToTop:
                                // Below zero in BottomToTop the value pixel is larger than the
                                // zero pixel, so the rectangle starts at the zero pixel.
                                g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorNegative), _LinePositionPix - 1 + _FaderLineOffsetPix, _ZeroPosPix + _TopOfGaugePix, _FaderLineWidthPix, _ValuePosPix - _ZeroPosPix + 1);
                                break;
                            case OrientationStyle.Vertical_TopToBottom:
                                g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorNegative), _LinePositionPix - 1 + _FaderLineOffsetPix, _ValuePosPix + _TopOfGaugePix, _FaderLineWidthPix, _ZeroPosPix - _ValuePosPix + 1);
                                break;
                            case OrientationStyle.Horizontal_LeftToRight:
                                g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorNegative), _ValuePosPix + _TopOfGaugePix, _LinePositionPix - 1 + _FaderLineOffsetPix, _ZeroPosPix - _ValuePosPix + 1, _FaderLineWidthPix);
                                break;
                            case OrientationStyle.Horizontal_RightToLeft:
                                g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorNegative), _ZeroPosPix + _TopOfGaugePix, _LinePositionPix - 1 + _FaderLineOffsetPix, _ValuePosPix - _ZeroPosPix + 1, _FaderLineWidthPix);
                                break;
                        }
                    }
                    if (_CtrlValue > _CtrlZero)
                    {
                        switch (_ControlOrientationStyle)
                        {
                            case OrientationStyle.Vertical_BottomToTop:
                                g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorPositive), _LinePositionPix - 1 + _FaderLineOffsetPix, _ValuePosPix + _TopOfGaugePix, _FaderLineWidthPix, _ZeroPosPix - _ValuePosPix + 1);
                                break;
                            case OrientationStyle.Vertical_TopToBottom:
                                g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorPositive), _LinePositionPix - 1 + _FaderLineOffsetPix, _ZeroPosPix + _TopOfGaugePix, _FaderLineWidthPix, _ValuePosPix - _ZeroPosPix + 1);
                                break;
                            case OrientationStyle.Horizontal_LeftToRight:
                                g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorPositive), _ZeroPosPix + _TopOfGaugePix, _LinePositionPix - 1 + _FaderLineOffsetPix, _ValuePosPix - _ZeroPosPix + 1, _FaderLineWidthPix);
                                break;
                            case OrientationStyle.Horizontal_RightToLeft:
                                g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorPositive), _ValuePosPix + _TopOfGaugePix, _LinePositionPix - 1 + _FaderLineOffsetPix, _ZeroPosPix - _ValuePosPix + 1, _FaderLineWidthPix);
                                break;
                        }
                    }
                    break;
                // MinimumToValue: the colored line runs from the Minimum end to the value, split
                // at ZeroValue into a negative part (Minimum to zero) and a positive part (zero to
                // value). Below zero only the negative part up to the value is drawn.
                case LineStyle.MinimumToValue:
                    if (_CtrlValue < _CtrlZero && _CtrlValue > _CtrlMinimum)
                    {
                        switch (_ControlOrientationStyle)
                        {
                            case OrientationStyle.Vertical_BottomToTop:
                                // The Minimum end of BottomToTop is the bottom, so the rectangle
                                // runs from the value pixel down to the gauge end.
                                g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorNegative), _LinePositionPix - 1 + _FaderLineOffsetPix, _ValuePosPix + _TopOfGaugePix, _FaderLineWidthPix, _GaugeLengthPix - _ValuePosPix + 1);
                                break;
                            case OrientationStyle.Vertical_TopToBottom:
                                g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorNegative), _LinePositionPix - 1 + _FaderLineOffsetPix, _TopOfGaugePix, _FaderLineWidthPix, _ValuePosPix + 1);
                                break;
                            case OrientationStyle.Horizontal_LeftToRight:
                                g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorNegative), _TopOfGaugePix, _LinePositionPix - 1 + _FaderLineOffsetPix, _ValuePosPix + 1, _FaderLineWidthPix);
                                break;
                            case OrientationStyle.Horizontal_RightToLeft:
                                g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorNegative), _ValuePosPix + _TopOfGaugePix, _LinePositionPix - 1 + _FaderLineOffsetPix, _GaugeLengthPix - _ValuePosPix + 1, _FaderLineWidthPix);
                                break;
                        }
                    }
                    // At or above zero the whole Minimum-to-zero stretch is negative; the positive
                    // part is added only when the value lies strictly above zero.
                    if (_CtrlValue >= _CtrlZero)
                    {
                        switch (_ControlOrientationStyle)
                        {
                            case OrientationStyle.Vertical_BottomToTop:
                                g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorNegative), _LinePositionPix - 1 + _FaderLineOffsetPix, _ZeroPosPix + _TopOfGaugePix, _FaderLineWidthPix, _GaugeLengthPix - _ZeroPosPix + 1);
                                if (_CtrlValue > _CtrlZero)
                                {
                                    g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorPositive), _LinePositionPix - 1 + _FaderLineOffsetPix, _ValuePosPix + _TopOfGaugePix, _FaderLineWidthPix, _ZeroPosPix - _ValuePosPix + 1);
                                }
                                break;
                            case OrientationStyle.Vertical_TopToBottom:
                                g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorNegative), _LinePositionPix - 1 + _FaderLineOffsetPix, _TopOfGaugePix, _FaderLineWidthPix, _ZeroPosPix + 1);
                                if (_CtrlValue > _CtrlZero)
                                {
                                    g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorPositive), _LinePositionPix - 1 + _FaderLineOffsetPix, _ZeroPosPix + _TopOfGaugePix, _FaderLineWidthPix, _ValuePosPix - _ZeroPosPix + 1);
                                }
                                break;
                            case OrientationStyle.Horizontal_LeftToRight:
                                g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorNegative), _TopOfGaugePix, _LinePositionPix - 1 + _FaderLineOffsetPix, _ZeroPosPix + 1, _FaderLineWidthPix);
                                if (_CtrlValue > _CtrlZero)
                                {
                                    g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorPositive), _ZeroPosPix + _TopOfGaugePix, _LinePositionPix - 1 + _FaderLineOffsetPix, _ValuePosPix - _ZeroPosPix + 1, _FaderLineWidthPix);
                                }
                                break;
                            case OrientationStyle.Horizontal_RightToLeft:
                                g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorNegative), _ZeroPosPix + _TopOfGaugePix, _LinePositionPix - 1 + _FaderLineOffsetPix, _GaugeLengthPix - _ZeroPosPix + 1, _FaderLineWidthPix);
                                if (_CtrlValue > _CtrlZero)
                                {
                                    g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorPositive), _ValuePosPix + _TopOfGaugePix, _LinePositionPix - 1 + _FaderLineOffsetPix, _ZeroPosPix - _ValuePosPix + 1, _FaderLineWidthPix);
                                }
                                break;
                        }
                    }
                    break;
                // ValueToMaximum: below zero it draws a negative segment between value and zero
                // plus a positive segment from the Maximum end; at or above zero, and below
                // Maximum, one positive segment between the value and the Maximum end.
                case LineStyle.ValueToMaximum:
                    if (_CtrlValue < _CtrlZero)
                    {
                        switch (_ControlOrientationStyle)
                        {
                            case OrientationStyle.Vertical_BottomToTop:
                                g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorNegative), _LinePositionPix - 1 + _FaderLineOffsetPix, _ZeroPosPix + _TopOfGaugePix, _FaderLineWidthPix, _ValuePosPix - _ZeroPosPix + 1);
                                g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorPositive), _LinePositionPix - 1 + _FaderLineOffsetPix, _TopOfGaugePix, _FaderLineWidthPix, _GaugeLengthPix - _ZeroPosPix + 1);
                                break;
                            case OrientationStyle.Vertical_TopToBottom:
                                g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorNegative), _LinePositionPix - 1 + _FaderLineOffsetPix, _ValuePosPix + _TopOfGaugePix, _FaderLineWidthPix, _ZeroPosPix - _ValuePosPix + 1);
                                g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorPositive), _LinePositionPix - 1 + _FaderLineOffsetPix, _ZeroPosPix + _TopOfGaugePix, _FaderLineWidthPix, _GaugeLengthPix - _ZeroPosPix + 1);
                                break;
                            case OrientationStyle.Horizontal_LeftToRight:
                                g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorNegative), _ValuePosPix + _TopOfGaugePix, _LinePositionPix - 1 + _FaderLineOffsetPix, _ZeroPosPix - _ValuePosPix + 1, _FaderLineWidthPix);
                                g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorPositive), _ZeroPosPix + _TopOfGaugePix, _LinePositionPix - 1 + _FaderLineOffsetPix, _GaugeLengthPix - _ZeroPosPix + 1, _FaderLineWidthPix);
                                break;
                            case OrientationStyle.Horizontal_RightToLeft:
                                g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorNegative), _ZeroPosPix + _TopOfGaugePix, _LinePositionPix - 1 + _FaderLineOffsetPix, _ValuePosPix - _ZeroPosPix + 1, _FaderLineWidthPix);
                                g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorPositive), _TopOfGaugePix, _LinePositionPix - 1 + _FaderLineOffsetPix, _GaugeLengthPix - _ZeroPosPix, _FaderLineWidthPix);
                                break;
                        }
                    }
                    if (_CtrlValue >= _CtrlZero && _CtrlValue < _CtrlMaximum)
                    {
                        switch (_ControlOrientationStyle)
                        {
                            case OrientationStyle.Vertical_BottomToTop:
                                // The Maximum end of BottomToTop is the top, so the rectangle runs
                                // from the gauge start to the value pixel.
                                g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorPositive), _LinePositionPix - 1 + _FaderLineOffsetPix, _TopOfGaugePix, _FaderLineWidthPix, _ValuePosPix + 1);
                                break;
                            case OrientationStyle.Vertical_TopToBottom:
                                g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorPositive), _LinePositionPix - 1 + _FaderLineOffsetPix, _ValuePosPix + _TopOfGaugePix, _FaderLineWidthPix, _GaugeLengthPix - _ValuePosPix + 1);
                                break;
                            case OrientationStyle.Horizontal_LeftToRight:
                                g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorPositive), _ValuePosPix + _TopOfGaugePix, _LinePositionPix - 1 + _FaderLineOffsetPix, _GaugeLengthPix - _ValuePosPix + 1, _FaderLineWidthPix);
                                break;
                            case OrientationStyle.Horizontal_RightToLeft:
                                g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorPositive), _TopOfGaugePix, _LinePositionPix - 1 + _FaderLineOffsetPix, _ValuePosPix + 1, _FaderLineWidthPix);
                                break;
                        }
                    }
                    break;
                // MinimumToMaximum: a negative segment at the Minimum end and a positive one at
                // the Maximum end, each bounded by the value or by ZeroValue depending on the side
                // of zero the value is on; the value-bounded segment is skipped when the value
                // sits on that end.
                case LineStyle.MinimumToMaximum:
                    if (_CtrlValue < _CtrlZero)
                    {
                        switch (_ControlOrientationStyle)
                        {
                            case OrientationStyle.Vertical_BottomToTop:
                                if (_CtrlValue > _CtrlMinimum)
                                {
                                    g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorNegative), _LinePositionPix - 1 + _FaderLineOffsetPix, _ValuePosPix + _TopOfGaugePix, _FaderLineWidthPix, _GaugeLengthPix - _ValuePosPix + 1);
                                }
                                g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorPositive), _LinePositionPix - 1 + _FaderLineOffsetPix, _TopOfGaugePix, _FaderLineWidthPix, _GaugeLengthPix - _ZeroPosPix + 1);
                                break;
                            case OrientationStyle.Vertical_TopToBottom:
                                if (_CtrlValue > _CtrlMinimum)
                                {
                                    g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorNegative), _LinePositionPix - 1 + _FaderLineOffsetPix, _TopOfGaugePix, _FaderLineWidthPix, _ValuePosPix + 1);
                                }
                                g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorPositive), _LinePositionPix - 1 + _FaderLineOffsetPix, _ZeroPosPix + _TopOfGaugePix, _FaderLineWidthPix, _GaugeLengthPix - _ZeroPosPix + 1);
                                break;
                            case OrientationStyle.Horizontal_LeftToRight:
                                if (_CtrlValue > _CtrlMinimum)
                                {
                                    g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorNegative), _TopOfGaugePix, _LinePositionPix - 1 + _FaderLineOffsetPix, _ValuePosPix + 1, _FaderLineWidthPix);
                                }
                                g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorPositive), _ZeroPosPix + _TopOfGaugePix, _LinePositionPix - 1 + _FaderLineOffsetPix, _GaugeLengthPix - _ZeroPosPix + 1, _FaderLineWidthPix);
                                break;
                            case OrientationStyle.Horizontal_RightToLeft:
                                if (_CtrlValue > _CtrlMinimum)
                                {
                                    g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorNegative), _ValuePosPix + _TopOfGaugePix, _LinePositionPix - 1 + _FaderLineOffsetPix, _GaugeLengthPix - _ValuePosPix + 1, _FaderLineWidthPix);
                                }
                                g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorPositive), _TopOfGaugePix, _LinePositionPix - 1 + _FaderLineOffsetPix, _GaugeLengthPix - _ZeroPosPix, _FaderLineWidthPix);
                                break;
                        }
                    }
                    if (_CtrlValue >= _CtrlZero)
                    {
                        switch (_ControlOrientationStyle)
                        {
                            case OrientationStyle.Vertical_BottomToTop:
                                g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorNegative), _LinePositionPix - 1 + _FaderLineOffsetPix, _ZeroPosPix + _TopOfGaugePix, _FaderLineWidthPix, _GaugeLengthPix - _ZeroPosPix + 1);
                                if (_CtrlValue < _CtrlMaximum)
                                {
                                    g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorPositive), _LinePositionPix - 1 + _FaderLineOffsetPix, _TopOfGaugePix, _FaderLineWidthPix, _ValuePosPix + 1);
                                }
                                break;
                            case OrientationStyle.Vertical_TopToBottom:
                                g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorNegative), _LinePositionPix - 1 + _FaderLineOffsetPix, _TopOfGaugePix, _FaderLineWidthPix, _ZeroPosPix + 1);
                                if (_CtrlValue < _CtrlMaximum)
                                {
                                    g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorPositive), _LinePositionPix - 1 + _FaderLineOffsetPix, _ValuePosPix + _TopOfGaugePix, _FaderLineWidthPix, _GaugeLengthPix - _ValuePosPix + 1);
                                }
                                break;
                            case OrientationStyle.Horizontal_LeftToRight:
                                g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorNegative), _TopOfGaugePix, _LinePositionPix - 1 + _FaderLineOffsetPix, _ZeroPosPix + 1, _FaderLineWidthPix);
                                if (_CtrlValue < _CtrlMaximum)
                                {
                                    g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorPositive), _ValuePosPix + _TopOfGaugePix, _LinePositionPix - 1 + _FaderLineOffsetPix, _GaugeLengthPix - _ValuePosPix + 1, _FaderLineWidthPix);
                                }
                                break;
                            case OrientationStyle.Horizontal_RightToLeft:
                                g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorNegative), _ZeroPosPix + _TopOfGaugePix, _LinePositionPix - 1 + _FaderLineOffsetPix, _GaugeLengthPix - _ZeroPosPix + 1, _FaderLineWidthPix);
                                if (_CtrlValue < _CtrlMaximum)
                                {
                                    g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorPositive), _TopOfGaugePix, _LinePositionPix - 1 + _FaderLineOffsetPix, _ValuePosPix + 1, _FaderLineWidthPix);
                                }
                                break;
                        }
                    }
                    break;
                // ValueWeighted: perc is how far the value has gone from ZeroValue toward the end
                // on its side, and the segment length adds perc of one zero-to-end distance to 1 −
                // perc of the other. Example BottomToTop, gauge 200, range 0–100, zero 50 (pixel
                // 100), value 75: perc 0.5, topLine 50, bottomLine 50, value pixel 50, so the
                // rectangle covers pixels 50 to 150 plus the top offset.
                case LineStyle.ValueWeighted:
                    if (_CtrlValue < _CtrlZero)
                    {
                        // Distance below zero as a fraction of zero-to-Minimum: 0 at ZeroValue, 1
                        // at Minimum.
                        double perc = (_CtrlZero - _CtrlValue) / (_CtrlZero - _CtrlMinimum);
                        switch (_ControlOrientationStyle)
                        {
                            case OrientationStyle.Vertical_BottomToTop:
                                int topLine = (int)System.Math.Round((_GaugeLengthPix - _ZeroPosPix) * perc);
                                int bottomLine = (int)System.Math.Round(_ZeroPosPix * (1.0 - perc));
                                g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorNegative), _LinePositionPix - 1 + _FaderLineOffsetPix, _ValuePosPix + _TopOfGaugePix - bottomLine - topLine, _FaderLineWidthPix, topLine + bottomLine + 1);
                                break;
                            case OrientationStyle.Vertical_TopToBottom:
                                topLine = (int)System.Math.Round(_ZeroPosPix * perc);
                                bottomLine = (int)System.Math.Round((_GaugeLengthPix - _ZeroPosPix) * (1.0 - perc));
                                g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorNegative), _LinePositionPix - 1 + _FaderLineOffsetPix, _ValuePosPix + _TopOfGaugePix, _FaderLineWidthPix, topLine + bottomLine);
                                break;
                            case OrientationStyle.Horizontal_LeftToRight:
                                topLine = (int)System.Math.Round(_ZeroPosPix * perc);
                                bottomLine = (int)System.Math.Round((_GaugeLengthPix - _ZeroPosPix) * (1.0 - perc));
                                g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorNegative), _ValuePosPix + _TopOfGaugePix, _LinePositionPix - 1 + _FaderLineOffsetPix, topLine + bottomLine, _FaderLineWidthPix);
                                break;
                            case OrientationStyle.Horizontal_RightToLeft:
                                topLine = (int)System.Math.Round((_GaugeLengthPix - _ZeroPosPix) * perc);
                                bottomLine = (int)System.Math.Round(_ZeroPosPix * (1.0 - perc));
                                g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorNegative), _ValuePosPix + _TopOfGaugePix - bottomLine - topLine, _LinePositionPix - 1 + _FaderLineOffsetPix, topLine + bottomLine + 1, _FaderLineWidthPix);
                                break;
                        }
                    }
                    else if (_CtrlValue > _CtrlZero)
                    {
                        // Distance above zero as a fraction of zero-to-Maximum: 0 at ZeroValue, 1
                        // at Maximum.
                        double perc = (_CtrlValue - _CtrlZero) / (_CtrlMaximum - _CtrlZero);
                        switch (_ControlOrientationStyle)
                        {
                            case OrientationStyle.Vertical_BottomToTop:
                                int topLine = (int)System.Math.Round(_ZeroPosPix * perc);
                                int bottomLine = (int)System.Math.Round((_GaugeLengthPix - _ZeroPosPix) * (1.0 - perc));
                                g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorPositive), _LinePositionPix - 1 + _FaderLineOffsetPix, _ValuePosPix + _TopOfGaugePix, _FaderLineWidthPix, bottomLine + topLine);
                                break;
                            case OrientationStyle.Vertical_TopToBottom:
                                topLine = (int)System.Math.Round((_GaugeLengthPix - _ZeroPosPix) * perc);
                                bottomLine = (int)System.Math.Round(_ZeroPosPix * (1.0 - perc));
                                g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorPositive), _LinePositionPix - 1 + _FaderLineOffsetPix, _ValuePosPix + _TopOfGaugePix - topLine - bottomLine, _FaderLineWidthPix, bottomLine + topLine + 1);
                                break;
                            case OrientationStyle.Horizontal_LeftToRight:
                                topLine = (int)System.Math.Round((_GaugeLengthPix - _ZeroPosPix) * perc);
                                bottomLine = (int)System.Math.Round(_ZeroPosPix * (1.0 - perc));
                                g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorPositive), _ValuePosPix + _TopOfGaugePix - topLine - bottomLine, _LinePositionPix - 1 + _FaderLineOffsetPix, bottomLine + topLine + 1, _FaderLineWidthPix);
                                break;
                            case OrientationStyle.Horizontal_RightToLeft:
                                topLine = (int)System.Math.Round(_ZeroPosPix * perc);
                                bottomLine = (int)System.Math.Round((_GaugeLengthPix - _ZeroPosPix) * (1.0 - perc));
                                g.FillRectangle(GDICache.Instance.GetSolidBrush(_LineColorPositive), _ValuePosPix + _TopOfGaugePix, _LinePositionPix - 1 + _FaderLineOffsetPix, bottomLine + topLine, _FaderLineWidthPix);
                                break;
                        }
                    }
                    break;
            }
        }
        #endregion

        #region " SmoothMover "
        /// <summary>
        /// Blocks the calling thread, polling every millisecond, until RunWorkerCompleted clears
        /// _SmoothRunning. The input paths in this class reach it from pool threads, since that
        /// completion handler runs on the UI thread.
        /// </summary>
        private void Wait4SmoothMoveDone()
        {
            while (_SmoothRunning == true)
            {
                System.Threading.Thread.Sleep(1);
            }
        }

        /// <summary>
        /// Runs on the worker thread: marks the move as running, steps toward the target and passes
        /// the target to RunWorkerCompleted as the result. The result is set even after a
        /// cancellation, but the completion handler only reads it for a normal finish.
        /// </summary>
        private void _SmoothMover_DoWork(object sender, DoWorkEventArgs e)
        {
            _SmoothRunning = true;

            BackgroundWorker worker = sender as BackgroundWorker;

            SmoothMoveToValueNewVal((double)e.Argument, worker, e);

            e.Result = (double)e.Argument;
        }

        /// <summary>
        /// Raised on the thread that started the worker, the UI thread for the starts in this
        /// class, so the ball may be moved directly. Each report carries +1 or −1 as UserState and
        /// moves the ball one pixel, updating the value and raising ValueChanged along the way.
        /// </summary>
        private void _SmoothMover_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            MoveBallByPixels((double)e.UserState);
            if (_FireAVFaderPositionEvent)
            {
                OnAVFaderPositionChanged(new AVFaderValueEventArgs(_CtrlValue));
            }
        }

        /// <summary>
        /// After a normal finish the value snaps to the exact target through the Value setter,
        /// removing pixel rounding, and a final PositionChanged follows if requested. Cancelled or
        /// failed runs keep the value the last step produced. Both flags are cleared in every case,
        /// which releases Wait4SmoothMoveDone.
        /// </summary>
        private void _SmoothMover_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error == null && e.Cancelled == false)
            {
                Value = (double)e.Result;
                if (_FireAVFaderPositionEvent)
                {
                    OnAVFaderPositionChanged(new AVFaderValueEventArgs(_CtrlValue));
                }
            }

            _SmoothRunning = false;
            _FireAVFaderPositionEvent = false;
        }

        /// <summary>
        /// Measures the pixel distance between the current value and the target, then reports one
        /// step per pixel, sleeping SmoothSpeed ms between steps and stopping at a cancellation
        /// request. Example BottomToTop, gauge 196, range 0–100, from 25 (pixel 147) to 75 (pixel
        /// 49): difference 98, direction −1, 99 reports because i runs 0 to 98 inclusive, roughly
        /// one second at 10 ms.
        /// </summary>
        private void SmoothMoveToValueNewVal(double target, BackgroundWorker worker, DoWorkEventArgs e)
        {
            //calculate absolut difference
            double nVal = (double)target;
            // Passing false keeps the worker thread to pure arithmetic; it neither moves pbBall
            // nor invalidates the control.
            int newValPix = CalculateCtrlValueToPixel(nVal, false);
            int deltaPix = CalculateCtrlValueToPixel(_CtrlValue, false) - newValPix;

            //set Delta
            int direction = deltaPix > 0 ? -1 : 1;
            // A positive difference means the target lies toward pixel 0, hence the −1 direction
            // chosen above.
            deltaPix = System.Math.Abs(deltaPix);

            //move change.
            for (int i = 0; i <= deltaPix; i++)
            {
                if (worker.CancellationPending == true)
                {
                    e.Cancel = true;
                    break;
                }
                else
                {
                    // UserState carries the step direction; the progress number i is not read by
                    // the handler.
                    worker.ReportProgress(i, (double)direction);
                    // The sleep sets the speed: SmoothSpeed milliseconds per pixel.
                    System.Threading.Thread.Sleep(_SmoothFaderSpeed);
                }
            }
        }

        /// <summary>
        /// Starts a move only when smooth moves are enabled and the worker is idle; otherwise the
        /// request is dropped and the value stays unchanged, so with SmoothSpeed 0 the Ctrl
        /// variants of keys, clicks and double clicks do nothing.
        /// </summary>
        private void _SmoothMover_Start(double SetValue, bool FirePositionChanged)
        {
            if (_SmoothFaderSpeed > 0 && _SmoothMover.IsBusy == false)
            {
                _FireAVFaderPositionEvent = FirePositionChanged;
                _SmoothMover.RunWorkerAsync(SetValue);
            }
        }

        /// <summary>
        /// Requests cancellation only; callers that need the move to be over follow it with
        /// Wait4SmoothMoveDone.
        /// </summary>
        private void _SmoothMover_Stop()
        {
            _SmoothMover.CancelAsync();
        }

        /// <summary>
        /// _SmoothMover exists only after InitializeComponent has run, hence the null check.
        /// </summary>
        private bool _SmoothMover_IsBusy()
        {
            return _SmoothMover != null && _SmoothMover.IsBusy;
        }
        #endregion

        #region " Properties "
        /// <summary>
        /// Gets or Sets the offset of the middle center line.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(0)]
        [Description("Gets or Sets the offset of the middle center line.")]
        public int CenterOffset
        {
            get { return _CenterOffsetPix; }
            // Moves the center line and with it the ball's cross position; geometry is recomputed
            // before the repaint.
            set
            {
                if (value == _CenterOffsetPix)
                {
                    return;
                }

                _CenterOffsetPix = value;
                CalcOrientatedSize();
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or Sets to position of the fader image.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(typeof(FaderStyle), "Center")]
        [Description("Gets or Sets to position of the fader image.")]
        public FaderStyle FaderAlign
        {
            get { return _FaderStyle; }
            // There is no equality check, so assigning the current style still recalculates
            // geometry and repaints.
            set
            {
                _FaderStyle = value;
                CalcOrientatedSize();
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or Sets if a tool tip window should be shown when changing the value.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(typeof(ShowToolTipStyle), "None")]
        [Description("Gets or Sets if a tool tip window should be shown when changing the value.")]
        public ShowToolTipStyle ShowToolTip
        {
            get
            {
                return _ShowToolTip;
            }
            set
            {
                _ShowToolTip = value;
                // The ToolTip component is active only for a style other than None.
                tipGauge.Active = _ShowToolTip != ShowToolTipStyle.None;
                UpdateTooltips();
            }
        }

        /// <summary>
        /// Gets or Sets if to show the scale in dB (logarithmic, TRUE) or linear (FALSE).
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(false)]
        [Description("Gets or Sets if to show the scale in dB (logarithmic, TRUE) or linear (FALSE).")]
        public bool ScaleLogarithmic
        {
            get { return _UseLogScale; }
            // Changing the scale changes the value-to-pixel mapping, so geometry, zero pixel and
            // ball position are recomputed.
            set
            {
                _UseLogScale = value;
                CalcOrientatedSize();
                Invalidate();
                _ValuePosPix = CalculateCtrlValueToPixel(_CtrlValue, true);
            }
        }

        /// <summary>
        /// Gets or Sets if a double click should reset the fader to zero.
        /// </summary>
        [DefaultValue(true)]
        [Description("Gets or Sets if a double click should reset the fader to zero.")]
        [Category("Behavior")]
        [Browsable(true)]
        public bool AllowDblClickReset
        {
            get { return _AllowDblClickReset; }
            // Read by OnDoubleClick, which also serves double clicks on the ball.
            set { _AllowDblClickReset = value; }
        }

        /// <summary>
        /// Gets or Sets how fast the fader moves smoothly (1=fast, 500=very slow, 0=disabled). The value actually defines a wait timeout in milliseconds.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(10)]
        [Description("Gets or Sets how fast the fader moves smoothly (1=fast, 500=very slow, 0=disabled). The value actually defines a wait timeout in milliseconds.")]
        public int SmoothSpeed
        {
            get { return _SmoothFaderSpeed; }
            set
            {
                // Out-of-range speeds are clamped to 0 or 500 rather than rejected; 0 disables
                // smooth moves.
                if (value < 0)
                {
                    _SmoothFaderSpeed = 0;
                    return;
                }
                else if (value > 500)
                {
                    _SmoothFaderSpeed = 500;
                    return;
                }

                if (value == _SmoothFaderSpeed)
                {
                    return;
                }

                _SmoothFaderSpeed = value;
            }
        }

        /// <summary>
        /// Gets or Sets the color of the middle fader line.
        /// </summary>
        [Category("Appearance")]
        [AmbientValue(typeof(Color), "Empty")]
        [DefaultValue(typeof(Color), "DarkGray")]
        [Description("Gets or Sets the color of the middle fader line.")]
        public System.Drawing.Color ColorFaderLine
        {
            get
            {
                return _LineColorCenter;
            }
            set
            {
                // Color.Empty turns the center line off in OnPaint; the darker companion is
                // recalculated for every new color.
                _LineColorCenter = value;
                HLSRGB lineColor = new HLSRGB(_LineColorCenter);
                lineColor.DarkenColor(0.7f);
                _LineColorKnown = lineColor.Color;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or Sets the color of the level markers to be drawn.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(typeof(Color), "Gray")]
        [Description("Gets or Sets the color of the level markers to be drawn.")]
        public System.Drawing.Color ColorMarker
        {
            get { return _LineColorMarker; }
            set
            {
                // Color of the ticks when not focused and of the reference lines at all times.
                _LineColorMarker = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or Sets the color when the control has the focus (to be used with the level and/or focus marker).
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(typeof(Color), "DimGray")]
        [Description("Gets or Sets the color when the control has the focus (to be used with the level and/or focus marker).")]
        public System.Drawing.Color ColorFocus
        {
            get { return _LineColorMarkerDim; }
            set
            {
                // Used for the corner brackets and, with a Markers focus style, for the ticks
                // while focused.
                _LineColorMarkerDim = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or Sets how to draw focus markers (use none, colors or markers).
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(typeof(FocusStyle), "CornersOnly")]
        [Description("Gets or Sets how to draw focus markers (use none, colors or markers).")]
        public FocusStyle ShowFocus
        {
            get { return _FocusMarkersCornersShow; }
            set
            {
                if (value == _FocusMarkersCornersShow)
                {
                    return;
                }

                _FocusMarkersCornersShow = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or Sets the width of the fader line.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(2)]
        [Description("Gets or Sets the width of the fader line.")]
        public int LineWidth
        {
            get { return _FaderLineWidthPix; }
            set
            {
                if (value == _FaderLineWidthPix)
                {
                    return;
                }

                // Negative widths are ignored; a width of 0 is accepted and makes OnPaint skip the
                // fader line.
                if (value < 0)
                {
                    return;
                }

                // Geometry is recalculated because RightOrBottom alignment places the ball past
                // the line width.
                _FaderLineWidthPix = value;
                CalcOrientatedSize();
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or Sets the distance offset between the middle line and this fader line.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(0)]
        [Description("Gets or Sets the distance offset between the middle line and this fader line.")]
        public int LineOffset
        {
            get { return _FaderLineOffsetPix; }
            set
            {
                if (value == _FaderLineOffsetPix)
                {
                    return;
                }

                // Shifts only the fader line across the axis, so no geometry recalculation is
                // needed.
                _FaderLineOffsetPix = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or Sets the fader line color when the Value is greater than the ZeroValue.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(typeof(Color), "LightGreen")]
        [Description("Gets or Sets the fader line color when the Value is greater than the ZeroValue.")]
        public System.Drawing.Color LineColorPositive
        {
            get { return _LineColorPositive; }
            set
            {
                if (value == _LineColorPositive)
                {
                    return;
                }

                _LineColorPositive = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or Sets the fader line color when the Value is less than the ZeroValue.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(typeof(Color), "Salmon")]
        [Description("Gets or Sets the fader line color when the Value is less than the ZeroValue.")]
        public System.Drawing.Color LineColorNegative
        {
            get { return _LineColorNegative; }
            set
            {
                if (value == _LineColorNegative)
                {
                    return;
                }

                _LineColorNegative = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or Sets the default fader line color.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(typeof(Color), "Transparent")]
        [Description("Gets or Sets the default fader line color.")]
        public System.Drawing.Color LineColorDefault
        {
            get { return _LineColorDefault; }
            set
            {
                if (value == _LineColorDefault)
                {
                    return;
                }

                // Painted as the full-length track behind the colored segment.
                _LineColorDefault = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or Sets how and where to draw the optional fader line.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(typeof(LineStyle), "None")]
        [Description("Gets or Sets how and where to draw the optional fader line.")]
        public LineStyle ShowLine
        {
            get { return _ShowAVFaderLineStyle; }
            set
            {
                if (_ShowAVFaderLineStyle == value)
                {
                    return;
                }

                // Also decides whether value changes repaint at all, since Value, ZeroValue and
                // CalculateCtrlValueToPixel only invalidate when a line is shown.
                _ShowAVFaderLineStyle = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or Sets if and where the level markers should be drawn.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(typeof(ShowMarkerStyle), "BothSidesBehind")]
        [Description("Gets or Sets if and where the level markers should be drawn.")]
        public ShowMarkerStyle ShowMarkers
        {
            get
            {
                return _ShowMarkerStyle;
            }
            set
            {
                // Assigned without an equality check, so every assignment repaints.
                _ShowMarkerStyle = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or Sets if and where the default markers should be drawn.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(typeof(ShowDefaultMarkerStyle), "BothSides")]
        [Description("Gets or Sets if and where the default markers should be drawn.")]
        public ShowDefaultMarkerStyle ShowDefaultMarkers
        {
            get { return _ShowZeroMarkerStyle; }
            set
            {
                _ShowZeroMarkerStyle = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or Sets if and how the level marker text should be drawn.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(typeof(ShowLevelTextStyle), "None")]
        [Description("Gets or Sets if and how the level marker text should be drawn.")]
        public ShowLevelTextStyle ShowLevelText
        {
            get { return _ShowTextStyle; }
            set
            {
                _ShowTextStyle = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Determines the position of the level text within the scale of the fader.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(typeof(ContentAlignment), "MiddleCenter")]
        [Description("Determines the position of the level text within the scale of the fader.")]
        public ContentAlignment LevelTextAlign
        {
            get { return _LevelTextAlignment; }
            set
            {
                _LevelTextAlignment = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or Sets the size of the level marker lines (width=length, height=thickness).
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(typeof(Size), "5,1")]
        [Description("Gets or Sets the size of the level marker lines (width=length, height=thickness).")]
        public System.Drawing.Size MarkerSizeLeftTop
        {
            get { return _MarkerSizeLeftOrTop; }
            set
            {
                if (value == _MarkerSizeLeftOrTop)
                {
                    return;
                }

                // Negative sizes are rejected and the previous size kept.
                if (value.Height < 0 || value.Width < 0)
                {
                    return;
                }

                _MarkerSizeLeftOrTop = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or Sets the size of the level marker lines (width=length, height=thickness).
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(typeof(Size), "5,1")]
        [Description("Gets or Sets the size of the level marker lines (width=length, height=thickness).")]
        public System.Drawing.Size MarkerSizeRightBottom
        {
            get { return _MarkerSizeRightOrBottom; }
            set
            {
                if (value == _MarkerSizeRightOrBottom)
                {
                    return;
                }

                // Same rule as MarkerSizeLeftTop: negative sizes leave the previous value in
                // place.
                if (value.Height < 0 || value.Width < 0)
                {
                    return;
                }

                _MarkerSizeRightOrBottom = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or Sets the marker level values and text to be drawn.
        /// </summary>
        [Category("Appearance")]
        [Localizable(true)]
        [Description("Gets or Sets the marker level values and text to be drawn.")]
        public LevelTextEntry[] LevelText
        {
            get
            {
                return _LevelTextEntries;
            }
            set
            {
                // null restores the eleven defaults instead of storing null; an empty array is
                // kept and simply draws no ticks or text.
                if (value == null)
                {
                    ResetLevelText();
                }
                else
                {
                    _LevelTextEntries = value;
                }
                Invalidate();
            }
        }

        /// <summary>
        /// Reset plus the property name, together with ShouldSerializeLevelText, follows the naming
        /// pattern the designer uses to reset LevelText and to decide whether to write it; this
        /// list must stay identical to the field initializer.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void ResetLevelText()
        {
            _LevelTextEntries = new LevelTextEntry[]{
														new LevelTextEntry(0, R.AVFader.dB_1),
														new LevelTextEntry(10, R.AVFader.dB10),
														new LevelTextEntry(20, R.AVFader.dB20),
														new LevelTextEntry(30, R.AVFader.dB30),
														new LevelTextEntry(40, R.AVFader.dB40),
														new LevelTextEntry(50, R.AVFader.dB50),
														new LevelTextEntry(60, R.AVFader.dB60),
														new LevelTextEntry(70, R.AVFader.dB70),
														new LevelTextEntry(80, R.AVFader.dB80),
														new LevelTextEntry(90, R.AVFader.dB90),
														new LevelTextEntry(100, R.AVFader.dB100)
													};
            Invalidate();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeLevelText()
        {
            bool result = true;
            // Only the exact default list, in the same order with the same levels and texts,
            // counts as unchanged; any other array is serialized.
            if (_LevelTextEntries != null && _LevelTextEntries.Length == 11)
            {
                if (
                    _LevelTextEntries[0].Level == 0 && _LevelTextEntries[0].Text == R.AVFader.dB_1 &&
                    _LevelTextEntries[1].Level == 10 && _LevelTextEntries[1].Text == R.AVFader.dB10 &&
                    _LevelTextEntries[2].Level == 20 && _LevelTextEntries[2].Text == R.AVFader.dB20 &&
                    _LevelTextEntries[3].Level == 30 && _LevelTextEntries[3].Text == R.AVFader.dB30 &&
                    _LevelTextEntries[4].Level == 40 && _LevelTextEntries[4].Text == R.AVFader.dB40 &&
                    _LevelTextEntries[5].Level == 50 && _LevelTextEntries[5].Text == R.AVFader.dB50 &&
                    _LevelTextEntries[6].Level == 60 && _LevelTextEntries[6].Text == R.AVFader.dB60 &&
                    _LevelTextEntries[7].Level == 70 && _LevelTextEntries[7].Text == R.AVFader.dB70 &&
                    _LevelTextEntries[8].Level == 80 && _LevelTextEntries[8].Text == R.AVFader.dB80 &&
                    _LevelTextEntries[9].Level == 90 && _LevelTextEntries[9].Text == R.AVFader.dB90 &&
                    _LevelTextEntries[10].Level == 100 && _LevelTextEntries[10].Text == R.AVFader.dB100)
                {
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Gets or Sets the fader image when the position is greater than ZeroValue.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(typeof(Image), "none")]
        [Description("Gets or Sets the fader image when the position is greater than ZeroValue.")]
        public System.Drawing.Image FaderImagePositive
        {
            get { return _FaderImagePositive; }
            // null falls back to the built-in resource for the current orientation family; the
            // shown image is then chosen from the value against ZeroValue. pbBall sizes itself to
            // its image, so geometry and the ball position are recomputed after the image is
            // assigned.
            set
            {
                _FaderImagePositive = value;
                if (_FaderImagePositive == null)
                {
                    if (_ControlOrientationStyle == OrientationStyle.Vertical_BottomToTop || _ControlOrientationStyle == OrientationStyle.Vertical_TopToBottom)
                    {
                        _DefaultFaderImagePositive = Properties.Resources.slider14x33g_white;
                    }
                    else
                    {
                        _DefaultFaderImagePositive = Properties.Resources.sliderHoriz19x10g_white;
                    }
                }
                else
                {
                    _DefaultFaderImagePositive = _FaderImagePositive;
                }
                if (_CtrlValue == _CtrlZero)
                {
                    pbBall.Image = _DefaultFaderImageZero;
                }
                else if (_CtrlValue > _CtrlZero)
                {
                    pbBall.Image = _DefaultFaderImagePositive;
                }
                else
                {
                    pbBall.Image = _DefaultFaderImageNegative;
                }
                CalcOrientatedSize();
                Invalidate();
                _ValuePosPix = CalculateCtrlValueToPixel(_CtrlValue, true);
            }
        }

        /// <summary>
        /// Setting null restores the built-in image; Orientation calls this to switch resources to
        /// the new family when no custom image is set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void ResetPositiveImage()
        {
            this.FaderImagePositive = null;
        }

        /// <summary>
        /// Gets or Sets the fader image when the position is less than ZeroValue.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(typeof(Image), "none")]
        [Description("Gets or Sets the fader image when the position is less than ZeroValue.")]
        public System.Drawing.Image FaderImageNegative
        {
            get { return _FaderImageNegative; }
            // Same flow as FaderImagePositive for the image shown below ZeroValue.
            set
            {
                _FaderImageNegative = value;
                if (_FaderImageNegative == null)
                {
                    if (_ControlOrientationStyle == OrientationStyle.Vertical_BottomToTop || _ControlOrientationStyle == OrientationStyle.Vertical_TopToBottom)
                    {
                        _DefaultFaderImageNegative = Properties.Resources.slider14x33r_white;
                    }
                    else
                    {
                        _DefaultFaderImageNegative = Properties.Resources.sliderHoriz19x10r_white;
                    }
                }
                else
                {
                    _DefaultFaderImageNegative = _FaderImageNegative;
                }
                if (_CtrlValue == _CtrlZero)
                {
                    pbBall.Image = _DefaultFaderImageZero;
                }
                else if (_CtrlValue > _CtrlZero)
                {
                    pbBall.Image = _DefaultFaderImagePositive;
                }
                else
                {
                    pbBall.Image = _DefaultFaderImageNegative;
                }
                CalcOrientatedSize();
                Invalidate();
                _ValuePosPix = CalculateCtrlValueToPixel(_CtrlValue, true);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void ResetNegativeImage()
        {
            this.FaderImageNegative = null;
        }

        /// <summary>
        /// Gets or Sets the fader image to use when the position is at ZeroValue.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(typeof(Image), "none")]
        [Description("Gets or Sets the fader image to use when the position is at ZeroValue.")]
        public System.Drawing.Image FaderImageZero
        {
            get { return _FaderImageZero; }
            // Same flow as FaderImagePositive for the image shown at exactly ZeroValue.
            set
            {
                _FaderImageZero = value;
                if (_FaderImageZero == null)
                {
                    if (_ControlOrientationStyle == OrientationStyle.Vertical_BottomToTop || _ControlOrientationStyle == OrientationStyle.Vertical_TopToBottom)
                    {
                        _DefaultFaderImageZero = Properties.Resources.slider14x33_white;
                    }
                    else
                    {
                        _DefaultFaderImageZero = Properties.Resources.sliderHoriz19x10_white;
                    }
                }
                else
                {
                    _DefaultFaderImageZero = _FaderImageZero;
                }
                if (_CtrlValue == _CtrlZero)
                {
                    pbBall.Image = _DefaultFaderImageZero;
                }
                else if (_CtrlValue > _CtrlZero)
                {
                    pbBall.Image = _DefaultFaderImagePositive;
                }
                else
                {
                    pbBall.Image = _DefaultFaderImageNegative;
                }
                CalcOrientatedSize();
                Invalidate();
                _ValuePosPix = CalculateCtrlValueToPixel(_CtrlValue, true);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void ResetZeroImage()
        {
            this.FaderImageZero = null;
        }

        /// <summary>
        /// Gets or Sets if the Value property is already expressed as a dB value.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(false)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Description("Gets or Sets if the Value property is already expressed as a dB value.")]
        public bool IsDBValue
        {
            get { return _Value_Is_Already_DbmDBm; }
            // Only the conversions in ValueFloat and ValueDB read this flag; Value, the range and
            // the scale are unaffected.
            set
            {
                _Value_Is_Already_DbmDBm = value;
            }
        }

        /// <summary>
        /// Gets or Sets the current fader value to display as a linear value.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(0d)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Description("Gets or Sets the current fader value to display as a linear value.")]
        public double Value
        {
            get { return _CtrlValue; }
            // Clamps into the range, swaps the ball image when the value crosses or reaches
            // ZeroValue, moves the ball, repaints when a fader line is shown, refreshes the
            // tooltip and raises ValueChanged unless suppressed. PositionChanged is never raised
            // here; the user-input paths raise it after assigning Value.
            set
            {
                double old_val = _CtrlValue;
                // Returns early only for the exactly stored value; old_val keeps the previous
                // value for the image decision below.
                if (value == _CtrlValue)
                {
                    return;
                }

                if (value < _CtrlMinimum)
                {
                    _CtrlValue = _CtrlMinimum;
                }
                else if (value > _CtrlMaximum)
                {
                    _CtrlValue = _CtrlMaximum;
                }
                else
                {
                    _CtrlValue = value;
                }

                // Images switch only when the value moves to the other side of ZeroValue or onto
                // it, so moves within one side keep the current image.
                if (_CtrlValue > _CtrlZero && old_val <= _CtrlZero)
                {
                    pbBall.Image = _DefaultFaderImagePositive;
                }
                else if (_CtrlValue < _CtrlZero && old_val >= _CtrlZero)
                {
                    pbBall.Image = _DefaultFaderImageNegative;
                }
                else if (_CtrlValue == _CtrlZero && old_val != _CtrlZero)
                {
                    pbBall.Image = _DefaultFaderImageZero;
                }

                // Moves the ball and stores the new screen-direction pixel.
                _ValuePosPix = CalculateCtrlValueToPixel(_CtrlValue, true);
                if (_ShowAVFaderLineStyle != LineStyle.None)
                {
                    Invalidate();
                }

                UpdateTooltips();
                // Raised with the clamped value; suppressed while _NotifyValueChanged is true.
                OnAVFaderValueChanged(new AVFaderValueEventArgs(_CtrlValue));
            }
        }

        /// <summary>
        /// Gets or Sets the current fader value as a float value (0.0=-infinite dB, +1.0=0dB).
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        [Category("Behavior")]
        [Description("Gets or Sets the current fader value as a float value (0.0=-infinite dB, +1.0=0dB).")]
        public float ValueFloat
        {
            // dB mode: 10^(Value / 20) with reference 1, so −6.02 dB gives about 0.5. Linear mode:
            // the position of Value between Minimum (0.0) and ZeroDBValue (1.0); with range 0–100
            // and ZeroDBValue 100, Value 50 gives 0.5, and values above ZeroDBValue give more than
            // 1.
            get
            {
                if (_Value_Is_Already_DbmDBm)
                {
                    return (float)FromDecibels(_CtrlValue, 1.0f);
                }
                else
                {
                    return (float)((_CtrlValue - _CtrlMinimum) / (_AVFaderZeroDBValue - _CtrlMinimum));
                }
            }
            // Inverse conversions, assigned through Value, so the result is clamped and
            // ValueChanged raised.
            set
            {
                if (_Value_Is_Already_DbmDBm)
                {
                    this.Value = ToDecibels(value, 1.0f);
                }
                else
                {
                    this.Value = _CtrlMinimum + ((double)value * (double)(_AVFaderZeroDBValue - _CtrlMinimum));
                }
            }
        }

        /// <summary>
        /// Derived from Value, so the designer never writes it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeValueFloat()
        {
            return false;
        }

        /// <summary>
        /// Gets or Sets the current fader value in dB (-999=-infinite dB).
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        [Category("Behavior")]
        [Description("Gets or Sets the current fader value in dB (-999=-infinite dB).")]
        public double ValueDB
        {
            // Linear mode: decibels of the offset from Minimum relative to ZeroDBValue − Minimum;
            // 50 out of 100 gives 20 · log10(0.5) ≈ −6.02 dB, and a value at Minimum gives the
            // −999 sentinel.
            get
            {
                if (_Value_Is_Already_DbmDBm)
                {
                    return _CtrlValue;
                }
                else
                {
                    return ToDecibels(_CtrlValue - _CtrlMinimum, (_AVFaderZeroDBValue - _CtrlMinimum));
                }
            }
            // In linear mode −999 maps back to Minimum, because FromDecibels returns 0 for the
            // sentinel.
            set
            {
                if (_Value_Is_Already_DbmDBm)
                {
                    this.Value = value;
                }
                else
                {
                    this.Value = _CtrlMinimum + FromDecibels(value, (_AVFaderZeroDBValue - _CtrlMinimum));
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeValueDB()
        {
            // Derived from Value, so the designer never writes it.
            return false;
        }

        /// <summary>
        /// The minimum value of the fader control (bottommost position).
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(0d)]
        [Description("The minimum value of the fader control (bottommost position).")]
        public double Minimum
        {
            get { return _CtrlMinimum; }
            // A minimum above Maximum drags Maximum to minimum + 1 so the span stays positive.
            // Then the value is re-clamped silently, the 0 dB reference re-clamped, and geometry,
            // ball and tooltip refreshed. Example: range 0–100, value 10, Minimum = 20 → value
            // becomes 20 with no ValueChanged.
            set
            {
                if (value == _CtrlMinimum)
                {
                    return;
                }

                if (value > _CtrlMaximum)
                {
                    _CtrlMinimum = value;
                    _CtrlMaximum = _CtrlMinimum + 1;
                }
                else
                {
                    _CtrlMinimum = value;
                }
                // Suppression covers only the re-clamp, so listeners are not told about a change
                // they did not request.
                _NotifyValueChanged = true;
                Value = System.Math.Max(_CtrlMinimum, System.Math.Min(_CtrlMaximum, _CtrlValue));
                _NotifyValueChanged = false;
                // Re-assigns the stored default unchanged; DefaultValue itself is not clamped.
                DefaultValue = _CtrlDefault;
                // Re-running the setter clamps the 0 dB reference into the new range.
                ZeroDBValue = _AVFaderZeroDBValue;
                CalcOrientatedSize();
                Invalidate();
                _ValuePosPix = CalculateCtrlValueToPixel(_CtrlValue, true);
                UpdateTooltips();
            }
        }

        /// <summary>
        /// The maximum value of the fader control (topmost position).
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(100d)]
        [Description("The maximum value of the fader control (topmost position).")]
        public double Maximum
        {
            get { return _CtrlMaximum; }
            // Mirror of Minimum: a maximum below Minimum pulls Minimum to maximum − 1, after which
            // the same re-clamp and refresh follow.
            set
            {
                if (value == _CtrlMaximum)
                {
                    return;
                }

                if (value < _CtrlMinimum)
                {
                    _CtrlMaximum = value;
                    _CtrlMinimum = _CtrlMaximum - 1;
                }
                else
                {
                    _CtrlMaximum = value;
                }
                _NotifyValueChanged = true;
                Value = System.Math.Max(_CtrlMinimum, System.Math.Min(_CtrlMaximum, _CtrlValue));
                _NotifyValueChanged = false;
                DefaultValue = _CtrlDefault;
                ZeroDBValue = _AVFaderZeroDBValue;
                CalcOrientatedSize();
                Invalidate();
                _ValuePosPix = CalculateCtrlValueToPixel(_CtrlValue, true);
                UpdateTooltips();
            }
        }

        /// <summary>
        /// Gets or Sets the value of the fader which should be used as a default value (reset on double-click).
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(0d)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Description("Gets or Sets the value of the fader which should be used as a default value (reset on double-click).")]
        public double DefaultValue
        {
            get { return _CtrlDefault; }
            // Stored as given; it is clamped only when applied through Value or by the end of a
            // smooth move.
            set
            {
                _CtrlDefault = value;
            }
        }

        /// <summary>
        /// Gets or Sets the zero reference value. Note: This property is used with the FaderImageZero properties.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(0d)]
        [Description("Gets or Sets the zero reference value. Note: This property is used with the FaderImageZero properties.")]
        public double ZeroValue
        {
            get { return _CtrlZero; }
            // Not clamped. The image is chosen from where the current value lies relative to the
            // new zero, and the zero pixel used by the fader line is recomputed.
            set
            {
                _CtrlZero = value;
                if (_CtrlValue > _CtrlZero)
                {
                    pbBall.Image = _DefaultFaderImagePositive;
                }
                else if (_CtrlValue < _CtrlZero)
                {
                    pbBall.Image = _DefaultFaderImageNegative;
                }
                else
                {
                    pbBall.Image = _DefaultFaderImageZero;
                }
                _ZeroPosPix = CalculateCtrlValueToPixel(_CtrlZero, false);
                if (_ShowAVFaderLineStyle != LineStyle.None)
                {
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or Sets the the dB zero reference value (Default=100=0dB). Note: This property should denote the 0dB reference value.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(100d)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Description("Gets or Sets the the dB zero reference value (Default=100=0dB). Note: This property should denote the 0dB reference value.")]
        public double ZeroDBValue
        {
            get { return _AVFaderZeroDBValue; }
            // Clamped into [Minimum, Maximum]; since Minimum and Maximum re-apply it, set the
            // range before this property, as the presets do.
            set
            {
                if (value > _CtrlMaximum)
                {
                    _AVFaderZeroDBValue = _CtrlMaximum;
                }
                else if (value < _CtrlMinimum)
                {
                    _AVFaderZeroDBValue = _CtrlMinimum;
                }
                else
                {
                    _AVFaderZeroDBValue = value;
                }
                UpdateTooltips();
            }
        }

        /// <summary>
        /// Gets or Sets a value the fader should move in response to keyboard or mouse input.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(1d)]
        [Description("Gets or Sets a value the fader should move in response to keyboard or mouse input.")]
        public double SmallChange
        {
            get { return _CtrlSmallChange; }
            // Zero or negative steps are ignored, keeping the previous step.
            set
            {
                if (value == _CtrlSmallChange)
                {
                    return;
                }

                if (value > 0)
                {
                    _CtrlSmallChange = value;
                }
            }
        }

        /// <summary>
        /// Gets or Sets a value the fader should move in response to keyboard or mouse input.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(10d)]
        [Description("Gets or Sets a value the fader should move in response to keyboard or mouse input.")]
        public double LargeChange
        {
            get { return _CtrlLargeChange; }
            // Same rule as SmallChange: only positive steps are accepted.
            set
            {
                if (value == _CtrlLargeChange)
                {
                    return;
                }

                if (value > 0)
                {
                    _CtrlLargeChange = value;
                }
            }
        }

        /// <summary>
        /// Gets or Sets the orientation style for the fader.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(typeof(OrientationStyle), "Vertical_BottomToTop")]
        [Description("Gets or Sets the orientation style for the fader.")]
        public OrientationStyle Orientation
        {
            get { return _ControlOrientationStyle; }
            // Switching between the vertical and horizontal families swaps width and height,
            // reanchors the ball and reloads built-in images for the new family where no custom
            // image is set. A change within a family only reverses the direction. Either way
            // geometry and ball position are recomputed for the new orientation.
            set
            {
                if (value != _ControlOrientationStyle)
                {
                    if (value == OrientationStyle.Vertical_BottomToTop || value == OrientationStyle.Vertical_TopToBottom)
                    {
                        if (_ControlOrientationStyle == OrientationStyle.Horizontal_LeftToRight || _ControlOrientationStyle == OrientationStyle.Horizontal_RightToLeft)
                        {
                            // Assigned first so the image resets below pick the resources of the
                            // new family.
                            _ControlOrientationStyle = value;
                            if (this.FaderImagePositive == null)
                            {
                                this.ResetPositiveImage();
                            }
                            if (this.FaderImageNegative == null)
                            {
                                this.ResetNegativeImage();
                            }
                            if (this.FaderImageZero == null)
                            {
                                this.ResetZeroImage();
                            }
                            // Swapping the size raises OnResize, which recalculates the geometry
                            // for the new axis.
                            this.Size = new Size(this.Height, this.Width);
                            pbBall.Anchor = AnchorStyles.Top;
                        }
                    }
                    else if (value == OrientationStyle.Horizontal_LeftToRight || value == OrientationStyle.Horizontal_RightToLeft)
                    {
                        if (_ControlOrientationStyle == OrientationStyle.Vertical_BottomToTop || _ControlOrientationStyle == OrientationStyle.Vertical_TopToBottom)
                        {
                            _ControlOrientationStyle = value;
                            if (this.FaderImagePositive == null)
                            {
                                this.ResetPositiveImage();
                            }
                            if (this.FaderImageNegative == null)
                            {
                                this.ResetNegativeImage();
                            }
                            if (this.FaderImageZero == null)
                            {
                                this.ResetZeroImage();
                            }
                            this.Size = new Size(this.Height, this.Width);
                            pbBall.Anchor = AnchorStyles.Left;
                        }
                    }
                    // Covers changes within one family, which skip both branches above.
                    _ControlOrientationStyle = value;
                    CalcOrientatedSize();
                    Invalidate();
                    _ValuePosPix = CalculateCtrlValueToPixel(_CtrlValue, true);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this AVFader sliding smoothly ('Smooth-Speed').
        /// </summary>
        [Browsable(false)]
        public bool IsFaderSliding
        {
            // True while the worker runs, from the start of a smooth move until its completion
            // handler has run.
            get { return _SmoothMover_IsBusy(); }
        }

        /// <summary>
        /// Sets a new LayoutPresets at runtime.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(typeof(LayoutPresets), "Custom")]
        [Description("Sets a new LayoutPresets at runtime.")]
        [Browsable(false)]
        [RefreshProperties(RefreshProperties.All)]
        public LayoutPresets Preset
        {
            // Always reads Custom; a preset is applied by assigning it and is not stored.
            get { return LayoutPresets.Custom; }
            // Applies a complete set of appearance and range properties through their own setters,
            // with ValueChanged suppressed for the whole block. The range is set Minimum first,
            // then Maximum, then the reference values, then Value, so each setter sees a
            // consistent range; e.g. Minimum −16 is accepted against the current Maximum before
            // Maximum becomes 16.
            set
            {
                if (value == LayoutPresets.Custom)
                {
                    return;
                }

                _NotifyValueChanged = true;
                switch (value)
                {
                    // Pitch: range −16 to +16 in 0.25 steps, ticks and labelled levels, level text
                    // on the right or bottom, and the direction turned to TopToBottom or
                    // RightToLeft within the current family.
                    case LayoutPresets.Pitch:
                        this.BackgroundImage = null;
                        this.BackColor = Color.Empty;
                        this.ForeColor = Color.Empty;
                        this.Font = new Font(FONT_NAME_ARIAL, 6, FontStyle.Regular, GraphicsUnit.Point, 0);
                        this.CenterOffset = -3;
                        this.FaderAlign = FaderStyle.Center;
                        this.ShowToolTip = ShowToolTipStyle.ShowValue;
                        this.ScaleLogarithmic = false;
                        this.AllowDblClickReset = true;
                        this.SmoothSpeed = 10;
                        this.ColorFaderLine = Color.Silver;
                        this.ColorMarker = Color.DarkGray;
                        this.ColorFocus = Color.DodgerBlue;
                        this.ShowFocus = FocusStyle.MarkersOnly;
                        this.LineWidth = 2;
                        this.LineOffset = 0;
                        this.LineColorDefault = Color.Transparent;
                        this.LineColorPositive = Color.LightGreen;
                        this.LineColorNegative = Color.Salmon;
                        this.ShowLine = LineStyle.None;
                        this.ShowMarkers = ShowMarkerStyle.LeftOrTopBehind;
                        this.ShowDefaultMarkers = ShowDefaultMarkerStyle.None;
                        this.ShowLevelText = ShowLevelTextStyle.RightOrBottom;
                        this.MarkerSizeLeftTop = new Size(6, 1);
                        this.MarkerSizeRightBottom = new Size(5, 1);
                        this.LevelText = new LevelTextEntry[]{
																 new LevelTextEntry(-16, "-16"),
																 new LevelTextEntry(-15, ""),
																 new LevelTextEntry(-12.5, ""),
																 new LevelTextEntry(-10, "-10"),
																 new LevelTextEntry(-7.5, ""),
																 new LevelTextEntry(-5, "-5"),
																 new LevelTextEntry(-2.5, ""),
																 new LevelTextEntry(0, R.AVFader.dB_1),
																 new LevelTextEntry(2.5, ""),
																 new LevelTextEntry(5, "+5"),
																 new LevelTextEntry(7.5, ""),
																 new LevelTextEntry(10, R.AVFader.dB10),
																 new LevelTextEntry(12.5, ""),
																 new LevelTextEntry(15, ""),
																 new LevelTextEntry(16, "+16")
															 };

                        // The orientation family is kept; only the direction and the matching
                        // built-in images change.
                        if (_ControlOrientationStyle == OrientationStyle.Vertical_BottomToTop || _ControlOrientationStyle == OrientationStyle.Vertical_TopToBottom)
                        {
                            this.Orientation = OrientationStyle.Vertical_TopToBottom;
                            this.FaderImagePositive = Properties.Resources.slider15x11g_gray;
                            this.FaderImageNegative = Properties.Resources.slider15x11r_gray;
                            this.FaderImageZero = Properties.Resources.slider15x11_gray;
                            this.LevelTextAlign = ContentAlignment.MiddleRight;
                        }
                        else
                        {
                            this.Orientation = OrientationStyle.Horizontal_RightToLeft;
                            this.FaderImagePositive = Properties.Resources.slider11x15g_gray;
                            this.FaderImageNegative = Properties.Resources.slider11x15r_gray;
                            this.FaderImageZero = Properties.Resources.slider11x15_gray;
                            this.LevelTextAlign = ContentAlignment.BottomCenter;
                        }

                        IsDBValue = false;
                        this.Minimum = -16;
                        this.Maximum = 16;
                        this.DefaultValue = 0;
                        this.ZeroValue = 0;
                        this.ZeroDBValue = 0;
                        this.SmallChange = 0.25;
                        this.LargeChange = 1;
                        this.Value = 0;
                        break;
                    // Crossfader: range −100 to 100 around 0, unlabelled ticks every 10, the same
                    // image for all three states, and the orientation left unchanged.
                    case LayoutPresets.Crossfader:
                        this.BackgroundImage = null;
                        this.BackColor = Color.Empty;
                        this.ForeColor = Color.Empty;
                        // Assigning null to Font makes the control fall back to its ambient font.
                        this.Font = null;
                        this.CenterOffset = 0;
                        this.FaderAlign = FaderStyle.Center;
                        this.ShowToolTip = ShowToolTipStyle.None;
                        this.ScaleLogarithmic = false;
                        this.AllowDblClickReset = true;
                        this.SmoothSpeed = 10;
                        this.ColorFaderLine = Color.DarkGray;
                        this.ColorMarker = Color.Gray;
                        this.ColorFocus = Color.DimGray;
                        this.ShowFocus = FocusStyle.CornersOnly;
                        this.LineWidth = 2;
                        this.LineOffset = 0;
                        this.LineColorDefault = Color.Transparent;
                        this.LineColorPositive = Color.LightGreen;
                        this.LineColorNegative = Color.Salmon;
                        this.ShowLine = LineStyle.None;
                        this.ShowMarkers = ShowMarkerStyle.BothSidesBehind;
                        this.ShowDefaultMarkers = ShowDefaultMarkerStyle.BothSides;
                        this.ShowLevelText = ShowLevelTextStyle.None;
                        this.LevelTextAlign = ContentAlignment.MiddleCenter;
                        this.MarkerSizeLeftTop = new Size(5, 1);
                        this.MarkerSizeRightBottom = new Size(5, 1);
                        this.LevelText = new LevelTextEntry[]{
																 new LevelTextEntry(-90, ""),
																 new LevelTextEntry(-80, ""),
																 new LevelTextEntry(-70, ""),
																 new LevelTextEntry(-60, ""),
																 new LevelTextEntry(-50, ""),
																 new LevelTextEntry(-40, ""),
																 new LevelTextEntry(-30, ""),
																 new LevelTextEntry(-20, ""),
																 new LevelTextEntry(-10, ""),
																 new LevelTextEntry(10, ""),
																 new LevelTextEntry(20, ""),
																 new LevelTextEntry(30, ""),
																 new LevelTextEntry(40, ""),
																 new LevelTextEntry(50, ""),
																 new LevelTextEntry(60, ""),
																 new LevelTextEntry(70, ""),
																 new LevelTextEntry(80, ""),
																 new LevelTextEntry(90, "")
															 };

                        if (_ControlOrientationStyle == OrientationStyle.Vertical_BottomToTop || _ControlOrientationStyle == OrientationStyle.Vertical_TopToBottom)
                        {
                            this.FaderImagePositive = Properties.Resources.slider26x13_black;
                            this.FaderImageNegative = Properties.Resources.slider26x13_black;
                            this.FaderImageZero = Properties.Resources.slider26x13_black;
                        }
                        else
                        {
                            this.FaderImagePositive = Properties.Resources.slider13x15_black;
                            this.FaderImageNegative = Properties.Resources.slider13x15_black;
                            this.FaderImageZero = Properties.Resources.slider13x15_black;
                        }

                        IsDBValue = false;
                        this.Minimum = -100;
                        this.Maximum = 100;
                        this.DefaultValue = 0;
                        this.ZeroValue = 0;
                        this.ZeroDBValue = 0;
                        this.SmallChange = 1;
                        this.LargeChange = 10;
                        this.Value = 0;
                        break;
                    // Position: range 0 to 1 with labelled quarter ticks, no smooth moves, no
                    // double-click reset, and a thick MinimumToValue line split at 0.95.
                    case LayoutPresets.Position:
                        this.BackgroundImage = null;
                        this.BackColor = Color.Empty;
                        this.ForeColor = Color.Empty;
                        this.Font = new Font(FONT_NAME_ARIAL, 6, FontStyle.Regular, GraphicsUnit.Point, 0);
                        this.CenterOffset = -6;
                        this.FaderAlign = FaderStyle.RightOrBottom;
                        this.ShowToolTip = ShowToolTipStyle.None;
                        this.ScaleLogarithmic = false;
                        this.AllowDblClickReset = false;
                        this.SmoothSpeed = 0;
                        this.ColorFaderLine = Color.Empty;
                        this.ColorMarker = Color.CornflowerBlue;
                        this.ColorFocus = Color.DimGray;
                        this.ShowFocus = FocusStyle.CornersOnly;
                        this.LineWidth = 10;
                        this.LineOffset = -1;
                        this.LineColorDefault = Color.DimGray;
                        this.LineColorPositive = Color.Tomato;
                        this.LineColorNegative = Color.CornflowerBlue;
                        this.ShowLine = LineStyle.MinimumToValue;
                        this.ShowMarkers = ShowMarkerStyle.LeftOrTopAbove;
                        this.ShowDefaultMarkers = ShowDefaultMarkerStyle.LeftOrTop;
                        this.ShowLevelText = ShowLevelTextStyle.None;
                        this.MarkerSizeLeftTop = new Size(2, 1);
                        this.MarkerSizeRightBottom = new Size(5, 1);
                        this.LevelText = new LevelTextEntry[]{
																 new LevelTextEntry(0, "Start"),
																 new LevelTextEntry(.25, "25%"),
																 new LevelTextEntry(.5, "50%"),
																 new LevelTextEntry(.75, "75%"),
																 new LevelTextEntry(1, "End")
															 };

                        if (_ControlOrientationStyle == OrientationStyle.Vertical_BottomToTop || _ControlOrientationStyle == OrientationStyle.Vertical_TopToBottom)
                        {
                            this.Orientation = OrientationStyle.Vertical_BottomToTop;
                            this.FaderImagePositive = Properties.Resources.arrow11x25_left;
                            this.FaderImageNegative = Properties.Resources.arrow11x25_left;
                            this.FaderImageZero = Properties.Resources.arrow11x25_left;
                            this.LevelTextAlign = ContentAlignment.MiddleLeft;
                        }
                        else
                        {
                            this.Orientation = OrientationStyle.Horizontal_LeftToRight;
                            this.FaderImagePositive = Properties.Resources.arrow11x25_top;
                            this.FaderImageNegative = Properties.Resources.arrow11x25_top;
                            this.FaderImageZero = Properties.Resources.arrow11x25_top;
                            this.LevelTextAlign = ContentAlignment.TopCenter;
                        }

                        IsDBValue = false;
                        this.Minimum = 0;
                        this.Maximum = 1;
                        this.DefaultValue = 0;
                        this.ZeroValue = 0.95;
                        this.ZeroDBValue = 1;
                        this.SmallChange = 0.01;
                        this.LargeChange = 0.1;
                        this.Value = 1;
                        break;
                    // cylero: logarithmic scale, black background, dB tooltip and a ZeroToValue
                    // line around 100, which is also the default value, the 0 dB reference and the
                    // start value.
                    case LayoutPresets.cylero:
                        this.BackgroundImage = null;
                        this.BackColor = Color.Black;
                        this.ForeColor = Color.Gray;
                        this.Font = new Font(FONT_NAME_ARIAL, 6, FontStyle.Regular, GraphicsUnit.Point, 0);
                        this.CenterOffset = -7;
                        this.FaderAlign = FaderStyle.RightOrBottom;
                        this.ShowToolTip = ShowToolTipStyle.ShowValueDB;
                        this.ScaleLogarithmic = true;
                        this.AllowDblClickReset = true;
                        this.SmoothSpeed = 10;
                        this.ColorFaderLine = Color.Empty;
                        this.ColorMarker = Color.DimGray;
                        this.ColorFocus = Color.Gray;
                        this.ShowFocus = FocusStyle.CornersOnly;
                        this.LineWidth = 5;
                        this.LineOffset = 0;
                        this.LineColorDefault = Color.DimGray;
                        this.LineColorPositive = Color.LightGreen;
                        this.LineColorNegative = Color.Salmon;
                        this.ShowLine = LineStyle.ZeroToValue;
                        this.ShowMarkers = ShowMarkerStyle.None;
                        this.ShowDefaultMarkers = ShowDefaultMarkerStyle.None;
                        this.ShowLevelText = ShowLevelTextStyle.None;
                        this.MarkerSizeLeftTop = new Size(5, 1);
                        this.MarkerSizeRightBottom = new Size(5, 1);
                        this.LevelText = new LevelTextEntry[]{
																 new LevelTextEntry(0, ""),
																 new LevelTextEntry(3, "3dB"),
																 new LevelTextEntry(10, "10dB"),
																 new LevelTextEntry(32, "-10"),
																 new LevelTextEntry(56, "-5"),
																 new LevelTextEntry(89, "89dB"),
																 new LevelTextEntry(100, R.AVFader.dB_1),
																 new LevelTextEntry(141, "141"),
																 new LevelTextEntry(199, "199")
															 };

                        if (_ControlOrientationStyle == OrientationStyle.Vertical_BottomToTop || _ControlOrientationStyle == OrientationStyle.Vertical_TopToBottom)
                        {
                            this.FaderImagePositive = Properties.Resources.arrow11x25g_left;
                            this.FaderImageNegative = Properties.Resources.arrow11x25r_left;
                            this.FaderImageZero = Properties.Resources.arrow11x25_left;
                            this.LevelTextAlign = ContentAlignment.MiddleLeft;
                        }
                        else
                        {
                            this.FaderImagePositive = Properties.Resources.arrow11x25g_top;
                            this.FaderImageNegative = Properties.Resources.arrow11x25r_top;
                            this.FaderImageZero = Properties.Resources.arrow11x25_top;
                            this.LevelTextAlign = ContentAlignment.TopCenter;
                        }

                        IsDBValue = false;
                        this.Minimum = 0;
                        this.Maximum = 199.526226520538332031250;
                        this.DefaultValue = 100;
                        this.ZeroValue = 100;
                        this.ZeroDBValue = 100;
                        this.SmallChange = 1;
                        this.LargeChange = 10;
                        this.Value = 100;
                        break;
                }
                // ValueChanged is raised normally again once the preset has been applied.
                _NotifyValueChanged = false;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializePreset()
        {
            // Preset holds no state, so the designer never writes it.
            return false;
        }
        #endregion

        #region " Event - ValueChanged "
        /// <summary>
        /// Occurs when the fader value is changed.
        /// </summary>
        [Category("Action")]
        [Description("Occurs when the fader value is changed.")]
        public event AVFaderValueEventHandler ValueChanged;

        /// <summary>
        /// Raised for every stored value change, from the Value setter or from ball movement,
        /// except while _NotifyValueChanged is true.
        /// </summary>
        protected virtual void OnAVFaderValueChanged(AVFaderValueEventArgs e)
        {
            if (!_NotifyValueChanged)
            {
                if (ValueChanged != null)
                {
                    ValueChanged(this, e);
                }
            }
        }
        #endregion

        #region " Event - PositionChanged "
        /// <summary>
        /// Occurs when the fader position is changed by mouse or keyboard input.
        /// </summary>
        [Category("Action")]
        [Description("Occurs when the fader position is changed by mouse or keyboard input.")]
        public event AVFaderPositionEventHandler PositionChanged;

        /// <summary>
        /// Raised only from user input paths and smooth moves, after the value is updated, so
        /// handlers can tell user moves from programmatic ones.
        /// </summary>
        protected virtual void OnAVFaderPositionChanged(AVFaderValueEventArgs e)
        {
            if (PositionChanged != null)
            {
                PositionChanged(this, e);
            }
        }
        #endregion

        #region " AVFader - Designer generated code ";
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            pbBall = new PictureBox();
            tipGauge = new ToolTip(components);
            _SmoothMover = new BackgroundWorker();
            ((System.ComponentModel.ISupportInitialize)(pbBall)).BeginInit();
            SuspendLayout();
            //
            // pbBall
            //
            pbBall.Anchor = ((AnchorStyles)(AnchorStyles.Left));
            pbBall.BackColor = Color.Transparent;
            pbBall.Cursor = Cursors.Hand;
            pbBall.ErrorImage = null;
            pbBall.InitialImage = null;
            pbBall.Location = new Point(6, 0);
            pbBall.Name = "pbBall";
            pbBall.Size = new Size(14, 33);
            pbBall.SizeMode = PictureBoxSizeMode.AutoSize;
            pbBall.TabIndex = 0;
            pbBall.TabStop = false;
            pbBall.DoubleClick += new EventHandler(DblClickBall);
            pbBall.MouseMove += new MouseEventHandler(BallMouseMove);
            pbBall.MouseDown += new MouseEventHandler(BallMouseDown);
            pbBall.MouseUp += new MouseEventHandler(BallMouseUp);
            //
            // tipGauge
            //
            tipGauge.Active = false;
            tipGauge.AutoPopDelay = 30000;
            tipGauge.InitialDelay = 800;
            tipGauge.ReshowDelay = 1500;
            tipGauge.ShowAlways = true;
            tipGauge.UseFading = false;
            //
            // _SmoothMover
            //
            _SmoothMover.WorkerReportsProgress = true;
            _SmoothMover.WorkerSupportsCancellation = true;
            _SmoothMover.DoWork += new DoWorkEventHandler(_SmoothMover_DoWork);
            _SmoothMover.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_SmoothMover_RunWorkerCompleted);
            _SmoothMover.ProgressChanged += new ProgressChangedEventHandler(_SmoothMover_ProgressChanged);
            //
            // AVFader
            //
            AutoScaleDimensions = new System.Drawing.SizeF(5F, 11F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(pbBall);
            Font = new System.Drawing.Font("Tahoma", 6.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Name = "AVFader";
            Size = new System.Drawing.Size(26, 229);
            ((System.ComponentModel.ISupportInitialize)(pbBall)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion;

        #region " Override "

        /// <summary>
        /// Paint event
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Paints in layers, later ones on top: background image or center line, reference
            // lines, Behind ticks, fader line, Above ticks, level text, focus corners. The ball is
            // a child PictureBox and is not painted here. Any exception ends the paint silently.
            try
            {
                Graphics g = e.Graphics;
                g.SmoothingMode = SmoothingMode.Default;
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighSpeed;
                // Clearing is needed because the Opaque style set in the constructor skips the
                // background erase.
                g.Clear(this.BackColor);

                if (this.BackgroundImage != null)
                {
                    g.DrawImage(this.BackgroundImage, 0, 0, this.Width, this.Height);
                }
                else
                {
                    // The center line is skipped when a background image is drawn or its color is
                    // Empty.
                    if (_LineColorCenter != Color.Empty)
                    {
                        DrawCenterLine(g);
                    }
                }

                if (_ShowZeroMarkerStyle != ShowDefaultMarkerStyle.None)
                {
                    DrawDefaultMarkers(g);
                }

                if (_ShowMarkerStyle == ShowMarkerStyle.BothSidesBehind || _ShowMarkerStyle == ShowMarkerStyle.LeftOrTopBehind || _ShowMarkerStyle == ShowMarkerStyle.RightOrBottomBehind)
                {
                    DrawMarkerLines(g);
                }

                // A zero LineWidth skips the track and colored segment.
                if (_ShowAVFaderLineStyle != LineStyle.None && _FaderLineWidthPix > 0)
                {
                    DrawLines(g);
                }

                if (_ShowMarkerStyle == ShowMarkerStyle.BothSidesAbove || _ShowMarkerStyle == ShowMarkerStyle.LeftOrTopAbove || _ShowMarkerStyle == ShowMarkerStyle.RightOrBottomAbove)
                {
                    DrawMarkerLines(g);
                }

                if (_ShowTextStyle != ShowLevelTextStyle.None)
                {
                    DrawLevelText(g);
                }

                // Corner brackets appear only while focused; OnEnter and OnLeave repaint to add or
                // remove them.
                if (this.Focused)
                {
                    if (_FocusMarkersCornersShow == FocusStyle.CornersOnly || _FocusMarkersCornersShow == FocusStyle.MarkersAndCorners)
                    {
                        DrawFocusMarkers(g);
                    }
                }
            }
            catch { }
        }
        #endregion

        #region " AVFader - Overrides "
        /// <summary>
        /// OnResize
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            //Can resize this control up to a specified minimum
            if (this.Height < pbBall.Height)
            {
                // A control shorter or narrower than the ball is enlarged to the ball's size plus
                // 2 px on that axis.
                this.Height = pbBall.Height + 2;
            }

            if (this.Width < pbBall.Width)
            {
                this.Width = pbBall.Width + 2;
            }

            // Base resize runs first, then the geometry and ball position are recomputed for the
            // new size.
            base.OnResize(e);

            CalcOrientatedSize();
            Invalidate();
            _ValuePosPix = CalculateCtrlValueToPixel(_CtrlValue, true);
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            // Repaints since OnPaint clears with BackColor.
            Invalidate();
            base.OnBackColorChanged(e);
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            // ForeColor is the level text color, so a repaint is needed.
            Invalidate();
            base.OnForeColorChanged(e);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            // Font is used for the level text, so a repaint is needed.
            Invalidate();
            base.OnFontChanged(e);
        }

        protected override void OnEnter(EventArgs e)
        {
            // Repaints to show focus markers and the focus tick color.
            Invalidate();
            base.OnEnter(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            // Repaints to remove focus markers and restore the normal tick color.
            Invalidate();
            base.OnLeave(e);
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            // With resets disallowed the DoubleClick event is not raised at all.
            if (_AllowDblClickReset == false)
            {
                return;
            }

            // ResetToDefault runs on a pool thread because it may wait for a running smooth move;
            // the base DoubleClick event fires after the reset has been queued.
            Task.Run(new Action(ResetToDefault));
            base.OnDoubleClick(e);
        }

        /// <summary>
        /// Treats the navigation keys and Delete as input keys
        /// </summary>
        /// <param name="key"></param>
        protected override bool IsInputKey(Keys key)
        {
            // Without this, these keys would be used for dialog navigation and OnKeyDown would not
            // receive them.
            if (key == Keys.PageUp || key == Keys.PageDown || key == Keys.Down || key == Keys.Up || key == Keys.Left || key == Keys.Right || key == Keys.Home || key == Keys.End || key == Keys.Delete)
            {
                return true;
            }

            return base.IsInputKey(key);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // The base call runs first, so a KeyDown subscriber that sets Handled suppresses the
            // fader's own handling.
            base.OnKeyDown(e);

            if (this.Enabled == false || e.Handled == true)
            {
                return;
            }

            // Each command runs on a pool thread, stops any smooth move and applies its change on
            // the UI thread; page keys use LargeChange, arrow keys SmallChange.
            if (e.KeyCode == Keys.PageUp)
            {
                Task.Run(new Action(cmdNextPageValue));
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.PageDown)
            {
                Task.Run(new Action(cmdPrevPageValue));
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Right)
            {
                Task.Run(new Action(cmdNextValue));
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Left)
            {
                Task.Run(new Action(cmdPrevValue));
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Home && e.Control == false)
            {
                // Home goes to the end that Up and Right move toward and End to the other; with
                // Ctrl the smooth variants are used instead.
                Task.Run(new Action(cmdMaxValue));
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.End && e.Control == false)
            {
                Task.Run(new Action(cmdMinValue));
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Delete && e.Control == false)
            {
                // Delete returns to DefaultValue; Ctrl+Delete glides there.
                Task.Run(new Action(cmdDefaultValue));
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Home && e.Control == true)
            {
                Task.Run(new Action(cmdMaxValueSmooth));
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.End && e.Control == true)
            {
                Task.Run(new Action(cmdMinValueSmooth));
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Delete && e.Control == true)
            {
                Task.Run(new Action(cmdDefaultValueSmooth));
                e.Handled = true;
            }
        }

        /// <summary>
        /// Mouse control
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Handles clicks on the track outside the ball: Ctrl+left glides to the clicked point,
            // Shift+left jumps there, other clicks only stop a running smooth move. The modifier
            // state is read when the marshalled delegate runs, not at the moment of the click.
            if (this.Enabled == false)
            {
                return;
            }

            // StopSmoothMove may wait, so it runs on a pool thread; BeginInvoke brings the rest
            // back to the UI thread.
            Task.Run(() =>
                        {
                            StopSmoothMove();
                            BeginInvoke((MethodInvoker)delegate
                            {
                                if (Control.ModifierKeys == Keys.Control)
                                {
                                    if (e.Button == MouseButtons.Left)
                                    {
                                        double pix = _CtrlValue;
                                        if (_ControlOrientationStyle == OrientationStyle.Vertical_BottomToTop || _ControlOrientationStyle == OrientationStyle.Vertical_TopToBottom)
                                        {
                                            // Subtracting half the ball turns the click into a
                                            // leading-edge position so the ball ends centered on
                                            // the click; update_value false leaves the stored
                                            // value for the smooth move to change.
                                            pix = CalculateBallPositionToCtrlValue(e.Y - _TopOfGaugePix, false);
                                        }
                                        else
                                        {
                                            pix = CalculateBallPositionToCtrlValue(e.X - _TopOfGaugePix, false);
                                        }
                                        _SmoothMover_Start(pix, true);
                                    }
                                }
                                else if (Control.ModifierKeys == Keys.Shift)
                                {
                                    if (e.Button == MouseButtons.Left)
                                    {
                                        if (_ControlOrientationStyle == OrientationStyle.Vertical_BottomToTop || _ControlOrientationStyle == OrientationStyle.Vertical_TopToBottom)
                                        {
                                            // Offset from the current leading edge to a ball
                                            // centered on the click; MoveBallByPixels keeps the
                                            // result inside the gauge.
                                            MoveBallByPixels(e.Y - pbBall.Top - _TopOfGaugePix);
                                        }
                                        else
                                        {
                                            MoveBallByPixels(e.X - pbBall.Left - _TopOfGaugePix);
                                        }
                                        OnAVFaderPositionChanged(new AVFaderValueEventArgs(_CtrlValue));
                                    }
                                }
                            });
                        });
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Mouse whell event
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // Wheel-up moves the ball toward the top or right end and wheel-down the other way,
            // whichever value direction that means for the orientation; Shift uses LargeChange
            // instead of SmallChange.
            if (this.Enabled == false)
            {
                return;
            }

            Task.Run(() =>
                        {
                            StopSmoothMove();
                            BeginInvoke((MethodInvoker)delegate
                            {
                                if ((e.Delta > 0 && (_ControlOrientationStyle == OrientationStyle.Vertical_BottomToTop || _ControlOrientationStyle == OrientationStyle.Horizontal_LeftToRight)) || (e.Delta < 0 && (_ControlOrientationStyle == OrientationStyle.Vertical_TopToBottom || _ControlOrientationStyle == OrientationStyle.Horizontal_RightToLeft)))
                                {
                                    if (Control.ModifierKeys == Keys.Shift)
                                    {
                                        // Value clamps, so steps past an end stop there.
                                        this.Value += this.LargeChange;
                                    }
                                    else
                                    {
                                        this.Value += this.SmallChange;
                                    }
                                    OnAVFaderPositionChanged(new AVFaderValueEventArgs(_CtrlValue));
                                }
                                else
                                {
                                    if (Control.ModifierKeys == Keys.Shift)
                                    {
                                        this.Value -= this.LargeChange;
                                    }
                                    else
                                    {
                                        this.Value -= this.SmallChange;
                                    }
                                    OnAVFaderPositionChanged(new AVFaderValueEventArgs(_CtrlValue));
                                }
                            });
                        });

            base.OnMouseWheel(e);
        }
        #endregion

        #region " Methods"
        /// <summary>
        /// Moves the Fader Smoothly to a specified linear value
        /// </summary>
        /// <param name="newValue">New Linear Value</param>
        /// <param name="firePositionChanged">Set to TRUE to also fire the PositionChanged event after the fader is moved.</param>
        public void SmoothMove(double newValue, bool firePositionChanged)
        {
            // Targets outside the range and the current value itself are ignored rather than
            // clamped.
            if (newValue < _CtrlMinimum || newValue > _CtrlMaximum || newValue == _CtrlValue)
            {
                return;
            }

            if (_SmoothMover_IsBusy())
            {
                // The worker cannot be restarted while busy, so the running move is cancelled and
                // the new one started on the UI thread after the old completion handler has
                // cleared the running flag.
                _SmoothMover_Stop();
                Task.Run(() =>
                            {
                                Wait4SmoothMoveDone();
                                BeginInvoke((MethodInvoker)delegate { _SmoothMover_Start(newValue, firePositionChanged); });
                            });
            }
            else
            {
                // With SmoothSpeed 0 this start does nothing and the value stays where it is.
                _SmoothMover_Start(newValue, firePositionChanged);
            }
        }

        /// <summary>
        /// Stops the fader from moving smoothly
        /// </summary>
        public void StopSmoothMove()
        {
            // Cancels and then waits until the completion handler has cleared the running flag;
            // the input paths in this class call it from pool threads, since that handler runs on
            // the UI thread.
            if (_SmoothMover_IsBusy())
            {
                _SmoothMover_Stop();

                Wait4SmoothMoveDone();
            }
        }
        #endregion

        #region " AudioVideo Public "
        /// <summary>
        /// 20 · log10(linValue / factor): 50 against 100 gives −6.02 dB. A zero ratio gives
        /// negative infinity, reported as the −999 sentinel that FromDecibels maps back to 0; a
        /// negative ratio gives NaN, which is returned as is.
        /// </summary>
        static internal double ToDecibels(double linValue, double factor)
        {
            double dBm = 20.0 * System.Math.Log10(linValue / factor);

            if (double.IsNegativeInfinity(dBm))
            {
                return (double)-999;
            }

            return dBm;
        }

        /// <summary>
        /// factor · 10^(dB / 20): −6.02 dB with factor 100 gives about 50; the −999 sentinel
        /// returns exactly 0.
        /// </summary>
        static internal double FromDecibels(double dBm, double factor)
        {
            if (dBm == -999)
            {
                return 0;
            }

            return (double)factor * System.Math.Pow(10, dBm / 20.0);
        }

        /// <summary>
        /// Maps a linear offset onto the gauge as log10(linValue / (range / 10) + 1) · ctrlRange,
        /// clamped to [0, ctrlRange]. Offset 0 gives pixel 0 and 90% of the range already reaches
        /// the full gauge, since log10(10) = 1. Example range 100, gauge 200: offset 10 → log10(2)
        /// · 200 ≈ 60 px.
        /// </summary>
        static internal int ToLogPixel(double linValue, double range, int ctrlRange)
        {
            double log = System.Math.Log10(linValue / (range / 10) + 1) * ctrlRange;
            if (log > ctrlRange)
            {
                log = ctrlRange;
            }
            else if (log < 0)
            {
                log = 0;
            }

            return (int)System.Math.Round(log);
        }

        /// <summary>
        /// Inverse of ToLogPixel: (10^(pixel / gauge) − 1) · range / 10, clamped to [0, range]; 60
        /// of 200 px with range 100 gives (10^0.3 − 1) · 10 ≈ 9.95.
        /// </summary>
        static internal double FromLogPixel(int logValue, double range, int ctrlRange)
        {
            double lin = (System.Math.Pow(10, (double)logValue / (double)ctrlRange) - 1) * (range / 10);
            if (lin > range)
            {
                lin = range;
            }
            else if (lin < 0)
            {
                lin = 0;
            }

            return lin;
        }
        #endregion

        #region " AudioVideo Private "
        /// <summary>
        /// Runs on a pool thread from OnDoubleClick: stops any smooth move, then on the UI thread
        /// chooses by the held modifiers. Ctrl glides to DefaultValue, Alt jumps to the opposite
        /// end (Maximum unless already there), Ctrl+Alt glides to that end, and no modifier jumps
        /// to DefaultValue. The tests are exact, so Shift or other combinations fall through to the
        /// plain reset.
        /// </summary>
        private void ResetToDefault()
        {
            StopSmoothMove();
            BeginInvoke((MethodInvoker)delegate
            {
                if (Control.ModifierKeys == Keys.Control)
                {
                    _SmoothMover_Start(_CtrlDefault, true);
                }
                else if (Control.ModifierKeys == Keys.Alt)
                {
                    if (Value == _CtrlMaximum)
                    {
                        Value = _CtrlMinimum;
                    }
                    else
                    {
                        Value = _CtrlMaximum;
                    }
                    // The smooth branches get their PositionChanged from the worker instead.
                    OnAVFaderPositionChanged(new AVFaderValueEventArgs(_CtrlValue));
                }
                else if (Control.ModifierKeys == (Keys.Control | Keys.Alt))
                {
                    _SmoothMover_Start(Value == _CtrlMaximum ? _CtrlMinimum : _CtrlMaximum, true);
                }
                else
                {
                    Value = _CtrlDefault;
                    OnAVFaderPositionChanged(new AVFaderValueEventArgs(_CtrlValue));
                }
            });
        }

        /// <summary>
        /// Moves one LargeChange toward the top or right end: adding in BottomToTop and
        /// LeftToRight, subtracting in TopToBottom and RightToLeft, where smaller values lie at
        /// that end.
        /// </summary>
        private void cmdNextPageValue()
        {
            StopSmoothMove();
            BeginInvoke((MethodInvoker)delegate
            {
                if (_ControlOrientationStyle == OrientationStyle.Vertical_BottomToTop || _ControlOrientationStyle == OrientationStyle.Horizontal_LeftToRight)
                {
                    Value += this.LargeChange;
                }
                else
                {
                    Value -= this.LargeChange;
                }
                OnAVFaderPositionChanged(new AVFaderValueEventArgs(_CtrlValue));
            });
        }

        /// <summary>
        /// Opposite of cmdNextPageValue: one LargeChange toward the bottom or left end.
        /// </summary>
        private void cmdPrevPageValue()
        {
            StopSmoothMove();
            BeginInvoke((MethodInvoker)delegate
            {
                if (_ControlOrientationStyle == OrientationStyle.Vertical_BottomToTop || _ControlOrientationStyle == OrientationStyle.Horizontal_LeftToRight)
                {
                    Value -= this.LargeChange;
                }
                else
                {
                    Value += this.LargeChange;
                }
                OnAVFaderPositionChanged(new AVFaderValueEventArgs(_CtrlValue));
            });
        }

        /// <summary>
        /// Same direction rule as cmdNextPageValue with SmallChange.
        /// </summary>
        private void cmdNextValue()
        {
            StopSmoothMove();
            BeginInvoke((MethodInvoker)delegate
            {
                if (_ControlOrientationStyle == OrientationStyle.Vertical_BottomToTop || _ControlOrientationStyle == OrientationStyle.Horizontal_LeftToRight)
                {
                    Value += this.SmallChange;
                }
                else
                {
                    Value -= this.SmallChange;
                }
                OnAVFaderPositionChanged(new AVFaderValueEventArgs(_CtrlValue));
            });
        }

        /// <summary>
        /// Same direction rule as cmdPrevPageValue with SmallChange.
        /// </summary>
        private void cmdPrevValue()
        {
            StopSmoothMove();
            BeginInvoke((MethodInvoker)delegate
            {
                if (_ControlOrientationStyle == OrientationStyle.Vertical_BottomToTop || _ControlOrientationStyle == OrientationStyle.Horizontal_LeftToRight)
                {
                    Value -= this.SmallChange;
                }
                else
                {
                    Value += this.SmallChange;
                }
                OnAVFaderPositionChanged(new AVFaderValueEventArgs(_CtrlValue));
            });
        }

        /// <summary>
        /// Jumps to the top or right end, which holds Minimum in TopToBottom and RightToLeft.
        /// </summary>
        private void cmdMaxValue()
        {
            StopSmoothMove();
            BeginInvoke((MethodInvoker)delegate
            {
                if (_ControlOrientationStyle == OrientationStyle.Vertical_BottomToTop || _ControlOrientationStyle == OrientationStyle.Horizontal_LeftToRight)
                {
                    Value = _CtrlMaximum;
                }
                else
                {
                    Value = _CtrlMinimum;
                }
                OnAVFaderPositionChanged(new AVFaderValueEventArgs(_CtrlValue));
            });
        }

        /// <summary>
        /// Jumps to the bottom or left end, which holds Maximum in TopToBottom and RightToLeft.
        /// </summary>
        private void cmdMinValue()
        {
            StopSmoothMove();
            BeginInvoke((MethodInvoker)delegate
            {
                if (_ControlOrientationStyle == OrientationStyle.Vertical_BottomToTop || _ControlOrientationStyle == OrientationStyle.Horizontal_LeftToRight)
                {
                    Value = _CtrlMinimum;
                }
                else
                {
                    Value = _CtrlMaximum;
                }
                OnAVFaderPositionChanged(new AVFaderValueEventArgs(_CtrlValue));
            });
        }

        /// <summary>
        /// Jumps to DefaultValue, clamped by the Value setter.
        /// </summary>
        private void cmdDefaultValue()
        {
            StopSmoothMove();
            BeginInvoke((MethodInvoker)delegate
            {
                Value = _CtrlDefault;
                OnAVFaderPositionChanged(new AVFaderValueEventArgs(_CtrlValue));
            });
        }

        /// <summary>
        /// Glides to the top or right end; PositionChanged comes from the worker on each step.
        /// </summary>
        private void cmdMaxValueSmooth()
        {
            StopSmoothMove();
            BeginInvoke((MethodInvoker)delegate
            {
                if (_ControlOrientationStyle == OrientationStyle.Vertical_BottomToTop || _ControlOrientationStyle == OrientationStyle.Horizontal_LeftToRight)
                {
                    _SmoothMover_Start(_CtrlMaximum, true);
                }
                else
                {
                    _SmoothMover_Start(_CtrlMinimum, true);
                }
            });
        }

        /// <summary>
        /// Glides to the bottom or left end; PositionChanged comes from the worker on each step.
        /// </summary>
        private void cmdMinValueSmooth()
        {
            StopSmoothMove();
            BeginInvoke((MethodInvoker)delegate
            {
                if (_ControlOrientationStyle == OrientationStyle.Vertical_BottomToTop || _ControlOrientationStyle == OrientationStyle.Horizontal_LeftToRight)
                {
                    _SmoothMover_Start(_CtrlMinimum, true);
                }
                else
                {
                    _SmoothMover_Start(_CtrlMaximum, true);
                }
            });
        }

        /// <summary>
        /// Glides to DefaultValue; an out-of-range default is passed on unclamped, the worker's
        /// pixel math stops at the gauge end, and the final assignment to Value clamps it.
        /// </summary>
        private void cmdDefaultValueSmooth()
        {
            StopSmoothMove();
            BeginInvoke((MethodInvoker)delegate { _SmoothMover_Start(_CtrlDefault, true); });
        }
        #endregion
    }
}
