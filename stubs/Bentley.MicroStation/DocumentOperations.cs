// Stands in for the CAD host's add-in API members that the markup manager add-in (166) names: the reload event.
namespace Bentley.MicroStation
    {
    public abstract partial class AddIn
        {
        public partial class ReloadEventArgs : System.EventArgs { }
        }
    }


namespace Bentley.MicroStation.WinForms.Utils
    {
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Sorts a list view by the column clicked (clicking it again reverses the order), with the comparer type given for
    /// each column: a type constructed with (int column, bool ascending).
    /// </summary>
    public partial class ListViewSortManager
        {
        readonly ListView m_listView;
        readonly Type[] m_comparers;

        public ListViewSortManager (ListView listView, Type[] comparers, int column, SortOrder order)
            {
            m_listView = listView;
            m_comparers = comparers;
            listView.ColumnClick += (sender, e) => Sort (e.Column, e.Column == Column && SortOrder.Ascending == SortOrder ? SortOrder.Descending : SortOrder.Ascending);
            Sort (column, order);
            }

        public int Column { get; private set; }
        public SortOrder SortOrder { get; private set; }

        public void Sort (int column, SortOrder order)
            {
            Column = column;
            SortOrder = order;
            if (column < 0 || column >= m_comparers.Length || SortOrder.None == order)
                return;
            m_listView.ListViewItemSorter = (System.Collections.IComparer)Activator.CreateInstance (m_comparers[column], column, SortOrder.Ascending == order);
            }
        }
    }

namespace Bentley.MicroStation
    {
    public abstract partial class AddIn
        {
        public delegate void ReloadEventHandler (AddIn sender, ReloadEventArgs eventArgs);

        /// <summary>Raised when the add-in is reloaded: the stand-in host reloads none.</summary>
        public event ReloadEventHandler ReloadEvent;
        }

    /// <summary>The status of the host's document-management calls.</summary>
    public enum PWStatus { OK = 0 }
    }

namespace Bentley.MicroStation.WinForms
    {
    public partial class Adapter
        {
        /// <summary>Whether the host reopens the form in the next session (with AutoOpenKeyin): the stand-in host keeps no sessions.</summary>
        public bool AutoOpen { get; set; }
        public string AutoOpenKeyin { get; set; }
        }
    }

namespace Bentley.Internal.MicroStation.Interop
    {
    /// <summary>The host's application object as the markup manager (166) uses it: the active model and file of the session.</summary>
    public static class ComApp
        {
        public sealed class ModelReference { public string Name { get; internal set; } }

        public sealed class DesignFile
            {
            /// <summary>Writes the active design file.</summary>
            public void Save () { Bentley.MicroStation.Session.Instance.ActiveDesignFile.Save (); }
            }

        public static ModelReference ActiveModelReference
            {
            get { var m = Bentley.MicroStation.Session.Instance.ActiveModel; return null == m ? null : new ModelReference { Name = m.Name }; }
            }

        public static DesignFile ActiveDesignFile { get { return null == Bentley.MicroStation.Session.Instance.ActiveDesignFile ? null : new DesignFile (); } }

        /// <summary>Saves the user's settings: the stand-in host keeps none.</summary>
        public static void SaveSettings () { }
        }

    public static partial class MdlConfigVar
        {
        /// <summary>Expands the configuration variables ($(NAME)) in a text.</summary>
        public static string ExpandConfigVar (string text)
            {
            return null == text ? null : System.Text.RegularExpressions.Regex.Replace (text, @"\$\(([^)]+)\)", m => GetExpandedConfigVar (m.Groups[1].Value));
            }
        }
    }

