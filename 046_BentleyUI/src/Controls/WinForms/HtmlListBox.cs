/*
 * Draws each list box item from a small HTML-like markup string and turns anchors that have an id
 * into clickable regions. OnDrawItem passes the item's text, minus an optional "n;" indent prefix,
 * to Render. Render walks the markup with an XmlTextReader and keeps a stack of StackItem
 * formatting states: start tags push a modified copy of the top state, end tags pop it, and text
 * and images are drawn left to right at an advancing x offset. Render stores each anchor's
 * rectangle as a LinkRegion in Regions, keyed by item index. Mouse moves and button-down messages
 * hit-test these regions to show the hand cursor, tooltip and focus rectangle, or to raise
 * LinkClicked and LinkRightClicked. Stored regions hold the item's y position from the last paint,
 * so they are nulled on resize and vertical scroll and rebuilt on the next paint.
 */
using Microsoft.Win32;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Security.Permissions;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml;

namespace Bentley.UI.Controls.WinForms
{
	/// <summary>
	/// Extends the standard Windows ListBox to display items in HTML format
	/// </summary>
	[ToolboxBitmap(typeof(HtmlListBox), "HtmlListBox")]
	public class HtmlListBox : System.Windows.Forms.ListBox
	{
		#region Private ///////////////////////////////////////////////////////////

        /// <summary>
        /// Ratio of the screen's horizontal DPI to 96, read once for the type; RenderString
        /// multiplies font sizes by it. For example, a 120 DPI screen gives 1.25.
        /// </summary>
        private static float s_dpiFactor = Graphics.FromHwnd(IntPtr.Zero).DpiX / 96.0f;

		/// <summary>
		/// One clickable link found while rendering an item. Bounds.X is the link's start offset
		/// before horizontal scrolling and Bounds.Y is the item's top when it was painted. The
		/// width runs from the anchor's start tag to its end tag.
		/// </summary>
		private class LinkRegion
		{
			public LinkRegion() 
			{
                mBounds = RectangleF.Empty;
				mId = string.Empty;
				mInfo = string.Empty;
				mToolTip = string.Empty;
				mInnerText = string.Empty;
				mInnerHtml = string.Empty;
			}

			public RectangleF Bounds
			{
				get
				{
					return mBounds;
				}

				set
				{
					mBounds = value;
				}
			}

			public string Id
			{
				get
				{
					return mId;
				}

				set
				{
					mId = value;
				}
			}

			public string Info
			{
				get
				{
					return mInfo;
				}

				set
				{
					mInfo = value;
				}
			}

			public string ToolTip
			{
				get
				{
					return mToolTip;
				}

				set
				{
					mToolTip = value;
				}
			}

			public string InnerText
			{
				get
				{
					return mInnerText;
				}

				set
				{
					mInnerText = value;
				}
			}

			public string InnerHtml
			{
				get
				{
					return mInnerHtml;
				}

				set
				{
					mInnerHtml = value;
				}
			}

			/// <summary>
			/// Copies every field into a new region; HitTest shifts the copy for scrolling so the
			/// stored bounds stay in unscrolled coordinates.
			/// </summary>
			public LinkRegion Clone()
			{
				LinkRegion region = new LinkRegion();
				region.Bounds = new RectangleF(Bounds.X, Bounds.Y, Bounds.Width, Bounds.Height);
				region.Id = Id;
                region.Info = Info;
				region.InnerHtml = InnerHtml;
				region.InnerText = InnerText;
				region.ToolTip = ToolTip;
				return region;
			}

			private RectangleF mBounds;
			private string mId;
            private string mInfo;
            private string mToolTip;
			private string mInnerText;
			private string mInnerHtml;
        }


		/// <summary>
		/// Formatting state for one level of markup nesting. Render keeps a stack of these: each
		/// recognised start tag pushes a modified copy of the top item, the matching end tag pops
		/// it, and text is drawn with a copy of whatever is on top.
		/// </summary>
		private class StackItem
		{
			/// <summary>
			/// Starts with the default brush and no link, image or gradient data, so text drawn
			/// with the root item uses only the given font and color.
			/// </summary>
			public StackItem(Font font, Color color) {
				mBrushType = BrushType.Default;
				mColor = color;
				mEndingColor = Color.Empty;
				mFont = font;
				mId = string.Empty;
                mInfo = string.Empty;
				mSource = string.Empty;
				mStartingColor = Color.Empty;
				mText = string.Empty;
				mToolTip = string.Empty;
			}

			public BrushType BrushType
			{
				get
				{
					return mBrushType;
				}

				set
				{
					mBrushType = value;
				}
			}

			public Color Color
			{
				get
				{
					return mColor;
				}

				set
				{
					mColor = value;
				}
			}

			public Color EndingColor
			{
				get
				{
					return mEndingColor;
				}

				set
				{
					mEndingColor = value;
				}
			}

            public float GradientAngle
			{
				get
				{
					return mGradientAngle;
				}

				set
				{
					mGradientAngle = value;
				}
			}

            public string Id
            {
                get
                {
                    return mId;
                }

                set
                {
                    mId = value;
                }
            }

            public string Info
            {
                get
                {
                    return mInfo;
                }

                set
                {
                    mInfo = value;
                }
            }

			public string ToolTip
            {
                get
                {
                    return mToolTip;
                }

                set
                {
                    mToolTip = value;
                }
            }

			public bool IsImage
			{
				get
				{
					return mIsImage;
				}

				set
				{
					mIsImage = value;
				}
			}

			public bool IsLink
			{
				get
				{
					return mIsLink;
				}

				set
				{
					mIsLink = value;
				}
			}


			public Font Font
			{
				get
				{
					return mFont;
				}

				set
				{
					mFont = value;
				}
			}

			public float Offset
			{
				get
				{
					return mOffset;
				}

				set
				{
					mOffset = value;
				}
			}

			public Color ShadowColor
			{
				get
				{
					return mShadowColor;
				}

				set
				{
					mShadowColor = value;
				}
			}

			public string Source
			{
				get
				{
					return mSource;
				}

				set
				{
					mSource = value;
				}
			}

			public Color StartingColor
			{
				get
				{
					return mStartingColor;
				}

				set
				{
					mStartingColor = value;
				}
			}

			public string Text
			{
				get
				{
					return mText;
				}

				set
				{
					mText = value;
				}
			}

			/// <summary>
			/// MemberwiseClone copies every field, so the font, colors and link data carry over to
			/// nested elements, with Font shared as the same object reference. Source is cleared so
			/// an image path never passes to items cloned from an image item.
			/// </summary>
			public StackItem Clone()
			{
				StackItem newStackItem = (StackItem)MemberwiseClone();
				newStackItem.Source = string.Empty;
				return newStackItem;
			}

			private BrushType mBrushType;
			private Color mColor;
			private Color mEndingColor;
			private Font mFont;
            private float mGradientAngle;
            private string mId;
            private string mInfo;
            private string mToolTip;
			private bool mIsLink;
			private bool mIsImage;
			private float mOffset;
			private Color mShadowColor;
			private string mSource;
			private Color mStartingColor;
			private string mText;
		}
		#endregion
	
