using Bentley.Exceptions;
using Bentley.General;
using Bentley.UI.Attributes;
using Bentley.UI.Drawing;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;


namespace Bentley.UI.Controls.WinForms
    { 
    /*------------------------------------------------------------------------------------**/
    /// <summary>
    /// A control that allows the user to see an icon with text, have it toggle and still
    /// select from a different version of the icon. Think of toolbar buttons that are
    /// both buttons and drop-down lists.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This control supports two different presentation modes. In IconPopup (the default)
    /// mode, the drop-down portion appears as a small region on the right side of the icon.
    /// Clicking this region triggers the custom popup/drop-down. Clicking anywhere else in
    /// the toggle fires standard button behavior. The other option is DropDown mode. In
    /// this mode, the icon and text changes to the currently selected item and exhibits
    /// standard button behavior. There is still a small region on the right side but
    /// clicking this region triggers the custom popup/drop-down.
    /// </para>
    /// <para>
    /// In IconPopup mode, to respond to the popup/drop-down being requested by the user,
    /// handle the DropDownClick event. When there is a selection, select that new item and
    /// set it here. Set ButtonIcon, ButtonText, and anything else you need and you will
    /// achieve the same affect as in DropDown mode.
    /// </para>
    /// <para>
    /// Bad things can happen if you try to assign the same Icons to multiple different
    /// IconControl, IconToggle, or IconPopup instances. See the warning in the IconControl
    /// class for more information. Please use clones instead.
    /// </para>
    /// </remarks>
    /// <see cref="IconControl"/>
    /// <see cref="IconToggle"/>
    public class IconPopup : IconToggle
        {
        #region Constructors


        /*------------------------------------------------------------------------------------**/
        /// <summary>
        /// Main constructor
        /// </summary>
        /// <param name="iconSize">the size of the contained icon(s), to be displayed on this control</param>
        public IconPopup (Size iconSize) : base (iconSize)
            {
            m_dividerDrawOption = DividerDrawOption.Always;
            m_popupToggleState = PopupToggleState.Neither;
            m_presentationMode = PresentationMode.IconPopup;
            }


        #endregion Constructors
        #region Public Properties


        /*------------------------------------------------------------------------------------**/
        /// <summary>
        /// Gets or sets the DividerDrawOption for this IconPopup
        /// </summary>
        /// <value>One of the DividerDrawOption enum values; default value is DividerDrawOption.Always</value>
        [DefaultValue (typeof (DividerDrawOption), "Always"), Category ("Appearance")]
        public virtual DividerDrawOption DividerDrawOption
            {
            get { return m_dividerDrawOption; }
            set
                {
                if (value == m_dividerDrawOption)
                    return;

                m_dividerDrawOption = value;
                Redraw();
                }
            }

        /*------------------------------------------------------------------------------------**/
        /// <summary>
        /// Gets or sets the IconPopup's toggle state
        /// </summary>
        /// <value>One of the ToggleState enum values; default value is Neither</value>
        [DefaultValue (typeof (PopupToggleState), "Neither"), Category ("Behavior")]
        public virtual PopupToggleState ToggleState
            {
            get { return m_popupToggleState; }
            set
                {
                if (value == m_popupToggleState)
                    return;

                m_popupToggleState = value;
                Redraw();
                }
            }

        /*------------------------------------------------------------------------------------**/
        /// <summary>
        /// Gets or sets the PresentationMode of this instance
        /// </summary>
        /// <value>One of the PresentationMode enum values; default value is IconPopup</value>
        [DefaultValue (typeof (PresentationMode), "IconPopup"), Category ("Behavior")]
        public virtual PresentationMode PresentationMode
            {
            get { return m_presentationMode; }
            set
                {
                if (value == m_presentationMode)
                    return;

                // The event is raised before the cached size is cleared and the control is
                // resized. Handlers therefore still see the old Size and PreferredSize state.
                m_presentationMode = value;
                OnPresentationModeChanged (EventArgs.Empty);
                // The cached preferred size must be cleared before reading PreferredSize, because
                // the strip width differs between modes. Otherwise the old mode's width would be
                // reused.
                CachedPreferredSize = Size.Empty;
                // Assigning Size repaints through the resize, so an explicit Redraw is only needed
                // when the size is fixed.
                if (AutoSize)
                    Size = PreferredSize;
                else
                    Redraw();
                }
            }

        /*------------------------------------------------------------------------------------**/
        /// <summary>
        /// Gets or sets a value indicating whether the control will automatically toggle its
        /// IsChecked value when the user mouses clicks it
        /// </summary>
        /// <value>Always value is false; not supported, silently ignored.</value>
        [Browsable (false), DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
        public override bool AutoCheck
            {
            // The toggle state is driven by the caller through ToggleState, never by clicks. Any
            // value set through AutoCheck is discarded.
            get { return false; }
            set { /* no-op */ }
            }

        /*------------------------------------------------------------------------------------**/
        /// <summary>
        /// Gets or sets whether the popup is currently displayed
        /// </summary>
        /// <value>True to indicate the popup is open, false otherwise</value>
        [Browsable (false), DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
        public virtual bool IsPopupOpen { get { return m_isPopupMenuOpen; } set { if (value == m_isPopupMenuOpen) return; m_isPopupMenuOpen = value; Redraw(); } }

        /*------------------------------------------------------------------------------------**/
        /// <summary>
        /// Gets whether the mouse is currently hovered over the main button (as the super has
        /// interpreted it to mean) but not the drop-down portion of the control
        /// </summary>
        /// <value>True of the mouse is over the control but not the drop-down portion of it</value>
        [Browsable (false), DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
        public virtual bool IsMouseOverButton { get { return IsMouseOver && !IsMouseOverDropDown; } }

        /*------------------------------------------------------------------------------------**/
        /// <summary>
        /// Gets whether the mouse is currently hovered over the drop-down portion of the control
        /// </summary>
        /// <value>True of the mouse is over the drop-down portion of the control</value>
        [Browsable (false), DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
        public virtual bool IsMouseOverDropDown { get { return RectangleToScreen (DropDownRectangle).Contains (NativeMethods.GetCursorPos()); } }


        #endregion Public Properties
        #region Public Events


        /// <summary>
        /// Raised when the user clicks or otherwise requests the drop-down to be displayed
        /// </summary>
        public event EventHandler DropDownClick;

        /// <summary>
        /// Raised when the user clicks the LHS of the control – i.e., the button
        /// </summary>
        public event EventHandler ButtonClick;

        /// <summary>
        /// Raised when the value of the PresentationMode property changes
        /// </summary>
        public event EventHandler PresentationModeChanged;


        #endregion Public Events
        #region Protected Properties


        /*------------------------------------------------------------------------------------**/
        /// <summary>
        /// Gets the rectangle of the control that the text of the control should be drawn in
        /// </summary>
        protected override Rectangle TextRectangle
            {
            get
                {
                Rectangle rect = base.TextRectangle;
                // The drop-down strip is taken off the width so that text, including its ellipsis
                // trimming, never runs under the arrow area.
                rect.Width = rect.Width - DropDownRectangle.Width;
                return rect;
                }
            }

        /*------------------------------------------------------------------------------------**/
        /// <summary>
        /// Gets the rectangle that represents the location of the drop-down portion of the control
        /// </summary>
        protected virtual Rectangle DropDownRectangle
            {
            get
                {
                Rectangle rect = ClientRectangle;
                switch (PresentationMode)
                    {
                    case PresentationMode.IconPopup:
                        // IconPopup mode reserves a strip on the right that is ARROW_MAX_WIDTH
                        // plus ARROW_PADDING on each side: 5 + 2*4 = 13 pixels wide, spanning the
                        // full client height. On a 40 by 24 client area that gives X = 27, Width =
                        // 13, Height = 24.
                        return new Rectangle (rect.Right - ARROW_MAX_WIDTH - 2 * ARROW_PADDING, rect.Top, ARROW_MAX_WIDTH + 2 * ARROW_PADDING, rect.Height);
                    case PresentationMode.DropDown:
                        // DropDown mode mimics a combo box button of COMBO_BOX_BUTTON_SIZE (17)
                        // pixels. The inset is 1 pixel when visual styles draw the text box border
                        // and 2 pixels when the sunken 3D border drawn in OnPaint_AsDropDown is
                        // used. That keeps the button inside the border on both sides.
                        if (VisualStyleRenderer.IsSupported)
                            return new Rectangle (rect.Right - COMBO_BOX_BUTTON_SIZE - 1, rect.Top + 1, COMBO_BOX_BUTTON_SIZE, rect.Height - 2);
                        else
                            return new Rectangle (rect.Right - COMBO_BOX_BUTTON_SIZE - 2, rect.Top + 2, COMBO_BOX_BUTTON_SIZE, rect.Height - 4);
                    // Any PresentationMode value outside the two handled ones cannot be laid out.
                    // Every caller of DropDownRectangle, including painting, hit testing and
                    // sizing, therefore throws for it.
                    default:
                        throw new InvalidOperationException ("Could not compute DropDownRectangle based on PresentationMode.");
                    }
                }
            }

        /*------------------------------------------------------------------------------------**/
        /// <summary>
        /// Gets the rectangle that represents the location of the arrow glyph in the drop-down portion of the control
        /// </summary>
        protected virtual Rectangle ArrowRectangle
            {
            get
                {
                Rectangle rect = DropDownRectangle;
                // The arrow sits ARROW_PADDING in from the strip's left edge and is centred
                // vertically on the strip's height. Y is taken from Height/2 rather than rect.Y,
                // so it assumes the strip starts at or near the top. With a height of 24: Y = 12 -
                // 1 = 11, a 5 by 3 box.
                return new Rectangle (rect.X + ARROW_PADDING, rect.Height / 2 - ARROW_HEIGHT / 2, ARROW_MAX_WIDTH, ARROW_HEIGHT);
                }
            }

        /*------------------------------------------------------------------------------------**/
        /// <summary>
        /// Gets the color of the border around the control
        /// </summary>
        protected override Color StrokeColor
            {
            get
                {
                // Pressed or open wins over everything. A hovered, toggled control uses the
                // pressed border as well, and only a plain hover uses the selected border.
                if (IsMouseDown || IsPopupOpen)
                    return BentleyProfessionalColorTable.SharedInstance.ButtonPressedBorder;
                else if (IsMouseOver && ToggleState != PopupToggleState.Neither)
                    return BentleyProfessionalColorTable.SharedInstance.ButtonPressedBorder;
                else if (IsMouseOver)
                    return BentleyProfessionalColorTable.SharedInstance.ButtonSelectedBorder;
                else if (PopupToggleState.Left == (PopupToggleState.Left & ToggleState))
                    return BentleyProfessionalColorTable.SharedInstance.ButtonCheckedBorder;
                else
                    return BentleyProfessionalColorTable.SharedInstance.ButtonPressedBorder;
                }
            }


        #endregion Protected Properties
        #region Protected Methods


        /*------------------------------------------------------------------------------------**/
        /// <summary>
        /// Gets a brush to use when painting the button area portion (LHS) of the control
        /// </summary>
        /// <param name="area">Rectangle indicating the area of the client area to be painted</param>
        protected override Brush GetButtonFillBrush (Rectangle area)
            {
            bool isMouseDown        = IsMouseDown;
            bool isMouseOverButton  = IsMouseOverButton;
            bool isMouseOverDropDwn = IsMouseOverDropDown;
            bool shouldShowDivider  = ShouldShowDivider();
            // ToggleState is treated as flags. Left and Right are tested independently, so a value
            // holding both lights both halves.
            bool isLeftOn           = PopupToggleState.Left == (PopupToggleState.Left & ToggleState);
            bool isRightOn          = PopupToggleState.Right == (PopupToggleState.Right & ToggleState);

            // The button half shows as pressed while the popup is open, or while the mouse is held
            // down on it. With no divider drawn, the two halves read as one button, so a press on
            // the drop-down side presses this side too.
            if (IsPopupOpen || (isMouseDown && (isMouseOverButton || ((isMouseOverDropDwn && !shouldShowDivider)))))
                return BentleyProfessionalColorTableBrushFactory.CreateButtonPressedFillBrush (area);

            // Hovering the button half while the Left flag is set deepens the checked look to
            // pressed, like a hovered checked toolbar button.
            if (isMouseOverButton)
                if (isLeftOn)
                    return BentleyProfessionalColorTableBrushFactory.CreateButtonPressedFillBrush (area);

            // With no divider, hovering the arrow side counts as hovering the whole control. So
            // either toggle flag makes this half look pressed.
            if (isMouseOverDropDwn && !shouldShowDivider)
                if (isLeftOn || isRightOn)
                    return BentleyProfessionalColorTableBrushFactory.CreateButtonPressedFillBrush (area);

            if (isMouseOverButton || isMouseOverDropDwn)
                return BentleyProfessionalColorTableBrushFactory.CreateButtonSelectedFillBrush (area);

            if (isLeftOn)
                return BentleyProfessionalColorTableBrushFactory.CreateButtonCheckedFillBrush (area);

            return new SolidBrush (BackColor);
            }

        /*------------------------------------------------------------------------------------**/
        /// <summary>
        /// Gets a brush to use when painting the drop-down portion (RHS) of the control
        /// </summary>
        /// <param name="area">Rectangle indicating the area of the client area to be painted</param>
        protected virtual Brush GetDropDownFillBrush (Rectangle area)
            {
            bool isMouseDown        = IsMouseDown;
            bool isMouseOverButton  = IsMouseOverButton;
            bool isMouseOverDropDwn = IsMouseOverDropDown;
            bool shouldShowDivider  = ShouldShowDivider();
            bool isLeftOn           = PopupToggleState.Left == (PopupToggleState.Left & ToggleState);
            bool isRightOn          = PopupToggleState.Right == (PopupToggleState.Right & ToggleState);

            // This mirrors GetButtonFillBrush with the halves swapped. Keep the two methods in
            // step, or the halves will disagree when no divider is drawn.
            if (IsPopupOpen || (isMouseDown && (isMouseOverDropDwn || ((isMouseOverButton && !shouldShowDivider)))))
                return BentleyProfessionalColorTableBrushFactory.CreateButtonPressedFillBrush (area);

            if (isMouseOverDropDwn)
                if (isRightOn)
                    return BentleyProfessionalColorTableBrushFactory.CreateButtonPressedFillBrush (area);

            if (isMouseOverButton && !shouldShowDivider)
                if (isLeftOn || isRightOn)
                    return BentleyProfessionalColorTableBrushFactory.CreateButtonPressedFillBrush (area);

            if (isMouseOverDropDwn || isMouseOverButton)
                return BentleyProfessionalColorTableBrushFactory.CreateButtonSelectedFillBrush (area);

            if (isRightOn)
                return BentleyProfessionalColorTableBrushFactory.CreateButtonCheckedFillBrush (area);

            return new SolidBrush (BackColor);
            }

        /*------------------------------------------------------------------------------------**/
        /// <summary>
        /// Raises the click event
        /// </summary>
        protected override void OnClick (EventArgs args)
            {
            // Click fires first, and then exactly one of DropDownClick or ButtonClick. The half is
            // chosen from the live cursor position at the time of the click, not from the
            // mouse-down point.
            base.OnClick (args);
            if (RectangleToScreen (DropDownRectangle).Contains (NativeMethods.GetCursorPos()))
                OnDropDownClick (args);
            else
                OnButtonClick (args);
            }

        /*------------------------------------------------------------------------------------**/
        /// <summary>
        /// Raises the paint background event
        /// </summary>
        protected override void OnPaintBackground (PaintEventArgs args)
            {
            switch (PresentationMode)
                {
                case PresentationMode.IconPopup:
                    {
                    base.OnPaintBackground (args);

                    // The width and height are shrunk by one so the fill stays inside the right
                    // and bottom border lines and does not paint over them.
                    var rect = DropDownRectangle;
                    rect.Width  -= 1;
                    rect.Height -= 1;

                    using (var brush = GetDropDownFillBrush (rect))
                        args.Graphics.FillRectangle (brush, rect);

                    break;
                    }
                // DropDown mode paints its whole surface in OnPaint_AsDropDown. Skipping the base
                // background here avoids a double paint that would flicker.
                case PresentationMode.DropDown:
                    {
                    // Do not owner-draw in DropDown mode. Instead, let the big guy drag us kicking
                    // and screaming through the wringer.
                    return;
                    }
                // This throws for the same unknown PresentationMode values that DropDownRectangle
                // rejects.
                default:
                    throw new InvalidOperationException ("Could not determine paint method based on PresentationMode.");
                }
            }

        /*------------------------------------------------------------------------------------**/
        /// <summary>
        /// Raises the paint event
        /// </summary>
        protected override void OnPaint (PaintEventArgs args)
            {
            switch (PresentationMode)
                {
                case PresentationMode.IconPopup:
                    OnPaint_AsIconPopup (args);
                    break;
                case PresentationMode.DropDown:
                    OnPaint_AsDropDown (args);
                    break;
                default:
                    throw new InvalidOperationException ("Could not determine paint method based on PresentationMode.");
                }

            // The tooltip is reconfigured on every paint, so any change that triggers a redraw
            // also refreshes it.
            ConfigureToolTip();
            }

        /*------------------------------------------------------------------------------------**/
        /// <summary>
        /// Gets whether the border around the control should be displayed
        /// </summary>
        protected override bool ShouldShowBorder()
            {
            // While enabled, a non-Neither toggle state or an open popup forces the border on even
            // under HoverOnly or Never, so a checked or open control stays outlined. While
            // disabled, only Always draws a border.
            if (Enabled)
                return BorderDrawOption.Always == BorderDrawOption
                    || PopupToggleState.Neither != ToggleState
                    || IsPopupOpen
                    || (BorderDrawOption.HoverOnly == BorderDrawOption && IsMouseOver);
            else
                return BorderDrawOption.Always == BorderDrawOption;
            }

        /*------------------------------------------------------------------------------------**/
        /// <summary>
        /// Gets the preferred size of the control based on the given string
        /// </summary>
        /// <param name="txt"></param>
        protected override Size ComputePreferredSizeBasedOnString (string txt)
            {
            // The result is cached and keyed on nothing, so the txt passed in is ignored once a
            // size is cached. Anything that changes the layout must reset CachedPreferredSize to
            // Size.Empty, as the PresentationMode setter does.
            if (Size.Empty == CachedPreferredSize)
                {
                var size = base.ComputePreferredSizeBasedOnString (txt);
                // The drop-down strip's width is added, so that autosized controls keep room for
                // the arrow: 13 pixels in IconPopup mode and 17 in DropDown mode.
                size.Width = size.Width + DropDownRectangle.Width;
                CachedPreferredSize = size;
                }

            return CachedPreferredSize;
            }

        /*------------------------------------------------------------------------------------**/
        /// <summary>
        /// Raises the DropDownClicked event
        /// </summary>
        protected virtual void OnDropDownClick (EventArgs args)
            {
            if (null != DropDownClick)
                DropDownClick (this, args);
            }

        /*------------------------------------------------------------------------------------**/
        /// <summary>
        /// Raises the ButtonClicked event
        /// </summary>
        protected virtual void OnButtonClick (EventArgs args)
            {
            if (null != ButtonClick)
                ButtonClick (this, args);
            }

        /*------------------------------------------------------------------------------------**/
        /// <summary>
        /// Raises the PresentationModeChanged event
        /// </summary>
        /// <param name="args">EventArgs object which holds data about the event</param>
        protected virtual void OnPresentationModeChanged (EventArgs args)
            {
            if (null != PresentationModeChanged)
                PresentationModeChanged (this, args);
            }

        /*------------------------------------------------------------------------------------**/
        /// <summary>
        /// Gets whether the divider should be displayed
        /// </summary>
        protected virtual bool ShouldShowDivider()
            {
            if (Enabled)
                {
                // Under HoverOnly, an open popup keeps the divider visible after the mouse leaves
                // the control.
                if (DividerDrawOption.Always == DividerDrawOption || (DividerDrawOption.HoverOnly == DividerDrawOption && (IsMouseOver || IsPopupOpen)))
                    return true;

                // If the first test fails, the divider still shows when a toggle flag is set,
                // unless the option is Never or the checked presentation is icon only.
                return DividerDrawOption.Never != DividerDrawOption && PopupToggleState.Neither != ToggleState && CheckedPresentationMode.IconOnly != CheckedPresentationMode;
                }
            else
                return DividerDrawOption.Always == DividerDrawOption;
            }

        /*------------------------------------------------------------------------------------**/
        /// <summary>
        /// Renders this instance for the IconPopup PresentationMode
        /// </summary>
        protected virtual void OnPaint_AsIconPopup (PaintEventArgs args)
            {
            base.OnPaint (args);

            if (ShouldShowDivider())
                {
                using (var pen = new Pen (StrokeColor))
                    {
                    var rect = DropDownRectangle;
                    // The divider is a single vertical line on the strip's left edge, drawn in the
                    // current border colour so it matches the outline state.
                    args.Graphics.DrawLine (pen, rect.Location.X, rect.Location.Y, rect.Left, rect.Bottom);
                    }
                }

            var r = ArrowRectangle;
            // This draws a downward triangle. The top edge spans the arrow box, and the apex sits
            // at the bottom centre.
            args.Graphics.FillPolygon
                (
                Enabled ? SystemBrushes.ControlText : SystemBrushes.GrayText,
                new Point[]
                    {
                    new Point (r.Left,            r.Top),
                    new Point (r.Right,           r.Top),
                    new Point ((r.Left + r.Right) / 2, r.Bottom)
                    }
                );
            }

        /*------------------------------------------------------------------------------------**/
        /// <summary>
        /// Renders this instance for the DropDown PresentationMode
        /// </summary>
        protected virtual void OnPaint_AsDropDown (PaintEventArgs args)
            {
            if (ShouldShowBorder())
                {
                if (VisualStyleRenderer.IsSupported)
                    {
                    // With visual styles, the text box edit element supplies both the fill and the
                    // border, matching a standard combo box.
                    var rndr = new VisualStyleRenderer (Enabled ? VisualStyleElement.TextBox.TextEdit.Normal : VisualStyleElement.TextBox.TextEdit.Disabled);
                    rndr.DrawBackground (args.Graphics, ClientRectangle);
                    }
                else
                    {
                    // Composite border around the combo box
                    args.Graphics.FillRectangle (Enabled ? SystemBrushes.Window : SystemBrushes.Control, ClientRectangle);
                    ControlPaint.DrawBorder3D (args.Graphics, ClientRectangle, Border3DStyle.Sunken);
                    }
                }
            else
                {
                if (VisualStyleRenderer.IsSupported)
                    {
                    var rndr = new VisualStyleRenderer (Enabled ? VisualStyleElement.TextBox.TextEdit.Normal : VisualStyleElement.TextBox.TextEdit.Disabled);
                    using (var brush = new SolidBrush (rndr.GetColor (ColorProperty.FillColor)))
                        args.Graphics.FillRectangle (brush, ClientRectangle);
                    }
                else
                    args.Graphics.FillRectangle (SystemBrushes.Window, ClientRectangle);
                }

            // Background icon image
            if (null != ButtonIcon)
                {
                // The icon is placed at ContentPadding from the top-left corner. It is drawn at
                // IconSize, not at the image's own size.
                var rect = new Rectangle (ContentPadding, ContentPadding, IconSize.Width, IconSize.Height);
                args.Graphics.DrawImage (Enabled ? ButtonIcon : (Image)ButtonIconDisabled, rect);
                }

            // Text
            if (ShowButtonText)
                {
                // Text is kept on one line, centred vertically, and trimmed with an ellipsis to
                // fit inside TextRectangle, which already excludes the drop-down button.
                using (var format = StringFormat.GenericDefault)
                    {
                    format.Alignment   = ButtonTextAlignment;
                    format.FormatFlags |= StringFormatFlags.NoWrap;
                    format.LineAlignment = StringAlignment.Center;
                    format.Trimming    = StringTrimming.EllipsisCharacter;
                    args.Graphics.DrawString (ButtonText, ControlDefaults.Font, Enabled ? SystemBrushes.ControlText : SystemBrushes.GrayText, TextRectangle, format);
                    }
                }

            // Minimal paint representation of the DropDownButton visual style
            if (VisualStyleRenderer.IsSupported)
                {
                // The pressed state is checked against the left mouse button and the hover over
                // the whole control, not just the button part. A press anywhere on the control
                // shows the button as pressed.
                VisualStyleElement elem = null;
                if (!Enabled)
                    elem = VisualStyleElement.ComboBox.DropDownButton.Disabled;
                else if (IsMouseOver && 0x100000 == (int) (Control.MouseButtons & MouseButtons.Left))
                    elem = VisualStyleElement.ComboBox.DropDownButton.Pressed;
                else if (IsMouseOver)
                    elem = VisualStyleElement.ComboBox.DropDownButton.Hot;
                else
                    elem = VisualStyleElement.ComboBox.DropDownButton.Normal;

                var rndr = new VisualStyleRenderer (elem);
                rndr.DrawBackground (args.Graphics, DropDownRectangle);
                }
            else
                {
                // The classic fallback uses hover over the drop-down part only. It has no hot
                // state, so hover alone draws Normal.
                ButtonState state = ButtonState.Normal;
                if (!Enabled)
                    state = ButtonState.Inactive;
                else if (IsMouseOverDropDown && 0x100000 == (int) (Control.MouseButtons & MouseButtons.Left))
                    state = ButtonState.Pushed;
                ControlPaint.DrawComboButton (args.Graphics, DropDownRectangle, state);
                }
            }


        #endregion Protected Methods
        #region Protected Fields


        /// <summary>
        /// These pixel constants set the drop-down strip geometry shared by DropDownRectangle,
        /// ArrowRectangle and the preferred size computation.
        /// </summary>
        protected const int ARROW_PADDING           = 4;
        protected const int ARROW_MAX_WIDTH         = 5;
        protected const int ARROW_HEIGHT            = 3;
        protected const int COMBO_BOX_BUTTON_SIZE   = 17;


        #endregion
        #region Private Fields


        // Instance fields
        private DividerDrawOption m_dividerDrawOption;
        private PopupToggleState   m_popupToggleState;
        private PresentationMode m_presentationMode;


        #endregion


        #region Protected Classes


        /*--------------------------------------------------------------------------------------**/
        /// <summary>
        /// Base form to use as IconPopup drop down container
        /// </summary>
        [DialogInformation (EnglishTitle = "DropDown Form Base", Status = DialogInformationStatus.SystemDialog, SourceFile = "$Source: ui/Bentley.UI/Controls/WinForms/IconPopup.cs $")]
        public class DropDownFormBase : Form
            {
            #region Constructors


            /*--------------------------------------------------------------------------------------**/
            /// <summary>
            /// Main constructor
            /// </summary>
            /// <param name="ownerDropDown">The control for whom this instance will provide display</param>
            public DropDownFormBase (IconPopup ownerDropDown)
                {
                // The owner is stored first because the event hookups and the initial placement
                // below both read OwnerDropDown.
                m_ownerDropDown = ownerDropDown;
                m_isClosing     = false;

                // These settings give a borderless-looking, topmost, untasked window that is
                // positioned only by code. Manual start position is needed, or the form would
                // ignore the DesktopLocation set in the location handler.
                ControlBox      = false;
                FormBorderStyle = FormBorderStyle.FixedSingle;
                ShowInTaskbar   = false;
                StartPosition   = FormStartPosition.Manual;
                TopMost         = true;

                // The form follows the owner's moves, mirrors its visibility and closes when it is
                // disposed. These handlers are detached in OnClosed, once this form has closed.
                OwnerDropDown.LocationChanged   += OwnerDropDown_LocationChanged;
                OwnerDropDown.VisibleChanged    += OwnerDropDown_VisibleChanged;
                OwnerDropDown.Disposed          += OwnerDropDown_Disposed;

                // Fire this event once to make the initial location
                OwnerDropDown_LocationChanged (OwnerDropDown, EventArgs.Empty);
                }


            #endregion Constructors
            #region Public Properties


            /*--------------------------------------------------------------------------------------**/
            /// <summary>
            /// Gets the control for whom this instance provides display services
            /// </summary>
            /// <value>The drop-down control that owns this instance</value>
            public virtual IconPopup OwnerDropDown { get { return m_ownerDropDown; } }


            #endregion Public Properties
            #region Protected Methods


            /*--------------------------------------------------------------------------------------**/
            /// <summary>
            /// Closes this form when it is deactivated by the operating system
            /// </summary>
            protected override void OnDeactivate (EventArgs args)
                {
                base.OnDeactivate (args);
                // Deactivation is ignored while the cursor is on the owner's arrow strip or inside
                // this form, so that clicking the toggle or the form does not close it early. With
                // no divider, the button half counts as part of the arrow too.
                if (IsDisposed || m_isClosing || OwnerDropDown.IsMouseOverDropDown || ClientRectangle.Contains (PointToClient (MousePosition)) || (DividerDrawOption.Never == OwnerDropDown.DividerDrawOption && OwnerDropDown.IsMouseOverButton))
                    return;

                Close();
                }

            /*--------------------------------------------------------------------------------------**/
            /// <summary>
            /// Allows the OwnerDropDown to be notified of this instance's intent to close
            /// </summary>
            protected override void OnClosing (CancelEventArgs args)
                {
                // This is set before the base call so that handlers run during closing, such as
                // visibility changes, see the form as closing and do not reopen or re-close it.
                m_isClosing = true;
                base.OnClosing (args);
                }

            /*--------------------------------------------------------------------------------------**/
            /// <summary>
            /// Detaches this instance from the OwnerDropDown once the form has closed
            /// </summary>
            protected override void OnClosed (EventArgs args)
                {
                OwnerDropDown.LocationChanged   -= OwnerDropDown_LocationChanged;
                OwnerDropDown.VisibleChanged    -= OwnerDropDown_VisibleChanged;
                OwnerDropDown.Disposed          -= OwnerDropDown_Disposed;
                base.OnClosed (args);
                }

            /*--------------------------------------------------------------------------------------**/
            /// <summary>
            /// Allows this instance to register itself with the AutoPopManager for purposes of
            /// closing the form when users click on other stuff
            /// </summary>
            protected override void OnVisibleChanged (EventArgs args)
                {
                base.OnVisibleChanged (args);
                // The form registers on every show. It is never unregistered here, so repeated
                // shows push it again.
                if (Visible)
                    AutoPopManager.Instance.PushMonitoredForm (this);
                }

            /*--------------------------------------------------------------------------------------**/
            /// <summary>
            /// Move ourselves into better alignment with our parent when our size changes
            /// </summary>
            protected override void OnSizeChanged (EventArgs args)
                {
                // A resize can push the form off screen, so placement is recomputed with the new
                // size.
                base.OnSizeChanged (args);

                // Fire this event once to update the location to the current value
                OwnerDropDown_LocationChanged (OwnerDropDown, EventArgs.Empty);
                }

            /*--------------------------------------------------------------------------------------**/
            /// <summary>
            /// Handles moving our drop-down form to where it needs to be relative to OwnerDropdown
            /// </summary>
            protected virtual void OwnerDropDown_LocationChanged (object sender, EventArgs args)
                {
                // By default the form opens 1 pixel below the owner's bottom-left corner, in
                // screen coordinates.
                var location = OwnerDropDown.PointToScreen (new Point (0, OwnerDropDown.Height + 1));
                var size     = Size;
                // Before the owner has a handle, the screen under the cursor is used instead of
                // the owner's screen.
                var screen   = OwnerDropDown.IsHandleCreated ? Screen.FromControl (OwnerDropDown) : Screen.FromPoint (NativeMethods.GetCursorPos());

                // Bound right edge
                if (location.X + size.Width > screen.WorkingArea.Right)
                    location.X = location.X - ((location.X + size.Width) - screen.WorkingArea.Right);

                // Bound left edge
                if (location.X < screen.WorkingArea.Left)
                    {
                    // When the form is wider than the working area, it is pinned to the left edge
                    // and its client width is capped at the working area width.
                    location.X = screen.WorkingArea.Left;
                    ClientSize = ControlUtilities.MutateSize (ClientSize, System.Math.Min (ClientSize.Width, screen.WorkingArea.Width), null);
                    }

                // Bound bottom edge
                if (location.Y + size.Height > screen.WorkingArea.Bottom)
                    location.Y = location.Y - OwnerDropDown.Height - 2 - Height;

                // Bound top edge
                if (location.Y < screen.WorkingArea.Top)
                    {
                    location.Y = screen.WorkingArea.Top;
                    // When the form is pinned to the top, its client height is capped at the
                    // working area height, so a form taller than the screen is shrunk to fit.
                    ClientSize = ControlUtilities.MutateSize (ClientSize, null, System.Math.Min (ClientSize.Height, screen.WorkingArea.Height));
                    }

                // The form is placed once with all edge corrections applied. Clipping to the right
                // is checked before the left, and the bottom before the top, so the left and top
                // edges win on a screen too small for the form.
                DesktopLocation = location;
                }


            /*--------------------------------------------------------------------------------------**/
            /// <summary>
            /// Handles closing ourself when our OwnerDropDown closes
            /// </summary>
            protected virtual void OwnerDropDown_VisibleChanged (object sender, EventArgs args)
                {
                // This is skipped while closing so that hiding the owner during teardown does not
                // make a closing form visible again.
                if (m_isClosing || OwnerDropDown == null || OwnerDropDown.IsDisposed)
                    return;

                Visible = OwnerDropDown.Visible;
                }

            /*--------------------------------------------------------------------------------------**/
            /// <summary>
            /// Handles situations where OwnerDropDown gets Disposed before this instance does
            /// </summary>
            protected virtual void OwnerDropDown_Disposed (object sender, EventArgs args)
                {
                // Close is skipped when this form is already disposed or closing. That guards
                // against a second Close when the owner's disposal happens during this form's own
                // teardown.
                if (IsDisposed || m_isClosing)
                    return;

                Close();
                }


            #endregion Protected Methods
            #region Private Fields

#pragma warning disable 0414
            // Instance fields
            protected IconPopup m_ownerDropDown;
            protected bool m_isClosing;


            #endregion Private Fields
#pragma warning restore 0414
            }


        #endregion Protected Classes
        }


    /*------------------------------------------------------------------------------------**/
    /// <summary>
    /// Event args structure for PopupMenuRequested event in IconToggle
    /// </summary>
    public sealed class PopupMenuRequestedEventArgs : EventArgs
        {
        /*--------------------------------------------------------------------------------------**/
        /// <summary>
        /// Main constructor
        /// </summary>
        /// <param name="popupLocation">a <see cref="Point"/> that contains the proper location for the intended
        /// or suggested popup position</param>
        public PopupMenuRequestedEventArgs (Point popupLocation)
            {
            m_popupLocation = popupLocation;
            }

        //! Gets the location where the popup should be positioned if handled
        //! <value>the location where the popup should be positioned if handled</value>
        public Point PopupLocation { get { return m_popupLocation; } }

        private Point m_popupLocation;
        }
    }
