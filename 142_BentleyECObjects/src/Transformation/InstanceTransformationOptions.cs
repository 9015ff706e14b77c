namespace Bentley.ECObjects.Transformation
{
    /// <summary>
    /// Contains options describing how to perform an ECInstanceTransformer transform
    /// </summary>
    public partial class InstanceTransformationOptions
    {
        #region Private Members
        private bool m_copyInstanceId;
        private CalculatedECPropertyCopyOptions m_calculatedPropertyCopyOptions;
        #endregion

        /// <summary>
        /// private ctor to force use of the Default static.
        /// </summary>
        private InstanceTransformationOptions() { }

        #region Public Statics
        #endregion

        #region Properties
        /// <summary>
        /// Gets and sets whether or not to copy the source ECInstance's Id.
        /// </summary>
        public bool CopyInstanceId
        {
            get
            {
                return m_copyInstanceId;
            }
            set
            {
                m_copyInstanceId = value;
            }
        }

        /// <summary>
        /// Gets and sets the options for handling calculated ECProperties when copying a source ECInstance to a target ECInstance
        /// </summary>
        public CalculatedECPropertyCopyOptions CalculatedPropertyCopyOptions
        {
            get
            {
                return m_calculatedPropertyCopyOptions;
            }
            set
            {
                m_calculatedPropertyCopyOptions = value;
            }
        }
        #endregion
    }
}
