/*
 * Builds GDI+ brushes and ColorBlend gradient stop lists for checked, pressed and selected
 * buttons, menu items, tabs, tab emblems and the menu image margin, reading every color from a
 * BentleyProfessionalColorTable. Each brush method has an overload that takes only the area and
 * forwards to BentleyProfessionalColorTable.SharedInstance. Most brush methods test
 * ShouldUseFlatColoring first and return a solid brush, then use ShouldUseVistaColoring to pick
 * between two sets of stop positions. The private helpers fix where the stops sit; the public
 * methods decide which table colors go into them and pass the blend and area to the vertical or
 * horizontal gradient helper of ColorUtilities. No state is kept between calls, and each call
 * builds a new ColorBlend.
 */
#region

using System.Drawing;
using System.Drawing.Drawing2D;
using BentleyColor = Bentley.UI.Drawing.ColorUtilities;

#endregion

namespace Bentley.UI.Drawing
{
    public static class BentleyProfessionalColorTableBrushFactory
    {
        #region Support Methods - Color Blend Creation

        /// <summary>
        /// Four-stop blend with stops at 0, 0.25, 0.45 and 1. The two middle colors are only 0.2
        /// apart, so in a 20-pixel-high area the change from col2 to col3 happens between about 5
        /// and 9 pixels down. The "1f *" factors leave each fraction unchanged.
        /// </summary>
        private static ColorBlend CreateVistaFlatItemColorBlend(Color col1, Color col2, Color col3, Color col4)
        {
            var blend = new ColorBlend(4);
            blend.Positions[0] = 0f;
            blend.Colors[0] = col1;
            blend.Positions[1] = 1f * 0.25f;
            blend.Colors[1] = col2;
            blend.Positions[2] = 1f * 0.45f;
            blend.Colors[2] = col3;
            blend.Positions[3] = 1f * 1f;
            blend.Colors[3] = col4;

            return blend;
        }

        /// <summary>
        /// Three evenly spaced stops at 0, 0.5 and 1. This is the non-Vista form of the button
        /// blends, so the table's Middle2 color has no effect there.
        /// </summary>
        private static ColorBlend CreateSimpleTriColorBlend(Color col1, Color col2, Color col3)
        {
            var blend = new ColorBlend(3);
            blend.Positions[0] = 0f;
            blend.Colors[0] = col1;
            blend.Positions[1] = 1f * 0.5f;
            blend.Colors[1] = col2;
            blend.Positions[2] = 1f * 1f;
            blend.Colors[2] = col3;

            return blend;
        }

        /// <summary>
        /// The two middle stops sit at 0.48 and 0.52 when wider is false. That 0.04 gap makes a
        /// sharp change from col2 to col3 near the middle. When wider is true they sit at 0.35 and
        /// 0.45, a softer 0.10 band placed higher up. Only the hovered tab passes true.
        /// </summary>
        private static ColorBlend CreateVistaTabColorBlend(Color col1, Color col2, Color col3, Color col4,
            bool wider)
        {
            var blend = new ColorBlend(4);
            blend.Positions[0] = 0f;
            blend.Colors[0] = col1;
            blend.Positions[1] = wider ? 0.35f : 0.48f;
            blend.Colors[1] = col2;
            blend.Positions[2] = wider ? 0.45f : 0.52f;
            blend.Colors[2] = col3;
            blend.Positions[3] = 1f * 1f;
            blend.Colors[3] = col4;

            return blend;
        }

        /// <summary>
        /// Five stops at 0, 0.1, 0.3, 0.5 and 1, with col2 used at both 0.1 and 0.5. This makes
        /// col3 a band that peaks at 0.3 and fades back to col2 before the final run to col4. The
        /// active, inactive and rehovered tabs pass their Begin color as both col1 and col2, so the
        /// first 10% of the area is a flat band of that color.
        /// </summary>
        private static ColorBlend CreateNonVistaTabColorBlend(Color col1, Color col2, Color col3, Color col4)
        {
            var blend = new ColorBlend(5);
            blend.Positions[0] = 0f;
            blend.Colors[0] = col1;
            blend.Positions[1] = 1f * 0.1f;
            blend.Colors[1] = col2;
            blend.Positions[2] = 1f * 0.3f;
            blend.Colors[2] = col3;
            blend.Positions[3] = 1f * 0.5f;
            blend.Colors[3] = col2;
            blend.Positions[4] = 1f;
            blend.Colors[4] = col4;

            return blend;
        }

