namespace ProppFrexx.UI;

using System;

using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;

using ProppFrexx.UI.Utils;

using LicenseModel;
using Licensing;
using PeakMeterDesign;

/// <summary>
/// This control is intended to be used as a user interface element displaying 
/// an level for an data stream (e.g. audio volume, level). It features a 
/// visually appealing GUI as well as configurable appearance and behaviour 
/// properties.
/// </summary>
[ToolboxBitmap(typeof(PeakMeter), "PeakMeter.PeakMeter.png")]
[ToolboxItem(true)]
[DefaultProperty("Value")]
[DefaultEvent("Click")]
[LicenseProvider(typeof(ProductLicenseProvider))]
[Guid("56563CDE-95A6-490d-B00C-654717C153C5")]
[Designer(typeof(PeakMeterDesigner))]
public class PeakMeter : UserControl
{
   #region Members

   internal ProductLicense license;   // License Information

   /// <summary>
   /// _range is Maximum - Minimum, and the _pos fields are pixel offsets from the meter's zero end,
   /// cached for OnPaint.
   /// </summary>
   private int _range;
   private int _display;
   private int _controlSize;
   private int _posBand1;
   private int _posBand2;
   private int _posBand3;
   private int _posValue;
   private int _posValuePeak;
   private int _posRMS;
   private ToolTip _toolTip;
   private IContainer components;
   private StringFormat _stringFormat;
   private ShowMarkerStyle _ShowMarkers;
   private bool _showLevelText;
   private ContentAlignment _levelTextAlign;
   private bool _useDimBackColor;
   private bool _drawAlternating;
   private LevelTextEntry[] _LevelText;
   private bool _smoothMove;
   private PeakDisplayStyle _showPeak;
   private int _peakFallSpeed;
   /// <summary>
   /// _rmsValues sums squared normalised levels, and _rmsTimer counts sets toward _rmsMaxSize.
   /// </summary>
   private double _rmsValues;
   private int _rmsTimer;
   private int _rmsMaxSize;
   private ShowRMSStyle _ShowRMS;
   private ShowToolTipStyle _ShowToolTip;
   private bool _scaleLogarithmic;
   private int _nLineSize;
   private Size _markerSize;
   private int _nLineSpace;
   private int _Minimum;
   private int _Maximum;
   private int _ValuePeak;
   /// <summary>
   /// Number of falling sets left before a held peak is cleared.
   /// </summary>
   private int _peakTimer;
   private int _Value;
   private int _ValueRMS;
   private Color _ColorDim;
   private Color _ColorRMS;
   private Color _Band1_Color;
   private Color _Band1_DimColor;
   private int _Band1_UpperValue;
   private Color _Band2_Color;
   private Color _Band2_DimColor;
   private int _Band2_UpperValue;
   private Color _Band3_Color;
   private Color _Band3_DimColor;
   private int _Band3_UpperValue;
   private Color _Band4_Color;
   private Color _Band4_DimColor;
   private int _ZeroDBValue;
   private OrientationStyle _OrientationStyle;
   private int _ThresholdLevel;

   /// <summary>
   /// Arguments for the ValueExceeded event.
   /// </summary>
   public class PeakMeterValueEventArgs : EventArgs
   {
      private readonly double m_Value;

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="value">parameter</param>
      public PeakMeterValueEventArgs(double value)
      {
         m_Value = value;
      }

      /// <summary>
      /// Get the peak meter's level value.
      /// </summary>
      public double Value
      {
         get { return m_Value; }
      }

      /// <summary>
      /// Implicitly converting to a string  
      /// </summary>
      /// <returns></returns>
      public override string ToString()
      {
         return String.Format("Value: {0}", m_Value);
      }
   }

   /// <summary>
   /// This delegate is used to a assign a method that handlse the
   /// ValueExceeded event.
   /// </summary>
   public delegate void PeakMeterValueEventHandler(object sender, PeakMeterValueEventArgs e);

   /// <summary>
   /// Defines several peak meter style presets.
   /// </summary>
   public enum LayoutPresets
   {
      /// <summary>
      /// Customized layout preset. New presets can only be set, not get.
      /// </summary>
      Custom,
      /// <summary>
      /// Solid layout preset.
      /// </summary>
      Solid,
      /// <summary>
      /// Simple layout preset.
      /// </summary>
      Simple,
      /// <summary>
      /// cylero layout preset.
      /// </summary>
      cylero,
      /// <summary>
      /// LED layout preset (similar to LED level meter).
      /// </summary>
      LED,
      /// <summary>
      /// Scale and peak layout preset.
      /// </summary>
      ScaleAndPeak
   }

   /// <summary>
   /// Show display of level markers sides.
   /// </summary>
   public enum ShowMarkerStyle
   {
      /// <summary>
      /// No markers will be shown.
      /// </summary>
      None,
      /// <summary>
      /// Only markers on the top or left will be shown.
      /// </summary>
      LeftOrTop,
      /// <summary>
      /// Only markers on the bottom or right will be shown.
      /// </summary>
      RightOrBottom,
      /// <summary>
      /// Marker will be shown on top and bottom or left and right.
      /// </summary>
      BothSides
   }

   /// <summary>
   /// Determines how the additional RMS value is measured and displayed.
   /// </summary>
   public enum ShowRMSStyle
   {
      /// <summary>
      /// No RMS calculation and output.
      /// </summary>
      No,
      /// <summary>
      /// Automatically show RMS based on 10 values.
      /// </summary>
      AutoShort,
      /// <summary>
      /// Automatically show RMS based on 100 values.
      /// </summary>
      AutoLong,
      /// <summary>
      /// Show manually set RMS value.
      /// </summary>
      Manual,
      // the names the PFL player uses
      None = No, PeakCombinedWithRMS = AutoShort, RMS = AutoShort
   }

   /// <summary>
   /// Show a tooltip with displayed value.
   /// </summary>
   public enum ShowToolTipStyle
   {
      /// <summary>
      /// Do not show a tool tip
      /// </summary>
      None,
      /// <summary>
      /// Show value ToolTip as dB
      /// </summary>
      ShowValueDB,
      /// <summary>
      /// Show value ToolTip as RMS
      /// </summary>
      ShowValueRMS,
      // the names the PFL player uses
      Off = None, On = ShowValueDB, ShowPeakValue = ShowValueRMS
   }

   /// <summary>
   /// The orientation of the control.
   /// </summary>
   public enum OrientationStyle
   {
      /// <summary>
      /// Vertical orientation with peak meter bottom to top.
      /// </summary>
      Vertical_BottomToTop,
      /// <summary>
      /// Vertical orientation with peak meter top to bottom.
      /// </summary>
      Vertical_TopToBottom,
      /// <summary>
      /// Horizontal orientation with peak meter left to right.
      /// </summary>
      Horizontal_LeftToRight,
      /// <summary>
      /// Horizontal orientation with peak meter right to left.
      /// </summary>
      Horizontal_RightToLeft
   }

   /// <summary>
   /// Display a peak level indicator.
   /// </summary>
   public enum PeakDisplayStyle
   {
      /// <summary>
      /// Do not display any peak level indicator.
      /// </summary>
      No,
      /// <summary>
      /// Display a peak level indicator which will be hold for some
      /// time (PeakFallSpeed).
      /// </summary>
      PeakHold,
      /// <summary>
      /// Display a peak level indicator which will fall according to the
      /// PeakFallSpeed.
      /// </summary>
      PeakFall,
      /// <summary>
      /// Display only the peak level indicator and none of the level meters.
      /// </summary>
      PeakOnly,
      /// <summary>
      /// Display only the rms level indicator and none of the level meters.
      /// </summary>
      RMSOnly,
      // the names the PFL player uses
      On = PeakHold, StillOface = PeakFall
   }
   #endregion

   #region Public Methoden + Properties

   /// <summary>
   /// Create a new PeakMeter control.
   /// </summary>
   public PeakMeter()
   {
      // Initialize runs before the license check, so the defaults and _stringFormat exist even if
      // the constructor returns early. Dispose disposes _stringFormat on every path.
      Initialize();

      license = (ProductLicense)LicenseManager.Validate(typeof(PeakMeter), this);
      // With no license returned, InitializeComponent, the styles and CalcDisplay are skipped.
      // _toolTip and components then stay null, and the sizes keep their Initialize values.
      if (license == null)
      {
         // quit constructor if license is invalid.
         return;
      }

      InitializeComponent();

      // OnPaint clears and draws the whole area itself, so background erasing is skipped and
      // drawing is double-buffered. ResizeRedraw repaints on every size change.
      SetStyle(ControlStyles.UserPaint |
         ControlStyles.Opaque |
         ControlStyles.ResizeRedraw |
         ControlStyles.SupportsTransparentBackColor |
         ControlStyles.AllPaintingInWmPaint |
         ControlStyles.OptimizedDoubleBuffer, true);
      // The meter never takes keyboard focus.
      SetStyle(ControlStyles.Selectable, false);

      UpdateStyles();

      // Derives the pixel positions from the real control size, replacing the fixed values set in
      // Initialize.
      CalcDisplay();
   }

   /// <summary>
   /// Clean up any resources being used.
   /// </summary>
   /// <param name="disposing">true if managed resources should be disposed;
   /// otherwise, false</param>
   protected override void Dispose(bool disposing)
   {
      // The license and components are released only on an explicit Dispose; the string format is
      // released on either path.
      if (disposing)
      {
         // Dispose Licence Information
         if (license != null)
         {
            license.Dispose();
            license = null;
         }

         if (components != null)
         {
            components.Dispose();
         }
      }

      _stringFormat.Dispose();

      base.Dispose(disposing);
   }

   /// <summary>
   /// Gets or Sets if and where the level markers should be drawn.
   /// </summary>
   [Browsable(true)]
   [DefaultValue(typeof(ShowMarkerStyle), "None")]
   [Description("Gets or Sets if and where the level markers should be drawn.")]
   [Category("Appearance")]
   public ShowMarkerStyle ShowMarkers
   {
      get { return _ShowMarkers; }
      set
      {
         _ShowMarkers = value;
         Invalidate();
      }
   }

   /// <summary>
   /// Gets or Sets if the level text should be drawn.
   /// </summary>
   [Browsable(true)]
   [DefaultValue(false)]
   [Description("Gets or Sets if the level text should be drawn.")]
   [Category("Appearance")]
   public bool ShowLevelText
   {
      get { return _showLevelText; }
      set
      {
         _showLevelText = value;
         Invalidate();
      }
   }

   /// <summary>
   /// Determines the position of the level text within the scale of the 
   /// level meter.
   /// </summary>
   [Browsable(true)]
   [DefaultValue(typeof(ContentAlignment), "MiddleCenter")]
   [Description("Determines the position of the level text within the scale of the level meter.")]
   [Category("Appearance")]
   public ContentAlignment LevelTextAlign
   {
      get { return _levelTextAlign; }
      set
      {
         _levelTextAlign = value;
         Invalidate();
      }
   }