		/// <summary>
		/// Joined directly in front of an img src that does not start with '#'. This is plain
		/// string concatenation, not a path join, so the value needs its own trailing separator.
		/// </summary>
		private string mBaseHref = string.Empty;
		/// <summary>
		/// Maps each item index to the LinkRegion array from that item's last paint. Entries are
		/// set to null, not removed, when the layout changes.
		/// </summary>
		private System.Collections.Hashtable mRegions = new System.Collections.Hashtable();
		private Color mLinkColor = Color.Blue;
		private Color mHighlightColor = SystemColors.Highlight;
		/// <summary>
		/// Created on the first OnDrawItem and afterwards only recolored, so one brush serves every
		/// item; Dispose releases it.
		/// </summary>
		private SolidBrush mForeColorBrush;
		private System.Windows.Forms.ToolTip mToolTip = new ToolTip();
		/// <summary>
		/// The link under the mouse, held as the scroll-shifted copy returned by HitTest. Render
		/// compares its Id to decide where to draw the focus rectangle.
		/// </summary>
		private LinkRegion mCurrentLinkRegion;
		/// <summary>
		/// Pixels per indent level. Render starts an item at 6 + level * Indent, so level 2 with
		/// the default 6 starts at 18.
		/// </summary>
		private int mIndent = 6;
		/// <summary>
		/// Maps each item index to the x offset where that item's rendering ended. Render stores it
		/// as a float and ItemWidth reads it back.
		/// </summary>
		private System.Collections.Hashtable mItemWidths = new System.Collections.Hashtable();
		private NameTable mHtmlNameTable;
		private ImageList mImageList;
		private TextRenderingHint mTextRenderingHint;

		/// <summary>
		/// Window messages and scroll-info masks used by WndProc and GetScrollPosition; SIF_ALL is
		/// the mask passed when reading the scroll position.
		/// </summary>
		const int WM_LBUTTONDOWN = 0x0201;
        const int WM_RBUTTONDOWN = 0x0204;
        const int WM_VSCROLL = 0x0115;
        const int SIF_TRACKPOS = 16;
        const int SIF_RANGE = 1;
        const int SIF_POS = 0x00000004;
        const int SIF_PAGE = 0x00000002;
        const int SIF_ALL = 23;


		/// <summary>
		/// Initializes a new instance of HtmlListBox
		/// </summary>
		public HtmlListBox() : base()
		{
			// Variable owner draw makes the base list box raise MeasureItem and DrawItem, which is
			// how every item gets painted by Render instead of as plain text.
			DrawMode = DrawMode.OwnerDrawVariable;
		}
		
		[Category("HtmlListBox"), Description("The base path for images."), DefaultValue(""), Editor(typeof(FolderNameEditor), typeof(UITypeEditor))]
		public string BaseHref
		{
			get
			{
				return mBaseHref;
			}

			set
			{
				mBaseHref = value;
			}
		}

		/// <summary>
		/// Multiplier for the per-item level returned by ItemIndent.
		/// </summary>
		public int Indent
		{
			get
			{
				return mIndent;
			}

			set
			{
				mIndent = value;
			}
		}

		/// <summary>
		/// Gets the SolidBrush used to paint the forecolor of this HtmlListBox
		/// </summary>
		protected SolidBrush ForeColorBrush
		{
			get
			{
				return mForeColorBrush;
			}

			set
			{
				mForeColorBrush = value;
			}
		}

		private Hashtable Regions
		{
			get
			{
				return mRegions;
			}
		}

		/// <summary>
		/// Created once on first use and shared by every XmlTextReader built in Render and Replace,
		/// pre-loaded with the tag and attribute names the markup uses.
		/// </summary>
		private NameTable HtmlNameTable
		{
			get
			{
				if(mHtmlNameTable == null)
				{
					mHtmlNameTable = new NameTable();
					mHtmlNameTable.Add("a");
					mHtmlNameTable.Add("b");
					mHtmlNameTable.Add("brush");
					mHtmlNameTable.Add("color");
					mHtmlNameTable.Add("face");
					mHtmlNameTable.Add("font");
					mHtmlNameTable.Add("html");
					mHtmlNameTable.Add("id");
					mHtmlNameTable.Add("img");
					mHtmlNameTable.Add("info");
					mHtmlNameTable.Add("src");
				}
				return mHtmlNameTable;
			}
		}

		[Category("HtmlListBox"), Description("The ImageList to use when displaying images in the control.")]
		public ImageList ImageList
		{
			// Creates an empty list on first read, so RenderImage can index Images without a null
			// check. With an empty list an "#n" source raises an out-of-range error, which
			// RenderImage catches as an ArgumentException and draws nothing.
			get
			{
				if(mImageList == null)
					mImageList = new ImageList();
				return mImageList;
			}

			set
			{
				mImageList = value;
			}
		}

		/// <summary>
		/// Gets or sets the items for this HtmlListBox
		/// </summary>
		new public ObjectCollection Items
		{
			get
			{
				return base.Items;
			}
			
			set
			{
				// The previous selection is restored by index after the contents are replaced. If
				// the new list is shorter, for example index 5 with only 3 items, the base setter
				// throws ArgumentOutOfRangeException and the selection is cleared to -1.
				int initialSelectedIndex = this.SelectedIndex;
				base.Items.Clear();
				foreach(object o in value)
					base.Items.Add(o);
				try
				{
					this.SelectedIndex = initialSelectedIndex;
				}
				catch(ArgumentOutOfRangeException)
				{
					this.SelectedIndex = -1;
				}
			}
		}

		/// <summary>
		/// Gets or sets the background color of selected items in the HtmlListBox
		/// </summary>
		public Color HighlightColor
		{
			// Fills the background of selected items in OnDrawItem.
			get
			{
				return mHighlightColor;
			}
			set
			{
				mHighlightColor = value;
			}
		}

		/// <summary>
		/// Gets or sets the default color of text marking links
		/// </summary>
		[Category("HtmlListBox"), Description("The default color of text marking links."), DefaultValue(typeof(Color), "Blue")]
		public Color LinkColor
		{
			// Applied by RenderElementAnchor when an anchor has an id attribute.
			get
			{
				return mLinkColor;
			}
			set
			{
				mLinkColor = value;
			}
		}

		/// <summary>
		/// Gets or sets the index specifying the currently selected item.
		/// </summary>
		[Category("HtmlListBox"), Description("Gets or sets the index specifying the currently selected item."), Browsable(true), EditorBrowsableAttribute(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), DefaultValue(-1)]
		override public int SelectedIndex
		{
			get
			{
				return base.SelectedIndex;
			}

			set
			{
				base.SelectedIndex = value;
			}
		}

		/// <summary>
		/// Gets or sets the quality of text rendering.
		/// </summary>
		[Category("HtmlListBox"), Description("Specifies the quality of text rendering."), DefaultValue(typeof(TextRenderingHint), "SystemDefault")]
		public TextRenderingHint TextRenderingHint
		{
			// Assigned to the item's Graphics by RenderString before each text run.
			get
			{
				return mTextRenderingHint;
			}

			set
			{
				mTextRenderingHint = value;
			}
		}

