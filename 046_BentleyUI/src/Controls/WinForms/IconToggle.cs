using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;
using Bentley.General;
using Bentley.UI.Drawing;

namespace Bentley.UI.Controls.WinForms
{
    /// <summary>
    ///     Encapsulates a toggle button that offers a visual representation of itself as a UIGenericIconsButton, which is a
    ///     component of the Bentley Professional Look & Feel.
    /// </summary>
    /// <remarks>
    ///     - It's important to note that there is a strict assumption about the size of the underlying image file. If
    ///     necessary
    ///     when constructing an instance of this class, use this constructor:
    ///     <see
    ///         cref="IconToggle(Size)" />
    ///     and specify the size of the graphic to be 16x16.
    /// </remarks>
    [SuppressMessage( "Microsoft.Maintainability", "CA1901:DoNotDeclareReadOnlyMutableReferenceTypes", Justification =
                                                                                                           "This class does not declare a property of this type."
    )]
    public class IconToggle: Control
    {
        private Size
            m_iconSize; // Should always be 16x16 in this architecture, but we've parameterized just in case.

        private BorderDrawOption m_borderDrawOption;

        private Bitmap
            m_buttonIcon; // Always the source of truth, and can be null (the setter stores a clone).

        protected Bitmap
            m_buttonIconDarkGray; // Cache of the generated image so that we don't keep re-creating it on every click.

        protected Bitmap
            m_buttonIconDisabled; // Cache of the generated image so that we don't keep re-creating it on every click.

        protected Bitmap
            m_buttonIconDisabledDarkGray; // Cache of the generated image so that we don't keep re-creating it on every click.

        private string m_buttonText;
        private StringAlignment m_buttonTextAlignment;
        private bool m_showButtonText;
        private string m_customToolTipText;
        private bool m_toggled;
        private bool m_autoCheck;
        protected ToolTip m_tooltip;
        private const int POPUP_DISTANCE_THRESHOLD = 5;
        private bool m_supportsPopupMenu;
        private bool m_mirrorPopupMenuArrow;
        private Point? m_lastMouseDownCoord;
        private Timer m_menuPopupTimer;
        protected bool m_isPopupMenuOpen;
        private bool m_concealIcon;
        private CheckedPresentationMode m_checkedPresentationMode;
        private bool m_isMouseOver;
        private Size m_cachedPreferredSize;
        private bool m_useDarkGrayIcon;
        private const int MINIMUM_TEXT_WIDTH_TO_DRAW = 10;
        private bool m_allowClickThrough;

        private readonly int PUPOP_TIMEOUT_THRESHOLD = SystemInformation.DoubleClickTime/2;

        /// <summary>
        ///     Conditionally raised when the ButtonIcon's size has changed.
        /// </summary>
        /// <remarks>
        ///     This event always results from a change to the IconSize property.
        /// </remarks>
        public event EventHandler IconSizeChanged;

        /// <summary>
        ///     Occurs when a popup menu is requested.
        /// </summary>
        /// <remarks>
        ///     This event is raised when SupportsPopupMenu is set to true, and the user sustains a left-click on the control by
        ///     pressing and holding his mouse button.
        /// </remarks>
        public event PopupMenuRequested PopupMenuRequested;

        /// <summary>
        ///     Occurs when the toggle has been changed.
        /// </summary>
        public event EventHandler ToggleStateChanged;

        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="iconSize">
        ///     Size of the icon. To specify 16x16, construct a System.Drawing.Size instance and pass that in.
        /// </param>
        public IconToggle( Size iconSize )
        {
            m_iconSize = iconSize;
            m_borderDrawOption = BorderDrawOption.Always;
            m_buttonTextAlignment = StringAlignment.Near;
            m_showButtonText = true;
            m_autoCheck = true;
            m_checkedPresentationMode = CheckedPresentationMode.Full; // Default - Preserve existing behavior.
            m_tooltip = new ToolTip();
            m_tooltip.ShowAlways = true;
            SetStyle( ControlStyles.UserPaint
                      | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint
                      | ControlStyles.OptimizedDoubleBuffer, true );
        }

        /// <summary>
        ///     Gets the padding of the content within the control. This value is used when determining the rectangle into
        ///     which the text and icon will be rendered.
        /// </summary>
        /// <value>A near-zero positive integer.</value>
        protected virtual int ContentPadding
        {
            get { return 3; }
        }

        /// <summary>
        ///     Gets or sets the size of the ButtonIcon; assumes 16x16 but is parameterized as such.
        /// </summary>
        /// <value>
        ///     The size of the ButtonIcon as a Size instance.
        /// </value>
        /// <remarks>
        ///     Setting this property to a new value invalidates the CachedPreferredSize, and AutoSize is honored.
        ///     IconSizeChanged is fired <i>before</i> the resize when applicable.
        /// </remarks>
        public virtual Size IconSize
        {
            get { return m_iconSize; }
            set
            {
                if( value == m_iconSize )
                    return;
                m_iconSize = value;
                // IconSizeChanged fires before the cached size is cleared and the control resized.
                // Handlers that read PreferredSize at that point still get the old cached value.
                OnIconSizeChanged( EventArgs.Empty );
                CachedPreferredSize = Size.Empty; // invalidate
                // With AutoSize on, assigning Size triggers the repaint through ResizeRedraw.
                // Otherwise an explicit Invalidate is needed.
                if( AutoSize )
                    Size = PreferredSize;
                else
                    Redraw();
            }
        }