        /// <summary>
        /// Two-stop blend from 0 to 1. With equal colors, as the checked-disabled flat path passes,
        /// it gives a uniform fill.
        /// </summary>
        private static ColorBlend CreateTwoColorBlend(Color col1, Color col2)
        {
            var blend = new ColorBlend(2);
            blend.Positions[0] = 0f;
            blend.Colors[0] = col1;
            blend.Positions[1] = 1f;
            blend.Colors[1] = col2;

            return blend;
        }

        #endregion

        #region Creation - Button Checked

        /// <summary>
        /// Picks only between the Vista and simple stop layouts. The flat case is not handled here,
        /// so the brush overload below must test ShouldUseFlatColoring before it calls this method.
        /// </summary>
        public static ColorBlend CreateButtonCheckedFillBlend(BentleyProfessionalColorTable colorTable)
        {
            if (colorTable.ShouldUseVistaColoring) {
                return CreateVistaFlatItemColorBlend(colorTable.ButtonCheckedGradientBegin,
                    colorTable.ButtonCheckedGradientMiddle, colorTable.ButtonCheckedGradientMiddle2,
                    colorTable.ButtonCheckedGradientEnd);
            }
            return CreateSimpleTriColorBlend(colorTable.ButtonCheckedGradientBegin,
                colorTable.ButtonCheckedGradientMiddle, colorTable.ButtonCheckedGradientEnd);
        }

        /// <summary>
        /// Uses the shared color table. The same pattern applies to every single-argument overload
        /// in this class.
        /// </summary>
        public static Brush CreateButtonCheckedFillBrush(Rectangle area)
        {
            return CreateButtonCheckedFillBrush(BentleyProfessionalColorTable.SharedInstance, area);
        }

        /// <summary>
        /// In flat mode the result is a solid brush and area is not used. Otherwise the area is
        /// passed to the vertical gradient helper.
        /// </summary>
        public static Brush CreateButtonCheckedFillBrush(BentleyProfessionalColorTable colorTable, Rectangle area)
        {
            if (colorTable.ShouldUseFlatColoring)
                return new SolidBrush(colorTable.FlatCheckedColor);
            return BentleyColor.CreateVerticalLinearGradientBrushFromBlend(area, CreateButtonCheckedFillBlend(colorTable));
        }

        /// <summary>
        /// Builds the same stops as the enabled checked fill, then replaces each color with a gray.
        /// Unlike the enabled blend, the flat case is handled here too, as two identical stops, so
        /// the disabled brush is always a gradient brush.
        /// </summary>
        public static ColorBlend CreateButtonCheckedDisabledFillBlend(BentleyProfessionalColorTable colorTable)
        {
            ColorBlend blend = null;

            if (colorTable.ShouldUseFlatColoring)
                blend = CreateTwoColorBlend(colorTable.FlatCheckedColor, colorTable.FlatCheckedColor);
            else if (colorTable.ShouldUseVistaColoring)
                blend = CreateVistaFlatItemColorBlend(colorTable.ButtonCheckedGradientBegin,
                    colorTable.ButtonCheckedGradientMiddle, colorTable.ButtonCheckedGradientMiddle2,
                    colorTable.ButtonCheckedGradientEnd);
            else
                blend = CreateSimpleTriColorBlend(colorTable.ButtonCheckedGradientBegin,
                    colorTable.ButtonCheckedGradientMiddle, colorTable.ButtonCheckedGradientEnd);

            // The blend is newly built on each call, so rewriting its colors in place does not
            // affect any other caller.
            for (var i = 0; i < blend.Colors.Length; i++) {
                var brightness = BentleyColor.BrightnessOf(blend.Colors[i]);
                // Scales brightness by 1.1 and by 255, then truncates. For example, brightness 0.8
                // gives 0.8 × 1.1 × 255 = 224.4, which becomes 224. Brightness 0.95 gives 266.475,
                // which the check below caps at 255.
                var newval = (int) (brightness*1.1*255.0);
                if (newval > 255)
                    newval = 255;

                // The three-argument Color.FromArgb sets alpha to 255, so any transparency in the
                // table color is dropped and each stop becomes an opaque gray with equal R, G and
                // B.
                blend.Colors[i] = Color.FromArgb(newval, newval, newval);
            }

            return blend;
        }