   /// <summary>
   /// Gets or Sets if the dim colors should be used to draw the non
   /// leveled background color of the level markers.
   /// </summary>
   [Browsable(true)]
   [DefaultValue(true)]
   [Description("Gets or Sets if the dim colors should be used to draw the non leveled background color of the level markers.")]
   [Category("Appearance")]
   public bool UseDimBackColor
   {
      get { return _useDimBackColor; }
      set
      {
         _useDimBackColor = value;
         Invalidate();
      }
   }

   /// <summary>
   /// Gets or Sets if the dim colors should be used when drawing the leveled
   /// markers in an alternating way.
   /// </summary>
   [Browsable(true)]
   [DefaultValue(true)]
   [Description("Gets or Sets if the dim colors should be used when drawing the leveled markers in an alternating way.")]
   [Category("Appearance")]
   public bool UseAlternatingColors
   {
      get { return _drawAlternating; }
      set
      {
         _drawAlternating = value;
         Invalidate();
      }
   }

   /// <summary>
   /// Gets or Sets the level text and values to be drawn 
   /// (e.g. 32768=0 dB, 16423=-6 dB). 
   /// </summary>
   [Browsable(true)]
   [Description("Gets or Sets the level text and values to be drawn (e.g. 32768=0 dB, 16423=-6 dB).")]
   [Localizable(true)]
   [Category("Appearance")]
   public LevelTextEntry[] LevelText
   {
      get { return _LevelText; }
      set
      {
         // null restores the default entries instead of clearing them. An empty array is kept, and
         // OnPaint then draws band markers instead of level markers.
         if (value == null)
         {
            ResetLevelText();
         }
         else
         {
            _LevelText = value;
         }
         Invalidate();
      }
   }

   [EditorBrowsable(EditorBrowsableState.Never)]
   internal void ResetLevelText()
   {
      // These seven entries must match Initialize and ShouldSerializeLevelText exactly, or the
      // designer treats the defaults as changed and writes them out. Each level is 32768 * 10^(dB
      // / 20): 3277 is -20 dB and 46285 is +3 dB.
      _LevelText = new LevelTextEntry[]  
         {
            new LevelTextEntry(328, "-40 dB"),
            new LevelTextEntry(3277, "-20 dB"),
            new LevelTextEntry(10362, "-10 dB"),
            new LevelTextEntry(16423, "-6 dB"),
            new LevelTextEntry(29204, "-1 dB"),
            new LevelTextEntry(32768, " 0 dB"),
            new LevelTextEntry(46285, "+3 dB")
         };
      Invalidate();
   }

   [EditorBrowsable(EditorBrowsableState.Never)]
   private bool ShouldSerializeLevelText()
   {
      bool retVal = true;
      // Returns false only for exactly the default list, so the designer skips it. Any change in
      // count, level or text makes it serialize.
      if (_LevelText != null
            && _LevelText.Length == 7
            && _LevelText[0].Level == 328 && _LevelText[0].Text == "-40 dB"
            && _LevelText[1].Level == 3277 && _LevelText[1].Text == "-20 dB"
            && _LevelText[2].Level == 10362 && _LevelText[2].Text == "-10 dB"
            && _LevelText[3].Level == 16423 && _LevelText[3].Text == "-6 dB"
            && _LevelText[4].Level == 29204 && _LevelText[4].Text == "-1 dB"
            && _LevelText[5].Level == 32768 && _LevelText[5].Text == " 0 dB"
            && _LevelText[6].Level == 46285 && _LevelText[6].Text == "+3 dB")
      {
         retVal = false;
      }
      return retVal;
   }

   /// <summary>
   /// Gets or Sets if falling level values should be smoothed for nicer display.
   /// </summary>
   [Browsable(true)]
   [DefaultValue(true)]
   [Description("Gets or Sets if falling level values should be smoothed for nicer display.")]
   [Category("Behavior")]
   public bool SmoothMove
   {
      get { return _smoothMove; }
      // There is no Invalidate; the setting applies from the next falling Value or ValueRMS.
      set { _smoothMove = value; }
   }

   /// <summary>
   /// Gets or Sets if to show and hold peak values.
   /// </summary>
   [Browsable(true)]
   [DefaultValue(typeof(PeakDisplayStyle), "PeakFall")]
   [Description("Gets or Sets if to show and hold peak values.")]
   [Category("Behavior")]
   [RefreshProperties(RefreshProperties.Repaint)]
   public PeakDisplayStyle ShowPeak
   {
      get { return _showPeak; }
      set
      {
         _showPeak = value;
         // Any style other than PeakHold drops a pending hold countdown, so a later switch back to
         // PeakHold starts clean.
         if (_showPeak != PeakDisplayStyle.PeakHold)
         {
            _peakTimer = 0;
         }
         Invalidate();
      }
   }

   /// <summary>
   /// Gets or Sets the speed how quickly the peak hold values will fall
   /// (the greater this value the slower the peak falls - 0 will disable 
   /// the peak fall).
   /// </summary>
   [Browsable(true)]
   [DefaultValue(10)]
   [Description("Gets or Sets the speed how quickly the peak hold values will fall (the greater this value the slower the peak falls - 0 will disable the peak fall).")]
   [Category("Behavior")]
   [RefreshProperties(RefreshProperties.Repaint)]
   public int PeakFallSpeed
   {
      get { return _peakFallSpeed; }
      set
      {
         // Negative speeds are stored as 0. In both PeakFall and PeakHold, 0 leaves the peak where
         // it is.
         if (value < 0)
         {
            _peakFallSpeed = 0;
         }
         else
         {
            _peakFallSpeed = value;
         }
         // A positive speed while peaks are off turns on PeakFall through the ShowPeak setter. In
         // PeakHold, the running hold restarts with the new length.
         if (_showPeak == PeakDisplayStyle.No && _peakFallSpeed > 0)
         {
            ShowPeak = PeakDisplayStyle.PeakFall;
         }
         else
         {
            if (_showPeak == PeakDisplayStyle.PeakHold)
            {
               _peakTimer = _peakFallSpeed;
            }
         }
         Invalidate();
      }
   }

   /// <summary>
   /// Gets or Sets if and how to display an additional RMS value.
   /// </summary>
   [Browsable(true)]
   [DefaultValue(typeof(ShowRMSStyle), "No")]
   [Description("Gets or Sets if and how to display an additional RMS value.")]
   [Category("Appearance")]
   [RefreshProperties(RefreshProperties.Repaint)]
   public ShowRMSStyle ShowRMS
   {
      get { return _ShowRMS; }
      set
      {
         // Only AutoShort (10 sets) and AutoLong (100 sets) average automatically. The other modes
         // set the window to 0, and ValueRMS is then set by hand.
         _ShowRMS = value;
         _rmsTimer = 0;
         if (_ShowRMS == ShowRMSStyle.AutoShort)
         {
            _rmsMaxSize = 10;
         }
         else if (_ShowRMS == ShowRMSStyle.AutoLong)
         {
            _rmsMaxSize = 100;
         }
         else
         {
            _rmsMaxSize = 0;
         }
         // Goes through the setter, so the stored RMS ends at Minimum whenever Minimum is 0 or
         // more.
         ValueRMS = 0;
         Invalidate();
      }
   }

   /// <summary>
   /// Gets or Sets if a tool tip window should be shown when changing the value.
   /// </summary>
   [Browsable(true)]
   [DefaultValue(typeof(ShowToolTipStyle), "None")]
   [Description("Gets or Sets if a tool tip window should be shown when changing the value.")]
   [Category("Behavior")]
   public ShowToolTipStyle ShowToolTip
   {
      get { return _ShowToolTip; }
      set
      {
         _ShowToolTip = value;
         // _toolTip exists only after InitializeComponent, which the constructor skips when no
         // license is returned.
         _toolTip.Active = (_ShowToolTip == ShowToolTipStyle.None ? false : true);
         DoToolTip();
      }
   }

   /// <summary>
   /// Gets or Sets if to show the scale in dB (logarithmic, TRUE) or
   /// linear (FALSE).
   /// </summary>
   [Browsable(true)]
   [DefaultValue(true)]
   [Description("Gets or Sets if to show the scale in dB (logarithmic, TRUE) or linear (FALSE).")]
   [Category("Behavior")]
   public bool ScaleLogarithmic
   {
      get { return _scaleLogarithmic; }
      set
      {
         _scaleLogarithmic = value;
         CalcDisplay();
         Invalidate();
      }
   }

   /// <summary>
   /// Gets or Sets the thickness of each line in pixel between 1 and 65535.
   /// </summary>
   [Browsable(true)]
   [DefaultValue(1)]
   [Description("Gets or Sets the thickness of each line in pixel between 1 and 65535.")]
   [Category("Appearance")]
   public int LineSize
   {
      get { return _nLineSize; }
      set
      {
         if (value == _nLineSize)
         {
            return;
         }

         // Clamped to 1..65535; values above 1 draw that many adjacent lines per segment.
         if (value > 65535)
         {
            _nLineSize = 65535;
         }
         else if (value < 1)
         {
            _nLineSize = 1;
         }
         else
         {
            _nLineSize = value;
         }
         Invalidate();
      }
   }

   /// <summary>
   /// Gets or Sets the length(width) and thickness(height) of the level 
   /// marker lines in pixel between 0 and control width/height.
   /// </summary>
   [Browsable(true)]
   [DefaultValue(typeof(Size), "1,1")]
   [Description("Gets or Sets the length(width) and thickness(height) of the level marker lines in pixel between 0 and control width/height.")]
   [Category("Appearance")]
   public Size MarkerSize
   {
      get { return _markerSize; }
      set
      {
         if (value == _markerSize)
         {
            return;
         }
         // A negative width or height rejects the whole size. A width above the size across the
         // meter is cut to it; the height is the marker pen width and has no limit.
         if (value.Height < 0 || value.Width < 0)
         {
            return;
         }
         _markerSize = value;
         if (_markerSize.Width > _controlSize)
         {
            _markerSize.Width = _controlSize;
         }
         else if (_markerSize.Width < 0)
         {
            _markerSize.Width = 0;
         }
         Invalidate();
      }
   }

   /// <summary>
   /// Gets or Sets the spacing between two level marker lines in pixel
   /// between 0 and 65535.
   /// </summary>
   [Browsable(true)]
   [DefaultValue(0)]
   [Description("Gets or Sets the spacing between two level marker lines in pixel between 0 and 65535.")]
   [Category("Appearance")]
   public int LineSpacing
   {
      get { return _nLineSpace; }
      set
      {
         if (value == _nLineSpace)
         {
            return;
         }

         // Clamped to 0..65535. Each segment then covers LineSize + LineSpacing pixels, for
         // example 9 + 3 = 12 in the LED preset.
         if (value > 65535)
         {
            _nLineSpace = 65535;
         }
         else if (value < 0)
         {
            _nLineSpace = 0;
         }
         else
         {
            _nLineSpace = value;
         }
         Invalidate();
      }
   }

