// Stands in for the CAD host's V8-era native core as Bentley.ECXAttributes (103) calls it: element refs, caches
// (a model's elements, or a file's non-model section), files, model refs, XAttribute handles and iterators, the
// transaction that adds, replaces and deletes XAttributes, and the module-level native functions over them.
// Every native object is a small unmanaged block holding a handle into a managed table of the objects of
// Bentley.DgnPlatform.Store; each store object has one block, so pointers compare as the host's do.
// A file's non-model section (where EC schemas are stored) is kept as elements outside the models, saved in the
// file as one file-level XAttribute (handler NonModelSectionMajor) in this stand-in's own XML.
// No undo/redo, locks, references or design history: the answers are those of a file with none of them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml.Linq;
using Bentley.DgnPlatform.Store;
using Bentley.Ustn;
using Bentley.Ustn.Element;

namespace Bentley
    {
    /// <summary>A reference to an element in a cache.</summary>
    public partial struct IElementRef
        {
        internal int handle;

        public unsafe ulong GetElemID () { return NativeObjects.Element (this).Id; }
        public unsafe DgnCache* GetCache () { return UstnNativeModule.elementRef_getCache (NativeObjects.Self (ref this)); }
        /// <summary>Element refs live as long as their file; releasing one keeps it.</summary>
        public int Release () { return 1; }
        }

    /// <summary>The elements of one model of a file, or of the file's non-model section.</summary>
    public partial struct DgnCache { internal int handle; }

    /// <summary>An open design file.</summary>
    public partial struct DgnFile { internal int handle; }

    /// <summary>Walks the element refs of one section of a cache.</summary>
    public partial struct DgnCacheIterator { internal int handle; }

    /// <summary>The path from a model ref to an element.</summary>
    public partial struct DisplayPath { internal int handle; }

    public partial struct HeapZone { internal int handle; }
    public partial struct LinkageHeader { internal ushort w0, w1, w2, w3; }
    public partial struct scanCriteria { internal int handle; }
    public partial struct copyContext { internal int handle; }

    /// <summary>The transaction that changes a file.</summary>
    public partial struct ITxn { internal int handle; }
    public partial struct ITxnManager { internal int handle; }

    public partial struct IXAttributeTransactionHandler { internal int handle; }
    public partial struct IReplaceXAttribute { internal int handle; }

    public enum TransactionType { None = 0, Undo = 1, Redo = 2 }
    public enum ElemRefChangeReason { Deleted = 0, Replaced = 1 }
    public enum ElementRefModifier { NONE = 0, LOCKED = 1 }
    public enum DgnCacheSections { SchemaElements = 4 }
    public enum MessageCenterMessageType { Error = 10 }

    /// <summary>The file-level functions of a design file.</summary>
    public static unsafe partial class DgnFileObj
        {
        public static DgnCache* GetNonModelCache (DgnFile* file) { return UstnNativeModule.dgnFileObj_getNonModelCache (file); }
        }
    }

namespace std
    {
    /// <summary>A list of element refs.</summary>
    public partial struct ElementRefVector { internal int handle; }
    }

