namespace Bentley.DgnPlatformNET
{
    using Bentley.DgnPlatform;
    using System;

    /// <summary>
    /// Class for an auxiliary coordinate system.
    /// Call Dispose() when done to free unmanaged resources.
    /// </summary>
    public partial class AuxiliaryCoordinateSystem : System.IDisposable
    {
        /// <summary>
        /// The native peer that every property and method below forwards to.
        /// </summary>
        private unsafe Bentley.DgnPlatform.IAuxCoordSys* m_native;
        /// <summary>
        /// Used by the dispose helpers to release the native object.
        /// </summary>
        private unsafe ReleaseMarshaller* m_marshaller;
        /// <summary>
        /// Holds a reference to the owning managed object, such as the viewport passed in
        /// GetActive, so the owner outlives this wrapper.
        /// </summary>
        private object m_container;

        internal unsafe Bentley.DgnPlatform.IAuxCoordSys* GetNativeP()
        {
            return this.m_native;
        }

        /// <summary>
        /// Gets or sets the type of ACS: rectangular, cylindrical, or spherical.
        /// </summary>
        public unsafe ACSType Type
        {
            get
            {
                // The native enum value is cast straight to the managed ACSType, so both enums
                // must keep the same numbering.
                return (ACSType)AuxiliaryCoordinateSystemInterop.ImportMethod35(m_native);
            }

            set
            {
                AuxiliaryCoordinateSystemInterop.ImportMethod6(m_native, (Bentley.DgnPlatform.ACSType)value);
            }
        }

        /// <summary>
        /// Gets or sets the current grid scale factor. This is a duplicate of the basic grid info in the DgnFile.
        /// </summary>
        public unsafe double Scale
        {
            get
            {
                return AuxiliaryCoordinateSystemInterop.ImportMethod38(m_native);
            }

            set
            {
                AuxiliaryCoordinateSystemInterop.ImportMethod39(m_native, value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the AuxCoordSys is readonly.
        /// </summary>
        public unsafe bool IsReadOnly
        {
            get
            {
                return AuxiliaryCoordinateSystemInterop.ImportMethod40(m_native);
            }
        }

        /// <summary>
        /// Determines whether the specified auxiliary coordinate system is equal to this one.
        /// </summary>
        /// <param name="other">The other auxiliary coordinate system.</param>
        /// <returns>true if the specified auxiliary coordinate system are equal.</returns>
        public unsafe bool Equals(AuxiliaryCoordinateSystem other)
        {
            // The other object's pointer is read directly; a null other throws before any native
            // call is made.
            var otherNP = other.m_native;

            bool ret = AuxiliaryCoordinateSystemInterop.ImportMethod31(this.m_native, otherNP);

            // Keeps other reachable until the native comparison has finished reading its peer.
            System.GC.KeepAlive(other);

            return ret;
        }

        /// <summary>
        /// Gets the flags of the AuxCoordSys
        /// </summary>
        /// <returns>the flags</returns>
        public unsafe ACSFlags GetFlags()
        {
            return (ACSFlags)AuxiliaryCoordinateSystemInterop.ImportMethod33(m_native);
        }

        /// <summary>
        /// Changes the flags of the AuxCoordSys
        /// </summary>
        /// <param name="flags">Flags to change</param>
        /// <returns>
        /// SUCCESS if successful, error otherwise.
        /// </returns>
        public unsafe StatusInt SetFlags(ACSFlags flags)
        {
            // Only the status is returned; call GetFlags afterwards to see the resulting flags.
            int ret = AuxiliaryCoordinateSystemInterop.ImportMethod23(this.m_native, (Bentley.DgnPlatform.ACSFlags)flags);

            StatusInt status;
            status.m_status = ret;
            return status;
        }

        /// <summary>
        /// Saves this auxiliary coordinate system to the specified model (also known as "attachment as") or, if option is set to ACSSaveOptions.NamedGroups, to the file (not the model).
        /// </summary>
        /// <param name="modelRef">Model or reference attachment to save to (optional). If null (recommended) is passed, the ACS is saved to the file, not the specified model.</param>
        /// <param name="option">
        /// Determines if the ACS should be written to the file's NamedGroup element or into the model. 
        /// Parasolid-based Design Models must use save option of ACSSaveOptions.NamedGroup.
        /// </param>
        /// <returns>
        /// SUCCESS if successful, error otherwise.
        /// </returns>
        public unsafe StatusInt SaveToFile(DgnModelRef modelRef, ACSSaveOptions option)
        {
            // With allowNull true, as in ACSManager.Save, a null modelRef saves to the file.
            var modelRefNP = DgnModelRef.GetNativeDgnModelRefP(modelRef, true);
            int ret;

            ret = AuxiliaryCoordinateSystemInterop.ImportMethod28(m_native, modelRefNP, (Bentley.DgnPlatform.ACSSaveOptions)option);

            System.GC.KeepAlive(modelRef); // KeepAlive is only necessary due to modelRef -> modelRefNP conversion prior to the initial assignment of ret

            StatusInt status;
            status.m_status = ret;
            return status;
        }

        /// <summary>
        /// Deletes this AuxCoordSys from the given model or file.
        /// </summary>
        /// <param name="modelRef">Model to delete from</param>
        /// <returns>
        /// SUCCESS if successful, error otherwise.
        /// </returns>
        public unsafe StatusInt DeleteFromFile(DgnModelRef modelRef)
        {
            // Unlike SaveToFile, allowNull is false here.
            var modelRefNP = DgnModelRef.GetNativeDgnModelRefP(modelRef, false);
            int ret;

            ret = AuxiliaryCoordinateSystemInterop.ImportMethod29(m_native, modelRefNP);

            System.GC.KeepAlive(modelRef); // KeepAlive is only necessary due to modelRef -> modelRefNP conversion prior to the initial assignment of ret

            StatusInt status;
            status.m_status = ret;
            return status;
        }

        /// <summary>
        /// Releases all resources used by the AuxiliaryCoordinateSystem object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the unmanaged resources used by this object, and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            // On an explicit Dispose, DoDispose runs and returns, so DoUnmanagedDispose runs only
            // from the finalizer path.
            if (disposing)
            {
                DoDispose();
                return;
            }

            // The finalizer path may touch only the native peer, because other managed objects may
            // already have been collected.
            unsafe
            {
                DoUnmanagedDispose();
            }
        }
    }
}
