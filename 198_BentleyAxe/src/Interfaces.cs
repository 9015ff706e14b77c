using System;
using System.Collections;
using System.Windows.Forms;
using System.Xml;

namespace Bentley.Axe
{
    // The editor framework's contracts, not shipped with the part: written from their implementations in this part
    // (DefaultEditorImpl, the navigators, viewers, renderers, commands and undo managers) and from their callers.
    // What the configuration loads (navigators, viewers, renderers, changers, commands) is an IExtension.

    public delegate void BeforeSelectHandler(IEditor sender, ref ISelection newSelection, ref bool cancel);
    public delegate void AfterSelectHandler(IEditor sender, ISelection newSelection);
    public delegate void BeforeAddHandler(IEditor sender, ref XmlDocument document, ref bool cancel);
    public delegate void AfterAddHandler(IEditor sender, XmlDocument document);
    public delegate void BeforeRemoveHandler(IEditor sender, ref XmlDocument document, ref bool cancel);
    public delegate void AfterRemoveHandler(IEditor sender, XmlDocument document);
    public delegate void SelectionRenderedHandler(IEditor sender);
    public delegate void ExtensionsHaveLoadedEventHandler(IEditor sender);
    public delegate void LoadExternalStringEventHandler(IEditor sender, LoadExternalStringEventArgs e);
    public delegate void DocumentStateChanged(IUndoManager undoManager, XmlDocument document, bool modified);

    public enum MessagePriority { Normal, Information, Warning, Error, Debug }

