/*
 * Implements a Windows Forms rotary knob whose value maps linearly or logarithmically onto a
 * 270-degree arc drawn with GDI+, changed by mouse drag, clicks, wheel, keyboard or a timed
 * animation. Every value change goes through the Value setter, which clamps to Minimum..Maximum,
 * optionally snaps to LevelText markers, recomputes cached angles in InitDrawObject, repaints and
 * raises ValueChanged unless inProperties is set. Input handlers additionally raise
 * PositionChanged. Smooth moves run on a BackgroundWorker that steps one degree at a time and
 * reports values back to the thread that started it. Keyboard, double-click and mouse-down
 * handlers first stop that worker on a thread-pool task, then BeginInvoke their change back onto
 * the UI thread.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading.Tasks;
using System.Windows.Forms;
using ProppFrexx.UI.Utils;
using LicenseModel;
using Licensing;

namespace ProppFrexx.UI
{
  /// <summary>
  /// Software rotary knob control.
  /// </summary>
  [ToolboxBitmap( typeof(RotaryKnob), "RotaryKnob.RotaryKnob.png" )]
  [ToolboxItem( true )]
  [Designer(typeof(XX.KnobDesigner))]
  [LicenseProvider(typeof(ProductLicenseProvider))]
  [Guid( "799A07CD-EC78-431d-9908-67F497E55CFA" )]
  [DefaultProperty("Value")]
  [DefaultEvent("ValueChanged")]
  public class RotaryKnob:UserControl
	{
	#region Designer Support
	/// <summary>
	/// License object returned by LicenseManager.Validate; disposed and cleared in Dispose.
	/// </summary>
	internal ProductLicense activeLicense;
	private ToolTip ToolTipRotaryKnob;
	private System.ComponentModel.IContainer components;

	public RotaryKnob()
		{ 
		// LicenseManager.Validate asks the ProductLicenseProvider named in the class attribute for
		// a license for this type and this instance.
		activeLicense = (ProductLicense)System.ComponentModel.LicenseManager.Validate(typeof(RotaryKnob), this);
		
		// When no license comes back the constructor stops here, so InitializeComponent never runs
		// and components, the tooltip and the smooth-move worker stay null.
		if (activeLicense == null)
			{
			return; // Don't draw the control if the license is not valid
			}
		
		// This call is required by the Windows.Forms Designer.
		InitializeComponent();

		// Set to opague rendering					
		SetStyle(ControlStyles.UserPaint |
			ControlStyles.Opaque |
			ControlStyles.ResizeRedraw |
			ControlStyles.Selectable |
			ControlStyles.SupportsTransparentBackColor |
			ControlStyles.AllPaintingInWmPaint |
			ControlStyles.OptimizedDoubleBuffer, true);

		// The styles set above make OnPaint draw every pixel into a double buffer, with no
		// separate background erase because OnPaint clears with BackColor itself. They also
		// repaint on every resize and let the control take focus so keys reach OnKeyDown.
		// UpdateStyles applies them at once.
		UpdateStyles();  // getting the new set of styles into effect
		
		// The knob gradient runs from KnobColor to a darker copy of it; the KnobColor setter
		// repeats this derivation so both colors stay paired.
		HLSRGB h = new HLSRGB(knobColorMain);
		h.DarkenColor(0.6f);
		mBackColorMid = h.Color;

		// Computes geometry for the initial 42 by 42 size set in InitializeComponent; OnResize
		// recomputes it whenever the size changes.
		InitDrawObject();

		// indicate redraw
		Invalidate();		
		}

	/// <summary>
	/// Requests cancellation of any running smooth move first, without waiting for it. The license
	/// and the components container, which owns the tooltip, are disposed only when disposing is
	/// true. The marker font held in fontLevelText and the StringFormat copy are disposed in either
	/// case, so a font handed to FontLevelText is disposed together with the control.
	/// </summary>
	protected override void Dispose( bool disposing )
		{
		if(IsKnobSliding)
			{
			CancelRunWorkerAsync();
			}
		
		if( disposing )
			{
			if(activeLicense != null)
				{
				activeLicense.Dispose();
				activeLicense = null;
				}

			if (components != null) 
				{
				components.Dispose();
				}
			}

		if (fontLevelText != null)
			{
			fontLevelText.Dispose();
			}

		sFormat.Dispose();

		base.Dispose( disposing );			
		}


	/// <summary>
	/// Recomputes every cached drawing quantity from size, offsets, range, orientation and values;
	/// every setter that affects layout or the value calls it before repainting. It draws nothing
	/// itself, so calling it without Invalidate or Refresh changes nothing on screen.
	/// </summary>
	private void InitDrawObject()
		{ 
		// valueRange is the divisor in all value-to-angle conversions.
		valueRange = valueMax - valueMin;
		// The center and both rectangles are shifted by physicalOffset; CalculatePointFromArcAngle
		// and the mouse math use this same center.
		center = new PointF(this.Width / 2.0f + physicalOffset, this.Height / 2.0f + physicalOffset);
		arcRectangle = new RectangleF(physicalOffset, physicalOffset, this.Width, this.Height);
		// The pen draws centered on the ellipse path, so the arc rectangle shrinks by half the arc
		// width plus the focus and arc offsets to keep the stroke inside the control. Example:
		// width 42, ArcWidth 3, focusOffset 0.5 and ArcOffset 0 give an inset of 2 per side and a
		// 38-pixel rectangle.
		arcRectangle.Inflate(arcWidth / -2f - focusOffset - arcOffset, arcWidth / -2f - focusOffset - arcOffset);
		backgroundRectangle = new RectangleF(physicalOffset, physicalOffset, this.Width, this.Height);
		// The knob ellipse sits inside the whole arc band. It is inset by the full arc width plus
		// KnobOffset and both offsets, so the defaults give 3.5 per side and a 35-pixel ellipse.
		backgroundRectangle.Inflate(-1*arcWidth - knobOffset - focusOffset - arcOffset, -1*arcWidth - knobOffset - focusOffset - arcOffset);

		// Determine arc start angles		
		switch (orientation)
			{
			// GDI+ angles run clockwise from the positive X axis with Y pointing down, and the arc
			// always sweeps 270 degrees from arcStart. 135 therefore starts down-left and ends
			// down-right at 405, leaving the 90-degree gap centered straight down.
			case ContentAlignment.BottomCenter:
			arcStart = 135.0f;
			break;
			// Each case turns the gap toward the named side or corner. 90 starts straight down and
			// ends at 360, so the gap fills the lower-right quadrant.
			case ContentAlignment.BottomRight:
			arcStart = 90.0f;
			break;
			case ContentAlignment.BottomLeft:
			arcStart = 180.0f;
			break;
			case ContentAlignment.MiddleRight:
			arcStart = 45.0f;
			break;
			case ContentAlignment.MiddleLeft:
			arcStart = 225.0f;
			break;
			case ContentAlignment.TopRight:
			arcStart = 360.0f;
			break;
			case ContentAlignment.TopLeft:
			arcStart = 270.0f;
			break;
			case ContentAlignment.TopCenter:
			arcStart = 315.0f;
			break;
			// MiddleCenter and any other alignment fall back to the bottom-centered gap.
			default:
			arcStart = 135.0f;
			break;
			}

		// Determine the angles of the current value and the zero value
		startAngle = CalculateArcAngle(knobValue, arcStart);
		// startAngle and zeroAngle are absolute GDI+ angles because arcStart is passed as the
		// offset. Example: range -100..100, linear, value 0 gives 270 * 100 / 200 = 135, plus 135
		// makes 270, the top of the dial.
		zeroAngle = CalculateArcAngle(zeroValue, arcStart);
		}
	#endregion 

	#region subsystem
	
	// calculates the value from a mouse point	
	private double CalculateValueFromMousePoint(PointF p, bool checkJump)
		{ 
		// Converts a pointer position to a knob value. newAngle ends up as degrees measured
		// clockwise from arcStart along the dial. It comes from the arctangent of the pointer's
		// slope around the center, plus a constant chosen per half-plane so each side of the
		// center maps onto its own part of the sweep.
		double newAngle = 0d;
				
		switch(orientation)
			{
			case ContentAlignment.BottomLeft:
			case ContentAlignment.BottomCenter:
			case ContentAlignment.BottomRight:
			// For BottomCenter (135), a point straight left gives slope 0 and 180 - 135 = 45. A
			// point straight above gives an infinite slope, Atan returns 90 degrees, and the
			// result is 135, mid-sweep. On the right half the slope is measured downward: straight
			// right gives 360 - 135 = 225, and 45 degrees below gives 270, the maximum. Points
			// further below on either side fall outside 0..270 and are clamped later.
			if(p.X<=center.X) { newAngle = (center.Y - p.Y) / (double)(center.X - p.X); newAngle = Math.Atan(newAngle); newAngle = 180.0 - arcStart + newAngle * 180.0 / Math.PI; }
			else if(p.X >center.X) { newAngle = (p.Y - center.Y) / (double)(p.X - center.X); newAngle = Math.Atan(newAngle); newAngle = 360.0 - arcStart + newAngle * 180.0 / Math.PI; }
			break;
			case ContentAlignment.TopLeft:
			case ContentAlignment.TopCenter:
			case ContentAlignment.TopRight:
			// For top gaps the right half uses 360 - arcStart and the left half 540 - arcStart.
			// With TopCenter (315), straight right gives 45, straight left 225, and straight down,
			// through the infinite slope, 135.
			if(p.X>=center.X) { newAngle = (p.Y - center.Y) / (double)(p.X - center.X); newAngle = Math.Atan(newAngle); newAngle = 360.0 - arcStart + newAngle*180/Math.PI; }
			else if(p.X<center.X) { newAngle = (center.Y - p.Y) / (double)(center.X - p.X); newAngle = Math.Atan(newAngle); newAngle = 540.0 - arcStart + newAngle*180/Math.PI; }
			break;
			case ContentAlignment.MiddleRight:
			// For side gaps X and Y swap roles and the arctangent is subtracted. With MiddleRight
			// (45), straight above gives 225, straight below gives 45, and straight left gives
			// 135.
			if(p.Y<=center.Y) { newAngle = (center.X - p.X) / (double)(center.Y - p.Y); newAngle = Math.Atan(newAngle); newAngle = 180.0 + arcStart - newAngle*180.0/Math.PI; }
			else if(p.Y>center.Y) { newAngle = (p.X - center.X) / (double)(p.Y - center.Y); newAngle = Math.Atan(newAngle); newAngle = arcStart - newAngle*180/Math.PI; }
			break;    
			case ContentAlignment.MiddleLeft:
			// With MiddleLeft (225), straight below gives 225, straight right 135 through the
			// infinite slope, and straight above 45.
			if(p.Y>=center.Y) { newAngle = (p.X - center.X) / (double)(p.Y - center.Y); newAngle = Math.Atan(newAngle); newAngle = arcStart - newAngle*180/Math.PI; }
			else if(p.Y<center.Y) { newAngle = (center.X - p.X) / (double)(center.Y - p.Y); newAngle = Math.Atan(newAngle); newAngle = arcStart - 180.0 - newAngle*180/Math.PI; }
			break;           
			}

		// The local startAngle holds a knob value here, not an angle: the 270 degrees are scaled
		// back onto Minimum..Maximum.
		double startAngle = 0;
		if(scaleLog)
			{
			// The logarithmic branch uses LogValue, the inverse of LogAngle, so a click at a given
			// angle returns the value that CalculateArcAngle would draw there.
			startAngle = valueMin + LogValue(newAngle, valueRange, 270);
			}
		else 
			{
			// Linear example: range -100..100 and newAngle 225 give -100 + 225 * 200 / 270 =
			// 66.67.
			startAngle = valueMin + (newAngle * valueRange / 270);
			}

		// For corner gaps the arctangent wraps around inside the gap. Points in the gap quadrant
		// whose X lies within half the center's X coordinate of the center are therefore forced to
		// the end value on that side.
		switch (orientation)
			{
			case ContentAlignment.BottomRight:
			if (p.X > center.X && p.X < center.X + center.X / 2 && p.Y > center.Y) { startAngle = valueMin; }
			break;
			case ContentAlignment.BottomLeft:
			if (p.X < center.X && p.X > center.X - center.X / 2 && p.Y > center.Y) { startAngle = valueMax; }
			break;
			case ContentAlignment.TopRight:
			if(p.X > center.X && p.X < center.X + center.X/2 && p.Y < center.Y) { startAngle = valueMax; }
			break;
			case ContentAlignment.TopLeft:	
			if (p.X < center.X && p.X > center.X - center.X / 2 && p.Y < center.Y) { startAngle = valueMin; }
			break;
			}

		// Results outside the sweep, such as points below the center in the bottom-gap cases,
		// clamp to Minimum or Maximum.
		if ( startAngle > valueMax) 
			{
			startAngle = valueMax;
			} 
		else if ( startAngle < valueMin) 
			{
			startAngle = valueMin;
			}

		// During a drag, a jump larger than a quarter of the range is ignored and the current
		// value kept, so crossing the open gap does not flip the knob between its ends. Example:
		// range 200, current 90, pointer reading -100: the difference of 190 exceeds 50, so 90 is
		// returned.
		if(checkJump && Math.Abs(knobValue - startAngle) > valueRange / 4)
			{
			return knobValue;
			}
		return startAngle;
		}

	/// <summary>
	/// Returns the point at a value's position on the dial, xOffset pixels in from the control
	/// edge; callers pass different offsets to place marks, text and the hand at different radii.
	/// The relative angle plus arcStart is converted to radians and projected with cos and sin
	/// around center. Example: BottomCenter at Minimum is 135 degrees, so a 42-pixel control with
	/// offset 5 puts the point 16 pixels down-left of the center.
	/// </summary>
	private PointF CalculatePointFromArcAngle(double value, float xOffset)
		{
		double angle = CalculateArcAngle(value, 0);
		angle = (angle + arcStart) * Math.PI / 180;
		return new PointF(0f, 0f) { X = (float)(Math.Cos(angle) * (this.Width / 2f - xOffset) + center.X), Y = (float)(Math.Sin(angle) * (this.Height / 2f - xOffset) + center.Y) };
		
		}

	/// <summary>
	/// Maps a value onto 0..270 degrees above Minimum and adds xOffset, which callers pass either
	/// as arcStart for an absolute angle or as 0 for a relative one. The logarithmic form goes
	/// through LogAngle and is clamped to 0..270 there; the linear form is plain proportion without
	/// clamping.
	/// </summary>
	private float CalculateArcAngle(double value, float xOffset)
		{
		if(scaleLog)
			{
            return LogAngle( value - valueMin, valueRange, 270) + xOffset;
			}
		
		return (float)(270*((value-valueMin) / valueRange)+xOffset);
		}

	// show tooltip text
	private void DisplayTooltip()
		{
		// Rewrites the tooltip text in the selected format. With None nothing is set, and the
		// ShowToolTip setter has already deactivated the tooltip in that case.
		switch(showToolTip)
			{
			case ShowToolTipStyle.ShowValue:
			ToolTipRotaryKnob.SetToolTip(this,this.Value.ToString("#0.0"));
			break;
			case ShowToolTipStyle.ShowValueDB:
			// ShowValueDB goes through the ValueDB conversion, so the text depends on IsDBValue
			// and ZeroDBValue.
			ToolTipRotaryKnob.SetToolTip(this,this.ValueDB.ToString("#0.0dB"));
			break;
            case ShowToolTipStyle.ShowValueFloat:
                ToolTipRotaryKnob.SetToolTip(this, this.ValueFloat.ToString("#0.0000"));
                break;
            case ShowToolTipStyle.ShowTextValue:
			ToolTipRotaryKnob.SetToolTip(this,this.KnobText);
			break;
			}
				
		}

	/// <summary>
	/// Draws the 270-degree track and then the colored part chosen by ShowArc. All arcs use the
	/// absolute angles cached by InitDrawObject, with each sweep computed as a difference of those
	/// angles.
	/// </summary>
	private void DrawArcAndLog(System.Drawing.Graphics g)
		{ 
		//----------- draw focus arc				
		if (this.Focused && (showFocus == FocusStyle.ArcOnly || showFocus == FocusStyle.ArcAndCorners))
			{
			// With ArcOnly or ArcAndCorners focus, the full track takes ColorFocus instead of
			// ArcColorDefault; the colored segments are drawn over it.
			g.DrawArc(GDICache.Instance.GetColorPen(colorFocus, arcWidth), arcRectangle, arcStart, 270.0f);
			}
		// draw the default (maximal) arc
		else
			{
			g.DrawArc(GDICache.Instance.GetColorPen(arcColorDefault, arcWidth), arcRectangle, arcStart, 270.0f);
			}

		// draw normal knob arc (filled or with two colors)
		switch (showArc)
			{
			case ArcStyle.None:	

				break;
			case ArcStyle.ZeroToValue: // Fill positive range with color positive and negative with color negative.

					// ZeroToValue colors only the stretch between ZeroValue and the value, and
					// nothing when they are equal. Example: range -100..100, zero 0, value 50 give
					// zeroAngle 270 and startAngle 337.5, so a 67.5-degree positive arc.
					if ( knobValue < zeroValue ) 
						{
						g.DrawArc(GDICache.Instance.GetColorPen(arcColorNegative, arcWidth), arcRectangle, startAngle, zeroAngle - startAngle);
						}
					else if ( knobValue > zeroValue ) 
						{
						g.DrawArc(GDICache.Instance.GetColorPen(arcColorPositive, arcWidth), arcRectangle, zeroAngle, startAngle - zeroAngle);
						}
				break;
			case ArcStyle.MinimumToValue: // Fill from the minimum with the negative color, above the zero value with the positive color.
					if ( knobValue < zeroValue ) 
						{
						// MinimumToValue fills from the start of the sweep. Below zero it draws
						// the negative color up to the value; otherwise it draws negative up to
						// zero and positive from zero to the value.
						g.DrawArc(GDICache.Instance.GetColorPen(arcColorNegative, arcWidth), arcRectangle, arcStart, startAngle - arcStart);
						}
					else if ( knobValue >= zeroValue )
						{
						g.DrawArc(GDICache.Instance.GetColorPen(arcColorNegative, arcWidth), arcRectangle, arcStart, zeroAngle - arcStart);
						g.DrawArc(GDICache.Instance.GetColorPen(arcColorPositive, arcWidth), arcRectangle, zeroAngle, startAngle - zeroAngle); // fill parts positive        
						}
				break;      
			case ArcStyle.ValueToMaximum:  // Fill up to the maximum with the positive color.
					// ValueToMaximum fills from the value to the end of the sweep at arcStart +
					// 270, splitting at ZeroValue in the same way.
					if ( knobValue < zeroValue )
						{
						g.DrawArc(GDICache.Instance.GetColorPen(arcColorNegative, arcWidth), arcRectangle, startAngle, zeroAngle - startAngle);
						g.DrawArc(GDICache.Instance.GetColorPen(arcColorPositive, arcWidth), arcRectangle, zeroAngle, arcStart + 270f - zeroAngle);
						}
					else if ( knobValue >= zeroValue ) 
						{
						g.DrawArc(GDICache.Instance.GetColorPen(arcColorPositive, arcWidth), arcRectangle, startAngle, arcStart+270f - startAngle);
						}
				break;        
			case ArcStyle.MinimumToMaximum:  // Fill the whole range with the negative and the positive color.
					// Fills from the start to the value or to zero in the negative color, and from
					// zero or the value to the end in the positive color. The stretch between the
					// value and zero keeps the track color.
					if ( knobValue < zeroValue ) 
						{
						g.DrawArc(GDICache.Instance.GetColorPen(arcColorNegative, arcWidth), arcRectangle, arcStart, startAngle - arcStart);
						g.DrawArc(GDICache.Instance.GetColorPen(arcColorPositive, arcWidth), arcRectangle, zeroAngle, arcStart + 270f - zeroAngle);
						} 
					else if ( knobValue >= zeroValue ) 
						{
						g.DrawArc(GDICache.Instance.GetColorPen(arcColorNegative, arcWidth), arcRectangle, arcStart, zeroAngle - arcStart);
						g.DrawArc(GDICache.Instance.GetColorPen(arcColorPositive, arcWidth), arcRectangle, startAngle, arcStart + 270f - startAngle);
						}
				break;
			case ArcStyle.ValueWeighted:
					if ( knobValue < zeroValue ) 
						{
						// Percent is the fraction of the way from ZeroValue toward the end on the
						// value's side. Example: zero 0, minimum -100 and value -25 give 0.25.
						float Percent = (float)(zeroValue - knobValue) / (float)(zeroValue - valueMin);
						float fill = (zeroAngle - arcStart) * Percent;
						float unfill = (arcStart + 270f - zeroAngle) * (1.0f-Percent);

						// fill parts
						g.DrawArc(GDICache.Instance.GetColorPen(arcColorNegative, arcWidth), arcRectangle, zeroAngle-fill, fill + unfill);
						}
					else if ( knobValue > zeroValue ) 
						{
						// fill parts
						float Percent = (float)(knobValue - zeroValue) / (float)(valueMax - zeroValue) ;
						float fill = (arcStart+270f - zeroAngle) * Percent;
						float unfill = (zeroAngle - arcStart) * (1.0f - Percent);
						g.DrawArc(GDICache.Instance.GetColorPen(arcColorPositive, arcWidth), arcRectangle, startAngle - unfill - fill, unfill + fill);
					}
				break;                       
			}
		}
	/// <summary>
	/// Draws the focus markers as two short lines at each of the four corners. The line length is
	/// 15 percent of the width clamped to 3..20 pixels, so a 42-pixel knob gets 6.3-pixel corners.
	/// </summary>
	private void DrawLogHand(System.Drawing.Graphics g)
		{
		float w = this.Width * 0.15f;
		if ( w < 3) { w = 3; }
		else if (w > 20) { w = 20; }

        // The pen comes from GDICache.Instance and is used only while GDICache.SyncRoot is held.
        lock (GDICache.SyncRoot)
        {
            Pen p = GDICache.Instance.GetColorPen(colorFocus, 2);
            g.DrawLine(p, 0, 0, 0, w);
            g.DrawLine(p, 0, 0, w, 0);
            g.DrawLine(p, this.Width - w, 0, this.Width, 0);
            g.DrawLine(p, this.Width, 0, this.Width, w);
            g.DrawLine(p, this.Width, this.Height - w, this.Width, this.Height);
            g.DrawLine(p, this.Width - w, this.Height, this.Width, this.Height);
            g.DrawLine(p, 0, this.Height, w, this.Height);
            g.DrawLine(p, 0, this.Height - w, 0, this.Height);
        }
		}

	/// <summary>
	/// Places KnobText in the open gap of the arc, anchored according to Orientation. It reuses the
	/// sFormat field and changes its alignment on every call.
	/// </summary>
	private void DrawText(System.Drawing.Graphics g)
		{ 
		// Returns without drawing when Font is null.
		if(Font == null) { return; }
		switch (orientation)
			{
			case ContentAlignment.BottomCenter:
			sFormat.Alignment = StringAlignment.Center;
			sFormat.LineAlignment = StringAlignment.Far;
			// Bottom-centered gap: the text is centered horizontally under the knob, with its
			// bottom edge one pixel above the control's lower edge.
			g.DrawString(this.knobText, this.Font, GDICache.Instance.GetSolidBrush(this.ForeColor), center.X, (float)this.Height - 1, sFormat);
			break;
			case ContentAlignment.BottomRight:
			sFormat.Alignment = StringAlignment.Far;
			sFormat.LineAlignment = StringAlignment.Center;
			// Corner gaps align the text to the side edge at the midpoint between the center and
			// the bottom or top edge. For a 42-pixel control with a center Y of 20.75, that is
			// about 31.4.
			g.DrawString(this.knobText, this.Font, GDICache.Instance.GetSolidBrush(this.ForeColor), this.Width - 1, center.Y + (this.Height - center.Y) / 2, sFormat);
			break;
			case ContentAlignment.BottomLeft:				
			sFormat.Alignment = StringAlignment.Near;
			sFormat.LineAlignment = StringAlignment.Center;
			g.DrawString(this.knobText, this.Font, GDICache.Instance.GetSolidBrush(this.ForeColor), 0,  center.Y + (this.Height - center.Y) / 2, sFormat);		
			break;
			case ContentAlignment.MiddleRight:
			sFormat.Alignment = StringAlignment.Far;
			sFormat.LineAlignment = StringAlignment.Center;
			g.DrawString(this.knobText, this.Font, GDICache.Instance.GetSolidBrush(this.ForeColor), this.Width-1, center.Y, sFormat);
			break;			
			case ContentAlignment.TopRight:
			sFormat.Alignment = StringAlignment.Far;
			sFormat.LineAlignment = StringAlignment.Center;
			g.DrawString(this.knobText, this.Font, GDICache.Instance.GetSolidBrush(this.ForeColor), this.Width-1, center.Y-(this.Height-center.Y)/2, sFormat);		
			break;
			case ContentAlignment.TopCenter:
			sFormat.Alignment = StringAlignment.Center;
			sFormat.LineAlignment = StringAlignment.Near;
			g.DrawString(this.knobText, this.Font, GDICache.Instance.GetSolidBrush(this.ForeColor), center.X, 0, sFormat);		
			break;
			case ContentAlignment.TopLeft:
			sFormat.Alignment = StringAlignment.Near;
			sFormat.LineAlignment = StringAlignment.Center;
			g.DrawString(this.knobText, this.Font, GDICache.Instance.GetSolidBrush(this.ForeColor), 0, center.Y-(this.Height-center.Y)/2, sFormat);		
			break;
			case ContentAlignment.MiddleLeft:
			sFormat.Alignment = StringAlignment.Near;
			sFormat.LineAlignment = StringAlignment.Center;
			g.DrawString(this.knobText, this.Font, GDICache.Instance.GetSolidBrush(this.ForeColor), 0, center.Y, sFormat);		
			break;
			default:
			sFormat.Alignment = StringAlignment.Center;
			sFormat.LineAlignment = StringAlignment.Far;
			g.DrawString(this.knobText, this.Font, GDICache.Instance.GetSolidBrush(this.ForeColor), center.X, (float)this.Height - 1, sFormat);
			break;

			}
		}
	/// <summary>
	/// Draws each LevelText label at its value's dial position, skipping entries outside
	/// Minimum..Maximum or with empty text. With UseMarkerColor every label uses ColorMarker.
	/// Otherwise a label whose Level exactly equals the current value takes the negative or
	/// positive arc color, and all others use ArcColorDefault.
	/// </summary>
	private void DrawLevelText(System.Drawing.Graphics g)
		{
		if (levelText != null && levelText.Length > 0)
			{
			foreach (LevelTextEntry lvl in levelText)
				{
				if (lvl.Level >= valueMin && lvl.Level <= valueMax && lvl.Text != null && lvl.Text.Length > 0)
					{
			        lock (GDICache.SyncRoot)
			        {
			            sFormat.Alignment = StringAlignment.Center;
			            sFormat.LineAlignment = StringAlignment.Center;
			            // Labels sit half of ArcOffset plus half of KnobOffset in from the edge;
			            // sFormat is changed and used while the GDICache lock is held.
			            PointF p = CalculatePointFromArcAngle(lvl.Level, arcOffset / 2f + knobOffset / 2f);
			            if (showLevelText == ShowLevelTextStyle.UseMarkerColor)
			            {
			                g.DrawString(lvl.Text, FontLevelText, GDICache.Instance.GetSolidBrush(levelTextColor), p, sFormat);
			            }
			            else if (knobValue == lvl.Level && knobValue < zeroValue)
			            {
			                g.DrawString(lvl.Text, FontLevelText, GDICache.Instance.GetSolidBrush(arcColorNegative), p, sFormat);
			            }
			            else if (knobValue == lvl.Level && knobValue > zeroValue)
			            {
			                g.DrawString(lvl.Text, FontLevelText, GDICache.Instance.GetSolidBrush(arcColorPositive), p, sFormat);
			            }
			            else
			            {
			                g.DrawString(lvl.Text, FontLevelText, GDICache.Instance.GetSolidBrush(arcColorDefault), p, sFormat);
			            }
			        }
					}
				}
			}
		}

	// round up the next value according to marking level values
	private double MarkerValuesMinUp(double val)
		{		
		// Snaps a value to the nearest LevelText level by comparing it with the midpoints between
		// neighbouring levels, which requires ascending levels. Example with the default levels:
		// -60 is not below -87.5 or -62.5 but is below -37.5, so it snaps to -50. Values past the
		// last midpoint return the last level. Outside marker mode, or with fewer than two levels,
		// the value comes back unchanged.
		double tmp = val;
		if (allowMarkerValuesOnly && levelText != null && levelText.Length > 1) 
			{
			double nextValueForZero = levelText[0].Level + (levelText[1].Level - levelText[0].Level) / 2;
			for(int i = 1; i < levelText.Length; i++) 
				{ 
				if(val < nextValueForZero) 
					{
					tmp = levelText[i-1].Level;
					break;
					}
				if(i + 1 < levelText.Length)
					{
					nextValueForZero = levelText[i].Level + (levelText[i + 1].Level - levelText[i].Level) / 2;
					}
				else
					{
					tmp = levelText[i].Level;
					break;
					}
				}
			}
		return tmp;
		}
	 
	/// <summary>
	/// Returns the level after the one exactly equal to val. If val matches no level, or matches
	/// the last one, val comes back unchanged, so this cannot step from a value lying between
	/// levels.
	/// </summary>
	private double GetNextMarkerValue(double val)
		{
		double tmp = val;
		if (levelText != null && levelText.Length > 1)
			{
			for (int i = 0; i < levelText.Length; i++)
				{
				if (val == levelText[i].Level && i + 1 < levelText.Length)
					{
					tmp = levelText[i+1].Level;
					break;
					}
				}
			}
		return tmp;
		}

	/// <summary>
	/// Scans from the end and returns the level before an exact match. The loop stops at index 1,
	/// so a match on the first level, or no match at all, returns val unchanged.
	/// </summary>
	private double GetPreviousMarkerValue(double val)
		{
		double tmp = val;
		if (levelText != null && levelText.Length > 1)
			{
			for (int i = levelText.Length - 1; i > 0; i--)
				{
				if (val == levelText[i].Level && i - 1 >= 0)
					{
					tmp = levelText[i-1].Level;
					break;
					}
				}
			}
		return tmp;
		}

	/// <summary>
	/// Draws a radial tick MarkerSize.Width thick for every level inside Minimum..Maximum. With
	/// outer true, the tick ends at the inner edge of the arc band and reaches MarkerSize.Height
	/// outward over it. Otherwise it starts inside the band plus KnobOffset and reaches
	/// MarkerSize.Height toward the center.
	/// </summary>
	private void DrawLevelMarks(System.Drawing.Graphics g,bool outer)
		{
		if (levelText != null && levelText.Length > 0)
			{
			foreach (LevelTextEntry lvl in levelText)
				{
				if( lvl.Level >= valueMin && lvl.Level <= valueMax )
					{
					PointF tmp1, tmp2;
					if (outer)
						{
						tmp1 = CalculatePointFromArcAngle(lvl.Level, (float)arcWidth - (float)sizeMarkerLevel.Height + focusOffset + arcOffset);
						tmp2 = CalculatePointFromArcAngle(lvl.Level, arcWidth + focusOffset + arcOffset);
						g.DrawLine(GDICache.Instance.GetColorPen(levelTextColor, (float)sizeMarkerLevel.Width), tmp1, tmp2);
						}
					else
						{
						tmp1 = CalculatePointFromArcAngle(lvl.Level, (float)arcWidth + (float)KnobOffset + focusOffset + arcOffset);
						tmp2 = CalculatePointFromArcAngle(lvl.Level, (float)(arcWidth + sizeMarkerLevel.Height) + (float)KnobOffset + focusOffset + arcOffset);
						g.DrawLine(GDICache.Instance.GetColorPen(levelTextColor, (float)sizeMarkerLevel.Width), tmp1, tmp2);
						}
					}
				}
			}
		}

	/// <summary>
	/// Draws the pointer as a radial line of LineSize.Height beginning just inside the arc band and
	/// KnobOffset. Its color shows whether the value lies below, above or exactly on ZeroValue.
	/// </summary>
	private void DrawHand(System.Drawing.Graphics g)
		{
		PointF p1 = CalculatePointFromArcAngle(knobValue, (float)arcWidth + (float)arcOffset + (float)sizeLine.Width / 2f + focusOffset + (float)KnobOffset);
        PointF p2 = CalculatePointFromArcAngle(knobValue, (float)arcWidth + (float)arcOffset + (float)sizeLine.Width / 2f + focusOffset + (float)sizeLine.Height + (float)KnobOffset);
		
		if ( knobValue < zeroValue) 
			{
			g.DrawLine(GDICache.Instance.GetColorPen(lineColorNegative, (float)sizeLine.Width, LineCap.Triangle, LineCap.Flat), p1, p2);	
			}
		else if ( knobValue > zeroValue) 
			{
			g.DrawLine(GDICache.Instance.GetColorPen(lineColorPositive, (float)sizeLine.Width, LineCap.Triangle, LineCap.Flat), p1, p2);				
			}
		else 
			{
			g.DrawLine(GDICache.Instance.GetColorPen(lineColorZero, (float)sizeLine.Width, LineCap.Triangle, LineCap.Flat), p1, p2);
			}		
		}

	#endregion

	#region moves the knob smoothly

	// moves the knob smoothly
	/// <summary>
	/// This method performans a smooth motion to a custom value, or the start value when no value is defined.
	/// </summary>
	/// <param name="newValue">New Target Value.</param>
	/// <param name="firePositinChanged">If true, callt it onslipositionchanged event.</param>
	public void SmoothMove(double newValue, bool firePositinChanged)
		{
		// in case of error (out of value range)
		if (newValue < valueMin || newValue > valueMax || newValue == knobValue) 
			{ 
			// Targets outside Minimum..Maximum, or equal to the current value, start nothing.
			return; 
			}
		
		// check running thread
		if (this.IsKnobSliding)
			{
			// A running slide is cancelled first, and the wait for it happens on a thread-pool
			// task. The worker's completion handler, which clears workerIsBeingActiv, runs on the
			// UI thread, so waiting there would never end. The new slide then starts back on the
			// UI thread through BeginInvoke.
			CancelRunWorkerAsync();
            Task.Run(() =>
            {
                WaitForCompleteAreBeingStopped();
                this.BeginInvoke((MethodInvoker)(() => SmoothMoveThreadStarter(newValue, firePositinChanged)));
            });
			}
		else
			{
			// With no slide running, the worker starts from the calling thread. BackgroundWorker
			// delivers progress and completion through that thread's synchronization context, so
			// callers on the UI thread receive them there.
			SmoothMoveThreadStarter(newValue, firePositinChanged);
			}
		}

	// stops the smoothmove thread
	/// <summary>
	/// This method stops the smoothmove thread.
	/// </summary>
	public void StopSmoothMove()
		{
		// stop thread if it runs
		if (this.IsKnobSliding == true)
			{
            // Only requests cancellation; the worker notices at its next step. Off the UI thread
            // the call then blocks until the completion handler clears workerIsBeingActiv. On the
            // UI thread it returns at once, because blocking there would keep that handler from
            // running.
            CancelRunWorkerAsync(); //Requests cancellation of a pending background operation.
            if (this.InvokeRequired)
            {
                WaitForCompleteAreBeingStopped();
            }
			}
		}
	
	// used for logarithmic calculations
	internal static double ToDecibels(double v, double maxValue)
		{
		// Computes 20 * log10 of the ratio. A zero ratio gives negative infinity, reported as the
		// -999 sentinel that FromDecibels maps back to 0. Example: v 50 with maxValue 100 gives
		// about -6.02.
		double tmp = 20*Math.Log10(v/maxValue);
		if(double.IsNegativeInfinity(tmp)) { return -999; }
		else { return tmp; }
		}

	// used for logarithmic calculations
	internal static double FromDecibels(double val, double maxValue)
		{
		// Inverse of ToDecibels, with -999 treated as silence. Example: -6 dB with maxValue 100
		// gives about 50.1.
		if (val == -999) { return 0.0; }
		else { return maxValue*Math.Pow(10, (val/20)); }
		}

	// used for logarithmic calculations
	internal static float LogAngle(double inp, double maxInput, double totalAngle)
		{	
		// Maps input 0..maxInput onto 0..totalAngle as log10(10 * inp / maxInput + 1), clamped at
		// both ends. Input 0 gives 0, and input 0.9 * maxInput gives log10(10) = 1, the full
		// angle, so every input from 90 percent of the range upward lands at the end of the sweep.
		double tmp = Math.Log10(inp/((maxInput) / 10.0)+1.0)*totalAngle;	
		if ( tmp > totalAngle ) { tmp = totalAngle; }
		else if ( tmp < 0 ) { tmp = 0; }
		
		return (float)tmp;
		}

	// used for logarithmic calculations
	internal static double LogValue(double angle,double maxInput,double totalAngle)
		{	
		// Inverse of LogAngle before clamping: (10^(angle / totalAngle) - 1) * maxInput / 10,
		// clamped to 0..maxInput. Example with maxInput 100: angle 135 of 270 gives (3.162 - 1) *
		// 10 = 21.6, and 270 gives 90.
		double inp = (Math.Pow(10.0,angle/totalAngle)-1.0)*((maxInput)/10.0);	
		if ( inp > ( maxInput ) ) { inp = maxInput; }
		else if ( inp < 0 ) { inp = 0; }
		
		return inp;
		}

	// thread starter, starts the worker task
	private void SmoothMoveThreadStarter(double newVal, bool firePositinChanged)
		{
        // Starts a slide only when SmoothSpeed is above 0 and the worker is idle; otherwise the
        // call does nothing and the value stays put. The event flag is stored before
        // RunWorkerAsync so the progress and completion handlers read it.
        if (DelayStepsMS > 0 && SmoothMoveWorker.IsBusy == false)
			{
			fireEventIfSlidingToFinalValue = firePositinChanged;
            SmoothMoveWorker.RunWorkerAsync(newVal); //Starts execution of a background operation.
			}
		}

	/// <summary>
	/// Created in InitializeComponent; its DoWork, ProgressChanged and RunWorkerCompleted handlers
	/// below together form one slide.
	/// </summary>
	private BackgroundWorker SmoothMoveWorker;

	// the worker task
	private void SmoothMoveWorker_DoWork(object sender, DoWorkEventArgs e)
		{
		// be active
		workerIsBeingActiv = true;

		// DoWork runs on a thread-pool thread. workerIsBeingActiv, set just above, is cleared only
		// by the completion handler, and that is what WaitForCompleteAreBeingStopped polls.
		BackgroundWorker worker = sender as BackgroundWorker;
		
		// running SmoothMove() procedure, runs async to main thread
		SmoothMove( (double)e.Argument, worker, e);
			
		// The exact target becomes the result, so the completion handler lands on it even though
		// the steps moved in whole degrees.
		e.Result = (double)e.Argument;
		}
	
	// progress changed handler, update the GUI
	private void SmoothMoveWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
		// Runs on the thread that started the worker. Each report goes through the Value setter,
		// which clamps, repaints and raises ValueChanged.
		this.Value = (double)e.UserState;

		if ( fireEventIfSlidingToFinalValue )
			{
			OnRotrayKnobPositionChanged(new RotaryKnobValueEventArgs(knobValue));
			}
		}
	
	// completion, handle errors
	private void SmoothMoveWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
		// A cancelled or failed slide keeps the last stepped value; only a finished one is set to
		// the exact target. Both flags are reset in every case, which ends the loop in
		// WaitForCompleteAreBeingStopped.
		if (e.Error == null && e.Cancelled == false)
			{
			this.Value = (double)e.Result;

			if ( fireEventIfSlidingToFinalValue )
				{
				OnRotrayKnobPositionChanged(new RotaryKnobValueEventArgs(knobValue));
				}
			}
		workerIsBeingActiv = false;
		fireEventIfSlidingToFinalValue = false;
		}

	// worker task, can run async
	private void SmoothMove(double newValue, BackgroundWorker sender, DoWorkEventArgs e)
		{ 
		// from to
		double target = (double)newValue;

		// StartPos holds the target's relative angle and EndPos the current one; EndPos is then
		// walked one degree per step.
		float StartPos = CalculateArcAngle((double)newValue, 0);
		float EndPos = CalculateArcAngle(knobValue, 0);
		
		// calulate step currect knob value
		int stepPixels = (int)(EndPos - StartPos);
		// Example: range -100..100 linear, current -100 at angle 0, target 0 at angle 135.
		// stepPixels = (int)(0 - 135) = -135, so additor is +1 and the inclusive loop reports 136
		// steps. At SmoothSpeed 10 that takes roughly 1.4 seconds before the completion handler
		// sets exactly 0.
		float additor = 1.0f;
		// step direction?
		if (stepPixels > 0)
			{
			additor = -1.0f;
			}
		else
			{
			additor = 1.0f;
			}
		// calculate abs. steps
		stepPixels = Math.Abs(stepPixels); // 270 max ...
		
		// step ...
		for (int i = 0; i <= stepPixels; i++)
			{
			// Cancellation is checked before every step, so CancelAsync stops the slide within one
			// step delay.
			if ((sender.CancellationPending == true))
				{
				e.Cancel = true;
				return;
				}
			else
				{
				// making one pixel progress
				EndPos += additor;
				
				// calculate progress	
				if(scaleLog)	
					{
                    // Each angle is turned back into a value as in CalculateValueFromMousePoint,
                    // and ReportProgress passes it as UserState.
                    target = valueMin + LogValue(EndPos, valueRange, 270);					
					}
				else
					{
					target = valueMin + EndPos  * valueRange / 270;
					}
				sender.ReportProgress(i, target);
				
				// do smoothness ...
				System.Threading.Thread.Sleep(DelayStepsMS);
				}
			}
		}

	// cancel the running worker
	private void CancelRunWorkerAsync()
		{
		// Only sets the pending flag that the stepping loop polls.
		SmoothMoveWorker.CancelAsync();
		}

	// recheck running or waiting threads
	private bool GetWorkerControlIsBusy()
		{
		// False before InitializeComponent has created the worker.
		return SmoothMoveWorker != null && SmoothMoveWorker.IsBusy;
		}

	/// <summary>
	/// Gets if the knob is currently moving smoothly.
	/// </summary>
	[Browsable(false)]
	public bool IsKnobSliding
		{
		get
			{
			return GetWorkerControlIsBusy();
			}
		}

	// wait until the worker task has finished
	private void WaitForCompleteAreBeingStopped()
		{
		// Polls every millisecond until the completion handler clears the flag. It must not run on
		// the UI thread, where that handler executes.
		while(workerIsBeingActiv) 
			{ 
			System.Threading.Thread.Sleep(1); 
			}
		}
	
	#endregion

	#region Events
	public delegate void RotaryKnobValueEventHandler(object sender, RotaryKnobValueEventArgs e);

	/// <summary>
	/// EventArgs to be used with Knob events.
	/// </summary>
	public class RotaryKnobValueEventArgs : EventArgs
		{
		private readonly double m_Value;
		/// <summary>
		/// Constructor for the class
		/// </summary>
		/// <param name="value">Value to return via the event</param>
		public RotaryKnobValueEventArgs(double value)
			{ m_Value = value;}

		/// <summary>
		/// Returns the Value as an double type
		/// </summary>
		public double Value
			{
			get { return m_Value; }
			}

		/// <summary>
		/// Returns a String representation of the Value
		/// </summary>
		/// <returns></returns>
		public override string ToString()
			{return String.Format("{0}",m_Value);}
		}

	public delegate void RotaryKnobPositionEventHandler(object sender, RotaryKnobValueEventArgs e);
		
	#endregion

	#region enums

	/// <summary>
	/// Gets or Sets the focus style markers look like.
	/// </summary>
	public enum FocusStyle : int
		{
		/// <summary>Do not use the focus markers when the focus is on the knob.</summary>
		None=0,
		/// <summary>Draw the 270 arc in the color ColorFocus.</summary>
		ArcOnly = 1,
		/// <summary>Draw markers at the four corners of the control.</summary>
		CornersOnly = 2,
		/// <summary>Sue both the focus markers are used, the corners are drawn underneath of the arc.</summary>
		ArcAndCorners = 3
		}

	/// <summary>
	/// Gets or Sets how the arch (used to display the selected value) is drawn
	/// </summary>
	public enum ArcStyle : int
		{
		/// <summary>The Arc will not be drawn.</summary>
		None=0,
		/// <summary>Fill the area from the ZeroValue to the minimum or maximum knob value with the color ArcColorPositive.</summary>
		ZeroToValue=1,
		/// <summary>Fill the area from the minimum knob value to current knob value with the color ArcColorPositive.</summary>
		MinimumToValue=2,
		/// <summary>Fill the area from the current knob value to the maximum (top) knob value position with the color ArcColorPositive.</summary>
		ValueToMaximum=3,
		/// <summary>Fill the area from the minimum knob value to maximum (top) knob value position with the color ArcColorPositive.</summary>
		MinimumToMaximum=4,
		/// <summary>Fill the area from the minimum knob value to current knob value with the color ArcColorPositive and from current knob value to maximum (top) knob value position with the color ArcColorNegative.</summary>		
		ValueWeighted=5
		}

	/// <summary>
	/// Gets or Sets if and where the level marker lines should be drawn.
	/// </summary>
	public enum ShowMarkerStyle : int
		{
		/// <summary>Do not display level marks.</summary>
		None=0,
		/// <summary>Display level marks around the outer knob (bender inside the knob).</summary>
		OuterBehind=1,
		/// <summary>Display level marks around the outer knob (above on the knob).</summary>
		OuterAbove=2,
		/// <summary>Display level marks around the inner knob (bender outside the knob).</summary>
		InnerBehind=3,
		/// <summary>Display level marks around the indec knob (above on the knob).</summary>
		InnerAbove=4,
		/// <summary>Display level marks around inner and outer knob. Draw the marker inside the knob.</summary>
		BothBehind=5,
		/// <summary>Display level marks around inner and outer knob. Draw the marker above the knob.</summary>
		BothAbove=6
		}
	
	/// <summary>
	/// Gets or Sets if and how the level marker text should be drawn.
	/// </summary>
	public enum ShowLevelTextStyle : int
		{
		/// <summary>Do not display level values.</summary>
		None=0,
		/// <summary>Use the MarkerColor as text color.</summary>
		UseMarkerColor=1,
		/// <summary>Use the Arc "ColorNegative" and "ColorPosiitive" rules as text color for level marks.</summary>
		UseArcColors=2
		}

	/// <summary>
	/// Gets or Sets if a tool tip window should be shown when changing the value.
	/// </summary>
	public enum ShowToolTipStyle : int
		{		
		/// <summary>Do not display an tool tip window.</summary>
		None=0,
		/// <summary>Display the Value property in the tool tip window as a string.</summary>
		ShowValue=1,
		/// <summary>Display an ValueDB property in the tool tip window as a string.</summary>
		ShowValueDB=2,
        /// <summary>Display an ValueFloat property in the tool tip window as a string.</summary>
        ShowValueFloat=3,
        /// <summary>Display the KnobText property in the tool tip window as a string.</summary>
        ShowTextValue=4
		}

	/// <summary>
	/// Gets or Sets a predefined layout style for the RotaryKnob.
	/// </summary>
	public enum LayoutPresets : int
		{
		/// <summary>No layout.</summary>
		Custom=0, 
		/// <summary>Default (linear) volume level knob.</summary>
		VolumeLinear=1,
		/// <summary>Current (logarithmic) volume level knob.</summary>
		VolumeDB=2,
		/// <summary>Control selector (used to de/select an operation mode).</summary>
		Selector=3,
		/// <summary>Compact dB knob with a two-colored arc.</summary>
		cylero=4
		}

	#endregion

	#region Properties

	#region Behaviour

	/// <summary>
	/// Pause in milliseconds between one-degree slide steps; 0 makes SmoothMoveThreadStarter start
	/// nothing.
	/// </summary>
	private int DelayStepsMS = 10;

	[DefaultValue(10)]
	[Browsable(true), Category("Behavior")]
	[Description("Gets or Sets how fast the rotary knob moves smoothly (1=fast, 50=very slow, 0=disabled). The value actually defines a wait timeout in milliseconds.")]
	public int SmoothSpeed
		{
		get
			{
			return DelayStepsMS;
			}
		set
			{
			// Clamped to 0..50; for example, 80 stores 50.
			if (value < 0) { DelayStepsMS = 0; return; }
			else if (value > 50) { DelayStepsMS = 50; return; }
			else if (value != DelayStepsMS) { DelayStepsMS = value; }
			}

		}

	private bool allowMarkerValuesOnly = false;

	[DefaultValue(false)]
	[Browsable(true), Category("Behavior")]
	[Description("Gets or Sets if only those values are allowed which are defined in the LevelText array.")]
	public bool AllowMarkerValuesOnly
		{
		get
			{
			return allowMarkerValuesOnly;
			}
		set
			{
			// only change if needed
			if (value != allowMarkerValuesOnly)
				{
				// Marker mode needs at least two levels because snapping compares midpoints
				// between neighbours; with fewer, the request leaves it off.
				if(value == true)
					{
					// at least 2 marker values are required
					if(levelText == null || levelText.Length < 2) { allowMarkerValuesOnly = false; }
					else { allowMarkerValuesOnly = value; }
					}
				else { allowMarkerValuesOnly = value; }
					
				// snap the current value to the marker values
				inProperties = true;
				// Re-snaps the current value with inProperties set, so this adjustment raises no
				// ValueChanged.
				this.Value = MarkerValuesMinUp(knobValue);
				inProperties = false;
				}
			}
		}
	#endregion

	#region Appearance
	
	private ShowMarkerStyle showMarkers = ShowMarkerStyle.None;
	[Browsable(true), Category("Appearance")]
	[DefaultValue(ShowMarkerStyle.None),Description("Gets or Sets if and where the level marker lines should be drawn.")]
	public ShowMarkerStyle ShowMarkers
		{
		get
			{
			return showMarkers;
			}
		set
			{
			showMarkers = value;
			Invalidate();
			}
		}

	private ShowLevelTextStyle showLevelText = ShowLevelTextStyle.None;
	[Browsable(true), Category("Appearance")]
	[DefaultValue(ShowLevelTextStyle.None),Description("Gets or Sets if and how the level marker text should be drawn.")]
	public ShowLevelTextStyle ShowLevelText
		{ 
		get
			{
			return showLevelText;
			}
		set
			{
			showLevelText = value;
			Invalidate();
			}
		}

	private Font fontLevelText = null;
	[Browsable(true), Category("Appearance")]
	[Description("Gets or Sets the font to be used when drawing the marker text.")]
	public Font FontLevelText
		{
		get
			{
            // A null field means marker text follows the control's Font.
            if (fontLevelText == null) { return base.Font; } else return fontLevelText;
			}
		set
			{
			if (value != null)
				{
				// Assigning an equal font returns without repainting.
				if (value.Equals(fontLevelText))
					{
					return;
					}
				fontLevelText = value;
				}
			else
				{
				fontLevelText = null;
				}
			this.Invalidate();
			}
		}

    /// <summary>
    /// Reset and ShouldSerialize follow the designer naming pattern; the font is persisted only
    /// when it differs from the control font.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void ResetFontLevelText() { FontLevelText = null; }
    [EditorBrowsable(EditorBrowsableState.Never)]
    bool ShouldSerializeFontLevelText() { return !FontLevelText.Equals(base.Font); }

	private Size sizeMarkerLevel = new Size(1, 3);
	[DefaultValue(typeof(System.Drawing.Size), "1, 3")]
	[Browsable(true), Category("Appearance")]
	[Description("Gets or Sets the size of the level marker lines.")]
	public Size MarkerSize
		{
		get{ return sizeMarkerLevel; }
		set
			{
			if(value == sizeMarkerLevel) {return; }
			// Negative sizes are ignored.
			if(value.Height < 0 || value.Width < 0) { return; }
			sizeMarkerLevel = value;
			Invalidate();
			}
		}

	/// <summary>
	/// Default levels. ResetLevelText rebuilds the same nine entries and ShouldSerializeLevelText
	/// recognizes them, so all three must change together.
	/// </summary>
	private LevelTextEntry[] levelText = new LevelTextEntry[]
		{
		new LevelTextEntry(-100, "-20dB "),
		new LevelTextEntry(-75, "-10dB "),
		new LevelTextEntry(-50, "-6dB "),
		new LevelTextEntry(-25, "-3dB "),
		new LevelTextEntry(0, "0 "),
		new LevelTextEntry(25, "+3dB "),
		new LevelTextEntry(50, "50 "),
		new LevelTextEntry(75, "+10dB "),
		new LevelTextEntry(100, "100 ")
		};
	[Browsable(true),Category("Appearance")]
	[Description("Gets or Sets the marker level values and text to be drawn.")]
	[Localizable(true)]
	public LevelTextEntry[] LevelText
		{
		get
			{
			return levelText;
			}
		set
			{
			// Null restores the default levels instead of storing null. The array is kept by
			// reference, so later edits to its elements show at the next repaint without going
			// through the setter.
			if (value != null)
				{
				levelText = value;
				}
			else
				{
				ResetLevelText();  // to original value
				}
			Invalidate();
			}
		}

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void ResetLevelText()
    {
        levelText =  new LevelTextEntry[]
		{
		new LevelTextEntry(-100, "-20dB "),
		new LevelTextEntry(-75, "-10dB "),
		new LevelTextEntry(-50, "-6dB "),
		new LevelTextEntry(-25, "-3dB "),
		new LevelTextEntry(0, "0 "),
		new LevelTextEntry(25, "+3dB "),
		new LevelTextEntry(50, "50 "),
		new LevelTextEntry(75, "+10dB "),
		new LevelTextEntry(100, "100 ")
		};
        Invalidate();
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    bool ShouldSerializeLevelText()
    {
        bool retVal = true;
        // Returns false only when the array matches the defaults entry for entry, so the designer
        // writes the array only after it has changed.
        if (   levelText != null
            && levelText.Length == 9
            && levelText[0].Level == -100 && levelText[0].Text == "-20dB "
            && levelText[1].Level == -75 && levelText[1].Text == "-10dB "
            && levelText[2].Level == -50 && levelText[2].Text == "-6dB "
            && levelText[3].Level == -25 && levelText[3].Text == "-3dB "
            && levelText[4].Level == 0 && levelText[4].Text == "0 "
            && levelText[5].Level == 25 && levelText[5].Text == "+3dB "
            && levelText[6].Level == 50 && levelText[6].Text == "50 "
            && levelText[7].Level == 75 && levelText[7].Text == "+10dB "
            && levelText[8].Level == 100 && levelText[8].Text == "100 "
            ) retVal = false;
        return retVal;
    }
    bool scaleLog = false;
	[Description("Gets or Sets if to show the scale in dB (logarithmic, TRUE) or linear (FALSE).")]
	[Browsable(true), Category("Behavior")]
	[DefaultValue(false)]
	public bool ScaleLogarithmic
		{
		get
			{
			return scaleLog;
			}
		set
			{
			// Switching the scale changes every angle, so InitDrawObject must run before the
			// repaint.
			scaleLog = value;
			
			// recalculate the angles
			InitDrawObject();																
			Invalidate();
			}
		}

	ShowToolTipStyle showToolTip = ShowToolTipStyle.None;
	[DefaultValue(ShowToolTipStyle.None),Description("Gets or Sets if a tool tip window should be shown when changing the value.")]
	[Browsable(true), Category("Behavior")]
	public ShowToolTipStyle ShowToolTip
		{		
		get
			{
			return showToolTip;
			}
		set
			{
			showToolTip = value;
			
			// the tooltip is only active if a style is set
			ToolTipRotaryKnob.Active = (showToolTip != ShowToolTipStyle.None);

			// Refreshes the text at once in the newly selected format.
			DisplayTooltip();
			}
		}

	/// <summary>
	/// mBackColorMid is always derived from knobColorMain and never set on its own.
	/// </summary>
	Color knobColorMain = Color.White;
	Color mBackColorMid = Color.Gray;
	[Browsable(true)]
	[Category("Appearance")]
	[AmbientValue(typeof(Color), "Empty")]
	[DefaultValue(typeof(Color), "White"),Description("Gets or Sets the knob color. The knob is the centered part which will be drawn in a gradient bush style (Color.Empty disables it).")]
	public Color KnobColor
		{
		get
			{
			return knobColorMain;
			}
		set
			{
			// Color.Empty is accepted and makes OnPaint skip the knob gradient when there is no
			// BackgroundImage.
			if(value == knobColorMain) { return; }
			knobColorMain = value;
			HLSRGB h = new HLSRGB(knobColorMain);
			h.DarkenColor(0.6f);
			mBackColorMid = h.Color;

			// indicate redraw
			Invalidate();
			}
		}

	string knobText = "";
	[Browsable(true)]
	[Category("Appearance")]
	[DefaultValue("")]
	[Description("Gets or Sets the rotary knob text to be displayed.")]
	public string KnobText 
		{
		get
			{
			return knobText;
			}
		set
			{
			knobText = value;
			Invalidate();
            // Only the text-valued tooltip depends on KnobText.
            if (showToolTip == ShowToolTipStyle.ShowTextValue)
				{
				DisplayTooltip();
				}			
			}
		}

	ContentAlignment orientation = ContentAlignment.BottomCenter;
	[Browsable(true)]
	[Category("Appearance")]
	[DefaultValue(ContentAlignment.BottomCenter),Description("Gets or Sets the orientaion of the open arc angle (bottom, left, right, etc.).")]
	public ContentAlignment Orientation
		{
		get
			{
			return orientation;
			}
		set
			{
			// MiddleCenter has no side for the gap, so it is stored as BottomCenter.
			if( value == ContentAlignment.MiddleCenter )
				{
				orientation =  ContentAlignment.BottomCenter;
				}
			else
				{
				orientation = value;
				}
			// arcStart needs to be recalculated
			InitDrawObject();
			Invalidate();
			}
		}
	
	private FocusStyle showFocus = FocusStyle.CornersOnly;
	[Browsable(true)]
	[Category("Appearance")]
	[DefaultValue(FocusStyle.CornersOnly),Description("Gets or Sets how to draw focus markers (use none, colors or arc).")]
	public FocusStyle ShowFocus
		{
		get 
			{
			return showFocus;
			}
		set 
			{
			if(value == showFocus) 
				{
				return;
				}
            showFocus = value;
            Invalidate();
			}
		}

	bool allowDblClickReset = true;
	[Browsable(true)]
	[Category("Behavior")]
	[DefaultValue(true),Description("Gets or Sets if a double click should reset the rotray knob to the default value.")]
	public bool AllowDblClickReset
		{
		get 
			{
			return allowDblClickReset;
			}
		set
			{
			allowDblClickReset = value;
			}
		}
	
	private Size sizeLine = new Size(3,15); // the level knob line size
	[Browsable(true)]
	[Category("Appearance")]
	[DefaultValue(typeof(System.Drawing.Size), "3,15")]
	[Description("Gets or Sets the size of the knob line.")]
	public Size LineSize
		{
		get
			{
			return sizeLine;
			}
		set
			{
			if(value == sizeLine) { return; } // no need, if value is set to same value, update would occur
			if(value.Height < 0 || value.Width < 0) { return; } // bad design
			sizeLine = value;
			InitDrawObject(); // may repositions could be required
			Invalidate();
			}
		}

	private int knobOffset = 0;
	[Browsable(true)]
	[Category("Appearance")]
	[DefaultValue(0)]
	[Description("Gets or Sets the offset in pixel between the arc and the knob.")]
	public int KnobOffset
		{
		get
			{
			return knobOffset;
			}
		set
			{
			if(value == knobOffset) { return; } // no need, if value is set to same value, update would occur, drawline positions would not be required
			knobOffset = value;
			InitDrawObject(); // may repositions could be required
			Invalidate();
			}
		}

	ArcStyle showArc = ArcStyle.ZeroToValue;
	[DefaultValue(ArcStyle.ZeroToValue),Description("Gets or Sets how and where to draw the positive and negative colors on the rotary knob arc.")]
	[Browsable(true), Category("Appearance")]
	public ArcStyle ShowArc
		{
		get
			{
			return showArc;
			}
		set
			{
			if (showArc == value) { return; }
			showArc = value;
			Invalidate();
			}
		}

	Color lineColorZero = Color.DimGray;
	[DefaultValue(typeof(Color), "DimGray"),Description("Gets or Sets the knob line color when the value equals the default value.")]
	[Browsable(true), Category("Appearance")]
	public Color LineColorZero
		{
		get
			{ 
			return lineColorZero;
			}
		set
			{
			if(value == lineColorZero) { return; }
			lineColorZero = value;
			Invalidate(); 
			}
		}

	Color lineColorPositive = Color.LightGreen;
	[Browsable(true)]
	[Category("Appearance")]
	[DefaultValue(typeof(Color), "LightGreen"),Description("Gets or Sets the knob line color when the value is greater than the default value.")]
	public Color LineColorPositive
		{
		get
			{ 
			return lineColorPositive;
			}
		set
			{
			if(value == lineColorPositive) { return; }
			lineColorPositive = value;
			Invalidate(); 
			}
		}

	Color lineColorNegative = Color.Salmon;
	[Browsable(true)]
	[Category("Appearance")]
	[DefaultValue(typeof(Color), "Salmon"),Description("Gets or Sets the knob line color when the value is less than the default value.")]
	public Color LineColorNegative
		{
		get
			{ 
			return lineColorNegative;
			}
		set
			{
			if(value == lineColorNegative) { return; }
			lineColorNegative = value;
			Invalidate(); 
			}
		}

	private int arcWidth = 3; 
	[DefaultValue(3),Description("Gets or Sets the width of the knob arc line.")]
	[Browsable(true), Category("Appearance")]
	public int ArcWidth
		{
		get
			{
			return arcWidth;
			}
		set
			{
			// only update if needed and value is allowed
			if(value == arcWidth) { return; }
			// Negative widths are ignored. 0 is allowed and makes OnPaint skip the arc entirely.
			if(value < 0) { return; }

			arcWidth = value;
			InitDrawObject();
			Invalidate();
			}
		}

	private int arcOffset = 0;
	[DefaultValue(0)]
	[Browsable(true), Category("Appearance")]
	[Description("Gets or Sets the distance offset between the control border and the outer arc.")]
	public int ArcOffset
		{
		get
			{
			return arcOffset;
			}
		set
			{
			if(value == arcOffset) { return; }
			arcOffset = value;
			InitDrawObject();
			Invalidate();
			}
		}

	Color arcColorPositive = Color.LightGreen; 

	[DefaultValue(typeof(Color), "LightGreen")]
	[Browsable(true), Category("Appearance")]
	[Description("Gets or Sets the knob arc color when the value is greater than the ZeroValue.")]
	public Color ArcColorPositive
		{
		get
			{ 
			return arcColorPositive;
			}
		set
			{
			if(value == arcColorPositive) { return; }
			arcColorPositive = value;
			Invalidate(); 
			}
		}

	Color arcColorNegative = Color.Salmon;
	[Description("Gets or Sets the knob arc color when the value is less than the ZeroValue.")]
	[Browsable(true)]
	[Category("Appearance")]
	[DefaultValue(typeof(Color), "Salmon")]
	public Color ArcColorNegative
		{
		get
			{ 
			return arcColorNegative;
			}
		set
			{
			if(value == arcColorNegative) { return; }
			arcColorNegative = value;
			Invalidate(); 
			}
		}	

	Color arcColorDefault = Color.Gray; 
	[Browsable(true)]
	[Category("Appearance")]
	[DefaultValue(typeof(Color), "Gray")]
	[Description("Gets or Sets the knob arc color when the control has not the focus.")]
	public Color ArcColorDefault
		{
		get
			{ 
			return arcColorDefault;
			}
		set
			{
			if(value == arcColorDefault) { return; }
			arcColorDefault = value;
			Invalidate(); 
			}
		}


	Color colorFocus = Color.DimGray;
	[Browsable(true)]
	[Category("Appearance")]
	[DefaultValue(typeof(Color), "DimGray")]
	[Description("Gets or Sets the color when the control has the focus (to be used with the knob arc or focus marker).")]
	public Color ColorFocus
		{
		get 
			{
			return colorFocus;
			}
		set 
			{
			if(value == colorFocus) 
				{
				return; 
				}
			colorFocus = value;
            Invalidate();
			}
		}

	Color levelTextColor = Color.White;
	[DefaultValue(typeof(Color), "White"),Description("Gets or Sets the color of the level markers to be drawn.")]	
	[Browsable(true), Category("Appearance")]
	public Color ColorMarker
		{
		get 
			{
			return levelTextColor;
			}
		set 
			{
			if(value == levelTextColor) 
				{
				return; 
				}
			levelTextColor = value;
			Invalidate(); 
			}
		}
	#endregion

	#region Values

	/// <summary>
	/// When true, Value is itself in dB: ValueDB returns it unchanged, and ValueFloat treats it as
	/// dB relative to 1.0.
	/// </summary>
	bool isDBValue = false;
		
	[Browsable(true)]
	[Category("Behavior")]
	[Description("Gets or Sets if the Value property is already expressed as a dB value.")]
    [RefreshProperties(RefreshProperties.Repaint)]
	[DefaultValue(false)]
	public bool IsDBValue
		{
		get
			{
			return isDBValue;
			}
		set
			{
			isDBValue = value;						
			}
		}

	/// <summary>
	/// Current value, inside Minimum..Maximum after the setter runs; the worker thread reads it
	/// while sliding.
	/// </summary>
	double knobValue = 0;

	[Category("Behavior")]
	[Description("Gets or Sets the current knob value to display as a linear value.")]
	[DefaultValue(0.0)]
    [RefreshProperties(RefreshProperties.Repaint)]
	[Browsable(true)]
	public double Value
		{
		get 
			{
			return knobValue;
			}
		set 
			{
			// check, if new value is different from our actual value
			if( value == knobValue && value >= valueMin && value <= valueMax ) { return; }
			
			// An equal value short-circuits only when it is also in range, so re-assigning the
			// current value after Minimum or Maximum changed still clamps it. In marker mode the
			// value is clamped, snapped with MarkerValuesMinUp and compared with the old one, and
			// no event fires when snapping lands on the old level. Example: levels 0..6, value 2,
			// assigning 2.3 snaps back to 2 and returns.
			if( allowMarkerValuesOnly )
				{
				// apply new value
				double tmp = knobValue;
				if(value > valueMax) 
					{
					knobValue = valueMax;
					}
				else if( value < valueMin ) 
					{
					knobValue = valueMin; 
					} 
				else 
					{
					knobValue = value; 
					}

				// adjust to marker values
				knobValue = MarkerValuesMinUp(knobValue);

				// there is no need for an valuechanged event, is there?
				if(knobValue == tmp) { return; }
				}
			else
				{
				// apply new value
				if( value > valueMax ) 
					{
					// Outside marker mode values are only clamped; for example, range -100..100
					// and assigning 150 stores 100.
					knobValue = valueMax;
					} 
				else if( value < valueMin ) 
					{
					knobValue = valueMin; 
					} 
				else 
					{
					knobValue = value; 
					}
				}

			// calculate the angles
			InitDrawObject();
			// Refresh repaints synchronously instead of only invalidating. ValueChanged is raised
			// afterwards unless inProperties is set.
			Refresh();	
		
			// fire events
			OnRotrayKnobValueChanged(new RotaryKnobValueEventArgs(knobValue));
			DisplayTooltip();	
			}
		}

    [Browsable(true)]
    [Category("Behavior")]
    [Description("Gets or Sets the current knob value as a float value (0.0=-infinite dB, +1.0=0dB).")]
    [RefreshProperties(RefreshProperties.Repaint)]
    public float ValueFloat
    {
        get
        {
            // In dB mode the value is read as dB against 1.0, so -6 gives about 0.501. Otherwise
            // it is the position between Minimum and ZeroDBValue: with range 0..100, ZeroDBValue
            // 100 and value 50 it gives 0.5, and values above ZeroDBValue give more than 1.
            if (isDBValue) return (float)FromDecibels(knobValue, 1);
            else return (float)((knobValue - valueMin) / (ValueRef100p - valueMin));
        }
        set
        {
            // Inverts the same formulas and assigns through Value, so clamping, snapping and
            // events apply.
            if (isDBValue) Value = ToDecibels(value, 1);
            else Value = valueMin + value * (double)(ValueRef100p - valueMin);
        }
    }
    /// <summary>
    /// ValueFloat and ValueDB are views of Value and are never persisted by the designer.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool ShouldSerializeValueFloat() { return false; }

    [Browsable(true)]
	[Category("Behavior")]
	[Description("Gets or Sets the current knob value in dB (-999=-infinite dB).")]
	[RefreshProperties(RefreshProperties.Repaint)]
	public double ValueDB
		{
		get
			{ 
			if(IsDBValue)
				{
				return knobValue;
				} 
			else 
				{
				// Outside dB mode, dB is measured from Minimum against ZeroDBValue. Range 0..100,
				// reference 100 and value 50 give about -6.02 dB, and a value at Minimum gives
				// -999.
				return ToDecibels(knobValue - valueMin, ValueRef100p-valueMin);
				}
			}
		set
			{ 
			if(IsDBValue)
				{
				this.Value = value;
				}
			else
				{
				// -999 maps back to Minimum because FromDecibels returns 0 for it.
				this.Value = valueMin + FromDecibels(value, ValueRef100p-valueMin);
				}
			}
		}
    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool ShouldSerializeValueDB() { return false; }

	private double defaultValue = 0.0; 
	[DefaultValue(0.0),Description("Gets or Sets the value of the knob which should be used as a default value (reset on double-click).")]
	[Browsable(true), Category("Behavior")]
    [RefreshProperties(RefreshProperties.Repaint)]
    public double DefaultValue
		{
		get
			{
			return defaultValue;
			}
		set
			{
			// Stored unclamped; double-click and Delete assign it through Value, which clamps it
			// then.
			defaultValue = value;
			}
		}

	double zeroValue = 0;
	[Category("Behavior")]
	[DefaultValue(0.0),Description("Gets or Sets the zero reference value. Note: This property is used with the ArcColorNegative and ArcColorPositive properties.")]
	[Browsable(true)]
	public double ZeroValue 
		{
		get
			{
			return zeroValue;
			}
		set
			{
			// zeroAngle is cached by InitDrawObject and must be recomputed.
			zeroValue = value;
			InitDrawObject();
			Invalidate();
			}
		}

    /// <summary>
    /// dB reference used by ValueDB and ValueFloat; ZeroDBValue keeps it inside Minimum..Maximum.
    /// </summary>
    double ValueRef100p = 0;
	[Category("Behavior")]
	[DefaultValue(0.0),Description("Gets or Sets the the dB zero reference value (Default=100=0dB). Note: This property should denote the 0dB reference value.")]
	[Browsable(true)]
    [RefreshProperties(RefreshProperties.Repaint)]
    public double ZeroDBValue
		{
		get
			{
            return ValueRef100p;
			}
		set
			{
            // Example: range 0..100 and assigning 120 stores 100.
            if(value > valueMax) { ValueRef100p = valueMax; }
			else if (value < valueMin) { ValueRef100p = valueMin; }
			else { ValueRef100p = value; }

			DisplayTooltip();
			}
		}

	double valueMin = -100.0;
	[Category("Behavior")]
	[DefaultValue(-100.0),Description("Gets or Sets the minimum knob value position as an value (Default=-100).")]
	[Browsable(true)]
    [RefreshProperties(RefreshProperties.Repaint)]
	public double Minimum 
		{
		get
			{
			return valueMin;
			}
		set
			{
			if(value == valueMin) { return; }
			// A minimum above the maximum pushes the maximum to one above it; for example, Minimum
			// 200 with Maximum 100 gives 200..201.
			if(value > valueMax)
				{
                valueMin = value;
                valueMax = value+1;
				}
			else
				{
				valueMin = value;
				}

			// rearrange values
			inProperties = true;
			// Re-assigning the current value clamps it into the new range, and inProperties
			// suppresses ValueChanged for this internal adjustment.
			this.Value = knobValue;
			inProperties = false;

			this.DefaultValue = defaultValue;
			// Re-clamps the dB reference into the new range.
			this.ZeroDBValue = ValueRef100p;
			InitDrawObject();
			Invalidate();
			DisplayTooltip();
			}
		}

	double valueMax = 100.0;
	[Browsable(true),Category("Behavior"),Description("Gets or Sets the maximum knob value position as an value (Default=100).")]
	[DefaultValue(100.0)]
    [RefreshProperties(RefreshProperties.Repaint)]
    public double Maximum 
		{
		get
			{
			return valueMax;
			}
		set
			{
			if(value == valueMax) { return; }
			// A maximum below the minimum pulls the minimum to one below it, mirroring Minimum.
			if(value < valueMin)
				{
				valueMax = value;
				valueMin = valueMax-1;
				}
			else
				{
				valueMax = value;
				}
			
			// rearrange values
			inProperties = true;
			this.Value = knobValue;
			inProperties = false;

			this.DefaultValue = defaultValue;
			this.ZeroDBValue = ValueRef100p;
			InitDrawObject();
			Invalidate();
			DisplayTooltip();
			}
		}

	double smallChange = 1D;
	[Browsable(true)]
	[Category("Behavior")]
	[Description("Gets or Sets a value the knob should move in response to keyboard or mouse input.")]
	[DefaultValue(1D)]
	public double SmallChange
		{
		get
			{
			return smallChange;
			}
		set
			{
			if(value == smallChange) { return; }	// no need, if value is set to same level
			if(value <= 0) {return; } // bad design
			smallChange = value;
			// no change for painting required
			}
		}

	double largeChange = 10D;
	[Browsable(true)]
	[Category("Behavior")]
	[Description("Gets or Sets a value the knob should move in response to keyboard or mouse input.")]
	[DefaultValue(10D)]
	public double LargeChange
		{
		get
			{
			return largeChange;
			}
		set
			{
			if(value == largeChange) { return; }	// no need, if value is set to same level
			if(value <= 0) {return; } // bad design
			largeChange = value;
			// no change for painting required
			}
		}

	#endregion

	#region inits

	[RefreshProperties(RefreshProperties.All)]
	[Browsable(false), Category("Appearance")]
	[DefaultValue(LayoutPresets.Custom),Description("Sets a new LayoutPresets at runtime.")]
	public LayoutPresets Preset
		{	
		get
			{
			// Always reads Custom, and ShouldSerializePreset returns false. A preset is therefore
			// applied once and never stored; only the individual properties it sets are.
			return LayoutPresets.Custom;  
			}
		set
			{	
			if (value == LayoutPresets.Custom)
				{
				return;
				}
			// inProperties stays set for the whole batch, so the many intermediate Value
			// adjustments raise no ValueChanged.
			inProperties = true;
			switch (value)
				{
				case LayoutPresets.VolumeLinear:	
					this.BackgroundImage = null;					
					this.BackColor = System.Drawing.Color.Black;
					this.ForeColor = System.Drawing.Color.White;
					this.Font = null;
					
					// set special properties:
					this.AllowMarkerValuesOnly = false;
					this.ShowMarkers = ShowMarkerStyle.OuterBehind;
					this.ShowLevelText = ShowLevelTextStyle.None;
					this.FontLevelText = null;
					this.MarkerSize = new Size(1,2);
					this.LevelText = new LevelTextEntry[]
						{
						new LevelTextEntry(0, "0 "),
						new LevelTextEntry(10, "10 "),
						new LevelTextEntry(20, "20 "),
						new LevelTextEntry(30, "30 "),
						new LevelTextEntry(40, "40 "),
						new LevelTextEntry(50, "50 "),
						new LevelTextEntry(60, "60 "),
						new LevelTextEntry(70, "70 "),
						new LevelTextEntry(80, "80 "),
						new LevelTextEntry(90, "90 "),
						new LevelTextEntry(100, "100 ")
						};
					this.ScaleLogarithmic = false;
					this.ShowToolTip = ShowToolTipStyle.ShowValue;					
					this.KnobColor = System.Drawing.Color.White;
					this.KnobText = "";
					this.Orientation = ContentAlignment.BottomCenter;
					this.ShowFocus = FocusStyle.CornersOnly;
					this.AllowDblClickReset = true;
					this.LineSize = new Size(1,9);
					this.KnobOffset = 2;
					this.ShowArc = ArcStyle.ZeroToValue;
					this.LineColorZero = System.Drawing.Color.DimGray;					
					this.LineColorPositive = System.Drawing.Color.DarkRed;
					this.LineColorNegative = System.Drawing.Color.DarkRed;					
					this.ArcWidth = 3;
					this.ArcOffset = 0;
					this.ArcColorPositive = System.Drawing.Color.CornflowerBlue;
					this.ArcColorNegative = System.Drawing.Color.CornflowerBlue;
					this.ArcColorDefault = System.Drawing.Color.Transparent;					
					this.ColorFocus = System.Drawing.Color.Silver;
					this.ColorMarker = System.Drawing.Color.Silver;
					this.IsDBValue = false;
					// Minimum and Maximum follow the appearance settings. ZeroDBValue comes after
					// both so its clamp uses the new range, and Value comes last so it is clamped
					// and snapped against the final range and levels.
					this.Minimum = 0;
					this.Maximum = 100;
					this.DefaultValue = 100;
					this.ZeroValue = 0;
					this.ZeroDBValue = 100;
					this.SmallChange = 1D;
					this.LargeChange = 10D;
					this.Value = 0;									
					break;  
				case LayoutPresets.VolumeDB:	
					this.BackgroundImage = null;					
					this.BackColor = System.Drawing.Color.White;
					this.ForeColor = System.Drawing.Color.DimGray;
					this.Font = null;
					
					// set special properties:
					this.AllowMarkerValuesOnly = false;
					this.ShowMarkers = ShowMarkerStyle.OuterBehind;
					this.ShowLevelText = ShowLevelTextStyle.None;
					this.FontLevelText = null;
					this.MarkerSize = new Size(1,6);
					this.LevelText = new LevelTextEntry[]
						{
						new LevelTextEntry(0, "-20dB "),
						new LevelTextEntry(3.162277660168379, "-10dB "),
						new LevelTextEntry(10, "-6dB "),
						new LevelTextEntry(17.78279410038923, "-3dB "),
						new LevelTextEntry(31.622776601683793, "0dB "),
						new LevelTextEntry(50.11872336272722, "+3dB "),
						new LevelTextEntry(70.7945784384138, "+6dB "),
						new LevelTextEntry(100, "+10dB ")
						};
					this.ScaleLogarithmic = true;
					this.ShowToolTip = ShowToolTipStyle.ShowValueDB;
					this.KnobColor = System.Drawing.Color.Gainsboro;
					this.KnobText = "";
					this.Orientation = ContentAlignment.BottomCenter;
					this.ShowFocus = FocusStyle.CornersOnly;
					this.AllowDblClickReset = true;
					this.LineSize = new Size(3,9);
					this.KnobOffset = 2;
					this.ShowArc = ArcStyle.ValueToMaximum;
					this.LineColorZero = System.Drawing.Color.Black;					
					this.LineColorPositive = System.Drawing.Color.Sienna;
					this.LineColorNegative = System.Drawing.Color.Sienna;					
					this.ArcWidth = 3;
					this.ArcOffset = 3;
					this.ArcColorPositive = System.Drawing.Color.Sienna;
					this.ArcColorNegative = System.Drawing.Color.Sienna;
					this.ArcColorDefault = System.Drawing.Color.Gainsboro;					
					this.ColorFocus = System.Drawing.Color.DimGray;
					this.ColorMarker = System.Drawing.Color.DimGray;
					this.IsDBValue = false;
					this.Minimum = 0;
					this.Maximum = 100;
					this.DefaultValue = 100;
					this.ZeroValue = 100;  
					this.ZeroDBValue = 100; // for default system level Fullscale=0dB
					this.SmallChange = 1D;
					this.LargeChange = 10D;
					this.Value = 0;									
					break;  
				case LayoutPresets.Selector:	
					// The Selector layout is enlarged to at least 80 pixels; OnResize keeps it
					// square.
					if(this.Width < 80)
						{
						this.Size = new System.Drawing.Size(80,80);
						}
					this.BackgroundImage = null;					
					this.BackColor = System.Drawing.Color.Empty;
					this.ForeColor = System.Drawing.Color.Empty;
					this.Font = null;
						
					// set special properties:
					this.AllowMarkerValuesOnly = true;
					this.ShowMarkers = ShowMarkerStyle.OuterBehind;
					this.ShowLevelText = ShowLevelTextStyle.UseArcColors;
					this.FontLevelText = new Font("Arial", 7f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
					this.MarkerSize = new Size(1,4);
					this.LevelText = new LevelTextEntry[]
						{
						new LevelTextEntry(0, "Off "),
						new LevelTextEntry(1, "B "),
						new LevelTextEntry(2, "A->B "),
						new LevelTextEntry(3, "B-A "),
						new LevelTextEntry(4, "A "),
						new LevelTextEntry(5, "A+B "),
						new LevelTextEntry(6, "On ")
						};
					this.ScaleLogarithmic = false;
					this.ShowToolTip = ShowToolTipStyle.None;					
					this.KnobColor = System.Drawing.Color.Silver;
					this.KnobText = "";
					this.Orientation = ContentAlignment.BottomCenter;
					this.ShowFocus = FocusStyle.CornersOnly;
					this.AllowDblClickReset = true;
					this.LineSize = new Size(2,9);
					this.KnobOffset = 2;
					this.ShowArc = ArcStyle.None;
					this.LineColorZero = System.Drawing.Color.Black;					
					this.LineColorPositive = System.Drawing.Color.Black;
					this.LineColorNegative = System.Drawing.Color.Black;					
					this.ArcWidth = 0;
					this.ArcOffset = 20;
					this.ArcColorPositive = System.Drawing.Color.Red;
					this.ArcColorNegative = System.Drawing.Color.Red;
					this.ArcColorDefault = System.Drawing.Color.Black;					
					this.ColorFocus = System.Drawing.Color.DimGray;
					this.ColorMarker = System.Drawing.Color.DimGray;
					this.IsDBValue = false;
					this.Minimum = 0;
					this.Maximum = 6;
					this.DefaultValue = 0;
					// ZeroValue -1 lies below the whole 0..6 range, so every position counts as
					// above zero for the hand and label colors.
					this.ZeroValue = -1;  
					this.ZeroDBValue = 6;
					this.SmallChange = 1D;
					this.LargeChange = 1D;
					this.Value = 0;
					break;
				case LayoutPresets.cylero:
					this.BackgroundImage = null;					
					this.BackColor = System.Drawing.Color.Black;					
					this.ForeColor = System.Drawing.Color.Gray;
					this.Font = new Font("Arial", 6f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
		
					// set special properties:
					this.AllowMarkerValuesOnly = false;
					this.ShowMarkers = ShowMarkerStyle.None;
					this.ShowLevelText = ShowLevelTextStyle.None;
					this.FontLevelText = null;
					this.MarkerSize = new Size(1,3);
					this.LevelText = new LevelTextEntry[]
						{
						new LevelTextEntry(-15, ""),
						new LevelTextEntry(-10, ""),
						new LevelTextEntry(-6, ""),
						new LevelTextEntry(-3, ""),
						new LevelTextEntry(0, ""),
						new LevelTextEntry(3, ""),
						new LevelTextEntry(6, ""),
						new LevelTextEntry(10, ""),
						new LevelTextEntry(15, "")
						};
					this.ScaleLogarithmic = false;
					this.ShowToolTip = ShowToolTipStyle.None;
					this.KnobColor = System.Drawing.Color.Empty;
					this.KnobText = ".";
					this.Orientation = ContentAlignment.BottomRight;
					this.ShowFocus = FocusStyle.CornersOnly;
					this.AllowDblClickReset = true;
					this.LineSize = new Size(4,12);
					this.KnobOffset = 0;
					this.ShowArc = ArcStyle.ZeroToValue;
					this.LineColorZero = System.Drawing.Color.DimGray;					
					this.LineColorPositive = System.Drawing.Color.LightGreen;
					this.LineColorNegative = System.Drawing.Color.Salmon;					
					this.ArcWidth = 4;
					this.ArcOffset = 0;
					this.ArcColorPositive = System.Drawing.Color.LightGreen;
					this.ArcColorNegative = System.Drawing.Color.Salmon;
					this.ArcColorDefault = System.Drawing.Color.DimGray;					
					this.ColorFocus = System.Drawing.Color.Silver;
					this.ColorMarker = System.Drawing.Color.White;
					// This layout stores dB directly: IsDBValue is set before the -15..15 range,
					// and ZeroDBValue 0 is its reference.
					this.IsDBValue = true;
					this.Minimum = -15;
					this.Maximum = 15;
					this.DefaultValue = 0;
					this.ZeroValue = 0;  
					this.ZeroDBValue = 0;
					this.SmallChange = 0.5D;
					this.LargeChange = 2D;
					this.Value = 0;
					break; 
				}
			inProperties = false;
			}
		}
        [EditorBrowsable(EditorBrowsableState.Never)]
        bool ShouldSerializePreset() { return false; }

	#endregion

	#endregion

	#region calculations

	#region initialization

	/// <summary>
	/// Angles in GDI+ degrees cached by InitDrawObject: arcStart is the sweep start, startAngle the
	/// absolute angle of the current value, and zeroAngle that of ZeroValue.
	/// </summary>
	private float arcStart = 135F, startAngle = 135F, zeroAngle = 270F;
	/// <summary>
	/// Rectangles start at the default 42-pixel size and are replaced by InitDrawObject.
	/// </summary>
	private RectangleF backgroundRectangle = new RectangleF(0.0F, 0.0F, 42F, 42F), arcRectangle = new RectangleF(0.0F, 0.0F, 42F, 42F);
	private PointF center = new PointF();
	private double valueRange = 100.0;
	private float focusOffset = 0.5f;
	private float physicalOffset = -0.25f;
	/// <summary>
	/// Private copy whose alignment DrawText and DrawLevelText change before each string; disposed
	/// in Dispose.
	/// </summary>
	private StringFormat sFormat = (StringFormat)System.Drawing.StringFormat.GenericTypographic.Clone();

	#endregion

	#region members

	/// <summary>
	/// While true, OnRotrayKnobValueChanged raises nothing. It is set around internal Value
	/// adjustments in property setters and presets.
	/// </summary>
	private bool inProperties = false;

	/// <summary>
	/// Set on the worker thread when a slide begins and cleared in RunWorkerCompleted;
	/// WaitForCompleteAreBeingStopped polls it from other threads.
	/// </summary>
	private bool workerIsBeingActiv = false;
	/// <summary>
	/// Whether the current slide raises PositionChanged for each step and for the final value.
	/// </summary>
	private bool fireEventIfSlidingToFinalValue = false;

	#endregion

	#region Constructor and Destructor

	/// <summary>
	/// The tooltip belongs to the components container, so disposing components in Dispose disposes
	/// it too. The worker must report progress and support cancellation, since SmoothMove calls
	/// ReportProgress and the stop paths call CancelAsync, which BackgroundWorker otherwise
	/// rejects.
	/// </summary>
	private void InitializeComponent()
		{
		this.components = new System.ComponentModel.Container();
		this.ToolTipRotaryKnob = new System.Windows.Forms.ToolTip(this.components);
		this.SmoothMoveWorker = new System.ComponentModel.BackgroundWorker();
		this.SuspendLayout();

		this.ToolTipRotaryKnob.Active = false;
		this.ToolTipRotaryKnob.AutoPopDelay = 30000;
		this.ToolTipRotaryKnob.InitialDelay = 800;
		this.ToolTipRotaryKnob.ReshowDelay = 1500;
		this.ToolTipRotaryKnob.ShowAlways = true;
        this.ToolTipRotaryKnob.UseFading = false;
        
        // instant the background worker
        this.SmoothMoveWorker.WorkerReportsProgress = true;
		this.SmoothMoveWorker.WorkerSupportsCancellation = true;
		this.SmoothMoveWorker.DoWork += new DoWorkEventHandler(SmoothMoveWorker_DoWork);
		this.SmoothMoveWorker.RunWorkerCompleted +=new RunWorkerCompletedEventHandler(SmoothMoveWorker_RunWorkerCompleted);
		this.SmoothMoveWorker.ProgressChanged += new ProgressChangedEventHandler(SmoothMoveWorker_ProgressChanged);

		// Control
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F,13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Name = "RotaryKnob";
		this.Size = new System.Drawing.Size(42, 42);
		this.ResumeLayout(false);
		}
	#endregion

	#region Event handlers

	#region Mouse Handlers

	/// <summary>
	/// On paint handler.
	/// </summary>
	/// <param name="e">event argument.</param>
	protected override void OnPaint(System.Windows.Forms.PaintEventArgs e) 
		{
        // Paints in layers from back to front, so later items cover earlier ones: background,
        // inner marks behind, knob image or gradient ellipse, inner marks above, focus corners,
        // outer marks behind, arc, outer marks above, level text, knob text and finally the hand.
        // Any exception during painting is swallowed, leaving whatever was already drawn.
        try
        {
            System.Drawing.Graphics g = e.Graphics;

            // paint settings
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            g.PixelOffsetMode = PixelOffsetMode.Half;

            //  paint background				
            g.Clear(this.BackColor);

            if (showMarkers == ShowMarkerStyle.InnerBehind || showMarkers == ShowMarkerStyle.BothBehind)
            {
                DrawLevelMarks(g, false);
            }

            // A BackgroundImage replaces the gradient knob and is stretched over the whole
            // control.
            if (this.BackgroundImage != null)
            {
                g.DrawImage(this.BackgroundImage, 0, 0, this.Width, this.Height);
            }
            else if (knobColorMain != Color.Empty)
            {
                g.FillEllipse(GDICache.Instance.GetLinearGradientBrush(backgroundRectangle, knobColorMain, mBackColorMid, 45), backgroundRectangle);
            }

            if (showMarkers == ShowMarkerStyle.InnerAbove || showMarkers == ShowMarkerStyle.BothAbove)
            {
                DrawLevelMarks(g, false);
            }

            // Corner focus markers appear only while focused; OnEnter and OnLeave invalidate so
            // they show and vanish.
            if (this.Focused)
            {
                if ((showFocus == FocusStyle.CornersOnly || showFocus == FocusStyle.ArcAndCorners))
                {
                    DrawLogHand(g);
                }
            }

            if (ShowMarkers == ShowMarkerStyle.OuterBehind || showMarkers == ShowMarkerStyle.BothBehind)
            {
                DrawLevelMarks(g, true);
            }

            // draw arc
            if (arcWidth > 0)
            {
                // ArcWidth 0 skips both the track and the colored arcs.
                DrawArcAndLog(g);
            }

            if (showMarkers == ShowMarkerStyle.OuterAbove || showMarkers == ShowMarkerStyle.BothAbove)
            {
                DrawLevelMarks(g, true);
            }

            if (showLevelText != ShowLevelTextStyle.None)
            {
                DrawLevelText(g);
            }

            if (knobText != null && knobText.Length > 0)
            {
                DrawText(g);
            }

            DrawHand(g);
        }
        catch { }
		}

	/// <summary>
	/// On resize handler.
	/// </summary>
	/// <param name="e">event argument.</param>
	protected override void OnResize(EventArgs e) 
		{
		// Forces a square by copying the width into the height. Assigning Size raises OnResize
		// again, which then finds equal sides.
		if(this.Size.Width != this.Size.Height)
			{
			this.Size = new System.Drawing.Size(this.Size.Width, this.Size.Width);
			}
		base.OnResize(e);
		// Geometry depends on the size, so it is recomputed on each resize.
		InitDrawObject();
		this.Invalidate();
		}

    /// <summary>
    /// Occurse when the BackgroundColor property is changed.
    /// </summary>
    /// <param name="e">event argument.</param>
    protected override void OnBackColorChanged(EventArgs e)
    {
        this.Invalidate();
        base.OnBackColorChanged(e);
    }


    /// <summary>
    /// Occurse when the ForeColor property is changed.
    /// </summary>
    /// <param name="e">event argument.</param>
    protected override void OnForeColorChanged(EventArgs e)
    {
        this.Invalidate();
        base.OnForeColorChanged(e);
    }

    /// <summary>
    /// Occurse when the Font property is changed.
    /// </summary>
    /// <param name="e">event argument.</param>
    protected override void OnFontChanged(EventArgs e)
    {
        this.Invalidate();
        base.OnFontChanged(e);
    }


    /// <summary>
    /// Occurse when the control is focused.
    /// </summary>
    /// <param name="e">event argument.</param>
    protected override void OnEnter(EventArgs e)
		{
		this.Invalidate();
		base.OnEnter(e);
		}

	/// <summary>
	/// Occurse when the control has lost focus.
	/// </summary>
	/// <param name="e">event argument.</param>
	protected override void OnLeave(EventArgs e)
		{
		this.Invalidate();
		base.OnLeave(e);
		}

	/// <summary>
	/// Occurse when Doubble Click'ed to the control.
	/// </summary>
	/// <param name="e">event argument.</param>
	protected override void OnDoubleClick(EventArgs e)
		{
		// The reset runs on a thread-pool task because setDefaultVal first stops any slide and may
		// wait for it, which must not happen on the UI thread.
		if(!this.Enabled || !allowDblClickReset) { return; }
		Task.Run(new Action(setDefaultVal));
		base.OnDoubleClick(e);
		}

	#endregion

	#region Keys and Key Handling

		/// <summary>
		/// Handles all keydown events, to allow multiselect of the keys.
		/// </summary>
		/// <param name="key">Keys enumeration to "filter" keys from.</param>
		/// <returns></returns>
		protected override bool IsInputKey(Keys key) 
		{
			// Claiming these keys as input stops Windows Forms from using them for focus
			// navigation, so they reach OnKeyDown.
			switch(key) 
			{
				case Keys.Prior:    // page up key
				case Keys.Next:     // page down key
				case Keys.End:      // end
				case Keys.Home:     // home
				case Keys.Left:     // left arrow
				case Keys.Up:       // up arrow
				case Keys.Right:    // right arrow
				case Keys.Down:     // down arrow
				case Keys.Delete:   // del
					return true;

				default:
					return base.IsInputKey(key);
			}
		}

		/// <summary>
		/// Process when a key is pressed down and the Enabled is set to <c>true</c>
		/// </summary>
		/// <param name="e">KeyEvent arguments</param>
		protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
		{
			// base.OnKeyDown runs first, so a KeyDown subscriber that sets Handled suppresses the
			// built-in handling.
			base.OnKeyDown(e);
			if (!Enabled) { return; }

			if(e.Handled == false)
				{
				// Each key runs its helper on a thread-pool task, which stops any slide and then
				// applies the change on the UI thread through BeginInvoke. PageUp and PageDown
				// step by LargeChange and the arrows by SmallChange. Home, End and Delete call
				// setParamMin, setParamMax and resetParam, or their smooth variants when Ctrl is
				// held.
				if(e.KeyCode == System.Windows.Forms.Keys.Prior)
					{
					Task.Run(new Action(incValLarge));
					e.Handled = true;
					}
				else if(e.KeyCode == System.Windows.Forms.Keys.Next)
					{
					Task.Run(new Action(decValLarge));
					e.Handled = true;
					}
				else if(e.KeyCode == System.Windows.Forms.Keys.Right || e.KeyCode == System.Windows.Forms.Keys.Up)
					{
					Task.Run(new Action(incValSmall));
					e.Handled = true;
					}
				else if(e.KeyCode == System.Windows.Forms.Keys.Left || e.KeyCode == System.Windows.Forms.Keys.Down)
					{
					Task.Run(new Action(decValSmall));
					e.Handled = true;
					}
				else if(e.KeyCode == System.Windows.Forms.Keys.Home && e.Control == false)
					{
					Task.Run(new Action(setParamMin));
					e.Handled = true;
					}
				else if(e.KeyCode == System.Windows.Forms.Keys.End && e.Control == false)
					{
					Task.Run(new Action(setParamMax));
					e.Handled = true;
					}
				else if(e.KeyCode == System.Windows.Forms.Keys.Delete && e.Control == false)
					{
					Task.Run(new Action(resetParam));
					e.Handled = true;
					}
				else if(e.KeyCode == System.Windows.Forms.Keys.Home && e.Control == true)
					{
					Task.Run(new Action(setParamMin_Smooth));
					e.Handled = true;
					}
				else if(e.KeyCode == System.Windows.Forms.Keys.End && e.Control == true)
					{
					Task.Run(new Action(setParamMax_Smooth));
					e.Handled = true;
					}
				else if(e.KeyCode == System.Windows.Forms.Keys.Delete && e.Control == true)
					{
					Task.Run(new Action(resetParam_Smooth));
					e.Handled = true;
					}
				}
		}

	// supplemental key handling methods

	// reset to default value, with ctrl & alt we can move smooth between min/default/max
	private void setDefaultVal()
		{
		// ModifierKeys is read when the delegate runs on the UI thread, not at the moment of the
		// click. Ctrl slides to DefaultValue; Alt jumps to Maximum, or to Minimum when already
		// there; Ctrl+Alt slides the same way; no modifier jumps to DefaultValue. Jumps raise
		// PositionChanged here, while slides raise it through the worker handlers.
		StopSmoothMove();
		this.BeginInvoke((System.Windows.Forms.MethodInvoker)delegate
			{
			if(ModifierKeys == Keys.Control)
				{
				SmoothMoveThreadStarter(this.defaultValue, true);
				}
			else if(ModifierKeys == Keys.Alt)
				{
				if (this.Value == valueMax) { this.Value = valueMin; }
				else { this.Value = valueMax; }
				OnRotrayKnobPositionChanged(new RotaryKnobValueEventArgs(knobValue));
				}
			else if(ModifierKeys == (Keys.Control | Keys.Alt))
				{
				SmoothMoveThreadStarter(this.Value == valueMax ? valueMin :valueMax, true);
				}
			else
				{
				this.Value = this.defaultValue;
				OnRotrayKnobPositionChanged(new RotaryKnobValueEventArgs(knobValue));
				}
			});
		}

	// decrease value by smallChange, or to the previous marker value
	private void decValSmall()
		{
		// Clamping happens in the Value setter, so stepping below Minimum stops there.
		// PositionChanged is raised after every press, even when the value did not move. In marker
		// mode the step is exactly one level.
		StopSmoothMove();
		this.BeginInvoke((System.Windows.Forms.MethodInvoker)delegate
			{
			if(allowMarkerValuesOnly)
				{
				this.Value = GetPreviousMarkerValue(this.Value);
				}
			else
				{
				this.Value -= smallChange;
				}
			OnRotrayKnobPositionChanged(new RotaryKnobValueEventArgs(knobValue));
			});
		}

	// increase value by smallChange, or to the next marker value
	private void incValSmall()
		{
		// Mirror of decValSmall in the upward direction.
		StopSmoothMove();
		this.BeginInvoke((System.Windows.Forms.MethodInvoker)delegate
			{
			if(allowMarkerValuesOnly)
				{
				this.Value = GetNextMarkerValue(this.Value);
				}
			else
				{
				this.Value += smallChange;
				}
			OnRotrayKnobPositionChanged(new RotaryKnobValueEventArgs(knobValue));
			});
		}

	private void incValLarge()
		{
		// In marker mode the step is one level regardless of LargeChange.
		StopSmoothMove();
		this.BeginInvoke((System.Windows.Forms.MethodInvoker)delegate
			{
			if(allowMarkerValuesOnly)
				{
				this.Value = GetNextMarkerValue(this.Value);
				}
			else
				{
				this.Value += largeChange;
				}
			OnRotrayKnobPositionChanged(new RotaryKnobValueEventArgs(knobValue));
			});
		}

	private void decValLarge()
		{
		StopSmoothMove();
		this.BeginInvoke((System.Windows.Forms.MethodInvoker)delegate
			{
			if(allowMarkerValuesOnly)
				{
				this.Value = GetPreviousMarkerValue(this.Value);
				}
			else
				{
				this.Value -= largeChange;
				}
			OnRotrayKnobPositionChanged(new RotaryKnobValueEventArgs(knobValue));
			});
		}

	private void setParamMin()
		{
		// Stores Maximum, or the last LevelText level in marker mode.
		StopSmoothMove();
		this.BeginInvoke((System.Windows.Forms.MethodInvoker)delegate
			{
			if(allowMarkerValuesOnly)
				{
				this.Value = levelText[levelText.Length-1].Level;
				}
			else
				{
				this.Value = valueMax;
				}
			OnRotrayKnobPositionChanged(new RotaryKnobValueEventArgs(knobValue));
			});			
		}

	private void setParamMax()
		{
		// Stores Minimum, or the first LevelText level in marker mode.
		StopSmoothMove();
		this.BeginInvoke((System.Windows.Forms.MethodInvoker)delegate
			{
			if(allowMarkerValuesOnly)
				{
				this.Value = levelText[0].Level;
				}
			else
				{
				this.Value = valueMin;
				}
			OnRotrayKnobPositionChanged(new RotaryKnobValueEventArgs(knobValue));
			});
		}

	private void resetParam()
		{
		StopSmoothMove();
		this.BeginInvoke((System.Windows.Forms.MethodInvoker)delegate
			{
			this.Value = this.defaultValue;
			OnRotrayKnobPositionChanged(new RotaryKnobValueEventArgs(knobValue));
			});
		}

	private void setParamMin_Smooth()
		{
		// Marker mode jumps directly and raises PositionChanged. Otherwise a slide toward Maximum
		// starts, and it raises the event for each step.
		StopSmoothMove();
		this.BeginInvoke((System.Windows.Forms.MethodInvoker)delegate
			{	
			if(allowMarkerValuesOnly)
				{
				this.Value = levelText[levelText.Length-1].Level;
				OnRotrayKnobPositionChanged(new RotaryKnobValueEventArgs(knobValue));
				}
			else
				{
				SmoothMoveThreadStarter(this.valueMax, true);
				}
			});
		}

	private void setParamMax_Smooth()
		{
		StopSmoothMove();
		this.BeginInvoke((System.Windows.Forms.MethodInvoker)delegate
			{
			if(allowMarkerValuesOnly)
				{
				this.Value = levelText[0].Level;
				OnRotrayKnobPositionChanged(new RotaryKnobValueEventArgs(knobValue));
				}
			else
				{
				SmoothMoveThreadStarter(this.valueMin, true);
				}			
			});
		}

	private void resetParam_Smooth()
		{
		StopSmoothMove();
		this.BeginInvoke((System.Windows.Forms.MethodInvoker)delegate
			{
			if(allowMarkerValuesOnly)
				{
				this.Value = this.defaultValue;
				OnRotrayKnobPositionChanged(new RotaryKnobValueEventArgs(knobValue));
				}
			else
				{
				SmoothMoveThreadStarter(this.defaultValue, true);
				}
			});
		}
	
	/// <summary>
	/// Occurse when a mousedown is applied to the Panel.
	/// </summary>
	/// <param name="e">event argument.</param>
	protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)		
		{
		// Stopping a slide may wait, so the work moves to a thread-pool task and returns through
		// BeginInvoke. base.OnMouseDown runs at once, before that delegate.
		if(!this.Enabled) { return; }
		
		Task.Run(delegate()
			{
			StopSmoothMove();
			
			this.BeginInvoke((System.Windows.Forms.MethodInvoker)delegate
				{
				// Ctrl+left click slides to the clicked value and Shift+left click jumps there,
				// both without the jump guard. A plain press only arms dragging: skipMouseAction
				// becomes a system drag-size rectangle around the press point, and OnMouseMove
				// ignores the pointer until it leaves that rectangle. Modified presses leave
				// skipMouseAction unchanged.
				if(Control.ModifierKeys == Keys.Control)
					{
					if(e.Button == MouseButtons.Left)
						{
						SmoothMoveThreadStarter(CalculateValueFromMousePoint(new System.Drawing.Point(e.X, e.Y), false), true);						
						}					
					}
				else if(Control.ModifierKeys == Keys.Shift)
					{
					if(e.Button == MouseButtons.Left)
						{
						this.Value = CalculateValueFromMousePoint(new System.Drawing.Point(e.X, e.Y), false);
						OnRotrayKnobPositionChanged(new RotaryKnobValueEventArgs(knobValue));
						}
					}
				else
					{
					skipMouseAction = new Rectangle(e.X - SystemInformation.DragSize.Width / 2, e.Y - SystemInformation.DragSize.Height / 2, SystemInformation.DragSize.Width, SystemInformation.DragSize.Height);	
					}

				// The cursor shown before the press is kept so OnMouseUp can restore it.
				oldCursor = this.Cursor;
				this.Cursor = Cursors.Hand;
				});
			});
			
		// call base on exit
		base.OnMouseDown(e);
		}

	/// <summary>
	/// Occurse when a mousemove is applied to the Panel.
	/// </summary>
	/// <param name="e">event argument.</param>
	protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
		base.OnMouseMove(e);

		// Do my things if not diable
		if(!this.Enabled) { return; }
		// An empty rectangle means no drag is armed. Inside the rectangle moves are ignored;
		// outside it the value follows the pointer, with the quarter-range jump guard.
		if(!(skipMouseAction == Rectangle.Empty || skipMouseAction.Contains(e.Location)))
			{
			double v = CalculateValueFromMousePoint(e.Location, true);
			// PositionChanged fires only when the computed value differs; ValueChanged comes from
			// the setter.
			if(v != knobValue)
				{
				this.Value = v;
				OnRotrayKnobPositionChanged(new RotaryKnobValueEventArgs(knobValue));
				}
			}
		}

	/// <summary>
	/// Occurse when a mouseup is applied to the Panel.
	/// </summary>
	/// <param name="e">event argument.</param>
	protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
		if(!this.Enabled) { return; }
		// Disarms dragging for the next move.
		skipMouseAction = Rectangle.Empty;
		this.Cursor = oldCursor;

		// call base on exit
		base.OnMouseUp(e);
		}

	/// <summary>
	/// OnMouseWheel
	/// </summary>
	/// <remarks>with shift we use largeChange step</remarks>
	protected override void OnMouseWheel(MouseEventArgs e)
		{
		// The wheel runs on the UI thread, so StopSmoothMove only requests cancellation here, and
		// the stepping loop ends at its next check.
		if(!this.Enabled) { return; }

		// reset moving knob value
		StopSmoothMove();

		// Positive Delta raises the value, and Shift switches to LargeChange. In marker mode both
		// move by one level.
		if(e.Delta > 0)
			{
			if(Control.ModifierKeys == Keys.Shift)
				{
				if(allowMarkerValuesOnly)
					{
					this.Value = GetNextMarkerValue(this.Value);
					}
				else
					{
					this.Value += largeChange;
					}
				OnRotrayKnobPositionChanged(new RotaryKnobValueEventArgs(knobValue));
				}
			else
				{
				if(allowMarkerValuesOnly)
					{
					this.Value = GetNextMarkerValue(this.Value);
					}
				else
					{
					this.Value += smallChange;
					}					
				OnRotrayKnobPositionChanged(new RotaryKnobValueEventArgs(knobValue));
				}
			}
		else
			{
			if(Control.ModifierKeys == Keys.Shift)
				{
				if(allowMarkerValuesOnly)
					{
					this.Value = GetPreviousMarkerValue(this.Value);
					}
				else
					{
					this.Value -= largeChange;
					}
				OnRotrayKnobPositionChanged(new RotaryKnobValueEventArgs(knobValue));
				}
			else
				{
				if(allowMarkerValuesOnly)
					{
					this.Value = GetPreviousMarkerValue(this.Value);
					}
				else
					{
					this.Value -= smallChange;
					}			
				OnRotrayKnobPositionChanged(new RotaryKnobValueEventArgs(knobValue));
				}
			}
		base.OnMouseWheel(e);
		}


	/// <summary>
	/// Both fields are written on the UI thread, by the BeginInvoke delegate in OnMouseDown and by
	/// OnMouseUp.
	/// </summary>
	Cursor oldCursor = Cursors.Default;
	Rectangle skipMouseAction = Rectangle.Empty;

	#endregion
	
	#region Events
	
	#region Changed

	#region ValueChanged
	/// <summary>
	/// Raises the ValueChanged event.
	/// </summary>
	/// <param name="e">A RotaryKnobValueEventArgs that contains the event data.</param>
	protected virtual void OnRotrayKnobValueChanged(RotaryKnobValueEventArgs e)
		{
		// Suppressed while inProperties is set, so internal clamping in setters and presets raises
		// no ValueChanged.
		if(!inProperties) 
			{
			if(ValueChanged != null) { ValueChanged(this, e); }
			}
		}

	/// <summary>
	///	Occurs when the knob value is changed.
	/// </summary>
	[Category("Action"), Description("Occurs when the knob value is changed.")]
	public event RotaryKnobValueEventHandler ValueChanged;
	#endregion
	
	#region SlidePositionChanged
	/// <summary>
	/// Raises the PositionChanged event.
	/// </summary>
	/// <param name="e">A RotaryKnobValueEventArgs that contains the event data.</param>
	protected virtual void OnRotrayKnobPositionChanged(RotaryKnobValueEventArgs e)
	{
		// Raised by input and slide code, never by the Value setter itself.
		if(this.PositionChanged != null)
			this.PositionChanged(this, e);
	}
	
	/// <summary>
	///	Occurs when the rotary position changes by mouse input,
	///	or by keyboard input. Does not trigger when a value change
	///	is applied by the Value property.
	/// </summary>
	[Category("Action"), Description("Occurs when the rotary position is changed by mouse or keyboard input.")]
	public event RotaryKnobPositionEventHandler PositionChanged;
	#endregion
	#endregion

	#endregion
	#endregion

	#endregion
  }
}
