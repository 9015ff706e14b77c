// The template support library's Customize helpers, written from the template manager add-in's (112) calls: the
// tool-box manager (tool boxes, tasks and menus of the data trees, hidden tools, icons kept in the design file), icon
// and menu helpers, the vector icon helper (icon models of the design file; the host's renderer is not here, so it
// renders nothing and says so), the UI extender class names, the add-in's remembered dialog state, and the small
// data types of the XML and icon dialogs.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Bentley.DgnPlatform.Store;
using Bentley.ECObjects.Instance;

namespace Bentley.MicroStation.Templates.Support
    {
    /// <summary>The extender of the Customize data trees' nodes: the class that holds a tool's, task's or menu's data.</summary>
    public partial class BaseUIExtender
        {
        public const string BaseClassName = "BaseUI";
        }

    /// <summary>The extender of detailing symbol style templates.</summary>
    public partial class DetailSymbolExtender
        {
        public const string BaseClassName = "DetailSymbolStyle";

        /// <summary>The detail styles dialog is the host's; the stand-in host has none: says so.</summary>
        public static void OpenDetailStylesDialog (AddIn addIn)
            {
            Console.WriteLine (TemplateExtensionManager.GetLocalizedString ("MSG_DetailStylesNotAvailable"));
            }

        public static void UpdateLocalDetailingSymbolStyles ()
            {
            }
        }

    public enum DimensionUse
        {
        Both = 0,
        Use2D = 1,
        Use3D = 2,
        }

    public enum ToolDisplayMethod
        {
        IconOnly = 0,
        ToolNameOnly = 1,
        IconAndToolName = 2,
        }

    public enum ToolBoxToolType
        {
        Command = 0,
        Toggle = 1,
        }

    public enum IconFormatType
        {
        IconFormatFile = 0,
        IconFormatRsc = 1,
        IconFormatDgnlib = 2,
        }

    /// <summary>One icon listed by the icon import dialog.</summary>
    public partial class IconListEntryData
        {
        public string name;
        public string file;
        public IconFormatType iconFormat;
        }

    /// <summary>An icon size chosen in the icon size dialog.</summary>
    public partial class IconSizeInfo
        {
        public int Size { get; set; }
        public bool Selected { get; set; }
        }

    /// <summary>One data tree offered by the XML import/export dialog: its label, name and whether it is checked.</summary>
    public partial class XmlProcessingData
        {
        public XmlProcessingData (string label, string name, bool process)
            {
            Label = label;
            Name = name;
            Process = process;
            }

        public string Label { get; private set; }
        public string Name { get; private set; }
        public bool Process { get; set; }
        }

    /// <summary>What the add-in remembers between dialogs (kept in memory for the session, written by Save to the user's settings folder).</summary>
    public partial class TemplateManagerState
        {
        public int TabIndex { get; set; }
        public string ImportIconShapesRscDirectory { get; set; }
        public string ImportIconShapesIcoDirectory { get; set; }
        public string ImportIconShapesDgnlibDirectory { get; set; }
        public int ImportIconShapesSource { get; set; }
        public string VectorIconOuputDir { get; set; }
        public bool WriteVectorIconsToSpecifiedDirectory { get; set; }

        public void Save ()
            {
            string folder = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData), "TemplateManager");
            Directory.CreateDirectory (folder);
            new System.Xml.Linq.XElement ("State",
                GetType ().GetProperties ().Select (p => new System.Xml.Linq.XElement (p.Name, Convert.ToString (p.GetValue (this, null))))).Save (Path.Combine (folder, "State.xml"));
            }
        }

    /// <summary>Menu helpers of the menu trees.</summary>
    public static partial class MenuBarHelper
        {
        /// <summary>The kind of menu entry an instance holds: its class name.</summary>
        public static string GetMenuUiType (IECInstance instance)
            {
            return null == instance ? string.Empty : instance.ClassDefinition.Name;
            }
        }

    /// <summary>Icons of the Customize trees.</summary>
    public static partial class IconUtils
        {
        /// <summary>The icon of a name at a size: a blank placeholder (the icon art is the host's).</summary>
        public static Image GetImageByNameAndSize (string name, Size size, Bentley.MicroStation.WinForms.IconStyle style)
            {
            return new Bitmap (size.Width, size.Height);
            }

        public static Bitmap GetBitMapForIconListEntry (IconListEntryData entry, IconSources source, int icoSize, int rscSize)
            {
            if (null != entry.file && File.Exists (entry.file) && entry.file.EndsWith (".ico", StringComparison.OrdinalIgnoreCase))
                using (System.Drawing.Icon icon = new System.Drawing.Icon (entry.file, icoSize, icoSize))
                    return icon.ToBitmap ();
            return null;
            }

        /// <summary>The mnemonic of the n-th tool of a tool box menu: 1-9, then A-Z.</summary>
        public static char? GetCustomMnemonics (int index)
            {
            const string mnemonics = "123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            return index >= 0 && index < mnemonics.Length ? mnemonics[index] : (char?)null;
            }

        public static Image GetToolIcon (ECXDataTreeNode toolNode, IECInstance instance, Size size)
            {
            return new Bitmap (size.Width, size.Height);
            }
        }

    /// <summary>The tool boxes, tasks and menus the host shows, read from the Customize data trees.</summary>
    public static partial class ToolBoxManager
        {
        private static readonly Dictionary<string, List<HiddenToolData>> s_hidden = new Dictionary<string, List<HiddenToolData>> (StringComparer.OrdinalIgnoreCase);

        /// <summary>The path of a tool box or tool in its tree.</summary>
        public static string GetToolPathString (ECXDataTreeNode node)
            {
            return null == node ? string.Empty : node.FullPath;
            }

        /// <summary>The tool of a path in the tool box tree, else the task tree.</summary>
        public static ECXDataTreeNode GetToolNodeToProcess (string path)
            {
            return TemplateExtensionManager.ToolBoxDataTree.FindNodeByPath (path, null) ?? TemplateExtensionManager.TaskDataTree.FindNodeByPath (path, null);
            }

        public static string GetToolBoxPathFromPathHash (int hash)
            {
            ECXDataTreeNode node = TemplateExtensionManager.ToolBoxDataTree.FindNodeByPathHash (hash, null);
            return null == node ? null : node.FullPath;
            }

        /// <summary>Opens a tool box of the tree: the stand-in host has no tool-box windows, so it reports the box and its tools. 0 when found.</summary>
        public static int LoadToolBoxTreeModel (string path, int view, bool floating)
            {
            ECXDataTreeNode box = TemplateExtensionManager.ToolBoxDataTree.FindNodeByPath (path, null);
            if (null == box)
                return 1;
            Console.WriteLine ("{0}: {1}", box.FullPath, string.Join (", ", box.Nodes.Select (n => n.Name)));
            return 0;
            }

        public static int LoadToolBoxTreeModelByPathHash (int hash, int view, bool floating)
            {
            string path = GetToolBoxPathFromPathHash (hash);
            return null == path ? 1 : LoadToolBoxTreeModel (path, view, floating);
            }

        public static int LoadTaskToolBoxTreeModel (string path, int view, bool floating)
            {
            ECXDataTreeNode task = TemplateExtensionManager.TaskDataTree.FindNodeByPath (path, null);
            if (null == task)
                return 1;
            Console.WriteLine ("{0}: {1}", task.FullPath, string.Join (", ", task.Nodes.Select (n => n.Name)));
            return 0;
            }

        public static void ConstructTasksTreeModel (bool reload)
            {
            }

        /// <summary>The task container a task node stands for (the node itself here).</summary>
        public static ECXDataTreeNode GetEffectiveTaskContainerNode (ECXDataTreeNode node, IECInstance instance)
            {
            return node;
            }

        public static List<HiddenToolData> LoadHiddenToolList (string toolBoxPath, string task)
            {
            List<HiddenToolData> list;
            return s_hidden.TryGetValue (toolBoxPath ?? string.Empty, out list) ? list : new List<HiddenToolData> ();
            }

        /// <summary>The value of a criteria property (true/false, or empty for the default).</summary>
        public static bool IsCriteriaTrue (IECPropertyValue property, IntPtr dgnFile, bool defaultValue)
            {
            bool value;
            return null != property && !property.IsNull && bool.TryParse (property.StringValue, out value) ? value : defaultValue;
            }

        public static void PublishAvailableToolBoxList ()
            {
            }

        public static void LoadMdlApplicationToolsIntoVirtualDgnLib ()
            {
            }

        public static void SetContextMenuDebug (bool debug)
            {
            }

        public static void GetEditMenuEntries (List<ManagedEditMenuData> entries) { }
        public static void GetViewPopupMenuEntries (List<ManagedEditMenuData> entries) { }
        public static void GetTentativePopupMenuEntries (List<ManagedEditMenuData> entries) { }

        /// <summary>Records in a new node that it deletes the entry of a menu node (the menu node's name).</summary>
        public static void CreateDeleteMenuData (ECXDataTreeNode newNode, ECXDataTreeNode menuNode, ECXDataTree tree)
            {
            newNode.SortValue = null == menuNode ? newNode.SortValue : menuNode.SortValue;
            }

        /// <summary>The host menu ids of an application menu node: none in the stand-in host.</summary>
        public static bool GetAppMenuLookupIds (ECXDataTreeNode node, ref int menuId, ref int itemSearchId)
            {
            return false;
            }

        /// <summary>Icons are the host's resources: none can be imported or exported here. Returns the count done (0).</summary>
        public static int ExportIconsFromCurrentFile (string directory) { return 0; }
        public static int ImportIcons (string icons) { return 0; }
        public static int ImportIconFromDgnlib (string iconName, string dgnlib) { return 1; }
        public static int ImportIconFromMdlResources (int iconId, string rscOwner, string name) { return 1; }
        }

    /// <summary>Vector icons: icon models of the design file. The host's renderer is not here, so rendering reports that it can't.</summary>
    public static partial class VectorIconHelper
        {
        public const string IconModelPrefix = "Icon_";

        public static List<int> IconRenderSizes { get { return new List<int> { 16, 24, 32, 40, 48 }; } }

        internal static bool IsIconModel (ModelData model)
            {
            return null != model.Name && model.Name.StartsWith (IconModelPrefix, StringComparison.OrdinalIgnoreCase);
            }

        public static bool ModelExistsInActiveFile (string name)
            {
            DesignFileData file = Session.Instance.ActiveDesignFile;
            return null != file && file.Models.Any (m => string.Equals (m.Name, name, StringComparison.OrdinalIgnoreCase));
            }

        /// <summary>Adds an empty icon model of the name to the active file; 0 when done.</summary>
        public static int GenerateIconModelFromSeed (string name)
            {
            DesignFileData file = Session.Instance.ActiveDesignFile;
            if (null == file || file.ReadOnly || ModelExistsInActiveFile (name))
                return 1;
            file.Models.Add (new ModelData { Id = file.Models.Count, Name = name, File = file, Is3d = false });
            return 0;
            }

        public static int ImportPlaceHolderIcon (string name) { return GenerateIconModelFromSeed (name); }

        private static void NoRenderer ()
            {
            Console.WriteLine (TemplateExtensionManager.GetLocalizedString ("MSG_NoIconRenderer"));
            }

        public static void UpdateAllVectorIconDgns (string filter) { NoRenderer (); }
        /// <summary>The render settings read from the settings file (null until one is read).</summary>
        public static System.Xml.Linq.XDocument RenderSettings { get; private set; }

        /// <summary>Reads the render settings file ("$(VARIABLE)" names a configuration variable); a missing file leaves them unset.</summary>
        public static void LoadRenderSettingsFile (string fileName)
            {
            System.Text.RegularExpressions.Match variable = System.Text.RegularExpressions.Regex.Match (fileName ?? string.Empty, @"^\$\((\w+)\)$");
            if (variable.Success)
                fileName = Bentley.Internal.MicroStation.Environment.ExpandVariable (variable.Groups[1].Value);
            if (!string.IsNullOrEmpty (fileName) && File.Exists (fileName))
                RenderSettings = System.Xml.Linq.XDocument.Load (fileName);
            }
        public static void CreateShapesFromBitMap (Bitmap bitmap, string name, bool useActiveModel) { NoRenderer (); }
        public static void BatchGenerateIcon (List<IconSizeInfo> sizes, string fileName) { NoRenderer (); }
        public static void GenerateIcon (List<IconSizeInfo> sizes, string fileName, string notIconModelMessage) { NoRenderer (); }
        public static void CreateNamedView () { NoRenderer (); }
        public static void RenderView () { NoRenderer (); }
        public static void ApplyNamedView () { NoRenderer (); }
        }
    }

