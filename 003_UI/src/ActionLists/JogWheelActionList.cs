using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Text;
using ProppFrexx.UI;

namespace ActionLists
{
	/// <summary>
	/// Provides design-time functionality for the <see cref="JogWheel"/> control.
	/// </summary>
	class JogWheelActionList : DesignerActionList
	{
		#region Methods

		/// <summary>
		/// Initializes the <see cref="JogWheelActionList"/> class.
		/// </summary>
		/// <param name="component">The component to associate with the action list.</param>
		public JogWheelActionList(IComponent component) : base(component)
		{
			// The designer only creates this list for a JogWheel; for any other component jogWheel
			// stays null and every member below throws.
			jogWheel = component as ProppFrexx.UI.JogWheel;
			designerActionUIService = GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;
		}

		/// <summary>
		/// Gets a <see cref="PropertyDescriptor"/> for the specified property.
		/// </summary>
		/// <param name="propertyName">The name of the property for which to retrieve a <see cref="PropertyDescriptor"/>.</param>
		/// <returns>A <see cref="PropertyDescriptor"/> for the specified property.</returns>
		/// <exception cref="T:System.ArgumentException"><para><paramref name="propertyName"/>
		/// references a property that does not exist on the <see cref="JogWheel"/> control.</para></exception>
		private PropertyDescriptor GetPropertyByName(String propertyName)
		{
			// Lookup is by the exact property name as TypeDescriptor reports it on the control. If
			// a control property is renamed, every setter still using the old name throws here.
			PropertyDescriptor pd = TypeDescriptor.GetProperties(jogWheel)[propertyName];
			if (pd == null)
			{
				// The first argument is the message and the second the parameter name, so the
				// missing property's name is reported as the parameter.
				throw new ArgumentException(StringTable.StringLookup.oDj(6356), propertyName);
			}

			return pd;
		}

		//
		// The following are control properties that will be accessible from the designer
		// smart tag.
		//

		/// <summary>
		/// Gets or sets the wheel drawing style.
		/// </summary>
		public ProppFrexx.UI.JogWheel.WheelDrawingStyle WheelStyle
		{
			get { return jogWheel.WheelStyle; }
			set
			{
				// Values go through the PropertyDescriptor instead of being assigned to the
				// control, so the designer records the change for undo and serialization. Every
				// setter in this list relies on this.
				GetPropertyByName(StringTable.StringLookup.oDj(6434)).SetValue(jogWheel, value); return;
			}
		}

		/// <summary>
		/// Gets or sets the line size.
		/// </summary>
		public Size LineSize
		{
			get { return jogWheel.LineSize; }
			set
			{
				GetPropertyByName(StringTable.StringLookup.oDj(6458)).SetValue(jogWheel, value); return;
			}
		}

		/// <summary>
		/// Gets or sets the line offset.
		/// </summary>
		public int LineOffset
		{
			get { return jogWheel.LineOffset; }
			set
			{
				GetPropertyByName(StringTable.StringLookup.oDj(2292)).SetValue(jogWheel, value); return;
			}
		}

		/// <summary>
		/// Gets or sets the outer width.
		/// </summary>
		public int OuterWidth
		{
			get { return jogWheel.OuterWidth; }
			set
			{
				GetPropertyByName(StringTable.StringLookup.oDj(6478)).SetValue(jogWheel, value); return;
			}
		}

		/// <summary>
		/// Gets or sets the outer offset.
		/// </summary>
		public int OuterOffset
		{
			get { return jogWheel.OuterOffset; }
			set
			{
				GetPropertyByName(StringTable.StringLookup.oDj(6502)).SetValue(jogWheel, value); return;
			}
		}

		/// <summary>
		/// Gets or sets the outer outline width.
		/// </summary>
		public int OutlineWidthOuter
		{
			get { return jogWheel.OutlineWidthOuter; }
			set
			{
				GetPropertyByName(StringTable.StringLookup.oDj(6528)).SetValue(jogWheel, value); return;
			}
		}

