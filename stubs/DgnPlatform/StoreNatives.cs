// Stands in for the CAD platform's native core: the native design-file, model and element objects that
// Bentley.DgnPlatformNET (088) holds pointers to, and the native functions over them. Each native block is tied to
// its object in Bentley.DgnPlatform.Store (through a GCHandle), so every call does its work on the in-memory
// design file. The functions named like 088's DllImport("DgnPlatformNET") entry points (DgnFile_*) are the host
// side of those entry points.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Bentley.DgnPlatform;
using Bentley.DgnPlatform.Store;

namespace Bentley.DgnPlatform
    {
    public unsafe partial struct DgnFile { internal IntPtr m_store; internal int m_refCount; internal bool m_dirty, m_abandon, m_shareable, m_transactable; internal double m_lastSave; internal IntPtr m_path, m_managed, m_appData; internal int m_openMode; internal bool m_isNew; }
    public unsafe partial struct DgnModel { internal IntPtr m_store; internal int m_refCount; internal IntPtr m_managed; }
    /// <summary>A document: the name of a design file, and whether it is still to be created.</summary>
    public unsafe partial struct DgnDocument { internal IntPtr m_path; internal bool m_isNew; }
    public unsafe partial struct PersistentElementRef { internal IntPtr m_store; }
    /// <summary>A handle on an element of a model.</summary>
    public unsafe partial struct ElementHandle { internal PersistentElementRef* m_ref; }

    /// <summary>One native block per Store object: a design file, a model or an element.</summary>
    public static unsafe partial class NativeStore
        {
        static readonly Dictionary<object, IntPtr> s_blocks = new Dictionary<object, IntPtr> ();
        static readonly Dictionary<object, IntPtr> s_strings = new Dictionary<object, IntPtr> ();

        static T* Block<T> (object target) where T : unmanaged
            {
            if (null == target)
                return null;
            IntPtr p;
            lock (s_blocks)
                {
                if (!s_blocks.TryGetValue (target, out p))
                    {
                    int size = sizeof (T);
                    p = Marshal.AllocHGlobal (size);
                    for (int i = 0; i < size; i++)
                        ((byte*)p)[i] = 0;
                    *(IntPtr*)p = GCHandle.ToIntPtr (GCHandle.Alloc (target));
                    s_blocks[target] = p;
                    }
                }
            return (T*)p;
            }

        static object Target (IntPtr handle) { return IntPtr.Zero == handle ? null : GCHandle.FromIntPtr (handle).Target; }

        public static DgnFile* FileP (DesignFileData file) { return Block<DgnFile> (file); }

        /// <summary>Ties a file block made before its file was loaded to the loaded file.</summary>
        public static void Bind (DgnFile* p, DesignFileData file)
            {
            lock (s_blocks)
                {
                p->m_store = GCHandle.ToIntPtr (GCHandle.Alloc (file));
                s_blocks[file] = (IntPtr)p;
                }
            }
        public static DgnModel* ModelP (ModelData model) { return Block<DgnModel> (model); }
        public static PersistentElementRef* ElementP (ElementData element) { return Block<PersistentElementRef> (element); }
        public static DesignFileData File (DgnFile* p) { return null == p ? null : (DesignFileData)Target (p->m_store); }
        public static ModelData Model (DgnModel* p) { return null == p ? null : (ModelData)Target (p->m_store); }
        public static ElementData Element (PersistentElementRef* p) { return null == p ? null : (ElementData)Target (p->m_store); }

        /// <summary>A wide string that stays valid until the next string handed out for the same object and slot.</summary>
        public static char* String (object owner, string slot, string value)
            {
            if (null == value)
                return null;
            object key = Tuple.Create (owner, slot);
            lock (s_strings)
                {
                IntPtr old;
                if (s_strings.TryGetValue (key, out old))
                    Marshal.FreeHGlobal (old);
                IntPtr p = Marshal.StringToHGlobalUni (value);
                s_strings[key] = p;
                return (char*)p;
                }
            }

        /// <summary>Forgets the blocks of a closed file, its models and its elements.</summary>
        public static void Forget (DesignFileData file)
            {
            lock (s_blocks)
                {
                List<object> gone = new List<object> { file };
                foreach (ModelData m in file.Models)
                    {
                    gone.Add (m);
                    gone.AddRange (m.Elements);
                    }
                foreach (object o in gone)
                    {
                    IntPtr p;
                    if (!s_blocks.TryGetValue (o, out p))
                        continue;
                    GCHandle.FromIntPtr (*(IntPtr*)p).Free ();
                    Marshal.FreeHGlobal (p);
                    s_blocks.Remove (o);
                    }
                }
            }
        }
    }

