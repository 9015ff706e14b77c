using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Threading;
using Bentley.Structural.PropertyCatalog.Client;
using Bentley.Structural.PropertyCatalog.Client.Sections;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList;

namespace Bentley.Structural.PropertyCatalog.UI
{
    public partial class CatalogDataTreeControl : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Connected managers keyed by DataVersion. Category nodes store only that version string
        /// in their tag, and AfterExpand uses it as the key here to reach the manager whose
        /// templates and types it loads; GetCatalogManagerofLatestVersion scans the values of this
        /// dictionary.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, Bentley.Structural.PropertyCatalog.Client.SpcCatalogManager> _scoreDBManagerDictionary;
        /// <summary>
        /// Filled alongside _scoreDBManagerDictionary under the same DataVersion key, with a
        /// culture built from the manager's CurrentCulture name when the manager is first
        /// registered.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, System.Globalization.CultureInfo> _connectionCultureDictionary;
        /// <summary>
        /// Top-level tree node for each catalog version. A key here means the version already has
        /// its root, so _UpdateTree adds each version's root only once. The extra key "UserDefined"
        /// holds the root built by AddUserDefinedLeaf, and RefreshTree finds that root through it.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, DevExpress.XtraTreeList.Nodes.TreeListNode> _spcConnectionRootDictionary;
        private System.Collections.Generic.List<string> _subSystem;
        /// <summary>
        /// Ordered property names that set the grouping levels of the section tree. Index 0 is the
        /// level directly under the Sections category, each later name nests one level deeper, and
        /// section types appear as leaves after the last level. LoadConfiguration can replace this
        /// list.
        /// </summary>
        private System.Collections.Generic.List<string> _sectionConfuguration;
        /// <summary>
        /// Level order for the material tree, used in the same way as the section list;
        /// LoadConfiguration replaces it together with the section list.
        /// </summary>
        private System.Collections.Generic.List<string> _materialConfuguration;
        /// <summary>
        /// Level order shared by the joist tree and the girder tree, since both expansions pass
        /// this same list.
        /// </summary>
        private System.Collections.Generic.List<string> _joistConfuguration;
        /// <summary>
        /// Level order for the metal deck tree built by _CreateMetalDeckSectionTree.
        /// </summary>
        private System.Collections.Generic.List<string> _metalDeckConfuguration;
        /// <summary>
        /// The antenna tree gets a single level by default, so antenna types are grouped by one
        /// property and then listed as leaves.
        /// </summary>
        private System.Collections.Generic.List<string> _antennaConfuguration;
        /// <summary>
        /// Static, so all instances of the control share one slot. It holds the last progress
        /// dialog created by ShowProgressBar or by the Sections expansion, and the double-click
        /// handler and its catch block set canclosenow through it.
        /// </summary>
        private static ProgressBar pb = null;
        /// <summary>
        /// Set only when a right click lands on a SectionTemplates or Sections category under the
        /// user-defined root, just before that node's context menu is built.
        /// </summary>
        DevExpress.XtraTreeList.Nodes.TreeListNode TLNLastFocusedNode = null;
        string strSubsystemXml = string.Empty;
        /// <summary>
        /// Given to the tree as SelectImageList. The constructor fills indices 0 to 5, and the tree
        /// builders append icons afterwards and use Count - 1 as each new icon's index, so the list
        /// only grows while the control lives.
        /// </summary>
        ImageList _seletImageList = new ImageList();

        /// <summary>
        /// Replaced by a new menu on every CreateContextMenu call and then assigned to the
        /// control's ContextMenu property.
        /// </summary>
        System.Windows.Forms.ContextMenu contextMenu;

        public CatalogDataTreeControl()
        {
            InitializeComponent();

            // The insertion order fixes the hard-coded indices used later: 0 Catalog, 1
            // MaterialSubSystem, 2 Materials, 3 SectionSubSystem, 4 Sections, 5 Template.
            // Reordering these lines changes which picture every literal index in _UpdateTree and
            // AddUserDefinedLeaf refers to.
            _seletImageList.ImageSize = new Size(22, 15);
            _seletImageList.Images.Add("Catalog", UI.Properties.Resources.catalog);
            _seletImageList.Images.Add("MaterialSubSystem", UI.Properties.Resources.MaterialSubSystem);
            _seletImageList.Images.Add("Materials", UI.Properties.Resources.materials);
            _seletImageList.Images.Add("SectionSubSystem", UI.Properties.Resources.SectionSubSystem);
            _seletImageList.Images.Add("Sections", UI.Properties.Resources.sections);
            _seletImageList.Images.Add("Template", UI.Properties.Resources.template);

            // The one column shows the first element of every AppendNode data array, and
            // RefreshTree reads that text back with GetDisplayText(0) to find the category nodes
            // it resets.
            this.treeList1.Columns.Add();
            this.treeList1.Columns[0].Caption = "Tree";
            this.treeList1.Columns[0].VisibleIndex = 0;
            this.treeList1.SelectImageList = _seletImageList;

            _scoreDBManagerDictionary = new Dictionary<string, SpcCatalogManager>();
            _connectionCultureDictionary = new Dictionary<string, System.Globalization.CultureInfo>();
            _spcConnectionRootDictionary = new Dictionary<string, DevExpress.XtraTreeList.Nodes.TreeListNode>();
            _subSystem = new System.Collections.Generic.List<string>();
            _sectionConfuguration = new System.Collections.Generic.List<string>();
            _materialConfuguration = new System.Collections.Generic.List<string>();
            _joistConfuguration = new System.Collections.Generic.List<string>();
            _metalDeckConfuguration = new System.Collections.Generic.List<string>();
            _antennaConfuguration = new System.Collections.Generic.List<string>();
            
            _subSystem.Add("SectionSubSystems");
            _subSystem.Add("MaterialSubSystems");
            // Default section levels, used until a configuration file replaces them. Each name is
            // a property key read through the section type's indexer, so every section type must
            // expose all six keys for the grouping in _CreateSectionTree to run.
            _sectionConfuguration.Add("Country");
            _sectionConfuguration.Add("MaterialCategory");
            _sectionConfuguration.Add("ManufacturingProcess");
            _sectionConfuguration.Add("SectionSpec");
            _sectionConfuguration.Add("SectionSpecVersion");
            _sectionConfuguration.Add("Manufacturer");

            // Default material levels. LoadConfiguration replaces only this list and the section
            // list, so the joist, metal deck and antenna levels set below always stay as written
            // here.
            _materialConfuguration.Add("Country");
            _materialConfuguration.Add("MaterialCategory");
            _materialConfuguration.Add("MaterialSpec");
            _materialConfuguration.Add("MaterialSpecVersion");

            _joistConfuguration.Add("Country");
            _joistConfuguration.Add("JoistManufacturer");
            _joistConfuguration.Add("JoistSpec");
            _joistConfuguration.Add("JoistSpecVersion");

            _metalDeckConfuguration.Add("Country");
            _metalDeckConfuguration.Add("MaterialCategory");
            _metalDeckConfuguration.Add("DeckManufacturer");
            _metalDeckConfuguration.Add("DeckVersion");

            _antennaConfuguration.Add("AntennaManufacturer");

            // Right clicks go through this handler to decide which context menu the control shows.
            this.treeList1.MouseDown += new System.Windows.Forms.MouseEventHandler(treeList1_MouseDown);
        }

        /// <summary>
        /// Acts only on the right button and builds the menu from the clicked node's DBTreeNode
        /// tag. SectionTemplates and Sections categories get a menu only when their grandparent is
        /// the user-defined root. Any other tagged node clears the existing menu's items, and a
        /// click on empty space or on an untagged node leaves the menu as it was.
        /// </summary>
        void treeList1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // Hit-testing the mouse position gives the node under the pointer, or a null Node
                // when the click lands outside any row.
                DevExpress.XtraTreeList.TreeListHitInfo hitinfo = treeList1.CalcHitInfo(e.Location);
                TreeListNode clickedNode = hitinfo.Node;

