/*
 * Draws a small button that can't take focus and shows either one image from an ImageList or one
 * glyph from the Marlett font, over a vertical gradient background. The mouse handlers keep a
 * hover flag, a capture flag and the button that started the press, and invalidate the control
 * when these change. OnPaint reads those flags to pick the pressed image offset and an inset or
 * outset border. The border is drawn only while the control is enabled and hovered, so an idle
 * button looks flat. A shared ImageAttributes remap, rebuilt whenever ForeColor changes, redraws
 * black image pixels in the foreground color.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

using Bentley.UI.Drawing;

namespace Bentley.Windowing.Docking.Controls
{
    // A custom button that has a flat appearance.
    public class         FlatButton : Control
    {
        /// <summary>
        /// Set to 2 in InternalConstruct; used both as the border thickness on every side and as
        /// the base inset of the image, so changing it moves the image as well.
        /// </summary>
        private int                 _borderWidth;           // Size of the button border
        private bool                _mouseOver;             // Mouse over the button?
        /// <summary>
        /// True from a mouse press until that same button is released; OnPaint and PaintUsingImages
        /// show the pushed look only when this and _mouseOver are both true.
        /// </summary>
        private bool                _mouseCapture;          // Mouse captured?
        private bool                _popupStyle;            // Draw flat until mouse over
        /// <summary>
        /// -1 means no image, and PaintUsingImages then draws nothing.
        /// </summary>
        private int                 _imageIndexEnabled;     // Image to use when enabled button
        private ImageList           _imageList;             // List of images for button
        /// <summary>
        /// Holds a one-entry color map, black to ForeColor, applied when an enabled image is drawn;
        /// it is rebuilt in OnForeColorChanged so it tracks the current color.
        /// </summary>
        private ImageAttributes     _imageAttr;      // Used for overriding black color
        /// <summary>
        /// Stays MouseButtons.None until the first press; OnMouseUp compares against it, so
        /// releasing a different button does not end the press.
        /// </summary>
        private MouseButtons        _mouseButton;           // Mouse button captured on
        private FlatButtonType      _flatButtonType;        // Image or marlett marker?
        /// <summary>
        /// When null, OnPaint uses a default gradient from BackColor to a 15% brighter shade.
        /// </summary>
        private ColorBlend _drawBlend;
        /// <summary>
        /// Created on first mouse entry and reused afterwards.
        /// </summary>
        private ToolTip _toolTip;
        private string _toolTipText;

        // Constructors
        public FlatButton()
        {
            // Do common constructor behavior
            InternalConstruct(FlatButtonType.Image, null, -1);
        }

        /// <summary>
        /// Image-style button; pass -1 as the index to show no image until ImageIndexEnabled is
        /// set.
        /// </summary>
        public FlatButton(ImageList imageList, int imageIndexEnabled)
        {
            // Do common constructor behavior
            InternalConstruct(FlatButtonType.Image, imageList, imageIndexEnabled);
        }

        public FlatButton(FlatButtonType flatButtonType)
        {
            // Do common constructor behavior
            InternalConstruct(flatButtonType, null, -1);
        }

        /// <summary>
        /// All constructors go through here, so defaults and paint styles are set in one place.
        /// </summary>
        protected void InternalConstruct(FlatButtonType flatButtonType, ImageList imageList, int imageIndexEnabled)
        {
            _flatButtonType = flatButtonType;
            _imageList = imageList;
            _imageIndexEnabled = imageIndexEnabled;

            // Default initialization
            _borderWidth = 2;
            _mouseOver = false;
            _mouseCapture = false;
            _popupStyle = true;
            _mouseButton = MouseButtons.None;
            _drawBlend = null;

            // Turn on double buffering
            SetStyle(ControlStyles.DoubleBuffer, true);
            // With double buffering, all painting, background included, happens in OnPaint, which
            // fills the background itself.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            // Rapid clicks therefore arrive as separate clicks rather than being turned into a
            // double-click.
            SetStyle(ControlStyles.StandardDoubleClick, false);

            // Cannot receive or give focus
            SetStyle(ControlStyles.Selectable, false);

            _imageAttr = new ImageAttributes();

            // Takes ForeColor as it is at construction; later changes are picked up by
            // OnForeColorChanged.
            ColorMap[] imageMap = new ColorMap[1];        
            imageMap[0] = new ColorMap();
            imageMap[0].OldColor = Color.Black;
            imageMap[0].NewColor = this.ForeColor;
            _imageAttr.SetRemapTable(imageMap);
        }

        public ImageList    ImageList
        {
            get { return _imageList; }

            set 
            {
                // Repaints only when the list reference changes, so assigning the same list again
                // does not repaint.
                if (_imageList != value)
                {
                    _imageList = value;
                    Invalidate();
                }
            }
        }

        public int    ImageIndexEnabled
        {
            get { return _imageIndexEnabled; }

            set 
            { 
                if (_imageIndexEnabled != value)
                {
                    _imageIndexEnabled = value;
                    Invalidate();
                }
            }
        }

        public ColorBlend DrawBlend
        {
            get { return _drawBlend; }
            // Does not invalidate; a new blend shows on the next repaint, for example when the
            // mouse enters or leaves.
            set { _drawBlend = value; }
        }

        public string ToolTipText
        {
            // Read only in OnMouseEnter, so a new text shows after the pointer next enters the
            // button.
            set { _toolTipText = value; }
            get { return _toolTipText; }
        }

        /// <summary>
        /// Only the first press is recorded; further buttons pressed during a capture leave
        /// _mouseButton unchanged.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Take capture if not already captured
            if (!_mouseCapture)
            {
                // Treat this as a mouseover
                _mouseOver = true;

                // Capture the mouse
                _mouseCapture = true;

                // Store the mouse button we captured on
                _mouseButton = e.Button;

                // Cause control to redraw
                Invalidate();
            }

            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // If releasing the same mouse button we pressed down on then release
            if (e.Button == _mouseButton)
            {
                // No longer mouseover ourself
                _mouseOver = false;

                // Release capture
                _mouseCapture = false;

                // Redraw to show button raised
                Invalidate();
            }
            else
                Capture = true;

            // If a different button was released, capture was requested again above so the
            // original press keeps receiving mouse messages until its own button comes up.
            base.OnMouseUp(e);
        }

        /// <summary>
        /// While the mouse is captured, moves outside the button still arrive here, so dragging off
        /// clears _mouseOver and the button looks released, and dragging back shows it pressed
        /// again.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Get the mouse over state based on mouse position
            bool over = ClientRectangle.Contains(new Point(e.X, e.Y));

            // Has over state changed?
            if (over != _mouseOver)
            {
                _mouseOver = over;
                Invalidate();
            }

            base.OnMouseMove(e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            // Remember we are over the control
            _mouseOver = true;

            // The delays are in milliseconds: the tip shows after 750, hides after 1000 and
            // reappears after 500 when moving between tools.
            if (_toolTip == null)
            {
                _toolTip = new System.Windows.Forms.ToolTip();
                _toolTip.AutoPopDelay = 1000;
                _toolTip.InitialDelay = 750;
                _toolTip.ReshowDelay = 500;
            }

            // Clearing first means a null ToolTipText leaves no stale tip from a previous entry.
            _toolTip.RemoveAll();

            if (_toolTipText != null)
                _toolTip.SetToolTip(this, _toolTipText);

            // Show the pushed button state
            Invalidate();

            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            // Remember we are no longer over the control
            _mouseOver = false;

            if (_toolTip != null)
                _toolTip.RemoveAll();

            // Show the released button state
            Invalidate();

            base.OnMouseLeave(e);
        }

        /// <summary>
        /// Rebuilds the remap table the constructor created, so images drawn afterwards use the new
        /// color for black pixels.
        /// </summary>
        protected override void OnForeColorChanged(EventArgs e)
        {
            ColorMap[] imageMap = new ColorMap[1];        
            imageMap[0] = new ColorMap();
            imageMap[0].OldColor = Color.Black;
            imageMap[0].NewColor = this.ForeColor;
            _imageAttr.SetRemapTable(imageMap);

            base.OnForeColorChanged(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle clientRectangle = ClientRectangle;

            // Do not paint without a valid size
            if ((clientRectangle.Width > 0) && (clientRectangle.Height > 0))
            {
                // The gradient rectangle is made 2 pixels larger on each side, so the gradient
                // runs slightly past the visible edges; for a 20x20 client it spans (-2,-2) to
                // (22,22).
                clientRectangle.Inflate(2, 2);

                Brush backBrush;

                if (null != _drawBlend)
                    backBrush = ColorUtilities.CreateVerticalLinearGradientBrushFromBlend(clientRectangle, _drawBlend);
                else
                    backBrush = new LinearGradientBrush(clientRectangle, BackColor, ColorUtilities.MutateBrighter(BackColor, 0.15), LinearGradientMode.Vertical);

                // Only the invalid region is filled, but the brush geometry still comes from the
                // full rectangle, so partial repaints match the rest of the button.
                e.Graphics.FillRectangle(backBrush, e.ClipRectangle);

                backBrush.Dispose();

                // Draw button border
                ButtonBorderStyle borderStyle;

                // Any type not listed, including unknown enum values, falls to the glyph painter
                // through the default label.
                switch (_flatButtonType)
                {
                    case FlatButtonType.Image:
                        PaintUsingImages(e);
                        break;
                    default:
                    case FlatButtonType.Close:
                    case FlatButtonType.Help:
                    case FlatButtonType.LeftArrow:
                    case FlatButtonType.DownArrow:
                    case FlatButtonType.RightArrow:
                    case FlatButtonType.Maximize:
                    case FlatButtonType.Minimize:
                        PaintUsingMarlett(e);
                        break;
                }

                // Should we draw a border?
                if (Enabled && _mouseOver)
                {
                    // Inside this block the button is enabled and hovered, so both branches give
                    // the same result: inset while captured, outset otherwise.
                    if (_popupStyle)
                        {
                        if ((_mouseOver) && (Enabled))
                        {
                            // Button is raised
                            borderStyle = _mouseCapture ? ButtonBorderStyle.Inset : ButtonBorderStyle.Outset;
                        }
                        else
                                    borderStyle = ButtonBorderStyle.Solid;
                    }
                    else
                        if (Enabled)
                        // Is button currently pushed in
                        borderStyle = _mouseOver && _mouseCapture ?
                                      ButtonBorderStyle.Inset : ButtonBorderStyle.Outset;
                    else
                        borderStyle = ButtonBorderStyle.Solid;

                    // Uses the uninflated client rectangle and the same width and style on all
                    // four sides, drawn over the background and content.
                    ControlPaint.DrawBorder(e.Graphics, ClientRectangle, BackColor, _borderWidth, borderStyle,
                                            BackColor, _borderWidth, borderStyle, BackColor, _borderWidth, borderStyle,
                                            BackColor, _borderWidth, borderStyle);
                }

                base.OnPaint(e);
            }
        }

        /// <summary>
        /// Each button type picks one character code, which is drawn centered in the Marlett font
        /// at the control's font size and in ForeColor.
        /// </summary>
        private void PaintUsingMarlett(PaintEventArgs e)
        {
            // Stays 0 for FlatButtonType.Image, for which this method is not called from OnPaint.
            char marlettChar = (char)0;

            switch (_flatButtonType)
            {
                case FlatButtonType.Close:
                    marlettChar = (char)114;
                    break;

                case FlatButtonType.Help:
                    marlettChar = (char)115;
                    break;

                case FlatButtonType.LeftArrow:
                    marlettChar = (char)51;
                    break;

                case FlatButtonType.RightArrow:
                    marlettChar = (char)52;
                    break;

                case FlatButtonType.DownArrow:
                    marlettChar = (char)54;
                    break;

                case FlatButtonType.Minimize:
                    marlettChar = (char)48;
                    break;

                case FlatButtonType.Maximize:
                    marlettChar = (char)49;
                    break;
            }

            float fontSize = Font.Size;
            SolidBrush foreBrush = new SolidBrush(ForeColor);
            Font marlettFont = new Font("Marlett", fontSize);
            StringFormat strFormat = new StringFormat();
            strFormat.LineAlignment = StringAlignment.Center;
            strFormat.Alignment = StringAlignment.Center;
            Rectangle textRect = ClientRectangle;

            // nudge the character just a little bit
            textRect.Offset(0, 1);

            // The client rectangle is shifted down by the one-pixel offset above, and center
            // alignment places the glyph in it.
            e.Graphics.DrawString(marlettChar.ToString(), marlettFont, foreBrush, textRect, strFormat);

            foreBrush.Dispose();
            marlettFont.Dispose();
        }

        private void PaintUsingImages(PaintEventArgs e)
        {
            // Is there an available image to use for the button?
            if ((_imageList != null) && (_imageIndexEnabled != -1))
            {
                Image image = _imageList.Images[_imageIndexEnabled];

                // The offset is 2 normally and 3 while pressed, a one-pixel shift; it is used for
                // both X and Y, so centering follows width only. For Width 20 and a 12-pixel
                // image: (20 - 4 - 12) / 2 = 2, so the image starts at (4,4), or (5,5) when
                // pressed.
                int offset = (_mouseOver && _mouseCapture) && Enabled ? (_borderWidth + 1) : _borderWidth;

                // With centering width adjustment?
                if (image.Width < Width)
                    offset += (Width - (2 * _borderWidth) - image.Width) / 2;

                if (!Enabled)
                {
                    // Always use an image based drawing for disabled button
                    if (_imageIndexEnabled != -1)
                        ControlPaint.DrawImageDisabled(e.Graphics, image, offset, offset, BackColor);
                }
                else
                {
                    // Draw the centered bitmap in the button
                    Point[] pts = new Point[3];

                    // Initialize destination drawing coords and size
                    pts[0].X = offset; pts[0].Y = offset;
                    // The three points are the upper-left, upper-right and lower-left corners, so
                    // the image is drawn at its own size without scaling.
                    pts[1].X = pts[0].X + image.Width; pts[1].Y = pts[0].Y;
                    pts[2].X = pts[0].X; pts[2].Y = pts[1].Y + image.Height;
                    // Passing _imageAttr applies the black-to-ForeColor remap to the enabled
                    // image.
                    e.Graphics.DrawImage(image, pts, new Rectangle(0, 0, image.Width, image.Height), GraphicsUnit.Pixel, this._imageAttr);
                }
            }
        }
    }
}