        public static Brush CreateButtonCheckedDisabledFillBrush(Rectangle area)
        {
            return CreateButtonCheckedDisabledFillBrush(BentleyProfessionalColorTable.SharedInstance, area);
        }

        /// <summary>
        /// Has no flat short-circuit of its own. The flat choice is made inside
        /// CreateButtonCheckedDisabledFillBlend, which still yields a gradient brush over the area.
        /// </summary>
        public static Brush CreateButtonCheckedDisabledFillBrush(BentleyProfessionalColorTable colorTable,
            Rectangle area)
        {
            return BentleyColor.CreateVerticalLinearGradientBrushFromBlend(area,
                CreateButtonCheckedDisabledFillBlend(colorTable));
        }

        #endregion

        #region Creation - Button Pressed

        /// <summary>
        /// Same layout choice as the checked blend, using the pressed colors. Flat mode is left to
        /// the brush overload.
        /// </summary>
        public static ColorBlend CreateButtonPressedFillBlend(BentleyProfessionalColorTable colorTable)
        {
            if (colorTable.ShouldUseVistaColoring)
                return CreateVistaFlatItemColorBlend(colorTable.ButtonPressedGradientBegin,
                    colorTable.ButtonPressedGradientMiddle, colorTable.ButtonPressedGradientMiddle2,
                    colorTable.ButtonPressedGradientEnd);
            return CreateSimpleTriColorBlend(colorTable.ButtonPressedGradientBegin,
                colorTable.ButtonPressedGradientMiddle, colorTable.ButtonPressedGradientEnd);
        }

        public static Brush CreateButtonPressedFillBrush(Rectangle area)
        {
            return CreateButtonPressedFillBrush(BentleyProfessionalColorTable.SharedInstance, area);
        }

        /// <summary>
        /// Flat mode returns a solid FlatPressedColor. Otherwise the pressed blend is stretched
        /// vertically over the area.
        /// </summary>
        public static Brush CreateButtonPressedFillBrush(BentleyProfessionalColorTable colorTable, Rectangle area)
        {
            if (colorTable.ShouldUseFlatColoring)
                return new SolidBrush(colorTable.FlatPressedColor);
            return BentleyColor.CreateVerticalLinearGradientBrushFromBlend(area, CreateButtonPressedFillBlend(colorTable));
        }

        #endregion

        #region Creation - Button Selected

        /// <summary>
        /// Blend-only overload that uses the shared table. Callers can take the stops and build
        /// their own brush.
        /// </summary>
        public static ColorBlend CreateButtonSelectedFillBlend()
        {
            return CreateButtonSelectedFillBlend(BentleyProfessionalColorTable.SharedInstance);
        }

        /// <summary>
        /// Vista coloring uses all four selected colors. Otherwise Middle2 is skipped and the
        /// three-stop layout is used.
        /// </summary>
        public static ColorBlend CreateButtonSelectedFillBlend(BentleyProfessionalColorTable colorTable)
        {
            ColorBlend blend = null;

            if (colorTable.ShouldUseVistaColoring)
                blend = CreateVistaFlatItemColorBlend(colorTable.ButtonSelectedGradientBegin,
                    colorTable.ButtonSelectedGradientMiddle, colorTable.ButtonSelectedGradientMiddle2,
                    colorTable.ButtonSelectedGradientEnd);
            else
                blend = CreateSimpleTriColorBlend(colorTable.ButtonSelectedGradientBegin,
                    colorTable.ButtonSelectedGradientMiddle, colorTable.ButtonSelectedGradientEnd);

            return blend;
        }

        public static Brush CreateButtonSelectedFillBrush(Rectangle area)
        {
            return CreateButtonSelectedFillBrush(BentleyProfessionalColorTable.SharedInstance, area);
        }

