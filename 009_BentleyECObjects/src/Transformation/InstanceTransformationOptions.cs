namespace Bentley.ECObjects.Transformation
{
    /// <summary>
    /// Provides common options used when transforming instances
    /// </summary>
    public class InstanceTransformationOptions
    {
        private bool m_copyInstanceId;
        private CalculatedECPropertyCopyOptions m_calculatedPropertyCopyOptions;

        /// <summary>
        /// The constructor is private, so instances come only from the static presets, and callers
        /// can then change them through the setters.
        /// </summary>
        private InstanceTransformationOptions()
        {
        }

        /// <summary>
        /// The default options
        /// </summary>
        static public InstanceTransformationOptions Default
        {
            get
            {
                // A new instance is returned on every read, so changing the returned object never
                // changes what later reads of Default return.
                return new InstanceTransformationOptions()
                {
                    CopyInstanceId = true,
                    CalculatedPropertyCopyOptions = CalculatedECPropertyCopyOptions.CopyIfHasUseForPreviousValue
                };
            }
        }

        /// <summary>
        /// Copy all calculated properties that have can have their values set.
        /// </summary>
        static public InstanceTransformationOptions AllSettableCalculatedProperties
        {
            get
                {
                // Differs from Default only in copying calculated properties whenever they can be
                // set, rather than only when they use the previous value.
                return new InstanceTransformationOptions()
                    {
                    CopyInstanceId = true,
                    CalculatedPropertyCopyOptions = CalculatedECPropertyCopyOptions.CopyIfCanBeSet
                    };
                }
        }

        /// <summary>
        /// Determines if the ECInstanceID of the source instance should be copied to the target instance
        /// </summary>
        public bool CopyInstanceId
        {
            get { return m_copyInstanceId; }
            set { m_copyInstanceId = value; }
        }

        /// <summary>
        /// Determines how calculated properties should be copied.
        /// </summary>
        public CalculatedECPropertyCopyOptions CalculatedPropertyCopyOptions
        {
            get { return m_calculatedPropertyCopyOptions; }
            set { m_calculatedPropertyCopyOptions = value; }
        }
    }
}