		/// <summary>
		/// Gets or sets the inner outline width.
		/// </summary>
		public int OutlineWidthInner
		{
			get { return jogWheel.OutlineWidthInner; }
			set
			{
				GetPropertyByName(StringTable.StringLookup.oDj(6566)).SetValue(jogWheel, value); return;
			}
		}

		/// <summary>
		/// Gets or sets the wheel mode.
		/// </summary>
		public ProppFrexx.UI.JogWheel.JogWheelMode WheelMode
		{
			get { return jogWheel.WheelMode; }
			set
			{
				GetPropertyByName(StringTable.StringLookup.oDj(6604)).SetValue(jogWheel, value); return;
			}
		}

		/// <summary>
		/// Gets or sets a boolean indicating if RPM animation is used.
		/// </summary>
		public bool RPMAnimation
		{
			get { return jogWheel.RPMAnimation; }
			set
			{
				GetPropertyByName(StringTable.StringLookup.oDj(6626)).SetValue(jogWheel, value); return;
			}
		}

		/// <summary>
		/// Gets or sets the RPM.
		/// </summary>
		public float RPM
		{
			get { return jogWheel.RPM; }
			set
			{
				GetPropertyByName(StringTable.StringLookup.oDj(6654)).SetValue(jogWheel, value);
				// This reads the value back from the control, so the animation flag follows what
				// the control stored rather than the raw input. Zero or a negative RPM switches
				// RPMAnimation off.
				if (RPM > 0)
				{
					GetPropertyByName(StringTable.StringLookup.oDj(6626)).SetValue(jogWheel, true);
				}
				else
				{
					GetPropertyByName(StringTable.StringLookup.oDj(6626)).SetValue(jogWheel, false);
				}
				return;
			}
		}

		/// <summary>
		/// Gets or sets the preset to use for the wheel.
		/// </summary>
		public ProppFrexx.UI.JogWheel.LayoutPresets Preset
		{
			// This always reports Custom, so the drop-down never holds a real preset. Choosing any
			// preset, even the same one twice, applies it again.
			get { return ProppFrexx.UI.JogWheel.LayoutPresets.Custom; }
			set
			{
				// Custom only means no preset, so choosing it changes nothing.
				if (value == ProppFrexx.UI.JogWheel.LayoutPresets.Custom)
				{
					return;
				}

				// After the preset is applied, the panel is refreshed so its other items show the
				// values the control now holds.
				GetPropertyByName(StringTable.StringLookup.oDj(1968)).SetValue(jogWheel, value);

				// Update designer layout.
				designerActionUIService.Refresh(Component);
				return;
			}
		}

