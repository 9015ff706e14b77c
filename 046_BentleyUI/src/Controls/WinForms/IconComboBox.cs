/*
 * An owner-drawn combo box whose items carry an image and an indent level, painted by
 * ComboBox_DrawItem. When the handle is created in DropDown style, a nested NativeWindow attaches
 * to the combo's inner edit control, found through GetComboBoxInfo. After each paint, key, mouse
 * and text message it widens the edit's left margin and paints the current item's image into that
 * margin, and on paint it draws a greyed prompt while the edit is empty and unfocused. CurrentItem
 * is shared state: selection changes and the SelectedIndex setter update it, and the edit window
 * reads it on every redraw. A PromptText set before the handle exists is stored and copied to the
 * edit window once it is created.
 */
using System;
using System.Runtime.InteropServices;


using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
namespace Bentley.UI.Controls.WinForms
{
    public class IconComboBox : HoverComboBox
    {
        #region Types

        /// <summary>
        /// Wraps the combo's edit child so the selected item's image can be painted in a left
        /// margin reserved inside the text box.
        /// </summary>
        private class ComboEditWindow : NativeWindow
        {
            /// <summary>
            /// Passed as wParam to EM_GETMARGINS and EM_SETMARGINS, where 1 is the Win32
            /// EC_LEFTMARGIN flag, so only the left margin is changed.
            /// </summary>
            const int LEFTMARGIN = 1;		//Margin width between the left edge of the textbox and the text

            IconComboBox owner;
            /// <summary>
            /// Cached last margin sent, so SETMARGINS is sent only when the width changes.
            /// </summary>
            int margin;
            /// <summary>
            /// Gap in pixels kept between the image, or the edge when there is no image, and the
            /// text.
            /// </summary>
            private int m_defaultMargin = 3;

            /// <summary>
            /// Cleared while the edit has focus, so the prompt only shows when the user is not
            /// typing.
            /// </summary>
            private bool _drawPrompt = true;
            private string _promptText = "";
            public string PromptText
            {
                get { return _promptText; }
                set {
                    // A null value throws here; the outer class substitutes an empty string when
                    // it copies its stored prompt on handle creation.
                    _promptText = value.Trim();
                    Invalidate();
                }
            }

            public ComboEditWindow(IconComboBox owner)
            {
                this.owner = owner;
                // GetComboBoxInfo requires cbSize to be set, and owner.Handle must already exist,
                // which is why this runs from HandleCreated.
                Structs.PCOMBOBOXINFO CBInfo = new Structs.PCOMBOBOXINFO();

                CBInfo.cbSize = (uint)Marshal.SizeOf(typeof(Structs.PCOMBOBOXINFO));
                User32.GetComboBoxInfo(owner.Handle, ref CBInfo);
                if (this.Handle != IntPtr.Zero)
                {
                    this.ReleaseHandle();
                }
                // hwndItem is the combo's edit control; attaching routes its messages through
                // WndProc below.
                AssignHandle(CBInfo.hwndItem);
            }

            /// <summary>
            /// Hit-test area for the image: the client area cut to the current left margin width,
            /// e.g. a 16-pixel image gives 16 + 3 = 19 pixels.
            /// </summary>
            public Rectangle ImageBounds
            {
                get
                {
                    Rectangle rect = this.ClientRectangle;
                    rect.Width = this.Margin;
                    return rect;
                }
            }

            public void Invalidate()
            {

                Structs.RECT rect = new Structs.RECT();
                User32.GetClientRect(Handle, ref rect);    // get client rectangle from the combo box
                // Erasing the background clears a prompt or image left from the previous paint.
                User32.InvalidateRect(Handle, ref rect, 1);             // by passing TRUE, specify background to be erased.


            }

            public Rectangle ClientRectangle
            {
                get
                {
                    Structs.RECT clientRect = new Structs.RECT();
                    User32.GetClientRect(Handle, ref clientRect);
                    return new Rectangle(clientRect.left, clientRect.top, clientRect.right - clientRect.left, clientRect.bottom - clientRect.top);
                }
            }