        /// <summary>
        ///     Gets or sets the border drawing style. Defaults to always drawn.
        /// </summary>
        /// <value>The BorderDrawOption enumeration.</value>
        public virtual BorderDrawOption BorderDrawOption
        {
            get { return m_borderDrawOption; }
            set
            {
                if( value == m_borderDrawOption )
                    return;
                m_borderDrawOption = value;
                Redraw();
            }
        }

        /// <summary>
        ///     Gets or sets the button icon; any value provided is cloned.
        /// </summary>
        /// <value>The Bitmap instance.</value>
        public virtual Bitmap ButtonIcon
        {
            get { return m_buttonIcon; }
            set
            {
                if( value == m_buttonIcon )
                    return;
                if( m_buttonIcon != null )
                    m_buttonIcon.Dispose();
                // Only a clone is kept, so the caller keeps ownership of the Bitmap it passed in
                // and may dispose it.
                m_buttonIcon = ( ( null != value ) ? value.Clone() as Bitmap : null );
                // Every derived image was made from the old icon, so all three caches are cleared
                // here and rebuilt lazily by their getters.
                if( m_buttonIconDarkGray != null )
                {
                    m_buttonIconDarkGray.Dispose();
                    m_buttonIconDarkGray = null;
                }
                if( null != m_buttonIconDisabled )
                {
                    m_buttonIconDisabled.Dispose();
                    m_buttonIconDisabled = null;
                }
                if( null != m_buttonIconDisabledDarkGray )
                {
                    m_buttonIconDisabledDarkGray.Dispose();
                    m_buttonIconDisabledDarkGray = null;
                }
                CachedPreferredSize = Size.Empty; // invalidate
                if( AutoSize )
                    Size = PreferredSize;
                else
                    Redraw();
            }
        }

        /// <summary>
        ///     Gets the dark gray version of the ButtonIcon, which is cached.
        /// </summary>
        /// <value>The Bitmap instance.</value>
        protected virtual Bitmap ButtonIconDarkGray
        {
            get
            {
                if( ( m_buttonIconDarkGray == null ) && ( m_buttonIcon != null ) )
                    m_buttonIconDarkGray = DrawingUtilities.GenerateDarkGrayBitmap( m_buttonIcon );
                return m_buttonIconDarkGray;
            }
        }

        /// <summary>
        ///     Gets the disabled version of the ButtonIcon, which is cached.
        /// </summary>
        /// <value>The Bitmap instance.</value>
        protected virtual Bitmap ButtonIconDisabled
        {
            get
            {
                if( ( m_buttonIconDisabled == null ) && ( m_buttonIcon != null ) )
                    m_buttonIconDisabled = DrawingUtilities.GenerateDisabledBitmap( m_buttonIcon, BackColor );
                return m_buttonIconDisabled;
            }
        }

        /// <summary>
        ///     Gets the dark gray, disabled version of the ButtonIcon, which is a composition of the above. This is cached.
        /// </summary>
        /// <value>The Bitmap instance.</value>
        protected virtual Bitmap ButtonIconDisabledDarkGray
        {
            get
            {
                if( ( m_buttonIconDisabledDarkGray == null ) && ( m_buttonIcon != null ) )
                {
                    // The disabled image is built first and then the dark gray version is made
                    // from it.
                    m_buttonIconDisabledDarkGray = DrawingUtilities.GenerateDisabledBitmap( m_buttonIcon, BackColor );
                    // The bitmap returned by the first step is replaced here without being
                    // disposed.
                    m_buttonIconDisabledDarkGray =
                        DrawingUtilities.GenerateDarkGrayBitmap( m_buttonIconDisabledDarkGray );
                }
                return m_buttonIconDisabledDarkGray;
            }
        }

        /// <summary>
        ///     Gets or sets the button text.
        /// </summary>
        /// <value>System.String</value>
        public virtual string ButtonText
        {
            get { return m_buttonText; }
            set
            {
                if( value == m_buttonText )
                    return;
                m_buttonText = value;
                CachedPreferredSize = Size.Empty; // invalidate
                // A text change can alter the size, including when the text becomes null or empty
                // and ShowButtonText turns false.
                if( AutoSize )
                    Size = PreferredSize;
                else
                    Redraw();
                // ButtonText feeds ToolTipText and the decision about truncation, so the tooltip
                // is refreshed after the resize.
                ConfigureToolTip();
            }
        }

