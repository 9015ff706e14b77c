/*
 * A Windows Forms navigator panel that searches the editor's focused XML document and lists the
 * matching nodes. Init reads its settings from the configuration element, builds the result
 * columns and subscribes to editor events. The editor's selection fixes the search location
 * (m_location). HandleSearch runs either the typed XPath or up to four generated text queries from
 * that location, and each matched node passes through AddListViewItem, which renders it, may move
 * to a parent, drops duplicates through m_nodeItemHash and stores a selection in the item's Tag.
 * Picking a result pushes that selection back into the editor, and the m_selecting flag stops that
 * echo from moving the search location.
 */
using System;
using System.Collections;
using System.ComponentModel;

using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;

namespace Bentley.Axe
{
    /// <summary>
    /// Implements an XPath-based XML document query tool.
    /// </summary>
    [ConfigurationTemplate("<Extension  navigator-name='Query' show-test='true()' image=' ' tooltip='XPath Query Navigator' />")]
    [BriefDescription("Implements an XPath-based XML document query tool.")]
	public class XPathSearchNavigator : UserControl, INavigator, IExtension
    {
        #region Constants and fields

        /// <summary>
        /// Column elements under the configuration element define the result columns: a title
        /// attribute gives the header and a select attribute gives an XPath evaluated against each
        /// matched node.
        /// </summary>
        protected const string COLUMN_ELEMENT = "Column";
        protected const string TITLE_ATTRIBUTE = "title";
        protected const string SELECT_ATTRIBUTE = "select";
        private const string SELECT_EXTENSIONS_XPATH = "Extension[@assembly and @class]";
        /// <summary>
        /// Read in Init with a default of false; when true, results the editor cannot show are
        /// replaced by their parent or dropped.
        /// </summary>
        protected const string ONLY_VIEWABLE_ATTRIBUTE = "only-viewable";
        /// <summary>
        /// Read in Init with a default of true, and copied into the full path check box.
        /// </summary>
        protected const string FULL_PATH_ATTRIBUTE = "full-path";

        private IEditor m_editor;
        private XmlElement m_configurationData;
        /// <summary>
        /// True only while DoSelect pushes a result into the editor's selection, so
        /// HandleSelectionChanged can ignore that change and keep the location where the search
        /// began.
        /// </summary>
        private bool m_selecting;
        private bool m_onlyViewable;
        /// <summary>
        /// Cached by GetFullRenderedPath on first use and reset to null by each search, so it is
        /// looked up again then.
        /// </summary>
        private TreeViewNavigator m_treeNav;
        /// <summary>
        /// Context node for queries, set from the editor selection; HandleSearch falls back to the
        /// current selection when it is null.
        /// </summary>
        private XmlNode m_location;
        private string m_searchCompleteMessage;
        private string m_resultsText;
        /// <summary>
        /// Maps each result's XmlNode to its ListViewItem; used to drop duplicates and to answer
        /// ContainsXmlNode and SelectXmlNode, and cleared by each search.
        /// </summary>
        private Hashtable m_nodeItemHash = new Hashtable();

        #endregion

        #region Construction, destruction, and initialization

