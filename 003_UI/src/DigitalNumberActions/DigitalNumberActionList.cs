/*
 * Gives a DigitalNumber its smart-tag panel at design time; DigitalNumberDesigner creates one
 * instance and caches it. Each wrapper property reads the control directly but writes back through
 * a PropertyDescriptor that GetPropertyByName finds, so edits go through the designer's change
 * notifications. InvertColors and ResetDefaults build on those wrapper setters.
 * GetSortedActionItems describes the panel, binding each item by name to a property or method of
 * this class.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using ProppFrexx.UI;

namespace DigitalNumberActions
{
    internal class DigitalNumberActionList : DesignerActionList
    {
        /// <summary>
        /// Set with an as cast, so it is null when the component is not a DigitalNumber; every
        /// member below dereferences it.
        /// </summary>
        private DigitalNumber digitalNumber;
        /// <summary>
        /// Taken once from the component's site; used by ResetDefaults to rebuild an open panel so
        /// it shows the new values.
        /// </summary>
        private DesignerActionUIService designerActionUIService;
        public DigitalNumberActionList(IComponent component) : base(component)
        {
            digitalNumber = component as DigitalNumber;
            designerActionUIService = GetService(typeof(DesignerActionUIService)) as
                DesignerActionUIService;
        }

        /// <summary>
        /// Searches the component's descriptor collection, which at design time has already passed
        /// through DigitalNumberDesigner's property filtering. A name that is unknown or filtered
        /// out throws ArgumentException, with the requested name as the parameter name.
        /// </summary>
        private PropertyDescriptor GetPropertyByName(string propertyName)
        {
            PropertyDescriptor property = System.ComponentModel.TypeDescriptor.GetProperties(digitalNumber)[propertyName];
            if (property == null)
            {
                throw new ArgumentException(global::StringTable.StringLookup.oDj(4514), propertyName);
            }

            return property;
        }

        /// <summary>
        /// All wrappers follow one pattern. The getter reads the control directly. The setter
        /// writes through the descriptor, so the change is recorded as a component change for
        /// serialization and undo. The lookup passed in must resolve to the matching control
        /// property's name.
        /// </summary>
        public Color BackColor
        {
            get => digitalNumber.BackColor;
            set => GetPropertyByName(global::StringTable.StringLookup.oDj(2018)).SetValue(digitalNumber, value);
        }

        public Color ForeColor
        {
            get => digitalNumber.ForeColor;
            set => GetPropertyByName(global::StringTable.StringLookup.oDj(2040)).SetValue(digitalNumber, value);
        }

        public int IntegralNumbers
        {
            get => digitalNumber.IntegralNumbers;
            set => GetPropertyByName(global::StringTable.StringLookup.oDj(4602)).SetValue(digitalNumber, value);
        }

        public int DecimalPlaces
        {
            get => digitalNumber.DecimalPlaces;
            set => GetPropertyByName(global::StringTable.StringLookup.oDj(4636)).SetValue(digitalNumber, value);
        }

        public bool DimEffect
        {
            get => digitalNumber.DimEffect;
            set => GetPropertyByName(global::StringTable.StringLookup.oDj(4666)).SetValue(digitalNumber, value);
        }

        public bool SuppressLeadingZero
        {
            get => digitalNumber.SuppressLeadingZero;
            set => GetPropertyByName(global::StringTable.StringLookup.oDj(4688)).SetValue(digitalNumber, value);
        }

        /// <summary>
        /// Each RGB channel becomes 255 minus its value. For example, black (0, 0, 0) becomes (255,
        /// 255, 255) and red (255, 0, 0) becomes (0, 255, 255). The three-argument FromArgb makes
        /// both results fully opaque, whatever the source alpha.
        /// </summary>
        public void InvertColors()
        {
            Color back = digitalNumber.BackColor;
            BackColor = Color.FromArgb(255 - back.R, 255 - back.G, 255 - back.B);
            Color fore = digitalNumber.ForeColor;
            ForeColor = Color.FromArgb(255 - fore.R, 255 - fore.G, 255 - fore.B);
        }

        /// <summary>
        /// Layout is suspended around the assignments, so the control lays out once at
        /// ResumeLayout. The closing Refresh rebuilds the open panel so its items read the reset
        /// values.
        /// </summary>
        public void ResetDefaults()
        {
            digitalNumber.SuspendLayout();
            BackColor = Color.Black;
            ForeColor = Color.Red;
            // Properties that have no wrapper are looked up with nameof, so renaming them on
            // DigitalNumber is checked at compile time.
            GetPropertyByName(nameof(DigitalNumber.NumberAlign)).SetValue(digitalNumber, ContentAlignment.MiddleCenter);
            IntegralNumbers = 4;
            DecimalPlaces = 2;
            SuppressLeadingZero = false;
            GetPropertyByName(nameof(DigitalNumber.ShowSeconday)).SetValue(digitalNumber, true);
            DimEffect = true;
            GetPropertyByName(nameof(DigitalNumber.Secondary)).SetValue(digitalNumber, "");
            GetPropertyByName(nameof(DigitalNumber.Number)).SetValue(digitalNumber, 0.0);
            digitalNumber.ResumeLayout();
            designerActionUIService.Refresh(Component);
        }

        /// <summary>
        /// Builds the panel content each time the panel requests it. Items appear under the header
        /// whose display name equals their category string. Each property item must name a public
        /// property of this list, and the method item must name a public method of it.
        /// </summary>
        public override DesignerActionItemCollection GetSortedActionItems()
        {
            // All six property items and the method item use the first header's category. The
            // method item's final true also offers it as a designer verb.
            DesignerActionItemCollection items = new DesignerActionItemCollection
            {
                new DesignerActionHeaderItem(global::StringTable.StringLookup.oDj(2886)),
                new DesignerActionHeaderItem(global::StringTable.StringLookup.oDj(2910)),
                new DesignerActionHeaderItem(global::StringTable.StringLookup.oDj(2930)),
                new DesignerActionPropertyItem(global::StringTable.StringLookup.oDj(2018),
                    global::StringTable.StringLookup.oDj(4730), global::StringTable.StringLookup.oDj(2886),
                    global::StringTable.StringLookup.oDj(4756)),
                new DesignerActionPropertyItem(global::StringTable.StringLookup.oDj(2040),
                    global::StringTable.StringLookup.oDj(4818), global::StringTable.StringLookup.oDj(2886),
                    global::StringTable.StringLookup.oDj(4844)),
                new DesignerActionPropertyItem(global::StringTable.StringLookup.oDj(4602),
                    global::StringTable.StringLookup.oDj(4942), global::StringTable.StringLookup.oDj(2886),
                    global::StringTable.StringLookup.oDj(4980)),
                new DesignerActionPropertyItem(global::StringTable.StringLookup.oDj(4636),
                    global::StringTable.StringLookup.oDj(5096), global::StringTable.StringLookup.oDj(2886),
                    global::StringTable.StringLookup.oDj(5130)),
                new DesignerActionPropertyItem(global::StringTable.StringLookup.oDj(4666),
                    global::StringTable.StringLookup.oDj(5230), global::StringTable.StringLookup.oDj(2886),
                    global::StringTable.StringLookup.oDj(5262)),
                new DesignerActionPropertyItem(global::StringTable.StringLookup.oDj(4688),
                    global::StringTable.StringLookup.oDj(5422), global::StringTable.StringLookup.oDj(2886),
                    global::StringTable.StringLookup.oDj(5470)),
                new DesignerActionMethodItem(this, global::StringTable.StringLookup.oDj(3860),
                    global::StringTable.StringLookup.oDj(3890), global::StringTable.StringLookup.oDj(2886),
                    global::StringTable.StringLookup.oDj(5566), true)
            };
            // Status line showing the control's Location and Size, joined by a looked-up separator
            // and placed under the third header. It is built here, so it changes only when the
            // panel rebuilds. The 42 is only the builder's starting capacity.
            System.Text.StringBuilder text = new System.Text.StringBuilder(42);
            text.Append(digitalNumber.Location);
            text.Append(global::StringTable.StringLookup.oDj(4230));
            text.Append(digitalNumber.Size);
            items.Add(new DesignerActionTextItem(text.ToString(),
                global::StringTable.StringLookup.oDj(2930)));
            return items;
        }
    }
}
