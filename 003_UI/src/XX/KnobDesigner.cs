using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;

namespace XX
{
	/// <summary>Design-time support of the RotaryKnob control.</summary>
	class KnobDesigner : ControlDesigner
	{
		#region Methods

		/// <summary>
		/// Called by the Visual Studio .NET Designer to filter the
		/// properties of the underlying RotaryKnob control.
		/// </summary>
		/// <param name="properties">The properties to filter.</param>
		/// <remarks><para>This method removes the properties that are not used
		/// by the RotaryKnob control.</para></remarks>
		protected override void PostFilterProperties(IDictionary properties)
		{
			properties.Remove(StringTable.StringLookup.oDj(554));
			properties.Remove(StringTable.StringLookup.oDj(600));
			properties.Remove(StringTable.StringLookup.oDj(632));
			properties.Remove(StringTable.StringLookup.oDj(664));
			properties.Remove(StringTable.StringLookup.oDj(710));
			properties.Remove(StringTable.StringLookup.oDj(736));
			properties.Remove(StringTable.StringLookup.oDj(762));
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
		}

		/// <summary>
		/// Called by the Visual Studio .NET Designer to filter the events
		/// of the underlying RotaryKnob control.
		/// </summary>
		/// <param name="events">The events collection to filter.</param>
		protected override void PostFilterEvents(IDictionary events)
		{
			// The following events are not used in the RotaryKnob control so will
			// be hidden in the properties window at design and run time.
			events.Remove(StringTable.StringLookup.oDj(1142));
			events.Remove(StringTable.StringLookup.oDj(1158));
			events.Remove(StringTable.StringLookup.oDj(1172));
			events.Remove(StringTable.StringLookup.oDj(1200));
			events.Remove(StringTable.StringLookup.oDj(1228));
			events.Remove(StringTable.StringLookup.oDj(1260));
			events.Remove(StringTable.StringLookup.oDj(1292));
			events.Remove(StringTable.StringLookup.oDj(1320));
			events.Remove(StringTable.StringLookup.oDj(1342));
			events.Remove(StringTable.StringLookup.oDj(1366));
			events.Remove(StringTable.StringLookup.oDj(1400));
			events.Remove(StringTable.StringLookup.oDj(1442));
			events.Remove(StringTable.StringLookup.oDj(1502));
			events.Remove(StringTable.StringLookup.oDj(1548));
			events.Remove(StringTable.StringLookup.oDj(1598));
			events.Remove(StringTable.StringLookup.oDj(1638));
		}
		#endregion

		#region Properties

		/// <summary>
		/// Must override the read-only <see cref="Verbs"/> property otherwise the designer
		/// action verbs from the Design-time collection will not show.
		/// </summary>
		public override DesignerVerbCollection Verbs
		{
			get
			{
				if (verbs == null)
				{
					verbs = new DesignerVerbCollection();
					if (((ProppFrexx.UI.RotaryKnob)Component).activeLicense.IsTimeLimited())
					{
						verbs.Add(new DesignerVerb(StringTable.StringLookup.oDj(508), new EventHandler(ShowRegistrationForm)));
					}
					verbs.Add(new DesignerVerb(StringTable.StringLookup.oDj(534), new EventHandler(ShowAboutForm)));
				}

				return verbs;
			}
		}

		/// <summary>
		/// Shows the about form from the designer verb.
		/// </summary>
		/// <param name="sender">The event source (designer verb).</param>
		/// <param name="e">The event arguments.</param>
		private void ShowAboutForm(object sender, EventArgs e)
		{
			SettingsDialogs.AboutForm aboutForm = new SettingsDialogs.AboutForm(((ProppFrexx.UI.RotaryKnob)Component).activeLicense);
			aboutForm.ShowDialog((ProppFrexx.UI.RotaryKnob)Component);
		}

		/// <summary>
		/// Shows the registration form from the designer verb.
		/// </summary>
		/// <param name="sender">The event source (designer verb).</param>
		/// <param name="e">The event arguments.</param>
		private void ShowRegistrationForm(object sender, EventArgs e)
		{
			TimerDialogs.RegistrationForm registrationForm = new TimerDialogs.RegistrationForm(((ProppFrexx.UI.RotaryKnob)Component).activeLicense);
			registrationForm.ShowDialog((ProppFrexx.UI.RotaryKnob)Component);
		}
		#endregion
		#region Fields

		private DesignerVerbCollection verbs;

		#endregion
	}
}