   /// <summary>
   /// Gets or Sets the minimum meter position as an integer level value
   /// (0=-infinite dB).
   /// </summary>
   [Browsable(true)]
   [DefaultValue(0)]
   [Description("Gets or Sets the minimum meter position as an integer level value (0=-infinite dB).")]
   [Category("Behavior")]
   [RefreshProperties(RefreshProperties.Repaint)]
   public int Minimum
   {
      get { return _Minimum; }
      set
      {
         if (value == _Minimum)
         {
            return;
         }

         // A Minimum above Maximum is ignored silently, so raise Maximum first when moving the
         // range up. A value left below the new Minimum is lifted to it, together with peak and
         // RMS.
         if (value > _Maximum)
         {
            return;
         }
         _Minimum = value;
         if (_Value < _Minimum)
         {
            _ValuePeak = _Minimum;
            _Value = _Minimum;
            _ValueRMS = _Minimum;
         }
         CalcDisplay();
         Invalidate();
         DoToolTip();
      }
   }

   /// <summary>
   /// Gets or Sets the maximum level meter position as an integer level 
   /// value (65536=+6dB).
   /// </summary>
   [Browsable(true)]
   [DefaultValue(65536)]
   [Description("Gets or Sets the maximum level meter position as an integer level value (65536=+6dB).")]
   [Category("Behavior")]
   [RefreshProperties(RefreshProperties.Repaint)]
   public int Maximum
   {
      get { return _Maximum; }
      set
      {
         if (value == _Maximum)
         {
            return;
         }
         // A Maximum below Minimum is ignored silently.
         if (value < _Minimum)
         {
            return;
         }
         _Maximum = value;
         if (_Value > _Maximum)
         {
            _ValuePeak = _Minimum;
            _Value = _Minimum;
         }
         CalcDisplay();
         Invalidate();
         DoToolTip();
      }
   }

   /// <summary>
   /// Gets or Sets the current level meter value to display 
   /// (Minimum=-infinite dB, RangeHigh=0dB).
   /// </summary>
   [Browsable(true)]
   [DefaultValue(0)]
   [Description("Gets or Sets the current level meter value to display (Minimum=-infinite dB, RangeHigh=0dB).")]
   [Category("Behavior")]
   [RefreshProperties(RefreshProperties.Repaint)]
   public int Value
   {
      get { return _Value; }
      set
      {
         // Values are clamped to Minimum..Maximum. Rises are taken at once and falls may be
         // smoothed. Peak and RMS state is updated on every set, even when the value is unchanged.
         if (value > _Maximum)
         {
            // Clipping at Maximum also pins the peak there and, in PeakHold, restarts the hold
            // countdown.
            _Value = _Maximum;
            _ValuePeak = _Value;
            if (_showPeak == PeakDisplayStyle.PeakHold)
            {
               _peakTimer = _peakFallSpeed;
            }
         }
         else if (value <= _Minimum)
         {
            // Dropping to or below Minimum clears value, peak and RMS at once. Here the ValueRMS
            // setter takes its Minimum branch, so no fall smoothing applies.
            _Value = _Minimum;
            _ValuePeak = _Value;
            ValueRMS = _Value;   // force full RMS fall
            _rmsTimer = 0;
            _peakTimer = 0;
         }
         else if (value < _Value)
         {
            // _Value still holds the previous level at this point, so the peak decays toward the
            // old level, not the new one.
            if (
               (_showPeak == PeakDisplayStyle.PeakFall
               || _showPeak == PeakDisplayStyle.PeakOnly)
                  && _peakFallSpeed > 0)
            {
               // With PeakFallSpeed 10, peak 30000 and previous level 10000, the integer result is
               // (10000 + 300000) / 11 = 28181. The product _ValuePeak * _peakFallSpeed is int;
               // with peaks up to 65536 it stays within int range only while PeakFallSpeed is at
               // most 32767.
               _ValuePeak = (_Value + (_ValuePeak * _peakFallSpeed)) / (_peakFallSpeed + 1);  // falling avarage to smooth the "falling" for nicer display (only for peak fall and peak only mode)
            }
            // PeakHold counts falling sets only: the peak stays for PeakFallSpeed consecutive
            // falls. Sets that do not fall leave the countdown alone, unless they exceed the peak,
            // which restarts it.
            if (_showPeak == PeakDisplayStyle.PeakHold
               && _peakFallSpeed > 0 && _peakTimer > 0)
            {
               _peakTimer = _peakTimer - 1;
               if (_peakTimer == 0)
               {
                  // The hold has run out, so the peak is set to 0 and the next rising level sets
                  // it again.
                  _ValuePeak = 0;
               }
            }
            if (_smoothMove)
            {
               // Halves the gap on each set in integer math. Falling from 20000 toward 10000 shows
               // 15000, 12500, 11250 and so on; a gap of 1 halves to 0, so the target is reached.
               _Value = value + ((_Value - value) / 2);   // falling avarage to smooth the "falling" for nicer display (for all display modes)
            }
            else
            {
               _Value = value;
            }
         }
         else
         {
            // Rises and equal values are shown at once. Only a new high moves the peak and, in
            // PeakHold, restarts the hold.
            _Value = value;
            if (value > _ValuePeak)
            {
               _ValuePeak = value;
               if (_showPeak == PeakDisplayStyle.PeakHold)
               { 
                  _peakTimer = _peakFallSpeed;
               }
            }
         }

         // Auto RMS accumulates the raw incoming value, not the clamped _Value. It is normalised
         // to the fixed 32768, not to ZeroDBValue.
         if (_ShowRMS == ShowRMSStyle.AutoShort
            || _ShowRMS == ShowRMSStyle.AutoLong)
         {
            _rmsValues += Math.Pow((value / (double)32768), 2f);
            _rmsTimer++;
            if (_rmsTimer >= _rmsMaxSize)
            {
               // After _rmsMaxSize sets (10 or 100), the mean square becomes the RMS level. Ten
               // sets of 16384 give a mean of 0.25 and a root of 0.5, so 0.5 * 23170 = 11585; a
               // constant 32768 gives 23170.
               ValueRMS = (int)(Math.Sqrt(_rmsValues / _rmsMaxSize) * 23170);  // 32768 / Math.Sqrt(2)
               _rmsValues = 0;
               _rmsTimer = 0;
            }
         }
         // OnPaint only reads the cached position fields, so they must be recomputed before
         // Invalidate.
         CalcValueDisplay();
         Invalidate();
         DoToolTip();
         // Raised on every set while the level stays above ThresholdLevel, not only when it
         // crosses. With the default 65536 and Maximum 65536, the clamped value never exceeds it.
         if (_Value > _ThresholdLevel)
         {
            OnPeakMeterValueExceeded(new PeakMeterValueEventArgs(_Value));
         }
      }
   }
   
   /// <summary>
   /// Gets or Sets the additional RMS level meter value to display as an 
   /// integer level (set to Minimum to prevent drawing).
   /// </summary>
   [Browsable(true)]
   [DefaultValue(0)]
   [Description("Gets or Sets the additional RMS level meter value to display as an integer level (set to Minimum to prevent drawing).")]
   [Category("Behavior")]
   public int ValueRMS
   {
      get { return _ValueRMS; }
      set
      {
         // Same clamp and fall smoothing as Value, without peak handling. There is no Invalidate
         // here, so the line moves on the next repaint, which a Value set triggers.
         if (value > _Maximum)
         {
            _ValueRMS = _Maximum;
         }
         else if (value <= _Minimum)
         {
            _ValueRMS = _Minimum;
         }
         else if (value < _ValueRMS)
         {
            if (_smoothMove)
            {
               _ValueRMS = value + ((_ValueRMS - value) / 2);  // falling avarage to smooth the "falling" for nicer display
            }
            else
            {
               _ValueRMS = value;
            }
         }
         else
         {
            _ValueRMS = value;
         }

         if (_scaleLogarithmic)
         {
            // Uses _display as the full length, like the value and peak positions; band positions
            // use _display - 1.
            _posRMS = (int)Math.Round(LogScalePosition((_ValueRMS - _Minimum), _range, _display));
         }
         else
         {
            _posRMS = (int)Math.Round(((double)(_ValueRMS - _Minimum) / _range) * _display);
         }
      }
   }
   
   /// <summary>
   /// Gets or Sets the current level meter level to display as a float level 
   /// (0.0=-infinite dB, +1.0=0dB).
   /// </summary>
   [Browsable(true)]
   [Description("Gets or Sets the current level meter level to display as a float level (0.0=-infinite dB, +1.0=0dB).")]
   [Category("Behavior")]
   [RefreshProperties(RefreshProperties.Repaint)]
   public float ValueFloat
   {
      // Scaled so Minimum is 0.0 and ZeroDBValue is 1.0. With the defaults 16384 reads 0.5, and
      // setting 2.0 asks for 65536; the setter truncates and then clamps through Value.
      get { return (float)((double)(_Value - _Minimum) / (_ZeroDBValue - _Minimum)); }
      set { Value = _Minimum + (int)(value * (_ZeroDBValue - _Minimum)); }
   }

   /// <summary>
   /// Derived from Value, so the designer never writes it separately.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   private bool ShouldSerializeValueFloat()
   {
      return (false);
   }

   /// <summary>
   /// Gets or Sets the current level meter level to display in dB (-999=-infinite dB).
   /// </summary>
   [Browsable(true)]
   [Description("Gets or Sets the current level meter level to display in dB (-999=-infinite dB).")]
   [Category("Behavior")]
   [RefreshProperties(RefreshProperties.Repaint)]
   public double ValueDB
   {
      get { return CalculateDecibels((_Value - _Minimum), (_ZeroDBValue - _Minimum)); }
      // -999 maps to Minimum; with the defaults, -6 dB gives Minimum + 16423.
      set { Value = _Minimum + DecibelsToLevel(value, (_ZeroDBValue - _Minimum)); }
   }

   /// <summary>
   /// Derived from Value, so the designer never writes it separately.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]
   private bool ShouldSerializeValueDB()
   {
      return (false);
   }

   /// <summary>
   /// Gets or Sets the dim color (dimmed empty space with no level).
   /// </summary>
   [Browsable(true)]
   [DefaultValue(typeof(Color), "DimGray")]
   [Description("Gets or Sets the dim color (dimmed empty space with no level).")]
   [Category("Appearance")]
   public Color ColorDim
   {
      get { return _ColorDim; }
      set
      {
         _ColorDim = value;
         Invalidate();
      }
   }

