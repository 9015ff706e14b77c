namespace Bentley.ECObjects.Transformation
    {   
    public class InstanceTransformationOptions
        {
        #region Static Members

        /// <summary>
        /// Each read builds a new instance, so a caller changing the returned options does not
        /// affect other callers.
        /// </summary>
        public static InstanceTransformationOptions Default
            {
            get
                {
                InstanceTransformationOptions options = new InstanceTransformationOptions();

                options.CopyInstanceId = true;
                options.CalculatedPropertyCopyOptions = CalculatedECPropertyCopyOptions.CopyIfHasUseForPreviousValue;

                return options;
                }
            }

        /// <summary>
        /// Like Default, but copies every calculated property that can be set, not only those with
        /// a previous-value flag.
        /// </summary>
        public static InstanceTransformationOptions AllSettableCalculatedProperties
            {
            get
                {
                InstanceTransformationOptions options = new InstanceTransformationOptions();

                options.CopyInstanceId = true;
                options.CalculatedPropertyCopyOptions = CalculatedECPropertyCopyOptions.CopyIfCanBeSet;

                return options;
                }
            }

        #endregion

        #region Constructors

        /// <summary>
        /// Private, so instances come only from the preset properties above; callers then adjust
        /// the setters.
        /// </summary>
        private InstanceTransformationOptions ()
            {
            }
        #endregion

        #region Properties

        bool m_copyInstanceId;
        CalculatedECPropertyCopyOptions m_calculatedPropertyCopyOptions;

        public bool CopyInstanceId
            {
            get { return m_copyInstanceId; }
            set { m_copyInstanceId = value; }
            }

        public CalculatedECPropertyCopyOptions CalculatedPropertyCopyOptions
            {
            get { return m_calculatedPropertyCopyOptions; }
            set { m_calculatedPropertyCopyOptions = value; }
            }
        #endregion
        }
    }
