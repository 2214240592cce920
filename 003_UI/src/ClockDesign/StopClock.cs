/*
 * Supplies Windows Forms design-time support and seven-segment rendering for a DigitalClock
 * control. DigitalClockDesigner hides a fixed set of properties and events from the designer, adds
 * verbs that depend on the license, and gives the smart-tag panel a DigitalClockActionList. That
 * action list reads values straight from the clock but writes them through property descriptors.
 * It rebuilds its panel when the clock type changes, because the items it offers depend on that
 * type. SegmentDigitDrawer turns a glyph index into seven line segments inside a rectangle, lit or
 * dimmed by a bit mask, and caches the last glyph so a repeated request draws nothing.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using ProppFrexx.UI;
using ProppFrexx.UI.Utils;

namespace ClockDesign
{
	/// <summary>
	/// Designer for DigitalClock; the verb handlers and the Verbs getter cast Component to
	/// DigitalClock, so they assume the designed component is of that type.
	/// </summary>
	internal class DigitalClockDesigner : ControlDesigner
	{
		/// <summary>
		/// Built on first request and reused afterwards.
		/// </summary>
		private DesignerActionListCollection actionLists;

		private DesignerVerbCollection verbs;

		public override DesignerActionListCollection ActionLists
		{
			get
			{
				// The action list is created once per designer and returned on every later call.
				if (actionLists == null)
				{
					actionLists = new DesignerActionListCollection();
					actionLists.Add(new ClockDesignActions.DigitalClockActionList(Component));
				}
				return actionLists;
			}
		}

		public override DesignerVerbCollection Verbs
		{
			get
			{
				// The verb set is built once, so the license check below runs only on first
				// access; a later license change does not add or remove the registration verb for
				// this designer instance.
				if (verbs == null)
				{
					verbs = new DesignerVerbCollection();
					if (((DigitalClock)base.Component).license.IsTimeLimited())
					{
						verbs.Add(new DesignerVerb(StringTable.StringLookup.oDj(508), ShowRegistration));
					}
					// The About verb is added in every case, after the optional registration verb.
					verbs.Add(new DesignerVerb(StringTable.StringLookup.oDj(534), ShowAbout));
				}
				return verbs;
			}
		}

		private void ShowAbout(object sender, EventArgs e)
		{
			// Both dialogs receive the clock's license object and are shown modally with the clock
			// as owner.
			SettingsDialogs.AboutForm aboutForm = new SettingsDialogs.AboutForm(((DigitalClock)base.Component).license);
			aboutForm.ShowDialog((DigitalClock)base.Component);
		}

		private void ShowRegistration(object sender, EventArgs e)
		{
			TimerDialogs.RegistrationForm registrationForm = new TimerDialogs.RegistrationForm(((DigitalClock)base.Component).license);
			registrationForm.ShowDialog((DigitalClock)base.Component);
		}

		/// <summary>
		/// Runs after the base designer has filtered properties; each looked-up name is removed
		/// from what the property grid shows. IDictionary.Remove leaves the dictionary unchanged
		/// for a key it lacks, so a name not present is harmless.
		/// </summary>
		protected override void PostFilterProperties(System.Collections.IDictionary properties)
		{
			properties.Remove(StringTable.StringLookup.oDj(554));
			properties.Remove(StringTable.StringLookup.oDj(600));
			properties.Remove(StringTable.StringLookup.oDj(632));
			properties.Remove(StringTable.StringLookup.oDj(1984));
			properties.Remove(StringTable.StringLookup.oDj(664));
			properties.Remove(StringTable.StringLookup.oDj(710));
			properties.Remove(StringTable.StringLookup.oDj(736));
			properties.Remove(StringTable.StringLookup.oDj(762));
			properties.Remove(StringTable.StringLookup.oDj(4236));
			properties.Remove(StringTable.StringLookup.oDj(790));
			properties.Remove(StringTable.StringLookup.oDj(808));
			properties.Remove(StringTable.StringLookup.oDj(826));
			properties.Remove(StringTable.StringLookup.oDj(868));
			properties.Remove(StringTable.StringLookup.oDj(896));
			properties.Remove(StringTable.StringLookup.oDj(932));
			properties.Remove(StringTable.StringLookup.oDj(952));
			properties.Remove(StringTable.StringLookup.oDj(980));
			properties.Remove(StringTable.StringLookup.oDj(1006));
			properties.Remove(StringTable.StringLookup.oDj(1032));
			properties.Remove(StringTable.StringLookup.oDj(1056));
			properties.Remove(StringTable.StringLookup.oDj(1092));
			properties.Remove(StringTable.StringLookup.oDj(1130));
			properties.Remove(StringTable.StringLookup.oDj(2062));
		}

		/// <summary>
		/// Same approach for events: each looked-up name is dropped from the events offered at
		/// design time.
		/// </summary>
		protected override void PostFilterEvents(System.Collections.IDictionary events)
		{
			events.Remove(StringTable.StringLookup.oDj(1142));
			events.Remove(StringTable.StringLookup.oDj(1158));
			events.Remove(StringTable.StringLookup.oDj(1172));
			events.Remove(StringTable.StringLookup.oDj(1200));
			events.Remove(StringTable.StringLookup.oDj(1228));
			events.Remove(StringTable.StringLookup.oDj(1260));
			events.Remove(StringTable.StringLookup.oDj(1292));
			events.Remove(StringTable.StringLookup.oDj(4254));
			events.Remove(StringTable.StringLookup.oDj(4296));
			events.Remove(StringTable.StringLookup.oDj(4310));
			events.Remove(StringTable.StringLookup.oDj(1320));
			events.Remove(StringTable.StringLookup.oDj(1342));
			events.Remove(StringTable.StringLookup.oDj(4324));
			events.Remove(StringTable.StringLookup.oDj(4342));
			events.Remove(StringTable.StringLookup.oDj(4362));
			events.Remove(StringTable.StringLookup.oDj(4376));
			events.Remove(StringTable.StringLookup.oDj(1366));
			events.Remove(StringTable.StringLookup.oDj(1400));
			events.Remove(StringTable.StringLookup.oDj(4408));
			events.Remove(StringTable.StringLookup.oDj(1442));
			events.Remove(StringTable.StringLookup.oDj(1502));
			events.Remove(StringTable.StringLookup.oDj(1548));
			events.Remove(StringTable.StringLookup.oDj(4456));
			events.Remove(StringTable.StringLookup.oDj(4488));
			events.Remove(StringTable.StringLookup.oDj(1598));
			events.Remove(StringTable.StringLookup.oDj(1638));
		}

		public DigitalClockDesigner()
		{
		}
	}
}
namespace ClockDesignActions
{
	/// <summary>
	/// Smart-tag panel for DigitalClock. Getters read the clock directly; setters find the property
	/// by name and assign through its PropertyDescriptor, so the change goes through the
	/// descriptor, which notifies the designer, rather than being a plain field write.
	/// </summary>
	internal class DigitalClockActionList : DesignerActionList
	{
		private DigitalClock clock;

		private DesignerActionUIService uiService;

		/// <summary>
		/// The component is cast with as, so clock is null for any other component type; uiService
		/// is fetched from the design surface once, at construction.
		/// </summary>
		public DigitalClockActionList(System.ComponentModel.IComponent component)
			: base(component)
		{
			clock = component as DigitalClock;
			uiService = GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;
		}

		/// <summary>
		/// Looks up a property on the clock by name through TypeDescriptor; a missing name raises
		/// ArgumentException carrying the name as parameter name instead of returning null.
		/// </summary>
		private PropertyDescriptor GetPropertyByName(string propertyName)
		{
			PropertyDescriptor propertyDescriptor = TypeDescriptor.GetProperties(clock)[propertyName];
			if (propertyDescriptor == null)
			{
				throw new System.ArgumentException(StringTable.StringLookup.oDj(5762), propertyName);
			}
			return propertyDescriptor;
		}

		public Color BackColor
		{
			get
			{
				return clock.BackColor;
			}
			set
			{
				GetPropertyByName(StringTable.StringLookup.oDj(2018)).SetValue(clock, value);
			}
		}

		public Color ForeColor
		{
			get
			{
				return clock.ForeColor;
			}
			set
			{
				GetPropertyByName(StringTable.StringLookup.oDj(2040)).SetValue(clock, value);
			}
		}

		public bool DimEffect
		{
			get
			{
				return clock.DimEffect;
			}
			set
			{
				GetPropertyByName(StringTable.StringLookup.oDj(4666)).SetValue(clock, value);
			}
		}

		public bool SuppressLeadingZero
		{
			get
			{
				return clock.SuppressLeadingZero;
			}
			set
			{
				GetPropertyByName(StringTable.StringLookup.oDj(4688)).SetValue(clock, value);
			}
		}

		public DateTime TimeValue
		{
			get
			{
				return clock.TimeValue;
			}
			set
			{
				GetPropertyByName(StringTable.StringLookup.oDj(5848)).SetValue(clock, value);
			}
		}

		public TimeSpan TimeSpanValue
		{
			get
			{
				return clock.TimeSpanValue;
			}
			set
			{
				GetPropertyByName(StringTable.StringLookup.oDj(5874)).SetValue(clock, value);
			}
		}

		public DigitalClock.ClockStyleType ClockType
		{
			get
			{
				return clock.ClockType;
			}
			// ClockType decides which property item GetSortedActionItems offers, so the panel is
			// refreshed after the change to rebuild its items.
			set
			{
				GetPropertyByName(StringTable.StringLookup.oDj(5904)).SetValue(clock, value);
				uiService.Refresh(base.Component);
			}
		}

		/// <summary>
		/// Inverts each RGB channel of both colors. For example, a back color of (0, 0, 0) becomes
		/// (255, 255, 255) and a fore color of (255, 0, 0) becomes (0, 255, 255). Color.FromArgb
		/// with three arguments gives full opacity, so any alpha in the old colors is lost.
		/// Assigning through this class's properties routes both changes through the descriptor
		/// setters.
		/// </summary>
		public void InvertColors()
		{
			Color backColor = clock.BackColor;
			BackColor = Color.FromArgb(255 - backColor.R, 255 - backColor.G, 255 - backColor.B);
			Color foreColor = clock.ForeColor;
			ForeColor = Color.FromArgb(255 - foreColor.R, 255 - foreColor.G, 255 - foreColor.B);
		}

		/// <summary>
		/// Restores a fixed set of values in one pass. Layout is suspended so the many assignments
		/// do not each run layout. The panel is refreshed at the end because ClockType changes, and
		/// that changes the offered items.
		/// </summary>
		public void ResetDefaults()
		{
			clock.SuspendLayout();
			GetPropertyByName(nameof(DigitalClock.BackColor)).SetValue(clock, Color.Black);
			GetPropertyByName(nameof(DigitalClock.ForeColor)).SetValue(clock, Color.Red);
			GetPropertyByName(nameof(DigitalClock.BlinkEffect)).SetValue(clock, true);
			GetPropertyByName(nameof(DigitalClock.ClockAlign)).SetValue(clock, ContentAlignment.MiddleCenter);
			GetPropertyByName(nameof(DigitalClock.ColonType)).SetValue(clock, DigitalClock.ClockColonType.Rectangular);
			GetPropertyByName(nameof(DigitalClock.DecimalPlaces)).SetValue(clock, DigitalClock.ClockDecimalPlaces.Auto);
			// TimeValue takes the current time at the moment of reset, so repeated resets give
			// different values.
			GetPropertyByName(nameof(DigitalClock.TimeValue)).SetValue(clock, DateTime.Now);
			GetPropertyByName(nameof(DigitalClock.TimeSpanValue)).SetValue(clock, TimeSpan.Zero);
			GetPropertyByName(nameof(DigitalClock.UpdateInterval)).SetValue(clock, 200);
			GetPropertyByName(nameof(DigitalClock.CountDownTime)).SetValue(clock, 10000);
			// The alarm is cleared by a direct method call, not through a property descriptor.
			clock.ClearAlarm();
			GetPropertyByName(nameof(DigitalClock.ClockDisplayFormat)).SetValue(clock, DigitalClock.ClockFormat.TwentyFour);
			GetPropertyByName(nameof(DigitalClock.ClockType)).SetValue(clock, DigitalClock.ClockStyleType.TimeSpan);
			GetPropertyByName(nameof(DigitalClock.SuppressLeadingZero)).SetValue(clock, false);
			GetPropertyByName(nameof(DigitalClock.DimEffect)).SetValue(clock, true);
			GetPropertyByName(nameof(DigitalClock.AMPM)).SetValue(clock, ' ');
			GetPropertyByName(nameof(DigitalClock.AMPM2)).SetValue(clock, ' ');
			clock.ResumeLayout();
			uiService.Refresh(base.Component);
		}

		/// <summary>
		/// Builds the panel contents. Three headers come first, then property items and one method
		/// item filed under the first header's category name. The method item also appears as a
		/// designer verb because includeAsDesignerVerb is true.
		/// </summary>
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			DesignerActionItemCollection designerActionItemCollection = new DesignerActionItemCollection();
			designerActionItemCollection.Add(new DesignerActionHeaderItem(StringTable.StringLookup.oDj(2886)));
			designerActionItemCollection.Add(new DesignerActionHeaderItem(StringTable.StringLookup.oDj(2910)));
			designerActionItemCollection.Add(new DesignerActionHeaderItem(StringTable.StringLookup.oDj(2930)));
			designerActionItemCollection.Add(new DesignerActionPropertyItem(StringTable.StringLookup.oDj(2018), StringTable.StringLookup.oDj(4730), StringTable.StringLookup.oDj(2886), StringTable.StringLookup.oDj(4756)));
			designerActionItemCollection.Add(new DesignerActionPropertyItem(StringTable.StringLookup.oDj(2040), StringTable.StringLookup.oDj(4818), StringTable.StringLookup.oDj(2886), StringTable.StringLookup.oDj(4844)));
			designerActionItemCollection.Add(new DesignerActionPropertyItem(StringTable.StringLookup.oDj(5904), StringTable.StringLookup.oDj(5926), StringTable.StringLookup.oDj(2886), StringTable.StringLookup.oDj(5958)));
			designerActionItemCollection.Add(new DesignerActionPropertyItem(StringTable.StringLookup.oDj(4666), StringTable.StringLookup.oDj(5230), StringTable.StringLookup.oDj(2886), StringTable.StringLookup.oDj(5262)));
			designerActionItemCollection.Add(new DesignerActionPropertyItem(StringTable.StringLookup.oDj(4688), StringTable.StringLookup.oDj(5422), StringTable.StringLookup.oDj(2886), StringTable.StringLookup.oDj(5470)));
			designerActionItemCollection.Add(new DesignerActionMethodItem(this, StringTable.StringLookup.oDj(3860), StringTable.StringLookup.oDj(3890), StringTable.StringLookup.oDj(2886), StringTable.StringLookup.oDj(5566), includeAsDesignerVerb: true));
			// Exactly one of two property items goes into the second category: one for the
			// DigitalClock and Freeze types, the other for every other clock type.
			if (ClockType == DigitalClock.ClockStyleType.DigitalClock || ClockType == DigitalClock.ClockStyleType.Freeze)
			{
				designerActionItemCollection.Add(new DesignerActionPropertyItem(StringTable.StringLookup.oDj(6028), StringTable.StringLookup.oDj(6050), StringTable.StringLookup.oDj(2910), StringTable.StringLookup.oDj(6076)));
			}
			else
			{
				designerActionItemCollection.Add(new DesignerActionPropertyItem(StringTable.StringLookup.oDj(5874), StringTable.StringLookup.oDj(6174), StringTable.StringLookup.oDj(2910), StringTable.StringLookup.oDj(6210)));
			}
			// Informational text combining the clock's Location, a separator string and its Size,
			// each formatted by ToString, e.g. {X=10,Y=20} and {Width=100, Height=40}; 42 is only
			// the builder's starting capacity.
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(42);
			stringBuilder.Append(clock.Location);
			stringBuilder.Append(StringTable.StringLookup.oDj(4230));
			stringBuilder.Append(clock.Size);
			designerActionItemCollection.Add(new DesignerActionTextItem(stringBuilder.ToString(), StringTable.StringLookup.oDj(2930)));
			return designerActionItemCollection;
		}
	}
}
namespace ClockRendering
{
	/// <summary>
	/// Draws one seven-segment glyph inside a rectangle. Segment i runs from segmentPoints[2i] to
	/// segmentPoints[2i+1] and is drawn lit when bit i of the glyph's mask is set, otherwise in the
	/// dim color. The last index and character drawn are cached, and a request for the same glyph
	/// returns without drawing until ResetState, DrawLitSegments or Configure clears the cache.
	/// </summary>
	internal sealed class SegmentDigitDrawer
	{
		/// <summary>
		/// Stroke width, derived from the rectangle width in Configure and kept between 1 and 20.
		/// </summary>
		private float penWidth;

		/// <summary>
		/// Rectangle last passed to Configure.
		/// </summary>
		internal Rectangle bounds;

		/// <summary>
		/// Fourteen endpoints, two per segment.
		/// </summary>
		private Point[] segmentPoints;

		/// <summary>
		/// Scratch value holding 2^i for the segment being tested.
		/// </summary>
		private int segmentBit;

		/// <summary>
		/// Cache of the last mask index drawn; -10 is the sentinel for nothing drawn, and no table
		/// index equals it.
		/// </summary>
		private int currentDigit;

		/// <summary>
		/// Cache of the last character drawn; '@' is the empty value and has no case in
		/// DrawCharacter.
		/// </summary>
		private char currentChar;

		/// <summary>
		/// One mask per glyph index 0 to 35, filled by the static constructor.
		/// </summary>
		private static int[] DigitMasks;

		/// <summary>
		/// Upper and lower colon squares, computed in Configure.
		/// </summary>
		private Rectangle upperColon;

		private Rectangle lowerColon;

		/// <summary>
		/// Color for lit segments; inactiveColor is used for unlit segments and dimmed colons.
		/// </summary>
		private Color activeColor;

		private Color inactiveColor;

		/// <summary>
		/// Starts with width 20 and empty caches and allocates the fourteen points; Configure then
		/// replaces the pen width, points and colon rectangles for rect.
		/// </summary>
		internal SegmentDigitDrawer(Rectangle rect, Color foreColor, Color dimColor)
		{
			penWidth = 20f;
			currentDigit = -10;
			currentChar = '@';
			segmentPoints = new Point[14];
			for (int i = 0; i < 14; i++)
			{
				segmentPoints[i] = new Point(0, 0);
			}
			Configure(rect, foreColor, dimColor);
		}

		/// <summary>
		/// Draws all seven segments for a mask index, each lit or dim, while holding the shared
		/// GDICache lock. An exception while drawing one segment is caught, and the loop continues
		/// with the next.
		/// </summary>
		internal void DrawSegment(int digit, Graphics graphics)
		{
			lock (GDICache.SyncRoot)
			{
				// Same index as the last draw, so nothing is drawn; repainting the same digit onto
				// a cleared surface needs ResetState or Configure first.
				if (digit == currentDigit)
				{
					return;
				}
				currentDigit = digit;
				for (int i = 0; i < 7; i++)
				{
					// 2^i selects bit i, e.g. i = 3 gives 8.
					segmentBit = (int)System.Math.Pow(2.0, i);
					try
					{
						if ((segmentBit & DigitMasks[digit]) == 0)
						{
							graphics.DrawLine(GDICache.Instance.GetColorPen(inactiveColor, penWidth, LineCap.Triangle, LineCap.Triangle), segmentPoints[i * 2], segmentPoints[i * 2 + 1]);
						}
						else
						{
							graphics.DrawLine(GDICache.Instance.GetColorPen(activeColor, penWidth, LineCap.Triangle, LineCap.Triangle), segmentPoints[i * 2], segmentPoints[i * 2 + 1]);
						}
					}
					catch
					{
					}
				}
			}
		}

		/// <summary>
		/// Draws both colon marks with one pen, dim or lit; colon types other than Circular and
		/// Rectangular draw nothing. The pen here has no triangle caps, unlike the segment pen, and
		/// the glyph caches are left untouched.
		/// </summary>
		internal void DrawColon(Graphics graphics, DigitalClock.ClockColonType colonType, bool dimmed)
		{
			lock (GDICache.SyncRoot)
			{
				try
				{
					Pen pen = (dimmed ? GDICache.Instance.GetColorPen(inactiveColor, penWidth) : GDICache.Instance.GetColorPen(activeColor, penWidth));
					switch (colonType)
					{
					case DigitalClock.ClockColonType.Circular:
						graphics.DrawEllipse(pen, upperColon);
						graphics.DrawEllipse(pen, lowerColon);
						break;
					case DigitalClock.ClockColonType.Rectangular:
						graphics.DrawRectangle(pen, upperColon);
						graphics.DrawRectangle(pen, lowerColon);
						break;
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Draws all seven segments in the dim color and clears both caches, so the next
		/// DrawSegment or DrawCharacter draws even a repeated glyph.
		/// </summary>
		internal void DrawLitSegments(Graphics graphics)
		{
			lock (GDICache.SyncRoot)
			{
				currentDigit = -10;
				currentChar = '@';
				try
				{
					for (int i = 0; i < 7; i++)
					{
						graphics.DrawLine(GDICache.Instance.GetColorPen(inactiveColor, penWidth, LineCap.Triangle, LineCap.Triangle), segmentPoints[i * 2], segmentPoints[i * 2 + 1]);
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Maps a character to a mask index and draws it. The character is uppercased first, so 'a'
		/// and 'A' both use index 10. currentDigit is reset so DrawSegment's own cache cannot skip
		/// the draw. A character with no case still updates the cache but draws nothing.
		/// </summary>
		internal void DrawCharacter(char character, Graphics graphics)
		{
			if (character == currentChar)
			{
				return;
			}
			currentChar = character;
			currentDigit = -10;
			switch (char.ToUpper(character))
			{
			case '0':
				DrawSegment(0, graphics);
				break;
			case '1':
				DrawSegment(1, graphics);
				break;
			case '2':
				DrawSegment(2, graphics);
				break;
			case '3':
				DrawSegment(3, graphics);
				break;
			case '4':
				DrawSegment(4, graphics);
				break;
			case '5':
				DrawSegment(5, graphics);
				break;
			case '6':
				DrawSegment(6, graphics);
				break;
			case '7':
				DrawSegment(7, graphics);
				break;
			case '8':
				DrawSegment(8, graphics);
				break;
			case '9':
				DrawSegment(9, graphics);
				break;
			case 'A':
				DrawSegment(10, graphics);
				break;
			case 'P':
				DrawSegment(11, graphics);
				break;
			case 'F':
				DrawSegment(12, graphics);
				break;
			case 'H':
				DrawSegment(13, graphics);
				break;
			case 'B':
				DrawSegment(14, graphics);
				break;
			case 'C':
				DrawSegment(15, graphics);
				break;
			case 'D':
				DrawSegment(16, graphics);
				break;
			case 'E':
				DrawSegment(17, graphics);
				break;
			case 'G':
				DrawSegment(18, graphics);
				break;
			case 'I':
				DrawSegment(19, graphics);
				break;
			case 'J':
				DrawSegment(20, graphics);
				break;
			case 'L':
				DrawSegment(21, graphics);
				break;
			case 'O':
				DrawSegment(22, graphics);
				break;
			case 'Q':
				DrawSegment(23, graphics);
				break;
			case 'R':
				DrawSegment(24, graphics);
				break;
			case 'S':
				DrawSegment(25, graphics);
				break;
			case 'T':
				DrawSegment(26, graphics);
				break;
			case 'U':
				DrawSegment(27, graphics);
				break;
			case 'Y':
				DrawSegment(28, graphics);
				break;
			case 'Z':
				DrawSegment(29, graphics);
				break;
			case '=':
				DrawSegment(30, graphics);
				break;
			case '-':
				DrawSegment(31, graphics);
				break;
			case '?':
				DrawSegment(32, graphics);
				break;
			case 'K':
				DrawSegment(33, graphics);
				break;
			case 'V':
				DrawSegment(34, graphics);
				break;
			case 'N':
				DrawSegment(35, graphics);
				break;
			}
		}

		/// <summary>
		/// Clears both glyph caches without drawing, so the next request draws even if it repeats
		/// the last glyph.
		/// </summary>
		internal void ResetState()
		{
			currentDigit = -10;
			currentChar = '@';
		}

		/// <summary>
		/// Recomputes all geometry for a new rectangle and colors, and clears the caches. Pen width
		/// is rect.Width / 5 in integer division, then clamped: width 50 gives 10, width 4 gives 0
		/// raised to 1, width 150 gives 30 lowered to 20.
		/// </summary>
		internal void Configure(Rectangle rect, Color foreColor, Color dimColor)
		{
			bounds = rect;
			activeColor = foreColor;
			inactiveColor = dimColor;
			penWidth = rect.Width / 5;
			if (penWidth < 1f)
			{
				penWidth = 1f;
			}
			else if (penWidth > 20f)
			{
				penWidth = 20f;
			}
			// Both geometry steps read penWidth, so it must be set before them.
			CalculateSegmentPoints(rect);
			CalculateColonRects(rect);
			currentDigit = -10;
			currentChar = '@';
		}

		/// <summary>
		/// Places the endpoints on the rectangle's outline, with right and bottom pulled in by the
		/// pen width so strokes stay inside. For rect (0, 0, 50, 100) with pen 10: right = 40,
		/// middle = 0 + 90 / 2 = 45, bottom = 90.
		/// </summary>
		private void CalculateSegmentPoints(Rectangle rect)
		{
			int left = rect.Left;
			int right = rect.Right - (int)penWidth;
			int top = rect.Top;
			int middle = rect.Top + (int)((rect.Height - penWidth) / 2.0);
			int bottom = rect.Top + (int)(rect.Height - penWidth);
			// Pairs in order: left upper vertical, top, right upper vertical, right lower
			// vertical, bottom, left lower vertical, middle horizontal.
			segmentPoints[0] = new Point(left, middle);
			segmentPoints[1] = new Point(left, top);
			segmentPoints[2] = new Point(left, top);
			segmentPoints[3] = new Point(right, top);
			segmentPoints[4] = new Point(right, top);
			segmentPoints[5] = new Point(right, middle);
			segmentPoints[6] = new Point(right, middle);
			segmentPoints[7] = new Point(right, bottom);
			segmentPoints[8] = new Point(right, bottom);
			segmentPoints[9] = new Point(left, bottom);
			segmentPoints[10] = new Point(left, bottom);
			segmentPoints[11] = new Point(left, middle);
			segmentPoints[12] = new Point(left, middle);
			segmentPoints[13] = new Point(right, middle);
			AdjustSegmentEnds();
		}

		/// <summary>
		/// Orders each pair so the first point has the smaller coordinate, then shortens the
		/// segment at both ends by penWidth / 1.6 truncated, leaving a gap where segments meet.
		/// With pen 10 the shift is 6, so a top segment from (0, 0) to (40, 0) becomes (6, 0) to
		/// (34, 0).
		/// </summary>
		private void AdjustSegmentEnds()
		{
			for (int i = 0; i < 7; i++)
			{
				if (segmentPoints[i * 2].X > segmentPoints[i * 2 + 1].X || segmentPoints[i * 2].Y > segmentPoints[i * 2 + 1].Y)
				{
					Point point = segmentPoints[i * 2];
					segmentPoints[i * 2] = segmentPoints[i * 2 + 1];
					segmentPoints[i * 2 + 1] = point;
				}
				if (segmentPoints[i * 2].X != segmentPoints[i * 2 + 1].X)
				{
					segmentPoints[i * 2].X += (int)(penWidth / 1.6);
					segmentPoints[i * 2 + 1].X -= (int)(penWidth / 1.6);
				}
				if (segmentPoints[i * 2].Y != segmentPoints[i * 2 + 1].Y)
				{
					segmentPoints[i * 2].Y += (int)(penWidth / 1.6);
					segmentPoints[i * 2 + 1].Y -= (int)(penWidth / 1.6);
				}
			}
		}

		/// <summary>
		/// Places two square colon marks with side penWidth, centred horizontally in rect, at one
		/// third and two thirds of its height. For rect (0, 0, 50, 100) and pen 10: X = 20, upper Y
		/// = 33, lower Y = 66.
		/// </summary>
		private void CalculateColonRects(Rectangle rect)
		{
			upperColon = (lowerColon = rect);
			upperColon.X = (lowerColon.X = rect.X + (int)((rect.Width - penWidth) / 2.0));
			upperColon.Y = rect.Y + rect.Height / 3;
			lowerColon.Y = rect.Y + rect.Height * 2 / 3;
			int width = (lowerColon.Height = (int)penWidth);
			lowerColon.Width = width;
			upperColon.Width = (upperColon.Height = width);
		}

		/// <summary>
		/// Fills the mask table once for the type; its indices match the cases in DrawCharacter,
		/// and bit i lights segment i.
		/// </summary>
		static SegmentDigitDrawer()
		{
			DigitMasks = new int[36]
			{
				63, 12, 118, 94, 77, 91, 123, 14, 127, 95,
				111, 103, 99, 105, 121, 112, 124, 115, 59, 33,
				28, 49, 120, 79, 96, 91, 113, 56, 101, 118,
				80, 64, 82, 109, 61, 104
			};
		}
	}
}
