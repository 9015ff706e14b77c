/*
 * Provides two preset option objects for instance transformation. Each getter builds a fresh
 * instance on every access, so a caller may change the returned options without affecting later
 * callers. Both presets set the instance-id copy flag and differ in the calculated-property copy
 * option.
 */
namespace Bentley.ECObjects.Transformation
    {   
    public partial class InstanceTransformationOptions
        {
        #region Static Members

        public static InstanceTransformationOptions Default
            {
            get
                {
                InstanceTransformationOptions options = new InstanceTransformationOptions();

                options.CopyInstanceId = true;
                // Only calculated properties that have a use-for-previous-value setting are
                // copied.
                options.CalculatedPropertyCopyOptions = CalculatedECPropertyCopyOptions.CopyIfHasUseForPreviousValue;

                return options;
                }
            }

        public static InstanceTransformationOptions AllSettableCalculatedProperties
            {
            get
                {
                InstanceTransformationOptions options = new InstanceTransformationOptions();

                options.CopyInstanceId = true;
                // This preset copies every calculated property that can be set.
                options.CalculatedPropertyCopyOptions = CalculatedECPropertyCopyOptions.CopyIfCanBeSet;

                return options;
                }
            }

        #endregion
        #region Constructors
        #endregion
        #region Properties
        #endregion
        }
    }