   /// <summary>
   /// Gets or Sets the color to be used when drawing the additional RMS value.
   /// </summary>
   [Browsable(true)]
   [DefaultValue(typeof(Color), "White")]
   [Description("Gets or Sets the color to be used when drawing the additional RMS value.")]
   [Category("Appearance")]
   public Color ColorRMS
   {
      get { return _ColorRMS; }
      set
      {
         _ColorRMS = value;
         Invalidate();
      }
   }

   /// <summary>
   /// Gets or Sets the color for the lower range.
   /// </summary>
   [Browsable(true)]
   [DefaultValue(typeof(Color), "LawnGreen")]
   [Description("Gets or Sets the color for the lower range.")]
   [Category("Appearance")]
   public Color Band1_Color
   {
      get { return _Band1_Color; }
      set
      {
         _Band1_Color = value;
         Invalidate();
      }
   }

   /// <summary>
   /// Gets or Sets the dim color for the lower range.
   /// </summary>
   [Browsable(true)]
   [DefaultValue(typeof(Color), "DarkGreen")]
   [Description("Gets or Sets the dim color for the lower range.")]
   [Category("Appearance")]
   public Color Band1_DimColor
   {
      get { return _Band1_DimColor; }
      set
      {
         _Band1_DimColor = value;
         Invalidate();
      }
   }

   /// <summary>
   /// Gets or Sets the upper value for the lower bound 
   /// range band.
   /// </summary>
   [Browsable(true)]
   [DefaultValue(16423)]
   [Description("Gets or Sets the upper value for the lower bound range band.")]
   [Category("Behavior")]
   public int Band1_UpperValue
   {
      get { return _Band1_UpperValue; }
      set
      {
         if (value == _Band1_UpperValue)
         {
            return;
         }
         // Checked only against Minimum, not against Band2_UpperValue, so set the bands in
         // ascending order.
         if (value < _Minimum)
         {
            return;
         }
         _Band1_UpperValue = value;
         CalcDisplay();
         Invalidate();
      }
   }

   /// <summary>
   /// Gets or Sets the color for the middle range.
   /// </summary>
   [Browsable(true)]
   [DefaultValue(typeof(Color), "Gold")]
   [Description("Gets or Sets the color for the middle range.")]
   [Category("Appearance")]
   public Color Band2_Color
   {
      get { return _Band2_Color; }
      set
      {
         _Band2_Color = value;
         Invalidate();
      }
   }

   /// <summary>
   /// Gets or Sets the dim color for the middle range.
   /// </summary>
   [Browsable(true)]
   [DefaultValue(typeof(Color), "DarkGoldenrod")]
   [Description("Gets or Sets the dim color for the middle range.")]
   [Category("Appearance")]
   public Color Band2_DimColor
   {
      get { return _Band2_DimColor; }
      set
      {
         _Band2_DimColor = value;
         Invalidate();
      }
   }

   /// <summary>
   /// Gets or Sets the upper value for the middle bound 
   /// range band.
   /// </summary>
   [Browsable(true)]
   [DefaultValue(29204)]
   [Description("Gets or Sets the upper value for the middle bound range band.")]
   [Category("Behavior")]
   public int Band2_UpperValue
   {
      get { return _Band2_UpperValue; }
      set
      {
         if (value == _Band2_UpperValue)
         {
            return;
         }
         // Ignored silently if it is below Band1_UpperValue.
         if (value < _Band1_UpperValue)
         {
            return;
         }
         _Band2_UpperValue = value;
         CalcDisplay();
         Invalidate();
      }
   }

   /// <summary>
   /// Gets or Sets the color for the higher range.
   /// </summary>
   [Browsable(true)]
   [DefaultValue(typeof(Color), "Yellow")]
   [Description("Gets or Sets the color for the higher range.")]
   [Category("Appearance")]
   public Color Band3_Color
   {
      get { return _Band3_Color; }
      set
      {
         _Band3_Color = value;
         Invalidate();
      }
   }

   /// <summary>
   /// Gets or Sets the dim color for the higher range.
   /// </summary>
   [Browsable(true)]
   [DefaultValue(typeof(Color), "Goldenrod")]
   [Description("Gets or Sets the dim color for the higher range.")]
   [Category("Appearance")]
   public Color Band3_DimColor
   {
      get { return _Band3_DimColor; }
      set
      {
         _Band3_DimColor = value;
         Invalidate();
      }
   }

   /// <summary>
   /// Gets or Sets the upper value for the higher bound range band.
   /// Note: This property should denote the 0dB reference value.
   /// </summary>
   /// <remarks>
   /// This property basically denotes the 0dB reference value.
   /// </remarks>
   [Browsable(true)]
   [DefaultValue(32768)]
   [Description("Gets or Sets the upper value for the higher bound range band. Note: This property should denote the 0dB reference value.")]
   [Category("Behavior")]
   public int Band3_UpperValue
   {
      get { return _Band3_UpperValue; }
      set
      {
         if (value == _Band3_UpperValue)
         {
            return;
         }
         // Must lie between Band2_UpperValue and Maximum, or the set is ignored. It is independent
         // of ZeroDBValue, which the dB, float and tool tip conversions use.
         if (value < _Band2_UpperValue)
         {
            return;
         }
         if (value > _Maximum)
         {
            return;
         }
         _Band3_UpperValue = value;
         CalcDisplay();
         Invalidate();
      }
   }

   /// <summary>
   /// Gets or Sets the color for the peak range.
   /// </summary>
   [Browsable(true)]
   [DefaultValue(typeof(Color), "Red")]
   [Description("Gets or Sets the color for the peak range.")]
   [Category("Appearance")]
   public Color Band4_Color
   {
      get { return _Band4_Color; }
      set
      {
         _Band4_Color = value;
         Invalidate();
      }
   }

   /// <summary>
   /// Gets or Sets the dim color for the peak range.
   /// </summary>
   [Browsable(true)]
   [DefaultValue(typeof(Color), "DarkRed")]
   [Description("Gets or Sets the dim color for the peak range.")]
   [Category("Appearance")]
   public Color Band4_DimColor
   {
      get { return _Band4_DimColor; }
      set
      {
         _Band4_DimColor = value;
         Invalidate();
      }
   }

   /// <summary>
   /// Gets or Sets the 0dB reference value.
   /// </summary>
   [Browsable(true)]
   [DefaultValue(32768)]
   [Description("Gets or Sets the 0dB reference value.")]
   [Category("Behavior")]
   public int ZeroDBValue
   {
      get { return _ZeroDBValue; }
      set
      {
         if (value == _ZeroDBValue)
         {
            return;
         }
         // Must lie within Minimum..Maximum. It is the reference for ValueFloat 1.0, ValueDB 0 dB
         // and the tool tip; bands and level text are unaffected.
         if (value < _Minimum)
         {
            return;
         }
         if (value > _Maximum)
         {
            return;
         }
         _ZeroDBValue = value;
         CalcDisplay();
         Invalidate();
      }
   }

   /// <summary>
   /// Gets or Sets the orientation style for the level meter.
   /// </summary>
   [Browsable(true)]
   [DefaultValue(typeof(OrientationStyle), "Vertical_BottomToTop")]
   [Description("Gets or Sets the orientation style for the level meter.")]
   [Category("Appearance")]
   public OrientationStyle Orientation
   {
      get { return _OrientationStyle; }
      set
      {
         if (value != _OrientationStyle)
         {
            // Switching between the vertical and horizontal families swaps Width and Height so the
            // meter keeps its length along the new axis. Setting Size raises OnResize, which runs
            // CalcDisplay with the old orientation; the call below repeats it with the new one.
            if ((value == OrientationStyle.Vertical_BottomToTop
                 || value == OrientationStyle.Vertical_TopToBottom)
                && (_OrientationStyle == OrientationStyle.Horizontal_LeftToRight
                    || _OrientationStyle == OrientationStyle.Horizontal_RightToLeft))
            {
               Size = new Size(Height, Width);
            }
            if ((value == OrientationStyle.Horizontal_LeftToRight
                 || value == OrientationStyle.Horizontal_RightToLeft)
                && (_OrientationStyle == OrientationStyle.Vertical_BottomToTop
                    || _OrientationStyle == OrientationStyle.Vertical_TopToBottom))
            {
               Size = new Size(Height, Width);
            }

            _OrientationStyle = value;

            CalcDisplay();
            Invalidate();
         }
      }
   }

   /// <summary>
   /// Gets or Sets a threshold level above which the 
   /// ValueExceeded event will be raised.
   /// </summary>
   [Browsable(true)]
   [DefaultValue(65536)]
   [Description("Gets or Sets a threshold level above which the ValueExceeded event will be raised.")]
   [Category("Behavior")]
   public int ThresholdLevel
   {
      get { return _ThresholdLevel; }
      set
      {
         if (value == _ThresholdLevel)
         {
            return;
         }
         // Out-of-range values are clamped to Minimum or Maximum rather than rejected, and later
         // range changes do not clamp it again.
         if (value < _Minimum)
         {
            _ThresholdLevel = _Minimum;
            return;
         }
         if (value > _Maximum)
         {
            _ThresholdLevel = _Maximum;
            return;
         }
         _ThresholdLevel = value;
      }
   }