		/// <summary>
		/// Sets the control to it's default layout.
		/// </summary>
		public void ResetDefaults()
		{
			// Each call is a separate designer change. The literals are typed on purpose (0f, 0.0,
			// 15, new Size) because the boxed value must match the property's declared type. An
			// int passed where a double is expected makes SetValue fail.
			GetPropertyByName(StringTable.StringLookup.oDj(1984)).SetValue(jogWheel, null);

			GetPropertyByName(StringTable.StringLookup.oDj(2018)).SetValue(jogWheel, Color.Empty);
			GetPropertyByName(StringTable.StringLookup.oDj(2040)).SetValue(jogWheel, Color.Empty);
			GetPropertyByName(StringTable.StringLookup.oDj(2062)).SetValue(jogWheel, null);

			GetPropertyByName(StringTable.StringLookup.oDj(6664)).SetValue(jogWheel, false);
			// RPM and the animation flag are both set directly here, so the coupling in the RPM
			// setter plays no part in a reset.
			GetPropertyByName(StringTable.StringLookup.oDj(6626)).SetValue(jogWheel, false);

			GetPropertyByName(StringTable.StringLookup.oDj(6688)).SetValue(jogWheel, 0f);
			GetPropertyByName(StringTable.StringLookup.oDj(6654)).SetValue(jogWheel, 0f);
			GetPropertyByName(StringTable.StringLookup.oDj(6710)).SetValue(jogWheel, Color.White);

			GetPropertyByName(StringTable.StringLookup.oDj(6730)).SetValue(jogWheel, new Size(1, 15));
			GetPropertyByName(StringTable.StringLookup.oDj(6748)).SetValue(jogWheel, 0);



			GetPropertyByName(StringTable.StringLookup.oDj(6770)).SetValue(jogWheel, "");

			GetPropertyByName(StringTable.StringLookup.oDj(2248)).SetValue(jogWheel, ProppFrexx.UI.JogWheel.FocusStyle.CornersOnly);
			GetPropertyByName(StringTable.StringLookup.oDj(2224)).SetValue(jogWheel, Color.DimGray);
			GetPropertyByName(StringTable.StringLookup.oDj(6792)).SetValue(jogWheel, Color.Silver);

			GetPropertyByName(StringTable.StringLookup.oDj(6458)).SetValue(jogWheel, new Size(3, 15));
			GetPropertyByName(StringTable.StringLookup.oDj(6528)).SetValue(jogWheel, 1);
			GetPropertyByName(StringTable.StringLookup.oDj(6566)).SetValue(jogWheel, 1);
			GetPropertyByName(StringTable.StringLookup.oDj(2292)).SetValue(jogWheel, 0);
			GetPropertyByName(StringTable.StringLookup.oDj(2316)).SetValue(jogWheel, Color.Gray);
			GetPropertyByName(StringTable.StringLookup.oDj(6820)).SetValue(jogWheel, Color.Red);
			GetPropertyByName(StringTable.StringLookup.oDj(6852)).SetValue(jogWheel, Color.Green);

			GetPropertyByName(StringTable.StringLookup.oDj(6478)).SetValue(jogWheel, 15);
			GetPropertyByName(StringTable.StringLookup.oDj(6502)).SetValue(jogWheel, 0);
			GetPropertyByName(StringTable.StringLookup.oDj(6434)).SetValue(jogWheel, ProppFrexx.UI.JogWheel.WheelDrawingStyle.InnerSunkenOuterRaised);

			GetPropertyByName(StringTable.StringLookup.oDj(6880)).SetValue(jogWheel, Color.White);
			GetPropertyByName(StringTable.StringLookup.oDj(6904)).SetValue(jogWheel, 0.6f);
			GetPropertyByName(StringTable.StringLookup.oDj(6928)).SetValue(jogWheel, Color.White);
			GetPropertyByName(StringTable.StringLookup.oDj(6952)).SetValue(jogWheel, 0.85f);

			// These four values are doubles; keep the .0 suffixes.
			GetPropertyByName(StringTable.StringLookup.oDj(2708)).SetValue(jogWheel, -100.0);
			GetPropertyByName(StringTable.StringLookup.oDj(2726)).SetValue(jogWheel, 100.0);
			GetPropertyByName(StringTable.StringLookup.oDj(2820)).SetValue(jogWheel, 1.0);
			GetPropertyByName(StringTable.StringLookup.oDj(2846)).SetValue(jogWheel, 10.0);

			GetPropertyByName(StringTable.StringLookup.oDj(2100)).SetValue(jogWheel, true);
			GetPropertyByName(StringTable.StringLookup.oDj(6604)).SetValue(jogWheel, ProppFrexx.UI.JogWheel.JogWheelMode.JogAndScrub);
			GetPropertyByName(StringTable.StringLookup.oDj(2872)).SetValue(jogWheel, 0.0);
			// Update the layout.
			designerActionUIService.Refresh(Component);
		}