            public int TextLength
            {
                get
                {
                    // Sending WM_GETTEXTLENGTH passes through this window's own WndProc, which
                    // also redraws the image.
                    return User32.SendMessage(this.Handle, Enums.WindowMessages.GETTEXTLENGTH, 0, 0);
                }
            }

            int Margin
            {
                // The getter reads the live margin from the control (left margin in the low word);
                // the setter compares only against the cached field.
                get { return User32.SendMessage(this.Handle, Enums.EditControlMessages.GETMARGINS, LEFTMARGIN, 0) & 0xFFFF; }
                set
                {
                    if (this.margin != value)
                    {
                        this.margin = value;
                        if (owner == null)
                            return;
                        User32.SendMessage(this.Handle, Enums.EditControlMessages.SETMARGINS, LEFTMARGIN, this.margin);
                    }
                }
            }

            void DrawImage()
            {
                // With no current item or no image, the margin falls back to the 3-pixel default
                // and nothing is drawn.
                if ((owner.CurrentItem == null) || (owner.CurrentItem.Image == null))
                {
                    this.Margin = m_defaultMargin;
                    return;
                }
                // The margin is set before drawing so the edit text moves right of where the image
                // will be.
                this.Margin = owner.CurrentItem.Image.Width + m_defaultMargin;

                Image image = owner.CurrentItem.Image;
                // The image is first drawn onto a white bitmap, so its transparent pixels show as
                // white in the edit box.
                Bitmap bmp = new Bitmap(image.Width, image.Height);
                Graphics g = System.Drawing.Graphics.FromImage(bmp);
                Rectangle imgRect = new Rectangle(new Point(0, 0), bmp.Size);
                g.FillRectangle(Brushes.White, imgRect);
                g.DrawImage(image, 0, 0);
                g.Flush();
                g.Dispose();

                using (Graphics textbox = Graphics.FromHwnd(this.Handle))
                {
                    // In right-to-left layout the image sits at the right edge;
                    // RightToLeft.Inherit matches neither branch and draws nothing.
                    if (owner.RightToLeft == RightToLeft.Yes)
                    {
                        textbox.DrawImage(bmp, (int)textbox.VisibleClipBounds.Width - image.Width, 0);
                    }
                    else if (owner.RightToLeft == RightToLeft.No)
                    {
                        textbox.DrawImage(bmp, 0, 0);
                    }
                }
                bmp.Dispose();
            }

            protected override void WndProc(ref Message m)
            {
                switch ((Enums.WindowMessages)m.Msg)
                {
                    case Enums.WindowMessages.PAINT:    //WM_PAINT
                        // Default processing runs first in every case so the edit's own painting
                        // or text handling happens before the image is drawn over it.
                        base.WndProc(ref m);
                        this.DrawImage();
                        this.DrawTextPrompt();
                        break;
                    case Enums.WindowMessages.LBUTTONDOWN:  //WM_LBUTTONDOWN
                        base.WndProc(ref m);
                        this.DrawImage();
                        break;
                    case Enums.WindowMessages.KEYDOWN:      //WM_KEYDOWN
                        base.WndProc(ref m);
                        this.DrawImage();
                        break;
                    case Enums.WindowMessages.KEYUP:
                        base.WndProc(ref m);
                        this.DrawImage();
                        break;
                    case Enums.WindowMessages.CHAR:         //WM_CHAR
                        base.WndProc(ref m);
                        this.DrawImage();
                        break;
                    case Enums.WindowMessages.GETTEXTLENGTH:    //WM_GETTEXTLENGTH
                        base.WndProc(ref m);
                        this.DrawImage();
                        break;
                    case Enums.WindowMessages.GETTEXT:  //WM_GETTEXT
                        base.WndProc(ref m);
                        this.DrawImage();
                        break;
                    case Enums.WindowMessages.SETTEXT:    //WM_SETTEXT
                        base.WndProc(ref m);
                        this.DrawImage();
                        break;
                    case Enums.WindowMessages.SETFOCUS:
                        // The focus flag takes effect at the next WM_PAINT; no repaint is forced
                        // here.
                        _drawPrompt = false;
                        base.WndProc(ref m);
                        break;
                    case Enums.WindowMessages.KILLFOCUS:
                        _drawPrompt = true;
                        base.WndProc(ref m);
                        break;
                    default:
                        base.WndProc(ref m);
                        break;
                }
            }
            