   /// <summary>
   /// Sets a new LayoutPresets at runtime.
   /// </summary>
   [Browsable(false)]
   [Description("Sets a new LayoutPresets at runtime.")]
   [Category("Appearance")]
   [RefreshProperties(RefreshProperties.All)]
   public LayoutPresets Preset
   {
      // Always reads back as Custom. ShouldSerializePreset keeps it out of designer code, so only
      // the properties it sets are persisted.
      get { return LayoutPresets.Custom; }
      set
      {
         if (value == LayoutPresets.Custom)
         {
            return;
         }
         // Order matters: Maximum comes before Minimum and the bands go in ascending order,
         // because those setters silently ignore a value that would cross a neighbour.
         // ThresholdLevel is clamped to the new range, and Value is set last so positions are
         // recomputed.
         switch (value)
         {
            default:
               return;
            case LayoutPresets.Solid:
               this.Maximum = 65536;
               this.Minimum = 0;
               this.Band1_UpperValue = 16423;
               this.Band2_UpperValue = 29204;
               this.Band3_UpperValue = 32768;
               this.SmoothMove = true;
               this.ScaleLogarithmic = true;
               this.PeakFallSpeed = 10;
               // null restores the seven default level texts through ResetLevelText.
               this.LevelText = null;
               this.ShowMarkers = ShowMarkerStyle.None;
               this.ShowLevelText = false;
               this.LevelTextAlign = ContentAlignment.MiddleCenter;
               this.UseDimBackColor = true;
               this.UseAlternatingColors = false;
               this.ShowPeak = PeakDisplayStyle.PeakFall;
               this.ShowRMS = ShowRMSStyle.No;
               this.LineSize = 2;
               this.LineSpacing = 0;
               this.MarkerSize = new Size(1, 1);
               this.ColorDim = Color.DimGray;
               this.ColorRMS = Color.White;
               this.Band1_Color = Color.LawnGreen;
               this.Band1_DimColor = Color.DarkGreen;
               this.Band2_Color = Color.Gold;
               this.Band2_DimColor = Color.DarkGoldenrod;
               this.Band3_Color = Color.Yellow;
               this.Band3_DimColor = Color.Goldenrod;
               this.Band4_Color = Color.Red;
               this.Band4_DimColor = Color.DarkRed;
               this.BackColor = Color.Black;
               this.ForeColor = Color.White;
               this.ThresholdLevel = 65536;
               this.Value = 0;

               break;
            case LayoutPresets.Simple:
               // Maximum drops to 32768 before Band3_UpperValue is set to 32767, which must not
               // exceed it.
               this.Maximum = 32768;
               this.Minimum = 0;
               this.Band1_UpperValue = 16423;
               this.Band2_UpperValue = 29204;
               this.Band3_UpperValue = 32767;
               this.SmoothMove = false;
               this.ScaleLogarithmic = false;
               this.PeakFallSpeed = 10;
               this.LevelText = new LevelTextEntry[] 
                  { 
                     new LevelTextEntry(500, "-40 dB"),
                     new LevelTextEntry(3277, "-20 dB"),
                     new LevelTextEntry(10362, "-10 dB"),
                     new LevelTextEntry(16423, "-6 dB"),
                     new LevelTextEntry(29204, "-1 dB"),
                     new LevelTextEntry(32000, " 0 dB") };
               this.ShowMarkers = ShowMarkerStyle.None;
               this.ShowLevelText = true;
               this.LevelTextAlign = ContentAlignment.MiddleCenter;
               this.UseDimBackColor = false;
               this.UseAlternatingColors = false;
               this.ShowPeak = PeakDisplayStyle.PeakHold;
               this.ShowRMS = ShowRMSStyle.No;
               this.LineSize = 1;
               this.LineSpacing = 0;
               this.MarkerSize = new Size(1, 1);
               this.ColorDim = Color.Black;
               this.ColorRMS = Color.White;
               this.Band1_Color = Color.LawnGreen;
               this.Band1_DimColor = Color.DarkGreen;
               this.Band2_Color = Color.Gold;
               this.Band2_DimColor = Color.DarkGoldenrod;
               this.Band3_Color = Color.Yellow;
               this.Band3_DimColor = Color.Goldenrod;
               this.Band4_Color = Color.Red;
               this.Band4_DimColor = Color.DarkRed;
               this.BackColor = Color.Black;
               this.ForeColor = Color.DimGray;
               this.ThresholdLevel = 32768;
               this.Value = 0;

               break;
            case LayoutPresets.LED:
               this.Maximum = 65536;
               this.Minimum = 0;
               this.Band1_UpperValue = 16423;
               this.Band2_UpperValue = 29204;
               this.Band3_UpperValue = 32768;
               this.SmoothMove = true;
               this.ScaleLogarithmic = true;
               this.PeakFallSpeed = 10;
               this.LevelText = null;
               this.ShowMarkers = ShowMarkerStyle.None;
               this.ShowLevelText = false;
               this.LevelTextAlign = ContentAlignment.MiddleCenter;
               this.UseDimBackColor = true;
               this.UseAlternatingColors = false;
               this.ShowPeak = PeakDisplayStyle.No;
               this.ShowRMS = ShowRMSStyle.No;
               this.LineSize = 9;
               this.LineSpacing = 3;
               this.MarkerSize = new Size(1, 1);
               this.ColorDim = Color.DimGray;
               this.ColorRMS = Color.White;
               this.Band1_Color = Color.Lime;
               this.Band1_DimColor = Color.DarkOliveGreen;
               this.Band2_Color = Color.Gold;
               this.Band2_DimColor = Color.DarkGoldenrod;
               this.Band3_Color = Color.Yellow;
               this.Band3_DimColor = Color.SaddleBrown;
               this.Band4_Color = Color.Red;
               this.Band4_DimColor = Color.DarkRed;
               this.BackColor = Color.Black;
               this.ForeColor = Color.White;
               this.ThresholdLevel = 65536;
               this.Value = 0;

               break;
            case LayoutPresets.ScaleAndPeak:
               this.Maximum = 65536;
               this.Minimum = 0;
               this.Band1_UpperValue = 16423;
               this.Band2_UpperValue = 29204;
               this.Band3_UpperValue = 32768;
               this.SmoothMove = true;
               this.ScaleLogarithmic = true;
               this.PeakFallSpeed = 10;
               this.LevelText = null;
               this.ShowMarkers = ShowMarkerStyle.BothSides;
               this.ShowLevelText = true;
               this.LevelTextAlign = ContentAlignment.MiddleCenter;
               this.UseDimBackColor = true;
               this.UseAlternatingColors = true;
               this.ShowPeak = PeakDisplayStyle.PeakOnly;
               this.ShowRMS = ShowRMSStyle.No;
               this.LineSize = 1;
               this.LineSpacing = 0;
               this.MarkerSize = new Size(2, 1);
               this.ColorDim = Color.Black;
               this.ColorRMS = Color.Silver;
               this.Band1_Color = Color.LawnGreen;
               this.Band1_DimColor = Color.Black;
               this.Band2_Color = Color.Gold;
               this.Band2_DimColor = Color.Black;
               this.Band3_Color = Color.Yellow;
               this.Band3_DimColor = Color.Black;
               this.Band4_Color = Color.Red;
               this.Band4_DimColor = Color.Black;
               this.BackColor = Color.Black;
               this.ForeColor = Color.White;
               this.ThresholdLevel = 65536;
               this.Value = 0;
               break;
            case LayoutPresets.cylero:
               this.Maximum = 65536;
               this.Minimum = 0;
               this.Band1_UpperValue = 16423;
               this.Band2_UpperValue = 29204;
               this.Band3_UpperValue = 32768;
               this.SmoothMove = true;
               this.ScaleLogarithmic = true;
               this.PeakFallSpeed = 10;
               this.LevelText = null;
               this.ShowMarkers = ShowMarkerStyle.None;
               this.ShowLevelText = true;
               this.LevelTextAlign = ContentAlignment.MiddleCenter;
               this.UseDimBackColor = false;
               this.UseAlternatingColors = true;
               this.ShowPeak = PeakDisplayStyle.PeakHold;
               this.ShowRMS = ShowRMSStyle.No;
               this.LineSize = 1;
               this.LineSpacing = 0;
               this.MarkerSize = new Size(1, 1);
               this.ColorDim = Color.DimGray;
               this.ColorRMS = Color.Azure;
               this.Band1_Color = Color.FromArgb(179, 201, 252);
               this.Band1_DimColor = Color.FromArgb(127, 143, 179);
               this.Band2_Color = Color.FromArgb(250, 203, 146);
               this.Band2_DimColor = Color.FromArgb(177, 144, 104);
               this.Band3_Color = Color.FromArgb(255, 230, 105);
               this.Band3_DimColor = Color.FromArgb(220, 183, 116);
               this.Band4_Color = Color.FromArgb(255, 101, 101);
               this.Band4_DimColor = Color.FromArgb(181, 72, 72);
               this.BackColor = Color.Black;
               this.ForeColor = Color.White;
               this.ThresholdLevel = 32768;
               this.Value = 0;
               break;

         }
      }
   }

   [EditorBrowsable(EditorBrowsableState.Never)]
   private bool ShouldSerializePreset()
   {
      return false;
   }

   /// <summary>
   /// Occurs when the peak meter level Value excceds the ThresholdLevel.
   /// </summary>
   [Category("Action")]
   [Description("Occurs when the peak meter level Value excceds the ThresholdLevel.")]
   public event PeakMeterValueEventHandler ValueExceeded;

   /// <summary>
   /// The actual call to the OnPeakMeterValueExceeded method.
   /// </summary>
   /// <param name="e">param</param>
   protected virtual void OnPeakMeterValueExceeded(PeakMeterValueEventArgs e)
   {
      // Runs synchronously inside the Value setter, on the thread that set Value.
      if (ValueExceeded != null)
         ValueExceeded(this, e);
   }

   /// <summary>
   /// Clear the peak level indicator.
   /// </summary>
   public void ClearPeak()
   {
      // The peak is reset before CalcDisplay so its cached position follows. The RMS position is
      // computed inline because writing _ValueRMS directly bypasses the ValueRMS setter and its
      // smoothing.
      _ValuePeak = _Minimum;
      CalcDisplay();
      _ValueRMS = _Minimum;
      _rmsValues = 0;
      _rmsTimer = 0;
      if (_scaleLogarithmic)
      {
         _posRMS = (int)Math.Round(LogScalePosition((_ValueRMS - _Minimum), _range, _display));
      }
      else
      {
         _posRMS = (int)Math.Round(((double)(_ValueRMS - _Minimum) / _range) * _display);
      }

      Invalidate();
   }
   #endregion

   #region overriden Form methods

