/*
 * Wraps native named-view objects for .NET: a DgnFile's collection of named views, an enumerator
 * over it, a property bitmask, and the named view itself. Each wrapper holds a raw native pointer
 * and mostly forwards its work to functions in Methods, casting between managed and native enums
 * and turning native strings and objects into managed ones through Convert. For enumeration,
 * NamedViewCollection.GetEnumerator hands its native pointer and owning DgnFile to a new
 * NamedViewEnumerator, which tracks whether it has a current position and reads the current view
 * through GetMember. Where another wrapper's pointer is passed to a native call, GC.KeepAlive
 * after the call keeps that wrapper alive until the call returns. Explicit disposal and the
 * finalizer path call different native release functions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using Bentley.GeometryNET;
using Bentley.DgnPlatform;

namespace Bentley.DgnPlatformNET
    {	
    public partial class NamedViewEnumerator : System.Collections.Generic.IEnumerator <NamedView>
        {
        #region IEnumerator<NamedView> Members
        /// <summary>
        /// Rewinds by clearing m_haveIndex only; m_native and m_data are kept, so a reset
        /// enumerator goes on using the same native iteration data.
        /// </summary>
        public virtual void Reset()
            {
            m_haveIndex = false;
            }

        /// <summary>
        /// Both the non-generic and the generic Current call GetMember on every read, so they
        /// return the same view for the same position.
        /// </summary>
        object System.Collections.IEnumerator.Current { get { return GetMember(); } }
        public virtual NamedView Current { get { return GetMember(); } }
        #endregion

        #region Native Wrapper
        /// <summary>
        /// This is the collection's native pointer, shared with the NamedViewCollection that
        /// created this enumerator; Dispose here releases only m_data, not this collection.
        /// </summary>
        private unsafe Bentley.DgnPlatform.NamedViewCollection*        m_native;
        /// <summary>
        /// Owning file, passed through unchanged from the collection that created the enumerator.
        /// </summary>
        DgnFile                     m_container;
        /// <summary>
        /// Reset clears this flag to mark that the enumerator has no current position.
        /// </summary>
        bool                        m_haveIndex;
        /// <summary>
        /// Native per-enumerator state, freed with Methods.Delete on both disposal paths.
        /// </summary>
        private unsafe NamedViewEnumeratorData* m_data;

        /// <summary>
        /// DisposeData and FinalizeData release m_data in the same way, so the explicit path and
        /// the finalizer path differ only in which of them is called.
        /// </summary>
        private unsafe void DisposeData ()
            {
            Methods.Delete ((void*)m_data, 8);
            }

        private unsafe void FinalizeData ()
            {
            Methods.Delete ((void*)m_data, 8);
            }

        #endregion

        /// <summary>
        /// disposing is true when called from the public Dispose, and false on the finalizer path.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
            if (disposing)
                DisposeData ();
            else
                FinalizeData ();
            }
        //!Releases the managed and native resources used by this NamedViewEnumerator
        public void Dispose ()
            {
            // Releases the native data first, then asks the runtime not to run a finalizer for
            // this object, so m_data is not released a second time.
            Dispose (true);
            GC.SuppressFinalize(this);
            }
        }


    //=======================================================================================
    //! Define a .NET wrapper for a NamedViewCollection.
    //=======================================================================================
    public unsafe partial class NamedViewCollection : System.Collections.Generic.IEnumerable <NamedView>
        {
        #region IEnumerable<NamedView> Members
        /// <summary>
        /// Virtual bridge: the non-generic IEnumerable.GetEnumerator goes through this method to
        /// GetEnumerator, so an override of either method also changes what untyped enumeration
        /// sees.
        /// </summary>
        public virtual System.Collections.IEnumerator RawGetEnumerator ()
            {
            return GetEnumerator ();
            }

        /// <summary>
        /// Explicit interface implementation, used when the collection is enumerated as a plain
        /// IEnumerable.
        /// </summary>
        System.Collections.IEnumerator IEnumerable.GetEnumerator ()
            {
            return RawGetEnumerator ();
            }

        public virtual System.Collections.Generic.IEnumerator<NamedView> GetEnumerator ()
            {
            // Each call makes a new, independent enumerator over the same native collection; the
            // caller owns it and should dispose it, which foreach does.
            return new NamedViewEnumerator (m_native, m_container);
            }
        #endregion


        #region Class API
        //! The number of entries in the collection.
        public UInt32 Size () { return (Methods.NamedViewCollection_Size (m_native)); }

        #endregion // Class API

        #region Native Wrapper
        /// <summary>
        /// Stored as given by the internal constructor, with no copy; nothing in this part of the
        /// class releases it.
        /// </summary>
        private unsafe Bentley.DgnPlatform.NamedViewCollection*    m_native;
        /// <summary>
        /// Owning file, handed on to every enumerator this collection creates.
        /// </summary>
        DgnFile                                     m_container;
        /// <summary>
        /// With allowNull true, a null wrapper yields a null pointer; with allowNull false, a null
        /// wrapper is dereferenced and throws NullReferenceException.
        /// </summary>
        internal static unsafe Bentley.DgnPlatform.NamedViewCollection*   GetNativeNamedViewCollectionP (NamedViewCollection managed, [MarshalAs (UnmanagedType.U1)] bool allowNull) { if (null == managed && allowNull) return null; return managed.m_native; }
        /// <summary>
        /// Only internal code can wrap a native collection, binding it to the DgnFile it belongs
        /// to.
        /// </summary>
        internal unsafe NamedViewCollection (Bentley.DgnPlatform.NamedViewCollection* peer, DgnFile container)                                           { m_native = peer; m_container = container; } 
        #endregion // Native Wrapper
        }

    //=======================================================================================
    //! Define a .NET wrapper for a NamedViewPropertyMask.
    //=======================================================================================
    public unsafe partial class NamedViewPropertyMask : IDisposable
        {
        #region Class API
    /// <summary>
    /// The managed NamedViewProperty is cast to the native NamedViewProp by numeric value, so the
    /// two enums must keep matching values; the native int status is wrapped in a StatusInt.
    /// </summary>
    public StatusInt SetBit (NamedViewProperty bitToChange, [MarshalAs (UnmanagedType.U1)] bool value) { StatusInt ss = new StatusInt (); ss.m_status = Methods.NamedViewPropMask_SetBit(m_native, (NamedViewProp)bitToChange, value); return ss;}
    /// <summary>
    /// Uses the same numeric cast as SetBit, so it tests the same bit that SetBit changes.
    /// </summary>
    [return: MarshalAs (UnmanagedType.U1)] public bool GetBit    (NamedViewProperty bitToTest) { return Methods.NamedViewPropMask_TestBit(m_native, (NamedViewProp)bitToTest);}
    /// <summary>
    /// Returns true when at least one property bit in the native mask is set.
    /// </summary>
    [return: MarshalAs (UnmanagedType.U1)] public bool AnyBitSet () { return Methods.NamedViewPropMask_AnyBitSet(m_native);}
    /// <summary>
    /// Copies the bits of other into this mask. A null other throws before the native call, and
    /// KeepAlive stops other from being collected or finalized while its pointer is in use.
    /// </summary>
    public void From(NamedViewPropertyMask other) { Bentley.DgnPlatform.NamedViewPropMask* nativeotherPtr = other.m_native; Methods.NamedViewPropMask_CopyFrom(m_native, nativeotherPtr); GC.KeepAlive (other);}
    public void Dump () { Methods.NamedViewPropMask_Dump(m_native);}

    #endregion //Class API

        #region Native Wrapper
        /// <summary>
        /// Native mask owned by this wrapper and released through Dispose.
        /// </summary>
        private unsafe Bentley.DgnPlatform.NamedViewPropMask* m_native;
        private unsafe ReleaseMarshaller* m_marshaller;
        internal static unsafe Bentley.DgnPlatform.NamedViewPropMask* GetNativeNamedViewPropMaskP(NamedViewPropertyMask managed, [MarshalAs (UnmanagedType.U1)] bool allowNull)                                  { if (null == managed && allowNull) return null; return managed.m_native; }
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose ([MarshalAs (UnmanagedType.U1)] bool disposing)
            {
            // The explicit path calls NamedViewPropMask_Dispose, and the finalizer path calls
            // NamedViewPropMask_DisposeFinalize.
            if (disposing)
                Methods.NamedViewPropMask_Dispose (m_native);
            else
                Methods.NamedViewPropMask_DisposeFinalize (m_native);
            }
        public void Dispose ()
            {
            // Releases the native mask, then suppresses finalization so DisposeFinalize is not
            // also run on the same pointer.
            Dispose (true);
            GC.SuppressFinalize(this);
            }
        #endregion Native Wrapper
        }


    //=======================================================================================
    //! Define a .NET wrapper for a NamedView.
    //=======================================================================================
    public unsafe partial class NamedView : IDisposable
        {
        #region Class API

        //--------------------------------------------------------------------------------------
        //! Get the name of this view
        //! @return The name
        //+---------------+---------------+---------------+---------------+---------------+------
         public string Name { get { return Bentley.DgnPlatformNET.Convert.WStringToManaged (Methods.NamedView_GetName (m_native)); } }
        //--------------------------------------------------------------------------------------
        //! Get the description for this view
        //! @return The description
        //+---------------+---------------+---------------+---------------+---------------+------
         public string Description { get { return Bentley.DgnPlatformNET.Convert.WStringToManaged (Methods.NamedView_GetDescription (m_native)); } }
        //--------------------------------------------------------------------------------------
        //! Get the namespace for this named view.
        //! @return The name of the name space.
        //+---------------+---------------+---------------+---------------+---------------+------
         public string NameSpace { get { return Bentley.DgnPlatformNET.Convert.WStringToManaged (Methods.NamedView_GetNameSpace (m_native)); } }
        //--------------------------------------------------------------------------------------
        //! Get the name of the icon for this view.
        //! @return the icon name.
        //+---------------+---------------+---------------+---------------+---------------+------
         public string Icon { get { return Convert.ToManaged (Methods.NamedView_GetIcon (m_native)); } }
        //--------------------------------------------------------------------------------------
        //! Get the element Id
        //! @return the ElementId
        //+---------------+---------------+---------------+---------------+---------------+------
         public ElementId GetElementId () { ElementId elementId = new ElementId (); elementId.m_elementId = Methods.NamedView_GetElementId (m_native); return elementId; }
        //--------------------------------------------------------------------------------------
        //! Get the element.
        //! @return The element.
        //+---------------+---------------+---------------+---------------+---------------+------
         public Bentley.DgnPlatformNET.Elements.Element GetElement () { return Convert.ElementToManaged (Methods.NamedView_GetElement (m_native)); }
        //--------------------------------------------------------------------------------------
        //! Get the DgnFile this view is in.
        //! @return The DgnFile this view is in.
        //+---------------+---------------+---------------+---------------+---------------+------
         public DgnFile GetDgnFile () { return Convert.DgnFileToManaged (Methods.NamedView_GetDgnFile (m_native)); }
        //--------------------------------------------------------------------------------------
        //! Get the stored ViewInformation
        //! @return An instance of ViewInformation.
        //+---------------+---------------+---------------+---------------+---------------+------
         public ViewInformation GetViewInfo () { return Convert.ViewInfoToManaged (Methods.NamedView_GetViewInfo (m_native), this); }
        //--------------------------------------------------------------------------------------
        //! Stores viewInfo in the named view.
        //! @param [in] viewInfo The new viewInfo.
        //+---------------+---------------+---------------+---------------+---------------+------
         public NamedViewStatus SetViewInfo (ViewInformation viewInfo) { Bentley.DgnPlatform.ViewInfo* nativeviewInfoPtr = ViewInformation.GetNativeViewInfoP (viewInfo, false); Bentley.DgnPlatform.NamedViewStatus retVal = (Bentley.DgnPlatform.NamedViewStatus)Methods.NamedView_SetViewInfo (m_native, nativeviewInfoPtr); GC.KeepAlive (viewInfo); return (NamedViewStatus)retVal;}
        //--------------------------------------------------------------------------------------
        //! Gets the stored ViewportInformation
        //! @return An instance of ViewportInformation.
        //+---------------+---------------+---------------+---------------+---------------+------
         public  ViewportInformation GetViewportInformation () { return Convert.ViewPortInfoToManaged (Methods.NamedView_GetViewportInformation (m_native), this); }
        //--------------------------------------------------------------------------------------
        //! Stores viewportInformation.
        //! @param [in] viewportInformation An instance of ViewportInformation.
        //+---------------+---------------+---------------+---------------+---------------+------
         public NamedViewStatus SetViewportInformation (ViewportInformation viewportInformation)
            {
            // GetNativeP reads the field directly, so a null viewportInformation throws
            // NullReferenceException here, before any native call.
            Bentley.DgnPlatform.ViewPortInfo* nativeviewportInformationPtr = viewportInformation.GetNativeP ();
            // KeepAlive comes after the native call, so the viewportInformation wrapper cannot be
            // collected or finalized while NamedView_SetViewportInformation still uses its
            // pointer.
            Bentley.DgnPlatform.NamedViewStatus mvStatus = (Bentley.DgnPlatform.NamedViewStatus)Methods.NamedView_SetViewportInformation (m_native, nativeviewportInformationPtr); GC.KeepAlive (viewportInformation);
            // The native status is cast to the managed NamedViewStatus by numeric value.
            return (NamedViewStatus)mvStatus;
            }

        //--------------------------------------------------------------------------------------
        //! Write the ViewInfo for this named view to another design file.
        //! @param [in] destination The DgnFile that this view will be written to.
        //! @return SUCCESS or ERROR
        //+---------------+---------------+---------------+---------------+---------------+------
         public Bentley.DgnPlatformNET.StatusInt ConvertToFile (DgnFile destination) { Bentley.DgnPlatformNET.StatusInt returnValue;  int nativereturnValue; Bentley.DgnPlatform.DgnFile* nativedestinationPtr=DgnFile.GetNativeDgnFileP (destination, false);nativereturnValue = Methods.NamedView_ConvertToFile (m_native, nativedestinationPtr); GC.KeepAlive (destination); returnValue.m_status = nativereturnValue; return returnValue; }
        //--------------------------------------------------------------------------------------
        //! Write this named view to its file.
        //! @return The status of the write.
        //+---------------+---------------+---------------+---------------+---------------+------
         public NamedViewStatus WriteToFile () { NamedViewStatus returnValue;  returnValue = (NamedViewStatus)Methods.NamedView_WriteToFile (m_native); return returnValue; }
        //--------------------------------------------------------------------------------------
        //! Delete this view from the file.
        //! @return The status of the delete.
        //+---------------+---------------+---------------+---------------+---------------+------
         public NamedViewStatus DeleteFromFile () { NamedViewStatus returnValue;  returnValue = (NamedViewStatus)Methods.NamedView_DeleteFromFile (m_native); return returnValue; }
        //--------------------------------------------------------------------------------------
        //! Copy view, viewport, camera and layout information from a seed view.
        //! @param [in] seedView View from which to copy ViewProperties.
        //+---------------+---------------+---------------+---------------+---------------+------
         public void CopySettingsFromSeedView (NamedView seedView) { Bentley.DgnPlatform.NamedView* nativeseedViewPtr = seedView.m_native;Methods.NamedView_CopySettingsFromSeedView(m_native, nativeseedViewPtr); GC.KeepAlive (seedView);}
        //--------------------------------------------------------------------------------------
        //! Get the type of ViewInformation stored in this named view
        //! @return Type of ViewInformation stored in this view
        //+---------------+---------------+---------------+---------------+---------------+------
         public ViewGraphicsType GetViewGraphicsType () { return (ViewGraphicsType)Methods.NamedView_GetViewGraphicsType (m_native); }
    #endregion //Class API

        #region Native Wrapper
        /// <summary>
        /// Native named view that every member of this class forwards to; Dispose passes it to the
        /// native release.
        /// </summary>
        private unsafe Bentley.DgnPlatform.NamedView* m_native;

        private unsafe ReleaseMarshaller* m_marshaller;

        /// <summary>
        /// Public access to the raw pointer. It is the same pointer that Dispose later releases, so
        /// callers should not keep it past Dispose.
        /// </summary>
        public unsafe Bentley.DgnPlatform.NamedView*            GetNativeP () { return m_native; }

        /// <summary>
        /// Same null rule as the other GetNative helpers: a null wrapper gives null only when
        /// allowNull is true, and otherwise throws NullReferenceException.
        /// </summary>
        internal static unsafe Bentley.DgnPlatform.NamedView*   GetNativeNamedViewP(NamedView managed, [MarshalAs (UnmanagedType.U1)] bool allowNull)                                  { if (null == managed && allowNull) return null; return managed.m_native; }
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose ([MarshalAs (UnmanagedType.U1)] bool disposing)
            {
            // The explicit path calls NamedView_Dispose, and the finalizer path calls
            // NamedView_DisposeFinalize, on the same m_native.
            if (disposing)
                Methods.NamedView_Dispose (m_native);
            else
                Methods.NamedView_DisposeFinalize (m_native);
            }
        public void Dispose ()
            {
            // Releases the native view, then suppresses finalization so the finalizer path does
            // not release it again.
            Dispose (true);
            GC.SuppressFinalize(this);
            }
        #endregion Native Wrapper
        }
    } // namespace Bentley.DgnPlatformNET
