/*
 * Design-time designer for AVFader, built the same way as DigitalNumberDesigner. It builds one
 * FaderActionList for the smart-tag panel on first read and then reuses it. Its verbs open an
 * AboutForm, or a RegistrationForm for a time-limited license, each owned by the fader. Its filter
 * overrides remove fixed property and event names, which also decides which names FaderActionList
 * can resolve.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;

namespace FaderDesigners
{
    internal class FaderDesigner : ControlDesigner
    {
        /// <summary>
        /// Created on the first read of ActionLists and reused for the rest of this designer's
        /// life.
        /// </summary>
        private DesignerActionListCollection actionLists;
        private DesignerVerbCollection verbs;
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                if (actionLists == null)
                {
                    actionLists = new DesignerActionListCollection();
                    actionLists.Add(new FaderActions.FaderActionList(Component));
                }

                return actionLists;
            }
        }

        public override DesignerVerbCollection Verbs
        {
            get
            {
                // Built once, so IsTimeLimited is checked only on the first read. The direct cast
                // throws InvalidCastException if the component is not an AVFader.
                if (verbs == null)
                {
                    verbs = new DesignerVerbCollection();
                    if (((global::ProppFrexx.UI.AVFader)Component).License.IsTimeLimited())
                    {
                        verbs.Add(new DesignerVerb(global::StringTable.StringLookup.oDj(508), ShowRegistration));
                    }

                    // The about verb is always present; it comes after the registration verb when
                    // that verb is added.
                    verbs.Add(new DesignerVerb(global::StringTable.StringLookup.oDj(534), ShowAbout));
                }

                return verbs;
            }
        }

        /// <summary>
        /// Passes the fader's License to the form and shows the form modally, owned by the fader.
        /// </summary>
        private void ShowAbout(object sender, EventArgs e)
        {
            SettingsDialogs.AboutForm form = new SettingsDialogs.AboutForm(((global::ProppFrexx.UI.AVFader)Component).License);
            form.ShowDialog((global::ProppFrexx.UI.AVFader)Component);
        }

        /// <summary>
        /// Reachable only through the verb added when the license was time-limited on the first
        /// read of Verbs.
        /// </summary>
        private void ShowRegistration(object sender, EventArgs e)
        {
            TimerDialogs.RegistrationForm form = new TimerDialogs.RegistrationForm(((global::ProppFrexx.UI.AVFader)Component).License);
            form.ShowDialog((global::ProppFrexx.UI.AVFader)Component);
        }

        /// <summary>
        /// Removes twenty names; IDictionary.Remove ignores a key that is not in the dictionary.
        /// This is DigitalNumberDesigner's list without three names. Two of those, oDj(1984) and
        /// oDj(2062), are written by FaderActionList.ResetDefaults through GetPropertyByName, so
        /// removing them here would make that reset throw.
        /// </summary>
        protected override void PostFilterProperties(System.Collections.IDictionary properties)
        {
            properties.Remove(global::StringTable.StringLookup.oDj(554));
            properties.Remove(global::StringTable.StringLookup.oDj(600));
            properties.Remove(global::StringTable.StringLookup.oDj(632));
            properties.Remove(global::StringTable.StringLookup.oDj(664));
            properties.Remove(global::StringTable.StringLookup.oDj(710));
            properties.Remove(global::StringTable.StringLookup.oDj(736));
            properties.Remove(global::StringTable.StringLookup.oDj(762));
            properties.Remove(global::StringTable.StringLookup.oDj(790));
            properties.Remove(global::StringTable.StringLookup.oDj(808));
            properties.Remove(global::StringTable.StringLookup.oDj(826));
            properties.Remove(global::StringTable.StringLookup.oDj(868));
            properties.Remove(global::StringTable.StringLookup.oDj(896));
            properties.Remove(global::StringTable.StringLookup.oDj(932));
            properties.Remove(global::StringTable.StringLookup.oDj(952));
            properties.Remove(global::StringTable.StringLookup.oDj(980));
            properties.Remove(global::StringTable.StringLookup.oDj(1006));
            properties.Remove(global::StringTable.StringLookup.oDj(1032));
            properties.Remove(global::StringTable.StringLookup.oDj(1056));
            properties.Remove(global::StringTable.StringLookup.oDj(1092));
            properties.Remove(global::StringTable.StringLookup.oDj(1130));
        }

        /// <summary>
        /// Removes sixteen event names from the designer's events list; DigitalNumberDesigner
        /// removes each of these too.
        /// </summary>
        protected override void PostFilterEvents(System.Collections.IDictionary events)
        {
            events.Remove(global::StringTable.StringLookup.oDj(1142));
            events.Remove(global::StringTable.StringLookup.oDj(1158));
            events.Remove(global::StringTable.StringLookup.oDj(1172));
            events.Remove(global::StringTable.StringLookup.oDj(1200));
            events.Remove(global::StringTable.StringLookup.oDj(1228));
            events.Remove(global::StringTable.StringLookup.oDj(1260));
            events.Remove(global::StringTable.StringLookup.oDj(1292));
            events.Remove(global::StringTable.StringLookup.oDj(1320));
            events.Remove(global::StringTable.StringLookup.oDj(1342));
            events.Remove(global::StringTable.StringLookup.oDj(1366));
            events.Remove(global::StringTable.StringLookup.oDj(1400));
            events.Remove(global::StringTable.StringLookup.oDj(1442));
            events.Remove(global::StringTable.StringLookup.oDj(1502));
            events.Remove(global::StringTable.StringLookup.oDj(1548));
            events.Remove(global::StringTable.StringLookup.oDj(1598));
            events.Remove(global::StringTable.StringLookup.oDj(1638));
        }
    }
}