   /// <summary>
   /// Draw control.
   /// </summary>
   /// <param name="e">param</param>
   protected override void OnPaint(PaintEventArgs e)
   {
      try
      {
         Graphics g = e.Graphics;

         g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
         g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

         g.Clear(BackColor);

         int drawPosition = 0;
         bool useDim = true;
         Color drawColor;

         // PeakOnly and RMSOnly skip the bar and draw only the peak or RMS line and the scale.
         if (_showPeak != PeakDisplayStyle.PeakOnly && _showPeak != PeakDisplayStyle.RMSOnly)
         {
            // draw color dimmed band 100% until end position of meter
            for (int i = 0; i < _display; i++)
            {
               // i counts pixels from the meter's zero end, and drawPosition maps it to a screen
               // coordinate. BottomToTop and RightToLeft therefore count back from _display - 1.
               switch (_OrientationStyle)
               {
                  case OrientationStyle.Vertical_BottomToTop:
                     drawPosition = (_display - i - 1);
                     break;
                  case OrientationStyle.Horizontal_LeftToRight:
                     drawPosition = i;
                     break;
                  case OrientationStyle.Vertical_TopToBottom:
                     drawPosition = i;
                     break;
                  case OrientationStyle.Horizontal_RightToLeft:
                     drawPosition = (_display - i - 1);
                     break;
               }

               // With alternating colours every other segment is dim; without it, no segment is
               // dim.
               if (_drawAlternating)
               {
                  useDim = !useDim;
               }
               else
               {
                  useDim = false;
               }

               // Band 1's lit colour is the default; the branches below override it for higher
               // bands and dim segments.
               drawColor = _Band1_Color;
               // A value at Minimum lights nothing, even though _posValue is 0.
               if (i <= _posValue && _Value > _Minimum)
               { // draw leveled
                  // Bar colours compare pixel positions with the band positions, while the peak
                  // line colour below compares level values.
                  if (i >= _posBand3)
                  {
                     if (useDim)
                     {
                        drawColor = _Band4_DimColor;
                     }
                     else
                     {
                        drawColor = _Band4_Color;
                     }
                  }
                  else if (i >= _posBand2)
                  {
                     if (useDim)
                     {
                        drawColor = _Band3_DimColor;
                     }
                     else
                     {
                        drawColor = _Band3_Color;
                     }
                  }
                  else if (i >= _posBand1)
                  {
                     if (useDim)
                     {
                        drawColor = _Band2_DimColor;
                     }
                     else
                     {
                        drawColor = _Band2_Color;
                     }
                  }
                  else
                  {
                     if (useDim)
                     {
                        drawColor = _Band1_DimColor;
                     }
                  }
                  // drawLine returns LineSize - 1 extra lines. Adding that, plus LineSpacing and
                  // the loop's own step, moves i to the next segment: 8 + 3 + 1 = 12 pixels in the
                  // LED preset.
                  i += drawLine(g, drawColor, drawPosition, _controlSize);  // skip next levels for size
               }
               else
               {
                  // The unlit part uses ColorDim, or the band dim colours when UseDimBackColor is
                  // set. When alternating, the non-dim segments are skipped and show BackColor.
                  if (useDim || (!_drawAlternating)) // draw not leveled
                  {
                     drawColor = _ColorDim;
                     if (_useDimBackColor)
                     {
                        if (i >= _posBand3)
                        {
                           drawColor = _Band4_DimColor;
                        }
                        else if (i >= _posBand2)
                        {
                           drawColor = _Band3_DimColor;
                        }
                        else if (i >= _posBand1)
                        {
                           drawColor = _Band2_DimColor;
                        }
                        else
                        {
                           drawColor = _Band1_DimColor;
                        }
                     }
                     i += drawLine(g, drawColor, drawPosition, _controlSize);
                  }
                  else
                  {
                        // Steps over the segment without drawing, so alternate segments stay
                        // aligned with the lit part.
                        i += _nLineSize - 1;   // skip next level for alternating drawing
                  }
               }
               i += _nLineSpace;
            }
         }

         // The peak line is drawn after the bar so it lies on top, and it is hidden when the peak
         // is at Minimum.
         if (_showPeak != PeakDisplayStyle.No && _showPeak != PeakDisplayStyle.RMSOnly && _ValuePeak > _Minimum)   // draw highest peak level line
         {
            if (_nLineSize > 1 || _nLineSpace > 0)
            {
               // Snaps the peak to the start of its segment so it lines up with the bar; with
               // 12-pixel segments, position 100 becomes 96. This overwrites the cached field, and
               // CalcValueDisplay restores it on the next Value.
               _posValuePeak = _posValuePeak / (_nLineSize + _nLineSpace) * (_nLineSize + _nLineSpace);
            }
            switch (_OrientationStyle)
            {
               case OrientationStyle.Vertical_BottomToTop:
                  drawPosition = (_display - _posValuePeak - 1);
                  // The clamp keeps the line inside the control when the position reaches
                  // _display.
                  if (drawPosition < 0)
                  {
                     drawPosition = 0;
                  }
                  break;
               case OrientationStyle.Horizontal_LeftToRight:
                  drawPosition = _posValuePeak;
                  if (drawPosition >= _display)
                  {
                     drawPosition = (_display - 1);
                  }
                  break;
               case OrientationStyle.Vertical_TopToBottom:
                  drawPosition = _posValuePeak;
                  if (drawPosition >= _display)
                  {
                     drawPosition = (_display - 1);
                  }
                  break;
               case OrientationStyle.Horizontal_RightToLeft:
                  drawPosition = (_display - _posValuePeak - 1);
                  if (drawPosition < 0)
                  {
                     drawPosition = 0;
                  }
                  break;
            }

            // Chosen from the level against the band limits, so after rounding it can differ from
            // the bar colour at the same pixel.
            if (_ValuePeak > _Band3_UpperValue)
            {
               drawColor = _Band4_Color;
            }
            else if (_ValuePeak > _Band2_UpperValue)
            {
               drawColor = _Band3_Color;
            }
            else if (_ValuePeak > _Band1_UpperValue)
            {
               drawColor = _Band2_Color;
            }
            else
            {
               drawColor = _Band1_Color;
            }

            drawLine(g, drawColor, drawPosition, _controlSize);
         }

         // Drawn after bar and peak so it lies on top, with the same segment snapping. Manual mode
         // shows it as well.
         if (_ShowRMS != ShowRMSStyle.No && _ValueRMS > _Minimum) // draw RMS level line
         {
            if (_nLineSize > 1 || _nLineSpace > 0)
            {
               _posRMS = _posRMS / (_nLineSize + _nLineSpace) * (_nLineSize + _nLineSpace);
            }
            switch (_OrientationStyle)
            {
               case OrientationStyle.Vertical_BottomToTop:
                  drawPosition = (_display - _posRMS - 1);
                  if (drawPosition < 0)
                  {
                     drawPosition = 0;
                  }
                  break;
               case OrientationStyle.Horizontal_LeftToRight:
                  drawPosition = _posRMS;
                  if (drawPosition >= _display)
                  {
                     drawPosition = (_display - 1);
                  }
                  break;
               case OrientationStyle.Vertical_TopToBottom:
                  drawPosition = _posRMS;
                  if (drawPosition >= _display)
                  {
                     drawPosition = (_display - 1);
                  }
                  break;
               case OrientationStyle.Horizontal_RightToLeft:
                  drawPosition = (_display - _posRMS - 1);
                  if (drawPosition < 0)
                  {
                     drawPosition = 0;
                  }
                  break;
            }

            drawColor = _ColorRMS;

            drawLine(g, drawColor, drawPosition, _controlSize);
         }

         // Errors in marker or text drawing are swallowed, so the bar and lines already drawn
         // still show.
         try
         {
            // Without level text entries the band boundaries get the markers; otherwise
            // DrawLevelText draws a marker at each entry.
            if (_ShowMarkers != ShowMarkerStyle.None)
            {
               // draw level markers (Band) or LevelText values
               if (_LevelText == null || _LevelText.Length < 1)
               {
                  drawMarker(g, _controlSize, _posBand1, _markerSize);
                  drawMarker(g, _controlSize, _posBand2, _markerSize);
                  drawMarker(g, _controlSize, _posBand3, _markerSize);
               }
               // draw LevelText values and marker at corresponding positions
               DrawLevelText(g);
            }
            else
            {
               DrawLevelText(g);
            }
         }
         catch
         { }
      }
      catch
      { }
   }

   /// <summary> 
   /// Raises the BackColorChanged event.
   /// </summary>
   /// 
   /// <param name="e">An EventArgs that contains the event data.</param>
   protected override void OnBackColorChanged(EventArgs e)
   {
      Invalidate();

      base.OnBackColorChanged(e);
   }

   /// <summary> 
   /// Raises the ForeColorChanged event.
   /// </summary>
   /// 
   /// <param name="e">An EventArgs that contains the event data.</param>
   protected override void OnForeColorChanged(EventArgs e)
   {
      Invalidate();

      base.OnForeColorChanged(e);
   }

   /// <summary> 
   /// Raises the Resize event.
   /// </summary>
   /// 
   /// <param name="e">An EventArgs that contains the event data.</param>
   protected override void OnResize(EventArgs e)
   {
      base.OnResize(e);

      // Positions depend on the pixel length, so every resize recomputes them.
      CalcDisplay();

      Invalidate();
   }

   /// <summary> 
   /// Raises the FontChanged event.
   /// </summary>
   /// 
   /// <param name="e">An EventArgs that contains the event data.</param>
   protected override void OnFontChanged(EventArgs e)
   {
      Invalidate();

      base.OnFontChanged(e);
   }
   #endregion

   #region Private Hilfsmethoden

   /// <summary>
   /// Initialize all internal members to their default values.
   /// </summary>
   private void Initialize()
   {
      // Defaults match the DefaultValue attributes. _display, _controlSize and the band positions
      // are recomputed from the real size by CalcDisplay.
      _range = 65536;
      _display = 200;
      _controlSize = 8;
      _posBand1 = 110;
      _posBand2 = 149;
      _posBand3 = 157;
      // Kept as a private copy because DrawLevelText changes its alignment on every paint; Dispose
      // releases it.
      _stringFormat = (StringFormat)StringFormat.GenericTypographic.Clone();  // default text drawing orientation for flipped rendering
      _levelTextAlign = ContentAlignment.MiddleCenter;
      _useDimBackColor = true;
      _drawAlternating = true;
      // Must match ResetLevelText and ShouldSerializeLevelText.
      _LevelText = new LevelTextEntry[]  
         {
            new LevelTextEntry(328, "-40 dB"),
            new LevelTextEntry(3277, "-20 dB"),
            new LevelTextEntry(10362, "-10 dB"),
            new LevelTextEntry(16423, "-6 dB"),
            new LevelTextEntry(29204, "-1 dB"),
            new LevelTextEntry(32768, " 0 dB"),
            new LevelTextEntry(46285, "+3 dB")
         };
      _smoothMove = true;
      _showPeak = PeakDisplayStyle.PeakFall;
      _peakFallSpeed = 10;
      // 10 matches AutoShort, but averaging runs only once ShowRMS selects an Auto mode.
      _rmsMaxSize = 10;
      _ShowRMS = ShowRMSStyle.No;
      _scaleLogarithmic = true;
      _markerSize.Height = 1;
      _markerSize.Width = 1;
      _nLineSize = 1; ;
      _ColorDim = Color.DimGray;
      _ColorRMS = Color.White;
      _Band1_Color = Color.LawnGreen;
      _Band1_DimColor = Color.DarkGreen;
      _Band1_UpperValue = 16423;
      _Band2_Color = Color.Gold;
      _Band2_DimColor = Color.DarkGoldenrod;
      _Band2_UpperValue = 29204;
      _Band3_Color = Color.Yellow;
      _Band3_DimColor = Color.Goldenrod;
      _Band3_UpperValue = 32768;
      _Band4_Color = Color.Red;
      _Band4_DimColor = Color.DarkRed;
      _ZeroDBValue = 32768;
      _ThresholdLevel = 65536;
      _OrientationStyle = OrientationStyle.Vertical_BottomToTop;
      _Minimum = 0;
      _Maximum = 65536;
      _Value = 0;
   }