        /// <summary>
        /// Flat mode returns a solid FlatSelectedColor without looking at the area.
        /// </summary>
        public static Brush CreateButtonSelectedFillBrush(BentleyProfessionalColorTable colorTable, Rectangle area)
        {
            if (colorTable.ShouldUseFlatColoring)
                return new SolidBrush(colorTable.FlatSelectedColor);
            return
                BentleyColor.CreateVerticalLinearGradientBrushFromBlend(area,
                    CreateButtonSelectedFillBlend(colorTable));
        }

        #endregion

        #region Creation - Menu Items

        public static Brush CreateMenuItemPressedFillBrush(Rectangle area)
        {
            return CreateMenuItemPressedFillBrush(BentleyProfessionalColorTable.SharedInstance, area);
        }

        /// <summary>
        /// Has three outcomes. Flat mode gives a solid FlatActiveRehoverColor, Vista mode gives a
        /// four-stop vertical gradient, and otherwise the result is a solid MenuItemPressed. The
        /// area is only used on the Vista path.
        /// </summary>
        public static Brush CreateMenuItemPressedFillBrush(BentleyProfessionalColorTable colorTable, Rectangle area)
        {
            if (colorTable.ShouldUseFlatColoring)
                return new SolidBrush(colorTable.FlatActiveRehoverColor);
            if (colorTable.ShouldUseVistaColoring) {
                var blend = CreateVistaFlatItemColorBlend(colorTable.MenuItemPressedGradientBegin,
                    colorTable.MenuItemPressedGradientMiddle, colorTable.MenuItemPressedGradientMiddle2,
                    colorTable.MenuItemPressedGradientEnd);
                return BentleyColor.CreateVerticalLinearGradientBrushFromBlend(area, blend);
            }
            return new SolidBrush(colorTable.MenuItemPressed);
        }

        public static Brush CreateMenuItemSelectedFillBrush(Rectangle area)
        {
            return CreateMenuItemSelectedFillBrush(BentleyProfessionalColorTable.SharedInstance, area);
        }

        /// <summary>
        /// Follows the same three-way pattern as the pressed menu item. Flat mode also uses
        /// FlatActiveRehoverColor, so pressed and selected menu items look the same in flat mode.
        /// </summary>
        public static Brush CreateMenuItemSelectedFillBrush(BentleyProfessionalColorTable colorTable, Rectangle area)
        {
            if (colorTable.ShouldUseFlatColoring)
                return new SolidBrush(colorTable.FlatActiveRehoverColor);
            if (colorTable.ShouldUseVistaColoring) {
                var blend = CreateVistaFlatItemColorBlend(colorTable.MenuItemSelectedGradientBegin,
                    colorTable.MenuItemSelectedGradientMiddle, colorTable.MenuItemSelectedGradientMiddle2,
                    colorTable.MenuItemSelectedGradientEnd);
                return BentleyColor.CreateVerticalLinearGradientBrushFromBlend(area, blend);
            }
            return new SolidBrush(colorTable.MenuItemSelected);
        }

        #endregion

        #region Creation - Tabs

        public static Brush CreateActiveTabFillBrush(Rectangle area)
        {
            return CreateActiveTabFillBrush(BentleyProfessionalColorTable.SharedInstance, area);
        }

        /// <summary>
        /// Vista mode uses the narrow middle band (wider false). Otherwise Begin is passed twice,
        /// giving a flat Begin band at the top followed by a Middle band peaking at 0.3.
        /// </summary>
        public static Brush CreateActiveTabFillBrush(BentleyProfessionalColorTable colorTable, Rectangle area)
        {
            ColorBlend blend = null;

            if (colorTable.ShouldUseFlatColoring)
                return new SolidBrush(colorTable.FlatActiveColor);
            if (colorTable.ShouldUseVistaColoring)
                blend = CreateVistaTabColorBlend(colorTable.ActiveTabGradientBegin, colorTable.ActiveTabGradientMiddle,
                    colorTable.ActiveTabGradientMiddle2, colorTable.ActiveTabGradientEnd, false);
            else
                blend = CreateNonVistaTabColorBlend(colorTable.ActiveTabGradientBegin,
                    colorTable.ActiveTabGradientBegin, colorTable.ActiveTabGradientMiddle,
                    colorTable.ActiveTabGradientEnd);

            return BentleyColor.CreateVerticalLinearGradientBrushFromBlend(area, blend);
        }


