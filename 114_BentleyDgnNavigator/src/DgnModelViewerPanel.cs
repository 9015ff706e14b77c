/*
 * Hosts a DGN navigator viewport with an optional model tab strip along its bottom edge, lays both
 * out, and provides a popup list for picking a line weight. The content-group renderer finds each
 * viewer panel in a content panel and publishes it under one key in the extended parameters, the
 * session and the connection data. It then requires a DgnRepositoryConnection on that connection
 * and passes it to the viewer's sync. The sync rebinds the viewport, clears the set of markup
 * sheets the user has opened, and shows the tab strip only when at least two models are not
 * hidden. The popup draws its own six weight items and tracks the item under the mouse to paint a
 * gradient highlight.
 */
#pragma warning disable 1591
#define CODE_ANALYSIS
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Drawing.Drawing2D;

using Bentley.UI;
using Bentley.UI.Attributes;
using Bentley.GeometryNET;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.DgnPlatform;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Extensibility;
using Bentley.EC.Controls;
using Bentley.EC.Presentation.Navigation;
using Bentley.EC.Presentation.View;
using Bentley.EC.Persistence.Query;
using Bentley.DgnECPlugin;

namespace Bentley.DgnNavigator
{
    public partial class DgnModelViewerPanel : Panel
    {
        /// <summary>
        /// Shared key for two steps: FetchModelList adds the markup icon to the strip's image list
        /// under it, and OnTabCreated looks the icon's index up by it.
        /// </summary>
        private static String MarkupModelKey = "MarkupModel";

        private ModelTabStrip     m_modelList;
        private DgnNavigatorPanel    m_viewPanel;
        private bool              m_showModelTab;
        private bool              m_showMarkupModelImages;
        /// <summary>
        /// Model IDs of markup sheets that have been activated since the last successful sync.
        /// OnTabActive adds to it, OnTabCreated reads it to decide tab visibility, and
        /// SyncWithRepositoryConnection clears it.
        /// </summary>
        private ArrayList         m_visibleMarkups;
        private ContextMenuStrip  m_contextMenuStrip;