   /// <summary>
   /// Creates the tool tip and sets the default layout of the control.
   /// </summary>
   private void InitializeComponent()
   {
      components = new Container();
      _toolTip = new ToolTip(components);
      SuspendLayout();
      _toolTip.Active = false;
      _toolTip.AutomaticDelay = 100;
      _toolTip.UseFading = false;
      AutoScaleDimensions = new SizeF(5F, 9F);
      AutoScaleMode = AutoScaleMode.Font;
      BackColor = Color.Black;
      Font = new Font("FontName", 6F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      ForeColor = Color.White;
      Name = "ControlName";
      Size = new Size(16, 200);
      ResumeLayout(false);
   }

   /// <summary>
   /// Calculate all internal parameters to be used during drawing.
   /// </summary>
   private void CalcDisplay()
   {
      _range = _Maximum - _Minimum;

      // _display is the pixel length along the meter, and _controlSize is the width across it.
      switch (_OrientationStyle)
      {
         case OrientationStyle.Vertical_BottomToTop:
         case OrientationStyle.Vertical_TopToBottom:
            _display = Height;
            _controlSize = Width;
            break;
         case OrientationStyle.Horizontal_LeftToRight:
         case OrientationStyle.Horizontal_RightToLeft:
            _display = Width;
            _controlSize = Height;
            break;
      }

      if (_scaleLogarithmic)
      {
         // Band positions use _display - 1 as the full length. On a 200-pixel meter the default
         // bands land at 108, 147 and 155.
         _posBand1 = (int)Math.Round(LogScalePosition((_Band1_UpperValue - _Minimum), _range, _display - 1));
         _posBand2 = (int)Math.Round(LogScalePosition((_Band2_UpperValue - _Minimum), _range, _display - 1));
         _posBand3 = (int)Math.Round(LogScalePosition((_Band3_UpperValue - _Minimum), _range, _display - 1));
      }
      else
      {
         // Linear mode subtracts 1 after scaling, so 16423 of 65536 on 200 pixels gives 50.1 - 1 =
         // 49.
         _posBand1 = (int)Math.Round(((double)(_Band1_UpperValue - _Minimum) / _range) * _display - 1);
         _posBand2 = (int)Math.Round(((double)(_Band2_UpperValue - _Minimum) / _range) * _display - 1);
         _posBand3 = (int)Math.Round(((double)(_Band3_UpperValue - _Minimum) / _range) * _display - 1);
      }
      // Value and peak positions depend on _range and _display, so they are refreshed as well.
      CalcValueDisplay();
   }

   /// <summary>
   /// Calculate all the variable parameters to be used during drawing.
   /// </summary>
   private void CalcValueDisplay()
   {
      if (_scaleLogarithmic)
      {
         // At 90% of the range or above, the value and peak positions equal _display, which lights
         // the whole bar.
         _posValue = (int)Math.Round(LogScalePosition((_Value - _Minimum), _range, _display));
         _posValuePeak = (int)Math.Round(LogScalePosition((_ValuePeak - _Minimum), _range, _display));
      }
      else
      {
         // In linear mode, 32768 of 65536 on 200 pixels gives position 100.
         _posValue = (int)Math.Round(((double)(_Value - _Minimum) / _range) * _display);
         _posValuePeak = (int)Math.Round(((double)(_ValuePeak - _Minimum) / _range) * _display);
      }
   }

   /// <summary>
   /// Store all tool tips to be shown in a local variable.
   /// </summary>
   private void DoToolTip()
   {
      // The custom format " 0 dB" rounds to whole decibels. With None the last text stays set, but
      // the tool tip is inactive.
      switch (_ShowToolTip)
      {
         case ShowToolTipStyle.ShowValueDB:
            _toolTip.SetToolTip(this, ValueDB.ToString(" 0 dB"));
            break;
         case ShowToolTipStyle.ShowValueRMS:
            // The RMS tool tip uses the same ZeroDBValue reference as ValueDB.
            _toolTip.SetToolTip(this, CalculateDecibels((_ValueRMS - _Minimum), (_ZeroDBValue - _Minimum)).ToString(" 0 dB"));
            break;
         default:
            break;
      }
   }

   /// <summary>
   /// Draw a level line.
   /// </summary>
   /// <param name="c">graphic to use</param>
   /// <param name="color">color to use</param>
   /// <param name="position">position to draw </param>
   /// <param name="controlsize">size of the control across the meter</param>
   /// <returns>number of additional lines drawn</returns>
   private int drawLine(Graphics c, Color color, int position, int controlsize)
   {
      int drawn = 0;

      try
      {
         // Pens come from the shared GDICache, so they are fetched and used while holding its
         // SyncRoot.
         lock (GDICache.SyncRoot)
         {
            Pen linePen = GDICache.Instance.GetColorPen(color);
            // vertical lines
            if (_OrientationStyle == OrientationStyle.Vertical_BottomToTop ||
                _OrientationStyle == OrientationStyle.Vertical_TopToBottom)
            {
               // Lines span 1 to controlsize - 2 across the meter, leaving one pixel free at each
               // edge.
               c.DrawLine(linePen, 1, position, controlsize - 2, position);
            }
            // horizontal lines
            else if (_OrientationStyle == OrientationStyle.Horizontal_LeftToRight ||
                     _OrientationStyle == OrientationStyle.Horizontal_RightToLeft)
            {
               c.DrawLine(linePen, position, 1, position, controlsize - 2);
            }

            // Extra lines grow in the direction the meter rises: upward for BottomToTop and
            // rightward for LeftToRight. LineSize - 1 is returned so the caller can skip those
            // pixels.
            if (_nLineSize > 1)  // repeat drawLine for thicker lines
            {
               for (int j = 1; j < _nLineSize; j++)
               {
                  switch (_OrientationStyle)
                  {
                     case OrientationStyle.Vertical_BottomToTop:
                        position--;
                        c.DrawLine(linePen, 1, position, controlsize - 2, position);
                        drawn++;
                        break;
                     case OrientationStyle.Horizontal_LeftToRight:
                        position++;
                        c.DrawLine(linePen, position, 1, position, controlsize - 2);
                        drawn++;
                        break;
                     case OrientationStyle.Vertical_TopToBottom:
                        position++;
                        c.DrawLine(linePen, 1, position, controlsize - 2, position);
                        drawn++;
                        break;
                     case OrientationStyle.Horizontal_RightToLeft:
                        position--;
                        c.DrawLine(linePen, position, 1, position, controlsize - 2);
                        drawn++;
                        break;
                  }
               }
            }
         }
      }
      catch
      { } // ignore possible exception

      return drawn;
   }

   /// <summary>
   /// Draw all markers on the outer edge of the bars. 
   /// </summary>
   /// <param name="c">graphic object</param>
   /// <param name="controlsize">size of the control</param>
   /// <param name="position">position the mark should be printed</param>
   /// <param name="markersize">marker size props</param>
   private void drawMarker(Graphics c, int controlsize, int position, Size markersize)
   {
      try
      {
         // Markers start at -1 so they touch the control edge. Thin markers (Height 1) end one
         // pixel earlier, so a Width of 1 draws from -1 to 0.
         int markerReduce = -1;  // vertical reduce

         if (markersize.Height > 1)  // horizontal reduce
         {
            markerReduce = 0;
         }

         switch (_OrientationStyle)
         {
            case OrientationStyle.Vertical_BottomToTop:
               if (_ShowMarkers == ShowMarkerStyle.BothSides || _ShowMarkers == ShowMarkerStyle.LeftOrTop)
               {
                  c.DrawLine(GDICache.Instance.GetColorPen(
                       ForeColor, markersize.Height),
                    -1, (_display - position - 1),
                    (markersize.Width + markerReduce), (_display - position - 1));
               }

               // right border line
               if (_ShowMarkers == ShowMarkerStyle.BothSides || _ShowMarkers == ShowMarkerStyle.RightOrBottom)
               {
                  // Right or bottom markers run from controlsize - Width to the edge.
                  c.DrawLine(GDICache.Instance.GetColorPen(
                       ForeColor, markersize.Height),
                    (controlsize - markersize.Width), (_display - position - 1),
                    controlsize, (_display - position - 1));
               }
               break;
            case OrientationStyle.Horizontal_LeftToRight:
               if (_ShowMarkers == ShowMarkerStyle.BothSides || _ShowMarkers == ShowMarkerStyle.LeftOrTop)
               {
                  c.DrawLine(GDICache.Instance.GetColorPen(
                       ForeColor, markersize.Height),
                    position, -1, position, (markersize.Width + markerReduce));
               }

               // right border line
               if (_ShowMarkers == ShowMarkerStyle.BothSides || _ShowMarkers == ShowMarkerStyle.RightOrBottom)
               {
                  c.DrawLine(GDICache.Instance.GetColorPen(
                       ForeColor, markersize.Height),
                    position, (controlsize - markersize.Width), position, controlsize);
               }
               break;
            case OrientationStyle.Vertical_TopToBottom:
               if (_ShowMarkers == ShowMarkerStyle.BothSides || _ShowMarkers == ShowMarkerStyle.LeftOrTop)
               {
                  c.DrawLine(GDICache.Instance.GetColorPen(
                       ForeColor, markersize.Height), -1,
                    position, (markersize.Width + markerReduce), position);
               }

               if (_ShowMarkers == ShowMarkerStyle.BothSides || _ShowMarkers == ShowMarkerStyle.RightOrBottom)
               {
                  c.DrawLine(GDICache.Instance.GetColorPen(
                       ForeColor, markersize.Height),
                    (controlsize - markersize.Width), position, controlsize, position);
               }
               break;
            case OrientationStyle.Horizontal_RightToLeft:
               if (_ShowMarkers == ShowMarkerStyle.BothSides || _ShowMarkers == ShowMarkerStyle.LeftOrTop)
               {
                  c.DrawLine(GDICache.Instance.GetColorPen(
                       ForeColor, markersize.Height),
                    (_display - position - 1), -1,
                    (_display - position - 1), (markersize.Width + markerReduce));
               }

               if (_ShowMarkers == ShowMarkerStyle.BothSides || _ShowMarkers == ShowMarkerStyle.RightOrBottom)
               {
                  // right border line
                  int vtemp2 = (_display - position - 1);
                  c.DrawLine(GDICache.Instance.GetColorPen(
                       ForeColor, markersize.Height),
                    vtemp2, (controlsize - markersize.Width), vtemp2, controlsize);
               }
               break;
         }
      }
      catch
      { }  // ignore possible exception
   }

   /// <summary>
   /// Draws some text at the specified position. 
   /// </summary>
   /// <param name="c">draw graphic</param>
   private void DrawLevelText(Graphics c)
   {
      if (_LevelText != null)
      {
         if (_LevelText.Length > 0)
         {
            // Anchor for the text across the meter: the centre, near edge 0, or far edge
            // _controlSize - 1.
            int controlCenter = _controlSize / 2;
            int controlEdge = 0;
            int controlDimension = _controlSize - 1;
            int drawControlPosition = 1;
            // Near and Far are chosen per orientation, because for horizontal meters x runs along
            // the meter.
            switch (_levelTextAlign)
            {
               case ContentAlignment.MiddleCenter:
                  _stringFormat.Alignment = StringAlignment.Center;
                  _stringFormat.LineAlignment = StringAlignment.Center;
                  drawControlPosition = controlCenter;
                  break;
               case ContentAlignment.MiddleLeft:
                  if (_OrientationStyle == OrientationStyle.Vertical_BottomToTop || _OrientationStyle == OrientationStyle.Vertical_TopToBottom)
                  {
                     _stringFormat.Alignment = StringAlignment.Near;
                     _stringFormat.LineAlignment = StringAlignment.Center;
                     drawControlPosition = controlEdge;
                  }
                  else
                  {
                     _stringFormat.Alignment = StringAlignment.Far;
                     _stringFormat.LineAlignment = StringAlignment.Center;
                     drawControlPosition = controlCenter;
                  }
                  break;
               case ContentAlignment.MiddleRight:
                  if (_OrientationStyle == OrientationStyle.Vertical_BottomToTop || _OrientationStyle == OrientationStyle.Vertical_TopToBottom)
                  {
                     _stringFormat.Alignment = StringAlignment.Far;
                     _stringFormat.LineAlignment = StringAlignment.Center;
                     drawControlPosition = controlDimension;
                  }
                  else
                  {
                     _stringFormat.Alignment = StringAlignment.Near;
                     _stringFormat.LineAlignment = StringAlignment.Center;
                     drawControlPosition = controlCenter;
                  }
                  break;
               case ContentAlignment.TopCenter:
                  if (_OrientationStyle == OrientationStyle.Vertical_BottomToTop || _OrientationStyle == OrientationStyle.Vertical_TopToBottom)
                  {
                     _stringFormat.Alignment = StringAlignment.Center;
                     _stringFormat.LineAlignment = StringAlignment.Far;
                     drawControlPosition = controlCenter;
                  }
                  else
                  {
                     _stringFormat.Alignment = StringAlignment.Center;
                     _stringFormat.LineAlignment = StringAlignment.Near;
                     drawControlPosition = controlEdge;
                  }
                  break;
               case ContentAlignment.TopLeft:
                  if (_OrientationStyle == OrientationStyle.Vertical_BottomToTop || _OrientationStyle == OrientationStyle.Vertical_TopToBottom)
                  {
                     _stringFormat.Alignment = StringAlignment.Near;
                     _stringFormat.LineAlignment = StringAlignment.Far;
                     drawControlPosition = controlEdge;
                  }
                  else
                  {
                     _stringFormat.Alignment = StringAlignment.Far;
                     _stringFormat.LineAlignment = StringAlignment.Near;
                     drawControlPosition = controlEdge;
                  }
                  break;
               case ContentAlignment.TopRight:
                  if (_OrientationStyle == OrientationStyle.Vertical_BottomToTop || _OrientationStyle == OrientationStyle.Vertical_TopToBottom)
                  {
                     _stringFormat.Alignment = StringAlignment.Far;
                     _stringFormat.LineAlignment = StringAlignment.Far;
                     drawControlPosition = controlDimension;
                  }
                  else
                  {
                     _stringFormat.Alignment = StringAlignment.Near;
                     _stringFormat.LineAlignment = StringAlignment.Near;
                     drawControlPosition = controlEdge;
                  }
                  break;
               case ContentAlignment.BottomCenter:
                  if (_OrientationStyle == OrientationStyle.Vertical_BottomToTop || _OrientationStyle == OrientationStyle.Vertical_TopToBottom)
                  {
                     _stringFormat.Alignment = StringAlignment.Center;
                     _stringFormat.LineAlignment = StringAlignment.Near;
                     drawControlPosition = controlCenter;
                  }
                  else
                  {
                     _stringFormat.Alignment = StringAlignment.Center;
                     _stringFormat.LineAlignment = StringAlignment.Far;
                     drawControlPosition = controlDimension;
                  }
                  break;
               case ContentAlignment.BottomLeft:
                  if (_OrientationStyle == OrientationStyle.Vertical_BottomToTop || _OrientationStyle == OrientationStyle.Vertical_TopToBottom)
                  {
                     _stringFormat.Alignment = StringAlignment.Near;
                     _stringFormat.LineAlignment = StringAlignment.Near;
                     drawControlPosition = controlEdge;
                  }
                  else
                  {
                     _stringFormat.Alignment = StringAlignment.Far;
                     _stringFormat.LineAlignment = StringAlignment.Far;
                     drawControlPosition = controlDimension;
                  }
                  break;
               case ContentAlignment.BottomRight:
                  if (_OrientationStyle == OrientationStyle.Vertical_BottomToTop || _OrientationStyle == OrientationStyle.Vertical_TopToBottom)
                  {
                     _stringFormat.Alignment = StringAlignment.Far;
                     _stringFormat.LineAlignment = StringAlignment.Near;
                     drawControlPosition = controlDimension;
                  }
                  else
                  {
                     _stringFormat.Alignment = StringAlignment.Near;
                     _stringFormat.LineAlignment = StringAlignment.Far;
                     drawControlPosition = controlDimension;
                  }
                  break;
            }

            int drawDisplayPosition = 0;
            foreach (LevelTextEntry valueEntry in _LevelText)
            {
               // An entry that fails to draw is skipped, and the remaining entries are still
               // drawn.
               try
               {
                  if (_scaleLogarithmic)
                  {
                     // Level is truncated to int first, and _display is the full length. The
                     // default 32768 on 200 pixels gives round(log10(6) * 200) = 156.
                     drawDisplayPosition = (int)Math.Round(LogScalePosition((int)valueEntry.Level - _Minimum, _range, _display));
                  }
                  else
                  {
                     drawDisplayPosition = (int)Math.Round(((double)(valueEntry.Level - _Minimum) / _range) * _display);
                  }
                  // draw the marker
                  if (_ShowMarkers != ShowMarkerStyle.None)
                  {
                     // A marker is drawn per entry only when ShowMarkers is on; the text depends
                     // on ShowLevelText alone.
                     drawMarker(c, _controlSize, drawDisplayPosition, _markerSize);
                  }
                  // draw the text
                  if (_showLevelText && (valueEntry.Text != null) && (valueEntry.Text.Length > 0))
                  {
                     lock (GDICache.SyncRoot)
                     {
                        Brush textBrush = GDICache.Instance.GetSolidBrush(this.ForeColor);
                        switch (_OrientationStyle)
                        {
                           case OrientationStyle.Vertical_BottomToTop:
                              c.DrawString(valueEntry.Text, this.Font,
                                 textBrush, drawControlPosition, (_display - drawDisplayPosition), _stringFormat);

                              break;
                           case OrientationStyle.Horizontal_LeftToRight:
                              c.DrawString(valueEntry.Text, this.Font,
                                 textBrush, drawDisplayPosition, drawControlPosition, _stringFormat);
                              break;
                           case OrientationStyle.Vertical_TopToBottom:
                              c.DrawString(valueEntry.Text, this.Font,
                                 textBrush, drawControlPosition, drawDisplayPosition, _stringFormat);
                              break;
                           case OrientationStyle.Horizontal_RightToLeft:
                              c.DrawString(valueEntry.Text, this.Font,
                                 textBrush, (_display - drawDisplayPosition), drawControlPosition, _stringFormat);

                              break;
                        }
                     }
                  }
               }
               catch
               { }  // ignore possible exception
            }
         }
      }
   }

   /// <summary>
   /// Calculates the db level for a specified range
   /// </summary>
   /// <param name="value">the level value</param>
   /// <param name="maxLinear">the maximum level</param>
   /// <returns>the logarithmic log level from linear data</returns>
   internal static double CalculateDecibels(int value, int maxLinear)
   {
      // Level relative to maxLinear in dB. 16423 of 32768 is 20 * log10(0.5012) = -6.0 dB, and
      // 65536 of 32768 is +6.02 dB. Zero gives negative infinity, which is reported as -999.
      double retValue = 20 * Math.Log10(value / (double)maxLinear);
      if (double.IsNegativeInfinity(retValue))
      {
         return -999;
      }
      else
      {
         return retValue;
      }
   }

   /// <summary>
   /// Converts a db level from logarithmic to linear output control.
   /// </summary>
   /// <param name="value">level in db</param>
   /// <param name="maxLinear">the maximum level</param>
   /// <returns>the linear level</returns>
   internal static int DecibelsToLevel(double value, int maxLinear)
   {
      // Only the exact -999 sentinel maps to 0. Every other dB value goes through the formula, so
      // -6 dB with maxLinear 32768 gives round(32768 * 0.50119) = 16423.
      if (value == -999)
      {
         return 0;
      }
      else
      {
         return (int)Math.Round(maxLinear * Math.Pow(10, (value / 20)));
      }
   }

   /// <summary>
   /// <p>
   /// Calculate a logarithmic control present value for a specified range.
   /// Improved logarithmic rendering to output control for a linear audio data 
   /// stream.
   /// </p>
   /// <p>
   /// Rendering levels to output controls are calculated into an user-defined 
   /// height.
   /// </p>
   /// </summary>
   /// <example>
   /// <para>Rendering example to an control, which height is defined in uiMaxControlHeight,
   /// to display highest level of digital audio with size 16 bit:<br />
   /// <c>uiPeakHoldBarPosition=LogScalePosition(1-32767, +32767, uiMaxControlHeight);</c></para>
   /// 
   /// <para>Rendering example to an control, which height is defined in uiMaxControlHeight, 
   /// to display the not logarithmic value 0 of digital audio with size 16 bit:<br />
   /// <c>uiPeakHoldBarPosition=LogScalePosition(0-0, +32767, uiMaxControlHeight);</c></para>
   /// </example>
   /// <param name="value">
   /// the decides linear level value to be rendered for a specified
   /// maximum to a logarithmic output control
   /// </param>
   /// <param name="maxLinear">
   /// the full range linear level value (if no audio exists should be 0)
   /// </param>
   /// <param name="maxRendered">
   /// the maximum logarithmic output control position to be rendered
   /// </param>
   /// <returns>logarithmic rendered output control position</returns>
   internal static double LogScalePosition(int value, int maxLinear, int maxRendered)
   {
      // Maps a linear level onto 0..maxRendered as log10(10 * value / maxLinear + 1) *
      // maxRendered. With maxLinear 65536 and maxRendered 199, 16423 gives log10(3.506) * 199 =
      // 108.4 and 32768 gives log10(6) * 199 = 154.9. A zero value gives 0, and the top is reached
      // at 90% of maxLinear (58982), where log10(10) = 1.
      double retVal = ((Math.Log10(((double)value / ((double)maxLinear / 10)) + 1)) * maxRendered);
      
      // Levels from 0.9 * maxLinear upward would go past the end, up to log10(11) * maxRendered,
      // so they are pinned to maxRendered.
      if (retVal > maxRendered)
      {
         retVal = maxRendered;
      }
      else if (retVal < 0)
      {
         // A negative value down to -maxLinear / 10 gives a log argument between 0 and 1, so the
         // position comes out negative and is pinned to 0.
         retVal = 0;
      }

      return retVal;
   }
   #endregion
}