            protected virtual void DrawTextPrompt()
            {
                using (Graphics g = Graphics.FromHwnd(this.Handle))
                {
                    this.DrawTextPrompt(g);
                }
            }

            protected virtual void DrawTextPrompt(Graphics g)
            {
                // Drawn only when unfocused and the edit holds no text.
                if (!_drawPrompt || this.TextLength != 0) return;

                Rectangle bounds = this.ClientRectangle;
                // The text starts after the image margin and one pixel lower so it does not
                // overlap the image.
                bounds.X = bounds.Left + Margin;
                bounds.Offset(0, 1);

                StringFormat format = new StringFormat();
                format.LineAlignment = StringAlignment.Near;
                format.Alignment = StringAlignment.Near;
                format.Trimming = StringTrimming.None;

                // DrawStringDisabled renders the prompt in the greyed disabled style against the
                // owner's back colour.
                ControlPaint.DrawStringDisabled(g, _promptText, owner.Font, owner.BackColor, bounds, format);
            }
        }

        #endregion


        #region Constructor

        public IconComboBox()
        {
            // OwnerDrawFixed makes the list raise DrawItem for each item, handled by
            // ComboBox_DrawItem.
            DrawMode = DrawMode.OwnerDrawFixed;
            DrawItem += new DrawItemEventHandler(ComboBox_DrawItem);
            HandleCreated += new EventHandler(ComboBox_HandleCreated);
            MouseDown   += new MouseEventHandler(ComboBox_MouseDown);
            MouseMove   += new MouseEventHandler(ComboBox_MouseMove);
            MouseClick  += new MouseEventHandler(ComboBox_MouseClick);
        }

        #endregion


        #region Properties

        /// <summary>
        /// The edit window exists only after the handle is created and only in DropDown style.
        /// Before that, a set is kept and applied once the edit window exists, and get returns an
        /// empty string.
        /// </summary>
        public string PromptText
        {
            get 
            {
                if (this.editWindow == null)
                    return string.Empty;
                return this.editWindow.PromptText;
            }
            set 
            {
                if (this.editWindow != null)
                    this.editWindow.PromptText = value;
                this.promptText = value;
            }
        }

        public override int SelectedIndex
        {
            get{ return base.SelectedIndex; }
            set 
            { 
                // Setting -1 while the text matches no item exactly clears the text and
                // CurrentItem too; e.g. typed text "abc" not in the list is erased. Otherwise the
                // base handles it.
                if (value == -1 && this.FindStringExact(this.Text) == -1)
                {
                    this.Text = "";
                    this.currentItem = null;
                    base.SelectedIndex = -1;
                }
                else
                {
                    base.SelectedIndex = value;
                }
            }
        }
        
        #endregion

        #region Overridables

        //Raises the SelectedIndexChanged event.
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            // The base raises SelectedIndexChanged first, so event handlers still see the previous
            // CurrentItem; an item that is not an IconComboItem yields null.
            base.OnSelectedIndexChanged(e);
            if (this.SelectedIndex > -1)
            {
                this.currentItem = this.SelectedItem as IconComboItem;
            }
            else
            {
                this.currentItem = null;
            }
        }

        #endregion

        #region Event Handlers

        private void ComboBox_HandleCreated (object sender, EventArgs e)
        {
            // Only DropDown style gets an edit window; other styles have no image margin, prompt
            // or image hit-testing.
            if (this.DropDownStyle == ComboBoxStyle.DropDown)
            {
                this.editWindow = new ComboEditWindow(this);
                this.editWindow.PromptText = this.promptText ?? string.Empty;
            }
        }

        private void ComboBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Index -1 comes with an empty selection and has nothing to draw.
            if (e.Index == -1)
                return;
                        
            // The cast requires every entry in Items to be an IconComboItem.
            IconComboItem item = (IconComboItem) this.Items[e.Index];
            e.DrawBackground();
            e.DrawFocusRectangle();

            // E.g. Indent 2 with the 10-pixel indent width shifts the image 20 pixels right.
            int indent = indentWidth * item.Indent;    //The indented width for item in the combo box
            int totalWidth = 0;

