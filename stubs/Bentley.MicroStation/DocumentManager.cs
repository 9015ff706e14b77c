// Stands in for the CAD host's document manager (Bentley.Internal.MicroStation: MSDocumentManager, document and folder
// monikers, moniker lists, documents) as design links (111) call it. A moniker here is the full path of its file or
// folder: the moniker string is that path, and no repository (document management) is behind it.
using System;
using System.Collections.Generic;
using System.IO;

namespace Bentley.Internal.MicroStation
    {
    /// <summary>A moniker: the path of a file or folder.</summary>
    public abstract class MSBaseMoniker : IDisposable
        {
        protected readonly string m_path;
        protected MSBaseMoniker (string path) { m_path = Path.GetFullPath (path); }
        public string GetMonikerString () { return m_path; }
        public string GetDisplayName () { return m_path; }
        public string GetShortDisplayName () { return Path.GetFileName (m_path); }
        public string GetLocationDisplayName () { return Path.GetDirectoryName (m_path); }
        public string GetPortableName () { return m_path; }
        public void Dispose () { }
        }

    public class MSDocumentMoniker : MSBaseMoniker
        {
        public MSDocumentMoniker (string path) : base (path) { }
        public string GetFileName () { return m_path; }
        /// <summary>Whether the document is held inside another file: never, here.</summary>
        public bool IsEmbedded () { return false; }
        }

    public class MSFolderMoniker : MSBaseMoniker
        {
        public MSFolderMoniker (string path) : base (path) { }
        public string GetFolderName () { return m_path; }
        }

    public partial class MSBaseMonikerList : IDisposable
        {
        readonly List<MSBaseMoniker> m_entries = new List<MSBaseMoniker> ();
        public int GetCount () { return m_entries.Count; }
        public MSBaseMoniker GetEntry (int index) { return m_entries[index]; }
        public void Add (MSBaseMoniker entry) { m_entries.Add (entry); }
        public void Dispose () { }
        }

    /// <summary>An open document: the file of a moniker.</summary>
    public partial class MSDocument : IDisposable
        {
        public MSDocument (MSDocumentMoniker moniker) { Moniker = moniker; }
        public MSDocumentMoniker Moniker { get; private set; }
        /// <summary>Makes the document's file available locally: a file of a path is local already.</summary>
        public int FetchByOptions (MSDocumentFetchOptions options) { return System.IO.File.Exists (GetFileName ()) ? 0 : 32768; }
        public string GetFileName () { return Moniker.GetFileName (); }
        public void Dispose () { }
        }

    /// <summary>A folder: its entries, filtered by a file pattern.</summary>
    public partial class MSFolder : IDisposable
        {
        readonly string m_path;
        public MSFolder (string path) { m_path = path; }
        public MSBaseMonikerList GetContents (string filter)
            {
            MSBaseMonikerList list = new MSBaseMonikerList ();
            foreach (string d in Directory.GetDirectories (m_path))
                list.Add (new MSFolderMoniker (d));
            foreach (string f in Directory.GetFiles (m_path, string.IsNullOrEmpty (filter) ? "*" : filter))
                list.Add (new MSDocumentMoniker (f));
            return list;
            }
        public void Dispose () { }
        }

    public partial class MSDocumentManager
        {
        static readonly MSDocumentManager s_instance = new MSDocumentManager ();
        public static MSDocumentManager GetInstance () { return s_instance; }

        /// <summary>The path of a file name: as it is when rooted, else under the relative path's folder (or the current one).</summary>
        static string Resolve (string name, string relativePath)
            {
            if (string.IsNullOrEmpty (name))
                return null;
            if (Path.IsPathRooted (name) || string.IsNullOrEmpty (relativePath))
                return Path.GetFullPath (name);
            string baseDir = Directory.Exists (relativePath) ? relativePath : Path.GetDirectoryName (Path.GetFullPath (relativePath));
            return Path.GetFullPath (Path.Combine (baseDir, name));
            }

        public MSDocumentMoniker MonikerFromFileName (string fileName, string relativePath, string searchPathConfigVar)
            {
            string path = Resolve (fileName, relativePath);
            return null == path ? null : new MSDocumentMoniker (path);
            }

        public MSFolderMoniker MonikerFromFolderName (string folderName, string relativePath, string searchPathConfigVar)
            {
            string path = Resolve (folderName, relativePath);
            return null == path ? null : new MSFolderMoniker (path);
            }

        public MSDocumentMoniker MonikerFromRawData (string fileName, string fullPath, string relativePath, string providerId, bool searchOnly)
            {
            return MonikerFromFileName (string.IsNullOrEmpty (fullPath) ? fileName : fullPath, relativePath, null);
            }

        public MSDocumentMoniker CreateDocumentMoniker (string monikerString, string relativePath, string searchPathConfigVar, bool searchOnly)
            {
            return MonikerFromFileName (monikerString, relativePath, searchPathConfigVar);
            }

        public MSFolderMoniker CreateFolderMoniker (string monikerString, string relativePath, string searchPathConfigVar, bool searchOnly)
            {
            return MonikerFromFolderName (monikerString, relativePath, searchPathConfigVar);
            }

        /// <summary>The moniker string rebased: a path under the source folder moves under the destination folder.</summary>
        public string MonikerToNewBasePath (string monikerString, string sourcePath, string destPath)
            {
            if (string.IsNullOrEmpty (monikerString) || string.IsNullOrEmpty (sourcePath) || null == destPath
                || !monikerString.StartsWith (sourcePath, StringComparison.OrdinalIgnoreCase))
                return monikerString;
            return destPath + monikerString.Substring (sourcePath.Length);
            }

        public string FolderMonikerToNewBasePath (string monikerString, string sourcePath, string destPath)
            {
            return MonikerToNewBasePath (monikerString, sourcePath, destPath);
            }

        public MSBaseMonikerList CreateMSBaseMonikerList () { return new MSBaseMonikerList (); }

        public MSFolder FolderFromMoniker (MSFolderMoniker moniker)
            {
            return null != moniker && Directory.Exists (moniker.GetFolderName ()) ? new MSFolder (moniker.GetFolderName ()) : null;
            }

        /// <summary>The document of a moniker whose file exists, else null.</summary>
        public MSDocument DocumentFromMoniker (MSDocumentMoniker moniker, int fileType, Bentley.Ustn.MSDocumentOpenMode openMode)
            {
            return null != moniker && File.Exists (moniker.GetFileName ()) ? new MSDocument (moniker) : null;
            }
        }
    }