		/// <summary>
		/// Returns the text(not formatted) for the item at the specified index
		/// </summary>
		public string ItemText(int index)
		{
			// An item such as "2;<b>Name</b>" returns "<b>Name</b>". With "a;b" the part before
			// the semicolon is not an integer, so the whole string is returned.
			string itemText = Items[index].ToString();

			int indexIndent = itemText.IndexOf(";");
			if(HasIndentPrefix(itemText, indexIndent))
				itemText = itemText.Substring(indexIndent+1);
			
			return itemText;
		}

		public int ItemIndent(int index)
		{
			string itemText = Items[index].ToString();

			// The part before the first semicolon is converted with Convert.ToInt32 when it is
			// an integer. Items without such a prefix have indent 0.
			int indexIndent = itemText.IndexOf(";");
			if(HasIndentPrefix(itemText, indexIndent))
			{
				itemText = itemText.Substring(0, indexIndent);
				// For "2;<b>Name</b>" this returns 2.
				return Convert.ToInt32(itemText);
			}

			return 0;			
		}

		/// <summary>
		/// True only when a semicolon exists and everything before the first one parses as an int,
		/// so "12;x" qualifies but ";x" and "1a;x" do not.
		/// </summary>
		private static bool HasIndentPrefix(string itemText, int indexIndent)
		{
			int level;
			return indexIndent >= 0 && int.TryParse(itemText.Substring(0, indexIndent), out level);
		}

		/// <summary>
		/// Gets the real width of the item at the specified index
		/// </summary>
		private int ItemWidth(int index)
		{
			// Prefers the end offset Render stored on the last paint, which includes indent,
			// formatting and images; Convert.ToInt32 rounds that float. Falls back to measuring
			// the raw item string.
			if(mItemWidths.Contains(index))
				return Convert.ToInt32(mItemWidths[index], CultureInfo.CurrentCulture);
			return ItemWidthFromText(index);
		}

		/// <summary>
		/// Measures the item string, tags included, in a bold copy of the control font inside a
		/// 1000 by 1000 box with no wrapping, and returns the width of the single measured range.
		/// </summary>
		private int ItemWidthFromText(int index)
		{
			using (var g = CreateGraphics()) {
				string itemText = ItemText(index);
				StringFormat format = StringFormat.GenericTypographic;
				format.FormatFlags = StringFormatFlags.MeasureTrailingSpaces;
				format.FormatFlags |= StringFormatFlags.NoWrap;
				format.Trimming = StringTrimming.None;
				format.SetMeasurableCharacterRanges(new CharacterRange[] { new CharacterRange(0, itemText.Length) });
				var regions = g.MeasureCharacterRanges(itemText, new Font(Font, Font.Style | FontStyle.Bold), new Rectangle(0, 0, 1000, 1000), format);
				RectangleF rectangle = regions[0].GetBounds(g);
				return Convert.ToInt32(rectangle.Width);
			}
		}

		/// <summary>
		/// Release all resources used by this HtmlListBox
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The foreground brush is owned by this control, so it is released here before the
			// base list box is disposed.
			if(ForeColorBrush != null)
				ForeColorBrush.Dispose();
			
			base.Dispose(disposing);
		}

		/// <summary>
		/// Overrides ListBox.OnMeasureIem
		/// </summary>
		protected override void OnMeasureItem(MeasureItemEventArgs e)
		{
			base.OnMeasureItem(e);
			// Every item gets the same height, two pixels taller than the control font;
			// RenderString scales its fonts from ItemHeight to fit this.
			e.ItemHeight = Font.Height + 2;
		}

		/// <summary>
		/// Overrides ListBox.OnDrawItem
		/// </summary>
		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			// Returns early for the -1 index and for indexes past the end of the list.
			if(e.Index < 0 || e.Index >= Items.Count)
				return;

			// Setup the brush for the foreground
			if(ForeColorBrush == null)
				ForeColorBrush = new SolidBrush(e.ForeColor);
			else
				ForeColorBrush.Color = e.ForeColor;

			// Setup the background brush
			Brush backBrush;
			// Selected items use HighlightColor rather than the system selection color passed in
			// the event arguments.
			if((e.State & DrawItemState.Selected) == DrawItemState.Selected)
				backBrush = new SolidBrush(mHighlightColor);
			else
				backBrush = new SolidBrush(BackColor);

			// Paint the background
			e.Graphics.FillRectangle(backBrush, e.Bounds);

