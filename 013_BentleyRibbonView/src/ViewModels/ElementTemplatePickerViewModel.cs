/*
 * Builds the view model for a ribbon drop-down that lets the user pick the active element template
 * from a tree. TemplateViewModel wraps each SimpleDataTreeNode from ElementTemplateMgr, records
 * its parent and depth as children are added, and carries expand, select and filter flags.
 * ElementTemplatePickerViewModel builds the tree on first use with a leading None entry, keeps
 * ActiveTemplate matched to ElementTemplateMgr.ActiveElementTemplatePath, writes user picks back
 * through SettingsActivator, and records picks in a recent list. UI sync events rebuild the tree,
 * resync the active entry or clear the recent list, and typing a filter marks nodes and then
 * copies the surviving ones into FilteredTemplates.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Bentley.UI.Mvvm;
using Bentley.MstnPlatformNET;
using Bentley.UI.WpfComponents.Data;
using Bentley.ECObjects;
using System.Collections.ObjectModel;
using System.Windows.Media;
using Bentley.MstnPlatformNET.Ribbon.ViewModels;
using Bentley.MstnPlatformNET.XDataTree;
using Bentley.MstnPlatformNET.Ribbon;
using Bentley.MstnPlatformNET.Ribbon.Models;
using Bentley.MstnPlatformNET.Commands;
using Bentley.MstnPlatformNET.WPF;
using Bentley.MstnPlatformNET.GUI;
using Bentley.UI.Vendor.Wpf;
using System.Windows;
using Bentley.DgnPlatformNET.XDataTree;
using Bentley.Internal.MstnPlatformNET;
using DgnFile = Bentley.DgnPlatformNET.DgnFile;

namespace Bentley.RibbonView.ViewModels
    {
    /// <summary>
    /// Nodes are linked only by being added to another node's Items, whose CollectionChanged
    /// handler sets Parent and LevelIndex; nodes placed in a plain collection, such as the root
    /// list, keep a null Parent and level 0.
    /// </summary>
    public class TemplateViewModel : ObservableObject
        {
        #region Fields

        /// <summary>
        /// Cached on the first read of Image; a later change to TreeNode or its tag does not
        /// refresh it.
        /// </summary>
        private ImageSource _image;
        private bool   m_IsExpanded;
        private bool   m_IsSelected;

        /// <summary>
        /// Level of the Tree
        /// </summary>
        public int     LevelIndex;

        /// <summary>
        /// Pointer to the parent of the tree
        /// </summary>
        public TemplateViewModel Parent;

        /// <summary>
        /// Boolean flag used for filer functionality.
        /// </summary>
        public bool IsRemovedByFilter;
        #endregion

        #region Constructors
        /// <summary>
        /// Takes the display name from the tree node; a null node leaves Name null.
        /// </summary>
        public TemplateViewModel (SimpleDataTreeNode treeNode) : this()
            {
            TreeNode = treeNode;

            if (TreeNode != null)
                Name = TreeNode.Name;
            }

        /// <summary>
        /// Used for entries without a tree node, such as the None entry, and for filtered copies,
        /// which get TreeNode assigned afterwards.
        /// </summary>
        public TemplateViewModel(string name) : this()
            {
            Name = name;
            }

        /// <summary>
        /// Both public constructors chain here, so each node's Items is hooked before any child can
        /// be added.
        /// </summary>
        private TemplateViewModel()
            {
            IsRemovedByFilter   = false;
            Items               = new ObservableCollection<TemplateViewModel> ();
            Items.CollectionChanged += Children_CollectionChanged;
            }
        #endregion Constructors
        #region Public Properties
        /// <summary>
        /// Name of the template to be displayed in the picker
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Data tree reference to the template.
        /// </summary>
        public SimpleDataTreeNode TreeNode { get; set; }

        /// <summary>
        /// Children of the current node.
        /// </summary>
        public ObservableCollection<TemplateViewModel> Items { get; set; }

        /// <summary>
        /// Either a folder icon or a template icon to be used
        /// in the element template picker.
        /// </summary>
        public ImageSource Image
            {
            // Chooses the folder or template icon from IsFolder, at 16 by 16 pixels.
            get { return _image ?? (_image = ImageHelper.GetIconImageSource (IsFolder ? "FolderClosed" : "Template", new System.Drawing.Size (16, 16), IconStyle.Normal)); }
            }

        /// <summary>
        /// Indicates whether a XDataTreeNode is a leaf node or not.
        /// </summary>
        public bool IsFolder
            {
            get
                {
                // Entries with no tree node, such as None, count as templates rather than folders.
                if (null == TreeNode)
                    return false;

                // A node is a folder only if its Tag is an XDataTreeNode that allows children; any
                // other tag, or no tag, makes it a leaf.
                XDataTreeNode xDataNode = TreeNode.Tag as XDataTreeNode;
                return xDataNode != null && xDataNode.AllowChildren;
                }
            }
        #endregion Public Properties

        #region Events

        /// <summary>
        /// Only Add is handled, and only the first of NewItems; a removed child keeps its Parent
        /// and LevelIndex.
        /// </summary>
        private void Children_CollectionChanged (object sender, NotifyCollectionChangedEventArgs e)
            {
            if (NotifyCollectionChangedAction.Add == e.Action)
                {
                var template                = e.NewItems [0] as TemplateViewModel;
                template.Parent             = this;
                template.LevelIndex         = template.Parent.LevelIndex + 1;
                // Children are built before their parent attaches them, so the subtree's levels
                // were counted from a level-0 root and must be shifted. Example: a folder built
                // alone has level 0 and its template level 1; adding the folder under a level-0
                // root makes it 1, and this call makes the template 2.
                UpdateDescendantLevels (template);
                }
            }

        /// <summary>
        /// Depth-first recursion that sets each descendant to one more than its parent's current
        /// level.
        /// </summary>
        private static void UpdateDescendantLevels (TemplateViewModel node)
            {
            foreach (TemplateViewModel child in node.Items)
                {
                child.LevelIndex = node.LevelIndex + 1;
                UpdateDescendantLevels (child);
                }
            }
        #endregion Events

        #region Non-Public Properties
        public bool IsExpanded
            {
            get { return m_IsExpanded; }
            set
                {
                // Notifies only on a real change, but the parent step below runs on every set.
                if (value != m_IsExpanded)
                    {
                    m_IsExpanded = value;
                    NotifyOfPropertyChange (() => IsExpanded);
                    }
                // Expanding propagates up the Parent chain so a deep node becomes visible;
                // collapsing leaves ancestors as they are.
                if (m_IsExpanded && (null != Parent))
                    Parent.IsExpanded = true;
                }
            }

        public bool IsSelected
            {
            get { return m_IsSelected; }
            set
                {
                if (value != m_IsSelected)
                    {
                    m_IsSelected = value;
                    NotifyOfPropertyChange (() => IsSelected);
                    }
                }
            }
        #endregion Non-Public Properties

        #region Non-Public Methods
        /// <summary>
        /// Expands only the immediate parent; the IsExpanded setter then carries the expansion up
        /// to the root. A null node or a root node does nothing.
        /// </summary>
        public static void EnsureParentIsExpanded (TemplateViewModel node)
            {
            if (null == node || null == node.Parent)
                return;

            node.Parent.IsExpanded = true;
            }
        #endregion Non-Public Methods
        }

    public class ElementTemplatePickerViewModel : RibbonDropDownButtonViewModel
        {
        #region Fields

        private ObservableCollection<TemplateViewModel> _templates;
        private RecentObservableCollection<TemplateViewModel> _templatesRecent;
        private ObservableCollection<TemplateViewModel> _templatesFiltered;
        private TemplateViewModel _activeTemplate;
        private TemplateViewModel m_selectedTemplate;
        /// <summary>
        /// True while SyncActiveTemplate assigns ActiveTemplate, so the setter records the path
        /// without writing it back to the setting it was just read from.
        /// </summary>
        private bool Synching { get; set; }

        // storage for state of candidates for sync when app is in IdleState
        private UISyncInterest m_ActiveElementTemplateChangedInterests;
        private UISyncInterest m_AvailableElementTemplatesChangedInterests;
        private UISyncInterest m_FileOpenInterests;
        private UISyncInterest m_ActiveModelChangedInterests;
        /// <summary>
        /// Last path computed by the ActiveTemplate setter; empty for the None entry or null.
        /// </summary>
        private string m_ActiveTemplatePath;
        private MstnRelayCommand _ElementTemplatesManage;

        #endregion

        #region Non-Public Methods
        /// <summary>
        /// Depth-first search that recurses into folders and compares only leaf entries, by the
        /// tree node's full path joined with backslashes, against templatePath using an ordinal,
        /// case-sensitive comparison. Returns the first match, or null; folders themselves are
        /// never returned.
        /// </summary>
        private static TemplateViewModel FindMatchingTemplateViewModel (TemplateViewModel parent, string templatePath)
            {
            foreach (TemplateViewModel tvm in parent.Items)
                {
                if (tvm.IsFolder)
                    {
                    TemplateViewModel matchingTemplate = FindMatchingTemplateViewModel (tvm, templatePath);
                    if (null != matchingTemplate)
                        return matchingTemplate;
                    }
                else
                    {
                    if (string.Equals (tvm.TreeNode.FullPath ("\\"), templatePath))
                        return tvm;
                    }
                }
            return null;
            }
        #endregion Non-Public Methods

        /// <summary>
        /// Matches ActiveTemplate to the path held by ElementTemplateMgr. An empty or whitespace
        /// path selects the root entry with no tree node; otherwise roots are searched in order and
        /// the first matching leaf wins. If nothing matches, the tree-less root entry is used, or
        /// null if none was seen.
        /// </summary>
        private void SyncActiveTemplate ()
            {
            string templatePath = ElementTemplateMgr.ActiveElementTemplatePath;

            // Find the template view model that corresponds to the active template. If the active template is not part of any bundle then look through
            // the templates that do not have a path associated with them

            TemplateViewModel tempVMdl;
            TemplateViewModel untitledRootTemplateViewModel = null;
            // Set before any ActiveTemplate assignment and cleared on each return, so the setter
            // does not call SettingsActivator.SetActiveElementTemplate with the value just read.
            Synching = true;
            foreach (TemplateViewModel rootTVM in Templates)
                {
                // The first tree node better be the " " one that does not have any tree node with it.
                if (null == rootTVM.TreeNode)
                    {
                    if (string.IsNullOrWhiteSpace (templatePath))
                        {
                        ActiveTemplate  = rootTVM;
                        Synching        = false;
                        return;
                        }
                    else
                        untitledRootTemplateViewModel = rootTVM;
                    }

                // The None entry also reaches this call; it has no children, so the result is null
                // and the loop goes on.
                tempVMdl = FindMatchingTemplateViewModel (rootTVM, templatePath);
                if (null != tempVMdl)
                    {
                    ActiveTemplate  = tempVMdl;
                    Synching        = false;
                    return;
                    }
                }
            // Reached only when templatePath is non-empty and no leaf matched.
            ActiveTemplate      = untitledRootTemplateViewModel;
            Synching            = false;
            }

        public ElementTemplatePickerViewModel (String name) : base (name)
            {
            // Reading Templates inside this call builds the tree on first use, so the picker has a
            // tree and an active entry before any sync event arrives.
            SyncActiveTemplate ();

            UISyncInterestList syncList = new UISyncInterestList ();
            // Each interest is kept in a field so OnUserInterfaceSyncEvent can test whether the
            // incoming masks contain it.
            syncList.AddSyncInterest (m_ActiveElementTemplateChangedInterests = UMDialogManager.GetSyncInterest ("SymbologyChanged.ElementTemplate"));
            syncList.AddSyncInterest (m_AvailableElementTemplatesChangedInterests = UMDialogManager.GetSyncInterest ("CustomizationChanged.AvailableElementTemplatesChanged"));
            syncList.AddSyncInterest (m_ActiveModelChangedInterests = UMDialogManager.GetSyncInterest ("SystemEvent.ActiveModelChanged"));
            syncList.AddSyncInterest (m_FileOpenInterests = UMDialogManager.GetSyncInterest ("SystemEvent.FileOpen"));
            SyncInterestList = syncList;
            }

        public override void OnUserInterfaceSyncEvent (uint[] eventMasks)
            {
            // Events that arrive before the session is ready for UI processing are dropped, not
            // queued.
            if (!Session.Instance.IsReadyForUIProcessing)
                return;

            bool needToSyncActiveTemplate = false;
            bool needToResynchTemplateList = false;
            bool needToClearMRUList = false;

            // Sync the active element template as needed
            if (m_ActiveElementTemplateChangedInterests.IsSpecifiedInEventMasks (eventMasks))
                needToSyncActiveTemplate = true;

            if ((m_AvailableElementTemplatesChangedInterests.IsSpecifiedInEventMasks (eventMasks)) ||
                (m_ActiveModelChangedInterests.IsSpecifiedInEventMasks (eventMasks)))
                {
                // A rebuilt list holds new view model instances, so the active entry must be
                // matched again as well.
                needToResynchTemplateList = needToSyncActiveTemplate = true;
                }

            if (m_FileOpenInterests.IsSpecifiedInEventMasks(eventMasks))
                {
                needToClearMRUList = true;
                }


            // Rebuilding comes before SyncActiveTemplate so the search runs over the new tree; the
            // recent list keeps entries from the old tree unless a file open clears it.
            if (needToResynchTemplateList)
                Templates = CreateTemplatesCollection();

            if (needToClearMRUList) // Clear the MRU List.
                RecentTemplates.Clear();

            // Even though we may have reloaded our choices list, always make sure the active
            // template matches... IT may need to match a template that was updated or even new
            if (needToSyncActiveTemplate)
                SyncActiveTemplate ();
            }

        #region Properties

        /// <summary>
        /// Property Path returned from the helper class.
        /// This is mainly used for testing purpose for anyone to find out the path information.
        /// </summary>
        public string ActiveTemplatePath
            {
            get { return m_ActiveTemplatePath; }
            set
                {
                // Notifies on every set, even when the path is unchanged.
                m_ActiveTemplatePath = value;
                NotifyOfPropertyChange (() => ActiveTemplatePath);
                }
            }

        /// <summary>
        /// Templates tree view item source.
        /// </summary>
        public ObservableCollection<TemplateViewModel> Templates
            {
            get
                {
                // Built on first read; the setter replaces the whole tree and notifies.
                if (null == _templates)
                    _templates = CreateTemplatesCollection ();

                return _templates;
                }
            set
                {
                _templates  = value;
                NotifyOfPropertyChange (() => Templates);
                }
            }

        /// <summary>
        /// Recently used templates. Once an template is picked by the user it is added to recent item.
        /// </summary>
        public RecentObservableCollection<TemplateViewModel> RecentTemplates
            {
            // Created on first access, with 3 passed to the constructor.
            get { return _templatesRecent ?? (_templatesRecent = new RecentObservableCollection<TemplateViewModel> (3)); }
            }

        /// <summary>
        /// A filtered collection of templates that can be used when filter is applied.
        /// </summary>
        public ObservableCollection<TemplateViewModel> FilteredTemplates
            {
            // The setter raises no change notification; FilterText assigns a new collection here
            // each time the filter changes.
            get { return _templatesFiltered ?? (_templatesFiltered = new ObservableCollection<TemplateViewModel> ()); }
            set { _templatesFiltered = value; }
            }

        /// <summary>
        /// Selected item from the FilteredTemplates collection.
        /// </summary>
        public TemplateViewModel SelectedTemplate
            {
            get { return m_selectedTemplate; }
            set
                {
                m_selectedTemplate  = value;
                NotifyOfPropertyChange (() => SelectedTemplate);
                }
            }

        /// <summary>
        /// The currently active template.
        /// </summary>
        public TemplateViewModel ActiveTemplate
            {
            get { return _activeTemplate; }
            // Every set updates ActiveTemplatePath, and a set outside SyncActiveTemplate also
            // writes the path to the settings, even when the same entry is picked again.
            // Notification and the recent-list entry happen only when the entry actually changes.
            set
                {
                string    templatePath;

                // Null and the None entry both map to an empty path, which SyncActiveTemplate
                // turns back into the None entry.
                if (null == value || null == value.TreeNode)
                    templatePath = string.Empty;
                else
                    templatePath = value.TreeNode.FullPath ("\\");

                if (!Synching)
                    SettingsActivator.SetActiveElementTemplate(templatePath);

                ActiveTemplatePath = templatePath;

                if (_activeTemplate != value)
                    {
                    _activeTemplate = value;
                    NotifyOfPropertyChange(() => ActiveTemplate);
                    // This runs during sync too, so a template made active elsewhere also enters
                    // the recent list; AddTemplateToMRU skips entries without a tree node or tag.
                    AddTemplateToMRU(_activeTemplate);
                    }
                }
            }

        private string _filter = string.Empty;
        /// <summary>
        /// The text that the user has entered to filter the list of templates.
        /// </summary>
        public string FilterText
            {
            get { return _filter; }
            set
                {
                if (_filter != value)
                    {
                    _filter = value;

                    // Marking must come before copying, since CreateFilteredModels reads the
                    // IsRemovedByFilter flags this call sets on the full tree.
                    MarkModelsForFiltering_BFS (_filter);
                    FilteredTemplates = CreateFilteredModels(Templates);

                    NotifyOfPropertyChange(() => FilterText);
                    }
                }
            }

        #endregion Properties


        #region Non-Public Methods
        /// <summary>
        /// Passes a null DgnFile to the manager and puts a None entry first, so index 0 is the
        /// entry SyncActiveTemplate uses for an empty path; each root node then follows with its
        /// whole subtree.
        /// </summary>
        private ObservableCollection<TemplateViewModel> CreateTemplatesCollection()
            {
            SimpleDataTreeNodeCollection templateList = ElementTemplateMgr.GenerateTreeOfAvailableTemplates((DgnFile)null);

            ObservableCollection<TemplateViewModel> templateViewModelCollection = new ObservableCollection<TemplateViewModel>();
            TemplateViewModel noneTemplate = new TemplateViewModel(Bentley.RibbonView.Properties.Resources.LABEL_None);
            templateViewModelCollection.Add(noneTemplate);

            foreach (SimpleDataTreeNode rootNode in templateList)
                templateViewModelCollection.Add(CreateTemplateViewModel(rootNode));

            return templateViewModelCollection;
            }

        /// <summary>
        /// Builds bottom-up: each child subtree is built first and then added to this node's Items,
        /// whose handler sets its Parent and levels.
        /// </summary>
        private TemplateViewModel CreateTemplateViewModel(SimpleDataTreeNode node)
            {
            TemplateViewModel templateViewModel = new TemplateViewModel(node);

            foreach (SimpleDataTreeNode childNode in node.Nodes)
                templateViewModel.Items.Add(CreateTemplateViewModel(childNode));

            return templateViewModel;
            }

        /// <summary>
        /// Entries without a tree node, such as None, or without a tag are not recorded.
        /// </summary>
        private void AddTemplateToMRU (TemplateViewModel node)
            {
            if (null == node)
                return;

            if (null == node.TreeNode)
                return;

            if (null == node.TreeNode.Tag)
                return;

            RecentTemplates.Add(node);
            }

        /// <summary>
        /// Makes new TemplateViewModel objects carrying only Name and TreeNode for each entry not
        /// removed, recursing into children. The copies are separate from the Templates tree, so
        /// their expand and select flags start at false. A kept folder whose children were all
        /// removed gets an empty Items.
        /// </summary>
        private ObservableCollection<TemplateViewModel> CreateFilteredModels(ObservableCollection<TemplateViewModel> rootCollection)
            {
            ObservableCollection<TemplateViewModel> newCollection = new ObservableCollection<TemplateViewModel>();

            foreach (TemplateViewModel vmdl in rootCollection)
                {
                if (!vmdl.IsRemovedByFilter)
                    {
                    TemplateViewModel copy = new TemplateViewModel (vmdl.Name);
                    copy.TreeNode = vmdl.TreeNode;
                    newCollection.Add (copy);
                    if (vmdl.Items.Count > 0)
                        copy.Items = CreateFilteredModels (vmdl.Items);
                    }
                }
            return newCollection;
            }

        /// <summary>
        /// Breadth-first walk over the whole tree, including children of entries that do not match;
        /// matching is a case-insensitive substring test through ToUpper. Parents are dequeued
        /// before their children, so a parent first marked removed is cleared again when a
        /// descendant matches. Example: with filter "wall", folder "Structural" is marked removed,
        /// then its child "Wall Exterior" matches and clears it, so both survive. An empty filter
        /// matches every name.
        /// </summary>
        private void MarkModelsForFiltering_BFS (string filterText)
            {
            Queue<TemplateViewModel> toTraverse = new Queue<TemplateViewModel>();
            foreach (TemplateViewModel vmdl in Templates)
                toTraverse.Enqueue(vmdl);

            while (toTraverse.Count > 0)
                {
                TemplateViewModel currentNode = toTraverse.Dequeue ();
                // Reset first so flags from a previous filter do not carry over.
                currentNode.IsRemovedByFilter = false;
                if (currentNode.Name.ToUpper ().Contains (filterText.ToUpper ()))
                    {
                    currentNode.IsRemovedByFilter = false;
                    SetParentFilterStatus (currentNode);
                    }
                else
                    {
                    currentNode.IsRemovedByFilter = true;
                    }

                if (currentNode.Items.Count > 0)
                    foreach (TemplateViewModel child in currentNode.Items)
                        toTraverse.Enqueue (child);
                }
            }

        /// <summary>
        /// Clears the removed flag on every ancestor up to the root, following the Parent links set
        /// when the tree was built.
        /// </summary>
        private void SetParentFilterStatus(TemplateViewModel item)
            {
            TemplateViewModel node = item;
            while (null != node.Parent)
                {
                node.Parent.IsRemovedByFilter = false;
                node = node.Parent;
                }
            }
        #endregion


        #region Commands

        /// <summary>
        /// Created on first access and reused; wraps the named command "Mstn.Standards.Templates".
        /// </summary>
        public MstnRelayCommand ElementTemplatesManage
        {
            get
            {
                if (_ElementTemplatesManage == null)
                    _ElementTemplatesManage = new MstnRelayCommand(new NamedMstnCommand("Mstn.Standards.Templates"));
                return _ElementTemplatesManage;
            }
        }
        #endregion

        #region Deserialization


        /// <summary>
        /// Returns null for a null definition; otherwise constructs the view model, which already
        /// syncs the active template, and then copies the definition's properties onto it.
        /// </summary>
        internal static ElementTemplatePickerViewModel CreateFromDefinition(RibbonDropDownButtonDefinition buttonDef)
        {
            if (buttonDef == null)
                return null;

            ElementTemplatePickerViewModel viewmodel = new ElementTemplatePickerViewModel(buttonDef.Name);

            RibbonViewModelHelper.CopyPropertiesFromDefinition(viewmodel, buttonDef);

            return viewmodel;
        }

        #endregion
    }

    }
