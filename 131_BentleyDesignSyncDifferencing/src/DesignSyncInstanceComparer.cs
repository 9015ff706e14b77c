using Bentley.ECExchange.Differencing;
using Bentley.ECObjects.Instance;

namespace Bentley.DesignSync.Differencing
    {
    /// <summary>
    /// Compares ECInstance properties between a source and target.  A PostPropertyCompare event is fired after each property comparison.
    /// Also fires a PostInstanceCompare event at the end of instance comparison.
    /// </summary>
    public class DesignSyncInstanceComparer : InstanceComparer
        {
        /// <summary>
        /// Fired after each ECInstance property is compared
        /// </summary>
        public event PropertyCompareEventHandler PostPropertyCompare;

        /// <summary>
        /// Fired after each ECInstance is compared
        /// </summary>
        public event InstanceCompareEventHandler PostInstanceCompare;

        /// <summary>
        /// Compares two ECInstances
        /// </summary>
        public override bool Compare (IECInstance source, IECInstance target)
            {
            bool isSame = base.Compare (source, target);
            // Exceptions from PostInstanceCompare handlers are swallowed, so progress feedback can
            // never change or abort the comparison result.
            try
                {
                if (PostInstanceCompare != null)
                    PostInstanceCompare ();
                }
            catch (System.Exception) { }

            return isSame; ;
            }

        /// <summary>
        /// Compares two ECPropertyValues
        /// </summary>
        public override bool Compare (IECPropertyValue sourceValue, IECPropertyValue targetValue)
            {
            bool isSame = base.Compare (sourceValue, targetValue);

            // A missing value on one side and a null value on the other count as the same, e.g. an
            // absent source property against a target property whose IsNull is true.
            if (!isSame)
                {
                if (sourceValue == null && targetValue != null)
                    {
                    if (targetValue.IsNull)
                        isSame = true;
                    }
                else if (targetValue == null && sourceValue != null)
                    {
                    if (sourceValue.IsNull)
                        isSame = true;
                    }
                }

            // PostPropertyCompare fires once per property compared, whether or not the values
            // matched; handler exceptions are ignored.
            try
                {
                if (PostPropertyCompare != null)
                    PostPropertyCompare ();
                }
            catch (System.Exception) { }

            return isSame; ;
            }
        }
    }