namespace Bentley.MicroStation.Templates.Support
    {
    /// <summary>The dialog that picks the data trees and the file of an XML import or export.</summary>
    public partial class XmlProcessingDialog : Bentley.MicroStation.WinForms.Adapter
        {
        private readonly CheckedListBox m_trees = new CheckedListBox { Dock = DockStyle.Fill };
        private readonly TextBox m_file = new TextBox { Dock = DockStyle.Top };
        private List<XmlProcessingData> m_data = new List<XmlProcessingData> ();

        public XmlProcessingDialog ()
            {
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add (m_trees);
            Controls.Add (m_file);
            Controls.Add (ok);
            AcceptButton = ok;
            }

        public bool IsImporting { get; set; }
        public string FileLabel { get; set; }
        public string BrowseDialogTitle { get; set; }
        public string Filter { get; set; }
        public string DefaultExt { get; set; }
        public bool OverwritePrompt { get; set; }
        public bool AddExtension { get; set; }
        public bool CheckFileExists { get; set; }
        public bool CheckPathExists { get; set; }
        public bool ValidateNames { get; set; }
        public string Title { get { return Text; } set { Text = value; } }
        public Bentley.Internal.MicroStation.MSDocument Document { get; set; }
        public string FileName { get { return m_file.Text; } set { m_file.Text = value; } }

        /// <summary>The trees offered; after OK, the checked ones.</summary>
        public List<XmlProcessingData> DataListToProcess
            {
            get { return m_data; }
            set
                {
                m_data = value;
                m_trees.Items.Clear ();
                foreach (XmlProcessingData data in value)
                    m_trees.Items.Add (data.Label, data.Process);
                }
            }

        protected override void OnFormClosing (FormClosingEventArgs e)
            {
            if (DialogResult.OK == DialogResult)
                m_data = m_data.Where ((d, i) => m_trees.GetItemChecked (i)).ToList ();
            base.OnFormClosing (e);
            }
        }

    /// <summary>The dialog that lists the icons of a file to import.</summary>
    public partial class ImportIcon : Bentley.MicroStation.WinForms.Adapter
        {
        private readonly ListView m_list = new ListView { Dock = DockStyle.Fill, View = View.List };

        public ImportIcon (string fileName)
            {
            Controls.Add (m_list);
            if (null != fileName && fileName.EndsWith (".ico", StringComparison.OrdinalIgnoreCase))
                m_list.Items.Add (new ListViewItem (Path.GetFileNameWithoutExtension (fileName))
                    { Tag = new IconListEntryData { name = Path.GetFileNameWithoutExtension (fileName), file = fileName, iconFormat = IconFormatType.IconFormatFile } });
            }

        public bool AllowImporting { get; set; }
        public ListView.SelectedListViewItemCollection SelectedListViewItems { get { return m_list.SelectedItems; } }
        }

    /// <summary>The dialog that picks the sizes and output folder of generated icons.</summary>
    public partial class IconSizeForm : Bentley.MicroStation.WinForms.Adapter
        {
        private readonly List<int> m_sizes;

        public IconSizeForm (List<int> sizes) { m_sizes = sizes; }

        public string OutputDirectory { get; set; }
        public bool WriteIconsToSpecifiedDirectory { get; set; }

        public void PopulateIconSizes (ref List<IconSizeInfo> sizes)
            {
            sizes = m_sizes.Select (s => new IconSizeInfo { Size = s, Selected = true }).ToList ();
            }
        }

    /// <summary>The dialog that names a new icon model.</summary>
    public partial class CreateIconModelForm : Bentley.MicroStation.WinForms.Adapter
        {
        private readonly TextBox m_name = new TextBox { Dock = DockStyle.Top };

        public CreateIconModelForm () { Controls.Add (m_name); }

        public string NewIconName { get { return m_name.Text; } set { m_name.Text = value; } }
        }

    /// <summary>Imports element templates from a settings file (an XML file of data trees, as EXPORT DATATREEXML writes).</summary>
    public partial class SetmgrImporter
        {
        public ReturnStatus ImportSettingsFromFile (string fileName)
            {
            if (!File.Exists (fileName) || TemplateExtensionManager.ActiveFileIsReadOnly)
                return ReturnStatus.Failure;
            try
                {
                ImportXML.ProcessImportFile (fileName, new List<ECXDataTree> { TemplateExtensionManager.ElementTemplateDataTree });
                }
            catch (System.Xml.XmlException)
                {
                return ReturnStatus.Failure;
                }
            return ReturnStatus.Success;
            }

        /// <summary>Asks for the settings file, then imports it.</summary>
        public ReturnStatus ImportSettings (string title, ref string fileName)
            {
            using (OpenFileDialog dialog = new OpenFileDialog { Title = title, FileName = fileName })
                {
                if (DialogResult.OK != dialog.ShowDialog ())
                    return ReturnStatus.Failure;
                fileName = dialog.FileName;
                }
            return ImportSettingsFromFile (fileName);
            }
        }
    }

namespace Bentley.MicroStation.Templates.Support
    {
    public static class SchemaWriterExtensions
        {
        /// <summary>Closes the schema writer's stream, as its Dispose does.</summary>
        public static void Close (this Bentley.ECObjects.XML.ECSchemaXmlStreamWriter writer)
            {
            writer.Dispose ();
            }
        }
    }