namespace Bentley.Ustn
    {
    /// <summary>A reference to a model of an open file.</summary>
    public partial struct DgnModelRef
        {
        internal int handle;

        /// <summary>The model ref of a model of a file opened through the store (the host's part).</summary>
        public static unsafe DgnModelRef* FromModel (ModelData model) { return NativeObjects.Ptr<DgnModelRef> (model); }
        }

    /// <summary>An open design file, as the host's file objects see it.</summary>
    public partial struct MSDgnFile { internal int handle; }

    /// <summary>The functions of a cache.</summary>
    public static unsafe partial class DgnCacheObj
        {
        public static DgnFile* GetDgnFile (DgnCache* cache) { return UstnNativeModule.dgnCache_getDgnFile (cache); }
        }

    /// <summary>The section of a file that a cache stands for: a model, or the non-model section (Model null).</summary>
    public sealed partial class CacheSection
        {
        public DesignFileData File;
        public ModelData Model;
        }

    /// <summary>The table of native objects: a handle in the first int of each block names its managed object.</summary>
    public static unsafe partial class NativeObjects
        {
        static readonly List<object> s_targets = new List<object> { null };
        static readonly Dictionary<object, IntPtr> s_blocks = new Dictionary<object, IntPtr> (ReferenceComparer.Instance);
        static readonly Dictionary<DesignFileData, CacheSection> s_nonModel = new Dictionary<DesignFileData, CacheSection> (ReferenceComparer.Instance);
        static readonly Dictionary<ModelData, CacheSection> s_modelCaches = new Dictionary<ModelData, CacheSection> (ReferenceComparer.Instance);

        sealed class ReferenceComparer : IEqualityComparer<object>
            {
            internal static readonly ReferenceComparer Instance = new ReferenceComparer ();
            public new bool Equals (object a, object b) { return ReferenceEquals (a, b); }
            public int GetHashCode (object o) { return RuntimeHelpers.GetHashCode (o); }
            }

        /// <summary>The one block of a store object, made on first use; null for null.</summary>
        public static T* Ptr<T> (object target) where T : unmanaged
            {
            if (null == target)
                return null;
            lock (s_targets)
                {
                IntPtr p;
                if (!s_blocks.TryGetValue (target, out p))
                    {
                    p = Marshal.AllocHGlobal (16);
                    for (int i = 0; i < 16; i++)
                        ((byte*)p)[i] = 0;
                    *(int*)p = s_targets.Count;
                    s_targets.Add (target);
                    s_blocks[target] = p;
                    }
                return (T*)p;
                }
            }

        /// <summary>A fresh block (for values such as handles and iterators) naming its object.</summary>
        public static T* New<T> (object target) where T : unmanaged
            {
            int size = Math.Max (16, sizeof (T));
            byte* p = (byte*)Marshal.AllocHGlobal (size);
            for (int i = 0; i < size; i++)
                p[i] = 0;
            lock (s_targets)
                {
                *(int*)p = s_targets.Count;
                s_targets.Add (target);
                }
            return (T*)p;
            }

        public static object Target (void* p)
            {
            if (null == p)
                return null;
            lock (s_targets)
                return s_targets[*(int*)p];
            }

        internal static IElementRef* Self (ref IElementRef r) { return Ptr<IElementRef> (Element (r)); }
        internal static ElementData Element (IElementRef r) { lock (s_targets) return (ElementData)s_targets[r.handle]; }

        public static CacheSection ModelCache (ModelData model)
            {
            CacheSection c;
            lock (s_targets)
                if (!s_modelCaches.TryGetValue (model, out c))
                    s_modelCaches[model] = c = new CacheSection { File = model.File, Model = model };
            return c;
            }

        public static CacheSection NonModelCache (DesignFileData file)
            {
            CacheSection c;
            lock (s_targets)
                if (!s_nonModel.TryGetValue (file, out c))
                    {
                    s_nonModel[file] = c = new CacheSection { File = file };
                    NonModelSection.Load (file);
                    }
            return c;
            }
        }

    /// <summary>
    /// A file's non-model section: elements outside the models (stored EC schemas among them), saved in the file as
    /// one file-level XAttribute of handler NonModelSectionMajor in this stand-in's XML.
    /// </summary>
    public static partial class NonModelSection
        {
        public const uint NonModelSectionMajor = 0xFFFF;
        static readonly Dictionary<DesignFileData, List<ElementData>> s_sections = new Dictionary<DesignFileData, List<ElementData>> ();

        public static List<ElementData> Elements (DesignFileData file)
            {
            List<ElementData> list;
            lock (s_sections)
                if (!s_sections.TryGetValue (file, out list))
                    s_sections[file] = list = Load (file);
            return list;
            }

        internal static List<ElementData> Load (DesignFileData file)
            {
            lock (s_sections)
                {
                List<ElementData> list;
                if (s_sections.TryGetValue (file, out list))
                    return list;
                list = new List<ElementData> ();
                XAttributeData xa = file.XAttributes.FirstOrDefault (x => x.HandlerMajor == NonModelSectionMajor);
                if (null != xa && xa.Data.Length > 0)
                    {
                    XElement root = XElement.Parse (Encoding.UTF8.GetString (xa.Data));
                    foreach (XElement ex in root.Elements ("Element"))
                        {
                        ElementData e = new ElementData { Id = (ulong)ex.Attribute ("Id"), Type = (int)ex.Attribute ("Type"), IsGraphic = false,
                            Deleted = (bool)ex.Attribute ("Deleted") };
                        foreach (XElement a in ex.Elements ("XAttribute"))
                            e.XAttributes.Add (new XAttributeData { HandlerMajor = (uint)a.Attribute ("Major"), HandlerMinor = (uint)a.Attribute ("Minor"),
                                Id = (uint)a.Attribute ("Id"), Data = Convert.FromBase64String ((string)a) });
                        list.Add (e);
                        }
                    }
                s_sections[file] = list;
                return list;
                }
            }

        /// <summary>Writes the section back into its file-level XAttribute, so that the file's Save keeps it.</summary>
        public static void Store (DesignFileData file)
            {
            List<ElementData> list = Elements (file);
            XElement root = new XElement ("NonModel", list.Select (e => new XElement ("Element", new XAttribute ("Id", e.Id), new XAttribute ("Type", e.Type),
                new XAttribute ("Deleted", e.Deleted), e.XAttributes.Select (a => new XElement ("XAttribute", new XAttribute ("Major", a.HandlerMajor),
                    new XAttribute ("Minor", a.HandlerMinor), new XAttribute ("Id", a.Id), Convert.ToBase64String (a.Data))))));
            XAttributeData xa = file.XAttributes.FirstOrDefault (x => x.HandlerMajor == NonModelSectionMajor);
            if (null == xa)
                file.XAttributes.Add (xa = new XAttributeData { HandlerMajor = NonModelSectionMajor });
            xa.Data = Encoding.UTF8.GetBytes (root.ToString (SaveOptions.DisableFormatting));
            }

        public static ElementData Add (DesignFileData file, int type)
            {
            ElementData e = new ElementData { Id = ++file.LastElementId, Type = type, IsGraphic = false };
            Elements (file).Add (e);
            Store (file);
            return e;
            }

        /// <summary>The file of a non-model element, or null.</summary>
        public static DesignFileData FileOf (ElementData e)
            {
            lock (s_sections)
                foreach (KeyValuePair<DesignFileData, List<ElementData>> s in s_sections)
                    if (s.Value.Contains (e))
                        return s.Key;
            return null;
            }
        }
    }