		/// <summary>
		/// Returns the associated actions.
		/// </summary>
		/// <returns>The associated actions.</returns>
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			// Items appear in the order listed. A header's text is also its category key, so each
			// header and the items under it must use the same string. Property item names must
			// match public properties of this class, not of the control. The method item must name
			// a public method of this class, and its final true also lists it as a designer verb.
			DesignerActionItemCollection actionItemCollection = new DesignerActionItemCollection()
			{
				new DesignerActionHeaderItem(StringTable.StringLookup.oDj(2886)),
				new DesignerActionHeaderItem(StringTable.StringLookup.oDj(2910)),
				new DesignerActionHeaderItem(StringTable.StringLookup.oDj(2930)), 

				new DesignerActionPropertyItem(StringTable.StringLookup.oDj(1968),
					StringTable.StringLookup.oDj(3078), StringTable.StringLookup.oDj(2886),
					StringTable.StringLookup.oDj(3110)),

				new DesignerActionPropertyItem(StringTable.StringLookup.oDj(6434),
					StringTable.StringLookup.oDj(6976), StringTable.StringLookup.oDj(2886),
					StringTable.StringLookup.oDj(7004)),

				new DesignerActionPropertyItem(StringTable.StringLookup.oDj(6458),
					StringTable.StringLookup.oDj(7118), StringTable.StringLookup.oDj(2886),
					StringTable.StringLookup.oDj(7142)),

				new DesignerActionPropertyItem(StringTable.StringLookup.oDj(2292),
					StringTable.StringLookup.oDj(7224), StringTable.StringLookup.oDj(2886),
					StringTable.StringLookup.oDj(7252)),

				new DesignerActionPropertyItem(StringTable.StringLookup.oDj(6478),
					StringTable.StringLookup.oDj(7370), StringTable.StringLookup.oDj(2886),
					StringTable.StringLookup.oDj(7398)),

				new DesignerActionPropertyItem(StringTable.StringLookup.oDj(6502),
					StringTable.StringLookup.oDj(7476), StringTable.StringLookup.oDj(2886),
					StringTable.StringLookup.oDj(7506)),

				new DesignerActionPropertyItem(StringTable.StringLookup.oDj(6528),
					StringTable.StringLookup.oDj(7618), StringTable.StringLookup.oDj(2886),
					StringTable.StringLookup.oDj(7662)),

				new DesignerActionPropertyItem(StringTable.StringLookup.oDj(6566),
					StringTable.StringLookup.oDj(7752), StringTable.StringLookup.oDj(2886),
					StringTable.StringLookup.oDj(7796)),

				new DesignerActionMethodItem(this,
					StringTable.StringLookup.oDj(3860), StringTable.StringLookup.oDj(3890),
					StringTable.StringLookup.oDj(2886), StringTable.StringLookup.oDj(3928), true),

				new DesignerActionPropertyItem(StringTable.StringLookup.oDj(6604),
					StringTable.StringLookup.oDj(7886), StringTable.StringLookup.oDj(2910),
					StringTable.StringLookup.oDj(7912)),

				new DesignerActionPropertyItem(StringTable.StringLookup.oDj(6654),
					StringTable.StringLookup.oDj(8008), StringTable.StringLookup.oDj(2910),
					 StringTable.StringLookup.oDj(8048))
			};

			//
			// The remaining part is a read-only text item showing the location
			// and size of the control.
			//
			StringBuilder sb = new StringBuilder(42);
			// This is rebuilt each time the panel asks for items, so it always shows the current
			// location and size. The 42 is only the builder's starting capacity.
			sb.Append(jogWheel.Location);
			sb.Append(StringTable.StringLookup.oDj(4230));
			sb.Append(jogWheel.Size);

			// The text item is filed under the third header's category.
			actionItemCollection.Add(new DesignerActionTextItem(sb.ToString(), StringTable.StringLookup.oDj(2930)));

			return actionItemCollection;
		}

		#endregion

		#region Fields

		/// <summary>
		/// The JogWheel instance to encapsulates.
		/// </summary>
		private ProppFrexx.UI.JogWheel jogWheel;

		/// <summary>
		/// A reference to the <see cref="DesignerActionUIService"/>.
		/// </summary>
		private DesignerActionUIService designerActionUIService;

		#endregion
	}
}