        /// <summary>
        ///     Gets or sets the text alignment.
        /// </summary>
        /// <value>System.Drawing.StringAlignment.</value>
        public virtual StringAlignment ButtonTextAlignment
        {
            get { return m_buttonTextAlignment; }
            set
            {
                if( value == m_buttonTextAlignment )
                    return;
                m_buttonTextAlignment = value;
                Redraw();
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether the button text should be shown.
        /// </summary>
        /// <value><c>true</c> to show the text.</value>
        public virtual bool ShowButtonText
        {
            // The returned value also needs non-empty text, so it can read false right after being
            // set to true. The setter compares against the raw field.
            get { return m_showButtonText && !String.IsNullOrEmpty( ButtonText ); }
            set
            {
                if( value == m_showButtonText )
                    return;
                m_showButtonText = value;
                CachedPreferredSize = Size.Empty; // invalidate
                if( AutoSize )
                    Size = PreferredSize;
                else
                    Redraw();
                ConfigureToolTip();
            }
        }

        /// <summary>
        ///     Gets or sets the custom tool tip text.
        ///     <remarks>Set to null to resume using the ButtonText value.</remarks>
        /// </summary>
        /// <value>System.String.</value>
        public virtual string CustomToolTipText
        {
            get { return m_customToolTipText; }
            set
            {
                if( value == m_customToolTipText )
                    return;
                m_customToolTipText = value;
                ConfigureToolTip();
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether this instance is toggled.
        /// </summary>
        /// <value>
        ///     <c>true</c> if toggled; otherwise, <c>false</c>.
        /// </value>
        public virtual bool Toggled
        {
            get { return m_toggled; }
            set
            {
                if( value == m_toggled )
                    return;
                m_toggled = value;
                // ToggleStateChanged fires only on a real change, including changes made through
                // OnClick.
                OnToggleStateChanged( EventArgs.Empty );
                Redraw();
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether the toggle state alternates when the
        ///     button is clicked.
        /// </summary>
        /// <value><c>true</c> to automatically toggle.</value>
        /// <remarks>
        ///     When true, the control behaves as a checkbox; otherwise, it behaves as a command button.
        /// </remarks>
        public virtual bool AutoCheck
        {
            get { return m_autoCheck; }
            set
            {
                if( value == m_autoCheck )
                    return;
                m_autoCheck = value;
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether a popup menu is supported.
        /// </summary>
        /// <value>true or false.</value>
        public virtual bool SupportsPopupMenu
        {
            get { return m_supportsPopupMenu; }
            set
            {
                if( value == m_supportsPopupMenu )
                    return;
                m_supportsPopupMenu = value;
                Redraw();
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether to mirror the popup menu arrow.
        ///     This property is only relevant if SupportsPopupMenu is set to true.
        /// </summary>
        /// <value>true or false.</value>
        public virtual bool MirrorPopupMenuArrow
        {
            get { return m_mirrorPopupMenuArrow; }
            set
            {
                if( value == m_mirrorPopupMenuArrow )
                    return;
                m_mirrorPopupMenuArrow = value;
                Redraw();
            }
        }

        /// <summary>
        ///     Gets or sets the flag that hides the icon.
        ///     Defaults to false.
        /// </summary>
        /// <value>true or false.</value>
        public virtual bool ConcealIcon
        {
            get { return m_concealIcon; }
            set
            {
                if( value == m_concealIcon )
                    return;
                m_concealIcon = value;
                CachedPreferredSize = Size.Empty; // invalidate
                if( AutoSize )
                    Size = PreferredSize;
                else
                    Redraw();
            }
        }

        /// <summary>
        ///     Gets or sets the checked presentation mode. Use this to specify how the control should adjust its visual
        ///     appearance when it's in a checked state.
        /// </summary>
        /// <value>
        ///     The checked presentation mode as an instance of <see cref="CheckedPresentationMode" />.
        /// </value>
        /// <remarks>
        ///     For <see cref="CheckedPresentationMode.Full" />, the presentation mode is not changed. All properties work as
        ///     expected and act as originally intended.
        /// </remarks>
        public virtual CheckedPresentationMode CheckedPresentationMode
        {
            get { return m_checkedPresentationMode; }
            set
            {
                if( value == m_checkedPresentationMode )
                    return;
                m_checkedPresentationMode = value;
                Redraw();
            }
        }

        /// <summary>
        ///     Gets or sets the cached preferred size. When the property is set to Size.Empty, it is
        ///     invalidated and the next access will trigger a re-computation.
        /// </summary>
        /// <value>the Size of the control when autosizing; Size.Empty to recompute when accessed.</value>
        protected virtual Size CachedPreferredSize
        {
            get { return m_cachedPreferredSize; }
            set { m_cachedPreferredSize = value; }
        }

        /// <summary>
        ///     Gets or sets a flag for whether to use a dark gray version of the icon.
        /// </summary>
        /// <value><c>true</c> to use the dark gray icon instead; otherwise, <c>false</c>.</value>
        public virtual bool UseDarkGrayIcon
        {
            get { return m_useDarkGrayIcon; }
            set
            {
                // There is no equality check, so every assignment repaints.
                m_useDarkGrayIcon = value;
                Redraw();
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether to allow the mouse event to pass through if the control does not have Focus.
        /// </summary>
        /// <value>true or false.</value>
        public bool AllowClickThrough
        {
            get { return m_allowClickThrough; }
            set { m_allowClickThrough = value; }
        }

        /// <summary>
        ///     Gets the effective tool tip text.
        /// </summary>
        /// <value>The effective text as System.String.</value>
        public virtual string ToolTipText
        {
            // An empty custom text counts the same as null and falls back to ButtonText.
            get { return String.IsNullOrEmpty( CustomToolTipText ) ? ButtonText : CustomToolTipText; }
        }

        /// <summary>
        ///     Gets a value indicating whether the mouse is over this instance.
        /// </summary>
        /// <value><c>true</c> if the mouse is over this instance; otherwise, <c>false</c>.</value>
        public virtual bool IsMouseOver
        {
            get { return m_isMouseOver; }
        }

        /// <summary>
        ///     Gets a value indicating whether a mouse button is down over this instance.
        ///     MouseEventArgs.Button doesn't always have that value when you would expect, such as when you hold down the
        ///     mouse and then move, etc.
        /// </summary>
        /// <value><c>true</c> if a mouse button is down over this instance; otherwise, <c>false</c>.</value>
        public virtual bool IsMouseDown
        {
            // This relies on the global button state, so a button held down elsewhere and dragged
            // over the control reads as pressed.
            get { return IsMouseOver && ( MouseButtons.None != MouseButtons ); }
        }

        /// <summary>
        ///     Gets Icon rectangle; the icon's bounds within the control.
        /// </summary>
        protected virtual Rectangle IconRectangle
        {
            get
            {
                // With no icon, the rectangle is empty at the origin, so text starts at x = 0, or
                // at ContentPadding in IconOnly mode.
                return ButtonIcon != null
                            ? new Rectangle( ContentPadding, ContentPadding, IconSize.Width, IconSize.Height )
                            : new Rectangle( 0, 0, 0, 0 );
            }
        }

        /// <summary>
        ///     Gets Text rectangle; the text's bounds within the control.
        /// </summary>
        protected virtual Rectangle TextRectangle
        {
            get
            {
                Rectangle iconRect = IconRectangle;
                // In IconOnly mode the text starts one padding further right, matching the extra
                // padding added in ComputePreferredSizeBasedOnString.
                int x = ( CheckedPresentationMode.IconOnly == CheckedPresentationMode )
                            ? iconRect.Right + ContentPadding
                            : iconRect.Right;
                // The width is measured from the icon's right edge, not from x, so in IconOnly
                // mode the rectangle extends ContentPadding past the client edge.
                int w = ClientRectangle.Width - iconRect.Right;
                if( SupportsPopupMenu && ShowButtonText )
                    w -= 8;
                return new Rectangle( x, ContentPadding, w, ClientRectangle.Height - ( ContentPadding + ContentPadding ) );
            }
        }

        /// <summary>
        ///     Gets the border color.
        /// </summary>
        /// <value>The border color as System.Drawing.Color.</value>
        protected virtual Color StrokeColor
        {
            get
            {
                return ( IsMouseDown || m_isPopupMenuOpen )
                            ? BentleyProfessionalColorTable.SharedInstance.ButtonPressedBorder
                            : ( Toggled
                                    ? BentleyProfessionalColorTable.SharedInstance.ButtonCheckedBorder
                                    : BentleyProfessionalColorTable.SharedInstance.ButtonSelectedBorder );
            }
        }

        /// <summary>
        ///     Gets the fill brush to use when drawing the fill of the control.
        /// </summary>
        /// <param name="area">The area to fill.</param>
        /// <returns>A reference to a System.Drawing.Brush instance.</returns>
        /// <remarks>The caller is responsible for disposing the brush upon return.</remarks>
        protected virtual Brush GetButtonFillBrush( Rectangle area )
        {
            // Order of precedence: pressed, popup open, or hovered while toggled gives the pressed
            // fill; then hover; then checked; then checked-disabled; otherwise a plain BackColor
            // brush. Every branch returns a new brush for the caller to dispose.
            return ( Enabled && ( IsMouseDown || m_isPopupMenuOpen || ( IsMouseOver && Toggled ) ) )
                            ? BentleyProfessionalColorTableBrushFactory.CreateButtonPressedFillBrush( area )
                            : ( ( Enabled && IsMouseOver )
                                        ? BentleyProfessionalColorTableBrushFactory.CreateButtonSelectedFillBrush( area )
                                        : ( ( Enabled && Toggled )
                                                  ? BentleyProfessionalColorTableBrushFactory.
                                                        CreateButtonCheckedFillBrush( area )
                                                  : ( !Enabled && Toggled )
                                                          ? BentleyProfessionalColorTableBrushFactory.
                                                                CreateButtonCheckedDisabledFillBrush( area )
                                                          : new SolidBrush( BackColor ) ) );
        }

        /// <summary>
        ///     Gets the color of the popup indicator.
        /// </summary>
        protected virtual Color PopupIndicatorColor
        {
            get { return Enabled ? SystemColors.ControlText : SystemColors.GrayText; }
        }

        /// <inheritdoc />
        protected override void Dispose( bool alsoDisposeManagedResources )
        {
            if( alsoDisposeManagedResources && !IsDisposed )
            {
                // Dispose managed objects, if any..
                if( m_buttonIcon != null )
                    m_buttonIcon.Dispose();
                if( m_buttonIconDarkGray != null )
                    m_buttonIconDarkGray.Dispose();
                if( m_buttonIconDisabled != null )
                    m_buttonIconDisabled.Dispose();
                if( m_buttonIconDisabledDarkGray != null )
                    m_buttonIconDisabledDarkGray.Dispose();
                if( m_tooltip != null )
                    m_tooltip.Dispose();
            }
            base.Dispose( alsoDisposeManagedResources );
        }

        /// <inheritdoc />
        public override Size GetPreferredSize( Size proposedSize )
        {
            return ComputePreferredSizeBasedOnString( ButtonText );
        }

        /// <inheritdoc />
        protected override void OnSizeChanged( EventArgs args )
        {
            base.OnSizeChanged( args );
            ConfigureToolTip();
        }

        /// <inheritdoc />
        protected override void OnClick( EventArgs args )
        {
            // The toggle flips before base.OnClick raises Click, so Click handlers already see the
            // new Toggled value.
            if( AutoCheck )
                Toggled = !Toggled;
            base.OnClick( args );
        }

        /// <inheritdoc />
        protected override void OnMouseEnter( EventArgs args )
        {
            base.OnMouseEnter( args );
            ConfigureToolTip();
            m_isMouseOver = true;
            Redraw();
        }

        /// <inheritdoc />
        protected override void OnMouseLeave( EventArgs args )
        {
            base.OnMouseLeave( args );
            m_tooltip.RemoveAll();
            m_isMouseOver = false;
            Redraw();
        }

        /// <inheritdoc />
        protected override void OnMouseDown( MouseEventArgs args )
        {
            base.OnMouseDown( args );
            if( SupportsPopupMenu && ( MouseButtons.Left == args.Button ) )
            {
                //
                // User pressed down with his left mouse button when the control supports a popup menu.
                //
                m_lastMouseDownCoord = args.Location;
                // A press that arrives before the previous timer fired replaces that timer, so
                // only one hold can be pending at a time.
                if( m_menuPopupTimer != null )
                {
                    m_menuPopupTimer.Dispose();
                    m_menuPopupTimer = null;
                }
                m_menuPopupTimer = new Timer();
                // Half the system double-click time. With a 500 ms setting, the hold has to last
                // 250 ms.
                m_menuPopupTimer.Interval = PUPOP_TIMEOUT_THRESHOLD;
                m_menuPopupTimer.Tick += MenuPopupTimer_Tick;
                m_menuPopupTimer.Start();
            }
            Redraw();
        }

        /// <inheritdoc />
        protected override void OnMouseUp( MouseEventArgs args )
        {
            if( SupportsPopupMenu )
            {
                // Releasing the button cancels a pending hold, so a short click never requests the
                // popup.
                m_lastMouseDownCoord = null;
                if( m_menuPopupTimer != null )
                {
                    m_menuPopupTimer.Dispose();
                    m_menuPopupTimer = null;
                }
            }
            base.OnMouseUp( args );
            Redraw();
        }

        /// <inheritdoc />
        protected override void OnMouseMove( MouseEventArgs args )
        {
            base.OnMouseMove( args );
            if( ( SupportsPopupMenu ) && m_lastMouseDownCoord.HasValue )
            {
                // Compute the delta of the press-and-hold from the initial OnMouseDown coords...
                double deltaX = ( args.Location.X - m_lastMouseDownCoord.Value.X );
                double deltaY = ( args.Location.Y - m_lastMouseDownCoord.Value.Y );
                double distance = Math.Sqrt( ( deltaX*deltaX ) + ( deltaY*deltaY ) );
                // A drag of at least 5 pixels from the press point requests the popup at once,
                // without waiting for the timer. For example, moving 3 across and 4 down gives
                // sqrt(9 + 16) = 5, which is enough.
                if( distance >= POPUP_DISTANCE_THRESHOLD )
                {
                    //
                    // Dragging far enough with the left button held down requests the popup menu right away.
                    //
                    if( m_menuPopupTimer != null )
                    {
                        m_menuPopupTimer.Dispose();
                        m_menuPopupTimer = null;
                    }
                    // The popup is placed at the press point in screen coordinates, not at the
                    // current cursor position.
                    OnPopupMenuRequested( new PopupMenuRequestedEventArgs( PointToScreen( ( Point )m_lastMouseDownCoord ) ) );
                    // Clearing the press point makes this a one-shot request, so further moves
                    // during the same hold do nothing.
                    m_lastMouseDownCoord = null;
                }
            }
            Redraw();
        }

        /// <inheritdoc />
        protected override void OnPaintBackground( PaintEventArgs args )
        {
            base.OnPaintBackground( args );

            Rectangle controlArea = Rectangle.Empty;
            // In IconOnly mode, while not hovered and with no popup open, only the padded icon
            // area is filled. The rest shows the base background.
            if( ( CheckedPresentationMode.IconOnly == CheckedPresentationMode )
                && !IsMouseOver && !m_isPopupMenuOpen )
            {
                controlArea = IconRectangle;
                controlArea.Inflate( ContentPadding, ContentPadding );
            }
            else
                controlArea = ClientRectangle;

            // The following assumes that, as we draw a rectangular fill with a Pen below, we always decrement by 1 in the Width and Height for the outline.          
            controlArea.Width -= 1;
            controlArea.Height -= 1;

            using( Brush fillBrush = GetButtonFillBrush( controlArea ) )
            {
                args.Graphics.FillRectangle( fillBrush, controlArea );
            }
        }

        /// <inheritdoc />
        protected override void OnPaint( PaintEventArgs args )
        {
            base.OnPaint( args );

            // The border is drawn twice with identical settings.
            if( ShouldShowBorder() )
            {
                Rectangle re = ClientRectangle;

                if( ( CheckedPresentationMode.IconOnly == CheckedPresentationMode )
                    && !IsMouseOver && !m_isPopupMenuOpen )
                {
                    re = IconRectangle;
                    re.Inflate( ContentPadding, ContentPadding );
                }
                // The following assumes that, as we draw a rectangular fill with a Pen below, we always decrement by 1 in the Width and Height for the outline.          
                re.Width -= 1;
                re.Height -= 1;
                using( Pen pen = new Pen( StrokeColor ) )
                {
                    args.Graphics.DrawRectangle( pen, re );
                }
            }

            if( ShouldShowBorder() )
            {
                // draw the border here.
                Rectangle re = ClientRectangle;

                if( ( CheckedPresentationMode.IconOnly == CheckedPresentationMode )
                    && !IsMouseOver && !m_isPopupMenuOpen )
                {
                    re = IconRectangle;
                    re.Inflate( ContentPadding, ContentPadding );
                }
                // The following assumes that, as we draw a rectangular fill with a Pen below, we always decrement by 1 in the Width and Height for the outline.          
                re.Width -= 1;
                re.Height -= 1;
                using( Pen pen = new Pen( StrokeColor ) )
                {
                    args.Graphics.DrawRectangle( pen, re );
                }
            }

            if( ( ButtonIcon != null ) && !ConcealIcon )
            {
                Bitmap icon = ButtonIcon;
                // Dark gray takes priority. When the control is disabled, the disabled dark gray
                // image is used if UseDarkGrayIcon is set, otherwise the plain disabled image.
                if( ( Enabled ) && ( UseDarkGrayIcon ) )
                    icon = ButtonIconDarkGray;
                else if( ( !Enabled ) && ( UseDarkGrayIcon ) )
                    icon = ButtonIconDisabledDarkGray;
                else if( !Enabled )
                    icon = ButtonIconDisabled;
                args.Graphics.DrawImage( icon, IconRectangle );
            }

            // Popup arrows must draw before text so that text doesn't overlap (could turn into an ellipsis prematurely)
            if( SupportsPopupMenu )
            {
                if( !ShowButtonText )
                {
                    // Move to near corner of the button.
                    int x = ( MirrorPopupMenuArrow ) ? 3 : ( Width - 4 );
                    int flipper = ( ( MirrorPopupMenuArrow ) ? ( -1 ) : ( 1 ) );
                    int y = Height - 6;
                    // In the idle unchecked state, the corner is cleared with BackColor first, so
                    // the arrow sits on a plain patch over the icon.
                    if( ( !IsMouseOver ) && ( !IsMouseDown ) && ( !m_isPopupMenuOpen )
                        && ( !Toggled ) )
                    {
                        using( Brush solidBrush = new SolidBrush( BackColor ) )
                        {
                            args.Graphics.FillRectangle( solidBrush,
                                                         ( MirrorPopupMenuArrow )
                                                             ? ( 0 )
                                                             : ( Width - 5 ),
                                                         ( y - 1 ), 5,
                                                         6 );
                        }
                    }
                    // Due to constraints of the toolbar rendering, the lines must be drawn here and semi-manually, instead of using a common control such as a label with ▼ as its text.
                    using( Pen brush = new Pen( PopupIndicatorColor ) )
                    {
                        // Three lines, 5, 3 and then 1 pixel tall, form a small triangle starting
                        // at column x.
                        args.Graphics.DrawLine( brush, x, y, x, ( y + 4 ) );
                        args.Graphics.DrawLine( brush, ( x + flipper ), ( y + 1 ), ( x + flipper ), ( y + 3 ) );
                        args.Graphics.DrawLine( brush, x, ( y + 2 ), ( x + flipper + flipper ), ( y + 2 ) );
                    }
                }
                else
                {
                    // With text, a larger triangle is drawn about vertically centered (y =
                    // Height/2 - 3) inside the 8-pixel margin that TextRectangle keeps free.
                    int x = ( MirrorPopupMenuArrow
                                  ? ( ClientRectangle.Right - 5 )
                                  : ( ClientRectangle.Right - 8 ) );
                    int flipper = ( ( MirrorPopupMenuArrow ) ? ( -1 ) : ( 1 ) );
                    int y = ( ( ClientRectangle.Height/2 ) - 3 );
                    using( Pen brush = new Pen( PopupIndicatorColor ) )
                    {
                        args.Graphics.DrawLine( brush, x, y, x, ( y + 6 ) );
                        args.Graphics.DrawLine( brush, ( x + flipper ), ( y + 1 ), ( x + flipper ), ( y + ( 5 ) ) );
                        args.Graphics.DrawLine( brush, ( x + flipper + flipper ), ( y + 2 ), ( x + flipper + flipper ),
                                                ( y + ( 4 ) ) );
                        args.Graphics.DrawLine( brush, x, ( y + 3 ), ( x + flipper + flipper + flipper ), ( y + 3 ) );
                    }
                }
            }

            Rectangle tRect = TextRectangle;
            // Text is skipped when fewer than 10 pixels are available, which avoids drawing only a
            // stray glyph or an ellipsis.
            if( ShowButtonText && ( tRect.Width >= MINIMUM_TEXT_WIDTH_TO_DRAW ) )
                using( StringFormat stRect = CreateButtonTextStringFormat() )
                {
                    args.Graphics.DrawString( ButtonText, ControlDefaults.Font,
                                              Enabled ? SystemBrushes.ControlText : SystemBrushes.GrayText, tRect,
                                              stRect );
                }
        }

        /// <inheritdoc />
        [SecurityPermission( SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode )]
        protected override void WndProc( ref Message m )
        {
            // The base handler runs first so that m.Result holds the activation answer before it
            // is rewritten below.
            base.WndProc( ref m );

            // 0x21 = WM_MOUSEACTIVATE, 2 = MA_ACTIVATEANDEAT, 1 = MA_ACTIVATE
            if( ( AllowClickThrough )
                && ( m.Msg == 0x21 )
                && ( m.Result == ( IntPtr )2 ) )
            {
                //
                // With our button implementations, we can allow the mouse event to pass through if the control does
                // not have focus. This is easier for users that otherwise might have to click twice because we don't
                // want the control to get focus: rather, the forms want focus, and it got 'stolen' by the buttons.
                //
                m.Result = ( IntPtr )1;
            }
        }

        /// <summary>
        ///     Raises the IconSizeChanged event.
        /// </summary>
        /// <param name="args">Event arguments.</param>
        protected virtual void OnIconSizeChanged( EventArgs args )
        {
            if( null != IconSizeChanged )
                IconSizeChanged( this, args );
        }

        /// <summary>
        ///     Raises the PopupMenuRequested event.
        /// </summary>
        /// <param name="args">PopupMenuRequested event's arguments.</param>
        protected virtual void OnPopupMenuRequested( PopupMenuRequestedEventArgs args )
        {
            if( null != PopupMenuRequested )
                PopupMenuRequested( this, args );
        }

        /// <summary>
        ///     Raises the ToggleStateChanged event.
        /// </summary>
        /// <param name="args">Event arguments.</param>
        protected virtual void OnToggleStateChanged( EventArgs args )
        {
            if( null != ToggleStateChanged )
                ToggleStateChanged( this, args );
        }

        /// <summary>
        ///     Gets a flag for whether the border should be shown, based on the BorderDrawOption, Enabled, Toggled, IsMouseOver,
        ///     and m_isPopupMenuOpen fields.
        /// </summary>
        /// <returns>true or false.</returns>
        protected virtual bool ShouldShowBorder()
        {
            // When disabled, only the Always option draws a border. When enabled, being toggled or
            // having the popup open also forces one.
            return Enabled
                        ? ( ( BorderDrawOption.Always == BorderDrawOption ) || Toggled
                            || ( ( BorderDrawOption.HoverOnly == BorderDrawOption ) && IsMouseOver )
                            || m_isPopupMenuOpen )
                        : ( BorderDrawOption.Always == BorderDrawOption );
        }

        /// <summary>
        ///     Gets the width of the control - The Width part of the Size property from
        ///     <see
        ///         cref="ComputePreferredSizeBasedOnString" />
        ///            .
        /// </summary>
        /// <param name="txt">The text to use when calculations are needed.</param>
        /// <returns>
        ///     System.Int32 representing the width.
        /// </returns>
        /// <remarks>
        ///     This member is not called by IconToggle. It is a convenience method
        ///     for writers of subclasses.
        /// </remarks>
        protected virtual int ComputePreferredWidthBasedOnString( string txt )
        {
            return ComputePreferredSizeBasedOnString( txt ).Width;
        }

        /// <summary>
        ///     Gets the size of the control; while it's called a preferred size, this is the size we use for drawing. Caches the
        ///     result for subsequent accesses.
        /// </summary>
        /// <param name="txt">The text to use when calculations are needed.</param>
        /// <returns>
        ///     System.Drawing.Size.
        /// </returns>
        /// <remarks>
        ///     The calculated Size is memoized, and cleared in the property setters of the pertinent class values that cause this
        ///     calculation to need a redo.
        ///     They are pertinent in that they can change the size of the control in any way. Those setters are:
        ///     - <see cref="IconSize" />
        ///     - <see cref="ButtonText" />
        ///     - <see cref="ShowButtonText" />
        ///     - <see cref="ConcealIcon" />
        /// </remarks>
        protected virtual Size ComputePreferredSizeBasedOnString( string txt )
        {
            // Size.Empty means the cache is invalid. Note that the cache is keyed only on the
            // state listed above, not on txt, so a different argument returns the stale size.
            if( Size.Empty == CachedPreferredSize )
            {
                Size thickness = ShowButtonText
                                     ? TextRenderer.MeasureText( txt, ControlDefaults.Font )
                                     : new Size( 0, 0 );
                int iconWidth = ButtonIcon != null ? IconSize.Width : 0;
                int txtWidth = ShowButtonText ? thickness.Width : 0;
                // The gap between icon and text is added only when both are present. In IconOnly
                // mode it grows to three paddings.
                int padding = ( ( ( ( iconWidth > 0 ) && ( txtWidth > 0 ) ) ? ( ContentPadding ) : ( 0 ) ) );
                if( ( padding > 0 ) && ( CheckedPresentationMode.IconOnly == CheckedPresentationMode ) )
                    padding += ( ContentPadding*2 );
                // Example: 16-pixel icon, 40-pixel text, padding 3, Full mode: 6 + 3 + 16 + 40 =
                // 65 wide, 16 + 6 = 22 high.
                int width = ( ContentPadding*2 ) + padding + iconWidth + txtWidth;
                // The height follows the icon when there is one, otherwise the text, so with no
                // icon and no text it is 6.
                int height = ( ( null == ButtonIcon ) ? ( thickness.Height ) : ( IconSize.Height ) )
                             + ( ContentPadding*2 );
                CachedPreferredSize = new Size( width, height );
            }
            return CachedPreferredSize;
        }

        /// <summary>
        ///     Resets the tool tip by removing all tooltips that were associated with this control's ToolTip and then reconfiguring
        ///     it.
        /// </summary>
        public virtual void ResetToolTip()
        {
            m_tooltip.RemoveAll();
            ConfigureToolTip();
        }

        /// <summary>
        ///     Configures the tool tip to display on mouse hover based on its various state properties.
        /// </summary>
        protected virtual void ConfigureToolTip()
        {
            // Without a handle or while hidden, nothing is set. OnMouseEnter and OnSizeChanged
            // call this again later.
            if( !Visible || !IsHandleCreated )
                return;
            if( m_tooltip.GetToolTip( this ) != ToolTipText )
                m_tooltip.SetToolTip( this, ToolTipText );
            // A custom tip, or text that is hidden, always shows the tooltip. Otherwise it shows
            // only when the text is wider than its rectangle and therefore cut off.
            if( ToolTipText != ButtonText || !ShowButtonText )
            {
                if( !m_tooltip.Active )
                    m_tooltip.Active = true;
            }
            else
            {
                bool ellipses = ( TextRenderer.MeasureText( ButtonText, ControlDefaults.Font ).Width >
                                  TextRectangle.Width );
                if( m_tooltip.Active != ellipses )
                    m_tooltip.Active = ellipses;
            }
        }

        /// <summary>
        ///     Registers that a popup menu is open, so that the UI can be adjusted for the duration of its display time.
        /// </summary>
        /// <param name="menu">System.Windows.Forms.ContextMenuStrip.</param>
        [SuppressMessage( "Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification =
                                                                                      "'Register' implies an add directly."
        )]
        public virtual void RegisterPopupMenu( ContextMenuStrip menu )
        {
            // The open state keeps the pressed border and fill until the menu's Closed event
            // clears it. The handler is never unsubscribed.
            m_isPopupMenuOpen = true;
            menu.Closed += PopupMenuClosed;
            Redraw();
        }

        /// <summary>
        ///     Event handler for a popup menu being closed.
        /// </summary>
        /// <param name="sender">The sender as System.Object.</param>
        /// <param name="args">The event arguments.</param>
        protected void PopupMenuClosed( object sender,
                                        ToolStripDropDownClosedEventArgs args )
        {
            m_isPopupMenuOpen = false;
            Redraw();
        }

        /// <summary>
        /// Fires on a hold of DoubleClickTime/2 milliseconds: the popup is requested only if the
        /// cursor is still exactly on the press point and the left button is still down. A press
        /// that drifted a few pixels but stayed under POPUP_DISTANCE_THRESHOLD gets no popup from
        /// this path.
        /// </summary>
        private void MenuPopupTimer_Tick( object sender, EventArgs args )
        {
            // The timer is dropped here, so a later OnMouseUp or OnMouseDown sees null and does
            // not dispose it.
            m_menuPopupTimer.Stop();
            m_menuPopupTimer = null;
            if( ( ( m_lastMouseDownCoord.HasValue )
                  && ( NativeMethods.GetCursorPos().Equals( PointToScreen( ( Point )m_lastMouseDownCoord ) ) )
                  && ( MouseButtons.Left == MouseButtons ) ) )
            {
                OnPopupMenuRequested( new PopupMenuRequestedEventArgs( PointToScreen( ( Point )m_lastMouseDownCoord ) ) );
                // Clearing the press point stops OnMouseMove from requesting the same popup a
                // second time while the button is still held.
                m_lastMouseDownCoord = null;
            }
        }

        /// <summary>
        ///     Creates the StringFormat used to render the button text; subclasses may override it to change the
        ///     text layout on every redraw.
        /// </summary>
        /// <returns>A reference to a compatibly configured System.Drawing.StringFormat instance, which the caller disposes of.</returns>
        protected virtual StringFormat CreateButtonTextStringFormat()
        {
            // GenericDefault is a static property but is disposed by the caller. Each call to the
            // property is assumed to return a new instance.
            StringFormat result = StringFormat.GenericDefault;
            result.Alignment = ButtonTextAlignment;
            result.FormatFlags |= StringFormatFlags.NoWrap;
            result.LineAlignment = StringAlignment.Center;
            // Character trimming cuts the text at a character boundary with no ellipsis. Combined
            // with NoWrap, this keeps the text on one line.
            result.Trimming = StringTrimming.Character;
            return result;
        }

        /// <summary>
        ///     Convenience method to reduce code redundancy.
        /// </summary>
        protected void Redraw()
        {
            Invalidate();
        }
    }
}
