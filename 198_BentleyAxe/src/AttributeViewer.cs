/*
 * Shows a node's attributes as an editable details-mode list inside the Apply/Reset viewer's
 * details panel. The list is created here and added to detailsPanel, which the base constructor
 * has already built, so this class's InitializeComponent must run after the base one.
 */
using System.Windows.Forms;
using System.Resources;
using System.Xml;
using System.Drawing;
using System.Xml.XPath;

namespace Bentley.Axe
{
    [ConfigurationTemplate("<Extension  menu=' ' view-mask=' ' view-name=' ' /> ")]
    [BriefDescription("A customized ApplyResetViewer designed to lay out XML attributes in a table.")]
    public class AttributeViewer : ApplyResetViewer
    {
				/// <summary>
				/// The list view placed in detailsPanel. InitializeComponent turns on label editing
				/// and sets its Tag to the XPath @*, which matches every attribute of the context
				/// element.
				/// </summary>
				private System.Windows.Forms.ListView m_listView;
				private System.Windows.Forms.ColumnHeader m_attribute;
				private System.ComponentModel.Container components = null;

        /// <summary>
        /// base() reaches ApplyResetViewer(true), which creates detailsPanel and the buttons before
        /// the list view is added.
        /// </summary>
        public AttributeViewer():base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
          if( disposing )
          {
            if(components != null)
              components.Dispose();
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
					System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AttributeViewer));
					this.m_attribute = new System.Windows.Forms.ColumnHeader();
					this.m_listView = new System.Windows.Forms.ListView();
					this.detailsPanel.SuspendLayout();

					// 
					// Sibling controls
					//
					this.resetButton.Name = "resetButton";

					this.applyButton.Name = "applyButton";

					this.applyResetPanel.Name = "applyResetPanel";

					this.detailsPanel.Controls.Add(this.m_listView);
					this.detailsPanel.Name = "detailsPanel";


					// 
					// m_listView
					// 
					this.m_listView.AccessibleDescription = resources.GetString("m_listView.AccessibleDescription");
					this.m_listView.AccessibleName = resources.GetString("m_listView.AccessibleName");
					this.m_listView.Alignment = ((System.Windows.Forms.ListViewAlignment)(resources.GetObject("m_listView.Alignment")));
					this.m_listView.AllowColumnReorder = true;
					this.m_listView.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_listView.Anchor")));
					this.m_listView.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_listView.BackgroundImage")));
					this.m_listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																											  this.m_attribute});
					this.m_listView.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_listView.Dock")));
					this.m_listView.Enabled = ((bool)(resources.GetObject("m_listView.Enabled")));
					this.m_listView.Font = ((System.Drawing.Font)(resources.GetObject("m_listView.Font")));
					this.m_listView.GridLines = true;
					this.m_listView.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_listView.ImeMode")));
					this.m_listView.LabelEdit = true;
					this.m_listView.LabelWrap = ((bool)(resources.GetObject("m_listView.LabelWrap")));
					this.m_listView.Location = ((System.Drawing.Point)(resources.GetObject("m_listView.Location")));
					this.m_listView.Name = "m_listView";
					this.m_listView.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_listView.RightToLeft")));
					this.m_listView.Size = ((System.Drawing.Size)(resources.GetObject("m_listView.Size")));
					this.m_listView.TabIndex = ((int)(resources.GetObject("m_listView.TabIndex")));
					this.m_listView.Tag = "@*";
					this.m_listView.Text = resources.GetString("m_listView.Text");
					this.m_listView.View = System.Windows.Forms.View.Details;
					this.m_listView.Visible = ((bool)(resources.GetObject("m_listView.Visible")));
					// 
					// m_attribute
					// 
					this.m_attribute.Text = resources.GetString("m_attribute.Text");
					this.m_attribute.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("m_attribute.TextAlign")));
					this.m_attribute.Width = ((int)(resources.GetObject("m_attribute.Width")));

					
					// 
					// AttributeViewer
					// 
					this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
					this.AccessibleName = resources.GetString("$this.AccessibleName");
					this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
					this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
					this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
					this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
					this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
					this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
					this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
					this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
					this.Name = "AttributeViewer";
					this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
					this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
					this.detailsPanel.ResumeLayout(false);

        }
        #endregion

				public override void Init(IEditor editor, XmlElement configurationData)
				{
						base.Init(editor, configurationData);

						//also set the context menu for the listview (because it's a child of this control):
						this.m_listView.ContextMenu = editor.ViewContextMenu;
						//also set the images for the listview:
						this.m_listView.SmallImageList = editor.NavigatorImageList;
						this.m_listView.LargeImageList = editor.NavigatorImageList;
				}
    }
}
