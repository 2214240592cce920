using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Text;
using ProppFrexx.UI;

namespace qp
{
	/// <summary>Design-time smart-tag list of the PeakMeter control.</summary>
	class PeakMeterActionList : DesignerActionList
	{
		#region Methods

		/// <summary>
		/// Initializes the <see cref="PeakMeterActionList"/> class.
		/// </summary>
		/// <param name="component">The component to associate with the action list.</param>
		public PeakMeterActionList(IComponent component) : base(component)
		{
			peakMeter = component as PeakMeter;
			designerActionUIService = GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;
		}

		/// <summary>
		/// Gets a <see cref="PropertyDescriptor"/> for the specified property.
		/// </summary>
		/// <param name="propertyName">The name of the property for which to retrieve a <see cref="PropertyDescriptor"/>.</param>
		/// <returns>A <see cref="PropertyDescriptor"/> for the specified property.</returns>
		/// <exception cref="T:System.ArgumentException"><para><paramref name="propertyName"/>
		/// references a property that does not exist on the <see cref="PeakMeter"/> control.</para></exception>
		private PropertyDescriptor GetPropertyByName(String propertyName)
		{
			// The lookup in the collection is case-sensitive, so the name must match a public
			// property of the control exactly.
			PropertyDescriptor pd = TypeDescriptor.GetProperties(peakMeter)[propertyName];
			if (pd == null)
			{
				throw new ArgumentException("Matching PeakMeter property not found!", propertyName);
			}

			return pd;
		}

		//
		// The following are control properties that will be accessible from the designer
		// smart tag.
		//

		/// <summary>
		/// Gets or sets the orientation style.
		/// </summary>
		public PeakMeter.OrientationStyle Orientation
		{
			get { return peakMeter.Orientation; }
			// Setters go through the PropertyDescriptor rather than assigning the property
			// directly. That way the designer is told of the change and can serialize and undo it.
			// Getters read the control directly.
			set { GetPropertyByName(StringTable.StringLookup.oDj(1798)).SetValue(peakMeter, value); }
		}

		/// <summary>
		/// Gets or sets where the level markers are drawn.
		/// </summary>
		public PeakMeter.ShowMarkerStyle ShowMarkers
		{
			get { return peakMeter.ShowMarkers; }
			set { GetPropertyByName(StringTable.StringLookup.oDj(1824)).SetValue(peakMeter, value); }
		}

		/// <summary>
		/// Gets or sets if the level text is drawn.
		/// </summary>
		public bool ShowLevelText
		{
			get { return peakMeter.ShowLevelText; }
			set { GetPropertyByName(StringTable.StringLookup.oDj(2428)).SetValue(peakMeter, value); }
		}

		/// <summary>
		/// Gets or sets if and how an additional RMS value is displayed.
		/// </summary>
		public PeakMeter.ShowRMSStyle ShowRMS
		{
			get { return peakMeter.ShowRMS; }
			set { GetPropertyByName("ShowRMS").SetValue(peakMeter, value); }
		}

		/// <summary>
		/// Gets or sets if the scale is in dB (logarithmic) or linear.
		/// </summary>
		public bool ScaleLogarithmic
		{
			get { return peakMeter.ScaleLogarithmic; }
			set { GetPropertyByName(StringTable.StringLookup.oDj(1910)).SetValue(peakMeter, value); }
		}

		/// <summary>
		/// Gets or sets if and how peak values are shown.
		/// </summary>
		public PeakMeter.PeakDisplayStyle ShowPeak
		{
			get { return peakMeter.ShowPeak; }
			set { GetPropertyByName("ShowPeak").SetValue(peakMeter, value); }
		}

		/// <summary>
		/// Gets or sets the preset to use for the meter.
		/// </summary>
		public PeakMeter.LayoutPresets Preset
		{
			// This always reads Custom, so the smart tag never shows an applied preset, and
			// picking the same preset again applies it again.
			get { return PeakMeter.LayoutPresets.Custom; }
			set
			{
				// Custom stands for no preset, so choosing it changes nothing.
				if (value == PeakMeter.LayoutPresets.Custom)
				{
					return;
				}

				// The preset is set through the descriptor like the other values. The refresh
				// below makes the panel read every value again.
				GetPropertyByName(StringTable.StringLookup.oDj(1968)).SetValue(peakMeter, value);

				// Update designer layout.
				designerActionUIService.Refresh(Component);
			}
		}

