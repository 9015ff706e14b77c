namespace Bentley.DgnPlatformNET
{
    using Bentley.DgnPlatform;

    /// <summary>
    /// Class for managing <see cref="AuxiliaryCoordinateSystem"/>.
    /// </summary>
    public partial class ACSManager
    {
        /// <summary>
        /// Gets the active AuxCoordSys.
        /// </summary>
        /// <param name="vp">Viewport to get it for, it may be null</param>
        /// <returns>the active AuxCoordSys; may not be NULL!</returns>
        /// <remarks>
        /// Native signature is AuxCoordSys* ACSManager.GetActive (Viewport* vp)
        /// </remarks>
        public static unsafe AuxiliaryCoordinateSystem GetActive(Viewport vp)
        {
            // The native pointer is read before entering the unsafe block, so the managed viewport
            // must stay reachable until the native call returns.
            var vpNP = vp == null ? null : vp.GetNativeP();
            unsafe
            {
                // The native manager instance is fetched on every call rather than cached in this
                // static wrapper.
                IAuxCoordSys* ret = ACSManagerInterop.ImportMethod3(ACSManager.GetNativeP(), vpNP);

                // Keeps the viewport alive past the native call, so the finalizer cannot release
                // the native viewport while it is in use.
                System.GC.KeepAlive(vp);

                // The viewport is passed along with the native result so the managed wrapper can
                // hold on to it as its container.
                return Bentley.DgnPlatformNET.Convert.IAuxCoordSysToManaged(ret, vp);
            }
        }

        /// <summary>
        /// Sets the active AuxCoordSys.
        /// </summary>
        /// <param name="auxCoordSys">AuxCoordSys to set as active</param>
        /// <param name="vp">Viewport to set it for, it may be null</param>
        /// <returns>
        /// SUCCESS if successful, error otherwise.
        /// </returns>
        /// <remarks>
        /// Native signature is StatusInt ACSManager.SetActive (AuxCoordSys& auxCoordSys, Viewport* vp)
        /// </remarks>
        public static unsafe StatusInt SetActive(AuxiliaryCoordinateSystem auxCoordSys, Viewport vp)
        {
            // Both native pointers are taken up front; the KeepAlive calls below stop either
            // managed owner from being collected before the call returns.
            var auxCoordSysNP = auxCoordSys.GetNativeP();
            var vpNP = vp == null ? null : vp.GetNativeP();
            unsafe
            {
                int ret;

                // The native StatusInt comes back as a plain int and is wrapped below.
                ret = ACSManagerInterop.ImportMethod1(ACSManager.GetNativeP(), auxCoordSysNP, vpNP);

                // KeepAlive must follow the native call; moving it earlier would let the GC
                // finalize the object while the native code still uses its pointer.
                System.GC.KeepAlive(auxCoordSys);
                System.GC.KeepAlive(vp);

                // StatusInt is a struct, so the status can be assigned field by field without
                // constructing it.
                StatusInt status;
                status.m_status = ret;
                return status;
            }
        }

        /// <summary>
        /// Saves the specified <see cref="AuxiliaryCoordinateSystem"/> into the specified model.
        /// </summary>
        /// <param name="auxCoordSys">The auxiliary coordinate system to write to file.</param>
        /// <param name="modelRef">Model to write AuxCoordSys for, it may be null</param>
        /// <param name="saveOption">
        /// Determines if the ACS should be written into the file's namedgroup element or into the model. 
        /// Parasolid based Design Models must want this parameter to be ACSSaveOptions.NamedGroup.
        /// </param>
        /// <param name="eventType">Indicates what kind of events should be generated, it may be NONE</param>
        /// <returns>
        /// SUCCESS if successful, error otherwise.
        /// </returns>
        /// <remarks>
        ///  Native signature is StatusInt ACSManager.Save (AuxCoordSys& auxCoordSys, DgnModelRef* modelRef, ACSSaveOptions option,ACSEventType eventType).
        /// </remarks>
        public static unsafe StatusInt Save(AuxiliaryCoordinateSystem auxCoordSys, DgnModelRef modelRef, ACSSaveOptions saveOption, ACSEventType eventType)
        {
            var auxCoordSysNP = auxCoordSys.GetNativeP();
            // Passing true lets a null modelRef become a null native pointer instead of throwing.
            var modelRefNP = DgnModelRef.GetNativeDgnModelRefP(modelRef, true);
            unsafe
            {
                int ret;

                // The managed enums are cast directly to the native enums, so the two sets of enum
                // values must stay numerically identical.
                ret = ACSManagerInterop.ImportMethod2(ACSManager.GetNativeP(), auxCoordSysNP, modelRefNP, (Bentley.DgnPlatform.ACSSaveOptions)saveOption, (Bentley.DgnPlatform.ACSEventType)eventType);

                System.GC.KeepAlive(auxCoordSys);
                System.GC.KeepAlive(modelRef);

                StatusInt status;
                status.m_status = ret;
                return status;
            }
        }
    }
}