namespace Bentley.Internal.MicroStation
    {
    /// <summary>How a document is fetched from its repository.</summary>
    [System.Flags]
    public enum MSDocumentFetchOptions { Default = 0, msDocumentFetchOptions_PartialCheckout = 1 }

    /// <summary>A design file loaded for reading (not as the active file).</summary>
    public partial class DgnFileObject
        {
        readonly Bentley.DgnPlatform.Store.DesignFileData m_file;
        DgnFileObject (Bentley.DgnPlatform.Store.DesignFileData file) { m_file = file; }
        public Bentley.DgnPlatform.Store.DesignFileData File { get { return m_file; } }

        /// <summary>The file of that path, or null when it can't be read.</summary>
        public static DgnFileObject LoadFile (string path, int openMode, bool fillCaches)
            {
            try
                {
                return new DgnFileObject (Bentley.DgnPlatform.Store.DesignFileData.Open (path));
                }
            catch (System.IO.IOException)
                {
                return null;
                }
            }

        /// <summary>Files stay open while the stand-in host runs.</summary>
        public void ReleaseFile () { }
        }
    }

namespace Bentley.MicroStation
    {
    /// <summary>The host's MDL functions as design links call them through the wrapper.</summary>
    public static unsafe class MicroStationDLLWrapper
        {
        /// <summary>Runs the key-in text in the host.</summary>
        public static void mdlInput_sendSynchronizedKeyinExtended (sbyte* keyin, int literal, int position, int flags, int taskId, int source, int reserved)
            {
            Session.Instance.Keyin (new string (keyin));
            }

        /// <summary>The stand-in host runs no MDL timers: cancelling one does nothing.</summary>
        public static int mdlSystem_cancelTimer (int timerHandle) { return 0; }
        }
    }

namespace Bentley.MicroStation.WinForms
    {
    public partial class Icon
        {
        /// <summary>An icon of that name at the host's default size.</summary>
        public Icon (string name, IconStyle style) : this (name, default (IconType), style, default (ColorIndex), ref s_defaultSize) { }
        static System.Drawing.Size s_defaultSize = new System.Drawing.Size (16, 16);

        /// <summary>The icon as a bitmap (blank: the stand-in host has no icon resources).</summary>
        public System.Drawing.Bitmap GetBitmap () { return new System.Drawing.Bitmap (m_size.Width, m_size.Height); }
        }
    }

namespace Bentley.Internal.MicroStation
    {
    /// <summary>A model loaded for a caller, which releases it when done.</summary>
    public class ModelHandle
        {
        public ModelHandle (ModelReference model) { Model = model; }
        public ModelReference Model { get; private set; }
        /// <summary>Models stay loaded while the stand-in host runs.</summary>
        public void ReleaseModel () { }
        }

    public partial class ModelReference
        {
        /// <summary>The handle the model was loaded through.</summary>
        public ModelHandle ModelHandle { get { return new ModelHandle (this); } }
        }
    }