        /// <summary>
        /// Builds the tab strip and its context menu on the first call and returns the cached
        /// instance on every later call. Only the ShowModelTab setter calls it, and that setter
        /// sets m_showModelTab first, so the strip's y position is computed with the 20-pixel
        /// height. For example, a 300-pixel-high panel places the strip at y = 280.
        /// </summary>
        private ModelTabStrip FetchModelList()
        {
            System.Windows.Forms.ContextMenuStrip contextMenuStrip;

            if (null != m_modelList)
                return m_modelList;

            m_modelList = new ModelTabStrip();
            // Anchoring to the bottom, left and right keeps the strip pinned to the lower edge and
            // full width as the panel resizes. Only its initial location is computed here.
            m_modelList.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            m_modelList.ModelTabCreated += new ModelTabStrip.ModelTabCreatedEventHandler(this.OnTabCreated);
            m_modelList.ModelTabClosed += new ModelTabStrip.ModelTabClosedEventHandler(this.OnTabClosed);
            m_modelList.ModelTabActive += new ModelTabStrip.ModelTabActiveEventHandler(this.OnTabActive);
            m_modelList.Height = 20;
            m_modelList.Location = new System.Drawing.Point(0, this.Height - GetModelListViewHeight());
            m_modelList.Width = this.Width;

            // The icon and menu texts come from the LocalizableStrings resources of the assembly
            // that contains DgnNavigatorPanel.
            Assembly  thisAssem = Assembly.GetAssembly(typeof(DgnNavigatorPanel));
            ResourceManager rm = new ResourceManager("LocalizableStrings", thisAssem);

            System.Drawing.Icon stripImage = (System.Drawing.Icon) rm.GetObject ("ShowMarkup");
            // If the resource has no icon, nothing is added under the key. IndexOfKey in
            // OnTabCreated then yields -1, which leaves the markup tab without an image.
            if (null != stripImage)
                m_modelList.ImageList.Images.Add (MarkupModelKey, stripImage);

            // Initialize contextMenuStrip
            m_contextMenuStrip = contextMenuStrip = new System.Windows.Forms.ContextMenuStrip();
            contextMenuStrip.Name = "contextMenuStrip1";

            System.Windows.Forms.ToolStripMenuItem sheetMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            sheetMenuItem.CheckOnClick      = true;
            sheetMenuItem.DisplayStyle      = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            sheetMenuItem.Name              = "MarkupModels";
            sheetMenuItem.Text              = rm.GetString ("Menu_ShowSheetModelImages");
            sheetMenuItem.Click            += new System.EventHandler(this.ShowSheetModelImages_Click);

            m_contextMenuStrip.Items.Add (sheetMenuItem);

            System.Windows.Forms.ToolStripMenuItem designMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            designMenuItem.CheckOnClick     = true;
            designMenuItem.DisplayStyle     = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            designMenuItem.Name             = "DesignModels";
            designMenuItem.Text             = rm.GetString ("Menu_ShowDesignModelImages");
            designMenuItem.Click           += new System.EventHandler(this.ShowDesignModelImages_Click);

            m_contextMenuStrip.Items.Add (designMenuItem);

            System.Windows.Forms.ToolStripMenuItem markupMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            markupMenuItem.CheckOnClick     = true;
            markupMenuItem.DisplayStyle     = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            markupMenuItem.Name             = "MarkupModels";
            markupMenuItem.Text             = rm.GetString ("Menu_ShowMarkupModelImages");
            markupMenuItem.Click           += new System.EventHandler(this.ShowMarkupModelImages_Click);

            m_contextMenuStrip.Items.Add (markupMenuItem);

            // Hookup ContextMenuStrip
            m_modelList.ContextMenuStrip    = m_contextMenuStrip;

            return m_modelList;
            }

        /// <summary>
        /// Height reserved for the strip: 20 pixels when it is shown, 0 when it is hidden. OnResize
        /// subtracts this from the panel height.
        /// </summary>
        private int GetModelListViewHeight()
            {
            return this.m_showModelTab ? 20 : 0;
            }

        /// <summary>
        /// One pixel of spacing between the viewport and the strip, reserved only while the strip
        /// is shown.
        /// </summary>
        private int GetListPadding()
            {
            return this.m_showModelTab ? 1 : 0;
            }

        /// <summary>
        /// Markup sheet tabs can be closed and start hidden unless their model was already
        /// activated since the last sync. Non-markup tabs are left as the strip created them.
        /// </summary>
        private void OnTabCreated(object sender, TabEventArgs e)
            {
            if (e.IsMarkupSheet)
                {
                e.Tab.ShowCloseIcon = true;
                e.Tab.Visible = m_visibleMarkups.Contains (e.ModelID);

                if (this.ShowMarkupModelImages)
                    {
                    e.Tab.ImageIndex    = m_modelList.ImageList.Images.IndexOfKey (MarkupModelKey);
                    e.Tab.HotImageIndex = e.Tab.ImageIndex;
                    }
                }
            }

        /// <summary>
        /// Records a markup sheet the first time it becomes active, so a tab re-created for it
        /// later is made visible. The Contains check keeps IDs unique in the list.
        /// </summary>
        private void OnTabActive(object sender, TabEventArgs e)
            {
            if (e.IsMarkupSheet && !(m_visibleMarkups.Contains (e.ModelID)))
                m_visibleMarkups.Add (e.ModelID);
            }

        /// <summary>
        /// With CheckOnClick set, the item's Checked state has already been toggled when Click
        /// fires, so it holds the newly chosen state.
        /// </summary>
        private void ShowSheetModelImages_Click(object sender, System.EventArgs e)
            {
            ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
            m_modelList.ShowSheetModelImages = menuItem.Checked;
            }