                // Subsystem nodes carry no Tag, so this return keeps them away from the DBTreeNode
                // casts below.
                if (clickedNode == null || clickedNode.Tag == null)
                    return;
                if (((DBTreeNode)(clickedNode.Tag)).TypeofNode == "SectionTemplates")
                {
                    // Category nodes are always built two levels below a catalog root (root, then
                    // subsystem, then category), so two ParentNode steps reach the root, and its
                    // tag type tells the user-defined catalog apart from the versioned ones.
                    if (((DBTreeNode)(clickedNode.ParentNode.ParentNode.Tag)).TypeofNode == "UserCatalogRoot")
                    {
                        TLNLastFocusedNode = clickedNode;
                        CreateContextMenu("SectionTemplates");
                    }
                }
                else if (((DBTreeNode)(clickedNode.Tag)).TypeofNode == "Sections")
                {
                    if (((DBTreeNode)(clickedNode.ParentNode.ParentNode.Tag)).TypeofNode == "UserCatalogRoot")
                    {
                        TLNLastFocusedNode = clickedNode;
                        // The Sections category maps to the "SectionTypes" menu key, whose item
                        // raises the new-section-type event.
                        CreateContextMenu("SectionTypes");
                    }
                }
                else if (this.ContextMenu != null)
                {
                    this.ContextMenu.MenuItems.Clear();
                }

            }
        }

        /// <summary>
        /// Builds a new ContextMenu each time. The key "SectionTemplates" adds a New Template item
        /// and "SectionTypes" adds a New Section Type item, and any other key leaves the menu
        /// empty. Assigning the menu to this.ContextMenu lets WinForms show it for the right click
        /// that is being handled.
        /// </summary>
        void CreateContextMenu(string selNode)
        {
            contextMenu = new System.Windows.Forms.ContextMenu();
            switch (selNode)
            {
                case "SectionTemplates":
                    contextMenu.MenuItems.Add("New Template", new EventHandler(OnNewTemplateClick));
                    break;
                case "SectionTypes":
                    contextMenu.MenuItems.Add("New Section Type", new EventHandler(OnCMNewSectionsClick));
                    break;

                default:
                    contextMenu.MenuItems.Clear();
                    break;
            }

            this.ContextMenu = contextMenu;
        }

        /// <summary>
        /// Passes the manager of the highest registered version to OnCMNewTemplateClick
        /// subscribers. That manager is null when no version has a root node.
        /// </summary>
        void OnNewTemplateClick(object sender, EventArgs e)
        {
            CMNewTemplateClicked(GetCatalogManagerofLatestVersion(), this);
        }

        /// <summary>
        /// Passes the latest-version manager and a null TabPropList, so subscribers must accept a
        /// null property dictionary from this path.
        /// </summary>
        void OnCMNewSectionsClick(object sender, EventArgs e)
        {
            CMNewSectionTypeClicked(GetCatalogManagerofLatestVersion(), this, null);
        }

        /// <summary>
        /// Each delegate, event and raising method below follows one pattern: the method raises its
        /// event only when at least one handler is attached, so calling it with no subscribers does
        /// nothing. The double-click and menu handlers call these methods rather than the events
        /// directly.
        /// </summary>
        public delegate void OnMaterialClickHandler(Bentley.Structural.PropertyCatalog.Client.SpcMaterialType _mt, bool bpersistent);
        public event OnMaterialClickHandler OnMaterialClick;
        /// <summary>
        /// Double-clicking a MaterialTable leaf always passes true for bpersistent, unlike the
        /// section, joist, girder and metal deck leaves, which pass the type's IsPublished value.
        /// </summary>
        public void ShowMaterial(Bentley.Structural.PropertyCatalog.Client.SpcMaterialType _mt, bool bpersistent)
        {
            if (OnMaterialClick != null){OnMaterialClick(_mt, bpersistent);}
        }

        public delegate void OnJoistSectionClickHandler(Bentley.Structural.PropertyCatalog.Client.CMSJoistType _jt, bool bpersistent);
        public event OnJoistSectionClickHandler OnJoistSectionClick;
        /// <summary>
        /// Raised for JoistTable leaves, with the joist type's IsPublished value as bpersistent.
        /// </summary>
        public void ShowJoistSection(Bentley.Structural.PropertyCatalog.Client.CMSJoistType _jt, bool bpersistent)
        {
            if (OnJoistSectionClick != null) { OnJoistSectionClick(_jt, bpersistent); }
        }

        public delegate void OnGirderSectionClickHandler(Bentley.Structural.PropertyCatalog.Client.CMSJoistType _jt, bool bpersistent);
        public event OnGirderSectionClickHandler OnGirderSectionClick;
        /// <summary>
        /// Girder leaves hold CMSJoistType objects just like joists; only the event they raise is
        /// different.
        /// </summary>
        public void ShowGirderSection(Bentley.Structural.PropertyCatalog.Client.CMSJoistType _jt, bool bpersistent)
        {
            if (OnGirderSectionClick != null) { OnGirderSectionClick(_jt, bpersistent); }
        }

        public delegate void OnSectionClickHandler(Bentley.Structural.PropertyCatalog.Client.SpcSectionType _st, bool bpersistent);
        public event OnSectionClickHandler OnSectionClick;
        /// <summary>
        /// Raised for SectionTable leaves, with the section type's IsPublished value as
        /// bpersistent.
        /// </summary>
        public void ShowSection(Bentley.Structural.PropertyCatalog.Client.SpcSectionType _st, bool bpersistent)
        {
            if (OnSectionClick != null){OnSectionClick(_st, bpersistent);}
        }

        public delegate void OnPrismaticSectionClickHandler(Bentley.Structural.PropertyCatalog.Client.SpcCatalogManager catalogManager, string tmpName);
        public event OnPrismaticSectionClickHandler OnPrismaticSectionClick;
        public void PrismaticShowSection(Bentley.Structural.PropertyCatalog.Client.SpcCatalogManager catalogManager,string tmpName)
        {
            if (OnPrismaticSectionClick != null) { OnPrismaticSectionClick(catalogManager,tmpName); }
        }

        public delegate void OnClickMetalDeckTemplateHandler(Bentley.Structural.PropertyCatalog.Client.SpcCatalogManager catalogManager, string TemplateName, string masterTemplateName, string strUnitSystem);
        public event OnClickMetalDeckTemplateHandler OnClickMetalDeckTemplate;
        /// <summary>
        /// Raised for MetalDeckTemplate nodes. The double-click handler passes the fixed string
        /// "FLoor" as masterTemplateName instead of a value read from the template.
        /// </summary>
        public void ShowMetalDeckTemplateTemplateCreator(Bentley.Structural.PropertyCatalog.Client.SpcCatalogManager catalogManager, string templateName, string masterTemplateName, string strUnitSystem)
        {
            if (OnClickMetalDeckTemplate != null) { OnClickMetalDeckTemplate(catalogManager, templateName, masterTemplateName, strUnitSystem); }
        }

        public delegate void OnClickMetalDeckHandler(Bentley.Structural.PropertyCatalog.Client.CMSMetalDeckType _mdt, bool bpersistent);
        public event OnClickMetalDeckHandler OnClickMetalDeck;
        public void ShowMetalDeck(Bentley.Structural.PropertyCatalog.Client.CMSMetalDeckType _mdt, bool bpersistent)
        {
            if (OnClickMetalDeck != null) { OnClickMetalDeck(_mdt, bpersistent); }
        }

        public delegate void OnClickJoistTemplateHandler(Bentley.Structural.PropertyCatalog.Client.SpcCatalogManager catalogManager, string TemplateName, string masterTemplateName, string strUnitSystem);
        public event OnClickJoistTemplateHandler OnClickJoistTemplate;
        /// <summary>
        /// Raised for JoistTemplate nodes, with the template's MasterTemplate ID as
        /// masterTemplateName and the client unit system ID.
        /// </summary>
        public void ShowJoistTemplateCreator(Bentley.Structural.PropertyCatalog.Client.SpcCatalogManager catalogManager, string templateName, string masterTemplateName, string strUnitSystem)
        {
            if (OnClickJoistTemplate != null) { OnClickJoistTemplate(catalogManager, templateName, masterTemplateName, strUnitSystem); }
        }

        public delegate void OnNewTemplateCreateHandler(Bentley.Structural.PropertyCatalog.Client.SpcCatalogManager catalogManager, string TemplateName, string shapeName, string strUnitSystem);
        public event OnNewTemplateCreateHandler OnNewTemplateCreate;
        /// <summary>
        /// Raised for SectionTemplate nodes, with the template's Shape ID as shapeName and the
        /// manager's ClientInfo.UnitSystemID as the unit system.
        /// </summary>
        public void ShowOnNewTemplateCreator(Bentley.Structural.PropertyCatalog.Client.SpcCatalogManager catalogManager, string TemplateName, string shapeName, string strUnitSystem)
        {
            if (OnNewTemplateCreate != null) { OnNewTemplateCreate(catalogManager, TemplateName, shapeName, strUnitSystem); }           
        }

        public delegate void OnNewMaterialTemplateCreateHandler(Bentley.Structural.PropertyCatalog.Client.SpcCatalogManager catalogManager, string TemplateName, string strUnitSystem);
        public event OnNewMaterialTemplateCreateHandler OnNewMaterialTemplateCreate;
        /// <summary>
        /// Raised for MaterialTemplate nodes, which pass the template ID and the manager's unit
        /// system ID.
        /// </summary>
        public void ShowOnNewMaterialTemplateCreator(Bentley.Structural.PropertyCatalog.Client.SpcCatalogManager catalogManager, string TemplateName, string strUnitSystem)
        {
            if (OnNewMaterialTemplateCreate != null) { OnNewMaterialTemplateCreate(catalogManager, TemplateName, strUnitSystem); }
        }

        public delegate void OnNewSectionTypeCreateHandler(Bentley.Structural.PropertyCatalog.Client.SpcSectionType scSectionType);
        public event OnNewSectionTypeCreateHandler OnNewSectionTypeCreate;
        public void ShowNewSectionType(Bentley.Structural.PropertyCatalog.Client.SpcSectionType scSectionType)
        {
            if (OnNewSectionTypeCreate != null) { OnNewSectionTypeCreate(scSectionType); }
        }

        public delegate void OnNonpersistentSectionAddedHandler(Bentley.Structural.PropertyCatalog.Client.Sections.SpcParametricSection scSection, string secName);
        public event OnNonpersistentSectionAddedHandler OnNonpersistentSectionAdded;
        public void NonpersistentSectionAdded(Bentley.Structural.PropertyCatalog.Client.Sections.SpcParametricSection scSection, string secName)
        {
            if (OnNonpersistentSectionAdded != null) { OnNonpersistentSectionAdded(scSection, secName); }
        }

        public delegate void OnCMNonpersistentClickHandler( Bentley.Structural.PropertyCatalog.Client.SpcSectionType scSectionType,CatalogDataTreeControl sender,Bentley.Structural.PropertyCatalog.Client.Sections.SpcParametricSection scSection);
        public event OnCMNonpersistentClickHandler OnCMNonpersistentClick;
        /// <summary>
        /// Raises OnCMNonpersistentClick and passes all three arguments through unchanged.
        /// </summary>
        public void persistentClicked(Bentley.Structural.PropertyCatalog.Client.SpcSectionType scSectionType, CatalogDataTreeControl sender, Bentley.Structural.PropertyCatalog.Client.Sections.SpcParametricSection scSection)
        {
            if (OnCMNonpersistentClick != null) { OnCMNonpersistentClick(scSectionType, sender, scSection); }
        }

        public delegate void OnCMNewTemplateClickHandler(Bentley.Structural.PropertyCatalog.Client.SpcCatalogManager catalogManager, CatalogDataTreeControl sender);
        public event OnCMNewTemplateClickHandler OnCMNewTemplateClick;
        /// <summary>
        /// Reached from the New Template menu item, with the latest-version manager and this
        /// control as sender.
        /// </summary>
        public void CMNewTemplateClicked(Bentley.Structural.PropertyCatalog.Client.SpcCatalogManager catalogManager, CatalogDataTreeControl sender)
        {
            if (OnCMNewTemplateClick != null) { OnCMNewTemplateClick(catalogManager, sender); }
        }

        public delegate void OnCMNewSectionTypeClickHandler(Bentley.Structural.PropertyCatalog.Client.SpcCatalogManager catalogManager, CatalogDataTreeControl sender, System.Collections.Generic.Dictionary<string, string> TabPropList);
        public event OnCMNewSectionTypeClickHandler OnCMNewSectionTypeClick;
        /// <summary>
        /// Reached from the New Section Type menu item, which passes null for TabPropList.
        /// </summary>
        public void CMNewSectionTypeClicked(Bentley.Structural.PropertyCatalog.Client.SpcCatalogManager catalogManager, CatalogDataTreeControl sender, System.Collections.Generic.Dictionary<string, string> TabPropList)
        {
            if (OnCMNewSectionTypeClick != null) { OnCMNewSectionTypeClick(catalogManager, sender, TabPropList); }
        }

        public delegate void OnNewAntennaTemplateCreateHandler(Bentley.Structural.PropertyCatalog.Client.SpcCatalogManager catalogManager, string TemplateName, string strUnitSystem);
        public event OnNewAntennaTemplateCreateHandler OnNewAntennaTemplateCreate;
        /// <summary>
        /// Raised for AntennaTemplate nodes, with the template ID and the manager's unit system ID.
        /// </summary>
        public void ShowOnNewAntennaTemplateCreator(Bentley.Structural.PropertyCatalog.Client.SpcCatalogManager catalogManager, string TemplateName, string strUnitSystem)
        {
            if (OnNewAntennaTemplateCreate != null) { OnNewAntennaTemplateCreate(catalogManager, TemplateName, strUnitSystem); }
        }

        public delegate void OnCMPrismaticSectionClickHandler(Bentley.Structural.PropertyCatalog.Client.SpcCatalogManager catalogManager, CatalogDataTreeControl sender);
        public event OnCMPrismaticSectionClickHandler OnCMPrismaticSectionClick;
        /// <summary>
        /// TabPropList is accepted but not forwarded, because OnCMPrismaticSectionClickHandler
        /// takes only the manager and the sender.
        /// </summary>
        public void CMPrismaticSectionClicked(Bentley.Structural.PropertyCatalog.Client.SpcCatalogManager catalogManager, CatalogDataTreeControl sender, System.Collections.Generic.Dictionary<string, string> TabPropList)
        {
            if (OnCMPrismaticSectionClick != null) { OnCMPrismaticSectionClick(catalogManager, sender); }
        }

        public delegate void OnCMMaterialClickHandler(Bentley.Structural.PropertyCatalog.Client.SpcCatalogManager catalogManager, CatalogDataTreeControl sender);
        public event OnCMMaterialClickHandler OnCMMaterialClick;
        public void CMMaterialClicked(Bentley.Structural.PropertyCatalog.Client.SpcCatalogManager catalogManager, CatalogDataTreeControl sender)
        {
            if (OnCMMaterialClick != null) { OnCMMaterialClick(catalogManager, sender); }
        }

        public delegate void OnAntennaClickHandler(Bentley.Structural.PropertyCatalog.Client.CMSAntennaType _st);
        public event OnAntennaClickHandler OnAntennaClick;
        /// <summary>
        /// Raised for AntennaTable leaves; unlike the other type events it carries no persistence
        /// flag.
        /// </summary>
        public void ShowAntenna(Bentley.Structural.PropertyCatalog.Client.CMSAntennaType _st)
        {
            if (OnAntennaClick != null) { OnAntennaClick(_st); }
        }

        public delegate void OnClickPipeSupportTemplateHandler(Bentley.Structural.PropertyCatalog.Client.SpcCatalogManager catalogManager, string TemplateName, string masterTemplateName, string strUnitSystem);
        public event OnClickPipeSupportTemplateHandler OnClickPipeSupportTemplate;
        /// <summary>
        /// Raised for PipeSupportTemplate nodes, with the PipeSupportMaster ID as
        /// masterTemplateName.
        /// </summary>
        public void ShowPipeSupportTemplateCreator(Bentley.Structural.PropertyCatalog.Client.SpcCatalogManager catalogManager, string templateName, string masterTemplateName, string strUnitSystem)
        {
            if (OnClickPipeSupportTemplate != null) { OnClickPipeSupportTemplate(catalogManager, templateName, masterTemplateName, strUnitSystem); }
        }

        public delegate void OnPipeSupportClickHandler(Bentley.Structural.PropertyCatalog.Client.CMSPipeSupportType _pst);
        public event OnPipeSupportClickHandler OnPipeSupportClick;
        /// <summary>
        /// Raised for PipeSupportTable leaves with the pipe support type alone.
        /// </summary>
        public void ShowPipeSupport(Bentley.Structural.PropertyCatalog.Client.CMSPipeSupportType _pst)
        {
            if (OnPipeSupportClick != null) { OnPipeSupportClick(_pst); }
        }

        /// <summary>
        /// The argument is treated as the path of an XML file. Null or empty input leaves the
        /// current level lists as they are.
        /// </summary>
        public void SetConfiguration(string strConfigXml)
        {
            if (!string.IsNullOrEmpty(strConfigXml))
                LoadConfiguration(strConfigXml);
        }
        /// <summary>
        /// Stores the string only when it is non-empty, so null or empty input keeps whatever value
        /// was stored before.
        /// </summary>
        public void SetSubsystemConfiguration(string subsystemXml)
        {
            if (!string.IsNullOrEmpty(subsystemXml))
                strSubsystemXml = subsystemXml;
        }

        /// <summary>
        /// Replaces the section and material level lists with the child element names found in the
        /// XML file. For example, a SectionConfuguration element with children
        /// &lt;Country/&gt;&lt;SectionSpec/&gt; gives a two-level section tree: countries, then
        /// specs, then section types as leaves.
        /// </summary>
        private void LoadConfiguration(string xmlFileName)
        {
            System.Xml.XmlDocument xDoc = new XmlDocument();
            // With a null resolver, Load doesn't fetch external resources the document refers to.
            xDoc.XmlResolver = null;
            // If no file exists at the path, both lists keep their current contents.
            if (File.Exists(xmlFileName))
            {
                try
                {
                    // Load runs before the Clear calls. A file that fails to parse throws into the
                    // catch while both lists still hold their previous contents.
                    xDoc.Load(xmlFileName);

                    _sectionConfuguration.Clear();
                    _materialConfuguration.Clear();

                    // Only the first matching element is read, and its child node names, in
                    // document order, become the level keys. If the element is absent,
                    // nlSectionList[0] is null and the loop throws after both lists were cleared,
                    // so both trees end up with zero levels and list their types directly under
                    // the category.
                    System.Xml.XmlNodeList nlSectionList = xDoc.GetElementsByTagName("SectionConfuguration");
                    foreach (System.Xml.XmlNode xnode in nlSectionList[0].ChildNodes)
                    {
                        _sectionConfuguration.Add(xnode.Name);
                    }
                    // If the section element is present but the material element is not, the
                    // section list is refilled and the material list is left empty.
                    nlSectionList = xDoc.GetElementsByTagName("MaterialConfuguration");
                    foreach (System.Xml.XmlNode xnode in nlSectionList[0].ChildNodes)
                    {
                        _materialConfuguration.Add(xnode.Name);
                    }
                }
                catch 
                { }
            }
        }

        /// <summary>
        /// Registers a manager only when it is non-null and in the Connected state, and then
        /// rebuilds the tree. A manager whose DataVersion is already registered doesn't replace the
        /// stored one. _UpdateTree still runs in that case but adds nothing, because that version
        /// already has a root.
        /// </summary>
        public void SetDbManager(Bentley.Structural.PropertyCatalog.Client.SpcCatalogManager dbManager)
        {
            if (dbManager == null || dbManager.State != SpcCatalogManagerState.Connected)
                return;

            if (!_scoreDBManagerDictionary.ContainsKey(dbManager.DataVersion))
            {
                _scoreDBManagerDictionary.Remove(dbManager.DataVersion);
                _connectionCultureDictionary.Remove(dbManager.DataVersion);
                _scoreDBManagerDictionary.Add(dbManager.DataVersion, dbManager);

                // The CultureInfo constructor throws for a culture name it doesn't recognise. That
                // exception reaches the caller after the manager has already been added, so the
                // tree update below is skipped for that call.
                _connectionCultureDictionary.Add(dbManager.DataVersion, new System.Globalization.CultureInfo(dbManager.CurrentCulture));
            }

            _UpdateTree();
        }

        /// <summary>
        /// Builds the root caption from the data version, turning every underscore into a
        /// backslash. For example, DataVersion "8_11" gives "Catalog : [8\11]".
        /// </summary>
        private static string GetCatalogNodeName(SpcCatalogManager dbManager)
        {
            string version = dbManager.DataVersion;
            string name = string.Format("Catalog : [{0}]", version.Replace('_', '\\'));
            return name;
        }


        /// <summary>
        /// Adds a root and its fixed upper levels for each registered manager that has no root yet;
        /// existing roots and everything loaded under them are left alone. BeginUnboundLoad and
        /// EndUnboundLoad wrap all the appends so the tree refreshes once at the end instead of
        /// after each node.
        /// </summary>
        private void _UpdateTree()
        {
            treeList1.BeginUnboundLoad();

            TreeListNode blankNode1 = null;
            
            foreach (SpcCatalogManager dbManager in _scoreDBManagerDictionary.Values)
            {
                if (!_spcConnectionRootDictionary.ContainsKey(dbManager.DataVersion))
                {
                    string name = GetCatalogNodeName(dbManager);

                    
                    // Asks the manager for its subsystem names with false as the second argument;
                    // AddUserDefinedLeaf passes true for the user-defined root.
                    string[] strSubSystem = dbManager.GetSubSystemInfo(dbManager.DataVersion,false);

                    // Parent id -1 makes this a top-level node, and index 0 is the Catalog entry
                    // of _seletImageList.
                    TreeListNode node = treeList1.AppendNode(new object[] { name }, -1, 0, 0,0); 
               
                    // The root's tag holds the manager object itself, while the category tags
                    // below hold only the DataVersion string that AfterExpand uses as the
                    // dictionary key.
                    DBTreeNode dbTreenode = new DBTreeNode("CatalogRoot", dbManager);
                    node.Tag = dbTreenode;
                    // The version is recorded before its children are added, so any later call
                    // skips this manager.
                    _spcConnectionRootDictionary.Add(dbManager.DataVersion, node);

                    // An empty array leaves a root with no subsystem children.
                    if (strSubSystem.Length > 0)
                    {
                        for (int i = 0; i < strSubSystem.Length; i++)
                        {
                            // Subsystem nodes use index 1 and get no Tag, so the tag-based
                            // handlers pass over them: MouseDown returns early, and AfterExpand
                            // sees a first child that is a category rather than a placeholder.
                            TreeListNode node1 = treeList1.AppendNode(new object[] { strSubSystem[i] }, node.Id, 1, 1, 1);

                            // Subsystem names are matched by prefix in this order, and a name
                            // matching no prefix keeps an empty subsystem node. Each branch adds a
                            // template category (index 5, the Template picture) and a type
                            // category, and each category gets one Blank child.
                            if (strSubSystem[i].StartsWith("Material"))
                            {
                                TreeListNode node11 = treeList1.AppendNode(new object[] { "MaterialTemplates" }, node1.Id, 5, 5, 5);
                                // The tag type is the key AfterExpand switches on. Data is the
                                // version string, not the manager, so the manager is looked up
                                // again on every expansion.
                                dbTreenode = new DBTreeNode("MaterialTemplates", dbManager.DataVersion);
                                node11.Tag = dbTreenode;
                                // This AppendNode overload takes the parent node and a null tag,
                                // and the Tag is set right after. AfterExpand treats a first child
                                // tagged "Blank" as meaning the category hasn't been loaded yet.
                                blankNode1 = treeList1.AppendNode(new object[] { "Blank" }, node11, null);
                                dbTreenode = new DBTreeNode("Blank", null);
                                blankNode1.Tag = dbTreenode;

                                // The Materials category uses index 2, the Materials picture, and
                                // AfterExpand loads it through _CreateMaterialTree.
                                TreeListNode node12 = treeList1.AppendNode(new object[] { "Materials" }, node1.Id, 2, 2, 2);
                                dbTreenode = new DBTreeNode("Materials", dbManager.DataVersion);
                                node12.Tag = dbTreenode;
                                blankNode1 = treeList1.AppendNode(new object[] { "Blank" }, node12, null);
                                dbTreenode = new DBTreeNode("Blank", null);
                                blankNode1.Tag = dbTreenode;
                            }
                            else if (strSubSystem[i].StartsWith("Section"))
                            {
                                //additional node 'blank' is added to root to load the root node
                                TreeListNode node11 = treeList1.AppendNode(new object[] { "SectionTemplates" }, node1.Id, 5, 5, 5);
                                dbTreenode = new DBTreeNode("SectionTemplates", dbManager.DataVersion);
                                node11.Tag = dbTreenode;
                                blankNode1 = treeList1.AppendNode(new object[] { "Blank" }, node11, null);
                                dbTreenode = new DBTreeNode("Blank", null);
                                blankNode1.Tag = dbTreenode;

                                // The Sections category uses index 4. Both MouseDown and
                                // AfterExpand check for its "Sections" tag type.
                                TreeListNode node12 = treeList1.AppendNode(new object[] { "Sections" }, node1.Id, 4, 4, 4);
                                dbTreenode = new DBTreeNode("Sections", dbManager.DataVersion);
                                node12.Tag = dbTreenode;
                                blankNode1 = treeList1.AppendNode(new object[] { "Blank" }, node12, null);
                                dbTreenode = new DBTreeNode("Blank", null);
                                blankNode1.Tag = dbTreenode;
                            }
                            else if (strSubSystem[i].StartsWith("Joist"))
                            {
                                // From here on the display texts contain spaces and differ from
                                // the tag type names. Only RefreshTree matches on display text,
                                // and only for "SectionTemplates" and "Sections", which match
                                // their tag names exactly.
                                TreeListNode node11 = treeList1.AppendNode(new object[] { "Joist Templates" }, node1.Id, 5, 5, 5);
                                dbTreenode = new DBTreeNode("JoistTemplates", dbManager.DataVersion);
                                node11.Tag = dbTreenode;
                                blankNode1 = treeList1.AppendNode(new object[] { "Blank" }, node11, null);
                                dbTreenode = new DBTreeNode("Blank", null);
                                blankNode1.Tag = dbTreenode;

                                TreeListNode node12 = treeList1.AppendNode(new object[] { "Joists" }, node1.Id, 4, 4, 4);
                                dbTreenode = new DBTreeNode("JoistSections", dbManager.DataVersion);
                                node12.Tag = dbTreenode;
                                blankNode1 = treeList1.AppendNode(new object[] { "Blank" }, node12, null);
                                dbTreenode = new DBTreeNode("Blank", null);
                                blankNode1.Tag = dbTreenode;

                                // Girders form a second template/type pair under the same joist
                                // subsystem. They load from GirderTemplates and GirderTypes but
                                // group by the joist level list.
                                TreeListNode node13 = treeList1.AppendNode(new object[] { "Girder Templates" }, node1.Id, 5, 5, 5);
                                dbTreenode = new DBTreeNode("GirderTemplates", dbManager.DataVersion);
                                node13.Tag = dbTreenode;
                                blankNode1 = treeList1.AppendNode(new object[] { "Blank" }, node13, null);
                                dbTreenode = new DBTreeNode("Blank", null);
                                blankNode1.Tag = dbTreenode;

                                TreeListNode node14 = treeList1.AppendNode(new object[] { "Girders" }, node1.Id, 4, 4, 4);
                                dbTreenode = new DBTreeNode("GirderSections", dbManager.DataVersion);
                                node14.Tag = dbTreenode;
                                blankNode1 = treeList1.AppendNode(new object[] { "Blank" }, node14, null);
                                dbTreenode = new DBTreeNode("Blank", null);
                                blankNode1.Tag = dbTreenode;
                            }
                            else if (strSubSystem[i].StartsWith("Metal Deck"))
                            {
                                TreeListNode node11 = treeList1.AppendNode(new object[] { "MetalDeck Templates" }, node1.Id, 5, 5, 5);
                                dbTreenode = new DBTreeNode("MetalDeckTemplates", dbManager.DataVersion);
                                node11.Tag = dbTreenode;
                                blankNode1 = treeList1.AppendNode(new object[] { "Blank" }, node11, null);
                                dbTreenode = new DBTreeNode("Blank", null);
                                blankNode1.Tag = dbTreenode;

                                TreeListNode node12 = treeList1.AppendNode(new object[] { "MetalDecks" }, node1.Id, 4, 4, 4);
                                dbTreenode = new DBTreeNode("MetalDeckSections", dbManager.DataVersion);
                                node12.Tag = dbTreenode;
                                blankNode1 = treeList1.AppendNode(new object[] { "Blank" }, node12, null);
                                dbTreenode = new DBTreeNode("Blank", null);
                                blankNode1.Tag = dbTreenode;
                            }
                            else if (strSubSystem[i].StartsWith("Antenna"))
                            {
                                // Antenna categories are added the same way; on expansion the
                                // antenna type list is not filtered by IsPublished, unlike joists
                                // and metal decks.
                                TreeListNode node11 = treeList1.AppendNode(new object[] { "Antenna Templates" }, node1.Id, 5, 5, 5);
                                dbTreenode = new DBTreeNode("AntennaTemplates", dbManager.DataVersion);
                                node11.Tag = dbTreenode;
                                blankNode1 = treeList1.AppendNode(new object[] { "Blank" }, node11, null);
                                dbTreenode = new DBTreeNode("Blank", null);
                                blankNode1.Tag = dbTreenode;

                                TreeListNode node12 = treeList1.AppendNode(new object[] { "Antennas" }, node1.Id, 4, 4, 4);
                                dbTreenode = new DBTreeNode("Antennas", dbManager.DataVersion);
                                node12.Tag = dbTreenode;
                                blankNode1 = treeList1.AppendNode(new object[] { "Blank" }, node12, null);
                                dbTreenode = new DBTreeNode("Blank", null);
                                blankNode1.Tag = dbTreenode;
                            }
                        }
                    }
                }

            }
            // Ends the batch started at the top of the method, and the tree redraws with all the
            // new roots.
            treeList1.EndUnboundLoad();
        }


        /// <summary>
        /// Runs on the thread started by the double-click handler. pb is assigned before
        /// ShowDialog, which then blocks that thread until the dialog closes, so other code can
        /// reach the dialog through pb while it is shown.
        /// </summary>
        private static void ShowProgressBar()
        {
            pb = new ProgressBar();
            pb.ShowDialog();
        }
        
        /// <summary>
        /// Returns true when, for every key in the conditions, the joist type's property under that
        /// key has an ID equal to the condition value; null or empty conditions match everything.
        /// For example, {Country: "A", JoistSpec: "S1"} checked against a joist with Country "A"
        /// and JoistSpec "S2" gives count 1, which isn't 2, so the result is false.
        /// </summary>
        private bool CheckJoistCondition(Bentley.Structural.PropertyCatalog.Client.CMSJoistType jst, Dictionary<string, string> scPropConditions)
        {
            string condition = string.Empty;
            if (scPropConditions == null || scPropConditions.Count == 0)
            {
                return true;
            }
            int count = 0;
            foreach (string s in scPropConditions.Keys)
            {
                // The indexer is called for every key without a ContainsKey test, so an exception
                // from an unknown key reaches FindJoistTypes, and its catch returns null.
                if (jst[s].ID == scPropConditions[s])
                {
                    count++;
                }
            }
            if (count == scPropConditions.Count)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The same all-keys-must-match rule for metal deck types, also indexing every key
        /// directly.
        /// </summary>
        private bool CheckCondition(CMSMetalDeckType mdt, Dictionary<string, string> mdtPropConditions)
        {
            string condition = string.Empty;
            if (mdtPropConditions == null || mdtPropConditions.Count == 0)
            {
                return true;
            }
            int count = 0;
            foreach (string s in mdtPropConditions.Keys)
            {
                if (mdt[s].ID == mdtPropConditions[s])
                {
                    count++;
                }
            }
            if (count == mdtPropConditions.Count)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the input list itself, not a copy, when metaldeckType is null or there are no
        /// conditions. Otherwise it returns a new list of the matching types, or null when nothing
        /// matches or a condition check throws.
        /// </summary>
        private List<CMSMetalDeckType> FindMetalDeckTypes(Dictionary<string, string> mdtPropConditions, List<CMSMetalDeckType> metaldeckType)
        {
            List<CMSMetalDeckType> myList = null;
            // Count is read before any null check on the dictionary, so callers must pass a
            // non-null one; the tree builders always pass their local copy.
            if (metaldeckType != null && mdtPropConditions.Count > 0)
            {
                try
                {
                    IEnumerable<CMSMetalDeckType> result = from mdt in metaldeckType
                                                           where CheckCondition(mdt, mdtPropConditions)
                                                           select mdt;
                    foreach (CMSMetalDeckType item in result)
                    {
                        // The result list is created only on the first match, so zero matches
                        // leave myList null rather than an empty list.
                        if (myList == null)
                        {
                            myList = new List<CMSMetalDeckType>();
                        }
                        myList.Add(item);
                    }
                }
                catch
                {
                    myList = null;
                    return myList;
                }
            }
            else
            {
                myList = metaldeckType;
            }
            return myList;
        }

        /// <summary>
        /// Adds one node per published metal deck template, directly under the category and in list
        /// order. Each template with a small icon appends a new image and uses its index; a
        /// template without one gets -1.
        /// </summary>
        private void _CreateMetalDeckTemplateTree(DevExpress.XtraTreeList.Nodes.TreeListNode metaldeckRoot,List<CMSMetalDeckTemplate> metaldeckTemplate)
        {
            foreach (CMSMetalDeckTemplate mdt in metaldeckTemplate)
            {
                if (mdt.IsPublished)
                {
                    string name = mdt.ID;
                    int imgindex = -1;
                    if (mdt.IconSmall != null)
                    {
                        _seletImageList.Images.Add(mdt.IconSmall);
                        imgindex = _seletImageList.Images.Count - 1;
                    }
                    
                    TreeListNode Stemplt = treeList1.AppendNode(new object[] { mdt.DisplayName }, metaldeckRoot.Id, imgindex,imgindex,imgindex);
                    DBTreeNode dbTreenodeSectionTemp = new DBTreeNode("MetalDeckTemplate", mdt);
                    Stemplt.Tag = dbTreenodeSectionTemp;
                }
            }
        }

        /// <summary>
        /// The all-keys-must-match rule for section types. Conditions are property key to ID pairs
        /// collected from the ancestors in _CreateSectionTree.
        /// </summary>
        private bool CheckCondition(SpcSectionType st, Dictionary<string, string> scPropConditions)
        {
            string condition = string.Empty;
            if (scPropConditions == null || scPropConditions.Count == 0)
            {
                return true;
            }
            int count = 0;
            foreach (string s in scPropConditions.Keys)
            {
                if (st[s].ID == scPropConditions[s])
                {
                    count++;
                }
            }
            if (count == scPropConditions.Count)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Filters section types with the same contract as FindMetalDeckTypes: the input list when
        /// there are no conditions, a new list of matches, or null.
        /// </summary>
        private List<SpcSectionType> FindSectionTypes(Dictionary<string, string> scPropConditions, List<SpcSectionType> sectionTypes)
        {
            List<SpcSectionType> myList = null;
            if (sectionTypes != null && scPropConditions.Count > 0)
            {
                try
                {
                    IEnumerable<SpcSectionType> result = from st in sectionTypes
                                                         where CheckCondition(st, scPropConditions)
                                                         select st;
                    foreach (SpcSectionType item in result)
                    {
                        if (myList == null)
                        {
                            myList = new List<SpcSectionType>();
                        }
                        myList.Add(item);
                    }
                }
                catch
                {
                    myList = null;
                    return myList;
                }
            }
            else
            {
                myList = sectionTypes;
            }
            return myList;
        }

        /// <summary>
        /// Serves both the joist tree and the girder tree, because girders are also CMSJoistType
        /// objects.
        /// </summary>
        private List<CMSJoistType> FindJoistTypes(Dictionary<string, string> scPropConditions, List<CMSJoistType> joistSectionTypes)
        {
            List<CMSJoistType> myList = null;
            if (joistSectionTypes != null && scPropConditions.Count > 0)
            {
                try
                {
                    IEnumerable<CMSJoistType> result = from jst in joistSectionTypes
                                                       where CheckJoistCondition(jst, scPropConditions)
                                                       select jst;
                    foreach (CMSJoistType item in result)
                    {
                        if (myList == null)
                        {
                            myList = new List<CMSJoistType>();
                        }
                        myList.Add(item);
                    }
                }
                catch
                {
                    myList = null;
                    return myList;
                }
            }
            else
            {
                myList = joistSectionTypes;
            }
            return myList;
        }

        /// <summary>
        /// Builds one grouping level per call, recursing on pos. For example, with levels [Country,
        /// MaterialCategory] and types A(US, Steel), B(US, Concrete), C(UK, Steel), level 0 adds US
        /// and UK. Under US, level 1 adds Steel and Concrete, and at pos 2 A appears under Steel
        /// and B under Concrete; under UK, Steel holds C. Group nodes appear in the order their IDs
        /// are first met in the list.
        /// </summary>
        private void _CreateSectionTree(int pos, Dictionary<string, string> scPropConditions, List<string> configStringList, DevExpress.XtraTreeList.Nodes.TreeListNode sectionRoot, List<SpcSectionType> sectionTypes)
        {
            // Local to this call, so an ID is listed once under this parent; the same ID under a
            // different parent gets its own node.
            List<string> usedConfigIds = new List<string>();
            // A copy, so the keys set here never change the caller's dictionary, which the caller
            // keeps reusing while it walks its sibling groups.
            Dictionary<string, string> propConditions = new Dictionary<string, string>();
            if (scPropConditions != null)
            {
                foreach (string s in scPropConditions.Keys)
                {
                    propConditions.Add(s, scPropConditions[s]);
                }
            }

            // At pos 0 the conditions are empty and the whole list comes back. Deeper levels get
            // only the types matching every ancestor value. The recursion adds only conditions
            // taken from a type in this list, so that type matches and the result is not empty.
            List<SpcSectionType> scSections = FindSectionTypes(propConditions, sectionTypes);
            // When pos reaches the number of levels, the filtered types become leaves. With an
            // empty level list this is already true on the first call, so the types hang directly
            // under the category.
            if (pos == configStringList.Count)
            {
                int imgindex = -1;
                foreach (SpcSectionType scType in scSections)
                {
                    // Leaves default to index 0, the Catalog picture, unless the type's template
                    // supplies a small icon.
                    imgindex = 0;
                    if (scType.Template.IconSmall != null)
                    {
                        _seletImageList.Images.Add(scType.Template.IconSmall);
                        imgindex = _seletImageList.Images.Count - 1;
                    }

                    TreeListNode st = treeList1.AppendNode(new object[] { scType.DisplayName }, sectionRoot.Id, imgindex, imgindex, imgindex);
                    DBTreeNode dbTreenodeSections = new DBTreeNode("SectionTable", scType);
                    st.Tag = dbTreenodeSections;
                }
            }
            else if (pos < configStringList.Count)
            {
                // The property key for this level, such as "Country" at pos 0 with the default
                // section list.
                string modelId = configStringList[pos];
                foreach (SpcSectionType scType in scSections)
                {
                    string configId = scType[modelId].ID;
                    if (!usedConfigIds.Contains(configId))
                    {
                        usedConfigIds.Add(configId);
                        // One dictionary is shared by the sibling groups of this level.
                        // Overwriting the key before each recursion is enough, because the child
                        // copies the dictionary when it starts and scSections was computed before
                        // any change.
                        if (propConditions.ContainsKey(modelId))
                        {
                            propConditions[modelId] = configId;
                        }
                        else
                        {
                            propConditions.Add(modelId, configId);
                        }
                        // A group node without a SmallIcon property gets -1, so it shows no image.
                        int imgindex = -1;
                        if (scType[modelId].Properties != null)
                            if (scType[modelId].Properties.Count > 0)
                                if (scType[modelId].Properties.ContainsKey("SmallIcon"))
                                {
                                    SpcTableProperty spcTProp = scType[modelId];
                                    string smallIconPath = spcTProp.Properties["SmallIcon"].SValue;
                                    if (!string.IsNullOrEmpty(smallIconPath))
                                    {
                                        // The icon file is opened through the type's catalog
                                        // manager from the path held in the property's SValue, and
                                        // a null stream leaves the node without an image.
                                        System.IO.FileStream ms = scType.CatalogManager.GetFileStream(smallIconPath);
                                        if (ms != null)
                                        {
                                            // GDI+ needs the stream of an image made by FromStream
                                            // to stay open for that image's lifetime. The list
                                            // keeps a clone instead, so the original image and the
                                            // stream can be released right here.
                                            Image img = (Image)Image.FromStream(ms);
                                            _seletImageList.Images.Add((Image)img.Clone());
                                            img.Dispose();
                                            ms.Close();
                                            imgindex = _seletImageList.Images.Count - 1;
                                        }
                                    }
                                }

                        TreeListNode st = treeList1.AppendNode(new object[] { scType[modelId].DisplayName }, sectionRoot.Id, imgindex, imgindex, imgindex);
                        // Group tags hold the SpcTableProperty for this level. The double-click
                        // handler has no case for "SectionTableProperty", so double-clicking a
                        // group node does nothing.
                        DBTreeNode dbTreenodeSections = new DBTreeNode("SectionTableProperty", scType[modelId]);
                        st.Tag = dbTreenodeSections;

                        // The full unfiltered list is passed down, and the next call filters it by
                        // the extended conditions on entry.
                        _CreateSectionTree(pos + 1, propConditions, configStringList, st, sectionTypes);
                    }
                }
            }
        }

        /// <summary>
        /// Under the user-defined root, only unpublished templates that have a Shape are shown;
        /// under a versioned root, only published ones are shown. The two sets never overlap, so a
        /// template appears under at most one kind of root.
        /// </summary>
        private void _CreateSectionTemplateTree(DevExpress.XtraTreeList.Nodes.TreeListNode sectionRoot, List<SpcSectionTemplate> sectionTemplates)
        {
            Dictionary<string, SpcSectionTemplate> stdTemplate = new Dictionary<string, SpcSectionTemplate>();
            // The category sits two levels below its catalog root, and that root's tag type
            // selects which of the two filters applies.
            if (((DBTreeNode)(sectionRoot.ParentNode.ParentNode.Tag)).TypeofNode.ToString() == "UserCatalogRoot")
            {
                foreach (SpcSectionTemplate sType in sectionTemplates)
                {
                    if (!sType.IsPublished)
                    {
                        if (null != sType.Shape)
                        {
                            string configId = sType.ID;
                            int imgindex = -1;
                            if (sType.IconSmall != null)
                            {
                                _seletImageList.Images.Add(sType.IconSmall);
                                imgindex = _seletImageList.Images.Count - 1;
                            }

                            TreeListNode Stemplt = treeList1.AppendNode(new object[] { sType.DisplayName }, sectionRoot.Id, imgindex, imgindex, imgindex);
                            DBTreeNode dbTreenodeSectionTemp = new DBTreeNode("SectionTemplate", sType);
                            Stemplt.Tag = dbTreenodeSectionTemp;
                        }
                    }
                }//sections
            }
            else
            {
                foreach (SpcSectionTemplate sType in sectionTemplates)
                {
                    if (sType.IsPublished)
                    {
                        string configId = sType.ID;
                        int imgindex = -1;
                        if (sType.IconSmall != null)
                        {
                            _seletImageList.Images.Add(sType.IconSmall);
                            imgindex = _seletImageList.Images.Count - 1;
                        }

                        TreeListNode Stemplt = treeList1.AppendNode(new object[] { sType.DisplayName }, sectionRoot.Id, imgindex, imgindex, imgindex);
                        DBTreeNode dbTreenodeSectionTemp = new DBTreeNode("SectionTemplate", sType);
                        Stemplt.Tag = dbTreenodeSectionTemp;
                    }
                }//sections

            }
        }



        /// <summary>
        /// Uses the same published/unpublished split as the section templates. Under the
        /// user-defined root a template also needs a PipeSupportMaster, whose ID the double-click
        /// handler later reads.
        /// </summary>
        private void _CreatePipeSupportTemplateTree(DevExpress.XtraTreeList.Nodes.TreeListNode pipeSupportRoot, List<CMSPipeSupportTemplate> pipeSupportTemplates)
        {

            if (((DBTreeNode)(pipeSupportRoot.ParentNode.ParentNode.Tag)).TypeofNode.ToString() == "UserCatalogRoot")
            {
                Dictionary<string, CMSPipeSupportTemplate> dicTypes = new Dictionary<string, CMSPipeSupportTemplate>();
                foreach (CMSPipeSupportTemplate pst in pipeSupportTemplates)
                {
                    if (!pst.IsPublished)
                    {
                        if (null != pst.PipeSupportMaster)
                        {
                            string configId = pst.ID;
                            int imgindex = -1;
                            if (pst.IconSmall != null)
                            {
                                _seletImageList.Images.Add(pst.IconSmall);
                                imgindex = _seletImageList.Images.Count - 1;
                            }
                            TreeListNode Stemplt = treeList1.AppendNode(new object[] { pst.DisplayName }, pipeSupportRoot.Id,  imgindex,imgindex,imgindex);
                            DBTreeNode dbTreenodeSectionTemp = new DBTreeNode("PipeSupportTemplate", pst);
                            Stemplt.Tag = dbTreenodeSectionTemp;
                        }
                    }
                }
            }
            else
            {
                foreach (CMSPipeSupportTemplate pst in pipeSupportTemplates)
                {
                    if (pst.IsPublished)
                    {
                        string configId = pst.ID;

                        int imgindex = -1;
                        if (pst.IconSmall != null)
                        {
                            _seletImageList.Images.Add(pst.IconSmall);
                            imgindex = _seletImageList.Images.Count - 1;
                        }
                        TreeListNode Stemplt = treeList1.AppendNode(new object[] { pst.DisplayName }, pipeSupportRoot.Id, imgindex, imgindex, imgindex);
                        DBTreeNode dbTreenodeSectionTemp = new DBTreeNode("PipeSupportTemplate", pst);
                        Stemplt.Tag = dbTreenodeSectionTemp;
                    }
                }

            }

        }

        /// <summary>
        /// Filters pipe support types with the same contract as the other Find methods: the input
        /// list when there are no conditions, a new list of matches, or null.
        /// </summary>
        private List<CMSPipeSupportType> FindPipeSupportTypes(Dictionary<string, string> scPropConditions, List<CMSPipeSupportType> pipeSupportTypes)
        {
            List<CMSPipeSupportType> myList = null;
            if (pipeSupportTypes != null && scPropConditions.Count > 0)
            {
                try
                {
                    IEnumerable<CMSPipeSupportType> result = from st in pipeSupportTypes
                                                             where CheckCondition(st, scPropConditions)
                                                             select st;
                    foreach (CMSPipeSupportType item in result)
                    {
                        if (myList == null)
                        {
                            myList = new List<CMSPipeSupportType>();
                        }
                        myList.Add(item);
                    }
                }
                catch
                {
                    myList = null;
                    return myList;
                }
            }
            else
            {
                myList = pipeSupportTypes;
            }
            return myList;
        }

        /// <summary>
        /// Checks that every condition key matches the pipe support type's property ID, indexing
        /// each key directly.
        /// </summary>
        private bool CheckCondition(CMSPipeSupportType st, Dictionary<string, string> scPropConditions)
        {
            string condition = string.Empty;
            if (scPropConditions == null || scPropConditions.Count == 0)
            {
                return true;
            }
            int count = 0;
            foreach (string s in scPropConditions.Keys)
            {
                if (st[s].ID == scPropConditions[s])
                {
                    count++;
                }
            }
            if (count == scPropConditions.Count)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds the pipe support grouping exactly as _CreateSectionTree does, with
        /// "PipeSupportTable" leaves and "PipeSupportTableProperty" group nodes.
        /// </summary>
        private void _CreatePipeSupportTree(int pos, Dictionary<string, string> scPropConditions, List<string> configStringList, DevExpress.XtraTreeList.Nodes.TreeListNode pipeSupportRoot, List<CMSPipeSupportType> pipeSupportTypes)
        {
            List<string> usedConfigIds = new List<string>();
            Dictionary<string, string> propConditions = new Dictionary<string, string>();
            if (scPropConditions != null)
            {
                foreach (string s in scPropConditions.Keys)
                {
                    propConditions.Add(s, scPropConditions[s]);
                }
            }

            List<CMSPipeSupportType> pSupports = FindPipeSupportTypes(propConditions, pipeSupportTypes);
            if (pos == configStringList.Count)
            {
                int imgindex = -1;
                foreach (CMSPipeSupportType pType in pSupports)
                {
                    imgindex = 0;
                    if (pType.Template.IconSmall != null)
                    {
                        _seletImageList.Images.Add(pType.Template.IconSmall);
                        imgindex = _seletImageList.Images.Count - 1;
                    }

                    TreeListNode st = treeList1.AppendNode(new object[] { pType.DisplayName }, pipeSupportRoot.Id, imgindex, imgindex, imgindex);
                    DBTreeNode dbTreenodePipeSupports = new DBTreeNode("PipeSupportTable", pType);
                    st.Tag = dbTreenodePipeSupports;
                }
            }
            else if (pos < configStringList.Count)
            {
                string modelId = configStringList[pos];
                foreach (CMSPipeSupportType pType in pSupports)
                {
                    string configId = pType[modelId].ID;
                    if (!usedConfigIds.Contains(configId))
                    {
                        usedConfigIds.Add(configId);
                        if (propConditions.ContainsKey(modelId))
                        {
                            propConditions[modelId] = configId;
                        }
                        else
                        {
                            propConditions.Add(modelId, configId);
                        }
                        int imgindex = -1;
                        if (pType[modelId].Properties != null)
                            if (pType[modelId].Properties.Count > 0)
                                if (pType[modelId].Properties.ContainsKey("SmallIcon"))
                                {
                                    SpcTableProperty spcTProp = pType[modelId];
                                    string smallIconPath = spcTProp.Properties["SmallIcon"].SValue;
                                    if (!string.IsNullOrEmpty(smallIconPath))
                                    {
                                        System.IO.FileStream ms = pType.CatalogManager.GetFileStream(smallIconPath);
                                        if (ms != null)
                                        {
                                            Image img = (Image)Image.FromStream(ms);
                                            _seletImageList.Images.Add((Image)img.Clone());
                                            img.Dispose();
                                            ms.Close();
                                            imgindex = _seletImageList.Images.Count - 1;
                                        }
                                    }
                                }

                        TreeListNode st = treeList1.AppendNode(new object[] { pType[modelId].DisplayName }, pipeSupportRoot.Id, imgindex, imgindex, imgindex);
                        DBTreeNode dbTreenodePipeSupports = new DBTreeNode("PipeSupportTableProperty", pType[modelId]);
                        st.Tag = dbTreenodePipeSupports;

                        _CreatePipeSupportTree(pos + 1, propConditions, configStringList, st, pipeSupportTypes);
                    }
                }
            }
        }
        /// <summary>
        /// Material types are tested with ContainsKey first, so a type without one of the condition
        /// properties counts as a mismatch instead of going through the indexer.
        /// </summary>
        private bool CheckCondition(SpcMaterialType st, Dictionary<string, string> scPropConditions)
        {
            string condition = string.Empty;
            if (scPropConditions == null || scPropConditions.Count == 0)
            {
                return true;
            }
            int count = 0;
            foreach (string s in scPropConditions.Keys)
            {
                if (st.Properties.ContainsKey(s) && st[s].ID == scPropConditions[s])
                {
                    count++;
                }
            }
            if (count == scPropConditions.Count)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Lists every material template, published or not, directly under the category, with no
        /// icon and in list order.
        /// </summary>
        private void _CreateMaterialTemplateTree(DevExpress.XtraTreeList.Nodes.TreeListNode sectionRoot, List<SpcMaterialTemplate> materialTemplates)
        {
            List<string> usedConfigIds = new List<string>();
            Dictionary<string, string> propConditions = new Dictionary<string, string>();

            foreach (SpcMaterialTemplate scType in materialTemplates)
            {
                string  configId = scType.ID;
                usedConfigIds.Add(configId);

                // This overload takes the parent node and a null tag and gives no image index; the
                // Tag is set on the next lines.
                TreeListNode st = treeList1.AppendNode(new object[] { scType.DisplayName }, sectionRoot,null);
                DBTreeNode dbTreenodeMaterials = new DBTreeNode("MaterialTemplate", scType);
                st.Tag = dbTreenodeMaterials;
            }
        }

        /// <summary>
        /// Only published joist templates are listed, each with its own appended icon when it has
        /// one.
        /// </summary>
        private void _CreateJoistTemplateTree(DevExpress.XtraTreeList.Nodes.TreeListNode sectionRoot, List<CMSJoistTemplate> joistTemplates)
        {
            List<string> usedConfigIds = new List<string>();
            Dictionary<string, string> propConditions = new Dictionary<string, string>();

            foreach (CMSJoistTemplate scType in joistTemplates)
            {
                if (scType.IsPublished)
                {

                    string configId = scType.ID;
                    int imgindex = -1;
                    if (scType.IconSmall != null)
                    {
                        _seletImageList.Images.Add(scType.IconSmall);
                        imgindex = _seletImageList.Images.Count - 1;
                    }
                    usedConfigIds.Add(configId);

                    TreeListNode st = treeList1.AppendNode(new object[] { scType.DisplayName }, sectionRoot.Id,imgindex,imgindex,imgindex);
                    DBTreeNode dbTreenodeMaterials = new DBTreeNode("JoistTemplate", scType);
                    st.Tag = dbTreenodeMaterials;
                }
            }
        }

        /// <summary>
        /// Matches the joist template builder except for the "GirderTemplate" tag type, which the
        /// double-click handler has no case for.
        /// </summary>
        private void _CreateGirderTemplateTree(DevExpress.XtraTreeList.Nodes.TreeListNode sectionRoot, List<CMSJoistTemplate> joistTemplates)
        {
            List<string> usedConfigIds = new List<string>();
            Dictionary<string, string> propConditions = new Dictionary<string, string>();

            foreach (CMSJoistTemplate scType in joistTemplates)
            {
                if (scType.IsPublished)
                {

                    string configId = scType.ID;
                    int imgindex = -1;
                    if (scType.IconSmall != null)
                    {
                        _seletImageList.Images.Add(scType.IconSmall);
                        imgindex = _seletImageList.Images.Count - 1;
                    }
                    usedConfigIds.Add(configId);

                    TreeListNode st = treeList1.AppendNode(new object[] { scType.DisplayName }, sectionRoot.Id, imgindex, imgindex, imgindex);
                    DBTreeNode dbTreenodeMaterials = new DBTreeNode("GirderTemplate", scType);
                    st.Tag = dbTreenodeMaterials;
                }
            }
        }

        /// <summary>
        /// Builds the joist grouping the same way as _CreateSectionTree. Group nodes are tagged
        /// "SectionTableProperty" like section groups, and leaves are tagged "JoistTable".
        /// </summary>
        private void _CreateJoistSectionTree(int pos, Dictionary<string, string> scPropConditions, List<string> configStringList, DevExpress.XtraTreeList.Nodes.TreeListNode joistSectionRoot, List<CMSJoistType> joistSectionTypes)
        {
            List<string> usedConfigIds = new List<string>();
            Dictionary<string, string> propConditions = new Dictionary<string, string>();
            if (scPropConditions != null)
            {
                foreach (string s in scPropConditions.Keys)
                {
                    propConditions.Add(s, scPropConditions[s]);
                }
            }

            List<CMSJoistType> jSections = FindJoistTypes(propConditions, joistSectionTypes);
            if (pos == configStringList.Count)
            {
                int imgindex = -1;
                foreach (CMSJoistType scType in jSections)
                {
                    imgindex = 0;
                    if (scType.Template.IconSmall != null)
                    {
                        _seletImageList.Images.Add(scType.Template.IconSmall);
                        imgindex = _seletImageList.Images.Count - 1;
                    }

                    TreeListNode st = treeList1.AppendNode(new object[] { scType.DisplayName }, joistSectionRoot.Id, imgindex, imgindex, imgindex);
                    DBTreeNode dbTreenodeSections = new DBTreeNode("JoistTable", scType);
                    st.Tag = dbTreenodeSections;
                }
            }
            else if (pos < configStringList.Count)
            {
                string modelId = configStringList[pos];
                foreach (CMSJoistType scType in jSections)
                {
                    string configId = scType[modelId].ID;
                    if (!usedConfigIds.Contains(configId))
                    {
                        usedConfigIds.Add(configId);
                        if (propConditions.ContainsKey(modelId))
                        {
                            propConditions[modelId] = configId;
                        }
                        else
                        {
                            propConditions.Add(modelId, configId);
                        }
                        int imgindex = -1;
                        if (scType[modelId].Properties != null)
                            if (scType[modelId].Properties.Count > 0)
                                if (scType[modelId].Properties.ContainsKey("SmallIcon"))
                                {
                                    SpcTableProperty spcTProp = scType[modelId];
                                    string smallIconPath = spcTProp.Properties["SmallIcon"].SValue;
                                    if (!string.IsNullOrEmpty(smallIconPath))
                                    {
                                        System.IO.FileStream ms = scType.CatalogManager.GetFileStream(smallIconPath);
                                        if (ms != null)
                                        {
                                            Image img = (Image)Image.FromStream(ms);
                                            _seletImageList.Images.Add((Image)img.Clone());
                                            img.Dispose();
                                            ms.Close();
                                            imgindex = _seletImageList.Images.Count - 1;
                                        }
                                    }
                                }

                        TreeListNode st = treeList1.AppendNode(new object[] { scType[modelId].DisplayName }, joistSectionRoot.Id, imgindex, imgindex, imgindex);
                        DBTreeNode dbTreenodeSections = new DBTreeNode("SectionTableProperty", scType[modelId]);
                        st.Tag = dbTreenodeSections;

                        _CreateJoistSectionTree(pos + 1, propConditions, configStringList, st, joistSectionTypes);
                    }
                }
            }
        }
        /// <summary>
        /// Builds the girder grouping from the joist level list, with "GirderTable" leaves and
        /// "GirderTableProperty" group nodes.
        /// </summary>
        private void _CreateGirderSectionTree(int pos, Dictionary<string, string> scPropConditions, List<string> configStringList, DevExpress.XtraTreeList.Nodes.TreeListNode joistSectionRoot, List<CMSJoistType> joistSectionTypes)
        {
            List<string> usedConfigIds = new List<string>();
            Dictionary<string, string> propConditions = new Dictionary<string, string>();
            if (scPropConditions != null)
            {
                foreach (string s in scPropConditions.Keys)
                {
                    propConditions.Add(s, scPropConditions[s]);
                }
            }

            List<CMSJoistType> jSections = FindJoistTypes(propConditions, joistSectionTypes);
            if (pos == configStringList.Count)
            {
                int imgindex = -1;
                foreach (CMSJoistType scType in jSections)
                {
                    imgindex = 0;
                    if (scType.Template.IconSmall != null)
                    {
                        _seletImageList.Images.Add(scType.Template.IconSmall);
                        imgindex = _seletImageList.Images.Count - 1;
                    }

                    TreeListNode st = treeList1.AppendNode(new object[] { scType.DisplayName }, joistSectionRoot.Id, imgindex, imgindex, imgindex);
                    DBTreeNode dbTreenodeSections = new DBTreeNode("GirderTable", scType);
                    st.Tag = dbTreenodeSections;
                }
            }
            else if (pos < configStringList.Count)
            {
                string modelId = configStringList[pos];
                foreach (CMSJoistType scType in jSections)
                {
                    string configId = scType[modelId].ID;
                    if (!usedConfigIds.Contains(configId))
                    {
                        usedConfigIds.Add(configId);
                        if (propConditions.ContainsKey(modelId))
                        {
                            propConditions[modelId] = configId;
                        }
                        else
                        {
                            propConditions.Add(modelId, configId);
                        }
                        int imgindex = -1;
                        if (scType[modelId].Properties != null)
                            if (scType[modelId].Properties.Count > 0)
                                if (scType[modelId].Properties.ContainsKey("SmallIcon"))
                                {
                                    SpcTableProperty spcTProp = scType[modelId];
                                    string smallIconPath = spcTProp.Properties["SmallIcon"].SValue;
                                    if (!string.IsNullOrEmpty(smallIconPath))
                                    {
                                        System.IO.FileStream ms = scType.CatalogManager.GetFileStream(smallIconPath);
                                        if (ms != null)
                                        {
                                            Image img = (Image)Image.FromStream(ms);
                                            _seletImageList.Images.Add((Image)img.Clone());
                                            img.Dispose();
                                            ms.Close();
                                            imgindex = _seletImageList.Images.Count - 1;
                                        }
                                    }
                                }

                        TreeListNode st = treeList1.AppendNode(new object[] { scType[modelId].DisplayName }, joistSectionRoot.Id, imgindex, imgindex, imgindex);
                        DBTreeNode dbTreenodeSections = new DBTreeNode("GirderTableProperty", scType[modelId]);
                        st.Tag = dbTreenodeSections;

                        _CreateGirderSectionTree(pos + 1, propConditions, configStringList, st, joistSectionTypes);
                    }
                }
            }
        }



        /// <summary>
        /// Filters material types with the same contract as the other Find methods.
        /// </summary>
        private List<SpcMaterialType> FindMaterialTypes(Dictionary<string, string> scPropConditions, List<SpcMaterialType> materialTypes)
        {
            List<SpcMaterialType> myList = null;
            if (materialTypes != null && scPropConditions.Count > 0)
            {
                try
                {
                    IEnumerable<SpcMaterialType> result = from st in materialTypes
                                                          where CheckCondition(st, scPropConditions)
                                                          select st;
                    foreach (SpcMaterialType item in result)
                    {
                        if (myList == null)
                        {
                            myList = new List<SpcMaterialType>();
                        }
                        myList.Add(item);
                    }
                }
                catch
                {
                    myList = null;
                    return myList;
                }
            }
            else
            {
                myList = materialTypes;
            }
            return myList;
        }

        /// <summary>
        /// Builds the material grouping recursively like _CreateSectionTree. Leaves get no image
        /// index, and group nodes default to index 0 when no SmallIcon loads.
        /// </summary>
        private void _CreateMaterialTree(int pos, Dictionary<string, string> scPropConditions, List<string> configStringList, DevExpress.XtraTreeList.Nodes.TreeListNode materialRoot, List<SpcMaterialType> materialTypes)
        {
            List<string> usedConfigIds = new List<string>();
            Dictionary<string, string> propConditions = new Dictionary<string, string>();

            if (scPropConditions != null)
            {
                foreach (string s in scPropConditions.Keys)
                {
                        propConditions.Add(s, scPropConditions[s]);
                }
            }

            List<SpcMaterialType> scMaterials = FindMaterialTypes(propConditions, materialTypes);
            if (pos == configStringList.Count)
            {
                foreach (SpcMaterialType scType in scMaterials)
                {
                    // Leaves are appended with the parent-node overload and tagged
                    // "MaterialTable", which the double-click handler sends to ShowMaterial.
                    TreeListNode node = treeList1.AppendNode(new object[] { scType.DisplayName }, materialRoot,null);
                    DBTreeNode dbTreenodeMaterials = new DBTreeNode("MaterialTable", scType);
                    node.Tag = dbTreenodeMaterials;
                }
            }
            else if (pos < configStringList.Count)
            {
                string modelId = configStringList[pos];
                foreach (SpcMaterialType scType in scMaterials)
                {
                    string configId = scType[modelId].ID;

                        if (!usedConfigIds.Contains(configId))
                        {
                            usedConfigIds.Add(configId);
                            if (propConditions.ContainsKey(modelId))
                            {
                                propConditions[modelId] = configId;
                            }
                            else
                            {
                                propConditions.Add(modelId, configId);
                            }
                            // Defaults to 0, the Catalog picture, where the other builders use -1.
                            int imgindex = 0;
                            if (scType[modelId].Properties != null)
                                if (scType[modelId].Properties.Count > 0)
                                    if (scType[modelId].Properties.ContainsKey("SmallIcon"))
                                    {
                                        SpcTableProperty spcTProp = scType[modelId];
                                        string smallIconPath = spcTProp.Properties["SmallIcon"].SValue;
                                        if (!string.IsNullOrEmpty(smallIconPath))
                                        {
                                            System.IO.FileStream ms = scType.CatalogManager.GetFileStream(smallIconPath);
                                            if (ms != null)
                                            {
                                                Image img = (Image)Image.FromStream(ms);
                                                _seletImageList.Images.Add((Image)img.Clone());
                                                img.Dispose();
                                                ms.Close();
                                                imgindex = _seletImageList.Images.Count - 1;
                                            }
                                        }
                                    }

                            TreeListNode node = treeList1.AppendNode(new object[] { scType[modelId].DisplayName }, materialRoot.Id, imgindex,imgindex,imgindex);
                            // The tag type here is the level name itself, for example "Country",
                            // rather than a fixed "...TableProperty" string, so the type name
                            // changes with the configured levels.
                            DBTreeNode dbTreenodeMaterials = new DBTreeNode(modelId, scType[modelId]);
                            node.Tag = dbTreenodeMaterials;

                            _CreateMaterialTree(pos + 1, propConditions, configStringList, node, materialTypes);
                        }
                    }
            }
        }


        //metaldeck tree

        private void _CreateMetalDeckSectionTree(int pos, Dictionary<string, string> scPropConditions, List<string> configStringList, DevExpress.XtraTreeList.Nodes.TreeListNode metalDeckSectionRoot, List<CMSMetalDeckType> metalDeckSectionTypes)
        {
            // A copy of the caller's conditions; the metal deck grouping follows the same
            // recursion as _CreateSectionTree.
            List<string> usedConfigIds = new List<string>();
            Dictionary<string, string> propConditions = new Dictionary<string, string>();
            if (scPropConditions != null)
            {
                foreach (string s in scPropConditions.Keys)
                {
                    propConditions.Add(s, scPropConditions[s]);
                }
            }

            // Metal deck types are filtered by the conditions gathered at the levels above.
            List<CMSMetalDeckType> jSections = FindMetalDeckTypes(propConditions, metalDeckSectionTypes);
            if (pos == configStringList.Count)
            {
                int imgindex = -1;
                foreach (CMSMetalDeckType scType in jSections)
                {
                    imgindex = 0;
                    if (scType.Template.IconSmall != null)
                    {
                        _seletImageList.Images.Add(scType.Template.IconSmall);
                        imgindex = _seletImageList.Images.Count - 1;
                    }

                    TreeListNode st = treeList1.AppendNode(new object[] { scType.DisplayName }, metalDeckSectionRoot.Id, imgindex, imgindex, imgindex);
                    // Leaves are tagged "MetalDeckTable"; double-clicking one raises ShowMetalDeck
                    // with the type's IsPublished value.
                    DBTreeNode dbTreenodeSections = new DBTreeNode("MetalDeckTable", scType);
                    st.Tag = dbTreenodeSections;
                }
            }
            else if (pos < configStringList.Count)
            {
                string modelId = configStringList[pos];
                foreach (CMSMetalDeckType scType in jSections)
                {
                    string configId = scType[modelId].ID;
                    if (!usedConfigIds.Contains(configId))
                    {
                        usedConfigIds.Add(configId);
                        if (propConditions.ContainsKey(modelId))
                        {
                            propConditions[modelId] = configId;
                        }
                        else
                        {
                            propConditions.Add(modelId, configId);
                        }
                        int imgindex = -1;
                        if (scType[modelId].Properties != null)
                            if (scType[modelId].Properties.Count > 0)
                                if (scType[modelId].Properties.ContainsKey("SmallIcon"))
                                {
                                    SpcTableProperty spcTProp = scType[modelId];
                                    string smallIconPath = spcTProp.Properties["SmallIcon"].SValue;
                                    if (!string.IsNullOrEmpty(smallIconPath))
                                    {
                                        System.IO.FileStream ms = scType.CatalogManager.GetFileStream(smallIconPath);
                                        if (ms != null)
                                        {
                                            Image img = (Image)Image.FromStream(ms);
                                            _seletImageList.Images.Add((Image)img.Clone());
                                            img.Dispose();
                                            ms.Close();
                                            imgindex = _seletImageList.Images.Count - 1;
                                        }
                                    }
                                }

                        TreeListNode st = treeList1.AppendNode(new object[] { scType[modelId].DisplayName }, metalDeckSectionRoot.Id, imgindex, imgindex, imgindex);
                        // Group nodes are tagged "MetalDeckTableProperty", which the double-click
                        // handler ignores.
                        DBTreeNode dbTreenodeSections = new DBTreeNode("MetalDeckTableProperty", scType[modelId]);
                        st.Tag = dbTreenodeSections;

                        _CreateMetalDeckSectionTree(pos + 1, propConditions, configStringList, st, metalDeckSectionTypes);
                    }
                }
            }
        }

        //antennatypes tree

        private bool CheckCondition(CMSAntennaType st, Dictionary<string, string> scPropConditions)
        {
            // Like the material check, this tests ContainsKey first, so a missing property counts
            // as a mismatch.
            string condition = string.Empty;
            if (scPropConditions == null || scPropConditions.Count == 0)
            {
                return true;
            }
            int count = 0;
            foreach (string s in scPropConditions.Keys)
            {
                if (st.Properties.ContainsKey(s) && st[s].ID == scPropConditions[s])
                {
                    count++;
                }
            }
            if (count == scPropConditions.Count)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Filters antenna types with the same contract as the other Find methods.
        /// </summary>
        private List<CMSAntennaType> FindAntennaTypes(Dictionary<string, string> propConditions, List<CMSAntennaType> antennaTypes)
        {
            List<CMSAntennaType> myList = null;
            if (antennaTypes != null && propConditions.Count > 0)
            {
                try
                {
                    IEnumerable<CMSAntennaType> result = from st in antennaTypes
                                                          where CheckCondition(st, propConditions)
                                                          select st;
                    foreach (CMSAntennaType item in result)
                    {
                        if (myList == null)
                        {
                            myList = new List<CMSAntennaType>();
                        }
                        myList.Add(item);
                    }
                }
                catch
                {
                    myList = null;
                    return myList;
                }
            }
            else
            {
                myList = antennaTypes;
            }
            return myList;
        }

        /// <summary>
        /// Builds the antenna grouping recursively, with one level under the default configuration.
        /// Leaves are tagged "AntennaTable" and groups "AntennaTableProperty".
        /// </summary>
        private void _CreateAntennaTypesTree(int pos, Dictionary<string, string> mdtPropConditions, List<string> configStringList, DevExpress.XtraTreeList.Nodes.TreeListNode AntennaRoot, List<CMSAntennaType> AntennaTypes)
        {
            List<string> usedConfigIds = new List<string>();
            Dictionary<string, string> propConditions = new Dictionary<string, string>();
            if (mdtPropConditions != null)
            {
                foreach (string s in mdtPropConditions.Keys)
                {
                    propConditions.Add(s, mdtPropConditions[s]);
                }
            }

            List<CMSAntennaType> scMaterials = FindAntennaTypes(propConditions, AntennaTypes);
            if (pos == configStringList.Count)
            {
                int imgindex = -1;
                foreach (CMSAntennaType scType in scMaterials)
                {
                    imgindex = 0;
                    if (scType.Template.IconSmall != null)
                    {
                        _seletImageList.Images.Add(scType.Template.IconSmall);
                        imgindex = _seletImageList.Images.Count - 1;
                    }

                    TreeListNode node = treeList1.AppendNode(new object[] { scType.DisplayName }, AntennaRoot.Id, imgindex,imgindex,imgindex);
                    DBTreeNode dbTreenodeMaterials = new DBTreeNode("AntennaTable", scType);
                    node.Tag = dbTreenodeMaterials;
                }
            }
            else if (pos < configStringList.Count)
            {
                string modelId = configStringList[pos];
                foreach (CMSAntennaType scType in scMaterials)
                {
                    string configId = scType[modelId].ID;
                    if (!usedConfigIds.Contains(configId))
                    {
                        usedConfigIds.Add(configId);
                        if (propConditions.ContainsKey(modelId))
                        {
                            propConditions[modelId] = configId;
                        }
                        else
                        {
                            propConditions.Add(modelId, configId);
                        }
                        int imgindex = -1;
                        if (scType[modelId].Properties != null)
                            if (scType[modelId].Properties.Count > 0)
                                if (scType[modelId].Properties.ContainsKey("SmallIcon"))
                                {
                                    SpcTableProperty spcTProp = scType[modelId];
                                    string smallIconPath = spcTProp.Properties["SmallIcon"].SValue;
                                    if (!string.IsNullOrEmpty(smallIconPath))
                                    {
                                        System.IO.FileStream ms = scType.CatalogManager.GetFileStream(smallIconPath);
                                        if (ms != null)
                                        {
                                            Image img = (Image)Image.FromStream(ms);
                                            _seletImageList.Images.Add((Image)img.Clone());
                                            img.Dispose();
                                            ms.Close();
                                            imgindex = _seletImageList.Images.Count - 1;
                                        }
                                    }
                                }

                        TreeListNode node = treeList1.AppendNode(new object[] { scType[modelId].DisplayName }, AntennaRoot.Id, imgindex,imgindex,imgindex);
                        DBTreeNode dbTreenodeMaterials = new DBTreeNode("AntennaTableProperty", scType[modelId]);
                        node.Tag = dbTreenodeMaterials;

                        _CreateAntennaTypesTree(pos + 1, propConditions, configStringList, node, AntennaTypes);
                    }
                }
            }
        }

        /// <summary>
        /// Lists every antenna template, with no publish filter and no icon, directly under the
        /// category.
        /// </summary>
        private void _CreateAntennaTemplateTree(DevExpress.XtraTreeList.Nodes.TreeListNode aRoot, List<CMSAntennaTemplate> antennaTemplates)
        {
            List<string> usedConfigIds = new List<string>();
            Dictionary<string, string> propConditions = new Dictionary<string, string>();

            foreach (CMSAntennaTemplate scType in antennaTemplates)
            {
                string configId = scType.ID;
                usedConfigIds.Add(configId);

                TreeListNode st = treeList1.AppendNode(new object[] { scType.DisplayName }, aRoot, null);
                DBTreeNode dbTreenodeMaterials = new DBTreeNode("AntennaTemplate", scType);
                st.Tag = dbTreenodeMaterials;
            }
        }
        

        /// <summary>
        /// Dispatches on the focused node's tag type and raises the matching event. Most template
        /// and leaf cases first start a progress dialog on its own thread and close it once the
        /// event handlers return. Node types without a case, such as group nodes, do nothing.
        /// </summary>
        void treeList1_DoubleClick(object sender, System.EventArgs e)
        {
            try
            {
                TreeListNode currNode = treeList1.FocusedNode;

                if (currNode == null || currNode.Tag == null)
                    return;

                DBTreeNode node = (DBTreeNode)(currNode.Tag);

                switch (node.TypeofNode)
                {
                    case "MaterialTemplate":
                        {
                            // The dialog runs modally on a separate thread, so the UI thread is
                            // free to raise the event while the dialog is shown.
                            Thread th = new Thread(new ThreadStart(ShowProgressBar));
                            th.Start();
                            SpcMaterialTemplate spcMT = (SpcMaterialTemplate)(((DBTreeNode)(currNode.Tag)).Data);
                            if (spcMT != null)
                            {

                                // The unit system comes from the manager's ClientInfo, not from
                                // the template.
                                ShowOnNewMaterialTemplateCreator(spcMT.CatalogManager, spcMT.ID, spcMT.CatalogManager.ClientInfo.UnitSystemID);
                            }
                            // After the handlers return, the dialog thread is aborted and
                            // canclosenow is set on pb, the static field that ShowProgressBar
                            // assigns on that thread.
                            th.Abort();
                            pb.canclosenow = true;
                        }
                        break;
                    case "SectionTemplate":
                        {
                            Thread th = new Thread(new ThreadStart(ShowProgressBar));
                            th.Start();
                            SpcSectionTemplate sst = (SpcSectionTemplate)(((DBTreeNode)(currNode.Tag)).Data);
                            if (sst != null)
                            {
                                ShowOnNewTemplateCreator(sst.CatalogManager, sst.ID, sst.Shape.ID, sst.CatalogManager.ClientInfo.UnitSystemID);
                            }
                            th.Abort();
                            pb.canclosenow = true;
                        }
                        break;
                    case "JoistTemplate":
                        {
                            Thread th = new Thread(new ThreadStart(ShowProgressBar));
                            th.Start();
                            CMSJoistTemplate sst = (CMSJoistTemplate)(((DBTreeNode)(currNode.Tag)).Data);
                            if (sst != null)
                            {
                                ShowJoistTemplateCreator(sst.CatalogManager, sst.ID, sst.MasterTemplate.ID, sst.CatalogManager.ClientInfo.UnitSystemID);
                            }
                            th.Abort();
                            pb.canclosenow = true;
                        }
                        break;

                    case "MetalDeckTemplate":
                        {
                            Thread th = new Thread(new ThreadStart(ShowProgressBar));
                            th.Start();
                            CMSMetalDeckTemplate sst = (CMSMetalDeckTemplate)(((DBTreeNode)(currNode.Tag)).Data);
                            if (sst != null)
                            {
                                // The master template name is the fixed string "FLoor", whatever
                                // the template holds.
                                ShowMetalDeckTemplateTemplateCreator(sst.CatalogManager, sst.ID, "FLoor", sst.CatalogManager.ClientInfo.UnitSystemID);
                            }
                            th.Abort();
                            pb.canclosenow = true;
                            break;
                        }
                    case "JoistTable":
                        {
                            Thread th = new Thread(new ThreadStart(ShowProgressBar));
                            th.Start();
                            CMSJoistType jst = (CMSJoistType)(((DBTreeNode)(currNode.Tag)).Data);
                            if (jst != null)
                            {
                                ShowJoistSection(jst, jst.IsPublished);
                            }
                            th.Abort();
                            pb.canclosenow = true;
                            break;
                        }
                    case "GirderTable":
                        {
                            Thread th = new Thread(new ThreadStart(ShowProgressBar));
                            th.Start();
                            CMSJoistType jst = (CMSJoistType)(((DBTreeNode)(currNode.Tag)).Data);
                            if (jst != null)
                            {
                                ShowGirderSection(jst, jst.IsPublished);
                            }
                            th.Abort();
                            pb.canclosenow = true;
                            break;
                        }
                    case "SectionTable":
                        {
                            Thread th = new Thread(new ThreadStart(ShowProgressBar));
                            th.Start();
                            SpcSectionType scTableRow = (SpcSectionType)(((DBTreeNode)(currNode.Tag)).Data);
                            if (scTableRow != null)
                            {
                                ShowSection(scTableRow, scTableRow.IsPublished);
                            }
                            th.Abort();
                            pb.canclosenow = true;
                            break;
                        }
                    case "MaterialTable":
                        {
                            // Material leaves raise their event without a progress dialog and
                            // always pass true as the persistence flag.
                            SpcMaterialType scMaterialRow = (SpcMaterialType)(((DBTreeNode)(currNode.Tag)).Data);

                            if (scMaterialRow != null)
                            {
                                ShowMaterial(scMaterialRow, true);
                            }
                            break;
                        }

                    case "MetalDeckTable":
                        {
                            Thread th = new Thread(new ThreadStart(ShowProgressBar));
                            th.Start();
                            CMSMetalDeckType jst = (CMSMetalDeckType)(((DBTreeNode)(currNode.Tag)).Data);
                            if (jst != null)
                            {
                                ShowMetalDeck(jst, jst.IsPublished);
                            }
                            th.Abort();
                            pb.canclosenow = true;
                            break;
                        }
                    case "AntennaTemplate":
                        {
                            // Antenna and pipe support cases raise their events directly, with no
                            // progress dialog.
                            CMSAntennaTemplate mt = (CMSAntennaTemplate)(((DBTreeNode)(currNode.Tag)).Data);

                            if (mt != null)
                            {
                                ShowOnNewAntennaTemplateCreator(mt.CatalogManager, mt.ID, mt.CatalogManager.ClientInfo.UnitSystemID);
                            }

                            break;
                        }
                    case "AntennaTable":
                        {
                            CMSAntennaType mt = (CMSAntennaType)(((DBTreeNode)(currNode.Tag)).Data);

                            if (mt != null)
                            {
                                ShowAntenna(mt);
                            }

                            break;
                        }


                    case "PipeSupportTemplate":
                        {
                            CMSPipeSupportTemplate pst = (CMSPipeSupportTemplate)(((DBTreeNode)(currNode.Tag)).Data);

                            if (pst != null)
                            {
                                // PipeSupportMaster must be non-null here; the user-defined
                                // template builder guarantees that only for unpublished templates.
                                ShowPipeSupportTemplateCreator(pst.CatalogManager, pst.ID, pst.PipeSupportMaster.ID, pst.CatalogManager.ClientInfo.UnitSystemID);
                            }

                            break;
                        }
                    case "PipeSupportTable":
                        {
                            CMSPipeSupportType pst = (CMSPipeSupportType)(((DBTreeNode)(currNode.Tag)).Data);

                            if (pst != null)
                            {
                                ShowPipeSupport(pst);
                            }

                            break;
                        }
                }
            }
            catch
            {
                // Any exception from a handler or a cast ends here and isn't rethrown; the last
                // progress dialog, if any, is told it can close.
                if (pb != null)
                {
                    pb.canclosenow = true;
                }
            }
        }

        /// <summary>
        /// Loads a category's content the first time it is expanded. If the first child is the
        /// Blank placeholder, all children are removed and the content is built from the manager
        /// whose version the category's tag holds. Later expansions find real children and do
        /// nothing.
        /// </summary>
        void treeList1_AfterExpand(object sender, DevExpress.XtraTreeList.NodeEventArgs e)
        {
            bool loadProgress = false;
            if (e.Node.HasChildren)
            {
                DevExpress.XtraTreeList.Nodes.TreeListNodes nodes = e.Node.Nodes;
                // A first child without a Tag makes the handler return before anything is removed.
                if (nodes[0].Tag == null)
                    return;
                if (((DBTreeNode)(nodes[0].Tag)).TypeofNode == "Blank")
                {
                    loadProgress = true;
                    // Clearing the placeholder is what marks the category as loaded; without it,
                    // every expansion would append another copy of the content.
                    e.Node.Nodes.Clear();
                }
            }
            if (loadProgress)
            {
                DevExpress.XtraTreeList.Nodes.TreeListNode parentNode = e.Node;
                DevExpress.XtraTreeList.Nodes.TreeListNode node = parentNode;
                // Subsystem nodes have no Tag. For a placeholder sitting directly under a
                // subsystem, as under the user-defined Joist subsystem, the placeholder is removed
                // and nothing is loaded.
                if (node == null || node.Tag == null)
                    return;
                DBTreeNode dbTreenode = (DBTreeNode)(node.Tag);

                switch (dbTreenode.TypeofNode)
                {
                    case "SectionTemplates":
                        // Data holds a DataVersion string. Under the user-defined root it is the
                        // latest version, so user categories read from that version's manager.
                        List<SpcSectionTemplate> sectionTemplates = _scoreDBManagerDictionary[dbTreenode.Data.ToString()].SectionTemplates.Values.ToList<SpcSectionTemplate>();
                        _CreateSectionTemplateTree(node, sectionTemplates);
                        break;
                    case "Sections":
                        if (dbTreenode.Data.ToString() != "Blank")
                        {
                            ProgressBar bar = null;
                            System.Threading.ManualResetEvent barReady = new System.Threading.ManualResetEvent(false);
                            // The ManualResetEvent is set only after bar is assigned. WaitOne
                            // below therefore guarantees bar is non-null before canclosenow is set
                            // on it, even when the tree is built before the dialog thread has run.
                            System.Threading.Thread th = new System.Threading.Thread(new System.Threading.ThreadStart(delegate() { bar = new ProgressBar(); pb = bar; barReady.Set(); bar.ShowDialog(); }));
                            th.Start();
                            // The user-defined root shows only unpublished section types;
                            // versioned roots show only published ones.
                            if (((DBTreeNode)(node.ParentNode.ParentNode.Tag)).TypeofNode.ToString() == "UserCatalogRoot")
                            {
                                Dictionary<string, SpcSectionType> dicTypes = new Dictionary<string, SpcSectionType>();
                                foreach (SpcSectionType scType in _scoreDBManagerDictionary[dbTreenode.Data.ToString()].SectionTypes.Values)
                                {
                                    if (!scType.IsPublished)
                                    {
                                        // IDs must be unique among the unpublished types, since
                                        // Dictionary.Add throws on a repeated key and this handler
                                        // has no catch.
                                        dicTypes.Add(scType.ID, scType);
                                    }
                                }
                                List<SpcSectionType> sectionTypes = dicTypes.Values.ToList<SpcSectionType>();
                                _CreateSectionTree(0, null, _sectionConfuguration, node, sectionTypes);
                            }
                            else
                            {
                                List<SpcSectionType> sectionTypes = new List<SpcSectionType>();
                                foreach (SpcSectionType scType in _scoreDBManagerDictionary[dbTreenode.Data.ToString()].SectionTypes.Values)
                                {
                                    if (scType.IsPublished)
                                    {
                                        sectionTypes.Add(scType);
                                    }
                                }

                                _CreateSectionTree(0, null, _sectionConfuguration, node, sectionTypes);
                            }
                            barReady.WaitOne();
                            th.Abort();
                            bar.canclosenow = true;
                        }
                        break;
                    case "MaterialTemplates":
                        List<SpcMaterialTemplate> materialTemplates = _scoreDBManagerDictionary[dbTreenode.Data.ToString()].MaterialTemplates.Values.ToList<SpcMaterialTemplate>();
                        _CreateMaterialTemplateTree(node, materialTemplates);
                        break;
                    case "Materials":
                        // Every material type is passed in, with no IsPublished filter.
                        List<SpcMaterialType> materialTypes = _scoreDBManagerDictionary[dbTreenode.Data.ToString()].MaterialTypes.Values.ToList<SpcMaterialType>();
                        _CreateMaterialTree(0, null, _materialConfuguration, node, materialTypes);

                        break;

                    case "JoistTemplates":
                        List<CMSJoistTemplate> joistTemplates = _scoreDBManagerDictionary[dbTreenode.Data.ToString()].JoistTemplates.Values.ToList<CMSJoistTemplate>();
                        _CreateJoistTemplateTree(node, joistTemplates);
                        break;

                    case "GirderTemplates":
                        List<CMSJoistTemplate> girderTemplates = _scoreDBManagerDictionary[dbTreenode.Data.ToString()].GirderTemplates.Values.ToList<CMSJoistTemplate>();
                        _CreateGirderTemplateTree(node, girderTemplates);
                        break;
                    case "JoistSections":
                        if (dbTreenode.Data.ToString() != "Blank")
                        {
                            List<CMSJoistType> joistTypes = new List<CMSJoistType>();
                            // Joist and girder expansions keep only published types and have no
                            // user-defined variant.
                            foreach (CMSJoistType scType in _scoreDBManagerDictionary[dbTreenode.Data.ToString()].JoistTypes.Values)
                            {
                                if (scType.IsPublished)
                                {
                                    joistTypes.Add(scType);
                                }
                            }

                            _CreateJoistSectionTree(0, null, _joistConfuguration, node, joistTypes);
                        }
                        break;
                    case "GirderSections":
                        if (dbTreenode.Data.ToString() != "Blank")
                        {
                            List<CMSJoistType> joistTypes = new List<CMSJoistType>();
                            foreach (CMSJoistType scType in _scoreDBManagerDictionary[dbTreenode.Data.ToString()].GirderTypes.Values)
                            {
                                if (scType.IsPublished)
                                {
                                    joistTypes.Add(scType);
                                }
                            }

                            _CreateGirderSectionTree(0, null, _joistConfuguration, node, joistTypes);
                        }
                        break;

                    case "MetalDeckTemplates":
                        List<CMSMetalDeckTemplate> metaldeckTemplates = _scoreDBManagerDictionary[dbTreenode.Data.ToString()].MetalDeckTemplates.Values.ToList<CMSMetalDeckTemplate>();
                        _CreateMetalDeckTemplateTree(node, metaldeckTemplates);
                        break;

                    case "MetalDeckSections":
                        if (dbTreenode.Data.ToString() != "Blank")
                        {
                            List<CMSMetalDeckType> metaldeckTypes = new List<CMSMetalDeckType>();
                            // Only published metal deck types are grouped.
                            foreach (CMSMetalDeckType scType in _scoreDBManagerDictionary[dbTreenode.Data.ToString()].MetalDeckTypes.Values)
                            {
                                if (scType.IsPublished)
                                {
                                    metaldeckTypes.Add(scType);
                                }
                            }

                            _CreateMetalDeckSectionTree(0, null, _metalDeckConfuguration, node, metaldeckTypes);
                        }
                        break;

                    case "AntennaTemplates":
                        List<CMSAntennaTemplate> antennaTemplates = _scoreDBManagerDictionary[dbTreenode.Data.ToString()].AntennaTemplates.Values.ToList<CMSAntennaTemplate>();
                        _CreateAntennaTemplateTree(node, antennaTemplates);
                        break;

                    case "Antennas":

                        if (dbTreenode.Data.ToString() != "Blank")
                        {
                            List<CMSAntennaType> antennaTypes = new List<CMSAntennaType>();

                            // Every antenna type is passed in without filtering.
                            foreach (CMSAntennaType scType in _scoreDBManagerDictionary[dbTreenode.Data.ToString()].AntennaTypes.Values)
                            {
                                antennaTypes.Add(scType);
                            }
                            _CreateAntennaTypesTree(0, null, _antennaConfuguration, node, antennaTypes);
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Picks the manager whose DataVersion, with its dots removed, is the largest Int16. For
        /// example, "10.2" becomes 102 and beats "9.9" at 99. The result is null when that version
        /// has no root node. A version that isn't numeric after removing the dots, or that is
        /// larger than 32767, makes Convert.ToInt16 throw.
        /// </summary>
        private SpcCatalogManager GetCatalogManagerofLatestVersion()
        {
            // Starting at "0" means any version that converts above zero replaces it. With no
            // registered managers the key "0" is looked up and null is returned.
            string latestVersion = "0";
            foreach (SpcCatalogManager dbManager in _scoreDBManagerDictionary.Values)
            {
                if (System.Convert.ToInt16(latestVersion.Replace(".","")) < System.Convert.ToInt16(dbManager.DataVersion.Replace(".", "")))
                    latestVersion = dbManager.DataVersion;
            }

            // Only versions with a root in _spcConnectionRootDictionary count; "UserDefined" is
            // never a candidate because it isn't a key of the manager dictionary.
            if (_spcConnectionRootDictionary.ContainsKey(latestVersion))
                return _scoreDBManagerDictionary[latestVersion];
            else
                return null;
        }

        /// <summary>
        /// Resets the user-defined Section categories so their next expansion reloads from the
        /// latest manager, then collapses the whole tree. The dbManager argument isn't read.
        /// Nothing happens unless AddUserDefinedLeaf has created the user root.
        /// </summary>
        public void RefreshTree(SpcCatalogManager dbManager)
        {
            treeList1.BeginUnboundLoad();

            TreeListNode node = null;

            if (_spcConnectionRootDictionary.ContainsKey("UserDefined"))
            {
                node = _spcConnectionRootDictionary["UserDefined"];
                // The user root is a top-level node, so indexing Nodes by its own position returns
                // that same node.
                DevExpress.XtraTreeList.Nodes.TreeListNode parentNode = treeList1.Nodes[treeList1.Nodes.IndexOf(node)];
                try
                {
                    // Only the children of the root's last subsystem node are examined, so the
                    // reset reaches the Section categories only when the Section subsystem was the
                    // last one appended. Any exception in the loop is caught and ignored, and the
                    // unbound load is still ended.
                    foreach (TreeListNode child in parentNode.LastNode.Nodes)
                    {
                        if (child.GetDisplayText(0) == "SectionTemplates")
                        {
                            // The tag is rebuilt with the latest version, so a newly registered
                            // newer manager becomes the source on the next expansion.
                            DBTreeNode dbTreenodeTempSections = new DBTreeNode("SectionTemplates", GetCatalogManagerofLatestVersion().DataVersion);
                            child.Tag = dbTreenodeTempSections;
                            // Removing the loaded children and adding a new Blank placeholder
                            // returns the category to the not-yet-loaded state that AfterExpand
                            // looks for.
                            child.Nodes.Clear();
                            child.Expanded = (false);

                            TreeListNode blankNode2 = treeList1.AppendNode(new object[] { "Blank" }, child, null);
                            DBTreeNode dbTreenodeTemp2 = new DBTreeNode("Blank", null);
                            blankNode2.Tag = dbTreenodeTemp2;
                        }
                        if (child.GetDisplayText(0) == "Sections")
                        {
                            DBTreeNode dbTreeNode = new DBTreeNode("Sections", GetCatalogManagerofLatestVersion().DataVersion);
                            child.Tag = dbTreeNode;
                            child.Nodes.Clear();
                            child.Expanded = (false);
                            TreeListNode blankSectionNode = treeList1.AppendNode(new object[] { "Blank" }, child, null);
                            DBTreeNode dbTreeNodeBlank = new DBTreeNode("Blank", null);
                            blankSectionNode.Tag = dbTreeNodeBlank;
                        }
                    }
                }
                catch
                {
                }
            }

            treeList1.EndUnboundLoad();
            // Runs after EndUnboundLoad, so every root, not just the user-defined one, ends up
            // collapsed.
            treeList1.CollapseAll();
        }

        /// <summary>
        /// Adds the user-defined catalog root once, built from the latest-version manager with
        /// subsystem info requested using true. At least one connected manager must already have a
        /// root; otherwise dbManager is null and the DataVersion reads below throw.
        /// </summary>
        public void AddUserDefinedLeaf()
        {
            // A second call returns here, because the root is registered under "UserDefined" right
            // after it is created.
            if (_spcConnectionRootDictionary.ContainsKey("UserDefined"))
                return;

            SpcCatalogManager dbManager = GetCatalogManagerofLatestVersion();

            string name = "Catalog : [UserDefined]";
            TreeListNode node = treeList1.AppendNode(new object[] { name }, -1, 0, 0, 0);
            // The root's tag type "UserCatalogRoot" is what MouseDown, AfterExpand and the
            // template builders compare against to switch to user-defined behaviour.
            DBTreeNode dbTreenodeRoot = new DBTreeNode("UserCatalogRoot", dbManager);
            node.Tag = dbTreenodeRoot;
            _spcConnectionRootDictionary.Add("UserDefined", node); 
            // Unlike _UpdateTree, this path checks for a null array before reading Length.
            string[] strSubSystem = dbManager.GetSubSystemInfo(dbManager.DataVersion,true);
            TreeListNode blankNode1 = null;

            if (strSubSystem != null)
            {
                if (strSubSystem.Length > 0)
                {
                    for (int i = 0; i < strSubSystem.Length; i++)
                    {

                        TreeListNode node1 = treeList1.AppendNode(new object[] { strSubSystem[i] }, node.Id, 1, 1, 1);

                        if (strSubSystem[i].StartsWith("Material"))
                        {
                            TreeListNode node11 = treeList1.AppendNode(new object[] { "MaterialTemplates" }, node1.Id, 5, 5, 5);
                            // Material categories store dbManager's version, which is the same
                            // latest version the Section branch fetches again through
                            // GetCatalogManagerofLatestVersion.
                            dbTreenodeRoot = new DBTreeNode("MaterialTemplates", dbManager.DataVersion);
                            node11.Tag = dbTreenodeRoot;
                            blankNode1 = treeList1.AppendNode(new object[] { "Blank" }, node11, null);
                            dbTreenodeRoot = new DBTreeNode("Blank", null);
                            blankNode1.Tag = dbTreenodeRoot;

                            TreeListNode node12 = treeList1.AppendNode(new object[] { "Materials" }, node1.Id, 2, 2, 2);
                            dbTreenodeRoot = new DBTreeNode("Materials", dbManager.DataVersion);
                            node12.Tag = dbTreenodeRoot;
                            blankNode1 = treeList1.AppendNode(new object[] { "Blank" }, node12, null);
                            dbTreenodeRoot = new DBTreeNode("Blank", null);
                            blankNode1.Tag = dbTreenodeRoot;
                        }
                        else if (strSubSystem[i].StartsWith("Section"))
                        {
                            TreeListNode node11 = treeList1.AppendNode(new object[] { "SectionTemplates" }, node1.Id, 5, 5, 5);
                            // Tagged with the latest version, matching what RefreshTree writes
                            // back when it resets these nodes.
                            dbTreenodeRoot = new DBTreeNode("SectionTemplates", GetCatalogManagerofLatestVersion().DataVersion);
                            node11.Tag = dbTreenodeRoot;
                            blankNode1 = treeList1.AppendNode(new object[] { "Blank" }, node11, null);
                            dbTreenodeRoot = new DBTreeNode("Blank", null);
                            blankNode1.Tag = dbTreenodeRoot;

                            TreeListNode node12 = treeList1.AppendNode(new object[] { "Sections" }, node1.Id, 4, 4, 4);
                            // This tag makes MouseDown offer New Section Type and makes
                            // AfterExpand list only unpublished section types.
                            dbTreenodeRoot = new DBTreeNode("Sections", GetCatalogManagerofLatestVersion().DataVersion);
                            node12.Tag = dbTreenodeRoot;
                            blankNode1 = treeList1.AppendNode(new object[] { "Blank" }, node12, null);
                            dbTreenodeRoot = new DBTreeNode("Blank", null);
                            blankNode1.Tag = dbTreenodeRoot;
                        }
                        else if (strSubSystem[i].StartsWith("Joist"))
                        {
                            // The Joist subsystem gets only a placeholder, directly under the
                            // untagged subsystem node. Expanding it removes the placeholder and
                            // loads nothing, and subsystems with other prefixes get no children at
                            // all under this root.
                            blankNode1 = treeList1.AppendNode(new object[] { "Blank" }, node1, null);
                            dbTreenodeRoot = new DBTreeNode("Blank", null);
                            blankNode1.Tag = dbTreenodeRoot;
                        }
                    }
                }
            }
        }
    }
}
