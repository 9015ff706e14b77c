#region Namespaces

using System;
using System.Drawing;
using System.Windows;
using Microsoft.Win32;
using System.Windows.Forms;
using Bentley.UI.Drawing;
using System.Windows.Forms.VisualStyles;

#endregion
namespace Bentley.UI.Drawing
    {
    /// <summary>
    /// Colour table for tool strips, menus, status strips and ribbon tabs. Most colours pick one of
    /// three sets in a fixed order: the Vista set, then the XP set when visual styles are on, then
    /// the classic set. The flags that choose the set are worked out lazily, cached, and cleared
    /// when the user changes system preferences.
    /// </summary>
    public class BentleyProfessionalColorTable : ProfessionalColorTable
        {
        /// <summary>
        /// Gets the shared instance of the color table for use through the application.
        /// </summary>
        public static BentleyProfessionalColorTable SharedInstance
            {
            get
                {
                // N.B. Theoretically there is a chance that we'll get 2 instances of this object created
                // if this property is accessed by 2+ threads but the ramifications of it are low so
                // using a lock around this code is more work than its worth.
                if (s_sharedInstance == null)
                    {
                    // Each instance built here subscribes to SystemEvents.UserPreferenceChanged in
                    // its constructor. If two threads race past the null check, each new instance
                    // subscribes.
                    s_sharedInstance = new BentleyProfessionalColorTable();
                    }

                return s_sharedInstance;
                }
            }

        /// <summary>
        /// Static constructor.
        /// </summary>
        static BentleyProfessionalColorTable ()
            {}

        /// <summary>
        /// Creates a new instance of the color table.
        /// </summary>
        public BentleyProfessionalColorTable ()
            {
            // Subscribe to the event that lets us know that color determination logic must be redone.
            SystemEvents.UserPreferenceChanged += new UserPreferenceChangedEventHandler (SystemEvents_UserPreferenceChanged);
            }

        /// <summary>
        /// Destroys this instance of the color table.
        /// </summary>
        ~BentleyProfessionalColorTable ()
            {
            // Unsubscribe to the event that lets us know that color determination logic must be redone.
            SystemEvents.UserPreferenceChanged -= new UserPreferenceChangedEventHandler (SystemEvents_UserPreferenceChanged);
            }

        /// <summary>
        /// Gets whether or not the class should repect current system theme colors when choosing which colors to return.
        /// </summary>
        public bool ShouldUseVisualStyles
            {
            get
                {
                // The handler that clears the flags runs on whatever thread raises
                // SystemEvents.UserPreferenceChanged. This lock stops that reset from landing
                // between the null check and the return.
                lock (m_colorDeterminationLock)
                    {
                    if (m_useVisualStyles == null)
                        {
                        // The result is cached until the next user preference change, so turning
                        // themes on or off is picked up then and not before.
                        m_useVisualStyles = VisualStyleRenderer.IsSupported;
                        }

                    return (bool) m_useVisualStyles;
                    }
                }
            }

        /// <summary>
        /// Gets whether or not the class should try to copy the Vista color scheme for Office 2007 (vs XP which is the fallback).
        /// </summary>
        public bool ShouldUseVistaColoring
            {
            get
                {
                lock (m_colorDeterminationLock)
                    {
                    if (m_useVistaColoring == null)
                        {
                        // Only the major OS version is tested. Any version at 6 or above with
                        // visual styles on picks the Vista set; version 5 never does.
                        // ShouldUseVisualStyles takes the same lock again inside this one. Monitor
                        // locks are re-entrant, so this does not deadlock.
                        m_useVistaColoring = ShouldUseVisualStyles && Environment.OSVersion.Version.Major >= 6;
                        }

                    return (bool) m_useVistaColoring;
                    }
                }
            }

        /// <summary>
        /// Gets whether or not the class should actually use flat coloring based upon the current OS and current theme.
        /// </summary>
        public bool ShouldUseFlatColoring
            {
            get
                {
                lock (m_colorDeterminationLock)
                    {
                    if (m_useFlatColoring == null)
                        {
                        // Every time this flag is worked out it becomes true, including after a
                        // preference change. So the flat branch in the tab middle colours is
                        // always the one returned.
                        m_useFlatColoring = true;
                        }

                    return (bool) m_useFlatColoring;
                    }
                }
            }

        /// <summary>
        /// Gets or sets whether to paint flat ribbon tabs as gray.
        /// </summary>
        public static bool ShouldUseGrayFlat
            {
            // This static property reads and writes the shared instance only, and creates that
            // instance on first use. Other instances keep their own gray setting.
            get { return SharedInstance.m_useGrayFlat; }
            set { SharedInstance.m_useGrayFlat = value; }
            }

        #region Private Methods

        /// <summary>
        /// Respond to changes in system theme colors at runtime.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="args">A event arguments object that provides information about what was changed in the system.</param>
        private void SystemEvents_UserPreferenceChanged (object sender, UserPreferenceChangedEventArgs args)
            {
            // Reset color determination flags.
            lock (m_colorDeterminationLock)
                {
                // Setting these back to null makes the next read of each flag check the OS and
                // theme again. All three are cleared under the lock so a reader never sees them
                // half reset.
                m_useVistaColoring = null;
                m_useVisualStyles = null;
                m_useFlatColoring = null;
                }
            }

        #endregion

        #region ProfessionalColorTable Overrides

        /// <summary>
        /// Gets the starting color of the gradient used when the item is checked.
        /// </summary>
        public override System.Drawing.Color ButtonCheckedGradientBegin
            {
            get
                {
                // Vista is tested before visual styles because the Vista flag already requires
                // visual styles. With the order swapped, the Vista colours would never be
                // returned.
                return (ShouldUseVistaColoring)
                    // Copied from Vista.
                    ? System.Drawing.Color.FromArgb (251, 219, 181)
                    : (ShouldUseVisualStyles)
                        // Copied from XP.
                        ? System.Drawing.Color.FromArgb (255, 223, 154)
                        // Copied from 2003.
                        : System.Drawing.Color.FromArgb (182, 189, 210);
                }
            }

        /// <summary>
        /// Gets the middle color of the gradient used when the button is checked.
        /// </summary>
        public override System.Drawing.Color ButtonCheckedGradientMiddle
            {
            get
                {
                return (ShouldUseVistaColoring)
                    // Copied from Vista.
                    ? System.Drawing.Color.FromArgb (254, 199, 120)
                    : (ShouldUseVisualStyles)
                        // Copied from XP.
                        ? System.Drawing.Color.FromArgb (255, 195, 116)
                        // Copied from 2003.
                        : System.Drawing.Color.FromArgb (182, 189, 210);
                }
            }

        /// <summary>
        /// Gets the middle color of the gradient used when the button is checked.
        /// </summary>
        public System.Drawing.Color ButtonCheckedGradientMiddle2
            {
            get
                {
                // Middle2 has no base-class counterpart, so it is not an override. Outside the
                // Vista set it repeats the middle stop, so the gradient has no extra step.
                return (ShouldUseVistaColoring)
                    // Copied from Vista.
                    ? System.Drawing.Color.FromArgb (254, 180, 86)
                    : ButtonCheckedGradientMiddle;
                }
            }

        /// <summary>
        /// Gets the ending color of the gradient used when the item is checked.
        /// </summary>
        public override System.Drawing.Color ButtonCheckedGradientEnd
            {
            get
                {
                return (ShouldUseVistaColoring)
                    // Copied from Vista.
                    ? System.Drawing.Color.FromArgb (253, 253, 159)
                    : (ShouldUseVisualStyles)
                        // Copied from XP.
                        ? System.Drawing.Color.FromArgb (255, 166, 76)
                        // Copied from 2003.
                        : System.Drawing.Color.FromArgb (182, 189, 210);
                }
            }

        /// <summary>
        /// Gets the solid color of the border used when the button is pressed.
        /// </summary>
        public override System.Drawing.Color ButtonPressedBorder
            {
            // Originally, the colors were separated by Vista/XP.
            // For now, these values appear to work well on all operating systems.
            get { return System.Drawing.Color.FromArgb (49, 106, 197); }
            }

        /// <summary>
        /// Gets the starting color of the gradient used when the button is pressed.
        /// </summary>
        public override System.Drawing.Color ButtonPressedGradientBegin
            {
            get
                {
                return (ShouldUseVistaColoring)
                    // Copied from Vista.
                    ? System.Drawing.Color.FromArgb (252, 177, 109)
                    : (ShouldUseVisualStyles)
                        // Copied from XP.
                        ? System.Drawing.Color.FromArgb (254, 128, 62)
                        // Copied from 2003.
                        : System.Drawing.Color.FromArgb (133, 146, 181);
                }
            }

        /// <summary>
        /// Gets the middle color of the gradient used when the button is pressed.
        /// </summary>
        public override System.Drawing.Color ButtonPressedGradientMiddle
            {
            get
                {
                return (ShouldUseVistaColoring)
                    // Copied from Vista.
                    ? System.Drawing.Color.FromArgb (255, 170, 70)
                    : (ShouldUseVisualStyles)
                        // Copied from XP.
                        ? System.Drawing.Color.FromArgb (255, 177, 109)
                        // Copied from 2003.
                        : System.Drawing.Color.FromArgb (133, 146, 181);
                }
            }

        /// <summary>
        /// Gets the middle color of the gradient used when the button is pressed.
        /// </summary>
        public System.Drawing.Color ButtonPressedGradientMiddle2
            {
            get
                {
                return (ShouldUseVistaColoring)
                    // Copied from Vista.
                    ? System.Drawing.Color.FromArgb (255, 141, 5)
                    : ButtonPressedGradientMiddle;
                }
            }

        /// <summary>
        /// Gets the ending color of the gradient used when the button is pressed.
        /// </summary>
        public override System.Drawing.Color ButtonPressedGradientEnd
            {
            get
                {
                return (ShouldUseVistaColoring)
                    // Copied from Vista.
                    ? System.Drawing.Color.FromArgb (255, 196, 80)
                    : (ShouldUseVisualStyles)
                        // Copied from XP.
                        ? System.Drawing.Color.FromArgb (255, 223, 154)
                        // Copied from 2003.
                        : System.Drawing.Color.FromArgb (133, 146, 181);
                }
            }

        /// <summary>
        /// Gets the solid color of the border used when the button is explicitly selected.
        /// </summary>
        public override System.Drawing.Color ButtonSelectedBorder
            {
            // Originally, the colors were separated by Vista/XP.
            // For now, these values appear to work well on all operating systems.
            get { return System.Drawing.Color.FromArgb (0, 0, 128); }
            }

        /// <summary>
        /// Gets the starting color of the gradient used when the button is explicitly selected.
        /// </summary>
        public override System.Drawing.Color ButtonSelectedGradientBegin
            {
            get
                {
                return (ShouldUseVistaColoring)
                    // Copied from Vista.
                    ? System.Drawing.Color.FromArgb (254, 247, 213)
                    : (ShouldUseVisualStyles)
                        // Copied from XP.
                        ? System.Drawing.Color.FromArgb (255, 255, 222)
                        // Copied from 2003.
                        : System.Drawing.Color.FromArgb (182, 189, 210);
                }
            }

        /// <summary>
        /// Gets the middle color of the gradient used when the button is explicitly selected.
        /// </summary>
        public override System.Drawing.Color ButtonSelectedGradientMiddle
            {
            get
                {
                return (ShouldUseVistaColoring)
                    // Copied from Vista.
                    ? System.Drawing.Color.FromArgb (250, 229, 168)
                    : (ShouldUseVisualStyles)
                        // Copied from XP.
                        ? System.Drawing.Color.FromArgb (255, 225, 172)
                        // Copied from 2003.
                        : System.Drawing.Color.FromArgb (182, 189, 210);
                }
            }

        /// <summary>
        /// Gets the middle color of the gradient used when the button is explicitly selected.
        /// </summary>
        public System.Drawing.Color ButtonSelectedGradientMiddle2
            {
            get
                {
                return (ShouldUseVistaColoring)
                    // Copied from Vista.
                    ? System.Drawing.Color.FromArgb (255, 208, 72)
                    : ButtonSelectedGradientMiddle;
                }
            }

        /// <summary>
        /// Gets the ending color of the gradient used when the button is explicitly selected.
        /// </summary>
        public override System.Drawing.Color ButtonSelectedGradientEnd
            {
            get
                {
                return (ShouldUseVistaColoring)
                    // Copied from Vista.
                    ? System.Drawing.Color.FromArgb (255, 229, 159)
                    : (ShouldUseVisualStyles)
                        // Copied from XP.
                        ? System.Drawing.Color.FromArgb (255, 203, 136)
                        // Copied from 2003.
                        : System.Drawing.Color.FromArgb (182, 189, 210);
                }
            }

        /// <summary>
        /// Gets the solid color to use when the check box is selected and gradients are being used.
        /// </summary>
        public override System.Drawing.Color CheckBackground
            {
            // The check-box colours reuse the selected-button stops, so they follow the same
            // Vista, XP or classic choice.
            get { return ButtonSelectedGradientMiddle; }
            }

        /// <summary>
        /// Gets the solid color to use when the check box is pressed gradients are being used.
        /// </summary>
        public override System.Drawing.Color CheckPressedBackground
            {
            get { return ButtonSelectedGradientEnd; }
            }

        /// <summary>
        /// Gets the solid color to use when the check box is selected and gradients are being used.
        /// </summary>
        public override System.Drawing.Color CheckSelectedBackground
            {
            get { return ButtonSelectedGradientEnd; }
            }

        /// <summary>
        /// Gets the starting color of the gradient used in the image margin of a <see cref="T:System.Windows.Forms.ToolStripDropDownMenu"/>.
        /// </summary>
        public override System.Drawing.Color ImageMarginGradientBegin
            {
            // The begin and end stops are shifted 24 up and 40 down from ButtonFace. This keeps
            // the image margin tied to the current system colours.
            get { return ColorUtilities.MutateBrighter (ImageMarginGradientMiddle, 24); }
            }

        /// <summary>
        /// Gets the middle color of the gradient used in the image margin of a <see cref="T:System.Windows.Forms.ToolStripDropDownMenu"/>.
        /// </summary>
        public override System.Drawing.Color ImageMarginGradientMiddle
            {
            get { return System.Drawing.SystemColors.ButtonFace; }
            }

        /// <summary>
        /// Gets the ending color of the gradient used in the image margin of a <see cref="T:System.Windows.Forms.ToolStripDropDownMenu"/>.
        /// </summary>
        public override System.Drawing.Color ImageMarginGradientEnd
            {
            // Uses the same offset as ToolStripGradientEnd, so the image margin and the strip end
            // stop match.
            get { return ColorUtilities.MutateBrighter (ImageMarginGradientMiddle, -40); }
            }

        /// <summary>
        /// Gets the border color to use with a <see cref="T:System.Windows.Forms.MenuStrip"/>.
        /// </summary>
        public override System.Drawing.Color MenuBorder
            {
            get { return System.Drawing.SystemColors.ControlText; }
            }

        /// <summary>
        /// Gets the border color to use on a <see cref="T:System.Windows.Forms.MenuItem"/>.
        /// </summary>
        public override System.Drawing.Color MenuItemBorder
            {
            get { return System.Drawing.SystemColors.ControlText; }
            }

        /// <summary>
        /// Gets the solid color to use when a top-level <see cref="T:System.Windows.Forms.ToolStripMenuItem"/> is pressed.
        /// </summary>
        public virtual System.Drawing.Color MenuItemPressed
            {
            get { return System.Drawing.Color.FromArgb (245, 245, 245); }
            }

        /// <summary>
        /// Gets the starting color of the gradient used when top-level <see cref="T:System.Windows.Forms.ToolStripMenuItem"/> is pressed.
        /// </summary>
        public override System.Drawing.Color MenuItemPressedGradientBegin
            {
            // Outside the Vista set every pressed stop is the single solid MenuItemPressed colour,
            // which gives a flat fill. The Vista set borrows the pressed-button gradient.
            get { return (ShouldUseVistaColoring) ? ButtonPressedGradientBegin : MenuItemPressed; }
            }

        /// <summary>
        /// Gets the middle color of the gradient used when a top-level <see cref="T:System.Windows.Forms.ToolStripMenuItem"/> is pressed.
        /// </summary>
        public override System.Drawing.Color MenuItemPressedGradientMiddle
            {
            get { return (ShouldUseVistaColoring) ? ButtonPressedGradientMiddle : MenuItemPressed; }
            }

        /// <summary>
        /// Gets the middle color of the gradient used when a top-level <see cref="T:System.Windows.Forms.ToolStripMenuItem"/> is pressed.
        /// </summary>
        public virtual System.Drawing.Color MenuItemPressedGradientMiddle2
            {
            get { return (ShouldUseVistaColoring) ? ButtonPressedGradientMiddle2 : MenuItemPressed; }
            }

        /// <summary>
        /// Gets the ending color of the gradient used when the top-level <see cref="T:System.Windows.Forms.ToolStripMenuItem"/> is pressed.
        /// </summary>
        public override System.Drawing.Color MenuItemPressedGradientEnd
            {
            get { return (ShouldUseVistaColoring) ? ButtonPressedGradientEnd : MenuItemPressed; }
            }

        /// <summary>
        /// Gets the solid color to use when the <see cref="T:System.Windows.Forms.ToolStripMenuItem"/> is selected.
        /// </summary>
        public override System.Drawing.Color MenuItemSelected
            {
            // A selected menu item uses the selected-button middle colour. The gradient stops
            // below use it as their one solid colour outside the Vista set.
            get { return ButtonSelectedGradientMiddle; }
            }

        /// <summary>
        /// Gets the starting color of the gradient used when a <see cref="T:System.Windows.Forms.ToolStripMenuItem"/> is selected.
        /// </summary>
        public override System.Drawing.Color MenuItemSelectedGradientBegin
            {
            // Same pattern as the pressed stops: the Vista set uses the button gradient, and
            // otherwise there is one solid colour.
            get { return (ShouldUseVistaColoring) ? ButtonSelectedGradientBegin : MenuItemSelected; }
            }

        /// <summary>
        /// Gets the middle color of the gradient used when a <see cref="T:System.Windows.Forms.ToolStripMenuItem"/> is selected.
        /// </summary>
        public System.Drawing.Color MenuItemSelectedGradientMiddle
            {
            get { return (ShouldUseVistaColoring) ? ButtonSelectedGradientMiddle : MenuItemSelected; }
            }

        /// <summary>
        /// Gets the middle color of the gradient used when a <see cref="T:System.Windows.Forms.ToolStripMenuItem"/> is selected.
        /// </summary>
        public System.Drawing.Color MenuItemSelectedGradientMiddle2
            {
            get { return (ShouldUseVistaColoring) ? ButtonSelectedGradientMiddle2 : MenuItemSelected; }
            }

        /// <summary>
        /// Gets the ending color of the gradient used when a <see cref="T:System.Windows.Forms.ToolStripMenuItem"/> is selected.
        /// </summary>
        public override System.Drawing.Color MenuItemSelectedGradientEnd
            {
            get { return (ShouldUseVistaColoring) ? ButtonSelectedGradientEnd : MenuItemSelected; }
            }

        /// <summary>
        /// Gets the starting color of the gradient used in the <see cref="T:System.Windows.Forms.MenuStrip"/>.
        /// </summary>
        public override System.Drawing.Color MenuStripGradientBegin
            {
            // Menu strips and status strips reuse the tool strip stops, so all three bars are
            // painted alike.
            get { return ToolStripGradientBegin; }
            }

        /// <summary>
        /// Gets the end color of the gradient used in the <see cref="T:System.Windows.Forms.MenuStrip"/>.
        /// </summary>
        public override System.Drawing.Color MenuStripGradientEnd
            {
            get { return ToolStripGradientEnd; }
            }

        /// <summary>
        /// Gets the begin color of the gradient used in the <see cref="T:System.Windows.Forms.StatusStrip"/>.
        /// </summary>
        public override System.Drawing.Color StatusStripGradientBegin
            {
            get { return ToolStripGradientBegin; }
            }

        /// <summary>
        /// Gets the end color of the gradient used in the <see cref="T:System.Windows.Forms.StatusStrip"/>.
        /// </summary>
        public override System.Drawing.Color StatusStripGradientEnd
            {
            get { return ToolStripGradientEnd; }
            }

        /// <summary>
        /// Gets the border color to use on the bottom edge of the <see cref="T:System.Windows.Forms.ToolStrip"/>.
        /// </summary>
        public override System.Drawing.Color ToolStripBorder
            {
            // The border is 15 below the end stop, which is itself 40 below ButtonFace. So it sits
            // 55 below ButtonFace by the same measure.
            get { return ColorUtilities.MutateBrighter (ToolStripGradientEnd, -15); }
            }

        /// <summary>
        /// Gets the starting color of the gradient used in the <see cref="T:System.Windows.Forms.ToolStrip"/>.
        /// </summary>
        public override System.Drawing.Color ToolStripGradientBegin
            {
            // Begin and end are shifted 24 up and 40 down from the middle stop, which is
            // ButtonFace.
            get { return ColorUtilities.MutateBrighter (ToolStripGradientMiddle, 24); }
            }

        /// <summary>
        /// Gets the Middle color in the color gradient used in the <see cref="T:System.Windows.Forms.ToolStrip"/>.
        /// </summary>
        public override System.Drawing.Color ToolStripGradientMiddle
            {
            get { return System.Drawing.SystemColors.ButtonFace; }
            }

        /// <summary>
        /// Gets the end color of the gradient used in the <see cref="T:System.Windows.Forms.ToolStrip"/>.
        /// </summary>
        public override System.Drawing.Color ToolStripGradientEnd
            {
            get { return ColorUtilities.MutateBrighter (ToolStripGradientMiddle, -40); }
            }

        /// <summary>
        /// Gets the begin color of the overflow button gradient.
        /// </summary>
        public override System.Drawing.Color OverflowButtonGradientBegin
            {
            // Same 24 up and 40 down offsets as the tool strip, but around ButtonShadow, so the
            // overflow button reads darker than the strip.
            get { return ColorUtilities.MutateBrighter (OverflowButtonGradientMiddle, 24); }
            }

        /// <summary>
        /// Gets the middle color of the overflow button gradient.
        /// </summary>
        public override System.Drawing.Color OverflowButtonGradientMiddle
            {
            get { return System.Drawing.SystemColors.ButtonShadow; }
            }

        /// <summary>
        /// Gets the end color of the overflow button gradient.
        /// </summary>
        public override System.Drawing.Color OverflowButtonGradientEnd
            {
            get { return ColorUtilities.MutateBrighter (OverflowButtonGradientMiddle, -40); }
            }

        /// <summary>
        /// Gets the light color to use to in the separator element.
        /// </summary>
        public override System.Drawing.Color SeparatorLight
            {
            get { return System.Drawing.SystemColors.ControlLightLight; }
            }

        /// <summary>
        /// Gets the dark color to use to in the separator element.
        /// </summary>
        public override System.Drawing.Color SeparatorDark
            {
            get { return System.Drawing.SystemColors.ControlDark; }
            }

        #endregion

        #region Additional Colors

        /// <summary>
        /// Gets the solid color of the border used when the button is checked.
        /// </summary>
        public virtual System.Drawing.Color ButtonCheckedBorder
            {
            // Same value as ButtonPressedBorder, so checked and pressed buttons share one border.
            get { return System.Drawing.Color.FromArgb (49, 106, 197); }
            }

        /// <summary>
        /// Gets the background color of the background rectangle of a PositionMappingEmblem when the Tab is active.
        /// </summary>
        public virtual System.Drawing.Color ActivePositionMappingEmblemGradientBegin
            {
            get { return System.Drawing.Color.FromArgb (193, 218, 255); }
            }

        /// <summary>
        /// Gets the second gradient color of the background rectangle of a PositionMappingEmblem when the Tab is active.
        /// </summary>
        public virtual System.Drawing.Color ActivePositionMappingEmblemGradientEnd
            {
            get { return System.Drawing.Color.FromArgb (127, 177, 250); }
            }

        /// <summary>
        /// Gets the color of text drawn in a PositionMappingEmblem when the Tab is active.
        /// </summary>
        public virtual System.Drawing.Color ActivePositionMappingTextColor
            {
            get { return System.Drawing.SystemColors.ControlText; }
            }

        /// <summary>
        /// Gets the start color of the gradient used when the tab is Active.
        /// </summary>
        public virtual System.Drawing.Color ActiveTabGradientBegin
            {
            get
                {
                // Outside the Vista set both end stops are ActiveCaption, so the tab follows the
                // system caption colour.
                return (ShouldUseVistaColoring)
                    // Copied from Vista.
                    ? System.Drawing.Color.FromArgb (234, 246, 253)
                    : System.Drawing.SystemColors.ActiveCaption;
                }
            }

        /// <summary>
        /// Gets the middle color of the gradient used when the tab is Active.
        /// </summary>
        public virtual System.Drawing.Color ActiveTabGradientMiddle
            {
            get
                {
                // The flat check comes before the Vista check, so the flat colour wins even on
                // Vista-class systems.
                if (ShouldUseFlatColoring)
                    {
                    return FlatActiveColor;
                    }

                // If we're on Vista, use the true vista color tree.
                if (ShouldUseVistaColoring)
                    {
                    // Copied from Vista.
                    return System.Drawing.Color.FromArgb (217, 240, 252);
                    }

                // Fallback with no middle color for PBrush legacy reasons.
                return ColorUtilities.MutateBrighter (System.Drawing.SystemColors.ActiveCaption, 0.075);
                }
            }

        /// <summary>
        /// Gets the second middle color of the gradient used when the mouse hovers over a tab.
        /// </summary>
        public virtual System.Drawing.Color ActiveTabGradientMiddle2
            {
            // Outside the Vista set Middle2 repeats ActiveTabGradientMiddle, and that returns the
            // flat colour while flat colouring is on.
            get
                {
                // If we're on Vista, use the true vista color tree.
                if (ShouldUseVistaColoring)
                    {
                    // Copied from Vista.
                    return System.Drawing.Color.FromArgb (190, 230, 253);
                    }

                // Fallback with no middle 2 color for PBrush legacy reasons.
                return ActiveTabGradientMiddle;
                }
            }

        /// <summary>
        /// Gets the end color of the gradient used when the tab is Active.
        /// </summary>
        public virtual System.Drawing.Color ActiveTabGradientEnd
            {
            get
                {
                return (ShouldUseVistaColoring)
                    // Copied from Vista.
                    ? System.Drawing.Color.FromArgb (167, 217, 245)
                    : System.Drawing.SystemColors.ActiveCaption;
                }
            }

        /// <summary>
        /// Gets the first color of the gradient used when a tab is mouse-hovered and not selected.
        /// </summary>
        public virtual System.Drawing.Color HoveredTabGradientBegin
            {
            get
                {
                // The XP-set value is the same as the XP ButtonCheckedGradientEnd and
                // HoveredTabGradientEnd, so a hovered tab has solid ends.
                return (ShouldUseVistaColoring)
                    // Same as ButtonSelectedGradientBegin.
                    ? System.Drawing.Color.FromArgb (254, 247, 213)
                    : System.Drawing.Color.FromArgb (255, 166, 76);
                }
            }

        /// <summary>
        /// Gets the second color of the gradient used when a tab is mouse-hovered and not selected.
        /// </summary>
        public virtual System.Drawing.Color HoveredTabGradientMiddle
            {
            get
                {
                // The flat hover colour replaces only the middle stop. The begin, Middle2 and end
                // stops still come from the Vista or fallback set.
                if (ShouldUseFlatColoring)
                    {
                    return FlatInactiveHoverColor;
                    }

                // If we're on Vista, use the true vista color tree.
                if (ShouldUseVistaColoring)
                    {
                    // Copied from Vista.
                    return System.Drawing.Color.FromArgb (250, 229, 168);
                    }

                // Fallback with no middle color for PBrush legacy reasons.
                return System.Drawing.Color.FromArgb (255,229,203);
                }
            }

        /// <summary>
        /// Gets the second middle color of the gradient used when the mouse hovers over a tab.
        /// </summary>
        public virtual System.Drawing.Color HoveredTabGradientMiddle2
            {
            get
                {
                // If we're on Vista, use the true vista color tree.
                if (ShouldUseVistaColoring)
                    {
                    // Copied from Vista.
                    return System.Drawing.Color.FromArgb (255, 208, 72);
                    }

                // Fallback with no middle 2 color for PBrush legacy reasons.
                return System.Drawing.Color.FromArgb (255,191,127);
                }
            }

        /// <summary>
        /// Gets the ending color of the gradient used when the tab is mouse-hovered and not selected.
        /// </summary>
        public virtual System.Drawing.Color HoveredTabGradientEnd
            {
            get
                {
                return (ShouldUseVistaColoring)
                    // Copied from Vista.
                    ? System.Drawing.Color.FromArgb (255, 229, 159)
                    : System.Drawing.Color.FromArgb (255, 166, 76);
                }
            }

        /// <summary>
        /// Gets the color to use for the first color of the Ribbon (we define).
        /// </summary>
        internal virtual System.Drawing.Color FlatActiveColor
            {
            get
                {
                // Gray mode swaps the blue for a neutral gray. Both values are fully opaque; the
                // first argument is alpha.
                return (!m_useGrayFlat)
                    ? System.Drawing.Color.FromArgb (255, 201, 224, 250)
                    : System.Drawing.Color.FromArgb (255, 220, 224, 227); // A|R|G|B
                }
            }

        /// <summary>
        /// Gets the color to use for the Inactive color of the Ribbon (we define).
        /// </summary>
        internal virtual System.Drawing.Color FlatInactiveColor
            {
            // This colour is the same in blue and gray mode.
            get { return System.Drawing.Color.FromArgb (255, 238, 240, 243); }  // A|R|G|B
            }

        /// <summary>
        /// Gets the color to use for the first color of the Ribbon Hover state (we define).
        /// </summary>
        internal virtual System.Drawing.Color FlatActiveRehoverColor
            {
            get
                {
                // The re-hover colour is a darker shade than FlatActiveColor in both modes, so
                // hovering over the active tab is visible.
                return (!m_useGrayFlat)
                    ? System.Drawing.Color.FromArgb (255, 170, 206, 248)
                    : System.Drawing.Color.FromArgb (255, 199, 204, 209); // A|R|G|B
                }
            }

        /// <summary>
        /// Gets the color to use for the Inactive Hover color of the Ribbon (we define).
        /// </summary>
        internal virtual System.Drawing.Color FlatInactiveHoverColor
            {
            get
                {
                // In blue mode this is the same colour as FlatActiveColor. In gray mode it matches
                // FlatActiveRehoverColor instead.
                return (!m_useGrayFlat)
                    ? System.Drawing.Color.FromArgb (255, 201, 224, 250)
                    : System.Drawing.Color.FromArgb (255, 199, 204, 209); // A|R|G|B
                }
            }

        /// <summary>
        /// Gets the color to use for the Pressed state of the Ribbon (we define).
        /// </summary>
        internal virtual System.Drawing.Color FlatPressedColor
            {
            // This colour ignores the gray setting, so pressed tabs stay blue in gray mode too.
            get { return System.Drawing.Color.FromArgb (255, 62, 148, 211); }   // A|R|G|B
            }

        /// <summary>
        /// Gets the color to use for the "Checked" state of the Ribbon (we define).
        /// </summary>
        internal virtual System.Drawing.Color FlatCheckedColor
            {
            get { return System.Drawing.Color.FromArgb (255, 125, 182, 224); }  // A|R|G|B
            }

        /// <summary>
        /// Gets the color to use for the "Selected" state of the Ribbon (we define).
        /// </summary>
        internal virtual System.Drawing.Color FlatSelectedColor
            {
            get { return System.Drawing.Color.FromArgb (255, 200, 223, 240); }  // A|R|G|B
            }

        /// <summary>
        /// Gets the start color of the gradient used when the tab is Inactive.
        /// </summary>
        public virtual System.Drawing.Color InactiveTabGradientBegin
            {
            get
                {
                // Outside the Vista set both end stops are SystemColors.Control, so inactive tabs
                // blend with ordinary control backgrounds.
                return (ShouldUseVistaColoring)
                    // Copied from Vista.
                    ? System.Drawing.Color.FromArgb (242, 242, 242)
                    : System.Drawing.SystemColors.Control;
                }
            }

        /// <summary>
        /// Gets the middle color of the gradient used when the tab is Inactive.
        /// </summary>
        public virtual System.Drawing.Color InactiveTabGradientMiddle
            {
            get
                {
                // As with the active tab, the flat check comes first and overrides the Vista
                // colour.
                if (ShouldUseFlatColoring)
                    {
                    return FlatInactiveColor;
                    }

                // If we're on Vista, use the true vista color tree.
                if (ShouldUseVistaColoring)
                    {
                    // Copied from Vista.
                    return System.Drawing.Color.FromArgb (235, 235, 235);
                    }

                // Fallback with no middle color for PBrush legacy reasons.
                return ColorUtilities.MutateBrighter (System.Drawing.SystemColors.Control, 0.075);
                }
            }

        /// <summary>
        /// Gets the second middle color of the gradient used when the tab is Inactive.
        /// </summary>
        public virtual System.Drawing.Color InactiveTabGradientMiddle2
            {
            // Outside the Vista set Middle2 repeats InactiveTabGradientMiddle, which is the flat
            // inactive colour while flat colouring is on.
            get
                {
                // If we're on Vista, use the true vista color tree.
                if (ShouldUseVistaColoring)
                    {
                    // Copied from Vista.
                    return System.Drawing.Color.FromArgb (221, 221, 221);
                    }

                // Fallback with no middle 2 color for PBrush legacy reasons.
                return InactiveTabGradientMiddle;
                }
            }

        /// <summary>
        /// Gets the end color of the gradient used when the tab is Inactive.
        /// </summary>
        public virtual System.Drawing.Color InactiveTabGradientEnd
            {
            get
                {
                return (ShouldUseVistaColoring)
                    // Copied from Vista.
                    ? System.Drawing.Color.FromArgb (207, 207, 207)
                    : System.Drawing.SystemColors.Control;
                }
            }

        /// <summary>
        /// Gets the background color of the background rectangle of a PositionMappingEmblem when the Tab is inactive.
        /// </summary>
        public virtual System.Drawing.Color InactivePositionMappingEmblemGradientBegin
            {
            // The inactive emblem fades from white to a light gray, unlike the blue of the active
            // emblem.
            get { return System.Drawing.Color.FromArgb (255, 255, 255); }
            }

        /// <summary>
        /// Gets the second gradient color of the background rectangle of a PositionMappingEmblem when the Tab is inactive.
        /// </summary>
        public virtual System.Drawing.Color InactivePositionMappingEmblemGradientEnd
            {
            get { return System.Drawing.Color.FromArgb (210, 204, 216); }
            }

        /// <summary>
        /// Gets the color of text drawn in a PositionMappingEmblem when the Tab is inactive.
        /// </summary>
        public virtual System.Drawing.Color InactivePositionMappingTextColor
            {
            get { return System.Drawing.SystemColors.GrayText; }
            }

        /// <summary>
        /// Gets the highlight color of the gradient used when a tab icon is being painted.
        /// </summary>
        public virtual System.Drawing.Color TabIconHighlightGradientBegin
            {
            // Semi-transparent white for the glow shown when the mouse hovers over a tab.
            get { return System.Drawing.Color.FromArgb (112, 255, 255, 255); }
            }

        /// <summary>
        /// Gets the highlight color of the gradient used when a tab icon is being painted
        /// </summary>
        public virtual System.Drawing.Color TabIconHighlightGradientEnd
            {
            // See comment in TabIconHighlightGradientBegin
            get { return System.Drawing.Color.FromArgb (172, 255, 255, 255); }
            }

        #endregion

        #region Private Fields

        /// <summary>
        /// The base color table instance use in class.
        /// </summary>
        private static BentleyProfessionalColorTable s_sharedInstance = null;

        /// <summary>
        /// Whether or not the class should repect current system theme colors when choosing which colors to return.
        /// </summary>
        private bool? m_useVisualStyles = null;

        /// <summary>
        /// Whether or not the class should try to copy the Vista color scheme for Office 2007 (vs XP which is the fallback).
        /// </summary>
        private bool? m_useVistaColoring = null;

        /// <summary>
        /// Whether or not the class should actually use flat coloring based upon the current OS and current theme.
        /// </summary>
        private bool? m_useFlatColoring = null;

        /// <summary>
        /// Whether or not to paint flat ribbon tabs as gray.
        /// </summary>
        private bool m_useGrayFlat = false;

        /// <summary>
        /// Guards the lazily determined color flags.
        /// </summary>
        private object m_colorDeterminationLock = new object ();

        #endregion
        }
    }
