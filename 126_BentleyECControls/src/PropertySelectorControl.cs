/*
 * A popup user control that lets the user type a filter and pick one EC property, either across a
 * set of classes or within one active class. SetClassList builds two cached entry collections: a
 * flat list of visible, primitive, non-geometry, unfiltered properties from all classes, and one
 * ClassNode group per class holding that class's own properties and small image. RefreshList
 * rebuilds the list box from those caches on every text change, splitting the typed text at its
 * first dot into a class part and a property part. Classes are enabled only when they contain
 * every property already in Properties. Choosing an enabled, selectable entry by double-click or
 * Enter closes the hosting Popup and raises ItemSelected. The control reaches that Popup through
 * Parent in OnLoad, WndProc and Close, so it must be hosted by one before it loads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Globalization;
using System.Linq;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.UI;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// A container for layout hosting the intellisense listbox.
    /// </summary>
    public class PropertySelectorControl : UserControl
        {
        /// <summary>
        /// Flat property entries gathered from all classes by SetClassList; RefreshList reads it
        /// only when no class is active and the typed text has no dot.
        /// </summary>
        private AutoCompleteEntryCollection m_allProperties;
        /// <summary>
        /// One ClassNode group per class, in the order the classes were passed to SetClassList;
        /// RefreshList lists these cached nodes or copies of them.
        /// </summary>
        private AutoCompleteEntryCollection m_allClasses;
        /// <summary>
        /// Properties the caller has already chosen; GetPotentialSearchClasses keeps only the
        /// classes that have all of them, which decides what RefreshList enables.
        /// </summary>
        private IList<IECProperty> m_properties;
        private IECClass m_activeClass;
        /// <summary>
        /// The list last passed to SetClassList, kept for the "found in" part of property tooltips.
        /// </summary>
        private IList<IECClass> m_classes;
        /// <summary>
        /// Holds the base icons loaded from the resource stream, which PropertyNode refers to by
        /// indices 0 to 2, followed by the class images that SetClassList appends.
        /// </summary>
        private ImageList m_imageList;
        private IContainer components;
        private WatermarkTextBox m_textBox;
        private PropertySelectorListBox m_listBox;
        private ToolStrip m_toolStrip;
        private ToolStripButton m_toolStripButtonClose;
        private Panel m_panel;

        /// <summary>
        /// The default constructor.
        /// </summary>
        public PropertySelectorControl()
            {
            InitializeComponent();

            m_imageList = new ImageList();
            m_imageList.ColorDepth = ColorDepth.Depth8Bit;
            m_imageList.TransparentColor = Color.Transparent;
            // The resource stream supplies the base icons first, so class images appended later in
            // SetClassList get indices after them.
            m_imageList.ImageStream = Bentley.EC.Controls.Resource.ResourceManager.GetObject("imageList.ImageStream") as ImageListStreamer;

            m_listBox.ImageList = m_imageList;
            m_listBox.ItemHeight = 18;

            // turn off font smoothing when drawing toolstrip's background, otherwise it draws bright light gray
            // this will only have an effect on ClearType enabled displays
            m_toolStrip.RenderMode = ToolStripRenderMode.System;
            m_toolStrip.Renderer = new BorderlessToolStripProfessionalRenderer();
            this.DoubleBuffered = true;
            this.ResizeRedraw = true;

            ComponentResourceManager resources = new ComponentResourceManager(typeof(PropertySelectorControl));
            m_listBox.NoItemsPrompt = (string) resources.GetObject("Text_NoItemsOrPropertiesFound");
            }

        /// <summary>Get or set the watermark text of the textbox</summary>
        /// <returns>The watermark text of the textbox</returns>
        public string WatermarkText
            {
            get { return m_textBox.WatermarkText; }
            set { m_textBox.WatermarkText = value; }
            }

        /// <summary>Gets the intellisense listbox.</summary>
        /// <returns>The intellisense listbox.</returns>
        public AutoCompleteListBox ListBox
            {
            get { return m_listBox; }
            }

        /// <summary>The active class, or null if no active class.</summary>
        public IECClass ActiveClass
            {
            get { return m_activeClass; }

            set
                {
                // Assigning a class rebuilds the list at once, switching RefreshList between the
                // regular multi-class mode (null) and the single-class mode.
                m_activeClass = value;
                RefreshList();
                }
            }

        /// <summary>Property filters: a property that any of them filters out is not listed.</summary>
        public IEnumerable<IECPropertyFilter> Filters { get; set; }

        /// <summary>Gets the list of known, non-empty properties.</summary>
        /// <returns>The list of known, non-empty properties.</returns>
        public IList<IECProperty> Properties
            {
            get
                {
                // Created lazily, so callers can add to it without a null check, and an empty list
                // makes every class a potential search class.
                if (m_properties == null)
                    { m_properties = new List<IECProperty>(); }

                return m_properties;
                }
            }

        /// <summary>
        /// Sets the watermark text of the textbox to default strings for given mode.
        /// Other use case callers need not set this property
        /// Also the watermark text should NEVER be null
        /// </summary>
        public void ResetWatermarkText()
            {
            // With no active class the default watermark is shown; with one, the no-properties
            // variant is used.
            if (null == ActiveClass)
                {
                this.WatermarkText = LocalizedStrings.Intellisense_WatermarkText;
                }
            else
                {
                this.WatermarkText = LocalizedStrings.Intellisense_WatermarkTextNoProperties;
                }
            }

        /// <summary>
        /// Sets a list of classes.
        /// </summary>
        /// <param name="connection">The repository connection context to display images in.</param>
        /// <param name="classes">The classes in list.</param>
        public void SetClassList(Bentley.ECSystem.Repository.RepositoryConnection connection, IList<IECClass> classes)
            {
            // Both caches are emptied before anything is loaded, so a null connection or an empty
            // class list leaves no entries, and RefreshList then runs only when a connection is
            // given.
            AllProperties.Clear();
            AllClasses.Clear();
            m_classes = classes;

            if (null != connection)
                {
                if (null != classes && classes.Count > 0)
                    {
                    // load all properties
                    AutoCompleteEntry group = new AutoCompleteEntry();
                    // All classes are merged into a throwaway group so the Contains check in
                    // AddPropertiesToGroup lists a property shared by several classes only once;
                    // passing null for the class makes filters see each property's own defining
                    // class.
                    AddPropertiesToGroup(group, ECClassHelper.GetProperties(classes), null);
                    AllProperties.AddRange(group.Items.ToObjectArray());

                    // load all classes
                    foreach (IECClass ecClass in classes)
                        {
                        ClassNode classGroup = new ClassNode(ecClass, FormatToolTip(ecClass));
                        // A lone class is shown expanded; with several classes each group starts
                        // collapsed.
                        classGroup.Expanded = classes.Count == 1;
                        Image image = ImageHelper.GetSmallImage(connection, ecClass);

                        if (null != image)
                            {
                            // The index is read before Add, so it points at the image about to be
                            // appended.
                            classGroup.ImageIndex = m_imageList.Images.Count;
                            m_imageList.Images.Add(image);
                            }

                        List<IECClass> classList = new List<IECClass>();
                        classList.Add(ecClass);
                        // Unlike the flat pass, the group's class is passed here, so filters and
                        // PropertyNode.Class see the class the group stands for rather than the
                        // defining class.
                        AddPropertiesToGroup(classGroup, ECClassHelper.GetProperties(classList), ecClass);
                        AllClasses.Add(classGroup);
                        }
                    }

                RefreshList();
                }

            // Set even without a connection, so the list box stops drawing its loading text and
            // paints normally.
            m_listBox.Initialized = true;
            }

        /// <summary>
        /// Refreshes the content of the intellisense listbox based on the text in the textbox.
        /// </summary>
        public void RefreshList()
            {
            // BeginUpdate and EndUpdate bracket the whole rebuild, so the cleared and refilled
            // list is drawn once.
            ListBox.BeginUpdate();

            // reload results
            ListBox.Items.Clear();
            // The trimmed text is kept on the list box as MatchText, and every branch below reads
            // that value instead of the raw text.
            ListBox.MatchText = m_textBox.Text.Trim();

            // For "Pipe.Dia" the class part is "Pipe" and the property part is "Dia"; for "Pipe"
            // both are "Pipe"; for "Pipe." they are "Pipe" and the empty string.
            string className = GetClassString(ListBox.MatchText);
            string propertyName = GetPropertyString(ListBox.MatchText);

            // regular list mode
            if (null == ActiveClass)
                {
                // get a list of classes we will potentially search on
                AutoCompleteEntryCollection potentialSearchClasses = GetPotentialSearchClasses();

                // With empty text no loose properties are listed, only the class groups.
                if (0 != ListBox.MatchText.Length)
                    {
                    // Union of the properties of the candidate classes; a flat entry is enabled
                    // only if it appears here.
                    IList<IECProperty> properties = GetAllProperties(potentialSearchClasses);

                    // add all potential properties
                    if (!IsClassPropertyString(ListBox.MatchText))
                        {
                        AutoCompleteEntryCollection propertyList = AllProperties.FindAll(propertyName);

                        foreach (PropertyNode node in propertyList)
                            {
                            // The cached nodes are updated in place, so their enabled state and
                            // tooltip reflect the latest Properties each time.
                            node.Enabled = ClassHelper.ContainsProperty(node.Property, properties, true);
                            node.ToolTip = FormatToolTip(node.Property, m_classes, node.Enabled, ActiveClass);
                            }

                        ListBox.Items.AddRange(propertyList.ToObjectArray());
                        }
                    }

                // add all classes (and their properties, if applicable)
                AutoCompleteEntryCollection allClasses = AllClasses.FindAll(className);

                foreach (ClassNode cgroup in allClasses)
                    {
                    // Dotted text: each class matching the part before the dot is shown as an
                    // expanded copy holding only the properties that match the part after it. The
                    // cached group's items stay untouched because the copy constructor copies no
                    // items.
                    if (IsClassPropertyString(ListBox.MatchText))
                        {
                        // filter out all classes that do not match
                        ClassNode groupCopy = new ClassNode(cgroup);
                        groupCopy.Expanded = true;
                        AutoCompleteEntryCollection propertiesCopy = cgroup.Items.FindAll(propertyName);

                        // A class with no matching property still shows one placeholder row, so it
                        // does not look like a missing class.
                        if (0 == propertiesCopy.Count)
                            { groupCopy.Items.Add(new EmptyNode()); }

                        else
                            { groupCopy.Items.AddRange(propertiesCopy); }

                        ListBox.Items.Add(groupCopy);
                        }
                    else
                        {
                        // matching empty string - show all of them, but highlight the ones that do not have any properties added
                        cgroup.Enabled = potentialSearchClasses.Contains(cgroup);

                        // The cached group itself is listed here, and its properties take its
                        // enabled state, which depends on whether the class has every property in
                        // Properties.
                        foreach (PropertyNode property in cgroup.Items)
                            {
                            property.Enabled = cgroup.Enabled;
                            property.ToolTip = FormatToolTip(property.Property, m_classes, property.Enabled, ActiveClass);
                            }

                        ListBox.Items.Add(cgroup);
                        }
                    }

                // expand the first entry if there is one single entry and no capture string
                if (1 == ListBox.Items.Count)
                    {
                    // A single remaining group is expanded so its properties are visible without a
                    // click.
                    AutoCompleteEntry group = ListBox.Items[0] as AutoCompleteEntry;

                    if (null != group)
                        { group.Expanded = true; }
                    }
                }
            else
                {
                // if in ToolStrip Drop mode - show a pre-filtered list of properties for the active class
                // this list will be filtered only on property names
                ClassNode classNode = AllClasses.Find(ActiveClass.Name) as ClassNode;

                // A null result (the active class was not in the last SetClassList call) leaves
                // the list empty. Only the property part of the text filters here: "Pipe.Dia" and
                // "Dia" both match on "Dia".
                if (null != classNode)
                    {
                    // The cached node is marked expanded before copying, so the copy, which takes
                    // Expanded from it, is shown open.
                    classNode.Expanded = true;
                    ClassNode groupCopy = new ClassNode(classNode);
                    AutoCompleteEntryCollection propertiesCopy = classNode.Items.FindAll(propertyName);

                    if (0 == propertiesCopy.Count)
                        { groupCopy.Items.Add(new EmptyNode()); }
                    else
                        { groupCopy.Items.AddRange(propertiesCopy); }

                    ListBox.Items.Add(groupCopy);
                    }
                }

            // The watermark is recomputed after every rebuild, so it always matches the current
            // mode.
            ResetWatermarkText();
            ListBox.EndUpdate();
            }

        /// <summary>
        /// Hooks up the closing of the hosting popup.
        /// </summary>
        protected override void OnLoad(EventArgs e)
            {
            // The parent must already be a Popup when the control loads; the handler is attached
            // on every load.
            this.Popup.Closed += new ToolStripDropDownClosedEventHandler(Popup_Closed);
            base.OnLoad(e);
            }

        /// <summary>
        /// Draws the separator lines around the listbox and the gradient footer.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
            {
            // The two lines sit just above and below the list box; the footer gradient fills the
            // space under it, behind the transparent tool strip.
            e.Graphics.DrawLine(SystemPens.ControlDark, new Point(0, m_listBox.Top - 1), new Point(this.ClientRectangle.Width, m_listBox.Top - 1));
            e.Graphics.DrawLine(SystemPens.ControlDark, new Point(0, m_listBox.Bottom), new Point(this.ClientRectangle.Width, m_listBox.Bottom));
            Rectangle footer = new Rectangle(0, m_listBox.Bottom + 1, this.Width, this.ClientRectangle.Bottom - m_listBox.Bottom);

            using (Brush brush = new LinearGradientBrush(footer, SystemColors.Control, SystemColors.Window, LinearGradientMode.Vertical))
                {
                e.Graphics.FillRectangle(brush, footer);
                }

            base.OnPaint(e);
            }

        /// <summary>
        /// Lets the hosting popup handle resizing messages first.
        /// </summary>
        protected override void WndProc(ref Message m)
            {
            // The popup gets the first chance at every message so it can resize itself; when it
            // handles one, the base processing is skipped.
            if (this.Popup.ProcessResizing(ref m))
                { return; }

            base.WndProc(ref m);
            }

        private AutoCompleteEntryCollection AllProperties
            {
            get
                {
                if (null == m_allProperties)
                    {
                    m_allProperties = new AutoCompleteEntryCollection();
                    }

                return m_allProperties;
                }
            }

        private AutoCompleteEntryCollection AllClasses
            {
            get
                {
                if (null == m_allClasses)
                    {
                    m_allClasses = new AutoCompleteEntryCollection();
                    }

                return m_allClasses;
                }
            }

        /// <summary>
        /// The popup that contains this control.
        /// </summary>
        private Popup Popup
            {
            // Null whenever the parent is not a Popup.
            get { return this.Parent as Popup; }
            }

        /// <summary>
        /// Makes this control close and return all editing back to the calling PropertySelectorTextBox
        /// </summary>
        private void Close()
            {
            this.Popup.Close();
            }

        private void Popup_Closed(object sender, ToolStripDropDownClosedEventArgs e)
            {
            // Resets the filter and selection so the next opening starts fresh; clearing non-empty
            // text also raises TextChanged, which rebuilds the full list.
            m_listBox.HideToolTip();
            m_textBox.Clear();
            m_listBox.MatchText = string.Empty;
            m_listBox.SelectedIndex = -1;
            }

        private void Popup_Opening(object sender, CancelEventArgs e)
            {
            }

        private void ListBox_MouseDoubleClick(object sender, MouseEventArgs e)
            {
            OnItemSelected();
            }

        private void ToolTip_LinkClick(object sender, LinkClickedEventArgs e)
            {
            // Tooltip links carry a class Name as their id (see FormatToolTip). Clearing the text
            // first rebuilds the list with the cached class nodes themselves, which lets IndexOf
            // find the one matching the link.
            m_listBox.HideToolTip();
            m_textBox.Clear();

            // find class
            IAutoCompleteEntry entry = AllClasses.Find(e.Id);

            if (null == entry)
                { return; }

            int index = m_listBox.Items.IndexOf(entry);

            if (-1 == index)
                { return; }

            m_listBox.ExpandGroup(index);
            m_listBox.TopIndex = index;
            m_listBox.SelectedIndex = index;
            }

        private void TextBox_KeyPress(object sender, KeyPressEventArgs e)
            {
            // Escape closes the popup and Return selects the current entry; both keys are marked
            // handled so the text box does not act on them.
            if (e.KeyChar == Convert.ToChar(Keys.Escape, CultureInfo.InvariantCulture))
                {
                Close();
                e.Handled = true;
                }

            if (e.KeyChar == Convert.ToChar(Keys.Return, CultureInfo.InvariantCulture))
                {
                OnItemSelected();
                e.Handled = true;
                }
            }

        private void Close_Click(object sender, EventArgs e)
            {
            Close();
            }

        private void TextBox_TextChanged(object sender, EventArgs e)
            {
            m_listBox.HideToolTip();
            RefreshList();
            }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
            {
            // Key-down events go to the list box, so list navigation works while focus stays in
            // the text box.
            m_listBox.ProcessKeys(e);
            }

        private void AddPropertiesToGroup(AutoCompleteEntry group, IList<IECProperty> properties, IECClass ecClass)
            {
            foreach (IECProperty property in properties)
                {
                // A property is kept only if it is not hidden, has a primitive type and no filter
                // rejects it; filters get the group's class or, when there is none, the property's
                // defining class.
                if (!ECPropertyPane.IsHidden(property) && property.Type is IECPrimitiveType &&
                    (null == Filters || !Filters.Any(f => f.FilterProperty(property, ecClass ?? property.ClassDefinition))))
                    {
                    Type type = ((IECPrimitiveType) property.Type).NativeCLRType;

                    // Geometry-typed properties are left out, as is any property the group already
                    // holds.
                    if (!type.Equals(typeof(Bentley.Geometry.Common.IGeometry)) && !ECGeometryType.TypeInheritsFromIGeometry(type) && !group.Items.Contains(property))
                        { group.Items.Add(new PropertyNode(property, ecClass, string.Empty)); }
                    }
                }
            }

        /// <summary>
        /// A class qualifies when, for every property in Properties, it has a property with the
        /// same display label and type; an empty Properties lets every class qualify.
        /// </summary>
        private AutoCompleteEntryCollection GetPotentialSearchClasses()
            {
            AutoCompleteEntryCollection results = new AutoCompleteEntryCollection();

            foreach (ClassNode entry in AllClasses)
                {
                bool valid = true;

                foreach (IECProperty property in this.Properties)
                    {
                    // right now, this is ok. however, we need to change this when we allow logical grouping
                    if (null == ECClassHelper.FindPropertyByDisplayLabel(entry.Class, true, property.DisplayLabel, property.Type))
                        {
                        valid = false;
                        break;
                        }
                    }

                if (valid)
                    { results.Add(entry); }
                }

            return results;
            }

        /// <summary>
        /// Flattens the class nodes back into classes so ECClassHelper can gather their properties.
        /// </summary>
        private static IList<IECProperty> GetAllProperties(AutoCompleteEntryCollection classes)
            {
            IList<IECClass> classList = new List<IECClass>();

            foreach (ClassNode classNode in classes)
                { classList.Add(classNode.Class); }

            return ECClassHelper.GetProperties(classList);
            }

        private void OnItemSelected()
            {
            int selectedindex = ListBox.SelectedIndex;

            if (selectedindex == -1)
                return;

            AutoCompleteEntry entry = ListBox.SelectedItem as AutoCompleteEntry;

            // Class headers are never selectable and disabled entries are ignored, so only enabled
            // property rows get through.
            if (!entry.Selectable || !entry.Enabled)
                return;

            // The popup closes before the event is raised, so Popup_Closed has already cleared the
            // text and selection when handlers run.
            Close();

            if (null != ItemSelected)
                { ItemSelected(this, new ItemSelectedEventArgs(entry)); }
            }

        private static string FormatToolTip(IECClass ecClass)
            {
            // Class tooltip: display label, optional description and schema line.
            return FormatToolTip(ecClass.DisplayLabel, ecClass.Description, ecClass.Schema.DisplayLabel);
            }

        private static string FormatToolTip(IECProperty property, IList<IECClass> classes, bool enabled, IECClass activeClass)
            {
            // Appends a line listing every class of the given list that has a property with this
            // display label and type. With no active class each name is a link whose id is the
            // class Name; with an active class only that class is linked. A disabled entry gets an
            // extra explanatory line.
            string toolTip = FormatToolTip(property.DisplayLabel, property.Description, property.ClassDefinition.Schema.DisplayLabel);
            classes = ClassHelper.ContainsProperty(property.DisplayLabel, property.Type, classes);
            string linkString = string.Empty;

            foreach (IECClass classObj in classes)
                {
                if (0 != linkString.Length)
                    { linkString += ", "; }

                if (null == activeClass || activeClass.Name == classObj.Name)
                    {
                    linkString += "<a id=\"" + classObj.Name + "\">" + classObj.DisplayLabel + "</a>";
                    }
                else
                    {
                    linkString += classObj.DisplayLabel;
                    }
                }

            toolTip += "\n";
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PropertySelectorControl));
            toolTip += string.Format(CultureInfo.InvariantCulture, (string) resources.GetObject("ToolTip_FoundIn"), linkString);
            if (!enabled)
                {
                toolTip += "\n" + (string) resources.GetObject("ToolTip_DisabledItem");
                }

            return toolTip;
            }

        private static string FormatToolTip(string displayLabel, string description, string schemaLabel)
            {
            string retVal = displayLabel;

            // A null or whitespace description is dropped, so ("Diameter", " ", "Piping") gives
            // "Diameter", a newline and the formatted schema line.
            if ((null != description) && (0 != description.Trim().Length))
                {
                retVal += "\n";
                retVal += description;
                }

            retVal += "\n";
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PropertySelectorControl));
            retVal += string.Format(CultureInfo.CurrentCulture, (string) resources.GetObject("ToolTip_ItemTypeLibrary"), schemaLabel);

            return retVal;
            }

        internal static bool IsClassPropertyString(string text)
            {
            // Any dot at all switches RefreshList into the class.property form.
            return text.Contains(".");
            }

        internal static string GetClassString(string text)
            {
            string result = text;
            // Only the first dot counts: "A.B.C" gives "A", and text with no dot comes back whole.
            int index = result.IndexOf(".", StringComparison.OrdinalIgnoreCase);

            if (-1 != index)
                {
                result = result.Substring(0, index);
                }

            return result;
            }

        internal static string GetPropertyString(string text)
            {
            string result = text;
            int index = result.IndexOf(".", StringComparison.OrdinalIgnoreCase);

            // A trailing dot yields the empty string ("Pipe." gives ""), otherwise everything
            // after the first dot ("A.B.C" gives "B.C"); with no dot the text is returned whole,
            // and empty text stays empty.
            if (index == result.Length - 1)
                { result = string.Empty; }

            else if (-1 != index)
                { result = result.Substring(index + 1, result.Length - index - 1); }

            return result;
            }

        /// <summary>
        /// Occurs when the user selects an item from the list.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "Known bug in FxCop (http://code.msdn.microsoft.com/sqlbetsfxcop/Workspace/ProjectDirectory.aspx)")]
        public event ItemSelectedEventHandler ItemSelected;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
            {
            // Only managed resources are released, and only on an explicit dispose.
            if (disposing)
                {
                if (components != null)
                    {
                    components.Dispose();
                    }
                }
            base.Dispose(disposing);
            }

        #region designer code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
            {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PropertySelectorControl));
            m_panel = new Panel();
            m_textBox = new WatermarkTextBox();
            m_listBox = new PropertySelectorListBox();
            m_toolStrip = new ToolStrip();
            m_toolStripButtonClose = new ToolStripButton();
            m_toolStrip.SuspendLayout();
            m_panel.SuspendLayout();
            this.SuspendLayout();

            // 
            // m_listBox
            // 
            m_listBox.Anchor = (((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right);
            m_listBox.BackColor = System.Drawing.SystemColors.Window;
            m_listBox.BorderStyle = BorderStyle.None;
            m_listBox.FormattingEnabled = true;

            // Set IntegralHeight to false so we don't get a partially visible item at the bottom of the list
            m_listBox.IntegralHeight = false;
            m_listBox.Location = new System.Drawing.Point(0, 30);
            m_listBox.Margin = new Padding(0);
            m_listBox.Name = "m_listBox";
            m_listBox.Size = new System.Drawing.Size(259, 217);
            m_listBox.TabIndex = 2;
            m_listBox.TabStop = false;
            m_listBox.NoItemsPrompt = (string) resources.GetObject("Text_NoItemsOrPropertiesFound");
            m_listBox.MouseDoubleClick += new MouseEventHandler(ListBox_MouseDoubleClick);
            m_listBox.ToolTipLinkClicked += new ToolTipLinkClickedEventHandler(ToolTip_LinkClick);

            // 
            // m_panel
            // 
            m_panel.Anchor = ((((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            m_panel.BackColor = SystemColors.Window;
            m_panel.BorderStyle = BorderStyle.FixedSingle;
            m_panel.Controls.Add(m_textBox);
            m_panel.Location = new Point(5, 4);
            m_panel.Name = "panel1";
            m_panel.Size = new Size(249, 21);
            m_panel.TabIndex = 0;

            // 
            // m_textBox
            // 
            m_textBox.Anchor = ((((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            m_textBox.Location = new Point(3, 3);
            m_textBox.Name = "m_textBox";
            m_textBox.BorderStyle = BorderStyle.None;
            m_textBox.Size = new Size(243, 20);
            m_textBox.TabIndex = 1;
            m_textBox.HideWaterMarkOnFocus = false;
            m_textBox.TextChanged += new EventHandler(TextBox_TextChanged);
            m_textBox.KeyDown += new KeyEventHandler(TextBox_KeyDown);
            m_textBox.KeyPress += new KeyPressEventHandler(TextBox_KeyPress);
            m_textBox.WatermarkText = LocalizedStrings.Intellisense_WatermarkText;

            // 
            // m_toolStrip
            // 
            m_toolStrip.AllowMerge = false;
            m_toolStrip.Anchor = (((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right));
            m_toolStrip.AutoSize = false;
            m_toolStrip.BackColor = Color.Transparent;
            m_toolStrip.CanOverflow = false;
            m_toolStrip.Dock = DockStyle.None;
            m_toolStrip.GripMargin = new Padding(0);
            m_toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            m_toolStrip.Items.AddRange(new ToolStripItem[] { m_toolStripButtonClose });
            m_toolStrip.Location = new Point(3, 254);
            m_toolStrip.Name = "m_toolStrip";
            m_toolStrip.Size = new Size(247, 25);
            m_toolStrip.TabIndex = 3;
            m_toolStrip.TabStop = false;
            m_toolStrip.Text = "m_toolStrip";

            // 
            // m_toolStripButtonClose
            // 
            m_toolStripButtonClose.Alignment = ToolStripItemAlignment.Right;
            m_toolStripButtonClose.DisplayStyle = ToolStripItemDisplayStyle.Text;

            m_toolStripButtonClose.ImageTransparentColor = Color.Magenta;
            m_toolStripButtonClose.Name = "m_toolStripButtonClose";
            m_toolStripButtonClose.Overflow = ToolStripItemOverflow.Never;
            m_toolStripButtonClose.Margin = new Padding(3, 1, 0, 2);
            m_toolStripButtonClose.Size = new Size(40, 22);
            m_toolStripButtonClose.Text = (string) resources.GetObject("Close");

            m_toolStripButtonClose.Click += new EventHandler(Close_Click);

            this.BorderStyle = BorderStyle.FixedSingle;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Font = new Font("Microsoft Sans Serif", 8.25F);
            this.Controls.Add(m_panel);
            this.Controls.Add(m_toolStrip);
            this.Controls.Add(m_listBox);
            this.MinimumSize = new Size(150, 150);
            this.Margin = new Padding(0);
            this.Name = "UserControl3";
            this.Size = new Size(261, 282);
            m_toolStrip.ResumeLayout(false);
            m_toolStrip.PerformLayout();
            m_panel.ResumeLayout(false);
            m_panel.PerformLayout();
            this.ResumeLayout(false);

            }
        #endregion
        }

    /// <summary>
    /// A selectable row for one property, keyed by the property's name and shown with its display
    /// label. Its icon comes from the CLR type: 2 for DateTime, 0 for string, 1 otherwise. The cast
    /// assumes a primitive type, which AddPropertiesToGroup ensures before creating one.
    /// </summary>
    internal class PropertyNode : AutoCompleteEntry
        {
        public IECProperty Property;
        public IECClass Class;

        public PropertyNode(IECProperty property, IECClass ecClass, string toolTip) : base(property.Name)
            {
            this.Label = property.DisplayLabel;
            this.ToolTip = toolTip;
            this.Property = property;
            this.Class = ecClass;

            if ((((IECPrimitiveType) property.Type).NativeCLRType == typeof(DateTime)))
                { ImageIndex = 2; }
            else if (((IECPrimitiveType) property.Type).NativeCLRType == typeof(string))
                { ImageIndex = 0; }
            else
                { ImageIndex = 1; }
            }

        /// <summary>
        /// Copies the listed fields, including the icon index, into a new node with the same name.
        /// </summary>
        public PropertyNode(PropertyNode node) : base(node.Name)
            {
            Label = node.Label;
            ToolTip = node.ToolTip;
            Property = node.Property;
            Class = node.Class;
            ImageIndex = node.ImageIndex;
            }

        /// <summary>
        /// Another PropertyNode is equal only when it is the same instance; an IECProperty is equal
        /// when its display label and type match, or when ECClassHelper.AreEqual says so; anything
        /// else is unequal. This is what lets collections of these nodes be checked against raw
        /// properties.
        /// </summary>
        public override bool Equals(object entry)
            {
            if (entry is PropertyNode)
                { return (entry == this); }

            IECProperty property = entry as IECProperty;
            if (null == property)
                { return false; }

            if (Property.DisplayLabel == property.DisplayLabel)
                {
                if (ECClassHelper.AreEqual(Property.Type, property.Type))
                    { return true; }
                }

            if (ECClassHelper.AreEqual(Property, property))
                return true;

            return false;
            }

        public override int GetHashCode()
            {
            return Property.Name.GetHashCode();
            }
        }

    /// <summary>
    /// A group header for one class: not selectable, with its display label plus a dot added to its
    /// match strings alongside its name.
    /// </summary>
    internal class ClassNode : AutoCompleteEntry
        {
        public IECClass Class;

        public ClassNode(IECClass ecClass, string toolTip) : base(ecClass.Name)
            {
            this.Label = ecClass.DisplayLabel;
            this.ToolTip = toolTip;
            this.Class = ecClass;

            IsGroup = true;
            Selectable = false;
            MatchStrings.Add(Label + ".");
            }

        /// <summary>
        /// Copies the header state and match strings but no items, so RefreshList can fill the copy
        /// with a filtered subset.
        /// </summary>
        public ClassNode(ClassNode node) : base(node.Name)
            {
            Label = node.Label;
            ToolTip = node.ToolTip;
            Class = node.Class;
            IsGroup = node.IsGroup;
            Selectable = node.Selectable;
            ImageIndex = node.ImageIndex;
            Expanded = node.Expanded;

            foreach (string matchString in node.MatchStrings)
                { MatchStrings.Add(matchString); }
            }
        }

    /// <summary>
    /// A placeholder row whose displayed text is the "no properties found" resource message,
    /// returned by ToString.
    /// </summary>
    internal class EmptyNode : AutoCompleteEntry
        {
        private string m_message;

        public EmptyNode()
            {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PropertySelectorControl));
            m_message = (string) resources.GetObject("Text_NoPropertiesFound");
            }

        public override string ToString()
            {
            return m_message;
            }
        }

    #region Custom Controls

    /// <summary>
    /// A text box that shows its watermark through the Windows EM_SETCUEBANNER message instead of
    /// drawing it.
    /// </summary>
    internal class WatermarkTextBox : TextBox
        {
        private const int EM_SETCUEBANNER = 0x1501;
        private bool m_hideWaterMarkOnFocus = true;

        private string m_watermarkText;
        [System.Runtime.InteropServices.DllImport("user32", CharSet=System.Runtime.InteropServices.CharSet.Unicode)]
        private static extern IntPtr SendMessage(IntPtr hWnd, int message, IntPtr wParam, string lParam);

        public string WatermarkText
            {
            get
                {
                return m_watermarkText;
                }
            set
                {
                m_watermarkText = value;
                SetWatermark(m_watermarkText);
                }
            }

        public bool HideWaterMarkOnFocus
            {
            get
                {
                return m_hideWaterMarkOnFocus;
                }
            set
                {
                m_hideWaterMarkOnFocus = value;
                SetWatermark(m_watermarkText);
                }
            }

        private void SetWatermark(string watermarkText)
            {
            // A wParam of 1 keeps the cue text visible while the box has focus; 0 hides it on
            // focus. Reading Handle creates the window handle if it does not exist yet.
            IntPtr useHWFocus = (IntPtr) (m_hideWaterMarkOnFocus ? 0 : 1);
            try
                {
                SendMessage(Handle, EM_SETCUEBANNER, useHWFocus, watermarkText);
                }
            catch (EntryPointNotFoundException)
                {
                // Mono's text box is no Windows edit control: it has no cue banner, and the box shows no watermark.
                }
            }

        /// <summary>
        /// These static helpers always pass zero, so the cue hides on focus, and unlike the
        /// instance method they do not catch a missing entry point.
        /// </summary>
        public static void SetWatermark(System.Windows.Forms.TextBox textBox, string watermarkText)
            {
            SendMessage(textBox.Handle, EM_SETCUEBANNER, IntPtr.Zero, watermarkText);
            }

        public static void ClearWatermark(System.Windows.Forms.TextBox textBox)
            {
            SendMessage(textBox.Handle, EM_SETCUEBANNER, IntPtr.Zero, string.Empty);
            }
        }

    /// <summary>
    /// A list box that shows a loading message until Initialized is set, then paints normally.
    /// </summary>
    internal class PropertySelectorListBox : AutoCompleteListBox
        {
        private bool m_initialized;
        private string m_stringLoading = string.Empty;

        public PropertySelectorListBox()
            {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PropertySelectorControl));
            m_stringLoading = (string) resources.GetObject("Text_Loading");
            }

        public bool Initialized
            {
            get { return m_initialized; }

            set
                {
                m_initialized = value;
                // Repaints at once, so switching the flag swaps the loading text for the real
                // list.
                Refresh();
                }
            }

        protected override void OnPaint(PaintEventArgs e)
            {
            if (!m_initialized)
                {
                // The text area starts one font height below the top and is centered horizontally.
                Rectangle r2 = new Rectangle(0, this.Font.Height, this.ClientRectangle.Width, this.ClientRectangle.Height - this.Font.Height);
                StringFormat drawFormat = new StringFormat();
                drawFormat.LineAlignment = StringAlignment.Near;
                drawFormat.Alignment = StringAlignment.Center;

                using (Font font = new Font(this.Font, FontStyle.Italic))
                    {
                    ControlPaint.DrawStringDisabled(e.Graphics, m_stringLoading, font, BackColor, r2, drawFormat);
                    }
                }
            else
                { base.OnPaint(e); }
            }
        }

    #endregion
    }
