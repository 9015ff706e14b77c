// Managed value and base types of Bentley.DgnPlatformNET that its files use, written from their callers: status,
// ids, the element base classes and the EC instance interfaces.
using System;
using System.Runtime.InteropServices;
using Bentley.ECObjects.Instance;
using Bentley.DgnPlatformNET.Elements;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>A native status value: 0 is success, anything else an error code.</summary>
    public struct StatusInt : IEquatable<StatusInt>
        {
        public int m_status;
        public StatusInt (int status) { m_status = status; }
        public static readonly StatusInt Success = new StatusInt (0);
        public static readonly StatusInt Error = new StatusInt (0x8000);
        public static explicit operator StatusInt (int status) { return new StatusInt (status); }
        public static explicit operator int (StatusInt status) { return status.m_status; }
        public static bool operator == (StatusInt a, StatusInt b) { return a.m_status == b.m_status; }
        public static bool operator != (StatusInt a, StatusInt b) { return a.m_status != b.m_status; }
        public bool Equals (StatusInt other) { return m_status == other.m_status; }
        public override bool Equals (object obj) { return obj is StatusInt && Equals ((StatusInt)obj); }
        public override int GetHashCode () { return m_status; }
        public override string ToString () { return m_status.ToString (); }
        }

    /// <summary>The status the platform's functions return: 0 is success.</summary>
    public enum BentleyStatus { Success = 0, Error = 32768 }

    /// <summary>The id of an element within its file.</summary>
    public struct ElementId : IEquatable<ElementId>
        {
        public ulong m_elementId;
        public ElementId (ulong id) { m_elementId = id; }
        public ElementId (ref long id) { m_elementId = (ulong)id; }
        public ElementId (long id) { m_elementId = (ulong)id; }
        public bool IsValid { get { return 0 != m_elementId && ulong.MaxValue != m_elementId; } }
        public static bool operator == (ElementId a, ElementId b) { return a.m_elementId == b.m_elementId; }
        public static bool operator != (ElementId a, ElementId b) { return a.m_elementId != b.m_elementId; }
        public static explicit operator ulong (ElementId id) { return id.m_elementId; }
        public static explicit operator long (ElementId id) { return (long)id.m_elementId; }
        public bool Equals (ElementId other) { return m_elementId == other.m_elementId; }
        public override bool Equals (object obj) { return obj is ElementId && Equals ((ElementId)obj); }
        public override int GetHashCode () { return m_elementId.GetHashCode (); }
        public override string ToString () { return m_elementId.ToString (); }
        }

    /// <summary>The id of a model within its file.</summary>
    public struct ModelId : IEquatable<ModelId>
        {
        public ulong m_modelId;
        public ModelId (ulong id) { m_modelId = id; }
        public ModelId (int id) { m_modelId = (ulong)id; }
        public static bool operator == (ModelId a, ModelId b) { return a.m_modelId == b.m_modelId; }
        public static bool operator != (ModelId a, ModelId b) { return a.m_modelId != b.m_modelId; }
        public static explicit operator int (ModelId id) { return (int)id.m_modelId; }
        public bool Equals (ModelId other) { return m_modelId == other.m_modelId; }
        public override bool Equals (object obj) { return obj is ModelId && Equals ((ModelId)obj); }
        public override int GetHashCode () { return m_modelId.GetHashCode (); }
        public override string ToString () { return m_modelId.ToString (); }
        }

    /// <summary>The id of a level within its file; Default is the file's default level (64).</summary>
    public partial struct LevelId : IEquatable<LevelId>
        {
        public uint m_levelId;
        public LevelId (uint id) { m_levelId = id; }
        public static readonly LevelId Default = new LevelId (64);
        public bool IsValid { get { return 0 != m_levelId; } }
        public static bool operator == (LevelId a, LevelId b) { return a.m_levelId == b.m_levelId; }
        public static bool operator != (LevelId a, LevelId b) { return a.m_levelId != b.m_levelId; }
        public bool Equals (LevelId other) { return m_levelId == other.m_levelId; }
        public override bool Equals (object obj) { return obj is LevelId && Equals ((LevelId)obj); }
        public override int GetHashCode () { return (int)m_levelId; }
        public override string ToString () { return m_levelId.ToString (); }
        }
    }

