/*
 * Managed wrappers over native DgnPlatform objects: element subclasses built from a native
 * ElementHandle, a DgnAttachment reference wrapper, a DgnColorMap, and small parameter holders.
 * Each element class has an internal static factory that wraps a handle pointer, plus As...
 * methods that hand the element to a query or edit type. DgnAttachment sends every member through
 * GetDgnAttachmentP, which throws once AppDataCleanup has marked the object invalid. It also keeps
 * a lazily created Hashtable of caller-supplied application data. DgnColorMap owns a native map
 * pointer and a release marshaller that Dispose uses, while DisplayStyleFlags and the byte-buffer
 * classes copy or reserve raw native memory.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Bentley.Exceptions;
using Bentley.DgnPlatformNET.Elements;


namespace Bentley.DgnPlatformNET.Elements
    {
public partial class Type2Element:
Bentley.DgnPlatformNET.Elements.ComplexHeaderElement
{    internal static unsafe
Bentley.DgnPlatformNET.Elements.Element
        GetType2Element(
Bentley.DgnPlatform.ElementHandle*
        eh)
    {
        // Each call wraps the given handle in a new managed object; no existing wrapper is looked
        // up.
        return
        new Type2Element(eh);
}}


public partial class CellHeaderElement:
Bentley.DgnPlatformNET.Elements.Type2Element
{    internal static unsafe
Bentley.DgnPlatformNET.Elements.Element
        GetCellHeaderElement(
Bentley.DgnPlatform.ElementHandle*
        eh)
    {
        return
        new CellHeaderElement(eh);
    }


        #region Cell Methods


        /// <summary>
        /// Extracts a CellQuery element and makes this element available as a managed C# object.
        /// </summary>
        /// <returns>A CellQuery representation of this element.
        /// </returns>

        
    public CellQuery     AsCellQuery()
        {
            // Gives this header to CellQuery, which provides the cell-specific query view of the
            // same element.
            return CellQuery.GetAsCellQuery(this);
        }
    #endregion
}
}
namespace Bentley.DgnPlatformNET
    {
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;
using Bentley.Exceptions;


public partial class RegionParams
{
     /// <summary>
     /// Raw storage for the native region parameters, allocated as a fixed 112-byte block.
     /// </summary>
     private byte[]
m_native;
    public RegionParams()
    {
        // Every new instance starts with all 112 bytes zeroed, as for any new byte array.
        m_native = new byte[112];
    }
}
}
namespace Bentley.DgnPlatformNET.Elements
    {


public partial class AssocRegionCellHeaderElement:
Bentley.DgnPlatformNET.Elements.Type2Element
{    internal static unsafe
Bentley.DgnPlatformNET.Elements.Element
        GetAssocRegionCellHeaderElement(
Bentley.DgnPlatform.ElementHandle*
        eh)
    {
        // Creates a new wrapper for each call, like the other element factories in this file.
        return
        new AssocRegionCellHeaderElement(eh);
    }


        
        #region Property Query Methods


        /// <summary>
        /// Creates a ComplexerHeaderElement that has query access to all properties
        /// of a CurvePathEdit element.
        /// </summary>
        /// <returns>A complexerHeader element object providing property query/init access to
        /// a CurvePathEdit element</returns>

        
    public CurvePathEdit     AsCurvePathEdit()
        {
            // Each As... method passes this element to a static factory on the target type, which
            // returns that type's view of the element.
            return CurvePathEdit.GetAsCurvePathEdit(this);
        }


        /// <summary>
        /// Creates a ComplexerHeaderElement that has query access to all properties
        /// of a AssocRegion element.
        /// </summary>
        /// <returns>A complexerHeader element object providing property query/init access to
        /// a AssocRegion element</returns>

        
    public AssocRegionQuery     AsAssocRegionQuery()
        {
            return AssocRegionQuery.GetAsAssocRegionQuery(this);
        }


        /// <summary>
        /// Creates a ComplexerHeaderElement that has query access to all properties
        /// of a AreaFillProperties element.
        /// </summary>
        /// <returns>A complexerHeader element object providing property query/init access to
        /// a AreaFillProperties element</returns>

        
    public AreaFillPropertiesEdit     AsAreaFillPropertiesEdit()
        {
            return AreaFillPropertiesEdit.GetAsAreaFillPropertiesEdit(this);
        }
    #endregion
}
}
namespace Bentley.DgnPlatformNET
    {
    using System;
    using System.Collections.Generic;
    using System.Collections;
    using Bentley.Exceptions;
    

public unsafe partial class DgnAttachment:
Bentley.DgnPlatformNET.DgnModelRef
{    
    /// <summary>
    /// Cleared by AppDataCleanup; while false, GetDgnAttachmentP throws and so every member that
    /// reads the native attachment throws.
    /// </summary>
    private bool
        m_objectIsValid;


        
    /// <summary>
    /// Native attachment read and written by every property and method below through
    /// GetDgnAttachmentP.
    /// </summary>
    private unsafe
        Bentley.DgnPlatform.DgnAttachment*
        m_native;


    
    
    private unsafe
        DgnAttachmentMapAppData*
        m_appData;


    /// <summary>
    /// Records whether this wrapper owns the native attachment; it is not read in the code here.
    /// </summary>
    private bool
        m_isOwner;
    /// <summary>
    /// Created on the first SetApplicationData call; it stays null until then, and the find and
    /// remove methods handle that case.
    /// </summary>
    private System.Collections.Hashtable
        m_applicationData;

    /// <summary>
    /// Single gate to the native pointer: it checks validity first, so a wrapper whose native side
    /// has been cleaned up fails with DgnPlatformNetException instead of using a stale pointer.
    /// </summary>
    internal unsafe
        Bentley.DgnPlatform.DgnAttachment*
        GetDgnAttachmentP ()
    {
        if (false == m_objectIsValid)
            {
            // The exception is passed through ThrowingPolicy.Apply, and whatever that returns is
            // what gets thrown.
            throw ThrowingPolicy.Apply (new DgnPlatformNetException ("Invalid DgnAttachment"));
            }
        
        return m_native;
    }




internal override unsafe
Bentley.DgnPlatform.DgnModelRef*
        GetNativeDgnModelRefP ()
        {
        // The attachment pointer is cast straight to the native DgnModelRef pointer, so model-ref
        // calls act on this attachment and run the same validity check.
        return (Bentley.DgnPlatform.DgnModelRef*)
        GetDgnAttachmentP();
        }
    /// <summary>
    /// Returns the existing managed wrapper for a native attachment when there is one, so the same
    /// native object keeps one identity along with its events and application data; otherwise it
    /// builds a new wrapper with false as the second constructor argument.
    /// </summary>
    internal static unsafe
        DgnAttachment
        GetManagedDgnAttachment
        (Bentley.DgnPlatform.DgnAttachment* nativeDgnAttachment)
        {
        DgnAttachment found = FindManagedDgnAttachment (nativeDgnAttachment);
        if (null != found)
            {
            return found;
            }
        return new DgnAttachment (nativeDgnAttachment, false);
        }    internal void
        AppDataCleanup ()
    {
        // Handlers run before the object is marked invalid, so they can still read attachment
        // properties while the event is raised; after this method, every native access throws.
        if (null != OnCleanup)
            {
            OnCleanup (this, System.EventArgs.Empty);
            }
        m_objectIsValid = false;
    }
    internal void
        AppDataCacheRelease ()
    {
        // Unlike AppDataCleanup, this leaves the object valid, so members keep working after the
        // event.
        if (null != OnCacheReleased)
            {
            OnCacheReleased (this, System.EventArgs.Empty);
            }

    }


    public event  System.EventHandler<System.EventArgs>
        OnCacheReleased;




    public event  System.EventHandler<System.EventArgs>
        OnCleanup;




public
        System.String
    AttachModelName
{
// The native name is converted to a managed string on every read; nothing is cached.
get{unchecked
{System.String aret;
{
aret
=

    Bentley.DgnPlatformNET.Convert.ToManaged(
    Bentley.DgnPlatform.DgnAttachment.GetAttachModelName(
    GetDgnAttachmentP()));
}return aret;}}}




public
        System.Boolean
    IsMissingFile
{
get{unchecked
{System.Boolean aret;
{
aret
=

    Bentley.DgnPlatform.DgnAttachment.IsMissingFile(
    GetDgnAttachmentP());
}return aret;}}}




public
        System.Boolean
    IsMissingModel
{
get{unchecked
{System.Boolean aret;
{
aret
=

    Bentley.DgnPlatform.DgnAttachment.IsMissingModel(
    GetDgnAttachmentP());
}return aret;}}}




public
        System.Boolean
    IsRightNotGranted
{
get{unchecked
{System.Boolean aret;
{
aret
=

    Bentley.DgnPlatform.DgnAttachment.IsRightNotGranted(
    GetDgnAttachmentP());
}return aret;}}}




public
        System.Boolean
    IsRevisionNotAvailable
{
get{unchecked
{System.Boolean aret;
{
aret
=

    Bentley.DgnPlatform.DgnAttachment.IsRevisionNotAvailable(
    GetDgnAttachmentP());
}return aret;}}}




public
        System.Boolean
    IsMissingGeoCoordApp
{
get{unchecked
{System.Boolean aret;
{
aret
=

    Bentley.DgnPlatform.DgnAttachment.IsMissingGeoCoordApp(
    GetDgnAttachmentP());
}return aret;}}}




public
        System.Boolean
    IsMissingGeoCoordSys
{
get{unchecked
{System.Boolean aret;
{
aret
=

    Bentley.DgnPlatform.DgnAttachment.IsMissingGeoCoordSys(
    GetDgnAttachmentP());
}return aret;}}}




public
        System.Double
    StoredScale
{
get{unchecked
{System.Double aret;
{
aret
=

    Bentley.DgnPlatform.DgnAttachment.GetStoredScale(
    GetDgnAttachmentP());
}return aret;}}
set
{
    // The setter calls native code right away; whether anything is saved to the model is left to
    // WriteToModel or Rewrite.
    Bentley.DgnPlatform.DgnAttachment.SetStoredScale(
    GetDgnAttachmentP(), value);
}}




public
        System.Double
    DisplayScale
{
get{unchecked
{System.Double aret;
{
aret
=

    Bentley.DgnPlatform.DgnAttachment.GetDisplayScale(
    GetDgnAttachmentP());
}return aret;}}
set
{
    Bentley.DgnPlatform.DgnAttachment.SetDisplayScale(
    GetDgnAttachmentP(), value);
}}




public
        System.Boolean
    IsLocateLocked
{
get{unchecked
{System.Boolean aret;
{
aret
=

    Bentley.DgnPlatform.DgnAttachment.IsLocateLocked(
    GetDgnAttachmentP());
}return aret;}}}




public
        DgnAttachmentLocateStatus
    LocateStatus
{
get{{
// The native locate status is cast to the managed enum by value, so the two enums must share
// numeric values.
return (
    Bentley.DgnPlatformNET.DgnAttachmentLocateStatus)
    Bentley.DgnPlatform.DgnAttachment.GetLocateStatus(
    GetDgnAttachmentP());
}}}




public
        System.Boolean
    IsSnapLocked
{
get{unchecked
{System.Boolean aret;
{
aret
=

    Bentley.DgnPlatform.DgnAttachment.IsSnapLocked(
    GetDgnAttachmentP());
}return aret;}}}




public
        System.Boolean
    IsDisplayed
{
get{unchecked
{System.Boolean aret;
{
aret
=

    Bentley.DgnPlatform.DgnAttachment.IsDisplayed(
    GetDgnAttachmentP());
}return aret;}}}




public
        LevelId
    DgnAttachmentLevel
{
get{unchecked
{Bentley.DgnPlatformNET.LevelId aret = default(Bentley.DgnPlatformNET.LevelId);
{
aret.m_levelId
=

    Bentley.DgnPlatform.DgnAttachment.GetAttachmentLevel(
    GetDgnAttachmentP());
}return aret;}}
set
{
    Bentley.DgnPlatform.DgnAttachment.SetAttachmentLevel(
    GetDgnAttachmentP(), value.m_levelId);
}}




public
        System.Int32
    NestDepth
{
get{unchecked{
// The native depth is widened to Int32 on read; the setter narrows it back to UInt16.
return
(System.Int32)
    Bentley.DgnPlatform.DgnAttachment.GetNestDepth(
    GetDgnAttachmentP());
}}
set
{
    // The cast to UInt16 holds only 0 to 65535: in an unchecked context 70000 becomes 4464 (70000
    // - 65536) and -1 becomes 65535, while in a checked context the cast throws.
    Bentley.DgnPlatform.DgnAttachment.SetNestDepth(
    GetDgnAttachmentP(), (System.UInt16)value);
}}




public
        System.Boolean
    DoNotDisplayAsNested
{
get{unchecked{
// Convert.ToBoolean turns the native result into a managed bool before it is returned.
return
System.Convert.ToBoolean(
    Bentley.DgnPlatform.DgnAttachment.DoNotDisplayAsNested(
    GetDgnAttachmentP()));
}}
set
{
    Bentley.DgnPlatform.DgnAttachment.SetDoNotDisplayAsNested(
    GetDgnAttachmentP(), value);
}}




public
        System.Boolean
    IsInSS
{
get{unchecked
{System.Boolean aret;
{
// The native call is StoredInSpatialSolution, so IsInSS reports that flag.
aret
=

    Bentley.DgnPlatform.DgnAttachment.StoredInSpatialSolution(
    GetDgnAttachmentP());
}return aret;}}}




public
        System.Boolean
    IsClipped
{
get{unchecked
{System.Boolean aret;
{
aret
=

    Bentley.DgnPlatform.DgnAttachment.IsClipped(
    GetDgnAttachmentP());
}return aret;}}}




public
        Bentley.DgnPlatformNET.ElementId
    ClipElementId
{
get{unchecked
{Bentley.DgnPlatformNET.ElementId
        elemId;
    // The managed ElementId is built by copying the native id into its m_elementId field.
    elemId.m_elementId
        =

    Bentley.DgnPlatform.DgnAttachment.GetClipElementId(
    GetDgnAttachmentP())
;
return elemId;}}
set
{
    Bentley.DgnPlatform.DgnAttachment.SetClipElementId(
    GetDgnAttachmentP(), value.m_elementId);
}}




public
        System.UInt32
    ClipPointCount
{
get{unchecked
{System.UInt32 aret;
{
aret
=

    Bentley.DgnPlatform.DgnAttachment.GetClipPointCount(
    GetDgnAttachmentP());
}return aret;}}}




public
        System.Boolean
    HasBackClip
{
get{unchecked
{System.Boolean aret;
{
aret
=

    Bentley.DgnPlatform.DgnAttachment.HasBackClip(
    GetDgnAttachmentP());
}return aret;}}}




public
        System.Boolean
    HasFrontClip
{
get{unchecked
{System.Boolean aret;
{
aret
=

    Bentley.DgnPlatform.DgnAttachment.HasFrontClip(
    GetDgnAttachmentP());
}return aret;}}}




public
        System.Double
    FrontClipDepth
{
get{unchecked
{System.Double aret;
{
aret
=

    Bentley.DgnPlatform.DgnAttachment.GetFrontClipDepth(
    GetDgnAttachmentP());
}return aret;}}
set
{
    Bentley.DgnPlatform.DgnAttachment.SetFrontClipDepth(
    GetDgnAttachmentP(), value);
}}




public
        System.Double
    BackClipDepth
{
get{unchecked
{System.Double aret;
{
aret
=

    Bentley.DgnPlatform.DgnAttachment.GetBackClipDepth(
    GetDgnAttachmentP());
}return aret;}}
set
{
    Bentley.DgnPlatform.DgnAttachment.SetBackClipDepth(
    GetDgnAttachmentP(), value);
}}




public
        System.Boolean
    IsRotateClipping
{
get{unchecked
{System.Boolean aret;
{
aret
=

    Bentley.DgnPlatform.DgnAttachment.GetRotateClipping(
    GetDgnAttachmentP());
}return aret;}}}




public
        System.String
    LogicalName
{
get{unchecked
{System.String aret;
{
aret
=

    Bentley.DgnPlatformNET.Convert.ToManaged(
    Bentley.DgnPlatform.DgnAttachment.GetLogicalName(
    GetDgnAttachmentP()));
}return aret;}}}




public
        System.String
    AttachDescription
{
get{unchecked
{System.String aret;
{
aret
=

    Bentley.DgnPlatformNET.Convert.ToManaged(
    Bentley.DgnPlatform.DgnAttachment.GetAttachDescription(
    GetDgnAttachmentP()));
}return aret;}}}




public
        ReferenceSynchOption     
    SynchWithNamedView
{
get{{
return (
    Bentley.DgnPlatformNET.ReferenceSynchOption)
    Bentley.DgnPlatform.DgnAttachment.GetSynchWithNamedView(
    GetDgnAttachmentP());
}}
set
{
    // The managed option is cast to the native enum by value on write, just as the getter casts
    // the native value back.
    Bentley.DgnPlatform.DgnAttachment.SetSynchWithNamedView(
    GetDgnAttachmentP(), (Bentley.DgnPlatform.ReferenceSynchOption)value);
}}


        /// <summary>
        /// Calls DgnAttachment::WriteToModel
        /// </summary>
        /// <param name="loadRasterRefs">if true, WriteToModle will load raster references before writing
        /// to them.</param>


        
    public
        StatusInt
    WriteToModel(

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool
        loadRasterRefs)
    {
        StatusInt
            stat;



        // The third native argument is always false, so callers can only choose loadRasterRefs.
        stat.m_status =

            Bentley.DgnPlatform.DgnAttachment.WriteToModel(
            GetDgnAttachmentP(), loadRasterRefs, false);




        return stat;
    }


        /// <summary>
        /// Rewrites the attachment data, if the values of the attachment, have changed. Default behavior
        /// is to write both attachment and display (levels etc) settings.
        /// </summary>
        /// <param name="writeSettings">Write the core attachment settings. If both is true, default
        /// behavior</param>
        /// <param name="writeLevelDisplaySettings">Write the levels/color/styles settings of the
        /// attachment. If both is true, default behavior</param>


        
    public
        StatusInt
    Rewrite(

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool
        writeSettings,

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool
        writeLevelDisplaySettings)
    {
        StatusInt
            stat;



        // Both flags go to native Rewrite unchanged; passing true for both gives the default of
        // writing the core and the level display settings.
        stat.m_status =

            Bentley.DgnPlatform.DgnAttachment.Rewrite(
            GetDgnAttachmentP(), writeSettings, writeLevelDisplaySettings);




        return stat;
    }


        /// <summary>
        /// Returns the ElementId of the reference element for this attachment.
        /// </summary>


        
    public
        Bentley.DgnPlatformNET.ElementId
    GetElementId()
    {
        ElementId
            elemId;



        // Reads the id of the reference element that stores this attachment and wraps it in a
        // managed ElementId.
        elemId.m_elementId =

            Bentley.DgnPlatform.DgnAttachment.GetElementId(
            GetDgnAttachmentP())
;



        return elemId;
    }
    /// <summary>
    /// Adds a specified ApplicationData for the given key. An unlimited number
    /// of ApplicationData can be set this way.
    /// </summary>
    /// <param name="key">
    /// Key to store ApplicationData with. Used to later be able to find the
    /// application data.
    /// </param>
    /// <param name="applicationData">
    /// The states to store under the given key
    /// </param>
    /// <seealso cref="RemoveApplicationData"/>
    /// <seealso cref="FindApplicationData"/>

    
    public void
        SetApplicationData
    (object
        key,

    object
        applicationData)
    {
        // The table is created here on first use, so an attachment that never stores application
        // data never allocates one.
        if(null == m_applicationData)
            {
            
            m_applicationData
                =
                new System.Collections.Hashtable();
            }




        
        // Hashtable.Add throws ArgumentException if the key is already present and
        // ArgumentNullException for a null key; to replace a value, call RemoveApplicationData
        // first.
        m_applicationData.Add(key, applicationData);
    }
    /// <summary>
    /// Removes the application data for the specified key.
    /// </summary>
    /// <param name="key">
    /// The key to operate on.
    /// </param>
    /// <seealso cref="SetApplicationData"/>
    /// <seealso cref="FindApplicationData"/>

    
    public void
        RemoveApplicationData
    (object
        key)
    {






        System.Collections.Hashtable
            table
            = m_applicationData;
        // Does nothing when no data has ever been set; Hashtable.Remove also ignores a key that is
        // not present.
        if (null != table)
            table.Remove(key);
    }
    /// <summary>
    /// Use this method to get ApplicationData, that has been stored with this attachment
    /// using the SetApplicationData method.
    /// </summary>
    /// <param name="key">
    /// The key to operate on.
    /// </param>
    /// <returns>
    /// Returns the set application data, if found or null if ApplicationData with given
    /// key is not found.
    /// </returns>
    /// <seealso cref="SetApplicationData"/>

    
    public object
        FindApplicationData
    (object
        key)
    {






        {
            
            System.Collections.Hashtable table = m_applicationData;
            if (null == table)
                return null;
            // The Hashtable indexer returns null for a missing key, so a missing key and a stored
            // null value look the same to the caller.
            return table[key];
            }
    }




public
        Bentley.DgnPlatformNET.DgnModelRef
    GetParent()
    {
        // The parent may be a model or another attachment, so the general DgnModelRef conversion
        // is used.
        return
        Bentley.DgnPlatformNET.Convert.DgnModelRefToManaged(
        Bentley.DgnPlatform.DgnAttachment.GetParentDgnModelRef(
        GetDgnAttachmentP()))
;
    }




public
        Bentley.DgnPlatformNET.DgnAttachment
    GetParentDgnAttachment()
    {
        // Converts through Convert.DgnAttachmentToManaged, which may give back an existing wrapper
        // rather than a new one.
        return
        Bentley.DgnPlatformNET.Convert.DgnAttachmentToManaged(
        Bentley.DgnPlatform.DgnAttachment.GetParentDgnAttachment(
        GetDgnAttachmentP()))
;
    }




public
        Bentley.DgnPlatformNET.DgnAttachment
    GetBaseDgnAttachment()
    {
        return
        Bentley.DgnPlatformNET.Convert.DgnAttachmentToManaged(
        Bentley.DgnPlatform.DgnAttachment.GetBaseDgnAttachment(
        GetDgnAttachmentP()))
;
    }

public
        void
    SetAttachMoniker(

    Bentley.DgnPlatformNET.DgnDocumentMoniker
        dgnDocumentMoniker)
{
// The native moniker pointer is taken without ownership. KeepAlive below keeps
// dgnDocumentMoniker from being collected until the native call has used it.
var nativeMoniker =
DgnDocumentMoniker.GetNativeDgnDocumentMonikerP(dgnDocumentMoniker, false);
    Bentley.DgnPlatform.DgnAttachment.SetAttachMoniker(
    GetDgnAttachmentP()
,
    nativeMoniker);
    GC.KeepAlive(dgnDocumentMoniker);
    
}




public
        Bentley.GeometryNET.DMatrix3d
    GetRotation()
    {
        // Copies the native rotation matrix into a managed DMatrix3d.
        return
        Convert.RotMatrixToManaged(
        Bentley.DgnPlatform.DgnAttachment.GetRotation(
        GetDgnAttachmentP()))
;
    }




public
        Bentley.GeometryNET.DPoint3d
    GetRefOrigin()
    {
        return
        Bentley.DgnPlatformNET.Convert.DPoint3dToManaged(
        Bentley.DgnPlatform.DgnAttachment.GetRefOrigin(
        GetDgnAttachmentP()))
;
    }




public
        void
    SetScaleMode(

    Bentley.DgnPlatformNET.DgnAttachment.ScaleMode
        scaleMode)
{
    // The managed ScaleMode is cast to the native enum by number, so TrueScale 0, StorageUnits 1
    // and Direct 2 must match the native values.
    Bentley.DgnPlatform.DgnAttachment.SetScaleMode(
    GetDgnAttachmentP()
,

    (Bentley.DgnPlatform.DgnAttachment.ScaleMode)
        scaleMode);


    
}




public
        Bentley.DgnPlatformNET.DgnAttachment.ScaleMode
    GetScaleMode()
    {
        return
        (Bentley.DgnPlatformNET.DgnAttachment.ScaleMode)
        Bentley.DgnPlatform.DgnAttachment.GetScaleMode(
        GetDgnAttachmentP())
;
    }




public
        void
    SetLocateLock(

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        System.Boolean
        doLock)
{
    Bentley.DgnPlatform.DgnAttachment.SetLocateLock(
    GetDgnAttachmentP()
,

        doLock);


    
}




public
        void
    SetSnapLock(

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        System.Boolean
        doLock)
{
    Bentley.DgnPlatform.DgnAttachment.SetSnapLock(
    GetDgnAttachmentP()
,

        doLock);


    
}




public
        void
    SetIsDisplayed(

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        System.Boolean
        state,

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        System.Boolean
        loadIfNecessary,

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        System.Boolean
        processAffected)
{
    // All three flags go to native code unchanged; loading the reference and processing affected
    // elements happen there.
    Bentley.DgnPlatform.DgnAttachment.SetIsDisplayed(
    GetDgnAttachmentP()
,
        state,
        loadIfNecessary,
        processAffected);


    
}




public
        System.Boolean
    DoesLevelControlDisplay()
    {
        return
        Bentley.DgnPlatform.DgnAttachment.DoesLevelControlDisplay(
        GetDgnAttachmentP())
;
    }




public
        void
    SetLevelControlsDisplay(

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        System.Boolean
        doesLevelControlDisplay)
{
    Bentley.DgnPlatform.DgnAttachment.SetLevelControlsDisplay(
    GetDgnAttachmentP()
,

        doesLevelControlDisplay);


    
}




public
        System.Int32
    MoveNestedAttachmentsToParent(

    System.Int32
        nestDepth,

    Bentley.DgnPlatformNET.ViewGroup
        viewGroup)
{
// The view group is converted to its native pointer, with true as the second argument, before the
// native call.
var nativeViewGroup =
ViewGroup.GetNativeViewGroupP(viewGroup, true);
        System.Int32
            retVal;



        // Returns the native call's Int32 result unchanged.
        retVal =

            Bentley.DgnPlatform.DgnAttachment.MoveNestedAttachmentsToParent(
            GetDgnAttachmentP()
,

        nestDepth,
            nativeViewGroup)
;


        return retVal;
    }




public
        System.Boolean
    IsHighlighted(

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        System.Boolean
        checkParents)
    {
        // With checkParents true the native call also looks at parent attachments, not just this
        // one.
        return
        Bentley.DgnPlatform.DgnAttachment.IsHighlighted(
        GetDgnAttachmentP()
,

        checkParents)
;
    }




public
        Bentley.GeometryNET.DMatrix3d
    GetClipRotMatrix()
    {
        return
        Convert.RotMatrixToManaged(
        Bentley.DgnPlatform.DgnAttachment.GetClipRotMatrix(
        GetDgnAttachmentP()))
;
    }




public
        void
    SetRotateClipping(

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        System.Boolean
        yesNo)
{
    Bentley.DgnPlatform.DgnAttachment.SetRotateClipping(
    GetDgnAttachmentP()
,

        yesNo);


    
}




public
        void
    SetUniqueLogical()
    {
        Bentley.DgnPlatform.DgnAttachment.SetUniqueLogical(
        GetDgnAttachmentP());


    
}




public
        StatusInt
    ApplyStandardView(

    StandardView
        stdview,

    System.Double
        userScale,

    System.Double
        acsScale)
    {
        StatusInt
            stat;



        // The managed StandardView is cast to the native enum by value, and both scale factors are
        // passed through unchanged.
        stat.m_status =

            Bentley.DgnPlatform.DgnAttachment.ApplyStandardView(
            GetDgnAttachmentP()
,

        (Bentley.DgnPlatform.StandardView)
        stdview,
        userScale,
        acsScale)
;



        return stat;
    }
        /// <summary>
        /// The numbers are fixed because SetScaleMode and GetScaleMode cast this enum to and from
        /// the native one by value.
        /// </summary>
        public enum ScaleMode:int
            {
            TrueScale                                    =0,
            StorageUnits                                 =1,
            Direct                                       =2,
            }
        }


public class ApplyViewClipOptions
{
     /// <summary>
     /// Raw storage for the native clip options, three bytes all zero when created.
     /// </summary>
     private byte[]
m_native;
    internal byte[] GetNative()
    {
        // Returns the buffer itself rather than a copy, so writes by the caller change these
        // options.
        return m_native;
    }

    public ApplyViewClipOptions()
    {
        m_native = new byte[3];
    }
}
}
namespace Bentley.DgnPlatformNET
    {
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.CompilerServices;
using Bentley.Exceptions;


/// <summary>
/// Plain holder whose public fields the constructor sets once; they can be reassigned later.
/// </summary>
public class ColorInformation
{

    public ColorInformation(
Bentley.DgnPlatformNET.RgbColorDef
        definition,

System.UInt32
        colorIndex,

    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        System.Boolean
        isTrueColor,

System.String
        bookName,

System.String
        colorName)
    {
        ColorDefinition        = definition;
        ColorIndex             = colorIndex;
        IsTrueColor            = isTrueColor;
        BookName               = bookName;
        ColorName              = colorName;
    }

        public
        Bentley.DgnPlatformNET.RgbColorDef
    ColorDefinition;


        public
        System.UInt32
    ColorIndex;


    
    
    public
        System.Boolean
    IsTrueColor;


        
        public
        System.String
    BookName;


        
        public
        System.String
    ColorName;
}


public unsafe partial class DgnColorMap:
System.IDisposable
{    
    private unsafe
        Bentley.DgnPlatform.DgnColorMap*
        m_native;


        
    /// <summary>
    /// Frees m_native in Dispose: Release on explicit disposal and SupressErrorsRelease from the
    /// finalizer path.
    /// </summary>
    private unsafe
        ReleaseMarshaller
        *m_marshaller;


    // This object is here so that a model can stay in scope until all color maps are done with.
    private object
        m_container; //  Models or DgnFiles can have color maps. Only need to keep it in scope for the duration of the use of this DgnColorMap.


    public enum
        Entry
    {
        /// <summary>
        /// Indicates an error
        /// </summary>
        None =
            0,




        /// <summary>
        /// Allowed range for an index is [ColorCount-1, 0]
        /// </summary>
        ColorCount =
            256,




        /// <summary>
        /// 255 is the last valid index (ColorCount - 1), which this map uses for the background
        /// color.
        /// </summary>
        Background =
            255,




        /// <summary>
        /// -1 lies outside 0 to 255, so it can never be a real map index.
        /// </summary>
        Invalid =
            -1,
    }




    public void
        SetColor(
        int               index,
        RgbColorDef      colorDefinition)
    {
        // The color goes in as the 32-bit value from ToInt, written at the slot address that
        // InternalPtr returns for index; only 0 to 255 (ColorCount - 1) names an entry.
        unsafe
        {
            *(int*)Bentley.DgnPlatform.DgnColorMap.InternalPtr(m_native, index) = colorDefinition.ToInt();
        }
    }





    /// <summary>
    /// Find the index of the closest match in the color map to the given RGB.
    /// </summary>
    /// <param name="colorDef">
    /// The RGB to search for.
    /// </param>
    /// <returns>
    /// Returns the index of the closest match.
    /// </returns>

    
    public uint
        FindClosestMatch(
        RgbColorDef     colorDef)
    {
        // Calls the two-argument overload with null as the second argument.
        return FindClosestMatch(colorDef, null);
    }








    
    /// <summary>
    /// Returns the color map for the specified model.
    /// </summary>

    
    public static DgnColorMap
        GetForDisplay(
        DgnModelRef       modelRef)
    {
        // With true as the second argument, the model ref is converted to its native pointer
        // before the native lookup.
        Bentley.DgnPlatform.DgnColorMap* nativeDgnColorMapPointer =
            Bentley.DgnPlatform.DgnColorMap.GetForDisplay(DgnModelRef.GetNativeDgnModelRefP(modelRef, true));
        if (null != modelRef)
            {
// KeepAlive keeps modelRef reachable until the native call that uses its pointer has finished.
GC.KeepAlive(modelRef);
            }

        // modelRef is passed along with the native pointer to Convert.DgnColorMapToManaged.
        return Convert.DgnColorMapToManaged(nativeDgnColorMapPointer, modelRef);
    }






    
    /// <summary>
    /// Returns the color map for the specified file.
    /// </summary>
    /// <returns>
    /// Returns the color map if the DgnFile has one.
    /// </returns>

    
    public static DgnColorMap
        GetForFile(DgnFile dgnFile)
    {
        Bentley.DgnPlatform.DgnColorMap* nativeDgnColorMapPointer =
            Bentley.DgnPlatform.DgnColorMap.GetForFile(DgnFile.GetNativeDgnFileP(dgnFile, true));
        if (null != dgnFile)
            {
// Keeps dgnFile alive until the native GetForFile call that uses its pointer has returned.
GC.KeepAlive(dgnFile);
            }

        return Convert.DgnColorMapToManaged(nativeDgnColorMapPointer, dgnFile);
    }
[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
protected virtual void Dispose(
[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
bool disposing)
{
if (disposing)
{
    unsafe
    {
// Release runs only when a marshaller exists; both pointers are then set to null, so a second
// Dispose finds no marshaller and releases nothing again.
if (null != m_marshaller)
{m_marshaller->Release((void*)m_native);
}}m_marshaller = null;
    m_native = null;}
else
{
try
{
    unsafe
    {
// On the finalizer path the release goes through SupressErrorsRelease rather than Release.
if (null != m_marshaller)
{m_marshaller->SupressErrorsRelease((void*)m_native);
}}m_marshaller = null;
    m_native = null;}
finally
{System.GC.SuppressFinalize(this);}}
}
public void Dispose()
{
// SuppressFinalize after explicit disposal stops the finalizer path from running a second release.
Dispose(true);
System.GC.SuppressFinalize(this);
}}


    /// <exclude/>


        [StructLayout(LayoutKind.Explicit, Pack = 16)]
public partial struct
    DisplayStyleFlags
{
    /// <summary>
    /// The only field, one 32-bit word at offset 0 that holds the flag bits.
    /// </summary>
    [FieldOffset(0)]
private int m__0;
    internal
        unsafe
        void
        SetNative(
        Bentley.DgnPlatform.DisplayStyleFlags* displayStyleFlags)
    {
        // Copies the first four bytes of the native flags structure as one int, so the managed
        // value is a snapshot that does not track later native changes.
        m__0
            =
            *(int*)displayStyleFlags;
    }
    /// <summary>
    /// The call to this() zeroes the struct first, which C# requires before an instance method such
    /// as SetNative can be called in a struct constructor.
    /// </summary>
    internal unsafe DisplayStyleFlags(
        Bentley.DgnPlatform.DisplayStyleFlags* native) : this()
    {
        SetNative(native);
    }




}
}