        private void ShowDesignModelImages_Click(object sender, System.EventArgs e)
            {
            ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
            m_modelList.ShowDesignModelImages = menuItem.Checked;
            }

        /// <summary>
        /// Routes through the ShowMarkupModelImages property rather than the strip, because that
        /// property stores the flag and refreshes the strip.
        /// </summary>
        private void ShowMarkupModelImages_Click(object sender, System.EventArgs e)
            {
            ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
            this.ShowMarkupModelImages = menuItem.Checked;
            }

        /// <summary>
        /// Gives the viewport the full width and whatever height the strip does not take. A
        /// 300-pixel-high panel yields a 279-pixel viewport with the strip (300 − 20 − 1) and a
        /// 300-pixel viewport without it.
        /// </summary>
        protected override void OnResize(EventArgs e)
            {
            m_viewPanel.Size = new System.Drawing.Size(Width, Height - GetModelListViewHeight() - GetListPadding());
            base.OnResize(e);
            }

        /// <summary>
        /// Setting ShowModelTab to true runs its setter, which creates and adds the tab strip and
        /// resizes the viewport. The viewport's initial height of 80 is therefore replaced right
        /// away.
        /// </summary>
        public DgnModelViewerPanel (ECSession ecSession, RepositoryConnection connection, object  hub)
            {
            Name = "DgnViewPortContainer";

            m_viewPanel = new DgnNavigatorPanel(ecSession, connection, hub);
            m_viewPanel.Name     = "DgnViewPort";

            m_viewPanel.Height   = 80;
            m_viewPanel.Margin   = new System.Windows.Forms.Padding (0);

            System.Drawing.Size minSize = new Size();
            minSize.Height = 100;
            minSize.Width = 100;

            // A 100 by 100 minimum keeps room for the viewport above the 21 pixels reserved for
            // the strip.
            MinimumSize = minSize;
            Controls.Add(m_viewPanel);

            this.ShowModelTab = true;
            m_visibleMarkups = new ArrayList();

            return;
            }

        /// <summary>
        /// Detaches the three strip handlers that FetchModelList attached, so the strip no longer
        /// calls back into this panel after disposal.
        /// </summary>
        private void UnHookEvents()
        {
            this.m_modelList.ModelTabCreated -= new ModelTabStrip.ModelTabCreatedEventHandler(this.OnTabCreated);
            this.m_modelList.ModelTabClosed -= new ModelTabStrip.ModelTabClosedEventHandler(this.OnTabClosed);
            this.m_modelList.ModelTabActive -= new ModelTabStrip.ModelTabActiveEventHandler(this.OnTabActive);
        }

        /// <summary>
        /// Does nothing unless the viewport reports that it switched to the given connection, and
        /// it skips the tab update when the strip has never been created. For example, three models
        /// with one hidden give two visible models, so the strip is shown.
        /// </summary>
        public unsafe void SyncWithRepositoryConnection(DgnRepositoryConnection dgnConnection)
            {
            // Switch the viewport to use the new connection
            if (true == m_viewPanel.SyncWithRepositoryConnection(dgnConnection))
                {
                if (null != m_modelList)
                    {
                    // Clearing the list makes markup sheet tabs from the previous connection start
                    // hidden again.
                    m_visibleMarkups.Clear();
                    m_modelList.SetViewport(m_viewPanel.DgnViewport);
                
                    ModelIndexCollection modelIndeces = dgnConnection.DgnFile.GetModelIndexCollection (); // Retrieve the list of models
                    int numberOfVisibleModels = 0;
                    foreach (ModelIndex index in modelIndeces)
                        {
                        if (index.IsHidden != true)
                            numberOfVisibleModels++;
                        }

                    // With zero or one visible model the strip is removed, otherwise it is shown.
                    // The strip instance stays cached, so later syncs still reach it through m_modelList.
                    this.ShowModelTab = numberOfVisibleModels >= 2;
                    }
                }

            return;
            }