namespace Bentley.DgnPlatformNET.Elements
    {
    /// <summary>
    /// An element of a model, around the native element handle that the typed subclasses are built on.
    /// </summary>
    public abstract partial class Element : IDisposable
        {
        internal unsafe Bentley.DgnPlatform.ElementHandle* m_native;

        internal unsafe Element (Bentley.DgnPlatform.ElementHandle* eh) { m_native = eh; }
        protected Element () { }

        internal unsafe Bentley.DgnPlatform.ElementHandle* GetNativeElementHandle () { return m_native; }
        internal unsafe Bentley.DgnPlatform.PersistentElementRef* NativeElementRef { get { return Module1.ElementHandle_GetElementRef (m_native); } }

        /// <summary>The managed element of a model's element: its type's class where this part has one for it.</summary>
        internal static unsafe Element FromElementRef (Bentley.DgnPlatform.PersistentElementRef* elementRef)
            {
            Bentley.DgnPlatform.ElementHandle* eh = Module1.ElementHandle_FromElementRef (elementRef);
            if (null == eh)
                return null;
            switch ((MSElementType)Module1.ElementRef_GetElementType (elementRef))
                {
                case MSElementType.Line: return new LineElement (eh);
                case MSElementType.LineString: return new LineStringElement (eh);
                case MSElementType.Shape: return new ShapeElement (eh);
                default: return new DisplayableElement (eh);
                }
            }

        /// <summary>The element's id in its file.</summary>
        public unsafe ElementId ElementId { get { return new ElementId (Module1.ElementRef_GetElementId (NativeElementRef)); } }
        /// <summary>The element's type.</summary>
        public unsafe MSElementType ElementType { get { return (MSElementType)Module1.ElementRef_GetElementType (NativeElementRef); } }
        /// <summary>The element's level.</summary>
        public unsafe LevelId LevelId { get { return new LevelId (Module1.ElementRef_GetLevel (NativeElementRef)); } }
        /// <summary>The model that holds the element.</summary>
        public unsafe DgnModel DgnModel { get { Bentley.DgnPlatform.DgnModel* model = Module1.ElementRef_GetDgnModel (NativeElementRef); return null == model ? null : DgnModel.GetManagedDgnModel (model); } }
        /// <summary>The model that holds the element.</summary>
        public DgnModelRef DgnModelRef { get { return DgnModel; } }
        /// <summary>False once the element is deleted from its model.</summary>
        public unsafe bool IsValid { get { return null != m_native && !Module1.ElementRef_IsDeleted (NativeElementRef); } }

        /// <summary>Deletes the element from its model; ElementNotFound when it is already gone.</summary>
        public unsafe StatusInt DeleteFromModel () { return new StatusInt (Module1.ElementRef_Delete (NativeElementRef)); }

        public void Dispose () { Dispose (true); GC.SuppressFinalize (this); }
        protected virtual unsafe void Dispose (bool disposing)
            {
            Module1.ElementHandle_Free (m_native);
            m_native = null;
            }
        }

    /// <summary>An element that is drawn: it has level, symbology and range.</summary>
    public partial class DisplayableElement : Element
        {
        internal unsafe DisplayableElement (Bentley.DgnPlatform.ElementHandle* eh) : base (eh) { }
        protected DisplayableElement () { }
        }
    }

namespace Bentley.DgnPlatformNET.DgnEC
    {
    /// <summary>An EC instance held in a design file: on an element, a model or the file itself.</summary>
    public partial interface IDgnECInstance : IECInstance
        {
        DgnFile File { get; }
        DgnModelRef ModelRef { get; }
        Element Element { get; }
        ushort ProviderId { get; }
        uint LocalId { get; }
        bool HasPathBasedId { get; }
        DgnModel Model { get; }
        Bentley.EC.Persistence.Query.SelectCriteria SelectClause { get; set; }
        }

    /// <summary>An EC relationship instance held in a design file.</summary>
    public partial interface IDgnECRelationshipInstance : IDgnECInstance, IECRelationshipInstance
        {
        }
    }
