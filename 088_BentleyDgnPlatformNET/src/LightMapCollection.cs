/*
 * Wraps a native light-map collection that belongs to an AdvancedLight, and passes every call
 * through to the native object by its pointer. Enumeration hands out LightMap wrappers built by a
 * LightMapEnumerator over the same native pointer. Equals and Copy pass the other collection's
 * native pointer and keep the managed argument alive until the native call returns.
 */
using StatusHandler = Bentley.GeometryNET.StatusHandler;
using System;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// LightingMaps collection.
    /// </summary>
    public partial class LightMapCollection : System.Collections.Generic.IEnumerable<LightMap>
        {
        #region Private Members
        /// <summary>
        /// Native peer that every member dereferences, so it must stay valid for as long as this
        /// wrapper is used.
        /// </summary>
        private unsafe global::Bentley.DgnPlatform.LightMapCollection* /*LightMapCollectionP*/ m_native;
        /// <summary>
        /// Holds the owning AdvancedLight, which keeps that object reachable for as long as this
        /// collection is.
        /// </summary>
        private AdvancedLight m_container;
        #endregion
        // This class cannot be constructed directly.
        internal unsafe LightMapCollection (global::Bentley.DgnPlatform.LightMapCollection* peer, AdvancedLight container)
            {
            this.m_native = peer;
            this.m_container =  container;
            }
        public unsafe void InitDefaults()
            {
            global::Module1.iqw(this.m_native);
            }
        [return: MarshalAs (UnmanagedType.U1)]
        public unsafe Boolean Equals(LightMapCollection other)
            {
            // A null argument returns false and the same instance returns true, and neither case
            // makes a native call.
            if (null == other)
                return false;
            if (other == this)
                return true;

            Boolean isEqual = global::Module1.iqv(this.m_native, other.m_native);
            // KeepAlive keeps other from being collected while the native comparison still uses
            // its pointer.
            System.GC.KeepAlive(other);
            return isEqual;
            }
        public unsafe void Copy(LightMapCollection source)
            {
            // A null source is rejected here, before its m_native field is read.
            StatusHandler.VerifyNotNull(source, "source");
            global::Module1.iqu(this.m_native, (global::Bentley.DgnPlatform.LightMapCollection*)source.m_native);
            System.GC.KeepAlive(source);
            }
        /// <summary>
        /// Get the enumerator for the collection.
        /// </summary>
        // @bsimethod
        public virtual System.Collections.IEnumerator RawGetEnumerator () { return GetEnumerator(); }
        /// <summary>
        /// The non-generic path goes through the virtual RawGetEnumerator, so an override of that
        /// method also changes foreach over the non-generic interface.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator () { return this.RawGetEnumerator(); }

        /// <summary>
        /// Gets the enumerator for the collection.
        /// </summary>
        // @bsimethod
        public virtual unsafe System.Collections.Generic.IEnumerator<LightMap> GetEnumerator () 
            {
            // The enumerator gets the wrapper as well as the native pointer, so the collection
            // stays referenced during enumeration.
            return new LightMapEnumerator(this.m_native, this);
            }

        public unsafe Int32 Count { get { return (Int32)global::Module1.iqt(this.m_native); } }

        /// <summary>
        /// The managed MapType is cast to the native enum by its numeric value, so the two enums
        /// must keep matching numbers.
        /// </summary>
        public unsafe void DeleteMap(LightMap.MapType type)
            {
            global::Module1.iqq(this.m_native, (global::Bentley.DgnPlatform.LightMap.MapType)type);
            }
        }
    }