        public DgnNavigatorPanel ViewPanel { get { return m_viewPanel; } }

        /// <summary>
        /// The setter does nothing when the value is unchanged. Otherwise it adds or removes the
        /// cached strip between SuspendLayout and ResumeLayout, then re-sizes the viewport.
        /// </summary>
        public bool ShowModelTab
            {
            set
                {
                if (m_showModelTab != value)
                    {
                    m_showModelTab = value;

                    this.SuspendLayout();
                    if (false == value)
                        {
                        this.Controls.Remove(this.FetchModelList());
                        }
                    else
                        {
                        this.Controls.Add(this.FetchModelList());
                        }
                    this.ResumeLayout();

                    // Recompute the viewport height, since the strip's share of the height just
                    // changed. The base class receives the argument, so an empty one is passed.
                    this.OnResize (EventArgs.Empty);
                    }
                }

            get
                {
#pragma warning disable 6031
                return this.m_showModelTab;
#pragma warning restore 6031
                }
            }

        /// <summary>
        /// Requires that the strip already exists, since m_modelList is used directly.
        /// </summary>
        public void UpdateTabs()
            {
            m_modelList.Update();
            }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public IntPtr GetViewImage()
            {
            return m_viewPanel.GetViewImage();
            }

        /// <summary>
        /// A change is stored and the strip refreshed only when the strip exists. Before
        /// FetchModelList has run, an assignment leaves the flag unchanged. OnTabCreated reads this
        /// flag to decide whether markup tabs get the icon.
        /// </summary>
        public bool ShowMarkupModelImages
            {
            set
                {
                if (m_showMarkupModelImages != value)
                    {
                    ModelTabStrip tabList = m_modelList;
                    if (null != tabList)
                        {
                        m_showMarkupModelImages = value;
                        tabList.Update();
                        }
                    }
                }
            get { return m_showMarkupModelImages; }
            }

        /// <summary>
        /// When disposing, the finally block ensures the base class is disposed even if detaching
        /// the handlers throws.
        /// </summary>
        protected override void Dispose(bool disposing)
            {
            if (disposing)
                {
                try
                    {
                    this.UnHookEvents();
                    }
                finally
                    {
                    base.Dispose(true);
                    }

                return;
                }

            base.Dispose(false);

            return;
            }
        }

    /// <summary>
    /// Identifies the viewer's open event to EC consumers by an application name plus event code 1.
    /// </summary>
    public class DgnNavigatorViewOpenEvent : ECEvent
        {
        public static int EVENTCODE = 1;
        public static String APPLICATION = "Bentley.DgnNavigatorPanel.ViewEvent";

        public override String Application
            {
            get { return APPLICATION; }
            }
        public override Int32 EventCode
            {
            get { return EVENTCODE; }
            }
        }


    [ECExtension]
    public partial class DgnNavigatorContentGroupRenderer : IContentGroupRenderer, IContentGroupRefresh, ILoadSharedInstanceOnStartup, ICreateDgnHost
        {
        /// <summary>
        /// The display type this renderer handles, returned by DisplayTypes.
        /// </summary>
        private static string[] s_displayTypes = {"DgnViewPortDisplayType"};

        /// <summary>
        /// One key used for the same viewer panel in the extended parameters, the session and the
        /// connection's extended data.
        /// </summary>
        public static string DGNVIEWCONTEXT_KEY = "DgnViewContext";

        private static DgnViewHost s_host;

        public DgnNavigatorContentGroupRenderer() { }

        /// <summary>
        /// Only direct children of the content panel that are DgnModelViewerPanel instances are
        /// refreshed. Other controls are skipped.
        /// </summary>
        public virtual void RefreshContentGroup(ECSession session, Bentley.EC.AbstractUI.IAUISelectionControl selectionControl, ContentGroup group, ContentControl mainControl, Panel contentPanel, Collections.IExtendedParameters extendedParameters)
            {
            foreach (Control control in contentPanel.Controls)
                {
                DgnModelViewerPanel dgnPanel = control as DgnModelViewerPanel;
                if (null != dgnPanel)
                    {
                        DisplayDgnViewPanel(mainControl, dgnPanel, extendedParameters);
                    }
                }
            }

