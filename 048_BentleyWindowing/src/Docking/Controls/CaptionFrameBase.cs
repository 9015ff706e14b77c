using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;
using System.Reflection;
using Bentley.UI;
using Bentley.UI.Drawing;

namespace Bentley.Windowing.Docking.Controls
{
    /// <summary>
    /// CaptionFrameBase is used by other classes for captions.
    /// The default height for the caption is the system menu height.
    /// 
    /// The colors and the effects are chosen at runtime depending on the color scheme and the visual styles.
    /// </summary>
    public class CaptionFrameBase : CaptionBase
    {
        /// <summary>Default height for the caption</summary>
        private int _defaultHeight;
        /// <summary>Color for the caption's border</summary>
        private Color _borderColor;
        /// <summary>Button to close the panel</summary>
        private FlatButton _closeButton;
        /// <summary>Button to keep the panel always visible or roll it up</summary>
        private FlatButton _pinButton;
        /// <summary>Button to unpin the whole group of panels.</summary>
        private FlatButton _groupButton;
        /// <summary>Button that will allow user further options, like docking location selection.</summary>
        private FlatButton _windowPosButton;
        /// <summary>The menu that shows when the WindowPosButton is clicked.</summary>
        private ContextMenuStrip _contextMenuStrip;
        /// <summary>The blend used for drawing</summary>
        private ColorBlend _drawBlend;
        /// <summary>The bounds for the first button.  Used to lay out the buttons.</summary>
        private Rectangle _buttonBounds;

        private System.ComponentModel.Container components;

        /// <summary>
        /// Constructor
        /// </summary>
        public CaptionFrameBase()
        {

            InitializeComponent();

            // The default font and height come from the system menu metrics.
            this.Font = SystemInformation.MenuFont;
            // Caption height is held at this value: OnResize puts back any other height, so a new
            // DefaultHeight only takes effect on the next resize.
            _defaultHeight = SystemInformation.MenuHeight;
            this.Height = _defaultHeight;

            _closeButton = new FlatButton(FlatButtonType.Close);
            _closeButton.ForeColor = ForeColor;
            _closeButton.ToolTipText = LocalizableStrings.Get("Close");
            Controls.Add(_closeButton);
            _closeButton.Visible = true;

            // The strip is cut into 11x11 glyphs. Index 0 is the pinned glyph, 1 the unpinned one
            // (see Pinned) and 2 the group glyph.
            ImageList imageStrip = LoadBitmapStrip();

            _pinButton = new FlatButton(imageStrip, 0);
            _pinButton.ForeColor = ForeColor;
            Controls.Add(_pinButton);
            // Pin, group and dock-option buttons start hidden. CaptionPaint sets their visibility
            // from the zone on every paint.
            _pinButton.Visible = false;
            _pinButton.Click += new EventHandler(PinButton_Click);

            _groupButton = new FlatButton(imageStrip, 2);
            _groupButton.ForeColor = ForeColor;
            _groupButton.ToolTipText = LocalizableStrings.Get("UnpinGroup");
            Controls.Add(_groupButton);
            _groupButton.Visible = false;
            _groupButton.Click += new EventHandler(GroupButton_Click);

            _windowPosButton = new FlatButton(FlatButtonType.DownArrow);
            _windowPosButton.ForeColor = ForeColor;
            _windowPosButton.ToolTipText = LocalizableStrings.Get("DockOptions");
            Controls.Add(_windowPosButton);
            _windowPosButton.Visible = false;
            _windowPosButton.Click += new EventHandler(WindowPosButton_Click);

            _contextMenuStrip = new ContextMenuStrip();
            _contextMenuStrip.Opening += new CancelEventHandler(WindowPosButton_MenuOpening);

        }

