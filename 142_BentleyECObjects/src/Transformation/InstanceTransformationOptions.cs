namespace Bentley.ECObjects.Transformation
{
    /// <summary>
    /// Contains options describing how to perform an ECInstanceTransformer transform
    /// </summary>
    public class InstanceTransformationOptions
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

        /// <summary>
        /// The default set of options. Copies the instance Id and only copies calculated ECProperties if they have a UseForPreviousValue attribute.
        /// </summary>
        public static InstanceTransformationOptions Default
        {
            get
            {
                // Calculated properties are copied only when they carry a UseForPreviousValue
                // attribute.
                return new InstanceTransformationOptions() { CopyInstanceId = true, CalculatedPropertyCopyOptions = CalculatedECPropertyCopyOptions.CopyIfHasUseForPreviousValue };
            }
        }

        /// <summary>
        /// A set of options that copies the instance Id and all settable calculated ECProperties.
        /// </summary>
        public static InstanceTransformationOptions AllSettableCalculatedProperties
        {
            get
            {
                // Any calculated property that can be set is copied, whether or not it carries
                // that attribute.
                return new InstanceTransformationOptions() { CopyInstanceId = true, CalculatedPropertyCopyOptions = CalculatedECPropertyCopyOptions.CopyIfCanBeSet };
            }
        }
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