        /// <summary>
        /// Throws ObjectDisposedException for a disposed panel before anything is published or
        /// synced.
        /// </summary>
        private static void DisplayDgnViewPanel(ContentControl mainControl, DgnModelViewerPanel contentPanel, Collections.IExtendedParameters extendedParameters)
            {
            if(contentPanel.IsDisposed)
                {
                throw new ObjectDisposedException("contentPanel");
                }
#pragma warning disable 6031
            RepositoryConnection repConn = mainControl.BaseNodeRepositoryConnection;
#pragma warning restore 6031

            // The existing entry is removed before the new panel is stored under the same key.
            if (extendedParameters.ContainsKey (DGNVIEWCONTEXT_KEY))
                extendedParameters.Remove(DGNVIEWCONTEXT_KEY);
            extendedParameters[DGNVIEWCONTEXT_KEY] = contentPanel;
            repConn.Session[DGNVIEWCONTEXT_KEY] = contentPanel;
            repConn.ExtendedDataValueSetter[DGNVIEWCONTEXT_KEY] = contentPanel;

            // Ensure that the connection has a DgnRepositoryConnection open against it
            DgnRepositoryConnection connection = null;
            // With no DgnRepositoryConnection on the connection, the connection is closed through
            // the DGN EC provider and a ClosedRepositoryException is raised, so the viewer is
            // never synced against it.
            if (!Collections.NamedValueAccessor<DgnRepositoryConnectionAccessor, DgnRepositoryConnection>.TryGetFrom(repConn, out connection))
                {
                DgnECRepositoryConnectionProvider.Instance.Close(repConn, null);
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ClosedRepositoryException());
                }

            // Make sure that the view is using the current connection
            contentPanel.SyncWithRepositoryConnection(connection);
            }

        public virtual string[] DisplayTypes
            {
            get { return s_displayTypes; }
            }

