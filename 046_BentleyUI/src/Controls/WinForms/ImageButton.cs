/*
 * Draws a push button entirely by itself. Each paint rebuilds a window region with notched
 * corners, fills the background, then draws the text, an image from the ImageList, an optional
 * border and an optional arrow bitmap loaded from an embedded resource. The mouse, enabled and
 * focus handlers write one shared state field (Normal, MouseOver, Pushed or Inactive) and
 * invalidate. The paint methods read that field to choose brushes, text style and image index.
 * Layout starts from the image rectangle, placed inside the control by ImageAlign and padding; the
 * text rectangle is then the space left beside, above or below it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace Bentley.UI.Controls.WinForms
{
    /// <summary>
    /// Summary description for IconButton.
    /// </summary>
    public class ImageButton : System.Windows.Forms.Button
    {
        /// <summary>
        /// Per-state indexes into ImageList.Images. A value of exactly -1 in any of them makes
        /// GetCurrentImageIndex fall back to the button's ImageIndex. Any other value outside the
        /// list's range makes paint_Image draw no image at all.
        /// </summary>
        private int m_PressedImageIndex = -1;
        private int m_MouseOverImageIndex = -1;
        private int m_InactiveImageIndex = -1;

        /// <summary>
        /// Cached arrow bitmap, filled on the first read of ArrowImage and reused by every later
        /// paint.
        /// </summary>
        private System.Drawing.Bitmap m_arrowImage;
        private bool m_PaintDownArrow = false;

        private Color m_BorderColorHighlight = Color.FromKnownColor(KnownColor.ControlDark);
        /// <summary>
        /// FromArgb with alpha 192 of 255 makes this gray about three-quarters opaque.
        /// </summary>
        private Color m_BorderColorShadow = Color.FromArgb(192,96,96,96);
        /// <summary>
        /// Pixels trimmed from every side by Inflate(-ImagePadding, -ImagePadding) before the image
        /// and text are placed. The constructor overwrites this initial 5 with 4.
        /// </summary>
        private int m_ImagePadding = 5;
        private bool m_DrawBorder = true;

        /// <summary>
        /// When true, GetImageDestinationRect returns the whole control rectangle instead of an
        /// aligned box the size of the list's images.
        /// </summary>
        private bool m_StretchImage = false;

        /// <summary>
        /// When true, paint_Text shifts the text rectangle one pixel right and one pixel down while
        /// the state is Pushed.
        /// </summary>
        private bool m_OffsetPressedContent = true;
        ///////////////////////////////////////////////////////////////////////////////////////////
        // State
        private ImageBtnState m_buttonState = ImageBtnState.Normal;
        /// <summary>
        /// Set from OnMouseDown until OnMouseUp. While it is set, OnMouseLeave keeps the current
        /// state and OnMouseMove chooses Pushed or Normal from the pointer position.
        /// </summary>
        private bool m_isCapturingMouse = false;

        /// <summary>
        /// Created in InitializeComponent and released in Dispose.
        /// </summary>
        private System.ComponentModel.Container components;

        /// <summary>
        /// Hidden from the property grid, so only code sets it. No range check happens here;
        /// paint_Image checks the index against ImageList.Images.Count when drawing.
        /// </summary>
        [Browsable (false)]
        public int MouseOverImageIndex
        {
            get {  return m_MouseOverImageIndex;  }
            set {  m_MouseOverImageIndex = value;  }
        }
        /// <summary>
        /// Read while the control is disabled, because OnEnabledChanged switches the state to
        /// Inactive.
        /// </summary>
        [Browsable (false)]
        public int InactiveImageIndex
        {
            get {  return m_InactiveImageIndex;  }
            set {  m_InactiveImageIndex = value;  }
        }

        /// <summary>
        /// Button Border drawn.
        /// </summary>
        [Category("Appearance")]
        [Browsable (true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Description("if true button border is drawn")]
        public bool DrawBorder
        {
            // The setter only stores the value and does not invalidate, so the change shows on the
            // next repaint. The other appearance setters behave the same way.
            set
            {
                m_DrawBorder = value;
            }
            get
            {
                return m_DrawBorder;
            }

        }

        /// <summary>
        /// Button arrow.
        /// </summary>
        [Browsable (true)]
        [Category("Appearance")]
        [Description("enables painting of down arrow")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public bool PaintDownArrow
        {
            get
            {
                return m_PaintDownArrow;
            }
            set
            {
                // When true, OnPaint draws the arrow after everything else, so it sits on top of
                // the text, image and border.
                m_PaintDownArrow = value;
            }
        }


        /// <summary>
        /// Button Border.
        /// </summary>
        [Category("Appearance")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Description("Color of the highlight border around the button")]
        [Browsable (true)]
        public System.Drawing.Color BorderColorHighlight
        {
            set
            {
                m_BorderColorHighlight = value;
            }
            get
            {
                return m_BorderColorHighlight;
            }
        }
        ///////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Button Border.
        /// </summary>
        [Browsable (true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Category("Appearance")]
        [Description("Color of the shadow border around the button")]
        public System.Drawing.Color BorderColorShadow
        {
            set
            {
                // The setter stores the color without validating it or repainting.
                m_BorderColorShadow = value;
            }
            get
            {
                return m_BorderColorShadow;
            }
        }

        /// <summary>
        /// Button Image.
        /// </summary>
        [Description("stretch the impage to the size of the button")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Browsable (true)]
        [Category("Appearance")]
        public bool StretchImage
        {
            set
            {
                // This flag is read at paint time by GetImageDestinationRect, which
                // GetTextDestinationRect also calls, so it moves the text as well as the image.
                m_StretchImage = value;
            }
            get
            {
                return m_StretchImage;
            }

        }

        /// <summary>
        /// Image Padding.
        /// </summary>
        [Browsable (true)]
        [Description("padded pixels around the image and text")]
        [Category("Appearance")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int ImagePadding
        {
            get
            {
                return m_ImagePadding;
            }
            set
            {
                // No range check is made. A negative value makes Inflate grow the image and text
                // rectangles past the control's edges instead of shrinking them.
                m_ImagePadding = value;
            }
        }

        [Category("Appearance")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Browsable (true)]
        [Description("Set to true if to offset image/text when button is pressed")]
        public bool OffsetPressedContent
        {
            set
            {
                // Read only by paint_Text, so only the text rectangle moves when the button is
                // pressed.
                m_OffsetPressedContent = value;
            }
            get
            {
                return m_OffsetPressedContent;
            }

        }


        /// <summary>
        ///  IconButton constructor.
        /// </summary>
        public ImageButton()
        {
            // Sets both alignments to MiddleLeft and the padding to 4. By default the image
            // therefore sits at the left and the text in the space to its right.
            InitializeComponent();
        }
        ///////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        ///  IconButton dispose.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The component container is released only on explicit disposal (disposing true). On
            // finalization only the base class runs.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        ///////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// IconButton, Init Component.
        /// </summary>
        private void InitializeComponent()
        {
            this.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ImagePadding = 4;
            this.components = new System.ComponentModel.Container();
        }
        ///////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// IconButton Responds to OnPaint event.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // The region is rebuilt on each paint so it follows the current Width and Height. It
            // clips the window to the notched outline from border_Get.
            CreateRegion();
            // Paint order is important here...
            paint_Background(e);
            // Text is drawn before the image, so an image that overlaps the text rectangle covers
            // it. The border and arrow come later and stay on top of both.
            paint_Text(e);
            paint_Image(e);
            if ( true == DrawBorder )
            {
                paint_Border(e);
            }
            if ( PaintDownArrow )
            {
                paint_DownArrow(e);
            }
        }
        ////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// load an embedded resource
        /// </summary>
        /// <param name="resourceName"></param>
        /// <returns></returns>
        private Stream GetResource( string resourceName )
        {
            // Null comes back both when the resource is absent (GetManifestResourceStream returns
            // null) and when any exception occurs, so callers must handle null.
            Stream stReturn     = null;
            try
            {
                // Resources are looked up in the assembly that contains this class.
                Assembly asm        = Assembly.GetExecutingAssembly();
                stReturn            = asm.GetManifestResourceStream(resourceName);
            }
            catch(System.Exception )
            {
                stReturn        = null;
            }
            return stReturn;
        }
        ////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// return 
        /// </summary>
        /// <param name="resouceName"></param>
        /// <returns></returns>
        private System.Drawing.Bitmap GetImage( string resouceName)
        {
            System.Drawing.Bitmap bmImage           = null;
            Stream stImage                            = null;
            try
            {
                // A null stream makes Image.FromStream throw. The catch turns that into a null
                // result rather than an exception.
                stImage                                   = GetResource( resouceName );
                // The "as" cast yields null when the decoded image is not a Bitmap.
                bmImage                                   = ( System.Drawing.Image.FromStream( stImage ) as System.Drawing.Bitmap );
            }
            catch( System.Exception )
            {
                bmImage = null;
            }
            return bmImage;
        }

        private System.Drawing.Bitmap ArrowImage
        {
            get
            {
                // The load runs only while the field is null, so once a bitmap is cached, later
                // reads skip the resource lookup.
                if ( null == m_arrowImage )
                {
                    m_arrowImage = GetImage("Bentley.UI.Controls.WinForms.DownArrow.bmp");
                    // MakeTransparent without an argument applies the default transparent color.
                    // Because it runs only at load, the cached bitmap is changed once.
                    m_arrowImage.MakeTransparent();
                }
                return m_arrowImage;
            }
        }

        private void paint_DownArrow(PaintEventArgs e)
        {
            Bitmap aImage = ArrowImage;

            // A null bitmap skips the drawing, so a missing resource leaves the button without an
            // arrow.
            if ( aImage != null )
            {
                System.Drawing.Rectangle toRect         = new System.Drawing.Rectangle( 0, 0, 0, 0 );
                // Example: Width 120 and Height 30 give the box (94, 4, 24, 24). Its right edge
                // lands at 118, two pixels inside the control's right side.
                toRect.X    = Width-26;
                toRect.Y    = Height/2 - 11; // -11
                toRect.Width    = 24; 
                toRect.Height = 24;

                e.Graphics.DrawImage( aImage, toRect );
            }
        }

        ////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// IconButton, paint Background.
        /// </summary>
        private void paint_Background(System.Windows.Forms.PaintEventArgs e)
        {
            // Every paint helper returns early on missing event data or Graphics, so a partial
            // paint call draws nothing rather than failing.
            if (e == null || e.Graphics == null)
            {
                return;
            }

            System.Drawing.Graphics g 
                = e.Graphics;

            System.Drawing.Rectangle rect 
                = new System.Drawing.Rectangle(0, 0, this.Width , this.Height );

            // Normal fills the whole control with ControlLightLight. Each other state fills a
            // rectangle one pixel smaller in width and height, with a brush the factory builds for
            // that same rectangle so its fill lines up with the area painted.
            if (ImageBtnState.Normal == m_buttonState)
            {
                System.Drawing.SolidBrush brush 
                    = new System.Drawing.SolidBrush(System.Drawing.Color.FromKnownColor(KnownColor.ControlLightLight));
                e.Graphics.FillRectangle(brush, rect );
                // The brush is disposed by hand here; the other branches dispose theirs through
                // using blocks.
                brush.Dispose();
            }
            else if (ImageBtnState.MouseOver == m_buttonState)
            {
                // MouseOver uses the factory's selected-button fill.
                rect = new System.Drawing.Rectangle(0, 0, this.Width - 1, this.Height - 1);
                using (System.Drawing.Brush brush 
                    = Bentley.UI.Drawing.BentleyProfessionalColorTableBrushFactory.CreateButtonSelectedFillBrush(rect)) 
                {
                    e.Graphics.FillRectangle(brush, rect);
                }
            }
            else if (ImageBtnState.Pushed == m_buttonState)
            {
                // Pushed uses the factory's pressed-button fill.
                rect = new System.Drawing.Rectangle(0, 0, this.Width - 1, this.Height - 1);
                using (System.Drawing.Brush brush 
                    = Bentley.UI.Drawing.BentleyProfessionalColorTableBrushFactory.CreateButtonPressedFillBrush(rect)) 
                {
                    e.Graphics.FillRectangle(brush, rect);
                }
            }
            else
            {
                // The remaining state, Inactive, which OnEnabledChanged sets when the control is
                // disabled, uses the inactive-tab fill.
                rect = new System.Drawing.Rectangle(0, 0, this.Width - 1, this.Height - 1);
                using (System.Drawing.Brush brush 
                    = Bentley.UI.Drawing.BentleyProfessionalColorTableBrushFactory.CreateInactiveTabFillBrush(rect)) 
                {
                    e.Graphics.FillRectangle(brush, rect);
                }
            }
        }
        ////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// IconButton, paint Border.
        /// </summary>
        private void paint_Border(System.Windows.Forms.PaintEventArgs e)
        {
            if (e == null || e.Graphics == null)
            {
                return;
            }
            // The current smoothing mode is saved so it can be restored at the end, which leaves
            // anti-aliasing limited to the border lines.
            SmoothingMode smCurrentMode 
                = e.Graphics.SmoothingMode;
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            // require pens for the highlight and the shadow.
            Pen penHighlight 
                = new Pen(Bentley.UI.Drawing.ColorUtilities.MutateColorHSB(Bentley.UI.Drawing.BentleyProfessionalColorTable.SharedInstance.InactiveTabGradientEnd, 0, 0,  -0.1));

            // The shadow pen starts from the same color-table color as the highlight but with a
            // larger negative adjustment (-0.25 against -0.1), so the bottom edge comes out
            // darker.
            Pen penShadow 
                = new Pen(Bentley.UI.Drawing.ColorUtilities.MutateColorHSB(Bentley.UI.Drawing.BentleyProfessionalColorTable.SharedInstance.InactiveTabGradientEnd, 0, 0,  -0.25));

            // draw the highlights.
            System.Drawing.Point[]  aptHighlights 
                = new Point[8];            
            // border_Get returns 12 points. The first 8 trace the left, top and right edges with
            // one-pixel notched corners. Passing Width-1 and Height-1 keeps the rightmost and
            // bottom lines on pixels inside the control.
            System.Array.Copy(border_Get(0, 0, Width - 1, Height - 1), 0, aptHighlights, 0, 8);
            e.Graphics.DrawLines(penHighlight, aptHighlights);

            // draw the shadows.
            System.Drawing.Point[]  aptShadows 
                = new Point[4];            
            // Points 8 to 11 trace the bottom edge and its two corner notches.
            System.Array.Copy(border_Get(0, 0, Width - 1, Height - 1), 8, aptShadows, 0, 4);
            e.Graphics.DrawLines(penShadow, aptShadows);

            // destroy the pens.
            penHighlight.Dispose();
            penShadow.Dispose();
            // Restores the saved mode so drawing done after the border uses the caller's setting.
            e.Graphics.SmoothingMode = smCurrentMode;
        }
        ////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// IconButton, paint Mouse Over Border.
        /// </summary>
        private void paint_MouseOverBorder(System.Windows.Forms.PaintEventArgs e)
        {
            if (ImageBtnState.MouseOver != m_buttonState)
            {
                return;
            }
            if (e != null)
            {
                System.Drawing.Graphics g = e.Graphics;
            }
        }
        ////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// IconButton, paint text.
        /// </summary>
        private void paint_Text(System.Windows.Forms.PaintEventArgs e)
        {
            if (e == null || e.Graphics == null)
            {
                return;
            }

            // retrieve the text extents.
            System.Drawing.Rectangle rect 
                = GetTextDestinationRect();

            // The offset is applied before measuring and alignment, so both drawing branches below
            // use the shifted rectangle.
            if ((ImageBtnState.Pushed == m_buttonState) && m_OffsetPressedContent)
            {
                rect.Offset(1, 1);
            }
            // The measured size drives the alignment point in the Normal branch and the vertical
            // centering in the other branch. Callers truncate it to whole pixels.
            SizeF szText 
                = txt_Size(e.Graphics, Text, Font);

            // Returns the top-left point of the text inside rect, in control coordinates,
            // according to TextAlign.
            Point  ptText         
                = Calculate_LeftEdgeTopEdge(TextAlign, rect, (int)szText.Width, (int)szText.Height);

            // Normal draws the text twice: first white, one pixel down and right, then dark gray
            // (50, 50, 50) at the point itself. This leaves a light edge below and to the right of
            // the letters.
            if (ImageBtnState.Normal == m_buttonState)
            {
                e.Graphics.DrawString(Text,
                    Font,
                    new System.Drawing.SolidBrush(System.Drawing.Color.White),
                    ptText.X+1,
                    ptText.Y+1);


                e.Graphics.DrawString(Text,
                    Font,
                    new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(50, 50, 50)),
                    ptText.X,
                    ptText.Y );
            }
            else
            {
                // The other states draw the text into a rectangle, on one line, with a word
                // ellipsis when it does not fit. StringFormat's default horizontal alignment is
                // Near, so here the text starts at the rectangle's left rather than following
                // TextAlign.
                Graphics g = e.Graphics;
                Rectangle rectClip = e.ClipRectangle;
                StringFormat sfItem = new StringFormat();
                sfItem.LineAlignment = StringAlignment.Near;
                sfItem.Trimming = StringTrimming.EllipsisWord;
                sfItem.FormatFlags = StringFormatFlags.NoWrap;

                // Drawing is skipped when the area being repainted does not touch the client
                // rectangle.
                if (this.ClientRectangle.IntersectsWith(rectClip))
                {
                    Rectangle rectTxt = rect;
                    // Reserves 26 pixels on the right, the same distance paint_DownArrow measures
                    // from the right edge for its arrow box.
                    rectTxt.Width -= 26;
                    // Example: a rect height of 22 and a text height of 13.4 give ceil(4.3) = 5,
                    // so the text top moves 5 pixels down to center it vertically.
                    rectTxt.Y += (int)System.Math.Ceiling((double)((double)rectTxt.Height - (double)szText.Height) / 2.0);
                    g.DrawString(Text, Font, System.Drawing.SystemBrushes.ControlText, rectTxt, sfItem);
                }
            }
        }
        ////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// IconButton, paint image.
        /// </summary>
        private void paint_Image(System.Windows.Forms.PaintEventArgs e)
        {
            if (e == null || e.Graphics == null)
            {
                return;
            }

            // retrieve the image index.
            int nCurrentImageIndex
                = GetCurrentImageIndex(m_buttonState);

            // if image index invalid, then don't draw
            if (null == this.ImageList || nCurrentImageIndex < 0 || nCurrentImageIndex >= this.ImageList.Images.Count )
            {
                // Returns when there is no ImageList or the index is out of range, including a
                // negative index that was not turned into ImageIndex.
                return;
            }

            // calculate the image rectangle.
            System.Drawing.Rectangle rect 
                = GetImageDestinationRect();

            // ImageList.Draw with only x and y draws at the list's ImageSize, so this call uses
            // the rectangle's position and not its size.
            this.ImageList.Draw(e.Graphics, rect.X, rect.Y, nCurrentImageIndex);
        }
        ////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// IconButton, return the size of a text.
        /// </summary>
        private SizeF txt_Size(System.Drawing.Graphics g, string strText, System.Drawing.Font font)
        {
            // MeasureString returns a fractional size. A null or empty Text measures as an empty
            // or near-empty size.
            SizeF szText 
                = g.MeasureString(strText, font);
            return szText;
        }
        ////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// IconButton, Return the destination rectangle for the text.
        /// </summary>
        private System.Drawing.Rectangle GetTextDestinationRect()
        {
            // The text rectangle is derived from the image rectangle, so the image's placement is
            // computed even when no image will be drawn.
            System.Drawing.Rectangle rectImage 
                = GetImageDestinationRect();

            System.Drawing.Rectangle rectText 
                = new System.Drawing.Rectangle(0, 0, 0, 0);

            // Each alignment puts the text in the space the image leaves. Bottom alignments use
            // the area above the image, MiddleLeft the area to its right, MiddleRight the area to
            // its left, and MiddleCenter and the Top alignments the area below it.
            switch (TextAlign)
            {
                    // check BOTTOM alignment.
                case System.Drawing.ContentAlignment.BottomCenter:
                {
                    rectText = new System.Drawing.Rectangle(0, 0, this.Width, rectImage.Top);
                    break;
                }
                case System.Drawing.ContentAlignment.BottomLeft:
                {
                    rectText = new System.Drawing.Rectangle(0, 0, this.Width, rectImage.Top);
                    break;
                }
                case System.Drawing.ContentAlignment.BottomRight:
                {
                    rectText = new System.Drawing.Rectangle(0, 0, this.Width, rectImage.Top);
                    break;
                }
                    // check MIDDLE alignment.
                case System.Drawing.ContentAlignment.MiddleCenter:
                {
                    rectText = new System.Drawing.Rectangle(0, rectImage.Bottom, this.Width, this.Height - rectImage.Bottom);
                    break;
                }
                case System.Drawing.ContentAlignment.MiddleLeft:
                {
                    // Example: Width 100 and Height 30 with a 16-pixel image at X 4 give Right 20,
                    // so the text rectangle is (20, 0, 80, 30) before padding.
                    rectText = new System.Drawing.Rectangle(rectImage.Right, 0, this.Width - rectImage.Right, this.Height);
                    break;
                }
                case System.Drawing.ContentAlignment.MiddleRight:
                {
                    rectText = new System.Drawing.Rectangle(0, 0, rectImage.Left, this.Height);
                    break;
                }
                    // check TOP alignment.
                case System.Drawing.ContentAlignment.TopCenter:
                {
                    rectText = new System.Drawing.Rectangle(0, rectImage.Bottom, this.Width, this.Height - rectImage.Bottom);
                    break;
                }
                case System.Drawing.ContentAlignment.TopLeft:
                {
                    rectText = new System.Drawing.Rectangle(0, rectImage.Bottom, this.Width, this.Height - rectImage.Bottom);
                    break;
                }
                case System.Drawing.ContentAlignment.TopRight:
                {
                    rectText = new System.Drawing.Rectangle(0, rectImage.Bottom, this.Width, this.Height - rectImage.Bottom);
                    break;
                }
            }
            // inflate the text rectangle by the padding.
            rectText.Inflate(-ImagePadding, -ImagePadding);
            // Continuing the example, padding 4 turns (20, 0, 80, 30) into (24, 4, 72, 22).
            return rectText;
        }
        ////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// IconButton, Return the destination rectangle for the image.
        /// </summary>
        private System.Drawing.Rectangle GetImageDestinationRect()
        {
            if ( StretchImage )
            {

                // The full control rectangle gives the text layout an image that fills the button.
                // MiddleLeft text, for instance, then starts at x = Width with zero width before
                // padding.
                return new System.Drawing.Rectangle(0, 0, this.Width, Height);
            }

            // calc the width and height of the image to draw.
            System.Drawing.Rectangle rectDestination 
                = new System.Drawing.Rectangle(0, 0, 0, 0);

            // Without an ImageList the image box is 0 by 0. Calculate_LeftEdgeTopEdge still places
            // that empty box, which gives the text layout a defined anchor.
            rectDestination.Width 
                = (null == this.ImageList) ? 0 : this.ImageList.ImageSize.Width;

            rectDestination.Height 
                = (null == this.ImageList) ? 0 : this.ImageList.ImageSize.Height;

            // calculate the drawing rectangle.
            System.Drawing.Rectangle rectInner 
                = new System.Drawing.Rectangle(0, 0, this.Width, this.Height);

            // inflate the rectangle, so we stay within padding.
            rectInner.Inflate(-ImagePadding, -ImagePadding);

            // calculate the point where we has to draw the image.
            System.Drawing.Point ptImagePosition 
                = Calculate_LeftEdgeTopEdge(ImageAlign, rectInner, rectDestination.Width, rectDestination.Height);

            // set the destination to the calculated position.
            rectDestination.Offset(ptImagePosition);
            // Example: a 100 by 30 control, padding 4, 16 by 16 images and MiddleLeft give the
            // inner rect (4, 4, 92, 22), the position (4, 4 + 3) and the result (4, 7, 16, 16).
            return rectDestination;
        }
        ////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// IconButton, return the index of the current image.
        //// this must be the index in list.Images!
        /// </summary>
        private int GetCurrentImageIndex(ImageBtnState ImageBtnState)
        {
            // ImageIndex is the starting value, which also stays in place for any state not listed
            // in the switch.
            int nCurrentImageIndex 
                = ImageIndex;

            switch (ImageBtnState)
            {
                case ImageBtnState.Normal:
                {
                    nCurrentImageIndex = ImageIndex;
                    break;
                }
                case ImageBtnState.MouseOver:
                {
                    nCurrentImageIndex = m_MouseOverImageIndex;
                    break;
                }
                case ImageBtnState.Pushed:
                {
                    nCurrentImageIndex = m_PressedImageIndex;
                    break;
                }
                case ImageBtnState.Inactive:
                {
                    nCurrentImageIndex = m_InactiveImageIndex;
                    break;
                }
            }

            // Only exactly -1 falls back. Other negative values are returned as they are, and
            // paint_Image then skips drawing.
            if (-1 == nCurrentImageIndex)
            {
                nCurrentImageIndex = ImageIndex;
            }
            return nCurrentImageIndex;
        }
        ////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// IconButton, Return the top left position of a rectangle.
        /// given the rectangle and the alignment, width and height.
        /// </summary>
        private System.Drawing.Point Calculate_LeftEdgeTopEdge(System.Drawing.ContentAlignment Alignment, System.Drawing.Rectangle rect, int nWidth, int nHeight)
        {
            // NOTE: we are calculating the Left/Right edge relative to the rectangle.
            // the calling method (GetImageDestinationRect) needs to offset the rectangle
            // into place.
            System.Drawing.Point ptAdd 
                = new System.Drawing.Point(0, 0);

            // Offsets are first computed inside rect. Integer division truncates, so a width
            // difference of 7 centers with an offset of 3. An item larger than rect gives a
            // negative difference and overhangs the rectangle.
            switch (Alignment)
            {
                    // check BOTTOM alignment.
                case System.Drawing.ContentAlignment.BottomCenter:
                {
                    ptAdd.X = ((rect.Width-nWidth)/2);
                    ptAdd.Y = (rect.Height - nHeight);
                    break;
                }
                case System.Drawing.ContentAlignment.BottomLeft:
                {
                    ptAdd.X = 0;
                    ptAdd.Y = (rect.Height - nHeight);
                    break;
                }
                case System.Drawing.ContentAlignment.BottomRight:
                {
                    ptAdd.X = (rect.Width-nWidth);
                    ptAdd.Y = (rect.Height - nHeight);
                    break;
                }
                    // check MIDDLE alignment.
                case System.Drawing.ContentAlignment.MiddleCenter:
                {
                    ptAdd.X = ((rect.Width-nWidth)/2);
                    ptAdd.Y = ((rect.Height - nHeight)/2);
                    break;
                }
                case System.Drawing.ContentAlignment.MiddleLeft:
                {
                    ptAdd.X = 0;
                    ptAdd.Y = ((rect.Height - nHeight)/2);
                    break;
                }
                case System.Drawing.ContentAlignment.MiddleRight:
                {
                    ptAdd.X = rect.Width-nWidth;
                    ptAdd.Y = ((rect.Height - nHeight)/2);
                    break;
                }
                    // check TOP alignment.
                case System.Drawing.ContentAlignment.TopCenter:
                {
                    ptAdd.X = ((rect.Width-nWidth)/2);
                    ptAdd.Y = 0;
                    break;
                }
                case System.Drawing.ContentAlignment.TopLeft:
                {
                    ptAdd.X = 0;
                    ptAdd.Y = 0;
                    break;
                }
                case System.Drawing.ContentAlignment.TopRight:
                {
                    ptAdd.X = rect.Width-nWidth;
                    ptAdd.Y = 0;
                    break;
                }
            }
            // Adding rect's origin makes the returned point relative to the control rather than to
            // rect.
            ptAdd.X += rect.Left;
            ptAdd.Y += rect.Top;
            return ptAdd;
        }
        ////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// IconButton, set the region of the component.
        /// </summary>
        private void CreateRegion()
        {
            // Full Width and Height are used here, not minus one, so the region still contains the
            // outer pixel row and column that paint_Border draws on.
            Point[] ptpBorder = border_Get(0, 0, this.Width, this.Height);
            GraphicsPath gp = new GraphicsPath();
            // AddLines joins the 12 points into one open figure. The region fills it as if it were
            // closed, from the last point (1, y2-1) back to the first point (0, y2-1).
            gp.AddLines(ptpBorder);
            this.Region = new Region(gp);

        }
        ////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// IconButton, Calculate the border surrounding the rectangle plus a 1px border.
        /// </summary>
        private System.Drawing.Point[] border_Get(int nLeftEdge, int nTopEdge, int nWidth, int nHeight)
        {
            // Example: nWidth 100 and nHeight 30 give notched corners. The top edge runs (1, 0) to
            // (99, 0), the right edge (100, 1) to (100, 29), and the bottom edge (99, 30) to (1,
            // 30).
            int x2 = nWidth;
            int y2 = nHeight;
            // The order of points matters. Indexes 0 to 7 form the highlight path and 8 to 11 the
            // shadow path, because paint_Border copies them out by those positions.
            Point[] apt = new Point[]
				{
                    // border
					new System.Drawing.Point(0,  y2-1),
                    
                    // highlight on top edge
					new System.Drawing.Point(0,  1),
					new System.Drawing.Point(1,  1), 
					new System.Drawing.Point(1,  0), 
					new System.Drawing.Point(x2-1,  0), 
					new System.Drawing.Point(x2-1,  1), 
					new System.Drawing.Point(x2,    1), 
					new System.Drawing.Point(x2,    y2-1), 

                    // shadow on bottom edge
					new System.Drawing.Point(x2-1,  y2-1), 
					new System.Drawing.Point(x2-1,  y2), 
					new System.Drawing.Point(1,    y2), 
					new System.Drawing.Point(1,    y2-1)
				};

            // Shifts every point by the given origin. Every caller shown passes 0, 0.
            for (int i = 0; i < apt.Length; i++)
            {
                apt[i].Offset(nLeftEdge, nTopEdge);
            }
            return apt;
        }
        ////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// IconButton, handle the OnMouseDown event.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Capturing the mouse keeps move and up events arriving while the button is held, even
            // outside the control.
            this.Capture = true;
            m_isCapturingMouse = true;
            m_buttonState = ImageBtnState.Pushed;
            this.Invalidate();
        }
        ////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// IconButton, handle the MouseUp event.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp (e);
            // The state returns to Normal, not MouseOver, even when the pointer is still over the
            // button. The next OnMouseMove switches it to MouseOver.
            m_buttonState = ImageBtnState.Normal;
            this.Invalidate();
            m_isCapturingMouse = false;
            this.Capture = false;
            this.Invalidate();
        }
        ////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// IconButton, handle the OnMouseLeave event.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave (e);
            // While capturing, leaving the control does not reset the state. OnMouseMove keeps
            // deciding between Pushed and Normal until the button is released.
            if (false == m_isCapturingMouse)
            {
                m_buttonState = ImageBtnState.Normal;
                this.Invalidate();
            }
        }
        ////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// IconButton, handle the On MouseMove event.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove (e);
            if (m_isCapturingMouse == true)
            {
                Rectangle rectClient 
                    = new Rectangle(0, 0, this.Width, this.Height);

                // reset the button state.
                m_buttonState = ImageBtnState.Normal;
                // Right and Bottom equal Width and Height, so the test is inclusive: a pointer at
                // x == Width still counts as inside, one pixel past the last client column.
                if (   (e.X >= rectClient.Left)
                    && (e.X <= rectClient.Right)
                    && (e.Y >= rectClient.Top)
                    && (e.Y <= rectClient.Bottom))
                {
                    m_buttonState = ImageBtnState.Pushed;
                }
                // Capture is re-asserted on every captured move, so the press stays tracked until
                // OnMouseUp releases it.
                this.Capture = true;
                this.Invalidate();
            }
            else
            {
                // Only the change into MouseOver invalidates, so ordinary hover movement does not
                // repaint on every event.
                if (ImageBtnState.MouseOver != m_buttonState)
                {
                    m_buttonState = ImageBtnState.MouseOver;
                    this.Invalidate();
                }
            }
        }
        ////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// IconButton, Override OnEnabledChanged event.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged (e);
            // Disabling switches to Inactive, which selects the inactive-tab fill and
            // InactiveImageIndex. Enabling returns to Normal.
            if (Enabled)
            {
                m_buttonState = ImageBtnState.Normal;
            }
            else
            {
                m_buttonState = ImageBtnState.Inactive;
            }
            Invalidate();
        }
        ////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// IconButton, Override OnLostFocus event.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus (e);
            // A disabled control keeps its Inactive state when it loses focus. The repaint happens
            // in either case.
            if (Enabled)
            {
                m_buttonState = ImageBtnState.Normal;
            }
            this.Invalidate();
        }
    }
    ////////////////////////////////////////////////////////////////////////////////////////////
}