        #region Events
        /// <summary>
        /// Raised by the Close menu item. CloseClick adds each handler both here and to the close
        /// button, so the button and the menu reach the same handlers.
        /// </summary>
        private event EventHandler CloseMenuClick;
        /// <summary>
        /// Click event of the button.
        /// </summary>
        public event EventHandler CloseClick
        {
            add
            {
                _closeButton.Click += value;
                CloseMenuClick += value;
            }
            remove
            {
                _closeButton.Click -= value;
                CloseMenuClick -= value;
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the close button
        /// </summary>
        protected FlatButton CloseButton
        {
            get { return _closeButton; }
        }

        /// <summary>
        /// Gets and sets the default height
        /// </summary>
        protected int DefaultHeight
        {
            get { return _defaultHeight; }
            set { _defaultHeight = value; }
        }


        /// <summary>
        /// Color of the border
        /// </summary>
        protected Color BorderColor
        {
            get { return _borderColor; }
            set { _borderColor = value; }
        }
        #endregion

        #region Events
        /// <summary>
        /// Event handler for the Pin click event of the PinButton control.
        /// </summary>
        public event EventHandler PinClick;

        /// <summary>
        /// Gets the pin button
        /// </summary>
        protected FlatButton PinButton
        {
            get { return _pinButton; }
        }

        /// <summary>
        /// Gets the ungroup autohide button
        /// </summary>
        protected FlatButton GroupButton
        {
            get { return _groupButton; }
        }

        /// <summary>
        /// Gets the window position button
        /// </summary>
        protected FlatButton WindowPosButton
        {
            get { return _windowPosButton; }
        }

        /// <summary>
        /// Event handler for the WindowPosClick click event of the WindowPosButton control.
        /// </summary>
        public event EventHandler WindowPosClick;

        /// <summary>
        /// Event handler for the UndockClick event of the window position context menu.
        /// </summary>
        public event EventHandler UndockClick;

        /// <summary>
        /// Event handler for the AutoHideClick event of the window position context menu.
        /// </summary>
        public event EventHandler AutoHideClick;

        /// <summary>
        /// Event handler for the AutoHideGroup event of the window position context menu.
        /// </summary>
        public event EventHandler AutoHideGroupClick;

        #endregion

        #region Public methods
        /// <summary>
        /// Sets whether the caption is pinned and updates the pin glyph.
        /// </summary>
        public override bool Pinned
        {
            set
            {
                base.Pinned = value;
                // Guards against Pinned being set before the constructor has created the button.
                if (_pinButton != null)
                {
                    // Image 0 of the strip is the pinned glyph and image 1 the unpinned one.
                    if (base.Pinned)
                        _pinButton.ImageIndexEnabled = 0;
                    else
                        _pinButton.ImageIndexEnabled = 1;
                }
            }
        }
        #endregion

        #region Public' overrides
        /// <summary>
        /// Removes any managed resources used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
        /// <summary>
        /// Passes the fore color on to the buttons.
        /// </summary>
        protected override void OnForeColorChanged(EventArgs e)
        {
            // The buttons keep their own ForeColor, so it is copied on each change. CheckColors
            // sets ForeColor on every paint, which ends up here.
            _closeButton.ForeColor = ForeColor;
            _pinButton.ForeColor = ForeColor;
            _groupButton.ForeColor = ForeColor;
            _windowPosButton.ForeColor = ForeColor;
            base.OnForeColorChanged(e);
        }
        #endregion

        #region Private methods
        private static ColorBlend CreateTwoColorBlend(Color col1, Color col2)
        {
            ColorBlend blend = new ColorBlend(2);
            blend.Positions[0] = 0f;
            blend.Colors[0] = col1;
            blend.Positions[1] = 1f;
            blend.Colors[1] = col2;
            return blend;
        }

        /// <summary>
        /// Two gradients with a hard step between them: col1 to col2 over the first half, then col3
        /// to col4. With stops at 0.49 and 0.5, a 20 px caption changes colour at about pixel 10.
        /// </summary>
        private static ColorBlend CreateFourColorBlend(Color col1, Color col2, Color col3, Color col4)
        {
            ColorBlend blend = new ColorBlend(4);
            blend.Positions[0] = 0f;
            blend.Colors[0] = col1;
            blend.Positions[1] = 0.49f;
            blend.Colors[1] = col2;
            blend.Positions[2] = 0.5f;
            blend.Colors[2] = col3;
            blend.Positions[3] = 1f;
            blend.Colors[3] = col4;
            return blend;
        }

        /// <summary>
        /// Sets the caption's colors and blend from the color scheme and the zone's active state.
        /// </summary>
        protected virtual void CheckColors()
        {
            if (ParentZone == null)
                return;

            var colorScheme = ParentZone.GetColorScheme();

            // Every branch below assigns a new blend. The four buttons share this same instance.
            _drawBlend = null;

            // Colours are chosen by zone activity first, then by visual style support, then by
            // scheme. Schemes not listed fall back to the system caption colours.
            if (ParentZone.IsActiveZone)
            {
                if (VisualStyleRenderer.IsSupported)
                {
                    switch (colorScheme)
                    {
                        case ColorScheme.LightBlue:
                        case ColorScheme.Silver:
                        case ColorScheme.DarkGray:
                            ForeColor = SystemColors.ControlText;
                            _drawBlend = BentleyProfessionalColorTableBrushFactory.CreateButtonSelectedFillBlend();
                            // BackColor follows the first stop of the blend, so anything filled
                            // with BackColor matches the top of the gradient.
                            BackColor = _drawBlend.Colors[0];
                            break;

                        case ColorScheme.MediumBlue:
                            ForeColor = SystemColors.ControlText;
                            _drawBlend = CreateFourColorBlend(Color.FromArgb(255, 252, 242), Color.FromArgb(255, 244, 209), Color.FromArgb(255, 237, 186), Color.FromArgb(255, 232, 166));
                            BackColor = _drawBlend.Colors[0];
                            break;

                        case ColorScheme.Legacy:
                        default:
                            // We will use the active caption color
                            ForeColor = SystemColors.ActiveCaptionText;
                            BackColor = SystemColors.ActiveCaption;
                            // The system colour sits at the top and a version 15 % brighter at the
                            // bottom.
                            _drawBlend = CreateTwoColorBlend(BackColor, ColorUtilities.MutateBrighter(BackColor, 0.15));
                            break;
                    }

                }
                else
                {
                    // We will use the highlight colors used in office 2000 look and feel
                    ForeColor = SystemColors.HighlightText;
                    BackColor = SystemColors.Highlight;
                    _drawBlend = CreateTwoColorBlend(BackColor, ColorUtilities.MutateBrighter(BackColor, 0.15));
                }

            }
            else
            {
                if (VisualStyleRenderer.IsSupported)
                {
                    switch (colorScheme)
                    {
                        case ColorScheme.LightBlue:
                            ForeColor = SystemColors.ControlText;
                            _drawBlend = CreateTwoColorBlend(Color.FromArgb(227, 239, 255), Color.FromArgb(177, 211, 255));
                            BackColor = _drawBlend.Colors[0];
                            break;

                        case ColorScheme.Silver:
                            ForeColor = SystemColors.ControlText;
                            _drawBlend = CreateTwoColorBlend(Color.FromArgb(243, 244, 250), Color.FromArgb(124, 124, 148));
                            BackColor = _drawBlend.Colors[0];
                            break;

                        case ColorScheme.DarkGray:
                            ForeColor = SystemColors.ControlText;
                            _drawBlend = CreateTwoColorBlend(Color.FromArgb(203, 207, 212), Color.FromArgb(148, 156, 166));
                            BackColor = _drawBlend.Colors[0];
                            break;

                        case ColorScheme.MediumBlue:
                            ForeColor = Color.White;
                            _drawBlend = CreateTwoColorBlend(Color.FromArgb(76, 95, 129), Color.FromArgb(61, 82, 119));
                            BackColor = _drawBlend.Colors[0];
                            break;

                        case ColorScheme.Legacy:
                        default:
                            // We will use the InactiveCaption color
                            ForeColor = SystemColors.InactiveCaptionText;
                            BackColor = SystemColors.InactiveCaption;
                            _drawBlend = CreateTwoColorBlend(BackColor, ColorUtilities.MutateBrighter(BackColor, 0.15));
                            break;
                    }
                }
                else
                {
                    // We will use the Inactive caption colors as in office 2000
                    ForeColor = SystemColors.ControlText;
                    BackColor = ColorUtilities.MutateBrighter(SystemColors.ControlDark, 0.1);
                    _drawBlend = CreateTwoColorBlend(BackColor, ColorUtilities.MutateBrighter(BackColor, 0.15));
                }
            }
            // The border defaults to the top gradient colour. CaptionHostForm replaces it after
            // calling this method.
            _borderColor = BackColor;
            // All four buttons paint with the caption's blend so they blend into it.
            _closeButton.DrawBlend = _drawBlend;
            _pinButton.DrawBlend = _drawBlend;
            _groupButton.DrawBlend = _drawBlend;
            _windowPosButton.DrawBlend = _drawBlend;
        }

        /// <summary>
        /// This routine draws the caption depending on the colorScheme and also draws the captions title.
        /// </summary>
        /// <param name="e">The event arguments used to access the caption's graphic routines.</param>
        protected override void CaptionPaint(PaintEventArgs e)
        {
            // Colours are worked out again on every paint, so a change of active zone or scheme
            // shows on the next repaint.
            CheckColors();

            Rectangle rectClient = ClientRectangle;
            // Nothing is drawn when collapsed, because a gradient brush cannot be made over a
            // zero-size rectangle.
            if (rectClient.Width <= 0 || rectClient.Height <= 0)
                return;

            Brush brushBack;
            if (_drawBlend != null)
                brushBack = ColorUtilities.CreateVerticalLinearGradientBrushFromBlend(rectClient, _drawBlend);
            else
                brushBack = new LinearGradientBrush(rectClient, BackColor, ColorUtilities.MutateBrighter(BackColor, 0.15), LinearGradientMode.Vertical);

            Pen pen = new Pen(_borderColor, 1);
            // Only the invalidated area is filled, while the border and the text use the whole
            // client rectangle.
            e.Graphics.FillRectangle(brushBack, e.ClipRectangle);
            e.Graphics.DrawRectangle(pen, rectClient);
            pen.Dispose();
            brushBack.Dispose();

            if (ParentZone != null)
            {
                // Draw the text
                SolidBrush brush = new SolidBrush(ForeColor);
                Rectangle rect = ClientRectangle;
                SizeF size = e.Graphics.MeasureString(ParentZone.Text, Font);
                // This centres the text vertically. A Height of 18 with text 14 high gives an
                // offset of 2, used as the inset on all sides, so the left margin matches the top
                // margin. Text taller than the caption gives a negative offset that enlarges the
                // rectangle.
                int nOffSet = (Height - Convert.ToInt32(size.Height)) / 2;
                rect.Inflate(-nOffSet, -nOffSet);
                e.Graphics.DrawString(ParentZone.Text, Font, brush, rect);
                brush.Dispose();

                if (base.Pinned)
                {
                    _pinButton.ToolTipText = LocalizableStrings.Get("Unpin");
                }
                else
                {
                    _pinButton.ToolTipText = LocalizableStrings.Get("Pin");
                }

                _closeButton.Visible = ParentZone.Closeable;

                // Do not change the buttons of floating zones.
                if (ParentZone.State != ZoneState.Floating)
                {
                    PinButton.Visible = ParentZone.CanAutoHide;
                    // Shown only when the menu would hold at least one item.
                    // WindowPosMenuApplicable tests the same conditions the menu builder uses.
                    WindowPosButton.Visible = ParentZone.UseWindowPosButton && WindowPosMenuApplicable();

                    // The group button is offered only while the panel is pinned and its host
                    // panel allows group auto-hide.
                    if (Pinned && ParentZone.TopZoneHostPanel != null && ParentZone.TopZoneHostPanel.CanAutoHideGroup)
                    {
                        GroupButton.Visible = true;
                    }
                    else
                    {
                        GroupButton.Visible = false;
                    }
                }

            }

            // Button's bounds section

            // Get the bounds for the caption's renderer.  This has to happen after
            // the caption is set to visible or not for the appearance of the window.
            List<Control> buttons = new List<Control>();
            // This order sets placement from right to left: close is rightmost, then pin, group
            // and dock options. Hidden buttons take no slot.
            if (_closeButton != null && _closeButton.Visible) buttons.Add(_closeButton);
            if (_pinButton != null && _pinButton.Visible) buttons.Add(_pinButton);
            if (_groupButton != null && _groupButton.Visible) buttons.Add(_groupButton);
            if (_windowPosButton != null && _windowPosButton.Visible) buttons.Add(_windowPosButton);
            SetButtonBounds();
            Rectangle buttonRect = _buttonBounds;
            foreach (Control button in buttons)
            {
                button.Bounds = buttonRect;
                // Each button is refreshed because its bounds change during the caption's own
                // paint.
                button.Refresh();
                buttonRect.X -= buttonRect.Width;
            }
        }

        /// <summary>
        /// Gives the first button slot, a square at the right edge inset by 2 px. A 200x18 client
        /// gives (184, 2, 14, 14), and the next button goes at X 170.
        /// </summary>
        private void SetButtonBounds()
        {
            Rectangle rect = ClientRectangle;
            rect.Inflate(-2, -2);
            rect.X += rect.Width - rect.Height;
            rect.Width = rect.Height;
            _buttonBounds = rect;
        }
        /// <summary>
        /// Makes sure the caption is always with the specified height
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            // Setting Height raises Resize again. That second pass takes the else branch and
            // repaints.
            if (Height != _defaultHeight)
            {
                Height = _defaultHeight;
            }
            else
            {
                Invalidate();
            }
            base.OnResize(e);
        }

        private ImageList LoadBitmapStrip()
        {
            ImageList imageStrip = new ImageList();
            imageStrip.ImageSize = new Size(11, 11);


            Assembly theAssembly = Assembly.GetAssembly(GetType());
            Stream imageStream = theAssembly.GetManifestResourceStream("pinGlyph.bmp");

            Bitmap bitmap = new Bitmap(imageStream);
            // The top-left pixel gives the transparent colour.
            Color mask = bitmap.GetPixel(0, 0);
            bitmap.MakeTransparent(mask);

            // AddStrip needs the bitmap to be 11 px high with a width that is a multiple of 11, or
            // it throws.
            imageStrip.Images.AddStrip(bitmap);

            return imageStrip;
        }

        private void PinButton_Click(object sender, System.EventArgs e)
        {
            // Toggling Pinned swaps the glyph before listeners hear of the click.
            Pinned = !Pinned;
            _pinButton.Invalidate();
            if (PinClick != null)
                PinClick(sender, e);
        }

        private void GroupButton_Click(object sender, System.EventArgs e)
        {
            _groupButton.Invalidate();
            // This is the same event as the menu's group item, so both paths share their handlers.
            if (AutoHideGroupClick != null)
                AutoHideGroupClick(sender, e);
        }

        private void WindowPosButton_MenuOpening(object sender, CancelEventArgs e)
        {
            // The menu is rebuilt on every opening, so it follows the zone's current flags.
            _contextMenuStrip.Items.Clear();
            if (ParentZone.Undockable)
            {
                _contextMenuStrip.Items.Add(
                    new ToolStripMenuItem(LocalizableStrings.Get("Undock"),
                                            null,
                                            new EventHandler(WindowPosButton_Undock))
                                            );
            }
            if (ParentZone.CanAutoHide)
            {
                _contextMenuStrip.Items.Add(
                    new ToolStripMenuItem(LocalizableStrings.Get("Unpin"),
                                            null, new EventHandler(WindowPosButton_AutoHide))
                                            );
            }

            if ((ParentZone.TopZoneHostPanel != null) &&
                (ParentZone.TopZoneHostPanel.CanAutoHideGroup))
            {
                _contextMenuStrip.Items.Add(
                    new ToolStripMenuItem(LocalizableStrings.Get("UnpinGroup"),
                                            null, new EventHandler(WindowPosButton_AutoHideGroup))
                                            );
            }
            if (ParentZone.Closeable)
            {
                // A "-" entry becomes a separator, which keeps Close apart from the docking items.
                _contextMenuStrip.Items.Add("-");
                _contextMenuStrip.Items.Add(
                    new ToolStripMenuItem(LocalizableStrings.Get("Close"),
                                            null, new EventHandler(WindowPosButton_Close))
                                            );
            }
            // A menu shown while it has no items starts with Cancel set, as on its first opening.
            // Clearing it lets the items just added appear.
            e.Cancel = false;
        }

        private bool WindowPosMenuApplicable()
        {
            // Must match the conditions in WindowPosButton_MenuOpening, or the button could open
            // an empty menu or stay hidden when the menu has items.
            bool visible = ParentZone.Undockable || ParentZone.CanAutoHide ||
                        (ParentZone.TopZoneHostPanel != null && ParentZone.TopZoneHostPanel.CanAutoHideGroup) ||
                        (ParentZone.Closeable);
            return visible;
        }

        private void WindowPosButton_Click(object sender, EventArgs e)
        {
            _windowPosButton.Invalidate();
            // Listeners are told before the menu opens.
            if (WindowPosClick != null)
                WindowPosClick(sender, e);

            // The menu drops from just below the middle of the button: a 14x14 button gives (7,
            // 15).
            Point ptStart = new Point(_windowPosButton.Size.Width / 2, _windowPosButton.Size.Height + 1);
            _contextMenuStrip.Show(_windowPosButton, ptStart);
        }

        private void WindowPosButton_Undock(object sender, EventArgs e)
        {
            if (UndockClick != null)
                UndockClick(sender, e);
        }
        private void WindowPosButton_AutoHide(object sender, EventArgs e)
        {
            if (AutoHideClick != null)
                AutoHideClick(sender, e);
        }
        private void WindowPosButton_AutoHideGroup(object sender, EventArgs e)
        {
            if (AutoHideGroupClick != null)
                AutoHideGroupClick(sender, e);
        }
        private void WindowPosButton_Close(object sender, EventArgs e)
        {
            if (CloseMenuClick != null)
                CloseMenuClick(sender, e);
        }

        private void InitializeComponent()
        {
            this.Name = "CaptionFrameBase";
        }
        #endregion
    }
}
