/*
 * Shows a vertical, scrollable list of items, each with an optional image and a caption, and
 * reports selection and activation through events. Each item owns a child panel placed inside the
 * control's docked inner panel and reports mouse activity back to the control. The control then
 * updates highlight and selection on every item and raises ItemSelect, SelectionCleared or
 * ItemActivate. Shared brushes and border styles live on the control and are pushed to each item
 * when added or when a property changes. Scrolling moves each item panel by one item height plus
 * the gap. A timer repeats the step while a scroll button is held.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Threading;
using System.Collections;

namespace NORLANIA.EC.Controls
{
	/// <summary>
	/// Vertical list of selectable items showing an image and a caption.
	/// </summary>
	public class Toolbox : System.Windows.Forms.UserControl
	{
		// private vars
		private System.Drawing.SolidBrush m_backgroundBrush = new SolidBrush(SystemColors.ControlDark);
		/// <summary>
		/// Items hold references to these brush instances. The colour setters build a new brush and
		/// reassign it to every item rather than changing the colour in place.
		/// </summary>
		private System.Drawing.SolidBrush m_selectionBrush = new SolidBrush(SystemColors.ControlDark);
		private System.Drawing.SolidBrush m_textBrush = new SolidBrush(SystemColors.ControlLightLight);
		private System.Drawing.SolidBrush m_itemHooverBrush = new SolidBrush(SystemColors.Control);
		private System.Windows.Forms.Border3DStyle m_itemHoverBorder = System.Windows.Forms.Border3DStyle.Etched;
		private System.Windows.Forms.Border3DStyle m_itemSelectionBorder = System.Windows.Forms.Border3DStyle.SunkenInner;
		/// <summary>
		/// Margins between the scroll buttons and the inner panel's edges, used only by
		/// LayoutToolbox.
		/// </summary>
		private int m_hMargin = 2;
		private int m_vMargin = 2;
		private int m_scrollButtonWidth = 21;
		private int m_scrollButtonHeight = 21;
		private bool m_allowSelection = true;
		/// <summary>
		/// The first repeat of a held scroll button waits this many milliseconds. Later repeats use
		/// the shorter tick interval set in OnTimerTick.
		/// </summary>
		private int m_scrollDelayInterval = 300;
		private int m_scrollTickInterval = 50;
		private int m_moveTickInterval = 10;
		private InertButton m_scrollUpButton = new InertButton();
		private InertButton m_scrollDownButton = new InertButton();
		/// <summary>
		/// Items in display order. The position of an item in this list is kept equal to its Index
		/// field by AddItem and RenumberItems.
		/// </summary>
		private System.Collections.ArrayList m_items = new System.Collections.ArrayList();
		private System.Windows.Forms.Panel m_panel;
		private System.Windows.Forms.Timer m_timer;
		private System.Windows.Forms.ToolTip m_toolTip;
		private System.Windows.Forms.ImageList m_imageList;
		/// <summary>
		/// Used both as the vertical gap between stacked items and as the extra distance added to
		/// each scroll step beyond one item height.
		/// </summary>
		private int m_vOffset = 2;
		/// <summary>
		/// Left position of every item and half the width removed from it. With 0, items span the
		/// full panel width.
		/// </summary>
		private int m_hOffset = 0;
		/// <summary>
		/// These flags tell OnTimerTick which direction to keep scrolling while a button is held.
		/// EndAllMovements resets both.
		/// </summary>
		private bool m_scrollUpButtonMouseDown = false;
		private bool m_scrollDownButtonMouseDown = false;

		// components
		private System.ComponentModel.IContainer components;

		public Toolbox()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Needs m_panel, so it must run after InitializeComponent has created the panel.
			LayoutToolbox();
		}

		/// <summary> 
    /// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// The container owns the timer and tooltip, because both were created with it in
				// InitializeComponent.
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
		private void InitializeComponent()
		{
      this.components = new System.ComponentModel.Container();
      this.m_panel = new System.Windows.Forms.Panel();
      this.m_timer = new System.Windows.Forms.Timer(this.components);
      this.m_toolTip = new System.Windows.Forms.ToolTip(this.components);
      this.SuspendLayout();
      // 
      // m_panel
      // 
      this.m_panel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_panel.Location = new System.Drawing.Point(0, 0);
      this.m_panel.Name = "m_panel";
      this.m_panel.Size = new System.Drawing.Size(150, 328);
      this.m_panel.TabIndex = 0;
      this.m_panel.MouseLeave += new System.EventHandler(this.OnMouseLeave);
      // 
      // m_timer
      // 
      this.m_timer.Interval = 200;
      this.m_timer.Tick += new System.EventHandler(this.OnTimerTick);
      // 
      // m_toolTip
      // 
      this.m_toolTip.AutoPopDelay = 3000;
      this.m_toolTip.InitialDelay = 1000;
      this.m_toolTip.ReshowDelay = 100;
      // 
      // Toolbox
      // 
      this.Controls.Add(this.m_panel);
      this.Name = "Toolbox";
      this.Size = new System.Drawing.Size(150, 328);
      this.Load += new System.EventHandler(this.OnLoadControl);
      this.ResumeLayout(false);

    }
		#endregion

		// events
		/// <summary>
		/// Event Handler that gets called when the user selects an item in the toolbox
		/// </summary>
		public delegate void ToolboxEventHandler(object sender,ToolBoxEventArgs e);

		/// <summary>
		/// ItemSelect fires when a click leaves an item selected. SelectionCleared fires with a
		/// null argument object. ItemActivate fires on a double click.
		/// </summary>
		public event ToolboxEventHandler ItemSelect;
    public event ToolboxEventHandler SelectionCleared;
    public event ToolboxEventHandler ItemActivate;

		/// <summary>
		/// Class that gets passed as event argument when the user selects an item in the toolbox
		/// </summary>
		public class ToolBoxEventArgs
		{
			/// <summary>The item caption <c>ToolBoxEventArgs</c></summary>
			public string ItemCaption = "";
			/// <summary>The item id <c>ToolBoxEventArgs</c></summary>
			public string ItemId = "";
			/// <summary>The item index <c>ToolBoxEventArgs</c></summary>
			public int ItemIndex = -1;
			/// <summary>The item tag <c>ToolBoxEventArgs</c></summary>
			public object Tag = null;

			/// <summary>
			/// ctor
			/// </summary>
			/// <param name="ic">item caption</param>
			/// <param name="iid">item id</param>
			/// <param name="ii">item index</param>
			/// <param name="tag">item tag</param>
			public ToolBoxEventArgs(string ic,string iid,int ii,object tag)
			{
				ItemCaption = ic;
				ItemId = iid;
				ItemIndex = ii;
				Tag = tag;
			}
		};

		#region design-time properties

		/// <summary>
		/// Tells About the Toolbox Border Style
		/// </summary>
		/// <value>Toolbox border style</value>
		[System.ComponentModel.DefaultValue(BorderStyle.None)]
		[Category("Appearance")]
		public new BorderStyle BorderStyle
		{
			// Hides the inherited BorderStyle and forwards to the inner panel, so the border is
			// drawn around the item area.
			get { return m_panel.BorderStyle; }
			set { m_panel.BorderStyle = value; }
		}

		/// <summary>
		/// Determines whether a Toolbox item can be selected
		/// </summary>
		/// <value>Toolbox allowselection</value>
		[System.ComponentModel.DefaultValue(true)]
		[Category("Behavior")]
		public bool AllowSelection
		{
			// Returns false when selection is off. The selected-item getters then report nothing,
			// even if an item is still marked selected.
			get { return m_allowSelection; }
			set 
			{ 
				// clear selection
				SelectItem(null);
				// SelectItem(null) runs before the flag changes, so it clears selections only
				// while selection was still allowed. It raises no event.
				m_allowSelection = value; 
			}
		}

		/// <summary>
		/// Determines whether the tool tip is displayed on the Toolbox items
		/// </summary>
		/// <value>Toolbox show tool tip</value>
		[Category("Behavior")]
		[DefaultValue(true)]
		public bool ShowToolTip
		{
			// Controls the single shared tooltip, so this turns off tips for all items at once.
			get { return m_toolTip.Active; }
			set { m_toolTip.Active = value; }
		}

		/// <summary>
		/// Tells about the Toolbox item hover border style
		/// </summary>
		/// <value>Toolbox item hover border</value>
		[System.ComponentModel.DefaultValue(Border3DStyle.Etched)]
		[Category("Appearance")]
		public System.Windows.Forms.Border3DStyle ItemHoverBorder
		{
			get { return m_itemHoverBorder; }
			set 
			{ 
				m_itemHoverBorder = value;
				// Each item keeps its own copy of the border style, so the new value must be
				// copied into every item before repainting.
				foreach(ToolboxItem t in m_items)
				{
					t.ItemHoverBorder = value;
				}
				// Passing true also invalidates child controls, so every item panel repaints with
				// the new style.
				Invalidate(true); 
			}
		}

		/// <summary>
		/// Tells bout the Toolbox item selection border style
		/// </summary>
		/// <value>Toolbox item selection border</value>
		[System.ComponentModel.DefaultValue(Border3DStyle.SunkenInner)]
		[Category("Appearance")]
		public System.Windows.Forms.Border3DStyle ItemSelectionBorder
		{
			get { return m_itemSelectionBorder; }
			set 
			{ 
				m_itemSelectionBorder = value; 
				foreach(ToolboxItem t in m_items)
				{
					t.ItemSelectionBorder = value;
				}
				Invalidate(true); 
			}
		}
	
		/// <summary>
		/// Tells about the Toolbox Item selection color
		/// </summary>
		/// <value>Toolbox item selection color</value>
		[Category("Appearance")]
		[DefaultValue((string)null)]
		public Color SelectionColor
		{
			get { return m_selectionBrush.Color; }
			set 
			{ 
				// Items already hold the old brush, so the new one is assigned to each item below.
				m_selectionBrush = new SolidBrush(value);
				foreach(ToolboxItem t in m_items)
				{
					t.SelectionBrush = m_selectionBrush;
				}
				Invalidate(true);
			}
		}

		/// <summary>
		/// Tells about the color of the Item when mouse is hooved over it
		/// </summary>
		/// <value>Toolbox item hoover color</value>
		[Category("Appearance")]
		public Color ItemHooverColor
		{
			get { return m_itemHooverBrush.Color; }
			set 
			{ 
				m_itemHooverBrush = new SolidBrush(value);
				foreach(ToolboxItem t in m_items)
				{
					t.ItemHooverBrush = m_itemHooverBrush;
				}
				Invalidate(true);
			}
		}

		/// <summary>
		/// Tells about the color of scroll buttons of the Toolbox
		/// </summary>
		/// <value>Toolbox button color</value>
		[Category("Appearance")]
		public Color ButtonColor
		{
			// Both buttons are always set to the same colour, so reading one of them is enough.
			get { return m_scrollDownButton.BackColor; }
			set 
			{ 
				m_scrollDownButton.BackColor = value;
				m_scrollUpButton.BackColor = value;
				Invalidate(true);
			}
		}

		/// <summary>
		/// Tells about the time interval at wich a scroll event will be fired
		/// </summary>
		/// <value>Toolbox movement tick interval</value>
		[Category("Behavior")]
		[DefaultValue(10)]
		public int MovementTickInterval
		{
			get { return m_moveTickInterval; }
			// Only stores the value. It does not restart or retune the scroll timer.
			set { m_moveTickInterval = value; }
		}

		/// <summary>
		/// Tells about selected item caption.
		/// </summary>
		/// <value>Toolbox selected item caption</value>
		[Browsable(false)]
		public string SelectedItemCaption
		{
			get 
			{ 
				// Returns the caption of the first selected item in list order. It returns an
				// empty string when selection is disabled or nothing is selected.
				if(m_allowSelection)
				{
					foreach(ToolboxItem t in m_items)
					{
						if(t.Selected)
						{
							return t.Caption;
						}
					}
				}
				return "";
			}
		}

		/// <summary>
		/// Tells about selected item id.
		/// </summary>
		/// <value>Toolbox selected item id</value>
		[Browsable(false)]
		public string SelectedItemId
		{
			get 
			{ 
				if(m_allowSelection)
				{
					foreach(ToolboxItem t in m_items)
					{
						if(t.Selected)
						{
							return t.Id;
						}
					}
				}
				return "";
			}
		}

		/// <summary>
		/// Tells about selected item tag.
		/// </summary>
		/// <value>Toolbox selected item tag</value>
		[Browsable(false)]
		public object SelectedItemTag
		{
			get 
			{ 
				if(m_allowSelection)
				{
					foreach(ToolboxItem t in m_items)
					{
						if(t.Selected)
						{
							return t.Tag;
						}
					}
				}
				return null;
			}
		}

		#endregion

		#region movement methods
		/// <summary>
		/// One scroll step toward earlier items. It runs only while the first item wholly inside
		/// the panel has an index above 0. When no item fits wholly, GetFirstVisibleItem returns -1
		/// and nothing moves.
		/// </summary>
		private bool DoScrollUpItems()
		{
			// can scroll if first item is not visible
			if(GetFirstVisibleItem() > 0)
			{
				foreach(ToolboxItem t in m_items)
				{
					// Each item moves down by its height plus m_vOffset. For example, with height
					// 55 and offset 2, an item at top 2 moves to 59.
					t.ScrollUp(m_vOffset);
				}
				// invalidate panel
				m_panel.Invalidate();
				return true;
			}
			return false;
		}
		private bool DoScrollDownItems()
		{
			// can scroll if last item is not visible
			if(GetLastVisibleItem() < m_items.Count -1)
			{
				foreach(ToolboxItem t in m_items)
				{
					t.ScrollDown(m_vOffset);
				}
				// invalidate panel
				m_panel.Invalidate();
				return true;
			}
			return false;
		}
		private void ScrollUpItems()
		{
			// An empty list does nothing. When no further step is possible, the timer and button
			// flags are reset so ticks stop.
			if(ItemsCount > 0)
			{
				if(DoScrollUpItems())
				{
					ReDraw();
				}
				else
				{
					EndAllMovements();
				}
			}
		}	

		private void ScrollDownItems()
		{
			// Unlike ScrollUpItems, it calls EndAllMovements only when the list is empty. When no
			// step is possible it just returns, and the timer keeps ticking until mouse up.
			if(ItemsCount > 0)
			{
				if(DoScrollDownItems())
				{
					ReDraw();
				}
			}
			else
				EndAllMovements();
		}
		#endregion

		#region helper methods
		/// <summary>
		/// Stops repeated scrolling. It is called on mouse up from either button and when scrolling
		/// up reaches the top.
		/// </summary>
		private void EndAllMovements()
		{
			StopTimer();
			m_scrollUpButtonMouseDown = false;
			m_scrollDownButtonMouseDown = false;
		}
		private void StartTimer(int interval)
		{
			// The interval is set before starting, so a press begins with the longer delay.
			m_timer.Interval = interval;
			m_timer.Start();
		}
		private void StopTimer()
		{
			m_timer.Stop();
		}

		/// <summary>
		/// Recalculates the position of the panel scroll buttons.
		/// </summary>
		private void LayoutToolbox()
		{
			int left;
			// Places the up button at the top right and the down button at the bottom right. For a
			// 150x328 panel, left is 150-2-21 = 127, up top is 2 and down top is 328-(21+2) = 305.
			left = m_panel.ClientRectangle.Width - m_hMargin - m_scrollButtonWidth;
			m_scrollUpButton.Left = left;
			m_scrollDownButton.Left = left;
			m_scrollUpButton.Top = m_vMargin;
			m_scrollDownButton.Top = m_panel.ClientRectangle.Height - (m_scrollButtonHeight + m_vMargin);
		}

		#endregion

    #region - event handlers
		private void OnLoadControl(object sender, System.EventArgs e)
		{
			// Buttons are sized, wired and added here, not in the constructor. They start hidden
			// and sit inside the inner panel above the item panels' area.
			System.Drawing.Size size = new System.Drawing.Size(m_scrollButtonWidth,m_scrollButtonHeight);
			m_scrollUpButton.Size = size;
			m_scrollUpButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			m_scrollUpButton.MouseUp += new MouseEventHandler(OnSBUpMouseUp);
			m_scrollUpButton.MouseDown += new MouseEventHandler(OnSBUpMouseDown);
			m_scrollUpButton.Paint += new PaintEventHandler(OnPaintScrollButton);
			m_scrollUpButton.Visible = false;
			m_panel.Controls.Add(m_scrollUpButton);

			m_scrollDownButton.Size = size;
			m_scrollDownButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			m_scrollDownButton.MouseUp += new MouseEventHandler(OnSBDownMouseUp);
			m_scrollDownButton.MouseDown += new MouseEventHandler(OnSBDownMouseDown);
			m_scrollDownButton.Paint += new PaintEventHandler(OnPaintScrollButton);
			m_scrollDownButton.Visible = false;
			m_panel.Controls.Add(m_scrollDownButton);

			// Brings the initial brushes in line with colours set before load, for example by the
			// designer.
			if(m_backgroundBrush.Color != BackColor)
			{
				m_backgroundBrush = new SolidBrush(BackColor);
			}
			if(m_textBrush.Color != ForeColor)
			{
				m_textBrush = new SolidBrush(ForeColor);
			}

			// Resize is hooked only after load, so button positions follow size changes from then
			// on.
			Resize += new System.EventHandler(OnResize);
			// In the designer, sample items are added so the control shows a preview.
			if(DesignMode)
			{
				AddItem("Item 11","Item 1","Item 11 Description",0,null,null);
				AddItem("Item 12","Item 2","Item 12 Description",1,null,null);
				AddItem("Item 13","Item 2","",2,null,null);
				AddItem("Item 14","Item 2","",3,null,null);
				AddItem("Item 15","Item 2","Item 15 Description",4,null,null);
				AddItem("Item 16","Item 2","",5,null,null);
			}
		}

		private void OnResize(object sender, System.EventArgs e)
		{
			LayoutToolbox();
		}

		private void OnPaintScrollButton(object sender, PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			Point[] points = new Point[3];
			Control c = sender as Control;

			int x,y;

			// Draws a filled triangle centred on the button in the text colour. For a 21x21 up
			// button, x = 10 and y = 10-4 = 6, giving the points (10,6), (16,13) and (4,13).
			x = c.ClientRectangle.Width/2;
			y = c.ClientRectangle.Height/2;

			if(sender == m_scrollUpButton)
			{
				y-=4; // compansate for pressed displacement
				points[0] = new Point(x,y);
				points[1] = new Point(x + 6,y + 7);
				points[2] = new Point(x - 6,y + 7);
			}
			else
			{
				// For a 21x21 down button, y = 9, giving a downward triangle (10,15), (16,9),
				// (5,9).
				y--;// compansate for pressed displacement
				points[0] = new Point(x,y + 6);
				points[1] = new Point(x + 6,y);
				points[2] = new Point(x - 5,y);
			}
			g.FillPolygon(m_textBrush,points);
		}

		private void OnSBUpMouseDown(object sender, MouseEventArgs e)
		{
			// The flag is set before the first step so the following timer ticks keep scrolling. A
			// press scrolls once at once and then waits m_scrollDelayInterval before repeating.
			m_scrollUpButtonMouseDown = true;
			ScrollUpItems();
			StartTimer(m_scrollDelayInterval);	
		}

		private void OnSBUpMouseUp(object sender, MouseEventArgs e)
		{
			EndAllMovements();
		}

		private void OnSBDownMouseDown(object sender, MouseEventArgs e)
		{
			m_scrollDownButtonMouseDown = true;
			ScrollDownItems();
			StartTimer(m_scrollDelayInterval);
		}

		private void OnSBDownMouseUp(object sender, MouseEventArgs e)
		{
			EndAllMovements();
		}

		/// <summary>
		/// Repaints the inner panel, copies the colour into every item panel, and keeps the brush
		/// used by later AddItem calls in step.
		/// </summary>
		private void OnChangeBackColor(object sender, System.EventArgs e)
		{
			m_panel.BackColor = BackColor;
			m_backgroundBrush = new SolidBrush(BackColor);
			foreach(ToolboxItem t in m_items)
			{
				t.BackgroundBrush = m_backgroundBrush;
			}
			Invalidate(true);
		}

		private void OnChangeForeColor(object sender, System.EventArgs e)
		{
			// The text brush is also used for the scroll button triangles and every item caption.
			m_panel.ForeColor = ForeColor;
			m_textBrush = new SolidBrush(ForeColor);
			foreach(ToolboxItem t in m_items)
			{
				t.TextBrush = m_textBrush;
			}
			Invalidate(true);
		}

		private void OnTimerTick(object sender, System.EventArgs e)
		{
			// After the first tick the interval drops to m_scrollTickInterval, for a faster
			// repeat. Up takes precedence if both flags are set.
			if(m_scrollUpButtonMouseDown == true)
			{
				m_timer.Interval = m_scrollTickInterval;
				ScrollUpItems();
			}
			else if(m_scrollDownButtonMouseDown == true)
			{
				m_timer.Interval = m_scrollTickInterval;
				ScrollDownItems();
			}
		}
		#endregion

    #region - item manipulation
		/// <summary>
		/// removes all items from the Toolbox
		/// </summary>
		public void Clear()
		{
			// Removing index 0 until the list is empty lets RemoveItem detach each item's panel
			// and tooltip. Each removal renumbers and lays out the items that remain.
			while(m_items.Count > 0)
			{
				RemoveItem(0);
			}
			m_scrollUpButton.Visible = false;
			m_scrollDownButton.Visible = false;
		}

		/// <summary>
		/// returns the number of items in the Toolbox
		/// </summary>
		public int ItemsCount
		{
			get { return m_items.Count; }
		}

		private ToolboxItem[] Items
		{
			// Builds a new typed array on every access. Indexing into it, as AddItem does, copies
			// the whole list.
			get 
			{ 
        int c = m_items.Count;
				ToolboxItem[] t = new ToolboxItem[m_items.Count];
				for(int i = 0; i < c; i++)
				{
					t[i] = m_items[i] as ToolboxItem;
				}
				return t;
			}
		}

		/// <summary>
		/// Gets, sets the <c>ImageList</c> that will be used by the Toolbox items
		/// </summary>
		public ImageList ImageList
		{
			get
			{
				return m_imageList;
			}
			set 
			{ 
				m_imageList = value;
				foreach(ToolboxItem item in m_items)
				{
					// Each item keeps its image index, so a new list can be applied later. A null
					// list or an out-of-range index leaves the item with no image.
					if(value != null && item.ImageIndex >= 0 && item.ImageIndex < m_imageList.Images.Count)
					{
						item.Image = m_imageList.Images[item.ImageIndex];
					}
					else
					{
						item.Image = null;
					}
				}
			}
		}

		/// <summary>
		/// Adds an Item to the Toolbox
		/// </summary>
		/// <param name="caption">Toolbox Item caption</param>
		/// <param name="id">Toolbox Item Id</param>
		/// <param name="descr">Toolbox Item description</param>
		/// <param name="imageIndex">Index of ImageList image to be associated with the Item</param>
		/// <param name="tag">Toolbox Item tag</param>
		/// <param name="menu">Toolbox Item context menu</param>
		/// <returns>position of the toolbox item inside the Toolbox ItemList</returns>
		public int AddItem(string caption, string id, string descr, int imageIndex, object tag, ContextMenu menu)
		{
			// The item's constructor adds its panel to m_panel at once. Placement and appearance
			// are set afterwards.
			ToolboxItem newItem = new ToolboxItem(caption,id,descr,imageIndex,m_imageList,tag,m_panel);
			int Top = m_vOffset;
			if(m_items.Count > 0)
			{
				// A new item goes one gap below the current last item. For example, if the first
				// item sits at top 2 with height 55, its bottom is 57, so the second goes at 59.
				// After scrolling, this stays relative to the moved last item.
				Top+= Items[m_items.Count - 1].Bottom;
			}

			newItem.ItemHooverBrush = m_itemHooverBrush;
			newItem.ItemHoverBorder = m_itemHoverBorder;
			newItem.Left = m_hOffset;
			newItem.Top = Top;
			// With m_hOffset 0 this equals the panel's client width. Items are not resized when
			// the panel later resizes.
			newItem.Width = m_panel.ClientRectangle.Width - 2*m_hOffset;

			newItem.ItemClick += new EventHandler(OnItemClick);
      newItem.ItemDoubleClick += new EventHandler(OnItemDoubleClick);
			newItem.ItemHighlighted += new EventHandler(OnItemHighlighted);
			newItem.ItemUnHighlighted += new EventHandler(OnItemUnHighlighted);

			newItem.BackgroundBrush = m_backgroundBrush;
			newItem.SelectionBrush = m_selectionBrush;
			newItem.ItemSelectionBorder = m_itemSelectionBorder;
			newItem.TextBrush = m_textBrush;
			newItem.ContextMenu = menu;

			newItem.SetToolTip(m_toolTip);
			// ArrayList.Add returns the new position, which becomes the item's Index and the
			// return value.
			int index = m_items.Add(newItem);
			newItem.Index = index;
			return index;
		}
		/// <summary>
		/// Restacks items from the top with the same spacing as AddItem: tops at 2, 59, 116 for
		/// height 55 and gap 2. Any scroll offset is discarded.
		/// </summary>
		private void LayoutItems()
		{
			ToolboxItem[] items = Items;
			int Top = m_vOffset;
			for(int i = 0; i < items.Length; i++)
			{
				items[i].Top = Top;
				Top += items[i].Height + m_vOffset;
			}
		}

		/// <summary>
		/// Removes an item from the Toolbox
		/// </summary>
		/// <param name="index">index of the item to remove</param>
		/// <remarks>If Index is not a valid index the call has not effect</remarks>
		public void RemoveItem(int index)
		{
			// An out-of-range index is ignored without an exception.
			if((index >= 0) && (index < m_items.Count))
			{
				ToolboxItem item = Items[index];
				// The item's panel is detached and its tooltip cleared before the item leaves the
				// list.
				item.Remove(m_toolTip);
				m_items.Remove(item);
				RenumberItems();
				// Indexes are renumbered first so event arguments stay correct, then the rest are
				// restacked to close the gap.
				LayoutItems();
			}
		}

		/// <summary>
		/// Forces a redraw of the Toolbox
		/// </summary>
		public void ReDraw()
		{
			m_panel.Invalidate();
		}

		#endregion

		private void RenumberItems()
		{
			// Keeps each item's Index equal to its list position after a removal.
			for(int i = 0;i < m_items.Count;i++)
			{
				ToolboxItem item = m_items[i] as ToolboxItem;
				item.Index = i;
			}
		}

		#region private methods

		private ToolboxItem GetItemAt(int y)
		{
			int itemIndex = -1;
			for(int i = 0;i < m_items.Count;i++)
			{
				ToolboxItem item = m_items[i] as ToolboxItem;
				// Both comparisons are strict, so a y exactly on an item's top or bottom edge
				// matches no item. If ranges overlap, the last match in the list wins. Returns
				// null when nothing matches.
				if(item.Top < y && item.Bottom > y)
				{
					itemIndex = i;
				}
			}
			if(itemIndex >= 0)
			{ 
				return m_items[itemIndex] as ToolboxItem;
			}
			return null;
		}

		private int GetFirstVisibleItem()
		{
			int ret = -1;
			ToolboxItem[] items = Items;
			Rectangle p = m_panel.ClientRectangle;
			for(int i=0;i<items.Length;i++)
			{
				// "Visible" here means the item's bounds lie wholly inside the panel's client
				// area. A partly shown item does not count. Returns -1 if no item fits.
				if(p.Contains(items[i].Bounds))
				{
					ret = i;
					break;
				}
			}
			return ret;
		}
		private int GetLastVisibleItem()
		{
			int ret = -1;
			ToolboxItem[] items = Items;
			Rectangle p = m_panel.ClientRectangle;
			// Searches from the end for the last wholly contained item. Returns -1 when none fits.
			for(int i=items.Length-1;i>=0;i--)
			{
				if(p.Contains(items[i].Bounds))
				{
					ret = i;
					break;
				}
			}
			return ret;
		}
		private void HighLightItem(ToolboxItem item)
		{
			// At most one item stays highlighted. Passing null clears every highlight, and only
			// items whose state changes are repainted.
			foreach(ToolboxItem t in m_items)
			{
				if(item != null && item == t)
				{
					t.Highlighted = true;
					m_panel.Invalidate(t.Bounds);
				}
				else if(t.Highlighted){
					t.Highlighted = false;
					m_panel.Invalidate(t.Bounds);
				}
			}
		}
		private void SelectItem(ToolboxItem item)
		{
			// Does nothing while selection is disabled.
			if(m_allowSelection)
			{
				foreach(ToolboxItem t in m_items)
				{
					if(item != null && item == t)
					{
						// Clicking the selected item toggles it off. Every other selected item is
						// cleared, so at most one stays selected.
						t.Selected = !t.Selected;
						m_panel.Invalidate(t.Bounds);
					}
					else if(t.Selected){
						t.Selected = false;
						m_panel.Invalidate(t.Bounds);
					}
				}
				// Events are raised only for a real item, so SelectItem(null) clears silently.
				// Deselecting by a second click raises SelectionCleared with null arguments.
				if(item != null)
				{
					if(item.Selected && ItemSelect != null)
					{ 
						ToolBoxEventArgs input = new ToolBoxEventArgs(item.Caption, item.Id, item.Index, item.Tag);
						ItemSelect(this,input);
					}
					else if(!item.Selected && SelectionCleared != null)
					{
						SelectionCleared(this,null);
					}
				}
			}
		}
		public void ClearSelection()
		{
			// Unlike SelectItem(null), this ignores AllowSelection. It always raises
			// SelectionCleared when subscribed, even if nothing was selected.
			foreach(ToolboxItem t in m_items)
			{
				t.Selected = false;
				m_panel.Invalidate(t.Bounds);
			}
      if(SelectionCleared != null)
      {
        SelectionCleared(this,null);
      }
		}
		#endregion

    #region - item event handlers
		private void OnItemClick(object sender,System.EventArgs e)
		{
			// Item panels raise ItemClick on mouse down, so selection changes as soon as the
			// button is pressed.
			ToolboxItem item = sender as ToolboxItem;
			if(item != null)
			{
				SelectItem(item);
			}
		}

    private void OnItemDoubleClick(object sender, System.EventArgs e)
    {
      // The item's caption, id, index and tag are passed. No selection state is changed.
      if(ItemActivate != null)
      {
        ToolboxItem item = sender as ToolboxItem;
        ToolBoxEventArgs input = new ToolBoxEventArgs(item.Caption, item.Id, item.Index, item.Tag);
        ItemActivate(this,input);
      }
    }

    private void OnItemHighlighted(object sender,System.EventArgs e)
		{
			ToolboxItem item = sender as ToolboxItem;
			if(item != null)
			{
				HighLightItem(item);
			}
		}
		private void OnItemUnHighlighted(object sender,System.EventArgs e)
		{
			// Raised when the pointer leaves an item panel.
			HighLightItem(null);
		}

		private void OnMouseLeave(object sender,System.EventArgs e)
		{
			// Also clears highlights when the pointer leaves the inner panel itself.
			HighLightItem(null);
		}
		#endregion

		#region ToolboxItem Definition

		/// <summary>
		/// One entry of the list. It owns an ItemPanel child of the toolbox's inner panel, paints
		/// image, caption, highlight and selection onto it, and turns its mouse events into
		/// item-level events.
		/// </summary>
		private class ToolboxItem
		{
			#region private variables
			/// <summary>
			/// Pixels the pointer must move, on either axis, after a press before ItemDrag is
			/// raised.
			/// </summary>
			private const int m_deltaDrag = 5;
			private int m_itemHeight = 55;
			private System.Windows.Forms.Border3DStyle m_itemHoverBorder = Border3DStyle.Raised;
			private System.Windows.Forms.Border3DStyle m_itemSelectionBorder = Border3DStyle.SunkenInner;
			private int m_imageIndex = -1;
			private string m_caption = "";
			private string m_id = "";
			/// <summary>
			/// Each item has its own panel. Top, Bottom, Height and Bounds all read from it, so
			/// layout and scrolling move the panel directly.
			/// </summary>
			private ItemPanel m_panel = new ItemPanel();
			private Point m_startDragPos;
			private bool m_startDrag = false;
			private Image m_image = null;
			// private static variables
			private static ContextMenu m_menu;
			private static StringFormat m_stringFormat;
			private static Font m_font;

			private SolidBrush m_selectionBrush;
			private SolidBrush m_itemHooverBrush;
			private SolidBrush m_textBrush;

			private bool m_selected = false;
			private bool m_highlighted = false;

			private Panel m_parent;

			private bool m_menuOpen = false;

			#endregion

			#region static ctor

			static ToolboxItem()
			{
				// The shared caption format is centred on both axes, never wraps, and trims long
				// captions with an ellipsis. The font is 8 point in the family of
				// ControlDefaults.Font.
				m_menu = new ContextMenu();
				m_stringFormat = new StringFormat(StringFormatFlags.NoWrap);
				m_font = new Font(Bentley.UI.Controls.WinForms.ControlDefaults.Font.FontFamily,8,FontStyle.Regular);

				m_stringFormat.Alignment = StringAlignment.Center;
				m_stringFormat.LineAlignment = StringAlignment.Center;
				m_stringFormat.Trimming = StringTrimming.EllipsisCharacter;
				m_menu.MenuItems.Add("Delete");
			}
			#endregion

			#region public variables			
			public object Tag = null;
			public string Description = "";
			public int Index = -1;
			#endregion
			
			#region ctor
			public ToolboxItem(string caption,string id,string description,int imageIndex,ImageList imageList, object tag,Panel parent)
			{
				// The image is resolved only if the list exists and the index is in range.
				// Otherwise the item draws no image.
				m_imageIndex = imageIndex;
				m_caption = caption;
				m_id = id;
				Tag = tag;
				Description = description;
				m_parent = parent;

				if(imageList != null && m_imageIndex >= 0 && m_imageIndex < imageList.Images.Count)
				{
					m_image = imageList.Images[m_imageIndex];
				}

        m_panel.Left = 0;
				m_panel.Height = m_itemHeight;
				// The width set here is replaced by Toolbox.AddItem right after construction.
				m_panel.Width = m_parent.Width;
				m_panel.MouseMove += new MouseEventHandler(OnMouseMove);
				m_panel.MouseUp += new MouseEventHandler(OnMouseUp);
				m_panel.MouseDown += new MouseEventHandler(OnMouseDown);
				m_panel.MouseEnter += new EventHandler(OnMouseEnter);
				m_panel.MouseLeave += new EventHandler(OnMouseLeave);
				m_panel.Click += new EventHandler(OnMouseClick);
				m_panel.DoubleClick += new EventHandler(OnMouseDoubleClick);
				m_panel.Paint += new PaintEventHandler(OnPaint);

				// Adding the panel to the parent here makes it appear as soon as the item is
				// created.
				m_parent.Controls.Add(m_panel);
			}
			#endregion

			#region events
			public event EventHandler ItemUnHighlighted;
			public event EventHandler ItemHighlighted;
			public event EventHandler ItemClick;
      public event EventHandler ItemDoubleClick;
			public event EventHandler ItemDrag;
			#endregion

			#region properties
			public ContextMenu ContextMenu
			{
				get { return m_panel.ContextMenu; }
				set { m_panel.ContextMenu = value; }
			}
			public Border3DStyle ItemHoverBorder
			{
				set { m_itemHoverBorder = value; }
			}
			public Border3DStyle ItemSelectionBorder
			{
				set { m_itemSelectionBorder = value; }
			}
			public SolidBrush BackgroundBrush
			{
				// Only the colour is copied, into the panel's BackColor. That colour shows
				// wherever OnPaint does not fill.
				set { m_panel.BackColor = value.Color; }
			}
			public SolidBrush SelectionBrush
			{
				set { m_selectionBrush = value; }
			}
			public SolidBrush ItemHooverBrush
			{
				set { m_itemHooverBrush = value; }
			}
			public SolidBrush TextBrush
			{
				set { m_textBrush = value; }
			}
			public Image Image
			{
				set { m_image = value; }
			}
			public Rectangle ClientRectangle
			{
				get { return m_panel.ClientRectangle; }
			}
			public Rectangle Bounds
			{
				get { return m_panel.Bounds; }
			}
			public bool Selected
			{
				get { return m_selected; }
				set 
				{	m_selected = value;
					// Invalidates its own panel so the new state is painted. The toolbox also
					// invalidates the matching area of its inner panel.
					m_panel.Invalidate();
				}
			}
			public bool Highlighted
			{
				get { return m_highlighted; }
				set 
				{	m_highlighted = value;
					m_panel.Invalidate();
				}
			}
			public string Caption
			{
				get { return m_caption; }
			}
			public string Id
			{
				get { return m_id; }
			}
			public int ImageIndex
			{
				get { return m_imageIndex; }
			}
			public int Top
			{				
				get { return m_panel.Top; }
				set { m_panel.Top = value; }
			}
			public int Left
			{				
				set { m_panel.Left = value; }
			}
			public int Width
			{
				set 
				{
					m_panel.Width = value;
					m_panel.Invalidate();
				}
			}
			public int Height
			{
				get { return m_panel.Height; }
			}
			public int Bottom
			{
				get { return m_panel.Bottom; }
			}
			#endregion

			#region public methods
			/// <summary>
			/// Removes the item's panel from the Toolbox's panel
			/// </summary>
			/// <param name="tip">the toolltip used by the Toolbox</param>
			public void Remove(ToolTip tip)
			{
				// The panel is detached from the parent, and its tooltip text is set to an empty
				// string.
				m_parent.Controls.Remove(m_panel);
				// clear tooltip
				tip.SetToolTip(m_panel,"");
			}
			public void ScrollUp(int offset)
			{
				// Moves the item down by one height plus the offset, revealing earlier items.
				// ScrollDown is the exact reverse.
				m_panel.Top = m_panel.Top + m_panel.Height + offset;
			}
			public void ScrollDown(int offset)
			{
				m_panel.Top = m_panel.Top - m_panel.Height - offset;
			}
			public void SetToolTip(ToolTip tip)
			{
				// A non-empty description is shown on a second line under the caption.
				if(Description != "")
				{
					tip.SetToolTip(m_panel,Caption + "\n" + Description);
				}
				else
				{
					tip.SetToolTip(m_panel,Caption);
				}
			}
			#endregion

			#region private methods
			private void OnMouseEnter(object sender,System.EventArgs e)
			{
				if(ItemHighlighted != null)
					ItemHighlighted(this,EventArgs.Empty);
			}
			private void OnMouseLeave(object sender,System.EventArgs e)
			{
				// While m_menuOpen is true, leaving the panel keeps the highlight.
				if(!m_menuOpen)
				{
					if(ItemUnHighlighted != null)
            ItemUnHighlighted(this,EventArgs.Empty);
				}
			}
			private void OnMouseMove(object sender,MouseEventArgs e)
			{
				if(m_startDrag)
				{
					Point newPos = Control.MousePosition;
					// Compares screen positions. Once the pointer moves more than 5 pixels on
					// either axis, ItemDrag fires once and the drag flag clears, so it fires once
					// per press.
					if(Math.Abs(newPos.X - m_startDragPos.X) > m_deltaDrag || Math.Abs(newPos.Y - m_startDragPos.Y) > m_deltaDrag)
					{
						m_startDrag = false;
						if(ItemDrag != null)
							ItemDrag(this,EventArgs.Empty);
					}
				}
			}
			private void OnMouseDown(object sender,MouseEventArgs e)
			{
				// Records the press position for drag detection, then raises ItemClick at once,
				// before any release.
				m_startDrag = true;
				m_startDragPos = Control.MousePosition;
				if(ItemClick != null)
					ItemClick(this,EventArgs.Empty);
			}
			private void OnMouseUp(object sender,MouseEventArgs e)
			{
				// Releasing ends drag detection, so a later move without a press raises nothing.
				m_startDrag = false;
			}
			private void OnMouseClick(object sender,System.EventArgs e)
			{
			}
			private void OnMouseDoubleClick(object sender,System.EventArgs e)
			{
        if(ItemDoubleClick != null)
          ItemDoubleClick(this,EventArgs.Empty);
			}
			private void OnPaint(object sender,PaintEventArgs e)
			{
				Graphics g = e.Graphics;
				Rectangle r = ClientRectangle;
				// Selection takes precedence: the hover fill and border are drawn only for an
				// unselected item. Fills cover only the invalidated clip area, while the 3D border
				// uses the whole client rectangle.
				if(m_selected)
				{
					g.FillRectangle(m_selectionBrush,e.ClipRectangle);
					ControlPaint.DrawBorder3D(g,r,m_itemSelectionBorder);
				}
				if(!m_selected && m_highlighted)
				{
					g.FillRectangle(m_itemHooverBrush,e.ClipRectangle);			
					ControlPaint.DrawBorder3D(g,r,m_itemHoverBorder);
				}
				if(m_image != null)
				{
					// Centred horizontally, 5 pixels from the top, at its own size.
					g.DrawImage(m_image,(r.Width-m_image.Width)/2,5);
				}
				r.Height = 10;
				Rectangle c = ClientRectangle;
				// The caption goes in a 10-pixel strip ending 5 pixels above the bottom. For
				// height 55 the strip spans y 40 to 50.
				r.Y = c.Y + ClientRectangle.Height - r.Height - 5;
				g.DrawString(m_caption,m_font,m_textBrush,r,m_stringFormat);
			}
			#endregion
		}
		#endregion

		#region private collapsible Controls

    /// <summary>
		/// Inert Button class implementation
		/// </summary>
		private class InertButton	:	Button
		{
			public InertButton()
			{
				// Without the standard double click, rapid presses each arrive as a MouseDown and
				// scroll. Not being selectable, the buttons do not take focus.
				this.SetStyle(ControlStyles.StandardDoubleClick,false);
				this.SetStyle(ControlStyles.Selectable,false);
			}
		}
		private class ItemPanel : Panel
		{
			public ItemPanel()
			{
				// Double buffering and painting only in WM_PAINT avoid flicker. Resize redraw
				// repaints the centred image and caption when the width changes.
				this.SetStyle(ControlStyles.ResizeRedraw,true);
				this.SetStyle(ControlStyles.UserPaint,true);
				this.SetStyle(ControlStyles.AllPaintingInWmPaint,true);
				this.SetStyle(ControlStyles.DoubleBuffer,true);
				this.SetStyle(ControlStyles.Selectable,true);
			}
		}
		#endregion

	}
}