    /// <summary>The editor: its documents, selection, navigators and views, menus, extensions and strings (DefaultEditorImpl).</summary>
    public interface IEditor
    {
        event BeforeSelectHandler BeforeSelect;
        event AfterSelectHandler AfterSelect;
        event AfterAddHandler AfterAdd;
        event BeforeRemoveHandler BeforeRemove;
        event AfterRemoveHandler AfterRemove;
        event SelectionRenderedHandler SelectionRendered;
        bool CommandLineOnly { get; set; }
        XmlDocument Configuration { get; }
        string DocumentName { get; set; }
        XmlDocument DocumentWithFocus { get; }
        Form Form { get; }
        XmlNamespaceManager NamespaceManager { get; }
        INavigationHistory NavigationHistory { get; }
        ContextMenu NavigatorContextMenu { get; set; }
        ImageList NavigatorImageList { get; set; }
        MainMenu NavigatorMainMenu { get; set; }
        INavigator NavigatorWithFocus { get; set; }
        IList Navigators { get; }
        System.Text.Encoding OutputEncoding { get; set; }
        XmlResolver Resolver { get; }
        ISelection Selection { get; set; }
        XmlDocument Settings { get; }
        StatusBar StatusBar { get; set; }
        IUndoManager UndoManager { get; set; }
        ContextMenu ViewContextMenu { get; set; }
        MainMenu ViewMainMenu { get; set; }
        void Add(XmlDocument xmlDocument);
        void Add(XmlDocument xmlDocument, string fileName);
        void Remove(XmlDocument xmlDocument);
        MenuItem AddMenuImage(MenuItem item, string image);
        MenuItem CreateMenuItem(string text, Menu parent);
        bool ApplyChangers(ISelection node);
        bool ApplyRenderers(ISelection node);
        void ExpandStrings(XmlNode node);
        string GetConfigurationFilePath(XmlElement configurationElement);
        string GetExpandedString(string input);
        string GetExternalString(string input);
        object GetFile(string fName);
        object GetFile(string fName, XmlElement configElement);
        object GetFile(string fName, XmlElement configElement, string namespacePrefix);
        string GetFullRenderedPath(ISelection selection);
        System.Drawing.Image GetImage(string name);
        INodeCommand GetNodeCommandByName(string commandName);
        bool IsNodeReadOnly(XmlNode node);
        void LoadAndInitExtension(IExtension extension, XmlElement configData);
        void UnloadExtension(IExtension extension);
        void ReportException(Exception e);
        void SetSelection(ISelection selection, NavigationHistoryEntry historyEntry);
        void ViewSelectionChanged();
    }
    /// <summary>A selected item of a navigator or view (tree node, list item, XML node) and the XML node it shows.</summary>
    public interface ISelection
    {
        System.Drawing.Color BackColor { get; set; }
        System.Drawing.Color ForeColor { get; set; }
        int ImageIndex { get; set; }
        object Tag { get; set; }
        string Text { get; set; }
        IList ViewSelection { get; set; }
        XmlNode XmlNode { get; }
    }
    public interface INodeCommand : IExtension { Control Invoke(ISelection node); }
    public interface IExtension { void Init(IEditor editor, XmlElement configurationData); }
    public interface IMenuItemInitializer { bool MenuItemInit(IEditor editor, ref MenuItem item); }
    public interface IToolBarButtonInitializer { bool ToolBarButtonInit(IEditor editor, ref ToolBarButton item); }
    public interface ICommandLineCommand { bool CommandLineInvoke(string arg); }
    /// <summary>A command run when the editor starts; true when it failed.</summary>
    public interface IStartupCommand : IExtension { bool StartupInvoke(); }
    public interface INavigator : IExtension
    {
        Control NavigatorControl { get; }
        void Activated();
        void SelectXmlNode(XmlNode node);
    }
    public interface INavigationHistory
    {
        void Back();
        void Forward();
        void Back(int count);
        void Forward(int count);
        bool CanMoveBack { get; }
        bool CanMoveForward { get; }
        IList BackEntries { get; }
        IList ForwardEntries { get; }
    }
    /// <summary>Undo and redo of the changes made to the managed documents, in named groups.</summary>
    public interface IUndoManager
    {
        event DocumentStateChanged StateChanged;
        event EventHandler Undone;
        event EventHandler Redone;
        void DocumentSaved(XmlDocument doc, string fileName);
        string NextRedoGroup { get; }
        string NextUndoGroup { get; }
        bool Redoing { get; }
        bool Undoing { get; }
        bool Suspended { get; }
        void Add(XmlDocument document);
        void Remove(XmlDocument document);
        bool Managed(XmlDocument document);
        bool IsModified(XmlDocument document);
        void EnableUndo(XmlDocument document);
        void DisableUndo(XmlDocument document);
        void StartGroup(string groupName);
        void EndGroup();
        void Undo();
        void Redo();
        string[] UndoGroups(int max);
        string[] RedoGroups(int max);
        void Suspend();
        void Resume();
    }
    public interface INodeRenderer : IExtension { bool Update(ISelection selection); }
    public interface INodeChanger : IExtension { bool Change(ISelection node); }
    public interface INodeViewer : IExtension { Control View(ISelection navNode); }
    public interface IReadOnlyNode : IExtension { bool IsReadOnly(XmlNode node); }
    public interface IBindable { void Bind(XmlNode xmlNode); }
    public interface ISingleValue { string SingleValue { get; set; } }
    public interface IComplexValue { void Reset(); void Apply(); }
    public interface IChanged { event EventHandler Changed; }
    public interface ISetReadOnly { void SetReadOnly(bool readOnly); }
    public interface IMessageCenter { void ShowMessage(string message, MessagePriority priority); }
}

namespace Bentley.Axe
{
    /// <summary>The child list's list view: a column click sorts by that column (again: the other way round).</summary>
    public class SortableListView : ListView
    {
        private int m_sortColumn = -1;
        private SortOrder m_order = SortOrder.None;

        public SortableListView()
        {
            View = View.Details;
            ColumnClick += (s, e) =>
            {
                m_order = e.Column == m_sortColumn && m_order == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
                m_sortColumn = e.Column;
                ListViewItemSorter = new ListViewItemComparer(e.Column, m_order);
            };
        }

        /// <summary>Back to the items' own order.</summary>
        public void RemoveSorting()
        {
            ListViewItemSorter = null;
            m_sortColumn = -1;
            m_order = SortOrder.None;
        }

        /// <summary>Each column as wide as its widest text (in the list's own font).</summary>
        public void ResizeColumns(System.Drawing.Font font) => AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
    }
}
