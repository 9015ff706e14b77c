/*
 * A search entry control in which a text box inside a framed panel shares one slot between a
 * search button and a cancel button, with a drop-down button beside them and an expand toggle
 * outside the panel. Enter or the search button goes through OnSearchClick, which ignores blank
 * text, swaps in the cancel button and raises SearchClick. Cancel clears the text, brings the
 * search button back and raises CancelClick, and any text change also restores the search button.
 * The drop-down button reuses one lazily built ContextMenuStrip, empties it, lets DropDownClick
 * handlers fill it and shows it only if they added items.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Resources;


namespace Bentley.EC.Controls
{
   /// <summary>
   /// Provides textbox with search button
   /// </summary>
   public class SearchBox : System.Windows.Forms.UserControl
   {
      /// <summary>
      /// Sits outside the framed panel, to its right, and clicking it toggles Expanded.
      /// </summary>
      TransparentButton   m_buttonExpand;
      
      /// <summary>
      /// Starts false, so the control first shows the expand image and tooltip.
      /// </summary>
      bool                m_expanded;
      /// <summary>
      /// Stays null until the first drop-down click builds it. After that the same menu is reused
      /// and passed to every DropDownClick handler.
      /// </summary>
      ContextMenuStrip    m_dropDownMenu;

      
#region Initialization

   /// <summary>
   /// Default constructor
   /// </summary>
   public SearchBox ()
      {
      InitializeComponent ();

      // Reads the tooltip strings from the resources stored for this type. The button images are
      // loaded separately in InitializeComponent.
      System.Resources.ResourceManager resMan = new ResourceManager (typeof (SearchBox));
      
      m_buttonSearch.ToolTip = (string)resMan.GetObject ("ToolTip_Search");
      m_buttonCancel.ToolTip = (string)resMan.GetObject ("ToolTip_Cancel");
      m_buttonDropDown.ToolTip = (string)resMan.GetObject ("ToolTip_Dropdown");
      m_toolTipTextBox.SetToolTip (m_textBoxSearch, (string)resMan.GetObject ("ToolTip_TextBox"));
      
      // Replaces the designer's expand image with the one that matches m_expanded and sets the
      // button's tooltip. It must run after InitializeComponent has created the button.
      UpdateExpandButton ();
      }
      
#endregion

#region Events

   /// <summary>
   /// Fires when search button is clicked
   /// </summary>
   public event EventHandler SearchClick;

   /// <summary>
   /// Fires when cancel button is clicked
   /// </summary>
   public event EventHandler CancelClick;

   /// <summary>
   /// Fires when expand button is clicked
   /// </summary>
   public event EventHandler ExpandClick;
   
   /// <summary>
   /// Fires when dropdown button is clicked
   /// </summary>
   public event EventHandler<DropDownMenuEventArgs> DropDownClick;

#endregion
   

#region Properties

   /// <summary>
   /// Get/set the search text
   /// </summary>
   public string Text
      {
      get
         {
         return m_textBoxSearch.Text;
         }
      set
         {
         m_textBoxSearch.Text = value;
         
         // Calls the change handler directly, so a programmatic assignment always leaves the
         // search button showing and the cancel button hidden, whatever the new value is.
         Search_TextChanged (m_textBoxSearch, EventArgs.Empty);
         }
      }

   /// <summary>
   /// Get/set the text shown on the empty textbox
   /// </summary>
   public string SearchTextPrompt
      {
      get
         {
         return m_textBoxSearch.WatermarkText;
         }
      set
         {
         m_textBoxSearch.WatermarkText = value;
         }
      }
      
   /// <summary>
   /// Get/set the tooltip for the Search button
   /// </summary>
   public string ToolTipSearch
      {
      get
         {
         return m_buttonSearch.ToolTip;
         }
      set
         {
         m_buttonSearch.ToolTip = value;
         }
      }

   /// <summary>
   /// Get/set the tooltip for the Cancel button
   /// </summary>
   public string ToolTipCancel
      {
      get
         {
         return m_buttonCancel.ToolTip;
         }
      set
         {
         m_buttonCancel.ToolTip = value;
         }
      }

   /// <summary>
   /// Get/set the tooltip for the Dropdown button
   /// </summary>
   public string ToolTipDropDown
      {
      get
         {
         return m_buttonDropDown.ToolTip;
         }
      set
         {
         m_buttonDropDown.ToolTip = value;
         }
      }

   /// <summary>
   /// Get/set the tooltip for the search textbox
   /// </summary>
   public string ToolTipTextBox
      {
      get
         {
         // Reads from the separate ToolTip component attached to the text box, not from a
         // TransparentButton's own tooltip.
         return m_toolTipTextBox.GetToolTip (m_textBoxSearch);
         }
      set
         {
         m_toolTipTextBox.SetToolTip (m_textBoxSearch, value);
         }
      }

   /// <summary>
   /// Gets/sets expanded state
   /// </summary>
   public bool Expanded
      {
      get
         {
         return m_expanded;
         }
      set
         {
         // Assigning the current value does nothing, so ExpandClick is raised only on a real
         // change.
         if (value == m_expanded)
            {
            return;
            }

         m_expanded = value;
         UpdateExpandButton ();
         // Collapsing puts keyboard focus back in the search text box.
         if (!m_expanded)
            {
            m_textBoxSearch.Focus ();
            }
         // Raised for both expand-button clicks and assignments from code, after the image and
         // tooltip have already been swapped.
         OnExpand ();
         }
      }
   
#endregion

#region Public Methods
   /// <summary>
   /// Perform search operation
   /// </summary>
   public void Search ()
      {
      // The Enter key, the search button and this call all pass through OnSearchClick, so a
      // subclass override of it sees every search.
      OnSearchClick ();
      }

   /// <summary>
   /// Clear all existing search criteria and reset the search box
   /// </summary>
   public void Clear ()
      {
      // The cancel button and this call both go through OnCancelClick, which empties the text
      // before it raises CancelClick.
      OnCancelClick ();
      }
#endregion

#region Event Handlers
      
   /// <summary>
   /// Catch Return key press event on the search text box
   /// </summary>
   private void Search_KeyPress (object sender, System.Windows.Forms.KeyPressEventArgs e)
      {
      // Converting Keys.Return to a char gives the carriage return character that KeyPress
      // delivers for the Enter key.
      if (e.KeyChar == Convert.ToChar (System.Windows.Forms.Keys.Return, CultureInfo.InvariantCulture))
         {
         Search ();
         // Marking the key as handled stops the text box from processing the Enter character
         // itself.
         e.Handled = true;
         }
      }

   /// <summary>
   /// Click on the search button -> start search
   /// </summary>
   private void SearchButton_Click (object sender, System.EventArgs e)
      {
      Search ();
      }

   /// <summary>
   /// Click on the cancel button -> clear search
   /// </summary>
   private void CancelButton_Click (object sender, System.EventArgs e)
      {
      Clear ();
      }

    /// <summary>
    /// Click on drop down button -> show the drop down menu
    /// </summary>
   private void DropDownButton_Click (object sender, System.EventArgs e)
      {
      OnDropDownClick ();
      }

   /// <summary>
   /// Resets the state of the drop down button when the menu disappears
   /// </summary>
   private void DropDownMenu_Closed (object sender, System.Windows.Forms.ToolStripDropDownClosedEventArgs e)
      {
      // While a search is active the cancel button is visible and the drop-down button stays
      // opaque. Otherwise the drop-down button goes back to transparent when the menu closes.
      m_buttonDropDown.IsTransparent = !m_buttonCancel.Visible;
      }

   private void m_buttonExpand_Click (object sender, System.EventArgs e)
      {
      // Goes through the property setter, so the image swap, the focus change and ExpandClick all
      // follow.
      Expanded = !Expanded;
      }

   /// <summary>
   /// Chooses by state: the collapse image and minimize tooltip when expanded, the expand image and
   /// tooltip otherwise. Each call creates a ResourceManager over the same resources the
   /// constructor reads.
   /// </summary>
   private void UpdateExpandButton ()
      {
      System.Resources.ResourceManager resMan = new ResourceManager (typeof (SearchBox));
      if (Expanded)
         {
         m_buttonExpand.Image = (System.Drawing.Image)resMan.GetObject ("Collapse.Image");
         m_buttonExpand.ToolTip = (string)resMan.GetObject ("ToolTip_Minimize");
         }
      else
         {
         m_buttonExpand.Image = (System.Drawing.Image)resMan.GetObject ("Expand.Image");
         m_buttonExpand.ToolTip = (string)resMan.GetObject ("ToolTip_Expand");
         }
      }

   /// <summary>
   /// Typing in the search box -> update the GUI
   /// </summary>
   private void Search_TextChanged (object sender, System.EventArgs e)
      {
      // Any edit, including the clearing done by OnCancelClick, returns the shared slot to the
      // search button. Cancel is therefore offered only until the text changes.
      m_buttonSearch.Visible = true;
      m_buttonCancel.Visible = false;
      }

#endregion

#region Protected Methods

   /// <summary>
   /// Fires the SearchClick event
   /// </summary>
   protected virtual void OnSearchClick ()
      {
      // Whitespace-only text is ignored. "  " trims to length 0, so there is no UI change and no
      // SearchClick, while "a b" trims to length 3 and goes on.
      if (Text.Trim ().Length == 0)
         {
         return;
         }
      // Update the UI
      m_buttonSearch.Visible = false;
      // The search and cancel buttons sit at the same x of 350, so this swap changes which button
      // occupies the shared slot.
      m_buttonCancel.Visible = true;
      // The drop-down button stays opaque while a search is active. DropDownMenu_Closed keeps it
      // opaque for as long as the cancel button is visible.
      m_buttonDropDown.IsTransparent = false;

      // Fire the event
      if (SearchClick != null)
         {
         // Raised after the UI update, so handlers already see the cancel button showing.
         SearchClick (this, EventArgs.Empty);
         }
      }

   /// <summary>
   /// Fires the CancelClick event
   /// </summary>
   virtual protected void OnCancelClick ()
      {
      // Update the UI
      m_buttonCancel.Visible = false;
      m_buttonSearch.Visible = true;
      // Clearing raises TextChanged, and Search_TextChanged then repeats the two visibility
      // settings made above.
      m_textBoxSearch.Clear ();
      m_buttonDropDown.IsTransparent = true;

      // Fire the event
      if (CancelClick != null)
         {
         // Raised after the text has been emptied, so handlers read an empty Text.
         CancelClick (this, EventArgs.Empty);
         }
      }

      /// <summary>
      /// Fires the DropDownClick event
      /// </summary>
      protected virtual void OnDropDownClick ()
      {
      if (m_dropDownMenu == null)
         {
         // Show/close to create it's handle
         m_dropDownMenu = new ContextMenuStrip ();
         // This handler resets the drop-down button's look every time the menu hides, including
         // the hidden first show below.
         m_dropDownMenu.Closed += new ToolStripDropDownClosedEventHandler (DropDownMenu_Closed);
         // The placeholder gives the menu something to show during this first Show call and is
         // removed again right after Close.
         m_dropDownMenu.Items.Add ("Dummy");
         m_dropDownMenu.Show (this, 0, 0);
         m_dropDownMenu.Close ();
         
         // The placeholder is removed so the first subscriber sees an empty menu. The reused menu
         // is also emptied before every DropDownClick, so items added on earlier clicks do not
         // carry over.
         m_dropDownMenu.Items.Clear ();
         }

      m_dropDownMenu.Items.Clear ();
      // Handlers add items to the menu passed in the event args. If nothing subscribes, the menu
      // stays empty.
      if (DropDownClick != null)
         {
         DropDownClick (this, new DropDownMenuEventArgs (m_dropDownMenu));
         }
         
      // An empty menu is not shown, and the drop-down button keeps its current look.
      if (m_dropDownMenu.Items.Count > 0)
         {
         // The button stays highlighted while the menu is open. DropDownMenu_Closed restores it
         // afterwards.
         m_buttonDropDown.IsTransparent = false;

          // Anchor it to the top-right corner of the display
         Point loc = new Point (m_textBoxSearch.Width + m_buttonSearch.Width + m_buttonDropDown.Width + 6 - m_dropDownMenu.Width, Height);
         // With the designer sizes, x is 346 + 18 + 14 + 6 = 384 minus the menu width, so the
         // menu's right edge lands at 384, just past the 383-pixel panel. y equals Height, which
         // places the menu directly below the control.
         m_dropDownMenu.Show (this, loc);
         }
      }

   /// <summary>
   /// Re-center the panels
   /// </summary>        
   protected override void OnLayout (LayoutEventArgs e)
      {
      // Base layout runs first, so anchoring has already resized the panel and moved the expand
      // button before they are centred vertically.
      base.OnLayout (e);
      // Only the vertical position changes, and odd gaps round up. A Height of 24 with the
      // 21-pixel panel gives (24 - 21 + 1) / 2 = 2, and a Height of 21 gives 0.
      m_panel.Location = new Point (m_panel.Location.X, (Height - m_panel.Height + 1) / 2);
      m_buttonExpand.Location = new Point (m_buttonExpand.Location.X, (Height - m_buttonExpand.Height + 1) / 2);
      }


   /// <summary>
   /// Called when expanded is changed.
   /// </summary>
   protected virtual void OnExpand ()
      {
      if (ExpandClick != null)
         {
         ExpandClick (this, EventArgs.Empty);
         }
      }

#endregion

#region Form Code

   protected override void Dispose (bool disposing)
      {
      // The container holds the text box tooltip component. Child controls are disposed by the
      // base Control.Dispose.
      if (disposing && (components != null))
         {
         components.Dispose ();
         }
      base.Dispose (disposing);
      }

   private void InitializeComponent ()
      {
      // This container owns m_toolTipTextBox, so Dispose can release it.
      this.components = new System.ComponentModel.Container ();
      // Loads each button's image by resource key.
      ComponentResourceManager resMan = new ComponentResourceManager (typeof (SearchBox));

      this.m_toolTipTextBox = new System.Windows.Forms.ToolTip (this.components);
      this.m_panel = new BorderPanel ();
      this.m_textBoxSearch = new WatermarkTextBox ();
      this.m_buttonExpand = new TransparentButton ();
      this.m_buttonSearch = new TransparentButton ();
      this.m_buttonCancel = new TransparentButton ();
      this.m_buttonDropDown = new TransparentButton ();
      // Layout is suspended on both the panel and this control while the children are configured,
      // and resumed at the end.
      this.m_panel.SuspendLayout ();
      this.SuspendLayout ();

      // 
      // m_buttonExpand
      //
      this.m_buttonExpand.IsTransparent = true;
      // Anchored top-right, so the expand button stays at the right edge when SearchBox is
      // widened.
      this.m_buttonExpand.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      this.m_buttonExpand.BackColor = System.Drawing.Color.Transparent;
      this.m_buttonExpand.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.m_buttonExpand.Cursor = System.Windows.Forms.Cursors.Hand;
      this.m_buttonExpand.ForeColor = System.Drawing.SystemColors.ControlText;
      this.m_buttonExpand.Image = (System.Drawing.Image)resMan.GetObject ("Expand.Image");
      // The expand button sits at x 384, one pixel to the right of the panel, which ends at 383.
      this.m_buttonExpand.Location = new System.Drawing.Point (384, 1);
      this.m_buttonExpand.Name = "m_buttonExpand";
      this.m_buttonExpand.Size = new System.Drawing.Size (18, 19);
      this.m_buttonExpand.TabIndex = 4;
      this.m_buttonExpand.TabStop = false;
      this.m_buttonExpand.Click += new System.EventHandler (this.m_buttonExpand_Click);
      // 
      // m_panel
      // 
      this.m_panel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.m_panel.BackColor = System.Drawing.SystemColors.Window;
      this.m_panel.BorderStyle = System.Windows.Forms.BorderStyle.None;
      // The panel hosts the text box and three buttons. The expand button is added directly to
      // SearchBox instead.
      this.m_panel.Controls.Add (this.m_textBoxSearch);
      this.m_panel.Controls.Add (this.m_buttonSearch);
      this.m_panel.Controls.Add (this.m_buttonCancel);
      this.m_panel.Controls.Add (this.m_buttonDropDown);

      this.m_panel.Location = new System.Drawing.Point (0, 0);
      this.m_panel.Margin = new System.Windows.Forms.Padding (0);
      this.m_panel.Name = "m_panel";
      this.m_panel.Size = new System.Drawing.Size (383, 21);
      this.m_panel.TabIndex = 10;
      // 
      // m_textBoxSearch
      // 
      this.m_textBoxSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
      this.m_textBoxSearch.BackColor = System.Drawing.SystemColors.Window;
      this.m_textBoxSearch.BorderStyle = System.Windows.Forms.BorderStyle.None;
      // The text box starts 3 pixels inside the panel frame and, at width 346, ends at 349, just
      // left of the shared slot at 350. Left-right anchoring gives it any extra width.
      this.m_textBoxSearch.Location = new System.Drawing.Point (3, 3);
      this.m_textBoxSearch.Name = "m_textBoxSearch";
      this.m_textBoxSearch.Size = new System.Drawing.Size (346, 13);
      this.m_textBoxSearch.TabIndex = 0;
      // TextChanged restores the search button, and KeyPress catches Enter.
      this.m_textBoxSearch.TextChanged += new System.EventHandler (this.Search_TextChanged);
      this.m_textBoxSearch.KeyPress += new System.Windows.Forms.KeyPressEventHandler (this.Search_KeyPress);
      // 
      // m_buttonSearch
      // 
      this.m_buttonSearch.IsTransparent = true;
      // With hot tracking off, hovering over this button paints a flat background instead of the
      // hover gradient.
      this.m_buttonSearch.HotTracking = false;
      this.m_buttonSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.m_buttonSearch.BackColor = System.Drawing.Color.Transparent;
      this.m_buttonSearch.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.m_buttonSearch.Cursor = System.Windows.Forms.Cursors.Hand;
      this.m_buttonSearch.ForeColor = System.Drawing.SystemColors.ControlText;
      this.m_buttonSearch.Image = (System.Drawing.Image)resMan.GetObject ("Search.Image");
      this.m_buttonSearch.Location = new System.Drawing.Point (350, 1);
      this.m_buttonSearch.Name = "m_buttonSearch";
      this.m_buttonSearch.Size = new System.Drawing.Size (18, 19);
      this.m_buttonSearch.TabIndex = 1;
      this.m_buttonSearch.TabStop = false;
      this.m_buttonSearch.Click += new System.EventHandler (this.SearchButton_Click);
      // 
      // m_buttonCancel
      //
      this.m_buttonCancel.Visible = false; 
      // The cancel button starts hidden. It keeps the default FixedSingle border and
      // non-transparent look, so when shown it draws a frame and the idle gradient.
      this.m_buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.m_buttonCancel.BackColor = System.Drawing.SystemColors.Control;
      this.m_buttonCancel.Cursor = System.Windows.Forms.Cursors.Hand;
      this.m_buttonCancel.ForeColor = System.Drawing.SystemColors.ControlText;
      this.m_buttonCancel.Image = (System.Drawing.Image)resMan.GetObject ("Cancel.Image");
      // At y 0 with height 21 it fills the panel's full height, unlike the other buttons, which
      // are 19 pixels tall at y 1.
      this.m_buttonCancel.Location = new System.Drawing.Point (350, 0);
      this.m_buttonCancel.Name = "m_buttonCancel";
      this.m_buttonCancel.Size = new System.Drawing.Size (18, 21);
      this.m_buttonCancel.TabIndex = 2;
      this.m_buttonCancel.TabStop = false;
      this.m_buttonCancel.Click += new System.EventHandler (this.CancelButton_Click);
      // 
      // m_buttonDropDown
      //
      this.m_buttonDropDown.IsTransparent = true;
      this.m_buttonDropDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.m_buttonDropDown.BackColor = System.Drawing.Color.Transparent;
      this.m_buttonDropDown.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.m_buttonDropDown.Cursor = System.Windows.Forms.Cursors.Hand;
      this.m_buttonDropDown.ForeColor = System.Drawing.SystemColors.ControlText;
      this.m_buttonDropDown.Image = (System.Drawing.Image)resMan.GetObject ("Dropdown.Image");
      // At x 368 with width 14, the button's right edge is 382, inside the 383-pixel panel.
      this.m_buttonDropDown.Location = new System.Drawing.Point (368, 1);
      this.m_buttonDropDown.Name = "m_buttonDropDown";
      this.m_buttonDropDown.Size = new System.Drawing.Size (14, 19);
      this.m_buttonDropDown.TabIndex = 3;
      this.m_buttonDropDown.TabStop = false;
      this.m_buttonDropDown.Click += new System.EventHandler (this.DropDownButton_Click);
      // 
      // SearchBox
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF (6F, 13F);
      // Child sizes scale with the font relative to the 6 by 13 base set above.
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.Transparent;
      this.Controls.Add (this.m_buttonExpand);
      this.Controls.Add (this.m_panel);
      this.Margin = new System.Windows.Forms.Padding (0);
      this.Name = "SearchBox";
      // The width of 404 holds the 383-pixel panel plus the 18-pixel expand button at 384, which
      // ends at 402.
      this.Size = new System.Drawing.Size (404, 21);

      // Layout is resumed without an immediate pass, then PerformLayout applies the panel's layout
      // once, after all of its children are set.
      this.m_panel.ResumeLayout (false);
      this.m_panel.PerformLayout ();
      this.ResumeLayout (false);
      }

   private WatermarkTextBox   m_textBoxSearch;
   private TransparentButton  m_buttonSearch;
   private TransparentButton  m_buttonCancel;
   private TransparentButton  m_buttonDropDown;
   /// <summary>
   /// A separate ToolTip for the plain text box, since only TransparentButton carries its own
   /// tooltip.
   /// </summary>
   private System.Windows.Forms.ToolTip m_toolTipTextBox;
   private IContainer         components;

   BorderPanel m_panel;
#endregion

   }

   /// <summary>
   /// Event arguments for event fired when the search box's drop-down menu of choices is going to be shown.
   /// The drop-down menu is initially empty and it is the responsibility of the subscriber to populate its
   /// choices before it will be shown.
   /// </summary>
   public class DropDownMenuEventArgs : EventArgs
   {
      /// <summary>
      /// This is the same menu instance that SearchBox reuses. Items added here are what gets
      /// shown, and they are cleared before the next click.
      /// </summary>
      private ContextMenuStrip   m_contextMenuStrip;
      
      public DropDownMenuEventArgs (ContextMenuStrip contextMenuStrip)
         {
         m_contextMenuStrip = contextMenuStrip;
         }

      /// <summary>
      /// Gets the the search box's drop-down context menu strip of the SearchBox control.
      /// Can be used to add menu items to be displayed to the user on the drop-down.
      /// </summary>
      public ContextMenuStrip ContextMenu
      {
         get
         {
            return m_contextMenuStrip;
         }
      }
   }
   
   /// <summary>
   /// Defines a button class that can support transparent background color.
   /// </summary>
   class TransparentButton: Control
      {
      public TransparentButton ()
         {
         // UserPaint and AllPaintingInWmPaint route all drawing through OnPaint.
         // SupportsTransparentBackColor is what allows BackColor to be Color.Transparent, as
         // SearchBox assigns. ResizeRedraw and double buffering repaint the gradient cleanly when
         // the button is resized.
         SetStyle (ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | 
                   ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
         // Each button owns the ToolTip component that its ToolTip property reads and writes.
         m_toolTip = new ToolTip (); 
         m_toolTip.Active = false; 
         }
         
      #region Public Properties
     
      /// <summary>
      /// Get/set transparent property
      /// </summary>
      public bool IsTransparent
         {
         get 
            { 
            return m_transparent; 
            }
         set
            {
            m_transparent = value;
            // Repainting lets the next paint choose between the flat fill and the gradient for the
            // idle state.
            Invalidate ();
            }
         }
      
      /// <summary>
      /// Get/set the tool tip
      /// </summary>
      public string ToolTip
         {
         get 
            { 
            // The text is stored for this control in the button's own ToolTip component.
            return m_toolTip.GetToolTip (this); 
            }
         set 
            { 
            m_toolTip.SetToolTip (this, value); 
            }
         }
      
      public Image Image
         {
         get 
            { 
            return m_image; 
            }
         set 
            { 
            m_image = value; 
            Invalidate (); 
            }
         }
      
      public bool HotTracking
         {
         get 
            { 
            return m_hotTracking; 
            }
         set 
            { 
            // This value is read only while painting the hover state.
            m_hotTracking = value; 
            }
         }
            
      public BorderStyle BorderStyle
         {
         get
            {
            return m_borderStyle;
            }
         set 
            {
            m_borderStyle = value;
            // A style of None removes the frame and lets the background fill the whole client
            // area.
            Invalidate ();
            }
         }
         
      #endregion
         
      #region Protected methods
      
      protected override void OnMouseDown (MouseEventArgs e)
         {
         base.OnMouseDown (e);
         if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
            // Capturing the mouse keeps move and release messages coming to this button even after
            // the pointer leaves it, so a press can be tracked outside its bounds.
            Capture = true;
            m_isCapturingMouse = true;
            m_buttonState = System.Windows.Forms.VisualStyles.VisualStyleElement.Button.PushButton.Pressed;
            Invalidate ();
            }
         }
      
      protected override void OnMouseMove (MouseEventArgs e)
         {
         base.OnMouseMove (e);
         
         // While the button is held, it shows Pressed only when the pointer is over it. Dragging
         // out shows Normal, and dragging back in shows Pressed again.
         if (m_isCapturingMouse)
            {
            Rectangle buttonRect = new Rectangle (0, 0, Width, Height);
            m_buttonState = System.Windows.Forms.VisualStyles.VisualStyleElement.Button.PushButton.Normal;
            if (buttonRect.Contains (e.X, e.Y))
               {
               m_buttonState = System.Windows.Forms.VisualStyles.VisualStyleElement.Button.PushButton.Pressed;
               }
               Capture = true;
            Invalidate ();
            return;
            }
         
         // Without a held press, any move marks the button Hot. Repainting only when the state
         // actually changes avoids a repaint on every mouse move.
         if (m_buttonState != System.Windows.Forms.VisualStyles.VisualStyleElement.Button.PushButton.Hot)
            {
            m_buttonState = System.Windows.Forms.VisualStyles.VisualStyleElement.Button.PushButton.Hot;
            Invalidate ();   // Redraw him now
            }
         }
      
      protected override void OnMouseUp (MouseEventArgs e)
         {
         base.OnMouseUp (e);
        
         // A release always ends in Normal, and the next mouse move makes the button Hot again.
         // The Click event itself is raised by the base Control.
         m_buttonState = System.Windows.Forms.VisualStyles.VisualStyleElement.Button.PushButton.Normal;
         Invalidate ();
            
         m_isCapturingMouse = false;
         Capture = false;
         
         Invalidate ();
         }
      
      protected override void OnMouseLeave (EventArgs e)
         {
         base.OnMouseLeave (e);
         // Restore to normal when the mouse has left
         if (!m_isCapturingMouse)
            {
            m_buttonState = System.Windows.Forms.VisualStyles.VisualStyleElement.Button.PushButton.Normal;
            Invalidate ();
            }
         }

      protected override void OnGotFocus (EventArgs e)
         {
         base.OnGotFocus (e);
         Invalidate ();
         }
      
      protected override void OnLostFocus (EventArgs e)
         {
         base.OnLostFocus (e);
         // A disabled button keeps its current state on losing focus.
         if (Enabled)
            {
            m_buttonState = System.Windows.Forms.VisualStyles.VisualStyleElement.Button.PushButton.Normal;
            }
         Invalidate ();
         }

      protected override void OnPaint (PaintEventArgs e)
         {
         // The order matters: the image is drawn over the background, and the border over both.
         DrawBackground (e);
         DrawImage (e);
         DrawBorder (e);
         }
         
      #endregion
                                 
      #region Private methods
      
      private void DrawBorder (PaintEventArgs e)
         {
         if (BorderStyle == System.Windows.Forms.BorderStyle.None)
            return;

         using (Pen pen = new Pen (m_borderColor))
            {
            // A one-pixel pen covers Width + 1 by Height + 1 pixels, so using Width - 1 and Height
            // - 1 keeps the right and bottom edges inside the control.
            e.Graphics.DrawRectangle (pen, this.ClientRectangle.Left, this.ClientRectangle.Top, this.Width - 1, this.Height - 1);
            }
         }

      private void DrawImage (PaintEventArgs e)
         {
         if (m_image != null)
            {
            // Centres the image, with integer division dropping any half pixel. For an 18 by 19
            // button and a 16 by 16 image, x = (0 + 18 - 16) / 2 = 1 and y = (0 + 19 - 16) / 2 =
            // 1.
            int x = (ClientRectangle.Left + ClientRectangle.Right - m_image.Width) / 2;
            int y = (ClientRectangle.Top + ClientRectangle.Bottom - m_image.Height) / 2;
            
            e.Graphics.DrawImage (m_image, x, y);
            }
         }
         
      private void DrawBackground (PaintEventArgs e)
         {
         Rectangle contentRect;
         if (BorderStyle == System.Windows.Forms.BorderStyle.None)
            {
            contentRect = new Rectangle (0, 0, Width, Height);
            }
         else
            {
            // With a border, the fill starts one pixel in at the top and left. The border painted
            // afterwards covers the outer edge.
            contentRect = new Rectangle (1, 1, Width - 1, Height - 1);
            }
         // These default gradient colours are kept for any state not matched below, such as
         // Disabled.
         Color g1 = Color.FromArgb (227, 239, 255);
         Color g2 = Color.FromArgb (191, 219, 255);
         
         if (m_buttonState != System.Windows.Forms.VisualStyles.VisualStyleElement.Button.PushButton.Disabled)
            {
            if (m_buttonState == System.Windows.Forms.VisualStyles.VisualStyleElement.Button.PushButton.Hot)
               {
               // With hot tracking off, hovering looks like the transparent idle state. It fills
               // with BackColor, or with the parent's colour when BackColor is transparent, which
               // relies on the button having a parent.
               if (!HotTracking)
                  {
                  Color parentColor = (BackColor == Color.Transparent) ? Parent.BackColor : BackColor;
                  using (Brush brush = new SolidBrush (parentColor))
                     {
                     e.Graphics.FillRectangle (brush, contentRect);
                     }
                  return;
                  }
                  
               // The hover gradient, used only when hot tracking is on.
               g1 = Color.FromArgb (255, 255, 222);
               g2 = Color.FromArgb (255, 203, 136);
               }
            else
            if (m_buttonState == System.Windows.Forms.VisualStyles.VisualStyleElement.Button.PushButton.Pressed)
               {
               // The pressed gradient, shown while the left button is held over the control.
               g1 = Color.FromArgb (248, 181, 106);
               g2 = Color.FromArgb (255, 208, 134);
               }
            else
               {
               // In the idle state a transparent button blends into its parent instead of drawing
               // the gradient. SearchBox uses this to keep buttons flat until they are active.
               if (IsTransparent)
                  {
                  Color parentColor = (BackColor == Color.Transparent) ? Parent.BackColor : BackColor;
                  using (Brush brush = new SolidBrush (parentColor))
                     {
                     e.Graphics.FillRectangle (brush, contentRect);
                     }
                  return;
                  }
               
               g1 = Color.FromArgb (227, 239, 255);
               g2 = Color.FromArgb (191, 219, 255);
               }
            }
         // A vertical gradient running from g1 at the top to g2 at the bottom.
         using (Brush brush = new System.Drawing.Drawing2D.LinearGradientBrush (contentRect, g1, g2, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
            {
            e.Graphics.FillRectangle (brush, contentRect);
            }
         }
         #endregion
      
      #region Private fields
      
      Image m_image;
      /// <summary>
      /// The pen colour used by DrawBorder.
      /// </summary>
      Color m_borderColor = System.Drawing.SystemColors.ControlDarkDark;
      ToolTip        m_toolTip;
      bool           m_transparent;
      bool           m_hotTracking = true;
      /// <summary>
      /// True from a left press until the release. It switches OnMouseMove and OnMouseLeave into
      /// press tracking.
      /// </summary>
      bool           m_isCapturingMouse;
      BorderStyle    m_borderStyle = BorderStyle.FixedSingle;
      
      /// <summary>
      /// Holds the current look. It is only compared against the PushButton elements to choose the
      /// paint and is never passed to a visual-style renderer here.
      /// </summary>
      System.Windows.Forms.VisualStyles.VisualStyleElement m_buttonState = System.Windows.Forms.VisualStyles.VisualStyleElement.Button.PushButton.Normal;
      #endregion
      
      }
        
        
    /// <summary>
    /// Defines a panel class that can support painted border color. 
    /// </summary>
    public class BorderPanel : Panel
       {
       public BorderPanel ()
          {
          // Painting goes through the OnPaint override below, which draws the frame.
          SetStyle (ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
         }
         
      #region Public Properties
     
      /// <summary>
      /// Get/set the border color property
      /// </summary>
      public Color BorderColor
         {
         get 
            { 
            return m_borderColor; 
            }
         set
            {
            m_borderColor = value;
            Invalidate ();
            }
         }
         
      #endregion
         
      #region Protected methods
      
      protected override void OnPaint (PaintEventArgs e)
         {
         // Using Width - 1 and Height - 1 keeps the right and bottom frame lines visible. The
         // frame is drawn with the system WindowFrame pen.
         Rectangle rect = new Rectangle (0, 0, this.Width - 1, this.Height - 1);
         e.Graphics.DrawRectangle (System.Drawing.SystemPens.WindowFrame, rect); 
         }
      
      #endregion
      
      #region Private fields
      
      private Color     m_borderColor = System.Drawing.SystemColors.ControlDark;
      
      #endregion
      
      }
}
