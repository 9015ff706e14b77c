using Bentley.Collections;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;

namespace Bentley.ECObjects.Transformation
    {
    /// <summary>
    /// Contains extension methods for working with the Bentley_Standard_CustomAttributes PreviousName custom attribute
    /// using the IECSchema, IECClass and IECProperty interfaces.
    /// </summary>
    public static class PreviousNameHelper
        {
        /// <summary>
        /// Returns a PreviousNameCollection representing the collection of previous names that are associated with an IECSchema object.
        /// </summary>
        public static PreviousNameCollection ObtainPreviousNames(this IECSchema ecSchema)
            {
            // Each overload passes through to the same accessor, so schemas, classes and
            // properties share one previous-name handling.
            return PreviousNameCollectionAccessor.ObtainPreviousNames(ecSchema);
            }

        /// <summary>
        /// Returns a PreviousNameCollection representing the collection of previous names that are associated with an IECClass object.
        /// </summary>
        public static PreviousNameCollection ObtainPreviousNames(this IECClass ecClass)
            {
            return PreviousNameCollectionAccessor.ObtainPreviousNames(ecClass);
            }

        /// <summary>
        /// Returns a PreviousNameCollection representing the collection of previous names that are associated with an IECProperty object.
        /// </summary>
        public static PreviousNameCollection ObtainPreviousNames(this IECProperty ecProperty)
            {
            return PreviousNameCollectionAccessor.ObtainPreviousNames(ecProperty);
            }
        }
    }
