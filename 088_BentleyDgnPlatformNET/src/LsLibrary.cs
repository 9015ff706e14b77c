/*
 * Managed wrappers over a native line-style cache component collection, its enumerator and its
 * single components. The collection hands out enumerators that share its native pointer and
 * container object. The enumerator advances through a native call and builds each element with
 * GetMember. Every class routes Dispose(true) to DisposeManaged and the finalizer path
 * (Dispose(false)) to ReleaseNative, which passes the marshaller and the native pointer to
 * Module1.cxp.
 */
#pragma warning disable 1591

namespace Bentley.DgnPlatformNET
{
   using System;

   //=======================================================================================
   // @bsiclass
   //=======================================================================================
   public partial class LsCacheComponentsEnumerator : System.Collections.Generic.IEnumerator <LsCacheComponent>
   {
   /// <summary>
   /// Advances the enumerator to the next element of the collection
   /// </summary>
   [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
   public virtual  unsafe bool MoveNext ()
      {
      // The native result is returned directly as the answer to whether another element exists. By
      // the IEnumerator contract, Current is meaningful only after this has returned true.
      return  Module1.buc ( m_components);
      }

   /// <summary>
   /// Gets the element in the collection at the current position of the enumerator
   /// </summary>
   object System.Collections.IEnumerator.Current
      {
       get 
         {
         // The non-generic Current uses the same GetMember call as the generic one, so both views
         // see the same element.
         return  GetMember();
         }
      }
   public virtual  LsCacheComponent Current { get {return  GetMember();} }


   /// <summary>
   /// The marshaller is handed back, together with the native pointer, when the native object is
   /// released.
   /// </summary>
   unsafe ReleaseMarshaller*  m_marshaller;
   /// <summary>
   /// The container reference is received from the collection that created this enumerator.
   /// </summary>
   object                     m_container;
   unsafe Bentley.DgnPlatform.LsCacheComponents* m_components;

   private  unsafe void ReleaseNative ()
      {
      // Casting to IRefCounted lets one release helper serve every ref-counted native type, the
      // collection included.
      Module1.cxp (m_marshaller, (Bentley.DgnPlatform.IRefCounted*)m_components);
      }

   [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
   protected virtual void Dispose ([System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
      {
      // Only an explicit Dispose reaches the managed cleanup path. The finalizer passes false,
      // because other managed objects may already be finalized by then.
      if  (disposing)
         {
         DisposeManaged();
         }
      else
         {
         ReleaseNative();
         }
      }
   public void Dispose()
      {
      Dispose (true);
      // Without this, the finalizer would later run Dispose(false) on an object that was already
      // disposed.
      GC.SuppressFinalize (this);
     }
   
   }
   

   public partial class LsCacheComponentsCollection : System.Collections.Generic.IEnumerable <LsCacheComponent>, System.IDisposable
      {
      /// <summary>
      /// The container is handed unchanged to each enumerator this collection creates.
      /// </summary>
      object                     m_container;
      unsafe ReleaseMarshaller*  m_marshaller;
      unsafe Bentley.DgnPlatform.LsCacheComponents* m_components;

      internal unsafe  Bentley.DgnPlatform.LsCacheComponents* GetCollection(){return m_components;}
      public virtual System.Collections.IEnumerator RawGetEnumerator () {return GetEnumerator();}
      System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {return this.RawGetEnumerator();}
      /// <summary>
      /// Each call builds a new enumerator over the same native pointer, so several enumerations
      /// can exist at once over one native collection.
      /// </summary>
      public virtual unsafe System.Collections.Generic.IEnumerator<LsCacheComponent> GetEnumerator()
         {return new LsCacheComponentsEnumerator(m_components, m_container);}


      private  unsafe void ReleaseNative ()
         {
         Module1.cxp (m_marshaller, (Bentley.DgnPlatform.IRefCounted*)m_components);
         }

      [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
      protected virtual void Dispose ([System.Runtime.InteropServices.MarshalAs (System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
         {
         // The branching matches the enumerator's: managed cleanup on explicit Dispose, native
         // release from the finalizer.
         if  (disposing)
            {
            DisposeManaged();
            }
         else
            {
            ReleaseNative();
            }
         }
      public void Dispose()
         {
         Dispose (true);
         GC.SuppressFinalize (this);
        }
      }

    /// <summary>
    /// This class represents the <b>Db module::LsCacheComponent class</b><p>
    /// <font size="-1"><sup><b>Generated from:</b> \apps\bentley\glue\Libraries\dgnplatform\Db.h REV:0 EntryName:LsCacheComponentP</sup></font>
    /// </summary>
    public partial class LsCacheComponent : System.IDisposable
    {

        /// <summary>
        /// The pointer is protected internal, so derived classes and code in this assembly can
        /// reach it directly without GetNativeP.
        /// </summary>
        protected internal unsafe Bentley.DgnPlatform.LsCacheComponent* m_native;
        internal unsafe Bentley.DgnPlatform.LsCacheComponent* GetNativeP() { return m_native; }

    #region Public Members

    #region Properties
        /// <summary>
        /// The cast is not validated, so a native value with no matching LsResourceType member
        /// passes through as an undefined enum value.
        /// </summary>
        public unsafe LsResourceType ResourceType { get { return  (LsResourceType) (Module1.cwo (m_native)); } }

        public unsafe System.UInt64 Id { get { return  (System.UInt64)Module1.iae (m_native); } }

        public unsafe LsElementType ElementType { get { return  (LsElementType) (Module1.iad (m_native)); } }

        public unsafe LsLocationType LocationType { get { return  (LsLocationType) (Module1.iac (m_native)); } }
    #endregion Properties

    #region Methods

        /// <returns>DgnFile the DgnFile where the LsComponent can be found.
        /// DgnFile on which LsComponent can be found</returns>
        public unsafe DgnFile GetDgnFile () { return Bentley.DgnPlatformNET.Convert.ofn(Module1.iab (m_native)); }

        /// <summary>
        /// For LsResourceType::Rsc, retrieve the RscFile in which this LsComponent can be found.
        /// </summary>
        public unsafe System.UInt32 GetRscFileHandle () { return  (System.UInt32)Module1.hzz (m_native); }
    #endregion Methods

    #endregion Public Members

        /// <summary>
        /// The branching matches the collection and enumerator classes: the finalizer releases only
        /// native resources.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                DisposeManaged();
            }
            else
            {
                ReleaseNative();
            }
        }
        public void Dispose()
        {
            Dispose(true);

            // Take this object off the finalization queue and prevent 
            // finalization code for this object from executing a second 
            // time.
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// The marshaller is kept with the object for use when its native side is released.
        /// </summary>
        unsafe ReleaseMarshaller* m_marshaller;
        object                     m_container;

    }
}
#pragma warning restore 1591