			// Index seems to be receiving (-1) when performing editing.
			// Render and get the bounding rectangles
			if (e.Index >= 0) {
                LinkRegion[] regionsInItem;
                // Render draws over the background just filled. The regions it returns replace any
                // earlier ones for this index, which keeps HitTest in step with what was last
                // painted.
                Render(e, ItemText(e.Index), ItemIndent(e.Index), out regionsInItem);
                if (regionsInItem != null)
                {
                    // Store the linked regions
                    Regions[e.Index] = regionsInItem;
                }
			}
		}

		protected void OnLinkClicked(LinkClickedEventArgs e)
		{
			if(LinkClicked != null)
				LinkClicked(this, e);
		}

		protected void OnLinkRightClicked(LinkClickedEventArgs eventArgs)
		{
			if(LinkRightClicked != null)
				LinkRightClicked(this, eventArgs);
		}

		/// <summary>
		/// Overrides ListBox.OnMouseLeave
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			// The hand cursor and focus rectangle belong to a link under the pointer, so both are
			// reset when the pointer leaves.
			Cursor.Current = Cursors.Default;
			
			if(mCurrentLinkRegion != null)
				SetFocusRegion(null);

			base.OnMouseLeave (e);
		}

		/// <summary>
		/// Overrides ListBox.OnMouseDown
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Link clicks are handled in WndProc before this point, so this override only passes
			// the event on.
			base.OnMouseDown (e);
		}

		/// <summary>
		/// Overrides ListBox.OnMouseMove
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			// The cursor is reset first and switched to a hand only when HitTest finds a link
			// under the pointer.
			Cursor.Current = Cursors.Default;
			LinkRegion region = HitTest(e.X, e.Y);
			if(region != null)
			{
				Cursor.Current = Cursors.Hand;
				// The tooltip text is set again only when none is shown, no link is current, or
				// the pointer has moved onto a link with another Id, so moving within one link
				// does not reassign it.
				if(mToolTip.GetToolTip(this) == String.Empty || mCurrentLinkRegion == null || mCurrentLinkRegion.Id != region.Id)
					mToolTip.SetToolTip(this, region.ToolTip);
				// Moves the focus rectangle to this link; SetFocusRegion does nothing when the Id
				// is unchanged.
				SetFocusRegion(region);
			}
			else
				mToolTip.SetToolTip(this, null);

			base.OnMouseMove(e);
		}

		/// <summary>
		/// Overrides ListBox.OnLeave
		/// </summary>
		protected override void OnLeave(EventArgs e)
		{
			// Clears the tooltip when focus leaves the control, so no link tip stays attached.
			mToolTip.SetToolTip(this, null);
			base.OnLeave (e);
		}

		/// <summary>
		/// Overrides ListBox.OnResize
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			// Stored link bounds hold positions from the last paint, so they are dropped on
			// resize. HitTest skips null entries until OnDrawItem fills them again.
			for(var i = 0; i < Regions.Count; i++)
				Regions[i] = null;
		}


		/// <summary>
		/// Overrides ListBox.WndProc
		/// </summary>
		[SecurityPermissionAttribute(SecurityAction.LinkDemand, UnmanagedCode = true)]
		protected override void WndProc(ref Message m)
		{
			// Left and right button presses are checked against link regions before the base list
			// box sees them.
			if(m.Msg == WM_LBUTTONDOWN || m.Msg == WM_RBUTTONDOWN)
			{
				// The point comes from the current cursor position converted to client
				// coordinates, not from the message parameters.
				Point point = PointToClient(new Point(MousePosition.X, MousePosition.Y));
				LinkRegion region = HitTest(point.X, point.Y);

				// A hit raises the matching event and returns without calling the base WndProc, so
				// clicking a link never changes the selection. When no link is hit and the pointer
				// is over item zero, the message is also dropped, so the base list box never
				// receives a click on the first item.
				if(region != null)
				{
					LinkClickedEventArgs eventArgs = new LinkClickedEventArgs(region.Id, region.Info, region.ToolTip, region.InnerText, region.InnerHtml, point.X, point.Y);
					if(m.Msg == WM_LBUTTONDOWN)
						OnLinkClicked(eventArgs);
					else
						OnLinkRightClicked(eventArgs);
					return; // Occurs when a hyperlink is clicked
				}
				else if(Items.Count > 0 && IndexFromPoint(point) == 0)
					return; // Disables deselecting item zero
			}

			// Vertical scrolling moves items to new y positions, so all stored link regions are
			// dropped and the control is repainted, which rebuilds them through OnDrawItem.
			if(m.Msg == WM_VSCROLL)
			{
				// Destroy all rendered items so that they can be repainted again
				for(var i = 0; i < Regions.Count; i++)
					Regions[i] = null;
				Invalidate();
			}

			base.WndProc (ref m);
		}

		/// <summary>
		/// Recalculates the horizontal extent of all items
		/// </summary>
		public void ResetHorizontalScrollBar()
		{
			// Old widths are cleared so that ItemWidth reflects this pass only.
			mItemWidths.Clear();

			int totalWidth = 0;

			Graphics g = CreateGraphics();
			for(var index = 0; index < Items.Count; index++)
			{
				// Each item is painted through OnDrawItem into the control's own Graphics,
				// unselected and with a width taken from its measured text. The effect that
				// matters is that Render stores the item's end offset in mItemWidths.
				Rectangle rect = GetItemRectangle(index);
				DrawItemEventArgs die = new DrawItemEventArgs(
					g,
					Font,
					new Rectangle(rect.X, rect.Y, ItemWidthFromText(index), rect.Height),
					index,
					DrawItemState.Default);

				OnDrawItem(die);
				
				// Keeps the largest end offset. For example, items ending at 120, 310 and 95 give
				// a horizontal extent of 310.
				int width = ItemWidth(index);
				if(totalWidth < width)
					totalWidth = width;
			}

			HorizontalExtent = totalWidth;
		}

		/// <summary>
		/// Accepts "#RRGGBB" hex or a known color name; "#FF8000" gives red 255, green 128 and blue
		/// 0. A hex string shorter than seven characters throws ArgumentOutOfRangeException in
		/// Substring, and a non-hex digit throws FormatException. Both fall back to ForeColor, as
		/// does a name that is not a known color.
		/// </summary>
		private Color ParseColor(string color)
		{
			Color c;
			if(color[0] == '#')
			{
				try
				{
					c = Color.FromArgb(
						int.Parse(color.Substring(1, 2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture),
						int.Parse(color.Substring(3, 2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture),
						int.Parse(color.Substring(5, 2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture));
				}
				catch(ArgumentOutOfRangeException)
				{
					// Could not find a match, use default
					c = ForeColor;
				}
				catch(FormatException)
				{
					c = ForeColor;
				}
			}
			else
			{
				c = Color.FromName(color);
				if(c.IsKnownColor == false)
				{
					c = ForeColor;
				}
			}
			return c;
		}
		
		/// <summary>
		/// Compares the tag name, ignoring case, against the TagAttribute on each ElementType field
		/// through reflection; a name with no matching attribute yields ElementType.Other. The loop
		/// does not stop at a match, so if several fields carried the same tag the last in enum
		/// order would be returned.
		/// </summary>
		private static ElementType ParseElement(string name)
		{
			ElementType elementType = ElementType.Other;
			ElementType[] values = (ElementType[])ElementType.GetValues(typeof(ElementType));

			for(int i=0; i<values.Length; i++)
			{
				FieldInfo fi = values[i].GetType().GetField(values[i].ToString());
				TagAttribute[] att = (TagAttribute[])fi.GetCustomAttributes(typeof(TagAttribute), false);
				if(att.Length > 0 && (string.Compare(att[0].Tag, name, true, CultureInfo.InvariantCulture) == 0))
					elementType = values[i];
			}
			return elementType;
		}

		/// <summary>
		/// Draws the HtmlListBox
		/// </summary>
		private void Render(DrawItemEventArgs die, string html, int indent, out LinkRegion[] returnLinkRegions)
		{
			// innerHtml collects the markup inside the current anchor through xmlWriter and is
			// emptied after each anchor closes, so every link gets only its own inner markup.
			StringBuilder innerHtml = new StringBuilder(html.Length);
			LinkRegion linkRegion = null;
			ArrayList linkedRegions = new ArrayList();
			// Drawing starts 6 pixels in, plus the item's indent level times Indent.
			float offsetX = 6 + indent * Indent;
			Stack stack = new Stack();
			// The root state uses the control's Font and ForeColor and stays at the bottom of the
			// stack for the whole item.
			StackItem stackItem = new StackItem(Font, ForeColor);
			XmlTextReader xmlReader = null;
			XmlTextWriter xmlWriter = null;
			returnLinkRegions = null;

			stack.Push(stackItem);
			try
			{
				// Add some dummy root tags to the start and end of the data we want to parse
				xmlReader = new XmlTextReader(new StringReader("<html>" + html + "</html>"), HtmlNameTable);
				// Whitespace handling is set to All so that spaces between tags come back as nodes
				// and are drawn, keeping the gaps between differently formatted words.
				xmlReader.WhitespaceHandling = WhitespaceHandling.All;
				xmlWriter = new XmlTextWriter(new StringWriter(innerHtml, CultureInfo.InvariantCulture));

				// Read in all HTML tags
				while(xmlReader.Read())
				{
					switch(xmlReader.NodeType)
					{
						case XmlNodeType.Element:
							// Render XML
							ElementType element = RenderElement(xmlReader, xmlWriter, stack);
							switch(element)
							{
								// The anchor's state was just pushed by RenderElementAnchor, so
								// Peek gives its Id, Info and tip. The region starts at the
								// current offset with zero width until the end tag arrives.
								case ElementType.Anchor:
									linkRegion = new LinkRegion();
									linkRegion.Id = ((StackItem)stack.Peek()).Id;
									linkRegion.Info = ((StackItem)stack.Peek()).Info;
									linkRegion.ToolTip = ((StackItem)stack.Peek()).ToolTip;
									linkRegion.Bounds = new RectangleF(offsetX, die.Bounds.Y, 0, die.Bounds.Height);
									linkRegion.InnerText = string.Empty;
									linkRegion.InnerHtml = string.Empty;
									break;

								// RenderElementImage pushes an item only when the tag has a text
								// src attribute, so IsImage on top means there is a picture to
								// draw. It is popped at once because RenderEndElement does not pop
								// for images.
								case ElementType.Image:
									if(((StackItem)stack.Peek()).IsImage)
									{
										offsetX += RenderImage((StackItem)stack.Peek(), die, offsetX);
										stack.Pop();
									}
									break;
							}
							break;

						case XmlNodeType.Text:
						case XmlNodeType.Whitespace:
							// Text is drawn with a copy of the top state, so setting Text leaves
							// the stack unchanged. Inside a link the text is also appended to the
							// region's InnerText and written, escaped, into the inner markup.
							stackItem = ((StackItem)stack.Peek()).Clone();
							stackItem.Text = xmlReader.Value;
							if(stackItem.IsLink)
							{
								linkRegion.InnerText += xmlReader.Value;
								xmlWriter.WriteString(xmlReader.Value);
							}
							offsetX += RenderString(stackItem, die, offsetX);
							break;

						case XmlNodeType.EndElement:
							// RenderEndElement pops the state first; only an anchor end tag
							// completes the pending region.
							if(RenderEndElement(xmlReader, xmlWriter, stack) == ElementType.Anchor)
							{
								linkRegion.InnerHtml = innerHtml.ToString();
								innerHtml.Length = 0;
								// The width is the distance travelled since the anchor start. For
								// example, a link starting at 40 whose text ends at 95 gets width
								// 55.
								linkRegion.Bounds = new RectangleF(linkRegion.Bounds.X, linkRegion.Bounds.Y, offsetX - linkRegion.Bounds.X, linkRegion.Bounds.Height);
								linkedRegions.Add(linkRegion);
								// When the hovered link has this Id, its focus rectangle is drawn
								// during this paint; SetFocusRegion triggers the paint by
								// invalidating that area.
								if(mCurrentLinkRegion != null && linkRegion.Id == mCurrentLinkRegion.Id)
								{
									RectangleF rectangleF = GetFocusRegion(linkRegion.Bounds);
									Rectangle rectangle = new Rectangle(
										Convert.ToInt32(rectangleF.X),
										Convert.ToInt32(rectangleF.Y),
										Convert.ToInt32(rectangleF.Width),
										Convert.ToInt32(rectangleF.Height));
									ControlPaint.DrawFocusRectangle(die.Graphics, rectangle);
								}
							}
							break;

						case XmlNodeType.Attribute:
						case XmlNodeType.SignificantWhitespace:
							break;

						default:
							break;
					}
				}
			}
			catch(XmlException)
			{
			}
			finally
			{
				// The reader is closed whether parsing finished or stopped at malformed markup. In
				// both cases the links completed so far are returned below.
				xmlReader.Close();
			}

			// Links are published only after parsing ends. The final offset is stored as the
			// item's width for ResetHorizontalScrollBar.
			returnLinkRegions = (LinkRegion[])linkedRegions.ToArray(typeof(LinkRegion));
			mItemWidths[die.Index] = offsetX;
		}

		/// <summary>
		/// Renders the specified XML start element
		/// </summary>
		private ElementType RenderElement(XmlTextReader xmlReader, XmlTextWriter xmlWriter, Stack stack)
		{
			// Read before any attributes are visited, because once the reader moves onto an
			// attribute IsEmptyElement reports false.
			bool isEmptyElement = xmlReader.IsEmptyElement;
			bool handledByRenderer = false;
			// Each handler edits this copy and pushes it. Elements outside the switch push
			// nothing, and RenderEndElement pops nothing for them.
			StackItem stackItem = ((StackItem)stack.Peek()).Clone();
			ElementType elementType = ParseElement(xmlReader.Name);

			switch(elementType)
			{
				case ElementType.Anchor:
					RenderElementAnchor(xmlReader, stack, stackItem);
					handledByRenderer = true;
					break;

				// Bold, italic, strikeout and underline add their style to the inherited style, so
				// nesting <b><i> gives bold italic text.
				case ElementType.Bold:
					stackItem.Font = new Font(stackItem.Font, stackItem.Font.Style | FontStyle.Bold);
					stack.Push(stackItem);
					break;

				case ElementType.Brush:
					RenderElementBrush(xmlReader, stack, stackItem);
					handledByRenderer = true;
					break;

				case ElementType.Font:
					RenderElementFont(xmlReader, xmlWriter, stack, stackItem);
					handledByRenderer = true;
					break;

				case ElementType.Image:
					RenderElementImage(xmlReader, xmlWriter, stack, stackItem);
					handledByRenderer = true;
					break;

				case ElementType.Italic:
					stackItem.Font = new Font(stackItem.Font, stackItem.Font.Style | FontStyle.Italic);
					stack.Push(stackItem);
					break;

				case ElementType.Strikeout:
					stackItem.Font = new Font(stackItem.Font, stackItem.Font.Style | FontStyle.Strikeout);
					stack.Push(stackItem);
					break;

				case ElementType.Underline:
					stackItem.Font = new Font(stackItem.Font, stackItem.Font.Style | FontStyle.Underline);
					stack.Push(stackItem);
					break;
			}

			// Inside a link, tags that have no handler of their own (bold, italic and the like, or
			// unknown tags) are copied with their attributes into the inner markup, so InnerHtml
			// reproduces the nested formatting.
			if(stackItem.IsLink && !handledByRenderer)
			{
				xmlWriter.WriteStartElement(xmlReader.Name);
				if(xmlReader.HasAttributes && xmlReader.MoveToFirstAttribute())
				{
					do
					{
						xmlWriter.WriteAttributeString(xmlReader.Name, xmlReader.Value);
					} while(xmlReader.MoveToNextAttribute());
				}
			}

			if(stackItem.IsLink)
			{
				if(isEmptyElement)
				{
					// Write end element, otherwise element wouldn't close properly when writing out our custom HTML string
					xmlWriter.WriteEndElement();
				}
			}
			return elementType;
		}

		/// <summary>
		/// An anchor becomes a link only when it has an id attribute with a text value, which also
		/// switches the state to LinkColor and adds underline. tip and info are copied as given,
		/// attribute names match ignoring case, and other attributes are ignored. The state is
		/// pushed even without an id, so the end tag still has an item to pop.
		/// </summary>
		private void RenderElementAnchor(XmlTextReader xmlReader, Stack stack, StackItem stackItem)
		{
			// A link inside another link throws ArgumentException with a message from the class
			// resources. Render catches only XmlException, so this exception reaches the caller.
			if(((StackItem)stack.Peek()).IsLink)
			{
				ResourceManager resourceManager = new ResourceManager(typeof(HtmlListBox));
				throw(new ArgumentException(resourceManager.GetString("NestedAnchorError")));
			}

			if(xmlReader.HasAttributes && xmlReader.MoveToFirstAttribute())
			{
				do
				{
					switch(xmlReader.Name.ToLower(CultureInfo.InvariantCulture))
					{
						case "tip":
							if(xmlReader.ReadAttributeValue() && xmlReader.NodeType == XmlNodeType.Text)
								stackItem.ToolTip = xmlReader.Value;
							break;

						case "id":
							if(xmlReader.ReadAttributeValue() && xmlReader.NodeType == XmlNodeType.Text)
							{
								stackItem.Color = LinkColor;
								stackItem.Font = new Font(stackItem.Font, stackItem.Font.Style | FontStyle.Underline);
								stackItem.Id = xmlReader.Value;
								stackItem.IsLink = true;
							}
							break;

						case "info":
							if(xmlReader.ReadAttributeValue() && xmlReader.NodeType == XmlNodeType.Text)
								stackItem.Info = xmlReader.Value;
							break;
					}
				} while(xmlReader.MoveToNextAttribute());
			}
			stack.Push(stackItem);
		}

		/// <summary>
		/// Reads the gradient and shadow settings for the text inside the element. type is parsed
		/// case-insensitively into BrushType, colors go through ParseColor, and a gradientangle
		/// that is not a number becomes 0. Unlisted attributes are ignored, and the state is pushed
		/// in every case.
		/// </summary>
		private void RenderElementBrush(XmlTextReader xmlReader, Stack stack, StackItem stackItem)
		{
			if(xmlReader.HasAttributes && xmlReader.MoveToFirstAttribute())
			{
				do
				{
					switch(xmlReader.Name.ToLower(CultureInfo.InvariantCulture))
					{
						case "type":
							if(xmlReader.ReadAttributeValue())
								stackItem.BrushType = (BrushType)Enum.Parse(typeof(BrushType), xmlReader.Value, true);
							break;

						case "shadowcolor":
							if(xmlReader.ReadAttributeValue())
								stackItem.ShadowColor = ParseColor(xmlReader.Value);
							break;

						case "startingcolor":
							if(xmlReader.ReadAttributeValue())
								stackItem.StartingColor = ParseColor(xmlReader.Value);
							break;

						case "endingcolor":
							if(xmlReader.ReadAttributeValue())
								stackItem.EndingColor = ParseColor(xmlReader.Value);
							break;

						case "gradientangle":
							if(xmlReader.ReadAttributeValue())
							{
								try
								{
									stackItem.GradientAngle = float.Parse(xmlReader.Value, CultureInfo.InvariantCulture);
								}
								catch(FormatException)
								{
									stackItem.GradientAngle = 0;
								}
							}
							break;

						case "offset":
							if(xmlReader.ReadAttributeValue())
								stackItem.Offset = float.Parse(xmlReader.Value, CultureInfo.InvariantCulture);
							break;
					}
				} while(xmlReader.MoveToNextAttribute());
			}
			stack.Push(stackItem);
		}

		/// <summary>
		/// face replaces the font family but keeps the size and style, and color goes through
		/// ParseColor. Inside a link the tag and each attribute are also written to the inner
		/// markup before they are interpreted.
		/// </summary>
		private void RenderElementFont(XmlTextReader xmlReader, XmlTextWriter xmlWriter, Stack stack, StackItem stackItem)
		{
			if(stackItem.IsLink)
				xmlWriter.WriteStartElement(xmlReader.Name);
			
			if(xmlReader.HasAttributes && xmlReader.MoveToFirstAttribute())
			{
				do
				{
					if(stackItem.IsLink)
						xmlWriter.WriteAttributeString(xmlReader.Name, xmlReader.Value);
					
					switch(xmlReader.Name.ToLower(CultureInfo.InvariantCulture))
					{
						case "face":
							if(xmlReader.ReadAttributeValue() && xmlReader.NodeType == XmlNodeType.Text)
								stackItem.Font = new Font(xmlReader.Value, stackItem.Font.Size, stackItem.Font.Style);
							break;

						case "color":
							if(xmlReader.ReadAttributeValue() && xmlReader.NodeType == XmlNodeType.Text)
								stackItem.Color = ParseColor(xmlReader.Value);
							break;
					}
				} while(xmlReader.MoveToNextAttribute());
			}
			stack.Push(stackItem);
		}

		/// <summary>
		/// Pushes an image state only for a src attribute with a text value; Render then draws it
		/// and pops it. Without src nothing is pushed and nothing is drawn. Inside a link the tag
		/// and its attributes are copied to the inner markup.
		/// </summary>
		private static void RenderElementImage(XmlTextReader xmlReader, XmlTextWriter xmlWriter, Stack stack, StackItem stackItem)
		{
			if(stackItem.IsLink)
				xmlWriter.WriteStartElement(xmlReader.Name);

			if(xmlReader.HasAttributes && xmlReader.MoveToFirstAttribute())
			{
				do
				{
					if(stackItem.IsLink)
						xmlWriter.WriteAttributeString(xmlReader.Name, xmlReader.Value);
					
					switch(xmlReader.Name.ToLower(CultureInfo.InvariantCulture))
					{
						case "src":
							if(xmlReader.ReadAttributeValue() && xmlReader.NodeType == XmlNodeType.Text)
							{
								stackItem.Source = xmlReader.Value;
								stackItem.IsImage = true;
								stack.Push(stackItem);
							}
							break;
					}
				} while(xmlReader.MoveToNextAttribute());
			}
		}

		/// <summary>
		/// Pops for the same element types whose start handlers always push. If the state now on
		/// top is a link, the end tag is written to the inner markup. Closing the anchor itself
		/// leaves the parent non-link state on top, so the anchor's own tags never appear in
		/// InnerHtml.
		/// </summary>
		private static ElementType RenderEndElement(XmlTextReader xmlReader, XmlTextWriter xmlWriter, Stack stack)
		{
			ElementType elementType = ParseElement(xmlReader.Name);
			switch(ParseElement(xmlReader.Name))
			{
				case ElementType.Anchor:
				case ElementType.Bold:
				case ElementType.Brush:
				case ElementType.Font:
				case ElementType.Italic:
				case ElementType.Strikeout:
				case ElementType.Underline:
					stack.Pop();
					break;
			}

			if(((StackItem)stack.Peek()).IsLink)
				xmlWriter.WriteEndElement();

			return elementType;
		}

		/// <summary>
		/// Inserts an image into the HtmlListBox and returns the width of the inserted image
		/// </summary>
		private float RenderImage(StackItem stackItem, DrawItemEventArgs die, float offsetX)
		{
			Image image = null;
			float width;

			try
			{
				// A source like "#3" selects ImageList.Images[3]; any other source is loaded as a
				// file from BaseHref + Source.
				if(stackItem.Source[0] == '#')
					image = ImageList.Images[int.Parse(stackItem.Source.Remove(0, 1), CultureInfo.InvariantCulture)];
				else
					image = new Bitmap(BaseHref + stackItem.Source);

				// Images taller than the item are scaled to the item height, keeping the aspect
				// ratio, so a 32 by 32 image in a 17 pixel item is drawn 17 wide. Shorter images
				// are drawn at natural size and centred with integer division, so a 16 pixel image
				// in a 17 pixel item sits 0 pixels down.
				if(image.Height > die.Bounds.Height)				
				{
					width = image.Width * ((float)die.Bounds.Height / (float)image.Height);
					die.Graphics.DrawImage(
						image,
						new RectangleF(
							die.Bounds.X + offsetX,
							die.Bounds.Y,
							width,
							die.Bounds.Height));
				}
				else
				{
					die.Graphics.DrawImage(
						image,
						new PointF(
							die.Bounds.X + offsetX,
							die.Bounds.Y + (die.Bounds.Height - image.Height) / 2)
						);
					width = image.Width;
				}
			}
			catch(ArgumentException)
			{
				// An ArgumentException, for example from an image index outside the list or a file
				// that cannot be loaded, draws nothing and adds no width.
				width = 0;
			}
			finally
			{
				if(image != null)
					image.Dispose();
			}
			
			return width;
		}
		/// <summary>
		/// Draws the specified string at a given offset and returns the width of the string
		/// </summary>
		private float RenderString(StackItem stackItem, DrawItemEventArgs die, float offsetX)
		{
			// Create the format for our string
			StringFormat format = StringFormat.GenericTypographic;
			// Typographic format with no wrapping and with trailing spaces measured, so a run of
			// spaces still has width and runs join end to end.
			format.FormatFlags = StringFormatFlags.MeasureTrailingSpaces;
			format.FormatFlags |= StringFormatFlags.NoWrap;
			format.Trimming = StringTrimming.None;

			// Compensate for font size and item height
			float height = die.Graphics.MeasureString(stackItem.Text, new Font(stackItem.Font.Name, die.Font.Size)).Height;
			Font adjustedFont = new Font(
				stackItem.Font.Name,
				die.Font.SizeInPoints * ((ItemHeight + 2) / height) * s_dpiFactor,
				stackItem.Font.Style,
				GraphicsUnit.Point);

			die.Graphics.TextRenderingHint = TextRenderingHint;
			format.SetMeasurableCharacterRanges(new CharacterRange[] { new CharacterRange(0, stackItem.Text.Length) });
			// Measured inside the item bounds, so rect.X already includes the item's left edge.
			Region[] regions = die.Graphics.MeasureCharacterRanges(stackItem.Text, adjustedFont, die.Bounds, format);
			RectangleF rect = regions[0].GetBounds(die.Graphics);

			// Text that starts past the item's width is not drawn. Its width is still returned, so
			// later offsets and the stored item width keep growing.
			if(offsetX+rect.X < die.Bounds.Width)
			{
				// A zero measured width falls back to MeasureString with the unscaled run font.
				if(rect.Width == 0)
					rect = new RectangleF(die.Bounds.Location, die.Graphics.MeasureString(stackItem.Text, stackItem.Font, die.Bounds.Width, format));
				rect.Offset(offsetX, 0);

				// Paint the string
				Brush brush;
				switch(stackItem.BrushType)
				{
					// The gradient spans the text rectangle from StartingColor to EndingColor at
					// GradientAngle degrees.
					case BrushType.LinearGradient:
						brush = new LinearGradientBrush(rect, stackItem.StartingColor, stackItem.EndingColor, stackItem.GradientAngle);
						break;

					// The shadow is drawn first, shifted right and down by Offset, so the main
					// text lands on top of it.
					case BrushType.Shadow:
						using (Brush brush2 = new SolidBrush(stackItem.ShadowColor))
                            die.Graphics.DrawString(stackItem.Text, adjustedFont, brush2, (rect.X + stackItem.Offset), (die.Bounds.Y + stackItem.Offset), format);
						brush = new SolidBrush(stackItem.Color);
						break;

					default:
						brush = new SolidBrush(stackItem.Color);
						break;
				}
				die.Graphics.DrawString(stackItem.Text, adjustedFont, brush, rect.X, (float)die.Bounds.Y, format);
				brush.Dispose();
			}
			
			return rect.Width;
		}

		/// <summary>
		/// Rewrites the selected item's markup so that the element whose id attribute equals id
		/// gets s as its content. The text is wrapped in &lt;html&gt; and copied node by node
		/// through an XmlTextWriter. The replacement is written right after the id attribute, and
		/// every later node is skipped until an anchor end tag resets replaced and is written out.
		/// The result goes to Items[SelectedIndex], so an item must be selected.
		/// </summary>
		private void Replace(string id, string s, WriteMethod method)
		{
			bool xmlIsEmpty;
			bool replaced = false;
			var strBuilder = new StringBuilder(Text.Length + s.Length);

			XmlTextReader xmlReader = new XmlTextReader(new StringReader("<html>" + Text + "</html>"), HtmlNameTable);
			XmlTextWriter xmlWriter = new XmlTextWriter(new StringWriter(strBuilder, CultureInfo.InvariantCulture));
			xmlReader.WhitespaceHandling = WhitespaceHandling.All;
			xmlWriter.Formatting = Formatting.None;

			while(xmlReader.Read())
			{
				switch(xmlReader.NodeType)
				{
					case XmlNodeType.Element:
						if(replaced == false)
						{
							if(xmlReader.IsEmptyElement == true)
								xmlIsEmpty = true;
							else
								xmlIsEmpty = false;
							xmlWriter.WriteStartElement(xmlReader.Name);
							if(xmlReader.MoveToFirstAttribute())
							{
								do
								{
									xmlWriter.WriteAttributeString(xmlReader.Name, xmlReader.Value);
									// Attribute names compare ignoring case, but the id value must
									// match exactly.
									if(string.Compare(xmlReader.Name, "id", true, CultureInfo.InvariantCulture) == 0)
									{
										if(xmlReader.Value == id)
										{
											replaced = true;
											if(method == WriteMethod.WriteString)
												xmlWriter.WriteString(s);
											else if(method == WriteMethod.WriteHtml)
												xmlWriter.WriteRaw(s);
										}
									}
								} while(xmlReader.MoveToNextAttribute());
							}

							// Empty elements produce no EndElement node, so they are closed here
							// to keep the writer's open elements balanced.
							if(xmlIsEmpty == true)
								xmlWriter.WriteEndElement();
						}
						break;

					case XmlNodeType.Text:
					case XmlNodeType.Whitespace:
						if(replaced == false)
							xmlWriter.WriteString(xmlReader.Value);
						break;

					case XmlNodeType.EndElement:
						// Any anchor end tag ends the skipped range, so the replacement closes
						// properly only when the element with the id is an anchor.
						if(ParseElement(xmlReader.Name) == ElementType.Anchor)
							replaced = false;
						if(replaced == false)
							xmlWriter.WriteEndElement();
						break;

					case XmlNodeType.Attribute:
					case XmlNodeType.SignificantWhitespace:
						break;

					default:
						break;
				}
			}

			// Close both objects
			xmlReader.Close();
			// Closing the writer flushes it into strBuilder before the wrapper is cut off. The 6
			// and 13 remove "<html>" (6 characters) and "</html>" (7), so "<html><b>x</b></html>",
			// 21 characters, becomes the 8 characters "<b>x</b>".
			xmlWriter.Close();

			// Remove dummy root tags <html></html>
			Items[SelectedIndex] = strBuilder.ToString(6, strBuilder.Length-13); 
		}

		public void ReplaceInnerHtml(string id, string innerHtml)
		{
			// Writes innerHtml raw, so any markup in it becomes part of the item.
			Replace(id, innerHtml, WriteMethod.WriteHtml);
		}

		public void ReplaceInnerText(string id, string innerText)
		{
			// Writes innerText escaped, so any markup characters in it show as plain text.
			Replace(id, innerText, WriteMethod.WriteString);
		}

		/// <summary>
		/// Compares links by Id, not by bounds. When the link changes, the old and new focus areas
		/// are both invalidated, and the repaint lets Render draw the rectangle around links whose
		/// Id matches the new current region and not around the old one. Passing null clears the
		/// focus.
		/// </summary>
		private void SetFocusRegion(LinkRegion region)
		{
			if(region == null || mCurrentLinkRegion == null || region.Id != mCurrentLinkRegion.Id)
			{
				if(mCurrentLinkRegion != null)
					DrawFocusRectangle(mCurrentLinkRegion.Bounds);
				mCurrentLinkRegion = region;
				if(mCurrentLinkRegion != null)
					DrawFocusRectangle(mCurrentLinkRegion.Bounds);
			}
		}

		private void DrawFocusRectangle(RectangleF rect)
		{
			// Only invalidates the area; the rectangle itself is drawn by Render during the
			// resulting paint.
			Invalidate(new Region(GetFocusRegion(rect)));
		}

		/// <summary>
		/// Checks every stored link of every item, after shifting each copy left by the horizontal
		/// scroll position, and returns the first one that contains the point. Entries nulled by
		/// resize or scroll are skipped, and the region returned is the shifted copy.
		/// </summary>
		private LinkRegion HitTest(int x, int y)
		{
			var point = new Point(x, y);
			foreach (LinkRegion[] linkedRegions in Regions.Values)
			{
				if (linkedRegions != null)
				{
					foreach (LinkRegion linkedRegion in linkedRegions)
					{
						var offsetRegion = OffSetLinkRegion(linkedRegion);
						if (offsetRegion.Bounds.Contains(point))
						{
							return offsetRegion;
						}
					}
				}
			}
			return null;
		}

		private LinkRegion OffSetLinkRegion(LinkRegion region)
		{
			// For example, a link stored at x 200 with the view scrolled 50 to the right is tested
			// at x 150.
			int scrollPositionX = GetScrollPosition(Enums.ScrollBarConstants.SB_HORZ);

			LinkRegion newRegion = region.Clone();
			RectangleF rect = newRegion.Bounds;
			rect.Offset(-scrollPositionX, 0);
			newRegion.Bounds = rect;
			return newRegion;
		}

		private int GetScrollPosition(Enums.ScrollBarConstants scrollBar)
		{
			// cbSize must hold the marshaled size of the structure before the call; only nPos is
			// returned.
			Structs.SCROLLINFO scrollInfo = new Structs.SCROLLINFO();
			scrollInfo.fMask = SIF_ALL;
			scrollInfo.cbSize = System.Runtime.InteropServices.Marshal.SizeOf(scrollInfo);
			User32.GetScrollInfo(this.Handle, (int)scrollBar, ref scrollInfo);
			return scrollInfo.nPos;
		}

		private RectangleF GetFocusRegion(RectangleF rect)
		{
			// Widens the link rectangle one pixel to the left and two to the right and shifts it
			// down one pixel, keeping its height, so (10, 20, 50, 17) becomes (9, 21, 53, 17).
			rect.X -= 1;
			rect.Y += 1;
			rect.Width += 3;
			return rect;
		}

		#region Public Events /////////////////////////////////////////////
		/// <summary>
		/// Occurs when a link has been clicked
		/// </summary>
		[Category("HtmlListBox"), Description("Occurs when a link has been clicked.")]
		public event HtmlListBoxLinkClickedEventHandler LinkClicked;
		public delegate void HtmlListBoxLinkClickedEventHandler(object sender, LinkClickedEventArgs e);
		
		/// <summary>
		/// Occurs when a link has been right clicked
		/// </summary>
		[Category("HtmlListBox"), Description("Occurs when a link has been right clicked.")]
        public event HtmlListBoxLinkClickedEventHandler LinkRightClicked;
		#endregion ////////////////////////////////////////////////////////
	
		/// <summary>
		/// Read-only snapshot of a clicked link, passed to LinkClicked and LinkRightClicked; X and
		/// Y are the click position in client coordinates.
		/// </summary>
		public class LinkClickedEventArgs : EventArgs
		{
			/// <summary>
			/// Form without info; Info is set to an empty string.
			/// </summary>
			public LinkClickedEventArgs(string id, string toolTip, string innerText, string innerHtml, int X, int Y)
			{
				mPoint.X = X;
				mPoint.Y = Y;
				mId = id;
				mToolTip = toolTip;
				mInnerText = innerText;
				mInnerHtml = innerHtml;
				mInfo = string.Empty;
			}

			/// <summary>
			/// WndProc uses this form and passes the region's Info.
			/// </summary>
			public LinkClickedEventArgs(string id, string info, string toolTip, string innerText, string innerHtml, int X, int Y)
			{
				mPoint.X = X;
				mPoint.Y = Y;
				mId = id;
				mToolTip = toolTip;
				mInnerText = innerText;
				mInnerHtml = innerHtml;
                mInfo = info;
			}

			public int X
			{
				get
				{
					return mPoint.X;
				}
			}

			public int Y
			{
				get
				{
					return mPoint.Y;
				}
			}
	
			public string Id
			{
				get
				{
					return mId;
				}
			}

			public string Info
			{
				get
				{
					return mInfo;
				}
			}

			public string ToolTip
			{
				get
				{
					return mToolTip;
				}
			}

			public string InnerText
			{
				get
				{
					return mInnerText;
				}
			}

			public string InnerHtml
			{
				get
				{
					return mInnerHtml;
				}
			}
	
			private readonly string mId;
            private readonly string mInfo;
		    private readonly string mToolTip;
			private readonly string mInnerText;
			private readonly string mInnerHtml;
			private readonly Point mPoint = new Point(0,0);
		}
	}
}
