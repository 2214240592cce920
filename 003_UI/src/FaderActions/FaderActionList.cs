/*
 * Gives an AVFader its smart-tag panel at design time; FaderDesigner creates one instance and
 * caches it. Wrapper properties read the fader directly and write through PropertyDescriptors
 * found by name, so changes pass through the designer's change notifications. Preset works as a
 * write-only trigger. ResetDefaults writes fixed values into a long series of fader properties.
 * GetSortedActionItems lays out the panel as two groups of items plus a position line.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using ProppFrexx.UI;

namespace FaderActions
{
    internal class FaderActionList : DesignerActionList
    {
        /// <summary>
        /// Set with an as cast, so it is null when the component is not an AVFader; every member
        /// below dereferences it.
        /// </summary>
        private AVFader fader;
        /// <summary>
        /// Taken once from the component's site; Preset and ResetDefaults use it to rebuild the
        /// open panel after their writes.
        /// </summary>
        private DesignerActionUIService designerActionUIService;
        public FaderActionList(IComponent component) : base(component)
        {
            fader = component as AVFader;
            designerActionUIService = GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;
        }

        /// <summary>
        /// Resolves the name against the fader's descriptors as filtered by FaderDesigner. An
        /// unknown or removed name throws ArgumentException, with the name as the parameter name.
        /// Any name FaderDesigner removes therefore cannot be written from this class.
        /// </summary>
        private PropertyDescriptor GetPropertyByName(string propertyName)
        {
            PropertyDescriptor property = System.ComponentModel.TypeDescriptor.GetProperties(fader)[propertyName];
            if (property == null)
            {
                throw new ArgumentException(global::StringTable.StringLookup.oDj(1670), propertyName);
            }

            return property;
        }

        /// <summary>
        /// Each wrapper's getter reads the fader directly. Each setter writes through the
        /// descriptor, so the change is recorded as a component change rather than a bare
        /// assignment.
        /// </summary>
        public int CenterOffset
        {
            get => fader.CenterOffset;
            set => GetPropertyByName(global::StringTable.StringLookup.oDj(1746)).SetValue(fader, value);
        }

        /// <summary>
        /// Because this wrapper is enum-typed, the panel edits it as a drop-down of the enum's
        /// values.
        /// </summary>
        public AVFader.FaderStyle FaderAlign
        {
            get => fader.FaderAlign;
            set => GetPropertyByName(global::StringTable.StringLookup.oDj(1774)).SetValue(fader, value);
        }

        public AVFader.OrientationStyle Orientation
        {
            get => fader.Orientation;
            set => GetPropertyByName(global::StringTable.StringLookup.oDj(1798)).SetValue(fader, value);
        }

        public AVFader.ShowMarkerStyle ShowMarkers
        {
            get => fader.ShowMarkers;
            set => GetPropertyByName(global::StringTable.StringLookup.oDj(1824)).SetValue(fader, value);
        }

        public AVFader.ShowDefaultMarkerStyle ShowDefaultMarkers
        {
            get => fader.ShowDefaultMarkers;
            set => GetPropertyByName(global::StringTable.StringLookup.oDj(1850)).SetValue(fader, value);
        }

        public AVFader.LineStyle ShowLine
        {
            get => fader.ShowLine;
            set => GetPropertyByName(global::StringTable.StringLookup.oDj(1890)).SetValue(fader, value);
        }

        public AVFader.ShowLevelTextStyle ShowLevelText
        {
            get => fader.ShowLevelText;
            set => GetPropertyByName(global::StringTable.StringLookup.oDj(2428)).SetValue(fader, value);
        }

        public bool ScaleLogarithmic
        {
            get => fader.ScaleLogarithmic;
            set => GetPropertyByName(global::StringTable.StringLookup.oDj(1910)).SetValue(fader, value);
        }

        public bool IsDBValue
        {
            get => fader.IsDBValue;
            set => GetPropertyByName(global::StringTable.StringLookup.oDj(1946)).SetValue(fader, value);
        }

        /// <summary>
        /// The getter always reports Custom, so after each refresh the panel shows Custom and never
        /// the preset that was applied.
        /// </summary>
        public AVFader.LayoutPresets Preset
        {
            get => AVFader.LayoutPresets.Custom;
            set
            {
                // Custom carries no layout, so it is dropped before any descriptor write or
                // refresh.
                if (value == AVFader.LayoutPresets.Custom)
                {
                    return;
                }

                // The fader-side Preset write may change other values the panel displays, so the
                // panel is rebuilt to read every item again.
                GetPropertyByName(global::StringTable.StringLookup.oDj(1968)).SetValue(fader, value);
                designerActionUIService.Refresh(Component);
            }
        }

        /// <summary>
        /// Writes a fixed value to each property in turn, and each write is its own component
        /// change. Every name is resolved by its lookup index, so a wrong index shows up only at
        /// run time, as the ArgumentException from GetPropertyByName.
        /// </summary>
        public void ResetDefaults()
        {
            GetPropertyByName(global::StringTable.StringLookup.oDj(1984)).SetValue(fader, null);
            GetPropertyByName(global::StringTable.StringLookup.oDj(2018)).SetValue(fader, Color.Empty);
            GetPropertyByName(global::StringTable.StringLookup.oDj(2040)).SetValue(fader, Color.Empty);
            GetPropertyByName(global::StringTable.StringLookup.oDj(2062)).SetValue(fader, null);
            // These two indices are the ones the CenterOffset and FaderAlign setters use, so those
            // panel values return to 0 and Center.
            GetPropertyByName(global::StringTable.StringLookup.oDj(1746)).SetValue(fader, 0);
            GetPropertyByName(global::StringTable.StringLookup.oDj(1774)).SetValue(fader, AVFader.FaderStyle.Center);
            GetPropertyByName(global::StringTable.StringLookup.oDj(2074)).SetValue(fader, AVFader.ShowToolTipStyle.None);
            GetPropertyByName(global::StringTable.StringLookup.oDj(1910)).SetValue(fader, false);
            GetPropertyByName(global::StringTable.StringLookup.oDj(2100)).SetValue(fader, true);
            GetPropertyByName(global::StringTable.StringLookup.oDj(2140)).SetValue(fader, 10);
            GetPropertyByName(global::StringTable.StringLookup.oDj(2166)).SetValue(fader, Color.DarkGray);
            GetPropertyByName(global::StringTable.StringLookup.oDj(2198)).SetValue(fader, Color.Gray);
            GetPropertyByName(global::StringTable.StringLookup.oDj(2224)).SetValue(fader, Color.DimGray);
            GetPropertyByName(global::StringTable.StringLookup.oDj(2248)).SetValue(fader, AVFader.FocusStyle.CornersOnly);
            GetPropertyByName(global::StringTable.StringLookup.oDj(2270)).SetValue(fader, 2);
            GetPropertyByName(global::StringTable.StringLookup.oDj(2292)).SetValue(fader, 0);
            GetPropertyByName(global::StringTable.StringLookup.oDj(2316)).SetValue(fader, Color.Transparent);
            GetPropertyByName(global::StringTable.StringLookup.oDj(2352)).SetValue(fader, Color.LightGreen);
            GetPropertyByName(global::StringTable.StringLookup.oDj(2390)).SetValue(fader, Color.Salmon);
            // ShowLine, ShowMarkers, ShowDefaultMarkers and ShowLevelText are reset with the same
            // indices their wrappers use.
            GetPropertyByName(global::StringTable.StringLookup.oDj(1890)).SetValue(fader, AVFader.LineStyle.None);
            GetPropertyByName(global::StringTable.StringLookup.oDj(1824)).SetValue(fader,
                AVFader.ShowMarkerStyle.BothSidesBehind);
            GetPropertyByName(global::StringTable.StringLookup.oDj(1850)).SetValue(fader,
                AVFader.ShowDefaultMarkerStyle.BothSides);
            GetPropertyByName(global::StringTable.StringLookup.oDj(2428)).SetValue(fader,
                AVFader.ShowLevelTextStyle.None);
            GetPropertyByName(global::StringTable.StringLookup.oDj(2458)).SetValue(fader,
                ContentAlignment.MiddleCenter);
            // Both size values are width 5, height 1.
            GetPropertyByName(global::StringTable.StringLookup.oDj(2490)).SetValue(fader, new Size(5, 1));
            GetPropertyByName(global::StringTable.StringLookup.oDj(2528)).SetValue(fader, new Size(5, 1));
            GetPropertyByName(global::StringTable.StringLookup.oDj(2574)).SetValue(fader, null);
            GetPropertyByName(global::StringTable.StringLookup.oDj(2596)).SetValue(fader, null);
            GetPropertyByName(global::StringTable.StringLookup.oDj(2636)).SetValue(fader, null);
            GetPropertyByName(global::StringTable.StringLookup.oDj(2676)).SetValue(fader, null);
            // Orientation and IsDBValue use their wrappers' indices and reset to
            // Vertical_BottomToTop and false.
            GetPropertyByName(global::StringTable.StringLookup.oDj(1798)).SetValue(fader,
                AVFader.OrientationStyle.Vertical_BottomToTop);
            GetPropertyByName(global::StringTable.StringLookup.oDj(1946)).SetValue(fader, false);
            GetPropertyByName(global::StringTable.StringLookup.oDj(2708)).SetValue(fader, 0.0);
            GetPropertyByName(global::StringTable.StringLookup.oDj(2726)).SetValue(fader, 100.0);
            GetPropertyByName(global::StringTable.StringLookup.oDj(2744)).SetValue(fader, 0.0);
            GetPropertyByName(global::StringTable.StringLookup.oDj(2772)).SetValue(fader, 0.0);
            GetPropertyByName(global::StringTable.StringLookup.oDj(2794)).SetValue(fader, 100.0);
            GetPropertyByName(global::StringTable.StringLookup.oDj(2820)).SetValue(fader, 1.0);
            GetPropertyByName(global::StringTable.StringLookup.oDj(2846)).SetValue(fader, 10.0);
            GetPropertyByName(global::StringTable.StringLookup.oDj(2872)).SetValue(fader, 0.0);
            // A single Refresh after all writes rebuilds the panel so every item shows its reset
            // value.
            designerActionUIService.Refresh(Component);
        }

        /// <summary>
        /// Rebuilt each time the panel requests it. Seven property items and the method item use
        /// the first header's category. The last two property items use the second header's
        /// category, and the position line uses the third. Each item's name must match a public
        /// member of this list.
        /// </summary>
        public override DesignerActionItemCollection GetSortedActionItems()
        {
            DesignerActionItemCollection items = new DesignerActionItemCollection
            {
                new DesignerActionHeaderItem(global::StringTable.StringLookup.oDj(2886)),
                new DesignerActionHeaderItem(global::StringTable.StringLookup.oDj(2910)),
                new DesignerActionHeaderItem(global::StringTable.StringLookup.oDj(2930)),
                new DesignerActionPropertyItem(global::StringTable.StringLookup.oDj(1798),
                    global::StringTable.StringLookup.oDj(2956), global::StringTable.StringLookup.oDj(2886),
                    global::StringTable.StringLookup.oDj(2984)),
                new DesignerActionPropertyItem(global::StringTable.StringLookup.oDj(1968),
                    global::StringTable.StringLookup.oDj(3078), global::StringTable.StringLookup.oDj(2886),
                    global::StringTable.StringLookup.oDj(3110)),
                new DesignerActionPropertyItem(global::StringTable.StringLookup.oDj(1774),
                    global::StringTable.StringLookup.oDj(3182), global::StringTable.StringLookup.oDj(2886),
                    global::StringTable.StringLookup.oDj(3210)),
                new DesignerActionPropertyItem(global::StringTable.StringLookup.oDj(1746),
                    global::StringTable.StringLookup.oDj(3296), global::StringTable.StringLookup.oDj(2886),
                    global::StringTable.StringLookup.oDj(3328)),
                new DesignerActionPropertyItem(global::StringTable.StringLookup.oDj(1850),
                    global::StringTable.StringLookup.oDj(3424), global::StringTable.StringLookup.oDj(2886),
                    global::StringTable.StringLookup.oDj(3470)),
                new DesignerActionPropertyItem(global::StringTable.StringLookup.oDj(1824),
                    global::StringTable.StringLookup.oDj(3584), global::StringTable.StringLookup.oDj(2886),
                    global::StringTable.StringLookup.oDj(3614)),
                new DesignerActionPropertyItem(global::StringTable.StringLookup.oDj(1890),
                    global::StringTable.StringLookup.oDj(3712), global::StringTable.StringLookup.oDj(2886),
                    global::StringTable.StringLookup.oDj(3748)),
                new DesignerActionMethodItem(this, global::StringTable.StringLookup.oDj(3860),
                    global::StringTable.StringLookup.oDj(3890), global::StringTable.StringLookup.oDj(2886),
                    global::StringTable.StringLookup.oDj(3928), true),
                new DesignerActionPropertyItem(global::StringTable.StringLookup.oDj(1910),
                    global::StringTable.StringLookup.oDj(3990), global::StringTable.StringLookup.oDj(2910),
                    global::StringTable.StringLookup.oDj(4028)),
                new DesignerActionPropertyItem(global::StringTable.StringLookup.oDj(1946),
                    global::StringTable.StringLookup.oDj(4114), global::StringTable.StringLookup.oDj(2910),
                    global::StringTable.StringLookup.oDj(4140))
            };
            // Built from the fader's Location and Size at the moment the items are requested, so
            // it stays as it is until the panel rebuilds. The 42 is only a starting capacity.
            System.Text.StringBuilder text = new System.Text.StringBuilder(42);
            text.Append(fader.Location);
            text.Append(global::StringTable.StringLookup.oDj(4230));
            text.Append(fader.Size);
            items.Add(new DesignerActionTextItem(text.ToString(),
                global::StringTable.StringLookup.oDj(2930)));
            return items;
        }
    }
}