            if (item.Image != null)
            {
                // Centres the image vertically: a 20-pixel row and 16-pixel image give a 2-pixel
                // top offset.
                int imageHeight = (e.Bounds.Height - item.Image.Height) / 2;
                Point pImage = new Point(e.Bounds.Left + indent + 2, e.Bounds.Top + imageHeight);
                e.Graphics.DrawImage(item.Image, pImage.X, pImage.Y);
                // totalWidth becomes the absolute x just right of the image, including
                // bounds.Left, indent and the 2-pixel gap; without an image it stays 0, so the
                // text starts at x 0.
                totalWidth += pImage.X + item.Image.Width;
            }

            Size textSize = e.Graphics.MeasureString(item.Text, this.Font).ToSize();
            // The text is centred vertically the same way, using its measured height.
            int textHeight = (e.Bounds.Height - textSize.Height) / 2;
            Point pText = new Point(totalWidth, e.Bounds.Top + textHeight);

            e.Graphics.DrawString(item.Text, e.Font, new SolidBrush(e.ForeColor), pText);   //Only left right centering supported now
        }

        private void ComboBox_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.editWindow != null && this.CurrentItem != null)
            {
                // Shows a hand cursor over the image margin, and puts back the default only when
                // the hand was showing.
                if (editWindow.ImageBounds.Contains(e.Location))
                {
                    Cursor.Current = Cursors.Hand;
                }
                else
                {
                    if (Cursor.Current == Cursors.Hand)
                    {
                        Cursor.Current = Cursors.Default;
                    }
                }
            }
        }

        private void ComboBox_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.editWindow != null && this.CurrentItem != null)
            {
                if (editWindow.ImageBounds.Contains(e.Location))
                {
                    Cursor.Current = Cursors.Hand;
                }
            }
        }

        private void ComboBox_MouseClick(object sender, MouseEventArgs e)
        {
            if(this.editWindow != null)
            {
                // Clicking in the image margin selects the whole text; this does not check
                // CurrentItem, so the 3-pixel default margin also counts.
                if (editWindow.ImageBounds.Contains(e.Location))
                {
                    this.SelectAll();
                }
            }
        }
        
        /// <summary>
        /// Sizes the drop-down to its widest item: text width plus image width plus indent, plus a
        /// scroll bar width when there are more items than MaxDropDownItems. E.g. text 80 + image
        /// 16 + indent 20 = 116, so a 100-pixel control gets a 116-pixel list; it is never narrower
        /// than the control.
        /// </summary>
        private void ComboBox_DropDown(object sender, EventArgs e)
        {
            //Determine the minimum size of the drop down automatically

            int maxWidth = 0;

            Graphics g = this.CreateGraphics();
            int itemWidth;
            foreach (IconComboItem item in this.Items)
            {
                // Every item needs a non-null Image here, since its width is read directly.
                itemWidth = g.MeasureString(item.Text, this.Font).ToSize().Width
                    + item.Image.Width
                    + indentWidth * item.Indent
                    + ((this.Items.Count > this.MaxDropDownItems) ? SystemInformation.VerticalScrollBarWidth : 0);

                if (itemWidth > maxWidth)
                    maxWidth = itemWidth;
            }

            if (maxWidth > this.Width)
            {
                this.DropDownWidth = maxWidth;
            }
            else
            {
                this.DropDownWidth = this.Width;
            }
        }
        #endregion

        #region Members
        /// <summary>
        /// The item whose image the edit window paints; set by selection changes, the SelectedIndex
        /// setter and the CurrentItem setter.
        /// </summary>
        private IconComboItem currentItem;
        private ComboEditWindow editWindow;
        /// <summary>
        /// Holds the prompt until the edit window exists; ComboBox_HandleCreated copies it across.
        /// </summary>
        private string promptText = "";
        private int indentWidth = 10;    //Pixels that correspond to a single indent increment
        #endregion

        #region Public interface

        /// <summary>
        /// Hidden from the designer property grid; a value set here is drawn the next time the edit
        /// window handles a message that triggers DrawImage.
        /// </summary>
        [Browsable(false)]
        public IconComboItem CurrentItem
        {
            get { return currentItem; }
            set { currentItem = value; }
        }

        #endregion
    }
    
}