namespace Bentley.Internal.MicroStation
    {
    using System;
    using System.IO;
    using System.Linq;

    // What the markup manager (166) calls of the host's document manager. No document management system (repository)
    // is behind the stand-in's documents: none is a repository document, and fetching one is a no-op.
    public enum MSDocumentAccess { msDocumentAccess_None = 0, msDocumentAccess_Read = 1, msDocumentAccess_Write = 2 }
    public enum MSDocumentFetchMode { msDocumentFetchMode_Checkout = 0, msDocumentFetchMode_Reserve = 1, ForceWithWorkspaceCheck = 2 }
    [Flags] public enum MSDocumentPutOptions { MSDOCUMENT_PUT_OPTIONS_UNLOCK = 1 }
    [Flags] public enum MSDocumentDeleteOptions { None = 0 }
    [Flags] public enum MSDocumentOpenAttributes { MSDOCUMENT_ATTRIBUTE_ADD_TO_BACKUP_FILE_LIST = 1, MSDOCUMENT_ATTRIBUTE_CREATE_AS_VERSION = 2 }

    public partial class MSBaseMonikerList
        {
        public MSBaseMoniker this[int index] { get { return GetEntry (index); } }
        }

    public sealed class MSDocumentMonikerList : MSBaseMonikerList
        {
        public new MSDocumentMoniker GetEntry (int index) { return (MSDocumentMoniker)base.GetEntry (index); }
        }

    public sealed class MSFolderMonikerList : MSBaseMonikerList
        {
        public new MSFolderMoniker GetEntry (int index) { return (MSFolderMoniker)base.GetEntry (index); }
        }

    public partial class MSDocument
        {
        public bool IsDMSDocument () { return false; }
        public int Fetch (MSDocumentFetchMode mode) { return FetchByOptions (MSDocumentFetchOptions.Default); }
        public MSDocumentAccess GetCurrentUserAccess () { return File.Exists (GetFileName ()) && !new FileInfo (GetFileName ()).IsReadOnly ? MSDocumentAccess.msDocumentAccess_Write : MSDocumentAccess.msDocumentAccess_Read; }
        public MSDocumentAccess GetAvailableAccess () { return GetCurrentUserAccess (); }
        public MSDocumentMoniker GetMoniker () { return Moniker; }
        public string Filename { get { return GetFileName (); } }
        /// <summary>Puts the document back to its repository: a local file is where it belongs.</summary>
        public int PutByOptions (MSDocumentPutOptions options) { return 0; }
        public int Delete (MSDocumentDeleteOptions options)
            {
            if (!File.Exists (GetFileName ()))
                return 32768;
            File.Delete (GetFileName ());
            return 0;
            }
        }

    public partial class MSFolder
        {
        public string Path { get { return m_path; } }
        public bool IsDMSDocument () { return false; }

        public MSDocumentMonikerList GetDocuments (string filter)
            {
            MSDocumentMonikerList list = new MSDocumentMonikerList ();
            foreach (string f in Directory.GetFiles (m_path, string.IsNullOrEmpty (filter) ? "*" : filter))
                list.Add (new MSDocumentMoniker (f));
            return list;
            }

        public MSFolderMonikerList GetSubFolders (string filter)
            {
            MSFolderMonikerList list = new MSFolderMonikerList ();
            foreach (string d in Directory.GetDirectories (m_path, string.IsNullOrEmpty (filter) ? "*" : filter))
                list.Add (new MSFolderMoniker (d));
            return list;
            }
        }

    public partial class MSDocumentManager
        {
        /// <summary>A new (empty) document of that path in the folder (or as given), made at once.</summary>
        public MSDocument CreateNewDocument (string fileName, MSFolder folder, string seedFile, MSDocumentOpenAttributes attributes, string replaceText, MSDocumentCreateOptions options)
            {
            string path = null == folder ? Path.GetFullPath (fileName) : Path.Combine (folder.Path, Path.GetFileName (fileName));
            File.WriteAllBytes (path, new byte[0]);
            return new MSDocument (new MSDocumentMoniker (path));
            }

        public MSDocument CreateNewDocument (string fileName, string seedFile, MSDocumentOpenAttributes attributes, string replaceText, MSDocumentCreateOptions options)
            {
            return CreateNewDocument (fileName, null, seedFile, attributes, replaceText, options);
            }

        /// <summary>Asks for a folder; null when cancelled.</summary>
        public MSFolderMoniker OpenFolderDialog (MSDocumentOpenDialogParams parameters, FileListAttr attributes, string initialFolder, Bentley.Ustn.MSDocumentOpenMode mode)
            {
            using (System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog { SelectedPath = initialFolder ?? string.Empty })
                return System.Windows.Forms.DialogResult.OK == dialog.ShowDialog () ? new MSFolderMoniker (dialog.SelectedPath) : null;
            }

        /// <summary>The session id of the document management system: none is connected.</summary>
        public string GetDmsSessionIdString () { return string.Empty; }
        }

    public partial class Session
        {
        /// <summary>Runs a key-in in the host.</summary>
        public bool Keyin (string keyin) { return Bentley.MicroStation.Session.Instance.Keyin (keyin); }
        }

    public partial class DgnFileObject
        {
        /// <summary>The active (master) design file of the session, or null.</summary>
        public static DgnFileObject GetMasterFile ()
            {
            var file = Bentley.MicroStation.Session.Instance.ActiveDesignFile;
            return null == file ? null : new DgnFileObject (file);
            }

        public string Filename { get { return m_file.Path; } }

        public ModelIterator CreateModelIterator () { return new ModelIterator (m_file); }
        }

    /// <summary>Walks the models of a design file.</summary>
    public sealed class ModelIterator : IDisposable
        {
        public void Dispose () { }
        readonly Bentley.DgnPlatform.Store.DesignFileData m_file;
        int m_index;
        internal ModelIterator (Bentley.DgnPlatform.Store.DesignFileData file) { m_file = file; }
        public ModelItem GetNext () { return m_index < m_file.Models.Count ? new ModelItem (m_file.Models[m_index++].Name) : null; }
        }

    public sealed class ModelItem
        {
        internal ModelItem (string name) { ModelName = name; }
        public string ModelName { get; private set; }
        }
    }