        /// <summary>
        /// Construct an XPathSearchNavigator.
        /// </summary>
        public XPathSearchNavigator()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private ListView m_resultsListView;
        private TextBox m_expressionTextBox;
        private Label m_expressionLabel;
        private Label m_locationLabel;
        private Button m_searchButton;
        private ToolTip m_toolTip;
        private GroupBox m_optionsGroup;
        private RadioButton m_xpathRadio;
        private RadioButton m_textRadio;
        private CheckBox m_elemNameCheck;
        private CheckBox m_attrNameCheck;
        private CheckBox m_attrValueCheck;
        private CheckBox m_elemTextCheck;
        private Panel panel2;
        private CheckBox m_optionsCheck;
        private GroupBox m_textSearchOptions;
        private Panel m_topPanel;
        private TextBox m_locationText;
        private CheckBox m_fullPathCheck;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Layout values are read from the resource file by control name. The only fixed settings
        /// are the initial states: text mode chosen, attribute value, element text and options
        /// boxes checked, location box read only, and single selection in the results.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(XPathSearchNavigator));
            this.m_resultsListView = new System.Windows.Forms.ListView();
            this.m_expressionTextBox = new System.Windows.Forms.TextBox();
            this.m_expressionLabel = new System.Windows.Forms.Label();
            this.m_locationLabel = new System.Windows.Forms.Label();
            this.m_searchButton = new System.Windows.Forms.Button();
            this.m_textRadio = new System.Windows.Forms.RadioButton();
            this.m_xpathRadio = new System.Windows.Forms.RadioButton();
            this.m_attrValueCheck = new System.Windows.Forms.CheckBox();
            this.m_attrNameCheck = new System.Windows.Forms.CheckBox();
            this.m_elemNameCheck = new System.Windows.Forms.CheckBox();
            this.m_elemTextCheck = new System.Windows.Forms.CheckBox();
            this.m_optionsCheck = new System.Windows.Forms.CheckBox();
            this.m_locationText = new System.Windows.Forms.TextBox();
            this.m_optionsGroup = new System.Windows.Forms.GroupBox();
            this.m_fullPathCheck = new System.Windows.Forms.CheckBox();
            this.m_textSearchOptions = new System.Windows.Forms.GroupBox();
            this.m_topPanel = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.m_optionsGroup.SuspendLayout();
            this.m_textSearchOptions.SuspendLayout();
            this.m_topPanel.SuspendLayout();
			this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_resultsListView
            // 
            this.m_resultsListView.AccessibleDescription = resources.GetString("m_resultsListView.AccessibleDescription");
            this.m_resultsListView.AccessibleName = resources.GetString("m_resultsListView.AccessibleName");
            this.m_resultsListView.Alignment = ((System.Windows.Forms.ListViewAlignment)(resources.GetObject("m_resultsListView.Alignment")));
            this.m_resultsListView.AllowColumnReorder = true;
            this.m_resultsListView.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_resultsListView.Anchor")));
            this.m_resultsListView.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_resultsListView.BackgroundImage")));
            this.m_resultsListView.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_resultsListView.Dock")));
            this.m_resultsListView.Enabled = ((bool)(resources.GetObject("m_resultsListView.Enabled")));
            this.m_resultsListView.Font = ((System.Drawing.Font)(resources.GetObject("m_resultsListView.Font")));
            this.m_resultsListView.HideSelection = false;
            this.m_resultsListView.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_resultsListView.ImeMode")));
            this.m_resultsListView.LabelWrap = ((bool)(resources.GetObject("m_resultsListView.LabelWrap")));
            this.m_resultsListView.Location = ((System.Drawing.Point)(resources.GetObject("m_resultsListView.Location")));
            this.m_resultsListView.MultiSelect = false;
            this.m_resultsListView.Name = "m_resultsListView";
            this.m_resultsListView.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_resultsListView.RightToLeft")));
            this.m_resultsListView.Size = ((System.Drawing.Size)(resources.GetObject("m_resultsListView.Size")));
            this.m_resultsListView.TabIndex = ((int)(resources.GetObject("m_resultsListView.TabIndex")));
            this.m_resultsListView.Text = resources.GetString("m_resultsListView.Text");
            this.m_resultsListView.Visible = ((bool)(resources.GetObject("m_resultsListView.Visible")));
            this.m_resultsListView.SelectedIndexChanged += new System.EventHandler(this.HandleResultsSelectionChanged);
            // 
            // m_expressionTextBox
            // 
            this.m_expressionTextBox.AccessibleDescription = resources.GetString("m_expressionTextBox.AccessibleDescription");
            this.m_expressionTextBox.AccessibleName = resources.GetString("m_expressionTextBox.AccessibleName");
            this.m_expressionTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_expressionTextBox.Anchor")));
            this.m_expressionTextBox.AutoSize = ((bool)(resources.GetObject("m_expressionTextBox.AutoSize")));
            this.m_expressionTextBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_expressionTextBox.BackgroundImage")));
            this.m_expressionTextBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_expressionTextBox.Dock")));
            this.m_expressionTextBox.Enabled = ((bool)(resources.GetObject("m_expressionTextBox.Enabled")));
            this.m_expressionTextBox.Font = ((System.Drawing.Font)(resources.GetObject("m_expressionTextBox.Font")));
            this.m_expressionTextBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_expressionTextBox.ImeMode")));
            this.m_expressionTextBox.Location = ((System.Drawing.Point)(resources.GetObject("m_expressionTextBox.Location")));
            this.m_expressionTextBox.MaxLength = ((int)(resources.GetObject("m_expressionTextBox.MaxLength")));
            this.m_expressionTextBox.Multiline = ((bool)(resources.GetObject("m_expressionTextBox.Multiline")));
            this.m_expressionTextBox.Name = "m_expressionTextBox";
            this.m_expressionTextBox.PasswordChar = ((char)(resources.GetObject("m_expressionTextBox.PasswordChar")));
            this.m_expressionTextBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_expressionTextBox.RightToLeft")));
            this.m_expressionTextBox.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("m_expressionTextBox.ScrollBars")));
            this.m_expressionTextBox.Size = ((System.Drawing.Size)(resources.GetObject("m_expressionTextBox.Size")));
            this.m_expressionTextBox.TabIndex = ((int)(resources.GetObject("m_expressionTextBox.TabIndex")));
            this.m_expressionTextBox.Text = resources.GetString("m_expressionTextBox.Text");
            this.m_expressionTextBox.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("m_expressionTextBox.TextAlign")));
            this.m_expressionTextBox.Visible = ((bool)(resources.GetObject("m_expressionTextBox.Visible")));
            this.m_expressionTextBox.WordWrap = ((bool)(resources.GetObject("m_expressionTextBox.WordWrap")));
            this.m_expressionTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HandleExpressionKeyDown);
            this.m_expressionTextBox.TextChanged += new System.EventHandler(this.HandleExpressionChanged);
            // 
            // m_expressionLabel
            // 
            this.m_expressionLabel.AccessibleDescription = resources.GetString("m_expressionLabel.AccessibleDescription");
            this.m_expressionLabel.AccessibleName = resources.GetString("m_expressionLabel.AccessibleName");
            this.m_expressionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_expressionLabel.Anchor")));
            this.m_expressionLabel.AutoSize = ((bool)(resources.GetObject("m_expressionLabel.AutoSize")));
            this.m_expressionLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_expressionLabel.Dock")));
            this.m_expressionLabel.Enabled = ((bool)(resources.GetObject("m_expressionLabel.Enabled")));
            this.m_expressionLabel.Font = ((System.Drawing.Font)(resources.GetObject("m_expressionLabel.Font")));
            this.m_expressionLabel.Image = ((System.Drawing.Image)(resources.GetObject("m_expressionLabel.Image")));
            this.m_expressionLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_expressionLabel.ImageAlign")));
            this.m_expressionLabel.ImageIndex = ((int)(resources.GetObject("m_expressionLabel.ImageIndex")));
            this.m_expressionLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_expressionLabel.ImeMode")));
            this.m_expressionLabel.Location = ((System.Drawing.Point)(resources.GetObject("m_expressionLabel.Location")));
            this.m_expressionLabel.Name = "m_expressionLabel";
            this.m_expressionLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_expressionLabel.RightToLeft")));
            this.m_expressionLabel.Size = ((System.Drawing.Size)(resources.GetObject("m_expressionLabel.Size")));
            this.m_expressionLabel.TabIndex = ((int)(resources.GetObject("m_expressionLabel.TabIndex")));
            this.m_expressionLabel.Text = resources.GetString("m_expressionLabel.Text");
            this.m_expressionLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_expressionLabel.TextAlign")));
            this.m_expressionLabel.Visible = ((bool)(resources.GetObject("m_expressionLabel.Visible")));
            // 
            // m_locationLabel
            // 
            this.m_locationLabel.AccessibleDescription = resources.GetString("m_locationLabel.AccessibleDescription");
            this.m_locationLabel.AccessibleName = resources.GetString("m_locationLabel.AccessibleName");
            this.m_locationLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_locationLabel.Anchor")));
            this.m_locationLabel.AutoSize = ((bool)(resources.GetObject("m_locationLabel.AutoSize")));
            this.m_locationLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_locationLabel.Dock")));
            this.m_locationLabel.Enabled = ((bool)(resources.GetObject("m_locationLabel.Enabled")));
            this.m_locationLabel.Font = ((System.Drawing.Font)(resources.GetObject("m_locationLabel.Font")));
            this.m_locationLabel.Image = ((System.Drawing.Image)(resources.GetObject("m_locationLabel.Image")));
            this.m_locationLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_locationLabel.ImageAlign")));
            this.m_locationLabel.ImageIndex = ((int)(resources.GetObject("m_locationLabel.ImageIndex")));
            this.m_locationLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_locationLabel.ImeMode")));
            this.m_locationLabel.Location = ((System.Drawing.Point)(resources.GetObject("m_locationLabel.Location")));
            this.m_locationLabel.Name = "m_locationLabel";
            this.m_locationLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_locationLabel.RightToLeft")));
            this.m_locationLabel.Size = ((System.Drawing.Size)(resources.GetObject("m_locationLabel.Size")));
            this.m_locationLabel.TabIndex = ((int)(resources.GetObject("m_locationLabel.TabIndex")));
            this.m_locationLabel.Text = resources.GetString("m_locationLabel.Text");
            this.m_locationLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_locationLabel.TextAlign")));
            this.m_locationLabel.Visible = ((bool)(resources.GetObject("m_locationLabel.Visible")));
            // 
            // m_searchButton
            // 
            this.m_searchButton.AccessibleDescription = resources.GetString("m_searchButton.AccessibleDescription");
            this.m_searchButton.AccessibleName = resources.GetString("m_searchButton.AccessibleName");
            this.m_searchButton.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_searchButton.Anchor")));
            this.m_searchButton.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_searchButton.BackgroundImage")));
            this.m_searchButton.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_searchButton.Dock")));
            this.m_searchButton.Enabled = ((bool)(resources.GetObject("m_searchButton.Enabled")));
            this.m_searchButton.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_searchButton.FlatStyle")));
            this.m_searchButton.Font = ((System.Drawing.Font)(resources.GetObject("m_searchButton.Font")));
            this.m_searchButton.Image = ((System.Drawing.Image)(resources.GetObject("m_searchButton.Image")));
            this.m_searchButton.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_searchButton.ImageAlign")));
            this.m_searchButton.ImageIndex = ((int)(resources.GetObject("m_searchButton.ImageIndex")));
            this.m_searchButton.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_searchButton.ImeMode")));
            this.m_searchButton.Location = ((System.Drawing.Point)(resources.GetObject("m_searchButton.Location")));
            this.m_searchButton.Name = "m_searchButton";
            this.m_searchButton.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_searchButton.RightToLeft")));
            this.m_searchButton.Size = ((System.Drawing.Size)(resources.GetObject("m_searchButton.Size")));
            this.m_searchButton.TabIndex = ((int)(resources.GetObject("m_searchButton.TabIndex")));
            this.m_searchButton.Text = resources.GetString("m_searchButton.Text");
            this.m_searchButton.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_searchButton.TextAlign")));
            this.m_searchButton.Visible = ((bool)(resources.GetObject("m_searchButton.Visible")));
            this.m_searchButton.Click += new System.EventHandler(this.HandleSearch);
            // 
            // m_textRadio
            // 
            this.m_textRadio.AccessibleDescription = resources.GetString("m_textRadio.AccessibleDescription");
            this.m_textRadio.AccessibleName = resources.GetString("m_textRadio.AccessibleName");
            this.m_textRadio.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_textRadio.Anchor")));
            this.m_textRadio.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_textRadio.Appearance")));
            this.m_textRadio.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_textRadio.BackgroundImage")));
            this.m_textRadio.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_textRadio.CheckAlign")));
            this.m_textRadio.Checked = true;
            this.m_textRadio.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_textRadio.Dock")));
            this.m_textRadio.Enabled = ((bool)(resources.GetObject("m_textRadio.Enabled")));
            this.m_textRadio.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_textRadio.FlatStyle")));
            this.m_textRadio.Font = ((System.Drawing.Font)(resources.GetObject("m_textRadio.Font")));
            this.m_textRadio.Image = ((System.Drawing.Image)(resources.GetObject("m_textRadio.Image")));
            this.m_textRadio.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_textRadio.ImageAlign")));
            this.m_textRadio.ImageIndex = ((int)(resources.GetObject("m_textRadio.ImageIndex")));
            this.m_textRadio.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_textRadio.ImeMode")));
            this.m_textRadio.Location = ((System.Drawing.Point)(resources.GetObject("m_textRadio.Location")));
            this.m_textRadio.Name = "m_textRadio";
            this.m_textRadio.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_textRadio.RightToLeft")));
            this.m_textRadio.Size = ((System.Drawing.Size)(resources.GetObject("m_textRadio.Size")));
            this.m_textRadio.TabIndex = ((int)(resources.GetObject("m_textRadio.TabIndex")));
            this.m_textRadio.TabStop = true;
            this.m_textRadio.Text = resources.GetString("m_textRadio.Text");
            this.m_textRadio.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_textRadio.TextAlign")));
            this.m_textRadio.Visible = ((bool)(resources.GetObject("m_textRadio.Visible")));
            this.m_textRadio.CheckedChanged += new System.EventHandler(this.m_textRadio_CheckedChanged);
            // 
            // m_xpathRadio
            // 
            this.m_xpathRadio.AccessibleDescription = resources.GetString("m_xpathRadio.AccessibleDescription");
            this.m_xpathRadio.AccessibleName = resources.GetString("m_xpathRadio.AccessibleName");
            this.m_xpathRadio.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_xpathRadio.Anchor")));
            this.m_xpathRadio.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_xpathRadio.Appearance")));
            this.m_xpathRadio.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_xpathRadio.BackgroundImage")));
            this.m_xpathRadio.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_xpathRadio.CheckAlign")));
            this.m_xpathRadio.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_xpathRadio.Dock")));
            this.m_xpathRadio.Enabled = ((bool)(resources.GetObject("m_xpathRadio.Enabled")));
            this.m_xpathRadio.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_xpathRadio.FlatStyle")));
            this.m_xpathRadio.Font = ((System.Drawing.Font)(resources.GetObject("m_xpathRadio.Font")));
            this.m_xpathRadio.Image = ((System.Drawing.Image)(resources.GetObject("m_xpathRadio.Image")));
            this.m_xpathRadio.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_xpathRadio.ImageAlign")));
            this.m_xpathRadio.ImageIndex = ((int)(resources.GetObject("m_xpathRadio.ImageIndex")));
            this.m_xpathRadio.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_xpathRadio.ImeMode")));
            this.m_xpathRadio.Location = ((System.Drawing.Point)(resources.GetObject("m_xpathRadio.Location")));
            this.m_xpathRadio.Name = "m_xpathRadio";
            this.m_xpathRadio.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_xpathRadio.RightToLeft")));
            this.m_xpathRadio.Size = ((System.Drawing.Size)(resources.GetObject("m_xpathRadio.Size")));
            this.m_xpathRadio.TabIndex = ((int)(resources.GetObject("m_xpathRadio.TabIndex")));
            this.m_xpathRadio.Text = resources.GetString("m_xpathRadio.Text");
            this.m_xpathRadio.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_xpathRadio.TextAlign")));
            this.m_xpathRadio.Visible = ((bool)(resources.GetObject("m_xpathRadio.Visible")));
            this.m_xpathRadio.CheckedChanged += new System.EventHandler(this.HandleXPathCheckedChanged);
            // 
            // m_attrValueCheck
            // 
            this.m_attrValueCheck.AccessibleDescription = resources.GetString("m_attrValueCheck.AccessibleDescription");
            this.m_attrValueCheck.AccessibleName = resources.GetString("m_attrValueCheck.AccessibleName");
            this.m_attrValueCheck.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_attrValueCheck.Anchor")));
            this.m_attrValueCheck.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_attrValueCheck.Appearance")));
            this.m_attrValueCheck.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_attrValueCheck.BackgroundImage")));
            this.m_attrValueCheck.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_attrValueCheck.CheckAlign")));
            this.m_attrValueCheck.Checked = true;
            this.m_attrValueCheck.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_attrValueCheck.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_attrValueCheck.Dock")));
            this.m_attrValueCheck.Enabled = ((bool)(resources.GetObject("m_attrValueCheck.Enabled")));
            this.m_attrValueCheck.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_attrValueCheck.FlatStyle")));
            this.m_attrValueCheck.Font = ((System.Drawing.Font)(resources.GetObject("m_attrValueCheck.Font")));
            this.m_attrValueCheck.Image = ((System.Drawing.Image)(resources.GetObject("m_attrValueCheck.Image")));
            this.m_attrValueCheck.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_attrValueCheck.ImageAlign")));
            this.m_attrValueCheck.ImageIndex = ((int)(resources.GetObject("m_attrValueCheck.ImageIndex")));
            this.m_attrValueCheck.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_attrValueCheck.ImeMode")));
            this.m_attrValueCheck.Location = ((System.Drawing.Point)(resources.GetObject("m_attrValueCheck.Location")));
            this.m_attrValueCheck.Name = "m_attrValueCheck";
            this.m_attrValueCheck.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_attrValueCheck.RightToLeft")));
            this.m_attrValueCheck.Size = ((System.Drawing.Size)(resources.GetObject("m_attrValueCheck.Size")));
            this.m_attrValueCheck.TabIndex = ((int)(resources.GetObject("m_attrValueCheck.TabIndex")));
            this.m_attrValueCheck.Text = resources.GetString("m_attrValueCheck.Text");
            this.m_attrValueCheck.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_attrValueCheck.TextAlign")));
            this.m_attrValueCheck.Visible = ((bool)(resources.GetObject("m_attrValueCheck.Visible")));
            // 
            // m_attrNameCheck
            // 
            this.m_attrNameCheck.AccessibleDescription = resources.GetString("m_attrNameCheck.AccessibleDescription");
            this.m_attrNameCheck.AccessibleName = resources.GetString("m_attrNameCheck.AccessibleName");
            this.m_attrNameCheck.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_attrNameCheck.Anchor")));
            this.m_attrNameCheck.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_attrNameCheck.Appearance")));
            this.m_attrNameCheck.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_attrNameCheck.BackgroundImage")));
            this.m_attrNameCheck.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_attrNameCheck.CheckAlign")));
            this.m_attrNameCheck.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_attrNameCheck.Dock")));
            this.m_attrNameCheck.Enabled = ((bool)(resources.GetObject("m_attrNameCheck.Enabled")));
            this.m_attrNameCheck.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_attrNameCheck.FlatStyle")));
            this.m_attrNameCheck.Font = ((System.Drawing.Font)(resources.GetObject("m_attrNameCheck.Font")));
            this.m_attrNameCheck.Image = ((System.Drawing.Image)(resources.GetObject("m_attrNameCheck.Image")));
            this.m_attrNameCheck.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_attrNameCheck.ImageAlign")));
            this.m_attrNameCheck.ImageIndex = ((int)(resources.GetObject("m_attrNameCheck.ImageIndex")));
            this.m_attrNameCheck.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_attrNameCheck.ImeMode")));
            this.m_attrNameCheck.Location = ((System.Drawing.Point)(resources.GetObject("m_attrNameCheck.Location")));
            this.m_attrNameCheck.Name = "m_attrNameCheck";
            this.m_attrNameCheck.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_attrNameCheck.RightToLeft")));
            this.m_attrNameCheck.Size = ((System.Drawing.Size)(resources.GetObject("m_attrNameCheck.Size")));
            this.m_attrNameCheck.TabIndex = ((int)(resources.GetObject("m_attrNameCheck.TabIndex")));
            this.m_attrNameCheck.Text = resources.GetString("m_attrNameCheck.Text");
            this.m_attrNameCheck.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_attrNameCheck.TextAlign")));
            this.m_attrNameCheck.Visible = ((bool)(resources.GetObject("m_attrNameCheck.Visible")));
            // 
            // m_elemNameCheck
            // 
            this.m_elemNameCheck.AccessibleDescription = resources.GetString("m_elemNameCheck.AccessibleDescription");
            this.m_elemNameCheck.AccessibleName = resources.GetString("m_elemNameCheck.AccessibleName");
            this.m_elemNameCheck.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_elemNameCheck.Anchor")));
            this.m_elemNameCheck.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_elemNameCheck.Appearance")));
            this.m_elemNameCheck.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_elemNameCheck.BackgroundImage")));
            this.m_elemNameCheck.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_elemNameCheck.CheckAlign")));
            this.m_elemNameCheck.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_elemNameCheck.Dock")));
            this.m_elemNameCheck.Enabled = ((bool)(resources.GetObject("m_elemNameCheck.Enabled")));
            this.m_elemNameCheck.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_elemNameCheck.FlatStyle")));
            this.m_elemNameCheck.Font = ((System.Drawing.Font)(resources.GetObject("m_elemNameCheck.Font")));
            this.m_elemNameCheck.Image = ((System.Drawing.Image)(resources.GetObject("m_elemNameCheck.Image")));
            this.m_elemNameCheck.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_elemNameCheck.ImageAlign")));
            this.m_elemNameCheck.ImageIndex = ((int)(resources.GetObject("m_elemNameCheck.ImageIndex")));
            this.m_elemNameCheck.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_elemNameCheck.ImeMode")));
            this.m_elemNameCheck.Location = ((System.Drawing.Point)(resources.GetObject("m_elemNameCheck.Location")));
            this.m_elemNameCheck.Name = "m_elemNameCheck";
            this.m_elemNameCheck.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_elemNameCheck.RightToLeft")));
            this.m_elemNameCheck.Size = ((System.Drawing.Size)(resources.GetObject("m_elemNameCheck.Size")));
            this.m_elemNameCheck.TabIndex = ((int)(resources.GetObject("m_elemNameCheck.TabIndex")));
            this.m_elemNameCheck.Text = resources.GetString("m_elemNameCheck.Text");
            this.m_elemNameCheck.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_elemNameCheck.TextAlign")));
            this.m_elemNameCheck.Visible = ((bool)(resources.GetObject("m_elemNameCheck.Visible")));
            // 
            // m_elemTextCheck
            // 
            this.m_elemTextCheck.AccessibleDescription = resources.GetString("m_elemTextCheck.AccessibleDescription");
            this.m_elemTextCheck.AccessibleName = resources.GetString("m_elemTextCheck.AccessibleName");
            this.m_elemTextCheck.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_elemTextCheck.Anchor")));
            this.m_elemTextCheck.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_elemTextCheck.Appearance")));
            this.m_elemTextCheck.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_elemTextCheck.BackgroundImage")));
            this.m_elemTextCheck.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_elemTextCheck.CheckAlign")));
            this.m_elemTextCheck.Checked = true;
            this.m_elemTextCheck.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_elemTextCheck.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_elemTextCheck.Dock")));
            this.m_elemTextCheck.Enabled = ((bool)(resources.GetObject("m_elemTextCheck.Enabled")));
            this.m_elemTextCheck.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_elemTextCheck.FlatStyle")));
            this.m_elemTextCheck.Font = ((System.Drawing.Font)(resources.GetObject("m_elemTextCheck.Font")));
            this.m_elemTextCheck.Image = ((System.Drawing.Image)(resources.GetObject("m_elemTextCheck.Image")));
            this.m_elemTextCheck.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_elemTextCheck.ImageAlign")));
            this.m_elemTextCheck.ImageIndex = ((int)(resources.GetObject("m_elemTextCheck.ImageIndex")));
            this.m_elemTextCheck.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_elemTextCheck.ImeMode")));
            this.m_elemTextCheck.Location = ((System.Drawing.Point)(resources.GetObject("m_elemTextCheck.Location")));
            this.m_elemTextCheck.Name = "m_elemTextCheck";
            this.m_elemTextCheck.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_elemTextCheck.RightToLeft")));
            this.m_elemTextCheck.Size = ((System.Drawing.Size)(resources.GetObject("m_elemTextCheck.Size")));
            this.m_elemTextCheck.TabIndex = ((int)(resources.GetObject("m_elemTextCheck.TabIndex")));
            this.m_elemTextCheck.Text = resources.GetString("m_elemTextCheck.Text");
            this.m_elemTextCheck.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_elemTextCheck.TextAlign")));
            this.m_elemTextCheck.Visible = ((bool)(resources.GetObject("m_elemTextCheck.Visible")));
            // 
            // m_optionsCheck
            // 
            this.m_optionsCheck.AccessibleDescription = resources.GetString("m_optionsCheck.AccessibleDescription");
            this.m_optionsCheck.AccessibleName = resources.GetString("m_optionsCheck.AccessibleName");
            this.m_optionsCheck.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_optionsCheck.Anchor")));
            this.m_optionsCheck.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_optionsCheck.Appearance")));
            this.m_optionsCheck.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_optionsCheck.BackgroundImage")));
            this.m_optionsCheck.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_optionsCheck.CheckAlign")));
            this.m_optionsCheck.Checked = true;
            this.m_optionsCheck.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_optionsCheck.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_optionsCheck.Dock")));
            this.m_optionsCheck.Enabled = ((bool)(resources.GetObject("m_optionsCheck.Enabled")));
            this.m_optionsCheck.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_optionsCheck.FlatStyle")));
            this.m_optionsCheck.Font = ((System.Drawing.Font)(resources.GetObject("m_optionsCheck.Font")));
            this.m_optionsCheck.Image = ((System.Drawing.Image)(resources.GetObject("m_optionsCheck.Image")));
            this.m_optionsCheck.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_optionsCheck.ImageAlign")));
            this.m_optionsCheck.ImageIndex = ((int)(resources.GetObject("m_optionsCheck.ImageIndex")));
            this.m_optionsCheck.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_optionsCheck.ImeMode")));
            this.m_optionsCheck.Location = ((System.Drawing.Point)(resources.GetObject("m_optionsCheck.Location")));
            this.m_optionsCheck.Name = "m_optionsCheck";
            this.m_optionsCheck.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_optionsCheck.RightToLeft")));
            this.m_optionsCheck.Size = ((System.Drawing.Size)(resources.GetObject("m_optionsCheck.Size")));
            this.m_optionsCheck.TabIndex = ((int)(resources.GetObject("m_optionsCheck.TabIndex")));
            this.m_optionsCheck.Text = resources.GetString("m_optionsCheck.Text");
            this.m_optionsCheck.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_optionsCheck.TextAlign")));
            this.m_optionsCheck.Visible = ((bool)(resources.GetObject("m_optionsCheck.Visible")));
            this.m_optionsCheck.CheckedChanged += new System.EventHandler(this.HandleOptionsCheckedChanged);
            // 
            // m_locationText
            // 
            this.m_locationText.AccessibleDescription = resources.GetString("m_locationText.AccessibleDescription");
            this.m_locationText.AccessibleName = resources.GetString("m_locationText.AccessibleName");
            this.m_locationText.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_locationText.Anchor")));
            this.m_locationText.AutoSize = ((bool)(resources.GetObject("m_locationText.AutoSize")));
            this.m_locationText.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_locationText.BackgroundImage")));
            this.m_locationText.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_locationText.Dock")));
            this.m_locationText.Enabled = ((bool)(resources.GetObject("m_locationText.Enabled")));
            this.m_locationText.Font = ((System.Drawing.Font)(resources.GetObject("m_locationText.Font")));
            this.m_locationText.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_locationText.ImeMode")));
            this.m_locationText.Location = ((System.Drawing.Point)(resources.GetObject("m_locationText.Location")));
            this.m_locationText.MaxLength = ((int)(resources.GetObject("m_locationText.MaxLength")));
            this.m_locationText.Multiline = ((bool)(resources.GetObject("m_locationText.Multiline")));
            this.m_locationText.Name = "m_locationText";
            this.m_locationText.PasswordChar = ((char)(resources.GetObject("m_locationText.PasswordChar")));
            this.m_locationText.ReadOnly = true;
            this.m_locationText.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_locationText.RightToLeft")));
            this.m_locationText.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("m_locationText.ScrollBars")));
            this.m_locationText.Size = ((System.Drawing.Size)(resources.GetObject("m_locationText.Size")));
            this.m_locationText.TabIndex = ((int)(resources.GetObject("m_locationText.TabIndex")));
            this.m_locationText.Text = resources.GetString("m_locationText.Text");
            this.m_locationText.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("m_locationText.TextAlign")));
            this.m_locationText.Visible = ((bool)(resources.GetObject("m_locationText.Visible")));
            this.m_locationText.WordWrap = ((bool)(resources.GetObject("m_locationText.WordWrap")));
            // 
            // m_optionsGroup
            // 
            this.m_optionsGroup.AccessibleDescription = resources.GetString("m_optionsGroup.AccessibleDescription");
            this.m_optionsGroup.AccessibleName = resources.GetString("m_optionsGroup.AccessibleName");
            this.m_optionsGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_optionsGroup.Anchor")));
            this.m_optionsGroup.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_optionsGroup.BackgroundImage")));
            this.m_optionsGroup.Controls.Add(this.m_fullPathCheck);
            this.m_optionsGroup.Controls.Add(this.m_textRadio);
            this.m_optionsGroup.Controls.Add(this.m_xpathRadio);
            this.m_optionsGroup.Controls.Add(this.m_textSearchOptions);
            this.m_optionsGroup.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_optionsGroup.Dock")));
            this.m_optionsGroup.Enabled = ((bool)(resources.GetObject("m_optionsGroup.Enabled")));
            this.m_optionsGroup.Font = ((System.Drawing.Font)(resources.GetObject("m_optionsGroup.Font")));
            this.m_optionsGroup.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_optionsGroup.ImeMode")));
            this.m_optionsGroup.Location = ((System.Drawing.Point)(resources.GetObject("m_optionsGroup.Location")));
            this.m_optionsGroup.Name = "m_optionsGroup";
            this.m_optionsGroup.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_optionsGroup.RightToLeft")));
            this.m_optionsGroup.Size = ((System.Drawing.Size)(resources.GetObject("m_optionsGroup.Size")));
            this.m_optionsGroup.TabIndex = ((int)(resources.GetObject("m_optionsGroup.TabIndex")));
            this.m_optionsGroup.TabStop = false;
            this.m_optionsGroup.Text = resources.GetString("m_optionsGroup.Text");
            this.m_optionsGroup.Visible = ((bool)(resources.GetObject("m_optionsGroup.Visible")));
            // 
            // m_fullPathCheck
            // 
            this.m_fullPathCheck.AccessibleDescription = resources.GetString("m_fullPathCheck.AccessibleDescription");
            this.m_fullPathCheck.AccessibleName = resources.GetString("m_fullPathCheck.AccessibleName");
            this.m_fullPathCheck.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_fullPathCheck.Anchor")));
            this.m_fullPathCheck.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("m_fullPathCheck.Appearance")));
            this.m_fullPathCheck.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_fullPathCheck.BackgroundImage")));
            this.m_fullPathCheck.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_fullPathCheck.CheckAlign")));
            this.m_fullPathCheck.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_fullPathCheck.Dock")));
            this.m_fullPathCheck.Enabled = ((bool)(resources.GetObject("m_fullPathCheck.Enabled")));
            this.m_fullPathCheck.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_fullPathCheck.FlatStyle")));
            this.m_fullPathCheck.Font = ((System.Drawing.Font)(resources.GetObject("m_fullPathCheck.Font")));
            this.m_fullPathCheck.Image = ((System.Drawing.Image)(resources.GetObject("m_fullPathCheck.Image")));
            this.m_fullPathCheck.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_fullPathCheck.ImageAlign")));
            this.m_fullPathCheck.ImageIndex = ((int)(resources.GetObject("m_fullPathCheck.ImageIndex")));
            this.m_fullPathCheck.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_fullPathCheck.ImeMode")));
            this.m_fullPathCheck.Location = ((System.Drawing.Point)(resources.GetObject("m_fullPathCheck.Location")));
            this.m_fullPathCheck.Name = "m_fullPathCheck";
            this.m_fullPathCheck.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_fullPathCheck.RightToLeft")));
            this.m_fullPathCheck.Size = ((System.Drawing.Size)(resources.GetObject("m_fullPathCheck.Size")));
            this.m_fullPathCheck.TabIndex = ((int)(resources.GetObject("m_fullPathCheck.TabIndex")));
            this.m_fullPathCheck.Text = resources.GetString("m_fullPathCheck.Text");
            this.m_fullPathCheck.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_fullPathCheck.TextAlign")));
            this.m_fullPathCheck.Visible = ((bool)(resources.GetObject("m_fullPathCheck.Visible")));
            this.m_fullPathCheck.CheckedChanged += new System.EventHandler(this.HandleFullPathCheckedChanged);
            // 
            // m_textSearchOptions
            // 
            this.m_textSearchOptions.AccessibleDescription = resources.GetString("m_textSearchOptions.AccessibleDescription");
            this.m_textSearchOptions.AccessibleName = resources.GetString("m_textSearchOptions.AccessibleName");
            this.m_textSearchOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_textSearchOptions.Anchor")));
            this.m_textSearchOptions.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_textSearchOptions.BackgroundImage")));
            this.m_textSearchOptions.Controls.Add(this.m_attrValueCheck);
            this.m_textSearchOptions.Controls.Add(this.m_attrNameCheck);
            this.m_textSearchOptions.Controls.Add(this.m_elemNameCheck);
            this.m_textSearchOptions.Controls.Add(this.m_elemTextCheck);
            this.m_textSearchOptions.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_textSearchOptions.Dock")));
            this.m_textSearchOptions.Enabled = ((bool)(resources.GetObject("m_textSearchOptions.Enabled")));
            this.m_textSearchOptions.Font = ((System.Drawing.Font)(resources.GetObject("m_textSearchOptions.Font")));
            this.m_textSearchOptions.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_textSearchOptions.ImeMode")));
            this.m_textSearchOptions.Location = ((System.Drawing.Point)(resources.GetObject("m_textSearchOptions.Location")));
            this.m_textSearchOptions.Name = "m_textSearchOptions";
            this.m_textSearchOptions.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_textSearchOptions.RightToLeft")));
            this.m_textSearchOptions.Size = ((System.Drawing.Size)(resources.GetObject("m_textSearchOptions.Size")));
            this.m_textSearchOptions.TabIndex = ((int)(resources.GetObject("m_textSearchOptions.TabIndex")));
            this.m_textSearchOptions.TabStop = false;
            this.m_textSearchOptions.Text = resources.GetString("m_textSearchOptions.Text");
            this.m_textSearchOptions.Visible = ((bool)(resources.GetObject("m_textSearchOptions.Visible")));
            // 
            // m_topPanel
            // 
            this.m_topPanel.AccessibleDescription = resources.GetString("m_topPanel.AccessibleDescription");
            this.m_topPanel.AccessibleName = resources.GetString("m_topPanel.AccessibleName");
            this.m_topPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_topPanel.Anchor")));
            this.m_topPanel.AutoScroll = ((bool)(resources.GetObject("m_topPanel.AutoScroll")));
            this.m_topPanel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("m_topPanel.AutoScrollMargin")));
            this.m_topPanel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("m_topPanel.AutoScrollMinSize")));
            this.m_topPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_topPanel.BackgroundImage")));
            this.m_topPanel.Controls.Add(this.m_locationText);
            this.m_topPanel.Controls.Add(this.m_optionsCheck);
            this.m_topPanel.Controls.Add(this.m_locationLabel);
            this.m_topPanel.Controls.Add(this.m_expressionLabel);
            this.m_topPanel.Controls.Add(this.m_optionsGroup);
            this.m_topPanel.Controls.Add(this.m_searchButton);
            this.m_topPanel.Controls.Add(this.m_expressionTextBox);
            this.m_topPanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_topPanel.Dock")));
            this.m_topPanel.Enabled = ((bool)(resources.GetObject("m_topPanel.Enabled")));
            this.m_topPanel.Font = ((System.Drawing.Font)(resources.GetObject("m_topPanel.Font")));
            this.m_topPanel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_topPanel.ImeMode")));
            this.m_topPanel.Location = ((System.Drawing.Point)(resources.GetObject("m_topPanel.Location")));
            this.m_topPanel.Name = "m_topPanel";
            this.m_topPanel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_topPanel.RightToLeft")));
            this.m_topPanel.Size = ((System.Drawing.Size)(resources.GetObject("m_topPanel.Size")));
            this.m_topPanel.TabIndex = ((int)(resources.GetObject("m_topPanel.TabIndex")));
            this.m_topPanel.Text = resources.GetString("m_topPanel.Text");
            this.m_topPanel.Visible = ((bool)(resources.GetObject("m_topPanel.Visible")));
            // 
            // panel2
            // 
            this.panel2.AccessibleDescription = resources.GetString("panel2.AccessibleDescription");
            this.panel2.AccessibleName = resources.GetString("panel2.AccessibleName");
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panel2.Anchor")));
            this.panel2.AutoScroll = ((bool)(resources.GetObject("panel2.AutoScroll")));
            this.panel2.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panel2.AutoScrollMargin")));
            this.panel2.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panel2.AutoScrollMinSize")));
            this.panel2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel2.BackgroundImage")));
            this.panel2.Controls.Add(this.m_resultsListView);
            this.panel2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panel2.Dock")));
            this.panel2.DockPadding.All = 6;
            this.panel2.Enabled = ((bool)(resources.GetObject("panel2.Enabled")));
            this.panel2.Font = ((System.Drawing.Font)(resources.GetObject("panel2.Font")));
            this.panel2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panel2.ImeMode")));
            this.panel2.Location = ((System.Drawing.Point)(resources.GetObject("panel2.Location")));
            this.panel2.Name = "panel2";
            this.panel2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panel2.RightToLeft")));
            this.panel2.Size = ((System.Drawing.Size)(resources.GetObject("panel2.Size")));
            this.panel2.TabIndex = ((int)(resources.GetObject("panel2.TabIndex")));
            this.panel2.Text = resources.GetString("panel2.Text");
            this.panel2.Visible = ((bool)(resources.GetObject("panel2.Visible")));
            // 
            // XPathSearchNavigator
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.m_topPanel);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "XPathSearchNavigator";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.m_optionsGroup.ResumeLayout(false);
            this.m_textSearchOptions.ResumeLayout(false);
            this.m_topPanel.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Initialize the navigator with an editor and configuration data.
        /// </summary>
        /// <param name="editor">Editor to attach to.</param>
        /// <param name="configurationData">The configuration data.</param>
        public virtual void Init(IEditor editor, XmlElement configurationData)
        {
            m_editor = editor;
            m_configurationData = configurationData;
            // Both strings pass through the editor's GetExpandedString, with "Search Complete" and
            // "Results" as the defaults when the attributes are absent.
            m_searchCompleteMessage = editor.GetExpandedString(Utility.GetAttribute(configurationData, "search-complete-message", "Search Complete"));
            m_resultsText = editor.GetExpandedString(Utility.GetAttribute(configurationData, "results-text", "Results"));
            m_onlyViewable = Utility.GetBoolAttribute(configurationData, ONLY_VIEWABLE_ATTRIBUTE, false);
            // Setting Checked fires HandleFullPathCheckedChanged, but the list has no items or
            // columns yet, so that handler changes nothing.
            m_fullPathCheck.Checked = Utility.GetBoolAttribute(configurationData, FULL_PATH_ATTRIBUTE, true);

            // Must follow the m_resultsText assignment, because Setup may create a default column
            // titled with it.
            Setup(m_resultsListView, editor);
            m_resultsListView.ContextMenu = m_editor.NavigatorContextMenu;

            // Ascending sort works on each item's Text, which is why AddListViewItem puts the
            // rendered value in column 0.
            m_resultsListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            m_editor.AfterSelect += new AfterSelectHandler(this.HandleSelectionChanged);
            m_editor.Form.FontChanged += new EventHandler(HandleFormFontChanged);
            m_editor.AfterAdd += new AfterAddHandler(this.HandleEditorAfterAdd);
            m_editor.AfterRemove += new AfterRemoveHandler(this.HandleEditorAfterRemove);
            //
            // initialize tool tips.
            //
            m_toolTip = new ToolTip();
            // Get the resource manager for the localized ToolTips.
            System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager("Bentley.Axe.Navigators.LocalizableStrings", System.Reflection.Assembly.GetAssembly(this.GetType()));
            // Tooltip strings come from the LocalizableStrings resource in the assembly of the
            // runtime type.
            m_toolTip.SetToolTip(this.m_resultsListView, resourceManager.GetString("m_resultsListView_ToolTip"));
            m_toolTip.SetToolTip(this.m_expressionTextBox, resourceManager.GetString("m_expressionTextBox_ToolTip"));
            m_toolTip.SetToolTip(this.m_searchButton, resourceManager.GetString("m_searchButton_ToolTip"));
            m_toolTip.SetToolTip(this.m_textRadio, resourceManager.GetString("m_textRadio_ToolTip"));
            m_toolTip.SetToolTip(this.m_xpathRadio, resourceManager.GetString("m_xpathRadio_ToolTip"));
            m_toolTip.SetToolTip(this.m_attrValueCheck, resourceManager.GetString("m_attrValueCheck_ToolTip"));
            m_toolTip.SetToolTip(this.m_attrNameCheck, resourceManager.GetString("m_attrNameCheck_ToolTip"));
            m_toolTip.SetToolTip(this.m_elemNameCheck, resourceManager.GetString("m_elemNameCheck_ToolTip"));
            m_toolTip.SetToolTip(this.m_elemTextCheck, resourceManager.GetString("m_elemTextCheck_ToolTip"));
            m_toolTip.SetToolTip(this.m_optionsCheck, resourceManager.GetString("m_optionsCheck_ToolTip"));
            m_toolTip.SetToolTip(this.m_locationText, resourceManager.GetString("m_locationText_ToolTip"));
            m_toolTip.SetToolTip(this.m_fullPathCheck, resourceManager.GetString("m_fullPathCheck_Tooltip"));

            // Each label is passed to Utility.SetText with the name of a configuration attribute;
            // layout is suspended around the batch so it is recalculated once.
            SuspendLayout();
            Utility.SetText(this.m_expressionLabel, configurationData, "find-text");
            Utility.SetText(this.m_searchButton, configurationData, "search-text");
            Utility.SetText(this.m_locationLabel, configurationData, "location-text");
            Utility.SetText(this.m_optionsCheck, configurationData, "options-text");
            Utility.SetText(this.m_xpathRadio, configurationData, "xpath-search-text");
            Utility.SetText(this.m_fullPathCheck, configurationData, "fullpath-text");
            Utility.SetText(this.m_textRadio, configurationData, "text-search-text");
            Utility.SetText(this.m_elemTextCheck, configurationData, "node-text-text");
            Utility.SetText(this.m_elemNameCheck, configurationData, "node-name-text");
            Utility.SetText(this.m_attrValueCheck, configurationData, "attrib-text-text");
            Utility.SetText(this.m_attrNameCheck, configurationData, "attrib-name-text");
            ResumeLayout();
        }

        #endregion

        #region Navigator members

        /// <summary>
        /// Returns the Windows Forms control.
        /// </summary>
        public System.Windows.Forms.Control NavigatorControl
        {
            get { return this; }
        }

        /// <summary>
        /// Indicates that the navigator is active.
        /// </summary>
        public void Activated()
        {
            // Pushes the currently selected result, if any, back into the editor when this
            // navigator becomes active.
            DoSelect(m_resultsListView);
        }

        /// <summary>
        /// Determine if we contain the specified node.
        /// </summary>
        /// <param name="node">XML node to check.</param>
        /// <returns>True if this node is contained in our node list, false otherwise.</returns>
        public bool ContainsXmlNode(XmlNode node)
        {
            // The Hashtable indexer yields null for an absent key, so this is true only for nodes
            // added to the current results.
            return null != m_nodeItemHash[node];
        }

        /// <summary>
        /// Selects the specified node in this navigator, if it is present.
        /// </summary>
        /// <param name="node">The node to select.</param>
        public void SelectXmlNode(XmlNode node)
        {
            ListViewItem item = (ListViewItem)m_nodeItemHash[node];
            if (null != item)
            {
                // Selecting the item raises SelectedIndexChanged, which runs DoSelect and makes
                // the node the editor's selection as well.
                item.Selected = true;
            }
        }

        #endregion

        #region Support methods

        // Perform initial setup of a ListBox/ListView.
        private void Setup(ListView listBox, IEditor editor)
        {
            // Details view is needed for the configured columns to show.
            listBox.View = View.Details;

            XmlNodeList columns = m_configurationData.SelectNodes(COLUMN_ELEMENT, m_editor.NamespaceManager);
            // With no Column elements, one Column with only a title is appended to the
            // configuration element itself. Having no select attribute, it leaves column 0 empty,
            // so rows get their text from the renderers.
            if (columns.Count < 1)
            {
                XmlElement col = m_configurationData.OwnerDocument.CreateElement(COLUMN_ELEMENT);
                col.SetAttribute(TITLE_ATTRIBUTE, m_resultsText);
                m_configurationData.AppendChild(col);
                columns = m_configurationData.SelectNodes(COLUMN_ELEMENT, m_editor.NamespaceManager);
            }

            // Add columns to the list.
            string colTitle;
            foreach (XmlNode node in columns)
            {
                colTitle = string.Empty;
                // A titled column gets width -2, which autosizes to the header; an untitled one
                // gets an empty header and width -1, which autosizes to the content.
                if (null != node.Attributes[TITLE_ATTRIBUTE])
                {
                    colTitle = editor.GetExpandedString(node.Attributes[TITLE_ATTRIBUTE].Value);
                    listBox.Columns.Add(colTitle, -2, HorizontalAlignment.Left);
                }
                else
                {
                    listBox.Columns.Add(colTitle, -1, HorizontalAlignment.Left);
}
            }

            // The editor's navigator image list is attached unless show-images is false; it
            // defaults to true.
            bool showImages = Utility.GetBoolAttribute(m_configurationData, "show-images", true);
            if (showImages)
            {
                listBox.SmallImageList = m_editor.NavigatorImageList;
                listBox.LargeImageList = m_editor.NavigatorImageList;
            }
        }

        // Change the search locus.
        private void HandleSelectionChanged(IEditor sender, ISelection newSelection)
        {
            // Button state is refreshed even for selections that are then ignored.
            EnableDisableSearchButton();
            if ((null == newSelection) || m_selecting)
            {
                return;
            }

            // Tree selections show the tree's display path; other selections show the node's XML
            // path from Utility.GetFullPath.
            if (newSelection is TreeNodeSelection)
            {
                m_locationText.Text = ((TreeNodeSelection)newSelection).TreeNode.FullPath;
            }
            else
            {
				m_locationText.Text = Utility.GetFullPath(newSelection.XmlNode);

				//skip the "/" at the beginning, the user doesn't need to see it
				if (m_locationText.Text.Length>0&&	m_locationText.Text[0]=='/' ) 
					m_locationText.Text = m_locationText.Text.Substring(1); 
            }
            // May become null when the selection carries no node; HandleSearch then uses the
            // selection at search time.
            m_location = newSelection.XmlNode;
        }

        // Add a search result.
        private ListViewItem AddListViewItem(XmlNode xmlNode, ListView listView)
        {
            // Returns null when there are no columns, the node is null or the node is rejected,
            // and returns the existing item when the node is already listed.
            int colCount = listView.Columns.Count;
            if (colCount < 1)
            {
                return null;
            }
            if (null == xmlNode)
            {
                return null;
            }

            try
            {
                XmlNodeList columns = m_configurationData.SelectNodes(COLUMN_ELEMENT, m_editor.NamespaceManager);

                // The placeholder text is replaced by column 0's value in the loop below.
                ListViewItem item = new ListViewItem("<null>");
                ListViewItemSelection sel = new ListViewItemSelection(item, xmlNode);

                // The Text attribute of the list view item must be the rendered
                // result of the element, so that sorting will use the rendered value.

                for (int colNumber = 0; colNumber < columns.Count; colNumber++)
                {
                    string showing = string.Empty;
                    if (null != columns[colNumber].Attributes[SELECT_ATTRIBUTE])
                    {
                        string colXPath = columns[colNumber].Attributes[SELECT_ATTRIBUTE].Value;
                        // The column's select XPath is evaluated relative to the matched node, and
                        // its string result fills that cell.
                        showing = Utility.StringFromXPath(xmlNode, colXPath, m_editor);
                    }
                    if (colNumber == 0)
                    {
                        item.Text = showing;
                    }
                    else
                    {
                        item.SubItems.Add(showing);
                    }
                }

                m_editor.ApplyRenderers(sel);

                // The renderers may have changed the xml node if they decided
                // they wanted to do something else.  If the node is still empty,
                // after static rendering, choose something to display ourselves.
                if (0 == sel.Text.Trim().Length)
                {
                    // Only attributes and text nodes get a second try: an attribute falls back to
                    // its owner element and a text node to its parent. For example, an attribute
                    // match that renders blank is shown through its element. Other node types are
                    // dropped.
                    switch (xmlNode.NodeType)
                    {
                        case XmlNodeType.Attribute:
                            sel.XmlNode = ((XmlAttribute)xmlNode).OwnerElement;
                            break;
                        case XmlNodeType.Text:
                            sel.XmlNode = ((XmlText)xmlNode).ParentNode;
                            break;
                        default:
                            return null;
                    }
                    m_editor.ApplyRenderers(sel);
                    if (0 == sel.Text.Trim().Length)
                    {
                        return null;
                    }
                }

                // Applies only when the editor is a DefaultEditorImpl. A hidden node climbs
                // exactly one level, to the owner element for attributes or to the parent
                // otherwise, and is dropped if that is hidden too.
                if (m_onlyViewable && m_editor is DefaultEditorImpl)
                {
                    DefaultEditorImpl impl = (DefaultEditorImpl)m_editor;
                    if (!impl.IsViewable(sel, true))
                    {
                        // We're not interested, but maybe the
                        // parent node is
                        if (sel.XmlNode is XmlAttribute)
                        {
                            sel.XmlNode = ((XmlAttribute)sel.XmlNode).OwnerElement;
                        }
                        else
                        {
                            sel.XmlNode = sel.XmlNode.ParentNode;
                        }

                        if (!impl.IsViewable(sel, true))
                        {
                            return null;
                        }
                        m_editor.ApplyRenderers(sel);
                    }
                }

                // Duplicates are checked on the final node after any climbing. If two attributes
                // of one element both fall back to that element, the second call returns the first
                // row and discards its new item.
                ListViewItem test = (ListViewItem)m_nodeItemHash[sel.XmlNode];
                if (null != test)
                {
                    // Already have this node in the results
                    return test;
                }

                // Full path mode replaces only column 0's text; the other cells keep their column
                // values.
                if (m_fullPathCheck.Checked)
                {
                    item.Text = GetFullRenderedPath(sel);
                }
                // The hash key and the Tag both use the final node, so picking the row selects
                // what is displayed.
                m_nodeItemHash[sel.XmlNode] = item;
                item.Tag = sel;
                listView.Items.Add(item);
                return item;
            }
            catch (System.Exception e)
            {
                // Any failure becomes a row showing the exception message, tagged with the
                // original node. That row is not added to the hash, so it is never deduplicated.
                ListViewItem item = new ListViewItem(e.Message);
                ListViewItemSelection sel = new ListViewItemSelection(item, xmlNode);
                item.Tag = sel;
                listView.Items.Add(item);
                return item;
            }
        }

        /// <summary>
        /// Uses the tree navigator's display path when that navigator holds a tree node for the
        /// selection, so results match the location box; otherwise the editor's GetFullRenderedPath
        /// is used. The first TreeViewNavigator found is cached.
        /// </summary>
        private string GetFullRenderedPath(ISelection selection)
        {
            if (null == m_treeNav)
            {
                foreach (INavigator nav in m_editor.Navigators)
                {
                    if (nav is TreeViewNavigator)
                    {
                        m_treeNav = (TreeViewNavigator)nav;
                        break;
                    }
                }
            }
            if (null != m_treeNav)
            {
                TreeNode node = m_treeNav.Lookup(selection.XmlNode);
                if (null != node)
                {
                    return node.FullPath;
                }
            }
            return m_editor.GetFullRenderedPath(selection);
        }

        // Handle selection changes in the results.
        private void HandleResultsSelectionChanged(object sender, EventArgs e)
        {
            // A sender that is not a ListView becomes null, and DoSelect then returns at once.
            DoSelect(sender as ListView);
        }

        // Inform the editor of the selection.
        private void DoSelect(ListView listView)
        {
            if (null == listView)
            {
                return;
            }

            try
            {
                // The flag is set before the editor selection changes and cleared in finally, even
                // when an exception is thrown.
                m_selecting = true;
                // Acts only when exactly one row is selected, so clearing the selection leaves the
                // editor's selection unchanged.
                if (1 == listView.SelectedItems.Count)
                {
                    ListViewItem item = listView.SelectedItems[0];
                    m_editor.Selection = item.Tag as ISelection;
                }
            }
            catch (System.Exception ex)
            {
                // Errors go to the editor's reporting instead of escaping the event handler.
                m_editor.ReportException(ex);
            }
            finally
            {
                m_selecting = false;
            }
        }

        // Handle expression changes.
        private void HandleExpressionChanged(object sender, EventArgs e)
        {
            EnableDisableSearchButton();
        }

        // Validate the XPath an, if it's ok, enable the search button.
        private void ValidateXPath()
        {
            // Only in XPath mode: the text is compiled against a navigator on the current
            // selection, and the button is enabled only for node-set results. For example,
            // "//Part" enables it, while "count(//Part)" returns a Number and disables it. Compile
            // errors are swallowed and fall through to disabling.
            if (!m_xpathRadio.Checked)
            {
                return;
            }
            if (null != m_editor.Selection)
            {
                XmlNode node = m_editor.Selection.XmlNode;
                if (null != node)
                {
                    if (null != m_editor.UndoManager)
                    {
                        // The undo manager is suspended around the compile and resumed in finally,
                        // so it resumes even when compiling throws.
                        m_editor.UndoManager.Suspend();
                    }

                    try
                    {
                        XPathNavigator nav = node.CreateNavigator();
                        if (null != nav)
                        {
                            XPathExpression expression = nav.Compile(m_expressionTextBox.Text);
                            m_searchButton.Enabled = (XPathResultType.NodeSet == expression.ReturnType);
                            return;
                        }
                    }
                    catch
                    {
                    }
                    finally
                    {
                        if (null != m_editor.UndoManager)
                        {
                            m_editor.UndoManager.Resume();
                        }
                    }
                }
            }
            m_searchButton.Enabled = false;
        }

        // Quote a string as an XPath literal.
        private static string ToXPathLiteral(string value)
        {
            // XPath 1.0 literals have no escape, so the delimiter is picked to avoid a clash:
            // O'Brien gives "O'Brien". A value holding both quote kinds, such as a'b"c, is split
            // into concat('a',"'",'b"c').
            if (value.IndexOf('\'') < 0)
            {
                return "'" + value + "'";
            }
            if (value.IndexOf('"') < 0)
            {
                return "\"" + value + "\"";
            }
            return "concat('" + value.Replace("'", "',\"'\",'") + "')";
        }

        // Form the query string to find nodes by element name.
        private string ElementNameQuery()
        {
            // Matches descendant elements of the location, not the location itself, whose
            // qualified name contains the typed text; contains is case-sensitive, so "art" matches
            // Part but not ART.
            return ".//*[contains(name()," + ToXPathLiteral(m_expressionTextBox.Text) + ")]";
        }

        // Form the query string to find nodes by element text.
        private string ElementTextQuery()
        {
            // XPath converts text() to the string of the first text child only, so text after a
            // child element is not searched.
            return ".//*[contains(text()," + ToXPathLiteral(m_expressionTextBox.Text) + ")]";
        }

        // Form the query string to find nodes by attribute name.
        private string AttributeNameQuery()
        {
            // Matches attributes anywhere below the location whose qualified name contains the
            // typed text.
            return ".//@*[contains(name()," + ToXPathLiteral(m_expressionTextBox.Text) + ")]";
        }

        // Form the query string to find nodes by attribute text.
        private string AttributeTextQuery()
        {
            // Matches attributes anywhere below the location whose value contains the typed text.
            return ".//@*[contains(.," + ToXPathLiteral(m_expressionTextBox.Text) + ")]";
        }

        // Perform the search.
        private void HandleSearch(object sender, EventArgs e)
        {
            // Without a selection or a focused document that has a root element, the search
            // returns and earlier results stay.
            if (null == m_editor.Selection || m_editor.DocumentWithFocus == null || 
                m_editor.DocumentWithFocus.DocumentElement == null)
            {
                return;
            }
            // Results are cleared before the expression and location checks, so searching with an
            // empty expression just empties the list.
            m_resultsListView.Items.Clear();
            m_nodeItemHash.Clear();
            m_treeNav = null;

            if (null == m_location)
            {
                m_location = m_editor.Selection.XmlNode;
            }

            if ((null != m_editor.StatusBar) && (0 < m_editor.StatusBar.Panels.Count))
            {
                m_editor.StatusBar.Panels[0].Text = string.Empty;
            }

            if (0 == m_expressionTextBox.Text.Length)
            {
                return;
            }
            if (null == m_location)
            {
                return;
            }

            if (null != m_editor.UndoManager)
            {
                m_editor.UndoManager.Suspend();
            }

            // Sorting is off while rows are added, and the old order is restored in finally, which
            // re-sorts the list once.
            SortOrder oldSort = m_resultsListView.Sorting;
            m_resultsListView.Sorting = SortOrder.None;

            try
            {
                // In text mode each checked query runs in turn into the same list. An element that
                // matches by both name and text is listed only once, because AddListViewItem
                // checks the hash.
                if (m_xpathRadio.Checked)
                {
                    Query(m_location, m_expressionTextBox.Text);
                }
                else
                {
                    if (m_elemNameCheck.Checked)
                    {
                        Query(m_location, ElementNameQuery());
                    }
                    if (m_elemTextCheck.Checked)
                    {
                        Query(m_location, ElementTextQuery());
                    }
                    if (m_attrNameCheck.Checked)
                    {
                        Query(m_location, this.AttributeNameQuery());
                    }
                    if (m_attrValueCheck.Checked)
                    {
                        Query(m_location, this.AttributeTextQuery());
                    }
                }

                if (0 < m_resultsListView.Items.Count &&
                    1 == m_resultsListView.Columns.Count)
                {
                    // With a single column and at least one result, width -2 autosizes it to the
                    // header.
                    m_resultsListView.Columns[0].Width = -2;
                }

                if ((null != m_editor.StatusBar) && (0 < m_editor.StatusBar.Panels.Count))
                {
                    m_editor.StatusBar.Panels[0].Text = m_searchCompleteMessage;
                }
            }
            catch (XPathException xpex)
            {
                // XPath errors go to the first status bar panel; other exceptions propagate after
                // the finally block.
                if ((null != m_editor.StatusBar) && (0 < m_editor.StatusBar.Panels.Count))
                {
                    m_editor.StatusBar.Panels[0].Text = xpex.Message;
                }
            }
            finally
            {
                if (null != m_editor.UndoManager)
                {
                    m_editor.UndoManager.Resume();
                }

                m_resultsListView.Sorting = oldSort;
            }
        }

        // Query for a list of nodes.
        private void Query(XmlNode node, string xpath)
        {
            // The editor's namespace manager lets prefixed names in the expression resolve.
            XmlNodeList list = node.SelectNodes(xpath, m_editor.NamespaceManager);
            if (null != list)
            {
                UpdateView(list);
            }
        }

        // Update the list of results.
        private void UpdateView(XmlNodeList list)
        {
            if (null == list)
            {
                return;
            }
            // Redrawing is held off until every node is added, and EndUpdate runs in finally even
            // if adding fails.
            m_resultsListView.BeginUpdate();
            try
            {
                foreach (XmlNode node in list)
                {
                    AddListViewItem(node, m_resultsListView);
                }
            }
            finally
            {
                m_resultsListView.EndUpdate();
            }
        }

        // Handle ENTER key in the expression text box.
        private void HandleExpressionKeyDown(object sender, KeyEventArgs e)
        {
            // Enter starts a search only when the button is enabled, so the same validity rules
            // apply to both.
            if (m_searchButton.Enabled && (Keys.Return == e.KeyCode))
            {
                e.Handled = true;
                this.HandleSearch(sender, e);
            }
        }

        private void HandleOptionsCheckedChanged(object sender, EventArgs e)
        {
            // Each change flips the group's visibility and moves the top panel's bottom to the
            // group's bottom or top edge.
            m_optionsGroup.Visible = !m_optionsGroup.Visible;
            if (m_optionsGroup.Visible)
            {
                m_topPanel.Height = m_optionsGroup.Top + m_optionsGroup.Height;
            }
            else
            {
                m_topPanel.Height = m_optionsGroup.Top;
            }
        }

        private void HandleXPathCheckedChanged(object sender, EventArgs e)
        {
            // Text options can be changed only in text mode; button state is refreshed by the text
            // radio's own handler.
            m_textSearchOptions.Enabled = m_textRadio.Checked;
        }

        // Toggle the use of the full path for displays in the results.
        private void HandleFullPathCheckedChanged(object sender, EventArgs e)
        {
            // Existing rows are updated in place: turning full path on writes the path into column
            // 0, and turning it off re-runs the renderers on the stored selection.
            foreach (ListViewItem item in m_resultsListView.Items)
            {
                ISelection selection = (ISelection)item.Tag;
                if (m_fullPathCheck.Checked)
                {
                    item.Text = GetFullRenderedPath(selection);
                }
                else
                {
                    m_editor.ApplyRenderers(selection);
                }
            }
            if (m_resultsListView.Columns.Count == 1)
            {
                m_resultsListView.Columns[0].Width = -2;
            }
        }

        /// <summary>
        /// Gets or sets the navigator name.
        /// </summary>
        public override string Text
        {
            get
            {
                // Reads and writes the navigator-name attribute of the configuration element, so
                // it can be used only after Init.
                return this.m_configurationData.GetAttribute("navigator-name");
            }
            set
            {
                this.m_configurationData.SetAttribute("navigator-name", value);
            }
        }

        // Update list view font whenever form's font changes.
        private void HandleFormFontChanged(object sender, System.EventArgs e)
        {
            this.m_resultsListView.Font = m_editor.Form.Font;
        }

        private void HandleEditorAfterAdd(IEditor sender, XmlDocument newDocument)
        {
            EnableDisableSearchButton();
        }

        private void HandleEditorAfterRemove(IEditor sender, XmlDocument oldDocument)
        {
            // Clearing the expression raises TextChanged, which also refreshes the button.
            this.m_resultsListView.Items.Clear();
            this.m_expressionTextBox.Text = string.Empty;
            EnableDisableSearchButton();
        }

        private void EnableDisableSearchButton()
        {
            // Disabled without a selected node or a focused document with a root; text mode needs
            // non-empty text, and XPath mode is left to ValidateXPath.
            if ((null == m_editor) || (null == m_editor.Selection) || (null == m_editor.Selection.XmlNode) ||
                (null == m_editor.DocumentWithFocus) || (null == m_editor.DocumentWithFocus.DocumentElement))
            {
                m_searchButton.Enabled = false;
            }
            else if (m_textRadio.Checked)
            {
                m_searchButton.Enabled = (0 < m_expressionTextBox.Text.Length);
            }
            else
            {
                ValidateXPath();
            }
        }

        private void m_textRadio_CheckedChanged(object sender, EventArgs e)
        {
            // Each mode has different enabling rules, so a mode switch must re-check the button.
            EnableDisableSearchButton();
        }
        #endregion

    }
}