        public static Brush CreateHoveredTabFillBrush(Rectangle area)
        {
            return CreateHoveredTabFillBrush(BentleyProfessionalColorTable.SharedInstance, area);
        }

        /// <summary>
        /// Unlike the active tab, Vista mode asks for the wider, softer band. The non-Vista call
        /// passes Middle2 as the repeated color at 0.1 and 0.5 and Middle as the 0.3 peak, which is
        /// the opposite order from the other tab methods.
        /// </summary>
        public static Brush CreateHoveredTabFillBrush(BentleyProfessionalColorTable colorTable, Rectangle area)
        {
            ColorBlend blend = null;

            if (colorTable.ShouldUseFlatColoring)
                return new SolidBrush(colorTable.FlatInactiveHoverColor);
            if (colorTable.ShouldUseVistaColoring)
                blend = CreateVistaTabColorBlend(colorTable.HoveredTabGradientBegin,
                    colorTable.HoveredTabGradientMiddle, colorTable.HoveredTabGradientMiddle2,
                    colorTable.HoveredTabGradientEnd, true);
            else
                blend = CreateNonVistaTabColorBlend(colorTable.HoveredTabGradientBegin,
                    colorTable.HoveredTabGradientMiddle2, colorTable.HoveredTabGradientMiddle,
                    colorTable.HoveredTabGradientEnd);

            return BentleyColor.CreateVerticalLinearGradientBrushFromBlend(area, blend);
        }

        public static Brush CreateInactiveTabFillBrush(Rectangle area)
        {
            return CreateInactiveTabFillBrush(BentleyProfessionalColorTable.SharedInstance, area);
        }

        public static Brush CreateInactiveTabFillBrush(BentleyProfessionalColorTable colorTable, Rectangle area)
        {
            ColorBlend blend = null;

            if (colorTable.ShouldUseFlatColoring)
                return new SolidBrush(colorTable.FlatInactiveColor);
            if (colorTable.ShouldUseVistaColoring)
                blend = CreateVistaTabColorBlend(colorTable.InactiveTabGradientBegin,
                    colorTable.InactiveTabGradientMiddle, colorTable.InactiveTabGradientMiddle2,
                    colorTable.InactiveTabGradientEnd, false);
            else
                blend = CreateNonVistaTabColorBlend(colorTable.InactiveTabGradientBegin,
                    colorTable.InactiveTabGradientBegin, colorTable.InactiveTabGradientMiddle,
                    colorTable.InactiveTabGradientEnd);

            return BentleyColor.CreateVerticalLinearGradientBrushFromBlend(area, blend);
        }

        public static Brush CreateRehoveredTabFillBrush(Rectangle area)
        {
            return CreateRehoveredTabFillBrush(BentleyProfessionalColorTable.SharedInstance, area);
        }

        /// <summary>
        /// Uses the active tab's colors but flips the gradient upside down. The flat check returns
        /// early, so blend is never null by the time it is inverted below.
        /// </summary>
        public static Brush CreateRehoveredTabFillBrush(BentleyProfessionalColorTable colorTable, Rectangle area)
        {
            ColorBlend blend = null;

            if (colorTable.ShouldUseFlatColoring)
                return new SolidBrush(colorTable.FlatActiveRehoverColor);
            if (colorTable.ShouldUseVistaColoring)
                blend = CreateVistaTabColorBlend(colorTable.ActiveTabGradientBegin, colorTable.ActiveTabGradientMiddle,
                    colorTable.ActiveTabGradientMiddle2, colorTable.ActiveTabGradientEnd, false);
            else
                blend = CreateNonVistaTabColorBlend(colorTable.ActiveTabGradientBegin,
                    colorTable.ActiveTabGradientBegin, colorTable.ActiveTabGradientMiddle,
                    colorTable.ActiveTabGradientEnd);

            // Reads the source stops from the end and mirrors each position as 1 - p, so positions
            // stay in ascending order from 0 to 1 as ColorBlend requires. Non-Vista positions 0,
            // 0.1, 0.3, 0.5, 1 become 0, 0.5, 0.7, 0.9, 1. The Vista positions 0, 0.48, 0.52, 1
            // are symmetric and stay the same, so only the colors swap ends.
            var invertedBlend = new ColorBlend(blend.Colors.Length);

            for (var i = 0; i < blend.Colors.Length; i++) {
                invertedBlend.Colors[i] = blend.Colors[blend.Colors.Length - 1 - i];
                invertedBlend.Positions[i] = 1f - blend.Positions[blend.Positions.Length - 1 - i];
            }

            return BentleyColor.CreateVerticalLinearGradientBrushFromBlend(area, invertedBlend);
        }