namespace Bentley.Ustn.Element
    {
    /// <summary>Called by the host before an XAttribute of a registered handler is deleted (also with its element).</summary>
    public unsafe delegate void XAttributePreDeleteCallback (XAttributeHandle* xAttr, TransactionType transType);
    /// <summary>Called by the host before the data of an XAttribute of a registered handler is replaced.</summary>
    public unsafe delegate void XAttributeReplaceSizeCallback (XAttributeHandle* xAttr, void* newData, uint newSize, TransactionType transType);

    /// <summary>The handler id of an XAttribute: major (the application) and minor (the kind of data).</summary>
    public partial struct XAttributeHandlerId
        {
        public ushort major, minor;
        public XAttributeHandlerId (int major, int minor) { this.major = (ushort)major; this.minor = (ushort)minor; }
        }

    /// <summary>An XAttribute handler, registered with the host under its handler id.</summary>
    public partial struct XAttributeHandler { public XAttributeHandlerId handlerId; }

    public partial struct IXAttributePointerContainerHandler { internal int handle; }

    /// <summary>One XAttribute of an element.</summary>
    public unsafe partial struct XAttributeHandle
        {
        internal int handle;
        public IElementRef* elementRef;
        }

    /// <summary>An element and the model ref it was found through.</summary>
    public unsafe partial struct ElemHandle
        {
        internal int handle;
        internal IElementRef* elementRef;
        internal DgnModelRef* modelRef;

        public static ElemHandle FromElementRef (IElementRef* elementRef, DgnModelRef* modelRef)
            {
            return new ElemHandle { elementRef = elementRef, modelRef = modelRef };
            }

        public DgnModelRef* GetModelRef () { return modelRef; }
        public IElementRef* GetElementRef () { return elementRef; }

        /// <summary>Walks the XAttributes of an element.</summary>
        public partial struct XAttributeIter
            {
            internal int handle;
            internal IElementRef* elementRef;
            internal int index;
            }
        }

    /// <summary>A persistent path to an element: its element id, resolved again in the file of a cache.</summary>
    public unsafe partial struct PersistentElementPath : IDisposable
        {
        internal ulong elementId;

        public PersistentElementPath (IElementRef* elementRef) { elementId = elementRef->GetElemID (); }
        public PersistentElementPath (ulong elementId) { this.elementId = elementId; }

        public ulong ElementId { get { return elementId; } }

        public PersistentElementPath (DisplayPath* path) : this (UstnNativeModule.DisplayPathTarget (path)) { }

        /// <summary>The element of the path in the file of the cache, or null.</summary>
        public IElementRef* GetBestIERef (DgnCache* cache)
            {
            if (null == cache)
                return null;
            DesignFileData file = ((CacheSection)NativeObjects.Target (cache)).File;
            ElementData e = UstnNativeModule.FindElementInFile (file, elementId);
            return null == e ? null : NativeObjects.Ptr<IElementRef> (e);
            }

        /// <summary>The elements that a copy of the path must relink: none, as the stand-in copies no elements between files.</summary>
        public void GetRelinkReferences (std.ElementRefVector* refs, DgnModelRef* homeModel) { }

        public void Dispose () { }
        }
    }

