namespace Bentley.ClashDetection
{
    #region VersionCompatibility

    //----------------------------------------------------------------------------+
    //! \brief Describes the compatibility between software version and job file version.
    //----------------------------------------------------------------------------+  
    public enum VersionCompatibility
    {
        /// <summary>
        /// Indicates the file is fully compatible with the software version.
        /// </summary>
        Compatible = 0,
        /// <summary>
        /// Indicates the file is impossible to load because the version of the software is less than the version of the file. 
        /// The user would have to upgrade the software (not supported in ClashDetection 1.1).
        /// </summary>
        SoftwareFeaturesMissing = 1,
        /// <summary>
        /// Indicates the file is impossible to upgrade because the version is 
        /// prior to the version 1.1 version release.
        /// </summary>
        /// <remarks> 
        /// Future releases of the design check software should always be able to load any prior files it creates. If
        /// a version of the software cannot load a pipeline (objective) file then it must be obsolete.
        /// </remarks>
        Incompatible = 2,
    }

    #endregion
}