        public static Brush CreateMouseDownInactiveTabFillBrush(Rectangle area)
        {
            return CreateMouseDownInactiveTabFillBrush(BentleyProfessionalColorTable.SharedInstance, area);
        }

        /// <summary>
        /// Always returns a solid brush and ignores the area. Outside flat mode it uses the color
        /// that sits at the 0.35 stop of the Vista hovered blend, or the repeated 0.1 and 0.5 color
        /// of the non-Vista hovered blend.
        /// </summary>
        public static Brush CreateMouseDownInactiveTabFillBrush(BentleyProfessionalColorTable colorTable, Rectangle area)
        {
            if (colorTable.ShouldUseFlatColoring)
                return new SolidBrush(colorTable.FlatInactiveHoverColor);
            return
                new SolidBrush(colorTable.ShouldUseVistaColoring
                    ? colorTable.HoveredTabGradientMiddle
                    : colorTable.HoveredTabGradientMiddle2);
        }

        public static Brush CreateMouseDownActiveTabFillBrush(Rectangle area)
        {
            return CreateMouseDownActiveTabFillBrush(BentleyProfessionalColorTable.SharedInstance, area);
        }

        /// <summary>
        /// Outside flat mode it is a solid ActiveTabGradientMiddle in both Vista and non-Vista
        /// modes, and the area is not used.
        /// </summary>
        public static Brush CreateMouseDownActiveTabFillBrush(BentleyProfessionalColorTable colorTable, Rectangle area)
        {
            if (colorTable.ShouldUseFlatColoring)
                return new SolidBrush(colorTable.FlatActiveRehoverColor);
            return new SolidBrush(colorTable.ActiveTabGradientMiddle);
        }

        public static Brush CreateDisabledTabFillBrush(Rectangle area)
        {
            return CreateDisabledTabFillBrush(BentleyProfessionalColorTable.SharedInstance, area);
        }

        /// <summary>
        /// Ignores both the color table and the area, including the flat and Vista settings, and
        /// always fills with SystemColors.Control.
        /// </summary>
        public static Brush CreateDisabledTabFillBrush(BentleyProfessionalColorTable colorTable, Rectangle area)
        {
            return new SolidBrush(SystemColors.Control);
        }

        #endregion

        #region Creation - Tab Emblems

        public static Brush CreateActivePositionMappingEmblemFillBrush(Rectangle area)
        {
            return CreateActivePositionMappingEmblemFillBrush(BentleyProfessionalColorTable.SharedInstance, area);
        }

        /// <summary>
        /// Defaults to a top-to-bottom gradient. The menu image margin overloads below default to
        /// horizontal instead.
        /// </summary>
        public static Brush CreateActivePositionMappingEmblemFillBrush(BentleyProfessionalColorTable colorTable,
            Rectangle area)
        {
            return CreateActivePositionMappingEmblemFillBrush(colorTable, area, true);
        }

        /// <summary>
        /// Builds its two-stop blend inline, which gives the same result as CreateTwoColorBlend. It
        /// has no flat or Vista branch, so the emblem is a gradient in every mode. The vertical
        /// flag picks the vertical or horizontal gradient helper.
        /// </summary>
        public static Brush CreateActivePositionMappingEmblemFillBrush(BentleyProfessionalColorTable colorTable,
            Rectangle area, bool vertical)
        {
            var blend = new ColorBlend(2);
            blend.Positions[0] = 0f;
            blend.Colors[0] = colorTable.ActivePositionMappingEmblemGradientBegin;
            blend.Positions[1] = 1f;
            blend.Colors[1] = colorTable.ActivePositionMappingEmblemGradientEnd;

            if (vertical)
                return BentleyColor.CreateVerticalLinearGradientBrushFromBlend(area, blend);
            return BentleyColor.CreateHorizontalLinearGradientBrushFromBlend(area, blend);
        }

