/*
 * Maps three enums of UI roles (menu items, tabs, toolbox buttons, position mapping labels and
 * emblems, task toolbox containers) to System.Drawing colors and to GDI+ ColorBlend gradient
 * stops. GetKnownColor and GetKnownBlend pick between two palettes using the UseVistaColoring
 * flag, which is computed once and cached in a static field; that flag is the only shared state.
 * GetKnownBlend builds some gradients from literal stops and others from GetKnownBlendColor, and
 * derives several blends from other blends: RehoveredTab mirrors ActiveTab, and the mouse-down tab
 * blends take one stop of HoveredTab or ActiveTab. Every call builds a new ColorBlend, and an enum
 * value outside the declared members ends in ArgumentOutOfRangeException.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Forms.VisualStyles;
using System.Drawing.Drawing2D;

namespace Bentley.UI.Drawing
  {
  /// <summary>
  /// Class to manage colors used on the core windows.
  /// </summary>
  /// <remarks>Some of these things could be deduced from the system colors, but it's safer to just explicitly name them all.</remarks>
  [Serializable]
  public sealed class DeprecatedColorManager
    {
    #region Enums

    /// <summary>
    /// Colors that we manage
    /// </summary>
    public enum KnownColor
      {
      /// <summary>Menu item fill when hovering over it</summary>
      HoveredMenuItemFill,

      /// <summary>Menu item stroke when hovering over it</summary>
      HoveredMenuItemStroke,

      /// <summary>The inside fill of a checkable menu item when it's checked</summary>
      ActiveItemFill,

      /// <summary>The stroke of a checkable menu item when it's checked</summary>
      ActiveItemStroke,

      /// <summary>Menu item fill when pressed</summary>
      MenuItemPressed,

      /// <summary>Position mapping label text when contained under the active position mapping</summary>
      ActivePositionMappingText,

      /// <summary>Position mapping label text when not contained under the active position mapping</summary>
      InactivePositionMappingText,

      /// <summary>Stroke color for toolbox buttons that are hovering over</summary>
      ToolBoxButtonHoverStroke,

      /// <summary>Stroke color for toolbox buttons that are pressed</summary>
      ToolBoxButtonPressedStroke,

      /// <summary>Stroke color for toolbox buttons that are checked</summary>
      ToolBoxButtonCheckedStroke,

      /// <summary>Stroke color for toolbox buttons that are hovering after having been pressed</summary>
      ToolBoxButtonRehoverStroke,

      /// <summary>Vista Active Tab Stroke</summary>
      VistaActiveTabStroke,

      /// <summary>Vista Hovered Tab Stroke</summary>
      VistaHoveredTabStroke,

      /// <summary>Vista Inactive Tab Stroke</summary>
      VistaInactiveTabStroke
      }

    /// <summary>
    /// Known blends of colors that we manage
    /// </summary>
    public enum KnownBlend
      {
      /// <summary>Active tab color blend</summary>
      ActiveTab,

      /// <summary>Hovered tab color blend</summary>
      HoveredTab,

      /// <summary>Rehovered tab color blend</summary>
      RehoveredTab,

      /// <summary>Inactive tab color blend</summary>
      InactiveTab,

      /// <summary>Inactive tab color blend shown when mouse is down</summary>
      MouseDownInactiveTab,

      /// <summary>Active tab color blend shown when mouse is down</summary>
      MouseDownActiveTab,

      /// <summary>Disabled tab color blend</summary>
      DisabledTab,

      /// <summary>Menu Icon background</summary>
      MenuIconBackground,

      /// <summary>Position mapping emblem background when active</summary>
      ActivePositionMappingEmblemBackground,

      /// <summary>Position mapping emblem background when inactive</summary>
      InactivePositionMappingEmblemBackground,

      /// <summary>Default color for a task toolbox child container</summary>
      TaskToolBoxChildContainer,

      /// <summary>Hovered toolbox button blend</summary>
      HoveredToolBoxButton,

      /// <summary>Pressed toolbox button blend</summary>
      PressedToolBoxButton,

      /// <summary>Active toolbox button blend</summary>
      ActiveToolBoxButton,

      /// <summary>Rehovered toolbox button blend</summary>
      RehoveredToolBoxButton,

      /// <summary>Background of tab icon when hovered upon</summary>
      TabIconHighlightBackground
      }

    /// <summary>
    /// Known colors used as the bases of known blends
    /// </summary>
    public enum KnownBlendColor
      {
      /// <summary>The active tab base color</summary>
      ActiveTabBase,

      /// <summary>The hovered tab base color</summary>
      HoveredTabBase,

      /// <summary>The inactive tab base color</summary>
      InactiveTabBase,

      /// <summary>The Menu Icon background start</summary>
      MenuIconBackgroundStart,

      /// <summary>The Menu Icon background end</summary>
      MenuIconBackgroundEnd,

      /// <summary>The active position mapping emblem background start</summary>
      ActivePositionMappingEmblemBackgroundStart,

      /// <summary>The active position mapping emblem background end</summary>
      ActivePositionMappingEmblemBackgroundEnd,

      /// <summary>The inactive position mapping emblem background start</summary>
      InactivePositionMappingEmblemBackgroundStart,

      /// <summary>The inactive position mapping emblem background end</summary>
      InactivePositionMappingEmblemBackgroundEnd,

      /// <summary>The task toolbox child container start</summary>
      TaskToolBoxChildContainerStart,

      /// <summary>The task toolbox child container end</summary>
      TaskToolBoxChildContainerEnd,

      /// <summary>The hovered toolbox button beginning stop</summary>
      HoveredToolBoxButtonBegin,

      /// <summary>The hovered toolbox button middle stop</summary>
      HoveredToolBoxButtonMiddle,

      /// <summary>The hovered toolbox button ending stop</summary>
      HoveredToolBoxButtonEnd,

      /// <summary>The pressed toolbox button beginning stop</summary>
      PressedToolBoxButtonBegin,

      /// <summary>The pressed toolbox button middle stop</summary>
      PressedToolBoxButtonMiddle,

      /// <summary>The pressed toolbox button ending stop</summary>
      PressedToolBoxButtonEnd,

      /// <summary>The active toolbox button beginning stop</summary>
      ActiveToolBoxButtonBegin,

      /// <summary>The active toolbox button middle stop</summary>
      ActiveToolBoxButtonMiddle,

      /// <summary>The active toolbox button ending stop</summary>
      ActiveToolBoxButtonEnd,

      /// <summary>The beginning stop of the background color of a tab icon when hovered upon</summary>
      TabIconHighlightBackgroundBegin,

      /// <summary>The ending stop of the background color of a tab icon when hovered upon</summary>
      TabIconHighlightBackgroundEnd
      }

    #endregion

    /// <summary>
    /// Null until UseVistaColoring is first read; afterwards it holds the cached result for the
    /// rest of the process.
    /// </summary>
    private static bool? s_useVistaColoring;

    /// <summary>
    /// Decides which palette GetKnownColor and GetKnownBlend use; it is true only when the OS major
    /// version is 6 or higher and visual styles are currently supported, so a system with version 6
    /// but visual styles turned off gets the non-Vista palette.
    /// </summary>
    public static bool UseVistaColoring
      {
      get
        {
        // The test runs once on first read and is not repeated, so a later change in visual-style
        // support does not switch palettes until the process restarts.
        if (!s_useVistaColoring.HasValue)
          s_useVistaColoring = Environment.OSVersion.Version.Major >= 6 && VisualStyleRenderer.IsSupported;

        return s_useVistaColoring.Value;
        }
      }

    /// <summary>
    /// Private and empty so the class cannot be instantiated; every member is static.
    /// </summary>
    private DeprecatedColorManager () { }

    /// <summary>
    /// Returns a single color for a KnownColor role; several roles depend on UseVistaColoring and
    /// some are only valid under one palette, throwing InvalidOperationException under the other,
    /// so callers must check UseVistaColoring before asking for those roles.
    /// </summary>
    public static System.Drawing.Color GetKnownColor (DeprecatedColorManager.KnownColor name)
      {
      switch (name)
        {
        case DeprecatedColorManager.KnownColor.HoveredMenuItemFill:
          // Under the Vista palette there is no fill color for a hovered menu item, so this role
          // throws instead of returning a value.
          if (UseVistaColoring)
            throw new InvalidOperationException ("Cannot get HoveredMenuItemFill while using themes on Vista");
          else
            return System.Windows.Forms.ProfessionalColors.ButtonSelectedGradientMiddle;

        case DeprecatedColorManager.KnownColor.HoveredMenuItemStroke:
          // Under the Vista palette the menu stroke reuses the toolbox hover stroke; the recursion
          // is one level deep because ToolBoxButtonHoverStroke returns a color directly.
          if (UseVistaColoring)
            return DeprecatedColorManager.GetKnownColor (DeprecatedColorManager.KnownColor.ToolBoxButtonHoverStroke);
          else
            return System.Windows.Forms.ProfessionalColors.ButtonSelectedHighlightBorder;

        case DeprecatedColorManager.KnownColor.ActiveItemFill:
          // Like HoveredMenuItemFill, the checked-item fill exists only for the non-Vista palette
          // and throws under Vista.
          if (UseVistaColoring)
            throw new InvalidOperationException ("Cannot get HoveredMenuItemFill while using themes on Vista");
          else
            return System.Windows.Forms.ProfessionalColors.ButtonCheckedGradientMiddle;

        case DeprecatedColorManager.KnownColor.ActiveItemStroke:
          // Same reuse as HoveredMenuItemStroke: under Vista the checked-item stroke is the
          // toolbox hover stroke.
          if (UseVistaColoring)
            return DeprecatedColorManager.GetKnownColor (DeprecatedColorManager.KnownColor.ToolBoxButtonHoverStroke);
          else
            return System.Windows.Forms.ProfessionalColors.ButtonCheckedHighlightBorder;

        case DeprecatedColorManager.KnownColor.ActivePositionMappingText:
          // The two position mapping text colors come from system colors regardless of palette, so
          // they follow the user's system color scheme.
          return System.Drawing.Color.FromKnownColor (System.Drawing.KnownColor.ControlText);

        case DeprecatedColorManager.KnownColor.InactivePositionMappingText:
          return System.Drawing.Color.FromKnownColor (System.Drawing.KnownColor.GrayText);

        // Under the Vista palette all four toolbox stroke roles return the same RGB (0xA0, 0xBC,
        // 0xE4); only the non-Vista branch tells them apart, using different ProfessionalColors
        // border properties.
        case DeprecatedColorManager.KnownColor.ToolBoxButtonHoverStroke:
          if (UseVistaColoring)
            return System.Drawing.Color.FromArgb (0xA0, 0xBC, 0xE4);
          else
            return System.Windows.Forms.ProfessionalColors.ButtonSelectedHighlightBorder;

        case DeprecatedColorManager.KnownColor.ToolBoxButtonPressedStroke:
          if (UseVistaColoring)
            return System.Drawing.Color.FromArgb (0xA0, 0xBC, 0xE4);
          else
            return System.Windows.Forms.ProfessionalColors.ButtonPressedHighlightBorder;

        case DeprecatedColorManager.KnownColor.ToolBoxButtonCheckedStroke:
          if (UseVistaColoring)
            return System.Drawing.Color.FromArgb (0xA0, 0xBC, 0xE4);
          else
            return System.Windows.Forms.ProfessionalColors.ButtonCheckedHighlightBorder;

        case DeprecatedColorManager.KnownColor.ToolBoxButtonRehoverStroke:
          if (UseVistaColoring)
            return System.Drawing.Color.FromArgb (0xA0, 0xBC, 0xE4);
          else
            return System.Windows.Forms.ProfessionalColors.ButtonPressedHighlightBorder;

        // The three Vista tab strokes are the reverse case: they exist only under the Vista
        // palette and throw when it is off.
        case DeprecatedColorManager.KnownColor.VistaActiveTabStroke:
          if (!UseVistaColoring)
            throw new InvalidOperationException ("Cannot get VistaActiveTabStroke on non-Vista themed system");
          // A hex literal with a leading zero such as 0x0B1 has the same value as 0xB1; the
          // three-argument FromArgb gives full alpha.
          return System.Drawing.Color.FromArgb (0x3C, 0x7F, 0x0B1);

        case DeprecatedColorManager.KnownColor.VistaHoveredTabStroke:
          if (!UseVistaColoring)
            throw new InvalidOperationException ("Cannot get VistaHoveredTabStroke on non-Vista themed system");
          return System.Drawing.Color.FromArgb (0x0AF, 0x06C, 0x03B);

        case DeprecatedColorManager.KnownColor.VistaInactiveTabStroke:
          if (!UseVistaColoring)
            throw new InvalidOperationException ("Cannot get VistaInactiveTabStroke on non-Vista themed system");
          return System.Drawing.Color.FromArgb (0x70, 0x70, 0x70);

        // Returned regardless of palette.
        case DeprecatedColorManager.KnownColor.MenuItemPressed:
          return System.Drawing.Color.FromArgb(0xF5, 0xF5, 0xF5);

        // Reached only when the argument is cast from an integer that matches no declared
        // KnownColor member.
        default:
          throw new ArgumentOutOfRangeException ("Unknown color name");
        }
      }

    /// <summary>
    /// Returns a single stop color that GetKnownBlend combines into gradients; most entries are
    /// fixed or system-derived, and the toolbox-button stops read VisualStyleRenderer.IsSupported
    /// directly on each call rather than the cached UseVistaColoring flag.
    /// </summary>
    public static System.Drawing.Color GetKnownBlendColor (DeprecatedColorManager.KnownBlendColor name)
      {
      switch (name)
        {
        case DeprecatedColorManager.KnownBlendColor.ActiveTabBase:
          // Tab bases come from system colors (ActiveCaption, Control) except the hovered base,
          // which is a fixed RGB.
          return System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.ActiveCaption);

        case DeprecatedColorManager.KnownBlendColor.HoveredTabBase:
          return System.Drawing.Color.FromArgb (0xFF, 0xA6, 0x4C);

        case DeprecatedColorManager.KnownBlendColor.InactiveTabBase:
          return System.Drawing.Color.FromKnownColor (System.Drawing.KnownColor.Control);

        case DeprecatedColorManager.KnownBlendColor.MenuIconBackgroundStart:
          // Start and end of the menu icon background both derive from ButtonFace through
          // MutateBrighter, with a positive amount (0.09375) for the start and a negative one
          // (-0.15625) for the end.
          return ColorUtilities.MutateBrighter (System.Drawing.Color.FromKnownColor (System.Drawing.KnownColor.ButtonFace), 0.09375);

        case DeprecatedColorManager.KnownBlendColor.MenuIconBackgroundEnd:
          return ColorUtilities.MutateBrighter (System.Drawing.Color.FromKnownColor (System.Drawing.KnownColor.ButtonFace), -0.15625);

        case DeprecatedColorManager.KnownBlendColor.ActivePositionMappingEmblemBackgroundStart:
          // Both stops of the active emblem start from the same base RGB (0x7F, 0xB1, 0xFA); the
          // start passes it through MutateColorHSB with offsets (0.0, -0.25, 0.1) and the end
          // through MutateBrighter with an amount of 0.0.
          return ColorUtilities.MutateColorHSB (System.Drawing.Color.FromArgb (0x7F, 0xB1, 0xFA), 0.0, -0.25, 0.1);

        case DeprecatedColorManager.KnownBlendColor.ActivePositionMappingEmblemBackgroundEnd:
          return ColorUtilities.MutateBrighter (System.Drawing.Color.FromArgb (0x7F, 0xB1, 0xFA), 0.0);

        case DeprecatedColorManager.KnownBlendColor.InactivePositionMappingEmblemBackgroundStart:
          // The four-argument FromArgb takes alpha first, so both inactive emblem stops are fully
          // opaque.
          return System.Drawing.Color.FromArgb (0xFF, 0xFF, 0xFF, 0xFF);

        case DeprecatedColorManager.KnownBlendColor.InactivePositionMappingEmblemBackgroundEnd:
          return System.Drawing.Color.FromArgb (0xFF, 0xD2, 0xCC, 0xD8);

        case DeprecatedColorManager.KnownBlendColor.TaskToolBoxChildContainerStart:
          // Same pattern as the menu icon stops but with smaller amounts: 2.34375E-2 (0.0234375)
          // for the start and -3.90625E-2 (-0.0390625) for the end, both applied to ButtonFace.
          return ColorUtilities.MutateBrighter (System.Drawing.Color.FromKnownColor (System.Drawing.KnownColor.ButtonFace), 2.34375E-2);

        case DeprecatedColorManager.KnownBlendColor.TaskToolBoxChildContainerEnd:
          return ColorUtilities.MutateBrighter (System.Drawing.Color.FromKnownColor (System.Drawing.KnownColor.ButtonFace), -3.90625E-2);

        case DeprecatedColorManager.KnownBlendColor.HoveredToolBoxButtonBegin:
          // Each toolbox-button stop has two values chosen by VisualStyleRenderer.IsSupported; in
          // the unsupported case all three hovered stops are the same RGB (0xB6, 0xBD, 0xD2), so
          // the gradient is flat.
          return VisualStyleRenderer.IsSupported ? System.Drawing.Color.FromArgb (0xFF, 0xFF, 0xDE) : System.Drawing.Color.FromArgb (0xB6, 0xBD, 0xD2);

        case DeprecatedColorManager.KnownBlendColor.HoveredToolBoxButtonMiddle:
          return VisualStyleRenderer.IsSupported ? System.Drawing.Color.FromArgb (0xFF, 0xE1, 0xAC) : System.Drawing.Color.FromArgb (0xB6, 0xBD, 0xD2);

        case DeprecatedColorManager.KnownBlendColor.HoveredToolBoxButtonEnd:
          return VisualStyleRenderer.IsSupported ? System.Drawing.Color.FromArgb (0xFF, 0xCB, 0x88) : System.Drawing.Color.FromArgb (0xB6, 0xBD, 0xD2);

        // The pressed stops follow the same rule; without visual styles all three are (0x85, 0x92,
        // 0xB5), again a flat gradient.
        case DeprecatedColorManager.KnownBlendColor.PressedToolBoxButtonBegin:
          return VisualStyleRenderer.IsSupported ? System.Drawing.Color.FromArgb (0xFE, 0x80, 0x3E) : System.Drawing.Color.FromArgb (0x85, 0x92, 0xB5);

        case DeprecatedColorManager.KnownBlendColor.PressedToolBoxButtonMiddle:
          return VisualStyleRenderer.IsSupported ? System.Drawing.Color.FromArgb (0xFF, 0xB1, 0x6D) : System.Drawing.Color.FromArgb (0x85, 0x92, 0xB5);

        case DeprecatedColorManager.KnownBlendColor.PressedToolBoxButtonEnd:
          return VisualStyleRenderer.IsSupported ? System.Drawing.Color.FromArgb (0xFF, 0xDF, 0x9A) : System.Drawing.Color.FromArgb (0x85, 0x92, 0xB5);

        // Without visual styles the active stops share the hovered value (0xB6, 0xBD, 0xD2), so
        // active and hovered toolbox buttons look the same in that case.
        case DeprecatedColorManager.KnownBlendColor.ActiveToolBoxButtonBegin:
          return VisualStyleRenderer.IsSupported ? System.Drawing.Color.FromArgb (0xFF, 0xDF, 0x9A) : System.Drawing.Color.FromArgb (0xB6, 0xBD, 0xD2);

        case DeprecatedColorManager.KnownBlendColor.ActiveToolBoxButtonMiddle:
          return VisualStyleRenderer.IsSupported ? System.Drawing.Color.FromArgb (0xFF, 0xC3, 0x74) : System.Drawing.Color.FromArgb (0xB6, 0xBD, 0xD2);

        case DeprecatedColorManager.KnownBlendColor.ActiveToolBoxButtonEnd:
          return VisualStyleRenderer.IsSupported ? System.Drawing.Color.FromArgb (0xFF, 0xA6, 0x4C) : System.Drawing.Color.FromArgb (0xB6, 0xBD, 0xD2);

        case DeprecatedColorManager.KnownBlendColor.TabIconHighlightBackgroundBegin:
          // The tab icon highlight stops keep the same RGB and change only alpha, 0x70 at the
          // start and 0xAC at the end, so the highlight is partly transparent and becomes more
          // opaque along the gradient.
          return System.Drawing.Color.FromArgb (0x70, 0xFF, 0xFF, 0xFF);

        case DeprecatedColorManager.KnownBlendColor.TabIconHighlightBackgroundEnd:
          return System.Drawing.Color.FromArgb (0xAC, 0xFF, 0xFF, 0xFF);

        default:
          throw new ArgumentOutOfRangeException ("Unknown blend color name");
        }
      }

    /// <summary>
    /// Builds a new ColorBlend for a KnownBlend role each time it is called, so a caller may modify
    /// the returned arrays without affecting later calls; every case fills each index of the Colors
    /// and Positions arrays allocated by the ColorBlend constructor, and positions always run from
    /// 0.0 at index 0 to 1.0 at the last index, which GDI+ requires when a blend is used as
    /// interpolation colors.
    /// </summary>
    public static System.Drawing.Drawing2D.ColorBlend GetKnownBlend (DeprecatedColorManager.KnownBlend name)
      {
      switch (name)
        {
        case DeprecatedColorManager.KnownBlend.ActiveTab:
          // The Vista active tab uses four literal stops with a sharp change between 0.48 and
          // 0.52, which gives a two-band look with a hard edge in the middle.
          if (UseVistaColoring)
            {
            ColorBlend data0 = new System.Drawing.Drawing2D.ColorBlend (4);
            data0.Positions[0] = 0.0f;
            data0.Colors[0] = System.Drawing.Color.FromArgb (0xEA, 0xF6, 0xFD);
            data0.Positions[1] = 0.48f;
            data0.Colors[1] = System.Drawing.Color.FromArgb (0xD9, 0xF0, 0xFC);
            data0.Positions[2] = 0.52f;
            data0.Colors[2] = System.Drawing.Color.FromArgb (0xBE, 0xE6, 0xFD);
            data0.Positions[3] = 1.0f;
            data0.Colors[3] = System.Drawing.Color.FromArgb (0xA7, 0xD9, 0xF5);

            return data0;
            }
          else
            {
            // The non-Vista active tab is flat ActiveTabBase at positions 0, 0.1, 0.5 and 1, with
            // only the 0.3 stop passed through MutateBrighter by 0.075.
            var activeColor = GetKnownBlendColor (KnownBlendColor.ActiveTabBase);
            ColorBlend data0 = new ColorBlend (5);
            data0.Positions[0] = 0.0f;
            data0.Colors[0] = activeColor;
            data0.Positions[1] = 0.1f;
            data0.Colors[1] = activeColor;
            data0.Positions[2] = 0.3f;
            data0.Colors[2] = ColorUtilities.MutateBrighter (activeColor, 0.075);
            data0.Positions[3] = 0.5f;
            data0.Colors[3] = activeColor;
            data0.Positions[4] = 1.0f;
            data0.Colors[4] = activeColor;

            return data0;
            }

        // Under the Vista palette the hovered tab's four stops are the same colors and positions
        // as the Vista HoveredToolBoxButton blend.
        case DeprecatedColorManager.KnownBlend.HoveredTab:
          if (UseVistaColoring)
            {
            ColorBlend data0 = new System.Drawing.Drawing2D.ColorBlend (4);
            data0.Positions[0] = 0.0f;
            data0.Colors[0] = System.Drawing.Color.FromArgb (0xFE, 0xF7, 0xD5);
            data0.Positions[1] = 0.35f;
            data0.Colors[1] = System.Drawing.Color.FromArgb (0xFA, 0xE5, 0xA8);
            data0.Positions[2] = 0.45f;
            data0.Colors[2] = System.Drawing.Color.FromArgb (0x0FF, 0xD0, 0x48);
            data0.Positions[3] = 1.0f;
            data0.Colors[3] = System.Drawing.Color.FromArgb (0x0FF, 0xE5, 0x09F);
            return data0;
            }
          else
            {
            // Non-Vista hovered tab: five stops derived from HoveredTabBase, where
            // MutateColorHSB's second argument goes 0, -0.2, -0.5, -0.2 and its third goes 0.05,
            // 0.1, 0.2, 0.1, so the strongest change is at position 0.3; the last stop at 1.0 is
            // the unmodified base.
            var hoveredColor = GetKnownBlendColor (KnownBlendColor.HoveredTabBase);
            ColorBlend data0 = new ColorBlend (5);
            data0.Positions[0] = 0.0f;
            data0.Colors[0] = ColorUtilities.MutateColorHSB (hoveredColor, 0.0, -0.0, 0.05);
            data0.Positions[1] = 0.1f;
            data0.Colors[1] = ColorUtilities.MutateColorHSB (hoveredColor, 0.0, -0.2, 0.1);
            data0.Positions[2] = 0.3f;
            data0.Colors[2] = ColorUtilities.MutateColorHSB (hoveredColor, 0.0, -0.5, 0.2);
            data0.Positions[3] = 0.5f;
            data0.Colors[3] = ColorUtilities.MutateColorHSB (hoveredColor, 0.0, -0.2, 0.1);
            data0.Positions[4] = 1.0f;
            data0.Colors[4] = hoveredColor;

            return data0;
            }

        // Mirrors the ActiveTab blend top to bottom, so its stop count and palette follow
        // ActiveTab's.
        case DeprecatedColorManager.KnownBlend.RehoveredTab:
            {
            var activeTab = GetKnownBlend (KnownBlend.ActiveTab);
            ColorBlend data = new ColorBlend (activeTab.Colors.Length);
            // Index i takes the color from the opposite end and its position as 1 minus the
            // opposite position, which keeps positions ascending; for the non-Vista stops 0, 0.1,
            // 0.3, 0.5, 1 this gives 0, 0.5, 0.7, 0.9, 1, and for the Vista stops 0, 0.48, 0.52, 1
            // it gives 0, 0.48, 0.52, 1 with the colors reversed.
            for (int i = 0; i < data.Colors.Length; ++i)
              {
              data.Colors[i] = activeTab.Colors[activeTab.Colors.Length - 1 - i];
              data.Positions[i] = 1.0f - activeTab.Positions[activeTab.Positions.Length - 1 - i];
              }

            return data;
            }

        // Same structure as ActiveTab in both palettes: four gray literal stops with the hard edge
        // between 0.48 and 0.52 under Vista, otherwise flat InactiveTabBase with the 0.3 stop
        // passed through MutateBrighter by 0.075.
        case DeprecatedColorManager.KnownBlend.InactiveTab:
          if (UseVistaColoring)
            {
            ColorBlend data0 = new System.Drawing.Drawing2D.ColorBlend (4);
            data0.Positions[0] = 0.0f;
            data0.Colors[0] = System.Drawing.Color.FromArgb (0xF2, 0xF2, 0xF2);
            data0.Positions[1] = 0.48f;
            data0.Colors[1] = System.Drawing.Color.FromArgb (0xEB, 0xEB, 0xEB);
            data0.Positions[2] = 0.52f;
            data0.Colors[2] = System.Drawing.Color.FromArgb (0xDD, 0xDD, 0xDD);
            data0.Positions[3] = 1.0f;
            data0.Colors[3] = System.Drawing.Color.FromArgb (0xCF, 0xCF, 0xCF);
            return data0;
            }
          else
            {
            var inactiveColor = GetKnownBlendColor (KnownBlendColor.InactiveTabBase);
            ColorBlend data0 = new ColorBlend (5);
            data0.Positions[0] = 0.0f;
            data0.Colors[0] = inactiveColor;
            data0.Positions[1] = 0.1f;
            data0.Colors[1] = inactiveColor;
            data0.Positions[2] = 0.3f;
            data0.Colors[2] = ColorUtilities.MutateBrighter (inactiveColor, 0.075);
            data0.Positions[3] = 0.5f;
            data0.Colors[3] = inactiveColor;
            data0.Positions[4] = 1.0f;
            data0.Colors[4] = inactiveColor;
            return data0;
            }

        // A flat two-stop blend using a single color from HoveredTab; index 3 exists in both
        // palettes, being the last stop (1.0) of the four-stop Vista blend and the 0.5 stop of the
        // five-stop non-Vista blend.
        case DeprecatedColorManager.KnownBlend.MouseDownInactiveTab:
            {
            var hoveredTab = GetKnownBlend (KnownBlend.HoveredTab);
            ColorBlend data = new ColorBlend (2);
            data.Positions[0] = 0.0f;
            data.Colors[0] = hoveredTab.Colors[3];
            data.Positions[1] = 1.0f;
            data.Colors[1] = hoveredTab.Colors[3];

            return data;
            }

        // Same approach from ActiveTab: under Vista index 3 is the last stop (0xA7, 0xD9, 0xF5);
        // otherwise it is the 0.5 stop, which equals ActiveTabBase.
        case DeprecatedColorManager.KnownBlend.MouseDownActiveTab:
            {
            var activeTab = GetKnownBlend (KnownBlend.ActiveTab);
            ColorBlend data = new ColorBlend (2);
            data.Positions[0] = 0.0f;
            data.Colors[0] = activeTab.Colors[3];
            data.Positions[1] = 1.0f;
            data.Colors[1] = activeTab.Colors[3];

            return data;
            }

        // Flat Control color regardless of palette; both stops are set because a ColorBlend needs
        // a stop at 0.0 and one at 1.0.
        case DeprecatedColorManager.KnownBlend.DisabledTab:
            {
            ColorBlend data = new ColorBlend (2);
            data.Positions[0] = 0.0f;
            data.Colors[0] = System.Drawing.Color.FromKnownColor (System.Drawing.KnownColor.Control);
            data.Positions[1] = 1.0f;
            data.Colors[1] = System.Drawing.Color.FromKnownColor (System.Drawing.KnownColor.Control);

            return data;
            }

        // This case and the three after it are plain two-stop gradients whose ends come from the
        // matching Start and End entries of GetKnownBlendColor, so they do not depend on
        // UseVistaColoring.
        case DeprecatedColorManager.KnownBlend.MenuIconBackground:
            {
            ColorBlend data = new ColorBlend (2);
            data.Positions[0] = 0.0f;
            data.Colors[0] = GetKnownBlendColor (DeprecatedColorManager.KnownBlendColor.MenuIconBackgroundStart);
            data.Positions[1] = 1.0f;
            data.Colors[1] = GetKnownBlendColor (DeprecatedColorManager.KnownBlendColor.MenuIconBackgroundEnd);

            return data;
            }

      // Start and end come from the two active emblem entries, which share one base RGB and differ
      // only in how it is passed through ColorUtilities.
      case DeprecatedColorManager.KnownBlend.ActivePositionMappingEmblemBackground:
            {
            ColorBlend data = new ColorBlend (2);
            data.Positions[0] = 0.0f;
            data.Colors[0] = GetKnownBlendColor (DeprecatedColorManager.KnownBlendColor.ActivePositionMappingEmblemBackgroundStart);
            data.Positions[1] = 1.0f;
            data.Colors[1] = GetKnownBlendColor (DeprecatedColorManager.KnownBlendColor.ActivePositionMappingEmblemBackgroundEnd);

            return data;
            }

      // Fixed opaque stops from the two inactive emblem entries.
      case DeprecatedColorManager.KnownBlend.InactivePositionMappingEmblemBackground:
            {
            ColorBlend data = new ColorBlend (2);
            data.Positions[0] = 0.0f;
            data.Colors[0] = GetKnownBlendColor (DeprecatedColorManager.KnownBlendColor.InactivePositionMappingEmblemBackgroundStart);
            data.Positions[1] = 1.0f;
            data.Colors[1] = GetKnownBlendColor (DeprecatedColorManager.KnownBlendColor.InactivePositionMappingEmblemBackgroundEnd);

            return data;
            }

      // Both ends derive from ButtonFace, so this gradient follows the system color scheme.
      case DeprecatedColorManager.KnownBlend.TaskToolBoxChildContainer:
            {
            ColorBlend data = new ColorBlend (2);
            data.Positions[0] = 0.0f;
            data.Colors[0] = GetKnownBlendColor (DeprecatedColorManager.KnownBlendColor.TaskToolBoxChildContainerStart);
            data.Positions[1] = 1.0f;
            data.Colors[1] = GetKnownBlendColor (DeprecatedColorManager.KnownBlendColor.TaskToolBoxChildContainerEnd);

            return data;
            }

        // Under the Vista palette toolbox buttons use four literal stops with the sharp change
        // between 0.35 and 0.45; otherwise three stops at 0, 0.5 and 1 come from
        // GetKnownBlendColor, whose own choice depends on VisualStyleRenderer.IsSupported.
        case DeprecatedColorManager.KnownBlend.HoveredToolBoxButton:
          if (UseVistaColoring)
            {
            ColorBlend data0 = new ColorBlend (4);
            data0.Positions[0] = 0.0f;
            data0.Colors[0] = System.Drawing.Color.FromArgb (0xFE, 0xF7, 0xD5);
            data0.Positions[1] = 0.35f;
            data0.Colors[1] = System.Drawing.Color.FromArgb (0xFA, 0xE5, 0xA8);
            data0.Positions[2] = 0.45f;
            data0.Colors[2] = System.Drawing.Color.FromArgb (0x0FF, 0xD0, 0x48);
            data0.Positions[3] = 1.0f;
            data0.Colors[3] = System.Drawing.Color.FromArgb (0x0FF, 0xE5, 0x09F);
            return data0;
            }
          else
            {
            ColorBlend data0 = new ColorBlend (3);
            data0.Positions[0] = 0.0f;
            data0.Colors[0] = GetKnownBlendColor (DeprecatedColorManager.KnownBlendColor.HoveredToolBoxButtonBegin);
            data0.Positions[1] = 0.5f;
            data0.Colors[1] = GetKnownBlendColor (DeprecatedColorManager.KnownBlendColor.HoveredToolBoxButtonMiddle);
            data0.Positions[2] = 1.0f;
            data0.Colors[2] = GetKnownBlendColor (DeprecatedColorManager.KnownBlendColor.HoveredToolBoxButtonEnd);

            return data0;
            }

        // Same layout as HoveredToolBoxButton with the pressed stops: four literals under Vista,
        // otherwise the three Pressed entries of GetKnownBlendColor.
        case DeprecatedColorManager.KnownBlend.PressedToolBoxButton:
          if (UseVistaColoring)
            {
            ColorBlend data0 = new ColorBlend (4);
            data0.Positions[0] = 0.0f;
            data0.Colors[0] = System.Drawing.Color.FromArgb (0xFC, 0xB1, 0x6D);
            data0.Positions[1] = 0.35f;
            data0.Colors[1] = System.Drawing.Color.FromArgb (0x0FF, 0xAA, 0x46);
            data0.Positions[2] = 0.45f;
            data0.Colors[2] = System.Drawing.Color.FromArgb (0x0FF, 0x8D, 0x05);
            data0.Positions[3] = 1.0f;
            data0.Colors[3] = System.Drawing.Color.FromArgb (0x0FF, 0xC4, 0x50);
            return data0;
            }
          else
            {
            ColorBlend data0 = new ColorBlend (3);
            data0.Positions[0] = 0.0f;
            data0.Colors[0] = GetKnownBlendColor (DeprecatedColorManager.KnownBlendColor.PressedToolBoxButtonBegin);
            data0.Positions[1] = 0.5f;
            data0.Colors[1] = GetKnownBlendColor (DeprecatedColorManager.KnownBlendColor.PressedToolBoxButtonMiddle);
            data0.Positions[2] = 1.0f;
            data0.Colors[2] = GetKnownBlendColor (DeprecatedColorManager.KnownBlendColor.PressedToolBoxButtonEnd);

            return data0;
            }

        // Same layout again for the checked toolbox button: four literals under Vista, otherwise
        // the three Active entries of GetKnownBlendColor.
        case DeprecatedColorManager.KnownBlend.ActiveToolBoxButton:
          if (UseVistaColoring)
            {
            ColorBlend data0 = new ColorBlend (4);
            data0.Positions[0] = 0.0f;
            data0.Colors[0] = System.Drawing.Color.FromArgb (0xFB, 0xDB, 0x0B5);
            data0.Positions[1] = 0.35f;
            data0.Colors[1] = System.Drawing.Color.FromArgb (0x0FE, 0x0C7, 0x78);
            data0.Positions[2] = 0.45f;
            data0.Colors[2] = System.Drawing.Color.FromArgb (0x0FE, 0x0B4, 0x56);
            data0.Positions[3] = 1.0f;
            data0.Colors[3] = System.Drawing.Color.FromArgb (0x0FD, 0x0FD, 0x9F);
            return data0;
            }
          else
            {
            ColorBlend data0 = new ColorBlend (3);
            data0.Positions[0] = 0.0f;
            data0.Colors[0] = GetKnownBlendColor (DeprecatedColorManager.KnownBlendColor.ActiveToolBoxButtonBegin);
            data0.Positions[1] = 0.5f;
            data0.Colors[1] = GetKnownBlendColor (DeprecatedColorManager.KnownBlendColor.ActiveToolBoxButtonMiddle);
            data0.Positions[2] = 1.0f;
            data0.Colors[2] = GetKnownBlendColor (DeprecatedColorManager.KnownBlendColor.ActiveToolBoxButtonEnd);

            return data0;
            }

        // The Vista branch has its own four literal stops, but the non-Vista branch reuses the
        // pressed stops, so without Vista coloring a rehovered button is drawn the same as a
        // pressed one.
        case DeprecatedColorManager.KnownBlend.RehoveredToolBoxButton:
          if (UseVistaColoring)
            {
            ColorBlend data0 = new ColorBlend (4);
            data0.Positions[0] = 0.0f;
            data0.Colors[0] = System.Drawing.Color.FromArgb (0x0F8, 0x0BA, 0x79);
            data0.Positions[1] = 0.35f;
            data0.Colors[1] = System.Drawing.Color.FromArgb (0x0FF, 0x0BD, 0x79);
            data0.Positions[2] = 0.45f;
            data0.Colors[2] = System.Drawing.Color.FromArgb (0x0FE, 0x0A3, 0x35);
            data0.Positions[3] = 1.0f;
            data0.Colors[3] = System.Drawing.Color.FromArgb (0x0FE, 0x0E0, 0x69);
            return data0;
            }
          else
            {
            ColorBlend data0 = new ColorBlend (3);
            data0.Positions[0] = 0.0f;
            data0.Colors[0] = GetKnownBlendColor (DeprecatedColorManager.KnownBlendColor.PressedToolBoxButtonBegin);
            data0.Positions[1] = 0.5f;
            data0.Colors[1] = GetKnownBlendColor (DeprecatedColorManager.KnownBlendColor.PressedToolBoxButtonMiddle);
            data0.Positions[2] = 1.0f;
            data0.Colors[2] = GetKnownBlendColor (DeprecatedColorManager.KnownBlendColor.PressedToolBoxButtonEnd);

            return data0;
            }

      // Two stops of the same RGB at different alpha, taken from the tab icon highlight entries.
      case DeprecatedColorManager.KnownBlend.TabIconHighlightBackground:
            {
            ColorBlend data = new ColorBlend (2);
            data.Positions[0] = 0.0f;
            data.Colors[0] = GetKnownBlendColor (DeprecatedColorManager.KnownBlendColor.TabIconHighlightBackgroundBegin);
            data.Positions[1] = 1.0f;
            data.Colors[1] = GetKnownBlendColor (DeprecatedColorManager.KnownBlendColor.TabIconHighlightBackgroundEnd);
            return data;
            }
        }

      // The switch has no default, so this throw runs only for a value cast from an integer that
      // matches no declared KnownBlend member; every listed case returns before reaching it.
      throw new ArgumentOutOfRangeException ("Unknown blend name");
      }
    }
  }