        public static Host DgnHost
            {
            get { return s_host; }
            }
        }

    partial class LineWeightPopup : Popup
    {
        /// <summary>
        /// The session passed to the constructor and held for the popup's lifetime.
        /// </summary>
        ECSession m_session;
        /// <summary>
        /// Top and bottom colors of the vertical gradient that DrawFocus paints behind the hovered
        /// item. m_colorBorder outlines it.
        /// </summary>
        Color  m_colorHighlight1;
        Color  m_colorHighlight2;
        Color  m_colorBorder;
        /// <summary>
        /// Index of the item under the mouse, with -1 meaning no item. ListBox_DrawItem reads it to
        /// decide which row gets the highlight.
        /// </summary>
        int    m_hover = -1;
        FlickerFreeListBox m_listBox;

        /// <summary>
        /// Pairs a weight value with its preview image and owns that image, disposing it in
        /// Dispose.
        /// </summary>
        class LineWeightItem : IDisposable
            {
            int    m_weight;
            Image  m_image;

	        public LineWeightItem(int weight, Image image)
            {
            m_weight = weight;
            m_image = image;
            }

            public void Dispose()
                {
                Dispose(true);
                GC.SuppressFinalize(this);
                }

            protected virtual void Dispose(bool disposing)
                {
                if (disposing)
                    {
                    Image image = m_image;
                    if (null != image)
                        image.Dispose();
                    }
                }

	        public Image Image
                {
                get { return m_image; }
                }

	        public int Weight
                {
                get { return m_weight; }
                }

            /// <summary>
            /// The text drawn next to the image and also the text measured for the popup width, so
            /// both use the same culture-formatted weight.
            /// </summary>
            public override string ToString()
                {
                return m_weight.ToString(CultureInfo.CurrentCulture);
                }
            }

	    /// <summary>
	    /// Loads the six weight images, sizes the list box rows to fit them, and sizes the popup's
	    /// content control to show all six rows.
	    /// </summary>
	    public LineWeightPopup(ECSession session) : base(new UserControl())
            {
            m_session = session;
            m_colorHighlight1 = Color.FromArgb(0xff, 0xff, 0xff);
            m_colorHighlight2 = Color.FromArgb(0xff, 0xe4, 0x91);
            m_colorBorder = Color.FromArgb(0xff, 0xd5, 0x67);
            // Create Component
            // Panel
            AutoSize = true;

            // Owner-draw fixed mode gives every row the same ItemHeight, which the loop below
            // raises to the tallest image or the font height.
            m_listBox = new FlickerFreeListBox();
            m_listBox.DrawMode = DrawMode.OwnerDrawFixed;
            m_listBox.BorderStyle = BorderStyle.None;
            m_listBox.Dock = DockStyle.Fill;
            // Turning IntegralHeight off lets the list box fill the client area exactly, without
            // snapping to whole rows.
            m_listBox.IntegralHeight = false;
            m_listBox.DrawItem += new DrawItemEventHandler(ListBox_DrawItem);
            m_listBox.SelectedIndexChanged += new EventHandler(ListBox_SelectedIndexChanged);
            m_listBox.MouseMove += new MouseEventHandler (ListBox_MouseMove);

            // Add in the list of weights to the ListBox
            Assembly  thisAssem = Assembly.GetAssembly(typeof(DgnToolBarProvider));
            // Weights 0 to 5 are loaded from the resources named "lineweight0" through
            // "lineweight5" in the assembly that contains DgnToolBarProvider.
            ResourceManager rm = new ResourceManager("LocalizableStrings", thisAssem);
            int maxWidth = 0;
            using (Graphics graphics = m_listBox.CreateGraphics())
                {
                for (int weight = 0; weight < 6; weight++)
                    {
                    string imageResourceId = "lineweight" + weight;
                    Bitmap weightImage =  rm.GetObject(imageResourceId) as Bitmap;
                    Color transpColor = Color.White;
                    // White pixels become transparent so the hover gradient shows through behind
                    // the drawn line.
                    weightImage.MakeTransparent(transpColor);
                    LineWeightItem item = new LineWeightItem (weight, weightImage);
                    m_listBox.Items.Add (item);
                    SizeF size = graphics.MeasureString (item.ToString(), m_listBox.Font);
                    int width = (int) size.Width;
                    // The widest row sets the width. For example, a 40-pixel image with 8-pixel
                    // text gives a maxWidth of 48 and a client width of 48 + 17 = 65.
                    maxWidth = Math.Max (weightImage.Width + width, maxWidth);
                    int height1 = Math.Max (weightImage.Height, m_listBox.Font.Height);
                    m_listBox.ItemHeight = Math.Max(height1, m_listBox.ItemHeight);
                    }   
                }


            // UserControl
            UserControl control = (UserControl) Content;
            control.BackColor = SystemColors.Window;
            control.BorderStyle = BorderStyle.FixedSingle;
            // The height covers exactly six rows because six items are added above.
            control.ClientSize = new Size(maxWidth + 17, m_listBox.ItemHeight * 6);
            control.Controls.Add(m_listBox);

            // Content
            // Content: the control given to the base popup
            }

        /// <summary>
        /// Finds the first row whose rectangle contains the cursor and makes it the hover row. If
        /// no row contains the cursor, the previous hover row stays highlighted.
        /// </summary>
        void ListBox_MouseMove (object sender, MouseEventArgs e)
            {
            // Need to find the index of the item the mouse is over.
            for (int i = 0; i < m_listBox.Items.Count; i++)
                {
                Point mousePos = m_listBox.PointToClient (Control.MousePosition);
                Rectangle rect = m_listBox.GetItemRectangle(i);
                if (rect.Contains (mousePos))
                    {
                    this.SetHover (i);
                    break;
                    }
                }
            }

        /// <summary>
        /// Invalidates the old and new hover rows, so only those two rows are repainted by
        /// ListBox_DrawItem with the updated m_hover.
        /// </summary>
        void SetHover(int index)
            {
            int prevHoverIndex = m_hover;
            if (index != prevHoverIndex)
                {
                if (prevHoverIndex != -1)        // clear the former highilighted focus rectangle
                    {
                    Rectangle prevHoverBounds = m_listBox.GetItemRectangle(prevHoverIndex);
                    m_listBox.Invalidate (prevHoverBounds);
                    }

                m_hover = index;
                if (index != -1)                 // draw a new highlighted focus rectangle
                    {
                    Rectangle bounds = m_listBox.GetItemRectangle (index);
                    m_listBox.Invalidate (bounds);
                    }
                }
            }

        /// <summary>
        /// Paints one row: the background first, which erases a stale highlight, then the gradient
        /// if this is the hover row, then the image, then the weight text.
        /// </summary>
        void ListBox_DrawItem(object @object, DrawItemEventArgs e)
            {
            ListBox listBox = @object as ListBox;

            // Starting one pixel in, with widths reduced by one, leaves a one-pixel margin on both
            // sides of the highlight and the text.
            int left = e.Bounds.Left + 1;
            LineWeightItem item = listBox.Items [e.Index] as LineWeightItem;
            if (null != item)
                {
                // Background
                using (Brush brush = new SolidBrush (listBox.BackColor))
                    e.Graphics.FillRectangle (brush, e.Bounds);

                if (e.Index == m_hover)
                    {
                    Rectangle bounds = new Rectangle (left, e.Bounds.Top, e.Bounds.Right - left - 1, e.Bounds.Height);
                    this.DrawFocus (e.Graphics, bounds);
                    }

                left += 3;

                // Image
                int y = (e.Bounds.Top + (e.Bounds.Bottom + 1 - item.Image.Height)) / 2;
                // The image is vertically centered in the row. For a row from Top 0 to Bottom 20
                // and a 10-pixel image, y = (0 + 21 − 10) / 2 = 5.
                e.Graphics.DrawImage(item.Image, left, y);
                // The text starts five pixels after the image.
                left += item.Image.Width + 5;

                // Text
                Rectangle focusBounds = new Rectangle (left, e.Bounds.Top, e.Bounds.Right - left - 1, e.Bounds.Height);
                // NoWrap and center line alignment keep the weight on one line, centered
                // vertically in the row.
                StringFormat stringFormat = new StringFormat();
                stringFormat.FormatFlags = StringFormatFlags.NoWrap;
                stringFormat.LineAlignment = StringAlignment.Center;
                stringFormat.Alignment = StringAlignment.Near;
                RectangleF bounds2 = focusBounds;
                Color color = listBox.ForeColor;
                using (Brush textBrush = new SolidBrush (color))
                    e.Graphics.DrawString (item.ToString(), listBox.Font, textBrush, bounds2, stringFormat);
                }
            }

		/// <summary>
		/// Fills the rectangle with the vertical gradient, then draws the border with width and
		/// height reduced by one, because GDI+ outlines extend one pixel past the given size.
		/// </summary>
		private void DrawFocus(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds)
            {
            using (Pen pen = new Pen (m_colorBorder))
                {
                using (Brush brush = new LinearGradientBrush (bounds, m_colorHighlight1, m_colorHighlight2, LinearGradientMode.Vertical))
                    {
                    graphics.FillRectangle (brush, bounds);
                    graphics.DrawRectangle (pen, bounds.Left, bounds.Top, bounds.Width - 1, bounds.Height - 1);
                    }
                }
            }
        }
}
#pragma warning restore 1591