        public static Brush CreateInactivePositionMappingEmblemFillBrush(Rectangle area)
        {
            return CreateInactivePositionMappingEmblemFillBrush(BentleyProfessionalColorTable.SharedInstance, area);
        }

        public static Brush CreateInactivePositionMappingEmblemFillBrush(BentleyProfessionalColorTable colorTable,
            Rectangle area)
        {
            return CreateInactivePositionMappingEmblemFillBrush(colorTable, area, true);
        }

        /// <summary>
        /// Same structure as the active emblem, using the inactive begin and end colors.
        /// </summary>
        public static Brush CreateInactivePositionMappingEmblemFillBrush(BentleyProfessionalColorTable colorTable,
            Rectangle area, bool vertical)
        {
            var blend = new ColorBlend(2);
            blend.Positions[0] = 0f;
            blend.Colors[0] = colorTable.InactivePositionMappingEmblemGradientBegin;
            blend.Positions[1] = 1f;
            blend.Colors[1] = colorTable.InactivePositionMappingEmblemGradientEnd;

            if (vertical)
                return BentleyColor.CreateVerticalLinearGradientBrushFromBlend(area, blend);
            return BentleyColor.CreateHorizontalLinearGradientBrushFromBlend(area, blend);
        }

        public static Brush CreateTabIconHighlightFillBrush(Rectangle area)
        {
            return CreateTabIconHighlightFillBrush(BentleyProfessionalColorTable.SharedInstance, area);
        }

        /// <summary>
        /// In flat mode it returns white with alpha 0, a fully transparent brush that draws
        /// nothing. Otherwise it returns a vertical two-stop gradient from the table's highlight
        /// colors.
        /// </summary>
        public static Brush CreateTabIconHighlightFillBrush(BentleyProfessionalColorTable colorTable, Rectangle area)
        {
            if (colorTable.ShouldUseFlatColoring)
                return new SolidBrush(Color.FromArgb(0, 255, 255, 255));
            var blend = new ColorBlend(2);
            blend.Positions[0] = 0f;
            blend.Colors[0] = colorTable.TabIconHighlightGradientBegin;
            blend.Positions[1] = 1f;
            blend.Colors[1] = colorTable.TabIconHighlightGradientEnd;

            return BentleyColor.CreateVerticalLinearGradientBrushFromBlend(area, blend);
        }

        #endregion

        #region Creation - Menu Items

        public static Brush CreateMenuImageMarginFillBrush(Rectangle area)
        {
            return CreateMenuImageMarginFillBrush(BentleyProfessionalColorTable.SharedInstance, area);
        }

        /// <summary>
        /// Passes vertical as false, so by default the gradient runs horizontally across the margin
        /// rather than downward.
        /// </summary>
        public static Brush CreateMenuImageMarginFillBrush(BentleyProfessionalColorTable colorTable, Rectangle area)
        {
            return CreateMenuImageMarginFillBrush(colorTable, area, false);
        }

        /// <summary>
        /// Has no flat or Vista branch. The begin color sits at the left edge, or at the top when
        /// vertical is true, and the end color sits at the opposite side.
        /// </summary>
        public static Brush CreateMenuImageMarginFillBrush(BentleyProfessionalColorTable colorTable, Rectangle area,
            bool vertical)
        {
            var blend = new ColorBlend(2);
            blend.Positions[0] = 0f;
            blend.Colors[0] = colorTable.ImageMarginGradientBegin;
            blend.Positions[1] = 1f;
            blend.Colors[1] = colorTable.ImageMarginGradientEnd;

            if (vertical)
                return BentleyColor.CreateVerticalLinearGradientBrushFromBlend(area, blend);
            return BentleyColor.CreateHorizontalLinearGradientBrushFromBlend(area, blend);
        }

        #endregion
    }
}