public unsafe partial class DgnPlatformNativeModule
    {
    // Status values of the native core (DgnFileStatus / DgnModelStatus).
    public const int SUCCESS = 0, ERROR = 0x8000;
    public const int DGNFILE_STATUS_AlreadyOpen = 0x13005, DGNFILE_STATUS_FileAlreadyExists = 0x13006, DGNFILE_STATUS_BadFileName = 0x13007,
                     DGNFILE_STATUS_UnrecognizedFormat = 0x13008, DGNFILE_STATUS_FileNotFound = 0x13011, DGNFILE_ERROR_ReadOnly = 0x13004;
    public const int DGNMODEL_STATUS_ElementNotFound = 0x11005, DGNMODEL_STATUS_BadModelPtr = 0x11006, DGNMODEL_STATUS_NotFound = 0x11010,
                     DGNMODEL_STATUS_DuplicateModelName = 0x1101a;

    static string Str (char* s) { return null == s ? null : new string (s); }

    // ---- documents: a design file's name, local or still to be created
    static DgnDocument* NewDocument (string path, bool isNew)
        {
        DgnDocument* d = (DgnDocument*)Marshal.AllocHGlobal (sizeof (DgnDocument));
        d->m_path = Marshal.StringToHGlobalUni (System.IO.Path.GetFullPath (path));
        d->m_isNew = isNew;
        return d;
        }

    /// <summary>The document of an existing local file; null for an empty name.</summary>
    public static DgnDocument* DgnDocument_CreateForLocalFile (char* fileName)
        {
        string path = Str (fileName);
        return string.IsNullOrEmpty (path) ? null : NewDocument (path, false);
        }

    /// <summary>The document of a local file; FileNotFound (and null) when it doesn't exist.</summary>
    public static DgnDocument* DgnDocument_CreateFromFileName (char* fileName, int* status)
        {
        string path = Str (fileName);
        if (string.IsNullOrEmpty (path))
            { *status = DGNFILE_STATUS_BadFileName; return null; }
        if (!System.IO.File.Exists (path))
            { *status = DGNFILE_STATUS_FileNotFound; return null; }
        *status = SUCCESS;
        return NewDocument (path, false);
        }

    /// <summary>The document of a file to be created; FileAlreadyExists (and null) when failIfExists and the file exists.</summary>
    public static DgnDocument* DgnDocument_CreateForNewFile (char* fileName, [MarshalAs (UnmanagedType.U1)] bool failIfExists, int* status)
        {
        string path = Str (fileName);
        if (string.IsNullOrEmpty (path))
            { *status = DGNFILE_STATUS_BadFileName; return null; }
        if (failIfExists && System.IO.File.Exists (path))
            { *status = DGNFILE_STATUS_FileAlreadyExists; return null; }
        *status = SUCCESS;
        return NewDocument (path, true);
        }

    public static char* DgnDocument_GetFileName (DgnDocument* d) { return null == d ? null : (char*)d->m_path; }
    public static bool DgnDocument_IsNew (DgnDocument* d) { return null != d && d->m_isNew; }

    public static void DgnDocument_Release (DgnDocument* d)
        {
        if (null == d)
            return;
        Marshal.FreeHGlobal (d->m_path);
        Marshal.FreeHGlobal ((IntPtr)d);
        }

    // ---- design files: open, create, save
    /// <summary>A file object for the document, not yet loaded (DgnFile_Load reads or creates it); no reference held.</summary>
    public static DgnFile* DgnFile_Create (DgnDocument* doc, int openMode)
        {
        if (null == doc)
            return null;
        DgnFile* f = (DgnFile*)Marshal.AllocHGlobal (sizeof (DgnFile));
        byte* b = (byte*)f;
        for (int i = 0; i < sizeof (DgnFile); i++)
            b[i] = 0;
        f->m_path = Marshal.StringToHGlobalUni (new string ((char*)doc->m_path));
        f->m_isNew = doc->m_isNew;
        f->m_openMode = openMode;
        return f;
        }

    /// <summary>
    /// Loads the file of a DgnFile_Create object: a new document gives a new file with one default model; an
    /// existing one is read (FileNotFound, UnrecognizedFormat). Open mode 1 is read-only.
    /// </summary>
    public static int DgnFile_Load (DgnFile* f, int* loadStatus)
        {
        *loadStatus = SUCCESS;
        if (null == f)
            return *loadStatus = ERROR;
        if (null != NativeStore.File (f))
            return SUCCESS;
        string path = new string ((char*)f->m_path);
        DesignFileData d;
        try
            {
            d = f->m_isNew ? DesignFileData.Create (path) : DesignFileData.Open (path);
            }
        catch (FileNotFoundException) { return *loadStatus = DGNFILE_STATUS_FileNotFound; }
        catch (InvalidDataException) { return *loadStatus = DGNFILE_STATUS_UnrecognizedFormat; }
        catch (System.Xml.XmlException) { return *loadStatus = DGNFILE_STATUS_UnrecognizedFormat; }
        if (1 == f->m_openMode)
            d.ReadOnly = true;
        f->m_dirty = f->m_isNew;
        NativeStore.Bind (f, d);
        return SUCCESS;
        }

    /// <summary>Keeps the managed wrapper's handle on the file (its application data); returns the 16-byte app data block.</summary>
    public static void* DgnFileMapAppData_Ensure (DgnFile* f, IntPtr managed)
        {
        if (null == f)
            return null;
        if (IntPtr.Zero == f->m_appData)
            f->m_appData = Marshal.AllocHGlobal (16);
        f->m_managed = managed;
        *(IntPtr*)f->m_appData = managed;
        return (void*)f->m_appData;
        }

    /// <summary>The handle that DgnFileMapAppData_Ensure kept, or zero.</summary>
    public static IntPtr DgnFileMapAppData_Find (DgnFile* f) { return null == f ? IntPtr.Zero : f->m_managed; }
    public static void DgnModel_SetManaged (DgnModel* m, IntPtr managed) { if (null != m) m->m_managed = managed; }
    public static IntPtr DgnModel_GetManaged (DgnModel* m) { return null == m ? IntPtr.Zero : m->m_managed; }

    public static char* DgnFile_GetFileName (DgnFile* f) { return null == f ? null : (char*)f->m_path; }
    public static int DgnFile_AddRef (DgnFile* f) { return null == f ? 0 : ++f->m_refCount; }

    /// <summary>Drops a reference; the last one closes the file (unsaved changes are lost).</summary>
    public static int DgnFile_Release (DgnFile* f)
        {
        if (null == f)
            return 0;
        int count = --f->m_refCount;
        if (count <= 0)
            {
            DesignFileData d = NativeStore.File (f);
            if (null != d)
                {
                d.Close ();
                NativeStore.Forget (d);
                }
            }
        return Math.Max (count, 0);
        }

    public static double DgnFile_GetLastSaveTime (DgnFile* f) { return null == f ? 0 : f->m_lastSave; }
    public static bool DgnFile_IsTransactable (DgnFile* f) { return null != f && f->m_transactable; }
    public static void DgnFile_SetTransactable (DgnFile* f, bool yesNo) { if (null != f) f->m_transactable = yesNo; }
    public static bool DgnFile_IsLoaded (DgnFile* f) { return null != NativeStore.File (f); }
    public static bool DgnFile_IsOpen (DgnFile* f) { return null != NativeStore.File (f); }
    public static bool DgnFile_IsReadOnly (DgnFile* f) { DesignFileData d = NativeStore.File (f); return null == d || d.ReadOnly; }
    public static bool DgnFile_IsIModel (DgnFile* f) { return false; }
    public static bool DgnFile_GetIsShareable (DgnFile* f) { return null != f && f->m_shareable; }
    public static void DgnFile_SetIsShareable (DgnFile* f, bool value) { if (null != f) f->m_shareable = value; }
    public static bool DgnFile_HasPendingChanges (DgnFile* f) { return null != f && f->m_dirty; }
    public static void DgnFile_SetFullSaveFlag (DgnFile* f) { if (null != f) f->m_dirty = true; }
    public static void DgnFile_SetAbandonChangesFlag (DgnFile* f) { if (null != f) f->m_abandon = true; }
    public static void DgnFile_ClearAbandonChangesFlag (DgnFile* f) { if (null != f) f->m_abandon = false; }

    /// <summary>The default model is the file's first model.</summary>
    public static ulong DgnFile_GetDefaultModelId (DgnFile* f)
        {
        DesignFileData d = NativeStore.File (f);
        string id;
        if (null != d && d.Entry ("File", "Settings").TryGetValue ("DefaultModelId", out id))
            return ulong.Parse (id);
        return null == d || 0 == d.Models.Count ? 0 : (ulong)d.Models[0].Id;
        }

    public static void DgnFile_SetDefaultModelId (DgnFile* f, ulong value)
        {
        DesignFileData d = NativeStore.File (f);
        if (null != d)
            { d.Entry ("File", "Settings")["DefaultModelId"] = value.ToString (); f->m_dirty = true; }
        }

    public static ulong DgnFile_GetModelStateP (DgnFile* f) { return DgnFile_GetDefaultModelId (f); }
    public static int DgnFile_FillDictionaryModel (DgnFile* f) { return null == NativeStore.File (f) ? ERROR : SUCCESS; }
    public static DgnModel* DgnFile_GetDictionaryModel (DgnFile* f) { return null; }

    /// <summary>Writes the file (save reasons all save here; abandoned changes are not written).</summary>
    public static int DgnFile_ProcessChanges (DgnFile* f, DgnSaveReason reason, double timestamp)
        {
        DesignFileData d = NativeStore.File (f);
        if (null == d)
            return ERROR;
        if (f->m_abandon)
            return SUCCESS;
        if (d.ReadOnly)
            return DGNFILE_ERROR_ReadOnly;
        d.Save ();
        f->m_dirty = false;
        f->m_lastSave = 0 != timestamp ? timestamp : (DateTime.UtcNow - new DateTime (1970, 1, 1)).TotalMilliseconds;
        return SUCCESS;
        }

    /// <summary>Writes the file under another name; it stays open under its own name.</summary>
    public static int DgnFile_SaveAs (DgnFile* f, char* fileName)
        {
        DesignFileData d = NativeStore.File (f);
        string path = Str (fileName);
        if (null == d || string.IsNullOrEmpty (path))
            return DGNFILE_STATUS_BadFileName;
        d.SaveAs (path);
        return SUCCESS;
        }

    // ---- models
    public static DgnModel* DgnFile_FindLoadedModelById (DgnFile* f, ulong modelId)
        {
        DesignFileData d = NativeStore.File (f);
        return null == d ? null : NativeStore.ModelP (d.FindModel ((int)modelId));
        }

    /// <summary>The model of that id, or null with DGNMODEL_STATUS_NotFound.</summary>
    public static DgnModel* DgnFile_LoadRootModelById (DgnFile* f, ulong modelId, int* status)
        {
        DesignFileData d = NativeStore.File (f);
        ModelData m = null == d ? null : d.FindModel ((int)modelId);
        *status = null == m ? DGNMODEL_STATUS_NotFound : SUCCESS;
        return NativeStore.ModelP (m);
        }

    /// <summary>The model of that name (any case), or null with DGNMODEL_STATUS_NotFound.</summary>
    public static DgnModel* DgnFile_FindModelByName (DgnFile* f, char* name, int* status)
        {
        DesignFileData d = NativeStore.File (f);
        ModelData m = null == d ? null : d.FindModel (Str (name));
        *status = null == m ? DGNMODEL_STATUS_NotFound : SUCCESS;
        return NativeStore.ModelP (m);
        }

    /// <summary>Adds a model; DuplicateModelName when the file already has one of that name.</summary>
    public static DgnModel* DgnFile_CreateNewModel (DgnFile* f, char* name, [MarshalAs (UnmanagedType.U1)] bool is3d, int* status)
        {
        DesignFileData d = NativeStore.File (f);
        string modelName = Str (name);
        if (null == d || string.IsNullOrEmpty (modelName))
            { *status = DGNMODEL_STATUS_BadModelPtr; return null; }
        if (null != d.FindModel (modelName))
            { *status = DGNMODEL_STATUS_DuplicateModelName; return null; }
        *status = SUCCESS;
        f->m_dirty = true;
        return NativeStore.ModelP (d.AddModel (modelName, is3d));
        }

    public static int DgnFile_DeleteModel (DgnFile* f, DgnModel* model)
        {
        DesignFileData d = NativeStore.File (f);
        ModelData m = NativeStore.Model (model);
        if (null == d || null == m || !d.Models.Remove (m))
            return DGNMODEL_STATUS_NotFound;
        f->m_dirty = true;
        return SUCCESS;
        }

    public static int DgnFile_GetModelCount (DgnFile* f) { DesignFileData d = NativeStore.File (f); return null == d ? 0 : d.Models.Count; }
    public static DgnModel* DgnFile_GetModelAt (DgnFile* f, int index) { DesignFileData d = NativeStore.File (f); return null == d || index < 0 || index >= d.Models.Count ? null : NativeStore.ModelP (d.Models[index]); }

    public static int DgnModel_AddRef (DgnModel* m) { return null == m ? 0 : ++m->m_refCount; }
    public static int DgnModel_Release (DgnModel* m) { return null == m ? 0 : Math.Max (--m->m_refCount, 0); }
    public static ulong DgnModel_GetModelId (DgnModel* m) { ModelData d = NativeStore.Model (m); return null == d ? 0 : (ulong)d.Id; }
    public static char* DgnModel_GetModelName (DgnModel* m) { ModelData d = NativeStore.Model (m); return null == d ? null : NativeStore.String (d, "Name", d.Name); }
    public static DgnFile* DgnModel_GetDgnFile (DgnModel* m) { ModelData d = NativeStore.Model (m); return null == d ? null : NativeStore.FileP (d.File); }
    public static bool DgnModel_Is3d (DgnModel* m) { ModelData d = NativeStore.Model (m); return null != d && d.Is3d; }
    public static bool DgnModel_IsReadOnly (DgnModel* m) { ModelData d = NativeStore.Model (m); return null == d || d.File.ReadOnly; }
    public static bool DgnModel_IsDictionaryModel (DgnModel* m) { return false; }
    /// <summary>Models are always fully in memory: every section is filled.</summary>
    public static int DgnModel_FillSections (DgnModel* m, DgnModelSections sections, void* options) { return null == NativeStore.Model (m) ? DGNMODEL_STATUS_BadModelPtr : SUCCESS; }
    public static int DgnModel_IsFilled (DgnModel* m, DgnModelSections sections) { return null == NativeStore.Model (m) ? 0 : (int)sections; }
    public static int DgnModel_SaveModelSettings (DgnModel* m) { return null == NativeStore.Model (m) ? DGNMODEL_STATUS_BadModelPtr : SUCCESS; }
    public static void DgnModel_Empty (DgnModel* m, bool evenIfDirty, bool andFree) { }

    /// <summary>Live elements of the model; sections are not told apart (control elements are the non-graphic ones).</summary>
    public static uint DgnModel_GetElementCount (DgnModel* m, DgnModelSections sections)
        {
        ModelData d = NativeStore.Model (m);
        uint n = 0;
        if (null != d)
            foreach (ElementData e in d.LiveElements)
                n++;
        return n;
        }

    /// <summary>The live element of that id, or null.</summary>
    public static PersistentElementRef* DgnModel_FindElementById (DgnModel* m, ulong id)
        {
        ModelData d = NativeStore.Model (m);
        return null == d ? null : NativeStore.ElementP (d.FindElement (id));
        }

    public static int DgnModel_GetElementRefCount (DgnModel* m) { ModelData d = NativeStore.Model (m); return null == d ? 0 : d.Elements.Count; }
    public static PersistentElementRef* DgnModel_GetElementRefAt (DgnModel* m, int index) { ModelData d = NativeStore.Model (m); return null == d || index < 0 || index >= d.Elements.Count || d.Elements[index].Deleted ? null : NativeStore.ElementP (d.Elements[index]); }

    // ---- elements
    /// <summary>Adds an element of that type on that level, with its points (x,y,z triples) as its geometry and range.</summary>
    public static PersistentElementRef* DgnModel_AddElement (DgnModel* m, int type, uint level, double* points, int pointCount, int* status)
        {
        ModelData d = NativeStore.Model (m);
        if (null == d)
            { *status = DGNMODEL_STATUS_BadModelPtr; return null; }
        if (d.File.ReadOnly)
            { *status = DGNFILE_ERROR_ReadOnly; return null; }
        ElementData e = new ElementData { Type = type, Level = 0 != level ? level : d.File.Level ("Default"), Points = new double[3 * pointCount] };
        for (int i = 0; i < e.Points.Length; i++)
            e.Points[i] = points[i];
        if (pointCount > 0)
            {
            for (int k = 0; k < 3; k++)
                { e.Range[k] = double.MaxValue; e.Range[k + 3] = double.MinValue; }
            for (int i = 0; i < pointCount; i++)
                for (int k = 0; k < 3; k++)
                    { e.Range[k] = Math.Min (e.Range[k], e.Points[3 * i + k]); e.Range[k + 3] = Math.Max (e.Range[k + 3], e.Points[3 * i + k]); }
            }
        d.AddElement (e);
        NativeStore.FileP (d.File)->m_dirty = true;
        *status = SUCCESS;
        return NativeStore.ElementP (e);
        }

    /// <summary>A new handle on the element (freed with ElementHandle_Free).</summary>
    public static ElementHandle* ElementHandle_FromElementRef (PersistentElementRef* r)
        {
        if (null == r)
            return null;
        ElementHandle* eh = (ElementHandle*)Marshal.AllocHGlobal (sizeof (ElementHandle));
        eh->m_ref = r;
        return eh;
        }

    public static PersistentElementRef* ElementHandle_GetElementRef (ElementHandle* eh) { return null == eh ? null : eh->m_ref; }
    public static void ElementHandle_Free (ElementHandle* eh) { if (null != eh) Marshal.FreeHGlobal ((IntPtr)eh); }

    public static ulong ElementRef_GetElementId (PersistentElementRef* r) { ElementData e = NativeStore.Element (r); return null == e ? 0 : e.Id; }
    public static int ElementRef_GetElementType (PersistentElementRef* r) { ElementData e = NativeStore.Element (r); return null == e ? 0 : e.Type; }
    public static uint ElementRef_GetLevel (PersistentElementRef* r) { ElementData e = NativeStore.Element (r); return null == e ? 0 : e.Level; }
    public static DgnModel* ElementRef_GetDgnModel (PersistentElementRef* r) { ElementData e = NativeStore.Element (r); return null == e ? null : NativeStore.ModelP (e.Model); }
    public static bool ElementRef_IsDeleted (PersistentElementRef* r) { ElementData e = NativeStore.Element (r); return null == e || e.Deleted; }

    public static int ElementRef_GetPointCount (PersistentElementRef* r) { ElementData e = NativeStore.Element (r); return null == e ? 0 : e.Points.Length / 3; }
    public static void ElementRef_GetPoints (PersistentElementRef* r, double* points) { ElementData e = NativeStore.Element (r); if (null != e) for (int i = 0; i < e.Points.Length; i++) points[i] = e.Points[i]; }
    public static void ElementRef_GetRange (PersistentElementRef* r, double* range) { ElementData e = NativeStore.Element (r); if (null != e) for (int i = 0; i < 6; i++) range[i] = e.Range[i]; }

    public static int ElementRef_Delete (PersistentElementRef* r)
        {
        ElementData e = NativeStore.Element (r);
        if (null == e || e.Deleted)
            return DGNMODEL_STATUS_ElementNotFound;
        e.Deleted = true;
        NativeStore.FileP (e.Model.File)->m_dirty = true;
        return SUCCESS;
        }

    // ---- XAttributes
    public static int ElementRef_AddXAttribute (PersistentElementRef* r, uint major, uint minor, uint id, byte* data, int size)
        {
        ElementData e = NativeStore.Element (r);
        if (null == e)
            return DGNMODEL_STATUS_ElementNotFound;
        XAttributeData x = e.FindXAttribute (major, minor, id);
        if (null == x)
            e.XAttributes.Add (x = new XAttributeData { HandlerMajor = major, HandlerMinor = minor, Id = id });
        x.Data = new byte[size];
        Marshal.Copy ((IntPtr)data, x.Data, 0, size);
        NativeStore.FileP (e.Model.File)->m_dirty = true;
        return SUCCESS;
        }

    /// <summary>The size of the XAttribute's data, or -1 when the element has none of that handler and id.</summary>
    public static int ElementRef_GetXAttributeSize (PersistentElementRef* r, uint major, uint minor, uint id)
        {
        ElementData e = NativeStore.Element (r);
        XAttributeData x = null == e ? null : e.FindXAttribute (major, minor, id);
        return null == x ? -1 : x.Data.Length;
        }

    public static int ElementRef_GetXAttribute (PersistentElementRef* r, uint major, uint minor, uint id, byte* data, int size)
        {
        ElementData e = NativeStore.Element (r);
        XAttributeData x = null == e ? null : e.FindXAttribute (major, minor, id);
        if (null == x)
            return DGNMODEL_STATUS_NotFound;
        Marshal.Copy (x.Data, 0, (IntPtr)data, Math.Min (size, x.Data.Length));
        return SUCCESS;
        }

    public static int ElementRef_DeleteXAttribute (PersistentElementRef* r, uint major, uint minor, uint id)
        {
        ElementData e = NativeStore.Element (r);
        XAttributeData x = null == e ? null : e.FindXAttribute (major, minor, id);
        if (null == x)
            return DGNMODEL_STATUS_NotFound;
        e.XAttributes.Remove (x);
        NativeStore.FileP (e.Model.File)->m_dirty = true;
        return SUCCESS;
        }

    // ---- EC instances on elements (each kept as its XML)
    public static int ElementRef_AddECInstance (PersistentElementRef* r, char* instanceXml)
        {
        ElementData e = NativeStore.Element (r);
        if (null == e)
            return DGNMODEL_STATUS_ElementNotFound;
        if (e.Model.File.ReadOnly)
            return DGNFILE_ERROR_ReadOnly;
        e.EcInstances.Add (Str (instanceXml));
        NativeStore.FileP (e.Model.File)->m_dirty = true;
        return SUCCESS;
        }

    public static int ElementRef_GetECInstanceCount (PersistentElementRef* r) { ElementData e = NativeStore.Element (r); return null == e ? 0 : e.EcInstances.Count; }

    public static char* ElementRef_GetECInstance (PersistentElementRef* r, int index)
        {
        ElementData e = NativeStore.Element (r);
        return null == e || index < 0 || index >= e.EcInstances.Count ? null : NativeStore.String (e, "EC" + index, e.EcInstances[index]);
        }

    public static int ElementRef_ReplaceECInstance (PersistentElementRef* r, int index, char* instanceXml)
        {
        ElementData e = NativeStore.Element (r);
        if (null == e || index < 0 || index >= e.EcInstances.Count)
            return DGNMODEL_STATUS_NotFound;
        e.EcInstances[index] = Str (instanceXml);
        NativeStore.FileP (e.Model.File)->m_dirty = true;
        return SUCCESS;
        }

    public static int ElementRef_DeleteECInstance (PersistentElementRef* r, int index)
        {
        ElementData e = NativeStore.Element (r);
        if (null == e || index < 0 || index >= e.EcInstances.Count)
            return DGNMODEL_STATUS_NotFound;
        e.EcInstances.RemoveAt (index);
        NativeStore.FileP (e.Model.File)->m_dirty = true;
        return SUCCESS;
        }

    // ---- levels and named styles (the file's named tables)
    /// <summary>The id of the level of that name, added when missing (0 for an empty name).</summary>
    public static uint DgnFile_GetLevelId (DgnFile* f, char* levelName)
        {
        DesignFileData d = NativeStore.File (f);
        string name = Str (levelName);
        return null == d || string.IsNullOrEmpty (name) ? 0 : d.Level (name);
        }

    public static char* DgnFile_GetNamedProperty (DgnFile* f, char* table, char* name, char* property)
        {
        DesignFileData d = NativeStore.File (f);
        string value;
        if (null == d || !d.Entry (Str (table), Str (name)).TryGetValue (Str (property), out value))
            return null;
        return NativeStore.String (d, Str (table) + "/" + Str (name) + "/" + Str (property), value);
        }

    public static void DgnFile_SetNamedProperty (DgnFile* f, char* table, char* name, char* property, char* value)
        {
        DesignFileData d = NativeStore.File (f);
        if (null == d)
            return;
        d.Entry (Str (table), Str (name))[Str (property)] = Str (value);
        f->m_dirty = true;
        }
    }