		/// <summary>
		/// Sets the control to it's default layout.
		/// </summary>
		public void ResetDefaults()
		{
			// Layout is suspended across the many assignments and resumed once at the end.
			peakMeter.SuspendLayout();
			// ZeroDBValue and the top of band 3 are both 32768, half of Maximum. ThresholdLevel,
			// set below, equals Maximum.
			peakMeter.Maximum = 65536;
			peakMeter.Minimum = 0;
			peakMeter.Band1_UpperValue = 16423;
			peakMeter.Band2_UpperValue = 29204;
			peakMeter.Band3_UpperValue = 32768;
			peakMeter.ZeroDBValue = 32768;
			peakMeter.SmoothMove = true;
			peakMeter.ScaleLogarithmic = true;
			peakMeter.PeakFallSpeed = 10;
			peakMeter.LevelText = null;
			peakMeter.ShowMarkers = PeakMeter.ShowMarkerStyle.None;
			peakMeter.ShowLevelText = false;
			peakMeter.LevelTextAlign = ContentAlignment.MiddleCenter;
			peakMeter.UseDimBackColor = true;
			peakMeter.UseAlternatingColors = true;
			peakMeter.ShowPeak = PeakMeter.PeakDisplayStyle.PeakFall;
			peakMeter.ShowRMS = PeakMeter.ShowRMSStyle.No;
			peakMeter.ShowToolTip = PeakMeter.ShowToolTipStyle.None;
			peakMeter.LineSize = 1;
			peakMeter.LineSpacing = 0;
			peakMeter.MarkerSize = new Size(1, 1);
			peakMeter.ColorDim = Color.DimGray;
			peakMeter.ColorRMS = Color.White;
			peakMeter.Band1_Color = Color.LawnGreen;
			peakMeter.Band1_DimColor = Color.DarkGreen;
			peakMeter.Band2_Color = Color.Gold;
			peakMeter.Band2_DimColor = Color.DarkGoldenrod;
			peakMeter.Band3_Color = Color.Yellow;
			peakMeter.Band3_DimColor = Color.Goldenrod;
			peakMeter.Band4_Color = Color.Red;
			peakMeter.Band4_DimColor = Color.DarkRed;
			peakMeter.BackColor = Color.Black;
			peakMeter.ForeColor = Color.White;
			peakMeter.Orientation = PeakMeter.OrientationStyle.Vertical_BottomToTop;
			peakMeter.ThresholdLevel = 65536;
			peakMeter.Value = 0;
			peakMeter.ResumeLayout();
			// Update the layout.
			designerActionUIService.Refresh(Component);
		}

		/// <summary>
		/// Returns the associated actions.
		/// </summary>
		/// <returns>The associated actions.</returns>
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			// The headers give the categories and their order, and each item names its category by
			// the same string as a header. A property item's first argument names a public
			// property of this list, not of the control. The method item's final true also lists
			// it as a designer verb in the context menu.
			DesignerActionItemCollection actionItemCollection = new DesignerActionItemCollection()
			{
				new DesignerActionHeaderItem(StringTable.StringLookup.oDj(2886)),
				new DesignerActionHeaderItem(StringTable.StringLookup.oDj(2910)),
				new DesignerActionHeaderItem(StringTable.StringLookup.oDj(2930)),

				new DesignerActionPropertyItem(StringTable.StringLookup.oDj(1798),
					StringTable.StringLookup.oDj(2956), StringTable.StringLookup.oDj(2886),
					"Determines the orientation style of a level meter."),

				new DesignerActionPropertyItem(StringTable.StringLookup.oDj(1968),
					StringTable.StringLookup.oDj(3078), StringTable.StringLookup.oDj(2886),
					StringTable.StringLookup.oDj(3110)),

				new DesignerActionPropertyItem(StringTable.StringLookup.oDj(1824),
					StringTable.StringLookup.oDj(3584), StringTable.StringLookup.oDj(2886),
					StringTable.StringLookup.oDj(3614)),

				new DesignerActionPropertyItem(StringTable.StringLookup.oDj(2428),
					"Show Level Text:", StringTable.StringLookup.oDj(2886),
					"Determines if the level text is drawn."),

				new DesignerActionPropertyItem("ShowRMS",
					"Show RMS:", StringTable.StringLookup.oDj(2886),
					"Determines if and how an additional RMS value is displayed."),

				new DesignerActionMethodItem(this,
					StringTable.StringLookup.oDj(3860), StringTable.StringLookup.oDj(3890),
					StringTable.StringLookup.oDj(2886), StringTable.StringLookup.oDj(3928), true),

				new DesignerActionPropertyItem(StringTable.StringLookup.oDj(1910),
					StringTable.StringLookup.oDj(3990), StringTable.StringLookup.oDj(2910),
					StringTable.StringLookup.oDj(4028)),

				new DesignerActionPropertyItem("ShowPeak",
					"Show Peak:", StringTable.StringLookup.oDj(2910),
					"Determines if and how peak values are shown and held.")
			};

			//
			// The remaining part is a read-only text item showing the location
			// and size of the control.
			//
			StringBuilder sb = new StringBuilder(42);
			// The text is built each time the items are requested, so it shows the location and
			// size as of the panel's last refresh.
			sb.Append(peakMeter.Location);
			sb.Append(StringTable.StringLookup.oDj(4230));
			sb.Append(peakMeter.Size);

			actionItemCollection.Add(new DesignerActionTextItem(sb.ToString(), StringTable.StringLookup.oDj(2930)));

			return actionItemCollection;
		}

		#endregion

		#region Fields

		/// <summary>
		/// The PeakMeter instance to encapsulates.
		/// </summary>
		private PeakMeter peakMeter;

		/// <summary>
		/// A reference to the <see cref="DesignerActionUIService"/>.
		/// </summary>
		private DesignerActionUIService designerActionUIService;

		#endregion
	}
}