namespace Bentley.Ustn
    {
    /// <summary>
    /// The host's module-level native functions. The assemblies' Module1 (and Bentley.ECXAttributes' own classes)
    /// derive from this class, so their calls Module1.xyz (...) reach these.
    /// </summary>
    public unsafe partial class UstnNativeModule
        {
        protected UstnNativeModule () { }

        /// <summary>The status of a change refused because the file is read-only.</summary>
        public const int MDLERR_FILEREADONLY = -108;

        /// <summary>The active model (the host sets it when it opens a file), else the first model of the last file used.</summary>
        public static ModelData ActiveModel;
        static DesignFileData s_lastFile;

        static CacheSection Cache (DgnCache* cache) { return (CacheSection)NativeObjects.Target (cache); }
        static ElementData Elem (IElementRef* r) { return (ElementData)NativeObjects.Target (r); }

        /// <summary>The file that holds an element: its model's, or the file whose non-model section holds it.</summary>
        public static DesignFileData FileOf (ElementData e) { return null != e.Model ? e.Model.File : NonModelSection.FileOf (e); }

        /// <summary>The live element of that id in the file's models, headers or non-model section.</summary>
        public static ElementData FindElementInFile (DesignFileData file, ulong id)
            {
            foreach (ElementData e in NonModelSection.Elements (file))
                if (e.Id == id && !e.Deleted)
                    return e;
            foreach (ModelData m in file.Models)
                {
                ElementData e = m.FindElement (id);
                if (null != e)
                    return e;
                }
            return null;
            }

        // ---- files, caches and model refs
        public static DgnFile* dgnCache_getDgnFile (DgnCache* cache) { return null == cache ? null : NativeObjects.Ptr<DgnFile> (Cache (cache).File); }
        public static DgnCache* dgnFileObj_getNonModelCache (DgnFile* file) { return NativeObjects.Ptr<DgnCache> (NativeObjects.NonModelCache ((DesignFileData)NativeObjects.Target (file))); }

        public static DgnCache* mdlModelRef_getCache (DgnModelRef* modelRef)
            {
            if (null == modelRef)
                return null;
            ModelData model = (ModelData)NativeObjects.Target (modelRef);
            s_lastFile = model.File;
            return NativeObjects.Ptr<DgnCache> (NativeObjects.ModelCache (model));
            }

        public static DgnModelRef* mdlModelRef_getActive ()
            {
            ModelData model = ActiveModel ?? (null == s_lastFile ? null : s_lastFile.Models.FirstOrDefault ());
            return NativeObjects.Ptr<DgnModelRef> (model);
            }

        /// <summary>The model ref of a model's cache; for a file's non-model section, the file's first model.</summary>
        public static DgnModelRef* mdlModelRef_findFromCacheInFile (DgnCache* cache, DgnFile* file)
            {
            CacheSection c = Cache (cache);
            if (null == c)
                return null;
            return NativeObjects.Ptr<DgnModelRef> (c.Model ?? c.File.Models.FirstOrDefault ());
            }

        public static int dgnFile_isReadOnly (DgnFile* file) { return ((DesignFileData)NativeObjects.Target (file)).ReadOnly ? 1 : 0; }
        public static int mdlModelRef_isReadOnly (DgnModelRef* modelRef) { return ((ModelData)NativeObjects.Target (modelRef)).File.ReadOnly ? 1 : 0; }

        /// <summary>No element is locked in the stand-in; a read-only file answers through mdlModelRef_isReadOnly.</summary>
        public static ElementRefModifier mdlElementRef_isEffectivelyLocked (DgnModelRef* modelRef, IElementRef* elementRef, int checkModel) { return ElementRefModifier.NONE; }

        /// <summary>The file's path.</summary>
        public static string GetFileName (DgnFile* file) { return null == file ? null : ((DesignFileData)NativeObjects.Target (file)).Path; }

        // ---- element refs
        public static ulong elementRef_getElemID (IElementRef* r) { return Elem (r).Id; }
        public static int elementRef_getElemType (IElementRef* r) { return Elem (r).Type; }
        public static int elementRef_isElementDeleted (IElementRef* r) { return Elem (r).Deleted ? 1 : 0; }

        public static DgnCache* elementRef_getCache (IElementRef* r)
            {
            ElementData e = Elem (r);
            if (null != e.Model)
                return NativeObjects.Ptr<DgnCache> (NativeObjects.ModelCache (e.Model));
            DesignFileData file = NonModelSection.FileOf (e);
            return null == file ? null : NativeObjects.Ptr<DgnCache> (NativeObjects.NonModelCache (file));
            }

        /// <summary>Marks the element deleted (the store keeps deleted elements).</summary>
        public static int elementRef_deleteElement (IElementRef* r, int flags)
            {
            ElementData e = Elem (r);
            DesignFileData file = FileOf (e);
            if (null != file && file.ReadOnly)
                return MDLERR_FILEREADONLY;
            foreach (XAttributeData xa in e.XAttributes.ToList ())
                PreDelete (e, xa);
            e.Deleted = true;
            if (null == e.Model && null != file)
                NonModelSection.Store (file);
            return 0;
            }

        /// <summary>A new element of the non-model section of the cache's file.</summary>
        public static IElementRef* dgnCache_addNonModelElement (DgnCache* cache, int type)
            {
            return NativeObjects.Ptr<IElementRef> (NonModelSection.Add (Cache (cache).File, type));
            }

        /// <summary>The header element of the cache's model (null for a non-model section).</summary>
        public static IElementRef* dgnCache_getModelHeaderElementRef (DgnCache* cache)
            {
            CacheSection c = Cache (cache);
            return null == c.Model ? null : NativeObjects.Ptr<IElementRef> (c.Model.Header);
            }

        // ---- iterating a cache
        sealed class CacheWalk
            {
            internal List<ElementData> elements = new List<ElementData> ();
            internal int index = -1;
            }

        public static DgnCacheIterator* dgnCacheIterator_create () { return NativeObjects.New<DgnCacheIterator> (new CacheWalk ()); }

        public static void dgnCacheIterator_setDgnCache (DgnCacheIterator* it, DgnCache* cache, DgnCacheSections sections)
            {
            CacheWalk walk = (CacheWalk)NativeObjects.Target (it);
            CacheSection c = Cache (cache);
            walk.elements = null == c.Model ? new List<ElementData> (NonModelSection.Elements (c.File)) : new List<ElementData> (c.Model.Elements);
            walk.index = -1;
            }

        public static IElementRef* dgnCacheIterator_firstElementRef (DgnCacheIterator* it)
            {
            ((CacheWalk)NativeObjects.Target (it)).index = -1;
            return dgnCacheIterator_nextElementRef (it);
            }

        public static IElementRef* dgnCacheIterator_nextElementRef (DgnCacheIterator* it)
            {
            CacheWalk walk = (CacheWalk)NativeObjects.Target (it);
            walk.index++;
            return walk.index < walk.elements.Count ? NativeObjects.Ptr<IElementRef> (walk.elements[walk.index]) : null;
            }

        public static int dgnCacheIterator_hitEOF (DgnCacheIterator* it)
            {
            CacheWalk walk = (CacheWalk)NativeObjects.Target (it);
            return walk.index >= walk.elements.Count ? 1 : 0;
            }

        // ---- display paths
        public static DisplayPath* mdlDisplayPath_new (IElementRef* r, DgnModelRef* modelRef) { return NativeObjects.New<DisplayPath> (Elem (r)); }
        public static void mdlDisplayPath_release (DisplayPath* path) { }
        public static IElementRef* DisplayPathTarget (DisplayPath* path) { return NativeObjects.Ptr<IElementRef> (NativeObjects.Target (path)); }

        // ---- XAttributes
        sealed class XAttributeRef
            {
            internal ElementData element;
            internal XAttributeData data;
            }

        static XAttributeHandle* Handle (ElementData e, XAttributeData xa)
            {
            XAttributeHandle* h = NativeObjects.New<XAttributeHandle> (new XAttributeRef { element = e, data = xa });
            h->elementRef = NativeObjects.Ptr<IElementRef> (e);
            return h;
            }

        static XAttributeRef XRef (XAttributeHandle* h) { return (XAttributeRef)NativeObjects.Target (h); }

        /// <summary>The XAttribute of that handler and id on the element, or null.</summary>
        public static XAttributeHandle* xAttr_find (IElementRef* r, XAttributeHandlerId handlerId, uint id)
            {
            ElementData e = Elem (r);
            XAttributeData xa = e.FindXAttribute (handlerId.major, handlerId.minor, id);
            return null == xa ? null : Handle (e, xa);
            }

        public static IElementRef* xAttr_getElementRef (XAttributeHandle* h) { return h->elementRef; }
        public static uint xAttr_getId (XAttributeHandle* h) { return XRef (h).data.Id; }
        public static XAttributeHandlerId xAttr_getHandlerId (XAttributeHandle* h) { XAttributeData d = XRef (h).data; return new XAttributeHandlerId ((int)d.HandlerMajor, (int)d.HandlerMinor); }
        public static byte[] xAttr_getData (XAttributeHandle* h) { return (byte[])XRef (h).data.Data.Clone (); }
        public static bool xAttr_isValid (XAttributeHandle* h) { return null != h && XRef (h).element.XAttributes.Contains (XRef (h).data); }

        /// <summary>An iterator over the XAttributes of an element (of one handler when handlerId is given).</summary>
        public static ElemHandle.XAttributeIter* xAttrIter_create (IElementRef* r, XAttributeHandlerId* handlerId)
            {
            ElementData e = Elem (r);
            List<XAttributeData> list = e.XAttributes.Where (x => null == handlerId || (x.HandlerMajor == handlerId->major && x.HandlerMinor == handlerId->minor)).ToList ();
            ElemHandle.XAttributeIter* it = NativeObjects.New<ElemHandle.XAttributeIter> (list);
            it->elementRef = r;
            it->index = 0;
            return it;
            }

        public static bool xAttrIter_isValid (ElemHandle.XAttributeIter* it) { return it->index < ((List<XAttributeData>)NativeObjects.Target (it)).Count; }
        public static void xAttrIter_toNext (ElemHandle.XAttributeIter* it) { it->index++; }

        /// <summary>The handle of the iterator's current XAttribute, or null past the end.</summary>
        public static XAttributeHandle* GetXAttributeHandle (ElemHandle.XAttributeIter* it)
            {
            List<XAttributeData> list = (List<XAttributeData>)NativeObjects.Target (it);
            return it->index < list.Count ? Handle (Elem (it->elementRef), list[it->index]) : null;
            }

        // ---- the transaction
        public static ITxn* GetCurrentTransaction () { return NativeObjects.Ptr<ITxn> (typeof (ITxn)); }
        public static ITxnManager* GetTransactionManager () { return NativeObjects.Ptr<ITxnManager> (typeof (ITxnManager)); }
        public static bool IsUndoRedoInProgress (ITxnManager* manager) { return false; }
        public static bool IsFileBeingProcessed (MSDgnFile* file) { return false; }

        // ---- XAttribute handlers
        sealed class HandlerCallbacks
            {
            internal XAttributePreDeleteCallback preDelete;
            internal XAttributeReplaceSizeCallback replaceSize;
            }

        static readonly Dictionary<uint, HandlerCallbacks> s_handlers = new Dictionary<uint, HandlerCallbacks> ();

        /// <summary>Registers the callbacks of an XAttribute handler (either may be null); a later registration replaces an earlier one.</summary>
        public static void xAttrHandler_register (XAttributeHandlerId handlerId, XAttributePreDeleteCallback onPreDelete, XAttributeReplaceSizeCallback onReplaceSize)
            {
            lock (s_handlers)
                s_handlers[((uint)handlerId.major << 16) | handlerId.minor] = new HandlerCallbacks { preDelete = onPreDelete, replaceSize = onReplaceSize };
            }

        static HandlerCallbacks Callbacks (XAttributeData xa)
            {
            HandlerCallbacks callbacks;
            lock (s_handlers)
                s_handlers.TryGetValue ((xa.HandlerMajor << 16) | xa.HandlerMinor, out callbacks);
            return callbacks;
            }

        static void PreDelete (ElementData e, XAttributeData xa)
            {
            HandlerCallbacks callbacks = Callbacks (xa);
            if (null != callbacks && null != callbacks.preDelete)
                callbacks.preDelete (Handle (e, xa), TransactionType.None);
            }

        static int CheckWritable (ElementData e)
            {
            DesignFileData file = FileOf (e);
            return null != file && file.ReadOnly ? MDLERR_FILEREADONLY : 0;
            }

        static void Changed (ElementData e)
            {
            if (null == e.Model)
                {
                DesignFileData file = NonModelSection.FileOf (e);
                if (null != file)
                    NonModelSection.Store (file);
                }
            }

        /// <summary>The status of an XAttribute added under an id that its element already holds for that handler.</summary>
        public const int MDLERR_DUPLICATEXATTRIBUTE = -1;

        /// <summary>Adds an XAttribute of that handler and id to the element. 0 or an MDL error.</summary>
        public static int AddXAttribute (ITxn* txn, IElementRef* r, XAttributeHandlerId handlerId, uint id, byte[] data)
            {
            ElementData e = Elem (r);
            int status = CheckWritable (e);
            if (0 != status)
                return status;
            if (null != e.FindXAttribute (handlerId.major, handlerId.minor, id))
                return MDLERR_DUPLICATEXATTRIBUTE;
            e.XAttributes.Add (new XAttributeData { HandlerMajor = handlerId.major, HandlerMinor = handlerId.minor, Id = id, Data = (byte[])data.Clone () });
            Changed (e);
            return 0;
            }

        public static int ReplaceXAttributeData (ITxn* txn, XAttributeHandle* h, byte[] data)
            {
            XAttributeRef x = XRef (h);
            int status = CheckWritable (x.element);
            if (0 != status)
                return status;
            HandlerCallbacks callbacks = Callbacks (x.data);
            if (null != callbacks && null != callbacks.replaceSize)
                fixed (byte* p = data)
                    callbacks.replaceSize (h, p, (uint)data.Length, TransactionType.None);
            x.data.Data = (byte[])data.Clone ();
            Changed (x.element);
            return 0;
            }

        public static int DeleteXAttribute (ITxn* txn, XAttributeHandle* h)
            {
            XAttributeRef x = XRef (h);
            int status = CheckWritable (x.element);
            if (0 != status)
                return status;
            PreDelete (x.element, x.data);
            x.element.XAttributes.Remove (x.data);
            Changed (x.element);
            return 0;
            }

        // ---- memory and messages
        public static void* @new (uint size)
            {
            byte* p = (byte*)Marshal.AllocHGlobal ((int)Math.Max (size, 16));
            for (uint i = 0; i < Math.Max (size, 16); i++)
                p[i] = 0;
            return p;
            }

        public static void delete (void* p) { if (null != p) Marshal.FreeHGlobal ((IntPtr)p); }
        public static void HeapZone_free (HeapZone* zone, void* p, int size) { }

        /// <summary>The host's message center: the message goes to standard error.</summary>
        public static void MessageCenterShow (MessageCenterMessageType type, string brief, string detail) { Console.Error.WriteLine (type + ": " + brief + (string.IsNullOrEmpty (detail) ? "" : Environment.NewLine + detail)); }
        public static void MessageCenterShow (int priority, string brief, string detail) { MessageCenterShow ((MessageCenterMessageType)priority, brief, detail); }
        }
    }
